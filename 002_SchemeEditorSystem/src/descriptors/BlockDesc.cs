/*
 * Holds one scheme block's text fields, position and string key/value data, copies it, and
 * round-trips it through XML. PropertiesToXML writes a Block element with its attributes and a
 * UserData child but leaves Block open, so the caller can append pin elements and must close it.
 * PropertiesFromXML reads the same shape back and hands every other nested element to a callback.
 * Clone gives the copy its own userData dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace SchemeEditorSystem.descriptors
{
    /// <summary>
    /// Описание блока схемы: имя (для разъёмов "имя[ сигнал]"), тип элемента (тип блока в данных
    /// компиляции: "&amp;", "in", "T" ...), тип окна свойств, группа библиотеки, положение и
    /// пользовательские данные (inOutType, baseNum, time ...).
    /// </summary>
    public class BlockDesc
    {
        public string name = string.Empty;
        public string propType = string.Empty;
        public string TypeElem = string.Empty;
        public string description = string.Empty;
        public string group = string.Empty;
        public int posX;
        public int posY;
        public Dictionary<string, string> userData = new Dictionary<string, string>();

        public BlockDesc()
        {
        }

        public BlockDesc Clone()
        {
            BlockDesc copy = (BlockDesc)this.MemberwiseClone();
            // MemberwiseClone shares the dictionary reference, so without this line edits to the
            // copy's userData would show in the original; the strings and ints need no extra copy.
            copy.userData = new Dictionary<string, string>(this.userData);
            return copy;
        }

        /// <summary>
        /// Записывает элемент Block (без закрывающего тега: блок добавляет свои пины).
        /// </summary>
        public void PropertiesToXML(XmlWriter writer)
        {
            writer.WriteStartElement("Block");
            writer.WriteAttributeString("name", this.name);
            writer.WriteAttributeString("TypeElem", this.TypeElem);
            writer.WriteAttributeString("propType", this.propType);
            writer.WriteAttributeString("description", this.description);
            writer.WriteAttributeString("group", this.group);
            // Invariant culture keeps the digits plain, so int.Parse with the same culture in
            // PropertiesFromXML reads them back.
            writer.WriteAttributeString("posX", this.posX.ToString(CultureInfo.InvariantCulture));
            writer.WriteAttributeString("posY", this.posY.ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("UserData");
            foreach (KeyValuePair<string, string> prop in this.userData)
            {
                writer.WriteStartElement("Prop");
                writer.WriteAttributeString("key", prop.Key);
                writer.WriteAttributeString("value", prop.Value);
                writer.WriteEndElement();
            }
            // Only UserData is closed here; Block stays open for the caller's pin elements.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Читает элемент Block, на котором стоит reader; reader остается на его конце.
        /// Вложенные элементы, кроме UserData/Prop, передаются в onChild (пины блока).
        /// </summary>
        public void PropertiesFromXML(XmlTextReader reader, System.Action<XmlTextReader> onChild = null)
        {
            // All attributes are read while the reader is still on the Block start tag, before
            // Read moves it away.
            reader.MoveToContent();
            this.name = reader.GetAttribute("name") ?? string.Empty;
            this.TypeElem = reader.GetAttribute("TypeElem") ?? string.Empty;
            this.propType = reader.GetAttribute("propType") ?? string.Empty;
            this.description = reader.GetAttribute("description") ?? string.Empty;
            this.group = reader.GetAttribute("group") ?? string.Empty;
            // A missing attribute gives 0; text that is not an integer throws FormatException.
            this.posX = int.Parse(reader.GetAttribute("posX") ?? "0", CultureInfo.InvariantCulture);
            this.posY = int.Parse(reader.GetAttribute("posY") ?? "0", CultureInfo.InvariantCulture);
            // A fresh dictionary, so entries from an earlier read of this object do not survive.
            this.userData = new Dictionary<string, string>();
            // An empty <Block .../> has no end tag, so the loop below would read on into the
            // following siblings.
            if (reader.IsEmptyElement) return;
            // Ends on the Block end tag, which leaves the reader positioned there.
            while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Name == "Block"))
            {
                if (reader.NodeType != XmlNodeType.Element) continue;
                if (reader.Name == "Prop")
                {
                    // A repeated key keeps the last value.
                    this.userData[reader.GetAttribute("key")] = reader.GetAttribute("value");
                }
                else if (reader.Name != "UserData")
                {
                    // The reader is on the child's start tag; the loop resumes from wherever the
                    // callback leaves it. With no callback, such children are skipped.
                    onChild?.Invoke(reader);
                }
            }
        }
    }
}
