using System;
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Executable PSQL source line and aggregated execution count.
    /// </summary>
    public sealed class PSqlDebugCoverageLine
    {
        /// <summary>
        /// Starts empty so that Source is not null unless it is set to null explicitly.
        /// </summary>
        string source = string.Empty;

        /// <summary>
        /// Source name.
        /// </summary>
        public string Source { get => source; set => source = value; }

        /// <summary>
        /// Original one-based source line (or descriptor chain line).
        /// </summary>
        public int Line { get; set; }

        /// <summary>
        /// Aggregate VM execution count.
        /// </summary>
        public long Count { get; set; }
    }

    /// <summary>
    /// Redacted worker pass projected without PSQL expression source or locals.
    /// </summary>
    public sealed class PSqlDebugWorkerPass
    {
        /// <summary>
        /// Pass number (1..N).
        /// </summary>
        public int Pass { get; set; }

        /// <summary>
        /// Start relative to the parallel block start, in milliseconds.
        /// </summary>
        public double StartMs { get; set; }

        /// <summary>
        /// Elapsed time in milliseconds.
        /// </summary>
        public double ElapsedMs { get; set; }

        /// <summary>
        /// True if the pass failed.
        /// </summary>
        public bool Failed { get; set; }

        /// <summary>
        /// True while the pass is executing.
        /// </summary>
        public bool Running { get; set; }
    }

    /// <summary>
    /// Current source view payload additive over the PSQL debugger contract.
    /// </summary>
    public sealed class PSqlDebugSource
    {
        /// <summary>Stable routine unit identifier.</summary>
        public int UnitId { get; set; }

        /// <summary>Procedure or function name.</summary>
        public string Unit { get; set; } = string.Empty;

        /// <summary>procedure or function.</summary>
        public string UnitKind { get; set; } = string.Empty;

        /// <summary>Source name shown by the debugger.</summary>
        public string SourceName { get; set; }

        /// <summary>One-based first line of <see cref="Text"/> in the source name.</summary>
        public int FirstLine { get; set; } = 1;

        /// <summary>Original PSQL source fragment, never shared substitution values.</summary>
        public string Text { get; set; } = string.Empty;

        /// <summary>UTC descriptor/body compile time.</summary>
        public DateTime CompiledUtc { get; set; }
    }

    /// <summary>
    /// One logical routine frame. Worker is zero for the main execution.
    /// </summary>
    public sealed class PSqlDebugFrameInfo
    {
        /// <summary>Stable frame reference, valid while the frame is suspended.</summary>
        public long FrameId { get; set; }

        /// <summary>Zero-based depth within its worker execution.</summary>
        public int Depth { get; set; }

        /// <summary>Current source location.</summary>
        public PSqlDebugLocation Location { get; set; }

        /// <summary>Zero for main; one-based parallel worker otherwise.</summary>
        public int Worker { get; set; }

        /// <summary>run, stepInto, stepOver, stepOut, paused, or finished.</summary>
        public string State { get; set; }
    }

    /// <summary>
    /// Redacted PSQL value. No managed exception, stack, secret, or deep graph value.
    /// </summary>
    public sealed class PSqlDebugValue
    {
        /// <summary>
        /// Name, Group and Type start empty, so they are not null unless they are assigned null.
        /// </summary>
        string name = string.Empty;
        string group = string.Empty;
        string type = string.Empty;
        /// <summary>
        /// Defaults to the text "null" so that an unset value shows as a null literal rather than
        /// an empty string. An empty string would be indistinguishable from an empty text value.
        /// </summary>
        string value = "null";

        /// <summary>Variable name.</summary>
        public string Name { get => name; set => name = value; }

        /// <summary>local, input, output, or result.</summary>
        public string Group { get => group; set => group = value; }

        /// <summary>PSQL type name or managed fallback.</summary>
        public string Type { get => type; set => type = value; }

        /// <summary>Bounded redacted string or structural placeholder.</summary>
        public string Value { get => this.value; set => this.value = value; }

        /// <summary>Text length in characters, distinct from byte size.</summary>
        public long? Size { get; set; }

        /// <summary>True when this pause's value differs from the previous pause with the same frame/name.</summary>
        public bool Changed { get; set; }

        /// <summary>Previous bounded value if available; never shown for secret/masked values.</summary>
        public string Previous { get; set; }

        /// <summary>True when the value is not assignable in the current pause.</summary>
        public bool ReadOnly { get; set; }

        /// <summary>Concise reason for <see cref="ReadOnly"/>.</summary>
        public string ReadOnlyReason { get; set; }

        /// <summary>True when secret/credential masking is in effect.</summary>
        public bool Masked { get; set; }
    }

    /// <summary>
    /// One ingress-evaluation result. A value and a tabular result are mutually exclusive.
    /// </summary>
    public sealed class PSqlDebugEvaluation
    {
        /// <summary>
        /// Text starts empty. Value, Columns and Rows stay null until they are set, and a tabular
        /// result is told apart from a scalar one by Columns being non-null.
        /// </summary>
        string text = string.Empty;

        /// <summary>Original submitted expression or statement.</summary>
        public string Text { get => text; set => text = value; }

        /// <summary>True on success.</summary>
        public bool Succeeded { get; set; }

        /// <summary>Redacted bounded scalar result.</summary>
        public string Value { get; set; }

        /// <summary>PSQL/managed type name.</summary>
        public string Type { get; set; }

        /// <summary>Concise redacted error text.</summary>
        public string Error { get; set; }

        /// <summary>Draritix error/message code when available.</summary>
        public string MessageCode { get; set; }

        /// <summary>Normalized result column names for a non-empty query result.</summary>
        public List<string> Columns { get; set; }

        /// <summary>Complete bounded rows when Columns is present and an empty array is an empty result.</summary>
        public List<List<string>> Rows { get; set; }
    }

    /// <summary>
    /// Ephemeral watch expression. The mark is user-approved per evaluation.
    /// </summary>
    public sealed class PSqlDebugWatch
    {
        /// <summary>
        /// Expression starts empty rather than null. ReadsData defaults to false, so a data-reading
        /// evaluation happens only once it has been set.
        /// </summary>
        string expression = string.Empty;

        /// <summary>Stable watch identifier generated by the caller.</summary>
        public int Id { get; set; }

        /// <summary>Original expression/statement.</summary>
        public string Expression { get => expression; set => expression = value; }

        /// <summary>True only when the user explicitly accepted a data-reading evaluation.</summary>
        public bool ReadsData { get; set; }

        /// <summary>Latest bounded evaluation result.</summary>
        public PSqlDebugEvaluation Result { get; set; }
    }

    /// <summary>Redacted current value for a source line.</summary>
    public sealed class PSqlDebugInlineValue
    {
        /// <summary>One-based source line.</summary>
        public int Line { get; set; }

        /// <summary>name=value; possibly a shortened join for a line with several references.</summary>
        public string Text { get => text; set => text = value; }
        /// <summary>
        /// Text starts empty, so an inline value with no references shows as an empty string rather
        /// than null.
        /// </summary>
        string text = string.Empty;
    }

    /// <summary>Set-only process/server global; not a user variable.</summary>
    public sealed class PSqlDebugGlobal
    {
        /// <summary>
        /// Name and value are taken as given, with no null check.
        /// </summary>
        readonly string name;

        readonly string value;

        readonly bool builtIn;

        /// <summary>Creates a global entry.</summary>
        public PSqlDebugGlobal(string name, string value, bool builtIn = false)
        {
            // Fields are readonly and there are no setters, so an entry cannot change after it is
            // built.
            this.name = name;
            this.value = value;
            this.builtIn = builtIn;
        }

        /// <summary>Global name.</summary>
        public string Name => name;

        /// <summary>Current value as text.</summary>
        public string Value => value;

        /// <summary>Fixed by the service; enabling/disabling will be rejected.</summary>
        public bool BuiltIn => builtIn;
    }

    /// <summary>
    /// Original PSQL text associated with a prepared engine executable.
    ///
    /// A prepared engine statement may be a trimmed or substituted subset
    /// of this text. The debugger interprets a prepared index by applying
    /// this source's fragment offset and trimming transformation.
    /// </summary>
    public sealed class PSqlStatementSource
    {
        /// <summary>
        /// The name is stored as given, so it may be null when the caller passes null.
        /// </summary>
        readonly string name;

        readonly int startLine;

        readonly int startColumn;

        /// <summary>
        /// This stays null when the caller supplies no original text, and consumers must allow for
        /// that.
        /// </summary>
        readonly string textBeforeSubstitution;

        readonly IReadOnlyList<PSqlStatementSubstitution> substitutions;

        /// <summary>
        /// This is the only mutable state here. The producer sets it after trimming and before any
        /// line mapping, and changing it later shifts every mapped line.
        /// </summary>
        int trimmedLeadingLines;

        /// <summary>Creates a source descriptor.</summary>
        public PSqlStatementSource(
            string name,
            int startLine,
            int startColumn = 1,
            string textBeforeSubstitution = null,
            IReadOnlyList<PSqlStatementSubstitution> substitutions = null)
        {
            this.name = name;
            // Start line and column below one are raised to one, so GetSourceLine always starts
            // from a line of at least one.
            this.startLine = Math.Max(1, startLine);
            this.startColumn = Math.Max(1, startColumn);
            this.textBeforeSubstitution = textBeforeSubstitution;
            // A null list becomes an empty array, so Substitutions is never null.
            this.substitutions = substitutions ?? Array.Empty<PSqlStatementSubstitution>();
        }

        /// <summary>Stable public identifier such as debugger.psql or a schema object name.</summary>
        public string Name => name;

        /// <summary>One-based original line where this fragment starts.</summary>
        public int StartLine => startLine;

        /// <summary>One-based first column on <see cref="StartLine"/>.</summary>
        public int StartColumn => startColumn;

        /// <summary>
        /// Original fragment including any prepended code. Substituted values
        /// are deliberately represented only by <see cref="Substitutions"/>.
        /// Null when unavailable.
        /// </summary>
        public string TextBeforeSubstitution => textBeforeSubstitution;

        /// <summary>Original byte ranges for value substitutions, in source order.</summary>
        public IReadOnlyList<PSqlStatementSubstitution> Substitutions => substitutions;

        /// <summary>Producer-owned number of original leading lines trimmed before parsing.</summary>
        public int TrimmedLeadingLines {
            // This value is added straight into GetSourceLine, so it must count only leading lines
            // removed before the fragment that was parsed.
            get => trimmedLeadingLines;
            set => trimmedLeadingLines = value;
        }

        /// <summary>Original source line for a 1-based engine line.</summary>
        public int GetSourceLine(int engineLine)
        {
            // Maps a one-based engine line back to the original source by undoing the fragment
            // offset and the trimmed lines. Example: StartLine 10, TrimmedLeadingLines 2 and
            // engine line 1 give 10 - 1 + 2 + 1 = 12. No bounds check is made, so an engine line
            // of zero or less gives a line before the fragment.
            return StartLine - 1 + TrimmedLeadingLines + engineLine;
        }
    }

    /// <summary>Original span in a substituted statement source.</summary>
    public sealed class PSqlStatementSubstitution
    {
        /// <summary>
        /// Name and value are stored exactly as passed. Any redaction is left to later consumers.
        /// </summary>
        readonly string name;

        readonly string value;

        /// <summary>Creates a substitution descriptor.</summary>
        public PSqlStatementSubstitution(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>Original span label only; never a secret or another source.</summary>
        public string Name => name;

        /// <summary>Current chosen branch as text; may be redacted downstream.</summary>
        public string Value => value;
    }

    /// <summary>Synchronous execution-scoped PSQL source provider.</summary>
    public static class PSqlStatementSourceExtensions
    {
        /// <summary>Returns the optional original PSQL source descriptor.</summary>
        public static PSqlStatementSource GetPSqlStatementSource(this ExecutionOptions executionOptions)
        {
            // The "as" cast returns null when no source is attached or when it is of another type.
            // Callers must handle null here, although a null executionOptions still throws.
            return executionOptions.StatementSource as PSqlStatementSource;
        }
    }

    /// <summary>Owner-specific discretion settings.</summary>
    public sealed class DiscretionSettings
    {
        /// <summary>
        /// The type is immutable, so Ceiling recomputes the same result from these fields on every
        /// read.
        /// </summary>
        readonly DiscretionLevel level;

        readonly DiscretionSetBy setBy;

        /// <summary>
        /// Any of the nullable levels may be absent. Ceiling treats an absent level as not
        /// restricting anything.
        /// </summary>
        readonly DiscretionLevel? levelOfDataContainer;

        readonly ProviderAttributeNewValueOrigin? originOfDataContainerLevel;

        readonly DiscretionLevel? levelOfUser;

        readonly DiscretionLevel? levelOfAi;

        readonly bool appliesToAi;

        readonly DiscretionLevel? levelOfSession;

        readonly bool isPublicData;

        readonly bool holdsLegalEntitiesOnly;
        /// <summary>
        /// Every argument is stored without validation or normalization.
        /// </summary>
        public DiscretionSettings(DiscretionLevel level, DiscretionSetBy setBy, DiscretionLevel? levelOfDataContainer, ProviderAttributeNewValueOrigin? originOfDataContainerLevel, DiscretionLevel? levelOfUser, DiscretionLevel? levelOfAi, bool appliesToAi, DiscretionLevel? levelOfSession, bool isPublicData, bool holdsLegalEntitiesOnly)
        {
            this.level = level;
            this.setBy = setBy;
            this.levelOfDataContainer = levelOfDataContainer;
            this.originOfDataContainerLevel = originOfDataContainerLevel;
            this.levelOfUser = levelOfUser;
            this.levelOfAi = levelOfAi;
            this.appliesToAi = appliesToAi;
            this.levelOfSession = levelOfSession;
            this.isPublicData = isPublicData;
            this.holdsLegalEntitiesOnly = holdsLegalEntitiesOnly;
        }

        /// <summary>Classification applicable in the current Discretion owner.</summary>
        public DiscretionLevel Level => level;

        /// <summary>System scope that supplied Level.</summary>
        public DiscretionSetBy SetBy => setBy;

        /// <summary>Explicit data-container threshold, if any.</summary>
        public DiscretionLevel? LevelOfDataContainer => levelOfDataContainer;

        /// <summary>PSM table level if the threshold came from a trusted PSM table.</summary>
        public ProviderAttributeNewValueOrigin? OriginOfDataContainerLevel => originOfDataContainerLevel;

        /// <summary>Threshold of the Discretion user, if any.</summary>
        public DiscretionLevel? LevelOfUser => levelOfUser;

        /// <summary>Threshold of the ultimate AI Discretion user, if any.</summary>
        public DiscretionLevel? LevelOfAi => levelOfAi;

        /// <summary>True when the current flow is an AI access flow.</summary>
        public bool AppliesToAi => appliesToAi;

        /// <summary>Session-specific classification, if any.</summary>
        public DiscretionLevel? LevelOfSession => levelOfSession;

        /// <summary>True Public data; not filter-equivalent to LevelOfUser=Public.</summary>
        public bool IsPublicData => isPublicData;

        /// <summary>True when the holder levels describe legal entities.</summary>
        public bool HoldsLegalEntitiesOnly => holdsLegalEntitiesOnly;

        /// <summary>Most restrictive remote-query ceiling; Secret if nothing is set.</summary>
        public DiscretionLevel Ceiling
        {
            // The value is computed on each read and nothing is cached.
            get
            {
                // An unset container threshold starts the ceiling at Secret, so with no levels set
                // the result is Secret. Each later step can only lower the value, never raise it.
                DiscretionLevel discretionLevel = LevelOfDataContainer ?? DiscretionLevel.Secret;
                DiscretionLevel? levelOfUser = LevelOfUser;
                // The HasValue test keeps an unset user level from counting as the enum's default
                // value, which would otherwise win the comparison. With container Confidential and
                // user Internal, the ceiling becomes Internal if Internal orders below
                // Confidential.
                if (levelOfUser.GetValueOrDefault() < discretionLevel && levelOfUser.HasValue)
                {
                    discretionLevel = LevelOfUser.Value;
                }

                // The AI threshold is applied only in an AI access flow. When AppliesToAi is
                // false, LevelOfAi is ignored even if it is set.
                if (AppliesToAi)
                {
                    // This reuses the local that held the user level. After this line it holds the
                    // AI level, and the same lower-only comparison follows.
                    levelOfUser = LevelOfAi;
                    // The comparison depends on the declared order of the DiscretionLevel values,
                    // so reordering that enum changes which level counts as more restrictive.
                    if (levelOfUser.GetValueOrDefault() < discretionLevel && levelOfUser.HasValue)
                    {
                        discretionLevel = LevelOfAi.Value;
                    }
                }

                // SetBy, IsPublicData, LevelOfSession and HoldsLegalEntitiesOnly play no part in
                // this ceiling.
                return discretionLevel;
            }
        }
    }
}
