/*
 * A details-edit dialog for partition-user entities, fixing the generic form's type arguments to
 * the partition-user collection, entity, factory, fields, relations and edit control types.
 */
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class PartitionUserEditForm : DetailsEditBaseForm<Draritix.Producer.Data.FenladexPartitionUsersVCollection, Draritix.Producer.Data.FenladexPartitionUsersVEntity, Draritix.Producer.Data.FenladexPartitionUsersVFactory, Draritix.Producer.Data.FenladexPartitionUsersVFields, Draritix.Producer.Data.FenladexPartitionUsersVRelations, PartitionUserEdit>
    {
        public PartitionUserEditForm()
        {
        }
    }
}
