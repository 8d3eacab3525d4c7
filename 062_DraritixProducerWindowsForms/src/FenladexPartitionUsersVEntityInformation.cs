/*
 * Names the details and list functions for the partition-user entity and hands out a new edit form
 * and summary form on each call. It overrides no icons, defaults or similar-entity query, so those
 * stay as EntityInformation defines them.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexPartitionUsersVEntityInformation
    : EntityInformation<FenladexPartitionUsersVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_partition_user_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_partition_user_list"; }
    }

    /// <summary>
    /// Creates a separate form instance on every call, and the owner and executionOptions arguments
    /// go unused.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new PartitionUserEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new PartitionUserSummaryForm();
    }
}
