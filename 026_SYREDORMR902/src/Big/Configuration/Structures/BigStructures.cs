using System.Text.RegularExpressions;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR902.Big.Configuration.Structures.Urov;
using SYREDOR.MR902.Big.Osc.Structures;

// Parts of the МР902 v2.10/2.13 configuration that the first commit names without their words:
// each holds only the members its callers use. The per-variant counts come from the plant code
// (T<токи>N<напряжения>D<дискреты>R<реле>), the bay count as AllUrovConnectionBigStruct gives it.
namespace SYREDOR.MR902.Big.Configuration.Structures.Urov
{
    public class UrovNewStruct : StructBase { }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.Connections
{
    public class AllConnectionBigStruct : StructBase
    {
        public static int ConnectionsCount { get; private set; }

        public static void SetDeviceConnectionsType(string type)
        {
            AllUrovConnectionBigStruct.SetDeviceConnectionsType(type);
            ConnectionsCount = AllUrovConnectionBigStruct.CurrentUrovConnectionCount;
        }
    }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.ConfigSystem
{
    public class ConfigIPAddress : StructBase { }

    public class ConfigIgSsh : StructBase { }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.Defenses
{
    public class AllDefensesSetpointsNewStruct : StructBase { }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.Ls
{
    public class AllInputLogicSignalBigStruct : StructBase { }

    public class InputLogicBigStruct : StructBase
    {
        public static int DiscretsCount { get; private set; }

        public static void SetDeviceDiscretsType(string type)
        {
            Match m = Regex.Match(type ?? string.Empty, @"D(\d+)");
            DiscretsCount = m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
    }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.RelayIndicator
{
    public class AllReleBigStruct : StructBase
    {
        public static int CurrentCount { get; private set; }

        public static void SetDeviceRelaysType(string type)
        {
            Match m = Regex.Match(type ?? string.Empty, @"R(\d+)");
            CurrentCount = m.Success ? int.Parse(m.Groups[1].Value) : 0;
        }
    }

    public class AllIndicatorsBigStruct : StructBase { }

    public class FaultStruct : StructBase { }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.Tt
{
    public class ControlTtUnionStruct : StructBase { }
}

namespace SYREDOR.MR902.Big.Configuration.Structures.Osc
{
    /// <summary>
    /// Каналы осциллографа: 96 слов, K1…K96 (CountingListBig writes and reads them so).
    /// </summary>
    public class OscChannelsStruct : StructBase
    {
        [Layout(0, Count = 96)] private ushort[] _words = new ushort[96];

        public ushort[] Words
        {
            get => this._words;
            set => this._words = value;
        }
    }

    public class OscilloscopeSettingsBigStruct : StructBase
    {
        [Layout(0)] private OscChannelsStruct _channels = new OscChannelsStruct();

        public OscChannelsStruct Channels => this._channels;

        public ushort[] ChannelsWord
        {
            get => this._channels.Words;
            set => this._channels.Words = value;
        }
    }

    /// <summary>
    /// Каналы осциллографа v2.13: the first 32 have a base (ChannelWithBase, Channel.ForOsc).
    /// </summary>
    public class OscilloscopeSettingsBigStructV213 : StructBase
    {
        public OscChannelsWithBase Channel { get; set; } = new OscChannelsWithBase();
    }

    public class OscChannelsWithBase
    {
        public ChannelWithBase[] ForOsc { get; set; } = new ChannelWithBase[0];
    }
}

namespace SYREDOR.MR902.Big.Osc.Structures
{
    public class ChannelWithBase : StructBase
    {
        public string ChannelStr { get; set; }
    }

    /// <summary>
    /// Запись журнала осциллографа v2.1x. The first commit shows none of its words: the members
    /// CountingListBig calls, as plain values.
    /// </summary>
    public class OscJournalStructNew : StructBase
    {
        public int Len { get; set; }

        public int After { get; set; }

        public string Stage { get; set; }

        /// <summary>"dd/MM/yyyy"</summary>
        public string GetDate { get; set; }

        /// <summary>"HH:mm:ss.fff"</summary>
        public string GetTime { get; set; }

        public string GetFormattedDateTime => string.Format("{0},{1}", this.GetDate, this.GetTime);

        public string GetFormattedDateTimeAlarm(int alarm)
        {
            return string.Format("{0},{1:HH:mm:ss.fff}", this.GetDate, System.DateTime.Parse(this.GetTime).AddMilliseconds(alarm));
        }
    }
}
