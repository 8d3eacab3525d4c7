using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;


namespace Draritix.Data.DataModel
{
    /// <summary>
    /// Raw component structure for a database object (e.g. Oracle packages/procedures).
    /// </summary>
    public sealed class DataModelObjectMembers
    {
        /// <summary>
        /// The name is held separately from the node, so it need not agree with any name inside the
        /// JSON.
        /// </summary>
        private readonly string _name;
        private readonly JsonObject _node;
        /// <summary>
        /// Columns are kept as an ordered list of pairs rather than a dictionary, so insertion
        /// order is preserved and the same column name may appear more than once.
        /// </summary>
        private readonly List<(string ColumnName, JsonObject Node)> _columns = new List<(string ColumnName, JsonObject Node)>();

        /// <summary>
        /// Initialises a new <see cref="DataModelObjectMembers"/> instance.
        /// </summary>
        /// <param name="name">
        /// Object name.
        /// </param>
        /// <param name="node">
        /// Object node.
        /// </param>
        public DataModelObjectMembers(string name, JsonObject node)
        {
            _name = name;
            _node = node;
        }

        /// <summary>
        /// Object name.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Object node.
        /// </summary>
        public JsonObject Node
        {
            get { return _node; }
        }

        /// <summary>
        /// Column nodes with their names.
        /// </summary>
        public List<(string ColumnName, JsonObject Node)> Columns
        {
            // The live list is returned, so callers add column nodes directly to it.
            get
            {
                return _columns;
            }
        }
    }
}
