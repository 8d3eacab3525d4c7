using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using System.Text.Json.Serialization;

using Draritix.Basics;

// ReSharper disable RedundantNameQualifier

namespace Draritix.Web.Core.RequestFiltering;

/// <summary>
/// Middleware options for Draritix request filtering.
/// </summary>
public class DraritixRequestFilteringMiddlewareOptions
{
	/// <summary>
	/// Creates default options without patterns.
	/// </summary>
	public DraritixRequestFilteringMiddlewareOptions()
	{
		// An empty array, never null, means no filtering, without a null check per request.
		this.Patterns = [];
	}

	/// <summary>
	/// Creates options with patterns. The list of patterns must be ordered from most specific to most general.
	/// </summary>
	/// <param name="patterns"></param>
	public DraritixRequestFilteringMiddlewareOptions(RequestFilterPattern[] patterns)
	{
		// Order is significant because the middleware stops at the first pattern that approves.
		this.Patterns = patterns ?? [];
	}

	/// <summary>
	/// Patterns to filter requests with; without patterns no requests are filtered.
	/// </summary>
	public RequestFilterPattern[] Patterns { get; set; }
}

/// <summary>
/// Configuration of request filtering.
/// </summary>
[JsonDocumentation(
    @"Request filtering, which answers a request matching one of the patterns with an error instead of processing it, for instance to keep out an abusive crawler.",
    Title = "Request Filtering Settings",
    AvailableSince = "25.0")]
public class RequestFilterConfig
{
    /// <summary>
    /// Patterns checked in order for every request; the first one which matches decides the answer. When absent, no request is filtered.
    /// </summary>
    [JsonDocumentation(
        @"Patterns checked in order for every request; the first one which matches decides the answer. When absent, no request is filtered.",
        AvailableSince = "25.0")]
    [JsonProperty(@"Patterns")]
    [System.Text.Json.Serialization.JsonPropertyName(@"Patterns")]
    [ConfigurationKeyName(@"Patterns")]
    public RequestFilterPatternConfig[] Patterns { get; set; }
}
