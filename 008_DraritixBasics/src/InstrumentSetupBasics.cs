/*
 * Registers how the instruments for several message codes of this assembly are measured, by adding
 * one setup per code to the shared trace meters log. Each setup is tagged with the assembly name
 * and maps parameter types to an instrument kind, a display name and a unit. When no log is
 * present, nothing is registered.
 */
namespace Draritix.Basics;

/// <summary>
/// Registration of the instrument message codes of this assembly.
/// </summary>
internal static class InstrumentSetupBasics
{
    /// <summary>
    /// Registers the instrument setups with the global trace meters.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public static void Register(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The static log is read once into a local, so the null check and every registration below
        // work on the same instance even if the static value changes meanwhile.
        var meters = DraritixTraceMeters.Log;

        // With no log, the method returns without registering anything and without raising an
        // error.
        if (meters != null)
        {
            // Only the Parameter3 value of this code is recorded, as a histogram of sizes in
            // bytes; other parameter types get no instrument here.
            meters.Setup.AddSafe(owner, executionOptions, "itgencsy083", new InstrumentMessageCodeSetup("Draritix.Basics")
            {
                Setup =
                {
                    { InstrumentParameterType.Parameter3, new InstrumentParameterSetup(InstrumentType.Histogram, "IP address validation response cache size", "bytes", false, false, false, false, false, false, false, false, false, false, false) }
                }
            }, null, null);

            // One code can carry several parameter setups: here the None entry counts occurrences,
            // while the DurationMs entry adds up durations in milliseconds on a separate counter.
            meters.Setup.AddSafe(owner, executionOptions, "itgencsy224", new InstrumentMessageCodeSetup("Draritix.Basics")
            {
                Setup =
                {
                    { InstrumentParameterType.None, new InstrumentParameterSetup(InstrumentType.Counter, "Online Tips retrieved", "count", false, false, false, false, false, false, false, false, false, false, false) },
                    { InstrumentParameterType.DurationMs, new InstrumentParameterSetup(InstrumentType.Counter, "Online Tips retrieval duration", "ms", false, false, false, false, false, false, false, false, false, false, false) }
                }
            }, null, null);

            meters.Setup.AddSafe(owner, executionOptions, "itgencsy077", new InstrumentMessageCodeSetup("Draritix.Basics")
            {
                Setup =
                {
                    { InstrumentParameterType.None, new InstrumentParameterSetup(InstrumentType.Counter, "Customer Service messages sent", "count", false, false, false, false, false, false, false, false, false, false, false) }
                }
            }, null, null);

            meters.Setup.AddSafe(owner, executionOptions, "itgenlic778", new InstrumentMessageCodeSetup("Draritix.Basics")
            {
                Setup =
                {
                    { InstrumentParameterType.None, new InstrumentParameterSetup(InstrumentType.Counter, "Network configuration detection", "count", false, false, false, false, false, false, false, false, false, false, false) }
                }
            }, null, null);

            // This code has only a DurationMs entry, so sleep time is summed in milliseconds but
            // the number of occurrences is not counted.
            meters.Setup.AddSafe(owner, executionOptions, "itgentut002", new InstrumentMessageCodeSetup("Draritix.Basics")
            {
                Setup =
                {
                    { InstrumentParameterType.DurationMs, new InstrumentParameterSetup(InstrumentType.Counter, "Sleep time", "ms", false, false, false, false, false, false, false, false, false, false, false) }
                }
            }, null, null);
        }
    }
}
