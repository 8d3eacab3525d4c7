namespace Draritix.Web.Core.Authentication.Basic;

/// <summary>
/// Defaults for basic authentication.
/// </summary>
public static class BasicAuthenticationDefaults
  {
  /// <summary>
  /// Name of the authentication scheme.
  /// </summary>
  public const string AuthenticationScheme = "Basic";

  /// <summary>
  /// Name of the XMLHttpRequest in header.
  /// </summary>
  public const string AjaxRequestHeaderName = "X-Requested-With";

  /// <summary>
  /// Value of the XMLHttpRequest in header.
  /// </summary>
  public const string AjaxRequestHeaderValue = "XMLHttpRequest";

  /// <summary>
  /// HTTP header value.
  /// </summary>
  public const string Realm = "Basic Realm";
  }
