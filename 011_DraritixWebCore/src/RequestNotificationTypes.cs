namespace Draritix.Web.Core;

/// <summary>
/// Constants used as notification types for request messages.
/// </summary>
internal static class RequestNotificationTypes
  {
  /// <summary>
  /// Authentication request.
  /// </summary>
  public const string AuthenticationRequest = "AUT";

  /// <summary>
  /// API rate limit is reached.
  /// </summary>
  public const string ApiRateLimitReached = "ART";

  /// <summary>
  /// Process request.
  /// </summary>
  public const string ProcessRequest = "REQ";

  /// <summary>
  /// Notification type 'CRQ'.
  /// </summary>
  public const string ClientRequest = "CRQ";

  /// <summary>
  /// Echo request.
  /// </summary>
  public const string EchoRequest = "ECH";

  /// <summary>
  /// Ping request.
  /// </summary>
  public const string PingRequest = "PNG";
  }
