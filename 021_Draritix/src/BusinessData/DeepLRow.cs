using System.Text.Json.Nodes;

namespace BusinessData;

/// <summary>
/// Represents a single row from DeepL.
/// </summary>
/// <param name="Json">JSON-representation.</param>
/// <param name="FileContents">Content of the file to return when exporting.</param>
internal sealed record DeepLRow(
    JsonObject Json,
    byte[]? FileContents = null
);
