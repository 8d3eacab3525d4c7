using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The help topic of the logging editor: its function, whose code names its help page.
    /// </summary>
    internal static class TopicNames
    {
        internal const string LoggingEdit = KnownFunctions.fenladex_logging_details;
    }
}
