/*
 * Holds one alarm journal record as 42 unsigned 16-bit fields with fixed Layout indices, and turns
 * them into display values. Most fields are exposed unchanged through read-write properties. The
 * string properties either look a code up in an AjStringsV2 list, falling back to the number as
 * text when the code is past the end of the list, or format the timestamp and the discrete-input
 * bytes. Every property reads only this instance's own fields, so no call order is needed.
 */
namespace SYREDOR.MR761.Version2.AlarmJournal.Structures
{
    using Devices.Structures;
    using Devices.Structures.Attributes;
    using Unicon.Common.Connection;

    public class AlarmJournalRecordStruct : StructBase
    {
        #region Fields

        /// <summary>
        /// Positions 0–2 receive Date, Month and Year, so the timestamp prints day first; d2 only
        /// sets a minimum width of two digits.
        /// </summary>
        private const string DATE_TIME_PATTERN = "{0:d2}.{1:d2}.{2:d2} {3:d2}:{4:d2}:{5:d2},{6:d2}";
        /// <summary>
        /// Layout indices run 0 to 41 without gaps in declaration order; inserting a field or
        /// renumbering one shifts the index of every field after it.
        /// </summary>
        [Layout(0)] private ushort _year;
        [Layout(1)] private ushort _month;
        [Layout(2)] private ushort _date;
        [Layout(3)] private ushort _hour;
        [Layout(4)] private ushort _minute;
        [Layout(5)] private ushort _second;
        [Layout(6)] private ushort _millisecond;
        [Layout(7)] private ushort _message;
        [Layout(8)] private ushort _stage;
        [Layout(9)] private ushort _numberOfTriggeredParametr;
        [Layout(10)] private ushort _valueOfTriggeredParametr;
        [Layout(11)] private ushort _groupOfSetpoints;
        [Layout(12)] private ushort _ia;
        [Layout(13)] private ushort _ib;
        [Layout(14)] private ushort _ic;
        [Layout(15)] private ushort _i0;
        [Layout(16)] private ushort _i2;
        [Layout(17)] private ushort _ig;
        [Layout(18)] private ushort _i1;
        [Layout(19)] private ushort _in;
        [Layout(20)] private ushort _in1;
        [Layout(21)] private ushort _i2A;
        [Layout(22)] private ushort _i2B;
        [Layout(23)] private ushort _i2C;
        [Layout(24)] private ushort _ua;
        [Layout(25)] private ushort _ub;
        [Layout(26)] private ushort _uc;
        [Layout(27)] private ushort _uab;
        [Layout(28)] private ushort _ubc;
        [Layout(29)] private ushort _uca;
        [Layout(30)] private ushort _u0;
        [Layout(31)] private ushort _u2;
        [Layout(32)] private ushort _u1;
        [Layout(33)] private ushort _un;
        [Layout(34)] private ushort _un1;
        [Layout(35)] private ushort _f;
        [Layout(36)] private ushort _d1;
        [Layout(37)] private ushort _d2;
        [Layout(38)] private ushort _d3;
        [Layout(39)] private ushort _omp;
        [Layout(40)] private ushort _spl;
        [Layout(41)] private ushort _q;

        #endregion [Fields]

        /// <summary>
        /// Only bits 0 through 7 of StageValue are passed to GetBits, so the lookup uses that
        /// result and not the raw word. If the result is 3 and AjStringsV2.Stage has at least four
        /// entries, the fourth entry is returned; otherwise the text "3" is returned. GetBits is
        /// called up to three times with the same arguments.
        /// </summary>
        public string Stage => this.StageValue.GetBits(0, 1, 2, 3, 4, 5, 6, 7) < AjStringsV2.Stage.Count ? AjStringsV2.Stage[this.StageValue.GetBits(0, 1, 2, 3, 4, 5, 6, 7)] : this.StageValue.GetBits(0, 1, 2, 3, 4, 5, 6, 7).ToString();

        #region [Properties]

        /// <summary>
        /// D1 is widened to int so LOBYTE can take its low byte, which ByteToMask turns into the
        /// mask text for inputs 1–8; the next property uses the high byte of the same word.
        /// </summary>
        public string D1To8 => ((int)this.D1).LOBYTE().ByteToMask(true);

        public string D9To16 => ((int)this.D1).HIBYTE().ByteToMask(true);

        /// <summary>
        /// D2 carries inputs 17–32, low byte first, in the same way as D1.
        /// </summary>
        public string D17To24 => ((int)this.D2).LOBYTE().ByteToMask(true);

        public string D25To32 => ((int)this.D2).HIBYTE().ByteToMask(true);

        /// <summary>
        /// Only the low byte of D3 is read here.
        /// </summary>
        public string D33To40 => ((int)this.D3).LOBYTE().ByteToMask(true);

        /// <summary>
        /// The ushort operands are promoted to int before adding, so the sum cannot wrap around.
        /// Because none of them is negative, it is zero only when all seven timestamp fields are
        /// zero.
        /// </summary>
        public bool IsEmpty => this.Year+this.Month+this.Date+this.Hour+this.Minute+this.Second+this.Millisecond == 0;

        /// <summary>
        /// With Date 5, Month 3, Year 21, Hour 9, Minute 7, Second 4 and Millisecond 123, this
        /// gives "05.03.21 09:07:04,123". The milliseconds keep all their digits because d2 never
        /// truncates.
        /// </summary>
        public string GetTime => string.Format(DATE_TIME_PATTERN, this.Date, this.Month, this.Year, this.Hour,
                                               this.Minute, this.Second,(this.Millisecond));

