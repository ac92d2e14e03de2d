/*
 * Wraps one relay output time word and classifies its value into a three-state mode flag.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.ITKZ_V6.Structures
{
    public class ReleOutputTime : StructBase
    {
        #region [Private fields]
        [Layout(0)] private ushort _releOutputTime; 
        #endregion [Private fields]


        #region [Public Member]
        /// <summary>
        /// A value of 0 gives false and a value from 100 to 10000 gives true. Anything else, for
        /// example 50 or 20000, gives null.
        /// </summary>
        public bool? IsImpulsMode        
        {
            get
            {  
                if(_releOutputTime == 0)
                {
                    return false;
                }
                if(_releOutputTime > 99 && _releOutputTime <= 10000)
                {
                    return true;
                }
                return null;             
            }
        }

        public ushort ReleTime
        {
            get { return _releOutputTime; }
            set { _releOutputTime = value; }
        }
        #endregion [Public Member]
    }
}
