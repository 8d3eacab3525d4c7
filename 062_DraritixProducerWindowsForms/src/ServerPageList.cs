/*
 * Defines the grid list for server pages with five columns, three of them multiline text. It
 * supplies a help topic and the summary and edit form factories required by ListBase. Its Activate
 * override drops the application code column when the list appears under an application bound
 * through the server-page relation, and does so before base activation.
 */
using System;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    public class ServerPageList : ListBase<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations, FenladexServerPagesVEntityInformation>
    {
        
        /// <summary>
        /// The application code and page code come first as plain columns. Description,
        /// specification and documentation each pass four nulls to reach
        /// ColumnOptions.CellMultiline, and no column is marked sortable.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            var result = new DisplayColumnDefinitionCollection();

            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexServerPagesVFields.Current.apn_code
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexServerPagesVFields.Current.spe_code
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexServerPagesVFields.Current.spe_description,
              null,
              null,
              null,
              null,
              ColumnOptions.CellMultiline
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexServerPagesVFields.Current.spe_specification,
              null,
              null,
              null,
              null,
              ColumnOptions.CellMultiline
            );
            
            result.Add(
              ownerClass,
              executionOptionsClass,
              FenladexServerPagesVFields.Current.spe_documentation,
              null,
              null,
              null,
              null,
              ColumnOptions.CellMultiline
            );
            
            return result;
        }
        
        public override string HelpTopic { get { return "fenladex_producer_server_page_list"; } }
        
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ServerPageSummaryForm();
        }
        
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            return new ServerPageEditForm();
        }
        
        /// <summary>
        /// Only a parent ApplicationSummary bound through ApnToFenladexServerPagesVUsingApnId hides
        /// the application column. Any other parent or relation keeps it.
        /// </summary>
        public override void Activate()
        {
          try
          {
            // A null owner fails the first test, so a list not hosted in any summary keeps every
            // column.
            ISummaryBase owner = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass,executionOptionsClass,this);
            if (owner != null && owner is ApplicationSummary && this.Relation == FenladexApplicationsVRelations.Current.ApnToFenladexServerPagesVUsingApnId)
            {
              // The column is removed by the field's Name, the same key used for the other list
              // overrides in this document.
              this.ColumnDefinitions.Remove(FenladexServerPagesVFields.Current.apn_code.Name);
            }
          }
          catch(Exception e)
          {
            // A failure is reported through HandleUnexpectedException and swallowed, and
            // base.Activate below still runs because it sits outside the try.
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass,executionOptionsClass,null,e);
          }

          base.Activate();
        }

    }
}
