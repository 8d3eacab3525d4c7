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

/// <summary>
/// Configuration of one pattern of request filtering, see <see cref="RequestFilterPattern"/>.
/// </summary>
public class RequestFilterPatternConfig
{
    /// <summary>
    /// Regular expression that a request must match to be filtered.
    /// </summary>
    [JsonProperty(@"RegexPattern")]
    [System.Text.Json.Serialization.JsonPropertyName(@"RegexPattern")]
    [ConfigurationKeyName(@"RegexPattern")]
    public string RegexPattern { get; set; }

    /// <summary>
    /// Code of the pattern, as recorded with each refusal.
    /// </summary>
    [JsonProperty(@"PatternCode")]
    [System.Text.Json.Serialization.JsonPropertyName(@"PatternCode")]
    [ConfigurationKeyName(@"PatternCode")]
    public string PatternCode { get; set; }

    /// <summary>
    /// Message code of the answer to a filtered request.
    /// </summary>
    [JsonProperty(@"MessageCode")]
    [System.Text.Json.Serialization.JsonPropertyName(@"MessageCode")]
    [ConfigurationKeyName(@"MessageCode")]
    public string MessageCode { get; set; }

    /// <summary>
    /// Message of the answer to a filtered request.
    /// </summary>
    [JsonProperty(@"MessageText")]
    [System.Text.Json.Serialization.JsonPropertyName(@"MessageText")]
    [ConfigurationKeyName(@"MessageText")]
    public string MessageText { get; set; }

    /// <summary>
    /// Notes for the operators; never shown to the client.
    /// </summary>
    [JsonProperty(@"InternalNotes")]
    [System.Text.Json.Serialization.JsonPropertyName(@"InternalNotes")]
    [ConfigurationKeyName(@"InternalNotes")]
    public string InternalNotes { get; set; }

    /// <summary>
    /// Whether the expression is matched against the path of the request.
    /// </summary>
    [JsonProperty(@"MatchOnPath")]
    [System.Text.Json.Serialization.JsonPropertyName(@"MatchOnPath")]
    [ConfigurationKeyName(@"MatchOnPath")]
    public bool MatchOnPath { get; set; }

    /// <summary>
    /// Whether the expression is matched against the IP address of the client.
    /// </summary>
    [JsonProperty(@"MatchOnIpAddress")]
    [System.Text.Json.Serialization.JsonPropertyName(@"MatchOnIpAddress")]
    [ConfigurationKeyName(@"MatchOnIpAddress")]
    public bool MatchOnIpAddress { get; set; }

    /// <summary>
    /// Whether the expression is matched against the user agent of the client.
    /// </summary>
    [JsonProperty(@"MatchOnUserAgent")]
    [System.Text.Json.Serialization.JsonPropertyName(@"MatchOnUserAgent")]
    [ConfigurationKeyName(@"MatchOnUserAgent")]
    public bool MatchOnUserAgent { get; set; }

    /// <summary>
    /// Share of the matching requests that is filtered, from 0 to 1; all when absent.
    /// </summary>
    [JsonProperty(@"Probability")]
    [System.Text.Json.Serialization.JsonPropertyName(@"Probability")]
    [ConfigurationKeyName(@"Probability")]
    public decimal? Probability { get; set; }

    /// <summary>
    /// HTTP status of the answer to a filtered request; 403 Forbidden when absent.
    /// </summary>
    [JsonProperty(@"HttpStatusCode")]
    [System.Text.Json.Serialization.JsonPropertyName(@"HttpStatusCode")]
    [ConfigurationKeyName(@"HttpStatusCode")]
    public System.Net.HttpStatusCode? HttpStatusCode { get; set; }

    /// <summary>
    /// Moment (UTC) from which the pattern applies; always when absent.
    /// </summary>
    [JsonProperty(@"DateStartUtc")]
    [System.Text.Json.Serialization.JsonPropertyName(@"DateStartUtc")]
    [ConfigurationKeyName(@"DateStartUtc")]
    public DateTime? DateStartUtc { get; set; }

    /// <summary>
    /// Moment (UTC) until which the pattern applies; always when absent.
    /// </summary>
    [JsonProperty(@"DateEndUtc")]
    [System.Text.Json.Serialization.JsonPropertyName(@"DateEndUtc")]
    [ConfigurationKeyName(@"DateEndUtc")]
    public DateTime? DateEndUtc { get; set; }
}
