/*
 * Maps a four-word serial-port block in the Layout order _adr, _spd, _pause, _calink. Three of the
 * words are raw numbers; _spd is a code shown as text from Strings.Speed. Here the binding indices
 * follow the same order as the fields.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem
{
    public class ConfigRs485Struct : StructBase
    {
        [Layout(0)] private ushort _adr;
        [Layout(1)] private ushort _spd;
        [Layout(2)] private ushort _pause;
        [Layout(3)] private ushort _calink;

        /// <summary>
        /// Адрес
        /// </summary>
        [BindingProperty(0)]
        public ushort Address
        {
            get { return this._adr; }
            set { this._adr = value; }
        }
        /// <summary>
        /// Скорость
        /// </summary>
        [BindingProperty(1)]
        public string Speed
        {
            get
            {
                return Validator.Get(this._spd,
                    Strings.Speed);
            }
            set
            {
                // No old value is passed in, so Set replaces all of _spd with the chosen code.
                this._spd = Validator.Set(value,
                    Strings.Speed);
            }
        }

        /// <summary>
        /// Задержка
        /// </summary>
        [BindingProperty(2)]
        public ushort Pause
        {
            // Pause and Calink accept any ushort; no limit is enforced here.
            get { return this._pause; }
            set { this._pause = value; }
        }

        /// <summary>
        /// Таймаут на отключение
        /// </summary>
        [BindingProperty(3)]
        public ushort Calink
        {
            get { return this._calink; }
            set { this._calink = value; }
        }
    }
}
