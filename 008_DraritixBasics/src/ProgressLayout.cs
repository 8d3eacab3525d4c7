using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Positions the cards of a progress snapshot: each operator on a level from the
/// root onwards, a parent centred on its children, and platform cards in the column
/// after the nodes they serve. The layout can wrap into rows and be turned or mirrored.
/// </summary>
public sealed class ProgressLayout
{
    /// <summary>
    /// Card width in pixels.
    /// </summary>
    public const double CARD_WIDTH = 220;

    /// <summary>
    /// Card height in pixels.
    /// </summary>
    public const double CARD_HEIGHT = 80;

    /// <summary>
    /// Margin above the top card.
    /// </summary>
    public const double TOP_MARGIN = 16;

    /// <summary>
    /// Extra card height when the node runs over partitions.
    /// </summary>
    public const double CARD_HEIGHT_PARTITIONS = 23;

    /// <summary>
    /// Extra card height when the node has a buffer.
    /// </summary>
    public const double CARD_HEIGHT_BUFFER = 21;

    /// <summary>
    /// Horizontal distance between columns.
    /// </summary>
    public const double COLUMN_PITCH = 320;

    /// <summary>
    /// Size of a slot taken by a card without children.
    /// </summary>
    public const double SLOT_HEIGHT = 96;

    /// <summary>
    /// Size of a slot when the display is turned.
    /// </summary>
    public const double TURNED_SLOT_WIDTH = 260;

    /// <summary>
    /// The gap left between columns of connected cards when the display is turned.
    /// </summary>
    public const double TURNED_COLUMN_GAP = 72;

    /// <summary>
    /// The gap left between rows of connected cards.
    /// </summary>
    public const double ROW_GAP = 80;

    /// <summary>
    /// Height of a limiter chip.
    /// </summary>
    public const double CHIP_HEIGHT = 17;

    /// <summary>
    /// Height of a text line on a card, such as a platform card's waited line or a
    /// file line.
    /// </summary>
    public const double PLATFORM_WAITED_LINE_HEIGHT = 13;

    private GlobalState owner;
    private ExecutionOptions executionOptions;
    private bool isTurned;
    private double slotSize;
    private double nextSlot;

    /// <summary>
    /// Computes the card placements of a snapshot.
    /// </summary>
    public IReadOnlyDictionary<long, Placement> Place(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, int? columnsPerRow, bool rowsFlowToTheRight)
    {
        return Place(owner, executionOptions, snapshot, columnsPerRow, rowsFlowToTheRight, ProgressOrientation.LeftToRight);
    }

    public IReadOnlyDictionary<long, Placement> Place(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot, int? columnsPerRow, bool rowsFlowToTheRight, ProgressOrientation orientation)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;

        Dictionary<long, Placement> placements = new();

        if (snapshot.Root == null)
        {
            return placements;
        }

        // The turned orientations swap the roles of width and height: a card's stride along the
        // slot axis becomes CARD_WIDTH instead of its own height.
        isTurned = orientation is ProgressOrientation.TopToBottom or ProgressOrientation.BottomToTop;
        slotSize = isTurned ? TURNED_SLOT_WIDTH : SLOT_HEIGHT;

        nextSlot = 0;
        // Allocation is depth-first, so leaves take consecutive slots in child order and every
        // parent is centred only after all its children are placed.
        Allocate(snapshot.Root, 0, placements);

        // Platform cards placed, to be pushed apart later.
        List<Placement> platformRead = new();

        // Each platform card goes in the column after the nodes it serves, centred
        // on the span of those nodes.

