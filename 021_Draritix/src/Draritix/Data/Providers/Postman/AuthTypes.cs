/*
 * Lists the authorization type strings of a Postman collection, from no authentication to OAuth
 * and NTLM.
 */
namespace Draritix.Data.Providers.Postman;

public static class AuthTypes
{
    /// <summary>
    /// All values are lower case with no separators, such as apikey.
    /// </summary>
    public const string ApiKey = "apikey";
    public const string AwsV4 = "awsv4";
    public const string Basic = "basic";
    public const string Bearer = "bearer";
    public const string Digest = "digest";
    public const string EdgeGrid = "edgegrid";
    public const string Hawk = "hawk";
    public const string NoAuth = "noauth";
    public const string OAuth1 = "oauth1";
    public const string OAuth2 = "oauth2";
    public const string Ntlm = "ntlm";
}
