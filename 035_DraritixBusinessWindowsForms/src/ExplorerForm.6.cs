/*
 * Supplies the async handler bodies for explorer tree nodes of the cost unit, document, GL
 * account, GL journal and GL period kinds. Each create-node handler casts the untyped instance to
 * its kind's entity and awaits the typed create handler. Each load-details handler fetches the
 * node's data with the form's shared owner and executionOptions, builds the kind's list control,
 * sets its owner, binds the fetched collection and returns the control. Each show-details handler
 * awaits the node's details control and hands it to ShowDetails as an IListBase.
 */
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Business.Data;

using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary />
    public partial class ExplorerForm
        : AdvancedForm, IDocumentManager
    {
        /// <summary />
        /// <param name="p"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private async Task<NodeLoader> nodeCostUnit_OnAsyncCreateNode(NodeLoader p, object instance)
        {
            // The cast throws InvalidCastException when instance is another entity type; a null
            // instance reaches the typed handler as null.
            return await nodeCostUnit_OnCreateNode(p, (BusCostUnitsREntity)instance);
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        /// <returns></returns>
        private async Task<Control> nodeCostUnit_OnAsyncLoadDetails(NodeLoader nodeLoader)
        {
            // Every load-details handler here passes the same form fields, owner and
            // executionOptions, so all node kinds fetch under one shared context.
            IEnumerable iEnumerable = await nodeLoader.GetData(owner, executionOptions);

            CostUnitList businessSoaklList = new CostUnitList();

            // The owner is set before the data is bound; the binding below goes through the
            // explicit ListBase base type, so that type's SetDataSource is the one called.
            SetOwner(nodeLoader, businessSoaklList);

            ((ListBase<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation>)businessSoaklList).SetDataSource(iEnumerable as BusCostUnitsRCollection, null);

            // The returned control is already owned and bound.
            return businessSoaklList;
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        private async void nodeCostUnit_OnShowDetails(NodeLoader nodeLoader)
        {
            // Being async void, this handler gives its caller nothing to await, and an exception
            // after the await is raised on the form's synchronization context rather than to the
            // caller. The as cast yields null when the details control does not implement
            // IListBase.
            Control detailsControl = await nodeLoader.GetDetailsControl();
            ShowDetails(detailsControl as IListBase);
        }

        /// <summary />
        /// <param name="p"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private async Task<NodeLoader> nodeDocument_OnAsyncCreateNode(NodeLoader p, object instance)
        {
            // Same pattern as the cost unit handler, with BusDocumentsREntity as the required
            // instance type.
            return await nodeDocument_OnCreateNode(p, (BusDocumentsREntity)instance);
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        /// <returns></returns>
        private async Task<Control> nodeDocument_OnAsyncLoadDetails(NodeLoader nodeLoader)
        {
            IEnumerable iEnumerable = await nodeLoader.GetData(owner, executionOptions);

            DocumentList businessDocumentList = new DocumentList();

            SetOwner(nodeLoader, businessDocumentList);

            // Unlike the other kinds, the document list is bound through its own SetDataSource
            // without a cast to ListBase. When the data is not a BusDocumentsRCollection, the as
            // cast passes null.
            businessDocumentList.SetDataSource(iEnumerable as BusDocumentsRCollection, null);

            return businessDocumentList;
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        private async void nodeDocument_OnShowDetails(NodeLoader nodeLoader)
        {
            Control detailsControl = await nodeLoader.GetDetailsControl();
            // Same await-then-show sequence as the cost unit handler.
            ShowDetails(detailsControl as IListBase);
        }

        /// <summary />
        /// <param name="p"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private async Task<NodeLoader> nodeGlAccount_OnAsyncCreateNode(NodeLoader p, object instance)
        {
            // Instance must be a BusGlAccountsREntity or null, or the cast throws.
            return await nodeGlAccount_OnCreateNode(p, (BusGlAccountsREntity)instance);
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        /// <returns></returns>
        private async Task<Control> nodeGlAccount_OnAsyncLoadDetails(NodeLoader nodeLoader)
        {
            IEnumerable iEnumerable = await nodeLoader.GetData(owner, executionOptions);

            GlAccountList businessSoaklList = new GlAccountList();

            // Owner first, then binding through the ListBase base type, matching the cost unit
            // order.
            SetOwner(nodeLoader, businessSoaklList);

            ((ListBase<BusGlAccountsRCollection, BusGlAccountsREntity, BusGlAccountsRFactory, BusGlAccountsRFields, BusGlAccountsRRelations, BusGlAccountsREntityInformation>)businessSoaklList).SetDataSource(iEnumerable as BusGlAccountsRCollection, null);

            return businessSoaklList;
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        private async void nodeGlAccount_OnShowDetails(NodeLoader nodeLoader)
        {
            Control detailsControl = await nodeLoader.GetDetailsControl();
            // A details control that is not an IListBase reaches ShowDetails as null.
            ShowDetails(detailsControl as IListBase);
        }

        /// <summary />
        /// <param name="p"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private async Task<NodeLoader> nodeGlJournal_OnAsyncCreateNode(NodeLoader p, object instance)
        {
            // Instance must be a BusGlJournalsREntity or null, or the cast throws.
            return await nodeGlJournal_OnCreateNode(p, (BusGlJournalsREntity)instance);
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        /// <returns></returns>
        private async Task<Control> nodeGlJournal_OnAsyncLoadDetails(NodeLoader nodeLoader)
        {
            IEnumerable iEnumerable = await nodeLoader.GetData(owner, executionOptions);

            GlJournalList businessSoaklList = new GlJournalList();

            // Owner first, then binding through the ListBase base type, as for the other GL kinds.
            SetOwner(nodeLoader, businessSoaklList);

            ((ListBase<BusGlJournalsRCollection, BusGlJournalsREntity, BusGlJournalsRFactory, BusGlJournalsRFields, BusGlJournalsRRelations, BusGlJournalsREntityInformation>)businessSoaklList).SetDataSource(iEnumerable as BusGlJournalsRCollection, null);

            return businessSoaklList;
        }

        /// <summary />
        /// <param name="nodeLoader"></param>
        private async void nodeGlJournal_OnShowDetails(NodeLoader nodeLoader)
        {
            Control detailsControl = await nodeLoader.GetDetailsControl();
            // Exceptions after the await go to the synchronization context, not to the caller.
            ShowDetails(detailsControl as IListBase);
        }

        /// <summary />
        /// <param name="p"></param>
        /// <param name="instance"></param>
        /// <returns></returns>
        private async Task<NodeLoader> nodeGlPeriod_OnAsyncCreateNode(NodeLoader p, object instance)
        {
            // Instance must be a BusGlPeriodsREntity or null, or the cast throws.
            return await nodeGlPeriod_OnCreateNode(p, (BusGlPeriodsREntity)instance);
        }
    }
}
