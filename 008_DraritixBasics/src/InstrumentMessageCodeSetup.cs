namespace Draritix.Basics;

/// <summary>
/// The instruments fed by the trace messages of one message code: per parameter of the message,
/// the instrument that records its value.
/// </summary>
public sealed class InstrumentMessageCodeSetup
{
    /// <param name="meterName">Name of the meter of the instruments, such as the assembly name.</param>
    public InstrumentMessageCodeSetup(string meterName)
    {
        MeterName = meterName;
    }

    public string MeterName { get; }

    /// <summary>
    /// The instrument per parameter of the message; <see cref="InstrumentParameterType.None"/>
    /// counts the messages themselves.
    /// </summary>
    public Dictionary<InstrumentParameterType, InstrumentParameterSetup> Setup { get; } = new Dictionary<InstrumentParameterType, InstrumentParameterSetup>();
}
