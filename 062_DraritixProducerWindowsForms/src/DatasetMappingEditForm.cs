/*
 * Declares the edit form for dataset mapping records by closing the generic details-edit form base
 * over the matching data types and the DatasetMappingEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class DatasetMappingEditForm : DetailsEditBaseForm<FenladexDatasetMappingsVCollection, FenladexDatasetMappingsVEntity, FenladexDatasetMappingsVFactory, FenladexDatasetMappingsVFields, FenladexDatasetMappingsVRelations, DatasetMappingEdit>
  {
    public DatasetMappingEditForm()
    {
      // Intentionally left empty.
    }
  }

}
