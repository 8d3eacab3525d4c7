/*
 * Supplies fixed settings for FenladexDatasetMappingsVEntity: separate details and list function
 * strings, and the edit and summary forms. It overrides no icons, defaults or similar-entities
 * query.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexDatasetMappingsVEntityInformation : EntityInformation<FenladexDatasetMappingsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_dataset_mapping_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_dataset_mapping_list";
      }
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Each call ignores its arguments and returns a new DatasetMappingEditForm.
      // CreateSummaryForm does the same with DatasetMappingSummaryForm.
      return new DatasetMappingEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new DatasetMappingSummaryForm();
    }
  }
}
