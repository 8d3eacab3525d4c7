// ComBasicUtility, in no file of the add-in: calls to the Excel host that the host may refuse while it is busy (a cell
// in edit mode, a calculation or a dialog), retried after a pause. Written from its callers (the workbook's document
// properties, the temporary workbook for the XLAM, the ribbon's start); called members only.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    public static class ComBasicUtility
    {
        /// <summary>
        /// The host's answers that it is busy: the call was rejected (RPC_E_CALL_REJECTED), is to be retried later
        /// (RPC_E_SERVERCALL_RETRYLATER), or Excel ignored it while in a modal state (VBA_E_IGNORE).
        /// </summary>
        private static readonly int[] BusyResults = { unchecked((int)0x80010001), unchecked((int)0x8001010A), unchecked((int)0x800AC472) };

        /// <summary>
        /// Whether an exception is the host's refusal of a call because it is busy.
        /// </summary>
        public static bool IsBusyRejection(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
        {
            return exception is COMException comException && Array.IndexOf(BusyResults, comException.ErrorCode) >= 0;
        }

        /// <summary>
        /// Runs a call to the host; while the host answers that it is busy, waits and tries again, up to the number of
        /// tries, each pause longer than the one before. The last refusal, or any other error, is thrown.
        /// </summary>
        public static T ExecuteWithRetryWhenBusy<T>(GlobalState owner, ExecutionOptions executionOptions, Func<T> action, string description, int tries = 10, long delayMs = 500L, long delayIncreaseMs = 100L)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return action();
                }
                catch (Exception exception) when (attempt < tries && IsBusyRejection(owner, executionOptions, exception))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Excel is busy; try {attempt:N0} of {tries:N0} to {description} is repeated.", loggingLevel: LoggingLevel.Debug);
                    Thread.Sleep(TimeSpan.FromMilliseconds(delayMs + (attempt - 1) * delayIncreaseMs));
                }
            }
        }
    }
}
