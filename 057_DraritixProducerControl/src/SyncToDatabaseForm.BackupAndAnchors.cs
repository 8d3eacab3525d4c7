/*
 * Part of the sync form that works on the open Excel workbook and on block geometry. One routine
 * sets a range's cells to ignore Excel's inconsistent-formula check. Another makes hidden backup
 * copies of each non-model worksheet in three passes: it picks backup names, then finds or creates
 * the sheets, then copies each used range. The last two methods work out a block's anchor point.
 * One reads it from the block's own start position; the other takes a corner of an anchoring
 * block's inner cube and adds the anchored block's offsets. They share the form's _workbook,
 * owner, executionOptions and _queryColumnsTables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Storage;
using Draritix.Producer.Admin;
using Draritix.Producer.BackgroundTasks;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Metadata.Xml;
using Draritix.Producer.Features;
using Draritix.Producer.Integration.SourceControl;
using Draritix.Producer.Windows.Forms;
using Draritix.SqlParser;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;
using Microsoft.WindowsAPICodePack.Dialogs;
using Size = System.Drawing.Size;
using Error = Microsoft.Office.Interop.Excel.Error;

namespace Draritix.Producer.Control
{
  public partial class SyncToDatabaseForm : AdvancedForm
  {
    /// <summary>
    /// This function removes the green warnings in excel regarding formulas that
    /// refer to different rows of columns within a table in the same worksheet.
    /// </summary>
    /// <param name="range">Range where we want no excel warnings for cells for.</param>
    /// <param name="iCounter">Number of rows considered.</param>
    private void RemoveExcelErrors(Range range, out long iCounter)
    {
      // The check types form the outer loop and the cells the inner one, so each extra entry added
      // here means another full pass over every cell in the range.
      XlErrorChecks[] xlErrorChecks = {XlErrorChecks.xlInconsistentFormula};

      // iCounter is set before any cell is touched, from GetNumberOfCellsInRange, so it holds a
      // cell count for the trace and for the caller.
      iCounter = Utility.Current.GetNumberOfCellsInRange(range);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"There are {xlErrorChecks.Length} types of Excel errors to ignore. Go through all {iCounter:N0} cells and set them to ignore formula errors.",
        "itgensdf151", rowCount: iCounter);

      // ReSharper disable twice ForCanBeConvertedToForeach
      for (int iErrorsType = 0; iErrorsType < xlErrorChecks.Length; iErrorsType++)
      {
        // Cells are read one at a time through the Excel object model, so the run time grows with
        // cell count times the number of check types.
        foreach (Range cell in range.Cells)
        {
          Error error = cell.Errors[xlErrorChecks[iErrorsType]];

          // The flag is written only when it is not already set, which skips a write on cells that
          // already ignore this check.
          if (!error.Ignore)
          {
            error.Ignore = true;
          }
        }
      }
    }

    /// <summary>
    /// Create backup sheets for precise synchronize of locally unchanged cells.
    /// </summary>
    /// <param name="owner">Database .</param>
    /// <param name="dictionaryWorksheetNameToBackupSheetName">Mapping from work sheets to backup sheets.</param>
    /// <param name="dictionaryWorksheetNameToSheet">Mapping from sheet name to sheet objects.</param>
    private void CreateBackupOfAllSheets(
      GlobalState owner,
      ExecutionOptions executionOptions,
      out Dictionary<string, string> dictionaryWorksheetNameToBackupSheetName,
      out Dictionary<string, Worksheet> dictionaryWorksheetNameToSheet)
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"Backing up sheets.",
        "itgensdf152"
      );

      // Case-insensitive keys match how Excel compares sheet names. The map takes in every sheet,
      // existing backup sheets included, so the creation pass can find a backup that is already
      // there and reuse it.
      dictionaryWorksheetNameToSheet = new Dictionary<string, Worksheet>(_workbook.Worksheets.Count, StringComparer.OrdinalIgnoreCase);

      Worksheet lastWorksheet = null;
      // Backup names are collected first and sheets are added only in the second loop, so the
      // enumeration of _workbook.Worksheets is not changed while it runs.
      Dictionary<string, string> lDictionaryToCreate = new Dictionary<string, string>(_workbook.Worksheets.Count);

      foreach (Worksheet lWorksheet in _workbook.Worksheets)
      {
        // After the loop this holds the last sheet in the enumeration; every new backup is
        // inserted after it.
        lastWorksheet = lWorksheet;

        string lSheetName = lWorksheet.Name;
        dictionaryWorksheetNameToSheet.AddSafe(owner, executionOptions, lSheetName, lWorksheet);

        // Model worksheets get no backup entry, so they are skipped by both later passes.
        if (!Utility.Current.IsModelWorksheet(owner, executionOptions, lSheetName))
        {
          // The backup name is the repository prefix followed by the original sheet name.
          string lBackupSheetName = Utility.Current.RepositoryBackupWorksheetPrefix + lSheetName;

          // Max 31 bytes acc. to Excel specification

          if (lBackupSheetName.Length > 31)
          {
            // For example, a 40-character backup name becomes its first 31 characters. If another
            // collected backup name already matches that text, the first 29 characters plus "~2"
            // are tried next, then "~3", and so on. From "~10" on, the suffix takes three
            // characters and the kept part shrinks to 28.
            string lTruncatedName = lBackupSheetName.Substring(0, 31);
            lBackupSheetName = lTruncatedName;

            // Keep truncated names distinct when long sheet names share their leading characters.
            for (int lSuffix = 2; lDictionaryToCreate.Values.Contains(lBackupSheetName, StringComparer.OrdinalIgnoreCase); lSuffix++)
            {
              string lSuffixText = "~" + lSuffix;
              lBackupSheetName = lTruncatedName.Substring(0, 31 - lSuffixText.Length) + lSuffixText;
            }
          }

          // Keyed by the original sheet name; the value is the possibly truncated backup name.
          lDictionaryToCreate.AddSafe(owner, executionOptions, lSheetName, lBackupSheetName);
        }
      }

      // Gets only the pairs whose backup sheet was found or created without error, so the fill
      // pass copies just those.
      dictionaryWorksheetNameToBackupSheetName = new Dictionary<string, string>(_workbook.Worksheets.Count);

      foreach (KeyValuePair<string, string> lKeyValuePair in lDictionaryToCreate)
      {
        string lSheetName = lKeyValuePair.Key;
        string lBackupSheetName = lKeyValuePair.Value;

        try
        {
          // Create a backup worksheet if it does not yet exist.

          if (!dictionaryWorksheetNameToSheet.TryGetValue(lBackupSheetName, out Worksheet backupWorksheet))
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Add hidden worksheet '{lBackupSheetName}' as backup after last work sheet.",
              "itgensdf153"
            );

            // The new sheet goes after lastWorksheet, which is not moved on, so each later backup
            // is placed right after the original last sheet. The new sheet is read back as
            // ActiveSheet because Excel makes an added sheet the active one.
            _workbook.Worksheets.Add(Type.Missing, lastWorksheet, Type.Missing, Type.Missing);
             backupWorksheet = _workbook.ActiveSheet;

            // Only hide the first time.
            try
            {
              // Hiding, renaming and colouring happen in one block. If any step fails, the new
              // sheet is deleted before rethrowing, so no half-set-up sheet with a default name is
              // left behind.
              backupWorksheet.Visible = XlSheetVisibility.xlSheetHidden;
              backupWorksheet.Name = lBackupSheetName;
              backupWorksheet.Tab.Color = 17;

              // Remember it for when we have to add sheets to the backup.

              dictionaryWorksheetNameToSheet[lBackupSheetName] = backupWorksheet;
            }
            catch (Exception E)
            {
              // The "hide" phase tag stays on this exception, which then becomes the inner
              // exception of the wrapper thrown below.
              E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-phase", "hide");

              backupWorksheet.Delete();

              throw;
            }
          }
          else
          {
            // An existing backup sheet is kept as it is here; the fill pass later copies the
            // source range onto it.
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"The backup worksheet '{lBackupSheetName}' does not have to be added.",
              "itgensdf154"
            );
          }

          // Added only after the backup sheet is known to exist, so the fill pass never looks up a
          // sheet that was not created.
          dictionaryWorksheetNameToBackupSheetName.AddSafe(owner, executionOptions, lSheetName, lBackupSheetName);
        }
        catch (Exception E)
        {
          // Any failure in this pass, including the rethrow from the hide step, is wrapped in a
          // system exception that carries the backup name.
          E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-sheet-name", lBackupSheetName);

          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensdf055",
            $"Could not add the worksheet '{lBackupSheetName}' after the last worksheet.",
            innerException: E
          );
        }
      }

      // Fill pass: copies each mapped sheet's used range onto its backup at the same cell address.
      foreach (KeyValuePair<string, string> lKeyValuePair in dictionaryWorksheetNameToBackupSheetName)
      {
        // Declared outside the try so the catch below can attach it even when the failure happens
        // later.
        string lRange = null;

        try
        {
          // The full-sheet span from MinCellName to MaxCellName; it is only used as diagnostic
          // data in the catch.
          lRange = StringifyFormat.FormatSafe("{0}:{1}", Utility.Current.MinCellName, Utility.Current.MaxCellName);

          string lSheetName = lKeyValuePair.Key;
          string lBackupSheetName = lKeyValuePair.Value;

          // Both lookups should succeed, since the earlier passes put every source and backup
          // sheet into this map. These checks turn a broken mapping into a named error instead of
          // a KeyNotFoundException.
          if (!dictionaryWorksheetNameToSheet.ContainsKey(lSheetName))
          {
            throw new DraritixSystemException(
              owner, executionOptions, "itgensdf059",
              "The worksheet '" + lSheetName + "' must be known as a mapped worksheet."
            );
          }

          if (!dictionaryWorksheetNameToSheet.ContainsKey(lBackupSheetName))
          {
            throw new DraritixSystemException(
              owner, executionOptions, "itgensdf060",
              "The backup worksheet '" + lBackupSheetName + "' must be known as a mapped worksheet."
            );
          }

          Worksheet lFromSheet = dictionaryWorksheetNameToSheet[lSheetName];
          Worksheet lToSheet = dictionaryWorksheetNameToSheet[lBackupSheetName];

          // Copy value, formating and formulas from FromSheet to ToSheet
          Range lFromRange = lFromSheet.UsedRange;
          // The label leaves out the sheet name so the same address can be applied to the backup.
          // If the source used range is B2:D10, the target is B2:D10 on the backup sheet, which
          // keeps cell positions aligned for the later comparison.
          var lRange2 = Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, lFromRange, includeWorksheetName: false);
          Range lToRange = Utility.Current.GetExcelRangeWithinWorksheet(owner, executionOptions, lToSheet,
            lRange2);

          int lColumnCount = lFromRange.Columns.Count;
          long lRowCount = lFromRange.Rows.Count;

          // The product is kept as a long because large sheets can multiply into very big cell
          // counts.
          long lCellCount = (long) lColumnCount * lRowCount;

          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Copy sheet '{lKeyValuePair.Key}' from '{lRange2}' to backup sheet '{lKeyValuePair.Value}' as '{lRange2}' ({lCellCount:N0} cells).",
            "itgensdf155",
            rowCount: lCellCount);

          // Above ten million cells the copy still runs, with only a warning, unless the shape
          // check below rejects it.
          if (lCellCount > 10000000)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Warning, copying can take a long time. Typically 1 second per 1 million cells.",
              "itgensdf156",
              loggingLevel: LoggingLevel.Warning);

            // Rejected only when both sides exceed 400. For example, 600 columns by 20,000 rows
            // (12,000,000 cells) throws, while 250 columns by 50,000 rows (12,500,000 cells) only
            // warns and is copied.
            if (lColumnCount>400 && lRowCount > 400L)
            {
              // A validation exception, not a system error, so the translated message and hint
              // name the sheet and the range to reduce.
              ValidationException validationException = new ValidationException(
                owner,
                executionOptions,
                "itgensdf075",
                DataContext.Current.Translations.fenladex_sdf075_message_par1.FormatSafe(lKeyValuePair.Key),
                DataContext.Current.Translations.fenladex_sdf075_hint_par1.FormatSafe(lRange2),
                null,
                lKeyValuePair.Key);
              // The sizes, range and both sheet names go into the exception data for diagnosis.
              validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-column-count", lColumnCount);
              validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-row-count", lRowCount);
              validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-cell-count", lCellCount);
              validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-source-range", lRange2);
              validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-worksheet-original", lSheetName);
              validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-worksheet-backup", lBackupSheetName);

              throw validationException;
            }
          }

          // Copies values, formatting and formulas from the source used range to the same address
          // on the backup.
          Utility.Current.CopyRange(owner, executionOptions, lFromRange, lToRange);
        }
        catch (Exception E)
        {
          // Every fill failure, including the validation exception above, is tagged with phase
          // "fill", both sheet names and the full-range label. It is then rethrown unchanged so
          // its type and stack stay intact.
          E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-phase", "fill");
          E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-source-sheet-index", lKeyValuePair.Key);
          E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-destination-sheet-index", lKeyValuePair.Value);
          E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-create-backup-full-range", lRange);

          throw;
        }
      }
    }

    /// <summary>
    /// Reads an absolute anchor from the block's start position. All three coordinates are checked
    /// before any is copied, and each missing one throws its own system exception.
    /// </summary>
    private Point3d GetAnchorPointFromBlock(
      iea_blocks_v ieaBlock)
    {
      Point3d anchorPoint = new Point3d();

      if (!ieaBlock.blk_start_position_x.HasValue)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensdf017",
          "Block start X is missing."
        );
      }

      if (!ieaBlock.blk_start_position_y.HasValue)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensdf018",
          "Block start Y is missing."
        );
      }

      if (!ieaBlock.blk_start_position_z.HasValue)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensdf019",
          "Block start Z is missing."
        );
      }
      
      anchorPoint.X = ieaBlock.blk_start_position_x.Value;
      anchorPoint.Y = ieaBlock.blk_start_position_y.Value;
      anchorPoint.Z = ieaBlock.blk_start_position_z.Value;

      return anchorPoint;
    }

    /// <summary>
    /// Works out an anchored block's position from the current inner cube of the anchoring block
    /// plus the anchored block's offsets, picking the corner from blk_anchor_to_corner.
    /// </summary>
    private Point3d GetAnchorPointRelativeToBlock(
      iea_blocks_v anchoringBlock,
      iea_blocks_v anchoredBlock)
    {
      // Both null checks come before the try, so the catch below can read fields of either block
      // without meeting a null from these arguments.
      if (anchoringBlock == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensdf076",
          "Missing anchoring block."
        );
      }

      if (anchoredBlock == null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensdf077",
          "Missing anchored block."
        );
      }

      try
      {
        Point3d anchorPoint = new Point3d();

        // When _queryColumnsTables does not contain the anchored block's code, the method raises a
        // ValidationException rather than a system error. Its sub-kind pairs code and download
        // order of both blocks.
        if (!_queryColumnsTables.Contains(anchoredBlock.blk_code))
        {
          string lMessage_1 =
            DataContext.Current.Translations.fenladex_control_anchoring_block_not_yet_downloaded_message_par2.FormatSafe(
              GetBlockTitle(anchoringBlock),
              GetBlockTitle(anchoredBlock));

          // For example, anchoring block "A" with download order 1 and anchored block "B" with
          // order 3 give the sub-kind "A-1 / B-3".
          string lSubKind =
            $"{anchoringBlock.blk_code}-{anchoringBlock.blk_download_order} / {anchoredBlock.blk_code}-{anchoredBlock.blk_download_order}";

          throw new ValidationException(owner, executionOptions, "itgensdf038", lMessage_1, DataContext.Current.Translations.fenladex_control_anchoring_block_not_yet_downloaded_kind_request, null, lSubKind);
        }
        else
        {
          // The six current bounds of the anchoring block and the three offsets of the anchored
          // block must all be present; each missing value throws its own system exception before
          // any arithmetic runs.
          if (!anchoringBlock.blk_current_min_x.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf020",
              "Anchored block current minimum X is missing."
            );
          }

          if (!anchoringBlock.blk_current_min_y.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf021",
              "Anchored block current minimum Y is missing."
            );
          }

          if (!anchoringBlock.blk_current_min_z.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf022",
              "Anchored block current miimumn Z is missing."
            );
          }

          if (!anchoringBlock.blk_current_max_x.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf023",
              "Anchored block current maximum X is missing."
            );
          }

          if (!anchoringBlock.blk_current_max_y.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf024",
              "Anchored block current maximum Y is missing."
            );
          }

          if (!anchoringBlock.blk_current_max_z.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf025",
              "Anchored block current maximum Z is missing."
            );
          }

          if (!anchoredBlock.blk_anchor_offset_x.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf026",
              "Block anchor offset X is missing."
            );
          }

          if (!anchoredBlock.blk_anchor_offset_y.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf027",
              "Block anchor offset Y is missing."
            );
          }

          if (!anchoredBlock.blk_anchor_offset_z.HasValue)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensdf028",
              "Block anchor offset Z is missing."
            );
          }

          // The cube is built from the anchoring block, and its min and max points set the corner
          // positions used in the switch.
          Cube blockCurrentInnerCube =
            Utility.Current.GetInnerBorderFromBlock(owner, executionOptions, anchoringBlock);

          // Avoid negative dimensions.

          blockCurrentInnerCube = blockCurrentInnerCube.GetCubeWithAllAxisAtLeastOne(owner, executionOptions);

          // Left takes X from MinPoint and Right from MaxPoint, Bottom takes Y from MinPoint and
          // Top from MaxPoint, and Front takes Z from MaxPoint and Back from MinPoint. For
          // example, with inner cube min (0,0,0), max (10,5,4) and offsets (1,0,2),
          // BottomRightFront gives X=10+1=11, Y=0+0=0, Z=4+2=6.
          switch (anchoredBlock.blk_anchor_to_corner)
          {
            case iea_blocks_vBlk_anchor_to_corner.BottomLeftFront:
            {
              anchorPoint.X = blockCurrentInnerCube.MinPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MinPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MaxPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.BottomLeftBack:
            {
              anchorPoint.X = blockCurrentInnerCube.MinPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MinPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MinPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.BottomRightFront:
            {
              anchorPoint.X = blockCurrentInnerCube.MaxPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MinPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MaxPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.BottomRightBack:
            {
              anchorPoint.X = blockCurrentInnerCube.MaxPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MinPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MinPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.TopLeftFront:
            {
              anchorPoint.X = blockCurrentInnerCube.MinPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MaxPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MaxPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.TopLeftBack:
            {
              anchorPoint.X = blockCurrentInnerCube.MinPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MaxPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MinPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.TopRightFront:
            {
              anchorPoint.X = blockCurrentInnerCube.MaxPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MaxPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MaxPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            case iea_blocks_vBlk_anchor_to_corner.TopRightBack:
            {
              anchorPoint.X = blockCurrentInnerCube.MaxPoint.X + anchoredBlock.blk_anchor_offset_x.Value;
              anchorPoint.Y = blockCurrentInnerCube.MaxPoint.Y + anchoredBlock.blk_anchor_offset_y.Value;
              anchorPoint.Z = blockCurrentInnerCube.MinPoint.Z + anchoredBlock.blk_anchor_offset_z.Value;

              break;
            }

            // Any corner value outside the eight listed cases throws rather than returning an
            // origin point.
            default:
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgensdf069",
                $"Anchor to corner position '{anchoredBlock.blk_anchor_to_corner}' unknown."
              );
            }
            }

          return anchorPoint;
        }
      }
      catch (Exception E)
      {
        // Codes and download orders of both blocks are attached to any exception, the validation
        // one included, before it is rethrown with its stack kept.
        E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-start-anchored-anchored-block-code", anchoredBlock.blk_code);
        E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-start-anchored-anchored-block-download-order", anchoredBlock.blk_download_order);
        E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-start-anchored-anchored-block-code", anchoringBlock.blk_code);
        E.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-start-anchored-anchored-block-download-order", anchoringBlock.blk_download_order);

        throw;
      }
    }
  }
}
