using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Business.Windows.Forms;

/// <summary>
///   Explorer form for browsing the data.
/// </summary>
public partial class ExplorerForm : AdvancedForm, IDocumentManager
{
    /// <summary>
    ///   Creates a loader that fetches the general ledger years matching the query.
    /// </summary>
    private Func<NodeLoader, Task<IEnumerable>> CreateGlYearsLoader(QueryObject query)
    {
        // The fetch runs on the thread pool so the UI thread stays responsive; 50 is the batch
        // size for child rows.
        return async loader => await Task.Run(() => DataContext.Current.BusGlYearsRFactory.FetchMulti(owner, executionOptions, query, false, 50, true));
    }

    /// <summary>
    ///   Creates a loader for the summary control of a general ledger year.
    /// </summary>
    private static Func<NodeLoader, Task<Control>> CreateGlYearSummaryLoader(BusGlYearsREntity entity)
    {
        return async loader =>
        {
            // Yielding makes the loader return its task before the control is built. The rest runs
            // on the captured synchronization context, so in Windows Forms the control is created
            // on the UI thread.
            await Task.Yield();

            var glYearSummary = new GlYearSummary();
            glYearSummary.SetDataSource(entity, null, null);
            return glYearSummary;
        };
    }

    /// <summary>
    ///   Creates a loader that fetches the general ledger periods matching the query.
    /// </summary>
    private Func<NodeLoader, Task<IEnumerable>> CreateGlPeriodsLoader(QueryObject query)
    {
        return async loader => await Task.Run(() => DataContext.Current.BusGlPeriodsRFactory.FetchMulti(owner, executionOptions, query, false, 50, true));
    }

    /// <summary>
    ///   Creates a loader for the summary control of a general ledger period.
    /// </summary>
    private static Func<NodeLoader, Task<Control>> CreateGlPeriodSummaryLoader(BusGlPeriodsREntity entity)
    {
        return async loader =>
        {
            await Task.Yield();

            var glPeriodSummary = new GlPeriodSummary();
            glPeriodSummary.SetDataSource(entity, null, null);
            return glPeriodSummary;
        };
    }

    /// <summary>
    ///   Creates a loader that fetches the general ledger transactions matching the query.
    /// </summary>
    private Func<NodeLoader, Task<IEnumerable>> CreateGlTransactionsLoader(QueryObject query)
    {
        return async loader => await Task.Run(() => DataContext.Current.BusGlTransactionsRFactory.FetchMulti(owner, executionOptions, query, false, 50, true));
    }

    /// <summary>
    ///   Creates a loader for the summary control of a general ledger transaction.
    /// </summary>
    private static Func<NodeLoader, Task<Control>> CreateGlTransactionSummaryLoader(BusGlTransactionsREntity entity)
    {
        return async loader =>
        {
            await Task.Yield();

            var glTransactionSummary = new GlTransactionSummary();
            glTransactionSummary.SetDataSource(entity, null, null);
            return glTransactionSummary;
        };
    }

    /// <summary>
    ///   Creates a loader that fetches the general ledger transaction lines matching the query.
    /// </summary>
    private Func<NodeLoader, Task<IEnumerable>> CreateGlTransactionLinesLoader(QueryObject query)
    {
        return async loader => await Task.Run(() => DataContext.Current.BusGlTransactionLinesRFactory.FetchMulti(owner, executionOptions, query, false, 50, true));
    }

    /// <summary>
    ///   Creates a loader for the summary control of a general ledger transaction line.
    /// </summary>
    private static Func<NodeLoader, Task<Control>> CreateGlTransactionLineSummaryLoader(BusGlTransactionLinesREntity entity)
    {
        return async loader =>
        {
            await Task.Yield();

            var glTransactionLineSummary = new GlTransactionLineSummary();
            glTransactionLineSummary.SetDataSource(entity, null, null);
            return glTransactionLineSummary;
        };
    }

    /// <summary>
    ///   Creates the action that shows the control as a document.
    /// </summary>
    private Action CreateShowDocumentAction(Control control)
    {
        return () =>
        {
            // Docking is set before the control is added so it fills the content panel as soon as
            // it is laid out.
            control.Dock = DockStyle.Fill;
            documentPanel.ContentPanel.Controls.Add(control);

            var document = control as IDocument;

            // Controls that do not implement IDocument are shown but not initialized or activated.
            if (document != null)
            {
                // The document is initialized with this form as its manager before it is
                // activated.
                document.Initialize(this);
                document.Activate();
            }
        };
    }

