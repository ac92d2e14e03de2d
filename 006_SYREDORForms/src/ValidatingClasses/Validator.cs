using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SYREDOR.Forms.ValidatingClasses
{
    /// <summary>
    /// Maps a register word, or a group of its bits, to the text of a list and back.
    /// A code that has no entry reads as "XXXXX"; a text that has no entry writes nothing new.
    /// </summary>
    public static class Validator
    {
        public const string UNKNOWN = "XXXXX";

        /// <summary>
        /// When set, validators show their internal errors in message boxes.
        /// </summary>
        public static bool DEBUG { get; set; }

        /// <summary>
        /// Brings a control into view: selects every tab page that holds it and focuses it.
        /// </summary>
        public static void ShowControl(Control control)
        {
            for (Control child = control, parent = control.Parent; parent != null; child = parent, parent = parent.Parent)
            {
                if (parent is TabControl tabControl && child is TabPage page)
                {
                    tabControl.SelectedTab = page;
                }
            }
            control.Focus();
        }

        #region [Bits]

        /// <summary>
        /// The listed bits of the word packed from bit 0 up: bits 4,5 of 0x0030 give 3.
        /// No bits means the whole word.
        /// </summary>
        private static int GetIndex(int value, int[] bits)
        {
            if (bits == null || bits.Length == 0)
            {
                return value;
            }
            int index = 0;
            for (int i = 0; i < bits.Length; i++)
            {
                if ((value & (1 << bits[i])) != 0)
                {
                    index |= 1 << i;
                }
            }
            return index;
        }

        /// <summary>
        /// Writes index into the listed bits of old and keeps every other bit.
        /// </summary>
        private static ushort SetIndex(ushort old, int index, int[] bits)
        {
            if (bits == null || bits.Length == 0)
            {
                return (ushort)index;
            }
            int result = old;
            for (int i = 0; i < bits.Length; i++)
            {
                if ((index & (1 << i)) != 0)
                {
                    result |= 1 << bits[i];
                }
                else
                {
                    result &= ~(1 << bits[i]);
                }
            }
            return (ushort)result;
        }

        #endregion [Bits]

        #region [List]

        public static string Get(int value, IList<string> list)
        {
            return value >= 0 && value < list.Count ? list[value] : UNKNOWN;
        }

        public static string Get(int value, IList<string> list, params int[] bits)
        {
            return Get(GetIndex(value, bits), list);
        }

        /// <summary>
        /// Journal form of Get: a code without an entry is shown as its number.
        /// </summary>
        public static string GetJornal(int value, IList<string> list, params int[] bits)
        {
            int index = GetIndex(value, bits);
            return index < list.Count ? list[index] : index.ToString();
        }

        /// <summary>
        /// The index of the text; 0 when the list lacks it.
        /// </summary>
        public static ushort Set(string value, IList<string> list)
        {
            int index = list.IndexOf(value);
            return index < 0 ? (ushort)0 : (ushort)index;
        }

        /// <summary>
        /// Puts the index of the text into the listed bits of old; old is kept whole when the list lacks it.
        /// </summary>
        public static ushort Set(string value, IList<string> list, ushort old, params int[] bits)
        {
            int index = list.IndexOf(value);
            return index < 0 ? old : SetIndex(old, index, bits);
        }

        #endregion [List]

        #region [Dictionary]

        public static string Get(int value, Dictionary<ushort, string> dictionary)
        {
            return value >= 0 && value <= ushort.MaxValue && dictionary.TryGetValue((ushort)value, out string text) ? text : UNKNOWN;
        }

        public static string Get(int value, Dictionary<ushort, string> dictionary, params int[] bits)
        {
            return Get(GetIndex(value, bits), dictionary);
        }

        private static int Key(string value, Dictionary<ushort, string> dictionary)
        {
            foreach (KeyValuePair<ushort, string> pair in dictionary.Where(pair => pair.Value == value))
            {
                return pair.Key;
            }
            return -1;
        }

        public static ushort Set(string value, Dictionary<ushort, string> dictionary)
        {
            int key = Key(value, dictionary);
            return key < 0 ? (ushort)0 : (ushort)key;
        }

        public static ushort Set(string value, Dictionary<ushort, string> dictionary, ushort old, params int[] bits)
        {
            int key = Key(value, dictionary);
            return key < 0 ? old : SetIndex(old, key, bits);
        }

        #endregion [Dictionary]
    }
}
