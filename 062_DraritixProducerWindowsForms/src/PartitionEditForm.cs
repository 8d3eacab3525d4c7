using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Dialog for editing one partition record; all behavior comes from the generic base.
    /// </summary>
    public class PartitionEditForm : DetailsEditBaseForm<Data.FenladexPartitionsVCollection, Data.FenladexPartitionsVEntity, Data.FenladexPartitionsVFactory, Data.FenladexPartitionsVFields, Data.FenladexPartitionsVRelations, PartitionEdit>
    {
        public PartitionEditForm()
        {
        }
    }
}
