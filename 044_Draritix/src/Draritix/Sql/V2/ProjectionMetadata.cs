using System;

using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Describes one selected item: a field, constant, aggregate, count-all or select-all. Setters
    /// are internal, so only this assembly fills it in.
    /// </summary>
    public class ProjectionMetadata
    {
        public SqlGroupFunction? Aggregate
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

        /// <summary>
        ///   Name of the column in the source, for a field.
        /// </summary>
        public string Name
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Alias of the source the column comes from, for a field.
        /// </summary>
        public string SourceAlias
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Only used by the HAVING clause, not part of the select list.
        /// </summary>
        public bool IsHavingOnly
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Passes a masked column on unchanged.
        /// </summary>
        public bool IsSelectAllMasked
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Same as <see cref="IsSelectAllMasked"/>: the column is to be masked.
        /// </summary>
        public bool IsDiscretionMasked => IsSelectAllMasked;

        /// <summary>
        ///   Kind of personal data derived for a computed column, if any.
        /// </summary>
        public DiscretionType? DerivedDiscretionType
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Same as <see cref="DerivedDiscretionType"/>.
        /// </summary>
        public DiscretionType? DiscretionType => DerivedDiscretionType;

        /// <summary>
        ///   The aggregate function of an aggregate, as parsed.
        /// </summary>
        public DraritixSQL.AggregateFunctionContext AggregateFunctionContext
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Same as <see cref="AggregateFunctionContext"/>.
        /// </summary>
        public DraritixSQL.AggregateFunctionContext AggregateFunction
        {
            get => AggregateFunctionContext;
            internal set => AggregateFunctionContext = value;
        }

        /// <summary>
        ///   An expression over aggregates and grouped columns, computed after grouping.
        /// </summary>
        public DraritixSQL.ExpressionContext GroupExpressionContext
        {
            get;
            internal set;
        }

        /// <summary>
        ///   Same as <see cref="GroupExpressionContext"/>.
        /// </summary>
        public DraritixSQL.ExpressionContext GroupByExpression
        {
            get => GroupExpressionContext;
            internal set => GroupExpressionContext = value;
        }

        /// <summary>
        ///   Same as <see cref="GroupExpressionContext"/>.
        /// </summary>
        public DraritixSQL.ExpressionContext ExpressionOverAggregates => GroupExpressionContext;

        public override string ToString()
        {
            // When Alias is null, the null-conditional call gives null, and concatenation treats
            // that as empty text.
            return Alias?.IfNullOrEmpty(FullName) + " (" + (Expr?.ToString() ?? "no expression") + ")";
        }
    }
}
