namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary of data for item [Draritix.Producer.Data].[WsCacheV].
	/// </summary>
	public class WsCacheSummaryForm : SummaryBaseForm<Draritix.Producer.Data.FenladexWsCacheVCollection, Draritix.Producer.Data.FenladexWsCacheVEntity, Draritix.Producer.Data.FenladexWsCacheVFactory, Draritix.Producer.Data.FenladexWsCacheVFields, Draritix.Producer.Data.FenladexWsCacheVRelations, WsCacheSummary>
	{		
	}
}
