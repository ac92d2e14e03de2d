using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYREDOR.Forms.BinFileGraphics
{
    /// <summary>
    /// Turns pictures into the GE2 image of the graphics-menu file: the width and the height
    /// (one word each), then one RGB565 word per pixel, row by row; words are little-endian.
    /// </summary>
    public static class Converter
    {
        /// <summary>
        /// The picture stretched to size.
        /// </summary>
        public static byte[] PngToGe2(Bitmap image, Size size)
        {
            using (Bitmap scaled = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height)))
            {
                using (Graphics g = Graphics.FromImage(scaled))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(image, new Rectangle(Point.Empty, scaled.Size));
                }
                return ToGe2(scaled);
            }
        }

        /// <summary>
        /// A button picture brought to size with its corners kept: the four corners (a quarter of
        /// the smaller side of the picture) are copied, the edges and the middle are stretched.
        /// </summary>
        public static byte[] ButtonToGe2(Bitmap image, Size size)
        {
            int width = Math.Max(1, size.Width);
            int height = Math.Max(1, size.Height);
            int corner = Math.Min(Math.Min(image.Width, image.Height) / 4, Math.Min(width, height) / 2);
            using (Bitmap scaled = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(scaled))
                {
                    g.InterpolationMode = InterpolationMode.NearestNeighbor;
                    g.PixelOffsetMode = PixelOffsetMode.Half;
                    int[] srcX = { 0, corner, image.Width - corner, image.Width };
                    int[] srcY = { 0, corner, image.Height - corner, image.Height };
                    int[] dstX = { 0, corner, width - corner, width };
                    int[] dstY = { 0, corner, height - corner, height };
                    for (int row = 0; row < 3; row++)
                    {
                        for (int col = 0; col < 3; col++)
                        {
                            Rectangle dst = Rectangle.FromLTRB(dstX[col], dstY[row], dstX[col + 1], dstY[row + 1]);
                            Rectangle src = Rectangle.FromLTRB(srcX[col], srcY[row], srcX[col + 1], srcY[row + 1]);
                            if (dst.Width > 0 && dst.Height > 0 && src.Width > 0 && src.Height > 0)
                            {
                                g.DrawImage(image, dst, src, GraphicsUnit.Pixel);
                            }
                        }
                    }
                }
                return ToGe2(scaled);
            }
        }

        private static byte[] ToGe2(Bitmap image)
        {
            byte[] result = new byte[4 + image.Width * image.Height * 2];
            BitConverter.GetBytes((ushort)image.Width).CopyTo(result, 0);
            BitConverter.GetBytes((ushort)image.Height).CopyTo(result, 2);
            int position = 4;
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    BitConverter.GetBytes(ToRgb565(image.GetPixel(x, y))).CopyTo(result, position);
                    position += 2;
                }
            }
            return result;
        }

        /// <summary>
        /// 5 bits of red, 6 of green, 5 of blue: white is 0xFFFF.
        /// </summary>
        public static ushort ToRgb565(Color color)
        {
            return (ushort)(((color.R >> 3) << 11) | ((color.G >> 2) << 5) | (color.B >> 3));
        }
    }
}
