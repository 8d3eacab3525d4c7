namespace Draritix.Basics
{
    /// <summary>
    /// How a freeze rule matches a node.
    /// </summary>
    public enum ProgressFreezeComparison
    {
        /// <summary>
        /// Values are implicit from declaration order, so inserting a member renumbers the ones
        /// after it.
        /// </summary>
        Equals,
        Contains,
        GreaterThan,
        LessThan
    }
}
