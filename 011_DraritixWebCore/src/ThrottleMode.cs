namespace Draritix.Web.Core;

/// <summary>
/// Mode of throttling.
/// </summary>
public enum ThrottleMode
  {
  /// <summary>
  /// Throttle on the maximum number of active requests.
  /// </summary>
  MaxActiveRequests
  }
