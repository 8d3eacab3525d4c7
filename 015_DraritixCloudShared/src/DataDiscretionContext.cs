using System.Globalization;

using Draritix.Basics;
using Draritix.Cloud.Shared.Models;

using Microsoft.AspNetCore.Http;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Propagates the discretion level of the logged on user from the Cloud application authentication to the
/// <see cref="ExecutionOptions"/> used to execute the SQL-like statement, using
/// <see cref="ExecutionOptions.DiscretionLevelOfUser"/>.
/// </summary>
public static class DataDiscretionContext
{
    /// <summary>
    /// The key is namespaced so it does not clash with other HttpContext.Items entries.
    /// </summary>
    private const string HTTP_CONTEXT_ITEM_KEY = "Draritix.Cloud.Shared.DiscretionLevelOfUser";

    /// <summary>
    /// Stores the user on the request context and applies it on the execution options.
    /// </summary>
    public static void SetUser(ExecutionOptions executionOptions, HttpContext httpContext, UserModel? user)
    {
        // A null user stores null explicitly, so later Apply calls clear the level rather than
        // keep a stale one.
        httpContext.Items[HTTP_CONTEXT_ITEM_KEY] = user?.MaximumDiscretionLevel;
        executionOptions.DiscretionLevelOfUser = user?.MaximumDiscretionLevel;
    }

    /// <summary>
    /// Applies the user's discretion level from the request context on the execution options.
    /// </summary>
    public static void Apply(ExecutionOptions executionOptions, HttpContext httpContext)
    {
        executionOptions.DiscretionLevelOfUser = LevelOfUser(httpContext);
    }

    /// <summary>
    /// Adds the user's discretion level to a (resource based) cache key, as result sets
    /// differ per discretion level.
    /// </summary>
    /// <param name="httpContext">The HTTP context. Is not null.</param>
    /// <param name="variant">The base cache key variant. Is not null.</param>
    public static string GetCacheKeyVariant(HttpContext httpContext, string variant)
    {
        // Without a level the base variant is used unchanged; with level 3 "key" becomes
        // "key-dd3", so cached results never cross discretion levels.
        var level = LevelOfUser(httpContext);

        return level == null
            ? variant
            : $"{variant}-dd" + level.Value.ToString(CultureInfo.InvariantCulture);
    }

    private static int? LevelOfUser(HttpContext? httpContext)
    {
        if (httpContext == null || !httpContext.Items.TryGetValue(HTTP_CONTEXT_ITEM_KEY, out var level))
        {
            return null;
        }

        // The cast assumes only SetUser writes this key; a value of another type would throw.
        return (int?)level;
    }
}
