/*
 * Holds a Discourse REST API error reply as Json.NET maps it. Status and Timestamp are nullable,
 * so a null or missing status or timestamp becomes null rather than making deserialization fail.
 */
using System;
using System.Reflection;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Discourse.Errors;

/// <summary>
/// Definitions for REST API see <a href="https://docs.discourse.org/"/>.
/// </summary>
[Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class Error
{
    [JsonProperty(PropertyName = "error")]
    public string ShortError { get; set; }

    [JsonProperty(PropertyName = "status")]
    public int? Status { get; set; }

    [JsonProperty(PropertyName = "message")]
    public string Message { get; set; }

    [JsonProperty(PropertyName = "path")]
    public string Path { get; set; }

    [JsonProperty(PropertyName = "timestamp")]
    public DateTime? Timestamp { get; set; }
}
