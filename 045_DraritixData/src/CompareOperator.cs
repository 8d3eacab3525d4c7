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
        Between,
        /// <summary>
        /// Outside the range from the value to the second value.
        /// </summary>
        NotBetween,
        /// <summary>
        /// A filter that does not look at the field: it holds for every row when the value is true and for none when it is false.
        /// </summary>
        Always,
        /// <summary>
        /// A filter that does not look at the field: it holds for every row when the value is not true.
        /// </summary>
        IsNotTrue,
        /// <summary>
        /// The field is null or white space when the value is true; with false, the field holds a text that is not white space.
        /// </summary>
        NullOrWhiteSpace,
        /// <summary>
        /// The field does not contain the value.
        /// </summary>
        NotContains,
        /// <summary>
        /// The field contains a match of the regular expression in the value.
        /// </summary>
        ContainsRegex,
        /// <summary>
        /// The field contains no match of the regular expression in the value.
        /// </summary>
        NotContainsRegex,
        /// <summary>
        /// The field differs from the value, where null equals null (IS DISTINCT FROM).
        /// </summary>
        DistinctFrom,
        /// <summary>
        /// The field equals the value, where null equals null (IS NOT DISTINCT FROM).
        /// </summary>
        NotDistinctFrom,
        /// <summary>
        /// A condition in the SQL of the source, given as text in the value; it does not look at the field.
        /// </summary>
        Sql
    }
}
