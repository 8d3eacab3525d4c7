using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// Tree with data, typically extracted from XML documents.
    /// </summary>
    public interface ITree
    {
        /// <summary>
        /// Key. For example, an XML element name. 
        /// </summary>
        object Key { get; }
        /// <summary>
        /// Value collection. 
        /// </summary>
        object Value { get; }
        /// <summary>
        /// Items belonging to the key as an enumerable with keyed data.
        /// </summary>
        IEnumerable<KeyValuePair<object, ITree>> Items { get; }
    }
}
