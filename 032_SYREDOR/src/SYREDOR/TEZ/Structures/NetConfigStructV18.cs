/*
 * Holds two speeds and two addresses, plus a password field, as five 16-bit values and exposes
 * them as numbered binding properties. The speeds are turned into strings and back through
 * Validator with Strings.Speed, while the addresses pass through unchanged.
 */
using SYREDOR.TEZ.SupportClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.MBServer;

namespace SYREDOR.TEZ.Structures
{
    public class NetConfigStructV18 : StructBase
    {
        #region Свойства [BindingProperty]

        /// <summary>
        /// Layout numbers 0 to 4 give each field's position in the structure, and each
        /// BindingProperty number below matches the Layout number of the field it wraps.
        /// </summary>
        [Layout(0)] private ushort _password;
        [Layout(1)] private ushort _speed1;
        [Layout(2)] private ushort _speed2;
        [Layout(3)] private ushort _addr1;
        [Layout(4)] private ushort _addr2;

        [BindingProperty(0)]
        public ushort Password
        {
            get { return this._password; }
            set { this._password = 0; }
        }

        [BindingProperty(1)]
        public string Speed1
        {
            // The stored number goes through Validator.Get with Strings.Speed to produce the
            // displayed string, and Set turns text back into a number the same way.
            get { return Validator.Get(this._speed1, Strings.Speed); }
            set { this._speed1 = Validator.Set(value, Strings.Speed); }
        }
        
        [BindingProperty(2)]
        public string Speed2
        {
            get { return Validator.Get(this._speed2, Strings.Speed); }
            set { this._speed2 = Validator.Set(value, Strings.Speed); }
        }

        [BindingProperty(3)]
        public ushort Address1
        {
            // Addresses are stored exactly as given, with no range check in this class.
            get { return this._addr1; }
            set { this._addr1 = value; }
        }

        [BindingProperty(4)]
        public ushort Address2
        {
            get { return this._addr2; }
            set { this._addr2 = value; }
        }

        #endregion [BindingProperty]
    }
}
