/*
 * Writes trace entries when the Crypto licensing engine raises its runtime, lease, heartbeat,
 * evaluation/custom info and machine code events, and keeps a per-event-kind tally of how often
 * each fired and when it last did. Each handler builds its own GlobalState and ExecutionOptions
 * from its own name, writes one License-tagged Info line for the event, then calls
 * TraceEventStatistics before updating its own timestamp and counter. TraceEventStatistics reads
 * the shared static last-time/count fields and, at most once per 300-second window, writes a
 * summary block for every event kind seen so far. Because the counters are updated after the
 * summary call, a summary reflects the events before the one that triggered it.
 */
namespace Draritix.Basics
{
    using Draritix.Basics;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Representation of the licence system implementation of Crypto licensing.
    /// </summary>
    internal partial class CryptoLicensingLicenceSystem : ILicenceSystem
    {
        /// <summary>
        /// Writes a summary of all tracked licence events, but only when more than 300 seconds have
        /// passed since lastEventUtc. It is driven entirely by the event handlers below, which call
        /// it on every event, so the summary appears on the first event after a quiet window rather
        /// than on a timer. For example, with 301 seconds elapsed the block is written and the
        /// window restarts. With exactly 300 seconds the strict greater-than test fails and nothing
        /// is written.
        /// </summary>
        static void TraceEventStatistics(
            GlobalState owner,
            ExecutionOptions executionOptions,
            [CallerMemberName] string callerMemberName = null)
        {
            // Captured once so that both elapsed-time checks and the final lastEventUtc assignment
            // use the same instant; reading the clock again later would shift the next window by
            // however long the tracing took.
            var now = DateTime.UtcNow;

            // Cheap test outside the lock, so the common case of an event inside the 300-second
            // window returns without contending for the lock at all.
            if ((now - lastEventUtc).TotalSeconds > 300)
            {
                // The licenseKeyAdditionForTesting object serves as the monitor here, so this
                // block is serialised against any other code that locks the same object.
                lock (licenseKeyAdditionForTesting)
                {
                    // Re-tested under the lock: two events arriving together can both pass the
                    // outer test, and only the first to enter updates lastEventUtc, which makes
                    // the second see a fresh window and skip the duplicate summary.
                    if ((now - lastEventUtc).TotalSeconds > 300)
                    {
                        // Header line that groups the following statistics lines in the trace
                        // output.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            "*** Crypto license event statistics ***",
                            "itgensln111",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.License);

                        // Unlike the event lines below, this one is written on every summary with
                        // no HasValue guard, so it appears even when the interpolated field holds
                        // no value.
                        DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Initialized: {unableToConnectDueToLimitEndUtc}",
                            "itgensln122",
                            LoggingLevel.Info,
                            null,
                            null,
                            null,
                            null,
                            LoggingTags.License);

                        // Each event kind is reported only when its last-seen timestamp has a
                        // value, i.e. after its handler has run at least once; kinds that never
                        // fired produce no line at all.
                        if (lastRunTimeExceededUtc.HasValue)
                        {
                            // The count shown is how many times the run time exceeded handler had
                            // completed before this summary, since the handler increments it after
                            // calling TraceEventStatistics.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last runtime exceeded #{countRunTimeExceeded}: {lastRunTimeExceededUtc}",
                                "itgensln112",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Same pattern for lease expiry: line emitted only once
                        // CryptoLicense_LeaseExpired has recorded a timestamp.
                        if (lastLeaseExpiredUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last license lease expired #{countLeaseExpired}: {lastLeaseExpiredUtc}",
                                "itgensln113",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Heartbeat statistics follow the same rule; with a regular floating
                        // heartbeat this is the kind most likely to be present in every summary.
                        if (lastFloatingHeartBeatUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last floating heart beat #{countFloatingHeartBeat}: {lastFloatingHeartBeatUtc}",
                                "itgensln114",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Cumulative run time exceeded is tracked separately from the plain run
                        // time exceeded event above, with its own timestamp and counter.
                        if (lastCumulativeRunTimeExceededUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last cumulative runtime exceeded #{countCumulativeRunTimeExceeded}: {lastCumulativeRunTimeExceededUtc}",
                                "itgensln115",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // The four save/load info kinds each keep independent counters, so a
                        // summary can show, say, three saves of evaluation info and zero custom
                        // info loads (the latter simply absent).
                        if (lastSaveEvaluationInfoUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on save evaluation info #{countSaveEvaluationInfo}: {lastSaveEvaluationInfoUtc}",
                                "itgensln116",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        if (lastSaveCustomInfoUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on save custom info #{countSaveCustomInfo}: {lastSaveCustomInfoUtc}",
                                "itgensln117",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Load-side evaluation info statistics, set by
                        // CryptoLicense_OnLoadEvaluationInfo.
                        if (lastLoadEvaluationInfoUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on load evaluation info #{countLoadEvaluationInfo}: {lastLoadEvaluationInfoUtc}",
                                "itgensln118",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        if (lastLoadCustomInfoUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on load custom info #{countLoadCustomInfo}: {lastLoadCustomInfoUtc}",
                                "itgensln119",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Machine code validation statistics, set by
                        // CryptoLicense_OnIsMachineCodeValid each time the engine asks for a
                        // validity check.
                        if (lastIsMachineCodeValidUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on is machine code valid #{countIsMachineCodeValid}: {lastIsMachineCodeValidUtc}",
                                "itgensln120",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Local machine code retrieval statistics, set by
                        // CryptoLicense_OnGetLocalMachineCode.
                        if (lastGetLocalMachineCodeUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on get local machine code #{countGetLocalMachineCode}: {lastGetLocalMachineCodeUtc}",
                                "itgensln121",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Reports the lastInitWebRequestUtc and countInitWebRequest pair under its
                        // own message id.
                        if (lastInitWebRequestUtc.HasValue)
                        {
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Last on get local machine code #{countInitWebRequest}: {lastInitWebRequestUtc}",
                                "itgensln123",
                                LoggingLevel.Info,
                                null,
                                null,
                                null,
                                null,
                                LoggingTags.License);
                        }

                        // Updated last and only inside the inner check, so the next summary waits
                        // another full 300 seconds counted from this one.
                        lastEventUtc = now;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for the engine's run time exceeded event; sender and the event arguments are not
        /// read, only the fact that the event fired is recorded.
        /// </summary>
        static void CryptoLicense_RunTimeExceeded(object sender, EventArgs e)
        {
            // Each handler builds a fresh GlobalState tagged with its own method name, so trace
            // entries from different events are distinguishable by their context.
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_RunTimeExceeded)
                );

            // Default execution options for that state; the same argument pattern is used by every
            // handler in this class.
            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_RunTimeExceeded));

            // Logged before the statistics call, so the event's own line appears just ahead of any
            // summary block it triggers.
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Crypto license engine runtime exceeded.",
                "itgensln107",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            // Called before this event's timestamp and count are updated, so a summary triggered
            // here does not yet include this occurrence.
            TraceEventStatistics(globalState, executionOptions);

            // Setting the timestamp makes this event kind appear in every later summary from now
            // on.
            lastRunTimeExceededUtc = DateTime.UtcNow;

            // One increment per handled event; the value is only reported, never reset, by the
            // shown code.
            countRunTimeExceeded++;
        }

        /// <summary>
        /// Lease expiry handler; identical flow to the run time handler, feeding
        /// lastLeaseExpiredUtc and countLeaseExpired.
        /// </summary>
        static void CryptoLicense_LeaseExpired(object sender, EventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_LeaseExpired)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_LeaseExpired));

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Crypto license engine lease expired.",
                "itgensln108",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            TraceEventStatistics(globalState, executionOptions);

            lastLeaseExpiredUtc = DateTime.UtcNow;

            countLeaseExpired++;
        }

        /// <summary>
        /// Floating heartbeat handler; the FloatingHeartBeatEventArgs are not inspected, only the
        /// occurrence is traced and counted.
        /// </summary>
        static void CryptoLicense_FloatingHeartBeat(object sender, LogicNP.CryptoLicensing.FloatingHeartBeatEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_FloatingHeartBeat)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_FloatingHeartBeat));

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Crypto license engine floating heart beat.",
                "itgensln109",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            TraceEventStatistics(globalState, executionOptions);

            lastFloatingHeartBeatUtc = DateTime.UtcNow;

            countFloatingHeartBeat++;
        }

        /// <summary>
        /// Cumulative run time handler; recorded separately from CryptoLicense_RunTimeExceeded even
        /// though the flow is the same.
        /// </summary>
        static void CryptoLicense_CumulativeRunTimeExceeded(object sender, EventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_CumulativeRunTimeExceeded)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_CumulativeRunTimeExceeded));

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "Crypto license engine cumulative run time exceeded.",
                "itgensln110",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            TraceEventStatistics(globalState, executionOptions);

