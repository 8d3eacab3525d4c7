/*
 * Supplies fixed settings for FenladexDatasetRowsVEntity: separate details and list function
 * strings, and the edit and summary forms. It overrides no icons, defaults or similar-entities
 * query.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexDatasetRowsVEntityInformation : EntityInformation<FenladexDatasetRowsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_dataset_row_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_dataset_row_list";
      }
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Each call ignores its arguments and returns a new DatasetRowEditForm. CreateSummaryForm
      // does the same with DatasetRowSummaryForm.
      return new DatasetRowEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new DatasetRowSummaryForm();
    }
  }
}
