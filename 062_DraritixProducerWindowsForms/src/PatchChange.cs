namespace Draritix.Producer.Windows.Forms
{
    using System.Xml.Serialization;
    using System;

    /// <summary>
    /// Possible operations on a collection of data in a file.
    /// </summary>
    public class PatchChange
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PatchChange() {}

        /// <summary>
        /// Order in which to apply the change. 
        /// Used to ensure serialisation to XML can be processed out of order.
        /// </summary>
        [XmlAttribute]
        public Int32 order { get; set; }

        /// <summary>
        /// The kind of change.
        /// </summary>
        [XmlAttribute]
        public Operation action { get; set; }
        
        /// <summary>
        /// Unchanged, added or deleted content.
        /// </summary>
        [XmlText]
        public string content { get; set; }

        /// <summary>
        /// String representation.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // Yields the action name, a comma and the raw content; the content is neither quoted
            // nor escaped, so commas or line breaks inside it make the text ambiguous to split
            // again.
            return string.Format(
                "{0}, {1}",
                action,
                content);
        }

        /// <summary>
        /// Below operations exist on a collection of data in a file.
        /// </summary>
        public enum Operation
        {
            /// <summary>
            /// Delete the content.
            /// </summary>
            Delete = 0,
            
            /// <summary>
            /// Insert the content.
            /// </summary>
            Insert = 1,
            
            /// <summary>
            /// Unchanged content.
            /// </summary>
            Copy = 2
        }
    }
}
