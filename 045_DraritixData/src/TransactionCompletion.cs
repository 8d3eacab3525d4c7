namespace Draritix.Data {
    /// <summary>
    /// Transaction end type.
    /// </summary>
    public enum TransactionCompletion
    {
        /// <summary>
        /// Transaction end by commit all changes made in this transaction.
        /// </summary>
        Commit,
        /// <summary>
        /// Transaction end by undoing all changes made in this transaction.
        /// </summary>
        Rollback
    }
}
