/*
 * Keeps the system worksheets of an Excel workbook in place and can strip the repository out
 * again. The layout and empty worksheets are looked up by name, created when missing, and then set
 * very hidden, so the user cannot unhide them from the Excel UI. Each ensure method works inside a
 * SystemWorkingContext nested under the caller's context, and unlocks the workbook only right
 * before it changes something. Both ensure methods end in MakeWorksheetVeryHidden.
 * RemoveRepositoryWorksheet reverses the setup: it drops the repository XML property, makes the
 * layout sheet visible, deletes it, and then removes the repository settings.
 */
namespace Draritix.Producer.Control
{
  using Draritix.Basics;
  using Draritix.Producer.ConfigurationContext;
  using Draritix.Producer.Control.Properties;
  using Draritix.Producer.Data;
  using Draritix.Producer.Office.Excel;
  using Draritix.Producer.Windows.Forms;
  using Draritix.Producer.Windows.Forms.Producer;
  using Draritix.SqlParser;
  using Microsoft.Office.Interop.Excel;
  using Microsoft.Office.Tools.Ribbon;
  using Microsoft.WindowsAPICodePack.Dialogs;
  using System;
  using System.Drawing;
  using System.IO.Compression;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using System.Windows.Forms.Integration;
  using static Draritix.Producer.Control.Properties.Resources;

  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Make sure that the workbook contains the layout worksheet.
    /// </summary>
    /// <param name="owner">Originator data context.</param>
    /// <param name="executionOptions">Execution options, where <code>null</code> indicates default options.</param>
    /// <param name="systemWorkingContext">Collection of working objects.</param>
    /// <param name="workbook">Workbook to process.</param>
    /// <param name="showAlert">Whether to show an alert if the worksheet was missing.</param>
    private void EnsureLayoutWorksheetPresent(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext systemWorkingContext, Workbook workbook, Boolean showAlert)
    {
      // The caller's context is required because it becomes the parent of the nested context
      // below; a null one fails here with a system exception instead of later inside the workbook
      // calls.
      if (systemWorkingContext == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty494", "Context cannot be null.");
      }

      // The new context is also assigned back to the parameter, so every later call in this
      // method, including the unlock and MakeWorksheetVeryHidden, goes through the nested context;
      // it is disposed when the using block ends.
      using (SystemWorkingContext newSystemWorkingContext = systemWorkingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, systemWorkingContext))
      {

        // An existing sheet is kept as it is, texts included; only a missing one is created and
        // filled below.
        var layoutWorksheet = GetWorksheetByName(owner, executionOptions, workbook, Current.LayoutWorksheetDefaultName);
        if (layoutWorksheet == null)
        {
          // Unlocking happens only on this missing-sheet path, so a workbook that already has the
          // sheet is not unlocked here for an add.
          systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);

          // Add with Before and After missing and a count of 1 inserts a single new worksheet
          // before the active sheet; the cast is needed because Add returns an object.
          layoutWorksheet = (Worksheet)workbook.Worksheets.Add(Type.Missing, Type.Missing, 1, XlSheetType.xlWorksheet);
          layoutWorksheet.Name = Current.LayoutWorksheetDefaultName;
          layoutWorksheet.Tab.Color = ModelTabColor;

          // The instructions go into column A with blank rows as separators: the pre-increment
          // moves the start from 1 to row 2, and tracing the steps gives texts in rows 2, 4, 6, 8
          // to 11, 13 and 14, then 20 to 22 and 24 to 26.
          long rowIndex = 1;
          rowIndex++;
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_hidden_worksheet;

          rowIndex++;
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_this_worksheet_can_be_used;

          rowIndex++;
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_do_not_remove.ToUpper();

          rowIndex++;
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typically_you_will_create;

          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_then_you_enter_that_name;

          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_then_you_typically_select;

          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_on_every_synchronization;

          rowIndex++;
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_feel_free_to_format;

          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_you_can_change_fonts;

          // These five skips leave rows 15 to 19 empty between the general notes and the
          // upper-cased typical-use block.
          rowIndex++;
          rowIndex++;
          rowIndex++;
          rowIndex++;
          rowIndex++;

          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typical_use_put_the_code.ToUpper();
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typical_use_put_copy_the_header.ToUpper();
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typical_use_copy_the_first.ToUpper();

          rowIndex++;
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typical_etcetera_for_the_code.ToUpper();
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typical_etcetera_for_the_header.ToUpper();
          layoutWorksheet.Cells[rowIndex++, 1].Value = DataContext.Current.Translations.fenladex_control_layoutworksheet_typical_etcetera_for_the_first.ToUpper();

          // Logged at Debug level, and only when the sheet was actually added.
          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Worksheet '{0}' added.", Current.LayoutWorksheetDefaultName), "itgenuct023", naturalKey: Current.LayoutWorksheetDefaultName, loggingLevel: LoggingLevel.Debug);

          if (showAlert)
          {

            // The exception is built only to carry the alert texts and is handed to the error
            // helper instead of being thrown, so once the helper returns, the method still goes on
            // to hide the new sheet.
            var vex = new ValidationException(owner, executionOptions, "itgenuty258",
              StringifyFormat.FormatSafe(
                DataContext.Current.Translations.fenladex_control_missing_worksheet_par1,
                    ApplicationHelper.GetApplicationShortName(owner, executionOptions)
                ),
                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_worksheet_added_par1, Current.LayoutWorksheetDefaultName),
               null, null, null, false, null, null, null, null, null
            );
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false);
          }
        }

        // Runs for both a found and a newly added sheet, so a layout sheet that was made visible
        // again is re-hidden on each call.
        MakeWorksheetVeryHidden(owner, executionOptions, systemWorkingContext, workbook, layoutWorksheet);
      }
    }

    /// <summary>
    /// Make the worksheet very hidden.
    /// </summary>
    /// <param name="owner">Originator data context.</param>
    /// <param name="executionOptions">Execution options, where <code>null</code> indicates default options.</param>
    /// <param name="systemWorkingContext">Collection of working objects.</param>
    /// <param name="workbook">Workbook to process.</param>
    /// <param name="worksheet">Worksheet to make hidden for the user and not possible to unhide with UI.</param>
    private void MakeWorksheetVeryHidden(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext systemWorkingContext, Workbook workbook, Worksheet worksheet)
    {
      // Same requirement as in the callers, since the context is needed to unlock the workbook
      // before the visibility change.
      if (systemWorkingContext == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty492", "Context cannot be null.");
      }

      // A null worksheet is silently skipped rather than rejected like a null context.
      if (worksheet != null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Make worksheet very hidden.", "itgenuct024", loggingLevel: LoggingLevel.Debug);
        try
        {
          // Checking first means an already very hidden sheet causes neither an unlock nor a write
          // to Excel.
          if (worksheet.Visible != XlSheetVisibility.xlSheetVeryHidden)
          {
            systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);
            worksheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
          }
        }
        catch (COMException ex)
        {
          // Only a COMException whose error code equals this named Excel error value is swallowed,
          // leaving the sheet's visibility as it was; any other COM error is rethrown with its
          // original stack trace.
          const int COMExceptionExcelError = unchecked((int)0x800A03EC);

          if (ex.ErrorCode != COMExceptionExcelError)
          {
            throw;
          }
        }
      }
    }

    /// <summary>
    /// Make sure that the workbook contains the empty worksheet.
    /// </summary>
    /// <param name="owner">Originator data context.</param>
    /// <param name="executionOptions">Execution options, where <code>null</code> indicates default options.</param>
    /// <param name="systemWorkingContext">Collection of working objects.</param>
    /// <param name="workbook">Workbook to process.</param>
    /// <param name="showAlert">Whether to show an alert if the worksheet was missing.</param>
    private void EnsureEmptyWorksheetPresent(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext systemWorkingContext, Workbook workbook, Boolean showAlert)
    {
      if (systemWorkingContext == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty495", "Context cannot be null.");
      }

      // As in the layout method, the parameter now refers to the nested context, which is disposed
      // at the end of the block.
      using (SystemWorkingContext newSystemWorkingContext = systemWorkingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, systemWorkingContext))
      {

        // Unlike the layout sheet, this one gets no cell content, only its name and tab colour.
        var emptyWorksheet = GetWorksheetByName(owner, executionOptions, workbook, Current.EmptyWorksheetName);
        if (emptyWorksheet == null)
        {
          systemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);

          emptyWorksheet = (Worksheet)workbook.Worksheets.Add(Type.Missing, Type.Missing, 1, XlSheetType.xlWorksheet);
          emptyWorksheet.Name = Current.EmptyWorksheetName;
          emptyWorksheet.Tab.Color = ModelTabColor;

          DraritixTrace.WriteLine(owner, executionOptions, $"Empty worksheet '{Current.EmptyWorksheetName}' added.", "itgenuct025", loggingLevel: LoggingLevel.Debug);

          if (showAlert)
          {

            var vex = new ValidationException(owner, executionOptions, "itgenuty259",
              StringifyFormat.FormatSafe(
                DataContext.Current.Translations.fenladex_control_missing_worksheet_par1,
                    ApplicationHelper.GetApplicationShortName(owner, executionOptions)
                ),
                StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_worksheet_added_par1, Current.EmptyWorksheetName),
               null, null, null, false, null, null, null, null, null
            );
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, vex, false);
          }
        }

        // Runs whether the sheet was found or just added, so it ends very hidden in both cases.
        MakeWorksheetVeryHidden(owner, executionOptions, systemWorkingContext, workbook, emptyWorksheet);
      }
    }


    /// <summary>
    /// Deletes Repository from the given workbook, if it contains it.
    /// </summary>
    /// <param name="owner">Originator data context.</param>
    /// <param name="executionOptions">Execution options, where <code>null</code> indicates default options.</param>
    /// <param name="workbook">Workbook containing administration connections.</param>
    public void RemoveRepositoryWorksheet(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
    {
      // A null workbook makes the whole method do nothing, including the settings removal at the
      // end.
      if (workbook != null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Remove the repository from the workbook.", "itgenuct026", loggingLevel: LoggingLevel.Debug);
        // With no parent context passed, this context is created from the workbook alone.
        using (SystemWorkingContext newSystemWorkingContext = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, null))
        {
          // Only workbooks recognised as control models lose their property and layout sheet; any
          // other workbook goes straight to the settings removal below.
          if (IsDraritixControlModel(owner, executionOptions, workbook))
          {
            try
            {
              newSystemWorkingContext.EnsureWorkbookUnlocked(owner, executionOptions);
              newSystemWorkingContext.PreventLockingWorkbook();

              // The repository XML property is removed before the layout sheet, so a failure while
              // deleting the sheet still leaves the property gone.
              Current.RemoveXmlProperty(owner, executionOptions, workbook, "DRARITIX_REPOSITORY");

              var layoutWorksheet = GetWorksheetByName(owner, executionOptions, workbook, Current.LayoutWorksheetDefaultName);
              if (layoutWorksheet != null)
              {
                // The sheet is made visible first because Excel does not delete a very hidden
                // worksheet.
                layoutWorksheet.Visible = XlSheetVisibility.xlSheetVisible;

                layoutWorksheet.Delete();
              }
            }
            catch (Exception any)
            {
              // Failures while removing are logged at Warning level through the error helper
              // instead of propagating, so the settings removal below still runs.
              ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, any, false, null, false, level: LoggingLevel.Warning);
            }
          }
        }

        // Runs after the working context has been disposed, and also for workbooks that are not
        // control models.
        RemoveRepositorySettings(owner, executionOptions, workbook);
      }
    }


  }
}
