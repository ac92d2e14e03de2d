using System;
using System.Collections.Generic;
using SYREDOR.Devices.Structures;

// Structures of the МР901 (в.3.xx) that MR901New and CountingList use. No file of the first commit
// shows their words, so each holds only the members its callers use, as plain values, and takes no
// room in the image until its words are known.

namespace SYREDOR.MR901NEW.Configuration.Structures
{
    public class ConfigurationStruct : StructBase { }
    public class ConfigurationStructVers303 : StructBase { }
    /// <summary>Группа уставок; её размер задаёт шаг адресов измерительных трансформаторов групп</summary>
    public class GroupSetpoint : StructBase { }
}
namespace SYREDOR.MR901NEW.Configuration.Structures.Defenses { }
namespace SYREDOR.MR901NEW.Configuration.Structures.Ls
{
    public class InputLogicStruct : StructBase
    {
        /// <summary>Число дискретных входов устройства</summary>
        public static int DiscrestCount { get; set; }
    }
}
namespace SYREDOR.MR901NEW.Configuration.Structures.Connections
{
    /// <summary>Параметры измерительных трансформаторов группы уставок</summary>
    public class AllConnectionStruct : StructBase
    {
        /// <summary>Номинальные токи ТТ; первый - общий, за ним по присоединениям</summary>
        public List<ushort> AllItt { get; set; } = new List<ushort>();

        /// <summary>Номинальный ток, к которому приводятся токи дифференциальной защиты</summary>
        public ushort IttJoin { get; set; }
    }

    /// <summary>Параметры трансформатора напряжения</summary>
    public class ParametersNTStruct : StructBase
    {
        public double KthlValue { get; set; }
        public double KthxValue { get; set; }
    }

    /// <summary>Присоединения вместе с трансформатором напряжения (то, что CountingList берёт для пересчёта)</summary>
    public class ConnectionsAndTransformer
    {
        public AllConnectionStruct Connections { get; set; }
        public ParametersNTStruct TN { get; set; }
    }
}
namespace SYREDOR.MR901NEW.Configuration.Structures.Oscope
{
    public class ChannelWithBase : StructBase
    {
        public ushort Channel { get; set; }
        public byte Base { get; set; }
        public string ChannelStr => this.Channel.ToString();
    }

    public class OscopeAllChannelsStruct : StructBase
    {
        /// <summary>Исполнение устройства, для которого заданы каналы</summary>
        public static string DeviceChannelsType { get; private set; }

        public static void SetDeviceChannelsType(string plant)
        {
            DeviceChannelsType = plant;
        }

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
namespace SYREDOR.MR901NEW.AlarmJournal.Structures
{
    public class AllAlarmJournalStruct : StructBase { }
    public class AllAlarmJournalUStruct : StructBase { }
    public class AlarmJournalRecordStruct : StructBase { }
    public class AlarmJournalRecordUStruct : StructBase { }
}
namespace SYREDOR.MR901NEW.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase { }
    public class FullSystemJournalStruct64 : StructBase { }
    public class FullSystemJournalStruct1024 : StructBase { }
}
namespace SYREDOR.MR901NEW.Emulation.Structures
{
    public class WriteStructEmul : StructBase { }
    public class ReadStructEmul : StructBase { }
}
namespace SYREDOR.MR901NEW.Osc.Structures
{
    /// <summary>Запись журнала осциллографа</summary>
    public class OscJournalStruct : StructBase
    {
        /// <summary>Длина осциллограммы, отсчётов</summary>
        public int Len { get; set; }

        /// <summary>Отсчётов после аварии</summary>
        public int After { get; set; }

        public string Stage { get; set; }

        public string GetDate { get; set; }

        public string GetTime { get; set; }

        /// <summary>Начало осциллограммы в строке cfg COMTRADE: "дата,время"</summary>
        public string GetFormattedDateTime => this.GetDate + "," + this.GetTime;

        /// <summary>Момент аварии: начало плюс alarm мс</summary>
        public string GetFormattedDateTimeAlarm(int alarm)
        {
            DateTime start;
            return DateTime.TryParse(this.GetDate + " " + this.GetTime, out start)
                ? this.GetDate + "," + start.AddMilliseconds(alarm).ToString("HH:mm:ss.fff")
                : this.GetFormattedDateTime;
        }
    }

    public class AllOscJournalStruct : StructBase { }

    /// <summary>Параметры осциллографа: отсчёт (слов) и число токов, напряжений, дискретов, каналов, виртуальных токов</summary>
    public class OscSettintsStruct : StructBase
    {
        public int SizeCounting { get; set; }
        public int CurrentsCount { get; set; }
        public int VoltagesCount { get; set; }
        public int DiscretsCount { get; set; }
        public int ChannelsCount { get; set; }
        public int CurrentsVirtCount { get; set; }
    }
}
