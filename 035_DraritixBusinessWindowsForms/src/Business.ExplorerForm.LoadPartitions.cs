using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Provides an explorer form.
    /// </summary>
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {

        #region Load partitions

        /// <summary>
        /// Gets the BusVatCode list.
        /// </summary>
        /// <returns>Task with VAT code list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadVatCodeAsync(NodeLoader nodeLoader, Business.Data.BusVatCodesREntity busPartition)
        {
            var busVatCodes = new BusVatCodes.BusVatCodeList();

            busVatCodes.Owner = base.owner;
            busVatCodes.ExecutionOptions = base.executionOptions;

            busVatCodes.Initialize();

            // The filter is built from this partition's id, so only VAT codes of that partition
            // are requested. For an id of 7 the text is "BusPartitionsId =7".
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busVatCodes.ApiGetList(
                where,
                definedColumns : R<BusVatCodes.BusVatCodeList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            // The loader passed in is returned as received. This method adds nothing to it.
            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of VAT codes.
        /// </summary>
        /// <returns>Task with VAT code list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadVatCodesAsync()
        {
            var busVatCodes = new BusVatCodes.BusVatCodeList();
            busVatCodes.Owner = base.owner;
            busVatCodes.ExecutionOptions = base.executionOptions;

            busVatCodes.Initialize();

            // The filter comes from the form's partition field and not from a parameter. Every
            // call therefore reads the partition that is current on the form.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busVatCodes.ApiGetList(
                where,
                definedColumns: R<BusVatCodes.BusVatCodeList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        }

        /// <summary>
        /// Loads the partition dataset.
        /// </summary>
        /// <returns>Task with node loader.</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusPartitionAsync(NodeLoader nodeLoader, Business.Data.BusPartitionsREntity busPartition)
        {
            // Each entity loader gets its own NodeLoader and is registered with the parent as a
            // load step. All of them share the form's owner and execution options.
            nodeLoader.Add(new NodeLoader(new BusCostCenters.BusCostCenterLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusCostUnits.BusCostUnitLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusDocuments.BusDocumentLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusDocumentTypes.BusDocumentTypeLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusGlAccounts.BusGlAccountLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusGlJournals.BusGlJournalLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusGlYears.BusGlYearLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusGlPeriods.BusGlPeriodLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusGlTransactions.BusGlTransactionLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusGlTransactionLines.BusGlTransactionLineLoader(owner, executionOptions)).LoadAsync);
            nodeLoader.Add(new NodeLoader(new BusVatCodes.BusVatCodeLoader(owner, executionOptions)).LoadAsync);

            // The parent loader is returned with one step added for each entity kind above.
            return nodeLoader;
        } /// <summary>
          /// Gets the Cost Unit list.
          /// </summary>
          /// <returns>Task with Cost Unit list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusCostUnitsAsync(NodeLoader nodeLoader, Business.Data.BusCostUnitsREntity busPartition)
        {
            var busCostUnits = new BusCostUnits.BusCostUnitList();

            busCostUnits.Owner = base.owner;
            busCostUnits.ExecutionOptions = base.executionOptions;

            busCostUnits.Initialize();

            // The filter is built from the supplied entity's partition id, so the request is
            // limited to that partition.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            // This uses the same paging and size cap as the VAT code request. That is the first
            // page of at most 1000 rows.
            busCostUnits.ApiGetList(
                where,
                definedColumns : R<BusCostUnits.BusCostUnitList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of Cost Units.
        /// </summary>
        /// <returns>Task with Cost Unit list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadCostUnitsAsync()
        {
            var busCostUnits = new BusCostUnits.BusCostUnitList();
            busCostUnits.Owner = base.owner;
            busCostUnits.ExecutionOptions = base.executionOptions;

            busCostUnits.Initialize();

            // The filter is taken from the form's current partition, so this needs that partition
            // to be set before it is called.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busCostUnits.ApiGetList(
                where,
                definedColumns: R<BusCostUnits.BusCostUnitList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the Cost Center list.
          /// </summary>
          /// <returns>Task with Cost Center list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusCostCentersAsync(NodeLoader nodeLoader, Business.Data.BusCostCentresREntity busPartition)
        {
            var busCostCenters = new BusCostCenters.BusCostCenterList();

            busCostCenters.Owner = base.owner;
            busCostCenters.ExecutionOptions = base.executionOptions;

            busCostCenters.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busCostCenters.ApiGetList(
                where,
                definedColumns : R<BusCostCenters.BusCostCenterList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of Cost Centers.
        /// </summary>
        /// <returns>Task with Cost Center list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadCostCentersAsync()
        {
            var busCostCenters = new BusCostCenters.BusCostCenterList();
            busCostCenters.Owner = base.owner;
            busCostCenters.ExecutionOptions = base.executionOptions;

            busCostCenters.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busCostCenters.ApiGetList(
                where,
                definedColumns: R<BusCostCenters.BusCostCenterList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the GlAccount list.
          /// </summary>
          /// <returns>Task with GlAccount list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusGlAccountsAsync(NodeLoader nodeLoader, Business.Data.BusGlAccountsREntity busPartition)
        {
            var busGlAccounts = new BusGlAccounts.BusGlAccountList();

            busGlAccounts.Owner = base.owner;
            busGlAccounts.ExecutionOptions = base.executionOptions;

            busGlAccounts.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busGlAccounts.ApiGetList(
                where,
                definedColumns : R<BusGlAccounts.BusGlAccountList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of GlAccounts.
        /// </summary>
        /// <returns>Task with GlAccount list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadGlAccountsAsync()
        {
            var busGlAccounts = new BusGlAccounts.BusGlAccountList();
            busGlAccounts.Owner = base.owner;
            busGlAccounts.ExecutionOptions = base.executionOptions;

            busGlAccounts.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busGlAccounts.ApiGetList(
                where,
                definedColumns: R<BusGlAccounts.BusGlAccountList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the GlJournal list.
          /// </summary>
          /// <returns>Task with GlJournal list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusGlJournalsAsync(NodeLoader nodeLoader, Business.Data.BusGlJournalsREntity busPartition)
        {
            var busGlJournals = new BusGlJournals.BusGlJournalList();

            busGlJournals.Owner = base.owner;
            busGlJournals.ExecutionOptions = base.executionOptions;

            busGlJournals.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busGlJournals.ApiGetList(
                where,
                definedColumns : R<BusGlJournals.BusGlJournalList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of GlJournals.
        /// </summary>
        /// <returns>Task with GlJournal list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadGlJournalsAsync()
        {
            var busGlJournals = new BusGlJournals.BusGlJournalList();
            busGlJournals.Owner = base.owner;
            busGlJournals.ExecutionOptions = base.executionOptions;

            busGlJournals.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busGlJournals.ApiGetList(
                where,
                definedColumns: R<BusGlJournals.BusGlJournalList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the GlYear list.
          /// </summary>
          /// <returns>Task with GlYear list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusGlYearsAsync(NodeLoader nodeLoader, Business.Data.BusGlYearsREntity busPartition)
        {
            var busGlYears = new BusGlYears.BusGlYearList();

            busGlYears.Owner = base.owner;
            busGlYears.ExecutionOptions = base.executionOptions;

            busGlYears.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busGlYears.ApiGetList(
                where,
                definedColumns : R<BusGlYears.BusGlYearList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of GlYears.
        /// </summary>
        /// <returns>Task with GlYear list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadGlYearsAsync()
        {
            var busGlYears = new BusGlYears.BusGlYearList();
            busGlYears.Owner = base.owner;
            busGlYears.ExecutionOptions = base.executionOptions;

            busGlYears.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busGlYears.ApiGetList(
                where,
                definedColumns: R<BusGlYears.BusGlYearList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the GlPeriod list.
          /// </summary>
          /// <returns>Task with GlPeriod list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusGlPeriodsAsync(NodeLoader nodeLoader, Business.Data.BusGlPeriodsREntity busPartition)
        {
            var busGlPeriods = new BusGlPeriods.BusGlPeriodList();

            busGlPeriods.Owner = base.owner;
            busGlPeriods.ExecutionOptions = base.executionOptions;

            busGlPeriods.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busGlPeriods.ApiGetList(
                where,
                definedColumns : R<BusGlPeriods.BusGlPeriodList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of GlPeriods.
        /// </summary>
        /// <returns>Task with GlPeriod list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadGlPeriodsAsync()
        {
            var busGlPeriods = new BusGlPeriods.BusGlPeriodList();
            busGlPeriods.Owner = base.owner;
            busGlPeriods.ExecutionOptions = base.executionOptions;

            busGlPeriods.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busGlPeriods.ApiGetList(
                where,
                definedColumns: R<BusGlPeriods.BusGlPeriodList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the GlTransaction list.
          /// </summary>
          /// <returns>Task with GlTransaction list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusGlTransactionsAsync(NodeLoader nodeLoader, Business.Data.BusGlTransactionsREntity busPartition)
        {
            var busGlTransactions = new BusGlTransactions.BusGlTransactionList();

            busGlTransactions.Owner = base.owner;
            busGlTransactions.ExecutionOptions = base.executionOptions;

            busGlTransactions.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busGlTransactions.ApiGetList(
                where,
                definedColumns : R<BusGlTransactions.BusGlTransactionList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of GlTransactions.
        /// </summary>
        /// <returns>Task with GlTransaction list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadGlTransactionsAsync()
        {
            var busGlTransactions = new BusGlTransactions.BusGlTransactionList();
            busGlTransactions.Owner = base.owner;
            busGlTransactions.ExecutionOptions = base.executionOptions;

            busGlTransactions.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busGlTransactions.ApiGetList(
                where,
                definedColumns: R<BusGlTransactions.BusGlTransactionList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        } /// <summary>
          /// Gets the GlTransactionLine list.
          /// </summary>
          /// <returns>Task with GlTransactionLine list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadBusGlTransactionLinesAsync(NodeLoader nodeLoader, Business.Data.BusGlTransactionLinesREntity busPartition)
        {
            // Transaction lines are read through the BusGlTransactionList type of the
            // BusGlTransactionLines namespace. The column list below is built from the same type.
            var busGlTransactionLines = new BusGlTransactionLines.BusGlTransactionList();

            busGlTransactionLines.Owner = base.owner;
            busGlTransactionLines.ExecutionOptions = base.executionOptions;

            busGlTransactionLines.Initialize();

            // The filter is limited to the partition id carried by the supplied entity.
            var where = $"BusPartitionsId ={busPartition.dim_busPartitionsId}";

            busGlTransactionLines.ApiGetList(
                where,
                definedColumns : R<BusGlTransactionLines.BusGlTransactionList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;

        }

        /// <summary>
        /// Gets the list of GlTransactionLines.
        /// </summary>
        /// <returns>Task with GlTransactionLine list</returns>
        private async System.Threading.Tasks.Task<NodeLoader> LoadGlTransactionLinesAsync()
        {
            var busGlTransactionLines = new BusGlTransactionLines.BusGlTransactionList();
            busGlTransactionLines.Owner = base.owner;
            busGlTransactionLines.ExecutionOptions = base.executionOptions;

            busGlTransactionLines.Initialize();

            // The filter is taken from the form's current partition.
            var where = $"BusPartitionsId ={partition.fenladex_dim_connection_instances}";

            busGlTransactionLines.ApiGetList(
                where,
                definedColumns: R<BusGlTransactionLines.BusGlTransactionList>(), // Specify list to avoid call to top element on BusPartition.
                others: null,
                pageStart: 0,
                pageSize: 1000,
                maximumKbytesPerResponse: 1024 * 1024 * 64,
                postLoadAction: null);

            return nodeLoader;
        }
        #endregion Load partitions

        /// <summary>
        /// The loader is kept in the control's Tag, so the selection handler can find it later from
        /// the list's owner. Lists that are not controls get no Tag but are still subscribed.
        /// </summary>
        private void InitializeNodeLoaders(NodeLoader nodeLoader, IListBase list)
        {
            if (list is Control c)
            {
                // HandleLeftNodeSelected reads this Tag back through e.List.Owner.
                c.Tag = nodeLoader;
            }

            list.ItemSelected += HandleLeftNodeSelected;
        }

        /// <summary>
        /// This only unsubscribes the handler. Removing a handler that was never added has no
        /// effect on a C# event.
        /// </summary>
        private void InitializeList(IListBase list)
        {
            list.ItemSelected -= HandleLeftNodeSelected;
        }

        private async void HandleLeftNodeSelected(object sender, ItemSelectedEventArgs e)
        {
            // Because of the "as" cast, nodeLoader is null when the owner's Tag holds anything
            // other than a NodeLoader.
            var nodeLoader = e.List.Owner.Tag as NodeLoader;

            // The && short-circuits, so the loader is only invoked when the list allows selection.
            var result = e.List.CanSelect && nodeLoader.HandleListControl(e.List, null, new NodeCreatedEventArgs());
        }

        private Image ToImage(byte[] logoImage)
        {
            // A missing logo gives a null image rather than an exception.
            if (logoImage == null)
            {
                return null;
            }

            using (var ms = new System.IO.MemoryStream(logoImage))
            {
                return System.Drawing.Image.FromStream(ms);
            }
        }

        /// <summary>
        /// Gets the list of columns flagged to be fit in visible area for the supplied list type.
        /// </summary>
        /// <returns> Database column list with explicitly defined ordern.</returns>
        private Draritix.Data.DatabaseColumnList R<T>()
            where T : IListBase, new()
        {
            var list = new T();
            return list.GetDefaultFields();
        }

        /// <summary>
        /// Sets the list of partitions to the administation.
        /// </summary>
        private void SetListPartitions()
        {
            DraritixTrace.WriteLine(owner, executionOptions, "Set list of partitions.", "busefm005");

            try
            {
                // BeginInvoke queues the call on the form's UI thread and returns at once. This
                // try only catches failures to queue the call, not failures inside
                // SetBusPartitionsAsync itself.
                BeginInvoke((Action)SetBusPartitionsAsync);
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }

        }
    }
}
