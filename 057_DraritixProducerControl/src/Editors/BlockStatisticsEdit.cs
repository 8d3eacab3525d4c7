/*
 * Shows the stored sync statistics of one block as read-only text in a two-column grid of caption
 * and value labels. The constructor builds the grid. SetDataSource must be called next: it stores
 * the block and the objects passed with it, then AddBindings writes each value label from the
 * block's counters. Download and upload groups are filled only when their total counts are
 * positive and blanked otherwise. An average and a spread of successful download times are derived
 * from running sums. Exceptions are passed to ApplicationErrorHelper instead of being rethrown.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System;
using ColumnStyle = System.Windows.Forms.ColumnStyle;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;
using Point = System.Drawing.Point;

namespace Draritix.Producer.Control.Editors
{
    public class BlockStatisticsEdit : EditorBase
    {
        private iea_database_v _settings;
        /// <summary>
        /// Block whose counters AddBindings reads; set only by SetDataSource.
        /// </summary>
        private iea_blocks_v _block;
        private Workbook _workbook;
        private ModelCache _modelCache;

        /// <summary>
        /// Typed to iea_blocks_v in InitializeComponent, then pointed at the block in AddBindings.
        /// </summary>
        private BindingSource iea_blocks_base_vBindingSource;
        private TableLayoutPanel blockStatisticsTableLayoutPanel;
        /// <summary>
        /// Fields ending in Label1 hold the values. Their captions are locals in
        /// InitializeComponent, except standardDeviationLabel.
        /// </summary>
        private AdvancedLabel blk_stat_downloads_successLabel1;
        private AdvancedLabel blk_stat_time_ms_downloads_lastLabel1;
        private AdvancedLabel blk_stat_time_ms_downloads_minLabel1;
        private AdvancedLabel blk_stat_time_ms_downloads_maxLabel1;
        private AdvancedLabel blk_stat_time_ms_downloads_totalLabel1;
        private AdvancedLabel blk_stat_time_ms_uploads_lastLabel1;
        private AdvancedLabel blk_stat_time_ms_uploads_minLabel1;
        private AdvancedLabel blk_stat_time_ms_uploads_maxLabel1;
        private AdvancedLabel blk_stat_time_ms_uploads_totalLabel1;
        private AdvancedLabel blk_stat_uploads_successLabel1;
        private AdvancedLabel blk_stat_uploads_totalLabel1;
        private AdvancedLabel blk_stat_rows_uploadedLabel1;
        private AdvancedLabel blk_stat_downloads_totalLabel1;
        private AdvancedLabel blk_stat_date_last_syncLabel1;
        private AdvancedLabel blk_stat_date_first_syncLabel1;
        private AdvancedLabel blk_stat_rows_downloadedLabel1;
        private AdvancedLabel standardDeviationLabel1;
        private AdvancedLabel blk_stat_pow_duration_ms_2_totalLabel1;
        private AdvancedLabel standardDeviationLabel;

        /// <summary>
        /// If InitializeComponent throws, the error is reported and construction still completes,
        /// so some child controls may be missing.
        /// </summary>
        public BlockStatisticsEdit()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        /// <summary>
        /// Safe to call again with another block: AddBindings rewrites or blanks every value label,
        /// so no values remain from an earlier block.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, iea_blocks_v block, Workbook workbook)
        {
            try
            {
                _settings   = settings;
                _block      = block;
                _workbook   = workbook;
                _modelCache = new ModelCache(settings, null);

                AddBindings(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Writes label texts directly from the block rather than through data bindings, so the
        /// labels change only when this method runs again.
        /// </summary>
        private void AddBindings(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                iea_blocks_base_vBindingSource.DataSource = _block;

                // The separators are quoted literals, so the current culture cannot replace them.
                // A null date gives a null Text, which shows as an empty label.
                blk_stat_date_first_syncLabel1.Text  = _block.blk_stat_date_first_sync?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss");
                blk_stat_date_last_syncLabel1.Text   = _block.blk_stat_date_last_sync?.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss");

                // When the total is zero, the whole download group is emptied, including success
                // and row counts. "N0" adds group separators and drops decimals, e.g. 12345 shows
                // as 12,345 under an English culture.
                if (_block.blk_stat_downloads_total > 0)
                {
                    blk_stat_downloads_successLabel1.Text = _block.blk_stat_downloads_success.ToString("N0");
                    blk_stat_downloads_totalLabel1.Text = _block.blk_stat_downloads_total.ToString("N0");
                    blk_stat_rows_downloadedLabel1.Text = _block.blk_stat_rows_downloaded.ToString("N0");

                    blk_stat_time_ms_downloads_lastLabel1.Text = _block.blk_stat_time_ms_downloads_last.ToString("N0");
                    blk_stat_time_ms_downloads_maxLabel1.Text = _block.blk_stat_time_ms_downloads_max.ToString("N0");
                    blk_stat_time_ms_downloads_minLabel1.Text = _block.blk_stat_time_ms_downloads_min.ToString("N0");
                    blk_stat_time_ms_downloads_totalLabel1.Text = _block.blk_stat_time_ms_downloads_total.ToString("N0");
                }
                else
                {
                    blk_stat_downloads_successLabel1.Text = string.Empty;
                    blk_stat_downloads_totalLabel1.Text = string.Empty;
                    blk_stat_rows_downloadedLabel1.Text = string.Empty;

                    blk_stat_time_ms_downloads_lastLabel1.Text = string.Empty;
                    blk_stat_time_ms_downloads_maxLabel1.Text = string.Empty;
                    blk_stat_time_ms_downloads_minLabel1.Text = string.Empty;
                    blk_stat_time_ms_downloads_totalLabel1.Text = string.Empty;
                }

                // The upload group follows the same rule, keyed only on blk_stat_uploads_total.
                if (_block.blk_stat_uploads_total > 0)
                {
                    blk_stat_rows_uploadedLabel1.Text = _block.blk_stat_rows_uploaded.ToString("N0");

                    blk_stat_time_ms_uploads_lastLabel1.Text = _block.blk_stat_time_ms_uploads_last.ToString("N0");
                    blk_stat_time_ms_uploads_maxLabel1.Text = _block.blk_stat_time_ms_uploads_max.ToString("N0");
                    blk_stat_time_ms_uploads_minLabel1.Text = _block.blk_stat_time_ms_uploads_min.ToString("N0");
                    blk_stat_time_ms_uploads_totalLabel1.Text = _block.blk_stat_time_ms_uploads_total.ToString("N0");

                    blk_stat_uploads_successLabel1.Text = _block.blk_stat_uploads_success.ToString("N0");
                    blk_stat_uploads_totalLabel1.Text = _block.blk_stat_uploads_total.ToString("N0");
                }
                else
                {
                    blk_stat_rows_uploadedLabel1.Text = string.Empty;

                    blk_stat_time_ms_uploads_lastLabel1.Text = string.Empty;
                    blk_stat_time_ms_uploads_maxLabel1.Text = string.Empty;
                    blk_stat_time_ms_uploads_minLabel1.Text = string.Empty;
                    blk_stat_time_ms_uploads_totalLabel1.Text = string.Empty;

                    blk_stat_uploads_successLabel1.Text = string.Empty;
                    blk_stat_uploads_totalLabel1.Text = string.Empty;
                }

                // Keyed on successful downloads rather than total downloads, because that count is
                // the divisor below. The guard also keeps a zero divisor out.
                if (_block.blk_stat_downloads_success > 0)
                {
                    // Example: 1500 ms spread over 2 successful downloads gives avg 750.
                    double avg = (_block.blk_stat_time_ms_downloads_success_total
                        / _block.blk_stat_downloads_success);
                    blk_stat_pow_duration_ms_2_totalLabel1.Text =
                        avg
                        .ToString("N0");

                    // Continuing the example with durations 700 and 800, the sum of squares is
                    // 1130000. Subtracting 750² × 2 = 1125000 leaves 5000, and the square root
                    // shows as 71.
                    double sqrv2 =
                        _block.blk_stat_pow_duration_ms_2_total
                        - Math.Pow(avg, 2) * _block.blk_stat_downloads_success;
                    // Math.Abs keeps a slightly negative difference from giving Math.Sqrt a NaN
                    // result.
                    double stddev = Math.Sqrt(Math.Abs(sqrv2));

                    standardDeviationLabel1.Text =
                        stddev
                        .ToString("N0");
                }
                else
                {
                    blk_stat_pow_duration_ms_2_totalLabel1.Text = string.Empty;
                    standardDeviationLabel1.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Uses three columns: 200 px captions, a filling value column and a 22 px spacer. Rows 0–1
        /// hold dates, rows 2–10 hold downloads plus the average and spread, and rows 11–17 hold
        /// uploads. Caption texts are {res:...} keys, except the download-time caption.
        /// </summary>
        private void InitializeComponent()
        {
            this.standardDeviationLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blockStatisticsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.blk_stat_pow_duration_ms_2_totalLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_uploads_totalLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_uploads_successLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_uploads_totalLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_uploads_maxLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_uploads_minLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_uploads_lastLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_downloads_totalLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_downloads_maxLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_downloads_minLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_time_ms_downloads_lastLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_rows_uploadedLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_rows_downloadedLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_downloads_totalLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_downloads_successLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_date_last_syncLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_date_first_syncLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.standardDeviationLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.iea_blocks_base_vBindingSource = new System.Windows.Forms.BindingSource(components);
            AdvancedLabel blk_stat_date_first_syncLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_date_last_syncLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_downloads_successLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_downloads_totalLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_rows_downloadedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_rows_uploadedLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_downloads_lastLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_downloads_minLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_downloads_maxLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_downloads_totalLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_uploads_lastLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_uploads_minLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_uploads_maxLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_time_ms_uploads_totalLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_uploads_successLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel blk_stat_uploads_totalLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            AdvancedLabel averageLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blk_stat_pow_duration_ms_2_totalLabel1 = new Draritix.Producer.Windows.Forms.AdvancedLabel();
            this.blockStatisticsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iea_blocks_base_vBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // iea_blocks_base_vBindingSource
            // 
            this.iea_blocks_base_vBindingSource.DataSource = typeof(Draritix.Producer.Control.iea_blocks_v);
            // 
            // blk_stat_date_first_syncLabel
            // 
            blk_stat_date_first_syncLabel.AutoSize = true;
            blk_stat_date_first_syncLabel.Location = new System.Drawing.Point(3, 0);
            blk_stat_date_first_syncLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_date_first_syncLabel.Name = "blk_stat_date_first_syncLabel";
            blk_stat_date_first_syncLabel.Size = new System.Drawing.Size(143, 26);
            blk_stat_date_first_syncLabel.TabIndex = 0;
            blk_stat_date_first_syncLabel.Text = "{res:fenladex_date_first_synchronization}";
            // 
            // blk_stat_date_last_syncLabel
            // 
            blk_stat_date_last_syncLabel.AutoSize = true;
            blk_stat_date_last_syncLabel.Location = new System.Drawing.Point(3, 26);
            blk_stat_date_last_syncLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_date_last_syncLabel.Name = "blk_stat_date_last_syncLabel";
            blk_stat_date_last_syncLabel.Size = new System.Drawing.Size(143, 26);
            blk_stat_date_last_syncLabel.TabIndex = 2;
            blk_stat_date_last_syncLabel.Text = "{res:fenladex_date_last_synchronization}";
            // 
            // blk_stat_downloads_successLabel
            // 
            blk_stat_downloads_successLabel.AutoSize = true;
            blk_stat_downloads_successLabel.Location = new System.Drawing.Point(3, 104);
            blk_stat_downloads_successLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_downloads_successLabel.Name = "blk_stat_downloads_successLabel";
            blk_stat_downloads_successLabel.Size = new System.Drawing.Size(144, 26);
            blk_stat_downloads_successLabel.TabIndex = 4;
            blk_stat_downloads_successLabel.Text = "{res:fenladex_total_number_of_successful_downloads}";
            // 
            // blk_stat_downloads_totalLabel
            // 
            blk_stat_downloads_totalLabel.AutoSize = true;
            blk_stat_downloads_totalLabel.Location = new System.Drawing.Point(3, 130);
            blk_stat_downloads_totalLabel.Margin = new System.Windows.Forms.Padding(3, 16, 3, 4);
            blk_stat_downloads_totalLabel.Name = "blk_stat_downloads_totalLabel";
            blk_stat_downloads_totalLabel.Size = new System.Drawing.Size(139, 26);
            blk_stat_downloads_totalLabel.TabIndex = 6;
            blk_stat_downloads_totalLabel.Text = "{res:fenladex_total_number_of_downloads}";
            // 
            // blk_stat_rows_downloadedLabel
            // 
            blk_stat_rows_downloadedLabel.AutoSize = true;
            blk_stat_rows_downloadedLabel.Location = new System.Drawing.Point(3, 156);
            blk_stat_rows_downloadedLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_rows_downloadedLabel.Name = "blk_stat_rows_downloadedLabel";
            blk_stat_rows_downloadedLabel.Size = new System.Drawing.Size(142, 26);
            blk_stat_rows_downloadedLabel.TabIndex = 8;
            blk_stat_rows_downloadedLabel.Text = "{res:fenladex_total_number_of_rows_downloaded}";
            // 
            // blk_stat_rows_uploadedLabel
            // 
            blk_stat_rows_uploadedLabel.AutoSize = true;
            blk_stat_rows_uploadedLabel.Location = new System.Drawing.Point(3, 182);
            blk_stat_rows_uploadedLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_rows_uploadedLabel.Name = "blk_stat_rows_uploadedLabel";
            blk_stat_rows_uploadedLabel.Size = new System.Drawing.Size(142, 26);
            blk_stat_rows_uploadedLabel.TabIndex = 10;
            blk_stat_rows_uploadedLabel.Text = "{res:fenladex_total_number_of_rows_uploaded}";
            // 
            // blk_stat_time_ms_downloads_lastLabel
            // 
            blk_stat_time_ms_downloads_lastLabel.AutoSize = true;
            blk_stat_time_ms_downloads_lastLabel.Location = new System.Drawing.Point(3, 208);
            blk_stat_time_ms_downloads_lastLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_downloads_lastLabel.Name = "blk_stat_time_ms_downloads_lastLabel";
            blk_stat_time_ms_downloads_lastLabel.Size = new System.Drawing.Size(142, 26);
            blk_stat_time_ms_downloads_lastLabel.TabIndex = 12;
            blk_stat_time_ms_downloads_lastLabel.Text = "{res:fenladex_last_duration_ms_downloads}";
            // 
            // blk_stat_time_ms_downloads_minLabel
            // 
            blk_stat_time_ms_downloads_minLabel.AutoSize = true;
            blk_stat_time_ms_downloads_minLabel.Location = new System.Drawing.Point(3, 234);
            blk_stat_time_ms_downloads_minLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_downloads_minLabel.Name = "blk_stat_time_ms_downloads_minLabel";
            blk_stat_time_ms_downloads_minLabel.Size = new System.Drawing.Size(141, 26);
            blk_stat_time_ms_downloads_minLabel.TabIndex = 14;
            blk_stat_time_ms_downloads_minLabel.Text = "{res:fenladex_minimum_duration_ms_downloads}";
            // 
            // blk_stat_time_ms_downloads_maxLabel
            // 
            blk_stat_time_ms_downloads_maxLabel.AutoSize = true;
            blk_stat_time_ms_downloads_maxLabel.Location = new System.Drawing.Point(3, 260);
            blk_stat_time_ms_downloads_maxLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_downloads_maxLabel.Name = "blk_stat_time_ms_downloads_maxLabel";
            blk_stat_time_ms_downloads_maxLabel.Size = new System.Drawing.Size(144, 26);
            blk_stat_time_ms_downloads_maxLabel.TabIndex = 16;
            blk_stat_time_ms_downloads_maxLabel.Text = "{res:fenladex_maximum_duration_ms_downloads}";
            // 
            // blk_stat_time_ms_downloads_totalLabel
            // 
            blk_stat_time_ms_downloads_totalLabel.AutoSize = true;
            blk_stat_time_ms_downloads_totalLabel.Location = new System.Drawing.Point(3, 286);
            blk_stat_time_ms_downloads_totalLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_downloads_totalLabel.Name = "blk_stat_time_ms_downloads_totalLabel";
            blk_stat_time_ms_downloads_totalLabel.Size = new System.Drawing.Size(140, 26);
            blk_stat_time_ms_downloads_totalLabel.TabIndex = 18;
            blk_stat_time_ms_downloads_totalLabel.Text = "Total Download Time (ms)";
            // 
            // blk_stat_time_ms_uploads_lastLabel
            // 
            blk_stat_time_ms_uploads_lastLabel.AutoSize = true;
            blk_stat_time_ms_uploads_lastLabel.Location = new System.Drawing.Point(3, 312);
            blk_stat_time_ms_uploads_lastLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_uploads_lastLabel.Name = "blk_stat_time_ms_uploads_lastLabel";
            blk_stat_time_ms_uploads_lastLabel.Size = new System.Drawing.Size(142, 26);
            blk_stat_time_ms_uploads_lastLabel.TabIndex = 20;
            blk_stat_time_ms_uploads_lastLabel.Text = "{res:fenladex_last_duration_ms_uploads}";
            // 
            // blk_stat_time_ms_uploads_minLabel
            // 
            blk_stat_time_ms_uploads_minLabel.AutoSize = true;
            blk_stat_time_ms_uploads_minLabel.Location = new System.Drawing.Point(3, 338);
            blk_stat_time_ms_uploads_minLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_uploads_minLabel.Name = "blk_stat_time_ms_uploads_minLabel";
            blk_stat_time_ms_uploads_minLabel.Size = new System.Drawing.Size(141, 26);
            blk_stat_time_ms_uploads_minLabel.TabIndex = 22;
            blk_stat_time_ms_uploads_minLabel.Text = "{res:fenladex_minimum_duration_ms_uploads}";
            // 
            // blk_stat_time_ms_uploads_maxLabel
            // 
            blk_stat_time_ms_uploads_maxLabel.AutoSize = true;
            blk_stat_time_ms_uploads_maxLabel.Location = new System.Drawing.Point(3, 364);
            blk_stat_time_ms_uploads_maxLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_uploads_maxLabel.Name = "blk_stat_time_ms_uploads_maxLabel";
            blk_stat_time_ms_uploads_maxLabel.Size = new System.Drawing.Size(144, 26);
            blk_stat_time_ms_uploads_maxLabel.TabIndex = 24;
            blk_stat_time_ms_uploads_maxLabel.Text = "{res:fenladex_maximum_duration_ms_uploads}";
            // 
            // blk_stat_time_ms_uploads_totalLabel
            // 
            blk_stat_time_ms_uploads_totalLabel.AutoSize = true;
            blk_stat_time_ms_uploads_totalLabel.Location = new System.Drawing.Point(3, 390);
            blk_stat_time_ms_uploads_totalLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_time_ms_uploads_totalLabel.Name = "blk_stat_time_ms_uploads_totalLabel";
            blk_stat_time_ms_uploads_totalLabel.Size = new System.Drawing.Size(140, 26);
            blk_stat_time_ms_uploads_totalLabel.TabIndex = 26;
            blk_stat_time_ms_uploads_totalLabel.Text = "{res:fenladex_total_duration_ms_uploads}";
            // 
            // blk_stat_uploads_successLabel
            // 
            blk_stat_uploads_successLabel.AutoSize = true;
            blk_stat_uploads_successLabel.Location = new System.Drawing.Point(3, 52);
            blk_stat_uploads_successLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            blk_stat_uploads_successLabel.Name = "blk_stat_uploads_successLabel";
            blk_stat_uploads_successLabel.Size = new System.Drawing.Size(144, 26);
            blk_stat_uploads_successLabel.TabIndex = 28;
            blk_stat_uploads_successLabel.Text = "{res:fenladex_total_number_of_successful_uploads}";
            // 
            // blk_stat_uploads_totalLabel
            // 
            blk_stat_uploads_totalLabel.AutoSize = true;
            blk_stat_uploads_totalLabel.Location = new System.Drawing.Point(3, 78);
            blk_stat_uploads_totalLabel.Margin = new System.Windows.Forms.Padding(3, 16, 3, 4);
            blk_stat_uploads_totalLabel.Name = "blk_stat_uploads_totalLabel";
            blk_stat_uploads_totalLabel.Size = new System.Drawing.Size(139, 26);
            blk_stat_uploads_totalLabel.TabIndex = 30;
            blk_stat_uploads_totalLabel.Text = "{res:fenladex_total_number_of_uploads}";
            // 
            // averageLabel
            // 
            averageLabel.AutoSize = true;
            averageLabel.Location = new System.Drawing.Point(3, 426);
            averageLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            averageLabel.Name = "averageDurationLabel";
            averageLabel.Size = new System.Drawing.Size(133, 26);
            averageLabel.TabIndex = 32;
            averageLabel.Text = "{res:fenladex_average_duration_ms}";
            // 
            // standardDeviationLabel
            // 
            this.standardDeviationLabel.AutoSize = true;
            this.standardDeviationLabel.Location = new System.Drawing.Point(3, 462);
            this.standardDeviationLabel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standardDeviationLabel.Name = "standardDeviationLabel";
            this.standardDeviationLabel.Size = new System.Drawing.Size(141, 26);
            this.standardDeviationLabel.TabIndex = 32;
            this.standardDeviationLabel.Text = "{res:fenladex_standard_deviation_duration_ms}";
            // 
            // blockStatisticsTableLayoutPanel
            // 
            this.blockStatisticsTableLayoutPanel.AutoScroll = true;
            this.blockStatisticsTableLayoutPanel.ColumnCount = 3;
            this.blockStatisticsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.blockStatisticsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.blockStatisticsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_date_first_syncLabel, 0, 0);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_date_first_syncLabel1, 1, 0);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_date_last_syncLabel, 0, 1);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_date_last_syncLabel1, 1, 1);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_downloads_totalLabel, 0, 2);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_downloads_totalLabel1, 1, 2);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_downloads_successLabel, 0, 3);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_downloads_successLabel1, 1, 3);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_rows_downloadedLabel, 0, 4);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_rows_downloadedLabel1, 1, 4);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_downloads_lastLabel, 0, 5);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_downloads_lastLabel1, 1, 5);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_downloads_minLabel, 0, 6);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_downloads_minLabel1, 1, 6);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_downloads_maxLabel, 0, 7);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_downloads_maxLabel1, 1, 7);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_downloads_totalLabel, 0, 8);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_downloads_totalLabel1, 1, 8);
            this.blockStatisticsTableLayoutPanel.Controls.Add(averageLabel, 0, 9);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_pow_duration_ms_2_totalLabel1, 1, 9);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.standardDeviationLabel, 0, 10);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.standardDeviationLabel1, 1, 10);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_uploads_totalLabel, 0, 11);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_uploads_totalLabel1, 1, 11);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_uploads_successLabel, 0, 12);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_uploads_successLabel1, 1, 12);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_rows_uploadedLabel, 0, 13);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_rows_uploadedLabel1, 1, 13);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_uploads_lastLabel, 0, 14);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_uploads_lastLabel1, 1, 14);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_uploads_minLabel, 0, 15);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_uploads_minLabel1, 1, 15);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_uploads_maxLabel, 0, 16);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_uploads_maxLabel1, 1, 16);
            this.blockStatisticsTableLayoutPanel.Controls.Add(blk_stat_time_ms_uploads_totalLabel, 0, 17);
            this.blockStatisticsTableLayoutPanel.Controls.Add(this.blk_stat_time_ms_uploads_totalLabel1, 1, 17);
            this.blockStatisticsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.blockStatisticsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.blockStatisticsTableLayoutPanel.Name = "tableLayoutPanel1";
            this.blockStatisticsTableLayoutPanel.Padding = new System.Windows.Forms.Padding(9);
            this.blockStatisticsTableLayoutPanel.RowCount = 21;
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.blockStatisticsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.blockStatisticsTableLayoutPanel.Size = new System.Drawing.Size(564, 840);
            this.blockStatisticsTableLayoutPanel.TabIndex = 0;
            // 
            // blk_stat_pow_duration_ms_2_totalLabel1
            // 
            this.blk_stat_pow_duration_ms_2_totalLabel1.AutoSize = true;
            this.blk_stat_pow_duration_ms_2_totalLabel1.Location = new System.Drawing.Point(153, 426);
            this.blk_stat_pow_duration_ms_2_totalLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_pow_duration_ms_2_totalLabel1.Name = "blk_stat_pow_duration_ms_2_totalLabel1";
            this.blk_stat_pow_duration_ms_2_totalLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_pow_duration_ms_2_totalLabel1.TabIndex = 33;
            // 
            // blk_stat_uploads_totalLabel1
            // 
            this.blk_stat_uploads_totalLabel1.AutoSize = true;
            this.blk_stat_uploads_totalLabel1.Location = new System.Drawing.Point(153, 78);
            this.blk_stat_uploads_totalLabel1.Margin = new System.Windows.Forms.Padding(3, 16, 3, 4);
            this.blk_stat_uploads_totalLabel1.Name = "blk_stat_uploads_totalLabel1";
            this.blk_stat_uploads_totalLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_uploads_totalLabel1.TabIndex = 31;
            // 
            // blk_stat_uploads_successLabel1
            // 
            this.blk_stat_uploads_successLabel1.AutoSize = true;
            this.blk_stat_uploads_successLabel1.Location = new System.Drawing.Point(153, 52);
            this.blk_stat_uploads_successLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_uploads_successLabel1.Name = "blk_stat_uploads_successLabel1";
            this.blk_stat_uploads_successLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_uploads_successLabel1.TabIndex = 29;
            // 
            // blk_stat_time_ms_uploads_totalLabel1
            // 
            this.blk_stat_time_ms_uploads_totalLabel1.AutoSize = true;
            this.blk_stat_time_ms_uploads_totalLabel1.Location = new System.Drawing.Point(153, 390);
            this.blk_stat_time_ms_uploads_totalLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_uploads_totalLabel1.Name = "blk_stat_time_ms_uploads_totalLabel1";
            this.blk_stat_time_ms_uploads_totalLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_uploads_totalLabel1.TabIndex = 27;
            // 
            // blk_stat_time_ms_uploads_maxLabel1
            // 
            this.blk_stat_time_ms_uploads_maxLabel1.AutoSize = true;
            this.blk_stat_time_ms_uploads_maxLabel1.Location = new System.Drawing.Point(153, 364);
            this.blk_stat_time_ms_uploads_maxLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_uploads_maxLabel1.Name = "blk_stat_time_ms_uploads_maxLabel1";
            this.blk_stat_time_ms_uploads_maxLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_uploads_maxLabel1.TabIndex = 25;
            // 
            // blk_stat_time_ms_uploads_minLabel1
            // 
            this.blk_stat_time_ms_uploads_minLabel1.AutoSize = true;
            this.blk_stat_time_ms_uploads_minLabel1.Location = new System.Drawing.Point(153, 338);
            this.blk_stat_time_ms_uploads_minLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_uploads_minLabel1.Name = "blk_stat_time_ms_uploads_minLabel1";
            this.blk_stat_time_ms_uploads_minLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_uploads_minLabel1.TabIndex = 23;
            // 
            // blk_stat_time_ms_uploads_lastLabel1
            // 
            this.blk_stat_time_ms_uploads_lastLabel1.AutoSize = true;
            this.blk_stat_time_ms_uploads_lastLabel1.Location = new System.Drawing.Point(153, 312);
            this.blk_stat_time_ms_uploads_lastLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_uploads_lastLabel1.Name = "blk_stat_time_ms_uploads_lastLabel1";
            this.blk_stat_time_ms_uploads_lastLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_uploads_lastLabel1.TabIndex = 21;
            // 
            // blk_stat_time_ms_downloads_totalLabel1
            // 
            this.blk_stat_time_ms_downloads_totalLabel1.AutoSize = true;
            this.blk_stat_time_ms_downloads_totalLabel1.Location = new System.Drawing.Point(153, 286);
            this.blk_stat_time_ms_downloads_totalLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_downloads_totalLabel1.Name = "blk_stat_time_ms_downloads_totalLabel1";
            this.blk_stat_time_ms_downloads_totalLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_downloads_totalLabel1.TabIndex = 19;
            // 
            // blk_stat_time_ms_downloads_maxLabel1
            // 
            this.blk_stat_time_ms_downloads_maxLabel1.AutoSize = true;
            this.blk_stat_time_ms_downloads_maxLabel1.Location = new System.Drawing.Point(153, 260);
            this.blk_stat_time_ms_downloads_maxLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_downloads_maxLabel1.Name = "blk_stat_time_ms_downloads_maxLabel1";
            this.blk_stat_time_ms_downloads_maxLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_downloads_maxLabel1.TabIndex = 17;
            // 
            // blk_stat_time_ms_downloads_minLabel1
            // 
            this.blk_stat_time_ms_downloads_minLabel1.AutoSize = true;
            this.blk_stat_time_ms_downloads_minLabel1.Location = new System.Drawing.Point(153, 234);
            this.blk_stat_time_ms_downloads_minLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_downloads_minLabel1.Name = "blk_stat_time_ms_downloads_minLabel1";
            this.blk_stat_time_ms_downloads_minLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_downloads_minLabel1.TabIndex = 15;
            // 
            // blk_stat_time_ms_downloads_lastLabel1
            // 
            this.blk_stat_time_ms_downloads_lastLabel1.AutoSize = true;
            this.blk_stat_time_ms_downloads_lastLabel1.Location = new System.Drawing.Point(153, 208);
            this.blk_stat_time_ms_downloads_lastLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_time_ms_downloads_lastLabel1.Name = "blk_stat_time_ms_downloads_lastLabel1";
            this.blk_stat_time_ms_downloads_lastLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_time_ms_downloads_lastLabel1.TabIndex = 13;
            // 
            // blk_stat_rows_uploadedLabel1
            // 
            this.blk_stat_rows_uploadedLabel1.AutoSize = true;
            this.blk_stat_rows_uploadedLabel1.Location = new System.Drawing.Point(153, 182);
            this.blk_stat_rows_uploadedLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_rows_uploadedLabel1.Name = "blk_stat_rows_uploadedLabel1";
            this.blk_stat_rows_uploadedLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_rows_uploadedLabel1.TabIndex = 11;
            // 
            // blk_stat_rows_downloadedLabel1
            // 
            this.blk_stat_rows_downloadedLabel1.AutoSize = true;
            this.blk_stat_rows_downloadedLabel1.Location = new System.Drawing.Point(153, 156);
            this.blk_stat_rows_downloadedLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_rows_downloadedLabel1.Name = "blk_stat_rows_downloadedLabel1";
            this.blk_stat_rows_downloadedLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_rows_downloadedLabel1.TabIndex = 9;
            // 
            // blk_stat_downloads_totalLabel1
            // 
            this.blk_stat_downloads_totalLabel1.AutoSize = true;
            this.blk_stat_downloads_totalLabel1.Location = new System.Drawing.Point(153, 130);
            this.blk_stat_downloads_totalLabel1.Margin = new System.Windows.Forms.Padding(3, 16, 3, 4);
            this.blk_stat_downloads_totalLabel1.Name = "blk_stat_downloads_totalLabel1";
            this.blk_stat_downloads_totalLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_downloads_totalLabel1.TabIndex = 7;
            // 
            // blk_stat_downloads_successLabel1
            // 
            this.blk_stat_downloads_successLabel1.AutoSize = true;
            this.blk_stat_downloads_successLabel1.Location = new System.Drawing.Point(153, 104);
            this.blk_stat_downloads_successLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_downloads_successLabel1.Name = "blk_stat_downloads_successLabel1";
            this.blk_stat_downloads_successLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_downloads_successLabel1.TabIndex = 5;
            // 
            // blk_stat_date_last_syncLabel1
            // 
            this.blk_stat_date_last_syncLabel1.AutoSize = true;
            this.blk_stat_date_last_syncLabel1.Location = new System.Drawing.Point(153, 26);
            this.blk_stat_date_last_syncLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_date_last_syncLabel1.Name = "blk_stat_date_last_syncLabel1";
            this.blk_stat_date_last_syncLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_date_last_syncLabel1.TabIndex = 3;
            // 
            // blk_stat_date_first_syncLabel1
            // 
            this.blk_stat_date_first_syncLabel1.AutoSize = true;
            this.blk_stat_date_first_syncLabel1.Location = new System.Drawing.Point(153, 0);
            this.blk_stat_date_first_syncLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.blk_stat_date_first_syncLabel1.Name = "blk_stat_date_first_syncLabel1";
            this.blk_stat_date_first_syncLabel1.Size = new System.Drawing.Size(0, 13);
            this.blk_stat_date_first_syncLabel1.TabIndex = 1;
            // 
            // standardDeviationLabel1
            // 
            this.standardDeviationLabel1.AutoSize = true;
            this.standardDeviationLabel1.Location = new System.Drawing.Point(153, 462);
            this.standardDeviationLabel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.standardDeviationLabel1.Name = "standardDeviationLabel1";
            this.standardDeviationLabel1.Size = new System.Drawing.Size(0, 13);
            this.standardDeviationLabel1.TabIndex = 33;
            // 
            // BlockStatisticsEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.blockStatisticsTableLayoutPanel);
            this.Name = "BlockStatisticsEdit";
            this.Size = new System.Drawing.Size(564, 840);
            this.blockStatisticsTableLayoutPanel.ResumeLayout(false);
            this.blockStatisticsTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iea_blocks_base_vBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
