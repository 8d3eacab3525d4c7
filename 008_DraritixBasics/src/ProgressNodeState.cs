namespace Draritix.Basics
{
    /// <summary>
    /// A lifecycle of any node in the progress graph.
    ///
    /// Forward only: a node which has left <see cref="Waiting"/> never returns to it.
    /// </summary>
    public enum ProgressNodeState
    {
        /// <summary>
        /// Implicit values follow declaration order; Done and Failed are both end states.
        /// </summary>
        Waiting,
        Running,
        Done,
        Failed,
        Skipped // named by the Query Tool's progress drawer (062): an end state besides Done
    }
}
