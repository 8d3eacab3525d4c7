using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System;
using System.Text;

#nullable disable

namespace Draritix.Producer.Control;

/// <summary>
///   Utility class to support the automation.
/// </summary>
public partial class Utility:
  UtilityBase
{
  /// <summary>
  ///   Get base range in worksheet.
  /// </summary>
  /// <param name="owner">Session's global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="worksheet">Worksheet to get range for.</param>
  /// <param name="rangeString">Top-left or combined range string.</param>
  /// <param name="rangeString2">Bottom-right range string.</param>
  /// <returns>Excel Range.</returns>
  /// <exception cref="DraritixSystemException">In alle situatie behalve die gedefinieerd in de code.</exception>
  public
    Microsoft.Office.Interop.Excel.Range
    GetExcelRangeWithinWorksheet(
      GlobalState owner
    , ExecutionOptions executionOptions
    , Microsoft.Office.Interop.Excel.Worksheet worksheet
    , string rangeString
    , string rangeString2 = null
    )
  {
    if (worksheet == null)
    {
      throw new
        DraritixSystemException(
          owner
          , executionOptions
          , "itgenuty448"
          , "The worksheet to get an Excel range for is not specified."
          );
    }

    try
    {
      // When there is no second string, Type.Missing is passed so the interop Range accepts a
      // single argument such as "A1:B2" or a name.
      return
        worksheet.Range
          [
            rangeString
          , string.IsNullOrEmpty(rangeString2) ? Type.Missing
              : rangeString2
          ];
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-worksheet-range1", rangeString);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-worksheet-range2", rangeString2);
      // The worksheet is known to be non-null here; the null-conditional operator only guards the
      // name lookup.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-excel-range-worksheet-worksheet", worksheet?.Name);
      // The first range string doubles as the natural key of the error.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", rangeString);
        
      throw;
    }
  }

  /// <summary>
  ///   Determines if the excel identifier needs quotes.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="identifier">Identifier.</param>
  /// <returns><code>true</code> if quotes needed, otherwise <code>false</code>.</returns>
  protected
    static
    bool
    ExcelIdentifierNeedsQuotes(
      GlobalState owner
    , ExecutionOptions executionOptions
    , string identifier
    )
  {
    // An empty or null name is reported as not needing quotes.
    if (string.IsNullOrEmpty(identifier))
      return false;

    for (int i = 0; i < identifier.Length; i++)
    {
      char c = identifier[i];

      // Letters and dots are allowed anywhere in a name without quoting. Digits and underscores
      // are only allowed after the first character, so "Sheet1" stays bare, while "1Sheet",
      // "_Data" or "My Sheet" need quotes.
      if (c >= 'a' &&
          c <= 'z')
        continue;

      if (c >= 'A' &&
          c <= 'Z')
        continue;

      if (c == '.')
        continue;

      // The check "i > 0" is the same as "i != 0"; both only exclude the first character.
      if (i != 0 &&
          i > 0)
      {
        if (c >= '0' &&
            c <= '9')
          continue;

        // The dot was already accepted above, so only the underscore is new here.
        if (c == '_' ||
            c == '.')
          continue;
      }

      return true;
    }

    return false;
  }

  /// <summary>
  ///   Return a worksheet name as a valid Excel name element (for use in a range coordinate).
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="worksheet">Worksheet.</param>
  /// <returns>Valid worksheet name (added quotes if needed).</returns>
  /// <exception cref="DraritixSystemException">In all other cases.</exception>
  public
    string
    GetQuotedWorksheetName(
      GlobalState owner
    , ExecutionOptions executionOptions
    , Microsoft.Office.Interop.Excel.Worksheet worksheet
    )
  {
    if (worksheet == null)
    {
      throw new
        DraritixSystemException(
          owner
        , executionOptions
        , "itgenuty190"
        , "Please provide a value for worksheet."
        );
    }

    string name = worksheet.Name;

    // An empty name gives an empty string, so a caller can end up with a reference that starts
    // with "!".
    if (string.IsNullOrEmpty(name))
      return string.Empty;

    // The name is read from the worksheet again here; inside the quotes, a quote that the name
    // itself holds is doubled.
    return
      ExcelIdentifierNeedsQuotes(owner, executionOptions, name)
        ? "'" + worksheet.Name.Replace("'", "''") + "'"
        : name;
  }

  /// <summary>
  ///   Determine an Excel region of the specified size at the bottom right of the workbook.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="workbook">Context Excel workbook.</param>
  /// <param name="width">Width in columns</param>
  /// <param name="height">Height in rows</param>
  /// <returns>Excel range, with worksheet.</returns>
  /// <exception cref="DraritixSystemException">In all other situations.</exception>
  public
    string
    GetDummyExcelRange(
      GlobalState owner
    , ExecutionOptions executionOptions
    , Microsoft.Office.Interop.Excel.Workbook workbook
    , long width
    , long height
    )
  {
    // The argument checks sit inside the try block, so their exceptions also carry the width and
    // height.
    try
    {
      if (workbook == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty661", "Missing workbook.");
      }

      if (width <= 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty191", "Width must have a valid greater than or equal to 1.");
      }

      if (height <= 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty192", "Height must have a valid greater than or equal to 1.");
      }

      // The dummy range always lies on the sheet named EmptyWorksheetName. If that sheet is
      // missing, a validation error for the user is raised instead of a system error.
      Microsoft.Office.Interop.Excel.Worksheet worksheet =
        GetWorksheetByName(owner, executionOptions, workbook, EmptyWorksheetName);

      if (worksheet == null)
      {
        throw
          new ValidationException(
            owner
            , executionOptions
            , "itgenuty662"
            , DataContext.Current.Translations.fenladex_uty662_user_message
            , DataContext.Current.Translations.fenladex_uty662_hint_par1.FormatSafe()
            , EmptyWorksheetName
          );
      }

      StringBuilder
        sb =
          new
            StringBuilder();

      sb.Append(GetQuotedWorksheetName(owner, executionOptions, worksheet));
      sb.Append("!");
      // The range is a single bottom-right cell, not an area. For example, width 3 and height 10
      // give "<sheet>!C10".
      sb.Append(GetColumnName(owner, executionOptions, (int)width - 1));
      sb.Append(height);

      return sb.ToString();
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-dummy-excel-range-width", width);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-dummy-excel-range-height", height);

      throw;
    }
  }

  /// <summary>
  ///   Convert a point coordinate to an Excel range.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="modelCache">Model cache.</param>
  /// <param name="workbook">Excel workbook to get work sheet from.</param>
  /// <param name="x">X-axis value or column number.</param>
  /// <param name="y">Y-axis value or row number.</param>
  /// <param name="z">Z-axis value or worksheets index number.</param>
  /// <param name="useFixedPositioning"><code>true</code> if using fixed positioning, so relative updates by copy/pasting areas don't happen. Else <code>false</code>.</param>
  /// <param name="simplifyExpression"><code>true</code> if simplifying the expression to the column and row only when on the current worksheet. Else <code>false</code>.</param>
  /// <param name="currentz">Current Z, used for simplifying Excel ranges. Only used when simplifyExpression is <code>true</code>.</param>
  /// <param name="enforcedWorksheet">When set the Excel range shall be based on that worksheet regardless of the z position in the 3D array.</param>
  /// <returns>Excel range string, maybe with worksheet.</returns>
  /// <exception cref="DraritixSystemException">In case of errors.</exception>
  public
    string
    ConvertXyzToExcelRange(
      GlobalState owner
    , ExecutionOptions executionOptions
    , ModelCache modelCache
    , Workbook workbook
    , long x
    , long y
    , long z
    , bool useFixedPositioning = false
    , bool simplifyExpression = false
    , long currentz = 0
    , Worksheet enforcedWorksheet = null
    )
  {
    // The public overload always applies the backup sheet restriction. Only the private overload
    // can turn it off.
    return
      ConvertXyzToExcelRange(
        owner
      , executionOptions
      , modelCache
      , workbook
      , x
      , y
      , z
      , useFixedPositioning
      , simplifyExpression
      , currentz
      , enforcedWorksheet
      , false
      );
  }

  /// <summary>
  ///   Convert a point coordinate to an Excel range.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="modelCache">Model cache.</param>
  /// <param name="workbook">Excel workbook to get work sheet from.</param>
  /// <param name="x">X-axis value or column number.</param>
  /// <param name="y">Y-axis value or row number.</param>
  /// <param name="z">Z-axis value or worksheets index number.</param>
  /// <param name="useFixedPositioning"><code>true</code> if using fixed positioning, so relative updates by copy/pasting areas don't happen. Else <code>false</code>.</param>
  /// <param name="simplifyExpression"><code>true</code> if simplifying the expression to the column and row only when on the current worksheet. Else <code>false</code>.</param>
  /// <param name="currentz">Current Z, used for simplifying Excel ranges. Only used when simplifyExpression is <code>true</code>.</param>
  /// <param name="enforcedWorksheet">When set the Excel range shall be based on that worksheet regardless of the z position in the 3D array.</param>
  /// <param name="ignoreBackupsheetRestriction">Ignore backupsheet restrictions; used internally when moving data to backup sheets.</param>
  /// <returns>Excel range string, maybe with worksheet.</returns>
  /// <exception cref="DraritixSystemException">In case of errors.</exception>
  private
    string
    ConvertXyzToExcelRange(
      GlobalState owner
    , ExecutionOptions executionOptions
    , ModelCache modelCache
    , Workbook workbook
    , long x
    , long y
    , long z
    , bool useFixedPositioning
    , bool simplifyExpression
    , long currentz
    , Worksheet enforcedWorksheet
    , bool ignoreBackupsheetRestriction
    )
  {
    if (workbook == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty663", "Missing workbook.");
    }

    if (x <= 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty194", "A cell with X-axis value {0} does not exist in the Excel workbook. Only use positive column numbers.".FormatSafe(x));
    }

    if (y <= 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty195", "A cell with Y-axis value {0} does not exist in the Excel workbook. Only use positive column numbers.".FormatSafe(y));
    }

    if (z <= 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty196", "A cell with Z-axis value {0} does not exist in the Excel workbook. Only use positive column numbers.".FormatSafe(z));
    }

    // The worksheet part is left out (null) in two cases: simplifying on the current sheet, or
    // simplifying with an enforced sheet. With an enforced sheet and no simplifying, z is checked
    // but never used to pick the sheet.
    Worksheet it =
      enforcedWorksheet == null
        ? simplifyExpression && z == currentz
            ? null
            : GetExcelWorksheetExcludeHidden(owner, executionOptions, modelCache, workbook, z)
        : simplifyExpression
          ? null
          : enforcedWorksheet;

    // Column numbers are one-based here, while GetColumnName takes a zero-based index, so x = 1 is
    // passed as 0. The cast to int drops the high bits of a long beyond the int range.
    string columnName = GetColumnName(owner, executionOptions, (int)x - 1);

    // The backup check runs only when a worksheet part will be written, so a simplified reference
    // to a backup sheet is not refused here.
    if (!ignoreBackupsheetRestriction && it != null)
    {
      string name = it.Name;
      if (IsBackupWorksheet(owner, executionOptions, name))
      {
        string
          quotedName =
            GetQuotedWorksheetName
              (
                owner
                , executionOptions
                , it
              );

        throw
          new DraritixSystemException(
            owner
            , executionOptions
            , "itgenuty198"
            , string.Format("Cannot get range of backup sheet ('{0}!{1}{2}').", quotedName, columnName, y)
          );
      }
    }

    StringBuilder
      sb =
        new
          StringBuilder();

    // The result follows the form [sheet!][$]column[$]row. For example, x = 3, y = 7 with fixed
    // positioning gives "$C$7".
    if (it != null)
    {
      sb.Append(GetQuotedWorksheetName(owner, executionOptions, it));
      sb.Append("!");
    }

    if (useFixedPositioning)
    {
      sb.Append("$");
    }

    sb.Append(columnName);

    if (useFixedPositioning)
    {
      sb.Append("$");
    }

    sb.Append(y);

    return sb.ToString();
  }

  /// <summary>
  ///   Convert a point coordinate to an Excel range.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="modelCache">Model cache.</param>
  /// <param name="workbook">Excel workbook to get work sheet from.</param>
  /// <param name="x">X-axis value or column number.</param>
  /// <param name="y">Y-axis value or row number.</param>
  /// <param name="useFixedPositioning"><code>true</code> if using fixed positioning, so relative updates by copy/pasting areas don't happen. Else <code>false</code>.</param>
  /// <returns>Excel range string, no worksheet</returns>
  /// <exception cref="DraritixSystemException">In all other cases.</exception>
  public
    string
    ConvertXyToExcelRange(
      GlobalState owner
    , ExecutionOptions executionOptions
    , ModelCache modelCache
    , Workbook workbook
    , long x
    , long y
    , bool useFixedPositioning = false
    )
  {
    // The model cache is required here although it is not used to build the result, and the
    // workbook is not checked at all.
    if (modelCache == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty199", "Model cache cannot be null.");
    }

    if (x <= 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty200", "A cell with X-axis value {0} does not exist in the Excel workbook. Only use positive column numbers.".FormatSafe(x));
    }

    if (y <= 0)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty201", "A cell with Y-axis value {0} does not exist in the Excel workbook. Only use positive column numbers.".FormatSafe(y));
    }

    string columnName = GetColumnName(owner, executionOptions, (int)x - 1);

    // No worksheet part is ever added. For example, x = 28, y = 5 gives the reference in column
    // 28, row 5.
    return columnName + y;
  }

  /// <summary>
  ///   Convert a point coordinate pair to an Excel range label.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="modelCache">Model cache.</param>
  /// <param name="workbook">Excel workbook to get work sheet from.</param>
  /// <param name="x1">X-axis value or column number of topleft.</param>
  /// <param name="y1">Y-axis value or row number of topleft.</param>
  /// <param name="z1">Z-axis value or worksheets index number of topleft.</param>
  /// <param name="x2">X-axis value or column number of bottomright.</param>
  /// <param name="y2">Y-axis value or row number of bottomright.</param>
  /// <param name="z2">Z-axis value or worksheets index number of bottomright.</param>
  /// <param name="useFixedPositioning"><code>true</code> if using fixed positioning, so no relative update by copy/paste of cells. Else <code>false</code>.</param>
  /// <param name="simplifyExpression"><code>true</code> if leaving out the worksheet of the topleft when it is the current worksheet. Else <code>false</code>.</param>
  /// <param name="currentz">Current Z, used for simplifying Excel ranges. Only used when simplifyExpression is <code>true</code>.</param>
  /// <returns>Excel range label.</returns>
  /// <exception cref="DraritixSystemException">In all other situations.</exception>
  public
    string
    ConvertXyzToExcelRangeLabel(
      GlobalState owner
    , ExecutionOptions executionOptions
    , ModelCache modelCache
    , Workbook workbook
    , long x1
    , long y1
    , long z1
    , long x2
    , long y2
    , long z2
    , bool useFixedPositioning = false
    , bool simplifyExpression = false
    , long currentz = 0
    )
  {
    try
    {
      // The top-left coordinates must be one or more.
      if (x1 < 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty203", "A cell with X-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(x1, "Only use positive column numbers for x1."));
      }
      if (y1 < 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty204", "A cell with Y-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(y1, "Only use positive column numbers for y1."));
      }
      if (z1 < 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty205", "A cell with Z-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(z1, "Only use positive column numbers for z1."));
      }

      // The bottom-right values may be zero, unlike the top-left ones. An x2 of zero passes -1 to
      // GetColumnName.
      if (x2 < 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty206", "A cell with X-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(x2, "Only use non-negative column numbers for x2."));
      }
      if (y2 < 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty207", "A cell with Y-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(y2, "Only use non-negative column numbers for y2."));
      }
      if (z2 < 0)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty208", "A cell with Z-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(z2, "Only use non-negative column numbers for z2."));
      }

      // currentz only matters when simplifying, so it is only checked then.
      if (simplifyExpression && currentz < 1)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty209", "A cell with Z-axis value {0} does not exist in the Excel workbook. {1}".FormatSafe(currentz, "Only use positive column numbers for z-current."));
      }

      Worksheet it1 = null;
      Worksheet it2 = null;

      // Without a workbook no sheet is looked up, so the label is a plain "A1:C3" regardless of z1
      // and z2, and no backup check happens.
      if (workbook != null)
      {
        it1 = simplifyExpression && z1 == currentz ? null : GetExcelWorksheetExcludeHidden(owner, executionOptions, modelCache, workbook, z1);
        // The bottom-right sheet is written only when it differs from the top-left sheet, giving
        // "Sheet!A1:C3" rather than repeating the sheet. With simplifying and z1 == currentz ==
        // z2, neither sheet is written.
        it2 = z1 == z2 ? null : GetExcelWorksheetExcludeHidden(owner, executionOptions, modelCache, workbook, z2);

        // Both ends are checked against backup sheets before any text is built, so a refused range
        // never produces a partial label.
        if (it1 != null && IsBackupWorksheet(owner, executionOptions, it1.Name))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenuty211", "Cannot get an range of a backup sheet ('{0}').".FormatSafe("{0}!{1}{2}".FormatSafe(GetQuotedWorksheetName(owner, executionOptions, it1), GetColumnName(owner, executionOptions, (int)x1 - 1), y1)));
        }
        if (it2 != null && IsBackupWorksheet(owner, executionOptions, it2.Name))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenuty213", "Cannot get an range of a backup sheet ('{0}').".FormatSafe("{0}!{1}{2}".FormatSafe(GetQuotedWorksheetName(owner, executionOptions, it2), GetColumnName(owner, executionOptions, (int)x2 - 1), y2)));
        }
      }

      StringBuilder
        sb =
          new
            StringBuilder();

      if (it1 != null)
      {
        sb.Append(GetQuotedWorksheetName(owner, executionOptions, it1));
        sb.Append("!");
      }

      if (useFixedPositioning)
      {
        sb.Append("$");
      }

      sb.Append(GetColumnName(owner, executionOptions, (int)x1 - 1));

      if (useFixedPositioning)
      {
        sb.Append("$");
      }

      sb.Append(y1);
      sb.Append(":");

      if (it2 != null)
      {
        sb.Append(GetQuotedWorksheetName(owner, executionOptions, it2));
        sb.Append("!");
      }

      if (useFixedPositioning)
      {
        sb.Append("$");
      }

      sb.Append(GetColumnName(owner, executionOptions, (int)x2 - 1));

      if (useFixedPositioning)
      {
        sb.Append("$");
      }

      sb.Append(y2);

      return sb.ToString();
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-x1", x1);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-y1", y1);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-z1", z1);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-x2", x2);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-y2", y2);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-z2", z2);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-use-fixed-positioning", useFixedPositioning);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-simplify-expression", simplifyExpression);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-convert-xyz-to-range-current-z", currentz);
      throw;
    }
  }

  /// <summary>
  ///   Gets the point from Excel range.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="range">Excel range; top left only used for connected location, with the worksheet index in the z axis.</param>
  /// <returns>Point.</returns>
  public
    Point3d
    GetPointFromExcelRange(
      GlobalState owner
    , ExecutionOptions executionOptions
    , Microsoft.Office.Interop.Excel.Range range
    )
  {
    if (range == null)
    {
      throw new
        DraritixSystemException(
          owner
        , executionOptions
        , "itgenuty214"
        , "The Excel cell range to get the coordinates for is missing."
        );
    }

    // range.Cells.Column and Row take the top-left cell of a range with several cells, so any area
    // maps to its first cell.
    int
      x =
        range.Cells.Column;
    long
      y =
        range.Cells.Row;
    // z is the position counted without hidden sheets, which is the reverse of
    // GetExcelWorksheetExcludeHidden, not the raw Worksheet.Index.
    long
      z =
        GetZFromExcelWorksheetExcludeHidden(owner, executionOptions, range.Cells.Worksheet.Parent, range.Cells.Worksheet.Index);

    Point3d
      pt =
        new
          Point3d(x, y, z);

    // The point is checked after it is built, so a sheet that cannot be placed among the visible
    // ones is reported together with its full coordinates.
    if (!pt.IsExcelValidPosition())
    {
      throw new
        DraritixSystemException(
          owner
          , executionOptions
          , "itgenuty215"
          , "Point '{0}' is an illegal Excel position.".FormatSafe(pt.ToString())
          );
    }

    return pt;
  }

  /// <summary>
  ///   Attempts to get the point from Excel range.
  /// </summary>
  /// <param name="owner">Session global state.</param>
  /// <param name="executionOptions">Draritix Execution Options.</param>
  /// <param name="range">Excel range; top left only used for connected location, with the worksheet index in the z axis.</param>
  /// <param name="point">Point; or <code>null</code> if unsuccessful.</param>
  /// <returns><code>true</code> if successful retrieve, else <code>false</code>.</returns>
  public
    bool
    TryGetPointFromExcelRange(
      GlobalState owner
    , ExecutionOptions executionOptions
    , Microsoft.Office.Interop.Excel.Range range
    , out Point3d point
    )
  {
    // A missing range still throws here; only an invalid position gives false.
    if (range == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenuty214", "The Excel cell range to get the coordinates for is missing.");
    }

    int
      x =
        range.Cells.Column;
    long
      y =
        range.Cells.Row;
    long
      z =
        GetZFromExcelWorksheetExcludeHidden(owner, executionOptions, range.Cells.Worksheet.Parent, range.Cells.Worksheet.Index);

    point = new Point3d(x, y, z);
    bool valid = point.IsExcelValidPosition();
    // On failure the out parameter is set to null rather than left holding the invalid point.
    if (!valid)
      point = null;

    return valid;
  }
}
