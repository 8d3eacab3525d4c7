/*
 * Declares the edit form for attribute rule records by closing the generic details-edit form base
 * over the matching data types and the AttributeRuleEdit control.
 */
using Draritix.Data;


using Draritix.Producer.Data;



namespace Draritix.Producer.Windows.Forms
{
  public class AttributeRuleEditForm : DetailsEditBaseForm<FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations, AttributeRuleEdit>
  {
    /// <summary>
    /// Adds no setup of its own; the form's behaviour comes from the base class and its type
    /// arguments.
    /// </summary>
    public AttributeRuleEditForm()
    {
      // Intentionally left empty.
    }
  }

}
