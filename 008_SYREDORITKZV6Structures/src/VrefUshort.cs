/*
 * Holds a single 16-bit reference word and exposes it unchanged as bound property 0.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.ITKZ_V6.Structures
{
    public class VrefUshort : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// This is the only field and occupies layout position 0.
        /// </summary>
        [Layout(0)] private ushort _vRef; 
        #endregion [Private fields]

        #region [Public properties]
        [BindingProperty(0)]
        public ushort VRef
        {
            get { return _vRef; }
            set { _vRef = value; }
        } 
        #endregion [Public properties]

    }
}
