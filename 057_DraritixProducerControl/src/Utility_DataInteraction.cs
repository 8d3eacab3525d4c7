/*
 * Maps between 3D coordinates and Excel ranges and worksheets: x is the 1-based column, y the row,
 * and z the zero-based position of a worksheet counted only over visible sheets other than the
 * layout worksheet. In edit mode the z-to-sheet mapping is cached in the model cache's
 * WorksheetPositions and built once, on the first lookup that finds it empty. Outside edit mode
 * the workbook is scanned on every lookup. The cube and point converters all delegate to
 * ConvertXyzToExcelRange, which uses FindLayoutWorksheet to turn z into a sheet name.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

using Draritix.Producer.Control.Integration;
using Draritix.Producer.Data;
using Draritix.Producer.ExcelDataReader;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Diagram;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
  public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
  {

    #region Methods

    #region Excel / Producer

    /// <summary>
    /// Columns are turned into letters after shifting x to zero-based, so x1 = 1 gives "A". Fixed
    /// positioning adds the $ absolute markers. When z1 has no matching sheet, an exception is
    /// thrown.
    /// </summary>
    public string ConvertXyzToExcelRange(ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, long x1, long y1, long z1, long x2, long y2, long z2, bool useFixedPositioning = false)
    {
      Excel.Worksheet xlWorksheetFrom = FindLayoutWorksheet(modelCache, workbook, z1);

      // Equal z values skip the second lookup and use the single-sheet format. A z2 with no
      // matching sheet also leaves this null, so that case falls into the single-sheet branch as
      // well.
      Excel.Worksheet xlWorksheetTo = z1 != z2 ? FindLayoutWorksheet(modelCache, workbook, z2) : null;

      if (xlWorksheetFrom == null)
      {
        throw new Exception(String.Format("Z position '{0}' does not correspond to an existing worksheet.", z1));
      }
      else if (xlWorksheetTo == null)
      {
        if (useFixedPositioning)
        {
          return String.Format("[{0}]A1:[{1}]{2}1:${0}${3}:${1}${4}", xlWorksheetFrom.Name, ColumnIndexToLetters((int)x1 - 1), y1, ColumnIndexToLetters((int)x2 - 1), y2);
        }
        else
        {
          return String.Format("[{0}]A1:[{3}]{4}1:{0}{1}:{3}{4}", xlWorksheetFrom.Name, ColumnIndexToLetters((int)x1 - 1), y1, ColumnIndexToLetters((int)x2 - 1), y2);
        }
      }
      else if (useFixedPositioning)
      {
        return String.Format("[{0}]A1:[{3}]A1:{0}{2}1:${0}${4}:${1}${5}", xlWorksheetFrom.Name, ColumnIndexToLetters((int)x1 - 1), y1, xlWorksheetTo.Name, ColumnIndexToLetters((int)x2 - 1), y2);
      }
      else
      {
        return String.Format("[{0}]A1:[{3}]A1:{0}{2}1:{4}{5}", xlWorksheetFrom.Name, ColumnIndexToLetters((int)x1 - 1), y1, xlWorksheetTo.Name, ColumnIndexToLetters((int)x2 - 1), y2);
      }
    }

    /// <summary>
    /// Z comes from the sheet's 1-based Index in Worksheets, converted to its position among the
    /// counted sheets.
    /// </summary>
    public Point3d GetPointFromExcelRange(Microsoft.Office.Interop.Excel.Range range)
    {
      return new Point3d(range.Cells.Column, range.Cells.Row, Current.GetZFromExcelWorksheetExcludeHidden(range.Cells.Worksheet.Parent, range.Cells.Worksheet.Index));
    }

    /// <summary>
    /// Both corners share one z. For example, a B2:D5 range on counted sheet 0 gives (2,2,0) to
    /// (4,5,0).
    /// </summary>
    public Cube GetCubeFromExcelRange(Microsoft.Office.Interop.Excel.Range range)
    {
      long z = Current.GetZFromExcelWorksheetExcludeHidden(range.Cells.Worksheet.Parent, range.Cells.Worksheet.Index);

      return new Cube(
        range.Cells.Column,
        range.Cells.Row,
        z,

        range.Cells.Column + range.Columns.Count - 1,
        range.Cells.Row + range.Rows.Count - 1,
        z
      );
    }

    #region Transform

    /// <summary>
    /// The edit-mode cache is only filled while it is empty, so later calls reuse the same mapping
    /// even if sheets are added, hidden or renamed afterwards.
    /// </summary>
    private Excel.Worksheet FindLayoutWorksheet(ModelCache modelCache, Workbook workbook, long z)
    {
      if (modelCache.EditMode)
      {
        if (modelCache.WorksheetPositions.Count == 0)
        {
          int zCurrent = 0;

          foreach (Excel.Worksheet xlWorksheet in workbook.Worksheets)
          {
            // Only xlSheetVisible passes, so hidden and very hidden sheets are both excluded from
            // the z count.
            if (xlWorksheet.Visible == Excel.XlSheetVisibility.xlSheetVisible)
            {
              if (xlWorksheet.Name != LayoutWorksheetDefaultName)
              {
                modelCache.WorksheetPositions.Add(zCurrent, xlWorksheet);

                zCurrent++;
              }
            }
          }
        }

        if (modelCache.WorksheetPositions.ContainsKey(z))
        {
          return modelCache.WorksheetPositions[z];
        }
        else
        {
          return null;
        }
      }
      else
      {
        // Without edit mode the same counting rule is applied afresh on each call, returning the
        // sheet whose running count equals z.
        int zCurrent = 0;

        foreach (Excel.Worksheet xlWorksheet in workbook.Worksheets)
        {
          if (xlWorksheet.Visible == Excel.XlSheetVisibility.xlSheetVisible)
          {
            if (xlWorksheet.Name != LayoutWorksheetDefaultName)
            {
              if (zCurrent == z)
              {
                return xlWorksheet;
              }
              else
              {
                zCurrent++;
              }
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Returns the zero-based position of the named sheet under the same counting rule as
    /// FindLayoutWorksheet. The result is int.MinValue when the name is absent, hidden or is the
    /// layout worksheet.
    /// </summary>
    public int GetExcelWorksheetExcludeHidden(Microsoft.Office.Interop.Excel.Workbook workbook, string name)
    {
      int result = 0;

      foreach (Excel.Worksheet xlWorksheet in workbook.Worksheets)
      {
        if (xlWorksheet.Visible == Excel.XlSheetVisibility.xlSheetVisible)
        {
          if (xlWorksheet.Name != LayoutWorksheetDefaultName)
          {
            if (xlWorksheet.Name == name)
            {
              return result;
            }
            else
            {
              result++;
            }
          }
        }
      }

      return int.MinValue;
    }

    /// <summary>
    /// worksheetIndex is 1-based over all sheets, while result counts only the visible non-layout
    /// ones. For example, with sheets [layout, hidden, Data], Data has index 3 and yields 0.
    /// </summary>
    public long GetZFromExcelWorksheetExcludeHidden(Microsoft.Office.Interop.Excel.Workbook workbook, int worksheetIndex)
    {
      int index = 1;

      long result = 0;

      foreach (Excel.Worksheet xlWorksheet in workbook.Worksheets)
      {
        if (xlWorksheet.Visible == Excel.XlSheetVisibility.xlSheetVisible)
        {
          if (xlWorksheet.Name != LayoutWorksheetDefaultName)
          {
            if (index == worksheetIndex)
            {
              return result;
            }
            else
            {
              result++;
            }
          }
        }

        // Advanced for every sheet, skipped ones included, so it stays aligned with Excel's own
        // Index.
        index++;
      }

      // Returned when the index points at a skipped sheet or past the end.
      return int.MinValue;
    }

    public string ConvertCubeToExcelRange(ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, Cube cube, bool useFixedPositioning = false)
    {
      return ConvertXyzToExcelRange(modelCache, workbook, cube.MinPoint.X, cube.MinPoint.Y, cube.MinPoint.Z, cube.MaxPoint.X, cube.MaxPoint.Y, cube.MaxPoint.Z, useFixedPositioning);
    }

    public string ConvertPointToExcelRange(ModelCache modelCache, Microsoft.Office.Interop.Excel.Workbook workbook, Point3d point, bool useFixedPositioning = false)
    {
      return ConvertXyzToExcelRange(modelCache, workbook, point.X, point.Y, point.Z, useFixedPositioning);
    }

    public Cube ConvertBlockToCube(iea_blocks_v block)
    {
      return new Cube(
        block.blk_current_min_x.Value,
        block.blk_current_min_y.Value,
        block.blk_current_min_z.Value,

        block.blk_current_max_x.Value,
        block.blk_current_max_y.Value,
        block.blk_current_max_z.Value);
    }

    /// <summary>
    /// Builds a non-fixed range string for the point and lets GetExcelRange resolve it, so the
    /// sheet is found through the same z mapping as range conversion.
    /// </summary>
    public Excel.Worksheet GetWorksheetFromPoint(ModelCache modelCache, Excel.Workbook workbook, Point3d point)
    {
      string rangeString = Current.ConvertPointToExcelRange(modelCache, workbook, point, false);

      Excel.Range range = Current.GetExcelRange(rangeString);

      return range.Worksheet;
    }

    /// <summary>
    /// Converts a zero-based column index to letters in bijective base 26. For example, 0 gives A
    /// and 25 gives Z. For 26, the quotient is 1, so it recurses on 0 and appends "A" to give "AA".
    /// For 702, it recurses on 26 ("AA") and appends "A" to give "AAA".
    /// </summary>
    private string ColumnIndexToLetters(int col)
    {
      int _modResult = (col / 26);
      if (_modResult > 0)
        return ColumnIndexToLetters(_modResult - 1) + Char.ConvertFromUtf32((col % 26) + 65);
      else
        return Char.ConvertFromUtf32((col % 26) + 65);
    }

    /// <summary>
    /// Protection follows the model cache's edit mode. Missing settings throw a translated error,
    /// and a workbook without a model cache reports false.
    /// </summary>
    public bool IsWorkbookProtected(Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      ModelCache modelCache = Current.GetModelCache(workbook);

      if (modelCache != null)
      {
        if (modelCache.Settings == null)
        {
          throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_protect_workbook_due_to_invalid_repository);
        }
        else
        {
          iea_models_v iea_models = Current.GetModel(modelCache.Settings);

          return modelCache.EditMode;
        }
      }
      else
      {
        // No model cache? OK, leave the Control API untouched.

        return false;
      }
    }

    #endregion Transform

    #endregion Excel / Producer

    #endregion Methods
  }
}
