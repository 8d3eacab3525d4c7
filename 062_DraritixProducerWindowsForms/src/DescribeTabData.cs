/*
 * Shows the rows of a table or view in an UltraGrid over a virtual UltraDataSource. SetDataSource
 * stores the table text, and FetchData counts the rows, sizes the data source to that count, loads
 * a first batch and adds one grid column per result field. The grid then pulls each cell through
 * CellDataRequested, which appends further batches until the requested row is covered and reads
 * the value by row and column index. columnDefinitions, dataTable, fetchedRows and countRecords
 * are shared by both paths, so FetchData must finish before cells are requested.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A custom grid usercontrol implementing infragistics.
    /// </summary>
    /// <history>
    /// E2013-937, 1-3-2013, Simple describe form extension to the framework. 
    /// </history>
    public class DescribeTabData : UserControl
    {
        /// <summary>
        /// Maps each result field name to the index of its data-source column, so a grid column key
        /// can be turned into a position within a ResultSet row.
        /// </summary>
        private Dictionary<string, int> columnDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// The DataTable containing the data of the requested table
        /// </summary>
        private ResultSet dataTable;

        /// <summary>
        /// Table or view text placed after FROM, with alias t, in both the count query and the row
        /// query.
        /// </summary>
        private string queryTableText;

        /// <summary>
        /// Kept so every later batch in CellDataRequested reruns the same select as the first
        /// batch.
        /// </summary>
        private string nameQueryExpression;

        /// <summary>
        /// Determines how many records will be read in one step
        /// </summary>
        private readonly int MAX_STEP_COUNT = 200;

        /// <summary>
        /// Determines how many data records have actually been fetched
        /// </summary>
        private int fetchedRows;

        /// <summary>
        /// Determines how many records will be actually fetched from the server
        /// </summary>
        private int countRecords;

        private ToolStrip toolStrip1;

        private System.ComponentModel.IContainer components;

        private UltraDataSource ultraDataSource1;

        private UltraGrid ultraGrid1;

        #region UITaskMainListEntitiesCore Members

        /// <summary>
        /// Constructor for the <see cref="DescribeTabData"/> grid usercontrol.
        /// </summary>
        public DescribeTabData()
        {
            toolStrip1 = new ToolStrip();

            InitializeComponent();

            ultraGrid1.SetAllowedKeys(null, toolStrip1, true, true);

            // With this handler the data source holds no values itself and asks for each cell when
            // the grid needs it.
            ultraDataSource1.CellDataRequested += new CellDataRequestedEventHandler(ultraDataSource1_CellDataRequested);
        }

        public void SetDataSource(string queryTable)
        {
            try
            {
                queryTableText = queryTable;
               
                Bind();
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        private void Bind()
        {
          
            // Fetch the records.
            FetchData();

        }

        private void FetchData()
        {
            try
            {
                #region Get the metadata

                string queryWithCount = $"select count(*) from {queryTableText} t";

                var actionProcedures = (ActionProceduresBase)DataContextProvider.Current.DataContext.ActionProcedures;
                
                columnDefinitions.Clear();
                // Clearing the columns together with the map keeps column indexes starting at 0
                // and in step with the field order added below.
                ultraDataSource1.Band.Columns.Clear();

                // The count comes back as a decimal and is converted to int; a count above the int
                // range makes Convert throw, which the catch below reports.
                countRecords = Convert.ToInt32(actionProcedures.PassthroughSqlActionScalar<Decimal>(queryWithCount));

                ultraDataSource1.Rows.SetCount(0);
                // Going through zero first discards every existing row, so none keep values from
                // an earlier table even when the new count equals the old one.
                ultraDataSource1.Rows.SetCount(countRecords);
                #endregion

                #region Create new dataset
                
                // Let's get the first records (it fasten this proces)
                nameQueryExpression = $"select t.* from {queryTableText} t";

                var parameters = new ParameterList();
                parameters.Add("min", 0);
                parameters.Add("max", MAX_STEP_COUNT);

                dataTable = actionProcedures.PassthroughSqlActionTable(nameQueryExpression, parameters);

                // Counts the rows the first call really returned, which is the starting min for
                // the next batch request.
                fetchedRows = dataTable.Result.Count;

                // Create the columns
                foreach (var field in dataTable.Fields)
                {
                    // Columns are added in field order, so a column's index equals its field's
                    // position in each result row, which is what the map records.
                    var ultraField = ultraDataSource1.Band.Columns.Add(field.Name);

                    columnDefinitions.AddSafe(field.Name, ultraField.Index);
                }

              

                #endregion

                this.ultraGrid1.SetAllowedKeys(null, toolStrip1, true, true);

                ultraGrid1.DataBind();

                ultraGrid1.DisplayLayout.PerformAutoResizeColumns(false, Infragistics.Win.UltraWinGrid.PerformAutoSizeType.AllRowsInBand);
             }
            catch (Exception exception)
            {
            
                // Failures are reported to the shared handler and not rethrown, so the grid keeps
                // whatever columns and rows were set before the failure.
                bool handled = UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        #endregion

        private void ultraGrid1_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            ((UltraGrid)this.ultraGrid1).CreationFilter = new RowNumberUIElement();

            // The row selector is widened to the width the row-number element asks for.
            e.Layout.Override.RowSelectorWidth = RowNumberUIElement.DesiredWidth;
        }

        private void ultraDataSource1_CellDataRequested(object sender, CellDataRequestedEventArgs e)
        {
            try
            {
                var actionProcedures = (ActionProceduresBase)DataContextProvider.Current.DataContext.ActionProcedures;

                // With 450 counted rows the valid indexes are 0 to 449, so a request for index 450
                // throws.
                if (e.Row.Index >= this.countRecords)
                {
                    throw new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_requested_index_is_higher_than_expected, e.Row.Index, countRecords));
                }

                // Compare if we need to fetch another bunch of records
                while (e.Row.Index >= this.fetchedRows)
                {
                    var fields = new ParameterList();
                    fields.Add("min", fetchedRows);
                    fields.Add("max", this.MAX_STEP_COUNT);

                    var stepData = actionProcedures.PassthroughSqlActionTable(nameQueryExpression, fields);

                    if (stepData.Result.Count == 0)
                    {
                        break;
                    }

                    this.dataTable.Result.AddRange(stepData.Result);

                    this.fetchedRows = dataTable.Result.Count;
                }

                // An empty table leaves the cell without data instead of indexing into an empty
                // result.
                if (dataTable.Result.Count > 0)
                {
                    var value = dataTable.Result[e.Row.Index][columnDefinitions[e.Column.Key]];

                    // Binary column values are shown as three dots instead of raw bytes.
                    if (value is byte[])
                    {
                        e.Data = "...";
                    }
                    else
                    {
                        e.Data = value;
                    }
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ultraDataSource1 = new UltraDataSource(this.components);
            this.ultraGrid1 = new UltraGrid();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraDataSource1
            // 
            this.ultraDataSource1.AllowAdd = false;
            this.ultraDataSource1.AllowDelete = false;
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.DataSource = this.ultraDataSource1;
            this.ultraGrid1.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
            this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
            this.ultraGrid1.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.False;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.CellClickAction = CellClickAction.CellSelect;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = SelectType.Extended;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this.ultraGrid1.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.ultraGrid1.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            this.ultraGrid1.DisplayLayout.UseFixedHeaders = false;
            this.ultraGrid1.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            this.ultraGrid1.DisplayLayout.ViewStyleBand = ViewStyleBand.Vertical;
            this.ultraGrid1.Dock = DockStyle.Fill;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(600, 400);
            this.ultraGrid1.TabIndex = 0;
            this.ultraGrid1.Text = "ultraGrid1";
            this.ultraGrid1.InitializeLayout += new InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
            // 
            // DescribeTabData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid1);
            this.Name = "DescribeTabData";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
