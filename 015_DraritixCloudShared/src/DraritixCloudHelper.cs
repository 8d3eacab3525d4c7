using System;

using Draritix.Basics;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Helper functions for Draritix Cloud.
/// </summary>
public static class DraritixCloudHelper
{
    #region Constants
    /// <summary>
    /// URL Prefix for API call to handle error requests.
    /// </summary>
    public const string ERROR_PREFIX_URL = "/error";

    /// <summary>
    /// URL Prefix for API call to application logic.
    /// </summary>
    public const string APP_PREFIX_URL = "/app";

    /// <summary>
    /// HTTP header contacting the credential information to access the database.
    /// </summary>
    public const string DatabaseIdentityHeaderName = "X-Database-Authorization";
    #endregion

    /// <summary>
    /// Is this the application logic path?
    /// </summary>
    /// <param name="owner">The global state of the solution.</param>
    /// <param name="executionOptions">Is the running solution in restricted mode?</param>
    /// <param name="path">Path to identify.</param>
    /// <returns>True for recognized, false for not.</returns>
    public static bool IsApplicationLogicPath(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        // Null or empty paths are never application paths. The owner and execution options do not
        // affect the result.
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        // The bare prefix matches on its own, since it lacks the trailing slash checked next.
        if (path == APP_PREFIX_URL)
        {
            return true;
        }

        // The trailing slash keeps paths such as "/apple" or "/application" from matching. The
        // comparison is ordinal and case-sensitive, so "/App/x" is not recognised.
        if (path.StartsWith("/app/"))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Is this the error handling logic path?
    /// </summary>
    /// <param name="owner">The global state of the solution.</param>
    /// <param name="executionOptions">Is the running solution in restricted mode?</param>
    /// <param name="path">Path to identify.</param>
    /// <returns>True for recognized, false for not.</returns>
    public static bool IsErrorLogicPath(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        // Null or empty paths are never error paths. The owner and execution options do not affect
        // the result.
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }

        if (path == ERROR_PREFIX_URL)
        {
            return true;
        }

        // The trailing slash keeps "/errors" or "/errorpage" from matching. Case-sensitive, as for
        // application paths.
        if (path.StartsWith("/error/"))
        {
            return true;
        }

        return false;
    }
}
