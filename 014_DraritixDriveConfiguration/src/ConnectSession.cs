namespace Draritix.Drive.Configuration;

/// <summary>
/// The tokens of a sign-in with Draritix Connect: the access token, the refresh token when the issuer gave one, and
/// the moment the access token expires.
/// </summary>
public sealed record ConnectSession(string AccessToken, string? RefreshToken, DateTime ExpiresUtc);
