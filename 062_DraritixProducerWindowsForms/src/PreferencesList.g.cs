using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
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
    /// <summary>Displays interface to edit and view a list of preferences.</summary>
    /// <remarks>
    ///     Generated code. Refactoring of the generated code is ALLOWED. Major changes will not be implemented
    ///     from stored procedures anymore.
    /// </remarks>
    public class PreferencesList : ListBase<
        FenladexContextSettingsVCollection,
        FenladexContextSettingsVEntity,
        FenladexContextSettingsVFactory,
        FenladexContextSettingsVFields,
        FenladexContextSettingsVRelations,
        FenladexContextSettingsVEntityInformation>
    {
        #region Constructor

        #region ReportList methods

        /// <summary>gets the column definitions</summary>
        /// <returns>Definition of the columns to apply to most of the generic user interface components.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            DisplayColumnDefinitionCollection columnDefinitions = new DisplayColumnDefinitionCollection();
            columnDefinitions.Add(
                ownerClass, executionOptionsClass,
                FenladexContextSettingsVFields.Current.usr_name);
            columnDefinitions.Add(
                ownerClass, executionOptionsClass,
                FenladexContextSettingsVFields.Current.lge_code);
            columnDefinitions.Add(
                ownerClass, executionOptionsClass,
                FenladexContextSettingsVFields.Current.csg_date_reporting);
            columnDefinitions.Add(
                ownerClass, executionOptionsClass,
                FenladexContextSettingsVFields.Current.csg_date_first_logon);
            columnDefinitions.Add(
                ownerClass, executionOptionsClass,
                FenladexContextSettingsVFields.Current.csg_date_last_logon);

            return columnDefinitions;
        }

        #endregion

        /// <summary>Gets the help topic for this list.</summary>
        public override string HelpTopic { get { return "fenladex_producer_preference_list"; } }

        #region IEditableDataSource Members

        /// <summary>creates a summary form</summary>
        protected override ISummaryBaseForm CreateSummaryForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return new PreferencesSummaryForm();
        }

        /// <summary>creates a add edit form</summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            return new PreferencesEditForm();
        }

        #endregion

        #endregion
    }
}
