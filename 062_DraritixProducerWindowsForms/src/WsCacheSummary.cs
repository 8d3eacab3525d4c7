/*
 * Builds the summary captioned "Webservice Cache". A static constructor fills one shared
 * collection with only a details entry for the cache record, and each instance passes that
 * collection with its caption to SummaryBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class WsCacheSummary : SummaryBase<Draritix.Producer.Data.FenladexWsCacheVCollection, Draritix.Producer.Data.FenladexWsCacheVEntity, Draritix.Producer.Data.FenladexWsCacheVFactory, Draritix.Producer.Data.FenladexWsCacheVFields, Draritix.Producer.Data.FenladexWsCacheVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// This field is static, so every WsCacheSummary shares one collection. It is assigned
		/// once, in the static constructor.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexWsCacheVCollection, Draritix.Producer.Data.FenladexWsCacheVEntity, Draritix.Producer.Data.FenladexWsCacheVFactory, Draritix.Producer.Data.FenladexWsCacheVFields, Draritix.Producer.Data.FenladexWsCacheVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static WsCacheSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexWsCacheVCollection, Draritix.Producer.Data.FenladexWsCacheVEntity, Draritix.Producer.Data.FenladexWsCacheVFactory, Draritix.Producer.Data.FenladexWsCacheVFields, Draritix.Producer.Data.FenladexWsCacheVRelations>();
			// This is the only source in this summary. It is added without a relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexWsCacheVCollection, Draritix.Producer.Data.FenladexWsCacheVEntity, Draritix.Producer.Data.FenladexWsCacheVFactory, Draritix.Producer.Data.FenladexWsCacheVFields, Draritix.Producer.Data.FenladexWsCacheVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.WsCacheDetails>(null, null, true, SummaryMenuStyle.Insert);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="WsCacheSummary"/> instance.
		/// </summary>
		public WsCacheSummary() : base(dataSources, "Webservice Cache")
		{
		}
		#endregion
	}
}
