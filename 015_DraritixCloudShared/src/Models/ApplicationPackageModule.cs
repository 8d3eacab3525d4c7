/*
 * Models one module of an application package, bound by System.Text.Json with camelCase names and
 * JsonDocumentation limits on each property. Source code uses the same two forms as the
 * application's long texts: a JsonElement? string or array of lines, or a relative path inside a
 * ZIP package.
 */
using Draritix.Basics;

using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

[JsonDocumentation(
    "A module of the application, matched by code on import; a module of the application missing from the"
        + " package stays.",
    Title = "Module",
    AvailableSince = "27.1")]
public class ApplicationPackageModule
{
    [JsonDocumentation(
        "Code of the module, unique within the application; its address is modules/<code> of a run.",
        Required = true,
        Example = "start",
        MinLength = 1,
        AvailableSince = "27.1")]
    [JsonPropertyName("code")]
    public string? Code { get; set; }

    [JsonDocumentation(
        "Description of the module.",
        AvailableSince = "27.1")]
    [JsonPropertyName("description")]
    public string? Description { get; set; }

    /// <summary>
    /// A plain string, unlike the application's documentation, so an array of lines here makes
    /// System.Text.Json throw when deserializing.
    /// </summary>
    [JsonDocumentation(
        "Documentation of the module.",
        ExclusiveWith = "documentationFile",
        AvailableSince = "27.1")]
    [JsonPropertyName("documentation")]
    public string? Documentation { get; set; }

    [JsonDocumentation(
        "Path of the documentation in the ZIP package. Only in a ZIP package; read when the field itself is"
            + " absent.",
        Pattern = @"^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$",
        MaxLength = 400,
        AvailableSince = "27.1")]
    [JsonPropertyName("documentationFile")]
    public string? DocumentationFile { get; set; }

    /// <summary>
    /// Required and nullable at once, so a missing "language" deserializes to null.
    /// </summary>
    [JsonDocumentation(
        "Code of the language of the module, matched ignoring case: psql, html, css, javascript, json,"
            + " xml or text.",
        Required = true,
        Example = "psql",
        AvailableSince = "27.1")]
    [JsonPropertyName("language")]
    public string? Language { get; set; }

    /// <summary>
    /// A non-nullable bool, so a module that leaves out "executable" reads as false and cannot be
    /// opened by its address.
    /// </summary>
    [JsonDocumentation(
        "Whether the module can be opened by its address; false for a module only included by others,"
            + " such as a style sheet.",
        AvailableSince = "27.1")]
    [JsonPropertyName("executable")]
    public bool Executable { get; set; }

    /// <summary>
    /// A missing property leaves null, the case where sourceCodeFile applies; check ValueKind
    /// before treating the element as text.
    /// </summary>
    [JsonDocumentation(
        "Source code of the module. A string, or an array of strings joined by line breaks, so a diff"
            + " shows one changed line.",
        TextLines = true,
        ExclusiveWith = "sourceCodeFile",
        AvailableSince = "27.1")]
    [JsonPropertyName("sourceCode")]
    public JsonElement? SourceCode { get; set; }

    [JsonDocumentation(
        "Path of the source code in the ZIP package. Only in a ZIP package; read when the field itself is"
            + " absent.",
        Example = "modules/start.sql",
        Pattern = @"^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$",
        MaxLength = 400,
        AvailableSince = "27.1")]
    [JsonPropertyName("sourceCodeFile")]
    public string? SourceCodeFile { get; set; }
}
