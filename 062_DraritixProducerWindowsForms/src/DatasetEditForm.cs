/*
 * Declares the edit form for dataset records by closing the generic details-edit form base over
 * the dataset types and the DatasetEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class DatasetEditForm : DetailsEditBaseForm<FenladexDatasetsVCollection, FenladexDatasetsVEntity, FenladexDatasetsVFactory, FenladexDatasetsVFields, FenladexDatasetsVRelations, DatasetEdit>
  {
    public DatasetEditForm()
    {
      // Intentionally left empty.
    }
  }

}
