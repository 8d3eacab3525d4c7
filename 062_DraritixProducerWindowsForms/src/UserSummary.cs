/*
 * Registers the data parts shown for a user record and passes them, with a display name, to
 * SummaryBase. These parts are the record's own details, its application-user and user-role lists,
 * and a logging list. The static constructor fills the collection once, and all instances share
 * it.
 */
using Draritix.Data;
using Draritix.Persistence;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Details;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary class for entity Draritix.Producer.Data.FenladexUsersVEntity.
	/// </summary>
	public class UserSummary : SummaryBase<Draritix.Producer.Data.FenladexUsersVCollection, Draritix.Producer.Data.FenladexUsersVEntity, Draritix.Producer.Data.FenladexUsersVFactory, Draritix.Producer.Data.FenladexUsersVFields, Draritix.Producer.Data.FenladexUsersVRelations>
	{
		/// <summary>
		/// Static and shared; assigned only in the static constructor, before any instance exists.
		/// </summary>
		static DataSourceableCollection<Draritix.Producer.Data.FenladexUsersVCollection, Draritix.Producer.Data.FenladexUsersVEntity, Draritix.Producer.Data.FenladexUsersVFactory, Draritix.Producer.Data.FenladexUsersVFields, Draritix.Producer.Data.FenladexUsersVRelations> dataSources; 
		
		/// <summary>
		/// Static constructor; configures the data source object.
		/// </summary>
		static UserSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexUsersVCollection, Draritix.Producer.Data.FenladexUsersVEntity, Draritix.Producer.Data.FenladexUsersVFactory, Draritix.Producer.Data.FenladexUsersVFields, Draritix.Producer.Data.FenladexUsersVRelations>();
			dataSources.AddEntity<UserDetails>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47668) != 0, Lookups.EntityRelationHolder.Value);
			// Both relation lists are keyed on UsrId and use To relations, pointing from the user
			// to rows that reference it.
			dataSources.AddCollectionUsingRelation<ApplicationUserList>(FenladexUsersVRelations.Current.UsrToFenladexApplicationUsersVUsingUsrId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47672) != 0);
			dataSources.AddCollectionUsingRelation<UserRoleList>(FenladexUsersVRelations.Current.UsrToFenladexUserRolesVUsingUsrId, null, null, Lookups.EmbeddedDataReader.ReadInt32(47676) != 0);
			// LoggingList is added with AddCollection and the EntityRelationHolder value instead
			// of a named relation; it is the only list in these summaries registered that way.
			dataSources.AddCollection<LoggingList>(null, null, Lookups.EmbeddedDataReader.ReadInt32(47680) != 0, Lookups.EntityRelationHolder.Value);
		}
		
		/// <summary>
		/// Constructor; creates a nicer name.
		/// </summary>
		public UserSummary() : base(dataSources, Lookups.EmbeddedStringReader.ReadString(44919))
		{
		}
	}
}
