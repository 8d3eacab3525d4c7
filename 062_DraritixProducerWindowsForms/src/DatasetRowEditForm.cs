/*
 * Declares the edit form for dataset rows by closing the generic details-edit form base over the
 * dataset row types and the DatasetRowEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class DatasetRowEditForm : DetailsEditBaseForm<FenladexDatasetRowsVCollection, FenladexDatasetRowsVEntity, FenladexDatasetRowsVFactory, FenladexDatasetRowsVFields, FenladexDatasetRowsVRelations, DatasetRowEdit>
  {
    public DatasetRowEditForm()
    {
      // Intentionally left empty.
    }
  }

}
