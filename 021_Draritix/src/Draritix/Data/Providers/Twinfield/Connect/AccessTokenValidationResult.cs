using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield.Connect;

/// <summary>
/// Access token verification result.
/// </summary>
public class AccessTokenValidationResult
{
    /// <summary>
    /// The issuer.
    /// </summary>
    [JsonProperty("iss")]
    public string? Issuer
    {
        // Each claim is matched by the JSON key in JsonProperty, not by the property name, so
        // renaming a property leaves reading intact.
        get;
        set;
    }

    /// <summary>
    /// The audience
    /// </summary>
    [JsonProperty("aud")]
    public string? Audience
    {
        get;
        set;
    }

    /// <summary>
    /// The expiration.
    /// </summary>
    [JsonProperty("exp")]
    public string? Expiration
    {
        // Time claims such as exp, nbf and auth_time are kept as raw text; a numeric JSON value
        // arrives as its digits, and callers must parse it themselves.
        get;
        set;
    }

    /// <summary>
    /// The not before.
    /// </summary>
    [JsonProperty("nbf")]
    public string? NotBefore
    {
        get;
        set;
    }

    /// <summary>
    /// The client ID.
    /// </summary>
    [JsonProperty("client_id")]
    public string? ClientId
    {
        get;
        set;
    }

    /// <summary>
    /// The scopes.
    /// </summary>
    [JsonProperty("scope")]
    public string[]? Scopes
    {
        // The scope claim must arrive as a JSON array; a single string value here makes the whole
        // deserialization fail.
        get;
        set;
    }

    /// <summary>
    /// The subject.
    /// </summary>
    [JsonProperty("sub")]
    public string? Subject
    {
        get;
        set;
    }

    /// <summary>
    /// The authentication time.
    /// </summary>
    [JsonProperty("auth_time")]
    public string? AuthTime
    {
        get;
        set;
    }

    /// <summary>
    /// The IDP.
    /// </summary>
    [JsonProperty("idp")]
    public string? Idp
    {
        get;
        set;
    }

    /// <summary>
    /// The Twinfield organisation user code.
    /// </summary>
    [JsonProperty("twf.organisationUserCode")]
    public string? TwfOrganisationUserCode
    {
        // The dot belongs to the key itself; Newtonsoft.Json does not treat it as a path into a
        // nested object.
        get;
        set;
    }

    /// <summary>
    /// The Twinfield organisation ID.
    /// </summary>
    [JsonProperty("twf.organisationId")]
    public string? TwfOrganisationId
    {
        get;
        set;
    }

    /// <summary>
    /// The Twinfield organisation code.
    /// </summary>
    [JsonProperty("twf.organisationCode")]
    public string? TwfOrganisationCode
    {
        get;
        set;
    }

    /// <summary>
    /// The Twinfield cluster URL.
    /// </summary>
    [JsonProperty("twf.clusterUrl")]
    public string? TwfClusterUrl
    {
        get;
        set;
    }

    /// <summary>
    /// The authentication methods references.
    /// </summary>
    [JsonProperty("amr")]
    public string? AuthenticationMethodsReferences
    {
        get;
        set;
    }
}
