namespace Draritix.Basics;

/// <summary>
/// OAuth2 constants.
/// </summary>
public class OAuthConstants
{
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_AUTHORIZATION_CODE = "code";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_REFRESH_TOKEN = "refresh_token";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_ACCESS_TOKEN = "token";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_CLIENT_ID = "client_id";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_CLIENT_SECRET = "client_secret";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_REDIRECT_URL = "redirect_uri";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_GRANT_TYPE = "grant_type";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_GRANT_TYPE_REFRESH_TOKEN = "refresh_token";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_GRANT_TYPE_PASSWORD = "password";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_GRANT_TYPE_AUTHORIZATION_CODE = "authorization_code";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_RESPONSE_TYPE = "response_type";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_RESPONSE_TYPE_AUTHORIZATION_CODE_GRANT_FLOW = "code";

    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string RESPONSE_NAME_REFRESH_TOKEN = "refresh_token";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string RESPONSE_NAME_ACCESS_TOKEN = "token";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string RESPONSE_NAME_ACCESS_TOKEN_ALTERNATIVE = "access_token";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string RESPONSE_NAME_TOKEN_TYPE = "token_type";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string RESPONSE_NAME_TWO_FACTOR_STATE = "two_factor_state";

    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_GRANT_TYPE_CLIENT_CREDENTIALS = "client_credentials";
    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string REQUEST_NAME_SCOPE = "scope";

    /// <summary>
    /// OAuth2 constant.
    /// </summary>
    public const string RESPONSE_EXPIRES_IN = "expires_in";

    /// <summary>
    /// Error code constant.
    /// </summary>
    public const string ERROR_CODE = "error_code";
}
