using System;
using System.Text;

using Draritix.Basics;

using Trace = Draritix.Basics.DraritixTrace;

namespace Draritix.Data;

/// <summary>
/// Type of OAuth token.
/// </summary>
public class OAuthTokenType
  {
  /// <summary>
  /// Creates OAuth token information for a query and file parameter name.
  /// </summary>
  /// <param name="owner">Owner of the request.</param>
  /// <param name="executionOptions">Options for the execution.</param>
  /// <param name="responseQueryParameterName">Query parameter name used in IDP initiated flow.</param>
  /// <returns>OAuth token information for a query and file parameter name.</returns>
  public static OAuthTokenType FromResponseQueryParameterName(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    string           responseQueryParameterName)
    {
    // The match is case-sensitive and exact, and both "token" and "access_token" map to the same
    // AccessToken instance.
    switch (responseQueryParameterName)
      {
      case CODE:
        return OAuthTokenType.AuthorizationCode;

      case TOKEN:
      case ACCESS_TOKEN:
        return OAuthTokenType.AccessToken;

      default:
        {
        // An unknown parameter name throws instead of falling back to a default type.
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenote001",
          "Unexpected response query parameter name '" + responseQueryParameterName + "'.");
        }
      }
    }

  /// <summary>
  /// Authorization Code Grant Flow Authorization Code
  /// </summary>
  public static readonly OAuthTokenType AuthorizationCode = new OAuthTokenType("Authorization Code Grant Flow Authorization Code", "code");

  /// <summary>
  /// Access Token.
  /// </summary>
  public static readonly OAuthTokenType AccessToken = new OAuthTokenType("Access Token", "token");

  /// <summary>
  /// AuthorizationCode Code Grant Flow Refresh token.
  /// </summary>
  public static readonly OAuthTokenType RefreshToken = new OAuthTokenType("AuthorizationCode Code Grant Flow Refresh token", "refresh_token");

  /// <summary>
  /// Client Credentials, base 64 encoded Client ID and Client Secret.
  /// </summary>
  public static readonly OAuthTokenType ClientCredentials = new OAuthTokenType("Client Credentials, base 64 encoded Client ID and Client Secret", null);

  /// <summary>
  /// Request query parameter.
  /// </summary>
  public string RequestQueryParameter { get; private set; }

  /// <summary>
  /// Friendly description of the token type; explaining its origin of querying and future use within interfaces and queries.
  /// </summary>
  public string Description { get; private set; }
  /// <summary>
  /// Initializes the OAuth token type.
  /// </summary>
  /// <param name="description">Friendly description of the type.</param>
  /// <param name="requestQueryParameter">Request query parameter.</param>
  public OAuthTokenType(string description, string requestQueryParameter)
    {
    // Instances are compared by reference elsewhere (for example tokenType == AccessToken), so the
    // static fields should be used rather than new instances with equal values.
    Description           = description;
    RequestQueryParameter = requestQueryParameter;
    }

  /// <summary>
  /// Text representing the OAuth token type.
  /// </summary>
  /// <returns>Text representing the OAuth token type.</returns>
  public override string ToString()
    {
    // ToString returns the request query parameter, which is null for ClientCredentials.
    return RequestQueryParameter;
    }

  /// <summary>
  /// User readable label.
  /// </summary>
  /// <returns>User readable label</returns>
  public string Label
    {
    get
      {
      StringBuilder sb = new StringBuilder(128);

      if (!string.IsNullOrEmpty(Description))
        {
        sb.AppendSeparated(Description);
        }

      if (!string.IsNullOrEmpty(RequestQueryParameter))
        {
        sb.AppendSeparated("Request Query Parameter: ");
        sb.Append(RequestQueryParameter);
        }

      return sb.ToString();
      }
    }

  /// <summary>
  /// Token returned as a response query parameter.
  /// </summary>
  private const string TOKEN = "token";

  /// <summary>
  /// Access token returned as a response query parameter.
  /// </summary>
  private const string ACCESS_TOKEN = "access_token";

  /// <summary>
  /// Code returned as a response query parameter.
  /// </summary>
  private const string CODE = "code";
  }
