/*
 * Provides the summary listing for Project records and its form. A single static
 * DataSourceableCollection is created in the static constructor with ProjectDetails registered.
 * Each ProjectSummary instance reuses that collection as its base argument, and ProjectSummaryForm
 * is tied to ProjectSummary through its type arguments.
 */
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>Handles summarized listings of Project.</summary>
	public class ProjectSummary : SummaryBase<BusProjectsRCollection, BusProjectsREntity, BusProjectsRFactory, BusProjectsRFields, BusProjectsRRelations, BusProjectsREntityInformation>
	{
		/// <summary>
		/// Static field, so all ProjectSummary instances share the same collection and
		/// registrations.
		/// </summary>
		private static DataSourceableCollection<BusProjectsRCollection, BusProjectsREntity, BusProjectsRFactory, BusProjectsRFields, BusProjectsRRelations, BusProjectsREntityInformation> _dataSourceableCollection;

		/// <summary>CTor</summary>
		static ProjectSummary()
		{
			// Runs once per type before any instance is created, so the field is set by the time
			// the constructor uses it.
			_dataSourceableCollection = new DataSourceableCollection<BusProjectsRCollection, BusProjectsREntity, BusProjectsRFactory, BusProjectsRFields, BusProjectsRRelations, BusProjectsREntityInformation>();
			// Registers ProjectDetails with both arguments null; this depends on the assignment
			// above.
			_dataSourceableCollection.AddEntity<ProjectDetails>(null, null);
		}


		/// <summary>Constructor</summary>
		public ProjectSummary() : 
				base(_dataSourceableCollection)
		{
		}
	}
	/// <summary>Handles a Summary windows form for Project.</summary>
	public class ProjectSummaryForm : SummaryBaseForm<BusProjectsRCollection, BusProjectsREntity, BusProjectsRFactory, BusProjectsRFields, BusProjectsRRelations, BusProjectsREntityInformation, ProjectSummary>
	{
		/// <summary>Constructor</summary>
		public ProjectSummaryForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions) : base(parentOwner, executionOptions)
		{
		}
	}
}
