using Draritix.Basics;

namespace Draritix.Data.Debugging;

/// <summary>
/// Describes what a value found in a cell is, for the Debugger Explorer to display it the way it
/// reads.
/// </summary>
public sealed class PSqlDebugRecognition
{
    /// <summary>
    /// The viewer which can display the cell.
    /// </summary>
    public string Viewer { get; set; } = "text";

    /// <summary>
    /// The name of what the value is, as the IDE shows it.
    /// </summary>
    public string Name { get; set; } = "text";

    /// <summary>
    /// The signature which was recognized, if any.
    /// </summary>
    public string? Signature { get; set; }

    /// <summary>
    /// The ways the value can be shown besides its own viewer.
    /// </summary>
    public List<string> Offers { get; set; } = [];

    /// <summary>
    /// Whether the value can be decompressed into the value it wraps.
    /// </summary>
    public bool CanDecompress { get; set; }

    /// <summary>
    /// Whether the value is a secret, which the Debugger does not decrypt.
    /// </summary>
    public bool IsSecret { get; set; }

    /// <inheritdoc />
    public override string ToString()
        => Name;
}
