/*
 * Gives SummaryBaseForm the five translation view types and TranslationSummary as the summary to
 * show. The constructor has no body.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class TranslationSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations, TranslationSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="TranslationSummaryForm"/> instance.
		/// </summary>
		public TranslationSummaryForm() : base()
		{
		}
		#endregion
	}
}