        foreach (ProgressNode node in snapshot.Nodes)
        {
            if (node.Kind != ProgressOperatorKind.Platform || node.ServedNodeIds.Count == 0)
            {
                continue;
            }

            int firstColumn = 0;
            double spanTop = double.MaxValue;
            double spanBottom = double.MinValue;

            foreach (long pid in node.ServedNodeIds)
            {
                if (placements.TryGetValue(pid, out Placement ph))
                {
                    // The platform card goes one column past the deepest node it serves, so it
                    // never shares a column with any of them.
                    firstColumn = Math.Max(firstColumn, ph.Column + 1);
                    spanTop = Math.Min(spanTop, ph.Y);
                    spanBottom = Math.Max(spanBottom, ph.Y + HeightFor(ph));
                }
            }

            // None of the served ids was placed, so there is no span to centre on and the card is
            // left out.
            if (spanTop == double.MaxValue)
            {
                continue;
            }

            // The platform card grows with a waited line and, when there are
            // limiters, a heading plus one chip per limiter.
            double cardHeight = GetHeight(owner, executionOptions, node) + PLATFORM_WAITED_LINE_HEIGHT + (node.Limiters.Count == 0 ? 0 : CHIP_HEIGHT + node.Limiters.Count * CHIP_HEIGHT);

            double stride = isTurned ? CARD_WIDTH : cardHeight;
            Placement platformPlacement = new()
            {
                Id = node.Id,
                Column = firstColumn,
                Y = ((spanTop + spanBottom) / 2) - (stride / 2),
                Height = cardHeight
            };

            placements.Add(node.Id, platformPlacement);
            platformRead.Add(platformPlacement);
        }

        // Push platform cards in the same column below each other, so that they
        // don't overlap.

        platformRead.Sort(static (a, b) => a.Column == b.Column ? a.Y.CompareTo(b.Y) : a.Column.CompareTo(b.Column));

        // The push keeps the same spacing that leaves get from their slots: 96 - 80 = 16 when
        // horizontal, 260 - 220 = 40 when turned.
        double pushGap = slotSize - (isTurned ? CARD_WIDTH : CARD_HEIGHT);

        for (int i = 1; i < platformRead.Count; i++)
        {
            Placement above = platformRead[i - 1];
            Placement candidate = platformRead[i];

            if (candidate.Column != above.Column)
            {
                continue;
            }

            // The comparison uses the already pushed Y of the card above, so a push can cascade
            // down the column.
            double aboveBottom = above.Y + HeightFor(above) + pushGap;

            if (candidate.Y < aboveBottom)
            {
                candidate.Y = aboveBottom;
            }
        }

        // Lay the nodes out on rows. With a column count specified, consecutive
        // columns are wrapped into rows of that many columns; each row continues
        // under the previous one, below that row's tallest card.

        int columnsInRow = columnsPerRow is not null && columnsPerRow > 0 ? columnsPerRow.Value : int.MaxValue;
        Dictionary<int, double> rowTops = new();

        double nextRowY = TOP_MARGIN;

        // Odd rows run in the opposite direction, so the flow snakes back; flowing
        // to the right mirrors the positions within every row.

        int lastColumnInAnySection = 0;

        foreach (Placement p in placements.Values)
        {
            // The widest position in any group sets the mirroring axis, so that every row mirrors
            // about the same edge.
            lastColumnInAnySection = Math.Max(lastColumnInAnySection, p.Column % columnsInRow);
        }

        Dictionary<long, int> groupColumns = new();

        foreach (Placement p in placements.Values)
        {
            int columnGroup = p.Column / columnsInRow;
            int positionInGroup = p.Column % columnsInRow;

            bool belowPreviousRunningRightToLeft = (columnGroup % 2) == 1;

            if (rowsFlowToTheRight)
            {
                // Mirroring maps position 0 to lastColumnInAnySection, for example 0 to 3 when the
                // widest group holds positions 0 to 3.
                positionInGroup = lastColumnInAnySection - positionInGroup;
            }

            if (belowPreviousRunningRightToLeft)
            {
                // Reversing odd groups, applied after any rightward mirror, makes the flow snake;
                // the bound stays within the row's width even when columnsInRow is int.MaxValue.
                positionInGroup = Math.Min(columnsInRow - 1, lastColumnInAnySection) - positionInGroup;
            }

            p.Row = columnGroup;

            groupColumns[p.Id] = positionInGroup;

            if (!rowTops.ContainsKey(columnGroup))
            {
                rowTops.Add(columnGroup, 0);
            }
        }

