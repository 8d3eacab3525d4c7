using System.CodeDom.Compiler;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using Microsoft.Office.Interop.Excel;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer;
using Draritix.Producer.Control;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility class with helper functions for Excel in specific, can be extended for other contexts, and for generic purposes.
    /// </summary>
    public partial class Utility
        : Draritix.Producer.Windows.Forms.UtilityBase
    {
        #region Excel ExcelFill()

        /// <summary>
        /// Returns an Excel formula in the local format.
        /// </summary>
        public string ConvertExcelRangeToLabel(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range range, bool includeWorksheetName)
        {
            if (range == null)
            {
                return null;
            }

            long x0 = range.Row;
            int y0 = range.Column;
            // The last row and last column are inclusive, so one is subtracted. For example, Row 3
            // with 5 rows gives a last row of 7.
            long x1 = range.Row + range.Rows.Count - 1;
            int y1 = range.Column + range.Columns.Count - 1;

            // The column number is passed minus one, and both corners carry $ signs so that the
            // label is an absolute reference.
            string topLeftCell = string.Format(@"${0}${1}", GetColumnName(owner, executionOptions, (y0) - 1), x0);
            string bottomRightCell = string.Format(@"${0}${1}", GetColumnName(owner, executionOptions, (y1) - 1), x1);

            if (includeWorksheetName == true)
            {
                string quotedWorksheetName = GetQuotedWorksheetName(owner, executionOptions, range.Worksheet);

                return quotedWorksheetName + "!" + topLeftCell + ":" + bottomRightCell;
            }
            else
            {
                return topLeftCell + ":" + bottomRightCell;
            }
        }


        public string GetExcelCellFormatForDotnetDataType(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn)
        {
            if (databaseColumn == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty575", "Database column definition missing.");
            }

            // Excel: constants: danger with nulls
            // https://msdn.microsoft.com/en-gb/library/kiedx56b.aspx

            // Excel date and time: danger because nulls can be DateTime.MinValue
            // https://msdn.microsoft.com/en-us/library/system.datetime(v=vs.110).aspx
            // https://support.office.com/en-nz/article/Date-function-e36c0c8c-4104-49da-ab83-82328b832349?ui=en-US&rs=en-NZ&ad=NZ
            // https://support.office.com/en-nz/article/DATEVALUE-function-df8b07d4-7761-4a93-bc33-b7471bbff252?ui=en-US&rs=en-NZ&ad=NZ
            switch (databaseColumn.DotnetDataType)
            {
                case "int16":
                case "int32":
                case "int64":
                case "uint16":
                case "uint32":
                case "uint64":
                    //Don't use "0.##" because of precision issues.
                    return "#,##0";

                case "float":
                case "double":
                case "decimal":
                    // Don't use the unknown scale of the source data, but better use what is available in the preferences, e.g. 2.
                    // Same issue in Excel for each .NET numeric format, so we should create a mapping from .NET data type to proper Excel format.
                    if (databaseColumn.Scale != null)
                    {
                        // The number of zeros follows the column scale. For example, scale 2 gives
                        // "#,##0.00" and scale 0 gives "#,##0.".
                        return "#,##0." + "".PadRight((int)databaseColumn.Scale.Value, '0');
                    }
                    else
                    {
                        // Without a scale, the format shows up to ten decimals, and trailing zeros
                        // are dropped by the '#' placeholders.
                        return "#,##0." + "".PadRight(10, '#'); ;
                    }

                case "timespan":
                case "datetime":
                    // Lets try the short date pattern of the system. InfiniteDate is not supported by Excel?
                    return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

                case "string":
                case "char":
                case "guid":
                    // "@" stores the values as text, so identifiers such as GUIDs or codes with
                    // leading zeros are not turned into numbers.
                    return "@";

                default:
                    // Any data type not listed falls back to Excel's own General format.
                    return "General";
            }
        }

        public Microsoft.Office.Interop.Excel.XlHAlign GetExcelCellHorizontalAlignmentForDotnetDataType(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn databaseColumn)
        {
            if (databaseColumn == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty576", "Database column definition missing.");
            }

            // MSDN: Used to explicitly set the horizontal alignment of a cell only. However, non-General Justify cells do not rewrap. 
            // Use this to set the horizontal alignment for each given cell to the specified value. 
            // The default value is xlHAlignGeneral (or 1). Can be any member of XlHAlign with the following exceptions: xlHAlignJustify (= 5), which is valid only in Excel그oject.가nd xlHAlignFill, which is not valid in either library.
            switch (databaseColumn.DotnetDataType)
            {
                case "int16":
                case "int32":
                case "int64":
                case "float":
                case "uint16":
                case "uint32":
                case "uint64":
                case "double":
                case "decimal":
                    return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignRight;

                case "timespan":
                case "datetime":
                    return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;

                case "string":
                case "char":
                case "guid":
                    return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;

                // Types that are not listed are left aligned, the same as text.
                default:
                    return Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
            }
        }

        private string CellAnalyser(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Range target)
        {
            StringBuilder hints = new StringBuilder();
            StringBuilder missingTranslations = new StringBuilder();

            if (target != null)
            {
                var dataContext = Producer.Data.DataContext.Current;
                var connection = dataContext.GetConnectionManager(owner, executionOptions);

                var translations = Draritix.Basics.Helpers.Translations.GetTranslationsByTranslatedText(owner, executionOptions, null);

                // Each cell is examined on its own. Formulas are never matched against
                // translations and always end up in the section without hints.
                foreach (Microsoft.Office.Interop.Excel.Range cell in target)
                {
                    if (cell.HasFormula == true)
                    {
                        string formula = cell.FormulaLocal;

                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Cell has formula '{0}'.", formula), "itgenuct288", null, null, null, null, LoggingLevel.Debug);

                        missingTranslations.AppendFormatLine("Cell {0} with formula: {1}", cell.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing], formula);
                    }
                    else
                    {
                        string text = cell.Value2;

                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Cell has constant '{0}'.", text), "itgenuct289", null, null, null, null, LoggingLevel.Debug);

                        List<string> foundTranslations = null;

                        // The lookup uses the cell's constant text as the key. Matching candidates
                        // are listed shortest first.
                        if (translations.TryGetValue(text, out foundTranslations) == true)
                        {
                            hints.AppendFormatLine("Cell {0}: candidates {1} for original text '{2}'.", cell.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing], StringifyFormat.JoinNull(", ", foundTranslations.OrderBy(v=> v.Length)), text);
                        }
                        else
                        {
                            missingTranslations.AppendFormatLine("Cell {0} with constant: {1}", cell.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing], text);
                        }
                    }
                }
            }

            // A section header is written only when that section has entries, and a blank line
            // separates the two sections. A null target or an empty result therefore gives an
            // empty string.
            StringBuilder all = new StringBuilder(hints.Length + missingTranslations.Length + 32);

            if (hints.Length > 0)
            {
                all.AppendLine("Hints:");
                all.Append(hints);
            }

            if (missingTranslations.Length > 0)
            {
                if (all.Length > 0)
                { all.AppendLine(); }

                all.AppendLine("No hints available:");
                all.Append(missingTranslations);

            }

            return all.ToString();
        }

        /// <summary>
        /// Indicates if the workbook contains links to other files.
        /// </summary>
        /// <param name="workbook">Workbook to analyse.</param>
        /// <returns>Indication if the workbook is dependent.</returns>
        public bool WorkbookHasLinks(Microsoft.Office.Interop.Excel.Workbook workbook)
        {
            if (workbook == null)
            {
                return false;
            }

            // Only links to other Excel workbooks are checked. When there are none, the call gives
            // no array, and that is reported as false.
            Array links = workbook.LinkSources(Microsoft.Office.Interop.Excel.XlLink.xlExcelLinks) as Array;

            if (links == null)
            {
                return false;
            }

            return links.Length > 0;
        }

        /// <summary>
        /// Measures the common size of a range consisting of multiple subranges and ensures all sizes are identical.
        /// </summary>
        /// <param name="allRanges">Ranges to measure.</param>
        /// <param name="arraySizeRows">Output parameter with measured number of rows.</param>
        /// <param name="arraySizeColumns">Output parameter with measured number of columns.</param>
        public void MeasureCommonSizes(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<Microsoft.Office.Interop.Excel.Range> allRanges, out long arraySizeRows, out int arraySizeColumns)
        {
            // Start at 1x1 so that an empty sequence, or one holding only single cells and nulls,
            // reports a common size of one row by one column.
            long rows = 1; // Singular ranges (e.g. numbers) are treated as 1x1.
            int cols = 1;

            foreach (var currentRange in allRanges)
            {
                if (currentRange != null)
                {
                    // Single cells are skipped so that they can be combined with ranges of any
                    // size. A 1x5 row still counts as a sized range, because only exactly 1x1 is
                    // skipped.
                    if ((currentRange.Rows.Count != 1) || (currentRange.Columns.Count != 1))
                    { // Don't measure size on singular ranges.

                        var rowCount = currentRange.Rows.Count;
                        var colCount = currentRange.Columns.Count;

                        // The first non-single range fixes the size, and every later non-single
                        // range must match it exactly. For example, 1x1, 3x2 and 3x2 give 3 rows
                        // and 2 columns, while 3x2 followed by 4x2 throws.
                        if ((rows == 1) && (cols == 1))
                        { // If singular size, accept this new size.
                            rows = rowCount;
                            cols = colCount;
                        }
                        else
                        {
                            if ((rows != rowCount) || (cols != colCount))
                            {
                                // The message arguments are passed columns first, then rows, for
                                // both the accepted size and the differing size.
                                throw new ValidationException(owner, executionOptions, "itgenuty363",
                                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_uty363_msg_par4, cols, rows, colCount, rowCount),
                                    DataContext.Current.Translations.fenladex_uty363_hint
                                    );
                            }
                        }
                    }
                }
            }

            arraySizeRows = rows;
            arraySizeColumns = cols;

            DraritixTrace.WriteLine(owner, executionOptions, string.Format(@"The common size across all ranges is {0:N0}x{1:N0}.", arraySizeColumns, arraySizeRows), @"itgenuct290", null, null, null, arraySizeColumns * arraySizeRows, LoggingLevel.Debug);
        }

        /// <summary>
        /// Collect the value at the given dynamic position on a range.
        /// </summary>
        /// <param name="source">Range reference to take value from.</param>
        /// <param name="rowNumber">1 based row number relatively to source.</param>
        /// <param name="colNumber">1 based column number relative to source.</param>
        /// <returns></returns>
        public object FindValueFromRange(Microsoft.Office.Interop.Excel.Range source, long rowNumber, int colNumber)
        {
            if (source == null)
            {
                return null;
            }

            if ((source.Rows.Count == 1) && (source.Columns.Count == 1))
            { // Singular value.
                return source[1][1].Value2;
            }
            else
            { // Array of values.
                // For a multi-cell range, Value2 is a two-dimensional array with 1-based bounds,
                // so rowNumber and colNumber must lie within the range's row and column counts.
                // They are ignored when the source is a single cell.
                return source.Value2[rowNumber, colNumber];
            }
        }

        public string GetErrorExcelContext(GlobalState owner, ExecutionOptions executionOptions, bool includeFormula)
        {
            try
            {
                object caller;

                try
                {
                    // Reading the caller can throw when no cell or object invoked the code. That
                    // case is logged at detailed level and treated as no caller.
                    caller = Globals.ThisAddIn.Application.Caller;
                }
                catch (Exception eCaller)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, @"Could not determine caller.", @"itgenuct291", null, null, null, null, LoggingLevel.Debug);

                    caller = null;
                }

                if (caller == null)
                { // Nothing to process.
                    return null;
                }

                Microsoft.Office.Interop.Excel.Range callerREF = caller as Microsoft.Office.Interop.Excel.Range;

                if (callerREF != null)
                {
                    // The workbook is taken from the caller's sheet first, and the active workbook
                    // is used only when the sheet's parent is not a workbook.
                    Microsoft.Office.Interop.Excel.Workbook workbook = callerREF.Worksheet.Parent as Microsoft.Office.Interop.Excel.Workbook;

                    if (workbook == null)
                    {
                        workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
                    }

                    // The URL-encoded full name is the key into the model cache, so a workbook
                    // without one cannot be described.
                    if ((workbook == null) || string.IsNullOrEmpty(workbook.FullNameURLEncoded))
                    {
                        return null;
                    }

                    ModelCache modelCache;

                    // Workbooks that are not in the cache give no description and are not treated
                    // as an error.
                    if (! modelNamesToModelCache.TryGetValue(workbook.FullNameURLEncoded, out modelCache))
                    {
                        return null;
                    }

                    string result = point_description(owner, executionOptions, modelCache, workbook, callerREF.Column, callerREF.Row, 1, false, false, 0, callerREF.Worksheet, true);

                    if (! includeFormula)
                    {
                        return result;
                    }

                    // FormulaLocal is a string for a single cell and a two-dimensional array for a
                    // multi-cell caller. The array case is replaced by a translated placeholder
                    // text.
                    string formula =
                        callerREF.FormulaLocal is string
                            ? callerREF.FormulaLocal
                            : callerREF.FormulaLocal is object[,]
                                ? DataContext.Current.Translations.fenladex_array_of_excel_formulas
                                : null;

                    // The formula is appended only when one was found, so a cell without a formula
                    // returns just the description.
                    return string.IsNullOrEmpty(formula)
                        ? result
                        : StringifyFormat.FormatSafe(@"{0} (Formula: {1})", result, formula);
                }

                // A caller that is not a range but is a string is returned as it stands.
                string callerStr = caller as string;

                if (callerStr != null)
                {
                    return callerStr;
                }

                return null;
            }
            catch (Exception e)
            {
                // Any other failure is logged as unexpected and gives null, so describing the
                // error context never throws to the caller.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, false, null, LoggingLevel.Error, null, null);

                return null;
            }
        }
        #endregion
    }
}
