using System;
using System.Collections.Generic;
using System.Globalization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Parses clipboard text for grid PASTE (tab / newline format similar to spreadsheets).
/// </summary>
public static class GridClipboardText
{
    /// <summary>
    /// Parses clipboard text into rows of cells.
    /// </summary>
    /// <param name="text">Clipboard content.</param>
    /// <returns>Rows and cells; empty when there is no content.</returns>
    public static IReadOnlyList<string[]> Parse(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Array.Empty<string[]>();
        }

        // Replace "\r\n" before lone '\r' so a Windows break becomes one row break. In the other
        // order "a\r\nb" would become "a\n\nb", which is three rows with an empty one in the
        // middle.
        string normalized = text.Replace("\r\n", "\n")
                                .Replace('\r', '\n');

        // Copied spreadsheet text usually ends with a line break. Dropping exactly one stops it
        // from adding a trailing row of one empty cell. "a\n\n" still yields rows "a" and "".
        if (normalized.EndsWith("\n", StringComparison.Ordinal))
        {
            normalized = normalized.Substring(0, normalized.Length - 1);
        }

        // Text that was only a single line break (e.g. "\r\n") is empty by now and yields no rows
        // rather than one empty cell.
        if (normalized.Length == 0)
        {
            return Array.Empty<string[]>();
        }

        string[] rows = normalized.Split('\n');
        var      list = new List<string[]>(rows.Length);

        foreach (string row in rows)
        {
            // Cells are neither trimmed nor unquoted, and rows may differ in length: "x\t" gives
            // two cells, "x" and "".
            list.Add(row.Split('\t'));
        }

        return list;
    }

    /// <summary>
    /// Returns true when the clipboard text is a single value (one row, one column).
    /// </summary>
    /// <param name="text">Clipboard content.</param>
    /// <returns>True for a single value.</returns>
    public static bool IsSingleValue(string text)
    {
        IReadOnlyList<string[]> grid = Parse(text);
        // Because Parse drops one trailing break, "42\r\n" still counts as a single value.
        return grid.Count == 1 && grid[0].Length == 1;
    }

    /// <summary>
    /// Converts cell text to a .NET value for the target type.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="text">Cell text.</param>
    /// <param name="targetType">Target type (nullable allowed); when null, use string.</param>
    /// <returns>Converted value or null when empty.</returns>
    public static object ConvertCellText(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        string           text,
        Type             targetType)
    {
        // Null or whitespace-only text returns null for every target type, value types included,
        // so callers must accept null.
        string trimmed = text?.Trim();

        if (string.IsNullOrEmpty(trimmed))
        {
            return null;
        }

        // Nullable targets convert as their underlying type (int? as int), and a null target
        // converts as string.
        Type effective = targetType == null
             ? typeof(string)
             : Nullable.GetUnderlyingType(targetType) ?? targetType;

        // Numbers and dates are read with the user's current culture, so "1,5" is one and a half
        // under a comma-decimal culture.
        CultureInfo culture = CultureInfo.CurrentCulture;

        if (effective == typeof(string)
            || effective == typeof(object))
        {
            return trimmed;
        }

        if (effective == typeof(decimal))
        {
            return DataUtility.ConvertToDecimal(owner, executionOptions, trimmed, culture);
        }

        if (effective == typeof(double))
        {
            return DataUtility.ConvertToDouble(owner, executionOptions, trimmed, culture);
        }

        if (effective == typeof(float))
        {
            return DataUtility.ConvertToFloat(owner, executionOptions, trimmed, culture);
        }

        if (effective == typeof(int))
        {
            // Integer cells are read as decimal first, with the same culture rules as decimal
            // cells, and only then narrowed.
            return DataUtility.ConvertToInt32(
                owner,
                executionOptions,
                DataUtility.ConvertToDecimal(owner, executionOptions, trimmed, culture));
        }

        if (effective == typeof(long))
        {
            return DataUtility.ConvertToLong(
                owner,
                executionOptions,
                DataUtility.ConvertToDecimal(owner, executionOptions, trimmed, culture));
        }

        if (effective == typeof(short))
        {
            return DataUtility.ConvertToShort(
                owner,
                executionOptions,
                DataUtility.ConvertToDecimal(owner, executionOptions, trimmed, culture));
        }

        if (effective == typeof(bool))
        {
            return DataUtility.ConvertToBoolean(owner, executionOptions, trimmed);
        }

        if (effective == typeof(DateTime))
        {
            return DataUtility.ConvertToDateTime(owner, executionOptions, trimmed, null, culture);
        }

        if (effective == typeof(Guid))
        {
            return DataUtility.ConvertToGuid(owner, executionOptions, trimmed);
        }

        if (effective == typeof(TimeSpan))
        {
            return DataUtility.ConvertToTimeSpan(owner, executionOptions, trimmed);
        }

        // Any other type, enums included, raises a validation error naming the type instead of
        // returning the text.
        throw new ValidationException(
            owner,
            executionOptions,
            "itgengct001",
            StringifyFormat.FormatSafe(
                DataContext.Current.Translations.fenladex_gct001_msg_par1,
                effective.GetReadableName()));
    }
}
