/*
 * Shapes a module's response to a developer-run request into a view that serialises to JSON. From
 * copies the status, content type, template flag, step name and size from an AppModuleResponse,
 * and turns the header tuples into name/value pairs in their original order. It then picks one
 * form for the body. When Binary is non-null, the body goes out as base64 and BodyText is null;
 * otherwise Text is used and BodyBase64 is null, and IsBinary records which case applies. The
 * JsonDocumentation attributes describe each property, and MetadataType carries the type's full
 * name so the JSON names its own shape.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Runs;

[JsonDocumentation("The response a module of an application built for a request run by its developer: status, content type, headers and body.", Title = "Request Run Response", AvailableSince = "27.1")]
public sealed class CloudRequestResponseView
{
    [JsonDocumentation("HTTP status code the module answered.", Example = "200", AvailableSince = "27.1")]
    [JsonPropertyName("statusCode")]
    public int StatusCode { get; init; }

    [JsonDocumentation("Content type of the body.", Example = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", AvailableSince = "27.1")]
    [JsonPropertyName("contentType")]
    public string ContentType { get; init; }

    [JsonDocumentation("Whether the module asked for the page template of Draritix Cloud around its text.", Example = "false", AvailableSince = "27.1")]
    [JsonPropertyName("useTemplate")]
    public bool UseTemplate { get; init; }

    [JsonDocumentation("Name of the step the template shows.", Example = "Overview", AvailableSince = "27.1")]
    [JsonPropertyName("stepName")]
    public string StepName { get; init; }

    [JsonDocumentation("Size of the body in bytes.", Example = "18342", AvailableSince = "27.1")]
    [JsonPropertyName("size")]
    public long Size { get; init; }

    [JsonDocumentation("Whether the body is binary, and so given as base64.", Example = "true", AvailableSince = "27.1")]
    [JsonPropertyName("isBinary")]
    public bool IsBinary { get; init; }

    [JsonDocumentation("Body as text, when it is not binary.", Example = "{\"invoices\": 37}", AvailableSince = "27.1")]
    [JsonPropertyName("bodyText")]
    public string BodyText { get; init; }

    [JsonDocumentation("Body as base64, when it is binary.", Example = "UEsDBBQAAAAIAA==", AvailableSince = "27.1")]
    [JsonPropertyName("bodyBase64")]
    public string BodyBase64 { get; init; }

    /// <summary>
    /// Expects a non-null response, since every property is read from it without a check.
    /// </summary>
    public static CloudRequestResponseView From(AppModuleResponse response)
    {
        // Size is copied from the response, not computed from the body, and the enum status is
        // cast to its number (200 stays 200). Headers [("X-A","1"),("X-A","2")] become two entries
        // with the same name, kept in that order. A null header list becomes an empty array rather
        // than null.
        var view = new CloudRequestResponseView
        {
            StatusCode = (int)response.StatusCode,
            ContentType = response.ContentType,
            Headers = response.Headers?.Select(_header => new CloudRequestNameValue { Name = _header.Item1, Value = _header.Item2 }).ToArray() ?? Array.Empty<CloudRequestNameValue>(),
            UseTemplate = response.UseTemplate,
            StepName = response.StepName,
            Size = response.Size,
            IsBinary = response.Binary != null,
            BodyText = response.Binary == null ? response.Text : null,
            BodyBase64 = response.Binary == null ? null : Convert.ToBase64String(response.Binary),
        };
        return view;
    }

    /// <summary>
    /// The property is get-only with an initializer, so it cannot be set from input and holds the
    /// full type name on every instance.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Cloud.Shared.Runs.CloudRequestResponseView, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Runs.CloudRequestResponseView", AvailableSince = "27.1")]
    [JsonPropertyName("metadataType")]
    public string MetadataType { get; } = typeof(CloudRequestResponseView).FullName;

    /// <summary>
    /// The empty-array default means a view whose headers were never set serialises an empty list
    /// instead of null.
    /// </summary>
    [JsonDocumentation("Headers the module set, in order; a name may repeat.", AvailableSince = "27.1")]
    [JsonPropertyName("headers")]
    public IReadOnlyList<CloudRequestNameValue> Headers { get; init; } = Array.Empty<CloudRequestNameValue>();
}
