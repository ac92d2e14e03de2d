using System.Collections.Generic;

namespace SYREDOR.MR7LDP
{
    /// <summary>
    /// Holds the signal name lists a configuration screen offers for selection. Every property is
    /// settable and starts null, so a caller must fill each list before it is read. Lists are
    /// chosen by position, while dictionaries are looked up by a ushort code.
    /// </summary>
    public class DictionarySignatures
    {
        /// <summary>
        /// Все доступные сигналы
        /// </summary>
        public List<string> Signals { get; set; }
        /// <summary>
        /// Только для реле
        /// </summary>
        public Dictionary<ushort, string> RelaySignals { get; set; }
        /// <summary>
        /// Только для ключей
        /// </summary>
        public Dictionary<ushort, string> SwitchSignals{ get; set; }
        /// <summary>
        /// Только для VLS
        /// </summary>
        public Dictionary<ushort, string> VlsSignals { get; set; } 
        
        /// <summary>
        /// Внешняя ДС
        /// </summary>
        public Dictionary<ushort,string> ExternalDafenseSrab { get; set; }
       
        /// <summary>
        /// Список сигналов ЛС для выбора
        /// </summary>
        public List<string> LsSignals { get; set; }

        public Dictionary<ushort, string> HflSignalsDZ { get; set; }
        public Dictionary<ushort, string> HflSignalsTZNP { get; set; }
        /// <summary>
        /// Dictionary of key signals keyed by ushort code, kept apart from SwitchSignals.
        /// </summary>
        public Dictionary<ushort, string> SwitchSignalsWithTale { get; set; }
        /// <summary>
        /// Список сигналов для выбора как аналоговый канал осциллографа
        /// </summary>
        public List<string> SignaturesForOsc { get; set; }
        /// <summary>
        /// Only a settable list of strings; this class neither fills nor checks it.
        /// </summary>
        public List<string> MRSSLList { get; set; }

        public Dictionary<ushort, string> MR7Signals { get; set; }
    }
}
