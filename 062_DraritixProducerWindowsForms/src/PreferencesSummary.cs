/*
 * Sets up the Preferences summary, although its types are the FenladexContextSettingsV family
 * rather than anything named Preferences. A static constructor creates one
 * DataSourceableCollection holding only PreferencesDetails. Each instance passes that collection
 * to SummaryBase with the name "Preferences".
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Preferences instances.
  /// </summary>
  public class PreferencesSummary:
    SummaryBase <FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations> dataSources;

    /// <summary>
    /// Runs once per type, before any instance, so every instance shares this single registration.
    /// </summary>
    static PreferencesSummary() {
      dataSources = new DataSourceableCollection<FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations>();

      // The only entity is registered without a relation, so no parent or child data is attached.
      DataSourceableEntity <FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.PreferencesDetails>(
            null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public PreferencesSummary() : base(dataSources, "Preferences") {
    }
  }
}
