namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[ViewElementsV].
	/// </summary>
	public class ViewElementSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexViewElementsVCollection, Draritix.Producer.Data.FenladexViewElementsVEntity, Draritix.Producer.Data.FenladexViewElementsVFactory, Draritix.Producer.Data.FenladexViewElementsVFields, Draritix.Producer.Data.FenladexViewElementsVRelations, ViewElementSummary>
	{		
	}
}
