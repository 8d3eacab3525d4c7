/*
 * Builds the "Role Function" summary, which links one role to one function. The static constructor
 * fills a shared collection with the link's own details, a related function entry and a related
 * role entry, each found through its id relation. Because C# runs the static constructor before
 * the first instance, every instance receives a filled collection when it calls SummaryBase.
 */
namespace Draritix.Producer.Windows.Forms
{
	public class RoleFunctionSummary : SummaryBase<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations>
	{
		#region Class Member Declarations
		/// <summary>
		/// One collection per type, shared by every RoleFunctionSummary and assigned only in the
		/// static constructor.
		/// </summary>
		private static DataSourceableCollection<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations> dataSources;
		#endregion
		
		/// <summary>
		/// Static CTor for setting up the data sources.
		/// </summary>
		static RoleFunctionSummary()
		{
			dataSources = new DataSourceableCollection<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations>();
			// The link record's own details are added without a relation and with
			// SummaryMenuStyle.Insert.
			DataSourceableEntity<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations> entity_details = dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.RoleFunctionDetails>(null, null, true, SummaryMenuStyle.Insert);
			// The function is added as one related entity through the function-id relation.
			DataSourceableEntity<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations> entity_function = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.FunctionDetails>(Draritix.Producer.Data.FenladexRoleFunctionsVRelations.Current.RfnFromFenladexFunctionsVUsingFtnId, null, null, true);
			// The role is added the same way through the role-id relation. The record points to a
			// single role and a single function, so neither is added as a list.
			DataSourceableEntity<Draritix.Producer.Data.FenladexRoleFunctionsVCollection, Draritix.Producer.Data.FenladexRoleFunctionsVEntity, Draritix.Producer.Data.FenladexRoleFunctionsVFactory, Draritix.Producer.Data.FenladexRoleFunctionsVFields, Draritix.Producer.Data.FenladexRoleFunctionsVRelations> entity_role = dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.RoleDetails>(Draritix.Producer.Data.FenladexRoleFunctionsVRelations.Current.RfnFromFenladexRolesVUsingRleId, null, null, true);
		}
		#region Class Constructor
		/// <summary>
		/// Creates a new <see cref="RoleFunctionSummary"/> instance.
		/// </summary>
		public RoleFunctionSummary() : base(dataSources, "Role Function")
		{
		}
		#endregion
	}
}
