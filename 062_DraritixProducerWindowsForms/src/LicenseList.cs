/*
 * Configures a list over license view entities by overriding the hooks of the generic ListBase.
 * GetColumnDefinitions builds a new column collection on each call, pairing every license field
 * with a ColumnOptions value, and HelpTopic returns a fixed key. Two factory overrides return a
 * new summary form and a new add/edit form on every call. The class keeps no state of its own;
 * every column row takes the ownerClass and executionOptionsClass values inherited from ListBase.
 */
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

            // Columns are added in the sequence written here, starting with licensee, location and
            // license code. Free-text fields such as these get CellMultiline, while dates and
            // counts further down get other options, so a new field should take the option of its
            // kind.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_licensee,      options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_location,           options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_code_license,       options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_system,        options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_database,      options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_product,       options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_name_schema,        options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_documentation,      options: ColumnOptions.CellMultiline);
            // The two validity date columns, valid-from and valid-till, are the only ones in this
            // list that use ColumnOptions.None.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_date_valid_from,     options: ColumnOptions.None);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_date_valid_till,     options: ColumnOptions.None);
            // The key field goes back to CellMultiline even though it sits between the dates and
            // the count columns.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_key,                 options: ColumnOptions.CellMultiline);
            // From here through lce_users_max_number, every count column uses
            // NumberDisallowNegative, covering both the lce_own_ counts and the lce_users_ counts.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_are_max_number,  options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_mde_max_number,  options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_tbe_max_number,  options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_own_viw_max_number,  options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_eca_max_number, options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_qt_max_number,  options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_comp_max_number, options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_studio_max_number,   options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_users_max_number,           options: ColumnOptions.NumberDisallowNegative);
            // The helpdesk, purchase order and description text fields switch back to
            // CellMultiline before the final group of count columns.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_code_helpdesk,             options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_purchase_order,          options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_helpdesk_number,         options: ColumnOptions.CellMultiline);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_license_description,    options: ColumnOptions.CellMultiline);
            // The last three columns, named users, concurrent users and CPU, again use
            // NumberDisallowNegative, matching the earlier count columns.
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_users_named_max_number,  options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_users_conc_max_number,   options: ColumnOptions.NumberDisallowNegative);
            rto.Add (ownerClass, executionOptionsClass, FenladexLicensesVFields.Current.lce_db_cpu_max_number,          options: ColumnOptions.NumberDisallowNegative);

            // A new collection is built and returned on every call, so changes one caller makes to
            // the result do not reach the next call.
            return rto;
        }

        /// <summary>
        /// Helptopic name.
        /// </summary>
        public override string HelpTopic
        {
            // The getter returns the same constant string on every read and takes nothing from the
            // current list or its data.
            get { return "fenladex_producer_license_list"; }
        }

        /// <summary>
        /// Creates a suitable summary form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Neither owner nor executionOptions is passed on, so the summary form is created with
            // its parameterless constructor, and a new instance is returned on every call.
            return new LicenseSummaryForm();
        }

        /// <summary>
        /// Creates a suitable details/edit form for this list.
        /// </summary>
        /// <param name="owner">Owner of the summary form.</param>
        /// <param name="executionOptions">User and configuration settings.</param>
        protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            // As with the summary form, the edit form is created with its parameterless
            // constructor, without owner or executionOptions, and a new instance is returned on
            // every call.
            return new LicenseEditForm ();
        }
    }
}
