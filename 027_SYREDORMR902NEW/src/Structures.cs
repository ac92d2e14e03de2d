using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

// Structures of the МР902 (в.3.xx) that Mr902New, its pages and CountingList use. No file of the
// first commit shows their words, so each holds only the members its callers use, as plain values.

namespace SYREDOR.MR902NEW.Configuration.Structures
{
    public class ConfigurationStruct : StructBase
    {
        /// <summary>Исполнение устройства, для которого читается конфигурация</summary>
        public static string DeviceModelType { get; set; }
    }

    public class ConfigurationStructVers303 : StructBase { }

    /// <summary>Группа уставок; её размер задаёт шаг адресов измерительных трансформаторов групп</summary>
    public class GroupSetpoint : StructBase { }
}

namespace SYREDOR.MR902NEW.Configuration.Structures.Oscope
{
    /// <summary>Уставки осциллографа (0x108C)</summary>
    public class OscopeStruct : StructBase { }

    public class ChannelWithBase : StructBase
    {
        public ushort Channel { get; set; }
        public byte Base { get; set; }
        public string ChannelStr => this.Channel.ToString();
    }

    public class OscopeAllChannelsStruct : StructBase
    {
        public ChannelWithBase[] Rows { get; set; } = new ChannelWithBase[0];
    }

    /// <summary>Какие зоны ДЗТ пишутся в осциллограмму: СШ1, СШ2, ПО</summary>
    public class OscopeConfigStruct : StructBase
    {
        public bool SH1 { get; set; }
        public bool SH2 { get; set; }
        public bool PO { get; set; }
    }
}

namespace SYREDOR.MR902NEW.Configuration.Structures.Osc
{
    /// <summary>Параметры осциллографа: отсчёт (слов) и число токов, напряжений, дискретов, каналов, виртуальных токов</summary>
    public class OscSettingsStruct : StructBase
    {
        public int SizeCounting { get; set; }
        public int CurrentsCount { get; set; }
        public int VoltagesCount { get; set; }
        public int DiscretsCount { get; set; }
        public int ChannelsCount { get; set; }
        public int CurrentsVirtCount { get; set; }
    }
}

namespace SYREDOR.MR902NEW.AlarmJournal.Structures
{
    public class AllAlarmJournalStruct : StructBase { }
    public class AllAlarmJournalUStruct : StructBase { }
    public class AlarmJournalRecordStruct : StructBase { }
    public class AlarmJournalRecordUStruct : StructBase { }
}

namespace SYREDOR.MR902NEW.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase { }
    public class FullSystemJournalStruct64 : StructBase { }
    public class FullSystemJournalStruct1024 : StructBase { }
}

namespace SYREDOR.MR902NEW.Emulation.Structures
{
    public class WriteStructEmul : StructBase { }
    public class ReadStructEmul : StructBase { }
}

namespace SYREDOR.MR902NEW.Osc.Structures
{
    /// <summary>Запись журнала осциллографа</summary>
    public class OscJournalStruct : StructBase
    {
        public int Len { get; set; }
        public int After { get; set; }
        public string Stage { get; set; }
        /// <summary>"dd/MM/yyyy"</summary>
        public string GetDate { get; set; }
        /// <summary>"HH:mm:ss.fff"</summary>
        public string GetTime { get; set; }

        public string GetFormattedDateTime => this.GetDate + "," + this.GetTime;

        public string GetFormattedDateTimeAlarm(int alarm)
        {
            return string.Format("{0},{1:HH:mm:ss.fff}", this.GetDate, DateTime.Parse(this.GetTime).AddMilliseconds(alarm));
        }
    }

    public class AllOscJournalStruct : StructBase { }
}
