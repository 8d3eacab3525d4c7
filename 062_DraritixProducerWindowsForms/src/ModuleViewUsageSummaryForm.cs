/*
 * Pairs SummaryBaseForm with ModuleViewUsageSummary, using the five module view usage view types
 * and the summary as the sixth type argument. The constructor has no body.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class ModuleViewUsageSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexModuleViewUsagesVCollection, Draritix.Producer.Data.FenladexModuleViewUsagesVEntity, Draritix.Producer.Data.FenladexModuleViewUsagesVFactory, Draritix.Producer.Data.FenladexModuleViewUsagesVFields, Draritix.Producer.Data.FenladexModuleViewUsagesVRelations, ModuleViewUsageSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="ModuleViewUsageSummaryForm"/> instance.
		/// </summary>
		public ModuleViewUsageSummaryForm() : base()
		{
		}
		#endregion
	}
}
