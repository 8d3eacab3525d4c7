namespace Draritix.Basics;

/// <summary>
/// Values of HTTP 'Type' for authentication.
/// </summary>
public static class AuthenticationType
{
    /// <summary>
    /// Key/password authentication.
    /// </summary>
    public const string Basic = "Basic";

    /// <summary>
    /// Realm name.
    /// </summary>
    public const string Realm = "realm";

    /// <summary>
    /// Token authentication.
    /// </summary>
    public const string Bearer = "Bearer";
}
