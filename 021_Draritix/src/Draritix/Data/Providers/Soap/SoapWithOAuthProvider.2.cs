/*
 * Refreshes the OAuth access token when a SOAP call needs re-authentication, allowing at most one
 * refresh attempt every five seconds. It uses a double-checked lock on the shared
 * lastRefreshAttempt timestamp and isAccessTokenValid flag. Threads arriving inside that window
 * skip the token request and return the flag set by the latest attempt.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OAuth;

namespace Draritix.Data.Providers.Soap;

/// <summary>
/// A SOAP provider which can use OAuth as authentication method.
/// </summary>
public abstract partial class SoapWithOAuthProvider
  : SoapProvider
  , ISupportsOAuth
{
  /// <inheritdoc />
  protected override bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Re-authenticating {DisplayName} using OAuth.", "itgenswr154", LoggingLevel.Debug, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);

    // An unset timestamp defaults to DateTime.MinValue, so the first call refreshes. Example: a
    // last attempt at 10:00:00 and a call at 10:00:03 gives 10:00:05 > now, so the refresh is
    // skipped.
    if (lastRefreshAttempt.GetValueOrDefault().AddSeconds(5) <= DateTime.UtcNow)
    {
      // The check is repeated under the lock because a waiting thread may find that another thread
      // has just refreshed. Without it, each queued thread would request its own token.
      lock (refreshLock)
      {
        // Seconds is the closest, since not weird scenarios do exist in which the threads are more than a minute apart in which case at least a new access token is started.
        if (lastRefreshAttempt.GetValueOrDefault().AddSeconds(5) <= DateTime.UtcNow)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth token expired. Try to get a new one after last refresh token attempt at {lastRefreshAttempt} (UTC).", "itgenswr155", LoggingLevel.Debug, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);

          try
          {
            // Acquisition runs while holding refreshLock, so only one thread acquires through this
            // method at a time.
            if (AcquireOAuthAccessTokenUnlocked(owner, executionOptions, sqlExecutionStep))
            {
              lastRefreshAttempt = DateTime.UtcNow;
              isAccessTokenValid = true;

              DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth token refreshed on {lastRefreshAttempt} (UTC).", "itgenswr156", LoggingLevel.Debug, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);
            }
            else
            {
              // A failure still stamps the time, so callers within the next five seconds get false
              // without a new token request.
              lastRefreshAttempt = DateTime.UtcNow;
              isAccessTokenValid = false;

              DraritixTrace.WriteLine(owner, executionOptions, $"Failed to refresh {DisplayName} OAuth token.", "itgenswr157", LoggingLevel.Warning, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);
            }

            return isAccessTokenValid;
          }
          catch (Exception exc)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Set last refresh token attempt from {lastRefreshAttempt} to now since an error occurred: {exc}", "itgenswr198", LoggingLevel.Error, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);

            // The time is stamped before rethrowing so the throttle holds after errors.
            // isAccessTokenValid keeps its previous value.
            lastRefreshAttempt = DateTime.UtcNow;
            throw;
          }
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth token from OAuth provider since a request for a new token was very recently tried by another thread.", "itgenswr158", LoggingLevel.Debug, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);

        return isAccessTokenValid;
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth token since a request for a new token was recently tried by another thread.", "itgenswr159", LoggingLevel.Debug, null, null, null, null, LoggingTags.OAuthTags, Name, null, null, DataContainerAlias);

    // This may return false if the most recent attempt failed.
    return isAccessTokenValid;
  }
}
