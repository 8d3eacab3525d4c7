namespace Draritix.Data
{
    /// <summary>
    /// Copy action to use by the Draritix® Optimizer.
    /// </summary>
    public class OptimizerCopyAction
    {
        /// <summary>
        /// Both values are stored as given; null is allowed, and Write saves it as an empty field.
        /// </summary>
        public OptimizerCopyAction(string from, string to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// Type to map from.
        /// </summary>
        public string From { get; }
        /// <summary>
        /// Type to map to.
        /// </summary>
        public string To { get; }
    }
}
