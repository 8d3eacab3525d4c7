/*
 * Builds one fixed list of the data parts shown with a table-column record and passes it, with a
 * display name, to the SummaryBase constructor. The static constructor fills this shared
 * collection before any instance exists, so every TableColumnSummary starts from the same
 * registrations. Each registration pairs a details or list type with an optional relation and a
 * flag read from embedded data.
 */
using Draritix.Data;
using Draritix.Persistence;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary class for entity Draritix.Producer.Data.FenladexTableColumnsVEntity.
	/// </summary>
	public class TableColumnSummary : SummaryBase<Draritix.Producer.Data.FenladexTableColumnsVCollection, Draritix.Producer.Data.FenladexTableColumnsVEntity, Draritix.Producer.Data.FenladexTableColumnsVFactory, Draritix.Producer.Data.FenladexTableColumnsVFields, Draritix.Producer.Data.FenladexTableColumnsVRelations>
	{
		/// <summary>
		/// Static, so all instances share this one collection; it stays null until the static
		/// constructor below assigns it.
		/// </summary>
		static DataSourceableCollection<Draritix.Producer.Data.FenladexTableColumnsVCollection, Draritix.Producer.Data.FenladexTableColumnsVEntity, Draritix.Producer.Data.FenladexTableColumnsVFactory, Draritix.Producer.Data.FenladexTableColumnsVFields, Draritix.Producer.Data.FenladexTableColumnsVRelations> dataSources; 
		
		/// <summary>
		/// Static constructor; configures the data source object.
		/// </summary>
		static TableColumnSummary()
		{
			// The C# runtime runs this static constructor once, before the first instance is
			// created, so the instance constructor never sees an unassigned collection.
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexTableColumnsVCollection, Draritix.Producer.Data.FenladexTableColumnsVEntity, Draritix.Producer.Data.FenladexTableColumnsVFactory, Draritix.Producer.Data.FenladexTableColumnsVFields, Draritix.Producer.Data.FenladexTableColumnsVRelations>();
			// Each flag is the Int32 read at an offset compared with zero, so any nonzero value
			// gives true; here the offsets run from 47620 to 47640 in steps of 4, the width of an
			// Int32.
			dataSources.AddEntityUsingRelation<TableDetails>(FenladexTableColumnsVRelations.Current.TcnFromFenladexTablesVUsingTbeId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47620) != 0);
			dataSources.AddEntity<TableColumnDetails>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47624) != 0, Lookups.EntityRelationHolder.Value);
			dataSources.AddCollectionUsingRelation<IndexColumnList>(FenladexTableColumnsVRelations.Current.TcnToFenladexIndexColumnsVUsingTcnId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47628) != 0);
			// RefConstraintList is registered twice, here with the TcnFromId relation and on the
			// next line with TcnToId, so the same list type gets two entries that differ only in
			// relation.
			dataSources.AddCollectionUsingRelation<RefConstraintList>(FenladexTableColumnsVRelations.Current.TcnToFenladexRefConstraintsVUsingTcnFromId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47632) != 0);
			dataSources.AddCollectionUsingRelation<RefConstraintList>(FenladexTableColumnsVRelations.Current.TcnToFenladexRefConstraintsVUsingTcnToId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47636) != 0);
			dataSources.AddCollectionUsingRelation<ViewColumnList>(FenladexTableColumnsVRelations.Current.TcnToFenladexViewColumnsVUsingTcnId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47640) != 0);
		}
		
		/// <summary>
		/// Constructor; creates a nicer name.
		/// </summary>
		public TableColumnSummary() : base(dataSources, Lookups.EmbeddedStringReader.ReadString(44499))
		{
		}
	}
}
