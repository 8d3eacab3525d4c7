using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Basics;

/// One line of the step-tree JSONL stream.
/// A flattened, plain copy of one SQL execution step. It holds the descriptors, the row counts,
/// the timings, the memory use and the non-zero counters of the step, and it serialises to JSON.
/// Lines are connected into a tree through StepId and ParentStepId.
/// Null values are omitted from the JSON output.
public sealed class SqlExecutionStepLine
{
    /// Upper bound, in characters, applied to descriptive string fields (description, parameters).
    public const int MaximumTextLength = 4000;

    /// <summary>
    /// Shared by every line so the options are built once; null-valued properties are left out of
    /// the JSON, which keeps lines short when a step lacks metrics.
    /// </summary>
    private static readonly JsonSerializerOptions SerializerOptions = new JsonSerializerOptions
    {
        DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        WriteIndented = false
    };

    /// Sequence number of the executed SQL statement the step belongs to.
    [JsonPropertyName("Statement")]
    [JsonPropertyOrder(10)]
    public int? Statement { get; set; }

    [JsonPropertyName("StepId")]
    [JsonPropertyOrder(20)]
    public int StepId { get; set; }

    [JsonPropertyName("ParentStepId")]
    [JsonPropertyOrder(30)]
    public int? ParentStepId { get; set; }

    [JsonPropertyName("Depth")]
    [JsonPropertyOrder(40)]
    public int Depth { get; set; }

    [JsonPropertyName("Kind")]
    [JsonPropertyOrder(50)]
    public string? Kind { get; set; }

    [JsonPropertyName("Description")]
    [JsonPropertyOrder(60)]
    public string? Description { get; set; }

    [JsonPropertyName("ObjectName")]
    [JsonPropertyOrder(70)]
    public string? ObjectName { get; set; }

    [JsonPropertyName("Alias")]
    [JsonPropertyOrder(80)]
    public string? Alias { get; set; }

    [JsonPropertyName("Parameters")]
    [JsonPropertyOrder(90)]
    public string? Parameters { get; set; }

    [JsonPropertyName("Algorithm")]
    [JsonPropertyOrder(100)]
    public string? Algorithm { get; set; }

    [JsonPropertyName("EstimatedRows")]
    [JsonPropertyOrder(110)]
    public long? EstimatedRows { get; set; }

    [JsonPropertyName("RowsIn")]
    [JsonPropertyOrder(120)]
    public long? RowsIn { get; set; }

    [JsonPropertyName("RowsOut")]
    [JsonPropertyOrder(130)]
    public long? RowsOut { get; set; }

    [JsonPropertyName("DurationMs")]
    [JsonPropertyOrder(140)]
    public double? DurationMs { get; set; }

    /// Bytes allocated during this step.
    [JsonPropertyName("HeapBytes")]
    [JsonPropertyOrder(150)]
    public long? HeapBytes { get; set; }

    /// Wall-clock duration of the step in ms.
    [JsonPropertyName("StepClockMs")]
    [JsonPropertyOrder(160)]
    public double? StepClockMs { get; set; }

    /// CPU duration of the step in ms.
    [JsonPropertyName("StepCpuMs")]
    [JsonPropertyOrder(170)]
    public double? StepCpuMs { get; set; }

    /// Thread CPU time in nanoseconds.
    [JsonPropertyName("CpuNs")]
    [JsonPropertyOrder(180)]
    public long? CpuNs { get; set; }

    /// Exclusive (self-only) duration of the step in ms.
    [JsonPropertyName("ExclusiveDurationMs")]
    [JsonPropertyOrder(190)]
    public double? ExclusiveDurationMs { get; set; }

    [JsonPropertyName("ExclusiveCpuMs")]
    [JsonPropertyOrder(200)]
    public double? ExclusiveCpuMs { get; set; }

    [JsonPropertyName("ExclusiveHeapBytes")]
    [JsonPropertyOrder(210)]
    public long? ExclusiveHeapBytes { get; set; }

