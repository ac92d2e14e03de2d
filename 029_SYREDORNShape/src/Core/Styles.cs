// Written for the build: the NShape style types and the cache of GDI+ objects made from them that
// TextMeasurer uses (called members only).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace SYREDOR.NShape
{
    /// <summary>
    /// Font of a text.
    /// </summary>
    public interface ICharacterStyle
    {
        string FontName { get; }
        float SizeInPoints { get; }
        FontStyle Style { get; }
    }

    /// <summary>
    /// Layout of a text inside its box.
    /// </summary>
    public interface IParagraphStyle
    {
        ContentAlignment Alignment { get; }
        StringTrimming Trimming { get; }
        bool WordWrap { get; }
    }

    /// <summary>
    /// Makes one Font per character style and one StringFormat per paragraph style and hands out the
    /// same object on later calls, so the returned objects are shared and must not be disposed.
    /// </summary>
    public static class ToolCache
    {
        private static readonly Dictionary<ICharacterStyle, Font> Fonts = new Dictionary<ICharacterStyle, Font>();
        private static readonly Dictionary<IParagraphStyle, StringFormat> Formats = new Dictionary<IParagraphStyle, StringFormat>();

        public static Font GetFont(ICharacterStyle characterStyle)
        {
            if (characterStyle == null)
                throw new ArgumentNullException("characterStyle");
            if (!Fonts.TryGetValue(characterStyle, out Font font))
            {
                font = new Font(characterStyle.FontName, characterStyle.SizeInPoints, characterStyle.Style, GraphicsUnit.Point);
                Fonts.Add(characterStyle, font);
            }
            return font;
        }

        public static StringFormat GetStringFormat(IParagraphStyle paragraphStyle)
        {
            if (paragraphStyle == null)
                throw new ArgumentNullException("paragraphStyle");
            if (!Formats.TryGetValue(paragraphStyle, out StringFormat format))
            {
                format = new StringFormat();
                format.Trimming = paragraphStyle.Trimming;
                if (!paragraphStyle.WordWrap)
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                format.Alignment = GetAlignment(paragraphStyle.Alignment,
                    ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft,
                    ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight);
                format.LineAlignment = GetAlignment(paragraphStyle.Alignment,
                    ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight,
                    ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight);
                Formats.Add(paragraphStyle, format);
            }
            return format;
        }

        /// <summary>
        /// Near when the alignment is one of the near group, Far when one of the far group, else Center.
        /// </summary>
        private static StringAlignment GetAlignment(ContentAlignment alignment, ContentAlignment near, ContentAlignment far)
        {
            if ((alignment & near) != 0)
                return StringAlignment.Near;
            if ((alignment & far) != 0)
                return StringAlignment.Far;
            return StringAlignment.Center;
        }
    }
}
