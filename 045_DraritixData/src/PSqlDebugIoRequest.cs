namespace Draritix.Data;

using System.Text.Json.Serialization;

/// <summary>
/// An Aol2 request about to leave the engine, seen by a .NET caller.
/// </summary>
public sealed class PSqlDebugIoRequest
{
    /// <summary>
    /// Empty for a request that bypasses the table architecture.
    /// </summary>
    public string Provider { get; set; } = string.Empty;

    /// <summary>
    /// Method, Url and BodyHash together form Key, so changing any of them changes how requests
    /// pair up with values.
    /// </summary>
    public string Method { get; set; } = "GET";

    /// <summary>
    /// This defaults to an empty string but accepts null; a null Url adds nothing to Key, so the
    /// method is followed by two spaces.
    /// </summary>
    public string? Url { get; set; } = string.Empty;

    /// <summary>
    /// Empty when the request carries no body.
    /// </summary>
    public string? BodyHash { get; set; }

    /// <summary>
    /// Statement whose plan would execute this request.
    /// </summary>
    public int Position { get; set; }

    /// <summary>
    /// Full body, kept apart from <see cref="BodyHash"/> so a client need not track
    /// it per process.
    /// </summary>
    [JsonIgnore]
    public string? BodyText { get; set; }

    /// <summary>
    /// What pairs a row of <see cref="PSqlDebugResponse.Values"/> with one of these,
    /// regardless of the order Aol2 finds its requests in.
    /// </summary>
    [JsonIgnore]
    public string Key
    {
        // Key is computed on every read and is never serialized, so both sides must build it from
        // the same fields.
        get
        {
            // Requests that differ only in body give different keys through the hash, e.g. GET /a
            // #h1 and GET /a #h2; with no body the suffix is left off.
            return Method + " " + this.Url + (BodyHash == null ? string.Empty : " #" + BodyHash);
        }
    }
}
