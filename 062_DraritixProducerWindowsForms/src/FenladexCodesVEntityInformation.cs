/*
 * Supplies fixed settings for FenladexCodesVEntity: separate details and list function strings,
 * icons in three sizes, a query for similar entities, and the edit and summary forms. owner and
 * executionOptions are only passed on to the query object. No defaults are set for new entities.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexCodesVEntityInformation : EntityInformation<FenladexCodesVEntity>
  {
    /// <summary>
    /// DetailsFunction and ListFunction are constants that differ only in their final word.
    /// </summary>
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_code_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_code_list";
      }
    }



    /// <summary>
    /// The three icon getters ignore their arguments and return the resources code_16, code_32 and
    /// code_64.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.code_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.code_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.code_64;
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
                                                            FenladexCodesVEntity entity )
    {
      QueryObject result = new QueryObject();

      // Filters on an equal cde_code, which is read directly from entity, so a null entity fails
      // here with a NullReferenceException.
      result.AddFilter( owner,
                        executionOptions,
                        FenladexCodesVFields.Current.cde_code,
                        CompareOperator.Equals,
                        entity.cde_code );

      // Only one sort is added, on apn_code.
      result.AddSort( owner, executionOptions, FenladexCodesVFields.Current.apn_code );

      return result;

    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Each call returns a new CodeEditForm, and CreateSummaryForm likewise returns a new
      // CodeSummaryForm.
      return new CodeEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new CodeSummaryForm();
    }
  }
}
