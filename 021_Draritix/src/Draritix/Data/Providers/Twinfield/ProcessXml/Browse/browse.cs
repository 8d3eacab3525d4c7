using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    /// <summary>
    /// The definition of a browse that the process-XML service answers (its office, columns and message), with the
    /// members its readers use; the browseColumns, browseOffice and browseColumnsColumn files hold its parts.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class browse
    {
        [System.Xml.Serialization.XmlElementAttribute("office")]
        public browseOffice office { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("columns")]
        public browseColumns columns { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="shortname")]
        public string ShortName { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string msgtype { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string msg { get; set; }
    }

    /// <summary>
    /// A column of a browse: its field, label, whether it is shown and asked, and the operator and range of its filter.
    /// </summary>
    public partial class browseColumnsColumn
    {
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="id")]
        public string Id { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("field")]
        public string FieldName { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("label")]
        public string LabelSingular { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("visible")]
        public bool IsDisplayed { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("ask")]
        public bool Ask { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("operator")]
        public string FilterOperator { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("from")]
        public string ValueFrom { get; set; }

        [System.Xml.Serialization.XmlElementAttribute("to")]
        public string ValueTo { get; set; }

        /// <summary>
        /// The parameter of the finder that the column filters; which element of the browse definition holds it is in no
        /// file, so it is absent (null).
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string FinderParameterName { get; set; }
    }
}
