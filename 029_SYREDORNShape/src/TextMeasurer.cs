/*
 * Measures the pixel size of a string for a font and string format, optionally wrapped inside a
 * proposed size. The overloads without a Graphics create one from the desktop handle and dispose
 * it after the call. The style-based overloads get a Font and StringFormat from ToolCache. Every
 * path ends in the overload taking Graphics, Font and StringFormat, which does the measuring.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SYREDOR.NShape
{
    /// <summary>
    /// Provides methods for measuring text based on a specified paragraph style.
    /// </summary>
    public static class TextMeasurer
    {
        public static Size MeasureText(string text, ICharacterStyle characterStyle, Size proposedSize, IParagraphStyle paragraphStyle)
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return TextMeasurer.MeasureText(graphics, text, ToolCache.GetFont(characterStyle), proposedSize, ToolCache.GetStringFormat(paragraphStyle));
            }
        }

        public static Size MeasureText(string text, Font font, Size proposedSize, IParagraphStyle paragraphStyle)
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return TextMeasurer.MeasureText(graphics, text, font, proposedSize, paragraphStyle);
            }
        }

        public static Size MeasureText(string text, Font font, Size proposedSize, StringFormat format)
        {
            using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return TextMeasurer.MeasureText(graphics, text, font, proposedSize, format);
            }
        }

        /// <summary>
        /// Only paragraphStyle is checked here, and the remaining arguments are checked by the
        /// final overload.
        /// </summary>
        public static Size MeasureText(Graphics graphics, string text, ICharacterStyle characterStyle, Size proposedSize, IParagraphStyle paragraphStyle)
        {
            if (paragraphStyle == null)
                throw new ArgumentNullException("paragraphStyle");
            return TextMeasurer.MeasureText(graphics, text, ToolCache.GetFont(characterStyle), proposedSize, ToolCache.GetStringFormat(paragraphStyle));
        }

        public static Size MeasureText(Graphics graphics, string text, Font font, Size proposedSize, IParagraphStyle paragraphStyle)
        {
            if (paragraphStyle == null)
                throw new ArgumentNullException("paragraphStyle");
            return TextMeasurer.MeasureText(graphics, text, font, proposedSize, ToolCache.GetStringFormat(paragraphStyle));
        }

        public static Size MeasureText(Graphics graphics, string text, Font font, Size proposedSize, StringFormat format)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");
            if (font == null)
                throw new ArgumentNullException("font");
            if (text == null)
                throw new ArgumentNullException("text");
            if (format == null)
                throw new ArgumentNullException("format");

            // MeasureTrailingSpaces is cleared on the caller's format during the measurement, so
            // trailing spaces add no width, and it is set again before returning. Meanwhile the
            // format object is changed in place.
            StringFormatFlags flags = format.FormatFlags;
            bool removed = RemoveFlag(ref flags, StringFormatFlags.MeasureTrailingSpaces);
            if (removed)
                format.FormatFlags = flags;

            Size size = Size.Empty;
            String myText;
            // Text ending in a line break gets a second one, so "a\n" is measured as "a\n\n".
            if (text.EndsWith("\n"))
            {
                myText = text + "\n";
            }
            else
            {
                myText = text;
            }

            // An empty proposed size measures from the origin with no wrap limit, while any other
            // size lets the text wrap within it. Size.Ceiling rounds each dimension up, so 10.2 by
            // 14.6 becomes 11 by 15.
            if (proposedSize == Size.Empty)
                size = Size.Ceiling(graphics.MeasureString(myText, font, PointF.Empty, format));
            else
                size = Size.Ceiling(graphics.MeasureString(myText, font, proposedSize, format));

            if (removed)
            {
                TextMeasurer.AddFlag(ref flags, StringFormatFlags.MeasureTrailingSpaces);
                format.FormatFlags = flags;
            }
            return size;
        }

        /// <summary>
        /// Sets the flag and returns true only if it was not already set.
        /// </summary>
        private static bool AddFlag(ref StringFormatFlags formatFlags, StringFormatFlags flag)
        {
            if ((formatFlags & flag) == flag)
                return false;
            else
                formatFlags |= flag;
            return true;
        }

        /// <summary>
        /// Clears the flag and returns true only if it was set. XOR clears it here because the bit
        /// is known to be present.
        /// </summary>
        private static bool RemoveFlag(ref StringFormatFlags formatFlags, StringFormatFlags flag)
        {
            if ((formatFlags & flag) != flag)
                return false;
            else
                formatFlags ^= flag;
            return true;
        }
    }
}
