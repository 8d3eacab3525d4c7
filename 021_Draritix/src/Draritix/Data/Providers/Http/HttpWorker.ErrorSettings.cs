/*
 * Exposes the HTTP error settings held on `config` as get and set handlers. These cover the on/off
 * switches and percentages for simulated errors, the per-status-code ignore flags, and the retry,
 * sleep and timeout values for invalid JSON, empty answers, name resolution and downloads. Every
 * getter returns one member of `config` and every setter overwrites one, so all handlers share
 * that object and a value set through any setter is what the matching getter returns next. The
 * owner, execution options and step arguments give each handler the same call shape, but no result
 * here depends on them. Getters whose names contain Default read a member apart from the current
 * value and have no setter in this class. No setter checks or clamps its input, and no call order
 * is required.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

public static partial class HttpWorker
{
    private sealed partial class AttributeHandlers
    {
        /// <summary>
        /// Reads the on/off switch for simulated timeouts; its percentage is a separate setting.
        /// </summary>
        internal bool GetSimulateHttpTimeoutErrors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          // Reads straight from config with no fallback to a default, so the result reflects the
          // latest SetSimulateHttpTimeoutErrors call.
          return
                config.SimulateHttpTimeoutErrors;
        }

        /// <summary>
        /// Turns simulated timeouts on or off without touching the stored timeout percentage, so
        /// enabling the switch while that percentage is 0 leaves it at 0.
        /// </summary>
        internal void SetSimulateHttpTimeoutErrors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttpTimeoutErrors
            )
        {
            // Plain overwrite where the last call wins; passing false keeps the stored percentage
            // for a later re-enable.
            config.SimulateHttpTimeoutErrors
                =
               simulateHttpTimeoutErrors;
        }

        /// <summary>
        /// Returns the stored timeout percentage whether or not the switch is on, so a nonzero
        /// result alone does not show that timeouts are being simulated.
        /// </summary>
        internal ushort GetSimulateHttpTimeoutPercentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          // The ushort type bounds the result to 0 through 65535; nothing in this class narrows it
          // to 0 through 100.
          return
                config.SimulateHttpTimeoutPercentage;
        }

        /// <summary>
        /// Stores a new timeout percentage and leaves the on/off switch as it was; for example, 25
        /// is stored as 25 while the switch stays false.
        /// </summary>
        internal void SetSimulateHttpTimeoutPercentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttpTimeoutPercentage
            )
        {
            // Values above 100 are kept unchanged, so storing 150 makes the getter return 150.
            config.SimulateHttpTimeoutPercentage
                =
               simulateHttpTimeoutPercentage;
        }

        /// <summary>
        /// Mirrors the timeout switch for simulated protocol errors but reads its own member of
        /// config, so the two simulations toggle independently.
        /// </summary>
        internal bool GetSimulateHttpProtocolErrors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttpProtocolErrors;
        }

        /// <summary>
        /// Changes only the protocol switch, so enabling protocol errors neither disables timeouts
        /// nor alters either percentage.
        /// </summary>
        internal void SetSimulateHttpProtocolErrors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttpProtocolErrors
            )
        {
            // Both true and false are stored as given; no other config member is written.
            config.SimulateHttpProtocolErrors
                =
               simulateHttpProtocolErrors;
        }

        /// <summary>
        /// Protocol-error percentage, kept apart from the timeout percentage; both can be nonzero
        /// together, and nothing here requires their sum to stay at or below 100.
        /// </summary>
        internal ushort GetSimulateHttpProtocolPercentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttpProtocolPercentage;
        }

        /// <summary>
        /// Overwrites only the protocol percentage; 0 is stored like any other value.
        /// </summary>
        internal void SetSimulateHttpProtocolPercentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttpProtocolPercentage
            )
        {
            // With ushort as the type, negative input cannot reach config, but every value up to
            // 65535 can.
            config.SimulateHttpProtocolPercentage
                =
               simulateHttpProtocolPercentage;
        }

        /// <summary>
        /// Read-only counterpart of GetIgnoreHttp400Errors that reads a different member, so
        /// SetIgnoreHttp400Errors never changes what this returns.
        /// </summary>
        internal bool GetIgnoreHttp400ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp400ErrorsDefault;
        }

        /// <summary>
        /// Current 400 flag, which can differ from the default once SetIgnoreHttp400Errors has
        /// stored another value.
        /// </summary>
        internal bool GetIgnoreHttp400Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp400Errors;
        }

        /// <summary>
        /// Passing the result of GetIgnoreHttp400ErrorsDefault here makes the current flag equal
        /// the default again.
        /// </summary>
        internal void SetIgnoreHttp400Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp400Errors
            )
        {
            // Only the 400 flag changes; the flags for other status codes keep their values.
            config.IgnoreHttp400Errors
                =
               ignoreHttp400Errors;
        }

        /// <summary>
        /// Same split between default and current value as the 400 handlers, applied to status 401;
        /// the default member is only read in this class.
        /// </summary>
        internal bool GetIgnoreHttp401ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp401ErrorsDefault;
        }

        /// <summary>
        /// Returns whatever SetIgnoreHttp401Errors last stored, independent of the 400 and 403
        /// flags.
        /// </summary>
        internal bool GetIgnoreHttp401Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp401Errors;
        }

        /// <summary>
        /// Changes only the 401 flag, so ignoring 401 does not make any other 4xx code ignored.
        /// </summary>
        internal void SetIgnoreHttp401Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp401Errors
            )
        {
            config.IgnoreHttp401Errors
                =
               ignoreHttp401Errors;
        }

        /// <summary>
        /// Default flag for status 402, read from its own config member and not written by any
        /// handler here.
        /// </summary>
        internal bool GetIgnoreHttp402ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp402ErrorsDefault;
        }

        /// <summary>
        /// Current 402 flag; each status code has its own member and none is derived from another.
        /// </summary>
        internal bool GetIgnoreHttp402Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp402Errors;
        }

        /// <summary>
        /// Overwrites the 402 flag alone; repeating a call with the same value leaves state as it
        /// was.
        /// </summary>
        internal void SetIgnoreHttp402Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp402Errors
            )
        {
            config.IgnoreHttp402Errors
                =
               ignoreHttp402Errors;
        }

        /// <summary>
        /// Default for status 403; comparing it with GetIgnoreHttp403Errors shows whether the
        /// current flag has been changed away from it.
        /// </summary>
        internal bool GetIgnoreHttp403ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp403ErrorsDefault;
        }

        /// <summary>
        /// Current 403 flag, read from the same member that SetIgnoreHttp403Errors writes.
        /// </summary>
        internal bool GetIgnoreHttp403Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp403Errors;
        }

        /// <summary>
        /// A value stored here is exactly what GetIgnoreHttp403Errors returns next, because both
        /// touch one member.
        /// </summary>
        internal void SetIgnoreHttp403Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp403Errors
            )
        {
            config.IgnoreHttp403Errors
                =
               ignoreHttp403Errors;
        }

        /// <summary>
        /// Default for status 404, kept apart from the current flag so it survives any number of
        /// SetIgnoreHttp404Errors calls.
        /// </summary>
        internal bool GetIgnoreHttp404ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp404ErrorsDefault;
        }

        /// <summary>
        /// Current 404 flag, returned without consulting the default.
        /// </summary>
        internal bool GetIgnoreHttp404Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp404Errors;
        }

        /// <summary>
        /// Setting the 404 flag leaves the simulation switch for every code untouched; ignoring and
        /// simulating are separate members.
        /// </summary>
        internal void SetIgnoreHttp404Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp404Errors
            )
        {
            config.IgnoreHttp404Errors
                =
               ignoreHttp404Errors;
        }

        /// <summary>
        /// Default for status 422; like the other default getters, it only reads config.
        /// </summary>
        internal bool GetIgnoreHttp422ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp422ErrorsDefault;
        }

        /// <summary>
        /// Current 422 flag as last stored by SetIgnoreHttp422Errors.
        /// </summary>
        internal bool GetIgnoreHttp422Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp422Errors;
        }

        /// <summary>
        /// Overwrites only the 422 flag; passing the default getter's result restores the default.
        /// </summary>
        internal void SetIgnoreHttp422Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp422Errors
            )
        {
            config.IgnoreHttp422Errors
                =
               ignoreHttp422Errors;
        }

        /// <summary>
        /// Default for status 429, separate from both the current 429 flag and the 429 simulation
        /// settings.
        /// </summary>
        internal bool GetIgnoreHttp429ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp429ErrorsDefault;
        }

        /// <summary>
        /// Current 429 flag; it can be true while GetSimulateHttp429Errors is also true, since they
        /// are different members.
        /// </summary>
        internal bool GetIgnoreHttp429Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp429Errors;
        }

        /// <summary>
        /// Stores the 429 flag unchanged; no other flag is adjusted along with it.
        /// </summary>
        internal void SetIgnoreHttp429Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp429Errors
            )
        {
            config.IgnoreHttp429Errors
                =
               ignoreHttp429Errors;
        }

        /// <summary>
        /// Default for status 500, the first of the 5xx codes given its own default, current value
        /// and setter here.
        /// </summary>
        internal bool GetIgnoreHttp500ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp500ErrorsDefault;
        }

        /// <summary>
        /// Current 500 flag, independent of the 502 and 503 flags.
        /// </summary>
        internal bool GetIgnoreHttp500Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp500Errors;
        }

        /// <summary>
        /// Changes only the 500 flag, so ignoring 500 does not cover 502 or 503.
        /// </summary>
        internal void SetIgnoreHttp500Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp500Errors
            )
        {
            config.IgnoreHttp500Errors
                =
               ignoreHttp500Errors;
        }

        /// <summary>
        /// Default for status 502, read from its own member of config.
        /// </summary>
        internal bool GetIgnoreHttp502ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp502ErrorsDefault;
        }

        /// <summary>
        /// Current 502 flag as last written by SetIgnoreHttp502Errors.
        /// </summary>
        internal bool GetIgnoreHttp502Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp502Errors;
        }

        /// <summary>
        /// Overwrites the 502 flag; true and false are both accepted without checks.
        /// </summary>
        internal void SetIgnoreHttp502Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp502Errors
            )
        {
            config.IgnoreHttp502Errors
                =
               ignoreHttp502Errors;
        }

        /// <summary>
        /// Default for status 503; calling SetIgnoreHttp503Errors never alters it.
        /// </summary>
        internal bool GetIgnoreHttp503ErrorsDefault
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp503ErrorsDefault;
        }

        /// <summary>
        /// Current 503 flag, returned without comparing it to the default.
        /// </summary>
        internal bool GetIgnoreHttp503Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.IgnoreHttp503Errors;
        }

        /// <summary>
        /// Only the 503 flag is written; the flags for the other codes keep their values.
        /// </summary>
        internal void SetIgnoreHttp503Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              ignoreHttp503Errors
            )
        {
            config.IgnoreHttp503Errors
                =
               ignoreHttp503Errors;
        }

        /// <summary>
        /// Switch for simulated 400 responses, stored apart from the ignore flag for the same code,
        /// so both can be true at once.
        /// </summary>
        internal bool GetSimulateHttp400Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp400Errors;
        }

        /// <summary>
        /// Setting true leaves the stored 400 percentage unchanged, so that percentage keeps its
        /// last value.
        /// </summary>
        internal void SetSimulateHttp400Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp400Errors
            )
        {
            config.SimulateHttp400Errors
                =
               simulateHttp400Errors;
        }

        /// <summary>
        /// Switch for simulated 401 responses; it has no default getter in this class, so only the
        /// current value can be read.
        /// </summary>
        internal bool GetSimulateHttp401Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp401Errors;
        }

        /// <summary>
        /// Overwrites the 401 switch alone; the 400 and 403 switches keep their values.
        /// </summary>
        internal void SetSimulateHttp401Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp401Errors
            )
        {
            config.SimulateHttp401Errors
                =
               simulateHttp401Errors;
        }

        /// <summary>
        /// Switch for simulated 403 responses, independent of GetIgnoreHttp403Errors.
        /// </summary>
        internal bool GetSimulateHttp403Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp403Errors;
        }

        /// <summary>
        /// Stores the 403 switch; its percentage lives in a separate member set by
        /// SetSimulateHttp403Percentage.
        /// </summary>
        internal void SetSimulateHttp403Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp403Errors
            )
        {
            config.SimulateHttp403Errors
                =
               simulateHttp403Errors;
        }

        /// <summary>
        /// Switch for simulated 408 responses, read from its own config member.
        /// </summary>
        internal bool GetSimulateHttp408Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp408Errors;
        }

        /// <summary>
        /// Changes only the 408 switch; the percentage for 408 is untouched.
        /// </summary>
        internal void SetSimulateHttp408Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp408Errors
            )
        {
            config.SimulateHttp408Errors
                =
               simulateHttp408Errors;
        }

        /// <summary>
        /// Switch for simulated 429 responses, separate from the 429 ignore flag and its default.
        /// </summary>
        internal bool GetSimulateHttp429Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp429Errors;
        }

        /// <summary>
        /// Overwrites the 429 switch; any stored 429 percentage stays as it was.
        /// </summary>
        internal void SetSimulateHttp429Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp429Errors
            )
        {
            config.SimulateHttp429Errors
                =
               simulateHttp429Errors;
        }

        /// <summary>
        /// Switch for simulated 500 responses.
        /// </summary>
        internal bool GetSimulateHttp500Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp500Errors;
        }

        /// <summary>
        /// Changes only the 500 switch, leaving the 502 through 524 switches as they were.
        /// </summary>
        internal void SetSimulateHttp500Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp500Errors
            )
        {
            config.SimulateHttp500Errors
                =
               simulateHttp500Errors;
        }

        /// <summary>
        /// Switch for simulated 502 responses, independent of the 502 ignore flag.
        /// </summary>
        internal bool GetSimulateHttp502Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp502Errors;
        }

        /// <summary>
        /// Stores the 502 switch as given; both true and false are accepted.
        /// </summary>
        internal void SetSimulateHttp502Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp502Errors
            )
        {
            config.SimulateHttp502Errors
                =
               simulateHttp502Errors;
        }

        /// <summary>
        /// Switch for simulated 503 responses.
        /// </summary>
        internal bool GetSimulateHttp503Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp503Errors;
        }

        /// <summary>
        /// Overwrites only the 503 switch; the 503 percentage is set through its own handler.
        /// </summary>
        internal void SetSimulateHttp503Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp503Errors
            )
        {
            config.SimulateHttp503Errors
                =
               simulateHttp503Errors;
        }

        /// <summary>
        /// Switch for simulated 504 responses, which has no ignore flag among these handlers.
        /// </summary>
        internal bool GetSimulateHttp504Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp504Errors;
        }

        /// <summary>
        /// Stores the 504 switch without touching its percentage.
        /// </summary>
        internal void SetSimulateHttp504Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp504Errors
            )
        {
            config.SimulateHttp504Errors
                =
               simulateHttp504Errors;
        }

        /// <summary>
        /// Switch for simulated 522 responses, read from its own member.
        /// </summary>
        internal bool GetSimulateHttp522Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp522Errors;
        }

        /// <summary>
        /// Changes only the 522 switch.
        /// </summary>
        internal void SetSimulateHttp522Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp522Errors
            )
        {
            config.SimulateHttp522Errors
                =
               simulateHttp522Errors;
        }

        /// <summary>
        /// Switch for simulated 524 responses, the last code with a switch in this class.
        /// </summary>
        internal bool GetSimulateHttp524Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp524Errors;
        }

        /// <summary>
        /// Overwrites the 524 switch; every other simulation setting keeps its value.
        /// </summary>
        internal void SetSimulateHttp524Errors
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              simulateHttp524Errors
            )
        {
            config.SimulateHttp524Errors
                =
               simulateHttp524Errors;
        }

        /// <summary>
        /// Percentage paired with the 400 switch, readable even while that switch is off.
        /// </summary>
        internal ushort GetSimulateHttp400Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp400Percentage;
        }

        /// <summary>
        /// Stores the 400 percentage unclamped, so 0 and values above 100 are kept as passed.
        /// </summary>
        internal void SetSimulateHttp400Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp400Percentage
            )
        {
            config.SimulateHttp400Percentage
                =
               simulateHttp400Percentage;
        }

        /// <summary>
        /// Percentage paired with the 401 switch, bounded only by ushort to 0 through 65535.
        /// </summary>
        internal ushort GetSimulateHttp401Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp401Percentage;
        }

        /// <summary>
        /// Overwrites the 401 percentage alone; the 401 switch keeps its value.
        /// </summary>
        internal void SetSimulateHttp401Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp401Percentage
            )
        {
            config.SimulateHttp401Percentage
                =
               simulateHttp401Percentage;
        }

        /// <summary>
        /// Percentage paired with the 403 switch.
        /// </summary>
        internal ushort GetSimulateHttp403Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp403Percentage;
        }

        /// <summary>
        /// Storing 50 here and then reading through GetSimulateHttp403Percentage returns 50,
        /// whatever the switch says.
        /// </summary>
        internal void SetSimulateHttp403Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp403Percentage
            )
        {
            config.SimulateHttp403Percentage
                =
               simulateHttp403Percentage;
        }

        /// <summary>
        /// Percentage paired with the 408 switch.
        /// </summary>
        internal ushort GetSimulateHttp408Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp408Percentage;
        }

        /// <summary>
        /// Changes only the 408 percentage; it is not normalized against the percentages for other
        /// codes.
        /// </summary>
        internal void SetSimulateHttp408Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp408Percentage
            )
        {
            config.SimulateHttp408Percentage
                =
               simulateHttp408Percentage;
        }

        /// <summary>
        /// Percentage paired with the 429 switch, kept separate from the 429 ignore flag.
        /// </summary>
        internal ushort GetSimulateHttp429Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp429Percentage;
        }

        /// <summary>
        /// Overwrites the 429 percentage; a value of 0 is stored like any other.
        /// </summary>
        internal void SetSimulateHttp429Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp429Percentage
            )
        {
            config.SimulateHttp429Percentage
                =
               simulateHttp429Percentage;
        }

        /// <summary>
        /// Percentage paired with the 500 switch.
        /// </summary>
        internal ushort GetSimulateHttp500Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp500Percentage;
        }

        /// <summary>
        /// Stores the 500 percentage as given; the percentages of all codes together may exceed
        /// 100, since nothing here sums them.
        /// </summary>
        internal void SetSimulateHttp500Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp500Percentage
            )
        {
            config.SimulateHttp500Percentage
                =
               simulateHttp500Percentage;
        }

        /// <summary>
        /// Percentage paired with the 502 switch.
        /// </summary>
        internal ushort GetSimulateHttp502Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp502Percentage;
        }

        /// <summary>
        /// Overwrites the 502 percentage without touching the switch.
        /// </summary>
        internal void SetSimulateHttp502Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp502Percentage
            )
        {
            config.SimulateHttp502Percentage
                =
               simulateHttp502Percentage;
        }

        /// <summary>
        /// Percentage paired with the 503 switch.
        /// </summary>
        internal ushort GetSimulateHttp503Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp503Percentage;
        }

        /// <summary>
        /// Changes only the 503 percentage.
        /// </summary>
        internal void SetSimulateHttp503Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp503Percentage
            )
        {
            config.SimulateHttp503Percentage
                =
               simulateHttp503Percentage;
        }

        /// <summary>
        /// Percentage paired with the 504 switch.
        /// </summary>
        internal ushort GetSimulateHttp504Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp504Percentage;
        }

        /// <summary>
        /// Stores the 504 percentage unchanged; ushort keeps negative values out.
        /// </summary>
        internal void SetSimulateHttp504Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp504Percentage
            )
        {
            config.SimulateHttp504Percentage
                =
               simulateHttp504Percentage;
        }

        /// <summary>
        /// Percentage paired with the 522 switch.
        /// </summary>
        internal ushort GetSimulateHttp522Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp522Percentage;
        }

        /// <summary>
        /// Overwrites the 522 percentage alone.
        /// </summary>
        internal void SetSimulateHttp522Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp522Percentage
            )
        {
            config.SimulateHttp522Percentage
                =
               simulateHttp522Percentage;
        }

        /// <summary>
        /// Percentage paired with the 524 switch, the last of the per-code percentages.
        /// </summary>
        internal ushort GetSimulateHttp524Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.SimulateHttp524Percentage;
        }

        /// <summary>
        /// Stores the 524 percentage; like every setter here it applies no range check.
        /// </summary>
        internal void SetSimulateHttp524Percentage
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   ushort            simulateHttp524Percentage
            )
        {
            config.SimulateHttp524Percentage
                =
               simulateHttp524Percentage;
        }

        /// <summary>
        /// Default try limit for invalid JSON on GET; it is a member apart from the current limit
        /// and has no setter here.
        /// </summary>
        internal int GetDefaultInvalidJsonOnGetMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnGetMaxTries;
        }

        /// <summary>
        /// Current GET try limit, an int, so zero or a negative count can be stored and returned.
        /// </summary>
        internal int GetInvalidJsonOnGetMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnGetMaxTries;
        }

        /// <summary>
        /// Stores the count as given with no lower bound, so 0 or -1 reaches config unchanged.
        /// </summary>
        internal void SetInvalidJsonOnGetMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   int               invalidJsonOnGetMaxTries
            )
        {
            // Writes only the GET limit; the POST limit for invalid JSON is a separate member.
            config.invalidJsonOnGetMaxTries
                =
               invalidJsonOnGetMaxTries;
        }

        /// <summary>
        /// Default for whether an empty answer on read counts as an error, kept apart from the
        /// current flag.
        /// </summary>
        internal bool GetDefaultEmptyAnswerIsErrorOnRead
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultEmptyAnswerIsErrorOnRead;
        }

        /// <summary>
        /// Current empty-answer flag as last stored by SetEmptyAnswerIsErrorOnRead.
        /// </summary>
        internal bool GetEmptyAnswerIsErrorOnRead
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.emptyAnswerIsErrorOnRead;
        }

        /// <summary>
        /// Overwrites the empty-answer flag; passing the default getter's result restores the
        /// default.
        /// </summary>
        internal void SetEmptyAnswerIsErrorOnRead
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   bool              emptyAnswerIsErrorOnRead
            )
        {
            config.emptyAnswerIsErrorOnRead
                =
               emptyAnswerIsErrorOnRead;
        }

        /// <summary>
        /// Default body read timeout in milliseconds as a long; an int would cap at 2,147,483,647
        /// ms, about 24.8 days.
        /// </summary>
        internal long GetDefaultBodyReadTimeoutMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultBodyReadTimeoutMs;
        }

        /// <summary>
        /// Current body read timeout, read without falling back to the default.
        /// </summary>
        internal long GetBodyReadTimeoutMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.bodyReadTimeoutMs;
        }

        /// <summary>
        /// Stores the timeout unchanged, including 0 or negative values, since nothing here checks
        /// the sign.
        /// </summary>
        internal void SetBodyReadTimeoutMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              bodyReadTimeoutMs
            )
        {
            config.bodyReadTimeoutMs
                =
               bodyReadTimeoutMs;
        }

        /// <summary>
        /// Default initial sleep in milliseconds for invalid JSON on GET.
        /// </summary>
        internal long GetDefaultInvalidJsonOnGetSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnGetSleepInitialMs;
        }

        /// <summary>
        /// Current initial sleep for GET, held apart from the maximum and the multiplicator.
        /// </summary>
        internal long GetInvalidJsonOnGetSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnGetSleepInitialMs;
        }

        /// <summary>
        /// Stored independently of the maximum, and nothing here keeps it at or below that maximum;
        /// setting 5000 with a maximum of 1000 keeps both values as given.
        /// </summary>
        internal void SetInvalidJsonOnGetSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              invalidJsonOnGetSleepInitialMs
            )
        {
            config.invalidJsonOnGetSleepInitialMs
                =
               invalidJsonOnGetSleepInitialMs;
        }

        /// <summary>
        /// Default maximum sleep in milliseconds for invalid JSON on GET.
        /// </summary>
        internal long GetDefaultInvalidJsonOnGetSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnGetSleepMaxMs;
        }

        /// <summary>
        /// Current maximum sleep for GET as last written by SetInvalidJsonOnGetSleepMaxMs.
        /// </summary>
        internal long GetInvalidJsonOnGetSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnGetSleepMaxMs;
        }

        /// <summary>
        /// Overwrites only the maximum; the initial sleep and multiplicator keep their values.
        /// </summary>
        internal void SetInvalidJsonOnGetSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              invalidJsonOnGetSleepMaxMs
            )
        {
            config.invalidJsonOnGetSleepMaxMs
                =
               invalidJsonOnGetSleepMaxMs;
        }

        /// <summary>
        /// Default sleep multiplicator for invalid JSON on GET, stored as a double so fractional
        /// values fit.
        /// </summary>
        internal double GetDefaultInvalidJsonOnGetSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnGetSleepMultiplicator;
        }

        /// <summary>
        /// Current GET multiplicator, returned as stored.
        /// </summary>
        internal double GetInvalidJsonOnGetSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnGetSleepMultiplicator;
        }

        /// <summary>
        /// A double parameter lets values such as 1.5 through unchanged, and values below 1, NaN or
        /// infinity are not rejected either.
        /// </summary>
        internal void SetInvalidJsonOnGetSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   double            invalidJsonOnGetSleepMultiplicator
            )
        {
            config.invalidJsonOnGetSleepMultiplicator
                =
               invalidJsonOnGetSleepMultiplicator;
        }

        /// <summary>
        /// Default try limit for invalid JSON on POST, separate from the GET default.
        /// </summary>
        internal int GetDefaultInvalidJsonOnPostMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnPostMaxTries;
        }

        /// <summary>
        /// Current POST try limit; changing the GET limit does not affect it.
        /// </summary>
        internal int GetInvalidJsonOnPostMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnPostMaxTries;
        }

        /// <summary>
        /// Stores the POST count as given; zero and negative values are kept.
        /// </summary>
        internal void SetInvalidJsonOnPostMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   int               invalidJsonOnPostMaxTries
            )
        {
            config.invalidJsonOnPostMaxTries
                =
               invalidJsonOnPostMaxTries;
        }

        /// <summary>
        /// Default initial sleep in milliseconds for invalid JSON on POST.
        /// </summary>
        internal long GetDefaultInvalidJsonOnPostSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnPostSleepInitialMs;
        }

        /// <summary>
        /// Current POST initial sleep, held in its own member rather than shared with GET.
        /// </summary>
        internal long GetInvalidJsonOnPostSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnPostSleepInitialMs;
        }

        /// <summary>
        /// Overwrites the POST initial sleep without checking it against the POST maximum.
        /// </summary>
        internal void SetInvalidJsonOnPostSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              invalidJsonOnPostSleepInitialMs
            )
        {
            config.invalidJsonOnPostSleepInitialMs
                =
               invalidJsonOnPostSleepInitialMs;
        }

        /// <summary>
        /// Default maximum sleep in milliseconds for invalid JSON on POST.
        /// </summary>
        internal long GetDefaultInvalidJsonOnPostSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnPostSleepMaxMs;
        }

        /// <summary>
        /// Current POST maximum sleep.
        /// </summary>
        internal long GetInvalidJsonOnPostSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnPostSleepMaxMs;
        }

        /// <summary>
        /// Changes only the POST maximum; the GET maximum keeps its value.
        /// </summary>
        internal void SetInvalidJsonOnPostSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              invalidJsonOnPostSleepMaxMs
            )
        {
            config.invalidJsonOnPostSleepMaxMs
                =
               invalidJsonOnPostSleepMaxMs;
        }

        /// <summary>
        /// Default sleep multiplicator for invalid JSON on POST.
        /// </summary>
        internal double GetDefaultInvalidJsonOnPostSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInvalidJsonOnPostSleepMultiplicator;
        }

        /// <summary>
        /// Current POST multiplicator, independent of the GET multiplicator.
        /// </summary>
        internal double GetInvalidJsonOnPostSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.invalidJsonOnPostSleepMultiplicator;
        }

        /// <summary>
        /// Stores the POST multiplicator unchanged, fractional or not.
        /// </summary>
        internal void SetInvalidJsonOnPostSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   double            invalidJsonOnPostSleepMultiplicator
            )
        {
            config.invalidJsonOnPostSleepMultiplicator
                =
               invalidJsonOnPostSleepMultiplicator;
        }

        /// <summary>
        /// Default try limit after a name resolution failure, read-only through these handlers.
        /// </summary>
        internal int GetDefaultNameResolutionFailureMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultNameResolutionFailureMaxTries;
        }

        /// <summary>
        /// Current name resolution try limit, an int that can hold zero or negative values.
        /// </summary>
        internal int GetNameResolutionFailureMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.nameResolutionFailureMaxTries;
        }

        /// <summary>
        /// Overwrites the name resolution limit with no bounds check.
        /// </summary>
        internal void SetNameResolutionFailureMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   int               nameResolutionFailureMaxTries
            )
        {
            config.nameResolutionFailureMaxTries
                =
               nameResolutionFailureMaxTries;
        }

        /// <summary>
        /// Default initial sleep in milliseconds after a name resolution failure.
        /// </summary>
        internal long GetDefaultNameResolutionFailureSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultNameResolutionFailureSleepInitialMs;
        }

        /// <summary>
        /// Current initial sleep for name resolution failures.
        /// </summary>
        internal long GetNameResolutionFailureSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.nameResolutionFailureSleepInitialMs;
        }

        /// <summary>
        /// Stores the initial sleep unchanged; nothing here compares it with the maximum.
        /// </summary>
        internal void SetNameResolutionFailureSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              nameResolutionFailureSleepInitialMs
            )
        {
            config.nameResolutionFailureSleepInitialMs
                =
               nameResolutionFailureSleepInitialMs;
        }

        /// <summary>
        /// Default maximum sleep in milliseconds after a name resolution failure.
        /// </summary>
        internal long GetDefaultNameResolutionFailureSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultNameResolutionFailureSleepMaxMs;
        }

        /// <summary>
        /// Current maximum sleep for name resolution failures.
        /// </summary>
        internal long GetNameResolutionFailureSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.nameResolutionFailureSleepMaxMs;
        }

        /// <summary>
        /// Changes only the maximum; the initial sleep and multiplicator are untouched.
        /// </summary>
        internal void SetNameResolutionFailureSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              nameResolutionFailureSleepMaxMs
            )
        {
            config.nameResolutionFailureSleepMaxMs
                =
               nameResolutionFailureSleepMaxMs;
        }

        /// <summary>
        /// Default multiplicator for name resolution failure sleeps.
        /// </summary>
        internal double GetDefaultNameResolutionFailureSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultNameResolutionFailureSleepMultiplicator;
        }

        /// <summary>
        /// Current name resolution multiplicator, returned as stored.
        /// </summary>
        internal double GetNameResolutionFailureSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.nameResolutionFailureSleepMultiplicator;
        }

        /// <summary>
        /// Stores the multiplicator as a double with no range check.
        /// </summary>
        internal void SetNameResolutionFailureSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   double            nameResolutionFailureSleepMultiplicator
            )
        {
            config.nameResolutionFailureSleepMultiplicator
                =
               nameResolutionFailureSleepMultiplicator;
        }

        /// <summary>
        /// Default try limit for the InternetDownOnDownload case, separate from the other retry
        /// limits.
        /// </summary>
        internal int GetDefaultInternetDownOnDownloadMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInternetDownOnDownloadMaxTries;
        }

        /// <summary>
        /// Current InternetDownOnDownload try limit.
        /// </summary>
        internal int GetInternetDownOnDownloadMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.internetDownOnDownloadMaxTries;
        }

        /// <summary>
        /// Overwrites the InternetDownOnDownload limit; zero and negative counts are stored as
        /// given.
        /// </summary>
        internal void SetInternetDownOnDownloadMaxTries
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   int               internetDownOnDownloadMaxTries
            )
        {
            config.internetDownOnDownloadMaxTries
                =
               internetDownOnDownloadMaxTries;
        }

        /// <summary>
        /// Default initial sleep in milliseconds for the InternetDownOnDownload case.
        /// </summary>
        internal long GetDefaultInternetDownOnDownloadSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInternetDownOnDownloadSleepInitialMs;
        }

        /// <summary>
        /// Current InternetDownOnDownload initial sleep.
        /// </summary>
        internal long GetInternetDownOnDownloadSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.internetDownOnDownloadSleepInitialMs;
        }

        /// <summary>
        /// Stores the initial sleep without checking it against the InternetDownOnDownload maximum.
        /// </summary>
        internal void SetInternetDownOnDownloadSleepInitialMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              internetDownOnDownloadSleepInitialMs
            )
        {
            config.internetDownOnDownloadSleepInitialMs
                =
               internetDownOnDownloadSleepInitialMs;
        }

        /// <summary>
        /// Default maximum sleep in milliseconds for the InternetDownOnDownload case.
        /// </summary>
        internal long GetDefaultInternetDownOnDownloadSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInternetDownOnDownloadSleepMaxMs;
        }

        /// <summary>
        /// Current InternetDownOnDownload maximum sleep.
        /// </summary>
        internal long GetInternetDownOnDownloadSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.internetDownOnDownloadSleepMaxMs;
        }

        /// <summary>
        /// Changes only this maximum; the initial sleep and multiplicator keep their values.
        /// </summary>
        internal void SetInternetDownOnDownloadSleepMaxMs
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            ,   long              internetDownOnDownloadSleepMaxMs
            )
        {
            config.internetDownOnDownloadSleepMaxMs
                =
               internetDownOnDownloadSleepMaxMs;
        }

        /// <summary>
        /// Default multiplicator for the InternetDownOnDownload sleeps, held apart from the current
        /// value.
        /// </summary>
        internal double GetDefaultInternetDownOnDownloadSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          return
                config.DefaultInternetDownOnDownloadSleepMultiplicator;
        }

        /// <summary>
        /// Current InternetDownOnDownload multiplicator, read from a different member than the
        /// default getter above.
        /// </summary>
        internal double GetInternetDownOnDownloadSleepMultiplicator
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? _sqlExecutionStep
            )
        {
          // Returned as stored, so it can differ from the default once another part of the program
          // has written this member.
          return
                config.internetDownOnDownloadSleepMultiplicator;
        }
    }
}
