/*
 * Maps a hierarchy node as a recursive tree: each node holds its id, code, name and description,
 * its accounts, and child nodes of this same type. Deserializing the root therefore builds the
 * whole tree at once, as deep as the reply nests it. Code that walks the tree must recurse through
 * ChildNodes and handle null or empty arrays at every level.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Hierarchy
{
    /// <summary>
    /// Root node response.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class LoadResponseHierarchyRootNode
    {
        
        /// <summary>
        /// An int, so a missing element reads as 0, which cannot be told apart from a real id of 0.
        /// </summary>
        private int idField;
        
        private string codeField;
        
        private string nameField;
        
        private string descriptionField;

        /// <summary>
        /// Each entry maps under the default item name HierarchyAccount; an absent Accounts element
        /// leaves null, while an empty one gives an empty array.
        /// </summary>
        private HierarchyAccount[] accountsField;
        
        private LoadResponseHierarchyRootNode[] childNodesField;
        
        private System.Xml.XmlNode[] messagesField;
        /// <summary>
        /// An int; an absent element leaves 0.
        /// </summary>
        private int touchedField;

        public int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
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
        
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        public HierarchyAccount[] Accounts
        {
            get
            {
                return accountsField;
            }
            set
            {
                accountsField = value;
            }
        }
        
        /// <summary>
        /// Children sit as HierarchyNode elements inside a ChildNodes wrapper. A leaf with no
        /// wrapper gets null, while an empty wrapper gives an empty array, so a walker needs to
        /// handle both.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("HierarchyNode", IsNullable=false)]
        public LoadResponseHierarchyRootNode[] ChildNodes
        {
            get
            {
                return this.childNodesField;
            }
            set
            {
                this.childNodesField = value;
            }
        }
        
        /// <summary>
        /// Raw nodes with no typed mapping, read the same way as the messages on an access entry.
        /// </summary>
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
        
        public int Touched
        {
            get
            {
                return this.touchedField;
            }
            set
            {
                this.touchedField = value;
            }
        }
    }    
}
