namespace Draritix.Basics;

/// <summary>
/// Serializer implementation used for JSON.
/// </summary>
public enum JsonSerializerFlavour
{
    /// <summary>Uses <c>System.Text.Json</c>.</summary>
    SystemTextJson,

    /// <summary>
    /// Uses <c>Newtonsoft.Json</c>.
    /// </summary>
    NewtonsoftJson
}
