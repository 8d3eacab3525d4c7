using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of AttributeRule instances.
  /// </summary>
  public class AttributeRuleSummaryForm:
    SummaryBaseForm <FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations, AttributeRuleSummary>  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public AttributeRuleSummaryForm() : base() {
    }
  }
}
