namespace Draritix.Basics
{
    /// <summary>
    /// Query-time information whether a session is available on which to execute a SQL string.
    /// </summary>
    public interface IStateHelperSessionAvailability
    {
        /// <summary>
        /// Retrieves whether a session is available for new SQL statements.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Query and execution options known at the execution.</param>
        /// <returns>Whether a session is available for incoming SQL statements.</returns>
        public bool GetIsSessionAvailable(
            GlobalState              owner,
            ExecutionOptions         executionOptions);
    }
}
