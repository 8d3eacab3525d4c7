namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[TableColumnsV].
	/// </summary>
	public class TableColumnSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexTableColumnsVCollection, Draritix.Producer.Data.FenladexTableColumnsVEntity, Draritix.Producer.Data.FenladexTableColumnsVFactory, Draritix.Producer.Data.FenladexTableColumnsVFields, Draritix.Producer.Data.FenladexTableColumnsVRelations, TableColumnSummary>
	{		
	}
}
