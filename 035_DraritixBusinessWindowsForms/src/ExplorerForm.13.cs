/*
 * Builds, for general ledger accounts, journals, partitions, cost units and cost centres, a pair
 * of deferred producers for the explorer's navigation. One producer returns an async delegate that
 * fetches matching rows for a query, and the other returns an async delegate that builds a summary
 * control for one entity. Calling a producer method runs nothing; the work happens each time the
 * returned delegate is invoked with a NodeLoader. Row fetches run on a thread-pool thread through
 * Task.Run. Summary controls are built after awaiting Task.Yield, so both resume on whatever
 * synchronization context the delegate was invoked under.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Forms;

using Draritix.Producer.Windows.Forms;

using Draritix.Data;

using Draritix.Business.Data;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// GUI to explore the Draritix Business. Conceptually uses the backend database data. 
    /// Performance and maximum number of records need to be taken into account.
    /// </summary>
    public partial class ExplorerForm : Draritix.Windows.Forms.AdvancedForm, IDocumentManager
    {

        #region GlAccount

        [STAThread]
        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Collections.IEnumerable>> tvwLstNavHierarchyNodesProducerBusGlAccount(Draritix.Data.QueryObject qobj)
        {
            // The lambda captures qobj, so every invocation repeats the same query against
            // DataContext.Current; no rows are kept between invocations.
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                // FetchMulti is a blocking call, so it is moved to the thread pool to keep the
                // calling thread free. this.owner and this.executionOptions are read there when
                // the delegate runs, not when the producer is created. The arguments false, 50 and
                // true are the same in all five fetchers in this file.
                Draritix.Business.Data.BusGlAccountsRCollection matchingRows =
                     await System.Threading.Tasks.Task.Run(() => Draritix.Business.Data.DataContext.Current.BusGlAccountsRFactory.FetchMulti(this.owner, this.executionOptions, qobj, false, 50, true));

                // After the await, execution continues on the caller's synchronization context if
                // one was captured, and the typed collection is handed back as a plain IEnumerable
                // without being enumerated here.
                return matchingRows;
            };
        }

        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Windows.Forms.Control>> detailProducerBusGlAccount(Draritix.Business.Data.BusGlAccountsREntity businessEntity)
        {
            // The entity is captured, so each invocation builds a new control for the same entity
            // rather than reusing an earlier one.
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                // Yielding makes the delegate return an incomplete task at once. Under the Windows
                // Forms synchronization context, the rest of the lambda is posted back to the UI
                // thread, where controls have to be created.
                await System.Threading.Tasks.Task.Yield();

                GlAccountSummary result = new GlAccountSummary();
                // The data source is set right after construction; only the entity is supplied,
                // and the other two arguments are null.
                result.SetDataSource(businessEntity, null, null);

                return result;
            };
        }

        #endregion GlAccount

        #region GlJournal

        [STAThread]
        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Collections.IEnumerable>> tvwLstNavHierarchyNodesProducerBusGlJournal(Draritix.Data.QueryObject qobj)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                // The same pattern as the account fetch, against the journals factory and with the
                // same literal arguments.
                Draritix.Business.Data.BusGlJournalsRCollection matchingRows =
                     await System.Threading.Tasks.Task.Run(() => Draritix.Business.Data.DataContext.Current.BusGlJournalsRFactory.FetchMulti(this.owner, this.executionOptions, qobj, false, 50, true));

                return matchingRows;
            };
        }

        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Windows.Forms.Control>> detailProducerBusGlJournal(Draritix.Business.Data.BusGlJournalsREntity businessEntity)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                await System.Threading.Tasks.Task.Yield();

                // A journal entity gets its own summary control type, built and bound in the same
                // order as the account summary.
                GlJournalSummary result = new GlJournalSummary();
                result.SetDataSource(businessEntity, null, null);

                return result;
            };
        }

        #endregion GlJournal

        #region BusinessPartition

        [STAThread]
        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Collections.IEnumerable>> tvwLstNavHierarchyNodesProducerBusinessPartition(Draritix.Data.QueryObject qobj)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                // Partition rows come from BusPartitionsRFactory even though the region and method
                // are named BusinessPartition.
                Draritix.Business.Data.BusPartitionsRCollection matchingRows =
                     await System.Threading.Tasks.Task.Run(() => Draritix.Business.Data.DataContext.Current.BusPartitionsRFactory.FetchMulti(this.owner, this.executionOptions, qobj, false, 50, true));

                return matchingRows;
            };
        }

        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Windows.Forms.Control>> detailProducerBusinessPartition(Draritix.Business.Data.BusPartitionsREntity businessEntity)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                await System.Threading.Tasks.Task.Yield();

                // The partition entity is shown through PartitionSummary, again created after the
                // yield so it is built on the resumed context.
                PartitionSummary result = new PartitionSummary();
                result.SetDataSource(businessEntity, null, null);

                return result;
            };
        }

        #endregion BusinessPartition

        #region CostUnit

        [STAThread]
        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Collections.IEnumerable>> tvwLstNavHierarchyNodesProducerCostUnit(Draritix.Data.QueryObject qobj)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                // Cost unit rows are fetched off the calling thread in the same way, with the
                // query captured when the producer was built.
                Draritix.Business.Data.BusCostUnitsRCollection matchingRows =
                     await System.Threading.Tasks.Task.Run(() => Draritix.Business.Data.DataContext.Current.BusCostUnitsRFactory.FetchMulti(this.owner, this.executionOptions, qobj, false, 50, true));

                return matchingRows;
            };
        }

        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Windows.Forms.Control>> detailProducerCostUnit(Draritix.Business.Data.BusCostUnitsREntity businessEntity)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                await System.Threading.Tasks.Task.Yield();

                // Each call creates a new CostUnitSummary; the caller receives it as a plain
                // Control.
                CostUnitSummary result = new CostUnitSummary();
                result.SetDataSource(businessEntity, null, null);

                return result;
            };
        }

        #endregion CostUnit

        #region CostCentre

        [STAThread]
        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Collections.IEnumerable>> tvwLstNavHierarchyNodesProducerCostCentre(Draritix.Data.QueryObject qobj)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                // Cost centre rows follow the same pattern; the query runs again on every
                // invocation of the delegate.
                Draritix.Business.Data.BusCostCentresRCollection matchingRows =
                     await System.Threading.Tasks.Task.Run(() => Draritix.Business.Data.DataContext.Current.BusCostCentresRFactory.FetchMulti(this.owner, this.executionOptions, qobj, false, 50, true));

                return matchingRows;
            };
        }

        private System.Func<Draritix.Producer.Windows.Forms.NodeLoader, System.Threading.Tasks.Task<System.Windows.Forms.Control>> detailProducerCostCentre(Draritix.Business.Data.BusCostCentresREntity businessEntity)
        {
            return async (Draritix.Producer.Windows.Forms.NodeLoader ld) =>
            {
                await System.Threading.Tasks.Task.Yield();

                CostCentreSummary result = new CostCentreSummary();
                // As with the other summaries, only the entity is bound, with null for the
                // remaining two arguments.
                result.SetDataSource(businessEntity, null, null);

                return result;
            };
        }

        #endregion CostCentre
    }
}