    /// Non-zero counters recorded on the step, by counter name.
    /// Omitted entirely when the step recorded none.
    [JsonPropertyName("Counters")]
    [JsonPropertyOrder(220)]
    public Dictionary<string, long>? Counters { get; set; }

    /// Writes one line as compact single-line JSON (no trailing newline).
    public string ToJson()
    {
        return JsonSerializer.Serialize(this, SerializerOptions);
    }

    public SqlExecutionStepLine() { }

    /// Builds one line per step of the tree, wiring the parent-child links and the counters.
    /// One line per step, in pre-order (the parent before its children).
    public static List<SqlExecutionStepLine> FromTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep root, int? statement)
    {
        if (root == null) { throw new ArgumentNullException(nameof(root)); }

        var result = new List<SqlExecutionStepLine>();
        // Explicit stack instead of recursion, so a deep step tree cannot overflow the call stack.
        var stack = new Stack<(SqlExecutionStep Step, int? ParentId, int Depth)>();
        stack.Push((root, null, 0));
        // Ids start at 1 and are given in the order lines are emitted, so they are only unique
        // within one call.
        var nextId = 1;

        while (stack.Count > 0)
        {
            var (node, parentId, depth) = stack.Pop();
            // The id is taken when the node is popped, not pushed, so ids run in pre-order: root
            // is 1, its first child 2, that child's first child 3.
            var line = CreateLine(node, statement, nextId++, parentId, depth);
            result.Add(line);

            var children = node.Children.GetList();
            // Children are pushed last-to-first so the first child is popped first and the
            // original child order is kept in the output.
            for (var childIndex = children.Count - 1; childIndex >= 0; childIndex--)
            {
                // The parent id is the line's id just assigned, which is why the line must be
                // created before its children are pushed.
                stack.Push((children[childIndex], line.StepId, depth + 1));
            }
        }

        return result;
    }

    private static SqlExecutionStepLine CreateLine(SqlExecutionStep step, int? statement, int stepId, int? parentId, int depth)
    {
        // Stays null unless a non-zero counter exists, so a step with no counters writes no
        // Counters property at all.
        Dictionary<string, long>? counters = null;
        var stepCounters = step.CountersOrNull;
        if (stepCounters != null)
        {
            foreach (var counterEntry in stepCounters.GetNonZero())
            {
                // Created lazily on the first non-zero entry only.
                counters ??= [];
                counters[counterEntry.Key.ToString()] = counterEntry.Value;
            }
        }

        return new SqlExecutionStepLine
        {
            Statement = statement,
            StepId = stepId,
            ParentStepId = parentId,
            Depth = depth,
            Kind = step.Kind == SqlExecutionStepKind.Unspecified ? null : step.Kind.ToString(),
            // Descriptive texts can grow big, so cap them to keep the JSON writable and readable.
            Description = Cap(step.Description),
            ObjectName = step.ObjectName,
            Alias = step.Alias,
            Parameters = Cap(step.Parameters),
            Algorithm = step.Algorithm,
            EstimatedRows = step.EstimatedRows,
            RowsIn = step.RowsIn,
            RowsOut = step.RowsOut,
            DurationMs = step.DurationMs,
            HeapBytes = step.HeapBytesAllocated,
            StepClockMs = step.StepDurationClockMs,
            StepCpuMs = step.StepDurationCpuMs,
            CpuNs = step.ThreadCpuTimeNs,
            ExclusiveDurationMs = step.ExclusiveDurationMs,
            ExclusiveCpuMs = step.ExclusiveCpuMs,
            ExclusiveHeapBytes = step.ExclusiveHeapBytes,
            Counters = counters
        };
    }

    /// Truncates descriptive text to MaximumTextLength characters.
    private static string? Cap(string? text)
    {
        // Texts at or under the limit pass through unchanged, as does null. A longer one keeps
        // 3997 characters plus "...", so the result is exactly 4000 characters.
        return text is { Length: > MaximumTextLength }
            ? string.Concat(text.AsSpan(0, MaximumTextLength - 3), "...")
            : text;
    }
}
