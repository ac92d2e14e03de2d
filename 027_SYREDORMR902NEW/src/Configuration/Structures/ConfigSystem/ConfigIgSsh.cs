/*
 * Two-register block. Its only exposed setting is the fault indicator mode, which lives in bits
 * 0–1 of the first word. The second word travels with the block but is not interpreted here.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration.Structures.ConfigSystem
{
    public class ConfigIgSsh : StructBase
    {
        [Layout(0)]
        private ushort _id2ssh2;
        [Layout(1)]
        private ushort _config;
        /// <summary>
        /// Индикатор неисправности
        /// </summary>
        [BindingProperty(0)]
        public string IndConf
        {
            get => Validator.Get(this._id2ssh2, Strings.ConfigIgssh, 0, 1);
            set => this._id2ssh2 = Validator.Set(value, Strings.ConfigIgssh, this._id2ssh2, 0, 1);
        }
    }
}
