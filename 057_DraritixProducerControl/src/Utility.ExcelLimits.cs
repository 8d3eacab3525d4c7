/*
 * Supplies fixed spreadsheet limits (corner cells, row, column and tab bounds, cell length, a
 * formula-blocking prefix) and builds lookup tables from them. The column table numbers every
 * column from MinColumnNumber to MaxColumnNumber, while the worksheet table numbers only the
 * non-model sheets of a workbook, starting at MinTabNumber. Name-to-index lookup rebuilds that
 * worksheet table on each call and throws when nothing matches. Range writes add trace output and
 * the calculation state to any exception before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control;

/// <summary>
///  Classification: System utilty.
/// </summary>
public partial class Utility : UtilityBase
{
  /// <inheritdoc />
  public string MinCellName
  {
    get
    {
      return "A1";
    }
  }

  /// <inheritdoc />
  public string MaxCellName
  {
    get
    {
      return "XFD1048576";
    }
  }

  /// <inheritdoc />
  public long MinRowNumber
  {
    get
    {
      return 1L;
    }
  }

  /// <inheritdoc />
  public int MinColumnNumber
  {
    get
    {
      return 1;
    }
  }

  /// <inheritdoc />
  public long MinTabNumber
  {
    get
    {
      return 1L;
    }
  }

  /// <inheritdoc />
  public long MaxRowNumber
  {
    get
    {
      return 1048576L;
    }
  }

  /// <inheritdoc />
  public int MaxColumnNumber
  {
    get
    {
      return 16384;
    }
  }

  /// <inheritdoc />
  public int MaxTabNumber
  {
    get
    {
      // With two system worksheets this gives 256 - 2 = 254.
      return 256 - NumberOfSystemWorksheets;
    }
  }

  /// <inheritdoc />
  public int MaxCellLength
  {
    get
    {
      return 8000;
    }
  }

  /// <inheritdoc />
  public int NumberOfSystemWorksheets
  {
    get
    {
      return 2;
    }
  }

  /// <inheritdoc />
  public string CellPreventFormulaPrefix
  {
    get
    {
      return "~~~";
    }
  }

  /// <inheritdoc />
  public string EntireSheetRange
  {
    get
    {
      // Combines the two corner cells into "A1:XFD1048576".
      return "{0}:{1}".FormatSafe(MinCellName, MaxCellName);
    }
  }

  /// <inheritdoc />
  public Dictionary<long, string> GetIndexToColumns(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Capacity is 16384 - 1 + 1 = 16384 entries.
    var lResult = new Dictionary<long, string>(MaxColumnNumber - MinColumnNumber + 1);

    for (var colIx = MinColumnNumber; colIx <= MaxColumnNumber; colIx++)
    {
      // Keys stay one-based, but GetColumnName receives the zero-based index, so key 1 is paired
      // with the name for index 0.
      lResult.AddSafe(owner, executionOptions, colIx, GetColumnName(owner, executionOptions, colIx - 1));
    }

    return lResult;
  }

  /// <inheritdoc />
  public Dictionary<long, string> GetIndexToWorksheets(GlobalState owner, ExecutionOptions executionOptions, Excel.Workbook workbook)
  {
    // Capacity counts every sheet, including model sheets that are skipped below.
    var lResult     = new Dictionary<long, string>(workbook.Worksheets.Count);
    var lCurrentIdx = MinTabNumber;

    foreach (Excel.Worksheet ws in workbook.Worksheets)
    {
      // Skipped sheets take no number, so indexes stay contiguous: if the second of three sheets
      // is a model sheet, the other two get 1 and 2.
      if (IsModelWorksheet(owner, executionOptions, ws.Name))
      {
        continue;
      }

      lResult.AddSafe(
        owner
        , executionOptions
        , lCurrentIdx
        , ws.Name);

      lCurrentIdx++;
    }

    return lResult;
  }

  /// <inheritdoc />
  public long GetIndexToWorksheetName(GlobalState owner, ExecutionOptions executionOptions, Excel.Workbook workbook, string worksheetName)
  {
    // A null or empty name skips the search and reaches the exception.
    if (!String.IsNullOrEmpty(worksheetName))
    {
      foreach (var aResultKvp in GetIndexToWorksheets(owner, executionOptions, workbook))
      {
        // String equality is ordinal and case-sensitive, and the first match is returned.
        if (aResultKvp.Value == worksheetName)
        {
          return aResultKvp.Key;
        }
      }
    }

    throw new DraritixSystemException(owner, executionOptions, "itgenuty188", "The worksheet with name '{0}' is unknown.".FormatSafe(worksheetName));
  }

  /// <inheritdoc />
  public void SetExcelRangeValue(GlobalState owner, ExecutionOptions executionOptions, Excel.Range range, object rangeValue, object rangeValueDataType = null)
  {
    try
    {
      if (rangeValueDataType == null)
      {
        range.Value = rangeValue;
      }
      else
      {
        // A data type selects the parameterized Value property instead of the plain one.
        range.Value[rangeValueDataType] = rangeValue;
      }
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Setting range to value failed.", "itgenuct158");

      // The running application's calculation state is recorded because it may explain why the
      // write failed.
      var calculationState = Globals.ThisAddIn.Application.CalculationState.ToString();
      DraritixTrace.WriteLine(owner, executionOptions, "Calculation state is '" + calculationState + "'.", "itgenuct159");

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-set-excel-range-value-calculation-state", calculationState);

      // A bare throw keeps the original stack trace along with the added data.
      throw;
    }
  }
}
