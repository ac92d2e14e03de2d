/*
 * Writes device settings, journals and tables to files, either as XML produced by XmlSerializer or
 * as HTML produced by running an XSLT stylesheet over XML, with HTML output always encoded as
 * Windows-1251. The interactive entry points first ask which stylesheet to use (through
 * ExportSelectForm or ExportGroupForm) and then show the shared static save dialog. The chosen
 * file's extension decides whether ExportXml or an ExportHtml overload does the writing. They
 * return a success message, an empty string when nothing was saved, or an error text after showing
 * a message box. The non-interactive overloads take a file name directly, and several of them let
 * exceptions reach the caller.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Diagnostics;

namespace SYREDOR.Forms.Export
{
    /// <summary>
    /// Экспорт в Html
    /// </summary>
    public static class HtmlExport
    {
        /// <summary>
        /// One dialog instance is reused by every entry point, so each one sets FileName before
        /// showing it; the filter offers both formats, and the picked extension, not the filter
        /// index, chooses the writer.
        /// </summary>
        public static SaveFileDialog _saveDialog = new SaveFileDialog
        {
            Filter = "Html (*.html)|*.html|Xml (*.xml)|*.xml",
        };

        //shema - описание представления данных в html
        public static void Export(DataTable dataTable, string fileName, string shema)
        {
            // The table is written as XML into memory, rewound, and fed to the compiled
            // stylesheet, whose output goes straight to fileName.
            try
            {
                _stream = new MemoryStream(1000);
                dataTable.WriteXml(_stream);
                // WriteXml leaves the position at the end; without rewinding, the reader would see
                // no content.
                _stream.Seek(0, SeekOrigin.Begin);
                _reader = XmlReader.Create(_stream);
                XslCompiledTransform transformXml = new XslCompiledTransform();
                _stringReader = new StringReader(shema);
                _xmlTextReader = new XmlTextReader(_stringReader);
                transformXml.Load(_xmlTextReader);
                _xmlTextWriter = new XmlTextWriter(fileName, Encoding.GetEncoding(1251));
                transformXml.Transform(_reader, _xmlTextWriter);
            }
            catch (Exception e)
            {
                // The caller receives a plain Exception carrying only the original message; the
                // original exception type and stack trace are not kept.
                throw new Exception(e.Message);
            }
            finally
            {
                // Closing the writer first flushes the HTML file; the reader-side objects are
                // closed after it.
                if (_xmlTextWriter != null) _xmlTextWriter.Close();
                if (_stringReader != null) _stringReader.Close();
                if (_xmlTextReader != null) _xmlTextReader.Close();
                if (_reader != null) _reader.Close();
                if (_stream != null) _stream.Close();
            }
        }

        /// <summary>
        /// Generates the stylesheet from the data itself: the first child of the root is taken as a
        /// sample record, and its child element names become the table columns, so no stylesheet
        /// has to be supplied.
        /// </summary>
        public static void Export(string fileName, string header, string xml)
        {
            try
            {
                using (XmlReader xmlReader = new XmlTextReader(new StringReader(xml)))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(xmlReader);
                    XmlElement root = doc.DocumentElement;

                    // This throw, like any other failure in this method, is caught below and only
                    // shows a message box; nothing reaches the caller.
                    if (root == null)
                        throw new Exception("Invalid xml document!");

                    StringBuilder builder = new StringBuilder();
                    builder.AppendLine(@"<?xml version=""1.0"" encoding=""WINDOWS-1251""?>");
                    builder.AppendLine(@"<xsl:stylesheet version=""1.0"" xmlns:xsl=""http://www.w3.org/1999/XSL/Transform"">");
                    builder.AppendLine(@"<xsl:template match=""/"">");
                    builder.AppendLine("<html>\n<body>");
                    // header is inserted into the stylesheet text as is, so it must be valid XML
                    // content; a bare less-than sign or ampersand makes Load fail and leads to the
                    // message box.
                    builder.AppendLine("<h3>" + header + "</h3>");
                    builder.AppendLine("<p></p>");
                    builder.AppendLine(@"<table border=""1"">");
                    builder.AppendLine("<tr bgcolor=\"#c1ced5\">");
                    // Columns come from the first record only: for a root Data whose first record
                    // Row has children A and B, the headers are A and B. A root without children
                    // makes FirstChild null, which ends in the message box.
                    foreach (XmlNode node in root.FirstChild.ChildNodes)
                    {
                        string name = ReplaceSpecialSymbols(node.Name);
                        builder.AppendLine("<th>" + name + "</th>");
                    }
                    builder.AppendLine("</tr>");
                    // For that example the select path is "Data/Row", relative to the document
                    // node matched by the template, so every Row under the root becomes a table
                    // row, while siblings with another name are skipped.
                    builder.AppendLine("<xsl:for-each select=\"" + root.Name + "/" + root.FirstChild.Name + "\">");
                    builder.AppendLine("<tr align=\"center\">");
                    foreach (XmlNode node in root.FirstChild.ChildNodes)
                    {
                        // The encoded element name is kept here because it is an XPath step that
                        // must match the element as stored; only the header text is decoded.
                        builder.AppendLine("<td><xsl:value-of select=\"" + node.Name + "\"/></td>");
                    }
                    builder.AppendLine("</tr>");
                    builder.AppendLine("</xsl:for-each>");
                    builder.AppendLine("</table>");
                    builder.AppendLine("</body>\n</html>");
                    builder.AppendLine("</xsl:template>");
                    builder.AppendLine("</xsl:stylesheet>");
                    string shema = builder.ToString();
                    // The XML string is parsed a second time to serve as the transform input.
                    using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
                    {
                        XslCompiledTransform transformXml = new XslCompiledTransform();
                        transformXml.Load(new XmlTextReader(new StringReader(shema)));
                        using (XmlTextWriter writer = new XmlTextWriter(fileName, Encoding.GetEncoding(1251)))
                        {
                            transformXml.Transform(reader, writer);
                        }
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Ошибка сохранения в Html");
            }
        }

        /// <summary>
        /// Decodes the _xHHHH_ escapes made by XmlConvert.EncodeName, for column headers only.
        /// For example, "Ток_x0020_А" becomes "Ток А". Underscores that are not part of such an
        /// escape are kept as they are.
        /// </summary>
        private static string ReplaceSpecialSymbols(string input)
        {
            if (input.Contains("_x"))
            {
                string result = XmlConvert.DecodeName(input);
                return result;
            }
            else return input;
        }

        /// <summary>
        /// Экспорт уставок 
        /// </summary>
        public static string Export(string mainShema, string reserveShema,
            object config, string deviceType, string version)
        {
            try
            {
                ExportSelectForm form = new ExportSelectForm();
                string shema = string.Empty;
                // Sets the suggested name before any dialog is shown; deviceType "X" and version
                // "1.0" give "X Уставки версия 1.0", and the user picks the extension.
                _saveDialog.FileName = string.Format("{0} Уставки версия {1}", deviceType, version);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // A Group other than MAIN or MAIN_RESERVE leaves shema empty. That matters
                    // only for HTML, where loading an empty stylesheet throws and the catch below
                    // reports the error.
                    switch (form.Group)
                    {
                        case ExportGroup.MAIN:
                            shema = mainShema;
                            break;
                        case ExportGroup.MAIN_RESERVE:
                            shema = reserveShema;
                            break;
                    }
                }
                else
                {
                    return string.Empty;
                }

                // ok stays false when the save dialog is cancelled or when the file name ends in
                // neither .xml nor .html, so the method returns an empty string without writing
                // anything.
                bool ok = false;
                if (_saveDialog.ShowDialog() == DialogResult.OK)
                {
                    string extension = Path.GetExtension(_saveDialog.FileName);
                    // The true argument makes the comparison ignore case, so ".XML" also selects
                    // XML; XML output ignores the chosen stylesheet and serializes the whole
                    // config object.
                    if (string.Compare(extension, ".xml", true) == 0)
                    {
                        ok = ExportXml(_saveDialog.FileName, config);
                    }
                    if (string.Compare(extension, ".html", true) == 0)
                    {
                        ok = ExportHtml(_saveDialog.FileName, shema, config);
                    }
                }

                // Callers can tell three outcomes apart: the success text with the path, an empty
                // string when nothing was saved, and "Ошибка сохранения" after an exception.
                if (ok)
                {
                    return string.Format("Файл {0} успешно сохранён", _saveDialog.FileName);
                }
                return string.Empty;
            }
            catch (Exception e)
            {
                MessageBox.Show("Ошибка сохранения. " + e.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "Ошибка сохранения";
            }
        }

        /// <summary>
        /// Экспорт уставок для МР7 и МР4
        /// </summary>
        public static string ExportGroupMain(string group1, string group2, string group3, string group4,
            string group5, string group6, object device, string deviceType, string version)
        {
            try
            {
                // Six group buttons are requested, a count that HideElements leaves at the
                // designer layout; Cancel or closing the form returns an empty string.
                ExportGroupForm form = new ExportGroupForm(6);
                string shema = string.Empty;
                _saveDialog.FileName = string.Format("{0} Уставки версия {1}", deviceType, version);
                if (form.ShowDialog() == DialogResult.OK)
                {
                    switch (form.SelectedGroup)
                    {
                        case ExportStruct.GROUP1:
                            shema = group1;
                            break;
                        case ExportStruct.GROUP2:
                            shema = group2;
                            break;
                        case ExportStruct.GROUP3:
                            shema = group3;
                            break;
                        case ExportStruct.GROUP4:
                            shema = group4;
                            break;
                        case ExportStruct.GROUP5:
                            shema = group5;
                            break;
                        case ExportStruct.GROUP6:
                            shema = group6;
                            break;
                        // null marks the all-groups choice, which the HTML branch below turns into
                        // one file holding every group.
                        case ExportStruct.ALL:
                            shema = null;
                            break;
                    }
                }
                else
                {
                    return string.Empty;
                }

                bool ok = false;
                if (_saveDialog.ShowDialog() == DialogResult.OK)
                {
                    string extension = Path.GetExtension(_saveDialog.FileName);
                    if (string.Compare(extension, ".xml", true) == 0)
                    {
                        ok = ExportXml(_saveDialog.FileName, device);
                    }
                    if (string.Compare(extension, ".html", true) == 0)
                    {
                        // When all groups are chosen, each of the six stylesheets is applied to
                        // the same serialized device, and their pages are written one after
                        // another.
                        ok = shema != null
                            ? ExportHtml(_saveDialog.FileName, shema, device)
                            : ExportHtml(_saveDialog.FileName, device, group1, group2, group3, group4, group5, group6);
                    }
                }

                if (ok)
                {
                    return string.Format("Файл {0} успешно сохранён", _saveDialog.FileName);
                }
                return string.Empty;
            }
            catch (Exception)
            {
                MessageBox.Show("Ошибка сохранения", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "Ошибка сохранения";
            }
        }

        /// <summary>
        /// Skips the group dialog: the caller supplies the stylesheet and the suggested file name,
        /// and the rest follows the same flow as the other entry points.
        /// </summary>
        public static string ExportGroupMain(string groupSchema, string fileName, object structure)
        {
            try
            {
                bool ok = false;
                _saveDialog.FileName = fileName;
                if (_saveDialog.ShowDialog() == DialogResult.OK)
                {
                    string extension = Path.GetExtension(_saveDialog.FileName);
                    // OrdinalIgnoreCase gives the same case-insensitive match as the true flag
                    // used elsewhere.
                    if (string.Compare(extension, ".xml", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ok = ExportXml(_saveDialog.FileName, structure);
                    }
                    if (string.Compare(extension, ".html", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ok = ExportHtml(_saveDialog.FileName, groupSchema, structure);
                    }
                }

                if (ok)
                {
                    return string.Format("Файл {0} успешно сохранён", _saveDialog.FileName);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка сохранения", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The exception text goes only to debug output; the user sees the generic message.
                Debug.WriteLine(ex.Message);
                return "Ошибка сохранения";
            }
        }

        /// <summary>
        /// Экспорт всех уставок в Html
        /// </summary>
        public static string ExportHtml(string mainShema, object device, string deviceType, string version)
        {
            // Follows the same save flow as the other entry points but shows no selection dialog;
            // mainShema is used for HTML.
            try
            {
                _saveDialog.FileName = string.Format("{0} Уставки версия {1}", deviceType, version);
                bool ok = false;
                if (_saveDialog.ShowDialog() == DialogResult.OK)
                {
                    string extension = Path.GetExtension(_saveDialog.FileName);
                    if (string.Compare(extension, ".xml", true) == 0)
                    {
                        ok = ExportXml(_saveDialog.FileName, device);
                    }
                    if (string.Compare(extension, ".html", true) == 0)
                    {
                        ok = ExportHtml(_saveDialog.FileName, mainShema, device);
                    }
                }

                if(ok)
                {
                    return string.Format("Файл {0} успешно сохранён", _saveDialog.FileName);
                }
                return string.Empty;
            }
            catch (Exception)
            {
                MessageBox.Show("Ошибка сохранения", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return "Ошибка сохранения";
            }
        }

        //shema - описание представления данных в html
        public static bool ExportHtml(string fileName, string shema, object device)
        {
            XmlDocument doc = new XmlDocument();
            XPathNavigator nav = doc.CreateNavigator();
            // The serializer writes directly into the empty document through the navigator;
            // disposing the writer at the end of the using block completes the document before the
            // transform reads it.
            using (XmlWriter writer = nav.AppendChild())
            {
                // The serializer is built for the runtime type of device, so a null device throws
                // here; this method has no catch, and the callers' catch blocks handle it.
                XmlSerializer ser = new XmlSerializer(device.GetType());
                ser.Serialize(writer, device);
            }

            XslCompiledTransform transformXml = new XslCompiledTransform();
            // XsltSettings(true, true) enables the document() function and embedded script blocks,
            // and XmlUrlResolver lets the stylesheet resolve external URIs, so stylesheets may
            // pull in other files.
            transformXml.Load(new XmlTextReader(new StringReader(shema)), new XsltSettings(true, true), new XmlUrlResolver());
            using (XmlTextWriter writerHtml = new XmlTextWriter(fileName, Encoding.GetEncoding(1251)))
            {
                transformXml.Transform(doc, writerHtml);
            }
            // This line is reached only when nothing threw, so the result is never false; failures
            // arrive as exceptions instead.
            return true;
        }

        /// <summary>
        /// All groups in one file: the page of each stylesheet, one after another.
        /// </summary>
        private static bool ExportHtml(string fileName, object device, params string[] shemas)
        {
            // The device is serialized once, and the same document is reused for every stylesheet.
            XmlDocument doc = new XmlDocument();
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
            {
                new XmlSerializer(device.GetType()).Serialize(writer, device);
            }
            // Passing false for append truncates any existing file before the first page is
            // written.
            using (StreamWriter writerHtml = new StreamWriter(fileName, false, Encoding.GetEncoding(1251)))
            {
                foreach (string shema in shemas)
                {
                    XslCompiledTransform transformXml = new XslCompiledTransform();
                    transformXml.Load(new XmlTextReader(new StringReader(shema)), new XsltSettings(true, true), new XmlUrlResolver());
                    // Each transform writes its full output to the shared writer with no argument
                    // list, so the file is the plain concatenation of the pages, for example six
                    // HTML documents in a row for six groups.
                    transformXml.Transform(doc, null, writerHtml);
                }
            }
            return true;
        }

        /// <summary>
        /// Serializes device into an XmlDocument as the HTML path does and saves it to fileName; it
        /// returns false instead of throwing, which callers then report as nothing saved.
        /// </summary>
        public static bool ExportXml(string fileName, object device)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XPathNavigator nav = doc.CreateNavigator();
                using (XmlWriter w = nav.AppendChild())
                {
                    XmlSerializer ser = new XmlSerializer(device.GetType());
                    ser.Serialize(w, device);
                }
                doc.Save(fileName);
                return true;
            }
            catch (InvalidOperationException ex)
            {
                Debug.Write(ex.Message);
                return false;
            }
            catch (Exception)
            {
                // Other failures, such as I/O errors, return false without any message.
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the table by hand as XML: root JOURNAL_TABLE, one ЗАПИСЬ_ЖУРНАЛА element per
        /// row with one child per column, then a deviceInfo element after all rows; the stylesheet
        /// then renders that document into fileName.
        /// </summary>
        public static void ExportJournal(DataTable dataTable, string fileName, string shema, string DevicePlant)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                XmlElement table = doc.CreateElement("JOURNAL_TABLE");

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    XmlElement row = doc.CreateElement("ЗАПИСЬ_ЖУРНАЛА");
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        // The column Caption becomes the element name directly, so a caption with
                        // a space or a leading digit makes CreateElement throw, and that exception
                        // is rethrown below.
                        XmlElement column = doc.CreateElement(dataTable.Columns[j].Caption);
                        // Values go through ToString, so a DBNull cell becomes an empty element.
                        XmlText text = doc.CreateTextNode(dataTable.Rows[i].ItemArray[j].ToString());
                        column.AppendChild(text);
                        row.AppendChild(column);
                    }

                    table.AppendChild(row);
                }

                // deviceInfo is the last child of the root, after every record, so a stylesheet
                // reaches it as JOURNAL_TABLE/deviceInfo/devicePlant.
                XmlElement deviceInfo = doc.CreateElement("deviceInfo");
                XmlElement _devicePlant = doc.CreateElement("devicePlant");
                XmlText textT = doc.CreateTextNode(DevicePlant);
                _devicePlant.AppendChild(textT);
                deviceInfo.AppendChild(_devicePlant);

                table.AppendChild(deviceInfo);
                doc.AppendChild(table);

                using (XmlTextWriter writerHtml = new XmlTextWriter(fileName, Encoding.GetEncoding(1251)))
                {
                    XslCompiledTransform transformXml = new XslCompiledTransform();
                    transformXml.Load(new XmlTextReader(new StringReader(shema)), new XsltSettings(true, true), new XmlUrlResolver());

                    transformXml.Transform(doc, writerHtml);
                }
            }
            catch (Exception e)
            {
                // As in the DataTable Export, only the message survives the rethrow.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Uses the same journal layout as the overload above, with deviceInfo holding
        /// deviceVersion, deviceType, deviceNumber and devicePlant in that order.
        /// </summary>
        public static void ExportJournal(DataTable dataTable, string fileName, string shema, string DeviceVersion, string DeviceType, string DeviceNumber, string DevicePlant)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                XmlElement table = doc.CreateElement("JOURNAL_TABLE");

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    XmlElement row = doc.CreateElement("ЗАПИСЬ_ЖУРНАЛА");
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        XmlElement column = doc.CreateElement(dataTable.Columns[j].Caption);
                        XmlText text = doc.CreateTextNode(dataTable.Rows[i].ItemArray[j].ToString());
                        column.AppendChild(text);
                        row.AppendChild(column);
                    }

                    table.AppendChild(row);
                }

                XmlElement deviceInfo = doc.CreateElement("deviceInfo");
                XmlElement _deviceVersion = doc.CreateElement("deviceVersion");
                XmlElement _deviceType = doc.CreateElement("deviceType");
                XmlElement _deviceNumber = doc.CreateElement("deviceNumber");
                XmlElement _devicePlant = doc.CreateElement("devicePlant");
                XmlText textV = doc.CreateTextNode(DeviceVersion);
                XmlText textT = doc.CreateTextNode(DeviceType);
                XmlText textN = doc.CreateTextNode(Convert.ToString(DeviceNumber));
                XmlText textP = doc.CreateTextNode(DevicePlant);
                _deviceVersion.AppendChild(textV);
                _deviceType.AppendChild(textT);
                _deviceNumber.AppendChild(textN);
                _devicePlant.AppendChild(textP);
                deviceInfo.AppendChild(_deviceVersion);
                deviceInfo.AppendChild(_deviceType);
                deviceInfo.AppendChild(_deviceNumber);
                deviceInfo.AppendChild(_devicePlant);

                table.AppendChild(deviceInfo);
                doc.AppendChild(table);

                using (XmlTextWriter writerHtml = new XmlTextWriter(fileName, Encoding.GetEncoding(1251)))
                {
                    XslCompiledTransform transformXml = new XslCompiledTransform();
                    transformXml.Load(new XmlTextReader(new StringReader(shema)), new XsltSettings(true, true), new XmlUrlResolver());

                    transformXml.Transform(doc, writerHtml);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// These static fields serve only the DataTable Export overload, so that its finally block
        /// can close whatever was opened; they are not cleared after closing.
        /// </summary>
        private static MemoryStream _stream;
        private static XmlReader _reader;
        private static XmlTextReader _xmlTextReader;
        private static StringReader _stringReader;
        private static XmlTextWriter _xmlTextWriter;
    }
}
