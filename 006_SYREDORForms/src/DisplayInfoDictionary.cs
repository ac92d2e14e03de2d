using System.Collections.Generic;

namespace SYREDOR.Forms.DisplayInfoDictionary
{
    /// <summary>
    /// The last display-information block read from the device (0x100..0x110), word number to
    /// word, for the front-panel page.
    /// </summary>
    public class DisplayInfoDictionary : Dictionary<int, ushort>
    {
        public DisplayInfoDictionary(bool isAz)
        {
            this.IsAz = isAz;
        }

        /// <summary>
        /// The device is a nitrogen terminal (its panel differs).
        /// </summary>
        public bool IsAz { get; }

        /// <summary>
        /// Takes a new block: entry i becomes words[i].
        /// </summary>
        public void GetDisplayInfo(ushort[] words)
        {
            this.Clear();
            for (int i = 0; i < words.Length; i++)
            {
                this[i] = words[i];
            }
        }
    }
}
