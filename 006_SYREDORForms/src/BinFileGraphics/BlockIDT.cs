using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SYREDOR.Forms.BinFileGraphics
{
    /// <summary>
    /// Text block: the plain texts of the diagram, each at its position from 0x8000 up, one
    /// word (the Windows-1251 code) per character.
    /// </summary>
    public class BlockIDT
    {
        /// <summary>
        /// Уникальный номер блока
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Размер блока в словах: 6 байт заголовка, тексты и выравнивание до 16 байт
        /// </summary>
        public int BlockSize { get; set; }
        /// <summary>
        /// Тексты по их позициям
        /// </summary>
        public Dictionary<ushort, string> Texts { get; set; }
        /// <summary>
        /// Символы текстов, по слову на символ
        /// </summary>
        public ushort[] Symbols { get; set; }
        /// <summary>
        /// Байты выравнивания
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Уникальный номер IDT в Hex
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }

        public BlockIDT GetValues(BinFileStruct binFile, DiagramInformation info, int index)
        {
            this.Id = (ushort)(0x300 + index);
            this.Texts = info.ResultMenuFileAndDisplayIDT.Item1;
            Encoding encoding = Encoding.GetEncoding(1251);
            this.Symbols = this.Texts.OrderBy(text => text.Key).SelectMany(text => encoding.GetBytes(text.Value)).Select(b => (ushort)b).ToArray();
            int bytes = 6 + this.Symbols.Length * 2;
            int pad = 16 - bytes % 16;
            this.Reserv = new byte[pad == 16 ? 0 : pad];
            this.BlockSize = (bytes + this.Reserv.Length) / 2;
            return this;
        }
    }
}
