namespace Draritix.Basics;

/// <summary>
/// The instruments that trace messages feed, set up per message code by the assemblies.
/// </summary>
public sealed class DraritixTraceMeters
{
    /// <summary>
    /// The meters of the process.
    /// </summary>
    public static DraritixTraceMeters Log { get; } = new DraritixTraceMeters();

    /// <summary>
    /// The setup of the instruments per message code.
    /// </summary>
    public Dictionary<string, InstrumentMessageCodeSetup> Setup { get; } = new Dictionary<string, InstrumentMessageCodeSetup>(StringComparer.Ordinal);
}
