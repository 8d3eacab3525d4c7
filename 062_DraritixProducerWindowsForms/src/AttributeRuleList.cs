/*
 * Shows attribute rules in a list view: application, table and rule codes, a sorting order, three
 * indicator columns paired with lookup factories, a create flag and four multiline text columns.
 * The default query is built from scratch and sorts ascending by apn_code, tbe_code and
 * are_sorting_order, without using any query the base class would supply. Activate removes the
 * tbe_code column when the list sits inside a table summary and is bound through the table-to-rule
 * relation, then calls base.Activate. The two factory overrides create the summary and edit forms
 * for a single rule.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Handles a list of FenladexAttributeRulesV entities, presenting it in a listview.
    /// </summary>
    public class AttributeRuleList : ListBase
    <
        FenladexAttributeRulesVCollection, 
        FenladexAttributeRulesVEntity, 
        FenladexAttributeRulesVFactory, 
        FenladexAttributeRulesVFields, 
        FenladexAttributeRulesVRelations, 
        FenladexAttributeRulesVEntityInformation
    >
    {
        #region GetColumnDefinitions
        /// <summary>
        /// Twelve columns are added in this order; the three indicator columns are the only ones
        /// given a picklist factory.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection definitions = [];
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.apn_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.tbe_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_sorting_order);
            // The event indicator column is given the FenladexLovEvtCategoryR lookup factory, with
            // code as the key field and label as the value field; the action and action-moment
            // columns below follow the same pattern with their own lookups.
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_event_ind, null, null, "picklist",
                picklist: DataContext.Current.FenladexLovEvtCategoryRFactory, 
                picklistValueField: FenladexLovEvtCategoryRFields.Current.label,
                picklistKeyField: FenladexLovEvtCategoryRFields.Current.code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_action_ind, null, null, "picklist",
                picklist: DataContext.Current.FenladexLovAreActionRFactory,
                picklistValueField: FenladexLovAreActionRFields.Current.label,
                picklistKeyField: FenladexLovAreActionRFields.Current.code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_action_moment_ind, null, null, "picklist",
                picklist: DataContext.Current.FenladexLovAreActionMomentRFactory,
                picklistValueField: FenladexLovAreActionMomentRFields.Current.label,
                picklistKeyField: FenladexLovAreActionMomentRFields.Current.code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_create_flag);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_constraint_specification, options: ColumnOptions.CellMultiline);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_action_specification, options: ColumnOptions.CellMultiline);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_user_message, options: ColumnOptions.CellMultiline);
            definitions.Add(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_documentation, options: ColumnOptions.CellMultiline);
            return definitions;
        }
        #endregion

        public override QueryObject DefaultQueryObject
        {
            get
            {
                // This starts empty instead of from base.DefaultQueryObject, so only the three
                // sorts below apply, and a new query is built on every get.
                QueryObject queryObject = new();

                queryObject.AddSort(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.apn_code, SortDirection.Ascending);
                queryObject.AddSort(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.tbe_code, SortDirection.Ascending);
                // are_sorting_order is added last, after apn_code and tbe_code, and all three
                // sorts are explicitly ascending.
                queryObject.AddSort(ownerClass, executionOptionsClass, FenladexAttributeRulesVFields.Current.are_sorting_order, SortDirection.Ascending);

                return queryObject;
            }
        }

        public override string HelpTopic => @"fenladex_producer_attribute_rule_list";

        /// <summary>
        /// Returns a new AttributeRuleSummaryForm on every call; owner and executionOptions are
        /// ignored.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new AttributeRuleSummaryForm();
        }
        
        /// <summary>
        /// Returns a new AttributeRuleEditForm on every call, again ignoring both arguments.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new AttributeRuleEditForm();
        }

        public override void Activate()
        {
            try
            {
                // The search starts at this control and moves outward to its parents; a null
                // result leaves every column in place.
                ISummaryBase? summaryBase = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);
                // tbe_code is removed only when a TableSummary host and the table-to-rule relation
                // occur together.
                if (summaryBase != null && summaryBase is TableSummary && Relation == FenladexTablesVRelations.Current.TbeToFenladexAttributeRulesVUsingTbeId)
                {
                    ColumnDefinitions.Remove(FenladexAttributeRulesVFields.Current.tbe_code.Name);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }

            // Called after the try block, so base activation happens even if finding the summary
            // or removing the column failed.
            base.Activate();
        }
    }
}
