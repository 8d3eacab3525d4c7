/*
 * Declares the preferences edit form by closing the generic details-edit form base over the
 * context settings types and the PreferencesEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class PreferencesEditForm : DetailsEditBaseForm<FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations, PreferencesEdit>
  {
    public PreferencesEditForm()
    {
      // Intentionally left empty.
    }
  }

}
