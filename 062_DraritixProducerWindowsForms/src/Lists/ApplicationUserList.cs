using System;

using Draritix.Data;

using Draritix.Producer.Data;
using Draritix.Producer.Controls;
using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List of <see cref="FenladexApplicationUsersVEntity">Fenladex Application users</see>.
    /// </summary>
    public class ApplicationUserList : ListBase<FenladexApplicationUsersVCollection, FenladexApplicationUsersVEntity, FenladexApplicationUsersVFactory, FenladexApplicationUsersVFields, FenladexApplicationUsersVRelations>
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor, before the first
        /// instance passes it to the base constructor.
        /// </summary>
        static private ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// Columns appear in the order they are added here: user code, logon code, user name,
        /// application code, changes-allowed flag, documentation. Each is added with
        /// ColumnOptions.AllAllowed and the same flag pattern (true, false, false).
        /// </summary>
        static ApplicationUserList()
        {
            columnDefinitions = new ColumnDefinitionCollection();

            columnDefinitions.Add(FenladexApplicationUsersVFields.Current.usr_code, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApplicationUsersVFields.Current.usr_logon_code, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApplicationUsersVFields.Current.usr_name, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApplicationUsersVFields.Current.apn_code, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            columnDefinitions.Add(FenladexApplicationUsersVFields.Current.aur_documentation, null, null, null, null, ColumnOptions.AllAllowed, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        public ApplicationUserList()
            : base(columnDefinitions, "folder_frm_aur_all")
        {
        }

        /// <summary>
        /// Online help topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                return "MAN_D_application_users";
            }
        }

        /// <summary>
        /// Creates a summary screen.
        /// </summary>
        /// <returns>Summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ApplicationUserSummaryForm();
        }

        /// <summary>
        /// Creates a edit screen.
        /// </summary>
        /// <returns>Edit form.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new ApplicationUserEditForm();
        }

        /// <summary>
        /// Sets the data source of the list to the provided <paramref name="application"/>.
        /// </summary>
        /// <param name="application"><see cref="FenladexApplicationsVEntity">Fenladex Application</see>.</param>
        /// <param name="relation">Внутреннее использование.</param>
        /// <param name="dataItem">Внутреннее использование.</param>
        /// <exception cref="ObjectDisposedException">List is disposed.</exception>
        public void SetDataSource(
            FenladexApplicationsVEntity application,
            EntityRelation relation = null,
            Object dataItem = null)
        {
            // Any failure is passed to the shared handler instead of being thrown to the caller.
            // The caller therefore never sees the documented ObjectDisposedException from this
            // method.
            try
            {
                SetDataSourceObject(
                    application,
                    relation,
                    dataItem);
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
        /// Sets the data source of the list to the provided <paramref name="user"/>.
        /// </summary>
        /// <param name="user"><see cref="FenladexUsersVEntity">Fenladex user</see>.</param>
        /// <param name="relation">Внутреннее использование.</param>
        /// <param name="dataItem">Внутреннее использование.</param>
        /// <exception cref="ObjectDisposedException">List is disposed.</exception>
        public void SetDataSource(
            FenladexUsersVEntity user,
            EntityRelation relation = null,
            Object dataItem = null)
        {
            // Same handling as the application overload: errors go to the shared handler and are
            // not rethrown.
            try
            {
                SetDataSourceObject(
                    user,
                    relation,
                    dataItem);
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
        /// Converts the provided application to a filter object to filter the list onto.
        /// </summary>
        /// <param name="source"><see cref="FenladexApplicationsVEntity"/></param>
        /// <returns>Filter object.</returns>
        public FilterObject Convert(FenladexApplicationsVEntity source)
        {
            // A missing application, or one without an id, gives no filter at all (null) rather
            // than an empty filter object.
            if (source == null)
            {
                return null;
            }

            // An application that has not been saved yet has no apn_id, so there is nothing to
            // filter on.
            if (!source.apn_id.HasValue)
            {
                return null;
            }

            FilterObject result = new FilterObject();

            // Filters on apn_id, not apn_code, so the match is by key. With an application whose
            // apn_id is 12, only rows with apn_id equal to 12 are listed.
            result.Add(FenladexApplicationUsersVFields.Current.apn_id, CompareOperator.Equals, source.apn_id);

            // Sorts first by application code, then by user name, so users of one application stay
            // together.
            result.AddSort(FenladexApplicationUsersVFields.Current.apn_code);
            result.AddSort(FenladexApplicationUsersVFields.Current.usr_name);

            return result;
        }

        /// <summary>
        /// Converts the provided user to a filter object to filter the list onto.
        /// </summary>
        /// <param name="source"><see cref="FenladexUsersVEntity"/></param>
        /// <returns>Filter object.</returns>
        public FilterObject Convert(FenladexUsersVEntity source)
        {
            // Same rule as the application overload: a null user, or one without usr_id, returns
            // null.
            if (source == null)
            {
                return null;
            }

            if (!source.usr_id.HasValue)
            {
                return null;
            }

            FilterObject result = new FilterObject();

            // Filters on usr_id, so only the rows of this one user are listed. The sort order is
            // the same as in the application overload.
            result.Add(FenladexApplicationUsersVFields.Current.usr_id, CompareOperator.Equals, source.usr_id);

            result.AddSort(FenladexApplicationUsersVFields.Current.apn_code);
            result.AddSort(FenladexApplicationUsersVFields.Current.usr_name);

            return result;
        }

        /// <summary>
        /// Initializes the document.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // Must be initialised before the call even though it is an out argument, because
                // C# requires definite assignment only after the call returns.
                Boolean editCurrentUserPermitted = false;

                // Asks whether the current user holds "SEC_M_application_users". Neither result is
                // used later in this method.
                Boolean privileged =
                    UtilityBase.Current.IsUserPrivileged("SEC_M_application_users", out editCurrentUserPermitted);
            }
            catch (Exception exc)
            {
                // Errors from the privilege check are reported and swallowed, so the document
                // still opens.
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
                // The icon resource has the same name as the key passed to the base constructor.
                return Draritix.Producer.Windows.Forms.Properties.Resources.folder_frm_aur_all;
            }
        }

        /// <summary>
        /// Base title for this list, also appearing in title screens.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // The title comes from the translation table, so it follows the active language.
                return DataContext.Current.Translations.fenladex_application_users;
            }
        }
    }
}
