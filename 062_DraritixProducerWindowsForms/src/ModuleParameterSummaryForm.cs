/*
 * Connects ModuleParameterSummary to SummaryBaseForm through the sixth type argument, using the
 * same five module parameter view types. The constructor only calls the base constructor.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class ModuleParameterSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexModuleParametersVCollection, Draritix.Producer.Data.FenladexModuleParametersVEntity, Draritix.Producer.Data.FenladexModuleParametersVFactory, Draritix.Producer.Data.FenladexModuleParametersVFields, Draritix.Producer.Data.FenladexModuleParametersVRelations, ModuleParameterSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="ModuleParameterSummaryForm"/> instance.
		/// </summary>
		public ModuleParameterSummaryForm() : base()
		{
		}
		#endregion
	}
}
