using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Dialog for editing one partition user record; all behavior comes from the generic base.
    /// </summary>
    public class PartitionUserEditForm : DetailsEditBaseForm<Data.FenladexPartitionUsersVCollection, Data.FenladexPartitionUsersVEntity, Data.FenladexPartitionUsersVFactory, Data.FenladexPartitionUsersVFields, Data.FenladexPartitionUsersVRelations, PartitionUserEdit>
    {
        public PartitionUserEditForm()
        {
        }
    }
}
