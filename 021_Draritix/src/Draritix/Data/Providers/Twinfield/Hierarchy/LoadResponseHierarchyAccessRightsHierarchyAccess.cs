/*
 * Maps one hierarchy-access entry: a type, three code strings for office, role and user, raw
 * message nodes, and a flag for the access-right tab. Every value is read as given, and nothing
 * here decides which codes must be present for a given type.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Hierarchy
{
    /// <summary>
    /// Hierarchy access rights for an office, role or user.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class LoadResponseHierarchyAccessRightsHierarchyAccess
    {
        
        private string typeField;
        
        private string officeCodeField;
        
        private string roleCodeField;
        
        private string userCodeField;
        
        /// <summary>
        /// Kept as raw XML nodes rather than typed objects, so callers have to read any message
        /// content by element name themselves.
        /// </summary>
        private System.Xml.XmlNode[] messagesField;
        
        /// <summary>
        /// A bool, so an absent element leaves false; the serializer accepts true, false, 1 or 0,
        /// and other text makes deserialization fail.
        /// </summary>
        private bool accessRightTabAccesibleField;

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
        
        public string OfficeCode
        {
            get
            {
                return this.officeCodeField;
            }
            set
            {
                this.officeCodeField = value;
            }
        }
        
        public string RoleCode
        {
            get
            {
                return this.roleCodeField;
            }
            set
            {
                this.roleCodeField = value;
            }
        }
        
        public string UserCode
        {
            get
            {
                return this.userCodeField;
            }
            set
            {
                this.userCodeField = value;
            }
        }
        
        public System.Xml.XmlNode[] Messages
        {
            get
            {
                return this.messagesField;
            }
            set
            {
                this.messagesField = value;
            }
        }
        
        /// <summary>
        /// The member name is used verbatim as the element name, so changing its spelling would
        /// stop it binding to the element in the reply and leave it false.
        /// </summary>
        public bool AccessRightTabAccesible
        {
            get
            {
                return this.accessRightTabAccesibleField;
            }
            set
            {
                this.accessRightTabAccesibleField = value;
            }
        }
    }
}
