/*
 * Holds the МР801LDP signature lists as static, process-wide state. It has fixed lists, lists that
 * start empty, and pairs of a default collection with a settable current one that starts as the
 * very same instance. InitDeviceInfo stores the device version and rebuilds the default
 * oscillogram signatures in place, so SignaturesForOsc sees them unless it was reassigned.
 * AjStrings keeps the device identification for the alarm journal. Both init methods overwrite
 * earlier values, so the last call wins.
 */
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices;

namespace SYREDOR.MR7LDP.Configuration
{
    /// <summary>
    /// Списки подписей МР801LDP. The first commit holds none of the texts of these lists, so they
    /// start empty, except where the code itself shows the text (KanalUtype as CountingList names
    /// the channels, ResistDefType[0] "Многогранник", the numbered bases AllOutDzlStruct parses, and
    /// the default oscillogram signatures Д&lt;n&gt;/K&lt;n&gt; CountingList compares with).
    /// </summary>
    public static class StringsConfig
    {
        /// <summary>Версия устройства; задаётся InitDeviceInfo</summary>
        public static double DeviceVersion { get; set; }

        /// <summary>
        /// Two fixed entries, so a valid index is 0 or 1: entry 0 is the phase-voltage naming,
        /// entry 1 the line-to-line naming.
        /// </summary>
        public static List<string> KanalUtype { get; } = new List<string> { "Ua, Ub, Uc", "Uab, Ubc, Uca" };
        /// <summary>
        /// Only index 0 has a text; reading any other index of this list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static List<string> ResistDefType { get; } = new List<string> { "Многогранник" };
        /// <summary>Базы каналов осциллографа (биты 14-15); AllOutDzlStruct reads the base number from the text</summary>
        public static List<string> OscBases { get; } = new List<string> { "База 1", "База 2", "База 3", "База 4" };
        /// <summary>Сигналы каналов осциллографа по базам</summary>
        public static List<Dictionary<ushort, string>> OscChannelSignals { get; } = OscBases.Select(b => new Dictionary<ushort, string>()).ToList();

        /// <summary>
        /// These lists start empty and nothing in this class fills them, so indexing them throws
        /// until other code adds entries.
        /// </summary>
        public static List<string> Apv { get; } = new List<string>();
        public static List<string> BeNo { get; } = new List<string>();
        public static List<string> Binding { get; } = new List<string>();
        public static List<string> CoefSchemaTT { get; } = new List<string>();
        public static List<string> DefenseModes { get; } = new List<string>();
        public static List<string> DirectionSwitch { get; } = new List<string>();
        public static List<string> ForbiddenAllowed { get; } = new List<string>();
        public static List<string> InpIn { get; } = new List<string>();
        public static List<string> InpSignals { get; } = new List<string>();
        public static List<string> KanalUside { get; } = new List<string>();
        public static List<string> KthKoefs { get; } = new List<string>();
        public static List<string> Maasurment1Section { get; } = new List<string>();
        public static List<string> Maasurment2Section { get; } = new List<string>();
        public static List<string> NumberInputI { get; } = new List<string>();
        public static List<string> NumberInputU { get; } = new List<string>();
        public static List<string> OffOn { get; } = new List<string>();
        public static List<string> OscModes { get; } = new List<string>();
        public static List<string> PolarisUabc { get; } = new List<string>();
        public static List<string> PolarisUn { get; } = new List<string>();
        public static List<string> RegulationControl { get; } = new List<string>();
        public static List<string> SideGroup { get; } = new List<string>();
        public static List<string> SideType { get; } = new List<string>();
        public static List<string> SignTT { get; } = new List<string>();
        public static List<string> Synchronization { get; } = new List<string>();
        public static List<string> TtType { get; } = new List<string>();
        public static List<string> TypeDevice { get; } = new List<string>();
        public static List<string> YesNo { get; } = new List<string>();

        /// <summary>
        /// Static initializers run in declaration order, so these default collections already exist
        /// when the current properties below take them as starting values.
        /// </summary>
        public static Dictionary<ushort, string> DefaultRelaySignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultSwitchSignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultSwitchSignalsWithTale { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultVlsSignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultExternalDafenseSrab { get; } = new Dictionary<ushort, string>();
        public static List<string> DefaultLsSignals { get; } = new List<string>();
        public static Dictionary<ushort, string> DefaultHflSignalsDZ { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultHflSignalsTZNP { get; } = new Dictionary<ushort, string>();
        /// <summary>Подписи дискретов Д1..Дn, затем каналов K1..; filled by InitDeviceInfo</summary>
        public static List<string> DefaultSignaturesForOsc { get; } = new List<string>();

        /// <summary>
        /// Each current property starts as a reference to its default collection, not a copy.
        /// Entries added to the default appear here until a setter replaces the reference.
        /// </summary>
        public static Dictionary<ushort, string> RelaySignals { get; set; } = DefaultRelaySignals;
        public static Dictionary<ushort, string> SwitchSignals { get; set; } = DefaultSwitchSignals;
        public static Dictionary<ushort, string> SwitchSignalsWithTale { get; set; } = DefaultSwitchSignalsWithTale;
        public static Dictionary<ushort, string> VlsSignals { get; set; } = DefaultVlsSignals;
        public static Dictionary<ushort, string> ExternalDafenseSrab { get; set; } = DefaultExternalDafenseSrab;
        public static List<string> LsSignals { get; set; } = DefaultLsSignals;
        public static Dictionary<ushort, string> HflSignalsDZ { get; set; } = DefaultHflSignalsDZ;
        public static Dictionary<ushort, string> HflSignalsTZNP { get; set; } = DefaultHflSignalsTZNP;
        public static List<string> SignaturesForOsc { get; set; } = DefaultSignaturesForOsc;

        /// <summary>Максимум каналов осциллографа в подписях по умолчанию</summary>
        private const int OSC_CHANNELS = 128;

        /// <summary>
        /// Sets the version and rebuilds the oscillogram signatures. For DiskretsCount 3 the list
        /// becomes Д1, Д2, Д3, then K1 to K128, 131 entries in all.
        /// </summary>
        public static void InitDeviceInfo(DeviceInfo info)
        {
            DeviceVersion = info.VersionDouble;
            // Clearing first stops a repeat call from appending a second set of names. Refilling
            // in place keeps SignaturesForOsc, which shares this instance, up to date.
            DefaultSignaturesForOsc.Clear();
            // With DiskretsCount 0 the range is empty and only the K names remain. A negative
            // count makes Enumerable.Range throw after the list is already cleared.
            DefaultSignaturesForOsc.AddRange(Enumerable.Range(1, info.DiskretsCount).Select(i => "Д" + i));
            // The K names always run to OSC_CHANNELS, whatever the device reports.
            DefaultSignaturesForOsc.AddRange(Enumerable.Range(1, OSC_CHANNELS).Select(i => "K" + i));
        }
    }

    /// <summary>
    /// Подписи журнала аварий. The first commit shows no text of them; the device only hands it its
    /// identification.
    /// </summary>
    public static class AjStrings
    {
        /// <summary>
        /// Null until InitAjStrings is called; only that method can set it.
        /// </summary>
        public static DeviceInfo Info { get; private set; }

        /// <summary>
        /// Replaces any earlier info; nothing else here is derived from it.
        /// </summary>
        public static void InitAjStrings(DeviceInfo info)
        {
            Info = info;
        }
    }
}
