using System;
using Draritix.Basics;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Composes OAuth redirect URIs.
/// </summary>
public static class OAuthRedirectUriHelper
{
  /// <summary>
  /// Composes the absolute redirect URI for the given provider callback path.
  /// </summary>
  /// <param name="owner">The global state.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="baseUrl">The absolute redirect base URL.</param>
  /// <param name="path">The callback path, for example /api/applications/oauth/aws-cloud/callback.</param>
  /// <param name="providerName">The OAuth provider name, used in error messages only.</param>
  /// <returns>The absolute redirect URI when the base URL is configured; otherwise null.</returns>
  /// <exception cref="DraritixSystemException">Thrown when the configured base URL is invalid.</exception>
  public static string Compose(GlobalState owner, ExecutionOptions executionOptions, string baseUrl, string path, string providerName)
  {
    // An unset base URL is not an error; callers get null and can treat the provider's redirect as
    // not configured.
    if (string.IsNullOrEmpty(baseUrl))
    {
      return null;
    }

    // Only absolute http or https bases are accepted; relative values or other schemes fail here
    // rather than yielding a broken redirect.
    if (
      !Uri.TryCreate(baseUrl, UriKind.Absolute, out var baseUri)
      || (baseUri.Scheme != Uri.UriSchemeHttps && baseUri.Scheme != Uri.UriSchemeHttp)
      )
    {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgencgf004",
        FormatSafe(
          "The OAuth redirect base URL '{0}' configured for provider '{1}' is not an absolute HTTP or HTTPS URL.",
          baseUrl,
          providerName ?? "(all)"
        ),
        null,
        null,
        providerName
      );
    }

    // With no path the normalized base itself is the redirect URI.
    if (string.IsNullOrEmpty(path))
    {
      return baseUri.ToString();
    }

    // Uri(Uri, string) resolves path against the base URL's authority and scheme.
    return new Uri(baseUri, path).ToString();
  }
}
