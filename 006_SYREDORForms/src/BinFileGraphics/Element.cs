using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.NShape;
using SYREDOR.NShape.TemplateClasses;
using ButtonBase = SYREDOR.NShape.ButtonBase;

namespace SYREDOR.Forms.BinFileGraphics
{
    /// <summary>
    /// The element records of a diagram block: one 16-byte record (eight words) per shape, then,
    /// when Colors.txt exists, its eight palettes as eight more records.
    /// </summary>
    public class Element
    {
        /// <summary>
        /// Shape record: kind, Number, BindingNumber, Identity, position in the result menu,
        /// Width, Height, diagram number.
        /// </summary>
        public List<ushort[]> Records { get; set; } = new List<ushort[]>();

        /// <summary>
        /// Palette records: the eight values of each palette, colours as RGB565.
        /// </summary>
        public List<ushort[]> Colors { get; set; } = new List<ushort[]>();

        /// <summary>
        /// Kind codes of the shapes.
        /// </summary>
        private static ushort Kind(Shape shape)
        {
            switch (shape)
            {
                case TextCompositeBase _: return 2;
                case ListBase _: return 3;
                case DynamicPictureBase _: return 4;
                case ButtonBase _: return 5;
                case PictureBase _: return 6;
                case DynamicPolylineBase _: return 7;
                case TextBase _: return 1;
                default: return 0;
            }
        }

        public Element GetValues(IShapeCollection shapeCollection, DiagramInformation info, int countElement)
        {
            this.Records = new List<ushort[]>();
            foreach (Shape shape in shapeCollection)
            {
                RectangleBase rectangle = shape as RectangleBase;
                this.Records.Add(new[]
                {
                    Kind(shape),
                    (ushort)shape.Number,
                    (ushort)shape.BindingNumber,
                    (ushort)((shape as PictureBase)?.Identity ?? 0),
                    info.GetMenuResultPositionColor(shape),
                    (ushort)(rectangle?.Width ?? 0),
                    (ushort)(rectangle?.Height ?? 0),
                    (ushort)countElement
                });
            }
            this.Colors = new List<ushort[]>();
            if (info.FileColorsExist)
            {
                // 64 lines: eight palettes of eight numbers; the first two of each are kept as
                // they are, the other six are 0xRRGGBB colours.
                int[] values = File.ReadAllLines(Application.StartupPath + "\\Colors.txt").Take(64).Select(int.Parse).ToArray();
                for (int palette = 0; palette < values.Length / 8; palette++)
                {
                    this.Colors.Add(values.Skip(palette * 8).Take(8).Select((value, i) => i < 2
                        ? (ushort)value
                        : Converter.ToRgb565(System.Drawing.Color.FromArgb(value))).ToArray());
                }
            }
            return this;
        }
    }
}
