namespace Draritix.Web.Core;

/// <summary>
/// Constants used as notification types for throttling messages.
/// 
/// Notification types result in standardized messages in log files.
/// </summary>
internal static class ThrottleNotificationTypes
  {
  /// <summary>
  /// Authentication request.
  /// </summary>
  public const string AuthenticationRequest = "AUT";

  /// <summary>
  /// Authentication rate limit is reached.
  /// </summary>
  public const string AuthenticationRateLimitReached = "AFL";

  /// <summary>
  /// API rate limit is reached.
  /// </summary>
  public const string ApiRateLimitReached = "ART";

  /// <summary>
  /// Unauthorized access request.
  /// </summary>
  public const string UnauthorizedAccessRequest = "URQ";

  /// <summary>
  /// Process request.
  /// </summary>
  public const string ProcessRequest = "REQ";

  /// <summary>
  /// Echo request.
  /// </summary>
  public const string EchoRequest = "ECH";

  /// <summary>
  /// Error.
  /// </summary>
  public const string Error = "ERR";
  }
