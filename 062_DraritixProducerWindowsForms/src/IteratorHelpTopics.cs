namespace Draritix.Producer.Windows.Forms.Iterator
{
    /// <summary>
    /// The help topics that the editors name under the help system's own names.
    /// </summary>
    public static class HelpTopics
    {
        /// <summary>
        /// The module parameters (with their conditions and lists of values).
        /// </summary>
        public const string ParameterWconLov = "ParameterWconLov";
    }
}
