using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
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
    /// <summary>Displays interface to search views.</summary>
    /// <remarks>
    ///     Generated code. Refactoring of the generated code is ALLOWED. Major changes will not be implemented
    ///     from stored procedures anymore.
    /// </remarks>
    public class QueryToolViewList : ListBase<
        FenladexQtViewlistRCollection,
        FenladexQtViewlistREntity,
        FenladexQtViewlistRFactory,
        FenladexQtViewlistRFields,
        FenladexQtViewlistRRelations,
        FenladexQtViewlistREntityInformation>
    {
        #region Constructor

        /// <summary>Gets the help topic for this list.</summary>
        public override string HelpTopic { get { return "fenladex_producer_querytool_view_list"; } }

        #region ReportList methods

        /// <summary>gets the column definitions</summary>
        /// <returns>Definition of the columns to apply to most of the generic user interface components.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.apn_code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.code);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.viw_name);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.viw_label_singular_i18n);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.viw_label_plural_i18n);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.tbl_definition, options: ColumnOptions.CellMultiline);
            columnDefinitions.Add(ownerClass, executionOptionsClass, FenladexQtViewlistRFields.Current.tbl_example, options: ColumnOptions.CellMultiline);

            return columnDefinitions;
        }

        /// <summary>
        ///     Gets the data fields specified as default columns for this user interface component.
        /// </summary>
        /// <returns>Collection of column definitions with data name as well as user interface definitions.</returns>
        public override DatabaseColumnList GetDefaultFields()
        {
            return QueryToolViewList.GetDefaultFieldsStatic();
        }

        /// <summary>
        ///     Gets the data fields specified as default columns for this user interface component.
        /// </summary>
        /// <returns>Collection of column definitions with data name as well as user interface definitions.</returns>
        public static DatabaseColumnList GetDefaultFieldsStatic()
        {
            return new QueryToolViewList().ColumnDefinitions.GetFields();
        }

        #endregion

        #region IEditableDataSource Members

        /// <summary>creates a summary form</summary>
        protected override ISummaryBaseForm CreateSummaryForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return null;
        }

        /// <summary>creates a add edit form</summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return null;
        }

        #endregion

        #region UserInterfaceBaseComponent Members

        /// <summary>
        ///     Callback when the document has been initialized:
        ///     <list type="bullet">
        ///         <item>
        ///             visibility of custom buttons as well as actions depending on user privileges can be set.
        ///         </item>
        ///     </list>
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                if (UtilityBase.Current.IsUserPrivileged(ownerClass, executionOptionsClass, "fenladex_querytool_view_list"))
                {
                    CustomContextMenuButtons.Add(
                        DataContext.Current.Translations.fenladex_copy, null, CustomViewsToolbar_UserViewToClipboardClicked);
                }

                UltraGrid.AllowDrop = true;
                UltraGrid.SelectionDrag += UltraGrid_HandleBeforeSelectionDrag;
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }
        }

        private void CustomViewsToolbar_UserViewToClipboardClicked(object sender, EventArgs e)
        {
            try
            {
                string viewNames = "";
                if (SelectedRows.Count > 0)
                {
                    foreach (var it in SelectedRows)
                    {
                        viewNames += it.viw_name + Environment.NewLine;
                    }
                }

                UtilityBase.Current.SetClipboardText(
                    ownerClass, executionOptionsClass, "itgenwcb031",
                    viewNames.Length >= Environment.NewLine.Length
                        ? viewNames.Substring(0, viewNames.Length - Environment.NewLine.Length)
                        : viewNames);
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }
        }

        private void UltraGrid_HandleBeforeSelectionDrag(object sender, CancelEventArgs e)
        {
            try
            {
                string viewNames = "";
                if (SelectedRows.Count > 0)
                {
                    foreach (var it in SelectedRows)
                    {
                        viewNames += it.viw_name + Environment.NewLine;
                    }
                }

                DoDragDrop(viewNames, DragDropEffects.Copy);
            }
            catch (Exception theException)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    ownerClass, executionOptionsClass, null, theException, false
                    , showErrorToUser: true);
            }
        }

        #endregion

        #region ListBase methods

        /// <summary>
        ///     Gets the small icon associated with the user interface component context, i.e. singular
        ///     or plural.
        /// </summary>
        /// <param name="owner">Global state providing access to i18n, query execution and database care.</param>
        /// <param name="executionOptions">Execution options for the environment.</param>
        /// <returns>Associated small icon; null if not available.</returns>
        public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Draritix.Producer.Windows.Forms.Properties.Resources.view_16;
        }

        /// <summary>
        ///     Gets the medium icon associated with the user interface component context, i.e. singular
        ///     or plural.
        /// </summary>
        /// <param name="owner">Global state providing access to i18n, query execution and database care.</param>
        /// <param name="executionOptions">Execution options for the environment.</param>
        /// <returns>Associated medium icon; null if not available.</returns>
        public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Draritix.Producer.Windows.Forms.Properties.Resources.view_32;
        }

        /// <summary>
        ///     Gets the large icon associated with the user interface component context, i.e. singular
        ///     or plural.
        /// </summary>
        /// <param name="owner">Global state providing access to i18n, query execution and database care.</param>
        /// <param name="executionOptions">Execution options for the environment.</param>
        /// <returns>Associated large icon; null if not available.</returns>
        public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Draritix.Producer.Windows.Forms.Properties.Resources.view_64;
        }

        /// <summary>The title in the dock panel.</summary>
        public override string BaseTitle { get { return DataContext.Current.Translations.fenladex_querytool_views; } }

        #endregion

        #endregion
    }
}
