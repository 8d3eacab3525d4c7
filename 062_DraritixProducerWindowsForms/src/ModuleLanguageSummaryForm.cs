/*
 * Gives SummaryBaseForm the five module language view types plus ModuleLanguageSummary, which
 * tells the form which summary to use. The constructor only calls the base constructor.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class ModuleLanguageSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexModuleLanguagesVCollection, Draritix.Producer.Data.FenladexModuleLanguagesVEntity, Draritix.Producer.Data.FenladexModuleLanguagesVFactory, Draritix.Producer.Data.FenladexModuleLanguagesVFields, Draritix.Producer.Data.FenladexModuleLanguagesVRelations, ModuleLanguageSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="ModuleLanguageSummaryForm"/> instance.
		/// </summary>
		public ModuleLanguageSummaryForm() : base()
		{
		}
		#endregion
	}
}
