using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Extension methods for UltraGrid search (by value in cell or by showing only matching rows).
/// </summary>
public static class UltraGridSearchExtensionMethods
{
    /// <summary>
    /// Searches the grid for the specified text (case insensitive), starting from the active cell.
    /// Uses the search direction from <paramref name="step"/>; the search wraps around.
    /// When a match is found, that cell is activated and selected, and its row is scrolled into view.
    /// </summary>
    /// <param name="ultraGrid">The grid; may be null.</param>
    /// <param name="text">The text to find; if null or empty, returns false.</param>
    /// <param name="step">Search direction.</param>
    /// <param name="maxRowCount">Maximum number of rows to search (visible only).</param>
    /// <returns>True if a match was found and the view was scrolled to it; otherwise false.</returns>
    public static bool FindTextInCells(this UltraGrid ultraGrid, string text, SearchStep step, long maxRowCount)
    {
        if (ultraGrid is null || string.IsNullOrEmpty(text))
        {
            return false;
        }

        if (ultraGrid.DisplayLayout.Bands.Count == 0)
        {
            return false;
        }

        var columns = new List<UltraGridColumn>();
        // Only columns of band 0 are considered. Hidden columns are skipped for both search modes.
        var enumerator = ultraGrid.DisplayLayout.Bands[0].Columns.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                var col = enumerator.Current;
                if (!col.Hidden)
                {
                    columns.Add(col);
                }
            }
        }
        finally
        {
            (enumerator as IDisposable)?.Dispose();
        }

        var rows = new List<UltraGridRow>();
        // Clamping to 0..int.MaxValue makes the cast exact. A negative limit collects no rows, so
        // the search returns false.
        CollectVisibleRows(ultraGrid.Rows, rows, (int)Math.Min(Math.Max(maxRowCount, 0), int.MaxValue));

        if (rows.Count == 0 || columns.Count == 0)
        {
            return false;
        }

        const StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        int totalCells = rows.Count * columns.Count;
        // The active cell is only the starting point. The loop begins one step away from it, so
        // the active cell is checked last, after a full wrap.
        int start = GetStartIndex(ultraGrid, rows, columns, step);

        for (int i = 0; i < totalCells; i++)
        {
            // Cells are numbered row-major: linear = rowIndex * columns.Count + colIndex. With 3
            // rows and 4 columns there are 12 cells. Next from start 11 gives (11 + 0 + 1 + 12) %
            // 12 = 0, which wraps to the first cell. Previous from start 0 gives (0 - 0 - 1 + 24)
            // % 12 = 11. The added multiples of totalCells keep the left operand non-negative, so
            // % never yields a negative index.
            int linear = step switch
            {
                SearchStep.Next => (start + i + 1 + totalCells) % totalCells,
                SearchStep.Previous => (start - i - 1 + totalCells * 2) % totalCells,
                _ => i  // Any other step: forward from 0
            };

            int rowIndex = linear / columns.Count;
            int colIndex = linear % columns.Count;

            var row = rows[rowIndex];
            var column = columns[colIndex];
            var cell = row.Cells[column];
            // Cells with a null or empty value never match.
            var cellValue = cell.Value?.ToString();

            if (!string.IsNullOrEmpty(cellValue) && cellValue.IndexOf(text, comparison) >= 0)
            {
                ActivateMatch(ultraGrid, row, cell);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Searches the grid: either shows only matching rows, or finds cells containing the text.
    /// When <paramref name="onlyMatches"/> is true, only rows that have at least one cell (in visible columns) containing the text
    /// (case insensitive) are shown; other rows are hidden. When false, restores visibility and finds the text in cells
    /// from the active position using <paramref name="step"/>, scrolling to and selecting the match.
    /// </summary>
    /// <param name="ultraGrid">The UltraGrid control; may be null.</param>
    /// <param name="text">The text to find (case insensitive); if null or empty, in only-matches mode all rows are shown; in find mode returns false.</param>
    /// <param name="step">Search direction for find mode.</param>
    /// <param name="onlyMatches">True to show only matching rows; false to restore visibility and run cell search.</param>
    /// <param name="maxRowCount">Maximum number of rows to search/evaluate.</param>
    /// <param name="onlyMatchesApplied">In/out: set to true when showing only matching rows; set to false when switching to cell search so caller can turn off the button.</param>
    /// <returns>
    /// In only-matches mode: true if at least one row remains visible (or no search text); false if no rows match.
    /// In find mode: true if a match was found and scrolled to; false if no match.
    /// </returns>
    public static bool SearchInGrid(this UltraGrid ultraGrid, string text, SearchStep step, bool onlyMatches, long maxRowCount, ref bool onlyMatchesApplied)
    {
        if (onlyMatches)
        {
            onlyMatchesApplied = true;
            var visibleCount = ultraGrid.ShowOnlyMatchingRows(text, maxRowCount);
            // Empty text counts as success because every collected row has been made visible, even
            // when there are none.
            return visibleCount > 0 || string.IsNullOrEmpty(text);
        }

        // Rows hidden by an earlier only-matches filter are shown again first. The cell search
        // skips hidden rows, so without this step they would be missed.
        if (onlyMatchesApplied)
        {
            onlyMatchesApplied = false;
            ultraGrid.ShowOnlyMatchingRows(null, maxRowCount);
        }

        return ultraGrid.FindTextInCells(text, step, maxRowCount);
    }

    /// <summary>
    /// Shows only rows that have at least one cell (in visible columns) whose value contains the specified text (case insensitive).
    /// Rows that do not match are hidden; matching rows are shown.
    /// If <paramref name="text"/> is null or empty, all rows are shown.
    /// </summary>
    /// <param name="ultraGrid">The UltraGrid control; may be null.</param>
    /// <param name="text">The text to search for (case insensitive); null or empty shows all rows.</param>
    /// <param name="maxRowCount">Maximum number of rows to evaluate, including hidden rows.</param>
    /// <returns>The number of rows that remain visible (matching rows when search text is set; all rows when search text is empty).</returns>
    public static int ShowOnlyMatchingRows(this UltraGrid ultraGrid, string text, long maxRowCount)
    {
        if (ultraGrid is null || ultraGrid.DisplayLayout.Bands.Count == 0)
        {
            return 0;
        }

        var columns = new List<UltraGridColumn>();
        var enumerator = ultraGrid.DisplayLayout.Bands[0].Columns.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                var col = enumerator.Current;
                if (!col.Hidden)
                {
                    columns.Add(col);
                }
            }
        }
        finally
        {
            (enumerator as IDisposable)?.Dispose();
        }

        var allRows = new List<UltraGridRow>();
        // Hidden rows are included so rows hidden by a previous filter can be evaluated and shown
        // again.
        CollectVisibleRows(ultraGrid.Rows, allRows, (int)Math.Min(Math.Max(maxRowCount, 0), int.MaxValue), true);

        int visibleCount = 0;
        // Updates are suspended so the grid repaints once, not once per changed row. EndUpdate is
        // in finally so painting resumes even if a row throws.
        ultraGrid.BeginUpdate();
        try
        {
            foreach (var row in allRows)
            {
                bool matches = string.IsNullOrEmpty(text) || RowMatchesText(row, columns, text);
                // Hidden is only assigned when it actually changes.
                if (row.Hidden != !matches)
                {
                    row.Hidden = !matches;
                }

                if (matches)
                {
                    visibleCount++;
                }
            }
        }
        finally
        {
            ultraGrid.EndUpdate();
        }

        return visibleCount;
    }

    /// <summary>
    /// A row matches when any given column's value contains the text, ignoring case with ordinal
    /// comparison.
    /// </summary>
    private static bool RowMatchesText(UltraGridRow row, List<UltraGridColumn> columns, string text)
    {
        const StringComparison comparison = StringComparison.OrdinalIgnoreCase;
        foreach (var col in columns)
        {
            var cell = row.Cells[col];
            var cellValue = cell.Value?.ToString();
            if (!string.IsNullOrEmpty(cellValue) && cellValue.IndexOf(text, comparison) >= 0)
            {
                return true;
            }
        }

        return false;
    }

    private static void CollectVisibleRows(RowsCollection rowsCollection, List<UltraGridRow> list, int maxCount, bool includeHidden = false)
    {
        foreach (var row in rowsCollection)
        {
            // The list is shared across recursion, so the limit applies to the total number of
            // leaf rows. Group-by rows are never added and do not count toward it.
            if (list.Count >= maxCount)
            {
                return;
            }

            if (row.Hidden && !includeHidden)
            {
                continue;
            }

            // Group-by rows are descended into so that only data rows are searched.
            if (row.IsGroupByRow)
            {
                CollectVisibleRows(((UltraGridGroupByRow)row).Rows, list, maxCount, includeHidden);
            }
            else
            {
                list.Add(row);
            }
        }
    }

    private static int GetStartIndex(UltraGrid ultraGrid, List<UltraGridRow> rows, List<UltraGridColumn> columns, SearchStep step)
    {
        var activeCell = ultraGrid.ActiveCell;
        var activeRow = activeCell?.Row ?? ultraGrid.ActiveRow;
        int rowIndex = activeRow is null ? -1 : rows.IndexOf(activeRow);

        if (rowIndex < 0)
        {
            // With no active row in the collected list, these sentinels make the first step land
            // on cell 0 for Next. For Previous they land on the last cell: start 12 in a 3x4 grid
            // gives (12 - 1 + 24) % 12 = 11.
            return step == SearchStep.Previous ? rows.Count * columns.Count : -1;
        }

        // An active cell in a hidden or uncollected column gives -1. It is treated as column 0.
        int colIndex = activeCell is null ? 0 : columns.IndexOf(activeCell.Column);
        return rowIndex * columns.Count + Math.Max(colIndex, 0);
    }

    private static void ActivateMatch(UltraGrid ultraGrid, UltraGridRow row, UltraGridCell cell)
    {
        // Existing row and cell selections are cleared so only the match stays selected.
        ultraGrid.Selected.Rows.Clear();
        ultraGrid.Selected.Cells.Clear();

        row.Activate();

        // Cells whose column activation is NoEdit are not activated. The whole row is selected
        // instead.
        if (cell.Column.CellActivation != Activation.NoEdit)
        {
            cell.Activate();
            cell.Selected = true;
        }
        else
        {
            row.Selected = true;
        }

        // The row is scrolled into view only when the grid has an active row scroll region.
        ultraGrid.ActiveRowScrollRegion?.ScrollRowIntoView(row);
    }
}
