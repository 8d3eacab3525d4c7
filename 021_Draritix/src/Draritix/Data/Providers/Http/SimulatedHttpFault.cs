using System.Net;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Error a HTTP transport simulates, without talking to a server.
/// </summary>
public sealed class SimulatedHttpFault
{
  /// <summary>
  /// Constructor.
  /// </summary>
  public SimulatedHttpFault(string label, HttpStatusCode? statusCode, WebExceptionStatus webExceptionStatus)
  {
    // Nothing is validated. WebExceptionStatus is a non-nullable enum, so a fault that carries a
    // status code still has some web exception status value.
    this.Label = label;
    StatusCode = statusCode;
    WebExceptionStatus = webExceptionStatus;
  }

  /// <summary>
  /// Label naming the error.
  /// </summary>
  public string Label { get; }

  /// <summary>
  /// The HTTP status code of the simulated response; absent for a simulated web exception without any response.
  /// </summary>
  public HttpStatusCode? StatusCode { get; }

  /// <summary>
  /// The web exception status of a simulated web exception.
  /// </summary>
  public WebExceptionStatus WebExceptionStatus { get; }
}
