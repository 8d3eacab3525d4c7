/*
 * A details-edit dialog for partition entities, fixing the generic form's type arguments to the
 * partition collection, entity, factory, fields, relations and edit control.
 */
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class PartitionEditForm : DetailsEditBaseForm<Draritix.Producer.Data.FenladexPartitionsVCollection, Draritix.Producer.Data.FenladexPartitionsVEntity, Draritix.Producer.Data.FenladexPartitionsVFactory, Draritix.Producer.Data.FenladexPartitionsVFields, Draritix.Producer.Data.FenladexPartitionsVRelations, PartitionEdit>
    {
        public PartitionEditForm()
        {
        }
    }
}
