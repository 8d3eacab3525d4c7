#nullable enable
using System.Net;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Model to describe an error.
/// </summary>
public class ErrorModel
{
    /// <summary>
    /// Message Text.
    /// </summary>
    public string MessageText { get; set; } = null!;

    /// <summary>
    /// Message Code.
    /// </summary>
    public string? MessageCode { get; set; } = null!;

    /// <summary>
    /// Stack Trace.
    /// </summary>
    public string? StackTrace { get; internal set; } = null!;

    /// <summary>
    /// Request Type.
    /// </summary>
    public string? KindRequest { get; internal set; }

    /// <summary>
    /// Natural Key.
    /// </summary>
    public string? NaturalKey { get; internal set; }

    /// <summary>
    /// Partition Code.
    /// </summary>
    public string? PartitionCode { get; internal set; }

    /// <summary>
    /// Logging Level.
    /// </summary>
    public string? LoggingLevel { get; internal set; }

    /// <summary>
    /// HTTP status the error response uses.
    /// </summary>
    public HttpStatusCode StatusCode { get; internal set; } = HttpStatusCode.InternalServerError;
}
