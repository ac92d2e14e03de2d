/*
 * Declares the StructBase-derived types used by the МР801 configuration images and related code,
 * each with an empty body, plus a set of namespaces with no types. No type here declares a field,
 * property or method, so each behaves only as StructBase does. Adding members to one affects every
 * structure that holds it. The types are spread over many namespaces, mostly one type per
 * namespace, and none refers to another. The bodiless namespace declarations at the end keep any
 * using directive that names them valid, since C# rejects a using of a namespace that is declared
 * nowhere.
 */
using SYREDOR.Devices.Structures;

// Parts of the МР801 configuration images (ConfigurationStructV305, ConfigurationStructV305neisp,
// GroupSetpointStructV305). No file of the first commit shows their words, so each is written with
// only the members its callers use: none. They take no room in the images until their words are known.

namespace SYREDOR.MR7.Configuration.Structures
{
    /// <summary>Конфигурация версий до 3.05</summary>
    public class ConfigurationStruct : StructBase { }

    /// <summary>Группа уставок версий до 3.05</summary>
    public class GroupSetpointStruct : StructBase { }
}

namespace SYREDOR.MR7.Configuration.Structures.Switch { public class SwitchStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.InputSignals { public class InputSignalStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Oscope { public class OscopeStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.RelayInd { public class AutomaticsParametersStructV305 : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.ConfigSystem
{
    /// <summary>
    /// The six types in this namespace are separate classes with identical empty bodies, so code
    /// that tells them apart can do so only by type.
    /// </summary>
    public class ConfigIPVers306Struct : StructBase { }
    /// <summary>
    /// Declares no members beyond those inherited from StructBase.
    /// </summary>
    public class ConfigIPStruct : StructBase { }
    /// <summary>
    /// Declares no members beyond those inherited from StructBase.
    /// </summary>
    public class ConfigRS485Struct : StructBase { }
    /// <summary>
    /// Declares no members beyond those inherited from StructBase.
    /// </summary>
    public class ConfigNetAddStruct : StructBase { }
    /// <summary>
    /// Declares no members beyond those inherited from StructBase.
    /// </summary>
    public class ConfigChooseStruct : StructBase { }
    /// <summary>
    /// Declares no members beyond those inherited from StructBase.
    /// </summary>
    public class ConfigAddStruct : StructBase { }
}
namespace SYREDOR.MR7.Configuration.Structures.UROV { public class UrovStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Goose { public class GooseConfigStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.RPN { public class RPNStructV305 : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.AntiBounce { public class AllAntiBounceStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Commands { public class AllComandsStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.BlockInput { public class BlockInputStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Defenses { public class DefensesSetpointsStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.Z { public class ResistanceStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.Diff { public class AllDiffIzeroStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Avr { public class AvrStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Opf { public class OpfStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.AcCountLoad { public class AcCountLoadStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.CheckTn { public class CheckTnStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Swing { public class SwingStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Apv { public class ApvStructV305 : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Engine { public class TermConfigStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Ls { public class AllInputLogicStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Vls { public class AllOutputLogicSignalStruct : StructBase { } }
namespace SYREDOR.MR7.Configuration.Structures.Sihronizm { public class SinhronizmStruct : StructBase { } }
namespace SYREDOR.MR7.GraphSchemeEditor.Structures
{
    /// <summary>Конфигурация кнопок (редактор схем)</summary>
    public class ButtonsGE : StructBase { }

    /// <summary>Конфигурация элементов графики (редактор схем)</summary>
    public class ElementsGE : StructBase { }
}

// Namespaces Mr7.cs imports whose types no file of the first commit names.
namespace SYREDOR.MR7.Configuration.Structures.Beep { }
namespace SYREDOR.MR7.Configuration.Structures.Connection { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.External { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.I { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.APV { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.IH { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.Nutrypt { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.RN { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.T { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.U { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.UROV { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.WhI { }
namespace SYREDOR.MR7.Configuration.Structures.Defenses.WhU { }
namespace SYREDOR.MR7.Configuration.Structures.Inputs { }
namespace SYREDOR.MR7.Configuration.Structures.Inputs.Keys { }
namespace SYREDOR.MR7.Configuration.Structures.Inputs.Vls { }
namespace SYREDOR.MR7.Configuration.Structures.L { }
namespace SYREDOR.MR7.Configuration.Structures.Outputs { }
namespace SYREDOR.MR7.Configuration.Structures.Switch.Traps { }
namespace SYREDOR.MR7.Configuration.Structures.System { }
namespace SYREDOR.MR7.Configuration.Structures.Tt { }
namespace SYREDOR.MR7.Configuration.Structures.Ssl { }
namespace SYREDOR.MR7.Osc.Loaders { }
namespace SYREDOR.MR7.Osc.Sources { }
namespace SYREDOR.MR7.Osc.Structures.OscJournal { }
