namespace SYREDOR.Mr763.Version300.Configuration.Structures.Oscope
{
    /// <summary>
    /// One logic channel of the oscillograph: the signal number, its base and the signal's name.
    /// The first commit shows only these members (CountingList writes and reads them); the list
    /// that turns a number into its name is not in it, so the name is held as given.
    /// </summary>
    public class ChannelWithBase
    {
        public ushort Channel { get; set; }

        public byte Base { get; set; }

        public string ChannelStr { get; set; }
    }
}
