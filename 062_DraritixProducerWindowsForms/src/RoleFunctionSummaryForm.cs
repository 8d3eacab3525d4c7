/*
 * Gives SummaryBaseForm the five role function view types and RoleFunctionSummary as the summary
 * to show. The constructor only calls the base constructor.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class RoleFunctionSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations, RoleFunctionSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="RoleFunctionSummaryForm"/> instance.
		/// </summary>
		public RoleFunctionSummaryForm() : base()
		{
		}
		#endregion
	}
}
