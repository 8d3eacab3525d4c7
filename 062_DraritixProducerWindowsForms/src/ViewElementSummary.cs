/*
 * Registers the data parts shown for a view-element record and hands them, with a display name, to
 * SummaryBase. There are three single-entity parts and no lists: the parent view, the element's
 * own details, and the table it refers to. The static constructor fills the shared collection
 * once, and every instance passes that same object to the base.
 */
using Draritix.Data;
using Draritix.Persistence;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary class for entity Draritix.Producer.Data.FenladexViewElementsVEntity.
	/// </summary>
	public class ViewElementSummary : SummaryBase<Draritix.Producer.Data.FenladexViewElementsVCollection, Draritix.Producer.Data.FenladexViewElementsVEntity, Draritix.Producer.Data.FenladexViewElementsVFactory, Draritix.Producer.Data.FenladexViewElementsVFields, Draritix.Producer.Data.FenladexViewElementsVRelations>
	{
		/// <summary>
		/// Static, so every ViewElementSummary uses this single collection, set up in the static
		/// constructor.
		/// </summary>
		static DataSourceableCollection<Draritix.Producer.Data.FenladexViewElementsVCollection, Draritix.Producer.Data.FenladexViewElementsVEntity, Draritix.Producer.Data.FenladexViewElementsVFactory, Draritix.Producer.Data.FenladexViewElementsVFields, Draritix.Producer.Data.FenladexViewElementsVRelations> dataSources; 
		
		/// <summary>
		/// Static constructor; configures the data source object.
		/// </summary>
		static ViewElementSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexViewElementsVCollection, Draritix.Producer.Data.FenladexViewElementsVEntity, Draritix.Producer.Data.FenladexViewElementsVFactory, Draritix.Producer.Data.FenladexViewElementsVFields, Draritix.Producer.Data.FenladexViewElementsVRelations>();
			// The parent view is reached through the VetFrom relation keyed on ViwId; its flag
			// comes from offset 47708 and is true for any nonzero value.
			dataSources.AddEntityUsingRelation<ViewDetails>(FenladexViewElementsVRelations.Current.VetFromFenladexViewsVUsingViwId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47708) != 0);
			dataSources.AddEntity<ViewElementDetails>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47712) != 0, Lookups.EntityRelationHolder.Value);
			// The table is linked through a From relation keyed on TbeId, with its flag at 47716,
			// four past the own-details entry.
			dataSources.AddEntityUsingRelation<TableDetails>(FenladexViewElementsVRelations.Current.VetFromFenladexTablesVUsingTbeId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47716) != 0);
		}
		
		/// <summary>
		/// Constructor; creates a nicer name.
		/// </summary>
		public ViewElementSummary() : base(dataSources, Lookups.EmbeddedStringReader.ReadString(45239))
		{
		}
	}
}
