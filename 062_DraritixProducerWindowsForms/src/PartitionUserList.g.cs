using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Resources;
using System.Collections.Generic;
using Newtonsoft.Json;
using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers;
using Draritix.Data.Validation;
using Draritix.Data.Windows.Forms.UserInterface.Overriding;
using Draritix.Data.Windows.Forms.UserInterface.Actions;
using Draritix.Data.Windows.Forms.UserInterface.Arguments;
using Draritix.Producer.Data;
using Draritix.Producer.Base;
using Draritix.Producer.Windows.Forms;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>Displays interface to edit and view a list of partition users.</summary>
    /// <remarks>
    ///     Generated code. Refactoring of the generated code is ALLOWED. Major changes will not be implemented
    ///     from stored procedures anymore.
    /// </remarks>
    public class PartitionUserList : ListBase<
        FenladexPartitionUsersVCollection,
        FenladexPartitionUsersVEntity,
        FenladexPartitionUsersVFactory,
        FenladexPartitionUsersVFields,
        FenladexPartitionUsersVRelations,
        FenladexPartitionUsersVEntityInformation>
    {
        #region Constructor

        #region ReportList methods

        /// <summary>gets the column definitions</summary>
        /// <returns>Definition of the columns to apply to most of the generic user interface components.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();
            columnDefinitions.Add(
                ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.ptn_partition_number);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_logon_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_name);
            columnDefinitions.Add(
                ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.pur_documentation,
                options: ColumnOptions.CellMultiline);

            return columnDefinitions;
        }

        /// <summary>gets the default report query</summary>
        public override QueryObject DefaultQueryObject
        {
            get
            {
                QueryObject result = base.DefaultQueryObject ?? new QueryObject();

                result.AddSort(
                    ownerClass,
                    executionOptionsClass,
                    FenladexPartitionUsersVFields.Current.ptn_partition_number);
                result.AddSort(ownerClass, executionOptionsClass, FenladexPartitionUsersVFields.Current.usr_name);

                return result;
            }
        }

        /// <summary>Gets the help topic for this list.</summary>
        public override string HelpTopic { get { return "fenladex_producer_partition_user_list"; } }

        #endregion

        #region IEditableDataSource Members

        /// <summary>creates a summary form</summary>
        protected override ISummaryBaseForm CreateSummaryForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return new PartitionUserSummaryForm();
        }

        /// <summary>creates a add edit form</summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return new PartitionUserEditForm();
        }

        #endregion

        #region IPopulatableWithData Members

        /// <summary>Sets the data source of the user interface component.</summary>
        /// <param name="partition">Partition providing the information.</param>
        /// <param name="relation">The collections's entity relation to be used for the data exchange.</param>
        /// <param name="dataItem">Item to use for the value of the relation's parent.</param>
        public void SetDataSource(FenladexPartitionsVEntity partition, EntityRelation relation = null,
            object dataItem = null)
        {
            try
            {
                SetDataSourceObject(partition, relation, dataItem);
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }
        }

        /// <summary>Sets the data source of the user interface component.</summary>
        /// <param name="user">User providing the information.</param>
        /// <param name="relation">The collections's entity relation to be used for the data exchange.</param>
        /// <param name="dataItem">Item to use for the value of the relation's parent.</param>
        public void SetDataSource(FenladexUsersVEntity user, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(user, relation, dataItem);
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }
        }

        #endregion

        #region UserInterfaceBaseComponent Members

        /// <summary>
        ///     Executed when the user interface component gets the focus.
        /// </summary>
        public override void Activate()
        {
            try
            {
                ISummaryBase summary = WindowsUIHelper.FindParentOrSelf<ISummaryBase>(ownerClass, executionOptionsClass, this);

                if (summary != null && summary is PartitionSummary
                    && Relation == FenladexPartitionsVRelations.Current.PtnToFenladexPartitionUsersVUsingPtnId)
                {
                    ColumnDefinitions.Remove(FenladexPartitionUsersVFields.Current.ptn_partition_number.Name);
                }

                if (summary != null && summary is UserSummary
                    && Relation == FenladexUsersVRelations.Current.UsrToFenladexPartitionUsersVUsingUsrId)
                {
                    ColumnDefinitions.Remove(FenladexPartitionUsersVFields.Current.usr_code.Name);
                    ColumnDefinitions.Remove(FenladexPartitionUsersVFields.Current.usr_logon_code.Name);
                    ColumnDefinitions.Remove(FenladexPartitionUsersVFields.Current.usr_name.Name);
                }
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }

            base.Activate();
        }

        #endregion

        #endregion
    }
}
