/*
 * Holds one alarm-journal record as plain strings and maps each property to an XML element for
 * XmlSerializer. Values are stored exactly as passed, with no parsing or range checks. Callers
 * either fill the record through the full constructor or let the serializer create it empty and
 * set each property from XML.
 */
using System;
using System.Xml.Serialization;

namespace SYREDOR.MR5.v75.Diagnostics
{
    /// <summary>
    /// XmlRoot names the document element only when one AJ is serialized on its own. XmlType
    /// supplies the element name when records appear nested, for example as items of a serialized
    /// collection.
    /// </summary>
    [Serializable]
    [XmlRoot("DocumentElement")]
    [XmlType("МР5V75_журнал_аварий")]
    public class AJ
    {
        /// <summary>
        /// The element names are the journal's Russian column labels, so the XML tags differ from
        /// the English property names.
        /// </summary>
        [XmlElement(ElementName = "№")]
        public string RecordNumber { get; set; }

        [XmlElement(ElementName = "Дата/Время")]
        public string DateTime { get; set; }

        [XmlElement(ElementName = "Сообщение")]
        public string Message { get; set; }

        [XmlElement(ElementName = "Ступень")]
        public string Stage { get; set; }

        [XmlElement(ElementName = "Тип повреждения")]
        public string TypeDamage { get; set; }

        [XmlElement(ElementName = "Параметр срабатывания")]
        public string WorkParametr { get; set; }

        [XmlElement(ElementName = "Значение параметра срабатывания")]
        public string ValueParametr { get; set; }

        [XmlElement(ElementName = "Группа уставок")]
        public string Group { get; set; }

        [XmlElement(ElementName = "Ia")]
        public string Ia { get; set; }

        [XmlElement(ElementName = "Ib")]
        public string Ib { get; set; }

        [XmlElement(ElementName = "Ic")]
        public string Ic { get; set; }

        [XmlElement(ElementName = "I0")]
        public string I0 { get; set; }

        [XmlElement(ElementName = "I1")]
        public string I1 { get; set; }

        [XmlElement(ElementName = "I2")]
        public string I2 { get; set; }

        [XmlElement(ElementName = "In")]
        public string In { get; set; }

        [XmlElement(ElementName = "Iг")]
        public string Ig { get; set; }

        [XmlElement(ElementName = "F")]
        public string F { get; set; }

        [XmlElement(ElementName = "Uab")]
        public string Uab { get; set; }

        [XmlElement(ElementName = "Ubc")]
        public string Ubc { get; set; }

        [XmlElement(ElementName = "Uca")]
        public string Uca { get; set; }

        [XmlElement(ElementName = "U1")]
        public string U1 { get; set; }

        [XmlElement(ElementName = "U2")]
        public string U2 { get; set; }

        [XmlElement(ElementName = "Un")]
        public string Un { get; set; }

        /// <summary>
        /// The element name "_D0Col" differs from the property name, so XML must use that tag for
        /// this value to round-trip.
        /// </summary>
        [XmlElement(ElementName = "_D0Col")]
        public string D1To16 { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public AJ()
        {

        }

        /// <summary>
        /// The parameter order differs from the property order. For example, i1, i2 come before i0,
        /// and f comes after u2. Callers must follow this signature, and each argument is assigned
        /// to its property by name below.
        /// </summary>
        public AJ(string recordNumber, string dateTime, string message, string stage, string typeDamage,
            string workParametr, string valueParametr, string group, string ia, string ib, string ic, string i1, string i2, string i0,
            string iN, string ig, string uab, string ubc, string uca, string u1, string u2, string f, string un, string d1to16
            )
        {
            this.RecordNumber = recordNumber;
            this.DateTime = dateTime;
            this.Message = message;
            this.Stage = stage;
            this.TypeDamage = typeDamage;
            this.WorkParametr = workParametr;
            this.ValueParametr = valueParametr;
            this.Group = group;
            this.Ia = ia;
            this.Ib = ib;
            this.Ic = ic;
            // A null argument leaves that property null. XmlSerializer then writes no element for
            // it, because strings are not marked nullable.
            this.I0 = i0;
            this.I1 = i1;
            this.I2 = i2;
            this.In = iN;
            this.Ig = ig;
            this.F = f;
            this.Uab = uab;
            this.Ubc = ubc;
            this.Uca = uca;
            this.U1 = u1;
            this.U2 = u2;
            this.Un = un;
            this.D1To16 = d1to16;
        }
    }
}
