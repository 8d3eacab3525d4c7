using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Draritix.Data;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Forearch block while creating content.
    /// </summary>
    public class ForeachBlock
    {
        /// <summary>
        /// The tree to copy is fixed at construction. The common root, current row tree and row
        /// count can be changed while the foreach is processed.
        /// </summary>
        public ForeachBlock(Tree<Identification, NodeElement> treeToCopy, Tree<Identification, NodeElement> commonRoot)
        {
            TreeToCopy = treeToCopy;
            CommonRoot = commonRoot;
        }

        /// <summary>
        /// Tree to use during replication of the template rows for each result.
        /// </summary>
        public Tree<Identification, NodeElement> TreeToCopy { get; private set; }

        /// <summary>
        /// Tree where the replicated subtrees will hang after processing, on the level of the foreach.
        /// </summary>
        public Tree<Identification, NodeElement> CommonRoot { get; set; }

        /// <summary>
        /// The current row row tree while iterating.
        /// </summary>
        public Tree<Identification, NodeElement> CurrentRowTree { get; set; }

        /// <summary>
        /// Number of rows to process by the foreach.
        /// </summary>
        public int NumberOfRows { get; set; }
    }

    /// <summary>
    /// Identification of a node (and section) or a subtree in a Word document.
    /// </summary>
    public struct Identification
        : IComparable<Identification>
        , ICloneable
    {
        /// <summary>
        /// Sequence defaults to 0, which marks non-foreach content.
        /// </summary>
        public Identification(int masterId, int sequence = 0)
            : this()
        {
            this.MasterId  = masterId;
            this.Sequence  = sequence;
        }

        /// <summary>
        /// Document master row for the current node/section.
        /// </summary>
        public int MasterId { get; set; }

        /// <summary>
        /// Foreach is used to create multiple rows, 1..N. Sequence is <c>0</c> for non-foreach content.
        /// 
        /// <para />
        /// 
        /// Each Foreach creates a unique Id: master row id, sequence row id: R123.S1
        /// </summary>
        public int Sequence { get; set; }

        #region IComparable<Identification>

        /// <summary>
        /// Orders by MasterId first, then by Sequence. For example, R5.S2 sorts before R6.S0, and
        /// R6.S0 before R6.S1. Returns 0 only when both parts match, which agrees with ==.
        /// </summary>
        public int CompareTo(Identification other)
        {
            if (this.MasterId.CompareTo(other.MasterId) != 0)
            {
                return this.MasterId.CompareTo(other.MasterId);
            }
            else if (this.Sequence.CompareTo(other.Sequence) != 0)
            {
                return this.Sequence.CompareTo(other.Sequence);
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Produces the form R{MasterId}.S{Sequence}, for example "R123.S1".
        /// </summary>
        public override String ToString()
        {
            return String.Format("R{0}.S{1}", this.MasterId, this.Sequence);
        }

        #endregion

        #region ICloneable implementation

        Object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// The struct holds only two ints, so the clone is equal to the original under ==.
        /// </summary>
        public Identification Clone()
        {
            var returnValue = new Identification();
            returnValue.MasterId = this.MasterId;
            returnValue.Sequence = this.Sequence;

            return returnValue;
        }

        public static Boolean operator ==(Identification x, Identification y)
        {
            return (x.MasterId == y.MasterId && x.Sequence == y.Sequence); ;
        }

        public static Boolean operator !=(Identification x, Identification y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Equal identifications always hash alike. Swapped pairs also collide: R1.S2 and R2.S1
        /// both give 3, and == still tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
             return this.MasterId.GetHashCode() ^ this.Sequence.GetHashCode();
        }

        #endregion

    }


    /// <summary>
    /// Representation of an XML node.
    /// </summary>
    /// <remarks>
    /// While an XML node could be represented by a standard .NET XML node, we
    /// replicate this node to pass it 'over the wires' between server/client for
    /// translation tasks.
    /// </remarks>
    public class NodeElement : ICloneable
    {
        public NodeElement()
        {
            this.NodeAttributes = new List<NodeAttribute>();
        }

        /// <summary>
        /// Calls the node constructor first, then sets the text fields, which the node constructor
        /// leaves unset.
        /// </summary>
        public NodeElement(String text, Int32 textIndex, XmlNode node, int nodeDepth, int realIndex) : this(node, nodeDepth, realIndex)
        {
            this.Text = text;
            this.TextIndex = textIndex;
        }

        /// <summary>
        /// Creates an element based on an XML node.
        /// </summary>
        /// <param name="node">Node which may include attributes.</param>
        /// <param name="nodeDepth">Level within the node structure, 0: cell, 1: row, 2: table, 3: document.</param>
        /// <param name="realIndex">Required to determine the order in the document after removing non-XML nodes and empty nodes.</param>
        public NodeElement(XmlNode node, int nodeDepth, int realIndex) : this()
        {
            // With a null node, only depth and index are set; the name and value stay null and the
            // type stays at its default. Attribute names and values are copied, so no reference to
            // the XmlNode is kept.
            if (node != null)
            {
                this.NodeName = node.Name;
                this.NodeType = node.NodeType;
                this.NodeValue = node.Value;

                if (node.Attributes != null)
                {
                    foreach (XmlAttribute xmlAttribute in node.Attributes)
                    {
                        this.NodeAttributes.Add(new NodeAttribute(xmlAttribute.Name, xmlAttribute.Value));
                    }
                }
            }

            this.NodeDepth = nodeDepth;
            this.RealIndex = realIndex;
        }

        /// <summary>
        /// Creates an element.
        /// </summary>
        /// <param name="nodeName">Name of the node, such as <c>w:t</c>.</param>        
        /// <param name="nodeType">Type of the node, such as <c>ELEMENT_NODE</c>.</param>    
        /// <param name="nodeValue">Value of the node it not an element.</param>
        /// <param name="nodeAttributes">Collection of attributes for this node.</param>
        /// <param name="nodeDepth">Depth within the document, 0: document root.</param>
        /// <param name="realIndex">Required to determine the order in the document after removing non-XML nodes and empty nodes.</param>
        public NodeElement(String nodeName, XmlNodeType nodeType, String nodeValue, List<NodeAttribute> nodeAttributes, int nodeDepth, int realIndex) : this()
        {
            this.NodeName = nodeName;
            this.NodeType = nodeType;
            this.NodeValue = nodeValue;

            // A supplied list is stored as given, so later changes to it show in this element.
            // Null keeps the empty list from the default constructor.
            if (nodeAttributes != null)
            {
                this.NodeAttributes = nodeAttributes;
            }

            this.NodeDepth = nodeDepth;
            this.RealIndex = realIndex;
        }

        /// <summary>
        /// The depth of the node in a document, 0: document root.
        /// </summary>
        public int NodeDepth { get; set; }

        /// <summary>
        /// Node name.
        /// </summary>
        public String NodeName { get; set; }

        /// <summary>
        /// For non-node editions, the value.
        /// </summary>
        public String NodeValue { get; set; }

        /// <summary>
        /// Type of the node.
        /// </summary>
        public XmlNodeType NodeType { get; set; }

        /// <summary>
        /// Collection of attributes.
        /// </summary>
        public List<NodeAttribute> NodeAttributes { get; private set; }

        /// <summary>
        /// For textual nodes, the index within all other textual nodes.
        /// </summary>
        public int TextIndex { get; set; }

        /// <summary>
        /// Required to determine the order in the document after removing non-XML nodes and empty nodes.
        /// </summary>
        public int RealIndex { get; set; }

        /// <summary>
        /// For textual nodes, the value.
        /// </summary>
        public String Text { get; set; }

        #region ICloneable implementation

        Object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Builds new attribute objects, so editing the clone's attributes leaves the original
        /// unchanged.
        /// </summary>
        public NodeElement Clone()
        {
            NodeElement returnValue = new NodeElement();

            foreach (NodeAttribute nodeAttribute in this.NodeAttributes)
            {
                returnValue.NodeAttributes.Add(new NodeAttribute(nodeAttribute.Key, nodeAttribute.Value));
            }

            returnValue.NodeDepth = this.NodeDepth;
            returnValue.NodeName = this.NodeName;
            returnValue.NodeValue = this.NodeValue;
            returnValue.NodeType = this.NodeType;
            returnValue.RealIndex = this.RealIndex;
            returnValue.Text = this.Text;
            returnValue.TextIndex = this.TextIndex;

            return returnValue;
        }

        public override String ToString()
        {
            // Text nodes show their text, for example "I: 4, T2: [Hello]". Other nodes show name
            // and type, for example "I: 4, w:p [Element]".
            if (!String.IsNullOrEmpty(this.Text))
            {
                return String.Format(@"I: {0}, T{1}: [{2}]", this.RealIndex, this.TextIndex, this.Text);
            }
            else
            {
                return String.Format(@"I: {0}, {1} [{2}]", this.RealIndex, this.NodeName, this.NodeType);
            }
        }

        #endregion
    }

    /// <summary>
    /// Information about a section in the source <b>or</b> destination.
    /// </summary>
    /// <remarks>
    /// SourceIndex -1 or smaller for non-specified.
    /// DestinationIndex -1 or smaller for non-specified.
    /// Indexes per userContent per database.
    /// </remarks>
    public class SectionInformation : Dictionary<String, Object>
    {
        /// <summary>
        /// Both indexes are fixed at construction; -1 or less means unspecified. Any other
        /// per-section data goes in the dictionary entries.
        /// </summary>
        public SectionInformation(int sourceIndex, int destinationIndex)
        {
            this.SourceIndex = sourceIndex;
            this.DestinationIndex = destinationIndex;
        }

        /// <summary>
        /// The <c>i_dct_index</c> of the <c>fenladex_user_imports</c>, -1 or smaller for unspecified.
        /// </summary>
        public int SourceIndex { get; private set; }

        /// <summary>
        /// The <c>i_dct_index</c> of the <c>fenladex_user_exports</c>, -1 or smaller for unspecified.
        /// </summary>
        public int DestinationIndex { get; private set; }
    }


}
