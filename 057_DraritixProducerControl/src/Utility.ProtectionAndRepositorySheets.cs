/*
 * Protects, unprotects, shows and hides the worksheets of an Excel workbook through COM interop,
 * based on the model loaded from the workbook's model cache. ProtectWorkbook and UnprotectWorkbook
 * decrypt the model's access password and apply it first to the workbook structure and then to
 * each worksheet, with UnprotectWorksheet doing the per-sheet unprotect. ShowRepositoryWorksheets
 * and HideRepositoryWorksheets use AllRepositorySheetNames to find the repository sheets, make
 * them visible or very hidden, and set the cache's DebugMode to true or false to match. Showing
 * first unprotects the workbook outside edit mode, because Excel does not allow sheet visibility
 * to change while the workbook structure is protected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Excel;

using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// The core utility class for all product actions.
  /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    ///   The worksheet unprotect.
    /// </summary>
    /// <param name="owner">
    ///   The owner context.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="worksheet">
    ///   The worksheet.
    /// </param>
    /// <param name="password">
    ///   The password.
    /// </param>
    public void UnprotectWorksheet(GlobalState owner, ExecutionOptions executionOptions, Worksheet worksheet, string password = null)
    {
      // Only sheets whose Visible is exactly xlSheetVisible are handled; hidden and very hidden
      // sheets are skipped with a trace, so a caller must make a sheet visible before it can be
      // unprotected here, as UnprotectWorkbook does for the layout sheet.
      if (worksheet.Visible == XlSheetVisibility.xlSheetVisible)
      {
        // The start time is taken before Protection is read, so the logged duration covers both
        // the check and any Unprotect call.
        var now = DateTime.UtcNow;
        
        var protection = worksheet.Protection;

        bool allBool = true;

        // A sheet counts as already unprotected only when all eleven Allow flags read here are
        // true; if any one is false, for example AllowSorting alone, Unprotect is called.
        bool hasAllFormatting =
          protection.AllowFormattingCells == allBool
          && protection.AllowFormattingColumns == allBool
          && protection.AllowFormattingRows == allBool
          && protection.AllowInsertingColumns == allBool
          && protection.AllowInsertingRows == allBool
          && protection.AllowInsertingHyperlinks == allBool
          && protection.AllowDeletingColumns == allBool
          && protection.AllowDeletingRows == allBool
          && protection.AllowSorting == allBool
          && protection.AllowFiltering == allBool
          && protection.AllowUsingPivotTables == allBool;

        if (!hasAllFormatting)
        {
          try
          {
            // A COMException from Unprotect is rethrown below as a ValidationException that names
            // the sheet and keeps the original exception as its inner exception.
            worksheet.Unprotect(password);

            var durationPasswordBlockSave = DateTime.UtcNow - now;

            // The raw millisecond double is passed as durationMs, while the message shows it with
            // the N0 format, which has no decimals.
            var passwordBlockSaveMs = durationPasswordBlockSave.TotalMilliseconds;

            DraritixTrace.WriteLine(
              owner
              , executionOptions
              , StringifyFormat.FormatSafe("Unprotecting worksheet '{0}' ({1:N0} ms).", worksheet.Name, passwordBlockSaveMs)
              , "itgenuct168"
              , durationMs: passwordBlockSaveMs
            );
          }
          catch (COMException e)
          {
            throw new ValidationException(owner, executionOptions, "itgenuty647", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_cannot_unprotect_worksheet_par1, worksheet.Name), null, null, null, e);
          }
        }
        else
        {
          var durationPasswordBlockSave = DateTime.UtcNow - now;

          var passwordBlockSaveMs = durationPasswordBlockSave.TotalMilliseconds;

          DraritixTrace.WriteLine(
            owner
            , executionOptions
            , StringifyFormat.FormatSafe("Unprotecting worksheet '{0}' was not necessary; already unprotected ({1:N0} ms).", worksheet.Name, passwordBlockSaveMs)
            , "itgenuct168"
            , durationMs: passwordBlockSaveMs
          );
          return;
        }
      }
      else
      {
        // This trace carries no duration because no protection was read.
        DraritixTrace.WriteLine(
          owner
        , executionOptions
          , StringifyFormat.FormatSafe("The worksheet '{0}' is not visible, unprotection skipped.", worksheet.Name)
          , "itgenuct170"
        );
      }
    }

    /// <summary>
    /// Protects the workbook structure and every worksheet with the model's decrypted access
    /// password. A null context throws, but a null workbook or model cache makes the method return
    /// without doing anything.
    /// </summary>
    public void ProtectWorkbook(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, ModelCache modelCache, SystemWorkingContext context)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Protect workbook.", "itgenuct171");

      if (context == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty491", "Context cannot be null.");
      }

      if (workbook != null && modelCache != null)
      {
        // Without repository settings the model cannot be loaded, so protection stops with a
        // translated validation error.
        if (modelCache.Settings == null)
        {
          throw new ValidationException(owner, executionOptions, "itgenuty278", DataContext.Current.Translations.fenladex_cannot_protect_workbook_due_to_invalid_repository);
        }

        var model = ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

        Worksheet layoutWorksheet;

        try
        {
          // The layout sheet is made very hidden before the model flag and privilege checks. It
          // therefore ends up hidden even when the method returns below without protecting
          // anything.
          layoutWorksheet = GetWorksheetByName(owner, executionOptions, workbook, LayoutWorksheetDefaultName);
          
          MakeWorksheetVeryHidden(owner, executionOptions, context, workbook, layoutWorksheet);
        }
        catch (Exception e)
        {
          // A failure to find or hide the layout sheet is passed to the error helper rather than
          // ending the method at this point.
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
        }

        // No protection if allowed.
        //
        if (model.mdl_allow_changes_outside_blocks_flag)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Do not protect workbook and worksheet since the model allows changes outside blocks.", "itgenuct172");
          return;
        }

        // No protection if user is not authorized.
        //
        if (!Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_use_model_security"))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Do not protect workbook and worksheet since model security is not available."
            , "itgenuct173", level: LoggingLevel.Warning);

          return;
        }

        // The same decrypted value is used for the structure and for every sheet.
        // UnprotectWorkbook decrypts the same model field, so the two methods use matching
        // passwords.
        var passwordBlockSave = Current.DecryptString(owner, executionOptions, model.mdl_password_access);

        if (string.IsNullOrEmpty(passwordBlockSave))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Protect workbook with empty password for access.", "itgenuct174");
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Protect workbook with non-empty password.", "itgenuct175");
        }

        // Protect runs when the structure is unprotected or window protection is on. Either way
        // the call leaves the structure protected and the windows unprotected. A workbook that
        // already has the structure protected and the windows unprotected is left as it is.
        if (!workbook.ProtectStructure || workbook.ProtectWindows)
        {
          ((_Workbook) workbook).Protect(passwordBlockSave, Structure: true, Windows: false);
        }

        // Every worksheet is passed on here, including the very hidden layout and repository
        // sheets.
        foreach (Worksheet w in workbook.Worksheets)
        {
          if (string.IsNullOrEmpty(passwordBlockSave))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Protect worksheet '{w.Name}' with empty password for access.", "itgenuct176");
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Protect worksheet '{w.Name}' with non-empty password.", "itgenuct177");
          }

          ProtectWorksheet(owner, executionOptions, w, passwordBlockSave);
        }
      }
    }

    /// <summary>
    /// Unprotects the specified workbook.
    /// </summary>
    /// <param name="owner">
    ///   The owner context.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="workbook">
    ///   The workbook.
    /// </param>
    public void UnprotectWorkbook(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Unprotect workbook."
        , "itgenuct178");

      if (workbook != null)
      {
        // If no model cache is found for the workbook, the method does nothing.
        var modelCache = GetModelCache(owner, executionOptions, workbook, null, true, true);

        if (modelCache != null)
        {
          // Missing settings are fatal only when the structure is protected. Otherwise GetModel
          // receives null settings, and a null model ends the method with a warning.
          if (modelCache.Settings == null && workbook.ProtectStructure)
          {
            throw new ValidationException(owner, executionOptions, "itgenuty279", DataContext.Current.Translations.fenladex_cannot_unprotect_workbook_due_to_invalid_repository);
          }

          var model = ModelRepository.GetModel(owner, executionOptions, modelCache.Settings);

          if (model == null)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignoring unprotecting since the workbook is invalid."
              , "itgenuct179", level: LoggingLevel.Warning);
            return;
          }

          var passwordBlockSave = Current.DecryptString(owner, executionOptions, model.mdl_password_access);

          // The workbook is unprotected before its sheets. The password comes from the same model
          // field that ProtectWorkbook used.
          if (workbook.ProtectStructure || workbook.ProtectWindows)
          {
            ((_Workbook)workbook).Unprotect(passwordBlockSave);
          }

          // UnprotectWorksheet skips sheets that are not visible, so the very hidden layout sheet
          // is left out of this loop and handled separately below.
          foreach (Worksheet worksheet in workbook.Worksheets)
          {
            UnprotectWorksheet(owner, executionOptions, worksheet, passwordBlockSave);
          }

          try
          {
            Worksheet worksheet = GetWorksheetByName(owner, executionOptions, workbook, LayoutWorksheetDefaultName);

            if (worksheet != null)
            {
              // The sheet must be visible before UnprotectWorksheet is called, because that method
              // skips sheets that are not visible.
              worksheet.Visible = XlSheetVisibility.xlSheetVisible;

              UnprotectWorksheet(owner, executionOptions, worksheet, passwordBlockSave);

              DraritixTrace.WriteLine(owner, executionOptions, $"Set layout worksheet visible '{worksheet.Name}'."
                , "itgenuct180");
            }
          }
          catch (Exception e)
          {
            // A failure on the layout sheet does not undo the unprotection of the workbook and
            // sheets already done above.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, false);
          }
        }
      }
    }

    /// <summary>Shows the repository workbooks in Excel terms, not in the lists we maintain.</summary>
    /// <param name="owner">
    ///   The context.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="workbook">
    ///   The workbook.
    /// </param>
    public void ShowRepositoryWorksheets(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
    {
      if (workbook == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty068", "Workbook cannot be null.");
      }

      // This value is the model cache, not the model, and it carries the EditMode and DebugMode
      // flags.
      var model = GetModelCache(owner, executionOptions, workbook, null, true, true);

      if (model == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty069", "Model cache cannot be null.");
      }

      // Outside edit mode the workbook is unprotected first so the sheets can be unhidden. In edit
      // mode this step is skipped.
      if (!model.EditMode)
      {
        try
        {
          UnprotectWorkbook(owner, executionOptions, workbook);
        }
        catch (Exception e)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
        }
      }

      // The names are collected into a list first, so changing visibility inside the loop does not
      // alter the set being iterated.
      foreach (string REModelRepositorySheetName in AllRepositorySheetNames(owner, executionOptions, workbook))
      {
        Worksheet worksheet = null;

        try
        {
          worksheet = GetWorksheetByName(owner, executionOptions, workbook, REModelRepositorySheetName);
        }
        catch (Exception e)
        {
          // The sheet name is attached to the exception data before the exception is reported, so
          // the report shows which repository sheet could not be found.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key"
            , REModelRepositorySheetName);

          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
        }

        // A name that produced no worksheet is skipped, and the loop moves on to the next name.
        if (worksheet != null)
        {
          worksheet.Visible = XlSheetVisibility.xlSheetVisible;
        }
      }

      // DebugMode is set after all sheets are shown. HideRepositoryWorksheets resets it to false.
      model.DebugMode = true;
    }

    /// <summary>
    /// Obtains all names of repository worksheets in the workbook.
    /// </summary>
    /// <param name="owner">
    ///   The context.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="workbook">
    ///   The workbook.
    /// </param>
    /// <returns>
    ///   All names of repository worksheets in the workbook.
    /// </returns>
    public List<string> AllRepositorySheetNames(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
    {
      // A new list is built on each call, in the workbook's sheet order, and it is empty when no
      // sheet matches.
      var result = new List<string>();

      foreach (object worksheetObject in workbook.Worksheets)
      {
        var worksheet = (Worksheet)worksheetObject;
        var name = worksheet.Name;

        // A sheet is chosen by its name alone; its contents and visibility play no part.
        if (Current.IsModelWorksheet(owner, executionOptions, name))
        {
          result.Add(name);
        }
      }

      return result;
    }

    /// <summary>Hides the repository workbooks in Excel terms, not in the lists we maintain.</summary>
    /// <param name="owner">
    ///   The context.
    /// </param>
    /// <param name="executionOptions">
    /// The execution options.
    /// </param>
    /// <param name="context">
    /// Work context related to processing in the owner site/application.
    /// </param>
    /// <param name="workbook">
    ///   The workbook.
    /// </param>
    public void HideRepositoryWorksheets(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, Workbook workbook)
    {
      if (context == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty501", "Context cannot be null.");
      }

      if (workbook == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty070", "Workbook cannot be null.");
      }

      var model = GetModelCache(owner, executionOptions, workbook, null, true, true);

      if (model == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenuty071", "Model cache cannot be null.");
      }

      // The caller's context is unlocked before it is replaced by the new context below.
      context.EnsureWorkbookUnlocked(owner, executionOptions);

      // The context parameter is reassigned to a new context built from the caller's. The using
      // block disposes that new context, and it is the one passed to MakeWorksheetVeryHidden.
      using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
      {
        foreach (string REModelRepositorySheetName in AllRepositorySheetNames(owner, executionOptions, workbook))
        {
          Worksheet worksheet = null;

          try
          {
            worksheet = GetWorksheetByName(owner, executionOptions, workbook, REModelRepositorySheetName);
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key"
              , REModelRepositorySheetName);
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, true);
          }

          if (worksheet != null)
          {
            // Very hidden sheets cannot be unhidden from Excel's own menus;
            // ShowRepositoryWorksheets makes them visible again.
            MakeWorksheetVeryHidden(owner, executionOptions, context, workbook, worksheet);
          }
        }
      }

      // This line runs only when the loop finishes without an exception escaping, so a failure
      // leaves DebugMode as it was.
      model.DebugMode = false;
    }
  }
}
