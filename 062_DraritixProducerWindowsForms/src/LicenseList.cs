using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// List of Lu_Licenses.
    /// </summary>
    public class LicenseList : ListBase<FenladexLicensesVCollection,
                                                       FenladexLicensesVEntity,
                                                       FenladexLicensesVFactory,
                                                       FenladexLicensesVFields,
                                                       FenladexLicensesVRelations,
                                                       FenladexLicensesVEntityInformation>
    {
        /// <summary>
        /// Gets the columns to display in the list.
        /// </summary>
        /// <returns>Definition of the displayed columns.</returns>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // Get
            var rto = new DisplayColumnDefinitionCollection();

            // The order of these Add calls is the left-to-right column order of the grid, so
            // inserting or moving a line here moves the column for every user of this list.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_licensee,      ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_location,           ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_code_license,       ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_system,        ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_database,      ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_product,       ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_schema,        ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_documentation,      ColumnOptions.CellMultiline);
            // The validity dates use ColumnOptions.None, so they wrap no text and get no numeric
            // sign rule.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_date_valid_from,     ColumnOptions.None);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_date_valid_till,     ColumnOptions.None);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_key,                 ColumnOptions.CellMultiline);
            // Every maximum-number column uses NumberDisallowNegative, because a limit below zero
            // has no meaning for a count of owned objects or users.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_are_max_number,  ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_mde_max_number,  ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_tbe_max_number,  ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_viw_max_number,  ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_eca_max_number, ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_qt_max_number,  ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_comp_max_number, ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_studio_max_number,   ColumnOptions.NumberDisallowNegative);
            // lce_users_max_number is listed after the per-kind user maximums and is kept as a
            // column of its own.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_max_number,           ColumnOptions.NumberDisallowNegative);
            // The db_ helpdesk, order and description fields are text and wrap like the other
            // descriptive columns.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_code_helpdesk,             ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_purchase_order,          ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_helpdesk_number,         ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_license_description,    ColumnOptions.CellMultiline);
            // The database-side limits for named users, concurrent users and CPUs follow the same
            // non-negative rule as the licence limits above.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_users_named_max_number,  ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_users_conc_max_number,   ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_cpu_max_number,          ColumnOptions.NumberDisallowNegative);

            return rto;
        }

        /// <summary>
        /// Helptopic name.
        /// </summary>
        public override string HelpTopic
        {
            // This topic name is the key used to find the help page, so it has to match the help
            // content exactly.
            get { return "fenladex_producer_license_list"; }
        }

        /// <summary>
        /// Creates a suitable summary form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The summary form opened from this list is always a LicenseSummaryForm.
            return new LicenseSummaryForm();
        }

        /// <summary>
        /// Creates a suitable details/edit form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Adding or editing a licence from this list always opens a LicenseEditForm.
            return new LicenseEditForm ();
        }
    }
}
