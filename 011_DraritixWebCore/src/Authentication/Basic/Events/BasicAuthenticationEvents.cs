namespace Draritix.Web.Core.Authentication.Basic.Events;

/// <summary>
/// Specifies events which the <see cref="BasicAuthenticationHandler" /> invokes to enable developer control over the authentication process.
/// </summary>
public class BasicAuthenticationEvents
{
    /// <summary>
    /// Gets or sets the function that is invoked when the ValidatePrincipal method is invoked.
    /// </summary>

    public Func<ValidatePrincipalContext, Task> OnValidatePrincipal { get; set; } = context => Task.CompletedTask;

    /// <summary>
    /// Invoked to validate the principal.
    /// </summary>
    public virtual Task ValidatePrincipalAsync(ValidatePrincipalContext context) => OnValidatePrincipal(context);
}
