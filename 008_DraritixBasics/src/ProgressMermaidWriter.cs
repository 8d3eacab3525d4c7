using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Draritix.Basics
{
    /// <summary>
    /// Turns a progress snapshot into a Mermaid flowchart.
    ///
    /// The tree flows toward the result, matching the engine itself: a child operator pulls rows from
    /// its parent, and every edge carries the rows the child produced. Each operator shows its rows,
    /// its call count and how many bytes moved over its links.
    /// </summary>
    public static class ProgressMermaidWriter
    {
        /// <summary>
        /// Longest text on a single line of the diagram. Longer lines are shortened so a diagram still
        /// renders when a statement is a page long.
        /// </summary>
        private const int LineLength = 80;

        private const string ProgressDone = "progressDone";

        private const string ProgressRunning = "progressRunning";

        private const string ProgressWaiting = "progressWaiting";

        private const string ProgressLimiting = "progressLimiting";

        private const string ProgressFailed = "progressFailed";

        /// <summary>
        /// The colour of the text.
        /// </summary>
        private const string ProgressText = "#1F1F1F";

        /// <summary>
        /// The colour of a waiting node's border.
        /// </summary>
        private const string ProgressWaitingBorder = "#6E6E6E";

        /// <summary>
        /// The fill of every node.
        /// </summary>
        private const string ProgressNodeFill = "#FFFFFF";

        /// <summary>
        /// The colour of a running node's border.
        /// </summary>
        private const string ProgressRunningBorder = "#0078D4";

        /// <summary>
        /// The colour of a failed or limiting node's border, and of the critical path.
        /// </summary>
        private const string ProgressFailedBorder = "#C42B1C";

        /// <summary>
        /// The colour of a finished node's border.
        /// </summary>
        private const string ProgressDoneBorder = "#107C10";

        public static string ToMermaid(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ProgressSnapshot snapshot,
            ProgressOrientation orientation = ProgressOrientation.LeftToRight,
            bool rowsFlowToTheRight = false)
        {
            var runtime = new StringBuilder();

            // All lines end in '\n' alone, whatever the platform's newline, so the output is the
            // same everywhere.
            runtime.Append("%% Progress of a statement, written by Draritix Query Tool.").Append('\n');
            runtime.Append("%% Taken ").Append(snapshot.TakenUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append(" UTC").Append('\n');
            runtime.Append("%% ")
                .Append(snapshot.RowsOut.ToString("N0", CultureInfo.InvariantCulture))
                .Append(" rows · ")
                .Append(ProgressWriter.FormatDuration(owner, executionOptions, snapshot.ElapsedMs))
                .Append(" · ")
                .Append(snapshot.Calls.ToString("N0", CultureInfo.InvariantCulture))
                .Append(' ')
                .Append(Count((long)snapshot.Calls))
                .Append('\n');

            string runtimeCriticalPath = ProgressCriticalPath.GetPathText(owner, executionOptions, snapshot);
            // The critical-path comment is written only when a path text is returned.
            if (runtimeCriticalPath != null)
            {
                runtime.Append("%% Critical path: ").Append(runtimeCriticalPath).Append('\n');
            }

            // The statement itself, as a comment so it travels with the diagram.
            foreach (string runtimeStatementLine in (snapshot.Statement ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
            {
                // Blank or whitespace-only statement lines are dropped. A null statement writes no
                // statement lines.
                if (runtimeStatementLine.Trim().Length > 0)
                {
                    // Trailing spaces are trimmed and leading indentation is kept, so the
                    // statement's layout survives in the comment.
                    runtime.Append("%% ").Append(runtimeStatementLine.TrimEnd()).Append('\n');
                }
            }

            runtime.Append("flowchart ").Append(Direction(orientation, rowsFlowToTheRight)).Append('\n');

            // Nodes first, so the edges below can name them.
            foreach (ProgressNode runtimeNode in snapshot.Nodes)
            {
                // Every node is declared before any edge. Edges then refer to identifiers that
                // already exist, and a node with no edges still shows up.
                runtime.Append("    ").Append(NodeId(runtimeNode.Id)).Append(NodeShape(owner, executionOptions, runtimeNode, snapshot)).Append('\n');
            }

            // The links, numbered in the order they are drawn so the critical path can be lit below.
            int linkCount = 0;
            var linksOnCriticalPath = new List<int>();

            foreach (ProgressNode runtimeNode in snapshot.Nodes)
            {
                // A platform serves more than one link out of its one node. Each of those links gets its
                // own dotted edge, carrying the platform's number of calls.
                if (runtimeNode.Kind == ProgressOperatorKind.Platform)
                {
                    // A platform's edges run from the platform to each node it serves. They are
                    // dotted and labelled with the platform's call count, not with rows.
                    foreach (long runtimeLinkId in runtimeNode.ServedNodeIds)
                    {
                        runtime.Append("    ").Append(NodeId(runtimeNode.Id)).Append(" -.->").Append(EdgeLabel(owner, executionOptions, runtimeNode.Calls.ToString("N0", CultureInfo.InvariantCulture) + " " + Count((long)runtimeNode.Calls))).Append(' ').Append(NodeId(runtimeLinkId)).Append('\n');

                        // The critical-path test is made per pair of nodes, so only some of a
                        // platform's links may be lit.
                        if (snapshot.IsOnCriticalPath(owner, executionOptions, runtimeNode.Id, runtimeLinkId))
                        {
                            linksOnCriticalPath.Add(linkCount);
                        }

                        // Each served link takes its own index, because each one is a separate
                        // edge in the diagram.
                        linkCount++;
                    }

                    continue;
                }

                // A node with no parent is the result end of the tree. It has no outgoing edge and
                // takes no link index.
                if (runtimeNode.ParentId == null)
                {
                    continue;
                }

                // What moved over this link: rows, the calls that produced them, and their volume.
                string runtimeLabel = (runtimeNode.RowsOut ?? 0).ToString("N0", CultureInfo.InvariantCulture) + " rows";

                // Volume and calls are added only when the operator made calls. A local operator's
                // edge shows rows alone.
                if (runtimeNode.Calls > 0)
                {
                    runtimeLabel += "<br/>" + ByteCount(runtimeNode.BytesMoved) + " · " + runtimeNode.Calls.ToString("N0", CultureInfo.InvariantCulture) + " " + Count((long)runtimeNode.Calls);
                }

                runtime.Append("    ").Append(NodeId(runtimeNode.Id)).Append(" -->").Append(EdgeLabel(owner, executionOptions, runtimeLabel)).Append(' ').Append(NodeId(runtimeNode.ParentId.Value)).Append('\n');

                // This asks about the child to parent pair, the same direction the edge was drawn
                // in.
                if (snapshot.IsOnCriticalPath(owner, executionOptions, runtimeNode.Id, runtimeNode.ParentId.Value))
                {
                    linksOnCriticalPath.Add(linkCount);
                }

                // This counts only edges that were actually written. Root nodes skip the edge and
                // the count together, so the indices stay aligned.
                linkCount++;
            }

            Stroke(owner, executionOptions, runtime, snapshot);

            if (linksOnCriticalPath.Count > 0)
            {
                // Mermaid numbers links from zero in the order they are declared, so these indices
                // only point at the right edges because linkCount went up once for every edge
                // written above, platform edges included. Any edge written without counting, or
                // counted without being written, lights up the wrong links.
                runtime.Append("    linkStyle ").Append(string.Join(",", linksOnCriticalPath.Select(runtimeLink => runtimeLink.ToString(CultureInfo.InvariantCulture)))).Append(" stroke:").Append(ProgressFailedBorder).Append(",stroke-width:4px").Append('\n');
            }

            return runtime.ToString();
        }

        /// <summary>
        /// The direction the flowchart is drawn in, following the caller's choice rather than being fixed.
        /// </summary>
        private static string Direction(ProgressOrientation orientation, bool rowsFlowToTheRight)
        {
            // Without rowsFlowToTheRight, each orientation maps to the opposite Mermaid direction.
            // For example, TopToBottom gives "BT", and the default LeftToRight gives "RL". With it
            // set, the orientation's own direction is used.
            switch (orientation)
            {
                case ProgressOrientation.TopToBottom:
                    return rowsFlowToTheRight ? "TB" : "BT";

                case ProgressOrientation.RightToLeft:
                    return rowsFlowToTheRight ? "RL" : "LR";

                case ProgressOrientation.BottomToTop:
                    return rowsFlowToTheRight ? "BT" : "TB";

                default:
                    return rowsFlowToTheRight ? "LR" : "RL";
            }
        }

        /// <summary>
        /// A Mermaid identifier. A negative identifier is a measurement that nothing initiated.
        /// </summary>
        private static string NodeId(long nodeId)
        {
            // A minus sign cannot appear in the identifier, so negative ids get the "nm" prefix:
            // -5 becomes "nm5" and 5 becomes "n5". The two ranges never collide.
            return nodeId < 0
                ? "nm" + (-nodeId).ToString(CultureInfo.InvariantCulture)
                : "n" + nodeId.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Operator shapes follow the Mermaid flowchart shapes. The hexagon is used for platform
        /// statistics, the subroutine shape for folded operators and the trapezoid for write and
        /// synchronization operators.
        /// </summary>
        private static string NodeShape(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, ProgressSnapshot snapshot)
        {
            string runtimeLabel = Label(owner, executionOptions, node, snapshot);

            switch (node.Kind)
            {
                case ProgressOperatorKind.Statement:
                    return "([\"" + runtimeLabel + "\"])";

                case ProgressOperatorKind.TableRead:
                case ProgressOperatorKind.TableFunction:
                    return "[(\"" + runtimeLabel + "\")]";

                case ProgressOperatorKind.Platform:
                    return "{{\"" + runtimeLabel + "\"}}";

                case ProgressOperatorKind.Folded:
                    return "[[\"" + runtimeLabel + "\"]]";

                case ProgressOperatorKind.Write:
                case ProgressOperatorKind.Synchronize:
                    return "[/\"" + runtimeLabel + "\"/]";

                default:
                    return "[\"" + runtimeLabel + "\"]";
            }
        }

        /// <summary>
        /// The text of a node, one escaped line per fact, separated by line breaks.
        /// </summary>
        private static string Label(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node, ProgressSnapshot snapshot)
        {
            var runtimeLines = new List<string>();
            // Text is shortened by Line before it is escaped when the lines are joined below, so a
            // cut never splits an entity like "#34;".
            runtimeLines.Add(Line(ProgressWriter.Flatten(owner, executionOptions, node.Title)));

            if (!string.IsNullOrEmpty(node.Subtitle))
            {
                runtimeLines.Add(Line(ProgressWriter.Flatten(owner, executionOptions, node.Subtitle)));
            }

            // What the statement cost on each platform.
            if (node.Kind == ProgressOperatorKind.Platform)
            {
                runtimeLines.Add(node.Calls.ToString("N0", CultureInfo.InvariantCulture) + " " + Count((long)node.Calls) + " · " + ByteCount(node.BytesReceived + node.BytesSent));
                // OwnMs here is the time the statement spent waiting on this platform. It is shown
                // against the whole statement's elapsed time.
                runtimeLines.Add("statement waited " + ProgressWriter.FormatDuration(owner, executionOptions, node.OwnMs) + " of " + ProgressWriter.FormatDuration(owner, executionOptions, snapshot.ElapsedMs));

                // A refusal line appears only when at least one call was refused.
                if (node.Refusals > 0)
                {
                    runtimeLines.Add(node.Refusals.ToString("N0", CultureInfo.InvariantCulture) + " refused");
                }

                foreach (var runtimeLimiter in node.Limiters)
                {
                    // A limiter with no known allowance reads "unknown" instead of a number.
                    string runtimeAllowance = runtimeLimiter.Allowance == null ? "unknown" : runtimeLimiter.Allowance.Value.ToString("N0", CultureInfo.InvariantCulture);
                    runtimeLines.Add(Line(runtimeLimiter.Label) + ": " + runtimeLimiter.Used.ToString("N0", CultureInfo.InvariantCulture) + " of " + runtimeAllowance);
                }
            }
            else
            {
                // The operator's rows, its time and its own time, then what it moved.
                runtimeLines.Add((ProgressFileLines.GetRowsOfRowsRead(node) ?? (node.RowsOut ?? 0).ToString("N0", CultureInfo.InvariantCulture) + " rows")
                    + " · " + ProgressWriter.FormatDuration(owner, executionOptions, node.ElapsedMs) + " · own " + ProgressWriter.FormatDuration(owner, executionOptions, node.OwnMs));

                if (node.Calls > 0)
                {
                    runtimeLines.Add(node.Calls.ToString("N0", CultureInfo.InvariantCulture) + " " + Count((long)node.Calls) + " · " + ByteCount(node.BytesMoved));
                }

                // How far over its list of values a federation fetch has got.
                if (node.IsOverPartitions)
                {
                    runtimeLines.Add(node.PartitionsDone.ToString("N0", CultureInfo.InvariantCulture) + " of " + node.PartitionsTotal.ToString("N0", CultureInfo.InvariantCulture)
                        + (node.IsOverFiles ? " files" : " partitions"));
                }

                // Each file line names a different finding and they may coexist.
                string[] runtimeFileLines = {
                    ProgressFileLines.HasBytesLine(node) ? ProgressFileLines.GetBytesLine(node) : null,
                    ProgressFileLines.GetIndexLine(node),
                    ProgressFileLines.GetProblemLine(node),
                    ProgressFileLines.GetPhaseLine(owner, executionOptions, node),
                };

                foreach (string runtimeFileLine in runtimeFileLines)
                {
                    if (runtimeFileLine != null)
                    {
                        // File lines are shortened like the title. The numeric lines built here
                        // are not shortened.
                        runtimeLines.Add(Line(runtimeFileLine));
                    }
                }

                // A count of 1 means the step was not merged, so the line is shown only for 2 or
                // more.
                if (node.MergedCount > 1)
                {
                    runtimeLines.Add("×" + node.MergedCount.ToString("N0", CultureInfo.InvariantCulture) + " identical steps");
                }
            }

            var runtime = new StringBuilder();

            foreach (string runtimeLine in runtimeLines)
            {
                if (runtime.Length > 0)
                {
                    runtime.Append("<br/>");
                }

                // Escaping happens per line, and the <br/> separators are added outside it, so the
                // separators are not turned into entities.
                runtime.Append(Escape(runtimeLine));
            }

            return runtime.ToString();
        }

        /// <summary>
        /// The label of an edge, wrapped in a quoted block. Each line separated by <c>&lt;br/&gt;</c>
        /// is escaped on its own, so the line breaks survive.
        /// </summary>
        private static string EdgeLabel(GlobalState owner, ExecutionOptions executionOptions, string raw)
        {
            var runtime = new StringBuilder();

            // The raw text is split on <br/> before escaping, because Escape would otherwise turn
            // the break into "#60;br/#62;".
            foreach (string runtimeLine in raw.Split(new string[] { "<br/>" }, StringSplitOptions.None))
            {
                if (runtime.Length > 0)
                {
                    runtime.Append("<br/>");
                }

                runtime.Append(Escape(runtimeLine));
            }

            // Quoting the edge label lets Mermaid take punctuation in it as text.
            return "|\"" + runtime + "\"|";
        }

        /// <summary>
        /// Colours an operator's border by state and hands the borders to the diagram in one go.
        /// </summary>
        private static void Stroke(GlobalState owner, ExecutionOptions executionOptions, StringBuilder runtime, ProgressSnapshot snapshot)
        {
            // The border colours are fixed by state (done, running, waiting, failed, limiting);
            // the fill is always white.
            var runtimeByClass = new Dictionary<string, List<string>>();

            foreach (ProgressNode runtimeNode in snapshot.Nodes)
            {
                // Precedence is limiting, then failed, running and waiting. Any other state is
                // drawn as done. A limiting node uses that class whatever its state.
                string runtimeClass = snapshot.LimitingNodeId == runtimeNode.Id ? ProgressLimiting : runtimeNode.State == ProgressNodeState.Failed ? ProgressFailed : runtimeNode.State == ProgressNodeState.Running ? ProgressRunning : runtimeNode.State == ProgressNodeState.Waiting ? ProgressWaiting : ProgressDone;

                // Nodes are grouped by class, so each classDef and class line is written once.
                // Classes that no node uses are never defined.
                if (!runtimeByClass.TryGetValue(runtimeClass, out List<string> runtimeIds))
                {
                    runtimeIds = new List<string>();
                    runtimeByClass.Add(runtimeClass, runtimeIds);
                }

                runtimeIds.Add(NodeId(runtimeNode.Id));
            }

            foreach (var runtimePair in runtimeByClass)
            {
                string runtimeBorder;

                switch (runtimePair.Key)
                {
                    case "progressFailed":
                        runtimeBorder = ProgressFailedBorder;
                        break;
                    case "progressRunning":
                        runtimeBorder = ProgressRunningBorder;
                        break;
                    case "progressWaiting":
                        runtimeBorder = ProgressWaitingBorder;
                        break;
                    case "progressLimiting":
                        // The limiting node takes precedence over its state and gets a heavier stroke.
                        runtimeBorder = ProgressFailedBorder;
                        break;
                    default:
                        runtimeBorder = ProgressDoneBorder;
                        break;
                }

                // Only the limiting class gets the 3px stroke. That is what tells it apart from
                // failed, which shares the same colour.
                runtime.Append("    classDef ").Append(runtimePair.Key).Append(" fill:").Append(ProgressNodeFill).Append(",stroke:").Append(runtimeBorder).Append(",color:").Append(ProgressText).Append(runtimePair.Key == ProgressLimiting ? ",stroke-width:3px" : string.Empty).Append('\n');
                runtime.Append("    class ").Append(string.Join(",", runtimePair.Value)).Append(' ').Append(runtimePair.Key).Append('\n');
            }
        }

        private static string Escape(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // # goes first, so the entities written by the replacements below are not escaped again.
            return value
                .Replace("#", "#35;")
                .Replace("\"", "#34;")
                .Replace("<", "#60;")
                .Replace(">", "#62;")
                .Replace("|", "#124;")
                .Replace("{", "#123;")
                .Replace("}", "#125;");
        }

        private static string Line(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // A long line keeps LineLength - 1 characters plus one ellipsis, so the result is
            // exactly 80 characters. Lines of 80 or fewer are left unchanged.
            return value.Length <= LineLength ? value : value.Substring(0, LineLength - 1) + "…";
        }

        private static string Count(long count)
        {
            // Only exactly one is singular. Both 0 and 2 read "calls".
            return count == 1 ? "call" : "calls";
        }

        private static string ByteCount(long bytes)
        {
            // Units are binary with one decimal. For example, 1,536 bytes gives "1.5 KB", and
            // 1,023 bytes stays "1,023 B".
            if (bytes >= 1024L * 1024L * 1024L)
            {
                return (bytes / (1024.0 * 1024.0 * 1024.0)).ToString("N1", CultureInfo.InvariantCulture) + " GB";
            }

            if (bytes >= 1024L * 1024L)
            {
                return (bytes / (1024.0 * 1024.0)).ToString("N1", CultureInfo.InvariantCulture) + " MB";
            }

            if (bytes >= 1024L)
            {
                return (bytes / 1024.0).ToString("N1", CultureInfo.InvariantCulture) + " KB";
            }

            return bytes.ToString("N0", CultureInfo.InvariantCulture) + " B";
        }
    }
}
