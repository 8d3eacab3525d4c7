using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// OData provider foundation using OAuth authentication.
/// </summary>
public abstract partial class JsonProviderFromHttpWithOAuthBase
   :
      JsonProviderFromHttpBase
    , ISupportsOAuth
    , IConnectionDataProvider
    , IDataProvider
    , DrabeDexProvider
    , IBasicProviderInfo
    , IDmlProvider
{
  /// <summary>
  /// Takes over the OAuth token and/or refresh token cached by a newer registration for
  /// the same connection details.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Returns <c>false</c> when no such newer registration exists or when only the refresh
  /// token could be taken over.
  /// </para>
  /// </remarks>
  /// <param name="state">Global state.</param>
  /// <param name="options">Execution options.</param>
  /// <param name="authEndpoint">The authorization endpoint of this connection.</param>
  /// <returns><c>true</c> in case the access token was taken over from a newer registration.</returns>
  private bool TryTakeOverNewerRegistration(GlobalState state, ExecutionOptions options, OAuthAuthEndpoint authEndpoint)
  {
    // One timestamp serves both the lookup and the usability check, so both decisions judge the
    // same instant.
    DateTime now = DateTime.UtcNow;
    OAuthRefreshTokenSuccessors.Successor? successor = OAuthRefreshTokenSuccessors.FindNewest(
        state
      , options
      , authEndpoint.TokenUrl
      , authEndpoint.ClientId
      , OAuthRefreshToken
      , now
      );

    if (successor == null)
    {
      return false;
    }

    // The refresh token is adopted before the access token is checked, so this connection keeps
    // the newer refresh token even when the method returns false.
    SetOAuthRefreshToken(state, options, successor.RefreshToken);

    int expirationMargin = GetBeforeExpirationRefreshMarginInSeconds();

    // The null test also guarantees a non-null access token for the OAuthToken built below.
    if (successor.AccessToken == null
        || !successor.HasUsableAccessToken(now, expirationMargin))
    {
      DraritixTrace.WriteLine(
            state
          , options
          , $"Took over the newer {DisplayName} OAuth refresh token which another connection received at {successor.RegisteredUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC); its access token is no longer usable."
          , "itgenoda928"
          , LoggingLevel.Info
          , null
          , null
          , null
          , null
          , LoggingTags.OAuthTags
          , Name
          , dataContainer: DataContainerAlias
          );

      // The return is false even though the refresh token was replaced, because only the refresh
      // token was taken over.
      return false;
    }

    // AdditionalData is copied into a new dictionary, so this token never shares the successor's
    // dictionary instance.
    SetOAuthToken(
          state
        , options
        , new OAuthToken(
              state
            , options
            , successor.AccessToken
            , OAuthTokenType.AccessToken
            , successor.AccessTokenExpiresUtc
            , authEndpoint.ClientId
            , authEndpoint.ClientSecret
            , authEndpoint.RedirectUrl
            , this
            , successor.AdditionalData == null
                ? null
                : new Dictionary<string, object>(successor.AdditionalData)
            )
        );

    DraritixTrace.WriteLine(
          state
        , options
        , $"Took over the {DisplayName} OAuth access and refresh token which another connection received at {successor.RegisteredUtc.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC); the access token expires at {successor.AccessTokenExpiresUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC)."
        , "itgenoda927"
        , LoggingLevel.Info
        , null
        , null
        , null
        , null
        , LoggingTags.OAuthTags
        , Name
        , dataContainer: DataContainerAlias
        );

    // Reached only when a usable access token was adopted along with the refresh token.
    return true;
  }
}
