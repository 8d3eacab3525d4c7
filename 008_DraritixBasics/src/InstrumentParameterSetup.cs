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

    /// <param name="instrumentType">Kind of instrument.</param>
    /// <param name="displayName">Name of the instrument as shown.</param>
    /// <param name="unit">Unit, such as "ms", "bytes" or "count".</param>
    /// <param name="onlyMinimumMaximumAverage">Whether only the minimum, maximum and average of the values are reported, rather than every value.</param>
    /// <param name="immediate">Whether each value is published at once.</param>
    /// <param name="postMessage">Whether the trace message is posted as well.</param>
    public InstrumentParameterSetup(InstrumentType instrumentType, string displayName, string unit, bool onlyMinimumMaximumAverage = true, bool immediate = false, bool postMessage = false)
        : this(instrumentType, displayName, unit, Array.Empty<bool>())
    {
        OnlyMinimumMaximumAverage = onlyMinimumMaximumAverage;
        Immediate                 = immediate;
        PostMessage               = postMessage;
    }

    public bool OnlyMinimumMaximumAverage { get; } = true;

    public bool Immediate { get; }

    public bool PostMessage { get; }

    public InstrumentType Type { get; }

    public string Name { get; }

    public string Unit { get; }

    public IReadOnlyList<bool> TagFlags { get; }
}
