namespace SYREDOR.Forms.BinFileGraphics
{
    /// <summary>
    /// Image block: one GE2 image under its Id.
    /// </summary>
    public class BlockIDE
    {
        /// <summary>
        /// Уникальный номер блока
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Размер блока в словах: 6 байт заголовка, изображение и выравнивание до 16 байт
        /// </summary>
        public int BlockSize { get; set; }
        /// <summary>
        /// Изображение GE2
        /// </summary>
        public byte[] Image { get; set; }
        /// <summary>
        /// Байты выравнивания
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Уникальный номер IDE в Hex
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }

        public BlockIDE GetValues(ushort id, byte[] ge2)
        {
            this.Id = id;
            this.Image = ge2;
            int pad = 16 - (6 + ge2.Length) % 16;
            this.Reserv = new byte[pad == 16 ? 0 : pad];
            this.BlockSize = (6 + ge2.Length + this.Reserv.Length) / 2;
            return this;
        }
    }
}
