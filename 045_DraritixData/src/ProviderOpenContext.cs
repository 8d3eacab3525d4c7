/*
 * Holds readable phrases describing the situation in which a provider is opened.
 */
using System.Linq;


namespace Draritix.Data;


public static class
  ProviderOpenContext
{
  /// <summary>
  /// Unknown is a null constant rather than text, so code that logs or compares a context has to
  /// handle null.
  /// </summary>
  public const string
    Unknown = null
    ;

  public const string
    RegisterProvider = "register provider";

  public const string
    OpenServiceProvider = "open service provider";

  public const string
    OpenWithOriginalOAuthToken =
      "with original OAuth access token";

  public const string
    OpenWithOAuthTokenBasedOnRefreshToken =
      "from OAuth refresh token";

  public const string
    OpenWithOAuthTokenBasedOnCredentials =
      "from OAuth token retrieved using credentials";

  public const string
    OpenWithCredentials =
      "using credentials";

  public const string
    Psql =
      "from PSQL";

  public const string
    BackingProvider =
      "as backing provider";
}
