/*
 * Defines the grid list of role-to-function assignments with four columns, a default query sorted
 * by role and then function, and form factories for RoleFunctionSummaryForm and
 * RoleFunctionEditForm. The list can be bound to either a role or a function through two
 * SetDataSource overloads. Activate then removes the column for whichever side the enclosing
 * summary already stands for, before handing over to base.Activate.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    public class RoleFunctionList : ListBase<FenladexRoleFunctionsVCollection, FenladexRoleFunctionsVEntity, FenladexRoleFunctionsVFactory, FenladexRoleFunctionsVFields, FenladexRoleFunctionsVRelations, FenladexRoleFunctionsVEntityInformation>
    {
        
        /// <summary>
        /// Only the documentation column gets CellMultiline, and no column is marked sortable.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var result = new DisplayColumnDefinitionCollection();

            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRoleFunctionsVFields.Current.ftn_code
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRoleFunctionsVFields.Current.rle_code
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRoleFunctionsVFields.Current.rfn_changes_allowed_flag
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexRoleFunctionsVFields.Current.rfn_documentation,
              null,
              null,
              null,
              null,
              ColumnOptions.CellMultiline
            );
            
            return result;
        }
        
        /// <summary>
        /// Takes the base default query, or a new one when that is null, and appends two sorts.
        /// Because of the Add order, rows are ordered by role code first and by function code
        /// within each role.
        /// </summary>
        public override QueryObject DefaultQueryObject
        {
          get
          {
            QueryObject result = base.DefaultQueryObject ?? new QueryObject();
            result.AddSort(ownerClass,executionOptionsClass,FenladexRoleFunctionsVFields.Current.rle_code);
            result.AddSort(ownerClass,executionOptionsClass,FenladexRoleFunctionsVFields.Current.ftn_code);
            return result;
          }
        }
        
        public override string HelpTopic { get { return "fenladex_producer_role_function_list"; } }
        
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RoleFunctionSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RoleFunctionEditForm();
        }
        
        /// <summary>
        /// The two overloads bind the list to a role or to a function. Any exception from
        /// SetDataSourceObject is passed to HandleUnexpectedException and is not rethrown to the
        /// caller.
        /// </summary>
        public void SetDataSource(FenladexRolesVEntity role, EntityRelation relation = null, object dataItem = null)
        {
          try
          {
            SetDataSourceObject(role,relation,dataItem);
          }
          catch(Exception e)
          {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,executionOptionsClass,null,e);
          }
        }
        
        public void SetDataSource(FenladexFunctionsVEntity function, EntityRelation relation = null, object dataItem = null)
        {
          try
          {
            SetDataSourceObject(function,relation,dataItem);
          }
          catch(Exception e)
          {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,executionOptionsClass,null,e);
          }
        }
        
        /// <summary>
        /// Removes the function code column when the ISummaryBase found for this control is a
        /// FunctionSummary and the list is bound through the function relation. It removes the role
        /// code column for a RoleSummary bound through the role relation. With a null owner or any
        /// other relation, both columns stay.
        /// </summary>
        public override void Activate()
        {
          try
          {
            ISummaryBase owner = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass,executionOptionsClass,this);
            if (owner != null && owner is FunctionSummary && this.Relation == FenladexFunctionsVRelations.Current.FtnToFenladexRoleFunctionsVUsingFtnId)
            {
              this.ColumnDefinitions.Remove(FenladexRoleFunctionsVFields.Current.ftn_code.Name);
            }

            if (owner != null && owner is RoleSummary && this.Relation == FenladexRolesVRelations.Current.RleToFenladexRoleFunctionsVUsingRleId)
            {
              this.ColumnDefinitions.Remove(FenladexRoleFunctionsVFields.Current.rle_code.Name);
            }
          }
          catch(Exception e)
          {
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,executionOptionsClass,null,e);
          }

          // base.Activate sits outside the try, so it still runs when finding the owner or
          // removing a column throws.
          base.Activate();
        }

    }
}
