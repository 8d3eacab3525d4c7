/*
 * Defines the list view for user rows in the same way as the translation list. Three columns
 * (usr_code, usr_logon_code and usr_name) are built once in the static constructor and passed to
 * ListBase with the key "Users". The overrides supply the summary and edit forms, the icon, the
 * title and the help topic. Unlike the translation list, it implements no entity-to-collection
 * conversion, so it has no SetDataSource or Convert.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Common;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    public class UserList : ListBase<FenladexUsersVCollection, FenladexUsersVEntity, FenladexUsersVFactory, FenladexUsersVFields, FenladexUsersVRelations>
    {
        /// <summary>
        /// Static so that all UserList instances share one column set, built before the first
        /// instance constructor runs.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static UserList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            // All three columns use ShowForSelect and otherwise identical arguments, differing
            // only in the bound field.
            columnDefinitions.Add(FenladexUsersVFields.Current.usr_code, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexUsersVFields.Current.usr_logon_code, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            columnDefinitions.Add(FenladexUsersVFields.Current.usr_name, null, null, null, null, ColumnOptions.ShowForSelect, null, null, true, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        public UserList()
            : base(columnDefinitions, "Users")
        { }

        public override string HelpTopic
        {
            get
            {
                return "http://wiki.dramevio.nl/list_-_user";
            }
        }

        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return (new UserSummaryForm());
        }

        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return (new UserEditForm());
        }

        protected override void InitializeDocument()
        {
            try
            {
                // Exceptions raised while checking the privilege are reported through the shared
                // handler, so opening the list does not fail on them.
                bool isPrivileged = false;

                UtilityBase.Current.IsUserPrivileged("Fenladex", out isPrivileged);
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        public override Image IconSmall
        {
            get
            {
                return Resources.folder_frm_usr_all;
            }
        }

        public override string BaseTitle
        {
            get
            {
                // The title text comes from DataContext.Current.Translations instead of the
                // "Users" literal given to the base constructor.
                return DataContext.Current.Translations.fenladex_users;
            }
        }
    }
}
