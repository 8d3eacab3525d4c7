namespace Draritix.Basics;

/// <summary>
/// A payload carried in a JSON envelope that names its own .NET type, so a reader knows what
/// shape the JSON has.
/// </summary>
public interface IJsonEnvelopeTag
{
    /// <summary>
    /// Full name of the .NET type of the payload.
    /// </summary>
    string MetadataType { get; }
}
