using System.Text.Encodings.Web;
using System.Text.Json;

namespace Draritix.Drive.Configuration;

/// <summary>
/// How the drive writes its own JSON files: the characters of paths and texts as they are, not escaped.
/// </summary>
public static class DriveJson
{
    public static JsonSerializerOptions EncoderOptions { get; } = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
}
