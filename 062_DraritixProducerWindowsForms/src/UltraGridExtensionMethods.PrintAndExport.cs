using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Windows.Forms;
using Infragistics.Documents.Excel;
using Infragistics.Documents.Report;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinGrid.WordWriter;
using Infragistics.Win;
using Infragistics.Documents.Report.Section;
using Infragistics.Documents.Report.Text;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using Draritix.Data;
using Draritix.Producer.Data;
using Infragistics.Shared.Serialization;
using System.Drawing.Printing;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Extension methods for the <see cref="UltraGrid"/> component.
  /// </summary>
  public static partial class UltraGridExtensionMethods
  {
    static void printGrid(UltraGrid ultraGrid)
    {
      // The print document must already have its grid and printer settings set before Print is
      // called.
      var printDialog = new PrintDialog();

      //*********************************************************************
      // Step 1. .. NOTE: You must set the UltraGridPrintDocument 's 
      //                  grid,header and footer attributes prior to 
      //                  calling the Print method of the printer object
      // Step 2. ..set the grid, UltraGridPrintDocument's grid property
      //*********************************************************************
      ultraGridPrintDocument1.Grid = ultraGrid;

      // set the document's printer settings to the PrinterSettings objerct
      // associated with the PrintDialog
      ultraGridPrintDocument1.PrinterSettings = printDialog.PrinterSettings;

      // Set the Document property of the PrintDialog to the Printing
      // 	Controls UltraGridPrintDocument
      printDialog.Document = ultraGridPrintDocument1;

      if (printDialog.ShowDialog() == DialogResult.OK)
      {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        // now call the UltraGridPrintDocument 's.Print() 
        // method to print the document using the users
        // selected settings
        ultraGridPrintDocument1.Print();

        // Printing runs synchronously, so the wait cursor stays until Print returns.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    static void exportToExcel(UltraGrid ultraGrid)
    {
      var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      saveFileDialog.Filter = string.Format("{0}|*{1}|{2}|*{3}", "Excel Workbook (2007 and greater)", ".xlsx", "Excel Workbook (97-2003)", ".xls");

      if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
      {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        // Only a lowercase-compared ".xls" ending picks the 97-2003 format; every other name,
        // including ".xlsx", is written as Excel 2007.
        if (saveFileDialog.FileName.ToLower().EndsWith(".xls"))
        {
          // Save the file as an early 2003 Excel workbook (using the extension .xls).
          Workbook wb = ultraGridExcelExporter1.Export(ultraGrid, saveFileDialog.FileName, WorkbookFormat.Excel97To2003);
        }
        else
        {
          // Save the file as an Excel 2007 workbook (using the extension .xlsx).
          Workbook wb = ultraGridExcelExporter1.Export(ultraGrid, saveFileDialog.FileName, WorkbookFormat.Excel2007);
        }

        // Opens the saved file with its associated application; this throws if no program is
        // registered for the extension.
        System.Diagnostics.Process.Start(saveFileDialog.FileName);

        // The wait cursor is reset only on success; an exception from the export or launch leaves
        // it in place.
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    static void exportToWord(UltraGrid ultraGrid)
    {
      var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      // Both filters pass the same file name to the writer; choosing the ".doc" entry does not
      // select a separate format.
      saveFileDialog.Filter = string.Format("{0}|*{1}|{2}|*{3}", "Word Document (2007 and greater)", ".docx", "Word Document (97-2003)", ".doc");

      if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
      {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        // Call the Export method to export the contents of the 
        // UltraGrid specified to the Word Document.
        ultraGridWordWriter1.Export(ultraGrid, saveFileDialog.FileName);

        System.Diagnostics.Process.Start(saveFileDialog.FileName);

        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    static void exportToPDF(UltraGrid ultraGrid)
    {
       var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
       saveFileDialog.Filter = string.Format("{0}|*{1}", "Adobe PDF Document File", ".pdf");

      if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
      {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        ultraGridDocumentExporter1.Export(ultraGrid, saveFileDialog.FileName, Infragistics.Win.UltraWinGrid.DocumentExport.GridExportFileFormat.PDF);

        System.Diagnostics.Process.Start(saveFileDialog.FileName);

        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    static void exportToXPS(UltraGrid ultraGrid)
    {
      var saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      saveFileDialog.Filter = string.Format("{0}|*{1}", "XPS Document File", ".xps");

      if (System.Windows.Forms.DialogResult.OK == saveFileDialog.ShowDialog())
      {
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

        // CompressedXPS is the XPS format used for the ".xps" file.
        ultraGridDocumentExporter1.Export(ultraGrid, saveFileDialog.FileName, Infragistics.Win.UltraWinGrid.DocumentExport.GridExportFileFormat.CompressedXPS);

        System.Diagnostics.Process.Start(saveFileDialog.FileName);

        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
      }
    }

    /// <summary>
    /// Adds support for allowed keys for the specified <see cref="UltraDropDown"/>.
    /// </summary>
    /// <param name="allowedKeys">Allowed keys as dictionary with key the database specific item and value a translated label (and a column width).</param>
    /// <param name="ultraDropDown"><see cref="UltraDropDown"/> to initialize.</param>
    public static void SetAllowedKeys(this UltraDropDown ultraDropDown, ColumnDefinitionCollection allowedKeys)
    {
      // Failures are routed to the application's unexpected-exception handler instead of reaching
      // the caller.
      try
      {
        ultraDropDown.SuspendLayout();

        foreach (var oBand in ultraDropDown.DisplayLayout.Bands)
        {
          foreach (var oColumn in oBand.Columns)
          {
            // Style follows the column data type; types other than Boolean, Double, Decimal and
            // Int32 keep their existing style.
            if (typeof(System.Boolean) == (oColumn).DataType)
            {
              oColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.CheckBox;
            }
            else if (typeof(System.Double) == (oColumn).DataType || typeof(System.Decimal) == oColumn.DataType)
            { oColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Double; }
            else if (typeof(System.Int32) == oColumn.DataType)
            { oColumn.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.Integer; }

            ColumnDefinition columnDefinition;

            // Only columns listed in allowedKeys stay visible; with a null collection every column
            // of every band is hidden.
            if (null != allowedKeys && allowedKeys.TryGetValue(oColumn.Key, out columnDefinition))
            {
              // MinWidth and Width get the same value, so the user cannot narrow the column below
              // its defined width.
              oColumn.MinWidth = oColumn.Width = columnDefinition.Width;
              // The label is a translation key resolved through the current data context, not the
              // caption text itself.
              oColumn.Header.Caption = DataContext.Current.GetTranslation(columnDefinition.Label);
            }
            else
            { oColumn.Hidden = true; }
          }
        }

        // On an exception this call is skipped, so layout stays suspended after the handler runs.
        ultraDropDown.ResumeLayout();
      } catch (Exception ex)
      { UtilityBase.Current.HandleUnexpectedException(ex); }
    }

    /// <summary>
    /// Clears 'tag' properties of all columns of the specified <see cref="UltraGrid"/>.
    /// </summary>
    /// <param name="ultraGrid"><see cref="UltraGrid"/> to clear the tags for.</param>
    // ReSharper disable once CSharpWarnings::CS1591
    public static void ClearColumnTag(this UltraGrid ultraGrid)
    {
      foreach (var ultraGridBand in ultraGrid.DisplayLayout.Bands)
      {
        foreach (var ultraGridColumn in ultraGridBand.Columns)
        {
          // Tags are cleared in every band, including child bands, not just the root band.
          ultraGridColumn.Tag = null;
        }
      }
    }

    static public Dictionary<string, string> groupedValueSort_ColumnFilter(ColumnDefinition columnDefinition, Infragistics.Win.UltraWinGrid.UltraGridColumn column, GroupedValueSortEventArgs e)
    {
      // Keys and values are identical split parts; the column definition and column arguments are
      // not read here.
      var result = new Dictionary<string, string>();

      // Loop trough the item values.
      for (int i = 0; i < e.ValueList.ValueListItems.Count; i++)
      {
        // Each item is turned into text before splitting; null or empty items are skipped.
        string sValue = Convert.ToString(e.ValueList.ValueListItems[i]);

        if (!string.IsNullOrEmpty(sValue))
        {
          // Empty pieces are dropped, so "A;;B" or a trailing delimiter yields just A and B.
          string[] split = sValue.Split(new string[] { e.Delimiter }, StringSplitOptions.RemoveEmptyEntries);

          // Any items to go through? A lone entry in brackets is one of the drop-down's own
          // entries, such as "(All)" or "(Blanks)", which the callers keep in front of the values.
          if (split.Length > 1 || !(sValue.StartsWith("(") && sValue.EndsWith(")")))
          {
            // Loop trough the splitted values individually.
            foreach (string splitvalue in split)
            {
              // Every part is added; an entry with no delimiter adds itself, so "A" alone
              // appears, while "A;B" adds A and B. The
              // ContainsValue check keeps each part once, since key and value are the same string.
              if (!result.ContainsValue(splitvalue))
              { result.AddSafe(splitvalue, splitvalue); }
            } // foreach (String splitvalue in split)
          } // if (split.Length > 1 || ...)
        } // if (!string.IsNullOrEmpty (value))
      } // for (int i = 0; i < e.ValueList.ValueListItems.Count; i++)

      return result;
    }

    /// <summary>
    /// The same for a column of the newer lists (the definition is not read).
    /// </summary>
    static public Dictionary<string, string> groupedValueSort_ColumnFilter(DisplayColumnDefinition columnDefinition, Infragistics.Win.UltraWinGrid.UltraGridColumn column, GroupedValueSortEventArgs e)
    {
      return groupedValueSort_ColumnFilter((ColumnDefinition)null, column, e);
    }
  }
}
