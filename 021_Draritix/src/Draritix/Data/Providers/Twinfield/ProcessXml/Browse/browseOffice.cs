/*
 * Maps an element whose text is a value and whose name and shortname attributes describe it. For
 * example, an element written as name A, shortname B with text C gives Name A, ShortName B and
 * Value C.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class browseOffice
    {
        
        private string nameField;
        
        private string shortNameField;
        
        private string valueField;
        
        /// <summary>
        /// Attributes bind by their exact lower-case names; an absent attribute leaves null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="shortname")]
        public string ShortName
        {
            get
            {
                return this.shortNameField;
            }
            set
            {
                this.shortNameField = value;
            }
        }
        
        /// <summary>
        /// The element's text content goes here, so any surrounding whitespace in that text is kept
        /// as it stands.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }    
}
