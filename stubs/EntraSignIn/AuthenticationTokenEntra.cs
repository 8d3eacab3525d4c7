// Stand-in for the Microsoft Entra ID sign-in service: a sign-in service is not rebuilt here. This token never
// reaches the service, so its refresh always refuses the sign-in as expired; nothing in the build creates one.
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A sign-in token of Microsoft Entra ID, as a delayed log on hands it on.
/// </summary>
public class AuthenticationTokenEntra
{
    /// <summary>
    /// The tenant that issued the token.
    /// </summary>
    public string TenantId { get; set; }

    /// <summary>
    /// The refresh token of the sign-in.
    /// </summary>
    public string RefreshToken { get; set; }

    /// <summary>
    /// The URL where the user signs in again.
    /// </summary>
    public string AuthorizationRequestUrl { get; set; }

    /// <summary>
    /// Refreshes the token when it is about to expire; the stand-in cannot reach the sign-in service, so it refuses.
    /// </summary>
    public void RefreshMaybe(GlobalState owner, ExecutionOptions executionOptions)
    {
        throw new ValidationException(owner, executionOptions, "itgenaad185", "The sign-in service is not available; the sign-in has expired.");
    }
}
