using System.Collections.Generic;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield.OAuth.Consent;

/// <summary>
/// Twinfield consent model.
/// </summary>
public class TwinfieldConsentModel
{
    /// <summary>
    /// Gets or sets the login with different account URL.
    /// </summary>
    /// <value>
    /// The login with different account URL.
    /// </value>
    [JsonProperty("LoginWithDifferentAccountUrl")]
    public string? LoginWithDifferentAccountUrl
    {
        // Page model of the OAuth consent page; only keys named in JsonProperty are read, and
        // extra keys are ignored by default.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the consent URL.
    /// </summary>
    /// <value>
    /// The consent URL.
    /// </value>
    [JsonProperty("ConsentUrl")]
    public string? ConsentUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the anti forgery.
    /// </summary>
    /// <value>
    /// The anti forgery.
    /// </value>
    [JsonProperty("AntiForgery")]
    public AntiForgery? AntiForgery
    {
        // Null when the page model carries no token pair.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the name of the client.
    /// </summary>
    /// <value>
    /// The name of the client.
    /// </value>
    [JsonProperty("ClientName")]
    public string? ClientName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the client URL.
    /// </summary>
    /// <value>
    /// The client URL.
    /// </value>
    [JsonProperty("ClientUrl")]
    public object? ClientUrl
    {
        // ClientUrl, ClientLogoUrl, ErrorMessage and Custom are object, so any JSON value fits: a
        // string stays a string, but an object or array becomes a JToken, so callers must check
        // the type.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the client logo URL.
    /// </summary>
    /// <value>
    /// The client logo URL.
    /// </value>
    [JsonProperty("ClientLogoUrl")]
    public object? ClientLogoUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether [allow remember consent].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [allow remember consent]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("AllowRememberConsent")]
    public bool AllowRememberConsent
    {
        // Both flags read false when the key is missing; a JSON null for either throws during
        // deserialization.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets a value indicating whether to [remember consent].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [remember consent]; otherwise, <c>false</c>.
    /// </value>
    [JsonProperty("RememberConsent")]
    public bool RememberConsent
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the identity scopes.
    /// </summary>
    /// <value>
    /// The identity scopes.
    /// </value>
    [JsonProperty("IdentityScopes")]
    public List<IdentityScope>? IdentityScopes
    {
        // IdentityScopes and ResourceScopes stay null, not empty, when the key is missing; an
        // empty JSON array gives an empty list.
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the resource scopes.
    /// </summary>
    /// <value>
    /// The resource scopes.
    /// </value>
    [JsonProperty("ResourceScopes")]
    public List<ResourceScope>? ResourceScopes
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    /// <value>
    /// The error message.
    /// </value>
    [JsonProperty("ErrorMessage")]
    public object? ErrorMessage
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the request identifier.
    /// </summary>
    /// <value>
    /// The request identifier.
    /// </value>
    [JsonProperty("RequestId")]
    public string? RequestId
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the site URL.
    /// </summary>
    /// <value>
    /// The site URL.
    /// </value>
    [JsonProperty("SiteUrl")]
    public string? SiteUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the name of the site.
    /// </summary>
    /// <value>
    /// The name of the site.
    /// </value>
    [JsonProperty("SiteName")]
    public string? SiteName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the current user.
    /// </summary>
    /// <value>
    /// The current user.
    /// </value>
    [JsonProperty("CurrentUser")]
    public string? CurrentUser
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the logout URL.
    /// </summary>
    /// <value>
    /// The logout URL.
    /// </value>
    [JsonProperty("LogoutUrl")]
    public string? LogoutUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the custom.
    /// </summary>
    /// <value>
    /// The custom.
    /// </value>
    [JsonProperty("Custom")]
    public object? Custom
    {
        get;
        set;
    }
}