        // A turned display grows its columns to the height of their tallest card —
        // a column without cards takes a card's height — and the x of a placement
        // is the position of its column.

        Dictionary<int, double> turnedColumnX = [];

        if (isTurned)
        {
            Dictionary<int, double> widthPerColumn = new();

            foreach (KeyValuePair<long, Placement> current in placements)
            {
                int column = groupColumns[current.Key];

                // When turned, a card's Height lies along x, so each column is as wide as its
                // tallest card.
                widthPerColumn[column] = widthPerColumn.TryGetValue(column, out double widest)
                    ? Math.Max(widest, current.Value.Height)
                    : current.Value.Height;
            }

            double t = 0;

            for (int column = 0; column <= lastColumnInAnySection; column++)
            {
                turnedColumnX[column] = t;
                // A position with no cards still takes CARD_HEIGHT plus the gap, so that later
                // columns stay aligned.
                t += (widthPerColumn.TryGetValue(column, out double cardWidth) ? cardWidth : CARD_HEIGHT) + TURNED_COLUMN_GAP;
            }
        }

        foreach (KeyValuePair<long, Placement> current in placements)
        {
            int column = groupColumns[current.Key];

            current.Value.X = isTurned
                ? (turnedColumnX.TryGetValue(column, out double at) ? at : 0)
                : column * COLUMN_PITCH;
        }

        List<int> rows = new(rowTops.Keys);

        rows.Sort();

        foreach (int row in rows)
        {
            double rowTop = double.MaxValue;
            double rowBottom = double.MinValue;

            foreach (KeyValuePair<long, Placement> current in placements)
            {
                if (current.Value.Row == row)
                {
                    rowTop = Math.Min(rowTop, current.Value.Y);
                    rowBottom = Math.Max(rowBottom, current.Value.Y + HeightFor(current.Value));
                }
            }

            if (rowTop == double.MaxValue)
            {
                continue;
            }

            foreach (KeyValuePair<long, Placement> current in placements)
            {
                if (current.Value.Row == row)
                {
                    // Shifting a whole row keeps its internal spacing and moves its top edge to
                    // the running y.
                    current.Value.Y -= rowTop - nextRowY;
                }
            }

            // Each row starts ROW_GAP below the bottom of the previous row, measured by its
            // stride, which is CARD_WIDTH when turned.
            nextRowY += rowBottom - rowTop + ROW_GAP;
        }

        // Rotate or mirror the layout for the other orientations.

        ApplyOrientation(placements, orientation, isTurned);

