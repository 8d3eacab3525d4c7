/*
 * Sets up an editor for attribute rule records on top of the generic DetailsEditBase. The static
 * constructor builds one shared cell-definition collection, and each new instance passes it to the
 * base class. The collection holds 17 fields in a single column of the default group. Three
 * fields, the event, action and action moment indicators, are flagged ChangesResultSet, and the
 * rest are flagged KeyField. Five fields get picklists. Compiler warnings are switched off from
 * here down to the matching restore at the end.
 */
#pragma warning disable
using System;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using Draritix.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Microsoft.VisualBasic;
using Draritix.Data.Querying;
using Draritix.Data.Querying.Modifications.Selection;
using Draritix.Producer.Metadata;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public partial class AttributeRuleEdit : DetailsEditBase<FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations>
    {
        /// <summary>
        /// Static, so one collection is shared by every AttributeRuleEdit instance. A change made
        /// to it through one editor is seen by all the others.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>
        /// Runs once per AppDomain, before the first instance is created or any static member is
        /// used. That guarantees cellDefinitions is filled before the instance constructor hands it
        /// to the base class.
        /// </summary>
        static AttributeRuleEdit()
        {
            // Built fresh here, so the only definitions it holds are the ones added below.
            cellDefinitions = new DetailsEditCellDefinitionCollection();
            // Reused for the single column that receives every field below, so all 17 fields end
            // up in the same column.
            DetailsEditColumnDefinition columnDefinition;
            // The column is created inside DefaultGroup. No other group is added, so the whole
            // layout depends on this one column.
            columnDefinition = cellDefinitions.DefaultGroup.Add();
            // Attribute Code
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.apn_code, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null, new PicklistOptions(DataContext.Current.FenladexApnPicklistRFactory, FenladexApnPicklistRFields.Current.apn_label, FenladexApnPicklistRFields.Current.apn_code));
            // Table Code
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.tbe_code, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null, new PicklistOptions(DataContext.Current.FenladexTbePicklistRFactory, FenladexTbePicklistRFields.Current.tbe_label, FenladexTbePicklistRFields.Current.tbe_code));
            // Rule Code
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_code, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Comparison Sorting Order
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_sorting_order, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Event
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_event_ind, null, null, null, DetailsEditFieldOptions.ChangesResultSet, null, null, null, null, null, null, null, null, new PicklistOptions(DataContext.Current.FenladexLovEvtCategoryRFactory, FenladexLovEvtCategoryRFields.Current.label, FenladexLovEvtCategoryRFields.Current.code));
            // Action
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_action_ind, null, null, null, DetailsEditFieldOptions.ChangesResultSet, null, null, null, null, null, null, null, null, new PicklistOptions(DataContext.Current.FenladexLovAreActionRFactory, FenladexLovAreActionRFields.Current.label, FenladexLovAreActionRFields.Current.code));
            // Action Moment
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_action_moment_ind, null, null, null, DetailsEditFieldOptions.ChangesResultSet, null, null, null, null, null, null, null, null, new PicklistOptions(DataContext.Current.FenladexLovAreActionMomentRFactory, FenladexLovAreActionMomentRFields.Current.label, FenladexLovAreActionMomentRFields.Current.code));
            // Create flag
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_create_flag, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Constraint Specification
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_constraint_specification, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Action Specification
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_action_specification, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // User Message
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_user_message, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Documentation
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_documentation, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Parameter 1
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_message_parameter1, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Parameter 2
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_message_parameter2, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Parameter 3
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_message_parameter3, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Parameter 4
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_message_parameter4, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);
            // Parameter 5
            columnDefinition.Add(FenladexAttributeRulesVFields.Current.are_message_parameter5, null, null, null, DetailsEditFieldOptions.KeyField, null, null, null, null, null, null, null, null);

        }
        /// <summary>
        /// Each instance shares the static definitions. The title string passed here is the same
        /// text that InitializeDocument later hands to IsUserPrivileged, so renaming one without
        /// the other splits the screen name from its privilege check.
        /// </summary>
        public AttributeRuleEdit()
            : base(cellDefinitions, "ATTRIBUTE RULE EDIT")
        {
        }
        /// <summary>
        /// Overrides the base help topic with a key specific to this editor.
        /// </summary>
        public override string HelpTopic
        {
            // Computes nothing and has no side effects, so it returns the same value on every
            // read.
            get
            {
                // This key uses underscores, while the title and privilege name passed to the base
                // constructor use spaces. The two strings are not interchangeable.
                return "ATTRIBUTE_RULE_EDIT";
            }
        }
    }
}
#pragma warning restore
