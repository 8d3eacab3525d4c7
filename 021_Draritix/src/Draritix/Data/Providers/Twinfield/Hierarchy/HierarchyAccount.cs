/*
 * Maps one account entry of a hierarchy node, with its type, code and balance type kept as plain
 * strings. Element names come from the property names in the Twinfield namespace.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Hierarchy
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class HierarchyAccount
    {
        
        private string typeField;
        
        private string codeField;
        
        /// <summary>
        /// Stored as raw text; no value is checked or turned into an enum, so any unexpected text
        /// passes through unchanged.
        /// </summary>
        private string balanceTypeField;

        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
        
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
        
        public string BalanceType
        {
            get
            {
                return this.balanceTypeField;
            }
            set
            {
                this.balanceTypeField = value;
            }
        }
    }    
}
