/*
 * Checks that an Excel workbook holds the standard empty and layout worksheets, offers to add each
 * missing one, and reports the counts. CheckWorkbookStructure stops with an error message when
 * there is no workbook or no model cache. Otherwise it runs the whole check inside one working
 * context, looks up each standard sheet through GetWorksheetByName, asks a yes/no question for
 * each absent sheet and creates it if confirmed. GetWorksheetByName turns a missing sheet into
 * null rather than an exception, so null means absent.
 */
using System;
using Draritix.Basics;
using Microsoft.Office.Interop.Excel;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control;

/// <summary>
/// General routines for control functions.
/// </summary>
public partial class Utility : UtilityBase
{
    /// <summary>
    /// Performs a check of the workbook structure.
    /// </summary>
    public void CheckWorkbookStructure(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
    {
      if (workbook == null)
      {
        GenericUIHelper.ReportMessage(
            owner
            , executionOptions
            , null
            , Data.DataContext.Current.Translations.fenladex_control_no_active_workbook_message
            , null
            , null
            , MessageType.Error
            , "itgenuty699"
            );
        return;
      }


      // The context is disposed only after the final report, so both sheet creations happen inside
      // it.
      using (SystemWorkingContext context = Current.CreateSystemWorkingContext(
        owner
        , executionOptions
        , workbook))
      {
        // Called before the model cache is requested, so it is in effect for every later step of
        // the check.
        context.PreventLockingWorkbook();

        ModelCache repositoryCache = GetModelCache(owner, executionOptions, workbook, context, true, true);

        // Without a model cache the check ends here, and no counts are reported.
        if (repositoryCache == null)
        {
          GenericUIHelper.ReportMessage(
              owner
              , executionOptions
              , null
              , Data.DataContext.Current.Translations.fenladex_control_no_model_repository_message
              , null
              , null
              , MessageType.Error
              , "itgenuty698"
              );
          return;
        }

        int countInspected = 0;
        int countInvalid = 0;

        /*
         * Add standard items.
         */
        if (GetWorksheetByName(owner, executionOptions, workbook, EmptyWorksheetName) == null)
        {
          // The result is nullable and only an explicit Yes creates the sheet; any other answer,
          // including null, leaves the sheet missing and the invalid count unchanged.
          QuestionResult? createEmptyWorksheetResult = GenericUIHelper.AskQuestionYesNo(
            owner
            , executionOptions
            , null
            , Data.DataContext.Current.Translations.fenladex_control_empty_worksheet_missing_should_add_question
            , null
            , null
            , MessageType.Warning
            , QuestionResult.Yes
            , "itgenuty696"
            );

          if (createEmptyWorksheetResult == QuestionResult.Yes)
          {
            EnsureEmptyWorksheetPresent(owner, executionOptions, context, workbook, false);
            // The invalid count therefore counts sheets that were added, not sheets that were
            // found missing.
            countInvalid++;
          }
        }

        // Counted whether or not the sheet was present, so the inspected count always reaches 2 by
        // the report.
        countInspected++;

        if (GetWorksheetByName(owner, executionOptions, workbook, LayoutWorksheetDefaultName) == null)
        {
          QuestionResult? createLayoutWorksheetResult = GenericUIHelper.AskQuestionYesNo(
            owner
            , executionOptions
            , null
            , Data.DataContext.Current.Translations.fenladex_control_layout_worksheet_missing_should_add_question
            , null
            , null
            , MessageType.Warning
            , QuestionResult.Yes
            , "itgenuty697"
            );

          if (createLayoutWorksheetResult == QuestionResult.Yes)
          {
            EnsureLayoutWorksheetPresent(owner, executionOptions, context, workbook, false);

            countInvalid++;
          }
        }

        countInspected++;

        // Example: both sheets are missing and the user accepts only the layout sheet, so the
        // message is formatted with 2 inspected and 1 invalid.
        GenericUIHelper.ReportMessage(
            owner
            , executionOptions
            , null
            , StringifyFormat.FormatSafe(Data.DataContext.Current.Translations.fenladex_control_workbook_structure_checked_message_par2, countInspected, countInvalid)
            , null
            , null
            , MessageType.Information
            , "itgenuty700"
            );
      }
    }

    private Worksheet GetWorksheetByName(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, string worksheetName)
    {
      try
      {
        // A null workbook yields null without any trace output.
        if (workbook == null)
        {
          return null;
        }

        Worksheet worksheet = null;

        try
        {
          // Indexing Worksheets by a name that is not present throws rather than returning null,
          // which is why this lookup sits in its own try block.
          worksheet = workbook?.Worksheets[worksheetName] as Worksheet;
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
          // HRESULT -2147352565.
          if (comException.ErrorCode == -2147352565)
          {
            // Only this one COM error code is treated as an expected missing sheet and logged at
            // debug level; other COM errors go to the unexpected-exception handler, and null is
            // still returned.
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring expected error when getting empty worksheet {worksheetName} which might not be present yet: {comException}", "itgenuct019", null, null, null, null, LoggingLevel.Debug);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Display COM error on getting worksheet named " + worksheetName + ".", "itgenuct020", null, worksheetName);

            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, comException);
          }
        }
        catch (System.ArgumentException argException)
        {
          // An ArgumentException is also treated as a missing sheet and logged at debug level
          // only.
          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Ignoring argumentexception when getting repository worksheet '{0}': {1}", worksheetName, argException), "itgenuct021", null, worksheetName, null, null, LoggingLevel.Debug);
        }
        catch (Exception exception)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Display error on getting worksheet named " + worksheetName + ".", "itgenuct022", null, worksheetName);

          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
        }

        return worksheet;
      }
      catch (Exception exp)
      {
        // Reached only by exceptions that escape the inner handlers; it records the worksheet name
        // in the exception data, and the bare throw keeps the original stack trace.
        exp.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-get-worksheet-name", worksheetName);
        throw;
      }
    }
  }
