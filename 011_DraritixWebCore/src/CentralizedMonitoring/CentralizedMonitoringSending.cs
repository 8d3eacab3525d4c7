
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// Helpers for the asynchronous sending of monitored requests to the central monitoring service.
    /// </summary>
    public static class CentralizedMonitoringSending
    {
        /// <summary>
        /// Allocates a timeout for sending a central monitoring message.
        /// </summary>
        /// <param name="options">Centralized monitoring settings, including the send timeout.</param>
        /// <param name="shutdownToken">Cancellation token.</param>
        public static CancellationTokenSource NewAttemptTimeout(DraritixCentralizedMonitoringOptions options, CancellationToken shutdownToken)
        {
            // Linked to shutdown, so either application stop or the per-attempt timeout cancels
            // the send. The caller owns the source and must dispose it.
            var attemptToken = CancellationTokenSource.CreateLinkedTokenSource(shutdownToken);

            // A timeout of zero or less means no time limit; only shutdown can cancel then.
            if (options.CentralizedMonitoringSendTimeoutMs > 0)
            {
                attemptToken.CancelAfter(options.CentralizedMonitoringSendTimeoutMs);
            }

            return attemptToken;
        }

        /// <summary>
        /// Splits a sequence of monitored-request updates into messages of at most a maximum number of
        /// updates, preserving their order; a non-positive maximum keeps them in one message.
        /// </summary>
        /// <param name="updates"><inheritdoc/></param>
        /// <param name="maximumPerMessage">Maximum updates per message; positive yields messages of at most that size.</param>
        public static IEnumerable<MonitoredRequestUpdate[]> SplitIntoMessages(MonitoredRequestUpdate[] updates, int maximumPerMessage)
        {
            // Empty input yields no messages at all, not one empty message.
            if (updates.Length == 0)
            {
                yield break;
            }

            // When no split is needed, the same array instance is yielded and nothing is copied.
            if (maximumPerMessage <= 0 || updates.Length <= maximumPerMessage)
            {
                yield return updates;
                yield break;
            }

            for (var offset = 0; offset < updates.Length; offset += maximumPerMessage)
            {
                // The range slice copies. For example, 7 updates with a maximum of 3 give messages
                // of 3, 3 and 1.
                yield return updates[offset..System.Math.Min(offset + maximumPerMessage, updates.Length)];
            }
        }
    }
}
