/*
 * Supplies fixed settings for FenladexCodeValuesVEntity: separate details and list function
 * strings, icons in three sizes, a starting value for new entities, a query for similar entities,
 * and the edit and summary forms. The only use of owner and executionOptions is passing them on to
 * the query object. Each call builds a new query or form.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexCodeValuesVEntityInformation : EntityInformation<FenladexCodeValuesVEntity>
  {
    /// <summary>
    /// Returns a constant string. ListFunction below returns a different constant, so the details
    /// and list names can be changed independently.
    /// </summary>
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_code_value_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_code_value_list";
      }
    }



    /// <summary>
    /// The three icon getters ignore their arguments and return the code_value resources whose
    /// names end in 16, 32 and 64.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.code_value_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.code_value_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.code_value_64;
    }

    /// <summary>
    /// Gives a new entity its starting sorting order. Passing null, or an entity whose IsNew is
    /// false, leaves everything unchanged.
    /// </summary>
    public override void InitializeNew( GlobalState               owner,
                                        ExecutionOptions          executionOptions,
                                        FenladexCodeValuesVEntity    entity )
    {
      const int DEFAULT_SORTING_ORDER_STEP = 10;
      
      if ( entity != null && entity.IsNew )
      {
        // A freshly created entity leaves here with cve_sorting_order equal to 10.
        entity.cve_sorting_order = DEFAULT_SORTING_ORDER_STEP;
      }
    }

    /// <summary>
    /// Returns a query object which can be used to find similar entities for the provided entity.
    /// </summary>
    /// <param name="owner">Active global state.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="entity">Entity to find similar entities for.</param>
    /// <returns>Query object to query similar entites.</returns>
    public override QueryObject QueryObjectSimilarEntities( GlobalState          owner,
                                                            ExecutionOptions     executionOptions,
                                                            FenladexCodeValuesVEntity entity )
    {
      QueryObject result = new QueryObject();

      // Matches entities whose cve_code equals this entity's cve_code. The entity must not be
      // null, because cve_code is read here without the check that InitializeNew makes.
      result.AddFilter( owner,
                        executionOptions,
                        FenladexCodeValuesVFields.Current.cve_code,
                        CompareOperator.Equals,
                        entity.cve_code );

      // Two sorts are added in this order: apn_code first, then cde_code.
      result.AddSort( owner, executionOptions, FenladexCodeValuesVFields.Current.apn_code );
      result.AddSort( owner, executionOptions, FenladexCodeValuesVFields.Current.cde_code );

      return result;

    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Returns a new CodeValueEditForm on every call, and CreateSummaryForm likewise returns a
      // new CodeValueSummaryForm.
      return new CodeValueEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new CodeValueSummaryForm();
    }
  }
}
