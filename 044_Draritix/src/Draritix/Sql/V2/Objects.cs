/*
 * Holds two plain data classes. SortingRule records a sort by column name and direction, with an
 * optional index and a full-set flag. ColumnInfo describes one result column: its name forms,
 * source result set, field and position.
 */
using System;

using Draritix.Data;

namespace Draritix.Sql.V2
{
    public class SortingRule
    {
        /// <summary>
        /// Callers that omit the optional arguments get an index of -1 and a SortOverFullSet of
        /// false.
        /// </summary>
        public SortingRule(string name, SortDirection sortDirection, int index = -1, bool fullSet = false)
        {
            Name           = name;
            SortDirection  = sortDirection;
            Index          = index;
            SortOverFullSet = fullSet;
        }

        public override string ToString()
        {
            // Only the name and direction are shown; index and SortOverFullSet do not appear.
            return $"{Name} {SortDirection}";
        }

        public string Name { get; set; }

        public int Index { get; set; }

        public SortDirection SortDirection { get; set; }

        public bool SortOverFullSet { get; set; }
    }

    public class ColumnInfo
    {
        public string ColumnName { get; set; }
        public string ReferenceName { get; set; }
        public FirehoseResultSet Result { get; set; }
        public string ResultName { get; set; }
        public string UnqualifiedName { get; set; }
        public DatabaseColumn Field { get; set; }
        public int Position { get; set; }

        public override string ToString()
        {
            // With a ResultName, ColumnName "Id" and ResultName "Orders" give "Id (from
            // 'Orders')". Without one, ColumnName is returned alone and may be null.
            if (!string.IsNullOrEmpty(ResultName))
            {
                var res = new System.Text.StringBuilder(ColumnName?.Length ?? ResultName.Length + 10);
                res.Append(ColumnName);
                res.Append(" (from '");
                res.Append(ResultName);
                res.Append("')");
                return res.ToString();
            }

            return ColumnName;
        }
    }
}
