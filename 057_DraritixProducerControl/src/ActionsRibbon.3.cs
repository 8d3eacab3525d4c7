/*
 * Handles Excel workbook and worksheet events for the ribbon. Activating a workbook loads its
 * settings and, when connected, records the current open file for logging. In workbooks that have
 * a repository worksheet, a selection change updates block information and a right-click can open
 * a field value chooser. Each handler catches every exception and passes it to
 * HandleUnexpectedException with display enabled, so none escapes back into Excel's event
 * dispatch.
 */
using System;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    #region class ActionsRibbon
    /// <summary>
    ///   The Draritix Producer ribbon definitions.
    /// </summary>
    public partial class ActionsRibbon : RibbonBase
    {
        #region Event handlers.

        private void OnWorkbookActivated(Workbook workbook)
        {
            try
            {
                LoadWorkbookSettings(workbook);

                // Page logging needs a live connection, so an activation while disconnected only
                // reloads the workbook settings.
                if ( Utility.Current.IsConnected )
                {
                    // The file reported as currently open is registered as the requested page for
                    // the action procedures' logging.
                    DataContext.Current.ActionProcedures.SetRequestedPageForLogging(Utility.Current.GetCurrentOpenFile());
                }
            }
            catch (Exception exc)
            { // Generic exception handling: display always.
                Utility.Current.HandleUnexpectedException(exc, true);
            }
        }

        private void OnWorkbookLoadDefaults(Workbook workbook)
        {
            try
            {
                LoadWorkbookSettings(null);
            }
            catch (Exception exc)
            { // Generic exception handling: display always.
                Utility.Current.HandleUnexpectedException(exc, true);
            }
        }

        private void CheckRepositoryWorksheet(Workbook workbook, bool isOpening, ref bool isHandled)
        {
            try
            {
                if ( ! Utility.Current.SystemCurrentlyWorking )
                {
                    bool hasRepository = Utility.Current.HasRepositoryWorksheet(workbook);
                }
            }
            catch (Exception exc)
            { // Generic exception handling: display always.
                Utility.Current.HandleUnexpectedException(exc, true);
            }
        }

        private void OnWorksheetSelectionChange(object sh, Range target)
        {
            try
            {
                // Chart sheets and other sheets that are not a Worksheet give null here and are
                // ignored.
                Worksheet ws = sh as Worksheet;

                if (ws != null)
                {
                    // A worksheet's Parent is its workbook. Block information is updated only for
                    // workbooks with a repository worksheet, and not while the system is working.
                    if (Utility.Current.HasRepositoryWorksheet(ws.Parent) && !Utility.Current.SystemCurrentlyWorking)
                    {
                        SetBlockInformation(ws, target);
                    }
                }
            }
            catch (Exception exc)
            { // Generic exception handling: display always.
                Utility.Current.HandleUnexpectedException(exc, true);
            }
        }

        private void OnBeforeRightClick(object sh
                                       ,Microsoft.Office.Interop.Excel.Range target
                                       ,ref bool cancel
                                       )
        {
            try
            {
                Worksheet ws = sh as Worksheet;

                if ( ws != null )
                {
                    if ( Utility.Current.HasRepositoryWorksheet(ws.Parent) && !Utility.Current.SystemCurrentlyWorking ) {
                        if ( SelectedField != null ) {
                            // Only a field with a non-empty list source gets the value chooser.
                            // Otherwise Excel's normal context menu appears.
                            if (!string.IsNullOrEmpty(SelectedField.fid_list_source))
                            {
                                ShowChooseFieldValueDialog();
                                // Setting cancel suppresses Excel's own context menu once the
                                // dialog has been shown.
                                cancel = true;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            { // Generic exception handling: display always.
                Utility.Current.HandleUnexpectedException(exc, true);
            }
        }
        #endregion
    }
    #endregion
}
