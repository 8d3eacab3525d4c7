using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The notices of the abortable operations (written from OperationAbort, which gives the one of their end itself):
    /// the start of an operation is traced, so that the trace shows what the notice of its end closes.
    /// </summary>
    internal static class ExecutionService
    {
        public static void OperationStarted(GlobalState owner, ExecutionOptions executionOptions)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "An abortable operation has started.", "itgenoab005", default(System.DateTime?), default(string), default(double?), default(long?), LoggingLevel.Debug);
        }
    }
}
