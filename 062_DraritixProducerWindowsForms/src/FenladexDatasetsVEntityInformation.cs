/*
 * Supplies fixed settings for FenladexDatasetsVEntity: separate details and list function strings,
 * icons in three sizes, and the edit and summary forms. It overrides no similar-entities query and
 * no defaults for new entities. Every member ignores its owner and executionOptions arguments.
 */
using Draritix.Basics;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexDatasetsVEntityInformation : EntityInformation<FenladexDatasetsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_dataset_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_dataset_list";
      }
    }



    /// <summary>
    /// The three icon getters return the data_container resources whose names end in 16, 32 and 64.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.data_container_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.data_container_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.data_container_64;
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Both factory methods return a new form on each call rather than a shared instance.
      return new DatasetEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new DatasetSummaryForm();
    }
  }
}
