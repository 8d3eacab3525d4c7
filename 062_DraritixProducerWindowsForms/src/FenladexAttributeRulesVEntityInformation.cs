/*
 * Tells the forms how to show and handle attribute rules: the function names, three resource
 * icons, a query for rules sharing a code, the edit and summary forms, and default values for a
 * new rule. Members keep no state, and the edit and summary function names fall back to the
 * details name.
 */
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;
using Draritix.Data;
using System.Drawing;
using Draritix.Producer.Data;
using System.Windows.Forms;
using System;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class FenladexAttributeRulesVEntityInformation
      : EntityInformation<FenladexAttributeRulesVEntity>
  {
    public override string DetailsFunction
    {
      get { return "fenladex_attribute_rule_details"; }
    }

    public override string ListFunction
    {
      get { return "fenladex_attribute_rule_list"; }
    }

    /// <summary>
    /// Reports the singular small icon for the merged type by language. Must be fast.
    /// </summary>
    /// <param name="owner">Global state of the client application.</param>
    /// <param name="executionOptions">Execution options of the client application.</param>
    public override Image GetIconSmallSingular(
          GlobalState owner,
    ExecutionOptions executionOptions)
    {
      return Resources.attribute_rule_16;
    }

    public override Image GetIconMediumSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.attribute_rule_32;
    }

    public override Image GetIconLargeSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.attribute_rule_64;
    }

    public override void InitializeNew(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexAttributeRulesVEntity entity)
    {
      // Only a new entity gets defaults. A null entity or one already stored is left untouched, so
      // calling this on a loaded rule cannot overwrite its values.
      const int DefaultSortingOrder = 10;

      if (entity != null)
      {
        if (entity.IsNew)
        {
          // The defaults are sorting order 10, the create flag set, event, action and moment
          // indicators 'M', 'A' and 'B', action text 'null;', and the constraint '1=1', which is
          // always true.
          entity.are_sorting_order = DefaultSortingOrder;
          entity.are_create_flag = true;
          entity.are_event_ind = "M";
          entity.are_action_ind = "A";
          entity.are_action_moment_ind = "B";
          entity.are_action_specification = "null;";
          entity.are_constraint_specification = "1=1";
        }
      }
    }

    public override QueryObject QueryObjectSimilarEntities(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexAttributeRulesVEntity entity)
    {
      QueryObject queryObject;

      // Matches rules with the same rule code as the entity, sorted by application code and then
      // table code. The entity must not be null.
      queryObject = new QueryObject();

      queryObject.AddFilter(owner, executionOptions, FenladexAttributeRulesVFields.Current.are_code, CompareOperator.Equals, entity.are_code);
      queryObject.AddSort(owner, executionOptions, FenladexAttributeRulesVFields.Current.apn_code);
      queryObject.AddSort(owner, executionOptions, FenladexAttributeRulesVFields.Current.tbe_code);

      return queryObject;
    }

    /// <summary>
    /// Each call creates a new form.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new AttributeRuleEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new AttributeRuleSummaryForm();
    }
  }
}
