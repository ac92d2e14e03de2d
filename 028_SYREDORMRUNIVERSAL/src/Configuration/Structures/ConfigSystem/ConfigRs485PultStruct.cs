/*
 * Wraps a six-word serial-port block. _adr, _period and _calink pass straight through as numbers.
 * _spd and _config are shown as text chosen from Strings.Speed and Strings.InterfaceNumber. The
 * binding indices run Address, Config, Period, Calink, Speed, which differs from the Layout order
 * of the fields.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem
{
    public class ConfigRs485PultStruct : StructBase
    {
        [Layout(0)] private ushort _adr;
        [Layout(1)] private ushort _spd;
        [Layout(2)] private ushort _period;
        [Layout(3)] private ushort _calink;
        [Layout(4)] private ushort _config;
        [Layout(5)] private ushort _rez1;

        /// <summary>
        /// Адрес
        /// </summary>
        [BindingProperty(0)]
        public ushort Address
        {
            // Address, Period and Calink are stored unchanged, with no range check in this class.
            get { return this._adr; }
            set { this._adr = value; }
        }

        /// <summary>
        /// Конфигурация портов
        /// </summary>
        [BindingProperty(1)]
        public string Config
        {
            get { return Validator.Get(this._config, Strings.InterfaceNumber); }
            // The two-argument Validator.Set overwrites the whole word, so _config holds one code
            // and no other flags.
            set { this._config = Validator.Set(value, Strings.InterfaceNumber); }
        }

        /// <summary>
        /// Период передачи телеметрии
        /// </summary>
        [BindingProperty(2)]
        public ushort Period
        {
            get { return this._period; }
            set { this._period = value; }
        }

        /// <summary>
        /// Время разрыва
        /// </summary>
        [BindingProperty(3)]
        public ushort Calink
        {
            get { return this._calink; }
            set { this._calink = value; }
        }
        /// <summary>
        /// Скорость
        /// </summary>
        [BindingProperty(4)]
        public string Speed
        {
            get
            {
                return Validator.Get(this._spd,
                    Strings.Speed);
            }
            set
            {
                // Speed is likewise a whole-word code into Strings.Speed, replacing all of _spd.
                this._spd = Validator.Set(value,
                    Strings.Speed);
            }
        }
    }
}
