namespace Draritix.Cloud.Shared;

/// <summary>
/// The result category of a connect-user token request.
/// </summary>
public enum ConnectUserTokenOutcome
{
    /// <summary>
    /// Refused and Unavailable let callers tell a denial apart from a service that could not be
    /// reached.
    /// </summary>
    Issued,
    Refused,
    Unavailable
}
