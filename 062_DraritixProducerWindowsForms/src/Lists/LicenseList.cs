/*
 * Shows licence rows in a grid. One static set of 27 column definitions is built once, when the
 * type is first used, and handed to the generic list base through the constructor. The overrides
 * here supply the help topic, the small icon, the title text and the summary and add/edit forms
 * that the base class can ask for. InitializeDocument runs a privilege check and sends any
 * exception to the shared handler.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.VisualElements.ControlGallery;
using Draritix.Windows.Forms.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms.Lists
{
	/// <summary>
	/// Grid list of licence rows from the FenladexLicensesV view. The base class does the loading,
	/// filtering and form handling, and is driven by the column definitions and the form factories
	/// below.
	/// </summary>
	public class LicenseList : ListBase
		<
			FenladexLicensesVCollection,
			FenladexLicensesVEntity,
			FenladexLicensesVFactory,
			FenladexLicensesVFields,
			FenladexLicensesVRelations
		> {
		/// <summary>
		/// Static, so every LicenseList instance shares this one collection. The static constructor
		/// fills it before any instance constructor can read it.
		/// </summary>
		private static ColumnDefinitionCollection columnDefinitions;

		static LicenseList()
		{

			// Each entry below passes the same options, AllowFiltering and four true flags. Only
			// the field and the numeric argument change, and that argument is 20, 50, 100 or 256.
			columnDefinitions = new ColumnDefinitionCollection();

			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_name_licensee, null, null, null, 50, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_location, null, null, null, 50, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_code_license, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_name_system, null, null, null, 50, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_name_database, null, null, null, 50, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_name_product, null, null, null, 50, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_name_schema, null, null, null, 50, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_documentation, null, null, null, 256, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_date_valid_from, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_date_valid_till, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_key, null, null, null, 256, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_own_are_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_own_mde_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_own_tbe_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_own_viw_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_users_eca_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_users_qt_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_users_comp_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_users_studio_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_users_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_code_helpdesk, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_db_purchase_order, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_db_helpdesk_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_db_license_description, null, null, null, 100, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_db_users_named_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_db_users_conc_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
			columnDefinitions
				.Add(FenladexLicensesVFields.Current.lce_db_cpu_max_number, null, null, null, 20, ColumnOptions.AllowFiltering, null, true, true, true, true);
		}

		/// <summary>
		/// Passes the shared static definitions by reference. Any change one instance or the base
		/// makes to that collection is seen by every other LicenseList.
		/// </summary>
		public LicenseList():base(
			columnDefinitions,
			"Draritix.Producer.Windows.Forms.LicenseList")
		{
		}

		#region Title bar of document
		
		public override string HelpTopic
		{
			get
			{
				// A fixed topic key, the same for every instance, no matter which rows are shown.
				return "LicenseList";
			}
		}

		public override System.Drawing.Image IconSmall
		{
			get	{
				// Read from the generated resources on each get. Nothing is cached in this class.
				return Properties.Resources.folder_frm_lce_all;
			}
		}
		#endregion

		#region Activity handling
	
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			// Builds a new summary form on every call. This class keeps no reference to it, so
			// reuse or disposal is left to the caller.
			return new LicenseSummaryForm();
		}

		protected override IDetailsEditBaseForm CreateAddEditForm()
		{
			// Also returns a fresh edit form per call, in the same way as the summary form.
			return new LicenseEditForm();
		}

		protected override void InitializeDocument()
		{
            // The try keeps an exception from the privilege lookup inside this method and passes
            // it to the shared handler instead.
            try
		    {
		        // Only seeds the out argument. The lookup writes its own value into it during the
		        // call below.
		        bool isPrivileged = false;
		        // Checks whether the current user belongs to the fenladex_administrators group.
		        bool privileged = UtilityBase.Current.IsUserPrivileged("fenladex_administrators", out isPrivileged);
		    }
		    catch (Exception ex)
		    {
		        // If the handler returns false, the method returns at once. If it returns true,
		        // control leaves the catch and the method still ends, because no statement follows
		        // the try block.
		        if (! UtilityBase.Current.HandleUnexpectedException(ex))
		        {
		            return;
		        }
		    }
		}
		#endregion

		#region Presentation helpers

		/// <summary>
		/// A base title.
		/// </summary>
		public override string BaseTitle
		{
			get
			{
				// Read from the current data context's translations on every access. The title
				// therefore follows whatever translation set that context holds at that moment.
				return Producer.Data.DataContext.Current.Translations.fenladex_licenses;
			}
		}
		#endregion
	}
}
