/*
 * Shows an object definition's statistics as a two-column grid of labels: captions on the left,
 * values on the right. The constructor builds the grid, and every value label starts as "-".
 * SetDataSource stores the definition and calls Outline, which formats each property into its
 * value label. Both methods pass any exception to ApplicationErrorHelper. The IDocument members
 * store the manager given to Initialize, do nothing on Activate and always return true from
 * Deactivate.
 */
using System;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Statistics of a table.
    /// </summary>
    public class DescribeStatistics : AdvancedControl, IDocument
    {
        /// <summary>
        /// Set by SetDataSource and read by Outline; it is null until the first call, and Outline
        /// then changes nothing.
        /// </summary>
        private ObjectDefinition objectDefinition;

        public DescribeStatistics()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set the database to describe.
        /// </summary>
        /// <param name="objectDefinition">The object/connection.</param>
        public void SetDataSource(ObjectDefinition objectDefinition)
        {
            // The field is assigned before Outline runs, because Outline reads the field rather
            // than taking a parameter.
            try
            {
                this.objectDefinition = objectDefinition;

                Outline();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void Outline()
        {
            try
            {
                // A null definition returns early, so the labels keep their previous values, or
                // "-" if nothing was shown yet.
                if (objectDefinition is null)
                {
                    return;
                }

                // A null format makes DateTime.ToString use the culture's general format. When a
                // nullable value is absent, ?. yields null, and a WinForms label given null text
                // shows an empty string.
                string rowCountStringFormat = null;
        
                creationDateLabel.Text = objectDefinition.CreationDateUtc?.ToString(rowCountStringFormat);

                lastUpdateDateLabel.Text = objectDefinition.LastUpdateDateUtc?.ToString(rowCountStringFormat);

                // "N0" rounds to a whole number and adds group separators, e.g. 1234567.6 becomes
                // "1,234,568" under an English culture.
                estimatedNumberOfRowsLabel.Text = objectDefinition.EstimatedNumberOfRows?.ToString("N0");

                estimatedSizeBytesLabel.Text = objectDefinition.EstimatedSizeBytes?.ToString("N0");

                // These properties are formatted without ?., so they always produce text once a
                // definition is set.
                writesExecutedLabel.Text = objectDefinition.WritesExecuted.ToString("N0");

                rowsWrittenLabel.Text = objectDefinition.RowsWritten.ToString("N0");

                rowsWriteTotalClockTimeMsLabel.Text = objectDefinition.RowsWriteTotalClockTimeMs.ToString("N0");

                measuredAverageAccessLatencyMsLabel.Text = objectDefinition.MeasuredAverageAccessLatencyMs.ToString("N0");

                pointQueriesExecutedLabel.Text = objectDefinition.PointQueriesExecuted.ToString("N0");

                pointQueriesExecutionTotalClockTimeMsLabel.Text = objectDefinition.PointQueriesExecutionTotalClockTimeMs.ToString("N0");

                fullTableScansExecutedLabel.Text = objectDefinition.FullTableScansExecuted.ToString("N0");

                fullTableScanRowRetrievalTotalClockTimeMsLabel.Text = objectDefinition.FullTableScanRowRetrievalTotalClockTimeMs.ToString("N0");

                staticAverageAccessLatencyMsLabel.Text = objectDefinition.StaticAverageAccessLatencyMs?.ToString("N0");

                staticAverageFullSCanRowsPerMinuteLabel.Text = objectDefinition.StaticAverageFullScanRowsPerMinute?.ToString("N0");

                staticAveragePointQueryRowsPerMinuteLabel.Text = objectDefinition.StaticAveragePointQueryRowsPerMinute?.ToString("N0");

                staticAverageWriteRowsPerMinuteLabel.Text = objectDefinition.StaticAverageWriteRowsPerMinute?.ToString("N0");
            }
            catch (Exception ex)
            {
                // An exception here stops the remaining labels from updating; those already set
                // keep their new text.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Manager of the document.
        /// </summary>

        public IDocumentManager DocumentManager { get; private set; }

        /// <summary>
        /// The WinForms designer's ShouldSerialize convention: returning false keeps
        /// DocumentManager out of designer-generated code.
        /// </summary>
        public bool ShouldSerializeDocumentManager()
        {
            return false;
        }

        /// <summary>
        /// Method to execute when window is activated.
        /// </summary>
        public void Activate()
        {
            // Do nothing.
        }

        /// <summary>
        /// Method to execute when window is de-activated.
        /// </summary>
        public bool Deactivate()
        {
            // Always returns true, with no checks.
            return true;
        }

        /// <summary>
        /// Called when the document manager has initialized.
        /// </summary>
        /// <param name="documentManager">Manager of the document.</param>
        public void Initialize(IDocumentManager documentManager)
        {
            // Stored only for the DocumentManager property; nothing else in this class reads it.
            DocumentManager = documentManager;
        }

        /// <summary>
        /// Creates 32 labels in 16 rows of a TableLayoutPanel: caption labels in column 0, which is
        /// a fixed 300 pixels wide, and value labels in column 1, which is auto-sized. Default
        /// RowStyle objects size each row to its content. SuspendLayout before the controls are
        /// added, with ResumeLayout after, lets layout run once instead of after every addition.
        /// </summary>
        private void InitializeComponent()
        {
            this.creationDateLabel1 = new AdvancedLabel();
            this.estimatedNumberOfRowsLabel1 = new AdvancedLabel();
            this.rowsWriteTotalClockTimeMsLabel1 = new AdvancedLabel();
            this.pointQueriesExecutedLabel1 = new AdvancedLabel();
            this.pointQueriesExecutionTotalClockTimeMsLabel1 = new AdvancedLabel();
            this.writesExecutedLabel1 = new AdvancedLabel();
            this.fullTableScansExecutedLabel1 = new AdvancedLabel();
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1 = new AdvancedLabel();
            this.estimatedSizeKbLabel1 = new AdvancedLabel();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.writesExecutedLabel = new AdvancedLabel();
            this.fullTableScansExecutedLabel = new AdvancedLabel();
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel = new AdvancedLabel();
            this.estimatedSizeBytesLabel = new AdvancedLabel();
            this.pointQueriesExecutionTotalClockTimeMsLabel = new AdvancedLabel();
            this.pointQueriesExecutedLabel = new AdvancedLabel();
            this.rowsWriteTotalClockTimeMsLabel = new AdvancedLabel();
            this.estimatedNumberOfRowsLabel = new AdvancedLabel();
            this.creationDateLabel = new AdvancedLabel();
            this.measuredAverageAccessLatencyMsLabel1 = new AdvancedLabel();
            this.measuredAverageAccessLatencyMsLabel = new AdvancedLabel();
            this.rowsWrittenLabel1 = new AdvancedLabel();
            this.rowsWrittenLabel = new AdvancedLabel();
            this.lastUpdateDateLabel1 = new AdvancedLabel();
            this.lastUpdateDateLabel = new AdvancedLabel();
            this.staticAverageAccessLatencyMsLabel1 = new AdvancedLabel();
            this.staticAverageAccessLatencyMsLabel = new AdvancedLabel();
            this.staticAverageFullSCanRowsPerMinuteLabel1 = new AdvancedLabel();
            this.staticAverageFullSCanRowsPerMinuteLabel = new AdvancedLabel();
            this.staticAveragePointQueryRowsPerMinuteLabel1 = new AdvancedLabel();
            this.staticAveragePointQueryRowsPerMinuteLabel = new AdvancedLabel();
            this.staticAverageWriteRowsPerMinuteLabel1 = new AdvancedLabel();
            this.staticAverageWriteRowsPerMinuteLabel = new AdvancedLabel();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // creationDateLabel1
            // 
            this.creationDateLabel1.AutoSize = true;
            this.creationDateLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.creationDateLabel1.Location = new System.Drawing.Point(3, 0);
            this.creationDateLabel1.Name = "creationDateLabel1";
            this.creationDateLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.creationDateLabel1.Size = new System.Drawing.Size(194, 23);
            this.creationDateLabel1.TabIndex = 0;
            this.creationDateLabel1.Text = "{res:fenladex_creation_date}";
            // 
            // estimatedNumberOfRowsLabel1
            // 
            this.estimatedNumberOfRowsLabel1.AutoSize = true;
            this.estimatedNumberOfRowsLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.estimatedNumberOfRowsLabel1.Location = new System.Drawing.Point(3, 46);
            this.estimatedNumberOfRowsLabel1.Name = "estimatedNumberOfRowsLabel1";
            this.estimatedNumberOfRowsLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.estimatedNumberOfRowsLabel1.Size = new System.Drawing.Size(194, 23);
            this.estimatedNumberOfRowsLabel1.TabIndex = 4;
            this.estimatedNumberOfRowsLabel1.Text = "{res:fenladex_estimated_number_of_rows}";
            // 
            // rowsWriteTotalClockTimeMsLabel1
            // 
            this.rowsWriteTotalClockTimeMsLabel1.AutoSize = true;
            this.rowsWriteTotalClockTimeMsLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsWriteTotalClockTimeMsLabel1.Location = new System.Drawing.Point(3, 138);
            this.rowsWriteTotalClockTimeMsLabel1.Name = "rowsWriteTotalClockTimeMsLabel1";
            this.rowsWriteTotalClockTimeMsLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.rowsWriteTotalClockTimeMsLabel1.Size = new System.Drawing.Size(194, 23);
            this.rowsWriteTotalClockTimeMsLabel1.TabIndex = 12;
            this.rowsWriteTotalClockTimeMsLabel1.Text = "{res:fenladex_rows_write_total_clock_time_ms}";
            // 
            // pointQueriesExecutedLabel1
            // 
            this.pointQueriesExecutedLabel1.AutoSize = true;
            this.pointQueriesExecutedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointQueriesExecutedLabel1.Location = new System.Drawing.Point(3, 184);
            this.pointQueriesExecutedLabel1.Name = "pointQueriesExecutedLabel1";
            this.pointQueriesExecutedLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.pointQueriesExecutedLabel1.Size = new System.Drawing.Size(194, 23);
            this.pointQueriesExecutedLabel1.TabIndex = 16;
            this.pointQueriesExecutedLabel1.Text = "{res:fenladex_point_queries_executed}";
            // 
            // pointQueriesExecutionTotalClockTimeMsLabel1
            // 
            this.pointQueriesExecutionTotalClockTimeMsLabel1.AutoSize = true;
            this.pointQueriesExecutionTotalClockTimeMsLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointQueriesExecutionTotalClockTimeMsLabel1.Location = new System.Drawing.Point(3, 207);
            this.pointQueriesExecutionTotalClockTimeMsLabel1.Name = "pointQueriesExecutionTotalClockTimeMsLabel1";
            this.pointQueriesExecutionTotalClockTimeMsLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.pointQueriesExecutionTotalClockTimeMsLabel1.Size = new System.Drawing.Size(194, 23);
            this.pointQueriesExecutionTotalClockTimeMsLabel1.TabIndex = 18;
            this.pointQueriesExecutionTotalClockTimeMsLabel1.Text = "{res:fenladex_point_queries_execution_total_clock_time_ms}";
            // 
            // writesExecutedLabel1
            // 
            this.writesExecutedLabel1.AutoSize = true;
            this.writesExecutedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.writesExecutedLabel1.Location = new System.Drawing.Point(3, 92);
            this.writesExecutedLabel1.Name = "writesExecutedLabel1";
            this.writesExecutedLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.writesExecutedLabel1.Size = new System.Drawing.Size(194, 23);
            this.writesExecutedLabel1.TabIndex = 8;
            this.writesExecutedLabel1.Text = "{res:fenladex_writes_executed}";
            // 
            // fullTableScansExecutedLabel1
            // 
            this.fullTableScansExecutedLabel1.AutoSize = true;
            this.fullTableScansExecutedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullTableScansExecutedLabel1.Location = new System.Drawing.Point(3, 230);
            this.fullTableScansExecutedLabel1.Name = "fullTableScansExecutedLabel1";
            this.fullTableScansExecutedLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.fullTableScansExecutedLabel1.Size = new System.Drawing.Size(194, 23);
            this.fullTableScansExecutedLabel1.TabIndex = 20;
            this.fullTableScansExecutedLabel1.Text = "{res:fenladex_full_table_scans_executed}";
            // 
            // fullTableScanRowRetrievalTotalClockTimeMsLabel
            // 
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.AutoSize = true;
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.Location = new System.Drawing.Point(3, 230);
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.Name = "fullTableScanRowRetrievalTotalClockTimeMsLabel";
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.Size = new System.Drawing.Size(194, 23);
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.TabIndex = 20;
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel1.Text = "{res:fenladex_full_table_scan_row_retrieval_total_clock_time_ms}";
            // 
            // staticAverageAccessLatencyMsLabel1
            // 
            this.staticAverageAccessLatencyMsLabel1.AutoSize = true;
            this.staticAverageAccessLatencyMsLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAverageAccessLatencyMsLabel1.Location = new System.Drawing.Point(3, 230);
            this.staticAverageAccessLatencyMsLabel1.Name = "staticAverageAccessLatencyMsLabel1";
            this.staticAverageAccessLatencyMsLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAverageAccessLatencyMsLabel1.Size = new System.Drawing.Size(194, 23);
            this.staticAverageAccessLatencyMsLabel1.TabIndex = 20;
            this.staticAverageAccessLatencyMsLabel1.Text = "{res:fenladex_static_average_access_latency_ms}";
            // 
            // staticAverageFullSCanRowsPerMinuteLabel1
            // 
            this.staticAverageFullSCanRowsPerMinuteLabel1.AutoSize = true;
            this.staticAverageFullSCanRowsPerMinuteLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAverageFullSCanRowsPerMinuteLabel1.Location = new System.Drawing.Point(3, 230);
            this.staticAverageFullSCanRowsPerMinuteLabel1.Name = "staticAverageFullSCanRowsPerMinuteLabel1";
            this.staticAverageFullSCanRowsPerMinuteLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAverageFullSCanRowsPerMinuteLabel1.Size = new System.Drawing.Size(194, 23);
            this.staticAverageFullSCanRowsPerMinuteLabel1.TabIndex = 20;
            this.staticAverageFullSCanRowsPerMinuteLabel1.Text = "{res:fenladex_static_average_full_scan_rows_per_minute}";
            // 
            // staticAveragePointQueryRowsPerMinuteLabel1
            // 
            this.staticAveragePointQueryRowsPerMinuteLabel1.AutoSize = true;
            this.staticAveragePointQueryRowsPerMinuteLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAveragePointQueryRowsPerMinuteLabel1.Location = new System.Drawing.Point(3, 230);
            this.staticAveragePointQueryRowsPerMinuteLabel1.Name = "staticAveragePointQueryRowsPerMinuteLabel1";
            this.staticAveragePointQueryRowsPerMinuteLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAveragePointQueryRowsPerMinuteLabel1.Size = new System.Drawing.Size(194, 23);
            this.staticAveragePointQueryRowsPerMinuteLabel1.TabIndex = 20;
            this.staticAveragePointQueryRowsPerMinuteLabel1.Text = "{res:fenladex_static_average_point_query_rows_per_minute}";
            // 
            // staticAverageWriteRowsPerMinuteLabel1
            // 
            this.staticAverageWriteRowsPerMinuteLabel1.AutoSize = true;
            this.staticAverageWriteRowsPerMinuteLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAverageWriteRowsPerMinuteLabel1.Location = new System.Drawing.Point(3, 230);
            this.staticAverageWriteRowsPerMinuteLabel1.Name = "staticAverageWriteRowsPerMinute\u200BLabel1";
            this.staticAverageWriteRowsPerMinuteLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAverageWriteRowsPerMinuteLabel1.Size = new System.Drawing.Size(194, 23);
            this.staticAverageWriteRowsPerMinuteLabel1.TabIndex = 20;
            this.staticAverageWriteRowsPerMinuteLabel1.Text = "{res:fenladex_static_average_write_rows_per_minute}";
            // 
            // estimatedSizeKbLabel1
            // 
            this.estimatedSizeKbLabel1.AutoSize = true;
            this.estimatedSizeKbLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.estimatedSizeKbLabel1.Location = new System.Drawing.Point(3, 69);
            this.estimatedSizeKbLabel1.Name = "estimatedSizeKbLabel1";
            this.estimatedSizeKbLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.estimatedSizeKbLabel1.Size = new System.Drawing.Size(194, 23);
            this.estimatedSizeKbLabel1.TabIndex = 6;
            this.estimatedSizeKbLabel1.Text = "{res:fenladex_estimated_size_bytes}";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.ColumnCount = 2;
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableLayoutPanel.Controls.Add(this.creationDateLabel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.creationDateLabel1, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.lastUpdateDateLabel, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.lastUpdateDateLabel1, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.estimatedNumberOfRowsLabel, 1, 2);
            this.tableLayoutPanel.Controls.Add(this.estimatedNumberOfRowsLabel1, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.estimatedSizeKbLabel1, 0, 3);
            this.tableLayoutPanel.Controls.Add(this.estimatedSizeBytesLabel, 1, 3);
            this.tableLayoutPanel.Controls.Add(this.writesExecutedLabel, 1, 4);
            this.tableLayoutPanel.Controls.Add(this.writesExecutedLabel1, 0, 4);
            this.tableLayoutPanel.Controls.Add(this.rowsWrittenLabel, 1, 5);
            this.tableLayoutPanel.Controls.Add(this.rowsWrittenLabel1, 0, 5);
            this.tableLayoutPanel.Controls.Add(this.rowsWriteTotalClockTimeMsLabel, 1, 6);
            this.tableLayoutPanel.Controls.Add(this.rowsWriteTotalClockTimeMsLabel1, 0, 6);
            this.tableLayoutPanel.Controls.Add(this.measuredAverageAccessLatencyMsLabel, 1, 7);
            this.tableLayoutPanel.Controls.Add(this.measuredAverageAccessLatencyMsLabel1, 0, 7);
            this.tableLayoutPanel.Controls.Add(this.pointQueriesExecutedLabel, 1, 8);
            this.tableLayoutPanel.Controls.Add(this.pointQueriesExecutedLabel1, 0, 8);
            this.tableLayoutPanel.Controls.Add(this.pointQueriesExecutionTotalClockTimeMsLabel1, 0, 9);
            this.tableLayoutPanel.Controls.Add(this.pointQueriesExecutionTotalClockTimeMsLabel, 1, 9);
            this.tableLayoutPanel.Controls.Add(this.fullTableScansExecutedLabel, 1, 10);
            this.tableLayoutPanel.Controls.Add(this.fullTableScansExecutedLabel1, 0, 10);
            this.tableLayoutPanel.Controls.Add(this.fullTableScanRowRetrievalTotalClockTimeMsLabel, 1, 11);
            this.tableLayoutPanel.Controls.Add(this.fullTableScanRowRetrievalTotalClockTimeMsLabel1, 0, 11);
            this.tableLayoutPanel.Controls.Add(this.staticAverageAccessLatencyMsLabel, 1, 12);
            this.tableLayoutPanel.Controls.Add(this.staticAverageAccessLatencyMsLabel1, 0, 12);
            this.tableLayoutPanel.Controls.Add(this.staticAverageFullSCanRowsPerMinuteLabel, 1, 13);
            this.tableLayoutPanel.Controls.Add(this.staticAverageFullSCanRowsPerMinuteLabel1, 0, 13);
            this.tableLayoutPanel.Controls.Add(this.staticAveragePointQueryRowsPerMinuteLabel, 1, 14);
            this.tableLayoutPanel.Controls.Add(this.staticAveragePointQueryRowsPerMinuteLabel1, 0, 14);
            this.tableLayoutPanel.Controls.Add(this.staticAverageWriteRowsPerMinuteLabel, 1, 15);
            this.tableLayoutPanel.Controls.Add(this.staticAverageWriteRowsPerMinuteLabel1, 0, 15);
            this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel1";
            this.tableLayoutPanel.RowCount = 16;
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel.Size = new System.Drawing.Size(600, 600);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // writesExecutedLabel
            // 
            this.writesExecutedLabel.AutoSize = true;
            this.writesExecutedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.writesExecutedLabel.Location = new System.Drawing.Point(203, 92);
            this.writesExecutedLabel.Name = "writesExecutedLabel";
            this.writesExecutedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.writesExecutedLabel.Size = new System.Drawing.Size(394, 23);
            this.writesExecutedLabel.TabIndex = 9;
            this.writesExecutedLabel.Text = "-";
            // 
            // fullTableScansExecutedLabel
            // 
            this.fullTableScansExecutedLabel.AutoSize = true;
            this.fullTableScansExecutedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullTableScansExecutedLabel.Location = new System.Drawing.Point(203, 230);
            this.fullTableScansExecutedLabel.Name = "fullTableScansExecutedLabel";
            this.fullTableScansExecutedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.fullTableScansExecutedLabel.Size = new System.Drawing.Size(394, 23);
            this.fullTableScansExecutedLabel.TabIndex = 21;
            this.fullTableScansExecutedLabel.Text = "-";
            // 
            // fullTableScanRowRetrievalTotalClockTimeMsLabel
            // 
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.AutoSize = true;
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.Location = new System.Drawing.Point(203, 230);
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.Name = "fullTableScanRowRetrievalTotalClockTimeMsLabel";
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.Size = new System.Drawing.Size(394, 23);
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.TabIndex = 21;
            this.fullTableScanRowRetrievalTotalClockTimeMsLabel.Text = "-";
            // 
            // estimatedSizeBytesLabel
            // 
            this.estimatedSizeBytesLabel.AutoSize = true;
            this.estimatedSizeBytesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.estimatedSizeBytesLabel.Location = new System.Drawing.Point(203, 69);
            this.estimatedSizeBytesLabel.Name = "estimatedSizeBytesLabel";
            this.estimatedSizeBytesLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.estimatedSizeBytesLabel.Size = new System.Drawing.Size(394, 23);
            this.estimatedSizeBytesLabel.TabIndex = 7;
            this.estimatedSizeBytesLabel.Text = "-";
            // 
            // pointQueriesExecutionTotalClockTimeMsLabel
            // 
            this.pointQueriesExecutionTotalClockTimeMsLabel.AutoSize = true;
            this.pointQueriesExecutionTotalClockTimeMsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointQueriesExecutionTotalClockTimeMsLabel.Location = new System.Drawing.Point(203, 207);
            this.pointQueriesExecutionTotalClockTimeMsLabel.Name = "pointQueriesExecutionTotalClockTimeMsLabel";
            this.pointQueriesExecutionTotalClockTimeMsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.pointQueriesExecutionTotalClockTimeMsLabel.Size = new System.Drawing.Size(394, 23);
            this.pointQueriesExecutionTotalClockTimeMsLabel.TabIndex = 19;
            this.pointQueriesExecutionTotalClockTimeMsLabel.Text = "-";
            // 
            // labelSingularLabel
            // 
            this.pointQueriesExecutedLabel.AutoSize = true;
            this.pointQueriesExecutedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pointQueriesExecutedLabel.Location = new System.Drawing.Point(203, 184);
            this.pointQueriesExecutedLabel.Name = "labelSingularLabel";
            this.pointQueriesExecutedLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.pointQueriesExecutedLabel.Size = new System.Drawing.Size(394, 23);
            this.pointQueriesExecutedLabel.TabIndex = 17;
            this.pointQueriesExecutedLabel.Text = "-";
            // 
            // rowsWriteTotalClockTimeMsLabel
            // 
            this.rowsWriteTotalClockTimeMsLabel.AutoSize = true;
            this.rowsWriteTotalClockTimeMsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsWriteTotalClockTimeMsLabel.Location = new System.Drawing.Point(203, 138);
            this.rowsWriteTotalClockTimeMsLabel.Name = "rowsWriteTotalClockTimeMsLabel";
            this.rowsWriteTotalClockTimeMsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.rowsWriteTotalClockTimeMsLabel.Size = new System.Drawing.Size(394, 23);
            this.rowsWriteTotalClockTimeMsLabel.TabIndex = 13;
            this.rowsWriteTotalClockTimeMsLabel.Text = "-";
            // 
            // estimatedNumberOfRowsLabel
            // 
            this.estimatedNumberOfRowsLabel.AutoSize = true;
            this.estimatedNumberOfRowsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.estimatedNumberOfRowsLabel.Location = new System.Drawing.Point(203, 46);
            this.estimatedNumberOfRowsLabel.Name = "estimatedNumberOfRowsLabel";
            this.estimatedNumberOfRowsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.estimatedNumberOfRowsLabel.Size = new System.Drawing.Size(394, 23);
            this.estimatedNumberOfRowsLabel.TabIndex = 5;
            this.estimatedNumberOfRowsLabel.Text = "-";
            // 
            // nameLabel
            // 
            this.creationDateLabel.AutoSize = true;
            this.creationDateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.creationDateLabel.Location = new System.Drawing.Point(203, 0);
            this.creationDateLabel.Name = "nameLabel";
            this.creationDateLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.creationDateLabel.Size = new System.Drawing.Size(394, 23);
            this.creationDateLabel.TabIndex = 1;
            this.creationDateLabel.Text = "-";
            // 
            // measuredAverageAccessLatencyMsLabel1
            // 
            this.measuredAverageAccessLatencyMsLabel1.AutoSize = true;
            this.measuredAverageAccessLatencyMsLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.measuredAverageAccessLatencyMsLabel1.Location = new System.Drawing.Point(3, 161);
            this.measuredAverageAccessLatencyMsLabel1.Name = "measuredAverageAccessLatencyMsLabel1";
            this.measuredAverageAccessLatencyMsLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.measuredAverageAccessLatencyMsLabel1.Size = new System.Drawing.Size(194, 23);
            this.measuredAverageAccessLatencyMsLabel1.TabIndex = 14;
            this.measuredAverageAccessLatencyMsLabel1.Text = "{res:fenladex_measured_average_access_latency_ms}";
            // 
            // measuredAverageAccessLatencyMsLabel
            // 
            this.measuredAverageAccessLatencyMsLabel.AutoSize = true;
            this.measuredAverageAccessLatencyMsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.measuredAverageAccessLatencyMsLabel.Location = new System.Drawing.Point(203, 161);
            this.measuredAverageAccessLatencyMsLabel.Name = "measuredAverageAccessLatencyMsLabel";
            this.measuredAverageAccessLatencyMsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.measuredAverageAccessLatencyMsLabel.Size = new System.Drawing.Size(394, 23);
            this.measuredAverageAccessLatencyMsLabel.TabIndex = 15;
            this.measuredAverageAccessLatencyMsLabel.Text = "-";
            // 
            // rowsWrittenLabel1
            // 
            this.rowsWrittenLabel1.AutoSize = true;
            this.rowsWrittenLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsWrittenLabel1.Location = new System.Drawing.Point(3, 115);
            this.rowsWrittenLabel1.Name = "rowsWrittenLabel1";
            this.rowsWrittenLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.rowsWrittenLabel1.Size = new System.Drawing.Size(194, 23);
            this.rowsWrittenLabel1.TabIndex = 10;
            this.rowsWrittenLabel1.Text = "{res:fenladex_rows_written}";
            // 
            // rowsWrittenLabel
            // 
            this.rowsWrittenLabel.AutoSize = true;
            this.rowsWrittenLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rowsWrittenLabel.Location = new System.Drawing.Point(203, 115);
            this.rowsWrittenLabel.Name = "rowsWrittenLabel";
            this.rowsWrittenLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.rowsWrittenLabel.Size = new System.Drawing.Size(394, 23);
            this.rowsWrittenLabel.TabIndex = 11;
            this.rowsWrittenLabel.Text = "-";
            // 
            // lastUpdateDateLabel1
            // 
            this.lastUpdateDateLabel1.AutoSize = true;
            this.lastUpdateDateLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastUpdateDateLabel1.Location = new System.Drawing.Point(3, 23);
            this.lastUpdateDateLabel1.Name = "lastUpdateDateLabel1";
            this.lastUpdateDateLabel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.lastUpdateDateLabel1.Size = new System.Drawing.Size(194, 23);
            this.lastUpdateDateLabel1.TabIndex = 2;
            this.lastUpdateDateLabel1.Text = "{res:fenladex_last_update_date}";
            // 
            // lastUpdateDateLabel
            // 
            this.lastUpdateDateLabel.AutoSize = true;
            this.lastUpdateDateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lastUpdateDateLabel.Location = new System.Drawing.Point(203, 23);
            this.lastUpdateDateLabel.Name = "lastUpdateDateLabel";
            this.lastUpdateDateLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.lastUpdateDateLabel.Size = new System.Drawing.Size(394, 23);
            this.lastUpdateDateLabel.TabIndex = 3;
            this.lastUpdateDateLabel.Text = "-";
            // 
            // staticAverageAccessLatencyMsLabel
            // 
            this.staticAverageAccessLatencyMsLabel.AutoSize = true;
            this.staticAverageAccessLatencyMsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAverageAccessLatencyMsLabel.Location = new System.Drawing.Point(203, 115);
            this.staticAverageAccessLatencyMsLabel.Name = "staticAverageAccessLatencyMsLabel";
            this.staticAverageAccessLatencyMsLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAverageAccessLatencyMsLabel.Size = new System.Drawing.Size(394, 23);
            this.staticAverageAccessLatencyMsLabel.TabIndex = 11;
            this.staticAverageAccessLatencyMsLabel.Text = "-";
            // 
            // staticAverageFullSCanRowsPerMinuteLabel
            // 
            this.staticAverageFullSCanRowsPerMinuteLabel.AutoSize = true;
            this.staticAverageFullSCanRowsPerMinuteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAverageFullSCanRowsPerMinuteLabel.Location = new System.Drawing.Point(203, 115);
            this.staticAverageFullSCanRowsPerMinuteLabel.Name = "staticAverageFullSCanRowsPerMinuteLabel";
            this.staticAverageFullSCanRowsPerMinuteLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAverageFullSCanRowsPerMinuteLabel.Size = new System.Drawing.Size(394, 23);
            this.staticAverageFullSCanRowsPerMinuteLabel.TabIndex = 11;
            this.staticAverageFullSCanRowsPerMinuteLabel.Text = "-";
            // 
            // staticAveragePointQueryRowsPerMinuteLabel
            // 
            this.staticAveragePointQueryRowsPerMinuteLabel.AutoSize = true;
            this.staticAveragePointQueryRowsPerMinuteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAveragePointQueryRowsPerMinuteLabel.Location = new System.Drawing.Point(203, 115);
            this.staticAveragePointQueryRowsPerMinuteLabel.Name = "staticAveragePointQueryRowsPerMinuteLabel";
            this.staticAveragePointQueryRowsPerMinuteLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAveragePointQueryRowsPerMinuteLabel.Size = new System.Drawing.Size(394, 23);
            this.staticAveragePointQueryRowsPerMinuteLabel.TabIndex = 11;
            this.staticAveragePointQueryRowsPerMinuteLabel.Text = "-";
            // 
            // staticAverageWriteRowsPerMinuteLabel
            // 
            this.staticAverageWriteRowsPerMinuteLabel.AutoSize = true;
            this.staticAverageWriteRowsPerMinuteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.staticAverageWriteRowsPerMinuteLabel.Location = new System.Drawing.Point(203, 115);
            this.staticAverageWriteRowsPerMinuteLabel.Name = "staticAverageWriteRowsPerMinute\u200BLabel";
            this.staticAverageWriteRowsPerMinuteLabel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.staticAverageWriteRowsPerMinuteLabel.Size = new System.Drawing.Size(394, 23);
            this.staticAverageWriteRowsPerMinuteLabel.TabIndex = 11;
            this.staticAverageWriteRowsPerMinuteLabel.Text = "-";
            // 
            // DescribeStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(600, 600);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "DescribeStatistics";
            this.Size = new System.Drawing.Size(600, 600);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fields with no trailing 1 are the value labels that Outline writes; fields ending in 1
        /// hold the fixed captions.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private AdvancedLabel fullTableScansExecutedLabel;
        private AdvancedLabel fullTableScanRowRetrievalTotalClockTimeMsLabel;
        private AdvancedLabel estimatedSizeBytesLabel;
        private AdvancedLabel pointQueriesExecutionTotalClockTimeMsLabel;
        private AdvancedLabel pointQueriesExecutedLabel;
        private AdvancedLabel rowsWriteTotalClockTimeMsLabel;
        private AdvancedLabel estimatedNumberOfRowsLabel;
        private AdvancedLabel creationDateLabel;
        private AdvancedLabel writesExecutedLabel;
        private AdvancedLabel creationDateLabel1;
        private AdvancedLabel estimatedNumberOfRowsLabel1;
        private AdvancedLabel rowsWriteTotalClockTimeMsLabel1;
        private AdvancedLabel pointQueriesExecutedLabel1;
        private AdvancedLabel pointQueriesExecutionTotalClockTimeMsLabel1;
        private AdvancedLabel writesExecutedLabel1;
        private AdvancedLabel fullTableScansExecutedLabel1;
        private AdvancedLabel fullTableScanRowRetrievalTotalClockTimeMsLabel1;
        private AdvancedLabel estimatedSizeKbLabel1;
        private AdvancedLabel measuredAverageAccessLatencyMsLabel;
        private AdvancedLabel measuredAverageAccessLatencyMsLabel1;
        private AdvancedLabel lastUpdateDateLabel;
        private AdvancedLabel lastUpdateDateLabel1;
        private AdvancedLabel rowsWrittenLabel;
        private AdvancedLabel rowsWrittenLabel1;
        private AdvancedLabel staticAverageAccessLatencyMsLabel;
        private AdvancedLabel staticAverageAccessLatencyMsLabel1;
        private AdvancedLabel staticAverageFullSCanRowsPerMinuteLabel;
        private AdvancedLabel staticAverageFullSCanRowsPerMinuteLabel1;
        private AdvancedLabel staticAveragePointQueryRowsPerMinuteLabel;
        private AdvancedLabel staticAveragePointQueryRowsPerMinuteLabel1;
        private AdvancedLabel staticAverageWriteRowsPerMinuteLabel;
        private AdvancedLabel staticAverageWriteRowsPerMinuteLabel1;
    }
}
