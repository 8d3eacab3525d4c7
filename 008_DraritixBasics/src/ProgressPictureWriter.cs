/*
 * Turns a progress snapshot into an SVG picture of boxes and arrows, or into a web page that
 * embeds that picture above tables of totals, steps, files and platforms. ToSvg takes its
 * placements from the given arrangement, or from ProgressLayout when none is given. It draws every
 * arrow first, then every box, then the eyes and count labels that DrawArrow has held back. A
 * Bounds object is shared by ToSvg and DrawArrow and collects the outline of all boxes, eyes and
 * labels, and the SVG viewBox is sized from it at the end. ToHtml calls ToSvg with the same
 * arguments, and all text passes through Escape, with numbers written with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Draws the progress of an executing statement as an SVG picture, or as a web page holding the picture and tables with the
/// statement, its steps, its files and its platforms.
/// </summary>
public static class ProgressPictureWriter
{
    /// <summary>
    /// IconSize is also the padding around the picture: the viewBox starts IconSize before the
    /// drawn area, and twice IconSize is added to its width and height.
    /// </summary>
    private const double IconSize   = 24;
    /// <summary>
    /// Every box has this fixed width, while its height comes from its placement; arrows, bars and
    /// right-aligned text inside a box are all measured from it.
    /// </summary>
    private const double BoxWidth   = 220;

    /// <summary>
    /// These hex colours go straight into SVG attributes and the page's CSS; RefusedColour marks
    /// failures, refusals, binding limiters and the critical path.
    /// </summary>
    private const string InkColour     = "#1F1F1F";
    private const string SubtleColour  = "#6E6E6E";
    private const string GapColour     = "#C8C8C8";
    private const string PaperColour   = "#FFFFFF";
    private const string BackColour    = "#F5F5F5";
    private const string ActiveColour  = "#0078D4";
    private const string RefusedColour = "#C42B1C";
    private const string DoneColour    = "#107C10";
    private const string IoColour      = "#FF8C00";
    private const string WaitColour    = "#C88C14";
    private const string RowsColour    = "#8764B8";

    /// <summary>
    /// The picture as an SVG picture, coordinates as in the layout.
    /// </summary>
    public static string ToSvg(GlobalState?            owner,
                               ExecutionOptions        executionOptions,
                               ProgressSnapshot        snapshot,
                               int?                    columnsPerRow      = null,
                               IReadOnlyDictionary<long, ProgressLayout.Placement>? arrangement = null,
                               ProgressOrientation        orientation        = ProgressOrientation.LeftToRight)
    {
        // The layout is used only when no arrangement is passed in; a given arrangement is used as
        // it is, keyed by node id, and nodes missing from it are not drawn.
        var progressLayout = new ProgressLayout();
        var placements = arrangement ?? progressLayout.Place(owner, executionOptions, snapshot, columnsPerRow, false, orientation);

        // Decides how DrawArrow routes every arrow: out of box sides when columns lie beside each
        // other, otherwise out of box tops and bottoms.
        var besideEachOther = ProgressLayout.AreColumnsBesideEachOther(orientation);

        // Bounds must hold everything before the viewBox is computed at the end; the boxes are
        // added here, and DrawArrow adds each eye and label later.
        var bounds = new Bounds();

        foreach (var placement in placements.Values)
        {
            bounds.Add(placement.X, placement.Y, placement.X + BoxWidth, placement.Y + placement.Height);
        }

        var sb     = new StringBuilder();
        var eyes   = new List<string>();

        // Arrows come first so that the boxes drawn afterwards cover the ends of the lines where
        // they meet a box.
        foreach (var node in snapshot.Nodes)
        {
            if (!placements.TryGetValue(node.Id, out var placement))
            {
                continue;
            }

            // A platform's arrows run from the platform to each step it serves; any other step
            // gets one arrow from itself to its parent, and none at all if it has no parent or the
            // parent has no placement.
            if (node.Kind == ProgressOperatorKind.Platform)
            {
                // A platform gets a dashed arrow to every step it serves.

                foreach (var servedId in node.ServedNodeIds)
                {
                    if (placements.TryGetValue(servedId, out var servedPlacement))
                    {
                        // The outgoing count of 1 has no effect here, because DrawArrow returns
                        // before using it for dashed arrows.
                        DrawArrow(sb,
                                  eyes,
                                  placement,
                                  servedPlacement,
                                  node,
                                  true,
                                  1,
                                  besideEachOther,
                                  bounds,
                                  snapshot.IsOnCriticalPath(owner, executionOptions, node.Id, servedId));
                    }
                }
            }
            else if (node.ParentId is { } parentId && placements.TryGetValue(parentId, out var parentPlacement))
            {
                // Counts every node sharing this node's parent, this node included. Sibling arrows
                // all end at the same point on the parent, so with two or more siblings DrawArrow
                // moves the eye and label toward the child end to keep them apart.
                var outgoing = snapshot.Nodes.Count(other => other.ParentId == node.ParentId);

                DrawArrow(sb,
                          eyes,
                          placement,
                          parentPlacement,
                          node,
                          false,
                          outgoing,
                          besideEachOther,
                          bounds,
                          snapshot.IsOnCriticalPath(owner, executionOptions, node.Id, node.ParentId.Value));
            }
        }

        // Boxes are drawn over the arrows; only the snapshot's limiting node gets its outline in
        // RefusedColour.
        foreach (var node in snapshot.Nodes)
        {
            if (!placements.TryGetValue(node.Id, out var placement))
            {
                continue;
            }

            DrawBox(owner, executionOptions, sb, node, placement, node.Id == snapshot.LimitingNodeId, snapshot);
        }

        // The eyes and labels last, so they are on top of the arrows and boxes.

        foreach (var eye in eyes)
        {
            // The eyes and labels sit in a separate list so that they land after every box in the
            // markup and so cover both arrows and boxes.
            sb.Append(eye);
        }

        // With nothing placed, the origin falls back to 0 and the picture is 48 by 48, just the
        // padding.
        var minX = bounds.Empty ? 0 : bounds.Left;
        var minY = bounds.Empty ? 0 : bounds.Top;

        // For example, content from x 0 to 500 gives a width of 548 and a viewBox that starts at x
        // -24.
        var width  = (bounds.Empty ? 0 : bounds.Right  - bounds.Left) + 2 * IconSize;
        var height = (bounds.Empty ? 0 : bounds.Bottom - bounds.Top)  + 2 * IconSize;

        var result = new StringBuilder();

        // The width and height attributes equal the viewBox size, so one layout unit maps to one
        // pixel.
        result.Append("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"").Append(Format(width))
              .Append("\" height=\"").Append(Format(height))
              .Append("\" viewBox=\"").Append(Format(minX - IconSize)).Append(' ').Append(Format(minY - IconSize))
              .Append(' ').Append(Format(width)).Append(' ').Append(Format(height))
              .Append("\" font-family=\"Segoe UI, Arial, sans-serif\">").Append('\n');

        // The background rectangle fills the whole viewBox padding included, and it is written
        // before the content so that it lies underneath.
        result.Append("<rect x=\"").Append(Format(minX - IconSize)).Append("\" y=\"").Append(Format(minY - IconSize))
              .Append("\" width=\"").Append(Format(width)).Append("\" height=\"").Append(Format(height))
              .Append("\" fill=\"").Append(BackColour).Append("\" />").Append('\n');

        result.Append(sb);

        result.Append("</svg>").Append('\n');

        return result.ToString();
    }

    /// <summary>
    /// Everything - the picture and the statement - as one web page, ready to be opened in a browser.
    /// </summary>
    public static string ToHtml(GlobalState?     owner,
                                ExecutionOptions executionOptions,
                                ProgressSnapshot snapshot,
                                int?             columnsPerRow      = null,
                                IReadOnlyDictionary<long, ProgressLayout.Placement>? arrangement = null,
                                ProgressOrientation        orientation        = ProgressOrientation.LeftToRight)
    {
        // The page is built in one pass in reading order: head and style, the statement text, the
        // picture, then the tables.
        var sb = new StringBuilder();

        sb.Append("<!DOCTYPE html>").Append('\n');
        sb.Append("<html lang=\"en\">").Append('\n');
        sb.Append("<head>").Append('\n');
        sb.Append("<meta charset=\"utf-8\" />").Append('\n');
        // When the flattened statement is null, the title falls back to "Statement"; the pre block
        // below shows nothing in that case, because Escape turns null into an empty string.
        sb.Append("<title>").Append(Escape(ProgressWriter.Flatten(owner, executionOptions, snapshot.Statement) ?? "Statement")).Append("</title>").Append('\n');
        sb.Append("<style>").Append('\n');
        sb.Append("body { font-family: Segoe UI, Arial, sans-serif; font-size: 13px; color: ").Append(InkColour).Append("; background: ").Append(PaperColour).Append("; margin: 24px; }").Append('\n');
        sb.Append("h1 { font-size: 18px; } h2 { font-size: 14px; margin-top: 24px; }").Append('\n');
        sb.Append("pre { background: ").Append(BackColour).Append("; border: 1px solid ").Append(GapColour).Append("; padding: 8px; white-space: pre-wrap; }").Append('\n');
        sb.Append("table { border-collapse: collapse; } th, td { border: 1px solid ").Append(GapColour).Append("; padding: 3px 8px; text-align: left; }").Append('\n');
        sb.Append("th { background: ").Append(BackColour).Append("; } td.number { text-align: right; }").Append('\n');
        sb.Append(".picture { overflow-x: auto; border: 1px solid ").Append(GapColour).Append("; }").Append('\n');
        sb.Append("</style>").Append('\n');
        sb.Append("</head>").Append('\n');
        sb.Append("<body>").Append('\n');

        sb.Append("<h1>Progress of a statement</h1>").Append('\n');
        sb.Append("<pre>").Append(Escape(ProgressWriter.Flatten(owner, executionOptions, snapshot.Statement))).Append("</pre>").Append('\n');

        sb.Append("<h2>The picture</h2>").Append('\n');
        sb.Append("<div class=\"picture\">").Append('\n');
        // The embedded picture gets exactly the arguments of this call, so it matches a separate
        // ToSvg call with the same inputs.
        sb.Append(ToSvg(owner, executionOptions, snapshot, columnsPerRow, arrangement, orientation));
        sb.Append("</div>").Append('\n');

        sb.Append("<h2>The statement</h2>").Append('\n');
        sb.Append("<table>").Append('\n');
        // A missing start time leaves the cell empty, while a missing end time reads "running".
        AppendRow(sb,
                  "Started (UTC)",
                  snapshot.StartedUtc?.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                  ?? string.Empty);
        AppendRow(sb,
                  "Ended (UTC)",
                  snapshot.EndedUtc?.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) ?? "running");
        AppendRow(sb,
                  "Elapsed",
                  ProgressWriter.FormatDuration(owner, executionOptions, snapshot.ElapsedMs));
        AppendRow(sb,
                  "Rows",
                  snapshot.RowsOut.ToString("N0", CultureInfo.InvariantCulture));
        AppendRow(sb,
                  "Calls",
                  $"{snapshot.Calls:N0} ({snapshot.CallsInFlight:N0} in flight, {snapshot.CallsFailed:N0} failed)");
        AppendRow(sb,
                  "Bytes",
                  $"{snapshot.BytesReceived:N0} received, {snapshot.BytesSent:N0} sent");
        AppendRow(sb,
                  "Partitions",
                  snapshot.PartitionsTotal.ToString("N0", CultureInfo.InvariantCulture));

        // The Files and Failed rows appear only when there are files or a failure message.
        if (snapshot.FilesTotal > 0)
        {
            AppendRow(sb, "Files", snapshot.FilesTotal.ToString("N0", CultureInfo.InvariantCulture));
        }

        if (snapshot.FailureMessage != null)
        {
            AppendRow(sb, "Failed", ProgressWriter.Flatten(owner, executionOptions, snapshot.FailureMessage) ?? string.Empty);
        }

        sb.Append("</table>").Append('\n');

        sb.Append("<h2>The steps</h2>").Append('\n');
        sb.Append("<table>").Append('\n');
        sb.Append("<tr><th>Step</th><th>What it reads or does</th><th>State</th><th>Rows</th><th>Duration</th><th>Calls</th><th>Bytes received</th><th>Bytes sent</th></tr>").Append('\n');

        // Platforms are left out of the steps table and are listed in their own table further
        // down.
        foreach (var node in snapshot.Nodes)
        {
            if (node.Kind == ProgressOperatorKind.Platform)
            {
                continue;
            }
            sb.Append("<tr>");
            // Depth is shown by leading non-breaking spaces from Indent, which HTML does not
            // collapse.
            sb.Append("<td>").Append(new string(' ', 0)).Append(Indent(node.Depth)).Append(Escape(ProgressWriter.Flatten(owner, executionOptions, node.Title))).Append("</td>");
            sb.Append("<td>").Append(Escape(ProgressWriter.Flatten(owner, executionOptions, node.Subtitle))).Append("</td>");
            sb.Append("<td>").Append(Escape(node.State.ToString())).Append("</td>");
            sb.Append("<td class=\"number\">").Append((node.RowsOut ?? 0).ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            sb.Append("<td class=\"number\">").Append(Escape(ProgressWriter.FormatDuration(owner, executionOptions, node.ElapsedMs))).Append("</td>");
            sb.Append("<td class=\"number\">").Append(node.Calls.ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            sb.Append("<td class=\"number\">").Append(node.BytesReceived.ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            sb.Append("<td class=\"number\">").Append(node.BytesSent.ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            sb.Append("</tr>").Append('\n');
        }

        sb.Append("</table>").Append('\n');

        // The files: one row per step that reads files.

        var fileNodes = snapshot.Nodes.Where(node => node.FileReads != null || node.IsOverFiles).ToList();

        // The files table lists nodes that carry file-read figures or run over files, and it is
        // left out entirely when there are none.
        if (fileNodes.Count > 0)
        {
            sb.Append("<h2>The files</h2>").Append('\n');
            sb.Append("<table>").Append('\n');
            sb.Append("<tr><th>Step</th><th>Files</th><th>Bytes on disk</th><th>Rows read</th><th>Index</th><th>Problems</th></tr>").Append('\n');

            foreach (var node in fileNodes)
            {
                sb.Append("<tr>");
                sb.Append("<td>").Append(Escape(ProgressWriter.Flatten(owner, executionOptions, node.Title))).Append("</td>");
                // Steps that run over partitions show their files line, and other steps show their
                // phase line.
                sb.Append("<td>").Append(Escape(node.IsOverPartitions ? ProgressFileLines.GetFilesLine(node) : ProgressFileLines.GetPhaseLine(owner, executionOptions, node))).Append("</td>");
                // The bytes cell stays empty unless HasBytesLine allows the line, because Escape
                // turns null into an empty string.
                sb.Append("<td>").Append(Escape(ProgressFileLines.HasBytesLine(node) ? ProgressFileLines.GetBytesLine(node) : null)).Append("</td>");
                sb.Append("<td class=\"number\">").Append((node.FileReads?.RowsRead ?? 0).ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
                sb.Append("<td>").Append(Escape(ProgressFileLines.GetIndexLine(node))).Append("</td>");
                sb.Append("<td>").Append(Escape(ProgressFileLines.GetProblemLine(node))).Append("</td>");
                sb.Append("</tr>").Append('\n');
            }

            sb.Append("</table>").Append('\n');
        }

        // One row per data container: the calls it made, the bytes it moved, how often it was refused, and the rules it worked under.

        var anyPlatform = false;

        foreach (var node in snapshot.Nodes)
        {
            if (node.Kind != ProgressOperatorKind.Platform)
            {
                continue;
            }

            // The platforms header is written only once the first platform shows up, so the table
            // and its closing tag at the end appear only when at least one platform exists.
            if (!anyPlatform)
            {
                sb.Append("<h2>The platforms</h2>").Append('\n');
                sb.Append("<table>").Append('\n');
                sb.Append("<tr><th>Data container</th><th>Driver</th><th>Calls</th><th>Bytes</th><th>Refused</th><th>Rules in force</th></tr>").Append('\n');
                anyPlatform = true;
            }

            // Each label is escaped here and the "<br />" breaks are real markup, so the cell is
            // appended unescaped further down; passing it through Escape would show the breaks as
            // text.
            var rules = new StringBuilder();

            foreach (var limiter in node.Limiters)
            {
                if (rules.Length > 0)
                {
                    rules.Append("<br />");
                }

                rules.Append(Escape(limiter.Label)).Append(": ").Append(limiter.Used.ToString("N0", CultureInfo.InvariantCulture));

                if (limiter.Allowance is { } allowance)
                {
                    rules.Append(" of ").Append(allowance.ToString("N0", CultureInfo.InvariantCulture));
                }

                // PeriodSeconds is turned into milliseconds for FormatDuration; one rule reads
                // like "label: 40 of 100 per " followed by the formatted period, then ", waited
                // 3x" when the rule has slept.
                rules.Append(" per ").Append(ProgressWriter.FormatDuration(owner, executionOptions, limiter.PeriodSeconds * 1000));

                if (limiter.SleepCount > 0)
                {
                    rules.Append(", waited ").Append(limiter.SleepCount.ToString("N0", CultureInfo.InvariantCulture)).Append('x');
                }
            }

            sb.Append("<tr>");
            sb.Append("<td>").Append(Escape(ProgressWriter.Flatten(owner, executionOptions, node.Title))).Append("</td>");
            sb.Append("<td>").Append(Escape(ProgressWriter.Flatten(owner, executionOptions, node.Subtitle))).Append("</td>");
            sb.Append("<td class=\"number\">").Append(node.Calls.ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            // The platform's Bytes column is received plus sent, while the steps table shows the
            // two apart.
            sb.Append("<td class=\"number\">").Append((node.BytesReceived + node.BytesSent).ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            sb.Append("<td class=\"number\">").Append(node.Refusals.ToString("N0", CultureInfo.InvariantCulture)).Append("</td>");
            sb.Append("<td>").Append(rules).Append("</td>");
            sb.Append("</tr>").Append('\n');
        }

        if (anyPlatform)
        {
            sb.Append("</table>").Append('\n');
        }

        sb.Append("</body>").Append('\n');
        sb.Append("</html>").Append('\n');

        return sb.ToString();
    }

    /// <summary>
    /// Both label and value are escaped, so neither may carry markup.
    /// </summary>
    private static void AppendRow(StringBuilder sb,
                                  string        label,
                                  string        value)
    {
        sb.Append("<tr><th>").Append(Escape(label)).Append("</th><td>").Append(Escape(value)).Append("</td></tr>").Append('\n');
    }

    /// <summary>
    /// Depths 0 and 1 get no indent, and each further level adds four spaces: depth 2 gives 4 and
    /// depth 3 gives 8.
    /// </summary>
    private static string Indent(int depth)
    {
        return depth <= 1 ? string.Empty : new string('\u00a0', (depth - 1) * 4);
    }

    /// <summary>
    /// Draws one arrow ending at the `to` box: a path with two bends and a head at its end, plus,
    /// for solid arrows only, an eye and a count label that go into `eyes` and widen `bounds`. For
    /// a step the end is its parent, and for a platform the end is the step it serves.
    /// </summary>
    private static void DrawArrow(StringBuilder            sb,
                                  List<string>             eyes,
                                  ProgressLayout.Placement from,
                                  ProgressLayout.Placement to,
                                  ProgressNode             node,
                                  bool                     dashed,
                                  int                      outgoing,
                                  bool                     besideEachOther,
                                  Bounds                   bounds,
                                  bool                     onCritical)
    {
        // An orthogonal path: horizontal next to horizontal, vertical next to vertical.

        double fromX;
        double fromY;
        double toX;
        double toY;
        string path;
        double direction;

        // When the target lies at or left of the source, direction is -1: the arrow leaves the
        // source's left side and enters the target's right side. Otherwise it runs left to right.
        // Both ends sit at half the box height.
        if (besideEachOther)
        {
            // Columns beside each other: leave and enter the boxes at their sides.

            var pointsRight = to.X <= from.X;
            direction = pointsRight ? -1 : 1;

            fromX = from.X + (pointsRight ? 0 : BoxWidth);
            fromY = from.Y + from.Height / 2;
            toX   = to.X   + (pointsRight ? BoxWidth : 0);
            toY   = to.Y   + to.Height / 2;

            // The vertical run sits halfway between the two ends. For example, from.X 300 and to.X
            // 0 give fromX 300, toX 220 and a run at x 260.
            var mid = (fromX + toX) / 2;

            path = $"M {Format(fromX)},{Format(fromY)} H {Format(mid)} V {Format(toY)} H {Format(toX)}";
        }
        else
        {
            // Columns below each other: leave and enter the boxes at their top or bottom.

            var pointsDown = to.Y <= from.Y;
            // The same in the other axis: a target at or above the source makes direction -1, so
            // the arrow leaves the source's top and enters the target's bottom, with both ends at
            // the box centre line.
            direction = pointsDown ? -1 : 1;

            fromX = from.X + BoxWidth / 2;
            fromY = from.Y + (pointsDown ? 0 : from.Height);
            toX   = to.X   + BoxWidth / 2;
            toY   = to.Y   + (pointsDown ? to.Height : 0);

            var mid = (fromY + toY) / 2;

            path = $"M {Format(fromX)},{Format(fromY)} V {Format(mid)} H {Format(toX)} V {Format(toY)}";
        }

        // Solid arrows grow with the log of the rows: 0 or 1 row gives 1, 1,000 rows gives 1 + 7 ×
        // 0.5 = 4.5, and 1,000,000 rows or more gives the maximum of 8. Dashed arrows stay at 1.
        var rows  = node.RowsOut ?? 0;
        var width = dashed ? 1.0 : 1.0 + 7.0 * Math.Min(1.0, Math.Log10(Math.Max(1, rows)) / 6.0);

        // The arrow turns red when the node has failed, or, for a dashed arrow, when the platform
        // was refused; running nodes are blue and the rest grey.
        var colour              = node.State == ProgressNodeState.Failed || (dashed && node.Refusals > 0)
                                      ? RefusedColour
                                      : node.State == ProgressNodeState.Running ? ActiveColour : SubtleColour;

        // The slow path is outlined in red, drawn first so the arrow sits on it.

        if (onCritical)
        {
            // The halo is 8 units wider than the arrow at 30% opacity, and it is written before
            // the arrow so the arrow stays on top.
            sb.Append("<path d=\"").Append(path).Append("\" fill=\"none\" stroke=\"").Append(RefusedColour)
              .Append("\" stroke-opacity=\"0.3\" stroke-linejoin=\"round\" stroke-width=\"")
              .Append(Format(width + 8)).Append("\" />").Append('\n');
        }

        sb.Append("<path d=\"").Append(path).Append("\" fill=\"none\" stroke=\"").Append(colour).Append("\" stroke-width=\"")
          .Append(Format(width)).Append('"');

        if (dashed)
        {
            sb.Append(" stroke-dasharray=\"3 3\"");
        }

        sb.Append(" />").Append('\n');

        // The arrow head, pointing the way the rows flow.

        var headPath = besideEachOther
                           ? $" l {Format(-8 * direction)},-4 l 0,8 Z"
                           : $" l -4,{Format(-8 * direction)} l 8,0 Z";

        // The head is a triangle with its tip exactly on the arrow's end. With direction 1 in the
        // side-by-side layout it starts at the tip, goes 8 back and 4 up, then 8 down and closes,
        // so it points right.
        sb.Append("<path d=\"M ").Append(Format(toX)).Append(',').Append(Format(toY)).Append(headPath)
          .Append("\" fill=\"").Append(colour).Append("\" />").Append('\n');

        // Platform arrows have no eye and no label.
        if (dashed)
        {
            return;
        }

        // An eye on the arrow: near its start when the parent has more than one child, else near its end; coloured when peeking.

        var eyeAnchorX = besideEachOther
                             ? (outgoing > 1 ? fromX + direction * 14 : toX - direction * 22)
                             : (outgoing > 1 ? fromX : toX);

        // With siblings, the eye sits 14 units past the start along the first segment; otherwise
        // it sits 22 units before the end, along the last segment.
        var eyeAnchorY = besideEachOther
                             ? (outgoing > 1 ? fromY : toY)
                             : (outgoing > 1 ? fromY + direction * 14 : toY - direction * 22);

        var eyeColour = node.IsPeeking
                            ? ActiveColour
                            : SubtleColour;

        var eye = new StringBuilder();

        eye.Append("<circle cx=\"").Append(Format(eyeAnchorX)).Append("\" cy=\"").Append(Format(eyeAnchorY))
           .Append("\" r=\"9\" fill=\"").Append(BackColour).Append("\" stroke=\"").Append(eyeColour).Append("\" stroke-width=\"1\" />").Append('\n');

        // The glyph is 12 units wide and offset by half that, so it is centred in the 9-unit
        // circle.
        AppendGlyph(eye, "Eye", eyeAnchorX - 6, eyeAnchorY - 6, 12, eyeColour);

        eyes.Add(eye.ToString());

        // The bounds take in the eye's full circle, so an eye near the picture's edge is not
        // clipped by the viewBox.
        bounds.Add(eyeAnchorX - 9, eyeAnchorY - 9, eyeAnchorX + 9, eyeAnchorY + 9);

        // The counts: the rows and, when calls were made, the bytes moved and the calls, in a frame along the arrow.

        var rowsText      = $"{rows:N0} rows";
        // The second line appears only when the node made calls, for example "1.5 MB · 3 calls".
        var aggregateText = node.Calls > 0 ? $"{Abridge(node.BytesMoved)} · {node.Calls:N0} {Singular(node.Calls)}" : string.Empty;

        // Width is estimated at 5 units per character plus 12 of padding, for example "1,234 rows"
        // (10 characters) gives 62. Height is 16 for one line and 27 for two.
        var labelWidth    = 12 + Math.Max(rowsText.Length, aggregateText.Length) * 5.0;
        var labelHeight   = aggregateText.Length == 0 ? 16.0 : 27.0;
        // The label sits farther along the arrow than the eye (14 or 22 units), so the two do not
        // overlap.
        var labelDistance = outgoing > 1 ? 40.0 : 52.0;

        var labelX = besideEachOther
                         ? (outgoing > 1 ? fromX + direction * labelDistance : toX - direction * labelDistance)
                         : (outgoing > 1 ? fromX : toX);

        // labelY is the frame's bottom edge. Side by side, the frame ends 10 units above the top
        // of the box at the chosen end. One above the other, it is centred on the point
        // labelDistance along the arrow.
        var labelY = besideEachOther
                         ? (outgoing > 1 ? from.Y : to.Y) - 10
                         : (outgoing > 1 ? fromY + direction * labelDistance : toY - direction * labelDistance) + labelHeight / 2;

        var label = new StringBuilder();

        label.Append("<rect x=\"").Append(Format(labelX - labelWidth / 2)).Append("\" y=\"").Append(Format(labelY - labelHeight))
             .Append("\" width=\"").Append(Format(labelWidth)).Append("\" height=\"").Append(Format(labelHeight))
             .Append("\" rx=\"3\" fill=\"").Append(PaperColour).Append("\" stroke=\"").Append(colour)
             .Append("\" stroke-width=\"1\" />").Append('\n');

        // The rows baseline is 11 below the frame's top, and the second line's baseline is 5 above
        // its bottom.
        label.Append(Text(labelX, labelY - labelHeight + 11, rowsText, 10, InkColour));

        if (aggregateText.Length > 0)
        {
            label.Append(Text(labelX, labelY - 5, aggregateText, 10, SubtleColour));
        }

        eyes.Add(label.ToString());

        bounds.Add(labelX - labelWidth / 2, labelY - labelHeight, labelX + labelWidth / 2, labelY);
    }

    /// <summary>
    /// Draws one box inside a group moved to the placement, so every coordinate below is relative
    /// to the box's top-left corner. The outline is red for the limiting node and otherwise takes
    /// the state colour; states other than running, waiting and failed get GapColour.
    /// </summary>
    private static void DrawBox(GlobalState?     owner,
                                ExecutionOptions executionOptions,
                                StringBuilder    sb,
                                ProgressNode     node,
                                ProgressLayout.Placement placement,
                                bool             onCritical,
                                ProgressSnapshot snapshot)
    {
        var x = placement.X;
        var y = placement.Y;
        const double width = BoxWidth;
        var height = placement.Height;

        var state  = node.State == ProgressNodeState.Running ? ActiveColour
                     : node.State == ProgressNodeState.Waiting ? SubtleColour
                     : node.State == ProgressNodeState.Failed ? RefusedColour
                     : GapColour;

        sb.Append("<g transform=\"translate(").Append(Format(x)).Append(',').Append(Format(y)).Append(")\">").Append('\n');

        sb.Append("<rect x=\"0\" y=\"0\" width=\"").Append(Format(width)).Append("\" height=\"").Append(Format(height))
          .Append("\" rx=\"6\" fill=\"").Append(PaperColour).Append("\" stroke=\"").Append(onCritical ? RefusedColour : state)
          .Append("\" stroke-width=\"1.5\" />").Append('\n');

        // The thin bar at the top shows the node's share of the statement, clamped to 0..1, across
        // 208 units: a share of 0.25 gives 52.
        sb.Append("<rect x=\"6\" y=\"3\" width=\"").Append(Format(Math.Max(0, Math.Min(1, node.ShareOfStatement)) * (width - 12)))
          .Append("\" height=\"2.5\" rx=\"1\" fill=\"").Append(SubtleColour).Append("\" />").Append('\n');

        var platform = node.Kind == ProgressOperatorKind.Platform;

        // Platforms get a larger icon. The glyph size is 28 or 22 and is offset by half of that,
        // so it stays centred on the circle at y 34.
        var iconCentreX = platform ? 32 : 30;
        var iconRadius  = platform ? 22 : 19;

        sb.Append("<circle cx=\"").Append(Format(iconCentreX)).Append("\" cy=\"34\" r=\"").Append(Format(iconRadius))
          .Append("\" fill=\"").Append(BackColour).Append("\" stroke=\"").Append(state).Append("\" stroke-width=\"3\" />").Append('\n');

        AppendGlyph(sb,
                    KindCode(node),
                    iconCentreX -                     (platform ? 14 : 11),
                    34          - (platform ? 14 : 11),
                    platform ? 28 : 22,
                    ActiveColour);

        // Title and subtitle start at x 60, right of the icon, and are cut to 18 and 26 characters
        // to fit the fixed box width.
        sb.Append(Text(60, 22, Abridge(ProgressWriter.Flatten(owner, executionOptions, node.Title), 18), 12, InkColour, anchor: "start", bold: true));
        sb.Append(Text(60, 36, Abridge(ProgressWriter.Flatten(owner, executionOptions, node.Subtitle), 26), 10, SubtleColour, anchor: "start"));

        if (platform)
        {
            sb.Append(Text(60, 50, $"{node.Calls:N0} {Singular(node.Calls)} · {Abridge(node.BytesReceived + node.BytesSent)}", 10, InkColour, anchor: "start"));
            // The wait line turns red when this box is the limiting node or the platform lies on
            // the critical path.
            sb.Append(Text(60,
                           63,
                           $"statement waited {ProgressWriter.FormatDuration(owner, executionOptions, node.OwnMs)} of {ProgressWriter.FormatDuration(owner, executionOptions, snapshot.ElapsedMs)}",
                           10,
                           onCritical || snapshot.IsOnCriticalPath(owner, executionOptions, node.Id)
                               ? RefusedColour
                               : InkColour,
                           anchor: "start"));

            if (node.Refusals > 0)
            {
                sb.Append(Text(60, 76, $"{node.Refusals:N0} refused", 10, RefusedColour, anchor: "start", bold: true));
            }

            // Limiter chips are stacked from y 83 at 17-unit steps; a binding limiter gets a red
            // chip and red text.
            var limiterY = 83.0;

            foreach (var limiter in node.Limiters)
            {
                // The chip shows "label used/allowance" when there is an allowance, otherwise just
                // the label, and its width is estimated at 5 units per character plus 12.
                var counto = limiter.Allowance is { } allowance
                                 ? $"{limiter.Label} {limiter.Used:N0}/{allowance:N0}"
                                 : limiter.Label;

                sb.Append("<rect x=\"8\" y=\"").Append(Format(limiterY)).Append("\" width=\"")
                  .Append(Format(12 + counto.Length * 5.0))
                  .Append("\" height=\"14\" rx=\"7\" fill=\"none\" stroke=\"")
                  .Append(limiter.IsBinding ? RefusedColour : SubtleColour).Append("\" />").Append('\n');

                sb.Append(Text(14, limiterY + 10, counto, 9, limiter.IsBinding ? RefusedColour : SubtleColour, anchor: "start"));

                limiterY += 17;
            }
        }
        else
        {
            // Text from ProgressFileLines comes first; otherwise RowsOut is used, with 0 when
            // unknown. It is right-aligned 8 units inside the box.
            var rowsText = ProgressFileLines.GetRowsOfRowsRead(node) ?? $"{node.RowsOut.GetValueOrDefault():N0} rows";

            sb.Append(Text(width - 8, 50, $"{rowsText} · {ProgressWriter.FormatDuration(owner, executionOptions, node.ElapsedMs)}",
                                      10,
                                      InkColour,
                                      anchor: "end"));

            if (node.Calls > 0)
            {
                sb.Append(Text(width - 8,
                               62,
                               $"{node.Calls:N0} {Singular(node.Calls)} · {Abridge(node.BytesMoved)}",
                               10,
                               InkColour,
                               anchor: "end"));
            }

            // The badge in the top-left corner appears only while calls are in flight and shows
            // their number.
            if (node.CallsInFlight > 0)
            {
                sb.Append("<circle cx=\"14\" cy=\"14\" r=\"8\" fill=\"").Append(ActiveColour).Append("\" />").Append('\n');

                sb.Append(Text(14,
                               18,
                               node.CallsInFlight.ToString("N0", CultureInfo.InvariantCulture),
                               9,
                               PaperColour,
                               anchor: "middle",
                               bold: true));
            }

            var containerOffset = 0.0;

            // The alias chip is shown only when the alias differs from the subtitle ignoring case,
            // cut to 10 characters.
            if (node.DataContainerAlias != null && !string.Equals(node.Subtitle, node.DataContainerAlias, StringComparison.OrdinalIgnoreCase))
            {
                var alias = Abridge(node.DataContainerAlias, 10) ?? string.Empty;

                // Moves the merged chip past the alias chip plus a 4-unit gap: an alias of 3
                // characters gives a 21-unit chip and an offset of 25.
                containerOffset = 6 + alias.Length * 5.0 + 4;

                sb.Append("<rect x=\"38\" y=\"44\" width=\"").Append(Format(6 + alias.Length * 5.0))
                  .Append("\" height=\"12\" rx=\"3\" fill=\"").Append(BackColour).Append("\" stroke=\"").Append(GapColour).Append("\" />").Append('\n');

                sb.Append(Text(41 + alias.Length * 2.5, 53, alias, 8, ActiveColour, anchor: "middle", bold: true));
            }

            if (node.MergedCount > 0)
            {
                var merged = "×" + node.MergedCount.ToString("N0", CultureInfo.InvariantCulture);
                var chipWidth = 12 + merged.Length * 5.0;

                sb.Append("<rect x=\"").Append(Format(38 + containerOffset)).Append("\" y=\"43\" width=\"").Append(Format(chipWidth))
                  .Append("\" height=\"13\" rx=\"6\" fill=\"").Append(ActiveColour).Append("\" />").Append('\n');

                sb.Append(Text(38 + containerOffset + chipWidth / 2, 52, merged, 9, PaperColour, anchor: "middle", bold: true));
            }

            // partitionY is a cursor down the box: it starts at 72, moves 23 after the partition
            // bar, and moves 13 after each file line.
            var partitionY = 72.0;

            if (node.IsOverPartitions)
            {
                // A total of at least 1 avoids dividing by zero. For example, total 10, done 4 and
                // active 2 on a 204-unit bar give a green part of 81.6 and a blue part of 40.8
                // starting at x 89.6.
                var total  = Math.Max(1, node.PartitionsTotal);
                var barW   = width - 16;
                var doneF  = node.PartitionsDone / (double) total * barW;
                var activeF = node.PartitionsActive / (double) total * barW;

                sb.Append("<rect x=\"8\" y=\"").Append(Format(partitionY)).Append("\" width=\"").Append(Format(barW))
                  .Append("\" height=\"6\" rx=\"2\" fill=\"").Append(GapColour).Append("\" fill-opacity=\"0.5\" />").Append('\n');

                sb.Append("<rect x=\"8\" y=\"").Append(Format(partitionY)).Append("\" width=\"").Append(Format(doneF))
                  .Append("\" height=\"6\" rx=\"2\" fill=\"").Append(DoneColour).Append("\" />").Append('\n');

                sb.Append("<rect x=\"").Append(Format(8 + doneF)).Append("\" y=\"").Append(Format(partitionY)).Append("\" width=\"")
                  .Append(Format(activeF)).Append("\" height=\"6\" fill=\"").Append(ActiveColour).Append("\" />").Append('\n');

                // A partition-choosing step shows how many partitions it chose, a step over files
                // shows its files line, and any other step shows its done, active and queued
                // counts.
                var partitionText = node.Kind == ProgressOperatorKind.SelectPartitions
                                        ? $"{node.PartitionsTotal:N0} partitions chosen"
                                        : node.IsOverFiles
                                            ? ProgressFileLines.GetFilesLine(node)
                                            : $"{node.PartitionsDone:N0} done · {node.PartitionsActive:N0} active · {node.PartitionsQueued:N0} queued of {node.PartitionsTotal:N0}";

                sb.Append(Text(8,
                               partitionY + 18,
                               partitionText,
                               9.5,
                               InkColour,
                               anchor: "start"));

                partitionY += 23;
            }

            // The file lines under the bars: the bytes read, the index status, the problems and the phase; absent lines are skipped.

            var fileLines = new (string? Text, string Colour)[]
                            {
                                (ProgressFileLines.HasBytesLine(node) ? ProgressFileLines.GetBytesLine(node) : null, InkColour),
                                (ProgressFileLines.GetIndexLine(node), SubtleColour),
                                (ProgressFileLines.GetProblemLine(node),
                                    node.FileReads is { FailedStatement: true } or { FilesFailed: > 0 } ? RefusedColour : SubtleColour),
                                (ProgressFileLines.GetPhaseLine(owner, executionOptions, node), SubtleColour)
                            };

            // Each line that is null is skipped without moving the cursor; the problem line turns
            // red when the statement failed or any file failed.
            foreach (var (fileLineText, colour) in fileLines)
            {
                if (fileLineText != null)
                {
                    // Lines are cut to 44 characters. Abridge returns null only for null input,
                    // and that case is already skipped.
                    sb.Append(Text(8, partitionY + 10, Abridge(fileLineText, 44)!, 9.5, colour, anchor: "start"));

                    partitionY += 13;
                }
            }

            if (node.HasBuffer)
            {
                var barW = width - 16;
                // The fill is capped at the full bar, and a maximum of 0 is treated as 1.
                var frac = Math.Min(1.0, node.RowsBuffered / (double) Math.Max(1, node.RowsBufferedMax));

                sb.Append("<rect x=\"8\" y=\"").Append(Format(partitionY)).Append("\" width=\"").Append(Format(barW))
                  .Append("\" height=\"5\" rx=\"2\" fill=\"").Append(GapColour).Append("\" fill-opacity=\"0.5\" />").Append('\n');

                sb.Append("<rect x=\"8\" y=\"").Append(Format(partitionY)).Append("\" width=\"").Append(Format(frac * barW))
                  .Append("\" height=\"5\" rx=\"2\" fill=\"").Append(IoColour).Append("\" />").Append('\n');

                sb.Append(Text(8, partitionY + 16, $"buffer {node.RowsBuffered:N0} of {node.RowsBufferedMax:N0} rows", 9.5, SubtleColour, anchor: "start"));
            }

            // The duration by cause: CPU, IO, and every way of waiting. Proportionate to the time the step took.

            var elapsedMs = Math.Max(1.0, node.ElapsedMs);
            // elapsedMs is clamped to at least 1 above, so each cause becomes a share of the
            // step's own time without dividing by zero. The strip sits 9 units above the box's
            // bottom, across 208 units.
            var limiterWidth = width - 12;

            var stripX = 6.0;

            sb.Append("<rect x=\"6\" y=\"").Append(Format(height - 9)).Append("\" width=\"").Append(Format(limiterWidth))
              .Append("\" height=\"5\" rx=\"2\" fill=\"").Append(GapColour).Append("\" fill-opacity=\"0.5\" />").Append('\n');

            // Each cause keeps a fixed colour: CPU blue, IO orange, starved purple, buffer grey,
            // limiter amber, refused red and paced green.
            var strips = new (double Scale, string Colour)[]
                         {
                             (node.DurationCpuMs.GetValueOrDefault() / elapsedMs, ActiveColour),
                             (node.DurationIoMs.GetValueOrDefault() / elapsedMs, IoColour),
                             (node.DurationSleepStarvedMs / elapsedMs, RowsColour),
                             (node.DurationSleepBufferMs / elapsedMs, SubtleColour),
                             (node.DurationSleepLimiterMs / elapsedMs, WaitColour),
                             (node.DurationSleepRefusedMs / elapsedMs, RefusedColour),
                             (node.DurationSleepPacedMs / elapsedMs, DoneColour)
                         };

            // Shares that add up to less than one leave the rest of the track grey; above one they
            // are scaled down to fill it exactly.
            var stripsWidth = DrawScalesToFitStrip(strips.Select(strip => strip.Scale).ToArray(), limiterWidth);

            for (var i = 0; i < strips.Length; i++)
            {
                var (_, colour) = strips[i];

                var stripWidth = stripsWidth[i];

                if (stripWidth <= 0)
                {
                    continue;
                }

                sb.Append("<rect x=\"").Append(Format(stripX)).Append("\" y=\"").Append(Format(height - 9)).Append("\" width=\"")
                  .Append(Format(stripWidth)).Append("\" height=\"5\" fill=\"").Append(colour).Append("\" />").Append('\n');

                // The segments are laid end to end from x 6, and segments with no width are
                // skipped without moving the cursor.
                stripX += stripWidth;
            }
        }

        sb.Append("</g>").Append('\n');
    }

    /// <summary>
    /// Scales the shares to widths within the given strip; shares that are negative or not a number count as zero, and
    /// shares that add up to more than one are scaled down to fill the strip exactly.
    /// </summary>
    internal static double[] DrawScalesToFitStrip(double[] scales,
                                                  double   strip)
    {
        // NaN and negative shares count as zero.
        var cleaned = scales.Select(scale => double.IsNaN(scale) ? 0 : Math.Max(0, scale)).ToArray();

        // The divisor is at least 1, so small shares keep their size: [0.5, 0.25] on 200 gives
        // [100, 50]. Only an excess is scaled: [0.8, 0.6] sums to 1.4 and gives about [114.29,
        // 85.71].
        var total = Math.Max(1, cleaned.Sum());

        return cleaned.Select(scale => scale / total * strip).ToArray();
    }

    private static string KindCode(ProgressNode node)
    {
        // Picks the glyph name. Joins are told apart by the start of Description, and writes by
        // words in Parameters, checked in order so "bulk insert" wins over "insert". A null
        // Description or Parameters matches no `string` pattern and falls to the default, and
        // other kinds use the enum name.
        return node.Kind switch
               {
                   ProgressOperatorKind.Join        => node.Description switch
                   {
                       string description when description.StartsWith("LeftOuter", StringComparison.OrdinalIgnoreCase) => "JoinLeft",
                       string description when description.StartsWith("RightOuter", StringComparison.OrdinalIgnoreCase) => "JoinRight",
                       string description when description.StartsWith("FullOuter", StringComparison.OrdinalIgnoreCase) => "JoinFull",
                       _ => "JoinInner"
                   },
                   ProgressOperatorKind.Write => node.Parameters switch
                   {
                       string parameters when parameters.IndexOf("bulk insert", StringComparison.OrdinalIgnoreCase) >= 0 => "BulkInsert",
                       string parameters when parameters.IndexOf("update", StringComparison.OrdinalIgnoreCase) >= 0 => "Update",
                       string parameters when parameters.IndexOf("delete", StringComparison.OrdinalIgnoreCase) >= 0 => "Delete",
                       string parameters when parameters.IndexOf("create table", StringComparison.OrdinalIgnoreCase) >= 0 => "CreateTable",
                       _ => "Insert"
                   },
                   ProgressOperatorKind.SelectPartitions => "Partitions",
                   ProgressOperatorKind.ResultSet  => "Operator",
                   _ => node.Kind.ToString()
               };
    }

    private static string Singular(long value)
    {
        // Only exactly 1 is singular, so 0 reads "0 calls".
        return value == 1 ? "call" : "calls";
    }

    /// <summary>
    /// Glyph paths are drawn on a 32-unit grid and scaled to `size`, for example 12 gives a scale
    /// of 0.375. Each of the four layers is optional: a soft fill at 25% opacity, a solid fill, a
    /// round stroke and bold text.
    /// </summary>
    private static void AppendGlyph(StringBuilder    sb,
                                    string           name,
                                    double           x,
                                    double           y,
                                    double           size,
                                    string           colour)
    {
        var glyph = ProgressGlyphPaths.Get(name);

        sb.Append("<g transform=\"translate(").Append(Format(x)).Append(',').Append(Format(y)).Append(") scale(").Append(Format(size / 32.0)).Append(")\">").Append('\n');

        if (glyph.Soft != null)
        {
            sb.Append("<path d=\"").Append(glyph.Soft).Append("\" fill=\"").Append(colour).Append("\" fill-opacity=\"0.25\" />").Append('\n');
        }
        if (glyph.Fill != null)
        {
            sb.Append("<path d=\"").Append(glyph.Fill).Append("\" fill=\"").Append(colour).Append("\" />").Append('\n');
        }
        if (glyph.Stroke != null)
        {
            sb.Append("<path d=\"").Append(glyph.Stroke).Append("\" fill=\"none\" stroke=\"").Append(colour).Append("\" stroke-width=\"2\" stroke-linecap=\"round\" stroke-linejoin=\"round\" />").Append('\n');
        }
        if (glyph.Text != null)
        {
            // The text is placed in glyph units, so it is scaled with the rest of the glyph.
            sb.Append(Text(16, 22, glyph.Text, 14, colour, anchor: "middle", bold: true));
        }

        sb.Append("</g>").Append('\n');
    }

    private static string Text(double x,
                               double y,
                               string? content,
                               double size,
                               string colour,
                               string anchor = "middle",
                               bool   bold   = false)
    {
        // An empty result lets callers pass optional text without checking it first.
        if (string.IsNullOrEmpty(content))
        {
            return string.Empty;
        }

        // The content is escaped, but the colour and anchor are put in as they are, so callers
        // pass only the constants and fixed anchors used here.
        return "<text x=\"" + Format(x) + "\" y=\"" + Format(y) + "\" font-size=\"" + Format(size) + "\" fill=\"" + colour
               + "\" text-anchor=\"" + anchor + "\"" + (bold ? " font-weight=\"bold\"" : string.Empty) + ">" + Escape(content) + "</text>\n";
    }

    private static string? Abridge(string? value,
                                   int     length)
    {
        // Longer strings keep length - 1 characters plus an ellipsis, so the result is exactly
        // `length` characters long: a 25-character title cut to 18 keeps 17. Null comes back as
        // null.
        return value == null || value.Length <= length
                   ? value
                   : value.Substring(0,
                                   length - 1) + "…";
    }

    private static string Abridge(long value)
    {
        // Uses binary steps of 1024 with one decimal: 1,536 gives "1.5 KB", and 1,023 stays "1,023
        // B".
        if (value >= 1024 * 1024 * 1024)
        {
            return ((value / (1024.0 * 1024.0 * 1024.0)).ToString("N1", CultureInfo.InvariantCulture) + " GB");
        }
        if (value >= 1024 * 1024)
        {
            return ((value / (1024.0 * 1024.0)).ToString("N1", CultureInfo.InvariantCulture) + " MB");
        }
        if (value >= 1024)
        {
            return ((value / 1024.0).ToString("N1", CultureInfo.InvariantCulture) + " KB");
        }
        return value.ToString("N0", CultureInfo.InvariantCulture) + " B";
    }

    private static string Format(double value)
    {
        // Two decimals keep the markup short, and the invariant culture writes a dot as decimal
        // separator whatever the machine's culture, as SVG numbers require.
        return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
    }

    private static string Escape(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        // The ampersand is replaced first so that the entities added afterwards are not escaped a
        // second time.
        return value.Replace("&", "&amp;")
                    .Replace("<", "&lt;")
                    .Replace(">", "&gt;")
                    .Replace("\"", "&quot;");
    }

    /// <summary>
    /// The smallest rectangle holding everything drawn so far.
    /// </summary>
    private sealed class Bounds
    {
        public bool   Empty  { get; private set; } = true;
        public double Left   { get; private set; }
        public double Top    { get; private set; }
        public double Right  { get; private set; }
        public double Bottom { get; private set; }

        public void Add(double left,
                        double top,
                        double right,
                        double bottom)
        {
            // Each coordinate is checked against Empty before Empty is cleared below, so the first
            // rectangle is taken as it is and later ones only widen it.
            Left   = Empty ? left   : Math.Min(Left, left);
            Top    = Empty ? top    : Math.Min(Top, top);
            Right  = Empty ? right  : Math.Max(Right, right);
            Bottom = Empty ? bottom : Math.Max(Bottom, bottom);
            Empty  = false;
        }
    }
}
