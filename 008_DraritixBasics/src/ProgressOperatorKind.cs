namespace Draritix.Basics
{
    public enum ProgressOperatorKind
    {
        Statement,
        TableRead,
        TableFunction,
        Worker,
        Join,
        SemiJoin,
        Filter,
        Sort,
        GroupBy,
        Aggregate,
        Distinct,
        Top,
        SetOperator,
        Pivot,
        ScalarSubquery,
        Projection,
        Render,
        Write,
        Synchronize,
        Operator,
        /// <summary>
        /// ResultSet and the later members carry explicit values, and Platform is declared after
        /// them but takes 20, the value Operator would otherwise get next.
        /// </summary>
        ResultSet = 21,
        SelectPartitions = 22,
        Platform = 20,
        Folded = 23,

        /// <summary>
        /// A view folded into its partitions, run per partition.
        /// </summary>
        FoldedView = 24,

        /// <summary>
        /// An aggregate computed by parallel workers and combined.
        /// </summary>
        ParallelAggregate = 25,
        Call, // named by the Query Tool's progress drawer (its call cards, 062)
        LateralJoin // named by the same (a card that always folds)
    }
}
