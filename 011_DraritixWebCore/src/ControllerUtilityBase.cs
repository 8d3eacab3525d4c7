using Draritix.Basics;

using Microsoft.AspNetCore.Http;


namespace Draritix.Web.Core;

/// <summary>
/// Base class for controller utility functions.
/// </summary>
public static class ControllerUtilityBase
  {
  /// <summary>
  /// Item key for the error message code.
  /// 
  /// https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-2.2#exception-details
  /// </summary>
  public const string ErrorMessageCodeItemKey = "errorMessageCode";

  /// <summary>
  /// Item key for the error message text.
  /// 
  /// https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-2.2#exception-details
  /// </summary>
  public const string ErrorMessageTextItemKey = "errorMessageText";

  /// <summary>
  /// Item key for the error message hint.
  /// 
  /// https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-2.2#exception-details
  /// </summary>
  public const string ErrorMessageHintItemKey = "errorMessageHint";
  
  /// <summary>
  /// Item key for exception UID.
  /// 
  /// https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-2.2#exception-details
  /// </summary>
  public const string ErrorExceptionUidItemKey = "errorExceptionUid";
  
  /// <summary>
  /// Item key for IP address blocked.
  /// 
  /// https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-2.2#exception-details
  /// </summary>
  public const string IsIpBlockedItemKey = "isIpBlocked";
  
  /// <summary>
  /// Item key for overriding the path.
  /// 
  /// https://learn.microsoft.com/en-us/aspnet/core/web-api/handle-errors?view=aspnetcore-2.2#exception-details
  /// </summary>
  public const string OriginalPathKey = "originalPath";
  }
