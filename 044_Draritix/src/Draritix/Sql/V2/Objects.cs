using System;

using Draritix.Data;

namespace Draritix.Sql.V2
{
    /// <summary>
    /// Describes one selected item: a field, constant, aggregate, count-all or select-all. Setters
    /// are internal, so only this assembly fills it in.
    /// </summary>
    public class ProjectionMetadata
    {
        public string Aggregate
        {
            get;
            internal set;
        }

        public string Alias
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Alias given by the developer if any.
        /// </summary>

        public string UserSpecifiedAlias
        {
            get;
            internal set;
        }

        public string LabelSingular
        {
            get;
            internal set;
        }

        public ProjectionMeta Expr
        {
            get;
            internal set;
        }

        public ProjectionMeta[] Arguments
        {
            get;
            internal set;
        }

        public bool IsConstant
        {
            get;
            internal set;
        }

        public bool IsDistinct
        {
            get;
            internal set;
        }

        public bool IsCountAll
        {
            get;
            internal set;
        }

        public Type ExprType
        {
            get;
            internal set;
        }

        public string FullName
        {
            get;
            internal set;
        }

        public bool IsAggregate
        {
            get;
            internal set;
        }

        public bool IsSelectAll
        {
            get;
            internal set;
        }

        public string[] SelectAllExcept
        {
            get;
            internal set;
        }

        public string SelectAllColumnNamePrefix
        {
            get;
            internal set;
        }

        public string SelectAllColumnNamePostfix
        {
            get;
            internal set;
        }

        public string SelectAllColumnLabelPrefix
        {
            get;
            internal set;
        }

        public string SelectAllColumnLabelPostfix
        {
            get;
            internal set;
        }

        public bool IsField
        {
            get;
            internal set;
        }

        public QueryObject QueryObject
        {
            get;
            internal set;
        }

        public SortingRule[] OrderBy
        {
            get;
            internal set;
        }

        public object Data
        {
            get;
            internal set;
        }

        public override string ToString()
        {
            // When Alias is null, the null-conditional call gives null, and concatenation treats
            // that as empty text.
            return Alias?.IfNullOrEmpty(FullName) + " (" + (Expr?.ToString() ?? "no expression") + ")";
        }
    }

    public class SortingRule
    {
        /// <summary>
        /// Index defaults to -1 and SortOverFullSet to false when not given.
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
            // Index and SortOverFullSet do not appear in the text form.
            return $"{Name} {SortDirection}";
        }

        public string Name { get; set; }

        public int Index { get; set; }

        public SortDirection SortDirection { get; set; }

        public bool SortOverFullSet { get; set; }
    }

    /// <summary>
    /// Details of one result column: its names, the result set it came from, its field and its
    /// position.
    /// </summary>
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
            // The source is appended only when ResultName is non-empty. For example, ColumnName
            // "Id" and ResultName "orders" give "Id (from 'orders')".
            if (!string.IsNullOrEmpty(ResultName))
            {
                // The capacity is only a starting size; the builder grows past it, so the text is
                // always complete.
                var res = new System.Text.StringBuilder(ColumnName?.Length ?? ResultName.Length + 10);
                res.Append(ColumnName);
                res.Append(" (from '");
                res.Append(ResultName);
                res.Append("')");
                return res.ToString();
            }

            // Without a ResultName this returns ColumnName unchanged, which may be null.
            return ColumnName;
        }
    }
}
