using System;

namespace Draritix.Data;

/// <summary>
/// Provides centralized provider attribute categories for proper grouping and display in UI.
/// </summary>
public static class ProviderAttributeCategories
{
    /// <summary>
    /// Gets the category name for a given provider attribute code based on keyword matching.
    /// </summary>
    /// <param name="code">The provider attribute code.</param>
    /// <returns>The category name.</returns>
    public static ProviderAttributeCategory GetCategoryFromCode(string code)
    {
        // Null or empty codes fall back to Behaviour.
        if (code == null || code.Length <= 0)
        {
            return Behaviour;
        }

        // Check for prefix-based categories first (most specific)
        foreach (string prefix in PrefixDiagnostics)
        {
            if (code.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return Diagnostics;
            }
        }

        // Check for caching keyword (must be checked before connection params to catch 'ignore-http-cache-control')
        foreach (string cachingKeyword in KeywordCaching)
        {
            if (code.IndexOf(cachingKeyword, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return Caching;
            }
        }

        // Check for exact match connection params
        foreach (string exactParam in ExactMatchConnection)
        {
            if (string.Equals(code, exactParam, StringComparison.OrdinalIgnoreCase))
            {
                return Connection;
            }
        }

        // Check for infix-based connection (-host-, -port-, -ssl-)
        foreach (string infix in InfixConnection)
        {
            if (code.IndexOf(infix, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return Connection;
            }
        }

        // Check for prefix-based connection (host-, port-, ssl-)
        foreach (string prefix in PrefixConnection)
        {
            if (code.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                return Connection;
            }
        }

        // Check for authentication keywords
        foreach (string keyword in KeywordAuthentication)
        {
            if (code.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return Authentication;
            }
        }

        // Check for api- prefix attributes without -url (authentication related)
        // But not service-url which is caught by Connection keyword
        // And not attributes ending with -url which are Connection
        if (
            code.StartsWith("api-", StringComparison.OrdinalIgnoreCase) &&
           !code.EndsWith("-url", StringComparison.OrdinalIgnoreCase))
        {
            return Authentication;
        }

        // Check for URL endings (Connection)
        if (
            code.EndsWith("-url", StringComparison.OrdinalIgnoreCase) ||
            code.EndsWith("-urls", StringComparison.OrdinalIgnoreCase))
        {
            return Connection;
        }

        // Check for performance keywords
        foreach (string keyword in KeywordPerformance)
        {
            if (code.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) != -1)
            {
                return Performance;
            }
        }

        // Default to Behavior
        return Behaviour;
    }

    /// <summary>
    /// Connection category.
    /// </summary>
    public static readonly ProviderAttributeCategory Connection = new ProviderAttributeCategory("Connection", "{res:fenladex_connection}", 100, 100, false);

    /// <summary>
    /// Authentication category.
    /// </summary>
    public static readonly ProviderAttributeCategory Authentication = new ProviderAttributeCategory("Authentication", "{res:fenladex_authentication}", 200, 200, false);

    /// <summary>
    /// Behavior category.
    /// </summary>
    public static readonly ProviderAttributeCategory Behaviour = new ProviderAttributeCategory("Behaviour", "{res:fenladex_behaviour}", 300, 300, false);

    /// <summary>
    /// Performance category.
    /// </summary>
    public static readonly ProviderAttributeCategory Performance = new ProviderAttributeCategory("Performance", "{res:fenladex_performance}", 400, 400, false);

    /// <summary>
    /// Caching category.
    /// </summary>
    public static readonly ProviderAttributeCategory Caching = new ProviderAttributeCategory("Caching", "{res:fenladex_caching}", 500, 500, false);

    /// <summary>
    /// Diagnostics category.
    /// </summary>
    public static readonly ProviderAttributeCategory Diagnostics = new ProviderAttributeCategory("Diagnostics", "{res:fenladex_diagnostics}", 900, 900, true);

    /// <summary>
    /// Advanced category.
    /// </summary>
    public static readonly ProviderAttributeCategory Advanced = new ProviderAttributeCategory("Advanced", "{res:fenladex_advanced}", 999, 950, true);

    /// <summary>
    /// All predefined categories.
    /// </summary>
    public static readonly ProviderAttributeCategory[] All = new[]
    {
        Connection, Authentication, Behaviour, Performance, Caching, Diagnostics, Advanced
    };

    // Category detection prefixes/keywords

    private static readonly string[] PrefixDiagnostics = new[]
        {
            "simulate-", "download-error-", "debug-", "trace-",
            "analysis-", "dummy-", "beta-", "log-native-calls",
            "invalid-json-on-get", "ignore-http-", "upgrade-force",
            "draritix-sql-execution-profile"
        };

    /// <summary>
    /// Entries are matched anywhere in the code, so partial stems such as "impersonat" cover
    /// several word forms.
    /// </summary>
    private static readonly string[] KeywordAuthentication = new[]
        {
            "password", "secret", "token", "credential", "certificate",
            "passphrase", "oauth", "totp", "client-id", "user-name",
            "logon", "authentication", "impersonat"
        };

    private static readonly string[] ExactMatchConnection = new[]
        {
            "server", "site", "host", "port", "database", "instance",
            "environment", "company", "division", "api-url", "service-url",
            "exact-online-url", "proxy", "encryption-mode", "use-ssl",
            "ssl-protocols", "use-passive", "use-binary", "timeout-connection-sec"
        };

    /// <summary>
    /// Each entry with a trailing dash is also covered by the shorter form without it, since both
    /// are substring matches.
    /// </summary>
    private static readonly string[] InfixConnection = new[] { "-host-", "-host", "-port-", "-port", "-ssl-", "-ssl" };

    private static readonly string[] PrefixConnection = new[]
        {
            "host-", "port-", "ssl-", "server-"
        };

    /// <summary>
    /// "throttl" and "degree-of" are stems matched anywhere in the code.
    /// </summary>
    private static readonly string[] KeywordPerformance = new[]
        {
            "page-size", "parallel", "bulk-", "prefetch", "preemptive-loading",
            "batch-", "timeout", "time-out", "retry", "throttl", "max-rows",
            "maximum-rows", "degree-of"
        };

    /// <summary>
    /// "cache" already matches every code containing "caching" is not true, so both are listed.
    /// </summary>
    private static readonly string[] KeywordCaching = new[] { "cache", "caching" };
}
