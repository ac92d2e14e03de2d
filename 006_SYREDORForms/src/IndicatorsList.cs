using System.Collections.Generic;

namespace SYREDOR.Forms
{
    /// <summary>
    /// One sheet of the front-panel indicator list: its device type (the index in the form's list
    /// of types), the indicator names (null for "no device") and the print font.
    /// </summary>
    public class IndicatorsList
    {
        public IndicatorsList()
        {
        }

        /// <summary>
        /// A new sheet with the form's default font, so that a sheet never packed can still be
        /// saved and loaded.
        /// </summary>
        public IndicatorsList(int id)
        {
            this.Id = id;
            this.Settings = new PrintSettings();
        }

        public int Id { get; set; }
        public int Type { get; set; }
        public List<string> Indicators { get; set; }
        public PrintSettings Settings { get; set; }
    }

    /// <summary>
    /// Font of a printed sheet.
    /// </summary>
    public class PrintSettings
    {
        public string Font { get; set; } = "Times New Roman";
        public int FontSize { get; set; } = 10;
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
    }
}
