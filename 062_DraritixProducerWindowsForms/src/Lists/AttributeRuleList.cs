/*
 * Shows attribute rules as a grid list on top of ListBase, which is given a shared set of column
 * definitions, the forms to open, a help topic, an icon and a translated title. The static
 * constructor builds the column set once, and each instance hands that same set to the base
 * constructor together with the key "are_all". Three indicator columns are tied to lookup
 * factories, so their values are matched to lookup rows by code and shown with the lookup label.
 * InitializeDocument runs a privilege check for "PP_ARE" and catches any exception that comes out
 * of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms.Lists
{
    public class AttributeRuleList : ListBase<FenladexAttributeRulesVCollection, FenladexAttributeRulesVEntity, FenladexAttributeRulesVFactory, FenladexAttributeRulesVFields, FenladexAttributeRulesVRelations>
    {
        /// <summary>
        /// One collection is held for the type, so every AttributeRuleList instance reads the same
        /// definition objects, and a change to them affects all open lists.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// Runs once, before the first instance is created or the field is first read. Columns are
        /// added in the order written, and every one is visible with hideableByUser false and
        /// hiderByUser true, so the columns differ only in width option and lookup settings.
        /// </summary>
        static AttributeRuleList()
        {
            columnDefinitions = new ColumnDefinitionCollection();

            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.apn_code
                    , options: ColumnOptions.VeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.tbe_code
                    , options: ColumnOptions.VeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_code
                    , options: ColumnOptions.VeryVeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_sorting_order
                    , options: ColumnOptions.VeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            // Each indicator column carries an alias equal to its field name and a foreign
            // factory, where foreignName is the lookup's code field and foreignLabel the field
            // shown in its place.
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_event_ind
                    , alias: "are_event_ind"
                    , options: ColumnOptions.VeryVeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true
                    , foreignFactory: DataContext.Current.FenladexLovEvtCategoryRFactory
                    , foreignLabel: FenladexLovEvtCategoryRFields.Current.label
                    , foreignName: FenladexLovEvtCategoryRFields.Current.code);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_action_ind
                    , alias: "are_action_ind"
                    , options: ColumnOptions.VeryVeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true
                    , foreignFactory: DataContext.Current.FenladexLovAreActionRFactory
                    , foreignLabel: FenladexLovAreActionRFields.Current.label
                    , foreignName: FenladexLovAreActionRFields.Current.code);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_action_moment_ind
                    , alias: "are_action_moment_ind"
                    , options: ColumnOptions.VeryVeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true
                    , foreignFactory: DataContext.Current.FenladexLovAreActionMomentRFactory
                    , foreignLabel: FenladexLovAreActionMomentRFields.Current.label
                    , foreignName: FenladexLovAreActionMomentRFields.Current.code);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_create_flag
                    , options: ColumnOptions.VeryShort
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            // The four free-text specification, message and documentation columns use the Large
            // option, while the code and flag columns above use the short options.
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_constraint_specification
                    , options: ColumnOptions.Large
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_action_specification
                    , options: ColumnOptions.Large
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_user_message
                    , options: ColumnOptions.Large
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
            columnDefinitions.Add(FenladexAttributeRulesVFields.Current.are_documentation
                    , options: ColumnOptions.Large
                    , visible: true
                    , hideableByUser: false
                    , hiderByUser: true);
        }

        /// <summary>
        /// Passes the shared static definitions so that no per-instance column setup is needed.
        /// </summary>
        public AttributeRuleList()
            : base(columnDefinitions, "are_all")
        { }

        public override string HelpTopic { get { return "are_list"; } }

        /// <summary>
        /// The base class calls these overrides to get a new summary form or add/edit form, and
        /// each call builds a fresh instance.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        { return new AttributeRuleSummaryForm(); }
        protected override IDetailsEditBaseForm CreateAddEditForm()
        { return new AttributeRuleEditForm(); }

        protected override void InitializeDocument()
        {
            // The privilege lookup sits inside try so that a failure while checking access is
            // reported instead of ending document initialisation.
            try
            {
                bool hasAccess = false;

                UtilityBase.Current.IsUserPrivileged("PP_ARE", out hasAccess);
            }
            catch (Exception exception)
            {
                // The exception is not rethrown, so InitializeDocument returns normally after the
                // handler runs with the fixed flags, the null argument and the empty string shown.
                UtilityBase.Current.HandleUnexpectedException
                                (exception
                                , false
                                , null
                                , true
                                , string.Empty);
            }
        }

        public override Image IconSmall
        {
            get { return Resources.folder_frm_are_all; }
        }

        public override string BaseTitle
        {
            // Read from the current DataContext each time the property is accessed, so the title
            // follows whatever Translations object is current at that moment.
            get { return DataContext.Current.Translations.fenladex_attribute_rules; }
        }
    }
}
