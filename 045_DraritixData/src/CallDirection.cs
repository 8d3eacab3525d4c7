namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Indication of whether a call occurs towards or from Draritix.
/// </summary>
public enum CallDirection
{
    /// <summary>
    /// Into Draritix, from a caller.
    /// </summary>
    [JsonDocumentation("Into Draritix, from a caller.", AvailableSince="22.0")]
    Inbound,

    /// <summary>
    /// From Draritix to the data source.
    /// </summary>
    [JsonDocumentation("From Draritix to the data source.", AvailableSince="22.0")]
    Outbound
}
