/*
 * Switches Excel workbooks between a locked state and an editable state, and shows or hides the
 * repository sheets for debugging. Each method first looks up the workbook's model cache and does
 * nothing when there is none. ProtectWorkbook and UnprotectWorkbook read the password from the
 * model found through the cache settings, and they flip the cache's EditMode flag. The show and
 * hide methods call them around their visibility changes, and they set the cache's DebugMode flag.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;

namespace Draritix.Producer.Control
{
    public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        public void ProtectWorkbook(Workbook workbook)
        {
            var cache = Current.GetModelCache(workbook);

            if (cache != null)
            {
                if (cache.Settings == null)
                {
                    // A cache without settings has no model to supply a password, so protection
                    // stops here rather than locking with an unknown password.
                    throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_protect_workbook_due_to_invalid_repository);
                }

                var iea_models_v = Current.GetModel(cache.Settings);

                // EditMode is cleared before any sheet changes, so it stays false even if a later
                // Excel call throws.
                cache.EditMode = false;

                try
                {
                    // Looking up a missing sheet name throws, and the empty catch treats that as
                    // having no layout sheet.
                    var layoutWorksheet = workbook.Worksheets[Current.LayoutWorksheetDefaultName] as Worksheet;

                    if (layoutWorksheet != null)
                    {
                        // The layout sheet is hidden before the protection loop below, which only
                        // touches visible sheets, so it is left unprotected.
                        layoutWorksheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                    
                        System.Diagnostics.Trace.WriteLine("Set worksheet '" + layoutWorksheet.Name + "' to very hidden.", "ProtectWorkbook");
                    }
                }
                catch (Exception ex)
                {
                }
                    
                // Protect the workbook...
                workbook.Protect(iea_models_v.mdl_password_access, false, false);

                // ... and its visible worksheets.
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    if (worksheet.Visible == XlSheetVisibility.xlSheetVisible)
                    {
                        // The arguments after the password keep contents protection on and turn
                        // the drawing, scenario and user-interface-only options and every Allow
                        // permission off.
                        worksheet.Protect(iea_models_v.mdl_password_access, false, true, false, false, false, false, false, false, false, false, false, false, false, false, false);
                    
                        System.Diagnostics.Trace.WriteLine("Protected worksheet '" + worksheet.Name + "'.", "ProtectWorkbook");
                    }
                }
            }
        }

        public void UnprotectWorkbook(Workbook workbook)
        {
            var cache = Current.GetModelCache(workbook);

            if (cache != null)
            {
                if (cache.Settings == null)
                {
                    // Settings are only required when the structure is actually protected. An
                    // unprotected workbook without settings goes on to the model lookup below.
                    if (workbook.ProtectStructure)
                    {
                        throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_unprotect_workbook_due_to_invalid_repository);
                    }
                }

                // EditMode is set to true before unprotecting, so it reads true even if an
                // unprotect call fails.
                cache.EditMode = true;

                var iea_models_v = Current.GetModel(cache.Settings);

                // Unprotect everything.
                workbook.Unprotect(iea_models_v.mdl_password_access);

                // Worksheet
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    // Only visible sheets are unprotected, which matches the sheets that
                    // ProtectWorkbook protected.
                    if (worksheet.Visible == XlSheetVisibility.xlSheetVisible)
                    {
                        worksheet.Unprotect(iea_models_v.mdl_password_access);
                        System.Diagnostics.Trace.WriteLine("Unprotected worksheet '" + worksheet.Name + "'.", "UnprotectWorkbook");
                    }
                }
                    
                try
                {
                    var layoutWorksheet = workbook.Worksheets[Current.LayoutWorksheetDefaultName] as Worksheet; 

                    if (layoutWorksheet != null)
                    {
                        // The layout sheet is shown only after the loop, so the loop never touches
                        // it while it is hidden.
                        layoutWorksheet.Visible = XlSheetVisibility.xlSheetVisible;

                        System.Diagnostics.Trace.WriteLine("Set worksheet '" + layoutWorksheet.Name + "' to visible.", "UnprotectWorkbook");
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        public void ShowRepositoryWorksheets(Workbook workbook)
        {
            Draritix.Producer.Control.ModelCache cache = Current.GetModelCache(workbook);

            if (cache != null)
            {
                // Only a workbook that is not already in edit mode is unprotected. Any failure is
                // ignored, so the sheets are still shown.
                if (!cache.EditMode)
                {
                    try
                    {
                        Current.UnprotectWorkbook(workbook);
                    }
                    catch (Exception ex)
                    {
                    }
                }

                Worksheet worksheet = null;

                try
                {
                    worksheet = workbook.Worksheets[Current.RepositoryWorksheetName];
                }
                catch (Exception ex)
                {
                }

                if (worksheet != null)
                {
                    worksheet.Visible = XlSheetVisibility.xlSheetVisible;
                }

                try
                {
                    // If this lookup throws, worksheet still holds the repository sheet, and the
                    // block below makes that sheet visible again.
                    worksheet = workbook.Worksheets[Current.EmptyWorksheetName];
                }
                catch (Exception ex)
                {
                }

                if (worksheet != null)
                {
                    worksheet.Visible = XlSheetVisibility.xlSheetVisible;
                }

                cache.DebugMode = true;
            }
        }

        public void HideRepositoryWorksheets(Workbook workbook)
        {
            Draritix.Producer.Control.ModelCache cache = Current.GetModelCache(workbook);

            if (cache != null)
            {
                bool protectWorkbook = false;

                // The protection state is recorded before unprotecting, so it can be restored
                // below. Exceptions from the unprotect call are not caught here.
                if (Current.IsWorkbookProtected(workbook))
                {
                    protectWorkbook = true;

                    Current.UnprotectWorkbook(workbook);
                }

                Worksheet worksheet = null;

                try
                {
                    worksheet = workbook.Worksheets[Current.RepositoryWorksheetName];
                }
                catch (Exception ex)
                {
                }

                if (worksheet != null)
                {
                    // Very hidden sheets cannot be unhidden from Excel's own Unhide dialog.
                    worksheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                }

                try
                {
                    worksheet = workbook.Worksheets[Current.EmptyWorksheetName];
                }
                catch (Exception ex)
                {
                }

                if (worksheet != null)
                {
                    worksheet.Visible = XlSheetVisibility.xlSheetVeryHidden;
                }

                // UnprotectWorkbook sets EditMode to true, so once it has run and settings exist,
                // the first condition also holds. ProtectWorkbook then sets EditMode back to
                // false.
                if ((cache.Settings != null && cache.EditMode) || protectWorkbook)
                {
                    Current.ProtectWorkbook(workbook);
                }

                cache.DebugMode = false;
            }
        }
    }
}
