/*
 * Sets up the AttributeRules summary over the FenladexAttributeRulesV types. The static
 * constructor builds one DataSourceableCollection for the whole type. Every instance hands that
 * collection and the name "AttributeRules" to the SummaryBase constructor. Registration adds
 * AttributeRuleDetails first, then a TableDetails entity reached through a relation.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of AttributeRule instances.
  /// </summary>
  public class AttributeRuleSummary:
    SummaryBase <FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations> dataSources;

    /// <summary>
    /// C# runs a static constructor once, before the first instance is built or any static member
    /// is used, so dataSources is filled by the time the instance constructor passes it to the base
    /// class.
    /// </summary>
    static AttributeRuleSummary() {
      dataSources = new DataSourceableCollection<FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations>();

      // The record's own details are registered without a relation argument, unlike the parent
      // registered next.
      DataSourceableEntity <FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.AttributeRuleDetails>(
            null, null
          , true
          );

      // TableDetails is registered as a parent entity, linked through the
      // AreFromFenladexTablesVUsingTbeId relation taken from the shared Current relations object.
      DataSourceableEntity <FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations> attributeRulesVIdParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.TableDetails>(
            FenladexAttributeRulesVRelations.Current.AreFromFenladexTablesVUsingTbeId, null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public AttributeRuleSummary() : base(dataSources, "AttributeRules") {
    }
  }
}
