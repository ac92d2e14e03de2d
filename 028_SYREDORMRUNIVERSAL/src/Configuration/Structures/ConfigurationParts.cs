/*
 * Declares the configuration block types of MRUniversal as StructBase subclasses, spread over
 * namespaces that follow the configuration sections, so other code can name them as fields and
 * type arguments. The top-level layouts for each execution and version also implement the empty
 * interface IConfigurationCommon, so one type can refer to any of them. Only InputLogicStruct,
 * InputLogicStructOBR and MeasureTransStruct carry members: a static discrete count each, and two
 * channel objects.
 */
using SYREDOR.Devices.Structures;

// Configuration blocks of the MR7xx universal device. No file of the first commit shows their words,
// so each is only the type its callers name (the configuration layouts hold them as Layout fields);
// their device image is empty.

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    /// <summary>Общая часть конфигураций всех исполнений</summary>
    public interface IConfigurationCommon { }

    /// <summary>
    /// The seven layouts from here to ConfigurationStructVers316 implement IConfigurationCommon.
    /// GroupSetpoint and the section blocks below do not, so they cannot be passed where that
    /// interface is expected.
    /// </summary>
    public class ConfigurationStruct : StructBase, IConfigurationCommon { }
    public class ConfigurationStructOBRd114 : StructBase, IConfigurationCommon { }
    public class ConfigurationStructVers315 : StructBase, IConfigurationCommon { }
    public class ConfigurationStruct771Vers120 : StructBase, IConfigurationCommon { }
    public class ConfigurationStructOBRVers315 : StructBase, IConfigurationCommon { }
    public class ConfigurationStructOBRVers315d114 : StructBase, IConfigurationCommon { }
    public class ConfigurationStructVers316 : StructBase, IConfigurationCommon { }
    /// <summary>Группа уставок до версии 3.16 (кроме МР771)</summary>
    public class GroupSetpoint : StructBase { }
}

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Switch { public class SwitchStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.InputSignals { public class InputSignalStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.RelayInd { public class AutomaticsParametersStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.UROV { public class UrovStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Goose { public class GooseConfig : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Vls { public class AllOutputLogicSignalStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.AntiBounce { public class AllAntiBounce : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Commands { public class AllComands : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.BlockInput { public class BlockInputStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses
{
    /// <summary>
    /// The three setpoint types are separate classes, so an entity built over one cannot stand in
    /// for another even though none of them has members.
    /// </summary>
    public class DefensesSetpointsStruct : StructBase { }
    public class DefensesSetpointsStruct771 : StructBase { }
    public class DefensesSetpointsStructOBR : StructBase { }
}
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Apv { public class ApvStructVers121or316 : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls
{
    public class AllInputLogicStruct : StructBase { }
    public class AllInputLogicStructOBR : StructBase { }
    /// <summary>Логический сигнал; DiscretsCount - число его дискретов (задаёт Strings.InitDeviceInfo по Info)</summary>
    public class InputLogicStruct : StructBase { public static int DiscretsCount { get; set; } }
    /// <summary>
    /// DiscretsCount is static, so one value is shared by every instance of the type. It is
    /// separate from InputLogicStruct.DiscretsCount, and each must be set on its own.
    /// </summary>
    public class InputLogicStructOBR : StructBase { public static int DiscretsCount { get; set; } }
}
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Z { public class ResistanceStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.AcCountLoad { public class AcCountLoadStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.CheckTn { public class CheckTnStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Swing { public class SwingStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Engine { public class TermConfigStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Sihronizm { public class SinhronizmStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Omp { public class ConfigurationOpmStruct : SYREDOR.Devices.Structures.StructBase { } }
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.HFL
{
    public class DzStruct : StructBase { }
    public class TznpStruct : StructBase { }
}
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer
{
    /// <summary>Параметры измерений: каналы токов и напряжений (as plain values; no word of it is shown)</summary>
    public class MeasureTransStruct : StructBase
    {
        /// <summary>
        /// Both channels are created together with the object, so a new MeasureTransStruct has
        /// non-null ChannelI and ChannelU until a caller assigns null.
        /// </summary>
        public KanalITransStruct ChannelI { get; set; } = new KanalITransStruct();
        public KanalUTransStruct ChannelU { get; set; } = new KanalUTransStruct();
    }
}
