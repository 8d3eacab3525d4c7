/*
 * Maps a browse columns block: a code attribute plus the column entries listed directly beneath
 * it.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class browseColumns
    {
        
        private browseColumnsColumn[] columnField;
        
        private string codeField;
        
        /// <summary>
        /// Used on an array, the element attribute maps the repeated column elements without a
        /// wrapper; the array stays null when no column element appears.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("column")]
        public browseColumnsColumn[] Column
        {
            get
            {
                return this.columnField;
            }
            set
            {
                this.columnField = value;
            }
        }
        
        /// <summary>
        /// Read from the code attribute of the columns element itself, not from a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="code")]
        public string Code
        {
            get
            {
                return this.codeField;
            }
            set
            {
                this.codeField = value;
            }
        }
    }   
}
