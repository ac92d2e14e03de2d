using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Forms.Properties;
using SYREDOR.Interfaces;

namespace SYREDOR.TZL
{
    /// <summary>
    /// Устройство ТЗЛ (МР741 до версии 3.09, DeviceInfo.GetDeviceType): узел дерева, его версии и
    /// страница осциллографа (TzlOscilloscopeForm), и члены, которые вызывает TzlOscilloscope:
    /// коэффициенты трансформаторов и журнал аварий. Адреса входных сигналов и тексты сообщений
    /// аварий ТЗЛ в первом коммите не показаны.
    /// </summary>
    public class TZL : Device, IDeviceView, INodeView, IDeviceVersion
    {
        public TZL()
        {
            this.HaveVersion = true;
        }

        public TZL(SYREDOR.MBServer.Modbus mb)
        {
            this.MB = mb;
            this.HaveVersion = true;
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

        #region [IDeviceVersion Members]

        public Type[] Forms => new[] { typeof(TzlOscilloscopeForm) };

        /// <summary>
        /// Версии, на которых меняются тексты ТЗЛ (Strings, StringsSj), и последняя до 3.09, с которой
        /// МР741 - универсальное устройство
        /// </summary>
        public List<string> Versions => new List<string> { "1.19", "2.02", "3.01", "3.03", "3.08" };

        #endregion [IDeviceVersion Members]

        #region [INodeView Members]

        [XmlIgnore, Browsable(false)]
        public Type ClassType => typeof(TZL);

        [XmlIgnore, Browsable(false)]
        public bool ForceShow => false;

        [XmlIgnore, Browsable(false)]
        public Image NodeImage => Resources.mr741;

        [Browsable(false)]
        public string NodeName => "МР741";

        [XmlIgnore, Browsable(false)]
        public INodeView[] ChildNodes => new INodeView[0];

        [XmlIgnore, Browsable(false)]
        public bool Deletable => true;

        #endregion [INodeView Members]
    }
}
