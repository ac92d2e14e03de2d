/*
 * Holds the data behind the MRUniversal emulation page. This covers one analog channel's
 * amplitude, phase and frequency, the discrete inputs Д1 to Д114 as bound flags, and
 * AnalogDataSet, which maps per-form rows to and from the channel array. It also holds the scenes
 * and the wrapper stored in the emulation file. Values go from rows of three doubles through
 * AnalogDataSet.GetData into an InputAnalogData array of WriteStructEmul.COUNT channels, currents
 * first, and come back through SetData. The rows use the same amplitude, phase, frequency order
 * that AnalogCtr's GetData returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MRUNIVERSAL.Emulation.Structures
{
    // Emulation parts. No file of the first commit shows the words of one analog channel or of the
    // discrete block, so they hold their values as plain properties (saved with the emulation XML);
    // their device image is empty.

    /// <summary>Один аналоговый канал эмуляции: амплитуда, фаза, частота</summary>
    public class InputAnalogData : StructBase
    {
        /// <summary>
        /// These are plain values with no device layout behind them; a new channel starts at 0, 0,
        /// 0.
        /// </summary>
        public double Amplitude { get; set; }
        public double Phase { get; set; }
        public double Frequency { get; set; }
    }

    /// <summary>Дискретные входы эмуляции Д1..Д114 (по одному флажку на вход)</summary>
    public class DiscretsSignals : StructBase
    {
        /// <summary>
        /// The BindingProperty index counts from zero, while the property and element names count
        /// from one. So D1 is index 0 and element Д1, and D114 is index 113 and element Д114. A new
        /// input must keep index, property and element name in step.
        /// </summary>
        [BindingProperty(0), XmlElement(ElementName = "Д1")] public bool D1 { get; set; }
        [BindingProperty(1), XmlElement(ElementName = "Д2")] public bool D2 { get; set; }
        [BindingProperty(2), XmlElement(ElementName = "Д3")] public bool D3 { get; set; }
        [BindingProperty(3), XmlElement(ElementName = "Д4")] public bool D4 { get; set; }
        [BindingProperty(4), XmlElement(ElementName = "Д5")] public bool D5 { get; set; }
        [BindingProperty(5), XmlElement(ElementName = "Д6")] public bool D6 { get; set; }
        [BindingProperty(6), XmlElement(ElementName = "Д7")] public bool D7 { get; set; }
        [BindingProperty(7), XmlElement(ElementName = "Д8")] public bool D8 { get; set; }
        [BindingProperty(8), XmlElement(ElementName = "Д9")] public bool D9 { get; set; }
        [BindingProperty(9), XmlElement(ElementName = "Д10")] public bool D10 { get; set; }
        [BindingProperty(10), XmlElement(ElementName = "Д11")] public bool D11 { get; set; }
        [BindingProperty(11), XmlElement(ElementName = "Д12")] public bool D12 { get; set; }
        [BindingProperty(12), XmlElement(ElementName = "Д13")] public bool D13 { get; set; }
        [BindingProperty(13), XmlElement(ElementName = "Д14")] public bool D14 { get; set; }
        [BindingProperty(14), XmlElement(ElementName = "Д15")] public bool D15 { get; set; }
        [BindingProperty(15), XmlElement(ElementName = "Д16")] public bool D16 { get; set; }
        [BindingProperty(16), XmlElement(ElementName = "Д17")] public bool D17 { get; set; }
        [BindingProperty(17), XmlElement(ElementName = "Д18")] public bool D18 { get; set; }
        [BindingProperty(18), XmlElement(ElementName = "Д19")] public bool D19 { get; set; }
        [BindingProperty(19), XmlElement(ElementName = "Д20")] public bool D20 { get; set; }
        [BindingProperty(20), XmlElement(ElementName = "Д21")] public bool D21 { get; set; }
        [BindingProperty(21), XmlElement(ElementName = "Д22")] public bool D22 { get; set; }
        [BindingProperty(22), XmlElement(ElementName = "Д23")] public bool D23 { get; set; }
        [BindingProperty(23), XmlElement(ElementName = "Д24")] public bool D24 { get; set; }
        [BindingProperty(24), XmlElement(ElementName = "Д25")] public bool D25 { get; set; }
        [BindingProperty(25), XmlElement(ElementName = "Д26")] public bool D26 { get; set; }
        [BindingProperty(26), XmlElement(ElementName = "Д27")] public bool D27 { get; set; }
        [BindingProperty(27), XmlElement(ElementName = "Д28")] public bool D28 { get; set; }
        [BindingProperty(28), XmlElement(ElementName = "Д29")] public bool D29 { get; set; }
        [BindingProperty(29), XmlElement(ElementName = "Д30")] public bool D30 { get; set; }
        [BindingProperty(30), XmlElement(ElementName = "Д31")] public bool D31 { get; set; }
        [BindingProperty(31), XmlElement(ElementName = "Д32")] public bool D32 { get; set; }
        [BindingProperty(32), XmlElement(ElementName = "Д33")] public bool D33 { get; set; }
        [BindingProperty(33), XmlElement(ElementName = "Д34")] public bool D34 { get; set; }
        [BindingProperty(34), XmlElement(ElementName = "Д35")] public bool D35 { get; set; }
        [BindingProperty(35), XmlElement(ElementName = "Д36")] public bool D36 { get; set; }
        [BindingProperty(36), XmlElement(ElementName = "Д37")] public bool D37 { get; set; }
        [BindingProperty(37), XmlElement(ElementName = "Д38")] public bool D38 { get; set; }
        [BindingProperty(38), XmlElement(ElementName = "Д39")] public bool D39 { get; set; }
        [BindingProperty(39), XmlElement(ElementName = "Д40")] public bool D40 { get; set; }
        [BindingProperty(40), XmlElement(ElementName = "Д41")] public bool D41 { get; set; }
        [BindingProperty(41), XmlElement(ElementName = "Д42")] public bool D42 { get; set; }
        [BindingProperty(42), XmlElement(ElementName = "Д43")] public bool D43 { get; set; }
        [BindingProperty(43), XmlElement(ElementName = "Д44")] public bool D44 { get; set; }
        [BindingProperty(44), XmlElement(ElementName = "Д45")] public bool D45 { get; set; }
        [BindingProperty(45), XmlElement(ElementName = "Д46")] public bool D46 { get; set; }
        [BindingProperty(46), XmlElement(ElementName = "Д47")] public bool D47 { get; set; }
        [BindingProperty(47), XmlElement(ElementName = "Д48")] public bool D48 { get; set; }
        [BindingProperty(48), XmlElement(ElementName = "Д49")] public bool D49 { get; set; }
        [BindingProperty(49), XmlElement(ElementName = "Д50")] public bool D50 { get; set; }
        [BindingProperty(50), XmlElement(ElementName = "Д51")] public bool D51 { get; set; }
        [BindingProperty(51), XmlElement(ElementName = "Д52")] public bool D52 { get; set; }
        [BindingProperty(52), XmlElement(ElementName = "Д53")] public bool D53 { get; set; }
        [BindingProperty(53), XmlElement(ElementName = "Д54")] public bool D54 { get; set; }
        [BindingProperty(54), XmlElement(ElementName = "Д55")] public bool D55 { get; set; }
        [BindingProperty(55), XmlElement(ElementName = "Д56")] public bool D56 { get; set; }
        [BindingProperty(56), XmlElement(ElementName = "Д57")] public bool D57 { get; set; }
        [BindingProperty(57), XmlElement(ElementName = "Д58")] public bool D58 { get; set; }
        [BindingProperty(58), XmlElement(ElementName = "Д59")] public bool D59 { get; set; }
        [BindingProperty(59), XmlElement(ElementName = "Д60")] public bool D60 { get; set; }
        [BindingProperty(60), XmlElement(ElementName = "Д61")] public bool D61 { get; set; }
        [BindingProperty(61), XmlElement(ElementName = "Д62")] public bool D62 { get; set; }
        [BindingProperty(62), XmlElement(ElementName = "Д63")] public bool D63 { get; set; }
        [BindingProperty(63), XmlElement(ElementName = "Д64")] public bool D64 { get; set; }
        [BindingProperty(64), XmlElement(ElementName = "Д65")] public bool D65 { get; set; }
        [BindingProperty(65), XmlElement(ElementName = "Д66")] public bool D66 { get; set; }
        [BindingProperty(66), XmlElement(ElementName = "Д67")] public bool D67 { get; set; }
        [BindingProperty(67), XmlElement(ElementName = "Д68")] public bool D68 { get; set; }
        [BindingProperty(68), XmlElement(ElementName = "Д69")] public bool D69 { get; set; }
        [BindingProperty(69), XmlElement(ElementName = "Д70")] public bool D70 { get; set; }
        [BindingProperty(70), XmlElement(ElementName = "Д71")] public bool D71 { get; set; }
        [BindingProperty(71), XmlElement(ElementName = "Д72")] public bool D72 { get; set; }
        [BindingProperty(72), XmlElement(ElementName = "Д73")] public bool D73 { get; set; }
        [BindingProperty(73), XmlElement(ElementName = "Д74")] public bool D74 { get; set; }
        [BindingProperty(74), XmlElement(ElementName = "Д75")] public bool D75 { get; set; }
        [BindingProperty(75), XmlElement(ElementName = "Д76")] public bool D76 { get; set; }
        [BindingProperty(76), XmlElement(ElementName = "Д77")] public bool D77 { get; set; }
        [BindingProperty(77), XmlElement(ElementName = "Д78")] public bool D78 { get; set; }
        [BindingProperty(78), XmlElement(ElementName = "Д79")] public bool D79 { get; set; }
        [BindingProperty(79), XmlElement(ElementName = "Д80")] public bool D80 { get; set; }
        [BindingProperty(80), XmlElement(ElementName = "Д81")] public bool D81 { get; set; }
        [BindingProperty(81), XmlElement(ElementName = "Д82")] public bool D82 { get; set; }
        [BindingProperty(82), XmlElement(ElementName = "Д83")] public bool D83 { get; set; }
        [BindingProperty(83), XmlElement(ElementName = "Д84")] public bool D84 { get; set; }
        [BindingProperty(84), XmlElement(ElementName = "Д85")] public bool D85 { get; set; }
        [BindingProperty(85), XmlElement(ElementName = "Д86")] public bool D86 { get; set; }
        [BindingProperty(86), XmlElement(ElementName = "Д87")] public bool D87 { get; set; }
        [BindingProperty(87), XmlElement(ElementName = "Д88")] public bool D88 { get; set; }
        [BindingProperty(88), XmlElement(ElementName = "Д89")] public bool D89 { get; set; }
        [BindingProperty(89), XmlElement(ElementName = "Д90")] public bool D90 { get; set; }
        [BindingProperty(90), XmlElement(ElementName = "Д91")] public bool D91 { get; set; }
        [BindingProperty(91), XmlElement(ElementName = "Д92")] public bool D92 { get; set; }
        [BindingProperty(92), XmlElement(ElementName = "Д93")] public bool D93 { get; set; }
        [BindingProperty(93), XmlElement(ElementName = "Д94")] public bool D94 { get; set; }
        [BindingProperty(94), XmlElement(ElementName = "Д95")] public bool D95 { get; set; }
        [BindingProperty(95), XmlElement(ElementName = "Д96")] public bool D96 { get; set; }
        [BindingProperty(96), XmlElement(ElementName = "Д97")] public bool D97 { get; set; }
        [BindingProperty(97), XmlElement(ElementName = "Д98")] public bool D98 { get; set; }
        [BindingProperty(98), XmlElement(ElementName = "Д99")] public bool D99 { get; set; }
        [BindingProperty(99), XmlElement(ElementName = "Д100")] public bool D100 { get; set; }
        [BindingProperty(100), XmlElement(ElementName = "Д101")] public bool D101 { get; set; }
        [BindingProperty(101), XmlElement(ElementName = "Д102")] public bool D102 { get; set; }
        [BindingProperty(102), XmlElement(ElementName = "Д103")] public bool D103 { get; set; }
        [BindingProperty(103), XmlElement(ElementName = "Д104")] public bool D104 { get; set; }
        [BindingProperty(104), XmlElement(ElementName = "Д105")] public bool D105 { get; set; }
        [BindingProperty(105), XmlElement(ElementName = "Д106")] public bool D106 { get; set; }
        [BindingProperty(106), XmlElement(ElementName = "Д107")] public bool D107 { get; set; }
        [BindingProperty(107), XmlElement(ElementName = "Д108")] public bool D108 { get; set; }
        [BindingProperty(108), XmlElement(ElementName = "Д109")] public bool D109 { get; set; }
        [BindingProperty(109), XmlElement(ElementName = "Д110")] public bool D110 { get; set; }
        [BindingProperty(110), XmlElement(ElementName = "Д111")] public bool D111 { get; set; }
        [BindingProperty(111), XmlElement(ElementName = "Д112")] public bool D112 { get; set; }
        [BindingProperty(112), XmlElement(ElementName = "Д113")] public bool D113 { get; set; }
        /// <summary>
        /// This is the last of 114 flags, whose indexes run from 0 to 113 with no gap.
        /// </summary>
        [BindingProperty(113), XmlElement(ElementName = "Д114")] public bool D114 { get; set; }
    }

    /// <summary>Значения токов и напряжений формы (амплитуда, фаза, частота) и их перенос в каналы</summary>
    public class AnalogDataSet
    {
        /// <summary>
        /// One row is made for each current and each voltage. The rows start as null and stay null
        /// until SetData or a caller fills them.
        /// </summary>
        public AnalogDataSet(int currentsCount, int voltagesCount)
        {
            this.DataI = new double[currentsCount][];
            this.DataU = new double[voltagesCount][];
        }

        /// <summary>
        /// Each row is expected to be a double[3] of amplitude, phase and frequency. SetData
        /// replaces whole rows rather than editing them in place.
        /// </summary>
        public double[][] DataI { get; }
        public double[][] DataU { get; }

        /// <summary>Токи, затем напряжения, в WriteStructEmul.COUNT каналов</summary>
        public InputAnalogData[] GetData()
        {
            // Every channel starts as a new InputAnalogData with zeros, so channels that get no
            // row are sent as 0 amplitude, 0 phase and 0 frequency.
            InputAnalogData[] data = Enumerable.Range(0, WriteStructEmul.COUNT).Select(i => new InputAnalogData()).ToArray();
            // The currents come first, then the voltages. For example, 3 currents and 4 voltages
            // give seven rows: channels 0 to 2 come from DataI[0..2] and channels 3 to 6 from
            // DataU[0..3].
            double[][] all = this.DataI.Concat(this.DataU).ToArray();
            // The loop stops at whichever is shorter, the rows or COUNT. Rows past COUNT are
            // dropped, and channels past the last row keep their zeros.
            for (int i = 0; i < all.Length && i < data.Length; i++)
            {
                // A row that was never set is skipped, leaving its channel at zero. A row that is
                // set must hold at least three values.
                if (all[i] == null) continue;
                data[i].Amplitude = all[i][0];
                data[i].Phase = all[i][1];
                data[i].Frequency = all[i][2];
            }
            return data;
        }

        /// <summary>
        /// The reverse of GetData: channels are read back in order into current rows, then voltage
        /// rows. The data array must not be null.
        /// </summary>
        public void SetData(InputAnalogData[] data)
        {
            // Indexes past the currents go to the voltages at i minus the current count. For
            // example, with 3 currents, i = 4 fills DataU[1]. Channels past the total row count
            // are ignored.
            for (int i = 0; i < this.DataI.Length + this.DataU.Length && i < data.Length; i++)
            {
                // Each row is a new array, so later changes to the channel objects do not show up
                // in the rows.
                double[] values = { data[i].Amplitude, data[i].Phase, data[i].Frequency };
                if (i < this.DataI.Length) this.DataI[i] = values;
                else this.DataU[i - this.DataI.Length] = values;
            }
        }
    }

    /// <summary>Сцена эмуляции: значения полей, состояния дискретов и время показа, мс</summary>
    public class EmulScene
    {
        /// <summary>
        /// XmlSerializer can only create types that have a public parameterless constructor; this
        /// one leaves every property null or zero.
        /// </summary>
        public EmulScene() { }

        /// <summary>
        /// The two lists are stored as given, not copied, so later changes made through the
        /// caller's lists also change the scene.
        /// </summary>
        public EmulScene(string name, int time, List<double> value, List<CheckState> diskretsState)
        {
            this.NameScene = name;
            this.Time = time;
            this.Value = value;
            this.DiskretsState = diskretsState;
        }

        public string NameScene { get; set; }
        /// <summary>
        /// This is the display time of the scene in milliseconds.
        /// </summary>
        public int Time { get; set; }
        public List<double> Value { get; set; }
        public List<CheckState> DiskretsState { get; set; }
    }

    /// <summary>Файл эмуляции: записываемая структура и сцены</summary>
    public class ForSaveEmulClass
    {
        /// <summary>
        /// Both members are public and read/write, so XmlSerializer can write them and fill them
        /// back in. A file with no scenes leaves EmulScene null or empty, depending on the XML.
        /// </summary>
        public WriteStructEmul WriteStruct { get; set; }
        public List<EmulScene> EmulScene { get; set; }
    }
}
