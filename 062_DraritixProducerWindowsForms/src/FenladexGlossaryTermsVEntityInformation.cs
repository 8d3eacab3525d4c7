/*
 * Supplies fixed settings for FenladexGlossaryTermsVEntity: separate details and list function
 * strings, icons in three sizes, a query for similar entities, and the edit and summary forms.
 * owner and executionOptions are only passed on to the query object. No defaults are set for new
 * entities.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexGlossaryTermsVEntityInformation : EntityInformation<FenladexGlossaryTermsVEntity>
  {
    /// <summary>
    /// DetailsFunction and ListFunction are constants that differ only in their final word.
    /// </summary>
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_glossary_term_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_glossary_term_list";
      }
    }



    /// <summary>
    /// The three icon getters ignore their arguments and return the glossary_term resources whose
    /// names end in 16, 32 and 64.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.glossary_term_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.glossary_term_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.glossary_term_64;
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
                                                            FenladexGlossaryTermsVEntity entity )
    {
      QueryObject result = new QueryObject();

      // Matches on an equal gtm_term rather than on a code. The value is read directly from
      // entity, so a null entity fails here with a NullReferenceException.
      result.AddFilter( owner,
                        executionOptions,
                        FenladexGlossaryTermsVFields.Current.gtm_term,
                        CompareOperator.Equals,
                        entity.gtm_term );

      // Two sorts are added in this order: apn_code first, then gsy_code.
      result.AddSort( owner, executionOptions, FenladexGlossaryTermsVFields.Current.apn_code );
      result.AddSort( owner, executionOptions, FenladexGlossaryTermsVFields.Current.gsy_code );

      return result;

    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Each call returns a new GlossaryTermEditForm, and CreateSummaryForm likewise returns a new
      // GlossaryTermSummaryForm.
      return new GlossaryTermEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new GlossaryTermSummaryForm();
    }
  }
}
