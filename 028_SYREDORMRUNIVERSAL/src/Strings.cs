/*
 * Holds shared signature lists and the identity of the last device shown, all as static state.
 * InitDeviceInfo records that identity, hands the discrete count to the input-logic structures and
 * refills the default oscillogram signatures in place. Each current list (RelaySignals,
 * SignaturesForOsc and the rest) starts as the very instance of its Default counterpart, so a
 * refill of a default is seen through the current property until a setter replaces it.
 * DictionarySignatures is a separate per-object container with the same kinds of lists.
 */
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;

namespace SYREDOR.MRUNIVERSAL
{
    /// <summary>
    /// Списки подписей МР7хх. The first commit holds none of the texts of these lists, so they start
    /// empty, except where the code itself shows the text (the default oscillogram signatures
    /// Д&lt;n&gt;/K&lt;n&gt; CountingList compares with). InitDeviceInfo keeps the identification of
    /// the device last shown.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Empty or zero until InitDeviceInfo runs; each call overwrites all three values.
        /// </summary>
        public static string DeviceName { get; set; } = string.Empty;
        public static double DeviceVersion { get; set; }
        public static string DevicePlant { get; set; } = string.Empty;

        /// <summary>Максимум каналов осциллографа в подписях по умолчанию</summary>
        private const int OSC_CHANNELS = 128;

        /// <summary>
        /// Null name or plant is stored as an empty string. The oscillogram defaults list discrete
        /// names first, then channel names. Worked example: DiskretsCount 24 gives "Д1".."Д24"
        /// followed by "K1".."K128", 152 entries in all. A count of 0 yields only the 128 K
        /// entries, and a negative count makes Enumerable.Range throw before anything is added.
        /// </summary>
        public static void InitDeviceInfo(DeviceInfo info)
        {
            DeviceName = info.Name ?? string.Empty;
            DeviceVersion = info.VersionDouble;
            DevicePlant = info.Plant ?? string.Empty;
            // Both input-logic structures get the count as static values, so the change holds for
            // all their instances.
            InputLogicStruct.DiscretsCount = info.DiskretsCount;
            InputLogicStructOBR.DiscretsCount = info.DiskretsCount;
            // The list is cleared before it is refilled, so repeated calls do not stack names.
            // Because the same list object is kept, SignaturesForOsc sees the new names unless it
            // has been reassigned.
            DefaultSignaturesForOsc.Clear();
            DefaultSignaturesForOsc.AddRange(Enumerable.Range(1, info.DiskretsCount).Select(i => "Д" + i));
            DefaultSignaturesForOsc.AddRange(Enumerable.Range(1, OSC_CHANNELS).Select(i => "K" + i));
        }

        /// <summary>
        /// These properties are get-only, so each default collection stays the same object for the
        /// life of the process; it can be filled but not replaced.
        /// </summary>
        public static Dictionary<ushort, string> DefaultRelaySignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultSwitchSignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultVLSSignals { get; } = new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultExternalDafenseSignals { get; } = new Dictionary<ushort, string>();
        public static List<string> DefaultLsSignals { get; } = new List<string>();
        public static List<string> DefaultSignaturesForOsc { get; } = new List<string>();
        /// <summary>
        /// Unlike the properties above, these methods return a new empty dictionary on each call.
        /// </summary>
        public static Dictionary<ushort, string> DefaultHflSignalsDZ() => new Dictionary<ushort, string>();
        public static Dictionary<ushort, string> DefaultHflSignalsTZNP() => new Dictionary<ushort, string>();

        /// <summary>
        /// The initialiser stores the default instance itself, not a copy: until the setter assigns
        /// another dictionary, an edit made through either property changes both.
        /// </summary>
        public static Dictionary<ushort, string> RelaySignals { get; set; } = DefaultRelaySignals;
        public static Dictionary<ushort, string> SwitchSignals { get; set; } = DefaultSwitchSignals;
        public static Dictionary<ushort, string> VlsSignals { get; set; } = DefaultVLSSignals;
        public static Dictionary<ushort, string> ExternalDafenseSrab { get; set; } = DefaultExternalDafenseSignals;
        /// <summary>
        /// These two get their own dictionaries from the methods, so they are not shared with any
        /// default.
        /// </summary>
        public static Dictionary<ushort, string> HflSignalsDZ { get; set; } = DefaultHflSignalsDZ();
        public static Dictionary<ushort, string> HflSignalsTZNP { get; set; } = DefaultHflSignalsTZNP();
        public static List<string> LsSignals { get; set; } = DefaultLsSignals;
        /// <summary>
        /// Has no initialiser, so it is null until something assigns it.
        /// </summary>
        public static List<string> Signals { get; set; }
        public static List<string> SignaturesForOsc { get; set; } = DefaultSignaturesForOsc;

