/*
 * Shows user-role rows in a searchable grid: it sets the columns, the default sort, the help
 * topic, and which summary and add/edit forms the list opens. The list can be bound to either a
 * role or a user through two SetDataSource overloads. Both overloads pass the entity, with the
 * optional relation and data item, to SetDataSourceObject. On Activate it finds the nearest
 * enclosing ISummaryBase and removes the column that would repeat that parent's code, then runs
 * the base activation. Exceptions from these steps are reported through ApplicationErrorHelper and
 * not rethrown.
 */
using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides a searchable listing form of 'FenlaDexUserRolesV'.
    /// </summary>
    public class UserRoleList :
        ListBase<FenladexUserRolesVCollection, FenladexUserRolesVEntity, FenladexUserRolesVFactory, FenladexUserRolesVFields, FenladexUserRolesVRelations, FenladexUserRolesVEntityInformation>
    {
        /// <summary>
        /// Returns the columns to show in the screen.
        /// </summary>
        /// <returns>Columns to be shown.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Three fields are added in this order: user code, role code and documentation.
            DisplayColumnDefinitionCollection _columnDefinitions = new DisplayColumnDefinitionCollection();

            #region FenlaDexUserRolesVEntity Columns
            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexUserRolesVFields.Current.usr_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexUserRolesVFields.Current.rle_code);

            _columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexUserRolesVFields.Current.ure_documentation);
            #endregion

            return _columnDefinitions;
        }

        public override QueryObject DefaultQueryObject
        {
            get
            {
                // Falls back to a new QueryObject when the base returns null, so the sorts below
                // always have a target. rle_code is added first and usr_name second, so rows order
                // by role code and then by user name, even though the grid shows usr_code rather
                // than usr_name.
                QueryObject _result = base.DefaultQueryObject ?? new QueryObject();

                _result.AddSort(ownerClass, executionOptionsClass, FenladexUserRolesVFields.Current.rle_code);
                _result.AddSort(ownerClass, executionOptionsClass, FenladexUserRolesVFields.Current.usr_name);

                return _result;
            }
        }

        public override string HelpTopic
        {
            get
            {
                return "fenladex_producer_user_role_list";
            }
        }

        /// <summary>
        /// Both parameters are ignored and a new form is built on every call.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new UserRoleSummaryForm();
        }

        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new UserRoleEditForm();
        }

        /// <summary>
        /// Binds the list to one role; relation and dataItem default to null when not given. Any
        /// failure is reported instead of reaching the caller.
        /// </summary>
        public void SetDataSource(FenladexRolesVEntity role, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(role, relation, dataItem);
            }
            catch (Exception _exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }
        }

        /// <summary>
        /// Same as the role overload, but binds to one user.
        /// </summary>
        public void SetDataSource(FenladexUsersVEntity user, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(user, relation, dataItem);
            }
            catch (Exception _exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }
        }

        public override void Activate()
        {
            try
            {
                // Searches from this control outward, so the result may be the control itself or
                // any enclosing summary; it is null when none is found.
                ISummaryBase _isummaryBaseParent = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                // Drops usr_code only when both conditions hold: the host is a UserSummary and the
                // list is bound through the user-to-user-roles relation. Bound any other way, the
                // column stays.
                if (_isummaryBaseParent != null && _isummaryBaseParent is UserSummary && Relation == FenladexUsersVRelations.Current.UsrToFenladexUserRolesVUsingUsrId)
                {
                    this.ColumnDefinitions.Remove(FenladexUserRolesVFields.Current.usr_code.Name);
                }

                // Checked independently of the user case; drops rle_code when hosted by a
                // RoleSummary through the role-to-user-roles relation.
                if (_isummaryBaseParent != null && _isummaryBaseParent is RoleSummary && Relation == FenladexRolesVRelations.Current.RleToFenladexUserRolesVUsingRleId)
                {
                    this.ColumnDefinitions.Remove(FenladexUserRolesVFields.Current.rle_code.Name);
                }
            }
            catch (Exception _exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, _exception);
            }

            // Outside the try, so base activation still runs when the lookup or a column removal
            // throws.
            base.Activate();
        }
    }
}
