using Draritix.Basics;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

using JsonDoc = Draritix.Basics.JsonDocumentationAttribute;
using JsonExample = System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Credentials of an application client at AWS Cognito with which a product obtains its own access token to call the Draritix Data Guard. Every setting is required.
/// </summary>
[JsonDoc(title: "AWS Cognito Application Client", availableSince: "17.32")]
public class CognitoConfig
{
    /// <summary>
    /// Identifier of the application client at AWS Cognito.
    /// </summary>
    [JsonDoc(availableSince: "17.32")]
    [JsonProperty("ClientId")]
    [JsonExample("ClientId")]
    [ConfigurationKeyName("ClientId")]
    public string? ClientId
    {
        get;
        set;
    }

    /// <summary>
    /// Secret of the application client at AWS Cognito.
    /// </summary>
    [JsonDoc(format: "password", availableSince: "20.0")]
    [JsonProperty("ClientSecret")]
    [JsonExample("ClientSecret")]
    [ConfigurationKeyName("ClientSecret")]
    public string? ClientSecret
    {
        get;
        set;
    }

    /// <summary>
    /// Address of the OpenID Connect discovery document of the AWS Cognito user pool, from which the address to obtain the access token is read.
    /// </summary>
    [JsonDoc(format: "uri", availableSince: "20.0")]
    [JsonProperty("MetadataAddress")]
    [JsonExample("MetadataAddress")]
    [ConfigurationKeyName("MetadataAddress")]
    public string? MetadataAddress
    {
        get;
        set;
    }

    /// <summary>
    /// Full name of the .NET type of this object, <see cref="CognitoConfig"/>, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDoc(example: "Draritix.Cloud.Shared.Models.CognitoConfig", availableSince: "24.0")]
    [JsonProperty("MetadataType")]
    [JsonExample("MetadataType")]
    public string MetadataType { get; } = typeof(CognitoConfig).FullName!;

    /// <summary>
    /// The checks run in the order client ID, secret, metadata address. Only the first missing
    /// setting is reported, each under its own message code. Null and empty fail, but whitespace
    /// alone passes.
    /// </summary>
    public void PreflightCheck(GlobalState owner,
    ExecutionOptions executionOptions)
    {
        // Nothing else can obtain a token without the client ID, so it is checked first.
        if (string.IsNullOrEmpty(ClientId))
        {
            throw new DraritixSystemException(owner, executionOptions,
            validationCode: "itgencgf001",
            "Missing Cognito client ID in configuration.");
        }

        if (string.IsNullOrEmpty(ClientSecret))
        {
            throw new DraritixSystemException(owner, executionOptions,
            validationCode: "itgencgf002",
            "Missing Cognito client secret in configuration.");
        }

        // The address is only checked for presence here; a malformed URL still passes.
        if (string.IsNullOrEmpty(MetadataAddress))
        {
            throw new DraritixSystemException(owner, executionOptions,
            validationCode: "itgencgf003",
            "Missing Cognito metadata address URL in configuration.");
        }
    }
}
