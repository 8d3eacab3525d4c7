/*
 * Supplies fixed settings for FenladexLanguagesVEntity: separate details and list function
 * strings, icons in three sizes, and the edit and summary forms. It overrides no similar-entities
 * query and no defaults for new entities. Every member ignores its owner and executionOptions
 * arguments.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexLanguagesVEntityInformation : EntityInformation<FenladexLanguagesVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_language_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_language_list";
      }
    }



    /// <summary>
    /// The three icon getters return the language resources whose names end in 16, 32 and 64.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.language_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.language_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.language_64;
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Both factory methods return a new form on each call rather than a shared instance.
      return new LanguageEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new LanguageSummaryForm();
    }
  }
}
