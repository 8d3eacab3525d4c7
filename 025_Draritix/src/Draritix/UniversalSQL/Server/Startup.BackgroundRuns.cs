/*
 * Holds the session-end callback and the periodic maintenance loop. EndSessionAsync is handed to
 * UssStateHelper in RegisterDependencies and closes the database connections cached for a session.
 * RunBackgroundAsync wakes every cacheExpiry, drops ended entries from StaticContext.statistics
 * and closes idle data contexts, but spares the keys of busy connections.
 */
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Statistics;
using System.Collections.Concurrent;

namespace Draritix.UniversalSQL.Server;

public partial class Startup
{
    private static async Task EndSessionAsync(GlobalState owner, ExecutionOptions executionOptions, string sessionId, TdsSessionVariables sessionVariables)
    {
        DraritixTrace.WriteLine(owner, executionOptions, $"Ending session '{sessionId}'.", "itgenpgm144", LoggingLevel.Debug);

        try
        {
            ConcurrentDictionary<string, Task<TdsDataContext>> dataContextDictionary = await
                TdsServerHelper
                .GetDataContextCacheForSession(owner, executionOptions, sessionVariables, CancellationToken.None)
                .ConfigureAwait(false);

            if (null != dataContextDictionary)
            {
                List<Exception> exceptions = new ();
                int total                  = dataContextDictionary.Count;

                // Iterates over a ToArray snapshot, so removing entries in the finally block does
                // not disturb the loop. Every entry is removed, whether closing it worked or
                // failed.
                foreach (KeyValuePair<string, Task<TdsDataContext>> kvp in dataContextDictionary.ToArray())
                {
                    try
                    {
                        // Awaiting the cached task rethrows any failure from creating the context.
                        // That failure is counted as a problem like a failed close.
                        TdsDataContext             dataContext    = await kvp.Value.ConfigureAwait(false);

                        if (null != dataContext)
                        {
                            Draritix.Data.ConnectionManager connectionManager = dataContext.DataContext.GetConnectionManager(owner, executionOptions);

                            connectionManager.Close(owner, executionOptions, true, true);
                        }
                    }
                    catch (Exception e)
                    {
                        exceptions.Add(e);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring exception when closing database connection of session '{sessionId}': {e}"
                                                 , "itgenpgm145", LoggingLevel.Warning);
                    }
                    finally
                    {
                        dataContextDictionary.TryRemove(kvp.Key, out _);
                    }
                }

                // total is counted before the loop. For example, 3 contexts with 1 failing log
                // "Closed 3 … with 1 problems, leaving 0", unless entries were added in the
                // meantime.
                DraritixTrace.WriteLine(owner, executionOptions, $"Closed {total:N0} database connections of session '{sessionId}' with {exceptions.Count:N0} problems, leaving {dataContextDictionary.Count:N0} in the list.", "itgenpgm146", LoggingLevel.Debug, null, sessionId, null, total);
            }
        }
        catch (Exception e)
        {
            // Adds the session details and the session ID to the exception, then rethrows it
            // unchanged.
            sessionVariables?.AddSessionDetailsToException(owner, executionOptions, e);

            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-server-end-session-id", sessionId);

            throw;
        }
    }

    private static async Task RunBackgroundAsync(GlobalState owner, ExecutionOptions executionOptions, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                // Cancellation during the wait ends the loop at once instead of running one more
                // round.
                await Task.Delay(cacheExpiry, cancellationToken).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            try
            {
                ServerConnectionStatisticsList statistics          = StaticContext.statistics;
                IReadOnlySet<string>           busyDataContextKeys = new HashSet<string>(StringComparer.Ordinal);

                if (null != statistics)
                {
                    statistics.DropEndedConnections(DateTime.UtcNow);

                    // OfType<string> drops busy connections that have no data context key. The
                    // ordinal set lets keys that differ only in case be told apart.
                    busyDataContextKeys = statistics.Snapshot()
                                                    .Where(c => c.IsBusy)
                                                    .Select(c => c.DataContextKey)
                                                    .OfType<string>()
                                                    .ToHashSet(StringComparer.Ordinal);
                }

                // When no statistics list exists, the set is empty, so no context is spared for
                // being busy.
                await TdsServerHelper.CloseIdleDataContextsAsync(owner, executionOptions, busyDataContextKeys).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A failed round is only logged. The loop goes on and tries again after the next
                // wait.
                DraritixTrace.WriteLine(owner, executionOptions, $"The maintenance of the server failed and is tried again in {cacheExpiry.TotalSeconds:N0} seconds: {e}", "itgenpgm220", LoggingLevel.Warning, null, null, null, null, LoggingTags.UniversalSqlServerTags);
            }
        }
    }
}
