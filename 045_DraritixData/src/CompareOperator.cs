namespace Draritix.Data {
    /// <summary>
    /// Compare operators.
    /// </summary>
    public enum CompareOperator
    {
        /// <summary>
        /// Members are numbered implicitly from zero, so reordering changes stored numeric values.
        /// </summary>
        Equals,
        Like,
        NotLike,
        MoreThan,
        LessThan,
        MoreThanOrEqual,
        LessThanOrEqual,
        NotEqual,
        IsNull,
        In,
        NotIn,
        Contains,
        Between
    }
}
