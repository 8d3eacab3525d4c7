/*
 * Collects the data parts shown for a table record and hands them, with a display name read from
 * embedded strings, to SummaryBase. These parts are the parent application details, the record's
 * own details and four related lists. The static constructor fills the shared collection once, and
 * every instance then passes that same object to the base.
 */
using Draritix.Data;
using Draritix.Persistence;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary class for entity Draritix.Producer.Data.FenladexTablesVEntity.
	/// </summary>
	public class TableSummary : SummaryBase<Draritix.Producer.Data.FenladexTablesVCollection, Draritix.Producer.Data.FenladexTablesVEntity, Draritix.Producer.Data.FenladexTablesVFactory, Draritix.Producer.Data.FenladexTablesVFields, Draritix.Producer.Data.FenladexTablesVRelations>
	{
		/// <summary>
		/// Shared by every TableSummary instance and assigned only by the static constructor.
		/// </summary>
		static DataSourceableCollection<Draritix.Producer.Data.FenladexTablesVCollection, Draritix.Producer.Data.FenladexTablesVEntity, Draritix.Producer.Data.FenladexTablesVFactory, Draritix.Producer.Data.FenladexTablesVFields, Draritix.Producer.Data.FenladexTablesVRelations> dataSources; 
		
		/// <summary>
		/// Static constructor; configures the data source object.
		/// </summary>
		static TableSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexTablesVCollection, Draritix.Producer.Data.FenladexTablesVEntity, Draritix.Producer.Data.FenladexTablesVFactory, Draritix.Producer.Data.FenladexTablesVFields, Draritix.Producer.Data.FenladexTablesVRelations>();
			// The single-entity parts use relations whose names start with TbeFrom, while the list
			// parts below use TbeTo relations, each keyed on TbeId.
			dataSources.AddEntityUsingRelation<ApplicationDetails>(FenladexTablesVRelations.Current.TbeFromFenladexApplicationsVUsingApnId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47644) != 0);
			// AddEntity takes no relation; it moves the flag to the third argument and passes
			// Lookups.EntityRelationHolder.Value last.
			dataSources.AddEntity<TableDetails>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47648) != 0, Lookups.EntityRelationHolder.Value);
			// Flag offsets continue in steps of 4, from 47644 for the application entry to 47664
			// for the view-element list.
			dataSources.AddCollectionUsingRelation<TableColumnList>(FenladexTablesVRelations.Current.TbeToFenladexTableColumnsVUsingTbeId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47652) != 0);
			dataSources.AddCollectionUsingRelation<IndexList>(FenladexTablesVRelations.Current.TbeToFenladexIndexesVUsingTbeId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47656) != 0);
			dataSources.AddCollectionUsingRelation<AttributeRuleList>(FenladexTablesVRelations.Current.TbeToFenladexAttributeRulesVUsingTbeId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47660) != 0);
			dataSources.AddCollectionUsingRelation<ViewElementList>(FenladexTablesVRelations.Current.TbeToFenladexViewElementsVUsingTbeId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47664) != 0);
		}
		
		/// <summary>
		/// Constructor; creates a nicer name.
		/// </summary>
		public TableSummary() : base(dataSources, Lookups.EmbeddedStringReader.ReadString(44603))
		{
		}
	}
}
