using System.ComponentModel;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.CS.Structures
{
    /// <summary>
    /// Уставки ТЦС100 до версии 9 (с 0x300): разделы и их адреса - те, что CS.Deserialize даёт файлу уставок.
    /// Слова внутри раздела не описаны ни одной строкой, поэтому каждый раздел - массив слов.
    /// </summary>
    [XmlRoot("CS")]
    public class ConfigurationStruct : StructBase
    {
        /// <summary>
        /// Layout order sets each section's position. The address comments are running sums from
        /// 0x300, e.g. 0x300 + 0x40 = 0x340. The total is 0x2A0 words, ending before 0x5A0.
        /// </summary>
        [Layout(0, Count = 0x40)] private ushort[] _dis1;   // 0x300
        [Layout(1, Count = 0x40)] private ushort[] _dis2;   // 0x340
        [Layout(2, Count = 0x40)] private ushort[] _dis3;   // 0x380
        [Layout(3, Count = 0x40)] private ushort[] _dis4;   // 0x3C0
        [Layout(4, Count = 0x20)] private ushort[] _rele;   // 0x400
        /// <summary>
        /// 0xE0 words carry _kis to 0x500. Removing the reserve would shift every later section.
        /// </summary>
        [Layout(5, Count = 0xE0)] private ushort[] _reserve;// 0x420, ни в одном разделе
        [Layout(6, Count = 0x20)] private ushort[] _kis;    // 0x500
        [Layout(7, Count = 0x40)] private ushort[] _kom;    // 0x520
        [Layout(8, Count = 0x40)] private ushort[] _stj;    // 0x560

        /// <summary>
        /// _reserve has no property, so it never appears in XML or the property grid.
        /// </summary>
        [XmlArray("Дискрет_конфиг1"), DisplayName("Дискрет_конфиг1")] public ushort[] Discret1 { get => this._dis1; set => this._dis1 = value; }
        [XmlArray("Дискрет_конфиг2"), DisplayName("Дискрет_конфиг2")] public ushort[] Discret2 { get => this._dis2; set => this._dis2 = value; }
        [XmlArray("Дискрет_конфиг3"), DisplayName("Дискрет_конфиг3")] public ushort[] Discret3 { get => this._dis3; set => this._dis3 = value; }
        [XmlArray("Дискрет_конфиг4"), DisplayName("Дискрет_конфиг4")] public ushort[] Discret4 { get => this._dis4; set => this._dis4 = value; }
        [XmlArray("Реле"), DisplayName("Реле")] public ushort[] Rele { get => this._rele; set => this._rele = value; }
        [XmlArray("Кис_конфиг"), DisplayName("Кис_конфиг")] public ushort[] Kis { get => this._kis; set => this._kis = value; }
        [XmlArray("Коммутация"), DisplayName("Коммутация")] public ushort[] Kom { get => this._kom; set => this._kom = value; }
        [XmlArray("Блокировки"), DisplayName("Блокировки")] public ushort[] Stj { get => this._stj; set => this._stj = value; }
    }
}
