namespace Draritix.Data {
    /// <summary>
    /// Logical operators.
    /// </summary>
    public enum LogicalOperator
    {
        /// <summary>
        /// Logical AND.
        /// </summary>
        And,
        /// <summary>
        /// Logical OR.
        /// </summary>
        Or
    }
}
