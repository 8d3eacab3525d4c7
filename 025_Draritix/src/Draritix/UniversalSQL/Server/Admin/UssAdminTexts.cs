/*
 * Maps every text shown on the Universal SQL Server admin pages to a fixed lookup key by wrapping
 * that key in a SiteText field. Pages can reference a field such as UssAdminTexts.Sessions instead
 * of a raw key string, so a typo in a key name fails at compile time rather than showing missing
 * text. The class keeps no state beyond these fields, and no call order is needed. Bare labels
 * come first, then "_help" and "_lead" keys that give the longer texts for those labels, then a
 * block for the identity provider settings.
 */
using Draritix.Web.Core.Site;

namespace Draritix.UniversalSQL.Server.Admin;

/// <summary>
/// Texts for the Universal SQL Server admin pages.
/// </summary>
public static class UssAdminTexts
{
  /// <summary>
  /// Each field wraps one lookup key, and the key string is what ties the field to its stored
  /// translations. A field can be renamed freely, but editing the string loses every existing
  /// translation for it. Every key here starts with the same "fenladex_uss_adm_" prefix and is unique
  /// within the class. Two fields sharing a key would show the same text on every page. These are
  /// static readonly rather than const, so they are created once when the class is first used and
  /// cannot appear where a compile-time constant is required.
  /// </summary>
  public static readonly SiteText Admin = new("fenladex_uss_adm_admin");
  public static readonly SiteText ReadOnly = new("fenladex_uss_adm_read_only");
  /// <summary>
  /// ThisNodePar1 and ThisNodeCard further down hold different keys, so changing the text behind
  /// one does not change the other.
  /// </summary>
  public static readonly SiteText ThisNodePar1 = new("fenladex_uss_adm_this_node_par1");
  public static readonly SiteText NoDatabase = new("fenladex_uss_adm_no_database");
  public static readonly SiteText ShowAsTable = new("fenladex_uss_adm_show_as_table");
  public static readonly SiteText NoData = new("fenladex_uss_adm_no_data");
  public static readonly SiteText Dashboard = new("fenladex_uss_adm_dashboard");
  public static readonly SiteText Activity = new("fenladex_uss_adm_activity");
  public static readonly SiteText Clients = new("fenladex_uss_adm_clients");
  public static readonly SiteText DataContexts = new("fenladex_uss_adm_data_contexts");
  public static readonly SiteText Events = new("fenladex_uss_adm_events");
  public static readonly SiteText Trace = new("fenladex_uss_adm_trace");
  public static readonly SiteText Configuration = new("fenladex_uss_adm_configuration");
  public static readonly SiteText DataSincePar1 = new("fenladex_uss_adm_data_since_par1");
  public static readonly SiteText HeldSince = new("fenladex_uss_adm_held_since");
  public static readonly SiteText StartOfProcess = new("fenladex_uss_adm_start_of_process");
  public static readonly SiteText AllRight = new("fenladex_uss_adm_all_right");
  public static readonly SiteText Look = new("fenladex_uss_adm_look");
  public static readonly SiteText Late = new("fenladex_uss_adm_late");
  public static readonly SiteText Other = new("fenladex_uss_adm_other");
  /// <summary>
  /// HowBusy, Problems and Capacity each have a partner key with "_lead" appended (HowBusyLead,
  /// ProblemsLead, CapacityLead). A heading change that should also reword its lead text means
  /// editing both keys' translations.
  /// </summary>
  public static readonly SiteText HowBusy = new("fenladex_uss_adm_how_busy");
  public static readonly SiteText Problems = new("fenladex_uss_adm_problems");
  public static readonly SiteText Capacity = new("fenladex_uss_adm_capacity");
  /// <summary>
  /// ConnectionsOpened, ConnectionsOpen, OpenConnections and Connections are four separate keys,
  /// each with its own stored text. Choosing the wrong field shows a different label rather than
  /// causing an error, so check the key, not just the field name, when picking one.
  /// </summary>
  public static readonly SiteText ConnectionsOpened = new("fenladex_uss_adm_connections_opened");
  public static readonly SiteText Statements = new("fenladex_uss_adm_statements");
  public static readonly SiteText StatementsFailed = new("fenladex_uss_adm_statements_failed");
  public static readonly SiteText LogonsRefused = new("fenladex_uss_adm_logons_refused");
  public static readonly SiteText RowsSent = new("fenladex_uss_adm_rows_sent");
  public static readonly SiteText StatementP95 = new("fenladex_uss_adm_statement_p95");
  public static readonly SiteText OpenNowPar1 = new("fenladex_uss_adm_open_now_par1");
  /// <summary>
  /// The field name and the key do not share a stem here; lookup goes by
  /// "fenladex_uss_adm_cloud_api_calls". Searching the translation store for the field name will
  /// not find it. DataGuardCallsHelp below follows the key's wording, so label and help stay paired
  /// by key.
  /// </summary>
  public static readonly SiteText DataGuardCalls = new("fenladex_uss_adm_cloud_api_calls");
  /// <summary>
  /// ConnectionsByTool and ByTool further down are distinct keys, and each has its own "_help"
  /// partner.
  /// </summary>
  public static readonly SiteText ConnectionsByTool = new("fenladex_uss_adm_connections_by_tool");
  public static readonly SiteText StatementsAndFailed = new("fenladex_uss_adm_statements_and_failed");
  public static readonly SiteText FailedPercent = new("fenladex_uss_adm_failed_percent");
  public static readonly SiteText TdsErrors = new("fenladex_uss_adm_tds_errors");
  public static readonly SiteText TopMessageCodes = new("fenladex_uss_adm_top_message_codes");
  public static readonly SiteText StatementDuration = new("fenladex_uss_adm_statement_duration");
  public static readonly SiteText BytesInOut = new("fenladex_uss_adm_bytes_in_out");
  public static readonly SiteText Received = new("fenladex_uss_adm_received");
  public static readonly SiteText Sent = new("fenladex_uss_adm_sent");
  public static readonly SiteText DataContextsOpen = new("fenladex_uss_adm_data_contexts_open");
  public static readonly SiteText ThisNodeCard = new("fenladex_uss_adm_this_node_card");
  public static readonly SiteText State = new("fenladex_uss_adm_state");
  public static readonly SiteText Serving = new("fenladex_uss_adm_serving");
  public static readonly SiteText Draining = new("fenladex_uss_adm_draining");
  public static readonly SiteText Version = new("fenladex_uss_adm_version");
  public static readonly SiteText Mode = new("fenladex_uss_adm_mode");
  public static readonly SiteText Started = new("fenladex_uss_adm_started");
  public static readonly SiteText Memory = new("fenladex_uss_adm_memory");
  public static readonly SiteText Threads = new("fenladex_uss_adm_threads");
  public static readonly SiteText GarbageCollections = new("fenladex_uss_adm_garbage_collections");
  public static readonly SiteText TdsPort = new("fenladex_uss_adm_tds_port");
  public static readonly SiteText ConnectionsOpen = new("fenladex_uss_adm_connections_open");
  public static readonly SiteText ConnectionTasks = new("fenladex_uss_adm_connection_tasks");
  public static readonly SiteText Sessions = new("fenladex_uss_adm_sessions");
  public static readonly SiteText OpenConnections = new("fenladex_uss_adm_open_connections");
  public static readonly SiteText RunningStatements = new("fenladex_uss_adm_running_statements");
  /// <summary>
  /// Id through Rows are column labels, and most of them have a matching help key later in the
  /// class (IdHelp, UserHelp, ToolHelp and so on). Statements and Rows are exceptions because their
  /// help keys are context-specific.
  /// </summary>
  public static readonly SiteText Id = new("fenladex_uss_adm_id");
  public static readonly SiteText User = new("fenladex_uss_adm_user");
  public static readonly SiteText Tool = new("fenladex_uss_adm_tool");
  public static readonly SiteText Database = new("fenladex_uss_adm_database");
  public static readonly SiteText Tds = new("fenladex_uss_adm_tds");
  public static readonly SiteText Tls = new("fenladex_uss_adm_tls");
  public static readonly SiteText Age = new("fenladex_uss_adm_age");
  public static readonly SiteText Idle = new("fenladex_uss_adm_idle");
  /// <summary>
  /// Rows has no "rows_help" key. Its help texts are ConnectionRowsHelp and StatementRowsHelp, so
  /// the help for a column cannot be derived by appending "_help" to the label key.
  /// </summary>
  public static readonly SiteText Rows = new("fenladex_uss_adm_rows");
  public static readonly SiteText Statement = new("fenladex_uss_adm_statement");
  public static readonly SiteText Running = new("fenladex_uss_adm_running");
  public static readonly SiteText Connection = new("fenladex_uss_adm_connection");
  public static readonly SiteText ConnectionUnknown = new("fenladex_uss_adm_connection_unknown");
  public static readonly SiteText ClientAddress = new("fenladex_uss_adm_client_address");
  public static readonly SiteText Application = new("fenladex_uss_adm_application");
  public static readonly SiteText Library = new("fenladex_uss_adm_library");
  public static readonly SiteText ClientHost = new("fenladex_uss_adm_client_host");
  public static readonly SiteText PacketSize = new("fenladex_uss_adm_packet_size");
  public static readonly SiteText Phase = new("fenladex_uss_adm_phase");
  public static readonly SiteText CurrentOperation = new("fenladex_uss_adm_current_operation");
  public static readonly SiteText Cancellations = new("fenladex_uss_adm_cancellations");
  public static readonly SiteText DataContext = new("fenladex_uss_adm_data_context");
  /// <summary>
  /// Errors has no help key of its own. The errors table is introduced by ConnectionErrorsLead, and
  /// its columns use ErrorStartHelp, ErrorNumberHelp and ErrorTextHelp.
  /// </summary>
  public static readonly SiteText Errors = new("fenladex_uss_adm_errors");
  public static readonly SiteText StartUtc = new("fenladex_uss_adm_start_utc");
  public static readonly SiteText Duration = new("fenladex_uss_adm_duration");
  public static readonly SiteText Number = new("fenladex_uss_adm_number");
  public static readonly SiteText Text = new("fenladex_uss_adm_text");
  public static readonly SiteText DroppedPar2 = new("fenladex_uss_adm_dropped_par2");
  public static readonly SiteText Key = new("fenladex_uss_adm_key");
  public static readonly SiteText LastUsed = new("fenladex_uss_adm_last_used");
  public static readonly SiteText ClosesIn = new("fenladex_uss_adm_closes_in");
  public static readonly SiteText Transaction = new("fenladex_uss_adm_transaction");
  public static readonly SiteText InUse = new("fenladex_uss_adm_in_use");
  /// <summary>
  /// Busy is the only label in the Key to Metadata group without a help key. Adding help for it
  /// means adding a new field with a new unique key.
  /// </summary>
  public static readonly SiteText Busy = new("fenladex_uss_adm_busy");
  public static readonly SiteText Metadata = new("fenladex_uss_adm_metadata");
  public static readonly SiteText Expires = new("fenladex_uss_adm_expires");
  public static readonly SiteText RequestsActive = new("fenladex_uss_adm_requests_active");
  public static readonly SiteText RequestsTotal = new("fenladex_uss_adm_requests_total");
  public static readonly SiteText Variables = new("fenladex_uss_adm_variables");
  public static readonly SiteText WithTransaction = new("fenladex_uss_adm_with_transaction");
  public static readonly SiteText ClosingSoon = new("fenladex_uss_adm_closing_soon");
  public static readonly SiteText SessionsInUse = new("fenladex_uss_adm_sessions_in_use");
  public static readonly SiteText DataContextsOfNode = new("fenladex_uss_adm_data_contexts_of_node");
  public static readonly SiteText SessionsOfNode = new("fenladex_uss_adm_sessions_of_node");
  /// <summary>
  /// Yes and No use the same class prefix as every other key here, so their stored translations are
  /// separate entries from any other yes or no text keyed outside this prefix.
  /// </summary>
  public static readonly SiteText Yes = new("fenladex_uss_adm_yes");
  public static readonly SiteText No = new("fenladex_uss_adm_no");
  /// <summary>
  /// ByTool and ByProtocol pair with ByToolHelp and ByProtocolHelp further down. LoginOnly, FullTls
  /// and NoTls are bare labels with no help keys.
  /// </summary>
  public static readonly SiteText ByTool = new("fenladex_uss_adm_by_tool");
  public static readonly SiteText ByProtocol = new("fenladex_uss_adm_by_protocol");
  public static readonly SiteText LoginOnly = new("fenladex_uss_adm_login_only");
  public static readonly SiteText FullTls = new("fenladex_uss_adm_full_tls");
  public static readonly SiteText NoTls = new("fenladex_uss_adm_no_tls");
  public static readonly SiteText Libraries = new("fenladex_uss_adm_libraries");
  public static readonly SiteText Unrecognised = new("fenladex_uss_adm_unrecognised");
  /// <summary>
  /// Example pairs with ExampleHelp, which is declared further down among the Unrecognised help
  /// keys.
  /// </summary>
  public static readonly SiteText Example = new("fenladex_uss_adm_example");
  public static readonly SiteText Connections = new("fenladex_uss_adm_connections");
  public static readonly SiteText Count = new("fenladex_uss_adm_count");
  public static readonly SiteText LastUtc = new("fenladex_uss_adm_last_utc");
  public static readonly SiteText Server = new("fenladex_uss_adm_server");
  public static readonly SiteText Statistics = new("fenladex_uss_adm_statistics");
  public static readonly SiteText Licence = new("fenladex_uss_adm_licence");
  public static readonly SiteText TdsTrace = new("fenladex_uss_adm_tds_trace");
  public static readonly SiteText Monitor = new("fenladex_uss_adm_monitor");
  public static readonly SiteText AdminPages = new("fenladex_uss_adm_admin_pages");
  public static readonly SiteText SignInAt = new("fenladex_uss_adm_sign_in_at");
  public static readonly SiteText DraritixPoolFixed = new("fenladex_uss_adm_draritix_pool_fixed");
  public static readonly SiteText Code = new("fenladex_uss_adm_code");
  /// <summary>
  /// From here on, most fields are the label key with "_help" or "_lead" appended. Declaration
  /// order has no effect on lookup, because each initializer only wraps its own key, so entries can
  /// be regrouped without changing any page's text.
  /// </summary>
  public static readonly SiteText HeldSinceHelp = new("fenladex_uss_adm_held_since_help");
  public static readonly SiteText ConnectionsOpenedHelp = new("fenladex_uss_adm_connections_opened_help");
  public static readonly SiteText StatementsHelp = new("fenladex_uss_adm_statements_help");
  public static readonly SiteText StatementsFailedHelp = new("fenladex_uss_adm_statements_failed_help");
  public static readonly SiteText LogonsRefusedHelp = new("fenladex_uss_adm_logons_refused_help");
  public static readonly SiteText RowsSentHelp = new("fenladex_uss_adm_rows_sent_help");
  public static readonly SiteText StatementP95Help = new("fenladex_uss_adm_statement_p95_help");
  public static readonly SiteText DataGuardCallsHelp = new("fenladex_uss_adm_cloud_api_calls_help");
  /// <summary>
  /// Most "_lead" keys extend a section label's key, for example "fenladex_uss_adm_how_busy"
  /// becomes "fenladex_uss_adm_how_busy_lead". ConnectionStatementsLead and ConnectionErrorsLead
  /// have no label with the same stem in this class.
  /// </summary>
  public static readonly SiteText HowBusyLead = new("fenladex_uss_adm_how_busy_lead");
  public static readonly SiteText ConnectionsByToolHelp = new("fenladex_uss_adm_connections_by_tool_help");
  public static readonly SiteText StatementsAndFailedHelp = new("fenladex_uss_adm_statements_and_failed_help");
  public static readonly SiteText ProblemsLead = new("fenladex_uss_adm_problems_lead");
  public static readonly SiteText TdsErrorsHelp = new("fenladex_uss_adm_tds_errors_help");
  public static readonly SiteText TopMessageCodesHelp = new("fenladex_uss_adm_top_message_codes_help");
  /// <summary>
  /// These four message help keys have no label here that shares their "message_" stem. A page
  /// pairs each one with its column heading directly, not by matching key names.
  /// </summary>
  public static readonly SiteText MessageCodeHelp = new("fenladex_uss_adm_message_code_help");
  public static readonly SiteText MessageLevelHelp = new("fenladex_uss_adm_message_level_help");
  public static readonly SiteText MessageCountHelp = new("fenladex_uss_adm_message_count_help");
  public static readonly SiteText MessageLastHelp = new("fenladex_uss_adm_message_last_help");
  public static readonly SiteText CapacityLead = new("fenladex_uss_adm_capacity_lead");
  public static readonly SiteText StatementDurationHelp = new("fenladex_uss_adm_statement_duration_help");
  public static readonly SiteText BytesInOutHelp = new("fenladex_uss_adm_bytes_in_out_help");
  /// <summary>
  /// NodeNameHelp has no "node_name" label key here. ServerModeHelp and ConnectionModeHelp further
  /// down both describe the single Mode label in different contexts, so Mode has two help texts.
  /// </summary>
  public static readonly SiteText NodeNameHelp = new("fenladex_uss_adm_node_name_help");
  public static readonly SiteText StateHelp = new("fenladex_uss_adm_state_help");
  public static readonly SiteText VersionHelp = new("fenladex_uss_adm_version_help");
  public static readonly SiteText ServerModeHelp = new("fenladex_uss_adm_server_mode_help");
  public static readonly SiteText StartedHelp = new("fenladex_uss_adm_started_help");
  public static readonly SiteText GarbageCollectionsHelp = new("fenladex_uss_adm_garbage_collections_help");
  public static readonly SiteText ThreadsHelp = new("fenladex_uss_adm_threads_help");
  public static readonly SiteText TdsPortHelp = new("fenladex_uss_adm_tds_port_help");
  public static readonly SiteText ConnectionsOpenHelp = new("fenladex_uss_adm_connections_open_help");
  public static readonly SiteText ConnectionTasksHelp = new("fenladex_uss_adm_connection_tasks_help");
  public static readonly SiteText SessionsHelp = new("fenladex_uss_adm_sessions_help");
  /// <summary>
  /// OpenConnectionsLead extends the OpenConnections label key, not ConnectionsOpen or
  /// ConnectionsOpened, which have their own "_help" keys.
  /// </summary>
  public static readonly SiteText OpenConnectionsLead = new("fenladex_uss_adm_open_connections_lead");
  public static readonly SiteText IdHelp = new("fenladex_uss_adm_id_help");
  public static readonly SiteText UserHelp = new("fenladex_uss_adm_user_help");
  public static readonly SiteText ToolHelp = new("fenladex_uss_adm_tool_help");
  public static readonly SiteText DatabaseHelp = new("fenladex_uss_adm_database_help");
  public static readonly SiteText TdsHelp = new("fenladex_uss_adm_tds_help");
  public static readonly SiteText TlsHelp = new("fenladex_uss_adm_tls_help");
  public static readonly SiteText ConnectionModeHelp = new("fenladex_uss_adm_connection_mode_help");
  /// <summary>
  /// The Age label has two help texts: AgeHelp here and ConnectionAgeHelp further down. Editing one
  /// leaves the other unchanged.
  /// </summary>
  public static readonly SiteText AgeHelp = new("fenladex_uss_adm_age_help");
  public static readonly SiteText IdleHelp = new("fenladex_uss_adm_idle_help");
  /// <summary>
  /// ConnectionStatementsHelp is separate from StatementsHelp declared earlier. The Statements
  /// label therefore has two help texts depending on where it appears.
  /// </summary>
  public static readonly SiteText ConnectionStatementsHelp = new("fenladex_uss_adm_connection_statements_help");
  public static readonly SiteText ConnectionRowsHelp = new("fenladex_uss_adm_connection_rows_help");
  /// <summary>
  /// RunningStatementsLead extends the RunningStatements label key. RunningHelp and
  /// StatementTextHelp are the help keys for the Running label and for statement text, which has no
  /// label key of its own here.
  /// </summary>
  public static readonly SiteText RunningStatementsLead = new("fenladex_uss_adm_running_statements_lead");
  public static readonly SiteText RunningHelp = new("fenladex_uss_adm_running_help");
  public static readonly SiteText StatementTextHelp = new("fenladex_uss_adm_statement_text_help");
  public static readonly SiteText ConnectionLead = new("fenladex_uss_adm_connection_lead");
  public static readonly SiteText ClientAddressHelp = new("fenladex_uss_adm_client_address_help");
  /// <summary>
  /// ClientAddress has two help keys: ClientAddressHelp and ClientAddressColumnHelp. Their key
  /// strings differ only by "_column", so they are stored and translated separately.
  /// </summary>
  public static readonly SiteText ClientAddressColumnHelp = new("fenladex_uss_adm_client_address_column_help");
  public static readonly SiteText ApplicationHelp = new("fenladex_uss_adm_application_help");
  public static readonly SiteText LibraryHelp = new("fenladex_uss_adm_library_help");
  public static readonly SiteText ClientHostHelp = new("fenladex_uss_adm_client_host_help");
  /// <summary>
  /// TdsPacketHelp and TlsProtocolHelp do not share a stem with any label key in this class, such
  /// as PacketSize. A page links them to their headings directly.
  /// </summary>
  public static readonly SiteText TdsPacketHelp = new("fenladex_uss_adm_tds_packet_help");
  public static readonly SiteText TlsProtocolHelp = new("fenladex_uss_adm_tls_protocol_help");
  public static readonly SiteText PhaseHelp = new("fenladex_uss_adm_phase_help");
  public static readonly SiteText CurrentOperationHelp = new("fenladex_uss_adm_current_operation_help");
  public static readonly SiteText ConnectionAgeHelp = new("fenladex_uss_adm_connection_age_help");
  public static readonly SiteText CancellationsHelp = new("fenladex_uss_adm_cancellations_help");
  public static readonly SiteText DataContextHelp = new("fenladex_uss_adm_data_context_help");
  public static readonly SiteText ConnectionStatementsLead = new("fenladex_uss_adm_connection_statements_lead");
  public static readonly SiteText StatementStartHelp = new("fenladex_uss_adm_statement_start_help");
  /// <summary>
  /// StatementDurationOneHelp is distinct from StatementDurationHelp declared earlier. The
  /// StatementDuration label therefore has two help texts.
  /// </summary>
  public static readonly SiteText StatementDurationOneHelp = new("fenladex_uss_adm_statement_duration_one_help");
  public static readonly SiteText StatementRowsHelp = new("fenladex_uss_adm_statement_rows_help");
  public static readonly SiteText ConnectionErrorsLead = new("fenladex_uss_adm_connection_errors_lead");
  public static readonly SiteText ErrorStartHelp = new("fenladex_uss_adm_error_start_help");
  public static readonly SiteText ErrorNumberHelp = new("fenladex_uss_adm_error_number_help");
  public static readonly SiteText ErrorTextHelp = new("fenladex_uss_adm_error_text_help");
  /// <summary>
  /// ByToolHelp and ByProtocolHelp complete the pairs for the ByTool and ByProtocol labels.
  /// LibrariesLead extends the Libraries label key, and ClientConnectionsHelp has no label key with
  /// its stem here.
  /// </summary>
  public static readonly SiteText ByToolHelp = new("fenladex_uss_adm_by_tool_help");
  public static readonly SiteText ByProtocolHelp = new("fenladex_uss_adm_by_protocol_help");
  public static readonly SiteText LibrariesLead = new("fenladex_uss_adm_libraries_lead");
  public static readonly SiteText ClientConnectionsHelp = new("fenladex_uss_adm_client_connections_help");
  /// <summary>
  /// UnrecognisedLead extends the Unrecognised label key. The three help keys after it use an
  /// "unrecognised_" stem rather than extending label keys.
  /// </summary>
  public static readonly SiteText UnrecognisedLead = new("fenladex_uss_adm_unrecognised_lead");
  public static readonly SiteText UnrecognisedToolHelp = new("fenladex_uss_adm_unrecognised_tool_help");
  public static readonly SiteText UnrecognisedCountHelp = new("fenladex_uss_adm_unrecognised_count_help");
  public static readonly SiteText UnrecognisedLastHelp = new("fenladex_uss_adm_unrecognised_last_help");
  public static readonly SiteText ExampleHelp = new("fenladex_uss_adm_example_help");
  /// <summary>
  /// These four help keys follow the plain label plus "_help" pattern for DataContextsOpen,
  /// WithTransaction, ClosingSoon and SessionsInUse.
  /// </summary>
  public static readonly SiteText DataContextsOpenHelp = new("fenladex_uss_adm_data_contexts_open_help");
  public static readonly SiteText WithTransactionHelp = new("fenladex_uss_adm_with_transaction_help");
  public static readonly SiteText ClosingSoonHelp = new("fenladex_uss_adm_closing_soon_help");
  public static readonly SiteText SessionsInUseHelp = new("fenladex_uss_adm_sessions_in_use_help");
  public static readonly SiteText DataContextsOfNodeLead = new("fenladex_uss_adm_data_contexts_of_node_lead");
  /// <summary>
  /// KeyHelp through MetadataHelp follow the label plus "_help" pattern for Key, LastUsed,
  /// ClosesIn, Transaction, InUse and Metadata.
  /// </summary>
  public static readonly SiteText KeyHelp = new("fenladex_uss_adm_key_help");
  public static readonly SiteText LastUsedHelp = new("fenladex_uss_adm_last_used_help");
  public static readonly SiteText ClosesInHelp = new("fenladex_uss_adm_closes_in_help");
  public static readonly SiteText TransactionHelp = new("fenladex_uss_adm_transaction_help");
  public static readonly SiteText InUseHelp = new("fenladex_uss_adm_in_use_help");
  public static readonly SiteText MetadataHelp = new("fenladex_uss_adm_metadata_help");
  public static readonly SiteText SessionsOfNodeLead = new("fenladex_uss_adm_sessions_of_node_lead");
  /// <summary>
  /// Session help keys carry a "session_" stem, so the User label has both UserHelp and
  /// SessionUserHelp. The same split applies to InUse, Started and the other session columns.
  /// </summary>
  public static readonly SiteText SessionUserHelp = new("fenladex_uss_adm_session_user_help");
  public static readonly SiteText SessionInUseHelp = new("fenladex_uss_adm_session_in_use_help");
  public static readonly SiteText SessionStartedHelp = new("fenladex_uss_adm_session_started_help");
  public static readonly SiteText SessionExpiresHelp = new("fenladex_uss_adm_session_expires_help");
  public static readonly SiteText SessionAddressHelp = new("fenladex_uss_adm_session_address_help");
  /// <summary>
  /// ServerName is the only bare label in this block. It is paired with SessionServerNameHelp, not
  /// with a "server_name_help" key.
  /// </summary>
  public static readonly SiteText ServerName = new("fenladex_uss_adm_server_name");
  public static readonly SiteText SessionServerNameHelp = new("fenladex_uss_adm_session_server_name_help");
  public static readonly SiteText SessionRequestsActiveHelp = new("fenladex_uss_adm_session_requests_active_help");
  public static readonly SiteText SessionRequestsTotalHelp = new("fenladex_uss_adm_session_requests_total_help");
  public static readonly SiteText SessionVariablesHelp = new("fenladex_uss_adm_session_variables_help");

