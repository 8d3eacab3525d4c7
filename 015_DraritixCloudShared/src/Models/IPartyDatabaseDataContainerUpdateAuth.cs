namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Settable authentication fields for updating a data container. They cover log-on credentials
    /// with a TOTP secret, an OAuth 2 token set with client and token URL, extra authorization URL
    /// parameters, and a flag to clear credentials.
    /// </summary>
    public interface IPartyDatabaseDataContainerUpdateAuth
    {
        string UserLogOnCode { get; set; }
        string Password { get; set; }
        string TotpSecret { get; set; }
        bool ClearCredentials { get; set; }
        DateTime? TokenExpirationUtc { get; set; }
        string AuthorizationCode { get; set; }
        string AccessToken { get; set; }
        string RefreshToken { get; set; }
        string RedirectUri { get; set; }
        string ClientId { get; set; }
        string ClientSecret { get; set; }
        string TokenUrl { get; set; }
        Dictionary<string, string> AdditionalAuthorizationUrlParameters { get; set; }
    }
}
