using System.Collections.Generic;
using System.Linq;

namespace SYREDOR.Devices
{
    /// <summary>
    /// A text list that the code indexes but whose texts are not in this part of the program: its
    /// entries are named by their number, so that every index the device's code uses has an entry.
    /// </summary>
    public static class NumberedTexts
    {
        /// <summary>
        /// count entries, named first, first + 1, ...
        /// </summary>
        public static List<string> List(int count, int first = 0)
        {
            return Enumerable.Range(first, count).Select(i => i.ToString()).ToList();
        }

        /// <summary>
        /// count entries keyed by their number (first, first + 1, ...), each named by it.
        /// </summary>
        public static Dictionary<int, string> Dictionary(int count, int first = 0)
        {
            return Enumerable.Range(first, count).ToDictionary(i => i, i => i.ToString());
        }
    }
}
