/*
 * Describes the columns a Crisp conversation record exposes by registering them one at a time on a
 * given ObjectDefinition through the inherited AddField helper. Each call pairs a snake_case
 * column name with a type name, a boolean flag and documentation text. Values nested in the JSON
 * record also get a dotted sourcePath. Nested properties become top-level columns whose names join
 * the path segments with underscores. The single method passes the same global state, execution
 * options and execution step into every call and does nothing else itself.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Crisp;

/// <summary>
/// Data provider for Crisp.
/// </summary>
public partial class CrispProvider : JsonProviderFromHttpBase
{
  /// <summary>
  /// Adds every conversation column to objectDefinition in the order listed. The first four
  /// arguments go unchanged to each AddField call, so the method keeps no state of its own, and
  /// calling it again would repeat the same sequence of AddField calls.
  /// </summary>
  private void DefineConversationFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
  {
    // Top-level identifiers come first and give no sourcePath, so only the column name is passed.
    // The boolean third argument is false for session_id and website_id but true for inbox_id and
    // people_id just below.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "session_id", "string", false, documentation: "Session identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "website_id", "string", false, documentation: "Website identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "inbox_id", "string", true, documentation: "Inbox identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "people_id", "string", true, documentation: "People identifier.");
    // state and status describe the same condition in two forms, a text value and an int32, and
    // both pass false for the boolean flag.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "state", "string", false, documentation: "Conversation state; one of pending, unresolved and resolved.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "status", "int32", false, documentation: "Conversation status (a numeric alias of the state; useful for sorting conversations).");
    // is_verified passes true for the boolean flag, while is_blocked on the next line passes
    // false, so two similar boolean columns differ in this flag.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "is_verified", "boolean", true, documentation: "Whether session is verified or not (user email ownership is authenticated).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "is_blocked", "boolean", false, documentation: "Whether session is blocked or not (block messages from visitor).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "availability", "string", false, documentation: "Visitor availability; one of online and offline.");
    // From here on, a dotted sourcePath points into a nested object, and the column name is that
    // path with dots replaced by underscores; for example "active.now" becomes active_now.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "active_now", "boolean", false, documentation: "Whether user is considered active right now or not.", sourcePath: "active.now");
    // Every datetime column in this method, six in all, passes DataFormat.DateTimeAsRfc3339 as its
    // format. No other column passes a format.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "active_last", "datetime", true, documentation: "Timestamp at which the user was last active.", format: DataFormat.DateTimeAsRfc3339, sourcePath: "active.last");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "last_message", "string", true, documentation: "Last message excerpt (from visitor).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_type", "string", true, documentation: "Preview message type.", sourcePath: "preview_message.type");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_from", "string", true, documentation: "Preview message sender; one of user and operator.", sourcePath: "preview_message.from");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_excerpt", "string", true, documentation: "Preview message excerpt.", sourcePath: "preview_message.excerpt");
    // The fingerprint is typed int64 rather than int32, unlike the unread counters and status.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_fingerprint", "int64", true, documentation: "Preview message fingerprint.", sourcePath: "preview_message.fingerprint");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "topic", "string", true, documentation: "Topic for conversation (based on messages).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "created_at", "datetime", false, format: DataFormat.DateTimeAsRfc3339, documentation: "Conversation creation timestamp.");
    // The update timestamp takes its column name from UpdatedAtFieldName instead of a literal, so
    // its name follows that member wherever it is defined. created_at, by contrast, uses a
    // literal.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, UpdatedAtFieldName, "datetime", false, format: DataFormat.DateTimeAsRfc3339, documentation: "Conversation update timestamp.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "waiting_since", "datetime", true, format: DataFormat.DateTimeAsRfc3339, documentation: "Conversation waiting since timestamp (if any).");
    // The compose block splits into an operator branch and a visitor branch. The operator branch
    // has three extra columns, from the nested user.user_id, user.nickname and user.avatar, which
    // the visitor branch lacks.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_type", "string", true, documentation: "Compose state type; one of start and stop.", sourcePath: "compose.operator.type");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_excerpt", "string", true, documentation: "Message excerpt for compose state.", sourcePath: "compose.operator.excerpt");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_timestamp", "datetime", true, format: DataFormat.DateTimeAsRfc3339, sourcePath: "compose.operator.timestamp", documentation: "Timestamp for compose state.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_user_user_id", "string", true, documentation: "Compose user identifier.", sourcePath: "compose.operator.user.user_id");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_user_nickname", "string", true, documentation: "Compose user nickname.", sourcePath: "compose.operator.user.nickname");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_user_avatar", "string", true, documentation: "Compose user avatar.", sourcePath: "compose.operator.user.avatar");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_automated", "boolean", true, documentation: "Whether compose is automated or not (ie. comes from a bot).", sourcePath: "compose.operator.automated");
    // Visitor compose columns mirror the operator ones with "operator" swapped for "visitor" in
    // both the column name and the sourcePath; for example compose.visitor.excerpt becomes
    // compose_visitor_excerpt.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_type", "string", true, documentation: "Compose state type; one of start and stop.", sourcePath: "compose.visitor.type");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_excerpt", "string", true, documentation: "Message excerpt for compose state.", sourcePath: "compose.visitor.excerpt");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_timestamp", "datetime", true, format: DataFormat.DateTimeAsRfc3339, sourcePath: "compose.visitor.timestamp", documentation: "Timestamp for compose state.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_automated", "boolean", true, documentation: "Whether compose is automated or not (ie. comes from a bot).", sourcePath: "compose.visitor.automated");
    // Both unread counters pass false for the boolean flag. Columns with false are session_id,
    // website_id, state, status, is_blocked, availability, active_now, created_at, the update
    // timestamp and these two counters.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "unread_operator", "int32", false, documentation: "Unread messages counter for operator.", sourcePath: "unread.operator");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "unread_visitor", "int32", false, documentation: "Unread messages counter for visitor.", sourcePath: "unread.visitor");
    // Only user_id is read from the assigned object, which gives one column for one nested value.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "assigned_user_id", "string", true, documentation: "Operator user identifier.", sourcePath: "assigned.user_id");
    // All meta columns below read from under the meta object, down to five levels deep, as in
    // meta.device.geolocation.coordinates.latitude.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_nickname", "string", true, documentation: "Visitor nickname.", sourcePath: "meta.nickname");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_email", "string", true, documentation: "Visitor email.", sourcePath: "meta.email");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_phone", "string", true, documentation: "Visitor phone.", sourcePath: "meta.phone");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_address", "string", true, documentation: "Visitor address.", sourcePath: "meta.address");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_subject", "string", true, documentation: "Subject for conversation (if any).", sourcePath: "meta.subject");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_origin", "string", true, documentation: "Conversation origin; chat, email or a URN of the channel used.", sourcePath: "meta.origin");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_ip", "string", true, documentation: "Visitor IP address.", sourcePath: "meta.ip");
    // isp and asn are two string columns under meta.connection. Their documentation says Crisp
    // derives both from the IP address registered as meta_ip just above.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_connection_isp", "string", true, documentation: "Name of the internet service provider, derived by Crisp from the IP address.", sourcePath: "meta.connection.isp");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_connection_asn", "string", true, documentation: "Autonomous system number, derived by Crisp from the IP address.", sourcePath: "meta.connection.asn");
    // meta.data is declared as a single string column whose documentation calls it JSON, so the
    // visitor data is not split into separate columns here.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_data", "string", true, documentation: "Visitor data as JSON.", sourcePath: "meta.data");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_avatar", "string", true, documentation: "Visitor avatar.", sourcePath: "meta.avatar");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_country", "string", true, documentation: "Country code.", sourcePath: "meta.device.geolocation.country");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_region", "string", true, documentation: "Region code.", sourcePath: "meta.device.geolocation.region");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_city", "string", true, documentation: "City name.", sourcePath: "meta.device.geolocation.city");
    // Latitude and longitude use the decimal type; they are the only decimal columns in this
    // method.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_coordinates_latitude", "decimal", true, documentation: "Latitude coordinate.", sourcePath: "meta.device.geolocation.coordinates.latitude");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_coordinates_longitude", "decimal", true, documentation: "Longitude coordinate.", sourcePath: "meta.device.geolocation.coordinates.longitude");
    // The os, engine and browser groups each read their values from their own object under
    // meta.device.system, and each has name and version columns.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_os_version", "string", true, documentation: "OS version.", sourcePath: "meta.device.system.os.version");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_os_name", "string", true, documentation: "OS name.", sourcePath: "meta.device.system.os.name");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_engine_version", "string", true, documentation: "Engine version.", sourcePath: "meta.device.system.engine.version");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_engine_name", "string", true, documentation: "Engine name.", sourcePath: "meta.device.system.engine.name");
    // The browser major version is typed string, not a number. Its documentation gives the example
    // that version 8.1 has a major of 8.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_browser_major", "string", true, documentation: "Browser major version (eg: version 8.1 has a major of 8).", sourcePath: "meta.device.system.browser.major");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_browser_version", "string", true, documentation: "Browser version.", sourcePath: "meta.device.system.browser.version");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_browser_name", "string", true, documentation: "Browser name.", sourcePath: "meta.device.system.browser.name");
    // The user agent sits directly under meta.device.system, one level above the os, engine and
    // browser values.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_useragent", "string", true, documentation: "Visitor user agent.", sourcePath: "meta.device.system.useragent");
    // The offset is an int32 count of minutes with its sign inverted. Negating -120 gives +120
    // minutes, that is two hours, so UTC+02:00; likewise 60 would stand for UTC-01:00.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_timezone", "int32", true, documentation: "Visitor device time zone offset in minutes relative to UTC, negated (-120 stands for UTC+02:00).", sourcePath: "meta.device.timezone");
  }
}
