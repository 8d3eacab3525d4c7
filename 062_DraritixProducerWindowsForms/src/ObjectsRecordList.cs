/*
 * Shows the result of a SQL statement in a grid whose data source holds only a row count and
 * column keys, with each cell value supplied on request. ExecuteQuery stores the statement, and
 * FetchData shows a progress form and starts a background worker; the worker marshals back onto
 * the control's thread to run WorkThread and close the form. For a SELECT, WorkThread counts the
 * rows, fetches a capped row set, rebuilds the columns and the name-to-index map, and rebinds the
 * grid. Any other statement is simply executed. CellDataRequested then reads values from the
 * stored result set through that map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win;

using Lookups;

namespace Draritix.Producer.Windows.Forms
{
    public class ObjectsRecordList : UserControl
    {
        private const string COMMENT_PREFIX = "--";

        /// <summary>
        /// Cap on the rows fetched for one query; WorkThread binds it to both query parameters.
        /// </summary>
        readonly int MAX_STEP_COUNT = EmbeddedDataReader.ReadInt32(43700);

        private ResultSet actionTable;
        private string    sqlStatement;
        private string    nameQueryExpression;
        /// <summary>
        /// Rows actually returned in actionTable, which can be fewer than countRecords;
        /// CellDataRequested clamps row indexes to it.
        /// </summary>
        private int       fetchedRows;
        /// <summary>
        /// Row count reported by the COUNT query; the data source is sized to it, so the grid can
        /// list more rows than were fetched.
        /// </summary>
        private int       countRecords;
        /// <summary>
        /// Maps each result column name to the index of its band column, and that index is also
        /// used to pick the value out of a result row.
        /// </summary>
        private Dictionary<string, int> columnDefinitions = new Dictionary<string, int>();

        private IContainer components;
        private UltraDataSource ultraDataSource1;
        private UltraGrid ultraGrid1;

        public ObjectsRecordList()
        {
            InitializeComponent();

            // The data source stores no row data itself, so grid cells get their values only
            // through this handler.
            ultraDataSource1.CellDataRequested += new CellDataRequestedEventHandler(ultraDataSource1_CellDataRequested);
        }

        /// <summary>
        /// Result set of the last SELECT run, or null before any SELECT has run.
        /// </summary>
        public ResultSet ActionTable
        {
            get { return actionTable; }
        }

        /// <summary>
        /// An empty or null statement leaves the grid unchanged, because FetchData does nothing for
        /// it.
        /// </summary>
        public void ExecuteQuery(string sqlStatement)
        {
            this.sqlStatement = sqlStatement;

            FetchData();
        }

        /// <summary>
        /// Makes a click select the whole row and installs a creation filter that draws row
        /// numbers, widening the row selectors to fit them.
        /// </summary>
        void ultraGrid1_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
            e.Layout.Override.CellClickAction           = CellClickAction.RowSelect;

            ultraGrid1.CreationFilter = new RowNumberUIElement();
            e.Layout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
        }

        void ultraDataSource1_CellDataRequested(object sender, CellDataRequestedEventArgs e)
        {
            try
            {
                var actionProcedures = DataContextProvider.Current.DataContext.ActionProcedures;
                if (actionTable.Result.Count > 0)
                {
                    // The row index is clamped to the last fetched row, so rows past the fetch
                    // repeat it: with 500 counted and 100 fetched, row 250 shows row 99.
                    var value =
                        actionTable.Result[Math.Min(e.Row.Index, fetchedRows - 1)][columnDefinitions[e.Column.Key]];

                    // Binary values are shown as the text NULL rather than as raw bytes.
                    if (value as byte[] != null)
                    {
                        e.Data = "NULL";
                    }
                    else
                    {
                        e.Data = value;
                    }
                }
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, false, null);
            }
        }

        /// <summary>
        /// Does nothing for an empty statement. The progress form's Abort event asks the worker to
        /// cancel.
        /// </summary>
        private void FetchData()
        {
            try
            {
                if (!string.IsNullOrEmpty(this.sqlStatement))
                {
                    var applyQueryExecutionBackgroundWorker = new BackgroundWorker();
                    applyQueryExecutionBackgroundWorker.WorkerSupportsCancellation = true;

                    // Form can be cancelled by user using cancel button
                    var progressExecutionForm = new ProgressExecutionForm();
                    progressExecutionForm.Abort +=
                        (sender1, e1) =>
                            {
                                applyQueryExecutionBackgroundWorker.CancelAsync();
                            };

                    applyQueryExecutionBackgroundWorker.DoWork +=
                        (sender1, e1) =>
                            {
// Long running task
                                var sql = this.Invoke((MethodInvoker)delegate
                                                                         {
                                                                             // Invoke runs WorkThread on the control's thread so
                                                                             // it may touch the grid; the progress form is then
                                                                             // closed only if it is still shown and not disposed.
                                                                             WorkThread();

                                                                             if (progressExecutionForm.IsHandleCreated &&
                                                                                 !progressExecutionForm.IsDisposed &&
                                                                                 progressExecutionForm.Visible)
                                                                             {
                                                                                 progressExecutionForm.Close();
                                                                             }
                                                                         });

                            };

                    progressExecutionForm.Show(this);

                    // Started after Show, so the form already exists when the work tries to close
                    // it.
                    applyQueryExecutionBackgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception e)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(e, false, null);
            }
        }

        private void WorkThread()
        {
            try
            {
                string sql = this.sqlStatement;

                if (!string.IsNullOrEmpty(sql))
                {
                    // Paired with EndUpdate both at the end of the success path and in the general
                    // catch, so painting resumes after an error too.
                    this.ultraGrid1.BeginUpdate();

                    var actionProcedures = DataContextProvider.Current.DataContext.ActionProcedures;

                    // The old map, columns and rows are cleared first so that no column or row
                    // from a previous query survives.
                    columnDefinitions.Clear();

                    this.ultraDataSource1.Band.Columns.Clear();
                    this.ultraDataSource1.Rows.SetCount(0);

                    // Only statements beginning with "SELECT " in any case are treated as queries;
                    // anything else goes to the non-query branch.
                    if (sql.StartsWith("SELECT ", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Counts rows by wrapping the statement as a subquery; the newline before
                        // the closing parenthesis ends any trailing line comment in the statement.
                        String estimateCountQuery = string.Format("SELECT COUNT(1) FROM ({0}\n)", sql.Replace(COMMENT_PREFIX, "--"));

                        // The scalar is read as decimal and then converted to int.
                        this.countRecords = Convert.ToInt32(actionProcedures.PassthroughSqlActionScalar<decimal>(estimateCountQuery));

            ultraDataSource1.Rows.SetCount(0);
            // Sizing the rows to the full count lets the grid scroll over every counted row, not
            // just the fetched ones.
            ultraDataSource1.Rows.SetCount(this.countRecords);

                        // Wraps the statement in a CTE and limits the output to rowCountToFetch
                        // rows, again with a newline to end any trailing comment.
                        this.nameQueryExpression = string.Format(@"WITH     INV$$_ROW_SET_ AS ({0}
)
SELECT   /*+ json_formatting=pretty */
         * 
