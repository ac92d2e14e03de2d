// Stand-in for the real device: its memory, 65536 registers and their bits, filled from an image file
// (the format is described at the top of Program.cs).
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace DeviceStandIn
{
    public sealed class Memory
    {
        public const int Size = 65536;

        public ushort[] Words = new ushort[Size];

        /// <summary>Bit n is bit n%16 of register n/16.</summary>
        public bool GetBit(int n)
        {
            return (this.Words[n / 16] & (1 << (n % 16))) != 0;
        }

        public void SetBit(int n, bool value)
        {
            if (value)
            {
                this.Words[n / 16] |= (ushort)(1 << (n % 16));
            }
            else
            {
                this.Words[n / 16] &= (ushort)~(1 << (n % 16));
            }
        }

        /// <summary>Writes a text from the address on, two characters per word, the first in the low byte (the device's own byte order).</summary>
        public int WriteText(int address, string text)
        {
            for (int i = 0; i < text.Length; i += 2)
            {
                byte lo = (byte)text[i];
                byte hi = i + 1 < text.Length ? (byte)text[i + 1] : (byte)0;
                this.Words[address++] = (ushort)(hi << 8 | lo);
            }
            return address;
        }

        public static Memory Load(string imagePath)
        {
            return Parse(File.ReadAllText(imagePath));
        }

        public static Memory Parse(string imageText)
        {
            Memory memory = new Memory();
            string[] lines = imageText.Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    throw new FormatException($"Строка {n + 1}: нет ':'");
                }
                int address = ParseHex(line.Substring(0, colon), n);
                foreach (Match token in Regex.Matches(line.Substring(colon + 1), "\"[^\"]*\"|[^\\s\"]+"))
                {
                    if (token.Value.StartsWith("\""))
                    {
                        address = memory.WriteText(address, token.Value.Substring(1, token.Value.Length - 2));
                    }
                    else
                    {
                        memory.Words[address++] = (ushort)ParseHex(token.Value, n);
                    }
                }
            }
            return memory;
        }

        private static int ParseHex(string text, int line)
        {
            text = text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(2);
            }
            if (!int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int value) || value >= Size)
            {
                throw new FormatException($"Строка {line + 1}: неверное число '{text}'");
            }
            return value;
        }
    }
}