    /// <summary>
    ///   Adds the subscriptions of the grid events.
    /// </summary>
    private void AddGridEventBindings(
        UltraGrid                           targetGrid,
        ICollection<Tuple<Action, Action>> eventBindings)
    {
        // Each binding is a subscribe/unsubscribe pair. The caller decides when to run them, so
        // attaching and detaching stay symmetric and a handler is not added twice.
        eventBindings.Add(Tuple.Create<Action, Action>(
            () => targetGrid.InitializeRow += Grid_InitializeRow,
            () => targetGrid.InitializeRow -= Grid_InitializeRow));
        eventBindings.Add(Tuple.Create<Action, Action>(
            () => targetGrid.MouseEnterElement += Grid_MouseEnterElement,
            () => targetGrid.MouseEnterElement -= Grid_MouseEnterElement));
        eventBindings.Add(Tuple.Create<Action, Action>(
            () => targetGrid.MouseLeaveElement += Grid_MouseLeaveElement,
            () => targetGrid.MouseLeaveElement -= Grid_MouseLeaveElement));
        eventBindings.Add(Tuple.Create<Action, Action>(
            () => targetGrid.InitializeLayout += Grid_InitializeLayout,
            () => targetGrid.InitializeLayout -= Grid_InitializeLayout));
        eventBindings.Add(Tuple.Create<Action, Action>(
            () => targetGrid.DoubleClickRow += Grid_DoubleClickRow,
            () => targetGrid.DoubleClickRow -= Grid_DoubleClickRow));
    }

    /// <summary>
    ///   Adds the subscription of the connection status and creates the handler for the partition selection.
    /// </summary>
    private EventHandler CreatePartitionSelectedHandler(
        ExecutionOptions                    partitionExecutionOptions,
        ICollection<Tuple<Action, Action>> eventBindings)
    {
        // The status subscription is only recorded here and not attached. It takes effect when the
        // caller runs the first action of the pair.
        eventBindings.Add(Tuple.Create<Action, Action>(
            () => DataContext.Current.ConnectionManager.StatusChange += ConnectionManager_StatusChange,
            () => DataContext.Current.ConnectionManager.StatusChange -= ConnectionManager_StatusChange));

        // The returned handler runs on every partition selection. It replaces the active
        // partitions and then reloads the view.
        return (sender, e) =>
        {
            // When nothing is selected, when the tag is not a Partition or known string, and for
            // "ALL", this list stays empty and an empty code array is passed on.
            var data = new List<Partition>();
            var item = partitionComboBox.SelectedItem as ComboBoxItem;

            if (item != null)
            {
                var choice = item.Tag as Partition;

                if (choice != null)
                {
                    data.Add(choice);
                }
                else if (item.Tag is string str)
                {
                    // The string tags are marker items added next to the real partitions in the
                    // combo box.
                    if (str == "ALL")
                    {
                        data.Clear();
                    }
                    else if (str == "DEFAULT")
                    {
                        data.Clear();

                        var pi = CacheManager.Current.PartitionInfo.FirstOrDefault();

                        // The configured default partition codes take priority. The order follows
                        // pi.Partitions, not DefaultPartitions, and codes with no matching
                        // partition are dropped.
                        if (pi.DefaultPartitions != null && pi.DefaultPartitions.Length > 0)
                        {
                            data.AddRange(pi.Partitions.ToList().Where(on => pi.DefaultPartitions.Contains(on.Code)));
                        }
                        else if (pi.Partitions.Count > 0)
                        {
                            // With no defaults configured, the first known partition is used, so
                            // "DEFAULT" selects one partition whenever any exist.
                            data.Add(pi.Partitions.FirstOrDefault());
                        }
                    }
                }
            }

            // Only the codes are stored, so two Partition objects with the same code select the
            // same partition.
            CacheManager.Current.SetActivePartitions(
                owner,
                partitionExecutionOptions,
                data.Select(p => p.Code).ToArray());

            // The reload must come after SetActivePartitions so the view is fetched with the new
            // selection.
            ReloadView();
        };
    }
}
