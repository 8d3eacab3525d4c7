/*
 * Lists application-user rows in a list view with six columns, sorted by apn_code then usr_name on
 * top of any sorts the base query already supplies. The list can be bound to either an application
 * or a user entity through its two SetDataSource overloads, and both hand the entity to
 * SetDataSourceObject. Activate removes columns depending on which summary hosts the list and
 * which relation it was bound through, then always calls base.Activate. Each public entry point
 * catches exceptions and passes them to ApplicationErrorHelper instead of letting them reach the
 * caller.
 */
using System;
using System.Windows.Forms;

using Draritix.Producer.Data;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Handles a list of Applicationuser entities, presenting it in a listview.
    /// </summary>
    public class ApplicationUserList : ListBase
    <
        FenladexApplicationUsersVCollection, 
        FenladexApplicationUsersVEntity, 
        FenladexApplicationUsersVFactory, 
        FenladexApplicationUsersVFields, 
        FenladexApplicationUsersVRelations, 
        FenladexApplicationUsersVEntityInformation
    >
    {
        #region GetColumnDefinitions
        /// <summary>
        /// Builds a new column set on every call, adding columns in the order listed; only the
        /// documentation column is marked CellMultiline.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection definitions = [];
            definitions.Add(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.usr_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.usr_logon_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.usr_name);
            definitions.Add(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.apn_code);
            definitions.Add(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag);
            definitions.Add(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.aur_documentation, options: ColumnOptions.CellMultiline);
            return definitions;
        }
        #endregion

        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Starts from the base query when there is one, so the two sorts below are
                // appended after whatever it already holds; a null base result falls back to an
                // empty query.
                QueryObject queryObject = base.DefaultQueryObject ?? new();

                // apn_code is added before usr_name, so usr_name comes second in the sort list.
                queryObject.AddSort(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.apn_code);
                queryObject.AddSort(ownerClass, executionOptionsClass, FenladexApplicationUsersVFields.Current.usr_name);

                return queryObject;
            }
        }

        public override string HelpTopic => @"fenladex_producer_application_user_list";

        /// <summary>
        /// Each call returns a new ApplicationUserSummaryForm; the owner and executionOptions
        /// arguments are not used here.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ApplicationUserSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ApplicationUserEditForm();
        }

        /// <summary>
        /// Binds the list to an application, passing relation and dataItem through unchanged, both
        /// defaulting to null. A failure is handed to ApplicationErrorHelper and not rethrown, so
        /// the caller gets no exception when binding fails.
        /// </summary>
        public void SetDataSource(FenladexApplicationsVEntity application, EntityRelation relation = null, object? dataItem = null)
        {
            try
            {
                SetDataSourceObject(application, relation, dataItem);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }
        }

        /// <summary>
        /// Same as the application overload but for a user entity; the two overloads differ only in
        /// the type of entity the caller holds.
        /// </summary>
        public void SetDataSource(FenladexUsersVEntity user, EntityRelation relation = null, object? dataItem = null)
        {
            try
            {
                SetDataSourceObject(user, relation, dataItem);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }
        }

        public override void Activate()
        {
            try
            {
                // Looks for the nearest ISummaryBase, starting with this control itself; a null
                // result means no summary host was found, and no column is removed.
                ISummaryBase? summaryBase = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);
                // Drops apn_code only when the host is an ApplicationSummary and the list was
                // bound through the application-to-application-user relation; either condition
                // alone keeps the column.
                if (summaryBase != null && summaryBase is ApplicationSummary && Relation == FenladexApplicationsVRelations.Current.ApnToFenladexApplicationUsersVUsingApnId)
                {
                    ColumnDefinitions.Remove(FenladexApplicationUsersVFields.Current.apn_code.Name);
                }

                // Under a UserSummary bound through the user relation, all three user columns
                // (usr_code, usr_logon_code, usr_name) are removed together.
                if (summaryBase != null && summaryBase is UserSummary && Relation == FenladexUsersVRelations.Current.UsrToFenladexApplicationUsersVUsingUsrId)
                {
                    ColumnDefinitions.Remove(FenladexApplicationUsersVFields.Current.usr_code.Name);
                    ColumnDefinitions.Remove(FenladexApplicationUsersVFields.Current.usr_logon_code.Name);
                    ColumnDefinitions.Remove(FenladexApplicationUsersVFields.Current.usr_name.Name);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
            }

            // Sits outside the try block, so base activation runs whether the column removal
            // succeeded or threw.
            base.Activate();
        }
    }
}
