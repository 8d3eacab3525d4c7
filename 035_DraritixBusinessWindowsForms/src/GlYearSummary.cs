/*
 * Provides a summary listing of GlYear records and the form that shows it. One static
 * DataSourceableCollection, created and given GlYearDetails in the static constructor, is reused
 * as the base argument by each GlYearSummary instance. GlYearSummaryForm is bound to GlYearSummary
 * through its final type argument.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of GlYear.</summary>
	public class GlYearSummary : SummaryBase<BusGlYearsRCollection, BusGlYearsREntity, BusGlYearsRFactory, BusGlYearsRFields, BusGlYearsRRelations, BusGlYearsREntityInformation>
	{
		/// <summary>
		/// Shared by every GlYearSummary instance because it is static.
		/// </summary>
		private static DataSourceableCollection<BusGlYearsRCollection, BusGlYearsREntity, BusGlYearsRFactory, BusGlYearsRFields, BusGlYearsRRelations, BusGlYearsREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static GlYearSummary()
		{
			// Runs once per type before any instance exists, so the base constructor never
			// receives an unset field.
			_dataSourceableCollection = new DataSourceableCollection<BusGlYearsRCollection, BusGlYearsREntity, BusGlYearsRFactory, BusGlYearsRFields, BusGlYearsRRelations, BusGlYearsREntityInformation>();
			// Registers GlYearDetails with both arguments null, after the collection exists.
			_dataSourceableCollection.AddEntity<GlYearDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public GlYearSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for GlYear.</summary>
	public class GlYearSummaryForm : SummaryBaseForm<BusGlYearsRCollection, BusGlYearsREntity, BusGlYearsRFactory, BusGlYearsRFields, BusGlYearsRRelations, BusGlYearsREntityInformation, GlYearSummary>
	{
		/// <summary>Constructor</summary>
		public GlYearSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
