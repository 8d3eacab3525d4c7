/*
 * Reads a JSON debug plan under strict options and pushes its breakpoint, log point, I/O,
 * exception, step-filter, loop-table, coverage, fixed-value, masking and budget settings onto a
 * PSqlDebugSession through ApplyTo. Parse turns a JSON error, a null document or a version above
 * CurrentVersion into a ValidationException with code itgendbg012. Load reads a file and names the
 * plan by its file name in messages. Absent lists stay empty and absent section objects stay null,
 * and ApplyTo skips the null ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;
namespace Draritix.Data.Debugging
{
    /// <summary>
    /// A file of setup actions for a debug session: breakpoints and log points, exception settings,
    /// step filters, collection recipes, journal and post-mortem settings, and the start pause.
    /// Every section is optional and every property has a default; an unknown property is a
    /// <see cref="ValidationException"/>, not a silent mismatch, and a version written by a later
    /// release is refused rather than guessed at.
    /// </summary>
    public sealed class PSqlDebugPlan
    {
        /// <summary>The version this release writes - readers refuse a higher value.</summary>
        public const int CurrentVersion = 1;
        /// <summary>
        /// Built once from the shared protocol options, so plan JSON uses the same naming and
        /// converters with stricter reading rules.
        /// </summary>
        private static readonly JsonSerializerOptions strictOptions = CreateStrictOptions();
        /// <summary>
        /// Defaults to the current version, so a plan without a version property reads as current;
        /// lower values, zero included, are accepted.
        /// </summary>
        public int Version { get; set; } = CurrentVersion;
        public List<PlanBreakpoint> Breakpoints { get; set; } = new List<PlanBreakpoint>();
        public List<PlanLogPoint> LogPoints { get; set; } = new List<PlanLogPoint>();
        public List<PSqlIoBreakpoint> IoBreakpoints { get; set; } = new List<PSqlIoBreakpoint>();
        /// <summary>
        /// Null unless the plan has an exceptions section, in which case ApplyTo leaves the
        /// session's exception settings as they are.
        /// </summary>
        public PlanExceptions Exceptions { get; set; }
        public List<PSqlStepFilter> StepFilters { get; set; } = new List<PSqlStepFilter>();
        /// <summary>mask for the default; none turns masking off for the session.</summary>
        public string PersonalData { get; set; } = "mask";
        public PlanJournal Journal { get; set; }
        public PlanPostMortem PostMortem { get; set; }
        public List<PlanLoopTable> LoopTables { get; set; } = new List<PlanLoopTable>();
        public PlanRecording Recording { get; set; }
        public PlanFixed Fixed { get; set; }
        public bool ParallelOneByOne { get; set; }
        public PlanCoverage Coverage { get; set; }
        /// <summary>
        /// Null keeps whatever budget the session already has.
        /// </summary>
        public int? EvaluationIoBudget { get; set; }
        /// <summary>True by default.</summary>
        public bool InspectOnly { get; set; } = true;
        public bool PauseAtStart { get; set; }
        public string SnapshotFile { get; set; }
        /// <summary>Reads a plan; unknown properties, an unreadable version, and a malformed or empty document each become a
        /// <see cref="ValidationException"/>.</summary>
        public static PSqlDebugPlan Parse(GlobalState owner, ExecutionOptions executionOptions, string json, string name)
        {
            PSqlDebugPlan plan;
            try
            {
                // Deserialize returns null for the JSON literal null and throws JsonException on
                // empty text, on syntax errors and on unknown properties.
                plan = JsonSerializer.Deserialize<PSqlDebugPlan>(json, strictOptions);
            }
            catch (JsonException exception)
            {
                // The path falls back to "$" when the exception carries none.
                throw new ValidationException(owner, executionOptions, "itgendbg012", $"The debug plan '{name}' has an unknown or invalid property at {exception.Path ?? "$"}: {exception.Message}");
            }

            if (plan == null)
            {
                throw new ValidationException(owner, executionOptions, "itgendbg012", "The debug plan '" + name + "' is empty.");
            }

            // Only versions above CurrentVersion are refused.
            if (plan.Version > CurrentVersion)
            {
                throw new ValidationException(owner, executionOptions, "itgendbg012", $"The debug plan '{name}' has version {plan.Version}, which this release cannot read; it reads version {CurrentVersion}.");
            }

            return plan;
        }
        public static PSqlDebugPlan Load(GlobalState owner, ExecutionOptions executionOptions, string path)
        {
            // A null read becomes an empty string, which fails to deserialize and so surfaces as a
            // ValidationException.
            return Parse(owner, executionOptions, FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, path) ?? string.Empty, Path.GetFileName(path));
        }
        /// <summary>Applies the setup to a session: breakpoints, log points, I/O breakpoints, exception pausing,
        /// step filters, loop-table recipes, collection switches and fixed values.</summary>
        public void ApplyTo(GlobalState owner, PSqlDebugSession session)
        {
            foreach (PlanBreakpoint breakpoint in Breakpoints)
            {
                session.SetBreakpoint(owner, new PSqlBreakpoint
                {
                    Kind = string.IsNullOrEmpty(breakpoint.Unit) ? PSqlBreakpointKind.Line : PSqlBreakpointKind.Unit,
                    Source = breakpoint.Source,
                    Line = breakpoint.Line,
                    Unit = breakpoint.Unit,
                    Condition = breakpoint.Condition,
                    HitCount = breakpoint.HitCount ?? 0,
                    HitCountMode = breakpoint.HitCount == null ? PSqlHitCountMode.None : (breakpoint.HitCountMode ?? PSqlHitCountMode.Equal),
                    Action = breakpoint.Action,
                    LogMessage = breakpoint.Message,
                });
            }

            foreach (PlanLogPoint logPoint in LogPoints)
            {
                // Log points set Action Log and carry the message, leaving the breakpoint kind at
                // its default.
                session.SetBreakpoint(owner, new PSqlBreakpoint
                {
                    Source = logPoint.Source,
                    Line = logPoint.Line,
                    Condition = logPoint.Condition,
                    LogMessage = logPoint.Message,
                    Action = PSqlBreakpointAction.Log,
                });
            }

            foreach (PSqlIoBreakpoint ioBreakpoint in IoBreakpoints)
            {
                session.SetIoBreakpoint(ioBreakpoint);
            }

            if (Exceptions != null)
            {
                // An absent mode becomes the enum's default value.
                var settings = new PSqlExceptionSettings { Mode = Exceptions.Mode.GetValueOrDefault() };
                // Patterns under WhenRaised pause both when raised and when uncaught, WhenUncaught
                // patterns only when uncaught, and Never patterns in neither case; the lists are
                // appended in that order.
                settings.Rules.AddRange(Exceptions.WhenRaised.Select(pattern => new PSqlExceptionRule { Pattern = pattern, WhenRaised = true, WhenUncaught = true }));
                settings.Rules.AddRange(Exceptions.WhenUncaught.Select(pattern => new PSqlExceptionRule { Pattern = pattern, WhenRaised = false, WhenUncaught = true }));
                settings.Rules.AddRange(Exceptions.Never.Select(pattern => new PSqlExceptionRule { Pattern = pattern, WhenRaised = false, WhenUncaught = false }));
                session.SetExceptionSettings(settings);
            }

            // Always applied, so a plan with no filters sets an empty filter list.
            session.SetStepFilters(StepFilters);
            // Set before the fixed section so that OrderedWorkers can still force one-by-one
            // running below.
            session.ParallelOneByOne = ParallelOneByOne;
            if (Coverage != null)
            {
                session.CollectCoverage = true;
                // A coverage section switches collection on even without a file; a blank file
                // leaves the path null.
                session.CoveragePath = string.IsNullOrWhiteSpace(Coverage.File) ? null : Coverage.File;
            }

            foreach (PlanLoopTable table in LoopTables)
            {
                session.AddLoopTable(table.Source, table.Line, table.Variables);
            }

            if (Fixed != null)
            {
                if (Fixed.Now.HasValue)
                {
                    // A local time is converted to UTC, while an unspecified or UTC time is marked
                    // UTC with its clock value unchanged.
                    session.FixedUtcNow = Fixed.Now.Value.Kind == DateTimeKind.Local ? Fixed.Now.Value.ToUniversalTime() : DateTime.SpecifyKind(Fixed.Now.Value, DateTimeKind.Utc);
                }

                // Copied even when null.
                session.RandomSeed = Fixed.RandomSeed;
                if (Fixed.OrderedWorkers)
                {
                    session.ParallelOneByOne = true;
                }
            }

            // Only "none", in any letter case, turns masking off; every other value keeps it on.
            session.MaskPersonalData = !string.Equals(PersonalData, "none", StringComparison.OrdinalIgnoreCase);
            session.InspectOnly = InspectOnly;
            if (EvaluationIoBudget.HasValue)
            {
                session.EvaluationIoBudget = EvaluationIoBudget.Value;
            }
        }
        private static JsonSerializerOptions CreateStrictOptions()
        {
            // Unknown properties raise JsonException, comments are skipped and trailing commas are
            // allowed.
            return new JsonSerializerOptions(PSqlDebugJson.Options)
            {
                UnmappedMemberHandling = JsonUnmappedMemberHandling.Disallow,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
            };
        }
        /// <summary>
        /// One breakpoint entry; a non-empty Unit chooses a unit breakpoint, otherwise Source and
        /// Line are used.
        /// </summary>
        public sealed class PlanBreakpoint
        {
            public string Source { get; set; }
            public int Line { get; set; }
            public string Unit { get; set; }
            public string Condition { get; set; }
            public long? HitCount { get; set; }
            public PSqlHitCountMode? HitCountMode { get; set; }
            public PSqlBreakpointAction Action { get; set; }
            public string Message { get; set; }
        }
        /// <summary>
        /// A log point always becomes a breakpoint with the Log action; the message defaults to
        /// empty.
        /// </summary>
        public sealed class PlanLogPoint
        {
            public string Source { get; set; }
            public int Line { get; set; }
            public string Condition { get; set; }
            public string Message { get; set; } = string.Empty;
        }
        /// <summary>
        /// Pattern lists that ApplyTo maps to exception rules; Mode is optional.
        /// </summary>
        public sealed class PlanExceptions
        {
            public PSqlExceptionPauseMode? Mode { get; set; }
            public List<string> WhenRaised { get; set; } = new List<string>();
            public List<string> WhenUncaught { get; set; } = new List<string>();
            public List<string> Never { get; set; } = new List<string>();
        }
        /// <summary>
        /// Journal settings, defaulting to level "exceptions" and values "none".
        /// </summary>
        public sealed class PlanJournal
        {
            public string Level { get; set; } = "exceptions";
            public string Values { get; set; } = "none";
            public List<string> Watch { get; set; } = new List<string>();
            public long? MaxLines { get; set; }
            public long? MaxBytes { get; set; }
        }
        public sealed class PlanPostMortem
        {
            public bool FirstPerCodeAndLocation { get; set; } = true;
            public bool Swallowed { get; set; } = true;
        }
        public sealed class PlanRecording
        {
            public string Mode { get; set; } = "record";
            public string File { get; set; } = string.Empty;
        }
        /// <summary>
        /// Values pinned for the session: clock, random seed, and ordered workers, which forces
        /// one-by-one parallel running.
        /// </summary>
        public sealed class PlanFixed
        {
            public bool OrderedWorkers { get; set; }
            public DateTime? Now { get; set; }
            public int? RandomSeed { get; set; }
        }
        /// <summary>
        /// Variables to collect as a table at a source line, passed to AddLoopTable.
        /// </summary>
        public sealed class PlanLoopTable
        {
            public string Source { get; set; }
            public int Line { get; set; }
            public List<string> Variables { get; set; } = new List<string>();
        }
        public sealed class PlanCoverage
        {
            public string File { get; set; } = string.Empty;
        }
    }
}
