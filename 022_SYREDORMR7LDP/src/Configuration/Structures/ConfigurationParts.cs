using SYREDOR.Devices.Structures;

// Parts of the МР801LDP configuration images (ConfigurationStructZ6/Z10, GroupSetpointStructZ6/Z10).
// No file of the first commit shows their words, so each is written with only the members its
// callers use. They take no room in the images until their words are known.

namespace SYREDOR.MR7LDP.Configuration.Structures
{
    /// <summary>Конфигурация исполнения с 10 ступенями Z</summary>
    public class ConfigurationStructZ10 : StructBase { }
}

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses
{
    /// <summary>Уставки защит группы (Z6)</summary>
    public class DefensesSetpointsStructZ6 : StructBase { }

    /// <summary>Уставки защит группы (Z10)</summary>
    public class DefensesSetpointsStructZ10 : StructBase { }
}

namespace SYREDOR.MR7LDP.Configuration.Structures.Switch { public class SwitchStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.InputSignals { public class InputSignalStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Oscope { public class OscopeStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.RelayInd { public class AutomaticsParametersStructV305 : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.ConfigSystem
{
    public class ConfigIPStruct : StructBase { }
    public class ConfigChooseStruct : StructBase { }
    public class ConfigAddStruct : StructBase { }
}
namespace SYREDOR.MR7LDP.Configuration.Structures.UROV { public class UrovStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Goose { public class GooseConfigStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.AntiBounce { public class AllAntiBounceStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Commands { public class AllComandsStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.BlockInput { public class BlockInputStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Vls { public class AllOutputLogicSignalStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Diff { public class AllDiffIzeroStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Avr { public class AvrStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Opf { public class OpfStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.CheckTn { public class CheckTnStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Apv { public class ApvStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Engine { public class TermConfigStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Ls { public class AllInputLogicStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Sihronizm { public class SinhronizmStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.Omp { public class ConfigurationOmpStruct : StructBase { } }
namespace SYREDOR.MR7LDP.Configuration.Structures.HFL
{
    public class DzStruct : StructBase { }
    public class TznpStruct : StructBase { }
}
namespace SYREDOR.MR7LDP.Configuration.Structures.Emulation
{
    public class InputAnalogData : StructBase { }
    public class DiscretsSignals : StructBase { }
}

// The R-X diagram (ConfigResistDiagramStructZ6) reads these; their words are not shown, so the
// values are plain members.
namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Z
{
    /// <summary>Сопротивления линии (ступень 1) и углы направленности</summary>
    public class ResistanceStruct : StructBase
    {
        public double R0Step1 { get; set; }
        public double X0Step1 { get; set; }
        public double R1Step1 { get; set; }
        public double X1Step1 { get; set; }
        public double C1 { get; set; }
        public double C2 { get; set; }
    }

    /// <summary>Ступень дистанционной защиты</summary>
    public class ResistanceDefensesStruct : StructBase
    {
        public string Mode { get; set; }
        public string Type { get; set; }
        public double UstR { get; set; }
        public double UstX { get; set; }
        public double Ustr { get; set; }
        public bool BlockFromLoad { get; set; }
        public int ContureInd { get; set; }
        public int DirectionInd { get; set; }
    }
}
namespace SYREDOR.MR7LDP.Configuration.Structures.AcCountLoad
{
    /// <summary>Характеристика нагрузки (линейная)</summary>
    public class AcCountLoadStruct : StructBase
    {
        public double R1Line { get; set; }
        public double R2Line { get; set; }
        public double CornerLine { get; set; }
    }
}
namespace SYREDOR.MR7LDP.Configuration.Structures.Swing
{
    /// <summary>Качания: тип характеристики (StringsConfig.ResistDefType), R1, X1, угол/радиус C1, запас Dr</summary>
    public class SwingStruct : StructBase
    {
        public string Type { get; set; }
        public double R1 { get; set; }
        public double X1 { get; set; }
        public double C1 { get; set; }
        public double Dr { get; set; }
    }
}
namespace SYREDOR.MR7LDP.GraphSchemeEditor.Structures
{
    /// <summary>Конфигурация кнопок (редактор схем)</summary>
    public class ButtonsGE : StructBase { }

    /// <summary>Конфигурация элементов графики (редактор схем)</summary>
    public class ElementsGE : StructBase { }
}
namespace SYREDOR.MR7LDP.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase { }
    public class FullSystemJournalStruct64 : StructBase { }
    public class FullSystemJournalStruct1024 : StructBase { }
}
namespace SYREDOR.MR7LDP.Emulation.Structures
{
    /// <summary>
    /// Запись сигналов эмуляции с управлением реле: the emulation block of WriteStructEmul; the words
    /// of the relay part are not shown in the first commit.
    /// </summary>
    public class WriteStructEmulIncludeRele : WriteStructEmul { }
}

// Namespaces the files import whose types no file of the first commit names.
namespace SYREDOR.MR7LDP.Configuration.Structures.RelayConfig { }
namespace SYREDOR.MR7LDP.Properties { }
namespace SYREDOR.Framework.Enums { }
