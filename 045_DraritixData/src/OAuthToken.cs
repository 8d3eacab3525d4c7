using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Text;

using Draritix.Basics;

using Microsoft.IdentityModel.Tokens;

using Newtonsoft.Json;

using Trace = Draritix.Basics.DraritixTrace;

namespace Draritix.Data;

/// <summary>
/// OAuth token as returned by token endpoints.
/// </summary>
public class OAuthToken
  {

  /// <summary>
  /// Creates a new OAuth token.
  /// </summary>
  /// <param name="owner">Owner of the request.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="tokenValue">Access token value.</param>
  /// <param name="tokenType">Token type of value, like an authorization code, access token, or a refresh token.</param>
  /// <param name="expiresUtc">Expiration date and time of the token in UTC; 'null' means never.</param>
  /// <param name="clientId">OAuth client identification.</param>
  /// <param name="clientSecret">OAuth client secret.</param>
  /// <param name="redirectUri">OAuth client redirect URI.</param>
  /// <param name="provider">Provider which created this instance.</param>
  /// <param name="additionalData">
  /// Provider specific additional data for OAuth originating communication 
  /// like a domain or a parent folder.
  /// </param>
  public OAuthToken(
    GlobalState               owner,
    ExecutionOptions          executionOptions,
    string                    tokenValue,
    OAuthTokenType            tokenType,
    DateTime?                 expiresUtc, 
    string                    clientId, 
    string                    clientSecret,
    string                    redirectUri,
    IBasicProviderInfo       provider,
    Dictionary<string, object?>? additionalData = null)
    {
    // Both OAuth token values and JWTs are rejected here when empty, so everything after this
    // check may assume a non-empty token value.
    if (string.IsNullOrEmpty(tokenValue))
      {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoan001",
        "Token value is required for OAuth token.");
      }

    // OAuthTokenType is a class, not an enum, so a null type can reach this point and must be
    // refused before Type.Description is read in the trace below.
    if (tokenType == null)
      {
      throw new DraritixSystemException(
        owner,
        executionOptions,
        "itgenoan002",
        "Token type is required for OAuth token.");
      }

    // CreatedUtc is taken from the clock at construction and has only a private setter, so it
    // records when this instance was made, not when the endpoint issued the token.
    CreatedUtc    = DateTime.UtcNow;
    TokenValue    = tokenValue;
    Type          = tokenType;
    ExpiresUtc    = expiresUtc;
    ClientId      = clientId;
    ClientSecret  = clientSecret;
    RedirectUri   = redirectUri;
    AdditionalData = additionalData;
    // The provider may be null; ProviderName then stays null and the trace below prints an empty
    // provider name.
    ProviderName  = provider?.Name;

    // Support development by providing comprehensive information.

    string tokenValueRepresentation = HttpHelper.AnonymizeToken(
      owner,
      executionOptions,
      tokenValue);

    // Only the anonymized token value is written to the trace; the raw value must never be placed
    // in this message.
    Trace.WriteLine(
      owner,
      executionOptions,
#pragma warning disable CA1863
      $"Created {ProviderName} OAuth token with value '{tokenValueRepresentation}' of type '{Type.Description}' expiring {ExpiresUtc?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss'.'fffff")} (UTC), for client ID '{ClientId}'.",
