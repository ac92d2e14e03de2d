using System.Collections;

namespace SYREDOR.Forms.ValidatingClasses.New.Validators
{
    /// <summary>
    /// A record whose words are a set of bit flags.
    /// </summary>
    public interface IBitField
    {
        BitArray Bits { get; set; }
    }
}
