/*
 * Maps the access-rights wrapper of a hierarchy load reply, which holds a single hierarchy-access
 * entry.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Hierarchy
{
    /// <summary>
    /// Rights for a hierarchy node.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class LoadResponseHierarchyAccessRights
    {
        /// <summary>
        /// A single object rather than an array, so it stays null when the reply has no such child
        /// element.
        /// </summary>
        private LoadResponseHierarchyAccessRightsHierarchyAccess hierarchyAccessField;

        public LoadResponseHierarchyAccessRightsHierarchyAccess HierarchyAccess
        {
            get
            {
                return this.hierarchyAccessField;
            }
            set
            {
                this.hierarchyAccessField = value;
            }
        }
    }   
}
