using SYREDOR.Devices.Structures;

namespace SYREDOR.MR7LDP.Configuration.Structures.Oscope
{
    // Oscillograph channel settings. No file of the first commit shows their words, so they hold
    // only the members CountingList uses, as plain values.

    /// <summary>Все каналы осциллографа</summary>
    public class OscopeAllChannelsStruct : StructBase
    {
        public ChannelWithBaseStruct[] Rows { get; set; } = new ChannelWithBaseStruct[0];
    }

    /// <summary>Канал осциллографа: сигнал, база и его подпись</summary>
    public class ChannelWithBaseStruct : StructBase
    {
        public ushort Channel { get; set; }
        public byte Base { get; set; }
        public string ChannelStr { get; set; }
    }
}
