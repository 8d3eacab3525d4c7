using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Describes how index records are shown, sets the create flag on new ones and finds indexes with
  /// the same name.
  /// </summary>
  public class
    FenladexIndexesVEntityInformation : EntityInformation<FenladexIndexesVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_index_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_index_list";
      }
    }



    /// <summary>
    /// The icons come from the index resources in 16, 32 and 64 pixel sizes.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.index_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.index_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.index_64;
    }

    /// <summary>
    /// Initializes a new entity with default values.
    /// </summary>
    /// <param name="owner">Active global state.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="entity">Entity to initialize.</param>
    public override void InitializeNew( GlobalState      owner,
                                        ExecutionOptions executionOptions,
                                        FenladexIndexesVEntity entity )
    {
      // Unlike the code value defaults, there is no IsNew check here, so any non-null entity
      // passed in gets the flag set to true.
      if ( entity != null )
      {
        // New indexes are marked to be created by default.
        entity.idx_create_flag = true;
      }
    }

    /// <summary>
    /// Returns a query object which can be used to find similar entities for the provided entity.
    /// </summary>
    /// <param name="owner">Active global state.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="entity">Entity to find similar entities for.</param>
    /// <returns>Query object to query similar entites.</returns>
    public override QueryObject QueryObjectSimilarEntities( GlobalState       owner,
                                                            ExecutionOptions  executionOptions,
                                                            FenladexIndexesVEntity entity )
    {
      // Similar indexes share idx_name; the same name can exist for several tables and apn_code
      // values.
      QueryObject result = new QueryObject();

      result.AddFilter( owner,
                        executionOptions,
                        FenladexIndexesVFields.Current.idx_name,
                        CompareOperator.Equals,
                        entity.idx_name );

      // Ordered by apn_code and then tbe_code, grouping equal index names per apn_code and then
      // per table.
      result.AddSort( owner, executionOptions, FenladexIndexesVFields.Current.apn_code );
      result.AddSort( owner, executionOptions, FenladexIndexesVFields.Current.tbe_code );

      return result;

    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Each call returns a new edit form bound to the given state and options.
      return new IndexEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new IndexSummaryForm();
    }
  }
}