        return placements;
    }

    private static void ApplyOrientation(Dictionary<long, Placement> placements, ProgressOrientation orientation, bool isTurned)
    {
        if (orientation == ProgressOrientation.LeftToRight)
        {
            return;
        }

        double rightmost = 0;
        double bottom = 0;

        foreach (KeyValuePair<long, Placement> current in placements)
        {
            // Extents are measured with the same swapped axes that the turned layout used.
            double width = isTurned ? current.Value.Height : CARD_WIDTH;
            double height = isTurned ? CARD_WIDTH : current.Value.Height;

            rightmost = Math.Max(rightmost, current.Value.X + width);
            bottom = Math.Max(bottom, current.Value.Y + height);
        }

        foreach (KeyValuePair<long, Placement> current in placements)
        {
            Placement p = current.Value;

            double x = p.X;
            double y = p.Y;

            switch (orientation)
            {
                // A quarter turn: the levels go downwards.
                case ProgressOrientation.TopToBottom:
                    // A quarter turn maps the old y onto x, measured back from the bottom edge,
                    // and the old x onto y.
                    p.X = bottom - y - CARD_WIDTH;
                    p.Y = x;
                    break;

                // Mirrored both horizontally and vertically.
                case ProgressOrientation.RightToLeft:
                    p.X = rightmost - x - CARD_WIDTH;
                    // This case reflects x about the rightmost edge and y about the bottom edge.
                    p.Y = bottom - y - p.Height;
                    break;

                // The mirrored turn of TopToBottom: the levels go upwards.
                case ProgressOrientation.BottomToTop:
                    p.X = y;
                    // This case maps x onto y measured back from the rightmost edge, and y
                    // straight onto x.
                    p.Y = rightmost - x - p.Height;
                    break;
            }
        }
    }

    /// <summary>
    /// Whether the columns of an orientation stand beside each other: true for the
    /// horizontal orientations, false for the turned displays.
    /// </summary>
    public static bool AreColumnsBesideEachOther(ProgressOrientation orientation)
    {
        return orientation is ProgressOrientation.LeftToRight or ProgressOrientation.RightToLeft;
    }

    /// <summary>
    /// Whether the rows of a display flow to the right: true as soon as the
    /// snapshot holds a write or synchronize node, false otherwise.
    /// </summary>
    public static bool RowsFlowToTheRight(GlobalState owner, ExecutionOptions executionOptions, ProgressSnapshot snapshot)
    {
        foreach (ProgressNode node in snapshot.Nodes)
        {
            if (node.Kind is ProgressOperatorKind.Write or ProgressOperatorKind.Synchronize)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The next orientation in the cycle of four orientations.
    /// </summary>
    public static ProgressOrientation Turn(ProgressOrientation orientation)
    {
        // This relies on the four orientations having the values 0 to 3; after the last one it
        // returns to 0.
        return (ProgressOrientation)(((int)orientation + 1) % 4);
    }

    /// <summary>
    /// Height of a node's card: the base height, extra when running over
    /// partitions, one line per file line and extra when the node has a buffer.
    /// </summary>
    internal static double GetHeight(GlobalState owner, ExecutionOptions executionOptions, ProgressNode node)
    {
        return CARD_HEIGHT
            + (node.IsOverPartitions ? CARD_HEIGHT_PARTITIONS : 0)
            + (ProgressFileLines.GetLineCount(node) * PLATFORM_WAITED_LINE_HEIGHT)
            + (node.HasBuffer ? CARD_HEIGHT_BUFFER : 0);
    }

    /// <summary>
    /// Height a placement's stride makes room for.
    /// </summary>
    private double HeightFor(Placement placement)
    {
        // When turned, every card takes CARD_WIDTH along the stacking axis, whatever its content
        // height.
        return isTurned ? CARD_WIDTH : placement.Height;
    }

    private void Allocate(ProgressNode node, int column, Dictionary<long, Placement> placements)
    {
        double height = GetHeight(owner, executionOptions, node);
        double stride = isTurned ? CARD_WIDTH : height;

        if (node.Children.Count == 0)
        {
            Placement placement = new()
            {
                Id = node.Id,
                Column = column,
                Y = TOP_MARGIN + nextSlot * slotSize,
                Height = height
            };

            // A leaf taller than one slot takes several; with a card of 80 + 23 + 21 = 124 and a
            // slot of 96, it takes two slots, and never fewer than one.
            nextSlot += Math.Max(1, Math.Ceiling(stride / slotSize));

            placements.Add(node.Id, placement);
        }
        else
        {
            double top = double.MaxValue;
            double bottom = double.MinValue;

            foreach (ProgressNode child in node.Children)
            {
                // Children go one column further than their parent, so Column equals the depth
                // from the root.
                Allocate(child, column + 1, placements);

                Placement childPlacement = placements[child.Id];
                top = Math.Min(top, childPlacement.Y);
                bottom = Math.Max(bottom, childPlacement.Y + HeightFor(childPlacement));
            }

            // The parent is centred on the span from its top child's Y to its bottom child's far
            // edge, so with children at 16 and 208 and a stride of 80 it lands at 112.
            Placement placement = new()
            {
                Id = node.Id,
                Column = column,
                Y = ((top + bottom) / 2) - (stride / 2),
                Height = height
            };

            placements.Add(node.Id, placement);
        }
    }

    /// <summary>
    /// A card's position in the layout.
    /// </summary>
    public sealed class Placement
    {
        /// <summary>
        /// The node placed.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// Horizontal offset.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Vertical offset.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// The card's height.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Row index when the columns wrap into rows.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Level of the card, counted from the root.
        /// </summary>
        public int Column { get; set; }
    }
}
