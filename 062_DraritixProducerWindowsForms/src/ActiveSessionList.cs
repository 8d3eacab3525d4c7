/*
 * Lists active sessions in a grid, showing for each session its own recorded activity, the
 * database client that holds it, and three Oracle session ids. GetColumnDefinitions builds the
 * full set of 25 columns in display order, and GetDefaultFieldsStatic reads the field list back
 * from a new instance's ColumnDefinitions, so callers without an instance get the same fields.
 * Both form factories return null, so this list has no summary or add/edit form of its own. The
 * help topic and title are fixed strings, the title being read from the shared translations.
 */
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    // ---
    // Active Sessions helpa.
    //
    #region Helpa Active Sessions
    #region ActiveSessionListClass
    /// <summary>
    /// Summary description for ActiveSessionList.
    /// </summary>
    public class ActiveSessionList : ListBase<FenladexActiveSessionsRCollection, FenladexActiveSessionsREntity, FenladexActiveSessionsRFactory, FenladexActiveSessionsRFields, FenladexActiveSessionsRRelations, FenladexActiveSessionsREntityInformation>
    {
        /// <summary>
        /// Define column order and width here. This means there is no need to adapt matching resource files.
        /// </summary>
        protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
        {
            // A new collection is built on each call, so changes made to a returned collection
            // never reach later calls.
            DisplayColumnDefinitionCollection result = new DisplayColumnDefinitionCollection();

            // Every Add call passes the same owner, options, nulls, ColumnOptions.None and three
            // true flags, and differs only in the field and the "{res:…}" label key. A new column
            // can copy any block and change just those two values. The order of the calls is the
            // column order on screen.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_action_last,
                null,
                "{res:fenladex_last_action}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The duration column shows the asn_duration_in_hours field as stored; no conversion
            // to hours is done here.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_duration_in_hours,
                null,
                "{res:fenladex_duration_hours}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The logon code and the machine after it are fields the session records itself, not
            // the database client columns that follow later.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_logon_code,
                null,
                "{res:fenladex_logon_code}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_machine,
                null,
                "{res:fenladex_machine}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The first and last module columns sit side by side so both can be read together.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_module_first,
                null,
                "{res:fenladex_first_module}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_module_last,
                null,
                "{res:fenladex_last_module}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The last query and the last request URL come next, so the columns for the session's
            // most recent activity stay together.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_query_last,
                null,
                "{res:fenladex_last_query}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_request_url_last,
                null,
                "{res:fenladex_request_url}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The label key fenladex_active_session differs from the field name asn_sessionid.
            // Searching the resources for the field name alone will not find this column's text.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_sessionid,
                null,
                "{res:fenladex_active_session}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The first and last time columns follow the session id; the duration column above
            // holds a separate stored field, not a value worked out from these two.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_time_first,
                null,
                "{res:fenladex_time_first}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.asn_time_last,
                null,
                "{res:fenladex_time_last}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // From here the columns come from the db_ fields, which describe the database client
            // holding the session. Their label keys mostly use a "session_" prefix rather than the
            // field name.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_action,
                null,
                "{res:fenladex_session_action}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // Client identifier, machine, OS user, port, process, program and terminal run in
            // alphabetical field order, as do the asn_ columns above.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_identifier,
                null,
                "{res:fenladex_client_identifier}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_machine,
                null,
                "{res:fenladex_session_machine}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_osuser,
                null,
                "{res:fenladex_session_os_user}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The port column uses the key fenladex_port, without the "session_" prefix that the
            // other client columns use.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_port,
                null,
                "{res:fenladex_port}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_process,
                null,
                "{res:fenladex_session_process}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_program,
                null,
                "{res:fenladex_session_program}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_client_terminal,
                null,
                "{res:fenladex_terminal}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // db_module and db_status get the keys fenladex_session_module and
            // fenladex_session_state, so the status field is labelled by a "state" resource.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_module,
                null,
                "{res:fenladex_session_module}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_status,
                null,
                "{res:fenladex_session_state}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // db_username is the last of the db_ columns; the three Oracle columns follow, so all
            // 25 columns are added.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.db_username,
                null,
                "{res:fenladex_session_user_name}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            // The three oracle_…_ltst fields each get an "oracle_" label key, and they end the
            // column order.
            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.oracle_audsid_ltst,
                null,
                "{res:fenladex_oracle_audit_sessionid}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.oracle_session_serial_ltst,
                null,
                "{res:fenladex_oracle_session_serial}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);

            result.Add(
                ownerClass,
                executionOptionsClass,
                FenladexActiveSessionsRFields.Current.oracle_sessionid_ltst,
                null,
                "{res:fenladex_oracle_sessionid}",
                null,
                null,
                ColumnOptions.None,
                null,
                null,
                true,
                true,
                true,
                null);
            // The caller receives the filled collection; nothing here caches it.
            return result;
        }

        /// <summary>
        /// Gets the common columns needed for each demand.
        /// </summary>
        public override DatabaseColumnList GetDefaultFields()
        {
            // Delegates to the static version, so instance and static callers get field lists
            // built the same way.
            return GetDefaultFieldsStatic();
        }

        /// <summary>
        /// Gets the common columns needed for each demand.
        /// </summary>
        public static DatabaseColumnList GetDefaultFieldsStatic()
        {
            // A throwaway instance is created only so its column definitions can be read. Building
            // a list control just to get the field list also runs its constructor each time.
            ActiveSessionList asl = new ActiveSessionList();

            // GetFields turns the instance's column definitions into the list of database columns
            // to fetch.
            DatabaseColumnList result = asl.ColumnDefinitions.GetFields();

            return result;
        }

        /// <summary>
        /// Gets the help topic for this control. Implement in a derived class.
        /// </summary>
        /// <value>The help topic for the tab.</value>
        public override string HelpTopic
        {
            get
            {
                // This topic key ties the list to its help page; renaming it breaks that link.
                return "fenladex_producer_active_session_list";
            }
        }

        /// <summary>
        /// Creates the correct summary form.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Returning null means there is no summary form for this list.
            return null;
        }

        /// <summary>
        /// Creates the correct add/edit form.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Returning null means there is no add/edit form for this list.
            return null;
        }

        /// <summary>
        /// Title for the list.
        /// </summary>
        public override string BaseTitle
        {
            get
            {
                // Read on each get, so the title follows the current translations in the data
                // context.
                return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_active_sessions;
            }
        }

        #endregion
        #endregion
    }
}
