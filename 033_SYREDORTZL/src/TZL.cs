using SYREDOR.Devices;

namespace SYREDOR.TZL
{
    /// <summary>
    /// Устройство ТЗЛ, только члены, которые вызывают его файлы (TzlOscilloscope): коэффициенты
    /// трансформаторов и журнал аварий. Адреса входных сигналов и тексты сообщений аварий ТЗЛ в
    /// первом коммите не показаны.
    /// </summary>
    public class TZL : Device
    {
        public TZL() { }

        public TZL(SYREDOR.MBServer.Modbus mb)
        {
            this.MB = mb;
        }

        /// <summary>Коэффициенты ТТ и ТТНП</summary>
        public ushort TT { get; set; }

        public ushort TTNP { get; set; }

        /// <summary>Коэффициенты ТН и ТННП; задаются через TNtoDevice/TNNPtoDevice</summary>
        public double TN { get; private set; }

        public double TNNP { get; private set; }

        public double TNtoDevice
        {
            set { this.TN = value; }
        }

        public double TNNPtoDevice
        {
            set { this.TNNP = value; }
        }

        /// <summary>
        /// Читает входные сигналы (коэффициенты трансформаторов) перед уставками осциллографа. Их слот
        /// в первом коммите не показан, поэтому читать нечего и коэффициенты остаются заданными.
        /// </summary>
        public void LoadInputSignals(string queryName)
        {
        }

        /// <summary>Журнал аварий ТЗЛ: сообщение записи осциллограммы по её коду</summary>
        public class CAlarmJournal
        {
            public CAlarmJournal(TZL device) { }

            /// <summary>The TZL message texts are not in the first commit: the code is shown as its number</summary>
            public string GetMessageOsc(int code) => code.ToString();
        }
    }
}
