/*
 * Sets up a details screen bound to the FENLADEX_LOGGING_V view by filling in the base class's
 * type arguments and a shared set of cell definitions. The static constructor builds that
 * definition set once, before any instance exists. Each constructed screen then hands the set to
 * the base together with the view name. Every entry goes into a single column of the default
 * group, marked Editable with the same true flag, and one field is backed by a picklist. The
 * overrides supply the help topic, a null small icon, an item conversion that accepts null, and a
 * privilege lookup at initialization; the last two catch every exception and pass it to the shared
 * handler.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// This is a details screen over the FENLADEX_LOGGING_V view. The generic arguments tie it to that
	/// view's collection, entity, factory, field and relation types, and they must all refer to the
	/// same view.
	/// </summary>
	public class LoggingEdit: Draritix.Producer.Windows.Forms.DetailsEditBase<Draritix.Producer.Data.FenladexLoggingVCollection, Draritix.Producer.Data.FenladexLoggingVEntity, Draritix.Producer.Data.FenladexLoggingVFactory, Draritix.Producer.Data.FenladexLoggingVFields, Draritix.Producer.Data.FenladexLoggingVRelations>
	{
		#region Private definitions
		/// <summary>
		/// Structure for presentation definitions.
		/// </summary>
		private static DetailsEditCellDefinitionCollection cellDefinitions;
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Static constructor.
		/// </summary>
		static LoggingEdit()
		{
			// The static constructor runs once, before the first instance is created or a static
			// member is used, so this collection is complete by the time the public constructor
			// passes it to the base class. All screens of this type share this one collection, so
			// a change made here affects every one of them.
			cellDefinitions = new DetailsEditCellDefinitionCollection();

			// Table FENLADEX_LOGGING_V  
			DetailsEditColumnDefinition columnDefinition = cellDefinitions.DefaultGroup.Add();
			// Each Add call takes the field first and a translation key second. From the third
			// position on, the arguments are the same on every row here except the last one on the
			// level entry. The calls run in sequence into the same column, so the order of these
			// lines is the order in which the entries are added: lgg_seq first and
			// lgg_caller_audsid last.
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_seq, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_date_created, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			// The level entry is the only one given picklist options. The options take their
			// values from the logging-level lookup factory in DataContext and name that lookup's
			// label field and then its code field, with the remaining picklist arguments left
			// null. A change to the lookup's fields has to be matched here.
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_lvl, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, new PicklistOptions(Draritix.Producer.Data.DataContext.Current.FenladexLovLoggingLevelRFactory, Draritix.Producer.Data.FenladexLovLoggingLevelRFields.Current.label, Draritix.Producer.Data.FenladexLovLoggingLevelRFields.Current.code, null, null, null, null, null));
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_forwarded_flag, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_acknowledged_flag, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_last_nk, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_message_code, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_ref_key, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_ref_table, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_txt, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_site, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			// Unlike the rows around it, this entry passes no field, only a translation key from
			// DataContext, so it binds nothing from the entity. The same pattern recurs twice
			// further down for the application server and database server keys.
			columnDefinition.Add(null, Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_end_user_device, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_os_user, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_machine, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_ip_address_external, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_ip_address_internal, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_module, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_window_title, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_action, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_context, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			// This is the second entry without a field; the caller fields listed after it follow
			// it in the column.
			columnDefinition.Add(null, Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_application_server, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_user, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_os_user, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_appl_user, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_machine, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_module, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_action, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_info, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_context, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_appl_partition, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_event, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_language, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			// This is the third entry without a field, followed by the remaining caller fields
			// down to lgg_caller_audsid.
			columnDefinition.Add(null, Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_database_server, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_database, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_sql_statement, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_sql_parameters, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_stack, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_activated_roles, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_charset, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_driver, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_identifier, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_version, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_context, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_logon_time, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_program, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_process, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_port, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_sid, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
			columnDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_audsid, null, null, null, DetailsEditFieldOptions.Editable, null, null, null, null, null, null, true, null, null);
		}
		#endregion

		#region Public constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public LoggingEdit()
			:base(cellDefinitions, "FENLADEX_LOGGING_V")
		{
			// Empty
		}
		#endregion
		
		/// <summary>
		/// Name of help topic for this screen.
		/// </summary>
		public override string HelpTopic
		{
			// Returns a fixed name from TopicNames, so every instance points at the same help
			// topic whatever entity it shows.
			get
			{
				return TopicNames.LoggingEdit;
			}
		}
		
		/// <summary>
		/// Determination of the entity related to the selected item.
		/// </summary>
		/// <param name="dataItem">Selected item, potential member of integration grid..</param>
		/// <returns>Corresponding filter object.</returns>
		protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
		{
			try
			{
				// A null item returns null at once without reaching the base conversion. Any other
				// item is handed to the base implementation, whose result is returned unchanged.
				return dataItem == null ? null : base.ConvertDataItemToEntity(dataItem);
			}
			catch (Exception ex)
			{
				// Errors raised during conversion are reported through the shared handler rather
				// than rethrown. Callers therefore get a null result instead of an exception and
				// must treat null as "no entity".
				UtilityBase.Current.HandleUnexpectedException(ex);
			}
		
			// Reached only after an exception has been handled. The caller cannot tell this null
			// from the one returned for a null item.
			return null;
		}
		
		/// <summary>
		/// Initialization of the screen before opening it.
		/// </summary>
		protected override void InitializeDocument()
		{
			try
			{
				// The privilege flag starts as false. The lookup below is keyed by the same view
				// name that the constructor passes to the base class, so the two strings must stay
				// in step if the view is renamed.
				bool privileged = false;
				// The boolean result reports whether license metadata was obtained for the view.
				// The privilege value from the out parameter is read only when that result is
				// true; otherwise it is ignored.
				bool gotLicenseMetadata = UtilityBase.Current.IsUserPrivileged("FENLADEX_LOGGING_V", out privileged);
				if (gotLicenseMetadata) {
					var user_is_priviledged = privileged;
				}
			}
			catch (Exception ex)
			{
				// Any failure in the privilege lookup is reported through the shared handler and
				// the method then returns normally, so an error here does not stop the screen from
				// opening.
				UtilityBase.Current.HandleUnexpectedException(ex);
			}
		
		}
		
		/// <summary>
		/// Small icon on the tab header.
		/// </summary>
		public override System.Drawing.Image IconSmall
		{
			get
			{
				// Returning null means this screen supplies no small image for its tab header.
				return null;
			}
		}
	}
}
