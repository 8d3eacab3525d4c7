/*
 * Registers five meter instruments for the web core on the shared trace meter log, each tied to a
 * message code: three counters for sessions and login outcomes, and two up-down counters for free
 * throttle slots. Init does nothing when no meter log is available. Otherwise each registration
 * goes through AddSafe, and all of them use the same source name.
 */
using Draritix.Basics;
using Microsoft.Extensions.Logging;

namespace Draritix.Web.Core;

/// <summary>
/// Register performance counters for Draritix Connect Web.
/// </summary>
internal static class DraritixTraceLoggerSetup
{
    public static void Init(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // The log is read once, so the null check and every registration use the same object.
        var meters = DraritixTraceMeters.Log;

        if (meters is null)
        {
            // Without a meter log there is nowhere to register, so none of the instruments are set
            // up.
            return;
        }
        
        // Each setup maps the Quantity parameter of messages with this code to one instrument;
        // here it is a plain counter that only grows.
        meters
            .Setup
            .AddSafe(
                owner,
                executionOptions,
                "itgenasr025",
                new InstrumentMessageCodeSetup("Draritix.Web.Core")
                    {
                        Setup =
                        {
                            {
                                InstrumentParameterType.Quantity,
                                new InstrumentParameterSetup(
                                    InstrumentType.Counter, 
                                    "Sessions",
                                    "count")
                            }
                        }
                    });
        
        // Login failures and successes get separate codes and counters, so the two can be read
        // independently.
        meters
            .Setup
            .AddSafe(
                owner,
                executionOptions,
                "itgenbar016",
                new InstrumentMessageCodeSetup("Draritix.Web.Core")
                    {
                        Setup =
                        {
                            {
                                InstrumentParameterType.Quantity,
                                new InstrumentParameterSetup(
                                    InstrumentType.Counter, 
                                    "Login Failure",
                                    "count")
                            }
                        }
                    });
        
        meters
            .Setup
            .AddSafe(
                owner,
                executionOptions,
                "itgenbar017",
                new InstrumentMessageCodeSetup("Draritix.Web.Core")
                    {
                        Setup =
                        {
                            {
                                InstrumentParameterType.Quantity,
                                new InstrumentParameterSetup(
                                    InstrumentType.Counter, 
                                    "Login Success",
                                    "count")
                            }
                        }
                    });
        
        // An up-down counter can rise as well as fall, which suits a current free count like the
        // one named here; immediate is set to true and onlyMinimumMaximumAverage to false.
        meters
            .Setup
            .AddSafe(
                owner,
                executionOptions,
                "itgentmm019",
                new InstrumentMessageCodeSetup("Draritix.Web.Core")
                    {
                        Setup =
                        {
                            {
                                InstrumentParameterType.Quantity,
                                new InstrumentParameterSetup(
                                    instrumentType: InstrumentType.UpDownCounter, 
                                    displayName: "Throttle Instance-wide Current Free",
                                    unit: "count",
                                    onlyMinimumMaximumAverage: false,
                                    immediate: true)
                            }
                        }
                    });
        
        // Same instrument type as the previous setup but under its own code and with postMessage
        // set; any option not named here keeps whatever default InstrumentParameterSetup defines.
        meters
            .Setup
            .AddSafe(
                owner,
                executionOptions,
                "itgentmm029",
                new InstrumentMessageCodeSetup("Draritix.Web.Core")
                    {
                        Setup =
                        {
                            {
                                InstrumentParameterType.Quantity,
                                new InstrumentParameterSetup(
                                    instrumentType: InstrumentType.UpDownCounter, 
                                    displayName: "Application Throttles Free",
                                    unit: "count",
                                    postMessage: true,
                                    immediate: true)
                            }
                        }
                    });
    }
}
