using Draritix.Web.Core.Authentication.Basic.Events;
using Microsoft.AspNetCore.Authentication;

namespace Draritix.Web.Core.Authentication.Basic;

/// <summary>
/// Configuration options for <see cref="BasicAuthenticationHandler" />.
/// </summary>
public class BasicAuthenticationOptions : AuthenticationSchemeOptions
{
    /// <summary>
    /// Creates a new instance of <see cref="BasicAuthenticationOptions" />
    /// </summary>
    public BasicAuthenticationOptions()
    {
        // A non-empty default realm, because browsers key cached passwords by realm and may not
        // prompt without one.
        Realm = "Basic Realm";
            
        // Default no-op events, so the handler works even when the application registers no
        // validation.
        Events = new BasicAuthenticationEvents();
        // Defaults exist here so the handler's null checks only matter when an application clears
        // them explicitly.
        AjaxRequestOptions = new AjaxRequestOptions();
    }

    private AjaxRequestOptions _ajaxRequestOptions;

    /// <summary>
    /// Supply a <see cref="AjaxRequestOptions"/> object that represents the custom options
    /// </summary>
    public AjaxRequestOptions AjaxRequestOptions
    {
        get { return _ajaxRequestOptions; }
        set { _ajaxRequestOptions = value; }
    }


    /// <summary>
    /// The object provided by the application to process events raised by the basic authentication handler.
    /// The application may implement the interface fully, or it may create an instance of BasicAuthenticationEvents
    /// and assign delegates only for the events it wants to process.
    /// </summary>
    public new BasicAuthenticationEvents Events
    {
        // Same cast rule as the handler: only a BasicAuthenticationEvents may be assigned through
        // the base property.
        get => (BasicAuthenticationEvents)base.Events!;
        set => base.Events = value;
    }

    /// <summary>
    /// The realm is passed in the challenge response and typically shown to the user in the login prompt.
    /// </summary>
    /// <remarks>
    /// If no realm is configured, you won't be prompted to enter credentials in any browser with password caching,
    /// as the realm uniquely identifies a password cache entry.
    /// </remarks>
    public string Realm { get; set; }

}
