/*
 * Lists the languages enabled for an application on top of the generic ListBase, typed to the
 * application-language view entity, collection, factory, fields and relations. The column
 * definitions are built once in the static constructor and handed to the base constructor, so
 * every instance shares one collection. The overrides supply the help topic, a new summary or edit
 * form on request, a privilege check when the document initializes, the title and the icon.
 */
using System;

using Draritix.Data;

using Draritix.Producer.Data;
using Draritix.Producer.Controls;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List of <see cref="FenladexApnLanguagesVEntity">Fenladex languages enabled for an application</see>.
    /// </summary>
    public class ApplicationLanguageList : ListBase<FenladexApnLanguagesVCollection, FenladexApnLanguagesVEntity, FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields, FenladexApnLanguagesVRelations>
    {
        /// <summary>
        /// Shared by all instances; the static constructor fills it before the first instance is
        /// built, so the base constructor never receives null.
        /// </summary>
        static private ColumnDefinitionCollection columnDefinitions;

        static ApplicationLanguageList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            // All four columns use the same argument pattern, ColumnOptions.AllAllowed with true
            // in the ninth position and null elsewhere, and differ only in the field.
            columnDefinitions.Add(FenladexApnLanguagesVFields.Current.apn_code, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApnLanguagesVFields.Current.lge_code, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApnLanguagesVFields.Current.ale_documentation, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public ApplicationLanguageList()
            : base(columnDefinitions, "UNREADABLE")
        {
        }

        /// <summary>
        /// Online help topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "MAN_D_application_languages";
            }
        }

        /// <summary>
        /// Creates a summary screen.
        /// </summary>
        /// <returns>Summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // Returns a new form on every call rather than reusing one.
            return new ApplicationLanguageSummaryForm();
        }

        /// <summary>
        /// Creates a edit screen.
        /// </summary>
        /// <returns>Edit form.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // Returns a new edit form on every call, used both for adding and for editing.
            return new ApplicationLanguageEditForm();
        }

        /// <summary>
        /// Initializes the document.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Any exception here goes to the central handler in the interactive category instead
            // of leaving this method.
            try
            {
                Boolean editCurrentUserPermitted = false;

                // Asks whether the current user is privileged for the application-languages
                // security key; the out parameter receives the edit permission.
                Boolean privileged =
                    UtilityBase.Current.IsUserPrivileged("SEC_M_application_languages", out editCurrentUserPermitted);
            }
            catch (Exception exc)
            {
                UtilityBase.Current.HandleUnexpectedException(
                    exc,
                    false,
                    null,
                    true,
                    DiagnosticMessageCategory.Interactive);
            }
        }

        /// <summary>
        /// Gets the small icon of the column in 16x16.
        /// </summary>
        public override System.Drawing.Image IconSmall
        {
            get
            {
                // This list supplies no small icon.
                return null;
            }
        }

        /// <summary>
        /// Base title for this list, also appearing in title screens.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // The title is read from the current data context's translations rather than fixed
                // text.
                return DataContext.Current.Translations.fenladex_application_languages;
            }
        }
    }
}
