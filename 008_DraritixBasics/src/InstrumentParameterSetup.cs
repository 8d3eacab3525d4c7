namespace Draritix.Basics;

/// <summary>
/// The instrument that records one parameter of a trace message.
/// </summary>
public sealed class InstrumentParameterSetup
{
    /// <param name="type">Kind of instrument.</param>
    /// <param name="name">Name of the instrument as shown.</param>
    /// <param name="unit">Unit, such as "ms", "bytes" or "count"; see <see cref="InstrumentDisplayUnits"/>.</param>
    /// <param name="tagFlags">Which properties of the message are added as tags to each measurement, in
    /// the order of the tags of the trace message.</param>
    public InstrumentParameterSetup(InstrumentType type, string name, string unit, params bool[] tagFlags)
    {
        Type     = type;
        Name     = name;
        Unit     = unit;
        TagFlags = tagFlags ?? Array.Empty<bool>();
    }

    public InstrumentType Type { get; }

    public string Name { get; }

    public string Unit { get; }

    public IReadOnlyList<bool> TagFlags { get; }
}
