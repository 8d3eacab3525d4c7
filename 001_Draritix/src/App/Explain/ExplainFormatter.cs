/*
 * Turns the rows returned for an EXPLAIN statement into a text tree of plan steps. FormatExplain
 * checks the SQL and the columns first, and BuildNode then turns each row into an ExplainStep with
 * typed fields and any extra numeric metrics. A row with kind "Total" and no step id is kept apart
 * as the summary line. The other rows are linked to their parents by PARENT_STEP_ID, and
 * CollapseRepeatedSteps merges adjacent identical leaf siblings. Render then walks each tree
 * recursively, writing one line per step through RenderNode, in either compact or tree layout.
 */
namespace App.Explain;

using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Formats the hierarchical execution plan returned for an EXPLAIN statement as a tree. Each plan step is
/// printed as a node, children indented below their parent, and per step the recorded statistics are shown
/// when available (estimated and effective row counts, execution time, and other operation specific statistics).
/// </summary>
internal static class ExplainFormatter
{
    private const string TotalKind = "Total";

    private const string StatementKind = "Statement";

    /// <summary>
    /// Matches "explain" at the start, after optional whitespace. The word boundary rejects text
    /// such as "explainx" or "explain_x".
    /// </summary>
    private static readonly Regex Explain = new("^\\s*explain\\b", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// If the result lacks any of these columns, it is not treated as a plan and FormatExplain
    /// returns null.
    /// </summary>
    private static readonly string[] RequiredColumns =
    [
        "STEP_ID",
        "PARENT_STEP_ID",
        "DEPTH",
        "KIND",
        "OPERATION",
        "ROWS_IN",
        "ROWS_OUT",
    ];

    // Columns which are presented as dedicated details of a node and not as operation statistics.
    private static readonly HashSet<string> SystemStatistics = new(StringComparer.OrdinalIgnoreCase)
    {
        "STEP_ID",
        "PARENT_STEP_ID",
        "DEPTH",
        "KIND",
        "OPERATION",
        "ALIAS",
        "PARAMETERS",
        "ALGORITHM",
        "ESTIMATED_ROWS",
        "ROWS_IN",
        "ROWS_OUT",
        "DURATION_MS",
        "HEAP_BYTES_ALLOCATED",
        "DURATION_EXCLUSIVE_MS",
        "CPU_EXCLUSIVE_MS",
        "HEAP_BYTES_EXCLUSIVE",
    };

    /// <summary>
    /// Returns the formatted plan when the result set holds hierarchical plan rows for an EXPLAIN
    /// statement; otherwise returns null.
    /// </summary>
    public static string? FormatExplain(GlobalState owner, ExecutionOptions executionOptions, string? sql, ResultSet result, ToggleState format)
    {
        // A missing SQL text, an empty or missing result, or SQL that does not start with explain
        // all return null, so no plan text is produced.
        if (sql == null || result?.Data == null || result.Data.Count == 0 || !Explain.IsMatch(sql))
        {
            return null;
        }

        Dictionary<string, int> columnIndexes = new(StringComparer.OrdinalIgnoreCase);

        for (int ix = 0; ix < result.Fields.Count; ix++)
        {
            // Lookup ignores case, and if two fields share a name (ignoring case), the later index
            // wins.
            columnIndexes[result.Fields[ix].Name] = ix;
        }

        if (RequiredColumns.Any(c => !columnIndexes.ContainsKey(c)))
        {
            return null;
        }

        List<ExplainStep> nodes = [];
        ExplainStep? totalNode = null;

        foreach (ISparseArray row in result.Data)
        {
            ExplainStep node = BuildNode(owner, executionOptions, row, columnIndexes);

            // A summary row needs both a null STEP_ID and a kind of exactly "Total", compared
            // case-sensitively. A "Total" row that has a step id stays in the tree. If there are
            // several summary rows, the last one wins.
            if (!node.StepId.HasValue && string.Equals(node.Kind, TotalKind, StringComparison.Ordinal))
            {
                totalNode = node;
            }
            else
            {
                nodes.Add(node);
            }
        }

        Dictionary<int, ExplainStep> byId = [];
        List<ExplainStep> roots = [];

        foreach (ExplainStep node in nodes)
        {
            // A parent is found only if its row came earlier, so a child listed before its parent,
            // or one whose parent id is unknown, becomes a root. With duplicate step ids, later
            // children attach to the most recent row that holds that id.
            if (node.ParentStepId.HasValue && byId.TryGetValue(node.ParentStepId.Value, out ExplainStep? parent))
            {
                parent.Children.Add(node);
            }
            else
            {
                roots.Add(node);
            }

            if (node.StepId.HasValue)
            {
                byId[node.StepId.Value] = node;
            }
        }

        // Every child list is collapsed, including those of nodes already merged away. Only leaves
        // are ever merged, so the order of levels does not change the result.
        foreach (ExplainStep node in nodes)
        {
            CollapseRepeatedSteps(node.Children);
        }

        CollapseRepeatedSteps(roots);

        // Unicode connectors are only used in tree layout, so compact output always uses "x" and
        // "->".
        bool compact = format == ToggleState.On;
        bool unicode = !compact && ConsoleSupportsUtf8();
        StringBuilder tree = new();

        if (totalNode != null)
        {
            // The summary line comes before the tree.
            tree.AppendLine(RenderSummary(totalNode, compact));
        }

        foreach (ExplainStep root in roots)
        {
            // Roots start with no indent and with is_root set, so they get no connector.
            Render(tree, root, string.Empty, true, true, compact, unicode);
        }

        return tree.ToString();
    }

    private static ExplainStep BuildNode(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, Dictionary<string, int> columnIndexes)
    {
        // Value yields null for a column that is absent. Text, Long and Double also map DBNull to
        // null, so unset statistics stay null and are not printed.
        object? Value(string name)
            => columnIndexes.TryGetValue(name, out int index) ? row[index] : null;

        string? Text(string name)
        {
            object? value = Value(name);
            return value == null || value is DBNull ? null : DataBasicUtility.ConvertToString(owner, executionOptions, value);
        }

        long? Long(string name)
        {
            object? value = Value(name);
            return value == null || value is DBNull ? null : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        double? Double(string name)
        {
            object? value = Value(name);
            return value == null || value is DBNull ? null : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        ExplainStep node = new()
        {
            StepId = (int?)Long("STEP_ID"),
            ParentStepId = (int?)Long("PARENT_STEP_ID"),
            Kind = Text("KIND") ?? string.Empty,
            Operation = Text("OPERATION") ?? string.Empty,
            Alias = Text("ALIAS"),
            Parameters = Text("PARAMETERS"),
            Algorithm = Text("ALGORITHM"),
            EstimatedRows = Long("ESTIMATED_ROWS"),
            RowsIn = Long("ROWS_IN"),
            RowsOut = Long("ROWS_OUT"),
            DurationMs = Double("DURATION_MS"),
            DurationExclusiveMs = Double("DURATION_EXCLUSIVE_MS"),
            CpuExclusiveMs = Double("CPU_EXCLUSIVE_MS"),
            HeapBytesAllocated = Long("HEAP_BYTES_ALLOCATED"),
        };

        // Every column outside SystemStatistics is tried as a number. For example, a column
        // "SPILL_COUNT" holding 3 becomes the metric "spill_count"=3. Because Metrics is sorted
        // ordinally, metrics print in name order.
        foreach (KeyValuePair<string, int> column in columnIndexes)
        {
            if (SystemStatistics.Contains(column.Key))
            {
                continue;
            }

            object? value = row[column.Value];

            if (value == null || value is DBNull)
            {
                continue;
            }

            try
            {
                decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);

                // Zero values are dropped, so only nonzero metrics appear in the output.
                if (number != 0)
                {
                    // Lowercasing means columns whose names differ only in case share one metric
                    // key, and the later column overwrites the earlier one.
                    node.Metrics[column.Key.ToLowerInvariant()] = number;
                }
            }
            catch (Exception exception) when (exception is FormatException or InvalidCastException or OverflowException)
            {
                // Not a numeric statistic; skip it.
            }
        }

        return node;
    }

    /// <summary>
    /// Collapses a run of directly repeating steps without children into a single node. A step is considered
    /// the same when kind, operation, alias, parameters and algorithm match. The collapsed node keeps the
    /// header of the first occurrence, sums the row and time statistics, and reports the repetition (×N).
    /// Only directly repeating steps collapse, so repetition at distinct places in the plan is kept distinct.
    /// </summary>
    private static void CollapseRepeatedSteps(List<ExplainStep> nodes)
    {
        // A step with children is never merged, and it also stops a run, because the while loop
        // only absorbs leaves.
        for (int ix = 0; ix < nodes.Count; ix++)
        {
            ExplainStep node = nodes[ix];

            if (node.Children.Count > 0)
            {
                continue;
            }

            // ix stays fixed while merging, because RemoveAt shifts the next candidate into ix +
            // 1. For example, three identical leaves with ROWS_OUT 10, 20 and 30 become one node
            // shown ×3 with 60 rows.
            while (ix + 1 < nodes.Count && nodes[ix + 1].Children.Count == 0 && nodes[ix + 1].Key == node.Key)
            {
                ExplainStep next = nodes[ix + 1];

                // Adding RepeatCount rather than 1 keeps the count right if the absorbed node had
                // already been merged. EstimatedRows is not summed, so the first occurrence's
                // estimate is kept.
                node.RepeatCount += next.RepeatCount;
                node.RowsIn = AddChecked(node.RowsIn, next.RowsIn);
                node.RowsOut = AddChecked(node.RowsOut, next.RowsOut);
                node.DurationMs = AddChecked(node.DurationMs, next.DurationMs);
                node.DurationExclusiveMs = AddChecked(node.DurationExclusiveMs, next.DurationExclusiveMs);
                node.CpuExclusiveMs = AddChecked(node.CpuExclusiveMs, next.CpuExclusiveMs);
                node.HeapBytesAllocated = AddChecked(node.HeapBytesAllocated, next.HeapBytesAllocated);

                foreach (KeyValuePair<string, decimal> statistic in next.Metrics)
                {
                    // A metric missing on the first node starts from 0, because TryGetValue leaves
                    // existing at its default.
                    node.Metrics.TryGetValue(statistic.Key, out decimal existing);
                    node.Metrics[statistic.Key] = existing + statistic.Value;
                }

                nodes.RemoveAt(ix + 1);
            }
        }
    }

    /// <summary>
    /// Returns null only when both sides are null, and otherwise a missing side counts as 0. For
    /// example, null + 5 gives 5.
    /// </summary>
    private static long? AddChecked(long? left, long? right)
        => left.HasValue || right.HasValue ? left.GetValueOrDefault() + right.GetValueOrDefault() : null;

    private static double? AddChecked(double? left, double? right)
        => left.HasValue || right.HasValue ? left.GetValueOrDefault() + right.GetValueOrDefault() : null;

    private static void Render(StringBuilder builder, ExplainStep node, string indent, bool is_last, bool is_root, bool compact, bool unicode)
    {
        // Compact layout uses plain indentation, two spaces per level, with no connectors.
        if (compact)
        {
            builder.Append(indent);
        }
        else if (!is_root)
        {
            builder.Append(indent);
            // The last child gets a corner connector and the others a tee, so the branch visibly
            // ends at the final sibling.
            builder.Append(is_last ? unicode ? "└─ " : "`- " : unicode ? "├─ " : "|- ");
        }

        builder.AppendLine(RenderNode(node, compact, unicode));

        // In tree layout, a vertical bar continues below a child only if more siblings follow it.
        // For example, root A with children B and C, where B has child D, prints "A", "├─ B", "│
        // └─ D", "└─ C". A root's children get an empty prefix, because the root itself has no
        // connector.
        string prefix = compact
            ? indent + "  "
            : is_root
                ? string.Empty
                : indent + (is_last ? "   " : unicode ? "│  " : "|  ");

        for (int ix = 0; ix < node.Children.Count; ix++)
        {
            Render(builder, node.Children[ix], prefix, ix == node.Children.Count - 1, false, compact, unicode);
        }
    }

    private static string RenderNode(ExplainStep node, bool compact, bool unicode)
    {
        StringBuilder text = new();

        // The root statement step is shown by its kind, without its parameters.
        bool statement = string.Equals(node.Kind, StatementKind, StringComparison.Ordinal);
        // Only a statement step with no parent counts as the root statement. A nested statement
        // step prints its operation and parameters.
        bool root = statement && !node.ParentStepId.HasValue;

        text.Append(root ? StatementKind : node.Operation);

        // The alias is left out when the operation text already contains it, ignoring case, to
        // avoid repeating it.
        if (!string.IsNullOrEmpty(node.Alias) && node.Operation.IndexOf(node.Alias!, StringComparison.OrdinalIgnoreCase) < 0)
        {
            text.Append(" [");
            text.Append(node.Alias);
            text.Append(']');
        }

        if (node.RepeatCount > 1)
        {
            text.Append(unicode ? " ×" : " x");
            text.Append(node.RepeatCount.ToString(CultureInfo.InvariantCulture));
        }

        if (!root && !string.IsNullOrEmpty(node.Parameters))
        {
            text.Append(": ");
            text.Append(FlattenWhitespace(node.Parameters!));
        }

        if (!string.IsNullOrEmpty(node.Algorithm))
        {
            text.Append("; ");
            text.Append(FlattenWhitespace(node.Algorithm!));
        }

        List<string> details = [];

        if (node.EstimatedRows.HasValue)
        {
            details.Add(compact ? "est=" + FormatCount(node.EstimatedRows.Value, true) : "est. " + FormatCount(node.EstimatedRows.Value, false) + " rows");
        }

        if (node.RowsIn.HasValue || node.RowsOut.HasValue)
        {
            string arrow = unicode ? "→" : "->";

            // Both counts are shown only when they differ. Otherwise one count is shown,
            // preferring ROWS_OUT. For example, in compact layout, rows in 100 and out 10 give
            // "rows=100->10", while 10 and 10 give "rows=10".
            if (node.RowsIn.HasValue && node.RowsOut.HasValue && node.RowsIn != node.RowsOut)
            {
                details.Add(compact
                    ? "rows=" + FormatCount(node.RowsIn.Value, true) + arrow + FormatCount(node.RowsOut.Value, true)
                    : $"rows {FormatCount(node.RowsIn.Value, false)} {arrow} {FormatCount(node.RowsOut.Value, false)}");
            }
            else
            {
                long count = node.RowsOut ?? node.RowsIn!.Value;
                details.Add(compact ? "rows=" + FormatCount(count, true) : "rows " + FormatCount(count, false));
            }
        }

        // Exclusive time is preferred. Inclusive DURATION_MS appears only when no exclusive time
        // exists, and never alongside it.
        if (node.DurationExclusiveMs.HasValue)
        {
            details.Add(compact ? "own=" + FormatMilliseconds(node.DurationExclusiveMs.Value, true) + "ms" : "own " + FormatMilliseconds(node.DurationExclusiveMs.Value, false) + " ms");
        }
        else if (node.DurationMs.HasValue)
        {
            details.Add(compact ? "time=" + FormatMilliseconds(node.DurationMs.Value, true) + "ms" : FormatMilliseconds(node.DurationMs.Value, false) + " ms");
        }

        foreach (KeyValuePair<string, decimal> statistic in node.Metrics)
        {
            details.Add(statistic.Key + "=" + statistic.Value.ToString(CultureInfo.InvariantCulture));
        }

        if (details.Count > 0)
        {
            // Compact layout uses one space before the parenthesis and tree layout uses two.
            text.Append(compact ? " (" : "  (");
            text.Append(string.Join(", ", details));
            text.Append(')');
        }

        return text.ToString();
    }

    /// <summary>
    /// Renders the single line statistics of the plan's total row: the execution time, CPU time, rows read
    /// and returned, heap usage and other statistics.
    /// </summary>
    private static string RenderSummary(ExplainStep node, bool compact)
    {
        List<string> details = [];

        if (node.DurationMs.HasValue)
        {
            details.Add(compact ? "time=" + FormatMilliseconds(node.DurationMs.Value, true) + "ms" : FormatMilliseconds(node.DurationMs.Value, false) + " ms");
        }

        if (node.CpuExclusiveMs.HasValue)
        {
            details.Add(compact ? "cpu=" + FormatMilliseconds(node.CpuExclusiveMs.Value, true) + "ms" : "cpu " + FormatMilliseconds(node.CpuExclusiveMs.Value, false) + " ms");
        }

        if (node.RowsIn.HasValue)
        {
            // In tree layout, a count of exactly 1 uses the singular "row".
            details.Add(compact ? "read=" + FormatCount(node.RowsIn.Value, true) : FormatCount(node.RowsIn.Value, false) + (node.RowsIn.GetValueOrDefault() == 1 ? " row" : " rows") + " read");
        }

        if (node.RowsOut.HasValue)
        {
            details.Add(compact ? "returned=" + FormatCount(node.RowsOut.Value, true) : FormatCount(node.RowsOut.Value, false) + (node.RowsOut.GetValueOrDefault() == 1 ? " row" : " rows") + " returned");
        }

        if (node.HeapBytesAllocated.HasValue)
        {
            details.Add(compact ? "heap=" + FormatCount(node.HeapBytesAllocated.Value, true) : "heap " + FormatCount(node.HeapBytesAllocated.Value, false) + " bytes");
        }

        foreach (KeyValuePair<string, decimal> statistic in node.Metrics)
        {
            details.Add(statistic.Key + "=" + statistic.Value.ToString(CultureInfo.InvariantCulture));
        }

        return compact
            ? "QUERY (" + string.Join(", ", details) + ")"
            : "Total: " + string.Join(", ", details);
    }

    /// <summary>
    /// "\r\n" is replaced first, so a Windows line break becomes one space rather than two.
    /// </summary>
    private static string FlattenWhitespace(string value)
        => value.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');

    /// <summary>
    /// Compact counts are plain invariant digits. Tree counts use the current culture's group
    /// separators, so 1234567 prints as "1,234,567" under en-US.
    /// </summary>
    private static string FormatCount(long value, bool compact)
        => compact
            ? value.ToString(CultureInfo.InvariantCulture)
            : value.ToString("N0", CultureInfo.CurrentCulture);

    /// <summary>
    /// Always one decimal place. Compact output uses the invariant culture, so the decimal point is
    /// always '.', whatever the locale.
    /// </summary>
    private static string FormatMilliseconds(double value, bool compact)
        => value.ToString("0.0", compact ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);

    private static bool ConsoleSupportsUtf8()
    {
        try
        {
            // Only the listed code pages count as supporting the box-drawing characters. Any other
            // page falls back to ASCII connectors.
            int codePage = Console.OutputEncoding.CodePage;

            return codePage is 65001 or 1200 or 1201 or 12000 or 12001;
        }
        catch
        {
            // Any exception while reading the output encoding falls back to ASCII output rather
            // than failing the format.
            return false;
        }
    }

    /// <summary>
    /// Mutable node for one plan row. CollapseRepeatedSteps changes the counters and metrics of the
    /// first node in a run in place.
    /// </summary>
    private sealed class ExplainStep
    {
        public int? StepId { get; set; }

        public int? ParentStepId { get; set; }

        public string Kind { get; set; } = string.Empty;

        public string Operation { get; set; } = string.Empty;

        public string? Alias { get; set; }

        public string? Parameters { get; set; }

        public string? Algorithm { get; set; }

        public long? EstimatedRows { get; set; }

        public long? RowsIn { get; set; }

        public long? RowsOut { get; set; }

        public double? DurationMs { get; set; }

        public double? DurationExclusiveMs { get; set; }

        public double? CpuExclusiveMs { get; set; }

        public long? HeapBytesAllocated { get; set; }

        /// <summary>Key identifying the same step: kind, operation, alias, parameters and algorithm.</summary>
        public string Key
            => string.Join("\u001F", Kind, Operation, Alias, Parameters, Algorithm);

        /// <summary>Operation specific statistics keyed by their statistic name; empty when the plan row carried none.</summary>
        public SortedDictionary<string, decimal> Metrics { get; set; } = new(StringComparer.Ordinal);

        /// <summary>Number of directly repeating steps collapsed into this node; 1 when the step is not repeated.</summary>
        public int RepeatCount { get; set; } = 1;

        /// <summary>
        /// Filled in row order by FormatExplain, then shortened by CollapseRepeatedSteps when
        /// adjacent leaves merge.
        /// </summary>
        public List<ExplainStep> Children { get; set; } = [];
    }
}
