/*
 * Holds two raw 16-bit РПН values: Situation at Layout position 0 and Resource at position 1. The
 * BindingProperty indices repeat that order, and both properties read and write their fields
 * unchanged.
 */
namespace SYREDOR.MR7LDP.Measuring.Structures
{
    using SYREDOR.Devices.Structures;
    using SYREDOR.Devices.Structures.Attributes;

    /// <summary>
    /// Структура измерний РПН
    /// </summary>
    public class RPNDataBaseStruct : StructBase
    {
        #region Fields
        [Layout(0)]
        private ushort _situation;

        [Layout(1)]
        private ushort _resource;
        #endregion //Fields

        #region Properties
        [BindingProperty(0)]
        public ushort Situation
        {
            get { return this._situation; }
            set { this._situation = value; }
        }

        [BindingProperty(1)]
        public ushort Resource
        {
            get { return this._resource; }
            set { this._resource = value; }
        }
        #endregion //Properties
    }
}
