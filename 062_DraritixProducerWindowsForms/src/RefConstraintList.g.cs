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
    /// <summary>Displays interface to edit and view a list of reference constraints.</summary>
    /// <remarks>
    ///     Generated code. Refactoring of the generated code is ALLOWED. Major changes will not be implemented
    ///     from stored procedures anymore.
    /// </remarks>
    public class RefConstraintList : ListBase<
        FenladexRefConstraintsVCollection,
        FenladexRefConstraintsVEntity,
        FenladexRefConstraintsVFactory,
        FenladexRefConstraintsVFields,
        FenladexRefConstraintsVRelations,
        FenladexRefConstraintsVEntityInformation>, IDataSourceEntityToCollection<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields,FenladexTablesVRelations>
    {
        #region Constructor

        #region ReportList methods

        /// <summary>gets the column definitions</summary>
        /// <returns>Definition of the columns to apply to most of the generic user interface components.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_name);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_role_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_sorting_order);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.apn_from_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tbe_from_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tcn_from_name);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_role_label_from);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.apn_to_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tbe_to_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.tcn_to_name);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_role_label_to);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_create_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_display_flag);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_on_delete_ind);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexRefConstraintsVFields.Current.rct_documentation, options: ColumnOptions.CellMultiline);

            return columnDefinitions;
        }

        #endregion

        /// <summary>Gets the help topic for this list.</summary>
        public override string HelpTopic { get { return "fenladex_producer_ref_constraint_list"; } }

        #region IEditableDataSource Members

        /// <summary>creates a summary form</summary>
        protected override ISummaryBaseForm CreateSummaryForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RefConstraintSummaryForm();
        }

        /// <summary>creates a add edit form</summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return new RefConstraintEditForm();
        }

        #endregion

        #region IPopulatableWithData Members

        /// <summary>Sets the data source of the user interface component.</summary>
        /// <param name="tbe">Tbe providing the information.</param>
        /// <param name="relation">The collections's entity relation to be used for the data exchange.</param>
        /// <param name="dataItem">Item to use for the value of the relation's parent.</param>
        public void SetDataSource(FenladexTablesVEntity tbe, EntityRelation relation = null, object dataItem = null)
        {
            try
            {
                SetDataSourceObject(tbe, relation, dataItem);
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }
        }

        #endregion

        #region IDataSourceEntityToCollection<FenladexTablesVCollection, FenladexTablesVEntity, FenladexTablesVFactory, FenladexTablesVFields,FenladexTablesVRelations> members

        /// <summary>
        ///     Converts the Entity into a QueryObject for this field. It will do its best to create a
        ///     reasonable filter on the collection, but the Entity is not guaranteed to have these values
        ///     loaded.<br />
        ///     The QueryObject is determined with the mapping between the fields of FenladexTablesVEntity and
        ///     FenladexRefConstraintsVEntity to embrace: fenladex_ref_constraint_list_from_fenladex_table.
        /// </summary>
        /// <param name="source">Entity to convert to a QueryObject.</param>
        /// <returns>A QueryObject as a filter for FenladexRefConstraintsVEntity based on the information in FenladexTablesVEntity.</returns>
        public QueryObject Convert(FenladexTablesVEntity source)
        {
            if (source == null)
            {
                return null;
            }
            if (source.tbe_id.HasValue == false)
            {
                return null;
            }

            FilterGroup filterGroup = new FilterGroup(ownerClass, executionOptionsClass);

            filterGroup.Add(
                ownerClass
                , executionOptionsClass
                , FenladexRefConstraintsVFields.Current.tbe_from_id
                , CompareOperator.Equals
                , source.tbe_id
                , LogicalOperator.And);
            filterGroup.Add(
                ownerClass
                , executionOptionsClass
                , FenladexRefConstraintsVFields.Current.tbe_from_id
                , CompareOperator.Equals
                , source.tbe_id
                , LogicalOperator.And);

            QueryObject result = new QueryObject();
            result.AddFilterGroup(filterGroup);
            return result;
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

                if (summary != null && summary is TableColumnSummary)
                {
                    if (Relation == FenladexTableColumnsVRelations.Current.TcnToFenladexRefConstraintsVUsingTcnFromId)
                    {
                        ColumnDefinitions.Remove(FenladexRefConstraintsVFields.Current.apn_from_code.Name);
                        ColumnDefinitions.Remove(FenladexRefConstraintsVFields.Current.tbe_from_code.Name);
                        ColumnDefinitions.Remove(FenladexRefConstraintsVFields.Current.tcn_from_name.Name);
                    }
                    if (Relation == FenladexTableColumnsVRelations.Current.TcnToFenladexRefConstraintsVUsingTcnToId)
                    {
                        ColumnDefinitions.Remove(FenladexRefConstraintsVFields.Current.apn_to_code.Name);
                        ColumnDefinitions.Remove(FenladexRefConstraintsVFields.Current.tbe_to_code.Name);
                        ColumnDefinitions.Remove(FenladexRefConstraintsVFields.Current.tcn_to_name.Name);
                    }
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
