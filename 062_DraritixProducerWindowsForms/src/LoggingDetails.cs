/*
 * Describes the details layout for the logging view. The GetCellDefinitions override builds a new
 * cell definition collection, takes one column from its default group and adds logging fields to
 * it in a fixed sequence. Code comments divide that sequence into logging, end user, caller,
 * server, SQL and detailed fields. Three of the Add calls pass null instead of a field, together
 * with a translated text, and they sit before the end user, caller and server fields. HelpTopic
 * returns a fixed key for context-sensitive help.
 */
using Draritix.Data.Windows.Client;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// This class represents the Details for the FenladexLoggingV view.
    /// </summary>
    public class LoggingDetails : DetailsBase<FenladexLoggingVCollection, FenladexLoggingVEntity, FenladexLoggingVFactory, FenladexLoggingVFields, FenladexLoggingVRelations, FenladexLoggingVEntityInformation>
    {
        #region Builders

        #endregion

        #region CellDefinitions

        /// <summary>
        /// Gets the cell definitions.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            // The collection is created with the inherited owner and execution-options fields, and
            // every column and cell added below receives that same pair, so all definitions built
            // here share one context.
            DetailsCellDefinitionCollection cellDefinitions = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

            {
                // Only one column is taken from the default group, and every field in this method
                // is added to it. The section comments that follow group the calls only in the
                // source, not into separate columns or groups.
                DetailsColumnDefinition column = cellDefinitions.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);
                // Logging
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_seq);
                // Each field is read from the shared FenladexLoggingVFields.Current instance, so
                // no fields object is created per call.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_date_created);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_lvl);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_forwarded_flag);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_acknowledged_flag);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_last_nk);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_message_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_ref_key);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_ref_table);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_txt);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_site);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_license_code);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_license_key_identifier);

                // End User

                column.Add(this.ownerClass, this.executionOptionsClass, null, DataContext.Current.Translations.fenladex_end_user_device);
                // The preceding Add passes null where a field normally goes, plus a text from
                // DataContext.Current.Translations, so that entry is bound to no field. The end
                // user fields added after it follow it in the same column.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_os_user);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_machine);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_ip_address_external);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_ip_address_internal);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_module);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_window_title);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_action);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_gui_context);

                // Caller

                column.Add(this.ownerClass, this.executionOptionsClass, null, DataContext.Current.Translations.fenladex_application_server);
                // The same pattern applies here: a null-field entry carrying the application
                // server translation is added just before these caller fields.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_user);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_os_user);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_appl_user);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_machine);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_module);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_action);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_client_info);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_context);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_appl_partition);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_event);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_language);

                // Server

                column.Add(this.ownerClass, this.executionOptionsClass, null, DataContext.Current.Translations.fenladex_database_server);
                // The database server translation entry precedes only this one field. The SQL
                // fields then continue without a null-field entry of their own.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_database);

                // Sql

                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_sql_statement);
                // The SQL and detailed sections have no null-field entry before them, so their
                // fields follow straight after the previous section's fields in the same column.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_sql_parameters);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_stack);

                // Detailed

                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_activated_roles);
                // The detailed section adds caller client and session fields to the same single
                // column as all the earlier sections. Moving any of these calls changes the order
                // in which fields are registered.
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_client_charset);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_client_driver);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_client_identifier);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_client_version);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_context);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_logon_time);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_program);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_process);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_port);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_sid);
                column.Add(this.ownerClass, this.executionOptionsClass, FenladexLoggingVFields.Current.lgg_caller_audsid);
            }

            // The method creates a new collection on each call and keeps no reference to it, so
            // each caller receives a freshly built set of definitions.
            return cellDefinitions;
        }

        #endregion

        #region HelpTopic

        /// <summary>
        /// Returns a string identifying the help topic for this form, which can be used to generate
        /// context-sensitive help.
        /// </summary>
        public override string HelpTopic => "fenladex_producer_logging_details";

        #endregion
    }
}
