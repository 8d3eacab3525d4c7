/*
 * Describes one injected HTTP fault as a label, an optional HTTP status code and a
 * WebExceptionStatus, all fixed at construction and exposed read-only.
 */
using System.Net;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// An HTTP fault injected for the simulation.
/// </summary>
public sealed class SimulatedHttpFault
{
  public SimulatedHttpFault(string label, HttpStatusCode? statusCode, WebExceptionStatus webExceptionStatus)
    {
    Label               = label;
    StatusCode          = statusCode;
    WebExceptionStatus  = webExceptionStatus;
    }

  public string Label { get; }
  /// <summary>
  /// Null means the fault carries no HTTP status code, whereas WebExceptionStatus is a non-nullable
  /// enum and always holds a value.
  /// </summary>
  public HttpStatusCode? StatusCode { get; }
  public WebExceptionStatus WebExceptionStatus { get; }
}
