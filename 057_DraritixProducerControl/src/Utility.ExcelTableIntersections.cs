/*
 * Tests whether a worksheet position or a rectangle overlaps an Excel table (ListObject), and
 * wraps range deletion and insertion so that Excel failures surface as user-facing validation
 * errors. Both intersection methods resolve the worksheet through GetWorksheetFromPoint and then
 * walk its ListObjects. Each table's range becomes a flat Cube at the query's Z, and the actual
 * overlap test is handed to IsCubeIntersectingWithPoint or Intersects. The two private range
 * helpers turn a COMException from Range.Delete or Range.Insert into a ValidationException with a
 * translated message naming the range.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;


namespace Draritix.Producer.Control
{
  /// <summary>
  /// Excel control related utility methods.
  /// </summary>
  public partial class Utility : UtilityBase
  {
#region Excel specifieke methoden

    /// <summary>
    /// De intersects with excel table.
    /// </summary>
    /// <param name="owner">The owner<see cref="GlobalState"/></param>
    /// <param name="executionOptions">The executionOptions<see cref="ExecutionOptions"/></param>
    /// <param name="modelCache">The modelCache<see cref="ModelCache"/></param>
    /// <param name="workbook">The workbook<see cref="Workbook"/></param>
    /// <param name="point">The point<see cref="Point3d"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public bool IntersectsWithExcelTable(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Workbook workbook, Point3d point)
    {
      // The result stays false when the worksheet has no tables or none of them contains the
      // point.
      bool result = false;

      // The checks run in this order, so when several arguments are null the model cache error is
      // the one raised; the position check runs before any worksheet lookup.
      if (modelCache == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty621", "Model cache cannot be null.");
      }
        
      if (workbook == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty620", "Workbook cannot be null.");
      }
        
      if (point == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty619", "Point cannot be null.");
      }
        
      if (!point.IsExcelValidPosition())
      {
        throw new DraritixSystemException(owner, executionOptions,
          "itgenuty618", "Point '{0}' is an illegal Excel position.".FormatSafe(point.ToString()));
      }
        
      // The worksheet is found from the point itself together with the model cache and workbook.
      Worksheet worksheet = GetWorksheetFromPoint(owner, executionOptions, modelCache, workbook, point);

      if (worksheet == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty673", "Missing worksheet.");
      }
        
      foreach (ListObject listObject in worksheet.ListObjects)
      {
        Range listRange = listObject.Range;

        // The point's Z is used as both the lower and upper Z of the table cube, so only the
        // column and row extents decide the outcome.
        long z = point.Z;

        // X runs from the table's first column to that column plus the column count, and Y does
        // the same with rows; for a table at C2:E4 this gives X 3 to 6 and Y 2 to 5.
        // ListObject.Range covers the whole table, header row included.
        Cube tableCube = new Cube(
          Convert.ToInt64(listRange.Column),
          Convert.ToInt64(listRange.Row),
          z,
          Convert.ToInt64(listRange.Column) + Convert.ToInt64(listRange.Columns.Count),
          Convert.ToInt64(listRange.Row) + Convert.ToInt64(listRange.Rows.Count),
          z);

        // The loop stops at the first table that contains the point, so later tables are not
        // inspected.
        if (IsCubeIntersectingWithPoint(owner, executionOptions, tableCube, point))
        {
          result = true;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Bepaalt of een rechthoek een Excel tabel intersecteert.
    /// </summary>
    /// <param name="owner">Property bag waarin de verschillende objecten zitten.</param>
    /// <param name="executionOptions">The executionOptions<see cref="ExecutionOptions"/></param>
    /// <param name="modelCache">The modelCache<see cref="ModelCache"/></param>
    /// <param name="workbook">The workbook<see cref="Workbook"/></param>
    /// <param name="cube">The cube<see cref="Cube"/></param>
    /// <param name="tables">The tables<see cref="ListObject[]"/></param>
    /// <returns>Of er intersectie is.</returns>
    public bool IntersectsWithExcelTables(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, Workbook workbook, Cube cube, out ListObject[] tables)
    {
      bool result = false;

      // Unlike the point variant, this method checks no arguments; the worksheet comes from the
      // cube's MinPoint alone.
      Worksheet worksheet = GetWorksheetFromPoint(owner, executionOptions, modelCache, workbook, cube.MinPoint);

      List<ListObject> assemblyLineCandidates = new List<ListObject>();

      foreach (ListObject listObject in worksheet.ListObjects)
      {
        Range listRange = listObject.Range;

        // The cube's lower Z flattens every table cube into that single layer.
        long z1 = cube.MinPoint.Z;

        Cube tableCube = new Cube(
          Convert.ToInt64(listRange.Column),
          Convert.ToInt64(listRange.Row),
          z1,
          Convert.ToInt64(listRange.Column) + Convert.ToInt64(listRange.Columns.Count),
          Convert.ToInt64(listRange.Row) + Convert.ToInt64(listRange.Rows.Count),
          z1);

        // The loop breaks at the first overlapping table, so tables holds at most one entry even
        // when the cube overlaps several.
        if (Intersects(owner, executionOptions, tableCube, cube))
        {
          result = true;

          assemblyLineCandidates.Add(listObject);

          break;
        }
      }

      // The out array is always assigned and is empty, not null, when nothing intersects.
      tables = assemblyLineCandidates.ToArray();

      return result;
    }

    /// <summary>
    /// Deletes an Excel range while returning potential problems.
    /// </summary>
    /// <param name="owner">The owner<see cref="GlobalState"/></param>
    /// <param name="executionOptions">The executionOptions<see cref="ExecutionOptions"/></param>
    /// <param name="excelRange">The excelRange<see cref="Range"/></param>
    /// <param name="deleteConfiguration">The deleteConfiguration<see cref="XlDeleteShiftDirection"/></param>
    private void DeleteExcelRangeWithProblemReporting(
      GlobalState owner, 
      ExecutionOptions executionOptions,  
      Range excelRange,
      XlDeleteShiftDirection deleteConfiguration)
    {
      // The null check sits outside the try, so a missing range raises a system exception rather
      // than a validation error.
      if (excelRange == null)
      {
        throw new DraritixSystemException(
          owner, executionOptions, 
          "itgenuty435", "The Excel range to delete is missing.");
      }

      // https://stackoverflow.com/questions/16370203/error-when-deleting-a-range-in-excel-via-microsoft-office-interop/48314066
      try
      {
        // Only COMException is translated; any other exception from Delete propagates unchanged.
        excelRange.Delete(deleteConfiguration);
      }
      catch (System.Runtime.InteropServices.COMException cex)
      {
        // The message embeds a label built from the same range that failed, plus a shared hint
        // text, and the COM exception is kept as the inner exception.
        throw new ValidationException(
          owner, executionOptions, 
          "itgenuty436",
          DataContext.Current.Translations.fenladex_control_delete_excel_range_failed_par1.FormatSafe(ConvertExcelRangeToLabel(owner, executionOptions, excelRange, true)),
          DataContext.Current.Translations.fenladex_control_excel_range_action_failed_hint,
          innerException: cex);
      }
    }

    /// <summary>
    /// Voegt een Excel range in met foutafhandeling.
    /// </summary>
    /// <param name="owner">The owner<see cref="GlobalState"/></param>
    /// <param name="executionOptions">The executionOptions<see cref="ExecutionOptions"/></param>
    /// <param name="excelRange">The excelRange<see cref="Range"/></param>
    /// <param name="insertConfiguration">The insertConfiguration<see cref="XlInsertShiftDirection"/></param>
    private void InsertExcelRangeWithProblemReporting(
      GlobalState owner, 
      ExecutionOptions executionOptions,  
      Range excelRange,
      XlInsertShiftDirection insertConfiguration)
    {
      // As with deletion, a null range is treated as a system error before Excel is called.
      if (excelRange == null)
      {
        throw new DraritixSystemException(
          owner, executionOptions,
          "itgenuty437", "The Excel range to insert is missing.");
      }

      try
      {
        // The shift direction decides whether neighbouring cells move down or right to make room.
        excelRange.Insert(insertConfiguration);
      }
      catch (System.Runtime.InteropServices.COMException cex)
      {
        // This mirrors the delete helper but uses the insert-specific translation, with the same
        // hint and inner exception.
        throw new ValidationException(
          owner, executionOptions, "itgenuty438",
          DataContext.Current.Translations.fenladex_control_insert_excel_range_failed_par1.FormatSafe(ConvertExcelRangeToLabel(owner, executionOptions, excelRange, true)),
          DataContext.Current.Translations.fenladex_control_excel_range_action_failed_hint,
          innerException: cex);
      }
    }

#endregion
  }
}
