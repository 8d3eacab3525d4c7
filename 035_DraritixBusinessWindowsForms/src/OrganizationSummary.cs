/*
 * Defines the summary listing for Organization records and the form that hosts it. A static
 * constructor builds a single DataSourceableCollection and registers OrganizationDetails on it.
 * Each OrganizationSummary instance then passes that shared collection to SummaryBase, and
 * OrganizationSummaryForm names OrganizationSummary as its summary type.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of Organization.</summary>
	public class OrganizationSummary : SummaryBase<BusOrganizationsRCollection, BusOrganizationsREntity, BusOrganizationsRFactory, BusOrganizationsRFields, BusOrganizationsRRelations, BusOrganizationsREntityInformation>
	{
		/// <summary>
		/// One collection for the whole type: being static, it is shared by all OrganizationSummary
		/// instances, so changes made to it reach all of them.
		/// </summary>
		private static DataSourceableCollection<BusOrganizationsRCollection, BusOrganizationsREntity, BusOrganizationsRFactory, BusOrganizationsRFields, BusOrganizationsRRelations, BusOrganizationsREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static OrganizationSummary()
		{
			// The runtime guarantees this runs once, before the first OrganizationSummary is
			// constructed, which keeps the field non-null when the instance constructor uses it.
			_dataSourceableCollection = new DataSourceableCollection<BusOrganizationsRCollection, BusOrganizationsREntity, BusOrganizationsRFactory, BusOrganizationsRFields, BusOrganizationsRRelations, BusOrganizationsREntityInformation>();
			// Both arguments are passed as null; the call relies on the field assigned just above.
			_dataSourceableCollection.AddEntity<OrganizationDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public OrganizationSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for Organization.</summary>
	public class OrganizationSummaryForm : SummaryBaseForm<BusOrganizationsRCollection, BusOrganizationsREntity, BusOrganizationsRFactory, BusOrganizationsRFields, BusOrganizationsRRelations, BusOrganizationsREntityInformation, OrganizationSummary>
	{
		/// <summary>Constructor</summary>
		public OrganizationSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
