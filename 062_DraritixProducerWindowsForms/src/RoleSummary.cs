/*
 * Builds the "Role" summary. A static constructor fills one shared collection with the role's
 * details and two lists related through the role id: the role's functions and its user roles. The
 * collection is filled once, before any instance exists. Each instance passes it to SummaryBase
 * together with the caption "Role".
 */
namespace Draritix.Producer.Windows.Forms
{
	public class RoleSummary : SummaryBase<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// This field is static, so every RoleSummary shares one collection. Only the static
		/// constructor assigns it.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static RoleSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations>();
			// The role's own details are added first, with no relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.RoleDetails>(null, null, true, SummaryMenuStyle.Insert);
			// The role's functions are added as a list through the role-id relation. Each row can
			// be opened in RoleFunctionSummary.
			DataSourceableEntity<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations> collection_role_functions = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.RoleFunctionList>(Draritix.Producer.Data.FenladexRolesVRelations.Current.RleToFenladexRoleFunctionsVUsingRleId, null, null, true);
			// The user roles are added as a second list through a separate role-id relation.
			DataSourceableEntity<Draritix.Producer.Data.FenladexRolesVCollection, Draritix.Producer.Data.FenladexRolesVEntity, Draritix.Producer.Data.FenladexRolesVFactory, Draritix.Producer.Data.FenladexRolesVFields, Draritix.Producer.Data.FenladexRolesVRelations> collection_user_roles = dataSources.AddCollectionUsingRelation<Draritix.Producer.Windows.Forms.Lists.UserRoleList>(Draritix.Producer.Data.FenladexRolesVRelations.Current.RleToFenladexUserRolesVUsingRleId, null, null, true);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="RoleSummary"/> instance.
		/// </summary>
		public RoleSummary() : base(dataSources, "Role")
		{
		}
		#endregion
	}
}
