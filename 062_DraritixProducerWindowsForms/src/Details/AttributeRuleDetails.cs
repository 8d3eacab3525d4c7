/*
 * Supplies the details view for attribute rule records by configuring the generic DetailsBase with
 * the attribute-rules view's collection, entity, factory, fields and relations types. A static
 * constructor builds one shared cell definition collection holding a single column of seventeen
 * fields. Every instance passes that collection to the base constructor, together with the
 * attribute-rule securable constant. The overrides plug in the edit and summary forms, a help
 * topic and a small icon. InitializeDocument runs a privilege lookup and routes any exception to
 * the shared unexpected-exception handler.
 */
using System;
using System.Drawing;

using Draritix.Data.Querying;
using Draritix.Producer.Data;
using Draritix.Data;
using Draritix.Producer.Encapsulation;
using Draritix.Producer.Windows.Forms.Diagnostics;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// The five type arguments all belong to the FenladexAttributeRulesV family, matching the field
    /// constants used in the cell definitions below.
    /// </summary>
    public class AttributeRuleDetails
    : DetailsBase
        <FenladexAttributeRulesVCollection,
            FenladexAttributeRulesVEntity,
            FenladexAttributeRulesVFactory,
            FenladexAttributeRulesVFields,
            FenladexAttributeRulesVRelations>
    {
        /// <summary>
        /// Static, so it is built once and the same collection object is handed to every
        /// AttributeRuleDetails instance; changing it at run time would affect all of them.
        /// </summary>
        private static DetailsCellDefinitionCollection
            cellDefinitions;

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, which
        /// guarantees cellDefinitions is filled before the instance constructor passes it to the
        /// base.
        /// </summary>
        static AttributeRuleDetails()
        {
            cellDefinitions =
                new DetailsCellDefinitionCollection();

            // All seventeen fields go into this one column, the only column added to the default
            // group, in the order of the Add calls below.
            DetailsColumnDefinition
                group0001ColumnDefinition =
                    cellDefinitions.DefaultGroup.Add();

            // The first three fields, tbe_code, apn_code and are_code, are the only ones flagged
            // Mandatory; every other argument apart from the field and the option is null for each
            // field.
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.tbe_code,
                null, null,
                DetailsFieldOptions.Mandatory,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.apn_code,
                null, null,
                DetailsFieldOptions.Mandatory,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_code,
                null, null,
                DetailsFieldOptions.Mandatory,
                null, null, null, null, null, null, null, null);
            // From here on every field uses None: sorting order, the three indicators and the
            // create flag, the two specifications, the user message, documentation and five
            // message parameters, fourteen in all.
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_sorting_order,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_event_ind,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_action_ind,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_action_moment_ind,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_create_flag,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_constraint_specification,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_action_specification,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_user_message,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_documentation,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_message_parameter1,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_message_parameter2,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_message_parameter3,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_message_parameter4,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
            group0001ColumnDefinition.Add(
                FenladexAttributeRulesVFields.Current.are_message_parameter5,
                null, null,
                DetailsFieldOptions.None,
                null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Passes the shared definitions and the attribute-rule securable constant to DetailsBase;
        /// the instance adds no state of its own.
        /// </summary>
        public AttributeRuleDetails()
            : base(
                cellDefinitions,
                SecurableConstants.SIC_ATTRIBUTE_RULE)
        {
        }

        /// <summary>
        /// Fixed help topic key for this details view, the same for every instance.
        /// </summary>
        public override string HelpTopic => "Attributaanduidingsregel";

#pragma warning disable 1591
        /// <summary>
        /// Returns a fresh AttributeRuleEditForm on each call, so no edit form instance is shared
        /// between calls.
        /// </summary>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new AttributeRuleEditForm();
        }

        /// <summary>
        /// Likewise builds a new AttributeRuleSummaryForm on each call.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new AttributeRuleSummaryForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool
                    canSelect = false;

                // Queries the privilege for the same securable constant that the constructor
                // passed to the base class.
                bool
                    privileged =
                        UtilityBase.Current.IsUserPrivileged(
                            SecurableConstants.SIC_ATTRIBUTE_RULE,
                            out canSelect);
            }
            catch (Exception @ex)
            {
                // Any exception from the lookup goes to the shared handler and is not rethrown
                // from this method; it is reported against SIC_DESIGN rather than the
                // attribute-rule securable.
                bool
                    handled =
                        UtilityBase.Current.HandleUnexpectedException(
                            @ex,
                            false,
                            null,
                            false,
                            SecurableConstants.SIC_DESIGN);
            }
        }
#pragma warning restore 1591

#pragma warning disable 1591
        /// <summary>
        /// Small icon for this details type, read from the Resources class on each access.
        /// </summary>
        public override Image IconSmall => Resources.attribute_rule_16;
#pragma warning restore 1591
    }
}
