using Draritix.Basics;
using Draritix.Producer.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The detail window of one step of the expanded progress tree: a general tab with the step's properties,
    /// a SQL tab with the bound parameters and the SQL statement, a calls tab and a partitions tab.
    /// </summary>
    public partial class ProgressStepDetailsWindow
        : Window
    {
        private readonly ProgressDrawer calls;
        private readonly ProgressDrawer partitions;
        private readonly long nodeId;

        public ProgressStepDetailsWindow(
            GlobalState owner,
            ExecutionOptions executionOptions,
            long nodeId,
            string title)
        {
            // CanClose is false because the drawers live inside tabs and have no close action of
            // their own.
            calls = new ProgressDrawer { CanClose = false };
            partitions = new ProgressDrawer { CanClose = false };
            this.nodeId = nodeId;

            // The drawers are created before InitializeComponent, and the hosts only receive them
            // at the end of the constructor.
            InitializeComponent();

            Resources.ApplyThemeBrushes();
            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(AppTheme.WindowBackground.A, AppTheme.WindowBackground.R, AppTheme.WindowBackground.G, AppTheme.WindowBackground.B));

            var translations = Draritix.Producer.Data.DataContext.Current.Translations;

            Title =
                GenericUIHelper.FormatWindowTitle(owner, executionOptions,
                    StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_details_title_par1, title));
            ThemeBootstrap.ApplyDarkCaption(this);

            generalTab.Header = translations.fenladex_general;
            sqlTab.Header = translations.fenladex_querytool_progress_details_sql;
            callsTab.Header = translations.fenladex_querytool_progress_details_calls;
            partitionsTab.Header = translations.fenladex_partitions;
            stepLabel.Text = translations.fenladex_querytool_progress_details_step;
            statementLabel.Text = translations.fenladex_querytool_progress_details_statement;

            AutomationProperties.SetName(stepHost, translations.fenladex_querytool_progress_details_step);
            AutomationProperties.SetName(statementHost, translations.fenladex_querytool_progress_details_statement);
            AutomationProperties.SetName(generalList, translations.fenladex_general);

            callsHost.Child = calls;
            partitionsHost.Child = partitions;
        }

        /// <summary>
        /// The step this window shows; one window per step, refreshed while it stays open.
        /// </summary>
        public long NodeId
        {
            get { return nodeId; }
        }

        /// <summary>
        /// Replaces the shown node, the execution counters, and the filling of the call and partition panels
        /// during a live run.
        /// </summary>
        public void ShowReading(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ProgressNode node,
            ProgressSnapshot snapshot,
            IReadOnlyList<SqlExecutionStep> steps,
            bool supportsPartitions)
        {
            var translations = Draritix.Producer.Data.DataContext.Current.Translations;

            generalList.ItemsSource = ProgressToolTipWriter.GetLines(owner, executionOptions, node, snapshot);

            // A child step with parameters shows them above the SQL statement.
            var showsParameters = node.ParentId.HasValue && !string.IsNullOrEmpty(node.Parameters);

            stepLabel.Visibility = showsParameters ? Visibility.Visible : Visibility.Collapsed;
            stepHost.Visibility = showsParameters ? Visibility.Visible : Visibility.Collapsed;
            // Collapsing the controls alone would leave the star row taking space, so its height
            // is set to zero to give the statement box the whole tab.
            stepRow.Height = showsParameters ? new GridLength(1, GridUnitType.Star) : new GridLength(0);

            // The boxes are re-set only on change, so an unchanged text keeps its selection.
            ShowText(stepHost, showsParameters ? node.Parameters : null);
            // The SQL statement, or the parameters when there is no statement.
            ShowText(statementHost, snapshot.Statement ?? node.Parameters);

            // With no steps, the call and partition panels keep their previous contents.
            if (steps.Count > 0)
            {
                var changes = ProgressDrawerReader.GetChanges(owner, executionOptions, steps);

                // The panels are re-read only when the node or the step changes differ from the
                // last fill, which avoids a reload on every tick.
                if (!calls.IsFilledFrom(ProgressDrawerKind.Calls, node.Id, changes))
                {
                    var rows = ProgressDrawerReader.ReadCalls(owner, executionOptions, steps, out var totalRows);

                    // When the call list is capped, the title shows "shown of total"; otherwise it
                    // shows just the step title.
                    var title =
                        rows.Count < totalRows
                            ? StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_calls_bounded_title_par3,
                                  node.Title, rows.Count.ToString("N0", System.Globalization.CultureInfo.CurrentCulture),
                                  totalRows.ToString("N0", System.Globalization.CultureInfo.CurrentCulture))
                            : StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_calls_title_par1, node.Title);

                    calls.ShowCalls(owner, executionOptions, title, node.Id, rows);
                    calls.MarkFilledFrom(ProgressDrawerKind.Calls, node.Id, changes);
                }

                if (node.IsOverPartitions && !partitions.IsFilledFrom(ProgressDrawerKind.Partitions, node.Id, changes))
                {
                    var rows = ProgressDrawerReader.ReadPartitions(owner, executionOptions, steps);

                    partitions.ShowPartitions(owner, executionOptions, StringifyFormat.FormatSafe(translations.fenladex_querytool_progress_partitions_title_par1, node.Title), node.Id, rows);
                    partitions.MarkFilledFrom(ProgressDrawerKind.Partitions, node.Id, changes);
                }
            }

            // Partition drill-down appears only when the data source supports partitions at all, and inside it
            // is enabled only on the steps that actually ran over them.
            partitionsTab.Visibility = supportsPartitions ? Visibility.Visible : Visibility.Collapsed;

            // Hiding a selected tab would leave nothing selected, so selection moves back to the
            // general tab.
            if (!supportsPartitions && partitionsTab.IsSelected)
            {
                generalTab.IsSelected = true;
            }

            partitionsTab.IsEnabled = node.IsOverPartitions;
            partitionsTab.ToolTip = node.IsOverPartitions ? null : translations.fenladex_querytool_progress_no_partitions;
        }

        private static void ShowText(System.Windows.Controls.TextBox box, string text)
        {
            var normalized = text ?? string.Empty;

            // Ordinal comparison: any change in the text, even one of case only, replaces the box
            // content and clears the selection.
            if (!string.Equals(box.Text, normalized, System.StringComparison.Ordinal))
            {
                box.Text = normalized;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }
    }
}
