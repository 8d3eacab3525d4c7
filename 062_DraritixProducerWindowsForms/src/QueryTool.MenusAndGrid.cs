/*
 * Handles the query tool's menu, toolbar, grid and output-pane events. Menu clicks mostly forward
 * to the shared UtilityBase.Current for dialogs, help, connection and settings, and each wrapped
 * call sends any exception to HandleUnexpectedException instead of letting it escape the UI event.
 * The execute and explain-plan commands start their work through FetchData or
 * FetchDataExplainPlan. The grid is fed virtually: ultraDataSource1 asks for each cell, and while
 * a select query is active the handler pages more rows into ActionTable.Result on demand, tracking
 * progress in fetchedRows against the countRecords total. Deactivate writes out the SQL history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Media;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Windows.Forms;
using Infragistics.Documents.Excel;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinGrid.DocumentExport;
using Draritix.Producer.Windows.Forms.Integration;
using ScintillaNET;

namespace Draritix.Producer.Windows.Forms
{
   public partial class QueryTool : UserControl
   {
      #region Events General

      /// <summary>
      /// Builds a fixed multi-line sample text and appends it to the SQL editor's current content;
      /// nothing is executed.
      /// </summary>
      private void spaceUsageToolStripMenuItem_Click(object sender, EventArgs e)
      {
         DraritixScintilla bronControl = sqlEditor.Editor;

         // Text fragments alternate with explicit Environment.NewLine entries, so joining them
         // with an empty separator gives one line per fragment with platform line endings.
         String[] hulpVariabele = new String[]
            {
               "-- fetchdf (:aantaldagen) (:datum) (:object_type) [:object_owner] (:object_name) (:tabelnaam) [:partitienaam]",
               System.Environment.NewLine,
               " ",
               System.Environment.NewLine,
               "--TABLE",
               System.Environment.NewLine,
               "/* Record size to ensure maximum fetch rate:",
               System.Environment.NewLine,
               "   - calculated value is calculated over 100 records, with a minimum of 100 records, the following values are the different records per document",
               System.Environment.NewLine,
               "   - SQLになります（システム情報）:",
               System.Environment.NewLine,
               "     Document                                                           Document MB   Record Average MB   Records per 128 MB   Records per 1 hour at 1MB/s",
               System.Environment.NewLine,
               "     Query * [Check for record size.                                          0,000                 0,000                    0                    0",
               System.Environment.NewLine,
               "     Draritix Producer PowerShell Module Manual - DataSetUserGuide.pdf       0,144                 0,000                    0                    0",
               System.Environment.NewLine,
               "     http://intranet.example/site/Draritix Producer PowerShell Module.pdf                 0,455                 0,000                    0                    0",
               System.Environment.NewLine,
               "SELECT /* by desktop */ * FROM desktop.app_s a JOIN desktop.app_s b ON a.uitgever = '''Microsoft Corporation'''",
               System.Environment.NewLine,
               "SELECT /* by disk space */ * FROM scripting.dsize( ... )",
               System.Environment.NewLine,
               "lees URL 'http://www.google.cn' decodeer 'UTF-8' tolerant response_encoding '' response_is_text true response_content_type 'text/html'",
               System.Environment.NewLine,
               "*Query - Pub*",
               System.Environment.NewLine,
               "SELECT    *",
               System.Environment.NewLine,
               "FROM TABLE(excel.rowset ( :Drinks_xlsx ) ) Drinks ",
               System.Environment.NewLine,
               "LEFT OUTER JOIN TABLE(excel.rowset ( :Food_xlsx ) ) Food  ",
               System.Environment.NewLine,
               "ON                                Drinks.\"Bar\"=Food.\"Publiek\"",
               System.Environment.NewLine,
               "WHERE  Drinks.\"Bar\" IS NOT EMPTY AND Drinks.\"Pub\" != Food.\"Pub\" ",
               System.Environment.NewLine,
               "/*SQLHISTORY*/CREATE /* FORM 'Hello, World!' USER 'SYSTEM' DESCRIPTION 'Just an example' */ QUERY GetDate AS SELECT getdate()",
               System.Environment.NewLine,
               "/*SQLHISTORY*/DEFINE QUERY 'Hello, World!' USER 'SYSTEM' DESCRIPTION 'Just an example' QUERY EXECUTE getdate"
            };
            String sqlQuery = String.Join("", hulpVariabele);

            // AppendText adds the text after the existing content, so whatever the user already
            // typed is kept rather than replaced.
            ScintillaNET.Range textRegel = ((Scintilla)bronControl).AppendText(sqlQuery);
      }


      /// <summary>
      /// This handler and the menu handlers after it share one pattern: a single call on
      /// UtilityBase.Current, with any exception routed to HandleUnexpectedException so the failure
      /// stays inside the click event.
      /// </summary>
      private void studioToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            UtilityBase.Current.OpenStudio();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Opens the trace listener window.
      /// </summary>
      private void traceToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            // When DebugTraceListenerForm.Current holds a window, that window is activated instead
            // of a second one being created; otherwise a new form is shown modeless.
            if (DebugTraceListenerForm.Current != null)
            {
               DebugTraceListenerForm.Current.Activate();
            }
            else
            {
               DebugTraceListenerForm traceListenerForm = new DebugTraceListenerForm();
               traceListenerForm.Show();
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void helpContentToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            UtilityBase.Current.OpenHelp(string.Empty);
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void openWebToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            UtilityBase.Current.OpenDraritixWebsite();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void diagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            DialogResult dr = UtilityBase.Current.ShowDiagnosticsDialog();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void feedBackToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            DialogResult dr = UtilityBase.Current.ShowFeedBackDialog();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void licenseToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            UtilityBase.Current.ShowLicenseForm();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            UtilityBase.Current.ShowAboutDialog();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }
      #endregion


      /// <summary>
      /// The toolbar button and the fetch button both run the same FetchData path, so any change to
      /// how a query runs belongs there.
      /// </summary>
      private void executeToolStripButton_Click(object sender, EventArgs e)
      {
         try
         {
            FetchData();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void fetchDataButton_Click(object sender, EventArgs e)
      {
         try
         {
            FetchData();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void copyToolStripContextMenuItem1_Click(object sender, EventArgs e)
      {
         try
         {
            // Copy is performed only when the grid has rows, so on an empty result the click does
            // nothing.
            if (ultraGrid1.Rows.Count > 0)
               ultraGrid1.PerformAction(UltraGridAction.Copy);
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Supplies the value of one grid cell on demand; in select mode it first loads further pages
      /// of rows when the requested row lies beyond those already fetched, then reads the value
      /// from ActionTable.Result.
      /// </summary>
      private void ultraDataSource1_CellDataRequested(object sender, Infragistics.Win.UltraWinDataSource.CellDataRequestedEventArgs e)
      {
         try
         {
            // When selecting, there may be a need for more rows.
            if (SQLSelect)
            {
               // Additional rows come from the data context's action procedures, which re-run the
               // stored query expression with paging parameters.
               ActionProceduresBase actionProcedures = (ActionProceduresBase)DataContextProvider.Current.DataContext.ActionProcedures;

               // countRecords is the expected total; a row index at or past it raises an
               // exception, which the outer catch reports, and the cell is left without data.
               if (e.Row.Index >= this.countRecords)
               {
                  throw new Exception(
                    String.Format(Producer.Data.DataContext.Current.Translations.fenladex_requested_index_is_higher_than_expected,
                    e.Row.Index, countRecords));
               }
               if (e.Row.Index >= this.fetchedRows)
               {
                  // Number of whole pages needed to reach the requested row. If MAX_STEP_COUNT is
                  // 100, fetchedRows is 200 and row 450 is requested, then (450 - 200 + 1) / 100 =
                  // 2.51, rounded up to 3, so the next request asks for 300 rows starting at
                  // offset 200.
                  int record = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(e.Row.Index - this.fetchedRows + 1) / Convert.ToDecimal(MAX_STEP_COUNT)));

                  // Keeps the request at a minimum of one page.
                  record = Math.Max(1, record);

                  ParameterList parameterList = new ParameterList();

                  // The offset is the count already held, so each page continues where the
                  // previous one ended.
                  parameterList.Add("offset", fetchedRows);
                  parameterList.Add("limit", record * MAX_STEP_COUNT);

                  ResultSet resultSet = actionProcedures.PassthroughSqlActionTable(this.nameQueryExpression, parameterList);

                  // New rows are appended after the existing ones, which keeps a row's list
                  // position equal to its grid index.
                  ActionTable.Result.AddRange(resultSet.Result);

                  // fetchedRows is taken from the real list count rather than from the requested
                  // limit, so a short page makes the next request start at the true end of the
                  // data.
                  this.fetchedRows = ActionTable.Result.Count;
               }
            }

            // When no rows are loaded, e.Data is not assigned.
            if (ActionTable.Result.Count > 0)
            {
               // columnDefinitions maps the grid column key to the value's position within the
               // result row.
               Object cellWaarde = ActionTable.Result[e.Row.Index][columnDefinitions[e.Column.Key]];

               // Byte arrays are not rendered; the cell shows the "(binary)" placeholder instead.
               if (cellWaarde is byte[])
               {
                  e.Data = "(binary)";
               }
               else
               {
                  // A failure while assigning the value is reported, and the cell falls back to
                  // null instead of the whole request ending in the outer catch.
                  try
                  {
                     e.Data = cellWaarde;
                  }
                  catch (Exception ex)
                  {
                     UtilityBase.Current.HandleUnexpectedException(ex);
                     e.Data = null;
                  }
               }
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }


      private void ultraGrid1_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
      {
         // Multi-cell operations stay at the grid's default setting.
         e.Layout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Default;

         // Create the custom element creation filter and
         // assign it to the grid's UIElement creation filter.
         this.ultraGrid1.CreationFilter = new RowNumberUIElement();

         // Increase the width of the row selectors to add some 
         // space for the custom element to be drawn.
         e.Layout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
      }

      /// <summary>
      /// Selection changes and completed grid actions both refresh the state of the copy context
      /// item through CopyToolStripContextMenuItemState.
      /// </summary>
      private void ultraGrid1_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
      {
         CopyToolStripContextMenuItemState();
      }

      private void ultraGrid1_AfterPerformAction(object sender, AfterUltraGridPerformActionEventArgs e)
      {
         CopyToolStripContextMenuItemState();
      }

      private void dbmsCopyContextMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            // An empty selection leaves the clipboard unchanged.
            if (!string.IsNullOrEmpty(dbms_outputRichTextBox.SelectedText))
            {
               // Uses the Clipboard class from System.Windows, not the Windows Forms one.
               System.Windows.Clipboard.SetText(dbms_outputRichTextBox.SelectedText);
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void dbmsCutContextMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            // Cut only acts when text is selected; the selection is copied first, then removed.
            if (!string.IsNullOrEmpty(dbms_outputRichTextBox.SelectedText))
            {
               System.Windows.Clipboard.SetText(dbms_outputRichTextBox.SelectedText);

               // verwijder tekst
               dbms_outputRichTextBox.Text = dbms_outputRichTextBox.Text.Remove(dbms_outputRichTextBox.SelectionStart, dbms_outputRichTextBox.SelectedText.Length);
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Clicking the history tab reloads its list so that entries added since it was last shown
      /// appear.
      /// </summary>
      private void historyTabPage_Click(object sender, System.EventArgs e)
      {
         sqlHistoryList1.RefreshContent();
      }

      /// <summary>
      /// The menu item and the toolbar button both call FetchDataExplainPlan.
      /// </summary>
      private void explainPlanToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            FetchDataExplainPlan();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void explainPlanToolStripButton_Click(object sender, EventArgs e)
      {
         try
         {
            FetchDataExplainPlan();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void connectToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            bool CheckConnection = UtilityBase.Current.CheckConnection(true, true);
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            bool configuration = UtilityBase.Current.OpenConfigurationDialog();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      private void preferencesToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            bool preferences = UtilityBase.Current.OpenPreferencesDialog();
         }
         catch (Exception ex)
         {
            UtilityBase.Current.HandleUnexpectedException(ex);
         }
      }

      /// <summary>
      /// Writes the shared SqlHistoryStore out when the tool is deactivated.
      /// </summary>
      internal void Deactivate()
      {
         SqlHistoryStore.Current.SaveHistory();
      }

      /// <summary>
      /// Designer-pattern dispose: the components container is released only on an explicit dispose
      /// and only when it exists, then the base control disposes itself.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }
   }
}
