/*
 * Throttles OAuth re-authentication for a SOAP provider, so a new access token is requested at
 * most once per five seconds across threads. A fast check without the lock skips locking when an
 * attempt was recent. Otherwise the lock is taken and the check repeated, so only one waiting
 * thread calls AcquireOAuthAccessTokenUnlocked. The attempt time and its outcome are kept in
 * shared fields, and callers inside the window receive the stored outcome instead of making a new
 * request.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Rest;
using Draritix.Sql.Tree.Expressions;

namespace Draritix.Data.Providers.Soap;

/// <summary>
/// Soap provider with OAuth.
/// </summary>
public abstract partial class SoapWithOAuthProvider : SoapProvider, ISupportsOAuth
{
  #region Implementation of ISupportsOAuth
  /// <summary>
  /// Reauthenticate by acquiring a new OAuth access token, at most once every few seconds across threads.
  /// </summary>
  protected override bool Reauthenticate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, $"Re-authenticating {DisplayName} using OAuth.", "itgenswr154", LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);
    
    // With no earlier attempt, GetValueOrDefault yields DateTime.MinValue, so the first call
    // always proceeds. For example, after an attempt at 10:00:00, calls before 10:00:05 skip the
    // refresh.
    if (mkq.GetValueOrDefault().AddSeconds(5) <= DateTime.UtcNow)
    {
      lock (mkp)
      {
        // Repeated inside the lock because another thread may have finished an attempt while this
        // one waited.
        if (mkq.GetValueOrDefault().AddSeconds(5) <= DateTime.UtcNow)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth token expired. Try to get a new one after last refresh token attempt at {mkq} (UTC).", "itgenswr155", LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);

          try
          {
            if (AcquireOAuthAccessTokenUnlocked(owner, executionOptions, sqlExecutionStep))
            {
              mkq = DateTime.UtcNow;
              mkr = true;

              DraritixTrace.WriteLine(owner, executionOptions, $"{DisplayName} OAuth token refreshed on {mkq} (UTC).", "itgenswr156", LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);
            }
            else
            {
              // Stamping the time on failure too stops failing calls from retrying the token
              // endpoint within five seconds.
              mkq = DateTime.UtcNow;
              mkr = false;

              DraritixTrace.WriteLine(owner, executionOptions, $"Failed to refresh {DisplayName} OAuth token.", "itgenswr157", LoggingLevel.Warning, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);
            }

            return mkr;
          }
          catch (Exception exception)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Set last refresh token attempt from {mkq} to now since an error occurred: {exception}", "itgenswr198", LoggingLevel.Error, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);
            // Stamped before rethrowing, so an exception also starts the five-second wait; the
            // stored outcome keeps its earlier value.
            mkq = DateTime.UtcNow;

            throw;
          }
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth token from OAuth provider since a request for a new token was very recently tried by another thread.", "itgenswr158", LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);

        return mkr;
      }
    }

    DraritixTrace.WriteLine(owner, executionOptions, $"No need to refresh the {DisplayName} OAuth token since a request for a new token was recently tried by another thread.", "itgenswr159", LoggingLevel.Debug, loggingTags: LoggingTags.OAuthTags, category: Name, dataContainer: DataContainerAlias);

    // Returns the outcome stored by the recent attempt without contacting the OAuth provider.
    return mkr;
  }
  #endregion
}
