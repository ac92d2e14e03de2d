/*
 * Holds four consecutive 16-bit nominal calibration words in layout order. The first three are
 * exposed unchanged, with no scaling, as bound properties 0 to 2.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.ITKZ_V6.Structures
{
    public class CalibrateNominalValues : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// The Layout indices fix each word's position within the structure, from 0 for _ifNomValue
        /// to 3 for _vRef.
        /// </summary>
        [Layout(0)] private ushort _ifNomValue;
        [Layout(1)] private ushort _inPrimaryKoeff;
        [Layout(2)] private ushort _u0NomValue;
        [Layout(3)] private ushort _vRef;

        #endregion [Private fields]

        #region [Public properties]

        [BindingProperty(0)]
        public ushort IfNomValue
        {
            get { return this._ifNomValue; }
            set { this._ifNomValue = value; }
        }

        [BindingProperty(1)]
        public ushort InPrimaryKoeff
        {
            get { return this._inPrimaryKoeff; }
            set { this._inPrimaryKoeff = value; }
        }

        [BindingProperty(2)]
        public ushort U0NomValue
        {
            get { return this._u0NomValue; }
            set { this._u0NomValue = value; }
        }
        #endregion [Public properties]
    }
}
