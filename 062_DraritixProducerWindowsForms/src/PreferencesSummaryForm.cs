using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of Preferences instances.
  /// </summary>
  public class PreferencesSummaryForm:
    SummaryBaseForm <FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations, PreferencesSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public PreferencesSummaryForm() : base() {
    }
  }
}
