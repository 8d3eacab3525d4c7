namespace App.Explain
{
 using System;
 using System.Collections.Generic;
 using System.Globalization;
 using System.Linq;
 using System.Text;
 using Draritix.Basics;
 using Draritix.Data;

 /// <summary>
 /// Handles a heading, the first few rows and the last few rows for display on a query result.
 /// </summary>
 internal static class TableFormatter
 {
   /// <summary>
   /// Text displayed for a null cell value.
   /// </summary>
   public const string NullPlaceholder = "NULL";

   private static bool IsUtf8Console()
   {
     try
     {
       int codePage = Console.OutputEncoding.CodePage;
       // Code pages 65001 and 1200 to 12001 are the UTF-8, UTF-16 and UTF-32 encodings, which can
       // all show the box drawing and ellipsis characters.
       return codePage is 65001 or 1200 or 1201 or 12000 or 12001;
     }
     catch
     {
       // No console e.g. redirected output; fall back to plain ASCII.
       return false;
     }
   }

   /// <summary>
   /// Checked on every use rather than cached, so a change of console encoding during the run is
   /// picked up.
   /// </summary>
   private static string Elision => IsUtf8Console()
     ? "…"
     : "...";

   /// <summary>
   /// Escapes line breaks (for Markdown also backslashes and pipes) in a cell value and truncates it
   /// to the maximum width.
   /// </summary>
   public static string EscapeAndTruncate(string value, int maximumWidth, ToggleState flavour)
   {
     // Markdown escapes backslashes before the other replacements, otherwise the backslashes added
     // for line breaks and pipes would be doubled again. Plain text turns tabs into one space so
     // column alignment holds.
     value = flavour == ToggleState.On
       ? value.Replace("\\", "\\\\").Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n").Replace("|", "\\|")
       : value.Replace("\r\n", "\\n").Replace("\n", "\\n").Replace("\r", "\\n").Replace("\t", " ");

     // A maximum width of zero or less means no truncation, which the Markdown header relies on by
     // passing 0.
     if (maximumWidth <= 0 || value.Length <= maximumWidth)
     {
       return value;
     }

     if (flavour == ToggleState.On)
     {
       // Markdown keeps the full width and reports the cut length, e.g. a 50 character value at
       // width 20 becomes 20 characters, the elision and "(+30 chars)".
       return $"{value.Substring(0, maximumWidth)}{Elision}(+{(value.Length - maximumWidth).ToString(CultureInfo.InvariantCulture)} chars)";
     }

     // Plain text stays within the width: one character is given up for the marker, and at least
     // one character of the value is kept even for a width of 1. A three character "..." would
     // exceed the width, so "~" is used instead.
     return $"{value.Substring(0, Math.Max(1, maximumWidth - 1))}{(Elision.Length == 1 ? Elision : "~")}";
   }

   /// <summary>
   /// Translates the data type of a column into a short label.
   /// </summary>
   public static string GetTypeLabel(DatabaseColumn column)
   {
     string dotnetType = column.DotnetDataType ?? string.Empty;
     string name;

     // When a database type is known the switch gets an empty string and falls to the default, so
     // the database type always takes precedence over the .NET type.
     switch (string.IsNullOrEmpty(column.DatabaseDataType) ? dotnetType : string.Empty)
     {
       case "System.String":
         name = "string";
         break;
       case "System.Char":
         name = "char";
         break;
       case "System.Boolean":
         name = "boolean";
         break;
       case "System.Byte":
         name = "byte";
         break;
       case "System.SByte":
         name = "sbyte";
         break;
       case "System.Int16":
         name = "int16";
         break;
       case "System.Int32":
         name = "int32";
         break;
       case "System.Int64":
         name = "int64";
         break;
       case "System.UInt16":
         name = "uint16";
         break;
       case "System.UInt32":
         name = "uint32";
         break;
       case "System.UInt64":
         name = "uint64";
         break;
       case "System.Single":
         name = "single";
         break;
       case "System.Double":
         name = "double";
         break;
       case "System.Decimal":
         name = "decimal";
         break;
       case "System.DateTime":
         name = "datetime";
         break;
       case "System.DateTimeOffset":
         name = "datetimeoffset";
         break;
       case "System.TimeSpan":
         name = "interval";
         break;
       case "System.Guid":
         name = "guid";
         break;
       case "System.Byte[]":
         name = "blob";
         break;
       default:
         // For an unlisted .NET type the part after the last dot is used in lower case, e.g.
         // "System.Xml.XmlNode" becomes "xmlnode".
         name = string.IsNullOrEmpty(column.DatabaseDataType)
           ? dotnetType.Length == 0
             ? "unknown"
             : dotnetType.Substring(dotnetType.LastIndexOf('.') + 1).ToLowerInvariant()
           : column.DatabaseDataType.ToLowerInvariant();
         break;
     }

     // Precision and scale are only added when a precision above zero is known; a missing scale
     // shows as 0, e.g. "decimal(18,0)".
     if (name == "decimal" &&
         column.Precision is > 0)
     {
       name = $"{name}({column.Precision.Value.ToString(CultureInfo.InvariantCulture)},{(column.Scale ?? 0).ToString(CultureInfo.InvariantCulture)})";
     }

     return name;
   }

   /// <summary>
   /// Determines whether values of a column are to be right aligned like numbers.
   /// </summary>
   private static bool IsNumericColumn(DatabaseColumn column)
   {
     string databaseType = column.DatabaseDataType?.ToLowerInvariant();

     // Database types are checked first so a column with a string .NET type but a numeric database
     // type still aligns right.
     switch (databaseType)
     {
       case "byte":
       case "real":
       case "int16":
       case "int32":
       case "int64":
       case "money":
       case "float":
       case "uint16":
       case "uint32":
       case "uint64":
       case "bigint":
       case "number":
       case "single":
       case "double":
       case "integer":
       case "tinyint":
       case "numeric":
       case "decimal":
       case "int":
       case "smallint":
         return true;
     }

     switch (column.DotnetDataType)
     {
       case "System.Byte":
       case "System.SByte":
       case "System.Int16":
       case "System.Int32":
       case "System.Int64":
       case "System.UInt16":
       case "System.UInt32":
       case "System.UInt64":
       case "System.Single":
       case "System.Double":
       case "System.Decimal":
         return true;
     }

     return false;
   }

   /// <summary>
   /// Formats a preview in the chosen markup flavour: Markdown renders as a pipe table,
   /// plain text renders as a console box.
   /// </summary>
   public static string FormatTable(
     ResultSetBuffer preview,
     ToggleState flavour,
     IReadOnlyList<string> names)
   {
     if (flavour != ToggleState.On)
     {
       return FormatBox(preview, names);
     }

     StringBuilder result = new StringBuilder();

     result.Append('|');

     for (int i = 0; i < preview.Columns.Count; i++)
     {
       result.Append(' ');
       // Column names are escaped but never truncated in the header.
       result.Append(EscapeAndTruncate(names[i], 0, ToggleState.On));
       result.Append(':');
       result.Append(GetTypeLabel(preview.Columns[i]).ToUpperInvariant());
       result.Append(" |");
     }

     result.AppendLine();
     result.Append('|');

     for (int i = 0; i < preview.Columns.Count; i++)
     {
       result.Append("---|");
     }

     result.AppendLine();

     foreach (string[] row in preview.HeadRows)
     {
       AppendRow(result, row);
     }

     // Tail rows are only shown after the elision line, so they appear only for truncated
     // previews.
     if (preview.IsTruncated)
     {
       result.Append("| ");
       result.Append(Elision);
       result.Append(' ');

       if (preview.IsReadStopped)
       {
         result.Append(TranslationsManual.Untranslated("fenladex_hub_tbl_rows_not_read", "rows not read"));
       }
       else
       {
         // The omitted count is passed as an invariant string so it shows without group
         // separators.
         result.Append(StringifyFormat.FormatSafe(TranslationsManual.Untranslated("fenladex_hub_tbl_rows_omitted_par1", "{0} rows omitted"), preview.OmittedRowCount.ToString(CultureInfo.InvariantCulture)));
       }

       result.Append(' ');
       result.Append(Elision);
       result.AppendLine(" |");

       foreach (string[] row in preview.TailRows)
       {
         AppendRow(result, row);
       }
     }

     string footnote = Footnote(preview);

     if (footnote != null)
     {
       result.AppendLine(footnote);
     }

     return result.ToString();
   }

   /// <summary>
   /// Appends a row of cell values to a table.
   /// </summary>
   private static void AppendRow(StringBuilder result, string[] row)
   {
     result.Append('|');

     foreach (string value in row)
     {
       result.Append(' ');
       result.Append(value ?? NullPlaceholder);
       result.Append(" |");
     }

     result.AppendLine();
   }

   /// <summary>
   /// The row count, hash and possible reason below a table.
   /// </summary>
   private static string Footnote(
     ResultSetBuffer preview)
   {
     // A stopped read means the row count is a lower bound, hence "at least" and no hash.
     string rowCount = preview.RowCount.ToString(CultureInfo.InvariantCulture);

     if (preview.IsReadStopped)
     {
       return StringifyFormat.FormatSafe(TranslationsManual.Untranslated("fenladex_hub_tbl_stopped_early_par3", "first {0} of at least {1} rows (query stopped early; {2} for all)"), preview.HeadRows.Count.ToString(CultureInfo.InvariantCulture), rowCount, preview.OptionsString);
     }

     if (preview.IsTruncated)
     {
       return StringifyFormat.FormatSafe(TranslationsManual.Untranslated("fenladex_hub_tbl_limited_par5", "first {0} and last {1} of {2} rows ({3} for all), hash {4}"), preview.HeadRows.Count.ToString(CultureInfo.InvariantCulture), preview.TailRows.Count.ToString(CultureInfo.InvariantCulture), rowCount, preview.OptionsString, preview.HashHex);
     }

     // Empty results and larger results show the row count and the hash.

     if (preview.RowCount == 0 ||
         preview.RowCount >= 10)
     {
       return StringifyFormat.FormatSafe(TranslationsManual.Untranslated("fenladex_hub_tbl_rows_hash_par2", "{0} rows, hash {1}"), rowCount, preview.HashHex);
     }

     return null;
   }

   /// <summary>
   /// Formats the preview as a text box with column names, data types and aligned cell values,
   /// closed with a line holding the row and column counts when rows were left out or none were found.
   /// </summary>
   private static string FormatBox(
     ResultSetBuffer preview,
     IReadOnlyList<string> names)
   {
     // Fancy Unicode only when the console encoding supports it, plain ASCII otherwise.

     bool unicode = IsUtf8Console();

     char horizontal = unicode ? '─' : '-';
     char vertical = unicode ? '│' : '|';
     string elision = unicode ? "·" : ".";

     int columnCount = preview.Columns.Count;

     string[] types = preview.Columns.Select(GetTypeLabel).ToArray();
     bool[] numeric = preview.Columns.Select(IsNumericColumn).ToArray();

     // Compute the width of each column.

     int[] widths = new int[columnCount];

     for (int i = 0; i < columnCount; i++)
     {
       // Each column is at least as wide as its name and its type label, which are both printed on
       // top.
       widths[i] = Math.Max(names[i].Length, types[i].Length);
     }

     foreach (string[] row in preview.HeadRows.Concat(preview.TailRows))
     {
       for (int i = 0; i < columnCount; i++)
       {
         // Null cells count with the width of the placeholder they are shown as.
         widths[i] = Math.Max(widths[i], (row[i] ?? NullPlaceholder).Length);
       }
     }

     // Reduce the widest column until the box fits within the console.

     int consoleWidth = ConsoleWidth();

     if (consoleWidth > 0)
     {
       // A box row takes the column widths plus three characters per column for padding and
       // separator, plus one for the closing border, e.g. widths 10 and 20 need 37 characters.
       while (widths.Sum() + (3 * columnCount) + 1 > consoleWidth)
       {
         int widest = Array.IndexOf(widths, widths.Max());

         // No column is narrowed below 5 characters; then the box is left wider than the console.
         if (widths[widest] <= 5)
         {
           break;
         }

         widths[widest]--;
       }
     }

     bool closed = preview.IsTruncated || preview.RowCount == 0;

     string statistics = string.Empty;
     string reason = string.Empty;

     if (closed)
     {
       statistics = preview.IsTruncated
         ? StringifyFormat.FormatSafe(TranslationsManual.Untranslated(preview.IsReadStopped ? "fenladex_hub_tbl_box_stopped_par2" : "fenladex_hub_tbl_box_shown_par2", preview.IsReadStopped ? "at least {0:N0} rows ({1:N0} shown)" : "{0:N0} rows ({1:N0} shown)"), preview.RowCount, preview.HeadRows.Count + preview.TailRows.Count)
         : TranslationsManual.Untranslated("fenladex_hub_tbl_box_no_rows", "0 rows");
       // Despite its name this holds the column count, shown right aligned on the closing line.
       reason = columnCount == 1
         ? TranslationsManual.Untranslated("fenladex_hub_tbl_box_column", "1 column")
         : StringifyFormat.FormatSafe(TranslationsManual.Untranslated("fenladex_hub_tbl_box_columns_par1", "{0:N0} columns"), columnCount);

       // Widen the last column when the statistics line does not fit otherwise.

       int missing = statistics.Length + reason.Length + 3 - (widths.Sum() + (3 * columnCount) - 1);

       if (missing > 0 &&
           columnCount > 0)
       {
         widths[columnCount - 1] += missing;
       }
     }

     StringBuilder result = new StringBuilder();

     void AppendBorderLine(char left, char joint, char right)
     {
       result.Append(left);

       for (int i = 0; i < columnCount; i++)
       {
         if (i > 0)
         {
           result.Append(joint);
         }

         result.Append(horizontal, widths[i] + 2);
       }

       result.Append(right);
       result.AppendLine();
     }

     void AppendRowCells(Func<int, string> cellSelector, Func<int, bool> rightAligned, bool center)
     {
       result.Append(vertical);

       for (int i = 0; i < columnCount; i++)
       {
         string value = cellSelector(i);

         if (value.Length > widths[i])
         {
           // Values above the width are cut to one character less plus a marker, keeping the cell
           // at the width.
           value = $"{value.Substring(0, Math.Max(0, widths[i] - 1))}{(unicode ? "…" : "~")}";
         }

         result.Append(' ');

         if (center)
         {
           result.Append(value.PadBoth(widths[i]));
         }
         else if (rightAligned(i))
         {
           result.Append(value.PadLeft(widths[i]));
         }
         else
         {
           result.Append(value.PadRight(widths[i]));
         }

         result.Append(' ');
         result.Append(vertical);
       }

       result.AppendLine();
     }

     // The data type on the top of each column is centered to not look like another value.

     AppendBorderLine(unicode ? '┌' : '+', unicode ? '┬' : '+', unicode ? '┐' : '+');
     AppendRowCells(i => names[i], i => false, true);
     AppendRowCells(i => types[i], i => false, true);
     // Without rows the separator uses a bottom joint, since the columns end there and the
     // statistics line spans the whole box.
     AppendBorderLine(unicode ? '├' : '+', preview.RowCount == 0 ? (unicode ? '┴' : '-') : (unicode ? '┼' : '+'), unicode ? '┤' : '+');

     foreach (string[] row in preview.HeadRows)
     {
       AppendRowCells(i => row[i] ?? NullPlaceholder, i => numeric[i], false);
     }

     if (preview.IsTruncated)
     {
       // Two elision rows mark the gap between head and tail rows.
       AppendRowCells(i => elision, i => false, true);
       AppendRowCells(i => elision, i => false, true);

       foreach (string[] row in preview.TailRows)
       {
         AppendRowCells(i => row[i] ?? NullPlaceholder, i => numeric[i], false);
       }
     }

     // A closed box ends with a line holding the row statistics and the column count.

     if (closed)
     {
       int innerWidth = widths.Sum() + (3 * columnCount) - 1;
       // At least one space always separates statistics and column count, even when the line
       // overruns the box.
       int fill = Math.Max(1, innerWidth - 2 - statistics.Length - reason.Length);

       if (preview.RowCount > 0)
       {
         // With rows shown, the columns are closed off before the full width statistics line.
         AppendBorderLine(unicode ? '├' : '+', unicode ? '┴' : '-', unicode ? '┤' : '+');
       }

       result.Append(vertical);
       result.Append(' ');
       result.Append(statistics);
       result.Append(' ', fill);
       result.Append(reason);
       result.Append(' ');
       result.Append(vertical);
       result.AppendLine();

       result.Append(unicode ? '└' : '+');
       result.Append(horizontal, innerWidth);
       result.Append(unicode ? '┘' : '+');
       result.AppendLine();
     }
     else
     {
       AppendBorderLine(unicode ? '└' : '+', unicode ? '┴' : '+', unicode ? '┘' : '+');
     }

     return result.ToString();
   }

   /// <summary>
   /// The width of the console, 0 when no console is available e.g. when redirected.
   /// </summary>
   private static int ConsoleWidth()
   {
     // A redirected output has no meaningful width, so no shrinking is done.
     if (Console.IsOutputRedirected)
     {
       return 0;
     }

     try
     {
       return Console.WindowWidth;
     }
     catch
     {
       // No console available e.g. running as a service.
       return 0;
     }
   }
 }
}