  /// <summary>
  /// The identity provider keys follow the same label and "_help" pattern as the rest of the class.
  /// AwsCognito and DraritixConnect have no help key; they are option names, and ProviderHelp
  /// explains the choice between them.
  /// </summary>
  public static readonly SiteText IdentityProvider = new("fenladex_uss_adm_identity_provider");
  /// <summary>
  /// IdentityProvider has two help keys: IdentityProviderHelp and IdentityProviderStateHelp. Each
  /// is keyed and translated on its own.
  /// </summary>
  public static readonly SiteText IdentityProviderHelp = new("fenladex_uss_adm_identity_provider_help");
  public static readonly SiteText IdentityProviderStateHelp = new("fenladex_uss_adm_identity_provider_state_help");
  public static readonly SiteText Provider = new("fenladex_uss_adm_provider");
  public static readonly SiteText ProviderHelp = new("fenladex_uss_adm_provider_help");
  public static readonly SiteText AwsCognito = new("fenladex_uss_adm_aws_cognito");
  public static readonly SiteText DraritixConnect = new("fenladex_uss_adm_draritix_connect");
  /// <summary>
  /// AppClient and MetadataAddress each follow the plain label plus "_help" pattern.
  /// </summary>
  public static readonly SiteText AppClient = new("fenladex_uss_adm_app_client");
  public static readonly SiteText AppClientHelp = new("fenladex_uss_adm_app_client_help");
  /// <summary>
  /// MetadataAddress and Metadata are different keys. Their help keys, MetadataAddressHelp and
  /// MetadataHelp, are separate too, so changing one pair does not affect the other.
  /// </summary>
  public static readonly SiteText MetadataAddress = new("fenladex_uss_adm_metadata_address");
  public static readonly SiteText MetadataAddressHelp = new("fenladex_uss_adm_metadata_address_help");
}
