using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Web.Core;

/// <summary>
/// Helper class that determines whether a DataContext on a session
/// has a background Loader still working whose window has elapsed,
/// i.e. its <c>PreemptiveLoaderWantsToContinueAfterLeave</c> returns true.
/// </summary>
public static class PreemptiveLoadingSessionHelper
{
    /// <summary>
    /// Indicates whether any DataContext on the session has a background Loader
    /// that still wants to continue after the user's inactivity window expired for the session.
    /// </summary>
    /// <param name="owner">Governing object.</param>
    /// <param name="executionOptions">Used execution options.</param>
    /// <param name="sessionVariables">Session variables to inspect.</param>
    /// <returns><c>true</c> when at least one Loader still wants to continue after the session ended; otherwise <c>false</c>.</returns>
    public static bool HasLoaderWithWorkAfterTheUserLeft(GlobalState owner, ExecutionOptions executionOptions, AspNetCoreSessionVariables sessionVariables)
    {
        var expirationDateUtc = sessionVariables.ExpirationDateUtc;

        // Only sessions whose idle window has already passed are checked; a session still in use
        // or never given an expiry reports false.
        if (expirationDateUtc == null || expirationDateUtc.Value >= DateTime.UtcNow)
        {
            return false;
        }

        // A session that never created a data context has no list, and so no loader.
        var dataContexts = sessionVariables.Get<Dictionary<Type, DataContextBase>>(
            owner,
            executionOptions,
            "Draritix.DataContextList");

        if (dataContexts == null)
        {
            return false;
        }

        // Copied to an array so a context added or removed meanwhile does not break the loop.
        foreach (var dataContext in dataContexts.Values.ToArray())
        {
            try
            {
                // The expiry time is passed so each loader can decide whether its own work
                // outlasts the user's departure.
                if (dataContext?.GetConnectionManager(owner, executionOptions).PreemptiveLoaderWantsToContinueAfterLeave(expirationDateUtc.Value) == true)
                {
                    return true;
                }
            }
            catch (DraritixSystemException)
            {
                // Ignore since the connection is closed earlier, or such; accidentally.
            }
        }

        return false;
    }

}
