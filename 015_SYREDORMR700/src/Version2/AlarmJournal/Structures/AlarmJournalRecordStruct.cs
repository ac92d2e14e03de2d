using System;
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Devices.Structures.AttributesEditor;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.MR700.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR700.Version2.Measuring.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR700.Version2.AlarmJournal.Structures
{
    /// <summary>
    /// Запись журнала аварий. Формат для mr700
    /// </summary>
    public class AlarmJournalRecordStruct : StructBase
    {
        /// <summary>
        /// Day, month, year, hour, minute, second and milliseconds, each padded to at least two
        /// digits; a three-digit millisecond value is printed in full.
        /// </summary>
        const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2},{6:d2}";

        /// <summary>
        /// The Layout index, not the order of declaration, gives each field's word position: 0
        /// message, 1 year, 2 month, 3 date, and so on up to 27, so a record spans 28 words.
        /// </summary>
        [Layout(0)] private ushort _message;
        [Layout(1)] private ushort _year;
        [Layout(2)] private ushort _month;

        #region [Public members]
        /// <summary>
        /// Целая запись пуста
        /// </summary>
        public bool IsEmpty => (_date + _month + _year + _hour + _minute + _second 
            + _millisecond + _stage + _type + _value) == 0;

        /// <summary>
        /// Время записи
        /// </summary>
        public string GetTime => string.Format(DATE_TIME_PATTERN, _date, _month, _year, _hour, _minute, _second, _millisecond);

        /// <summary>
        /// Layout(3) places the day after the year and month words, although it is declared below
        /// them.
        /// </summary>
        [Layout(3)] private ushort _date; //число
        [Layout(4)] private ushort _hour; //часы
        [Layout(5)] private ushort _minute; //минуты
        [Layout(6)] private ushort _second; //секунды
        [Layout(7)] private ushort _millisecond; //миллисекунды

        [Layout(8)] private ushort _stage; //Урвоень аварии
        [Layout(9)] private ushort _type; //тип сообщения аварии
        [Layout(10)] private ushort _value; // Величина защиты или дискрета

        [Layout(11)] private ushort _ia;   // ток Ia
        [Layout(12)] private ushort _ib;   // ток Iв
        [Layout(13)] private ushort _ic;   // ток Iс
        [Layout(14)] private ushort _i0;   // ток I0
        [Layout(15)] private ushort _i1;   // ток I1
        [Layout(16)] private ushort _i2;   // ток I2
        [Layout(17)] private ushort _in;   // ток In
        [Layout(18)] private ushort _ig;   // ток Iг
        [Layout(19)] private ushort _f;    // частота
        [Layout(20)] private ushort _uab;  // напряжение
        [Layout(21)] private ushort _ubc;  // напряжение
        [Layout(22)] private ushort _uca;  // напряжение
        [Layout(23)] private ushort _u0;   // напряжение
        [Layout(24)] private ushort _u1;   // напряжение
        [Layout(25)] private ushort _u2;   // напряжение
        [Layout(26)] private ushort _un;   // напряжение

        [Layout(27)] private ushort _discrets;   // дискреты УРОВ + Дифф Токи

        /// <summary>
        /// Bit 3 adds a leading "_", and bits 0..2 add phases A, B and C in that order. For
        /// example, _type 0x000B gives "_AB".
        /// </summary>
        public string TypeDamage
        {
            get
            {
                // An empty string means none of bits 0..3 are set.
                string result = string.Empty;
                result += Common.GetBit(_type, 3) ? "_" : "";
                result += Common.GetBit(_type, 0) ? "A" : "";
                result += Common.GetBit(_type, 1) ? "B" : "";
                result += Common.GetBit(_type, 2) ? "C" : "";
                return result;
            }
        }

        // Уровень аварии
        public string Stage => Validator.Get(_stage, AjStrings.Stage, new int[] { 0, 1, 2, 3, 4, 5 });

        /// <summary>
        /// The version argument does not affect the result. The setpoint group comes from bits
        /// 8..10 of the stage word.
        /// </summary>
        public string GroupOfSetpoints(double version)
        {
            return Validator.GetJornal(this._stage, AjStrings.AlarmJournalSetpointsGroup, new int[] { 8, 9, 10 }); 
        }

        public string WorkParametr
        {
            get 
            { 
                return Validator.Get(_type, AjStrings.Parametr, 
                    new int[] { 8, 9, 10, 11, 12, 13, 14, 15}); 
            }
        }

        /// <summary>
        /// The high byte of _type selects the scaling for _value. Codes outside 1..28 give an empty
        /// string.
        /// </summary>
        public string ValueParametr(MeasureTransStruct measure)
        {
            // Bits 8..15 shifted down give a code from 0 to 255.
            int fil = Common.GetBits(_type, 8, 9, 10, 11, 12, 13, 14, 15)>>8;
            if (fil == 1 || fil == 2) //Ia Ib Ic
            {
                // Codes 1..2 are scaled as current with Ttnp*5 as the full-scale factor.
                return ValuesConverterCommon.Analog.GetI(_value, measure.Ttnp*5);
            }
            else if (fil >= 3 & fil <= 8) //I' I*
            {
                // Codes 3..8 use Tt*40 as the full-scale factor.
                return ValuesConverterCommon.Analog.GetI(_value, measure.Tt * 40);
            }
            else if (fil == 9) // I0 Ia Iac
            {
                // Codes 9 and 10..15 are scaled without any transformer ratio, using a fixed full
                // scale of 5 or 40.
                return ValuesConverterCommon.Analog.GetP((ushort)_value, 5);
            }
            else if (fil >= 10 & fil <= 15) // I0' I1 I1* I1' I2 I2*
            {
                return ValuesConverterCommon.Analog.GetP((ushort)_value, 40);
            }
            else if (fil == 16) // F
            {
               return ValuesConverterCommon.Analog.GetF(_value);
            }
            else if (fil == 17) // U
            {
                // Code 17 uses Tnnp. Codes 18..26 use Tn.
                return ValuesConverterCommon.Analog.GetU(_value, measure.Tnnp);
            }
            else if (fil >= 18 & fil <= 26)
            {
                return ValuesConverterCommon.Analog.GetU(_value, measure.Tn);
            }
            else if (fil == 27) //%
            {
                // This reuses the current conversion and swaps its unit letter for "%" (or "км"
                // for code 28). The text replacement only works if GetI writes exactly that
                // letter.
                return ValuesConverterCommon.Analog.GetI(_value, 100).Replace("А", "%");
            }
            else if(fil == 28) //резерв
            {
                return ValuesConverterCommon.Analog.GetI(_value, 256).Replace("А", "км");
            }
            else return string.Empty;
        }

        #region Получение значения аналог. сигналов
        /// <summary>
        /// Значение датчика тока Ia
        /// </summary>
        public ushort Ia => _ia;
        /// <summary>
        /// Значение датчика тока Ib
        /// </summary>
        public ushort Ib => _ib;
        /// <summary>
        /// Значение датчика тока Ic
        /// </summary>
        public ushort Ic => _ic;
        /// <summary>
        /// Значение датчика тока I0
        /// </summary>
        public ushort I0 => _i0;
        /// <summary>
        /// Значение датчика тока I1
        /// </summary>
        public ushort I1 => _i1;
        /// <summary>
        /// Значение датчика тока I2
        /// </summary>
        public ushort I2 => _i2;
        /// <summary>
        /// Значение датчика тока In
        /// </summary>
        public ushort In => _in;
        /// <summary>
        /// Значение датчика тока Ig
        /// </summary>
        public ushort Ig => _ig;
        /// <summary>
        /// Значение частоты F
        /// </summary>
        public ushort F => _f;
        /// <summary>
        /// Значение рамочного датчика Uab
        /// </summary>
        public ushort Uab => _uab;
        /// <summary>
        /// Значение рамочного датчика Ubc
        /// </summary>
        public ushort Ubc => _ubc;
        #endregion

        /// <summary>
        /// Дискреты записи
        /// </summary>
        public string Discret => "  " + GetMask(_discrets);

        /// <summary>
        /// Bit 0 is written first, so the string reads from the lowest input to the highest. For
        /// example, 5 gives "1010000000000000".
        /// </summary>
        private string GetMask(ushort value)
        {
            // Padding to 16 characters keeps every mask the same width, zero included.
            char[] res = Convert.ToString(value, 2).PadLeft(16, '0').ToCharArray();
            Array.Reverse(res);
            return new string(res);
        }

        public string Message => Validator.Get(this._message, AjStrings.Message);
        #endregion

        public ushort Uca { get => _uca; set => _uca = value; }
        public ushort U0 { get => _u0; set => _u0 = value; }
        public ushort U1 { get => _u1; set => _u1 = value; }
        public ushort U2 { get => _u2; set => _u2 = value; }
        public ushort Un { get => _un; set => _un = value; }
    }
}
