using System.Text.Json.Serialization;
using Draritix.Drive.Configuration;

namespace HistorySerialization
{
    /// <summary>
    /// Provides a source generated context for System.Text.Json.
    /// </summary>
    [JsonSourceGenerationOptions(UseStringEnumConverter = true)]
    [JsonSerializable(typeof(HistoryRecord), TypeInfoPropertyName = "HistoryRecordTypeInfo")]
    internal sealed partial class HistoryRecordJsonContext : JsonSerializerContext
    {
    }
}
