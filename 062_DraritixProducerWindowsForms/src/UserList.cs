/*
 * Defines the grid list for users (FenladexUsersV), showing code, logon code, name, e-mail
 * address, phone number and the LDAP user field in that order, and supplies a UserSummaryForm and
 * a UserEditForm to ListBase.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class UserList : ListBase<FenladexUsersVCollection, FenladexUsersVEntity, FenladexUsersVFactory, FenladexUsersVFields
        , FenladexUsersVRelations, FenladexUsersVEntityInformation>
    {

        #region Base overrides
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // All six columns use the short Add form with default options, none is multiline, and
            // a new collection is built on each call.
            DisplayColumnDefinitionCollection columns = new DisplayColumnDefinitionCollection();

            columns.Add(ownerClass, executionOptionsClass, FenladexUsersVFields.Current.usr_code);
            columns.Add(ownerClass, executionOptionsClass, FenladexUsersVFields.Current.usr_logon_code);
            columns.Add(ownerClass, executionOptionsClass, FenladexUsersVFields.Current.usr_name);
            columns.Add(ownerClass, executionOptionsClass, FenladexUsersVFields.Current.usr_email_address);
            columns.Add(ownerClass, executionOptionsClass, FenladexUsersVFields.Current.usr_phone_number);
            columns.Add(ownerClass, executionOptionsClass, FenladexUsersVFields.Current.usr_ldap_user);
            return columns;
        }
        #endregion Base overrides

        public override String HelpTopic => "fenladex_producer_user_list";

        /// <summary>
        /// Arguments are ignored, and each call returns a new form.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new UserSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new UserEditForm();
        }
    }
}
