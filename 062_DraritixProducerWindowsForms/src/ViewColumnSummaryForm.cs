namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[ViewColumnsV].
	/// </summary>
	public class ViewColumnSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexViewColumnsVCollection, Draritix.Producer.Data.FenladexViewColumnsVEntity, Draritix.Producer.Data.FenladexViewColumnsVFactory, Draritix.Producer.Data.FenladexViewColumnsVFields, Draritix.Producer.Data.FenladexViewColumnsVRelations, ViewColumnSummary>
	{		
	}
}