FROM     INV$$_ROW_SET_ AS OF_THAT_WE_ARE_PROUD_OF
LIMIT    :rowCountToFetch", sql.Replace(COMMENT_PREFIX, "--"));

                        var parameterList = new ParameterList();
                        parameterList.Add("rowCountToFetch", MAX_STEP_COUNT);
                        parameterList.Add("maximumStepSize", MAX_STEP_COUNT);

                        this.actionTable = actionProcedures.PassthroughSqlActionTable(this.nameQueryExpression, parameterList);
            this.fetchedRows = actionTable.Result.Count;

                        foreach (Draritix.Data.DatabaseColumn fieldDefinition in this.actionTable.Fields)
                        {
                            // A field named SYS_NC_ROWINFO$ gets no grid column.
                            if (!string.Equals(fieldDefinition.Name, "SYS_NC_ROWINFO$"))
                            {
                                var column = this.ultraDataSource1.Band.Columns.Add(fieldDefinition.Name);

                                this.columnDefinitions.AddSafe(fieldDefinition.Name, column.Index);
                            }
                        }

                        this.ultraGrid1.DataBind();
                        // Widths are fitted to the rows visible at this moment only.
                        this.ultraGrid1.DisplayLayout.PerformAutoResizeColumns(true, PerformAutoSizeType.VisibleRows);
                    }
                    else
                    {
                        // Non-SELECT statements leave the grid empty, since its columns and rows
                        // were already cleared.
                        var affectedRowCount = actionProcedures.PassthroughSqlAction(sql);
                    }

                    this.ultraGrid1.EndUpdate();
                }
                else
                {
                    // Thrown with a translated message and caught by the general handler below.
                    throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_no_sql_query_supplied);
                }
            }
            catch (System.Threading.ThreadAbortException) { }
            catch (Exception e)
            {
                // An error mentioning "No DataContext" prompts the user to connect instead of
                // going to the shared handler.
                if (e.Message.Contains("No DataContext"))
                {
                    var result = System.Windows.Forms.MessageBox.Show("Please connect to a cloud");
                }
                else
                {
                    bool handled = UtilityBase.Current.HandleUnexpectedException(e, false, null);
                }

                this.ultraGrid1.EndUpdate();
            }
        }

        /// <summary>
        /// Disposing the designer container also disposes the data source, which was created with
        /// it.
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ultraDataSource1 = new UltraDataSource(this.components);
            this.ultraGrid1 = new UltraGrid();
            ((ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            ((ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.SuspendLayout();
            //
            // ultraDataSource1
            //
            this.ultraDataSource1.AllowAdd = false;
            this.ultraDataSource1.AllowDelete = false;
            //
            // ultraGrid1
            //
            this.ultraGrid1.DataMember = EmbeddedStringReader.ReadString(59607);
            this.ultraGrid1.DataSource = this.ultraDataSource1;
            this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid1.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid1.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = EmbeddedStringReader.ReadString(59620);
            this.ultraGrid1.Size = new System.Drawing.Size(600, 400);
            this.ultraGrid1.Text = EmbeddedStringReader.ReadString(59620);
            this.ultraGrid1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            //
            // ObjectsRecordList
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid1);
            this.Name = EmbeddedStringReader.ReadString(59641);
            this.Size = new System.Drawing.Size(600, 400);
            ((ISupportInitialize)(this.ultraDataSource1)).EndInit();
            ((ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