        /// <summary>Базы каналов осциллографа и сигналы каждой базы</summary>
        public static List<string> OscBases { get; } = new List<string>();
        /// <summary>
        /// Four empty dictionaries, one for each index 0..3, created once; OscBases starts empty
        /// and is not tied to that count.
        /// </summary>
        public static List<Dictionary<ushort, string>> OscChannelSignals { get; } = Enumerable.Range(0, 4).Select(b => new Dictionary<ushort, string>()).ToList();
        /// <summary>Имена восьми дискретов датчика дуги: тексты DiscretsBox (006)</summary>
        public static List<string> ArcSensorDiscretsList => SYREDOR.Forms.Components.DiscretsBox.ArcSensorDiscretsList;

        /// <summary>
        /// Get-only lists that start empty: callers add entries but cannot swap the list.
        /// </summary>
        public static List<string> ListCommands { get; } = new List<string>();
        public static List<string> Polar { get; } = new List<string>();
        public static List<string> KthKoefs { get; } = new List<string>();
        public static List<string> Speed { get; } = new List<string>();
        public static List<string> Reserve { get; } = new List<string>();
        public static List<string> InterfaceNumber { get; } = new List<string>();
        /// <summary>
        /// Привязка входов напряжения (бит 1 слова привязки): фазные или линейные напряжения.
        /// The texts are CountingList's own channel names; it names the channels line voltages when
        /// the binding is the last entry.
        /// </summary>
        public static List<string> InputBinding { get; } = new List<string> { "Ua, Ub, Uc", "Uab, Ubc, Uca" };
        public static List<string> GoosePorts { get; } = new List<string>();
        public static List<string> UoType { get; } = new List<string>();
        public static List<string> TtType { get; } = new List<string>();
        public static List<string> TimeZone { get; } = new List<string>();
        public static List<string> Test { get; } = new List<string>();
        public static List<string> SignalType { get; } = new List<string>();
        public static List<string> Rotation { get; } = new List<string>();
        public static List<string> PortSNTP { get; } = new List<string>();
        public static List<string> OscFix { get; } = new List<string>();
        public static List<string> InputFrequency { get; } = new List<string>();
        public static List<string> InputBindingUca { get; } = new List<string>();
        public static List<string> InpOporSignals { get; } = new List<string>();
        public static List<string> InpIn { get; } = new List<string>();
        public static List<string> DisableType { get; } = new List<string>();
        public static List<string> BeNo { get; } = new List<string>();
        public static List<string> ApvModes { get; } = new List<string>();
    }

    /// <summary>
    /// Подписи сигналов устройства (как в других МР: контейнер, заполняемый извне)
    /// </summary>
    public class DictionarySignatures
    {
        /// <summary>
        /// All members are plain auto-properties that start null; nothing here copies them from
        /// Strings.
        /// </summary>
        public List<string> Signals { get; set; }
        public Dictionary<ushort, string> RelaySignals { get; set; }
        public Dictionary<ushort, string> SwitchSignals { get; set; }
        public Dictionary<ushort, string> VlsSignals { get; set; }
        public Dictionary<ushort, string> ExternalDafenseSrab { get; set; }
        public List<string> LsSignals { get; set; }
        public Dictionary<ushort, string> HflSignalsDZ { get; set; }
        public Dictionary<ushort, string> HflSignalsTZNP { get; set; }
        public List<string> SignaturesForOsc { get; set; }
        public List<string> MRSSLList { get; set; }
        /// <summary>
        /// Keyed by int, unlike the ushort keys of the other signal dictionaries.
        /// </summary>
        public Dictionary<int, string> MRUniversalSignals { get; set; }
    }
}
