using SYREDOR.NShape;

namespace SYREDOR.Forms.BinFileGraphics
{
    public class BlockIDG
    {
        /// <summary>
        /// Уникальный номер блока
        /// </summary>
        public ushort Id { get; set; }
        /// <summary>
        /// Вычисляемый размер блока
        /// </summary>
        public int BlockSize { get; set; }
        /// <summary>
        /// Контейнер элементов на диаграмме
        /// </summary>
        public Element Elements { get; set; }
        /// <summary>
        /// Вычисляемый байт для размера
        /// </summary>
        public byte[] Reserv { get; set; }
        /// <summary>
        /// Выбранная диаграмма, должна соответствоать номеру блока IDB, в который загружена диаграмма :3.4 Период опроса рекомендуется наинизший (пункт 3.1)
        /// </summary>
        public ushort Diagramm { get; set; }
        /// <summary>
        /// Контейнер с вычисляемым количеством байт для блоков выравнивания
        /// </summary>
        public byte[] Bytes { get; set; }
        /// <summary>
        /// Позиция в файле;константа - сумма заголовка и диаграммы
        /// </summary>
        public int PositionInFile { get; set; }
        /// <summary>
        /// Uникальный номер IDG в Hex
        /// </summary>
        public string IdHex
        {
            get { return this.Id.ToString("X"); }
        }

        public BlockIDG()
        {
            this.Elements = new Element();
        }
        /// <summary>
        /// Устанавливает значения
        /// </summary>
        /// <param name="shapeCollection"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public BlockIDG GetValues (IShapeCollection shapeCollection, DiagramInformation info)
        {
            //Уникальный id IDG
            int countElement = 1;
            // With countElement fixed at 1, the block id is always 0x200.
            this.Id = (ushort)(0x200 + countElement - 1);

            // Each shape takes a 16-byte record; when the file colours exist, 8 more records are
            // added, plus 16 bytes of header and padding. For example, 3 shapes with colours give
            // 11 * 16 + 16 = 192.
            this.BlockSize = (shapeCollection.Count + (info.FileColorsExist ? 8 : 0)) * 16 + 6 + 10;

            //Установка значейний в элементы
            this.Elements.GetValues(shapeCollection, info, countElement);

            //10 байтов на выравнивание по 16 байт
            this.Reserv = new byte[10];
            return this;
        }
    }
}
