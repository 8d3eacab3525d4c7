namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[TablesV].
	/// </summary>
	public class TableSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexTablesVCollection, Draritix.Producer.Data.FenladexTablesVEntity, Draritix.Producer.Data.FenladexTablesVFactory, Draritix.Producer.Data.FenladexTablesVFields, Draritix.Producer.Data.FenladexTablesVRelations, TableSummary>
	{		
	}
}
