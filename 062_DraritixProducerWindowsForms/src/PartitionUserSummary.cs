/*
 * Defines the partition-user summary control. It closes SummaryBase over the partition-user view
 * types and gives the base constructor a shared collection of data sources plus a view name. The
 * static constructor runs once, before the first instance is built. It registers the related
 * partition and the related user, each reached through its own relation, and then the
 * partition-user record itself.
 */
using System.Windows.Forms;

using Draritix.Data.Exceptions;
using Draritix.Data.Types.Validators;
using Draritix.Data.Types;

using Draritix.Presentation;

using Draritix.Producer.Data;
using Draritix.Producer.Data.FactoryClasses;
using Draritix.Producer.Windows.Forms.Details;

using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary for PartitionUserSummary
	/// </summary>
	public class PartitionUserSummary : SummaryBase
		<FenladexPartitionUsersVCollection, FenladexPartitionUsersVEntity, FenladexPartitionUsersVFactory, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations>
	{
		/// <summary>
		/// Shared by every instance and filled only in the static constructor, so changes here
		/// affect each open partition-user summary.
		/// </summary>
		private static DataSourceableCollection<FenladexPartitionUsersVCollection, FenladexPartitionUsersVEntity, FenladexPartitionUsersVFactory, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations> dataSources;
	
		static PartitionUserSummary()
		{
			dataSources = new DataSourceableCollection<FenladexPartitionUsersVCollection, FenladexPartitionUsersVEntity, FenladexPartitionUsersVFactory, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations>();
			
			// The two related entities come through relations keyed on the partition id and the
			// user id; the row's own details are added last with AddEntity.
			dataSources.AddEntityUsingRelation<Details.PartitionDetails>(FenladexPartitionUsersVRelations.Current.PurFromFenladexPartitionsVUsingPtnId, null, null, true);
			dataSources.AddEntityUsingRelation<Details.UserDetails>(FenladexPartitionUsersVRelations.Current.PurFromFenladexUsersVUsingUsrId, null, null, true);
			dataSources.AddEntity<PartitionUserDetails>(null, null, true, null);
		}

		public PartitionUserSummary() : base(dataSources, "fenladex_partition_user_summary_view")
		{
		}
	}
}
