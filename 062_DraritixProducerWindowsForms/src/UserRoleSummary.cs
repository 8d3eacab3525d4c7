/*
 * Registers the data parts shown for a user-role record: the record's own details, then the role
 * and the user it links, each reached through a relation named From. The static constructor fills
 * the shared collection once. Every instance passes it to SummaryBase with a display name read
 * from embedded strings.
 */
using Draritix.Data;
using Draritix.Persistence;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary class for entity Draritix.Producer.Data.FenladexUserRolesVEntity.
	/// </summary>
	public class UserRoleSummary : SummaryBase<Draritix.Producer.Data.FenladexUserRolesVCollection, Draritix.Producer.Data.FenladexUserRolesVEntity, Draritix.Producer.Data.FenladexUserRolesVFactory, Draritix.Producer.Data.FenladexUserRolesVFields, Draritix.Producer.Data.FenladexUserRolesVRelations>
	{
		/// <summary>
		/// One collection for all instances; only the static constructor writes it.
		/// </summary>
		static DataSourceableCollection<Draritix.Producer.Data.FenladexUserRolesVCollection, Draritix.Producer.Data.FenladexUserRolesVEntity, Draritix.Producer.Data.FenladexUserRolesVFactory, Draritix.Producer.Data.FenladexUserRolesVFields, Draritix.Producer.Data.FenladexUserRolesVRelations> dataSources; 
		
		/// <summary>
		/// Static constructor; configures the data source object.
		/// </summary>
		static UserRoleSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexUserRolesVCollection, Draritix.Producer.Data.FenladexUserRolesVEntity, Draritix.Producer.Data.FenladexUserRolesVFactory, Draritix.Producer.Data.FenladexUserRolesVFields, Draritix.Producer.Data.FenladexUserRolesVRelations>();
			// Unlike the table summaries, the record's own details are registered first, before
			// the related entities.
			dataSources.AddEntity<UserRoleDetails>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47684) != 0, Lookups.EntityRelationHolder.Value);
			// Flags here are read at offsets 47684, 47688 and 47692, four apart, and each becomes
			// true only when nonzero.
			dataSources.AddEntityUsingRelation<RoleDetails>(FenladexUserRolesVRelations.Current.UreFromFenladexRolesVUsingRleId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47688) != 0);
			dataSources.AddEntityUsingRelation<UserDetails>(FenladexUserRolesVRelations.Current.UreFromFenladexUsersVUsingUsrId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47692) != 0);
		}
		
		/// <summary>
		/// Constructor; creates a nicer name.
		/// </summary>
		public UserRoleSummary() : base(dataSources, Lookups.EmbeddedStringReader.ReadString(45015))
		{
		}
	}
}
