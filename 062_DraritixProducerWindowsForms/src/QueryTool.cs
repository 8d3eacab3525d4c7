/*
 * Part of a query tool user control: it prepares a shared SQL history file, sets translated
 * captions on the control's menus, tabs and buttons, and builds the export and layout drop-downs
 * for a result grid. The static constructor runs once per application domain, before the first
 * QueryTool is used, so the history store is filled before any instance needs it. The export and
 * layout items are created with null text; SetTranslations supplies their captions and reads
 * exportToolStripDropDownButton and the layout items without null checks, so it relies on the two
 * Add…ForGrid methods having run with a non-null tool strip. A status-change handler running on a
 * background thread watches for a language change and marshals a full caption refresh back to the
 * UI thread.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public partial class QueryTool
        : UserControl
    {
        /// <summary>
        /// Makes sure the central query tool directory exists before building the file path inside
        /// it, so the existence check and the write below have a folder to work in.
        /// </summary>
        static QueryTool()
        {
            UtilityBase.Current.EnsureDirectoryExists(UtilityBase.Current.DraritixQueryToolCentralDirectory);

            var diskfile
                = Path.Combine(
                UtilityBase.Current.DraritixQueryToolCentralDirectory,
                "sqlhistory.txt");

            // The default history from the embedded resource is written only when no file exists
            // yet, so a history the user has already built up is never overwritten.
            if (!File.Exists(diskfile))
            {
                File.WriteAllText(diskfile, Resources.sqlhistory);
            }

            // Loads into the process-wide store whether the file was just seeded or already
            // present.
            SqlHistoryStore.Current.LoadHistory(diskfile);
        }

        /// <summary>
        /// Other code can read it, but only code inside this class can assign it.
        /// </summary>
        public ResultSet ActionTable
        {
            get;
            private set;
        }

        #region Private definitions

        /// <summary>
        /// Commentaar voorvoegsel in het SQL.
        /// </summary>
        private const string COMMENT_PREFIX = "--";

        /// <summary>
        /// Name of grid layout.
        /// </summary>
        private const string GRID_LAYOUT_FILE = "Draritix-Query-Tool-Results-{0}-{1}.xml";

        /// <summary>
        /// Flags to save.
        /// </summary>
        private const PropertyCategories SAVED_PROPERTY_CATEGORIES
            = (PropertyCategories)6637;

        #endregion

        /// <summary>
        /// Public, so other code can read or replace the variable list directly.
        /// </summary>
        public VariableTypeValueList variables;
        public bool variablesShowSQL;

        private Dictionary<string, int> columnDefinitions;
        
        private string queryTableText; 
        private string nameQueryExpression;

        /// <summary>
        /// Being readonly, it can be assigned only in a field initializer or an instance
        /// constructor of this class.
        /// </summary>
        private readonly int MAX_STEP_COUNT;
        private int fetchedRows;
        private int countRecords;
        private bool SQLSelect;
        private string MsExcel;
        private string AdobePdf;
        private string MsXps;
        private string Csv;
        private string SqlInsert;
        private UltraGridPrintDocument ultraGridPrintDocument1;
        private ToolStripMenuItem dbmsCopyContextMenuItem;
        private ToolStripMenuItem dbmsCutContextMenuItem;
        private ToolStripDropDownButton exportToolStripDropDownButton;
        private ToolStripMenuItem exportExcelToolStripMenuItem;
        private ToolStripMenuItem exportPdfToolStripMenuItem;
        private ToolStripMenuItem exportXpsToolStripMenuItem;
        private ToolStripMenuItem exportDelimitedToolStripMenuItem;
        private ToolStripMenuItem exportInsertToolStripMenuItem;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripDropDownButton layoutToolStripDropDownButton;
        private ToolStripMenuItem layoutSaveToolStripMenuItem;
        private ToolStripMenuItem layoutLoadToolStripMenuItem;
        private ToolStripMenuItem layoutDefaultToolStripMenuItem;
        private UltraGridLayout defaultLayout;
        /// <summary>
        /// Set when an ExportTerminated status arrives and cleared once the captions have been
        /// reapplied on the next ExportLine status.
        /// </summary>
        private Boolean languageChanged;
        private ToolStripSplitButton refreshToolStripButton;
        private BackgroundWorker waitForApplyBackgroundWorker;
        private BackgroundWorker applyRefreshBackgroundWorker;
        public Boolean needsRefetch;
        private Boolean isRefreshing;
        private Boolean automaticRefreshed;
        private DateTime startApplyAfter;
        private Int32 refreshInterval;
        private ListBox namedSqlList;
        private ToolStripDropDown popup;
        private ToolStripControlHost host;
        private UltraDataSource ultraDataSource1;
        private ToolStripContainer toolStripContainer1;
        private ToolStripContainer resultsToolStripContainer;
        private ToolStripContainer dbmsOutputToolStripContainer;
        private ToolStripContainer explainPlanToolStripContainer;
        private ToolStripContainer traceActionToolStripContainer;
        private ToolStripContainer sqlHistoryToolStripContainer;
        private StatusStrip statusStrip1;
        private ToolStrip toolStrip1;
        private ToolStrip resultsToolStrip1;
        private ToolStrip dbmsOutputToolStrip1;
        private ToolStrip explainPlanToolStrip1;
        private ToolStrip traceActionToolStrip1;
        private ToolStrip sqlHistoryToolStrip1;
        private ToolStripStatusLabel rowsAffectedToolStripStatusLabel;
        private ToolStripStatusLabel executionTimeToolStripStatusLabel;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem helpContentToolStripMenuItem;
        private ToolStripMenuItem openWebSiteToolStripMenuItem;
        private ToolStripMenuItem diagnosticsToolStripMenuItem;
        private ToolStripMenuItem feedBackToolStripMenuItem;
        private ToolStripMenuItem licenseToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripContextMenuItem1;
        private ToolStripMenuItem executeToolStripMenuItem;
        private ToolStripMenuItem recallNamedToolStripMenuItem;
        private ToolStripMenuItem databaseToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ToolStripMenuItem spaceUsageToolStripMenuItem;
        private ToolStripMenuItem sessionsToolStripMenuItem;
        private ToolStripMenuItem dbSessionsToolStripMenuItem;
        private ToolStripMenuItem viewsToolStripMenuItem;
        private ToolStripMenuItem sqlAreaToolStripMenuItem;
        private ToolStripMenuItem developersToolStripMenuItem;
        private ToolStripMenuItem studioToolStripMenuItem;
        private ToolStripMenuItem traceToolStripMenuItem;
        private SplitContainer splitContainer1;
        private TabControl tabControl2;
        private TabPage resultsTabPage;
        private TabPage dbmsOutputTabPage;
        private TabPage explainPlanTabPage;
        private TabPage traceTabPage;
        private TabPage historyTabPage;
        private AdvancedRichTextBox dbms_outputRichTextBox;
        private ToolStripButton executeToolStripButton;
        private ToolStripButton explainPlanButton;
        private ToolStripButton dbmsEnableToggleButton;
        private SqlEditor sqlEditor;
        private UltraGrid ultraGrid1;
        private SqlHistoryList sqlHistoryList1;
        private ToolStripMenuItem explainPlanToolStripMenuItem;
        private ExplainPlan explainPlan;
        private ToolStripMenuItem connectToolStripMenuItem;
        private ToolStripMenuItem configurationToolStripMenuItem;
        private ToolStripMenuItem preferencesToolStripMenuItem;
        private ToolStripMenuItem connectionToolStripMenuItem;
        private ToolStripMenuItem samplesToolStripMenuItem;
        private TraceActionList traceActionList1;

        /// <summary>
        /// Reads every caption from DataContext.Current.Translations each time it runs, so calling
        /// it again after a language switch relabels the whole control. The status handler runs it
        /// through Invoke, keeping all writes to control text on the UI thread.
        /// </summary>
        private void SetTranslations()
        {
            dbmsEnableToggleButton.Text = DataContext.Current.Translations.fenladex_querytool_dbms_output;
            dbmsCopyContextMenuItem.Text = DataContext.Current.Translations.fenladex_copy;
            dbmsCutContextMenuItem.Text = DataContext.Current.Translations.fenladex_cut;
            resultsTabPage.Text = DataContext.Current.Translations.fenladex_querytool_results;
            explainPlanTabPage.Text = DataContext.Current.Translations.fenladex_querytool_explain_plan;
            traceTabPage.Text = DataContext.Current.Translations.fenladex_querytool_trace_activity;
            historyTabPage.Text = DataContext.Current.Translations.fenladex_querytool_history;
            dbmsOutputTabPage.Text = DataContext.Current.Translations.fenladex_querytool_dbms_output;
            databaseToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_administration;
            developersToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_development;
            windowToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_window;
            helpToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_help;
            connectionToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_connection;
            connectToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_connect;
            configurationToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_configuration;
            preferencesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_preferences;
            samplesToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_samples;
            executeToolStripButton.Text = DataContext.Current.Translations.fenladex_querytool_execute;
            executeToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_execute;
            explainPlanButton.Text = DataContext.Current.Translations.fenladex_querytool_explain_plan;
            explainPlanToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_explain_plan;
            exitToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_exit;
            sqlAreaToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_sql_area;
            dbSessionsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_db_sessions_r;
            sessionsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_application_sessions;
            viewsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_views;
            spaceUsageToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_space_usage;
            studioToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_studio;
            traceToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_show_trace;
            traceToolStripMenuItem.ToolTipText = DataContext.Current.Translations.fenladex_show_trace_supertip;
            helpContentToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_querytool_contents;
            openWebSiteToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_www_draritix_com;
            diagnosticsToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_diagnostics_ellipsis;
            feedBackToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_send_feedback_menu_option;
            // The About caption joins the translated word and the application name with one space,
            // so it follows both the language and the name.
            aboutToolStripMenuItem.Text = String.Format("{0} {1}", DataContext.Current.Translations.fenladex_about, UtilityBase.Current.ApplicationName);
            aboutToolStripMenuItem.ToolTipText = DataContext.Current.Translations.fenladex_about_supertip;
            copyToolStripContextMenuItem1.Text = DataContext.Current.Translations.fenladex_querytool_copy;
            exportToolStripDropDownButton.Text = DataContext.Current.Translations.fenladex_export;

            // Each export item exists only if AddExportMenuForGrid found the matching privilege,
            // so an item that was never created stays null and is skipped here.
            if (exportExcelToolStripMenuItem != null)
            {
                exportExcelToolStripMenuItem.Text = String.Format("{0} {1}", DataContext.Current.Translations.fenladex_export_to, DataContext.Current.Translations.fenladex_microsoft_excel);
            }

            if (exportPdfToolStripMenuItem != null)
            {
                exportPdfToolStripMenuItem.Text = String.Format("{0} {1}", DataContext.Current.Translations.fenladex_export_to, DataContext.Current.Translations.fenladex_adobe_pdf);
            }

            if (exportXpsToolStripMenuItem != null)
            {
                exportXpsToolStripMenuItem.Text = String.Format("{0} {1}", DataContext.Current.Translations.fenladex_export_to, DataContext.Current.Translations.fenladex_microsoft_xps);
            }

            if (exportDelimitedToolStripMenuItem != null)
            {
                exportDelimitedToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_delimited_text;
            }

            if (exportInsertToolStripMenuItem != null)
            {
                exportInsertToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_insert_statements;
            }

            if (printToolStripMenuItem != null)
            {
                printToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_print;
            }

            refreshToolStripButton.Text = DataContext.Current.Translations.fenladex_refresh_button;

            // Every entry in this drop-down must be a ToolStripMenuItem whose Tag holds a boxed
            // Int32 interval in seconds; any other entry type would fail the foreach cast, and any
            // other Tag would fail the unboxing cast.
            foreach (ToolStripMenuItem item
                in refreshToolStripButton.DropDownItems)
            {
                switch (((Int32)item.Tag))
                {
                    case 15:
                    case 30:
                        // Short intervals are shown in seconds: a Tag of 30 puts "30" into the
                        // translated every-x-seconds format.
                        item.Text = String.Format(DataContext.Current.Translations.fenladex_every_x_seconds, ((Int32)item.Tag).ToString());
                        break;
                    case 60:
                    case 300:
                        // Longer intervals are converted to whole minutes: a Tag of 300 gives 300
                        // / 60 = 5, and a Tag of 60 gives 1.
                        item.Text = String.Format(DataContext.Current.Translations.fenladex_every_x_minutes, (((Int32)item.Tag) / 60).ToString());
                        break;
                    // Any other Tag value, such as 0, is labelled as a single refresh rather than
                    // a repeating one.
                    default:
                        item.Text = DataContext.Current.Translations.fenladex_refresh_once;
                        break;
                }
            }

            layoutToolStripDropDownButton.Text = DataContext.Current.Translations.fenladex_display_layout;
            layoutSaveToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_save;
            layoutLoadToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_load;
            layoutDefaultToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_default;
            recallNamedToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_sql_recall_named;
        }

        /// <summary>
        /// Returns true on every path, including after disposal. It touches no controls once the
        /// control is disposed, because Invoke on a disposed control would fail.
        /// </summary>
        private bool DataContextProvider_StatusChange(
            Object sender,
            StatusChangeEventArgs e)
        {
            if (IsDisposed)
            {
                return true;
            }

            switch (e.EventType)
            {
                // Only sets the flag here; the UI update waits for the next ExportLine status so
                // it runs once per language change.
                case EventType.ExportTerminated:
                    languageChanged = true;
                    break;
                case EventType.ExportLine:
                    // Without the flag the four SetTranslations calls would run on every
                    // ExportLine; with it they run once after each ExportTerminated.
                    if (languageChanged)
                    {
                        MethodInvoker method
                            = delegate
                              {
                                  SetTranslations();
                                  traceActionList1.SetTranslations();
                                  explainPlan.SetTranslations();
                                  sqlHistoryList1.SetTranslations();
                              };

                        // Called from Background thread, so self is invoked.
                        Object ivkRequest
                            = Invoke(method);

                        // Cleared only after Invoke has returned, because Invoke blocks until the
                        // UI thread has finished the delegate. If Invoke throws, the flag stays
                        // set and the refresh is tried again on the next ExportLine.
                        languageChanged = false;
                    }

                    break;
            }

            return true;
        }

        /// <summary>
        /// Gives the output box focus when a mouse button goes down while it has a selection; the
        /// Boolean returned by Focus is not used.
        /// </summary>
        private void dbms_outputRichTextBox_MouseDown(
            Object sender, 
            MouseEventArgs e)
        {
            if (!String.IsNullOrEmpty(dbms_outputRichTextBox.SelectedText))
            {
                Boolean dummy = dbms_outputRichTextBox.Focus();
            }
        }

        /// <summary>
        /// Keeps Copy and Cut enabled only while some text is selected; each selection change
        /// re-evaluates both items.
        /// </summary>
        private void dbms_outputRichTextBox_SelectionChanged(
            Object sender, 
            EventArgs e)
        {
            Boolean noSelection = String.IsNullOrEmpty(dbms_outputRichTextBox.SelectedText);

            dbmsCopyContextMenuItem.Enabled = !noSelection;
            dbmsCutContextMenuItem.Enabled = !noSelection;
        }

        /// <summary>
        /// A null tool strip leaves the export fields as they were and adds nothing. Otherwise the
        /// drop-down button is always created and added, even if the user holds none of the export
        /// privileges and it ends up empty. Every item is created with null text and gets its
        /// caption only when SetTranslations runs.
        /// </summary>
        private void AddExportMenuForGrid(UltraGrid ultraGrid, ToolStrip toolStrip)
        {
            if (toolStrip != null)
            {
                exportToolStripDropDownButton
                    = new ToolStripDropDownButton(
                        null,
                        Resources.saveHS);

                // Each format is gated by its own privilege name, so a user sees only the exports
                // they are allowed to use. The click handlers are passed in as method groups.
                if (UtilityBase.Current.IsUserPrivileged("export_to_excel"))
                {
                    exportExcelToolStripMenuItem
                        = new ToolStripMenuItem(
                            null,
                            Resources.mime_application_excel,
                            ExportMsExcel);

                    exportToolStripDropDownButton.DropDownItems.Add(exportExcelToolStripMenuItem);
                }

                // Same pattern for PDF: the item is created, and the field set, only when the
                // privilege check passes.
                if (UtilityBase.Current.IsUserPrivileged("export_to_pdf"))
                {
                    exportPdfToolStripMenuItem
                        = new ToolStripMenuItem(
                            null,
                            Resources.mime_application_pdf,
                            ExportAdobePdf);

                    exportToolStripDropDownButton.DropDownItems.Add(exportPdfToolStripMenuItem);
                }

                if (UtilityBase.Current.IsUserPrivileged("export_to_xps"))
                {
                    exportXpsToolStripMenuItem
                        = new ToolStripMenuItem(
                            null,
                            Resources.mime_application_vnd_ms_xpsdocument,
                            ExportMsXps);

                    exportToolStripDropDownButton.DropDownItems.Add(exportXpsToolStripMenuItem);
                }

                if (UtilityBase.Current.IsUserPrivileged("export_to_delimited_text"))
                {
                    exportDelimitedToolStripMenuItem
                        = new ToolStripMenuItem(
                            null,
                            Resources.mime_text_plain_16,
                            ExportCsv);

                    exportToolStripDropDownButton.DropDownItems.Add(exportDelimitedToolStripMenuItem);
                }

                if (UtilityBase.Current.IsUserPrivileged("export_to_insert_statements"))
                {
                    exportInsertToolStripMenuItem
                        = new ToolStripMenuItem(
                            null,
                            Resources.sql_loader_16,
                            ExportSqlInsert);

                    exportToolStripDropDownButton.DropDownItems.Add(exportInsertToolStripMenuItem);
                }

                // The print item is a closure over the ultraGrid parameter, so clicking it prints
                // the grid passed to this method, not one read from a field.
                if (UtilityBase.Current.IsUserPrivileged("export_to_print"))
                {
                    printToolStripMenuItem
                        = new ToolStripMenuItem(
                            null,
                            Resources.PrintHS,
                            delegate
                            {
                                printGrid(ultraGrid);
                            });

                    exportToolStripDropDownButton.DropDownItems.Add(printToolStripMenuItem);
                }

                toolStrip.Items.Add(exportToolStripDropDownButton);
            }
        }

        /// <summary>
        /// Shows a print dialog and prints the grid only if the user confirms with OK.
        /// </summary>
        private void printGrid(UltraGrid ultraGrid)
        {
            PrintDialog printDialog = new PrintDialog();

            // The single shared print document is re-pointed at whichever grid is being printed,
            // so one document serves every grid.
            ultraGridPrintDocument1.Grid = ultraGrid;
            // The dialog and the document then use the same PrinterSettings object, so printer
            // choices made in the dialog carry over to the document before Print runs.
            ultraGridPrintDocument1.PrinterSettings = printDialog.PrinterSettings;

            printDialog.Document = ultraGridPrintDocument1;
            // Cancelling the dialog prints nothing and leaves the cursor as it was.
            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // The wait cursor covers the print call and is set back to the default once Print
                // returns.
                Cursor.Current = Cursors.WaitCursor;
                ultraGridPrintDocument1.Print();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Does nothing when the tool strip is null. Otherwise it adds one layout drop-down with
        /// Load, Save and Default items in that order, each wired to its own handler and left
        /// without text until SetTranslations runs.
        /// </summary>
        private void AddLayoutButtonForGrid(UltraGrid ultraGrid, ToolStrip toolStrip)
        {
            if (toolStrip != null)
            {
                layoutToolStripDropDownButton
                    = new ToolStripDropDownButton(
                        null,
                        Resources.layout_16);

                layoutLoadToolStripMenuItem
                    = new ToolStripMenuItem(
                        null,
                        Resources.folder_open,
                        LoadQueryLayout);

                layoutToolStripDropDownButton.DropDownItems.Add(layoutLoadToolStripMenuItem);

                layoutSaveToolStripMenuItem
                    = new ToolStripMenuItem(
                        null,
                        Resources.saveHS,
                        SaveQueryLayout);

                layoutToolStripDropDownButton.DropDownItems.Add(layoutSaveToolStripMenuItem);

                layoutDefaultToolStripMenuItem
                    = new ToolStripMenuItem(
                        null,
                        Resources.layout_default_16,
                        ResetQueryLayout);

                layoutToolStripDropDownButton.DropDownItems.Add(layoutDefaultToolStripMenuItem);

                // The button is added to the strip only after all three items are in its
                // drop-down.
                toolStrip.Items.Add(layoutToolStripDropDownButton);
            }
        }
    }
}
