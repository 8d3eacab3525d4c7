/*
 * Describes one store file, such as a logo, in one of two forms. File points to an entry inside a
 * ZIP package, while Content carries the bytes as base64 with FileName beside them. The class
 * attribute demands one of file or content, and the attribute on File declares it exclusive with
 * content, so an asset is meant to use just one form.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
    [JsonDocumentation(
        "A file of the store, such as a logo or a screenshot: in a ZIP package a path to a file in it, in a JSON package the file itself as base64. Never an address on another host.",
        Title = "Asset",
        RequiredOneOf = new[] { "file", "content" },
        AvailableSince = "27.1")]
    public class ApplicationPackageAsset
    {
        [JsonDocumentation(
            "Path of the file inside the ZIP package, with forward slashes and without leading slash. Only in a ZIP package; read when the field itself is absent.",
            Example = "assets/logo.svg",
            Pattern = ApplicationPackageModel.PathPattern,
            MaxLength = 400,
            ExclusiveWith = "content",
            AvailableSince = "27.1")]
        [JsonPropertyName("file")]
        public string? File { get; set; }

        [JsonDocumentation(
            "Name of the file without folder; in a JSON package next to its content, whose type its extension tells.",
            Example = "logo.svg",
            MaxLength = 240,
            AvailableSince = "27.1")]
        [JsonPropertyName("fileName")]
        public string? FileName { get; set; }

        // FileName is required alongside Content because its extension is the only type
        // information an inline asset carries.
        [JsonDocumentation(
            "Content of the file as base64, in a JSON package.",
            Format = "byte",
            Requires = "fileName",
            AvailableSince = "27.1")]
        [JsonPropertyName("content")]
        public string? Content { get; set; }
    }
}
