/*
 * Defines the partition summary control. It closes SummaryBase over the partition view types and
 * gives the base constructor a shared collection of data sources plus a view name. The static
 * constructor fills that collection once, before the first instance is built, so every
 * PartitionSummary shares the same sources.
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
	/// Summary for PartitionSummary
	/// </summary>
	public class PartitionSummary : SummaryBase
		<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations>
	{
		/// <summary>
		/// Static, so one collection serves all instances; only the static constructor fills it.
		/// </summary>
		private static DataSourceableCollection<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations> dataSources;
	
		static PartitionSummary()
		{
			dataSources = new DataSourceableCollection<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations>();
			
			// Adds PartitionDetails for the partition itself first, then PartitionUserList, which
			// is reached through the partition-to-users relation.
			dataSources.AddEntity<PartitionDetails>(null, null, true, null);
			dataSources.AddCollectionUsingRelation<PartitionUserList>(FenladexPartitionsVRelations.Current.PtnToFenladexPartitionUsersVUsingPtnId, null, null, true);
		}

		public PartitionSummary() : base(dataSources, "fenladex_partition_summary_view")
		{
		}
	}
}
