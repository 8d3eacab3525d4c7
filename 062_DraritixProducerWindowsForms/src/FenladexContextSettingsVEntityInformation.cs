/*
 * Supplies fixed settings for FenladexContextSettingsVEntity: separate details and list function
 * strings, icons in three sizes, and the edit and summary forms. It adds no similar-entities query
 * and no defaults for new entities. Every member ignores its owner and executionOptions arguments.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class
    FenladexContextSettingsVEntityInformation : EntityInformation<FenladexContextSettingsVEntity>
  {
    public override string DetailsFunction
    {
      get
      {
        return "fenladex_preferences_details";
      }
    }

    public override string ListFunction
    {
      get
      {
        return "fenladex_preferences_list";
      }
    }



    /// <summary>
    /// The three icon getters return the preferences resources whose names end in 16, 32 and 64.
    /// </summary>
    public override Image GetIconSmallSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.preferences_16;
    }

    public override Image GetIconMediumSingular( GlobalState      owner,
                                                 ExecutionOptions executionOptions)
    {
      return Properties.Resources.preferences_32;
    }

    public override Image GetIconLargeSingular( GlobalState      owner,
                                                ExecutionOptions executionOptions)
    {
      return Properties.Resources.preferences_64;
    }

    // Implementation.

    public override IDetailsEditBaseForm
      CreateEditForm( GlobalState owner,
                      ExecutionOptions executionOptions )
    {
      // Both factory methods return a new form on each call rather than a shared instance.
      return new PreferencesEditForm();
    }

    public override ISummaryBaseForm
      CreateSummaryForm( GlobalState owner,
                         ExecutionOptions executionOptions )
    {
      return new PreferencesSummaryForm();
    }
  }
}
