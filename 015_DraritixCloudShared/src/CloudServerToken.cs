namespace Draritix.Cloud.Shared;

/// <summary>
/// HTTP header conventions for the cloud server authorization token.
/// </summary>
public static class CloudServerToken
{
    /// <summary>
    /// This is a custom header, so it is not the standard Authorization header. Its value is
    /// "Bearer " plus the token.
    /// </summary>
    public const string HeaderName = "X-Draritix-Cloud-Server-Authorization";

    /// <summary>
    /// The trailing space is part of the prefix. Strip the whole prefix before reading the token.
    /// </summary>
    public const string BearerPrefix = "Bearer ";
}
