namespace Draritix.Data;

/// <summary>
/// Documentation of keywords for certain actions in a general data action.
/// </summary>
public static class GeneralDataActionKeywords
{
    /// <summary>
    /// Mime type of the associated '<see cref="CURRENT_USER_THUMBNAIL_BYTES"/>' field.
    /// </summary>
    public const string CURRENT_USER_THUMBNAIL_MIME_TYPE = "mimeType";

    /// <summary>
    /// Binary representation in Base64 of the user thumbnail.
    /// </summary>
    public const string CURRENT_USER_THUMBNAIL_BYTES = "bytes";

    /// <summary>
    /// Picture URL of the current user, if relevant and if provided. Otherwise, null.
    /// </summary>
    public const string CURRENT_USER_THUMBNAIL_PICTURE_URL = "pictureUrl";

    /// <summary>
    /// Name of the OAuth token provider to use.
    /// </summary>
    public const string OAUTH_TOKEN_PROVIDER = "provider";

    /// <summary>
    /// Description of the database (aka pool filter).
    /// </summary>
    public const string OAUTH_TOKEN_DATABASE_NAME = "databasename";

    /// <summary>
    /// Description of the alias.
    /// </summary>
    public const string OAUTH_TOKEN_ALIAS = "alias";

    /// <summary>
    /// Description of the log off parameter.
    /// </summary>
    public const string OAUTH_TOKEN_LOG_OFF = "logoff";

    /// <summary>
    /// Description of the OAuth token auto logon parameter.
    /// </summary>
    public const string OAUTH_TOKEN_AUTO_LOGON = "autologon";

    /// <summary>
    /// Description of the OAuth token default user name parameter.
    /// </summary>
    public const string OAUTH_TOKEN_DEFAULT_USER_NAME = "defaultusername";

    /// <summary>
    /// Description of the OAuth token default password parameter.
    /// </summary>
    public const string OAUTH_TOKEN_DEFAULT_PASSWORD = "defaultpassword";

    /// <summary>
    /// Description of the OAuth token force user name parameter.
    /// </summary>
    public const string OAUTH_TOKEN_FORCE_USER_NAME = "forceusername";

    /// <summary>
    /// Description of the OAuth token force password parameter.
    /// </summary>
    public const string OAUTH_TOKEN_FORCE_PASSWORD = "forcepassword";

    /// <summary>
    /// Description of the OAuth token default username field focus.
    /// </summary>
    public const string OAUTH_TOKEN_FOCUS_ON_USER_NAME_FIELD = "focusonusernamefield";

    /// <summary>
    /// Alternative URL for the log in using an OAuth provider for web apps.
    /// </summary>
    public const string OAUTH_TOKEN_AUTHENTICATION_URL = "authenticationurl";

    /// <summary>
    /// Description of the OAuth response type parameter.
    /// </summary>
    public const string OAUTH_TOKEN_OAUTH_TOKEN_RESPONSE_TYPE = "responsetype";

    /// <summary>
    /// Description of the log off URL parameter.
    /// </summary>
    public const string OAUTH_TOKEN_LOG_OFF_URL = "logoffurl";

    /// <summary>
    /// Description of the OAuth token totp secret parameter.
    /// </summary>
    public const string OAUTH_TOKEN_TOTP_SECRET = "totpsecret";

    /// <summary>
    /// Force the logon using the specified code.
    /// </summary>
    public const string OAUTH_TOKEN_USER_LOG_ON_CODE = "userlogoncode";

    /// <summary>
    /// Description of the password for using plain authentication.
    /// </summary>
    public const string OAUTH_TOKEN_PASSWORD = "password";

    /// <summary>
    /// Description of the OAuth token client id.
    /// </summary>
    public const string OAUTH_TOKEN_CLIENT_ID = "clientid";

    /// <summary>
    /// Description of the OAuth token client secret parameter.
    /// </summary>
    public const string OAUTH_TOKEN_CLIENT_SECRET = "clientsecret";

    /// <summary>
    /// Description of the OAuth scope parameter.
    /// </summary>
    public const string OAUTH_TOKEN_SCOPE = "scope";

    /// <summary>
    /// Description of the OAuth redirect URI parameter.
    /// </summary>
    public const string OAUTH_TOKEN_REDIRECT_URL = "redirecturl";
}
