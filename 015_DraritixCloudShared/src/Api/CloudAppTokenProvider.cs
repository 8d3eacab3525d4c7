using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;

namespace Draritix.Cloud.Shared.Api;

/// <summary>
/// The app-specific identity provider token per draritix apps.
/// </summary>
public sealed class CloudAppTokenProvider
{
  /// <summary>
  /// The token's remaining validity below which it is renewed before use, so the token
  /// in use keeps being accepted by DataGuard until the request finishes.
  /// </summary>
  public const int STALE_BEFORE_EXPIRY_SEC = 300;


  /// <summary>
  /// The last app token received.
  /// </summary>
  private volatile OAuthTokenResponse? _appTokenResponse;

  /// <summary>
  /// Used for the <see cref="CloudAppTokenProvider" /> service to request and refresh an app-specific token.
  /// </summary>
  private readonly SemaphoreSlimInstrumented _appTokenLock;

  /// <summary>
  /// Expiration of the token at the start of that request.
  /// </summary>
  private DateTime _appTokenResponseExpirationUtc;

  /// <summary>
  /// The identity provider token endpoint URL to use for the app token.
  /// </summary>
  private string _appTokenUrl;

  /// <summary>
  /// Thread safe access to <see cref="_appTokenUrl" />.
  /// </summary>
  private readonly object _appTokenLockObject = new();


  /// <summary>
  /// Initializes a new instance of the <see cref="CloudAppTokenProvider" /> class.
  /// </summary>
  public CloudAppTokenProvider(GlobalState owner, ExecutionOptions executionOptions, string name)
  {
    _appTokenLock = new(
      owner, executionOptions, null, "Static", 1, 1
      , $"{name}.AppAccessToken", "itgencac024", null, null, null, null, null, null
    );
  }

  /// <summary>
  /// Whether a token is expired at <paramref name="nowUtc"/>, allowing for
  /// <see cref="STALE_BEFORE_EXPIRY_SEC"/> of slack so the token used for a
  /// DataGuard call still holds while that call runs.
  /// </summary>
  public static bool IsExpired(OAuthTokenResponse? token, DateTime expirationUtc, DateTime nowUtc)
  {
    if (token == null) { return true; }

    // Example: a token that expires at 12:04:00 counts as expired from 11:59:00 onward, because
    // 300 seconds are added to now before the comparison.
    return expirationUtc < nowUtc.AddSeconds(STALE_BEFORE_EXPIRY_SEC);
  }

  /// <summary>
  /// The app-specific token URL from the client's metadata, retrieved and cached when needed.
  /// </summary>
  public async Task<string> GetTokenUrlAsync(GlobalState owner, ExecutionOptions executionOptions, Func<CognitoConfig> getClient)
  {
    // Several callers can fetch the metadata at once; the lock further down only makes sure the
    // first endpoint they obtain is kept.
    if (string.IsNullOrEmpty(_appTokenUrl))
    {
      var str = getClient().MetadataAddress;
      if (string.IsNullOrEmpty(str))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencac029", "Metadata address missing.");
      }

      var openIdMetadata = await DataGuardHelper.GetOpenIdMetadata(owner, executionOptions, str);

      if (openIdMetadata == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgencac032", "Could not retrieve OpenID metadata.");
      }

      lock (_appTokenLockObject)
      {
        // Checked again under the lock so a concurrent caller that stored the URL first is not
        // overwritten.
        if (string.IsNullOrEmpty(_appTokenUrl))
        {
          _appTokenUrl = openIdMetadata.TokenEndpoint;
          DraritixTrace.WriteLine(
            owner, executionOptions, $@"App token URL initialised to '{_appTokenUrl}' for metadata address {str}."
            , "itgencac026", LoggingLevel.Info, loggingTags: LoggingTags.DataGuardTags
          );
        }
      }
    }

    if (string.IsNullOrEmpty(_appTokenUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencac030", "Could not retrieve application token URL.");
    }

    return _appTokenUrl;
  }

  /// <summary>
  /// The app-specific token in use, renewed when it will expire while the request runs.
  /// </summary>
  public async Task<string> GetAccessTokenAsync(GlobalState owner, ExecutionOptions executionOptions, Func<CognitoConfig> getClient)
  {
    // This first check runs without the semaphore so that a valid token is returned without
    // waiting; the check inside guards against a renewal done while waiting.
    if (IsExpired(_appTokenResponse, _appTokenResponseExpirationUtc, DateTime.UtcNow))
    {
      // Read only service request, do not pass on transaction.
      await _appTokenLock.WaitAsync(owner, executionOptions, executionOptions.CancellationToken, "itgencac025", null);

      try
      {
        // Double-check to make sure there wasn't a renew while waiting.
        if (IsExpired(_appTokenResponse, _appTokenResponseExpirationUtc, DateTime.UtcNow))
        {
          var client = getClient();

          var appTokenUrl = await GetTokenUrlAsync(owner, executionOptions, getClient);

          DraritixTrace.WriteLine(
            owner, executionOptions, $@"Calling POST '{appTokenUrl}' to retrieve application token with client ID '{client.ClientId}'."
            , "itgencac027", LoggingLevel.Info, loggingTags: LoggingTags.DataGuardTags
          );

          // The time is taken before the call, so network latency shortens the computed expiry
          // instead of lengthening it; expires_in counts from when the server issued the token.
          var startUtc = DateTime.UtcNow;
          var theresponse = await DataGuardHelper.GetOAuthAppToken(owner, executionOptions, appTokenUrl, client);

          // The expiration has to be written before the token: a lock-free reader that sees the
          // new token then also sees its expiry and does not renew it needlessly.
          _appTokenResponseExpirationUtc = startUtc.AddSeconds(theresponse.expires_in);
          _appTokenResponse = theresponse;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $@"App-specific OAuth token will expire in {theresponse.expires_in:N0} seconds at {_appTokenResponseExpirationUtc}."
            , "itgencac028", LoggingLevel.Info, loggingTags: LoggingTags.DataGuardTags
          );
        }
      }
      finally
      {
        // Released in finally so that a failed metadata or token call does not leave the
        // semaphore, which has a count of one, held forever.
        _appTokenLock.Release(owner, executionOptions, "itgencac033", null);
      }
    }

    // The token is read once into a local, so another caller's renewal cannot make the check and
    // the returned value disagree.
    var app = _appTokenResponse?.access_token;

    // This is reached with no token when the token response had no access_token.
    if (string.IsNullOrEmpty(app))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgencac031", "Access token missing.");
    }

    return app;
  }
}