        /// <summary>
        /// Unlike Stage, the full 16-bit message code is the index here. A code at or past
        /// AjStringsV2.Message.Count is shown as its decimal number.
        /// </summary>
        public string Message => this._message < AjStringsV2.Message.Count ? AjStringsV2.Message[this._message] : (this._message).ToString();

        /// <summary>
        /// Returns the AjStringsV2.Parametr entry for the code, or the code as text when the list
        /// is shorter. NumberOfTriggeredParametrUshort below returns the same field without the
        /// lookup.
        /// </summary>
        public string NumberOfTriggeredParametr => this._numberOfTriggeredParametr < AjStringsV2.Parametr.Count
            ? AjStringsV2.Parametr[this._numberOfTriggeredParametr]
            : this._numberOfTriggeredParametr.ToString();

        public ushort NumberOfTriggeredParametrUshort => this._numberOfTriggeredParametr;

        public ushort ValueOfTriggeredParametr
        {
            get => this._valueOfTriggeredParametr;
            set => this._valueOfTriggeredParametr = value;
        }


        /// <summary>
        /// Uses the same fallback as Message: index 0 returns the first
        /// AjStringsV2.AlarmJournalSetpointsGroup entry, and any code past the list is returned as
        /// digits.
        /// </summary>
        public string GroupOfSetpoints => this._groupOfSetpoints < AjStringsV2.AlarmJournalSetpointsGroup.Count ? AjStringsV2.AlarmJournalSetpointsGroup[this._groupOfSetpoints] : (this._groupOfSetpoints).ToString();

        /// <summary>
        /// These plain accessors return the stored words unscaled; any unit conversion has to be
        /// done by the caller.
        /// </summary>
        public ushort Ia
        {
            get => this._ia;
            set => _ia = value;
        }

        public ushort Ib
        {
            get => this._ib;
            set => _ib = value;
        }

        public ushort Ic
        {
            get => this._ic;
            set => _ic = value;
        }

        public ushort I0
        {
            get => this._i0;
            set => _i0 = value;
        }

        public ushort I2
        {
            get => this._i2;
            set => _i2 = value;
        }

        public ushort Ig
        {
            get => this._ig;
            set => _ig = value;
        }

        public ushort I1
        {
            get => this._i1;
            set => _i1 = value;
        }

        public ushort In
        {
            get => this._in;
            set => _in = value;
        }

        public ushort In1
        {
            get => this._in1;
            set => _in1 = value;
        }

        public ushort I2A 
        {
           get => this._i2A;
            set => _i2A = value;
        }


        public ushort I2B
        {
            get => this._i2B;
            set => _i2B = value;
        }

        public ushort I2C
        {
            get => this._i2C;
            set => _i2C = value;
        }

        public ushort Ua
        {
            get => this._ua;
            set => _ua = value;
        }

        public ushort Ub
        {
            get => this._ub;
            set => _ub = value;
        }

        public ushort Uc
        {
            get => this._uc;
            set => _uc = value;
        }

        public ushort Uab
        {
            get => this._uab;
            set => _uab = value;
        }

        public ushort Ubc
        {
            get => this._ubc;
            set => _ubc = value;
        }

        public ushort Uca
        {
            get => this._uca;
            set => _uca = value;
        }

        public ushort U0
        {
            get => this._u0;
            set => _u0 = value;
        }

        public ushort U2
        {
            get => this._u2;
            set => _u2 = value;
        }

        public ushort U1
        {
            get => this._u1;
            set => _u1 = value;
        }

        public ushort Un
        {
            get => this._un;
            set => _un = value;
        }

        public ushort Un1
        {
            get => this._un1;
            set => _un1 = value;
        }

        public ushort F
        {
            get => this._f;
            set => _f = value;
        }

        public ushort Omp
        {
            get => this._omp;
            set => _omp = value;
        }

        public ushort Spl
        {
            get => this._spl;
            set => _spl = value;
        }

        public ushort Q
        {
            get => this._q;
            set => _q = value;
        }

        /// <summary>
        /// The date and time fields are kept separate and raw, and their month and day ranges are
        /// not checked; GetTime and IsEmpty read them through these properties.
        /// </summary>
        public ushort Year
        {
            get => this._year;
            set => _year = value;
        }


        public ushort Month
        {
            get => this._month;
            set => _month = value;
        }

        public ushort Date
        {
            get => this._date;
            set => _date = value;
        }

        public ushort Hour
        {
            get => this._hour;
            set => _hour = value;
        }



        public ushort Minute
        {
            get => this._minute;
            set => _minute = value;
        }

        public ushort Second
        {
            get => this._second;
            set => _second = value;
        }

        public ushort Millisecond
        {
            get => this._millisecond;
            set => _millisecond = value;
        }

        /// <summary>
        /// Holds the raw stage word; the Stage property above uses only bits 0 through 7 of it.
        /// </summary>
        public ushort StageValue
        {
            get => this._stage;
            set => this._stage = value;
        }


        /// <summary>
        /// The D1, D2 and D3 words are read by the D1To8 through D33To40 mask properties, so
        /// setting one changes those strings as well.
        /// </summary>
        public ushort D1
        {
            get => this._d1;
            set => _d1 = value;
        }

        public ushort D2
        {
            get => this._d2;
            set => _d2 = value;
        }

        public ushort D3
        {
            get => this._d3;
            set => _d3 = value;
        }

        #endregion [Properties]

    }
}
