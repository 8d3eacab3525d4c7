/*
 * Registers the data parts shown for a view-column record and hands them, with a display name, to
 * SummaryBase. There are three single-entity parts and no lists: the parent view, the column's own
 * details, and the linked table column. The static constructor fills the shared collection once
 * before any instance is built.
 */
using Draritix.Data;
using Draritix.Persistence;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary class for entity Draritix.Producer.Data.FenladexViewColumnsVEntity.
	/// </summary>
	public class ViewColumnSummary : SummaryBase<Draritix.Producer.Data.FenladexViewColumnsVCollection, Draritix.Producer.Data.FenladexViewColumnsVEntity, Draritix.Producer.Data.FenladexViewColumnsVFactory, Draritix.Producer.Data.FenladexViewColumnsVFields, Draritix.Producer.Data.FenladexViewColumnsVRelations>
	{
		/// <summary>
		/// Shared by every ViewColumnSummary instance; only the static constructor assigns it.
		/// </summary>
		static DataSourceableCollection<Draritix.Producer.Data.FenladexViewColumnsVCollection, Draritix.Producer.Data.FenladexViewColumnsVEntity, Draritix.Producer.Data.FenladexViewColumnsVFactory, Draritix.Producer.Data.FenladexViewColumnsVFields, Draritix.Producer.Data.FenladexViewColumnsVRelations> dataSources; 
		
		/// <summary>
		/// Static constructor; configures the data source object.
		/// </summary>
		static ViewColumnSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexViewColumnsVCollection, Draritix.Producer.Data.FenladexViewColumnsVEntity, Draritix.Producer.Data.FenladexViewColumnsVFactory, Draritix.Producer.Data.FenladexViewColumnsVFields, Draritix.Producer.Data.FenladexViewColumnsVRelations>();
			// The parent view is reached through the VcnFrom relation keyed on ViwId, and its flag
			// is read at offset 47696.
			dataSources.AddEntityUsingRelation<ViewDetails>(FenladexViewColumnsVRelations.Current.VcnFromFenladexViewsVUsingViwId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47696) != 0);
			dataSources.AddEntity<ViewColumnDetails>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47700) != 0, Lookups.EntityRelationHolder.Value);
			// A second From relation, keyed on TcnId, links the column to its table column; its
			// flag at 47704 closes the run that started at 47696.
			dataSources.AddEntityUsingRelation<TableColumnDetails>(FenladexViewColumnsVRelations.Current.VcnFromFenladexTableColumnsVUsingTcnId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47704) != 0);
		}
		
		/// <summary>
		/// Constructor; creates a nicer name.
		/// </summary>
		public ViewColumnSummary() : base(dataSources, Lookups.EmbeddedStringReader.ReadString(41040))
		{
		}
	}
}
