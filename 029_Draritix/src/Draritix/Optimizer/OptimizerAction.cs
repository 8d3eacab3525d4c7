namespace Draritix.Optimizer
{
    /// <summary>
    /// Enumeration of allowed actions as optimizer.
    /// </summary>
    public enum OptimizerAction
    {
        /// <summary>
        /// Optimize is the zero value, so it is the default.
        /// </summary>
        Optimize,
        CopyApplication
    }
}
