/*
 * Represents one node of a tree built over an XML document. Each wrapper points to one XmlElement,
 * links up to its parent, groups its children under string keys and keeps the element's attributes
 * under string keys. It also carries an XPath string. All members are plain properties with no
 * logic, so building the tree and keeping these links consistent is the caller's job.
 */
using System.Collections.Generic;
using System.Xml;

namespace DRABEDEX
{
    class XmlNodeWrapper
    {
        /// <summary>
        /// Null after construction; a wrapper whose parent is never set acts as the root when
        /// walking upward through Parent.
        /// </summary>
        private XmlNodeWrapper parent;

        /// <summary>
        /// Each key maps to a list, so several children can share one key and keep their insertion
        /// order. The dictionary is null until assigned, so indexing it before that throws.
        /// </summary>
        private Dictionary<string, List<XmlNodeWrapper>> nodes;

        private Dictionary<string, XmlAttribute> xmlAttributes;

        private XmlElement xmlElement;

        /// <summary>
        /// Stored separately from xmlElement and never computed or checked here, so it matches the
        /// element only if whoever sets both keeps them in step.
        /// </summary>
        private string xPathOfElement;

        public XmlNodeWrapper()
        {
        }

        public XmlNodeWrapper Parent
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.parent;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.parent = value;
            }
        }

        public Dictionary<string, List<XmlNodeWrapper>> Nodes
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.nodes;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.nodes = value;
            }
        }

        public Dictionary<string, XmlAttribute> XmlAttributes
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.xmlAttributes;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.xmlAttributes = value;
            }
        }

        public XmlElement XmlElement
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.xmlElement;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.xmlElement = value;
            }
        }

        public string XPathOfElement
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.xPathOfElement;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.xPathOfElement = value;
            }
        }
    }
}
