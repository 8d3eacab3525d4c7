/*
 * Connects the language summary to SummaryBaseForm by passing LanguageSummary as the sixth type
 * argument, after the five language view types. The constructor adds no behaviour of its own.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class LanguageSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations, LanguageSummary>
	{	
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="LanguageSummaryForm"/> instance.
		/// </summary>
		public LanguageSummaryForm() : base()
		{
		}
		#endregion
	}
}
