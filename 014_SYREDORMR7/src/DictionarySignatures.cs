using System.Collections.Generic;

namespace SYREDOR.MR7
{
    /// <summary>
    /// Cловарь принятые сигналов 
    /// </summary>
    public class DictionarySignatures
    {
        /// <summary>
        /// Set once by the constructor; there is no property to change it afterwards.
        /// </summary>
        private string _deviceType;
        private string _deviceName;
        #region [Properties]
        /// <summary>
        /// Plain list of signal names with no numeric keys, unlike the ushort-keyed dictionaries
        /// below. Order in the list is the only position a name has.
        /// </summary>
        public List<string> Signals { get; set; }
        /// <summary>
        /// Загружает имена сигналов защит
        /// </summary>
        public Dictionary<ushort, string> RelaySignals { get; set; }
        /// <summary>
        /// Загружает имена сигналов переключателей конфигурации
        /// </summary>
        public Dictionary<ushort, string> SwitchSignals { get; set; }
        /// <summary>
        /// Загружает имена ВЛС
        /// </summary>
        public Dictionary<ushort, string> VlsSignals { get; set; }
        /// <summary>
        /// Загружает имена внешних защит
        /// </summary>
        public Dictionary<ushort, string> ExternalDafenseSrab { get; set; }
        /// <summary>
        /// Загружает имена сигналов БД
        /// </summary>
        public List<string> LsSignals { get; set; }
        /// <summary>
        /// Загружает имена сигналов ХФЛ для ДЗ
        /// </summary>
        public Dictionary<ushort, string> HflSignalsDZ { get; set; }
        /// <summary>
        /// Загружает имена сигналов ХФЛ для ТЗ и НП
        /// </summary>
        public Dictionary<ushort, string> HflSignalsTZNP { get; set; }
        /// <summary>
        /// Загружает имена сигналов для сигнатур
        /// </summary>
        public List<string> SignaturesForOsc { get; set; }
        /// <summary>
        /// Загружает имена сигналов для сигнатур
        /// </summary>
        public List<string> OscList { get; set; }
        /// <summary>
        /// Загружает имена сигналов СРАБАТЫВАНИЕ ОКОНЕЧНЫХ ЭЛЕМЕНТОВ
        /// </summary>
        public List<string> MRSSLList { get; set; }
        /// <summary>
        /// Загружает имена сигналов Состояние входных сигналов
        /// </summary>
        public Dictionary<ushort, string> MR7Signals { get; set; }
        #endregion [Properties]
        /// <summary>
        /// Only the device name and type are stored here. Every list and dictionary property stays
        /// null until a caller assigns it, so readers must check for null or fill them first.
        /// </summary>
        public DictionarySignatures(string deviceName, string deviceType)
        {
            // Arguments are stored as given, with no check for null or empty strings.
            this._deviceType = deviceType;
            this._deviceName = deviceName;
        }
    }
}
