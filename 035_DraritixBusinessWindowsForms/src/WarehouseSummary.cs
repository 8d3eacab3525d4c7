/*
 * Pairs a summary listing of Warehouse records with its hosting form. One static
 * DataSourceableCollection is created in the static constructor, and WarehouseDetails is
 * registered on it. Each WarehouseSummary instance hands that same collection to its base class,
 * and WarehouseSummaryForm names WarehouseSummary as its summary type.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of Warehouse.</summary>
	public class WarehouseSummary : SummaryBase<BusWarehousesRCollection, BusWarehousesREntity, BusWarehousesRFactory, BusWarehousesRFields, BusWarehousesRRelations, BusWarehousesREntityInformation>
	{
		/// <summary>
		/// Because it is static, every WarehouseSummary instance uses this single collection.
		/// </summary>
		private static DataSourceableCollection<BusWarehousesRCollection, BusWarehousesREntity, BusWarehousesRFactory, BusWarehousesRFields, BusWarehousesRRelations, BusWarehousesREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static WarehouseSummary()
		{
			// Executed once by the runtime before the first WarehouseSummary exists, so the base
			// constructor receives an assigned collection.
			_dataSourceableCollection = new DataSourceableCollection<BusWarehousesRCollection, BusWarehousesREntity, BusWarehousesRFactory, BusWarehousesRFields, BusWarehousesRRelations, BusWarehousesREntityInformation>();
			// Registers WarehouseDetails with both arguments null; this comes after the field is
			// assigned.
			_dataSourceableCollection.AddEntity<WarehouseDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public WarehouseSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for Warehouse.</summary>
	public class WarehouseSummaryForm : SummaryBaseForm<BusWarehousesRCollection, BusWarehousesREntity, BusWarehousesRFactory, BusWarehousesRFields, BusWarehousesRRelations, BusWarehousesREntityInformation, WarehouseSummary>
	{
		/// <summary>Constructor</summary>
		public WarehouseSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
