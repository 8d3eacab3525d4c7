/*
 * Maps a block's logical columns and rows onto cube coordinates, and runs workbook chores in
 * Excel. The four coordinate methods share one pattern. DraaiLinksThenBoven reads columns from X
 * and rows from Y directly. DraaiBovenThenLinks picks the cube axis from the block's repeat-along
 * setting and counts from MinPoint or MaxPoint by direction. Any unmatched case, and
 * DraaiLinksThenBoven in the name lookup, yields -1. PublishToNewWorkbook saves the open workbook
 * under a chosen name, strips system sheets and unwanted content from that copy, closes it and
 * reopens the original file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;
using Helpers.Conversions;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.ExcelAddIn;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// The business logic for Excel.
  /// </summary>
  public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
  {
    /// <summary>
    /// Returns the cube coordinate where the block's columns start. Under DraaiBovenThenLinks,
    /// direction Up starts at MinPoint on the chosen axis and any other direction starts at
    /// MaxPoint. For example, Columns with direction Down and a Y range of 3..7 gives 7. An unknown
    /// turning method or repeat axis returns -1 instead of throwing, so callers have to test for
    /// it.
    /// </summary>
    public long GetFirstColumnOfBlock(iea_blocks_v block, eca_column_expressionCache expressionCache, Cube cube)
    {
      long firstX;

      switch (expressionCache.DraaiMethode)
      {
        // Columns always lie on X under this method, whatever the block's repeat settings say.
        case TurningMethod.DraaiLinksThenBoven:
          {
            firstX = cube.MinPoint.X;

            break;
          }

        case TurningMethod.DraaiBovenThenLinks:
          {
            switch (block.blk_repeat_columns_along)
            {
              case iea_blocks_vBlk_repeat_columns_along.Rows:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    firstX = cube.MinPoint.X;
                  }
                  else
                  {
                    firstX = cube.MaxPoint.X;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Columns:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    firstX = cube.MinPoint.Y;
                  }
                  else
                  {
                    firstX = cube.MaxPoint.Y;
                  }
                  break;
                }


              case iea_blocks_vBlk_repeat_columns_along.Tabs:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    firstX = cube.MinPoint.Z;
                  }
                  else
                  {
                    firstX = cube.MaxPoint.Z;
                  }
                  break;
                }

              // Any repeat-along value besides Rows, Columns or Tabs falls back to the -1
              // sentinel.
              default:
                {
                  firstX = -1;
                }
                break;
            }

            break;
          }

        default:
          {
            firstX = -1;
          }
          break;
      }

      return firstX;
    }

    /// <summary>
    /// Mirror of GetFirstColumnOfBlock: direction Up ends at MaxPoint and any other direction ends
    /// at MinPoint. For example, Rows with Up and an X range of 2..5 gives 5, while the first
    /// column is 2. Unmatched settings return -1.
    /// </summary>
    public long GetLastColumnOfBlock(iea_blocks_v block, eca_column_expressionCache expressionCache, Cube cube)
    {
      long lastX;

      switch (expressionCache.DraaiMethode)
      {
        case TurningMethod.DraaiLinksThenBoven:
          {
            lastX = cube.MaxPoint.X;

            break;
          }

        case TurningMethod.DraaiBovenThenLinks:
          {
            switch (block.blk_repeat_columns_along)
            {
              case iea_blocks_vBlk_repeat_columns_along.Rows:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    lastX = cube.MaxPoint.X;
                  }
                  else
                  {
                    lastX = cube.MinPoint.X;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Columns:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    lastX = cube.MaxPoint.Y;
                  }
                  else
                  {
                    lastX = cube.MinPoint.Y;
                  }
                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Tabs:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    lastX = cube.MaxPoint.Z;
                  }
                  else
                  {
                    lastX = cube.MinPoint.Z;
                  }
                  break;
                }

              default:
                {
                  lastX = -1;
                }
                break;
            }

            break;
          }

        default:
          {
            lastX = -1;
          }
          break;
      }

      return lastX;
    }

    /// <summary>
    /// Turns a field name into its cube coordinate, treating the field's fid_sorting_order as a
    /// one-based position counted from the block's first column. For example, Up with MinPoint.X 4
    /// and sorting order 3 gives 4 + 3 - 1 = 6. Any other direction with MaxPoint.X 10 gives 10 - 3
    /// + 1 = 8. Sorting order 1 therefore lands on the value GetFirstColumnOfBlock returns. Only
    /// DraaiBovenThenLinks is handled; every other turning method returns -1 without looking up the
    /// field.
    /// </summary>
    public long GetIdOfColumnWithinBlockFromName(eca_column_expressionCache expressionCache, iea_blocks_v block, List<iea_fields_v> fields, ResultSet result, string columnName, Cube cube)
    {
      long nextColumnOffset;

      switch (expressionCache.DraaiMethode)
      {
        case TurningMethod.DraaiBovenThenLinks:
          {
            // Exact, case-sensitive name match; if several fields share the name, the first in
            // list order wins.
            iea_fields_v field = fields.Where(f => f.fid_name == columnName).FirstOrDefault();

            if (field == null)
            {
              // A name that is not among the block's fields is an error rather than a -1, with the
              // column name and block code placed into the translated message.
              throw new Exception(string.Format(DataContext.Current.Translations.fenladex_cannot_find_field_in_column_expression_for_block, columnName, block.blk_code));
            }

            switch (block.blk_repeat_columns_along)
            {
              case iea_blocks_vBlk_repeat_columns_along.Rows:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    nextColumnOffset = cube.MinPoint.X + field.fid_sorting_order - 1;
                  }
                  else
                  {
                    // Counting backwards from MaxPoint, so the +1 keeps sorting order 1 on
                    // MaxPoint itself.
                    nextColumnOffset = cube.MaxPoint.X - field.fid_sorting_order + 1;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Columns:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    nextColumnOffset = cube.MinPoint.Y + field.fid_sorting_order - 1;
                  }
                  else
                  {
                    nextColumnOffset = cube.MaxPoint.Y - field.fid_sorting_order + 1;
                  }
                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Tabs:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    nextColumnOffset = cube.MinPoint.Z + field.fid_sorting_order - 1;
                  }
                  else
                  {
                    nextColumnOffset = cube.MaxPoint.Z - field.fid_sorting_order + 1;
                  }
                  break;
                }

              default:
                {
                  nextColumnOffset = -1;
                }
                break;
            }

            break;
          }

        default:
          {
            nextColumnOffset = -1;
          }
          break;
      }

      return nextColumnOffset;
    }

    /// <summary>
    /// Converts a zero-based row offset into a cube coordinate. Rows use the block's repeat-rows
    /// settings, and here the forward direction is Down, not Up as for columns. Down adds the
    /// offset to MinPoint; any other direction subtracts it from MaxPoint. For example, Columns
    /// with Down, MinPoint.Y 5 and currentRow 2 gives 7; the reverse direction with MaxPoint.Y 9
    /// also gives 7.
    /// </summary>
    public long GetCurrentRowOfBlock(iea_blocks_v block, eca_column_expressionCache expressionCache, Cube cube, int currentRow)
    {
      long currentRowInBlock;

      switch (expressionCache.DraaiMethode)
      {
        case TurningMethod.DraaiLinksThenBoven:
          {
            // Rows are always on Y under this method, offset from the cube's lower Y bound.
            currentRowInBlock = cube.MinPoint.Y + currentRow;

            break;
          }

        case TurningMethod.DraaiBovenThenLinks:
          {
            switch (block.blk_repeat_rows_along)
            {
              case iea_blocks_vBlk_repeat_rows_along.Rows:
                {
                  if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Down)
                  {
                    currentRowInBlock = cube.MinPoint.X + currentRow;
                  }
                  else
                  {
                    currentRowInBlock = cube.MaxPoint.X - currentRow;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_rows_along.Columns:
                {
                  if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Down)
                  {
                    currentRowInBlock = cube.MinPoint.Y + currentRow;
                  }
                  else
                  {
                    currentRowInBlock = cube.MaxPoint.Y - currentRow;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_rows_along.Tabs:
                {
                  if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Down)
                  {
                    currentRowInBlock = cube.MinPoint.Z + currentRow;
                  }
                  else
                  {
                    currentRowInBlock = cube.MaxPoint.Z - currentRow;
                  }

                  break;
                }

              // Unknown repeat-rows axis gives -1, as does an unknown turning method below.
              default:
                {
                  currentRowInBlock = -1;
                }
                break;
            }

            break;
          }

        default:
          {
            currentRowInBlock = -1;
          }
          break;
      }

      return currentRowInBlock;
    }

    /// <summary>
    /// Column counterpart of GetCurrentRowOfBlock, driven by the repeat-columns settings with Up as
    /// the forward direction. With currentColumn 0 it returns the same value as
    /// GetFirstColumnOfBlock for the same inputs. For example, Tabs with a non-Up direction,
    /// MaxPoint.Z 4 and currentColumn 1 gives 3.
    /// </summary>
    public long GetCurrentColumnOfBlock(iea_blocks_v block, eca_column_expressionCache expressionCache, Cube cube, int currentColumn)
    {
      long currentColumnInBlock;

      switch (expressionCache.DraaiMethode)
      {
        case TurningMethod.DraaiLinksThenBoven:
          {
            // Columns are always on X under this method, offset from the lower X bound.
            currentColumnInBlock = cube.MinPoint.X + currentColumn;

            break;
          }

        case TurningMethod.DraaiBovenThenLinks:
          {
            switch (block.blk_repeat_columns_along)
            {
              case iea_blocks_vBlk_repeat_columns_along.Rows:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    currentColumnInBlock = cube.MinPoint.X + currentColumn;
                  }
                  else
                  {
                    currentColumnInBlock = cube.MaxPoint.X - currentColumn;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Columns:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    currentColumnInBlock = cube.MinPoint.Y + currentColumn;
                  }
                  else
                  {
                    currentColumnInBlock = cube.MaxPoint.Y - currentColumn;
                  }

                  break;
                }

              case iea_blocks_vBlk_repeat_columns_along.Tabs:
                {
                  if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Up)
                  {
                    currentColumnInBlock = cube.MinPoint.Z + currentColumn;
                  }
                  else
                  {
                    currentColumnInBlock = cube.MaxPoint.Z - currentColumn;
                  }

                  break;
                }

              default:
                {
                  currentColumnInBlock = -1;
                }
                break;
            }

            break;
          }

        default:
          {
            currentColumnInBlock = -1;
          }
          break;
      }

      return currentColumnInBlock;
    }

    /// <summary>
    /// Publish the workbook specified to a new workbook given the options.
    /// </summary>
    /// <param name="all">TRUE to transfer everything.</param>
    /// <param name="values">TRUE to transfer numerical and textual calculated values.</param>
    /// <param name="formats">TRUE to transfer formats for cells.</param>
    /// <param name="comments">TRUE to transfer comments in the file.</param>
    /// <param name="validation">TRUE to transfer validation rules.</param>
    /// <param name="documentProperties">TRUE to transfer the document properties.</param>
    /// <param name="formulas">TRUE to transfer formulas.</param>
    /// <param name="names">TRUE to transfer names.</param>
    public void PublishToNewWorkbook(Excel.Workbook sourceWorkbook, bool all, bool values, bool formats, bool comments, bool validation, bool documentProperties, bool formulas, bool names)
    {
      // Alerts are switched off so sheet deletion and Save As do not stop for confirmation
      // dialogs; the finally block switches alerts and screen updating back on.
      try
      {
        // Setup the workbook.
        //
        sourceWorkbook.Application.DisplayAlerts = false;
        sourceWorkbook.Application.ScreenUpdating = false;

        // Kept so the original file can be reopened once the published copy has been closed.
        string existingFullName = sourceWorkbook.FullName;

        // The Save As step runs only when the workbook reports a non-empty full name.
        if (!string.IsNullOrEmpty(existingFullName))
        {
          // Excel's GetSaveAsFilename only shows the dialog and returns the chosen path without
          // saving anything. It returns the boolean False when the user cancels, which is why the
          // result is compared as the string "False".
          object targetFullName = ExcelHost.Integration.ExcelApplication.GetSaveAsFilename(
            sourceWorkbook.Name,
            "Microsoft Excel (*.xlsx), *.xlsx",
            System.Reflection.Missing.Value,
            System.Reflection.Missing.Value,
            System.Reflection.Missing.Value);

          if ("False".Equals(targetFullName.ToString()))
          {
            // No file chosen.
            //
            return;
          }

          // Compared case-insensitively, as Windows paths are. Publishing onto the source path
          // would let the stripping below overwrite the original file.
          if (targetFullName.ToString().Equals(existingFullName, StringComparison.OrdinalIgnoreCase))
          {
            throw new Exception(DataContext.Current.Translations.fenladex_cannot_publish_to_same_file_error);
          }

          // After SaveAs, the open workbook is bound to the new file and the source file on disk
          // keeps its last saved state. That is why the active workbook is treated as the target
          // from here on.
          sourceWorkbook.SaveAs(targetFullName,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                Excel.XlSaveAsAccessMode.xlNoChange,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value,
                System.Reflection.Missing.Value);
        }

        Excel.Workbook targetWorkbook =
          ExcelHost.Integration.ExcelApplication.ActiveWorkbook;

        // Unprotect the target workbook.
        //
        Current.UnprotectWorkbook(targetWorkbook);

        // Remove any Draritix worksheets from the workbook, in particular the backup.
        //
        for (int w = 1; w <= targetWorkbook.Worksheets.Count; /* Do not increment. */)
        {
          // Excel worksheet collections are one-based, hence the loop starting at 1 and running up
          // to Count.
          Excel.Worksheet ews = targetWorkbook.Worksheets[w];

          // Exact, case-sensitive matches for the repository, empty and layout sheets, plus any
          // sheet whose name begins with the backup prefix.
          if (
            ews.Name.Equals(Current.RepositoryWorksheetName)
            || ews.Name.Equals(Current.EmptyWorksheetName)
            || ews.Name.Equals(Current.LayoutWorksheetDefaultName)
            || ews.Name.StartsWith(Current.RepositoryBackupWorksheetPrefix))
          {
            ews.Delete();

            // Do not increment as the next worksheet becomes the i-th worksheet.
            //
            w--;
          }

          w++;
        }

        // With all set, nothing is cleared. Otherwise each flag is independent, and a false flag
        // means that kind of content is removed from every worksheet.
        if (!all)
        {
          // Remove values, formats, comments, validation, properties, formulas.
          //
          foreach (Excel.Worksheet ws in targetWorkbook.Worksheets)
          {
            // Keeping neither values nor formulas means all cell contents go.
            if (!values && !formulas)
            {
              ws.Cells.ClearContents();
            }
            else if (!values || !formulas)
            {
              // Exactly one of values and formulas is kept here. Keeping formulas clears only
              // constant cells, so formula cells stay.
              if (formulas)
              {
                Excel.Range cells;

                try
                {
                  // SpecialCells throws when no cell of the requested type exists, so the
                  // exception is read as "nothing to clear".
                  cells = ws.Cells.SpecialCells(Excel.XlCellType.xlCellTypeConstants);
                }
                catch (Exception)
                {
                  cells = null; // Empty sheet.
                }

                if (cells != null)
                {
                  cells.ClearContents();
                }
              }
              else if (values)
              {
                // Cannot PasteSpecial when no formulas: value needs to be a formula.
                //

                // http://www.vbforums.com/showthread.php?632579-VB-equivalent-for-vba-SpecialCells&p=3885517
                Excel.Range cells;

                try
                {
                  // Keeping values without formulas: each formula cell is frozen to its current
                  // result, and constant cells stay as they are.
                  cells = ws.Cells.SpecialCells(Excel.XlCellType.xlCellTypeFormulas);
                }
                catch (Exception)
                {
                  cells = null; // Empty sheet.
                }

                if (cells != null)
                {
                  // Copying the formula cells and pasting values onto the same range replaces each
                  // formula with the value it last computed.
                  cells.Copy();
                  cells.PasteSpecial(Excel.XlPasteType.xlPasteValues, Excel.XlPasteSpecialOperation.xlPasteSpecialOperationNone, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
                }
              }
            }

            if (!formats)
            {
              // Clears every cell format on the sheet, not just those in used cells.
              ws.Cells.ClearFormats();
            }

            if (!comments)
            {
              ws.Cells.ClearComments();
            }

            if (!validation)
            {
              Excel.Range cells;

              try
              {
                // Again, the exception means the sheet has no validated cells.
                cells = ws.Cells.SpecialCells(Excel.XlCellType.xlCellTypeAllValidation);
              }
              catch (Exception)
              {
                cells = null; // Empty sheet.
              }

              if (cells != null)
              {
                cells.Validation.Delete();
              }
            }

            // Document properties belong to the workbook, so this runs once per worksheet with the
            // same result each time.
            if (!documentProperties)
            {
              foreach (Microsoft.Office.Core.DocumentProperty ep in
                (Microsoft.Office.Core.DocumentProperties)targetWorkbook.BuiltinDocumentProperties)
              {
                try
                {
                  // Each built-in property is set to an empty string.
                  ep.Value = string.Empty;
                }
                catch (Exception)
                {
                  // Typed or read-only property that cannot take an empty string; left as is.
                }
              }

              foreach (Microsoft.Office.Core.DocumentProperty ep in
                (Microsoft.Office.Core.DocumentProperties)targetWorkbook.CustomDocumentProperties)
              {
                // These assignments have no local catch. Any exception goes to the outer handler,
                // and the remaining steps, including the close and reopen, do not run.
                ep.Value = string.Empty;
              }
            }

            if (!names)
            {
              // Removes names held in the worksheet's own Names collection.
              foreach (Excel.Name n in ws.Names)
              {
                n.Delete();
              }
            }
          }

          // Remove workbook-level names
          //
          if (!names)
          {
            // Names held at workbook level are removed once, after all sheets are processed.
            foreach (Excel.Name n in targetWorkbook.Names)
            {
              n.Delete();
            }
          }
        }

        // Close the full workbook.
        //
        targetWorkbook.Close(true, System.Reflection.Missing.Value, System.Reflection.Missing.Value);

        // Reopen the original workbook.
        //
        Excel.Workbook workbookReopened = ExcelHost.Integration.ExcelApplication.Workbooks.Open(existingFullName, System.Reflection.Missing.Value,
          System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
          System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value,
          System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
      }
      catch (Exception ex)
      {
        // Any failure, including the same-file error, ends the publish at that point and goes to
        // the shared handler. Its result is not used.
        bool handled = this.HandleUnexpectedException(ex);
      }
      finally
      {
        // Runs on every exit, including the early return on a cancelled dialog, and restores the
        // settings on the application.
        ExcelHost.Integration.ExcelApplication.DisplayAlerts = true;
        ExcelHost.Integration.ExcelApplication.ScreenUpdating = true;
      }
    }

    /// <summary>
    /// Returns the active workbook's full path. It returns null when no workbook is active or when
    /// reading the path fails, with the failure passed to the shared handler first.
    /// </summary>
    public string GetCurrentOpenFile()
    {
      try
      {
        if (ExcelHost.Integration.ExcelApplication.ActiveWorkbook != null)
        {
          return ExcelHost.Integration.ExcelApplication.ActiveWorkbook.FullName;
        }

        return null;
      }
      catch (Exception ex)
      {
        bool handled = this.HandleUnexpectedException(ex);
      }

      return null;
    }

    public void SaveWorkbook(Excel.Workbook workbook)
    {
      System.Diagnostics.Trace.WriteLine("Pre-publish: saving workbook...");
      // The user sheet count is every sheet in the workbook minus the fixed number of system
      // sheets; it is only written to the trace output.
      System.Diagnostics.Trace.WriteLine(string.Format("  number of user worksheets = {0}", workbook.Sheets.Count - Current.NumberOfSystemWorksheets));

      // Saves in place under the workbook's current name and format. Unlike the other methods
      // here, exceptions are not caught in this method.
      workbook.Save();

      System.Diagnostics.Trace.WriteLine("Pre-publish: saved workbook.");
    }

    /// <summary>
    /// Unlist turns each Excel table into an ordinary cell range and keeps its data. The first
    /// failure stops all remaining tables and sheets and is passed to the shared handler.
    /// </summary>
    public void ConvertExcelTablesToRanges(Excel.Workbook workbook)
    {
      try
      {
        foreach (Excel.Worksheet ws in workbook.Worksheets)
        {
          foreach (Excel.ListObject lo in ws.ListObjects)
          {
            lo.Unlist();
          }
        }
      }
      catch (Exception ex)
      {
        bool handled = Current.HandleUnexpectedException(ex);
      }
    }

  }
}
