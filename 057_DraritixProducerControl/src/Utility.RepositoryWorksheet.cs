/*
 * Saves a workbook's model settings into its repository worksheet and reads basic repository state
 * back. SaveWorkbookRepository stamps the model with the current user, host and time, drops
 * oversized content of hooks loaded from remote, and serializes the settings. It then writes the
 * text as fixed-size chunks down one column from a configured first row and clears every cell
 * below them. The shared SystemCurrentlyWorking flag is raised during the write. Outside edit mode
 * the workbook is unprotected first, and in edit mode it is protected again afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using ExcelColumn = Microsoft.Office.Interop.Excel.Range;

namespace Draritix.Producer.Control
{
  public partial class Utility : UtilityBase
  {
    #region Repository

    /// <summary>
    /// Write the serialized settings into the cells of the repository worksheet.
    /// </summary>
    /// <param name="workbook">Workbook whose repository is saved.</param>
    public void SaveWorkbookRepository(Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      Trace.WriteLine("SaveWorkbookRepository");
      // Despite its name this holds the start time; the final trace subtracts it from DateTime.Now
      // to report elapsed milliseconds.
      DateTime timerEnd = DateTime.Now;

      // Without a repository worksheet nothing is written and only the timing trace runs.
      if (Current.HasRepositoryWorksheet(workbook))
      {
        ModelCache modelCache = Current.GetModelCache(owner, executionOptions, workbook);

        if (modelCache != null &&
            modelCache.Settings != null)
        {
          try
          {
            if (!modelCache.EditMode)
            {
              Current.UnprotectWorkbook(owner, executionOptions, workbook);
            }

            // Record who last updated the model and where.
            //
            iea_models_v infragisticsExcelModel =  ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

            // If no model is found, the update stamp is skipped but saving still continues.
            if (infragisticsExcelModel != null)
            {
              infragisticsExcelModel.mdl_last_updated_by = Current.UserNameWithDomain;
              infragisticsExcelModel.mdl_last_updated_on = Current.FullHostName;
              infragisticsExcelModel.mdl_date_last_updated = DateTime.Now;
            }

            Current.SystemCurrentlyWorking = true;

            // Don't store large content of hooks that are always loaded from remote.
            //
            foreach (iea_hooks_v hook in Current.GetHooks(modelCache.Settings))
            {
              if (hook.hok_load_always_from_remote)
              {
                if (hook.hok_content != null)
                {
                  // The limit is 31 * 1024 = 31744 characters; clearing happens before
                  // serialization, so that content is left out of the written text.
                  if (hook.hok_content.Length > 31 * 1024)
                  {
                    hook.hok_content = null;
                  }
                }
              }
            }

            using (StringWriter stringWriter = new StringWriter())
            {
              try
              {
                stringWriter.Write(modelCache.Settings.Serialize());

                // Now split into parts.
                //
                Microsoft.Office.Interop.Excel.Worksheet repositoryWorksheet = Current.GetRepositoryWorksheet(workbook);
                
                string totalText = stringWriter.ToString();

                int settingsStartRow = Current.RepositorySettingsFirstRow;

                // Each cell holds the prefix plus one chunk, so a chunk gets the maximum cell
                // length minus the prefix length.
                int maxLineSize = Current.MaxCellLength - Current.CellPreventFormulaPrefix.Length;
                
                // For example, with maxLineSize 32000 and 70000 characters, 3 rows are needed:
                // chunks of 32000, 32000 and 6000 (the last from 70000 - 2 * 32000). Exactly 64000
                // characters also gives 3 rows, and the third stays empty.
                int requiredRows = totalText.Length / maxLineSize + 1;

                // One column in a two-dimensional array lets the whole vertical range be assigned
                // in a single Value call.
                string[,] texts = new string[requiredRows, 1];

                for (int i = 0; i < requiredRows; i++)
                {
                  int lineLength = totalText.Length - i * maxLineSize;

                  int thisLength = lineLength > maxLineSize
                    ? maxLineSize
                    : lineLength;

                  // A zero length happens when the text length is an exact multiple of
                  // maxLineSize, or when the text is empty; that entry stays null and its cell is
                  // written empty.
                  if (thisLength > 0)
                  {
                    texts[i, 0] = Current.CellPreventFormulaPrefix + totalText.Substring(i * maxLineSize, thisLength);

                    Trace.WriteLine(string.Format("Index {0}: {1}", i, texts[i, 0]));
                  }
                }

                string tartCellId = Current.FormatColumnAndRowCode(Current.ModelColumn, settingsStartRow);
                string endCellId = Current.FormatColumnAndRowCode(Current.ModelColumn, settingsStartRow + requiredRows - 1);

                // All chunks are written at once, from the first settings row down to the last
                // required row.
                Current.GetExcelRangeWithinWorksheet(owner, executionOptions, repositoryWorksheet, tartCellId, endCellId).Value = texts;

                // Remove the other parts
                //
                tartCellId = Current.FormatColumnAndRowCode(Current.ModelColumn, settingsStartRow + requiredRows);
                // Clearing from the row after the last chunk down to MaxRowNumber ensures no
                // chunks from an earlier, longer text remain below.
                endCellId = Current.FormatColumnAndRowCode(Current.ModelColumn, (int)Current.MaxRowNumber);

                ExcelColumn rangeToClean = Current.GetExcelRangeWithinWorksheet(owner, executionOptions, repositoryWorksheet, tartCellId, endCellId);
                
                rangeToClean.Clear();
              }
              finally
              {
                // The flag is reset even when serializing or writing throws.
                Current.SystemCurrentlyWorking = false;
              }
            }
          }
          finally
          {
            // Errors while protecting again are swallowed, so they cannot replace an exception
            // thrown by the write.
            try
            {
              if (modelCache.EditMode)
              {
                using (var context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook)) Current.ProtectWorkbook(owner, executionOptions, workbook, modelCache, context);
              }
            }
            catch(Exception)
            {
            }
          }
        }
      }

      Trace.WriteLine(string.Format("Time spent in SaveWorkbookRepository: {0} milliseconds.", (DateTime.Now - timerEnd).TotalMilliseconds));
    }
    
    /// <summary>
    /// Retrieves the repository worksheet.
    /// </summary>
    /// <param name="workbook">Workbook to retrieve repository from.</param>
    /// <returns>Repository worksheet of <paramref name="workbook"/>.</returns>
    public Microsoft.Office.Interop.Excel.Worksheet GetRepositoryWorksheet(Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      try
      {
        // A null workbook yields null, and a failed lookup by name is caught and also yields null.
        return workbook?.Worksheets[Current.RepositoryWorksheetName];
      }
      catch (Exception)
      {
      }

      return null;
    }
    

    /// <summary>
    /// Is the version of the repository in the workbook lower than the current version of the XLModule?
    /// In such cases it is most likely necessary to run the AutoFill.
    /// </summary>
    /// <param name="workbook">Workbook to check.</param>
    /// <returns>True if the repository in <paramref name="workbook"/> is outdated, false otherwise.</returns>
    public bool IsWorkbookRepositoryOutdated(Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      // The stored repository version is compared with LATEST_REPOS_VERSION; a lower version
      // counts as outdated.
      return Current.GetWorkbookRepositoryVersion(owner, executionOptions, workbook) < LATEST_REPOS_VERSION;
    }
    
    #endregion

  }
}
