using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace Draritix.Web.Core.AttackPrevention;

/// <summary>
/// Configures <see cref="AttackPreventionMiddleware"/>.
/// </summary>
public class AttackPreventionMiddlewareOptions
{
    /// <summary>
    /// Seconds while an address is blocked.
    /// </summary>
    public int BlockDurationSec { get; set; } = 15 * 60;

    /// <summary>
    /// Number of hits that can occur for an address before blocking is started.
    /// </summary>
    public int MaxHitsBeforeBlock { get; set; } = 10;

    /// <summary>
    /// Load-balancer health-check path, starting with '/'. Default: /heartbeat.
    /// Add additional paths from reverse proxies in Startup/Program, e.g.:
    /// <code>
    /// app.UseDraritixAttackPrevention(o =>
    /// {
    ///     o.LoadBalancerHealthCheckPaths.Add("/health");
    ///     o.LoadBalancerHealthCheckPaths.Add("/ai-gateway/health");
    /// });
    /// </code>
    /// </summary>
    public List<string> LoadBalancerHealthCheckPaths { get; } = new() { "/heartbeat" };

    /// <summary>
    /// Extra paths that must never return 404: masked as 401 toward the caller
    /// and not counted as an attack.
    /// Example: app.UseDraritixAttackPrevention(o => o.AdditionalPaths.Add("/favicon.ico"));
    /// </summary>
    public List<string> AdditionalPaths { get; } = new();

    /// <summary>
    /// Extra path prefixes that must never return 404 (same masking
    /// semantics as <see cref="AdditionalPaths"/>). Useful for request patterns observed in
    /// production logs, e.g.:
    /// <code>
    /// app.UseDraritixAttackPrevention(o =>
    /// {
    ///     o.AdditionalPathPrefixes.Add("/Content/");
    ///     o.AdditionalPathPrefixes.Add("/GetInfo/");
    /// });
    /// </code>
    /// </summary>
    public List<string> AdditionalPathPrefixes { get; } = new();

    /// <summary>
    /// Extra path suffixes that must never return 404.
    /// Example: o.AdditionalPathSuffixes.Add("/.well-known/security.txt");
    /// </summary>
    public List<string> AdditionalPathSuffixes { get; } = new();

    /// <summary>
    /// Extra path fragments that must never return 404.
    /// Example: o.AdditionalPathFragments.Add("/Ucp/");
    /// </summary>
    public List<string> AdditionalPathFragments { get; } = new();

    /// <summary>
    /// Paths owned by the application itself.
    /// </summary>
    public List<string> OwnPaths { get; } = new();

    /// <summary>
    /// Applies the declarative probe settings from a loaded <c>AttackPreventionConfig</c>.
    /// </summary>
    public void ApplyProbeSettings(AttackPreventionConfig? config)
    {
        // A missing config leaves every list and threshold as it is.
        if (config is null)
        {
            return;
        }

        Add(AdditionalPaths, config.AdditionalPaths);
        Add(AdditionalPathPrefixes, config.AdditionalPathPrefixes);
        Add(AdditionalPathSuffixes, config.AdditionalPathSuffixes);
        Add(AdditionalPathFragments, config.AdditionalPathFragments);

        // Only a configured value overrides the limit; otherwise the current value (default 50)
        // stays.
        if (config.MaxDistinctNotFoundPathsPerMinute.HasValue)
        {
            MaxDistinctNotFoundPathsPerMinute = config.MaxDistinctNotFoundPathsPerMinute.Value;
        }
    }

    /// <summary>
    /// Optional hook; when null, no request is singled out by it.
    /// </summary>
    public Func<HttpContext, bool>? IsTrustedRequest { get; set; }

    /// <summary>
    /// Maximum number of distinct paths per minute answered with 404 before an address is blocked.
    /// </summary>
    public int MaxDistinctNotFoundPathsPerMinute { get; set; } = 50;

    /// <summary>
    /// Null or whitespace entries are skipped and the rest trimmed, so a config list with blanks
    /// never adds an empty or padded path. Entries are appended, so values already added in code
    /// are kept and duplicates are not removed.
    /// </summary>
    private static void Add(List<string> target, string[]? values)
    {
        foreach (string? value in values ?? Array.Empty<string>())
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                target.Add(value.Trim());
            }
        }
    }
}
