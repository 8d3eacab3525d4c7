/*
 * Defines a list view over context-settings rows by deriving from the generic ListBase, typed with
 * the context-settings view's collection, entity, factory, field and relation classes. A static
 * set of five columns is built once and passed with a key string to the base constructor by every
 * instance. The overrides supply a help topic, a translated title and a resource icon, and return
 * new summary and edit forms. Initialisation queries a privilege inside a try block whose handler
 * receives any exception.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Windows.Forms;

using Draritix.Data;
using Draritix.Model;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    public class PreferencesList : ListBase<FenladexContextSettingsVCollection, FenladexContextSettingsVEntity, FenladexContextSettingsVFactory, FenladexContextSettingsVFields, FenladexContextSettingsVRelations>
    {
        /// <summary>
        /// Shared by all instances. It is filled once by the static constructor before first use
        /// and is never rebuilt per instance.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static PreferencesList()
        {
            // Five columns are added in order, each marked ColumnOptions.Visible with otherwise
            // identical arguments.
            columnDefinitions = new ColumnDefinitionCollection();
            columnDefinitions.Add(FenladexContextSettingsVFields.Current.usr_name, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexContextSettingsVFields.Current.lge_code, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexContextSettingsVFields.Current.csg_date_reporting, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexContextSettingsVFields.Current.csg_date_first_logon, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexContextSettingsVFields.Current.csg_date_last_logon, null, null, null, null, ColumnOptions.Visible, null, null, true, true, false, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// The constructor has no body of its own, so the shared columns and this key string given
        /// to the base carry all the setup.
        /// </summary>
        public PreferencesList()
            : base(columnDefinitions, "fenladex_preferences_list_columns")
        {
            // nothing.
        }

        public override string HelpTopic
        {
            get { return "fenladex_preferences_list_help"; }
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new PreferencesSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // A fresh edit form is created on every call.
            return new PreferencesEditForm();
        }

        protected override void InitializeDocument()
        {
            // Exceptions from the privilege query stop here and go to the shared
            // unexpected-exception handler instead of propagating.
            try
            {
                bool isPrivileged = false;
                UtilityBase.Current.IsUserPrivileged("fenladex_context_settings_all", out isPrivileged);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, string.Empty);
            }
        }


        public override Image IconSmall
        {
            // The icon comes from the project's Resources class, which the Properties using
            // directive brings in.
            get { return Resources.preferences_16; }
        }

        public override string BaseTitle
        {
            get { return DataContext.Current.Translations.fenladex_preferences; }
        }

    }
}
