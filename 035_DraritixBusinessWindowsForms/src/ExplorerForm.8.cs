/*
 * Supplies the explorer's callbacks for five entity kinds: partitions, persons, projects, VAT
 * codes and warehouses. Each kind gets the same three steps. A node-loader getter casts the
 * untyped entity to its concrete type and awaits the matching A overload. A list initializer
 * fetches data through the loader, builds the kind's list control, hands it with the loader to A,
 * then binds the fetched collection. A details initializer awaits the loader's details control and
 * passes it to A as an IListBase.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Main explorer.
    /// </summary>
    public partial class ExplorerForm : Draritix.Windows.Forms.AdvancedForm, Draritix.Producer.Windows.Forms.IDocumentManager
    {
        /// <summary>
        /// Uses a direct cast, so an entity of another type throws InvalidCastException before A
        /// runs, while a null entity passes through as null.
        /// </summary>
        private async System.Threading.Tasks.Task<Draritix.Producer.Windows.Forms.NodeLoader> getBusPartitionsRNodeLoader(Draritix.Producer.Windows.Forms.NodeLoader loader, object entity)
        {
            return await A(loader, (Draritix.Business.Data.BusPartitionsREntity) entity);
        } /* getBusPartitionsRNodeLoader */

        private async System.Threading.Tasks.Task<System.Windows.Forms.Control> initializeBusPartitionsRList(Draritix.Producer.Windows.Forms.NodeLoader loader)
        {
            // Awaits the loader's data with the form's owner and executionOptions values, and
            // nothing is built until this completes.
            var data = await loader.GetData(owner, executionOptions);
            var result = new Draritix.Business.Windows.Forms.PartitionList();
            // A receives the list before SetDataSource runs, so the control holds no rows at that
            // point.
            A(loader, (Draritix.Producer.Windows.Forms.IListBase) result);
            // The as cast yields null when data is not a BusPartitionsRCollection, so the list is
            // bound to null instead of throwing.
            result.SetDataSource(data as Draritix.Business.Data.BusPartitionsRCollection, null);

            return result;
        } /* initializeBusPartitionsRList */

		/// <summary>
		/// Returns void, so the caller continues without waiting for the details control and cannot
		/// catch exceptions thrown after the await.
		/// </summary>
		private async void initializeBusPartitionsRDetails(Draritix.Producer.Windows.Forms.NodeLoader loader)
		{
			var result = await loader.GetDetailsControl();

			// A details control that does not implement IListBase arrives here as null.
			A(result as Draritix.Producer.Windows.Forms.IListBase);
		} /* initializeBusPartitionsRDetails */

        private async System.Threading.Tasks.Task<Draritix.Producer.Windows.Forms.NodeLoader> getBusPersonsRNodeLoader(Draritix.Producer.Windows.Forms.NodeLoader loader, object entity)
        {
            // Follows the same casting rule as the partition getter, applied to person entities.
            return await A(loader, (Draritix.Business.Data.BusPersonsREntity) entity);
        } /* getBusPersonsRNodeLoader */

        private async System.Threading.Tasks.Task<System.Windows.Forms.Control> initializeBusPersonsRList(Draritix.Producer.Windows.Forms.NodeLoader loader)
        {
            var data = await loader.GetData(owner, executionOptions);
            var result = new Draritix.Business.Windows.Forms.PersonList();
            // After A, SetDataSource is called through PersonList's ListBase view, parameterized
            // with the person collection, entity, factory, fields, relations and
            // entity-information types, rather than on PersonList directly.
            A(loader, (Draritix.Producer.Windows.Forms.IListBase) result);
            ((Draritix.Producer.Windows.Forms.ListBase<Draritix.Business.Data.BusPersonsRCollection, Draritix.Business.Data.BusPersonsREntity, Draritix.Business.Data.BusPersonsRFactory, Draritix.Business.Data.BusPersonsRFields, Draritix.Business.Data.BusPersonsRRelations, BusPersonsREntityInformation>) result).SetDataSource(data as Draritix.Business.Data.BusPersonsRCollection, null);

            return result;
        } /* initializeBusPersonsRList */

		private async void initializeBusPersonsRDetails(Draritix.Producer.Windows.Forms.NodeLoader loader)
		{
			var result = await loader.GetDetailsControl();

			A(result as Draritix.Producer.Windows.Forms.IListBase);
		} /* initializeBusPersonsRDetails */

        private async System.Threading.Tasks.Task<Draritix.Producer.Windows.Forms.NodeLoader> getBusProjectsRNodeLoader(Draritix.Producer.Windows.Forms.NodeLoader loader, object entity)
        {
            // A non-project entity throws InvalidCastException here, as in the other getters.
            return await A(loader, (Draritix.Business.Data.BusProjectsREntity) entity);
        } /* getBusProjectsRNodeLoader */

        private async System.Threading.Tasks.Task<System.Windows.Forms.Control> initializeBusProjectsRList(Draritix.Producer.Windows.Forms.NodeLoader loader)
        {
            var data = await loader.GetData(owner, executionOptions);
            var result = new Draritix.Business.Windows.Forms.ProjectList();
            A(loader, (Draritix.Producer.Windows.Forms.IListBase) result);
            // Data of any other collection type binds as null through the as cast.
            result.SetDataSource(data as Draritix.Business.Data.BusProjectsRCollection, null);

            return result;
        } /* initializeBusProjectsRList */

		private async void initializeBusProjectsRDetails(Draritix.Producer.Windows.Forms.NodeLoader loader)
		{
			var result = await loader.GetDetailsControl();

			// Matches the partition details step: the control is awaited first, then passed to A
			// or passed as null if the cast fails.
			A(result as Draritix.Producer.Windows.Forms.IListBase);
		} /* initializeBusProjectsRDetails */

        private async System.Threading.Tasks.Task<Draritix.Producer.Windows.Forms.NodeLoader> getBusVatCodesRNodeLoader(Draritix.Producer.Windows.Forms.NodeLoader loader, object entity)
        {
            return await A(loader, (Draritix.Business.Data.BusVatCodesREntity) entity);
        } /* getBusVatCodesRNodeLoader */

        private async System.Threading.Tasks.Task<System.Windows.Forms.Control> initializeBusVatCodesRList(Draritix.Producer.Windows.Forms.NodeLoader loader)
        {
            var data = await loader.GetData(owner, executionOptions);
            var result = new Draritix.Business.Windows.Forms.VatCodeList();
            A(loader, (Draritix.Producer.Windows.Forms.IListBase) result);
            // Binds the VAT code collection last, after A has seen the empty list.
            result.SetDataSource(data as Draritix.Business.Data.BusVatCodesRCollection, null);

            return result;
        } /* initializeBusVatCodesRList */

		private async void initializeBusVatCodesRDetails(Draritix.Producer.Windows.Forms.NodeLoader loader)
		{
			var result = await loader.GetDetailsControl();

			A(result as Draritix.Producer.Windows.Forms.IListBase);
		} /* initializeBusVatCodesRDetails */

        private async System.Threading.Tasks.Task<Draritix.Producer.Windows.Forms.NodeLoader> getBusWarehousesRNodeLoader(Draritix.Producer.Windows.Forms.NodeLoader loader, object entity)
        {
            // Uses the warehouse entity cast, and a mismatch throws before the A overload is
            // chosen at run time.
            return await A(loader, (Draritix.Business.Data.BusWarehousesREntity) entity);
        } /* getBusWarehousesRNodeLoader */

        private async System.Threading.Tasks.Task<System.Windows.Forms.Control> initializeBusWarehousesRList(Draritix.Producer.Windows.Forms.NodeLoader loader)
        {
            var data = await loader.GetData(owner, executionOptions);
            var result = new Draritix.Business.Windows.Forms.WarehouseList();
            A(loader, (Draritix.Producer.Windows.Forms.IListBase) result);
            // A null result from the as cast leaves the warehouse list bound to null.
            result.SetDataSource(data as Draritix.Business.Data.BusWarehousesRCollection, null);

            return result;
        } /* initializeBusWarehousesRList */

		private async void initializeBusWarehousesRDetails(Draritix.Producer.Windows.Forms.NodeLoader loader)
		{
			// The details control is awaited before A, and because the method is async void, this
			// runs after the caller has already returned.
			var result = await loader.GetDetailsControl();

			A(result as Draritix.Producer.Windows.Forms.IListBase);
		} /* initializeBusWarehousesRDetails */

    } /* ExplorerForm */
} /* Draritix.Business.Windows.Forms */
