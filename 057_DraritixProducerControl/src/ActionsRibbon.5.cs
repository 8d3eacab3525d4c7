/*
 * Two ribbon click handlers apply the stored blockVersion to the active workbook at the current
 * selection's address. One applies it as a block and the other as a selection, and each then
 * refreshes the active sheet with that selection. Both do nothing when blockVersion is null and
 * pass any exception to Utility.Current.HandleUnexpectedException so it does not escape the ribbon
 * event.
 */
using Microsoft.Office.Tools.Ribbon;
using System;
using Excel = Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    public partial class ActionsRibbon : RibbonBase
    {
        private void OnBlockVersionClick(object sender, RibbonControlEventArgs e)
        {
            try
            {
#pragma warning disable CS0618
                Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
#pragma warning restore CS0618

                // When blockVersion is null, the click is silently ignored and no workbook change
                // or refresh happens.
                if (blockVersion != null)
                {
                    Utility.Current.ApplyBlockVersion(workbook, blockVersion, Utility.Current.GetSelectedRange(Globals.ThisAddIn.Application.Selection).Address);
                    // The refresh runs only after the apply, and it reads Selection again rather
                    // than reusing the range found above.
                    this.RefreshSheet(workbook.ActiveSheet, Globals.ThisAddIn.Application.Selection);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void OnSelectionVersionClick(object sender, RibbonControlEventArgs e)
        {
            try
            {
#pragma warning disable CS0618
                Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;
#pragma warning restore CS0618

                if (blockVersion != null)
                {
                    // The flow matches the block handler but calls ApplySelectionVersion, with the
                    // same blockVersion and address.
                    Utility.Current.ApplySelectionVersion(workbook, blockVersion, Utility.Current.GetSelectedRange(Globals.ThisAddIn.Application.Selection).Address);
                    this.RefreshSheet(workbook.ActiveSheet, Globals.ThisAddIn.Application.Selection);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }
    }
}