            lastCumulativeRunTimeExceededUtc = DateTime.UtcNow;

            countCumulativeRunTimeExceeded++;
        }

        /// <summary>
        /// Handles the engine's save evaluation info event and traces the payload size together
        /// with the Handled flag as they are when this handler runs.
        /// </summary>
        static void CryptoLicense_OnSaveEvaluationInfo(object sender, LogicNP.CryptoLicensing.LoadSaveEvaluationInfoEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_OnSaveEvaluationInfo)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_OnSaveEvaluationInfo));

            // e.Data?.Length yields null when Data is null, so the N0 size part is left empty
            // instead of throwing; the same nullable length is also passed as the numeric trace
            // argument.
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Crypto license engine save evaluation info: {e.Data?.Length:N0} bytes (handled: {e.Handled}).",
                "itgensln102",
                LoggingLevel.Info,
                null,
                null,
                null,
                e.Data?.Length,
                LoggingTags.License);

            // Statistics are checked after logging the size, so the summary shows the save count
            // as it was before this call.
            TraceEventStatistics(globalState, executionOptions);

            lastSaveEvaluationInfoUtc = DateTime.UtcNow;

            countSaveEvaluationInfo++;
        }
        
        /// <summary>
        /// Same as the evaluation info save handler, but for custom info; both share the
        /// size-and-Handled message layout with different message ids.
        /// </summary>
        static void CryptoLicense_OnSaveCustomInfo(object sender, LogicNP.CryptoLicensing.LoadSaveCustomInfoEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_OnSaveCustomInfo)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_OnSaveCustomInfo));

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Crypto license engine save custom info: {e.Data?.Length:N0} bytes (handled: {e.Handled}).",
                "itgensln101",
                LoggingLevel.Info,
                null,
                null,
                null,
                e.Data?.Length,
                LoggingTags.License);

            TraceEventStatistics(globalState, executionOptions);

            lastSaveCustomInfoUtc = DateTime.UtcNow;

            countSaveCustomInfo++;
        }
        
        /// <summary>
        /// Load-side counterpart of the evaluation info save handler; it reports the Data length
        /// and Handled values present when this handler runs.
        /// </summary>
        static void CryptoLicense_OnLoadEvaluationInfo(object sender, LogicNP.CryptoLicensing.LoadSaveEvaluationInfoEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_OnLoadEvaluationInfo)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_OnLoadEvaluationInfo));

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Crypto license engine load evaluation info: {e.Data?.Length:N0} bytes (handled: {e.Handled}).",
                "itgensln106",
                LoggingLevel.Info,
                null,
                null,
                null,
                e.Data?.Length,
                LoggingTags.License);

            TraceEventStatistics(globalState, executionOptions);

            lastLoadEvaluationInfoUtc = DateTime.UtcNow;

            countLoadEvaluationInfo++;
        }
        
        /// <summary>
        /// Load-side counterpart of the custom info save handler, using the same null-tolerant
        /// length logging.
        /// </summary>
        static void CryptoLicense_OnLoadCustomInfo(object sender, LogicNP.CryptoLicensing.LoadSaveCustomInfoEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_OnLoadCustomInfo)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_OnLoadCustomInfo));

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Crypto license engine load custom info: {e.Data?.Length:N0} bytes (handled: {e.Handled}).",
                "itgensln100",
                LoggingLevel.Info,
                null,
                null,
                null,
                e.Data?.Length,
                LoggingTags.License);

            TraceEventStatistics(globalState, executionOptions);

            lastLoadCustomInfoUtc = DateTime.UtcNow;

            countLoadCustomInfo++;
        }
        
        /// <summary>
        /// Traces a machine code validity check, showing both the local code and the code carried
        /// by the licence along with the IsValid and Handled values the event arguments hold at
        /// this point.
        /// </summary>
        static void CryptoLicense_OnIsMachineCodeValid(object sender, LogicNP.CryptoLicensing.IsMachineCodeValidEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_OnIsMachineCodeValid)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_OnIsMachineCodeValid));

            // Both byte arrays are converted to hex text first so they can be compared by eye in
            // the log line.
            string localMachineCodeReadable = Encryption.ByteArrayToHex(globalState, executionOptions, e.LocalMachineCode);
            string licenseMachineCodeReadable = Encryption.ByteArrayToHex(globalState, executionOptions, e.LicenseMachineCode);

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Crypto license engine validate machine code '{localMachineCodeReadable}' with license '{licenseMachineCodeReadable}' (valid: {e.IsValid}, handled: {e.Handled}).",
                "itgensln099",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            // As in the other handlers, statistics run before this check's timestamp and counter
            // are updated.
            TraceEventStatistics(globalState, executionOptions);

            lastIsMachineCodeValidUtc = DateTime.UtcNow;

            countIsMachineCodeValid++;
        }
        
        /// <summary>
        /// Traces the local machine code the engine obtained, rendered as hex, with the Handled
        /// flag from the event arguments.
        /// </summary>
        static void CryptoLicense_OnGetLocalMachineCode(object sender, LogicNP.CryptoLicensing.GetLocalMachineCodeEventArgs e)
        {
            var globalState = GlobalState.ForEvent(
                nameof(CryptoLicense_OnGetLocalMachineCode)
                );

            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                globalState,
                null,
                null,
                false,
                nameof(CryptoLicense_OnGetLocalMachineCode));

            // Hex text of e.MachineCode is produced through Encryption.ByteArrayToHex using this
            // handler's own state and options.
            string localMachineCodeReadable = Encryption.ByteArrayToHex(globalState, executionOptions, e.MachineCode);

            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                $"Crypto license engine get local machine code '{localMachineCodeReadable}' (handled: {e.Handled}).",
                "itgensln098",
                LoggingLevel.Info,
                null,
                null,
                null,
                null,
                LoggingTags.License);

            // Last statistics hook in the class; it follows the same order as every other handler,
            // writing the summary before updating this event's own tally.
            TraceEventStatistics(globalState, executionOptions);

            lastGetLocalMachineCodeUtc = DateTime.UtcNow;

            countGetLocalMachineCode++;
        }
    }
}
