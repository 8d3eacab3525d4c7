/*
 * Defines the details-edit dialog for application records. A shared set of cell definitions, built
 * once, lays out the record's fields in two columns of the default group. The instance constructor
 * hands that layout and the name "application" to the DetailsEditBase base class. Only the
 * language code field gets a picklist; its rows come from the application-language view, and
 * lge_code_GetFilterObject narrows them to the application being edited. The overrides supply the
 * help topic and small icon, forward data items to the base conversion, and query the user's
 * privileges on load, passing any caught exception to
 * UtilityBase.Current.HandleUnexpectedException.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// General dialog to edit data of a <see cref="FenladexApplicationsVEntity"/> object.
	/// </summary>
	public class ApplicationEdit : DetailsEditBase<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>
	{
		#region Class Default
		/// <summary>
		/// One collection shared by every ApplicationEdit instance. The static constructor fills it
		/// once, and each instance constructor passes this same object to the base class.
		/// </summary>
		static private DetailsEditCellDefinitionCollection cellDefinitions;

		/// <summary>Initializes the <see cref="ApplicationEdit"/> class.</summary>
		static ApplicationEdit()
		{
			// The runtime runs this static constructor once, before the first instance is created
			// or a static member is used, so the field layout is built a single time per
			// application domain. If any Add call below throws, the type fails to initialize, and
			// every later use of ApplicationEdit throws TypeInitializationException instead of
			// opening the dialog.
			cellDefinitions = new DetailsEditCellDefinitionCollection();

			// Define groups
			DetailsEditColumnDefinition cdCdefaultgroup = cellDefinitions.DefaultGroup.Add();

			// Define fields
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_code, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			// Each Add call appends the next field to the column object returned by
			// DefaultGroup.Add(). Apart from the field, the arguments repeat the previous call. To
			// give one field a special setting, change only that position in the positional list
			// and keep the order of the other arguments unchanged.
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_prefix, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_name, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			// The only field in this layout with a picklist. PicklistOptions receives the
			// languages factory, its lge_label and lge_code fields, and lge_code_GetFilterObject
			// as the callback that builds the filter for the list. That callback must be static
			// because it is referenced from this static constructor.
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.lge_code, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				new PicklistOptions(DataContext.Current.FenladexApnLanguagesVFactory, FenladexApnLanguagesVFields.Current.lge_label, FenladexApnLanguagesVFields.Current.lge_code, null, lge_code_GetFilterObject, null, null, null));
			
			// The flag fields here and below use the same plain definition as the text fields; the
			// field itself is the only argument that differs.
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_deployed_flag, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_include_calc_value_flag, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_include_calc_value_prefix, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_include_nk_column_flag, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_identity, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_date_created, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_created_by, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_created_in, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_date_last_updated, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_updated_by, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_updated_in, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_transaction_created, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_transaction_updated, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_orig_system_reference, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_orig_system_group, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_date_intrf_created, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_date_intrf_last_updated, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_column_type, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_column_prefix, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_number_free_columns, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_h_event, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_h_date_starts, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_h_date_ends, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_h_active_when_filled, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_session_created, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_session_updated, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_documentation, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_code_column_postfix, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_code_view_name_template, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_code_view_template, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_label, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_icon, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_partition, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_icon_url, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);

			// A second call to DefaultGroup.Add() returns a new column definition, and the
			// variable is reassigned to it. Every field added from here on therefore goes into the
			// second column, while the fields above stay in the first.
			cdCdefaultgroup = cellDefinitions.DefaultGroup.Add();

			// The first field of the second column; the same argument pattern continues for the
			// rest of the constructor.
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_flag_column_postfix, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_flag_value_no, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_flag_value_yes, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_table_name_code_cache, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_table_name_codes, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_table_name_code_values, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_table_name_interactions, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_table_name_transactions, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_proc_log_are, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_copyright, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expression_point_in_time, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_set_point_in_time, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_set_session_info, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_unset_session_info, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_restricted_logon, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_effective_date, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_translate_keys, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_get_all_translations, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_std_where_clause_view, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_std_select_clause_view, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_c_nk, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_get_last_identity, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_expr_session_user_identity, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
			
			// The last field added; a field inserted after this call lands at the end of the
			// second column.
			cdCdefaultgroup.Add(
				FenladexApplicationsVFields.Current.apn_dotnet_namespace, 
				null, 
				null, 
				null, 
				DetailsEditFieldOptions.None, 
				null, 
				null, 
				null, 
				null, 
				null, 
				null, 
				true, 
				null,
				null);
		}

		/// <summary>Initializes a new instance of the <see cref="ApplicationEdit"/> class.</summary>
		public ApplicationEdit() : base(cellDefinitions, "application")
		{
		}
		#endregion

		#region Class Overrides
		/// <summary>
		/// Gets the unique HTML Help topic id for Help (F1) support for this control.
		/// </summary>
		/// <value>The help topic.</value>
		public override string HelpTopic
		{
			// A fixed topic id, so every instance opens the same help page on F1.
			get { return "S_Application_Dialog"; }
		}
		
		/// <summary>
		/// Converts the given dataItem to its Entity representation, if necessary.
		/// </summary>
		/// <param name="dataItem">dataItem of which the entity is required.</param>
		/// <returns>The entity representing the data item.</returns>
		protected override FilterObject ConvertDataItemToEntity(object dataItem)
		{
			// Any exception from the base conversion is caught here, so callers see a null result
			// instead of the exception.
			try
			{
				// A null data item short-circuits to null without calling the base implementation.
				if(dataItem == null)
				{
					return null;
				}
				else
				{
					// Call logic in super class
					return base.ConvertDataItemToEntity(dataItem);
				}
			}
			catch(Exception ex)
			{
				// The exception is handed to the shared handler. If the handler returns, control
				// falls through to the null return below.
				UtilityBase.Current.HandleUnexpectedException(ex);
			}

			// Reached only after an exception was handled, so a null result can mean either null
			// input or a failed conversion.
			return null;
		}
		
		/// <summary>Template method which can be used to do any initialization after all controls on the entire
		/// form have been initialized on load.</summary>
		protected override void InitializeDocument()
		{
			// Runs after all controls on the form are initialized; any failure in the privilege
			// query goes to the shared exception handler.
			try
			{
				// The out parameter is assigned by the call below; the initial false is the value
				// held if that call throws before assigning it.
				bool hasUserRights = false;

				// Uses the same "application" key that the constructor passes to the base class.
				UtilityBase.Current.IsUserPrivileged("application", out hasUserRights);
			}
			catch(Exception ex)
			{
				UtilityBase.Current.HandleUnexpectedException(ex);
			}
		}
		#endregion

		#region Class_Event_Handlers
		/// <summary>
		/// Builds the filter for the lge_code picklist. For example, while an application with
		/// apn_code "A1" is being edited, the result restricts language rows to apn_code equal to
		/// "A1", sorted by lge_code ascending. When no item is bound, the result only sorts, so the
		/// full language list is returned.
		/// </summary>
		private static FilterObject lge_code_GetFilterObject(object sender, GetFilterObjectEventArgs e)
		{
			// A new FilterObject is created on every call, so conditions from an earlier call are
			// never carried over.
			FilterObject filterObject = new FilterObject();
			
			// The as cast yields null when the raising control is not an IDetailsEditBase, and the
			// method then skips the apn_code condition instead of throwing.
			IDetailsEditBase detailsEdit = e.Control as IDetailsEditBase;
			if(detailsEdit != null)
			{
				// Item can be null when no record is bound to the dialog; the filter then holds no
				// apn_code condition.
				if(detailsEdit.Item != null)
				{
					// Reads the application code from the record currently shown in the dialog, so
					// the picklist follows whichever application is open.
					String apn_code = detailsEdit.Item.GetField<string>(FenladexApplicationsVFields.Current.apn_code);
					// Matches the languages view's own apn_code column against the edited
					// application's code with an equality comparison, limiting the list to that
					// application's languages.
					filterObject.Add(FenladexApnLanguagesVFields.Current.apn_code, CompareOperator.Equals, apn_code);
				}
			}
			// The sort is added in every case, including when the control or item is missing, so
			// the picklist order is always ascending by lge_code.
			filterObject.AddSort(FenladexApnLanguagesVFields.Current.lge_code, SortDirection.Ascending);
 			
			// The caller receives either a sort-only filter or a sort plus one equality condition.
			return filterObject;
		}
		#endregion

		#region Class Property Declarations
		/// <summary>
		/// Gets the small icon to use for this application.
		/// </summary>
		/// <returns>Image for the icon.</returns>
		public override System.Drawing.Image IconSmall
		{
			get
			{
				// Returns the 16-pixel application image from the project resources.
				return Draritix.Producer.Windows.Forms.Properties.Resources.application_16;
			}
		}
		#endregion
	}
}
