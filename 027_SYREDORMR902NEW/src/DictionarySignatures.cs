/*
 * Groups signal name tables as settable properties with no logic of their own: lists give names by
 * position, dictionaries map a ushort code to a name, and every property stays null until a caller
 * assigns it.
 */
using System.Collections.Generic;

namespace SYREDOR.MR902NEW
{
    /// <summary>
    /// Класс для хранения сигнатур сигналов
    /// </summary>
    public class DictionarySignatures
    {
        public List<string> Signals { get; set; }
        /// <summary>
        /// Each dictionary here is keyed by a ushort code, so one code can carry only one name per
        /// table.
        /// </summary>
        public Dictionary<ushort, string> RelaySignals { get; set; }
        public Dictionary<ushort, string> SwitchSignals { get; set; }
        public Dictionary<ushort, string> VlsSignals { get; set; }
        public Dictionary<ushort, string> ExternalDafenseSrab { get; set; }
        public List<string> LsSignals { get; set; }
        public Dictionary<ushort, string> HflSignalsDZ { get; set; }
        public Dictionary<ushort, string> HflSignalsTZNP { get; set; }
        public List<string> SignaturesForOsc { get; set; }
        public List<string> OscList { get; set; }
        public List<string> MRSSLList { get; set; }
        public Dictionary<ushort, string> MR901Signals { get; set; }
    }
}
