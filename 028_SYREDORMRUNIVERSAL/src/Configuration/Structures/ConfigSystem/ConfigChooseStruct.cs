/*
 * Exposes the raw ushort _config as the text Strings.InterfaceNumber gives for its code, and
 * writes a code back through Validator.Set, replacing the whole word.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.ConfigSystem
{
    public class ConfigChooseStruct : StructBase
    {
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _rez1;

        /// <summary>
        /// Интерфейс
        /// </summary>
        [BindingProperty(0)]
        public string Config
        {
            get { return Validator.Get(this._config, Strings.InterfaceNumber); }
            set { this._config = Validator.Set(value, Strings.InterfaceNumber); }
        }
    }
}
