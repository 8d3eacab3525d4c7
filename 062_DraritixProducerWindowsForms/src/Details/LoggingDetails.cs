/*
 * Builds the details view for logging entities. A static constructor assembles one cell-definition
 * collection, which every instance then shares. That collection holds a single column group: most
 * of its rows bind a logging field, and a few carry only a translation key. Each instance hands
 * the shared collection and the name "LoggingDetails" to DetailsBase. The overrides supply new
 * edit and summary forms on request and a document initialization step that wraps a privilege
 * lookup in a catch-all exception handler.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Draritix.Producer.Data;
using Draritix.Windows.Forms.Details;
using Draritix.Windows.Forms.Extensions;
using Lookups;

namespace Draritix.Producer.Windows.Forms.Details
{
	/// <summary>
	/// Details object 'Logging'.
	/// </summary>
	public class LoggingDetails : DetailsBase<FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations>
	{
		/// <summary>
		/// The definitions for the cells.
		/// </summary>
		static DetailsCellDefinitionCollection cellDefinitions;

		/// <summary>
		/// The language runs a static constructor once per type, before the first instance is
		/// created or a static member is used. So cellDefinitions is built once and the same
		/// collection object is passed to every LoggingDetails constructed afterwards; anything
		/// that alters it at run time affects all instances. If something in here throws, the type
		/// fails to initialize, and every later use of LoggingDetails throws
		/// TypeInitializationException.
		/// </summary>
		static LoggingDetails()
		{

			#region Build cell definitions

			// Assigned exactly once here; the instance constructor reads this field, so it must be
			// filled before any instance exists, which the static constructor guarantees.
			cellDefinitions =
				new DetailsCellDefinitionCollection();

			// All rows below go into one column group obtained from the collection's DefaultGroup,
			// so the layout has a single group and no second column.
			DetailsColumnDefinition column_group_1 =
				cellDefinitions.DefaultGroup.Add();
			{
				// Each Add takes a field as its first argument, a translation key as its second,
				// and a DetailsFieldOptions value cast from EmbeddedDataReader.GetFlagValue as its
				// fourth, with nulls elsewhere. The argument to GetFlagValue rises by 4 from one
				// row to the next, from 48916 here to 49108 on the last row: (49108 - 48916) / 4 +
				// 1 = 49 Add calls in total. A row inserted, removed or moved must keep its own
				// GetFlagValue argument paired with the field it belongs to.
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_seq, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48916), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_date_created, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48920), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_lvl, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48924), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_forwarded_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48928), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_acknowledged_flag, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48932), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_last_nk, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48936), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_message_code, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48940), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_ref_key, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48944), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_ref_table, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48948), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_txt, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48952), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_site, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48956), null, null, null, null);
				// This row passes null as the field and a translation key instead, so it has no
				// data binding of its own. It is the first of three such key-only rows; the other
				// two use fenladex_application_server and fenladex_database_server further down.
				column_group_1.Add(null, Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_end_user_device, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48960), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_os_user, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48964), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_machine, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48968), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_ip_address_external, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48972), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_ip_address_internal, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48976), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_module, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48980), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_window_title, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48984), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_action, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48988), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_context, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48992), null, null, null, null);
				// A second key-only row, this time with the application-server translation key.
				// The caller_* fields that follow sit between it and the database-server row,
				// which comes next in the sequence.
				column_group_1.Add(null, Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_application_server, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(48996), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_user, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49000), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_os_user, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49004), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_appl_user, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49008), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_machine, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49012), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_module, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49016), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_action, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49020), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_info, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49024), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_context, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49028), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_appl_partition, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49032), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_event, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49036), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_language, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49040), null, null, null, null);
				// The third and last key-only row, using the database-server translation key. It
				// precedes the database, SQL, stack, role and client-session fields that close the
				// group.
				column_group_1.Add(null, Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_database_server, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49044), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_database, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49048), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_sql_statement, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49052), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_sql_parameters, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49056), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_stack, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49060), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_activated_roles, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49064), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_charset, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49068), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_driver, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49072), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_identifier, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49076), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_version, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49080), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_context, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49084), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_logon_time, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49088), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_program, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49092), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_process, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49096), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_port, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49100), null, null, null, null);
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_sid, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49104), null, null, null, null);
				// Final row of the group, taking GetFlagValue(49108), the highest argument in the
				// sequence. A row added after it would continue the same stepping of 4 from one
				// argument to the next.
				column_group_1.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_audsid, null, null, (DetailsFieldOptions)EmbeddedDataReader.GetFlagValue(49108), null, null, null, null);
			}

			#endregion

		}
		/// <summary>
		/// Constructs a details object 'Logging'.
		/// </summary>
		public LoggingDetails() : base(cellDefinitions, "LoggingDetails")
		{
		}

		/// <summary>
		/// Re-implementation of property HelpTopic.
		/// </summary>
		public override string HelpTopic => "LoggingDetails";

		/// <summary>
		/// Creates an edit form.
		/// </summary>
		/// <returns>The created edit form.</returns>
		protected override IDetailsEditBaseForm CreateEditForm()
		{
			// A new LoggingEditForm is constructed on every call; nothing is cached, so each
			// request for an edit form receives a separate instance.
			return new LoggingEditForm();
		}

		/// <summary>
		/// Creates a summary form.
		/// </summary>
		/// <returns>The created summary form.</returns>
		protected override ISummaryBaseForm CreateSummaryForm()
		{
			// As with the edit form, each call returns a freshly constructed LoggingSummaryForm
			// rather than a shared one.
			return new LoggingSummaryForm();
		}

		/// <summary>
		/// Initializes the document.
		/// </summary>
		protected override void InitializeDocument()
		{
			// The try covers the privilege lookup only, so an exception thrown by IsUserPrivileged
			// goes to the handler below instead of leaving InitializeDocument.
			try
			{
				// C# requires IsUserPrivileged to assign its out parameter before returning
				// normally, so the initial true is replaced on every path that does not throw. The
				// lookup is keyed by the same "LoggingDetails" string that the constructor passes
				// to the base and that HelpTopic returns.
				bool isPrivileged = true;
				bool success = UtilityBase.Current.IsUserPrivileged( "LoggingDetails", out isPrivileged );
			}
			catch (Exception ex)
			{
				// Any exception type is caught here and forwarded, together with false, to
				// UtilityBase.Current.HandleUnexpectedException. InitializeDocument therefore
				// returns normally unless that handler itself throws.
				UtilityBase.Current.HandleUnexpectedException(ex, false);
			}
		}
	}
}
