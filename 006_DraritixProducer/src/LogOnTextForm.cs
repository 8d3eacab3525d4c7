/*
 * Logs on to one database from a console. It checks form access and the licence first, then finds
 * the database by the name given to the constructor, asking for a name when that one is empty or
 * unknown. Next it asks a user name and password for each data container and opens the database
 * once with all of them. When the caller gives a credentials container, the form reads prefilled
 * values from that same object and writes the answers back into it. A cancel, an empty name or a
 * second unknown name returns false before anything is opened.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Form logging on to a database: asks the user name and password of each of its data containers.
    /// </summary>
    public class LogOnTextForm : ConsoleForm
    {
        private readonly string databaseFullName;
        private readonly CredentialsContainer credentialsContainer;

        public LogOnTextForm(
            string databaseFullName,
            CredentialsContainer credentialsContainer)
        {
            this.databaseFullName = databaseFullName;
            // A null container is replaced by an empty one, so GetOrAdd below creates the
            // credentials of each alias from nothing.
            this.credentialsContainer = credentialsContainer ?? new CredentialsContainer();
        }

        /// <summary>
        /// Asks the credentials, prefilled from the given ones or the definition, and opens the database with them.
        /// Returns true when logged on; false when the user cancels or the database is unknown.
        /// </summary>
        public override bool Show(
            GlobalState       owner,
            ExecutionOptions? executionOptions)
        {
            UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_connect");

            // As in the log on dialog, the licence is checked before any question is asked.
            if (!LicenseHelper.IsApplicationAllowedByLicense(owner, executionOptions, false, out _, out _, out string messageCode))
            {
                // The licence check may give no message code; then the generic code itgenlic055 is
                // used.
                throw new DraritixLicenceException(owner, executionOptions, string.IsNullOrEmpty(messageCode) ? "itgenlic055" : messageCode
                    , DataContext.Current.Translations.fenladex_license_only_allowed_after_approval_text
                    , DataContext.Current.Translations.fenladex_license_only_allowed_after_approval_hint
                );
            }

            ConnectionManager connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            string fullName = databaseFullName;

            // An empty name skips the lookup and goes straight to the question.
            SerializableDatabase database = string.IsNullOrEmpty(fullName) ? null : connectionManager.GetDatabaseByName(owner, executionOptions, fullName);

            if (database == null)
            {
                // The question is prefilled with the constructor's name. A second unknown name is
                // reported and ends the form; the user is not asked again.
                if (!GenericUIHelper.AskQuestionString(owner, executionOptions, programName: "itgenlot001", question: DataContext.Current.Translations.fenladex_choose_a_connection, value: ref fullName)
                    || string.IsNullOrEmpty(fullName))
                {
                    return false;
                }

                database = connectionManager.GetDatabaseByName(owner, executionOptions, fullName);

                if (database == null)
                {
                    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_could_not_connect_db_par1.FormatSafe(fullName), null, null, MessageType.Error, "itgenlot002");

                    return false;
                }
            }

            ConsoleUtility.PrintFormTitle(owner, executionOptions, database.FullName, false);

            foreach (DataContainer dataContainer in database.DataContainers)
            {
                Credentials credentials = credentialsContainer.GetOrAdd(owner, executionOptions, dataContainer.Alias);

                // A stored user code wins, and the container's default only fills a null one.
                string userLogOnCode = credentials.UserLogOnCode ?? dataContainer.DefaultUserLogonCode;
                string password = credentials.Password;

                if (!GenericUIHelper.AskQuestionString(owner, executionOptions, programName: "itgenlot003", question: DataContext.Current.Translations.fenladex_enter_user_name_for_database, value: ref userLogOnCode)
                    || !GenericUIHelper.AskQuestionString(owner, executionOptions, programName: "itgenlot004", question: DataContext.Current.Translations.fenladex_enter_password_for_database, value: ref password, isPassword: true))
                {
                    // Containers answered before the cancel keep their new credentials in the
                    // shared container, but the database is not opened.
                    return false;
                }

                credentials.UserLogOnCode = userLogOnCode;
                // No leading or trailing spaces, as in the log on dialog.
                credentials.Password = password?.Trim();
                // The provider name always comes from the definition, whatever the stored
                // credentials held.
                credentials.ProviderName = dataContainer.ProviderName;
            }

            UtilityBaseCore.Current.OpenDatabase(owner, executionOptions, database.FullName, credentialsContainer, true, out bool decryptionErrorsOccurred);

            // Decryption errors are only reported; they do not change the result.
            if (decryptionErrorsOccurred)
            {
                GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_logon_decrypta_failed_dot_par1.FormatSafe(database.FullName), null, null, MessageType.Error, "itgenlot005");
            }

            // The result is the connection manager's state after the open, so a failed log on
            // gives false.
            return connectionManager.IsLoggedOn;
        }
    }
}
