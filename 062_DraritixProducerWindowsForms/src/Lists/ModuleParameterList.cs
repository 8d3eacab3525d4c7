/*
 * Defines a list view over module-parameter rows by deriving from the generic ListBase, typed with
 * the module-parameter view's collection, entity, factory, field and relation classes. A static
 * column set is built once and passed with a key string to the base constructor by every instance.
 * The overrides supply a help topic, a translated title and no small icon, and return new summary
 * and add/edit forms on request. The document-initialisation step queries a named privilege inside
 * a try block that sends any exception to the shared handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Windows.Forms;

using Draritix.Data;
using Draritix.Model;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
    public class ModuleParameterList : ListBase<FenladexModuleParametersVCollection, FenladexModuleParametersVEntity, FenladexModuleParametersVFactory, FenladexModuleParametersVFields, FenladexModuleParametersVRelations>
    {
        /// <summary>
        /// Shared by every instance. The static constructor fills it once before the first instance
        /// is built, then each constructor hands it to the base.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static ModuleParameterList()
        {
            // Eight columns are added in this order, each with ColumnOptions.Visible and identical
            // remaining arguments, so only the field differs and a new column can follow the same
            // pattern.
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mde_code, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_name, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_definition, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_data_type, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_nullable_flag, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_default_value_expression, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_documentation, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexModuleParametersVFields.Current.mpr_autocompleted_flag, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// The body is empty because all setup comes from the base constructor, which is given the
        /// shared column set and this key string.
        /// </summary>
        public ModuleParameterList()
            : base(columnDefinitions, "fenladex_module_parameter_list_columns")
        {
            // nothing.
        }

        public override string HelpTopic
        {
            get { return "fenladex_module_parameter_list_help"; }
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // Each call returns a new form object rather than a cached one, and the add/edit
            // factory below does the same.
            return new ModuleParameterSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new ModuleParameterEditForm();
        }

        protected override void InitializeDocument()
        {
            // Any exception thrown by the privilege query is caught here and passed to
            // UtilityBase.Current.HandleUnexpectedException, so it does not leave
            // InitializeDocument.
            try
            {
                bool isPrivileged = false;
                UtilityBase.Current.IsUserPrivileged("fenladex_module_parameter_view", out isPrivileged);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, string.Empty);
            }
        }


        public override Image IconSmall
        {
            // Returns null, so this list has no small icon, unlike PreferencesList, which returns
            // a resource image.
            get { return null; }
        }

        public override string BaseTitle
        {
            // The title is read from the current translations on every get, so it reflects
            // whatever DataContext.Current holds at that moment.
            get { return DataContext.Current.Translations.fenladex_module_parameters; }
        }

    }
}
