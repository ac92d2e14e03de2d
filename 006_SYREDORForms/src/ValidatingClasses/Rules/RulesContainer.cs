using SYREDOR.Forms.ValidatingClasses.Rules.Double;

namespace SYREDOR.Forms.ValidatingClasses.Rules
{
    /// <summary>
    /// Rules shared by many fields.
    /// </summary>
    public static class RulesContainer
    {
        /// <summary>
        /// Any word, 0..65535.
        /// </summary>
        public static readonly CustomUshortRule UshortRule = new CustomUshortRule(0, ushort.MaxValue);

        /// <summary>
        /// A setpoint of 0..128.
        /// </summary>
        public static readonly CustomDoubleRule Ustavka128 = new CustomDoubleRule(0, 128);
    }
}
