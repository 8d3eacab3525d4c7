namespace Draritix.Basics;

/// <summary>
/// Counter with a name and one definition.
/// </summary>
public enum SqlExecutionCounterKind
{
    /// <summary>
    /// A plan tree was built.
    /// </summary>
    PlanBuilds,

    /// <summary>
    /// A column expression was found in the cache of the tree.
    /// </summary>
    ExpressionCacheHits,

    /// <summary>
    /// A column expression was compiled anew, because the cache holds none of that
    /// query yet.
    /// </summary>
    ExpressionCacheMisses,

    /// <summary>
    /// A join took the probe path of the plain column index.
    /// </summary>
    JoinsByColumnIndex,

    /// <summary>
    /// A join took the probe path with the expression index.
    /// </summary>
    JoinsByExpressionIndex,

    /// <summary>
    /// A join fell back to pairing, which costs about the right side's rows
    /// per left row.
    /// </summary>
    JoinsByNestedLoop,

    /// <summary>
    /// Key pairs the nested loop fallback evaluated.
    /// </summary>
    PairsEvaluated,

    /// <summary>
    /// The on clause's key expression was evaluated.
    /// </summary>
    KeyExpressionsEvaluated,

    /// <summary>
    /// A row was found through the column index.
    /// </summary>
    IndexProbes,

    /// <summary>
    /// The probe path handed the side over to a scan for the rest of the side.
    /// </summary>
    IndexJoinsRefused,

    /// <summary>
    /// Outer rows the scan of the outer side still tested against the index.
    /// </summary>
    OuterRowsProbedByScan,

    /// <summary>
    /// Outer rows the scan passed unexamined on values the index could not fit.
    /// </summary>
    OuterRowsSkippedByHoisting,

    /// <summary>
    /// Inner rows the scan of the other side filtered out.
    /// </summary>
    InnerRowsFilteredByHoisting,

    /// <summary>
    /// On clause filters an effective left join handed to its inner side to build
    /// with.
    /// </summary>
    OnClauseFiltersPushed,

    /// <summary>
    /// (left row, inner row) pairs a correlated join compared.
    /// </summary>
    CorrelatedPairsCompared,

    /// <summary>
    /// Inner rows read off a data container for a correlated join.
    /// </summary>
    CorrelatedInnerRowsRead,

    /// <summary>
    /// Values a correlated join pushed down as a membership filter.
    /// </summary>
    CorrelatedValuesPushedDown,

    /// <summary>
    /// Filters a containing join handed its side to apply itself.
    /// </summary>
    ChildPredicatesOffered,

    /// <summary>
    /// Rows an order by sorted.
    /// </summary>
    RowsSorted,

    /// <summary>
    /// Statements a node passed through as its own result.
    /// </summary>
    LayersPassedThrough,

    /// <summary>
    /// A projection let each of its expressions read a column off a row of its
    /// child instead of pulling the whole row into a new result row.
    /// </summary>
    ProjectionsReadThrough,

    /// <summary>
    /// A plan took a join order different from the one the
    /// query named, chosen by estimate.
    /// </summary>
    JoinOrdersChosenByEstimate,

    /// <summary>
    /// A join handed a set of join keys over as a condition of a request, instead of as matches
    /// to check.
    /// </summary>
    JoinKeySetsPushed,

    /// <summary>
    /// A row maximum was kept behind a filter instead of applied below it.
    /// </summary>
    RowCapsBehindFilter
}
