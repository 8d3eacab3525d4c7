/*
 * Writes a two-dimensional value array into an Excel range and looks up ranges by address or by
 * cube, going through the add-in's Excel Application object. SetExcelRangeValues first tries one
 * bulk assignment. If memory runs out, it reports this and retries in blocks of 1000 rows. For one
 * specific COM error code, it writes the cells one at a time so that the cell that fails can be
 * named in a ValidationException. Every failure first gets diagnostic entries in the exception's
 * Data dictionary and is then rethrown, and a finally block traces the elapsed time and reports
 * fills that were slow.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Linq;
using System.Net.Cache;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Timers;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data.Feature;
using Draritix.Producer.Windows.Forms;

using ValidationException=Draritix.Basics.ValidationException;
using Workbook=Microsoft.Office.Interop.Excel.Workbook;
using ControlException=Draritix.Basics.DraritixSystemException;

using Draritix.Producer.Data;
using Draritix.Producer.Control;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Class to help programmatic modification of an IPAAS template in Microsoft Excel.
  /// </summary>
  public partial class Utility : UtilityBase
  {

    /// <summary>
    /// Sets cell values in the specified Excel  <paramref name="range"/> to the specified <paramref name="values"/>.
    /// </summary>
    /// <param name="owner">Expando with additional properties.</param>
    public void SetExcelRangeValues(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Workbook workbook, Range range, object[,] values)
    {
      // Taken before any work so that the finally block measures the whole call, fallbacks
      // included.
      DateTime start = DateTime.UtcNow;

      // Rows and columns are read before the try block so that the catch and finally blocks can
      // use them; a null array gives 0 for both.
      long rows = values?.GetLength(0) ?? 0;
      int columns = values?.GetLength(1) ?? 0;
      try
      {
        // A null array is rejected here, inside the try, so that the outer catch still attaches
        // range details and the zero sizes.
        if (values == null)
        {
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenuty025",
            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty025_msg,
            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty025_hint);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Fill Excel range with values ({rows:N0} rows, {columns:N0} columns).",
          "itgenuct160",
          quantity: rows * columns);

        // The bulk assignment is tried first; the two handlers below only run when that single
        // call fails.
        try
        {
          range.Value = values;
        }
        catch (OutOfMemoryException exOutOfMemory)
        {
          // The label is computed here so that it can be used in the memory report built below.
          string rangeName = ConvertExcelRangeToLabel(owner, executionOptions, range, true);

          // The memory report is raised only when the physical memory size can be determined; the
          // chunked retry below runs either way.
          ulong? physicalMemory = BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions);
          if (physicalMemory.HasValue)
          {
            ulong physicalMemoryMb = (ulong) (BaseSystemHelper.PhysicalMemoryLoad * (long) physicalMemory.Value) / 1024 / 1024;

            ControlException exProx = new ControlException(
              owner,
              executionOptions,
              "itgenuty478",
              $"Out of memory on setting range {rangeName}. Current memory load: {physicalMemoryMb:N0} MB ({BaseSystemHelper.PhysicalMemoryLoad:N0}%).",
              innerException: exOutOfMemory);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exProx);
          }

          // A full forced collection runs before the smaller block-by-block writes are retried.
          GC.Collect(3, GCCollectionMode.Forced);

          // One 1000-row buffer is reused for every block, so rows left over from an earlier block
          // can remain in a partial last block.
          object[,] rowSlice = new object[1000, columns];

          // Blocks start at 0, 1000, 2000 and so on; for 2,500 rows they cover spreadsheet rows
          // 1–1000, 1001–2000 and 2001–2500.
          for (long startRow = 0; startRow < rows; startRow += 1000)
          {
            long loopRows = Math.Min(rows - startRow, 1000);

            for (long lr = 0; lr < loopRows; lr++)
            {
              // Array.Copy treats both two-dimensional arrays as flat row-major storage, so row
              // startRow+lr of the source begins at offset (startRow+lr)*columns. Each copy moves
              // exactly one row into buffer row lr.
              Array.Copy(values, (startRow + lr) * columns, rowSlice, lr * columns, columns);
            }

            // Range.Cells is 1-based, so block row 0 maps to cell row startRow+1 and the last row
            // of the block to startRow+loopRows.
            string label1 = ConvertExcelRangeToLabel(owner, executionOptions, range.Cells[startRow + 1, 1], false);
            string label2 = ConvertExcelRangeToLabel(owner, executionOptions, range.Cells[startRow + loopRows, columns], false);
            ((Range)range.Parent.Range[label1, label2]).Value = rowSlice;
          }
        }
        catch (COMException exCom)
        {
          string rangeName = ConvertExcelRangeToLabel(owner, executionOptions, range, true);

          // Start of the timer for the slow analysis; it is compared against 300 seconds further
          // down.
          DateTime fromBad = DateTime.UtcNow;

          // Only this COM error code triggers the cell-by-cell analysis; every other COM error is
          // rethrown unchanged by the else branch.
          if (exCom.ErrorCode == -2146827284)
          {
            int cells = 0;
            long cellLimit = rows * columns;

            DraritixTrace.WriteLine(owner, executionOptions, $"Changing values in range '{rangeName}' failed. Trying it the very slow way row by row to get better errors. {rows:N0} rows * {columns:N0} columns = {cellLimit:N0} cells.", "itgenuct161", quantity: rows * columns, loggingLevel: LoggingLevel.Warning);

            for (long rowIndex = 0; rowIndex < rows; rowIndex++)
            {
              for (int columnIndex = 0; columnIndex < columns; columnIndex++)
              {
                int column = columnIndex + 1;
                long row = rowIndex + 1; // Spreadsheet 1-based row index.

                object cellValue = values[rowIndex, columnIndex];
                try
                {
                  // Each cell is written on its own so that a failure can be tied to exact
                  // coordinates and a value.
                  range.Cells[row, column].Value = cellValue;
                }
                catch (Exception ex)
                {
                  try
                  {
                    // The x and y entries hold the 0-based array indices, not the 1-based
                    // spreadsheet positions.
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-cell-x", columnIndex);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-cell-y", rowIndex);
                    ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-cell-value", cellValue);

                    Range cell = range.Cells[row, column];

                    // The failing cell is turned into a point and then into a cube label, so that
                    // the message names the cell in model terms and not only by its Excel address.
                    Point3d point = GetPointFromExcelRange(owner, executionOptions, cell);
                    string cubeString = ConvertPointToExcelRange(owner, executionOptions, modelCache, workbook, point, false);
                    string valueType = cellValue == null ? "null" : cellValue.GetType().Name;
                    string valueText = $"{cellValue} (type '{valueType}')";

                    // This ValidationException is the wanted outcome of the analysis; the
                    // exception filter on the catch below lets it pass on to the caller.
                    throw
                      new ValidationException(
                        owner,
                        executionOptions,
                        $"itgenuty009",
                        StringifyFormat.FormatSafe(
                          Producer.Data.DataContext.Current.Translations.fenladex_control_formula_expression_causes_error_cell_fix_par2,
                          valueText,
                          cubeString),
                        innerException: ex);
                  }
                  catch (Exception exAnalysis) when (!(exAnalysis is ValidationException))
                  {
                    // If building the detailed message fails, the original cell exception is
                    // thrown instead, so the caller still gets the real Excel error.
                    DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignoring exception when determining previous exception: {exAnalysis.Message}.", "itgenuct162", loggingLevel: LoggingLevel.Warning);
                    throw ex;
                  }
                }

                cells++;

                // The progress trace and the time check both run only once every 1000 cells. For
                // example, the check after cell 5,000 throws if more than 300 seconds have passed
                // since fromBad.
                if (cells % 1000 == 0)
                {
                  DraritixTrace.WriteLine(owner, executionOptions, $"Filled cell #{cells} at row {rowIndex:N0} and column {columnIndex:N0}.", "itgenuct163");

                  // If we cannot identify within 5 minutes the problem...
                  if ((DateTime.UtcNow - fromBad).TotalSeconds > 300)
                  {
                    throw new ControlException(
                      owner,
                      executionOptions,
                      "itgenuty645",
                      $"Detailed analysis of pasting values all at once failed. The problem could not be triggered with the first {cells:N0} out of {cellLimit:N0} cells.",
                      innerException: exCom);
                  }
                }
              }
            }

            // Reached only when every cell was written on its own without error, meaning the bulk
            // write failed while the single-cell writes did not.
            throw new ControlException(
              owner,
              executionOptions,
              "itgenuty189",
              $"Fast placement of the facts in Excel range {rangeName} failed, but slow placement revealed no problems.",
              "Please contact Draritix support.",
              innerException: exCom);
          }
          else
          {
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        // Each group of Data entries is wrapped in its own try, so a failure while describing the
        // range does not stop the size entries from being added, and the original exception is
        // always rethrown.
        try
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-range-spec-tl", range == null ? null : GetPointFromExcelRange(owner, executionOptions, range).ToString());
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-range-spec-tl-xl", range == null ? null : ConvertExcelRangeToLabel(owner, executionOptions, range, true));
        }
        catch (Exception exTl)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Adding the specification of the range to the exception data failed with: {exTl}. Continue without the specification.", "itgenutz207", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
        }
        try
        {
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-range-values-size", values == null ? 0 : values.Length);
        }
        catch (Exception exVs)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Adding the size of the range values to the exception data failed with: {exVs}. Continue without the size.", "itgenutz208", null, null, null, null, LoggingLevel.Warning, LoggingTags.ExceptionHandlingTags);
        }
        // The row and column counts are already plain numbers, so they are added without a
        // protecting try.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-range-values-rows", rows);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-range-values-columns", columns);

        throw;
      }
      finally
      {
        // The finally block runs on success and on failure, so the timing is traced even when the
        // fill throws.
        int milliseconds = (int)(DateTime.UtcNow - start).TotalMilliseconds;

        DraritixTrace.WriteLine(owner, executionOptions, $"Filling Excel range with values ({rows:N0} rows, {columns:N0} columns) took {milliseconds:N0} ms.", "itgenuct164", durationMs: milliseconds, quantity: rows * columns, loggingLevel: LoggingLevel.Info);

        // This counts as slow when both the time per thousand cells is above 1250 ms and the total
        // is above 2000 ms. For 10,000 cells in 15,000 ms: 15000 / 10 = 1500 > 1250 and 15000 >
        // 2000, so a warning is reported. For 1,000 cells in 1,500 ms the total is under 2000 ms,
        // so nothing is reported.
        if (values != null && milliseconds / (values.Length / 1000D) > 1250 && milliseconds > 2000)
        {
          ControlException errorProneException = new ControlException(
            owner,
            executionOptions,
            "itgenuty057",
            $"Filling Excel range was slow, ({rows:N0} rows, {columns:N0} columns, {milliseconds:N0} ms, normal limit per thousand is {1250:N0} ms.)");
          // The slow fill is passed on at warning level as an exception object and is not thrown,
          // so the fill itself still counts as successful.
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, errorProneException, false, null, false, null, LoggingLevel.Warning);
        }
      }
    }

    /// <summary>
    /// Obtains an Excel range as <see cref="Range"/> from <paramref name="rangeString"/>.
    /// </summary>
    /// <param name="owner">Expando with additional properties.</param>
    public Range GetExcelRange(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string rangeString,
      string rangeString2 = null
    )
    {
      try
      {
        // When no second address is given, Type.Missing is passed, so only the first string is
        // used and Excel resolves a single address or named range.
        return Globals.ThisAddIn.Application.Range[rangeString, string.IsNullOrEmpty(rangeString2) ? Type.Missing : rangeString2];
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-range1", rangeString);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-range2", rangeString2);

        // The first address is also stored as the exception's natural key for later error
        // handling.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", rangeString);

        throw;
      }
    }

    /// <summary>
    /// Obtains an Excel range as <see cref="Range"/> from <paramref name="cube"/>.
    /// </summary>
    /// <param name="owner">Expando with additional properties.</param>
    public Range GetExcelRange(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Workbook workbook, Cube cube)
    {
      // The label is built outside the try, so failures while turning the cube into a label
      // propagate without the Data entries below.
      string cubeString = ConvertCubeToExcelRangeLabel(owner, executionOptions, modelCache, workbook, cube, false);

      try
      {
        return Globals.ThisAddIn.Application.Range[cubeString];
      }
      catch (Exception ex)
      {
        // Null cube and workbook values are stored as null instead of being dereferenced, so
        // adding this data cannot itself throw.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-cube", cube==null?null:cube.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-workbook", workbook==null?null:workbook.Name);

        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", cubeString);

        throw;
      }
    }

  }
}
