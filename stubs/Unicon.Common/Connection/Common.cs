// Stand-in for Unicon.Common.Connection.Common from the outside library Unicon.Common (no registry serves it):
// the word, byte and bit helpers the repository calls, written from those calls.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Unicon.Common.Connection
{
    public static class Common
    {
        /// <summary>Words to bytes; isHi puts each word's high byte first.</summary>
        public static byte[] TOBYTES(ushort[] words, bool isHi)
        {
            byte[] result = new byte[words.Length * 2];
            for (int i = 0; i < words.Length; i++)
            {
                result[2 * i] = isHi ? HIBYTE(words[i]) : LOBYTE(words[i]);
                result[2 * i + 1] = isHi ? LOBYTE(words[i]) : HIBYTE(words[i]);
            }
            return result;
        }

        public static byte[] TOBYTES(System.Collections.Generic.List<ushort> words, bool isHi) => TOBYTES(words.ToArray(), isHi);

        public static byte[] TOBYTE(ushort word, bool isHi)
        {
            return TOBYTES(new[] { word }, isHi);
        }

        /// <summary>Bytes to words; isHi takes the first byte of each pair as the high byte. An odd last byte is padded with 0.</summary>
        public static ushort[] TOWORDS(byte[] bytes, bool isHi = true)
        {
            ushort[] result = new ushort[(bytes.Length + 1) / 2];
            for (int i = 0; i < result.Length; i++)
            {
                byte first = bytes[2 * i];
                byte second = 2 * i + 1 < bytes.Length ? bytes[2 * i + 1] : (byte)0;
                result[i] = isHi ? TOWORD(first, second) : TOWORD(second, first);
            }
            return result;
        }

        public static ushort TOWORD(byte hi, byte lo)
        {
            return (ushort)((hi << 8) | lo);
        }

        public static byte LOBYTE(this int value)
        {
            return (byte)(value & 0xFF);
        }

        public static byte HIBYTE(this int value)
        {
            return (byte)((value >> 8) & 0xFF);
        }

        /// <summary>The 8 bits of a byte as '0'/'1'; lowFirst puts bit 0 first.</summary>
        public static string ByteToMask(this byte value, bool lowFirst)
        {
            return string.Concat(Enumerable.Range(0, 8).Select(b => GetBit(value, lowFirst ? b : 7 - b) ? '1' : '0'));
        }

        public static bool GetBit(this ushort value, int bit)
        {
            return (value & (1 << bit)) != 0;
        }

        public static ushort SetBit(this ushort value, int bit, bool state)
        {
            return state ? (ushort)(value | (1 << bit)) : (ushort)(value & ~(1 << bit));
        }

        /// <summary>The listed bits of value, left in their places (others cleared).</summary>
        public static ushort GetBits(this ushort value, params int[] bits)
        {
            int mask = bits.Aggregate(0, (m, b) => m | (1 << b));
            return (ushort)(value & mask);
        }

        /// <summary>Writes bit k of input into bit bits[k] of value; other bits are kept.</summary>
        public static ushort SetBits(ushort value, ushort input, params int[] bits)
        {
            for (int k = 0; k < bits.Length; k++)
            {
                value = SetBit(value, bits[k], GetBit(input, k));
            }
            return value;
        }

        /// <summary>The 16 bits of one word, bit 0 first.</summary>
        public static bool[] GetBitsArray(ushort value)
        {
            return Enumerable.Range(0, 16).Select(b => GetBit(value, b)).ToArray();
        }

        /// <summary>Bits from..to (inclusive) of a word array, bit n being bit n%16 of word n/16.</summary>
        public static bool[] GetBitsArray(this ushort[] words, int from, int to)
        {
            return Enumerable.Range(from, to - from + 1).Select(n => GetBit(words[n / 16], n % 16)).ToArray();
        }

        public static ushort BitsToUshort(BitArray bits)
        {
            ushort result = 0;
            for (int i = 0; i < bits.Count && i < 16; i++)
            {
                result = SetBit(result, i, bits[i]);
            }
            return result;
        }

        /// <summary>"0"/"1" per bit, bit 0 first; read back by StringToBits.</summary>
        public static string BitsToString(BitArray bits)
        {
            return new string(bits.Cast<bool>().Select(b => b ? '1' : '0').ToArray());
        }

        public static BitArray StringToBits(string text)
        {
            return new BitArray(text.Trim().Select(c => c == '1').ToArray());
        }

        /// <summary>Swaps the items of each pair (0 with 1, 2 with 3, ...) in place.</summary>
        public static void SwapArrayItems<T>(ref T[] array)
        {
            for (int i = 0; i + 1 < array.Length; i += 2)
            {
                T temp = array[i];
                array[i] = array[i + 1];
                array[i + 1] = temp;
            }
        }

        /// <summary>A copy with the items of each pair swapped.</summary>
        public static T[] SwapArrayItems<T>(this T[] array)
        {
            T[] copy = (T[])array.Clone();
            SwapArrayItems(ref copy);
            return copy;
        }

        /// <summary>The first number in a version text ("3.02", "v2.1 ...") as a double; 0 when there is none.</summary>
        public static double VersionConverter(string version)
        {
            Match match = Regex.Match(version ?? string.Empty, @"\d+(?:[.,]\d+)?");
            return match.Success ? ToDouble(match.Value) : 0;
        }

        /// <summary>Parses a number written with a dot or a comma.</summary>
        public static double ToDouble(string text)
        {
            return double.Parse(text.Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>The number formed by the digits of a text ("l4" gives 4); 0 when there are none.</summary>
        public static int GetDigit(string text)
        {
            string digits = new string(text.Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }
    }
}
