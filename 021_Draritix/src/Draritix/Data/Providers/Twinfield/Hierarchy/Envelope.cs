/*
 * Maps a SOAP 1.2 response onto classes for XmlSerializer. Envelope holds Body, and Body holds a
 * LoadResponse element in the service's own namespace. LoadResponse carries an untyped LoadResult
 * and a hierarchy record with code, name, description, root node, access rights and a Touched
 * integer. Every property is a plain get/set over a private field hidden from the debugger, so
 * deserialization stores values without validation.
 */
using System.Diagnostics;
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Hierarchy
{
    /// <summary>
    /// These attributes put Envelope in the SOAP 1.2 envelope namespace. Elements are matched by
    /// namespace and local name, so a root Envelope in another namespace makes deserialization
    /// throw.
    /// </summary>
    [XmlType(Namespace = "http://www.w3.org/2003/05/soap-envelope", AnonymousType = true)]
    [XmlRoot(Namespace = "http://www.w3.org/2003/05/soap-envelope", IsNullable = false)]
    public class Envelope
    {
        /// <summary>
        /// Hiding each backing field leaves only the property visible while debugging; every field
        /// in these classes follows this pattern.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EnvelopeBody bodyField;

        /// <summary>
        /// If the Body element is absent this stays null, so callers must check it before reading
        /// LoadResponse.
        /// </summary>
        public EnvelopeBody Body
        {
            get
            {
                return this.bodyField;
            }
            set
            {
                this.bodyField = value;
            }
        }
    }

    [XmlType(Namespace = "http://www.w3.org/2003/05/soap-envelope", AnonymousType = true)]
    public class EnvelopeBody
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoadResponse loadResponseField;

        /// <summary>
        /// LoadResponse sits in a different namespace than its Body parent. Without this attribute
        /// the serializer would look in the envelope namespace and leave the property null.
        /// </summary>
        [XmlElement(Namespace = "http://www.twinfield.com/")]
        public LoadResponse LoadResponse
        {
            get
            {
                return this.loadResponseField;
            }
            set
            {
                this.loadResponseField = value;
            }
        }
    }

    [XmlType(Namespace = "http://www.twinfield.com/", AnonymousType = true)]
    [XmlRoot(Namespace = "http://www.twinfield.com/", IsNullable = false)]
    public class LoadResponse
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object loadResultField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoadResponseHierarchy hierarchyField;

        /// <summary>
        /// Declared as object, so its content is not mapped to any model class and readers cannot
        /// assume a type.
        /// </summary>
        public object LoadResult
        {
            get
            {
                return this.loadResultField;
            }
            set
            {
                this.loadResultField = value;
            }
        }

        /// <summary>
        /// The lowercase property name is the element name that is matched; renaming it would stop
        /// the hierarchy binding.
        /// </summary>
        public LoadResponseHierarchy hierarchy
        {
            get
            {
                return this.hierarchyField;
            }
            set
            {
                this.hierarchyField = value;
            }
        }
    }

    [XmlType(Namespace = "http://www.twinfield.com/", AnonymousType = true)]
    public class LoadResponseHierarchy
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string codeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nameField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descriptionField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoadResponseHierarchyRootNode rootNodeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private LoadResponseHierarchyAccessRights accessRightsField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int touchedField;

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

        public LoadResponseHierarchyRootNode RootNode
        {
            get
            {
                return this.rootNodeField;
            }
            set
            {
                this.rootNodeField = value;
            }
        }

        public LoadResponseHierarchyAccessRights AccessRights
        {
            get
            {
                return this.accessRightsField;
            }
            set
            {
                this.accessRightsField = value;
            }
        }

        /// <summary>
        /// Touched is a value type, so an absent element leaves it at 0, not null.
        /// </summary>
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
