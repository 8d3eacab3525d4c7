/*
 * Defines the grid list for roles, with six columns from role code through documentation, and
 * opens RoleSummaryForm or RoleEditForm through the ListBase factory overrides. It has no binding,
 * default query or Activate override of its own, so those come unchanged from ListBase.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    public class RoleList : ListBase<FenladexRolesVCollection, FenladexRolesVEntity, FenladexRolesVFactory, FenladexRolesVFields, FenladexRolesVRelations, FenladexRolesVEntityInformation>
    {
        
        /// <summary>
        /// No column is marked sortable. Only the documentation column gets CellMultiline, reached
        /// by passing the four null optional arguments.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var result = new DisplayColumnDefinitionCollection();

            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRolesVFields.Current.rle_code
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRolesVFields.Current.rle_description
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRolesVFields.Current.rle_ldap_group
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRolesVFields.Current.rle_change_all_apn_flag
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRolesVFields.Current.rle_see_all_apn_flag
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRolesVFields.Current.rle_documentation,
              null,
              null,
              null,
              null,
              ColumnOptions.CellMultiline
            );
            
            return result;
        }
        
        public override string HelpTopic { get { return "fenladex_producer_role_list"; } }
        
        /// <summary>
        /// Both factories ignore owner and executionOptions and return a new form on each call.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RoleSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RoleEditForm();
        }
    }
}
