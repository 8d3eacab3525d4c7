using System.Collections.Generic;
using System.Text.Json.Nodes;


namespace Draritix.Data.DataModel
{
    /// <summary>
    /// Column semantic annotations beyond type/length/null.
    /// </summary>
    public sealed class DataModelColumnSemantics
    {
        private readonly string _tableName;
        private readonly string _columnName;
        /// <summary>
        /// Reference table and column are set independently; either may be assigned without the
        /// other, and both stay null until set.
        /// </summary>
        private string _referenceTable;
        private string _referenceColumn;
        /// <summary>
        /// Values are stored as plain objects, so entries of mixed types are allowed and equality
        /// between them depends on each value's own type.
        /// </summary>
        private readonly List<object> _allowedValues = new List<object>();

        /// <summary>
        /// Initialises a new <see cref="DataModelColumnSemantics"/> instance.
        /// </summary>
        /// <param name="tableName">
        /// Table name.
        /// </param>
        /// <param name="columnName">
        /// Column name.
        /// </param>
        public DataModelColumnSemantics(string tableName, string columnName)
        {
            // Table and column names are fixed at construction and are the only key linking these
            // annotations to a column.
            _tableName = tableName;
            _columnName = columnName;
        }

        /// <summary>
        /// Table name.
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// Column name.
        /// </summary>
        public string ColumnName
        {
            get { return _columnName; }
        }

        /// <summary>
        /// Allowed canonical values.
        /// </summary>
        public List<object> AllowedValues
        {
            // An empty list means no allowed values are recorded, not that no value is allowed.
            get
            {
                return _allowedValues;
            }
        }

        /// <summary>
        /// Optional reference table.
        /// </summary>
        public string ReferenceTable
        {
            get { return _referenceTable; }
            set { _referenceTable = value; }
        }

        /// <summary>
        /// Optional reference column.
        /// </summary>
        public string ReferenceColumn
        {
            get { return _referenceColumn; }
            set { _referenceColumn = value; }
        }
    }
}
