using System;
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.MR761.Version300.Emulation.Structures
{
    // No file of 018 shows the emulation words of МР761: the blocks below follow the same family's
    // MRUniversal (028) and MR7LDP (022) emulation structures. The words of one analog channel and of
    // the discrete block are shown nowhere, so those parts hold their values as plain properties and
    // take no words.

    /// <summary>
    /// Тексты сигнала окончания расчёта времени. Они не приведены ни в одном файле, поэтому список пуст
    /// и сигнал показывается своим кодом.
    /// </summary>
    public static class StringsEmul
    {
        public static List<string> RelaySignals { get; } = new List<string>();
    }

    /// <summary>Один аналоговый канал эмуляции: амплитуда, фаза, частота</summary>
    public class InputAnalogData : StructBase
    {
        public double Amplitude { get; set; }
        public double Phase { get; set; }
        public double Frequency { get; set; }
    }

    /// <summary>Дискретные входы эмуляции Д1..Д40, K1, K2</summary>
    public class DiscretsSignals : StructBase
    {
        public bool[] Discrets { get; set; } = new bool[42];
    }

    /// <summary>Слово управления расчётом времени и код сигнала его окончания</summary>
    public class TimeAndSignalStruct : StructBase
    {
        [Layout(0)] private ushort _statusTime;
        [Layout(1)] private ushort _signal;

        /// <summary>Для сброса уставок (бит 15)</summary>
        public bool IsRestart
        {
            set { this._statusTime = Common.SetBit(this._statusTime, 15, value); }
        }

        /// <summary>Останов расчёта времени: сбрасывает биты 0 и 1</summary>
        public bool StopTime
        {
            set
            {
                if (value)
                {
                    this._statusTime = Common.SetBits(this._statusTime, 0, 0, 1);
                }
            }
        }

        public bool WriteTimeOk
        {
            set { this._statusTime = Common.SetBits(this._statusTime, 2, 0); }
        }

        /// <summary>Статус для расчёта времени: true разрешает отсчёт (слово обнуляется, бит 0)</summary>
        public bool StatusTime
        {
            get { return Common.GetBit(this._statusTime, 0); }
            set
            {
                if (value)
                {
                    this._statusTime = 0;
                    this._statusTime = Common.SetBit(this._statusTime, 0, true);
                }
            }
        }

        /// <summary>Сигнал окончания расчёта времени; код без текста показывается числом</summary>
        public string Signal
        {
            get { return this._signal < StringsEmul.RelaySignals.Count ? StringsEmul.RelaySignals[this._signal] : this._signal.ToString(); }
            set
            {
                int index = StringsEmul.RelaySignals.IndexOf(value);
                this._signal = index >= 0 ? (ushort)index : ushort.TryParse(value, out ushort code) ? code : (ushort)0;
            }
        }
    }

    /// <summary>Записываемый блок эмуляции: время и сигнал, аналоговые каналы, дискреты</summary>
    public class WriteStructEmul : StructBase
    {
        public const int COUNT = 10;

        [Layout(0)] private TimeAndSignalStruct _timeAndSignal;
        [Layout(1, Count = COUNT)] private InputAnalogData[] _inputAnalog;
        [Layout(2)] private DiscretsSignals _diskretInput;

        public TimeAndSignalStruct TimeSignal
        {
            get { return this._timeAndSignal; }
            set { this._timeAndSignal = value; }
        }

        public InputAnalogData[] AllAnalogData
        {
            get { return this._inputAnalog; }
            set { this._inputAnalog = value; }
        }

        public DiscretsSignals DiscretInputs
        {
            get { return this._diskretInput; }
            set { this._diskretInput = value; }
        }
    }

    /// <summary>Время и статус эмуляции, читаемые из устройства</summary>
    public class ReadStructEmul : StructBase
    {
        [Layout(0)] private int _timesignal;
        [Layout(1)] private int _time;
        [Layout(2)] private ushort _status;

        /// <summary>Время с момента подачи команды</summary>
        public string TimeSignal => this._timesignal + " мс";

        /// <summary>Время режима эмуляции (мин:сек,мс)</summary>
        public string Time
        {
            get
            {
                TimeSpan ts = TimeSpan.FromMilliseconds(this._time);
                return string.Format("{0:D1}:{1:D2},{2:D3}", ts.Minutes, ts.Seconds, ts.Milliseconds);
            }
        }

        /// <summary>Статус: 0 - остановлен, 1 - без блокировки реле, 2 - с блокировкой реле</summary>
        public int Status => this._status;
    }
}