#pragma warning restore CA1863
      "itgenoan006",
      LoggingLevel.Debug,
      tags: LoggingTags.OAuthTags);

    // Only access tokens are decoded; authorization codes and refresh tokens never fill JwtToken.
    if (tokenType == OAuthTokenType.AccessToken)
      {
      // If applicable, decode the JWT token.

      try
        {
        // A compact JWT has three dot-separated parts and its base64url header begins with "ey",
        // so this cheap test skips opaque tokens before the handler is asked to parse them.
        if (!string.IsNullOrEmpty(tokenValue)
            && tokenValue.StartsWith("ey")
            && tokenValue.CountCharOccurrences('.') == 2)
          {
          // ReadToken only parses the token; it checks no signature, issuer or lifetime, so
          // JwtToken is for display and not for trust decisions.
          JwtSecurityTokenHandler handler = new();
          SecurityToken           jwtToken = handler.ReadToken(tokenValue);
          // The "as" cast leaves JwtToken null when the handler returns some other SecurityToken
          // type.
          JwtToken = jwtToken as JwtSecurityToken;
          }
        }
      catch (Exception exception)
        {
        // A token that looks like a JWT but fails to parse is only logged as a warning; the
        // OAuthToken is still created, with JwtToken left null.
        Trace.WriteLine(
          owner,
          executionOptions,
          $"Could not retrieve JWT token information on {ProviderName} OAuth token value '{tokenValueRepresentation}'. Reason: {exception}",
          "itgenoan007",
          LoggingLevel.Warning,
          tags: LoggingTags.OAuthTags);
        }
      }
    }

  /// <summary>
  /// Access token value.
  /// </summary>
  public string TokenValue { get; set; }

  /// <summary>
  /// JWT token; can be null.
  /// </summary>
  public JwtSecurityToken? JwtToken { get; }

  /// <summary>
  /// Type of the token; like authorization code, access token or refresh token.
  /// </summary>
  public OAuthTokenType Type { get; set; }

  /// <summary>
  /// Date and time in UTC of token creation.
  /// </summary>
  public DateTime CreatedUtc { get; private set; }

  /// <summary>
  /// Expiration date and time of the token in UTC; 'null' means never.
  /// </summary>
  public DateTime? ExpiresUtc { get; set; }

  /// <summary>
  /// The user agent for the session using this token, if provided.
  /// </summary>
  public const string KEY_USER_AGENT = "useragent";

  /// <summary>
  /// OAuth client identification.
  /// </summary>
  public string ClientId { get; set; }

  /// <summary>
  /// OAuth client secret.
  /// </summary>
  public string? ClientSecret { get; set; }

  /// <summary>
  /// Whether the client secret of this token is set.
  /// </summary>
  public bool IsClientSecretSet
    {
    get { return !string.IsNullOrEmpty(ClientSecret); }
    }

  /// <summary>
  /// Whether the JWT token is set.
  /// </summary>
  public bool IsJwtTokenSet
    {
    get { return JwtToken != null; }
    }

  /// <summary>
  /// JWT token label.
  /// </summary>
  public string? JwtTokenLabel
    {
    get
      {
      if (JwtToken != null)
        {
        // The label is built from the parsed claims only and holds no part of the raw token value.
        StringBuilder tokenLabel = new StringBuilder(100);

        tokenLabel.Append(JwtToken.Id);
        tokenLabel.Append(" regarding ");
        tokenLabel.Append(JwtToken.Subject);
        tokenLabel.Append(", issued ");
        tokenLabel.Append(JwtToken.IssuedAt);
        tokenLabel.Append(" by ");
        tokenLabel.Append(JwtToken.Issuer);
        tokenLabel.Append(", valid ");
        tokenLabel.Append(JwtToken.ValidFrom);
        tokenLabel.Append('-');
        tokenLabel.Append(JwtToken.ValidTo);
        tokenLabel.Append('.');

        return tokenLabel.ToString();
        }

      return null;
      }
    }

  /// <summary>
  /// Whether the token is set.
  /// </summary>
  public bool IsTokenValueSet
    {
    get { return !string.IsNullOrEmpty(TokenValue); }
    }

  /// <summary>
  /// OAuth client redirect URI.
  /// </summary>
  public string RedirectUri { get; set; }

  /// <summary>
  /// Name of the provider creating the token.
  /// </summary>
  public string? ProviderName { get; set; }

  /// <summary>
  /// Provider specific additional data for OAuth originating communication like a domain or a parent folder.
  /// Required for discovery originated refreshes.
  /// </summary>
  public Dictionary<string, object?>? AdditionalData { get; set; }

  /// <summary>
  /// Returns string representation of the instance.
  /// </summary>
  /// <returns>String representation of the instance.</returns>
  public string GetLabel(
    GlobalState                owner,
    ExecutionOptions           executionOptions)
    {
    // Each part is added only when it is set, so a sparsely filled token yields a short label and
    // an empty one yields an empty string.
    StringBuilder sb = new StringBuilder(128);

    if (Type != null)
      {
      sb.AppendSeparated("Type: ");
      sb.Append(Type.Label);
      }

    if (ExpiresUtc.HasValue)
      {
      sb.AppendSeparated("Expires (UTC): ");
      sb.Append(ExpiresUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
      }

    if (!string.IsNullOrEmpty(RedirectUri))
      {
      sb.AppendSeparated("Redirect URI: ");
      sb.Append(RedirectUri);
      }

    if (!string.IsNullOrEmpty(ClientId))
      {
      sb.AppendSeparated("Client ID: ");
      sb.Append(ClientId);
      }

    // The client secret and token value are shown only in anonymized form, because this label can
    // end up in logs.
    if (!string.IsNullOrEmpty(ClientSecret))
      {
      sb.AppendSeparated("Client Secret: ");
      sb.Append(HttpHelper.AnonymizeToken(owner, executionOptions, ClientSecret));
      }

    if (TokenValue != null)
      {
      sb.AppendSeparated("Token Value: ");
      sb.Append(HttpHelper.AnonymizeToken(owner, executionOptions, TokenValue));
      }

    if (AdditionalData != null)
      {
      foreach (KeyValuePair<string, object?> pair in AdditionalData)
        {
        sb.AppendSeparated("Additional '");
        sb.Append(pair.Key);
        sb.Append("': ");

        // Only keys listed in KEY_ALLOWED show their values; every other key, such as cookies or
        // signature, is masked with "***" while its key name stays visible.
        if (KEY_ALLOWED.Contains(pair.Key))
          {
          sb.Append(pair.Value);
          }
        else
          {
          sb.Append("***");
          }
        }
      }

    return sb.ToString();
    }

  /// <summary>
  /// Returns string representation of the instance.
  /// </summary>
  /// <returns>String representation of the instance.</returns>
  [Obsolete("Use GetLabel instead.", true)]
  public override string ToString()
    {
    // The obsolete ToString takes its context from ToStringContext, because a plain ToString
    // cannot be handed an owner and execution options.
    GlobalState      owner;
    ExecutionOptions executionOptions;

    owner            = ToStringContext.GlobalState;
    executionOptions = ToStringContext.ExecutionOptions;

    return GetLabel(
      owner,
      executionOptions);
    }

  /// <summary>
  /// Parameters for which the information to be displayed as Info, Warning or Error.
  /// These keys we fully store and display regardless of filters.
  /// </summary>
  static private readonly HashSet<string> KEY_ALLOWED = new HashSet<string>(){
    KEY_USER_AGENT,
    KEY_INSTANCE_URL,
    KEY_ISSUED_AT,
    KEY_EXPIRES_IN,
    KEY_STATE,
    KEY_DIAGS
    };

  /// <summary>
  /// The ID for a session. In the Username-Password OAuth flow, this is the only part used
  /// to create the Session ID token.
  /// </summary>
  public const string KEY_ID = "id";

  /// <summary>
  /// Key of the cookies.
  /// </summary>
  public const string KEY_COOKIES = "cookies";

  /// <summary>
  /// Key of the instance URL.
  /// </summary>
  public const string KEY_INSTANCE_URL = "instance_url";

  /// <summary>
  /// Key of the base 64 encoded signature which is the result of a combination of 'id' + 'issued_at' + signing key.
  /// </summary>
  public const string KEY_SIGNATURE = "signature";

  /// <summary>
  /// Key of the moment the signature was issued to the access token.
  /// </summary>
  public const string KEY_ISSUED_AT = "issued_at";

  /// <summary>
  /// Key of the expiration.
  /// </summary>
  public const string KEY_EXPIRES_IN = "expires_in";

  /// <summary>
  /// Key of the state of the OAuth flow, primarily used for debugging.
  /// </summary>
  public const string KEY_STATE = "state";
  /// <summary>
  /// Key of the diagnostics available for the OAuth flow, primarily used for debugging.
  /// </summary>
  public const string KEY_DIAGS = "diags";
  }
