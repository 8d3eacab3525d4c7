namespace Draritix.Basics;

/// <summary>
/// Layout of a JSON file.
/// </summary>
public enum JsonFileKind
{
    /// <summary>One JSON object per line.</summary>
    NdjsonRecords,

    /// <summary>A single JSON document — array, object, or scalar.</summary>
    JsonDocument
}
