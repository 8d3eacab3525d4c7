namespace Draritix.Data {
    /// <summary>
    /// Editiability of a column for update operations.
    /// </summary>
    public enum Editability
    {
        /// <summary>
        /// Editiability is defined by the data provider.
        /// </summary>
        Auto,
        /// <summary>
        /// Column is readonly and not returned by queries on an 'all' view.
        /// </summary>
        ReadOnly,
        /// <summary>
        /// Column is hidden and not returned by queries on an 'all' view.
        /// </summary>
        Hidden
    }
}
