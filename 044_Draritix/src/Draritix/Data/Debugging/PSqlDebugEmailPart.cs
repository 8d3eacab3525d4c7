namespace Draritix.Data.Debugging;

/// <summary>
/// A part of an e-mail message shown by the PSQL debugger.
/// </summary>
public sealed class PSqlDebugEmailPart
{
    /// <summary>
    /// Content type of the part, without its parameters.
    /// </summary>
    public string ContentType { get; init; }

    /// <summary>
    /// File name of the part; null when it has none.
    /// </summary>
    public string? Name { get; init; }

    /// <summary>
    /// Content of the part, decoded.
    /// </summary>
    public byte[] Content { get; init; }
}
