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
  /// Registers the conversation columns on objectDefinition, in the order the AddField calls run.
  /// The third positional argument after the type marks whether the column may be null: ids, state,
  /// status, blocked flag, availability, active flag, creation and update timestamps and the unread
  /// counters are declared non-nullable, everything else nullable.
  /// </summary>
  private void DefineConversationFields(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition)
  {
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "session_id", "string", false, part: null, descriptionN: "Session identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "website_id", "string", false, part: null, descriptionN: "Website identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "inbox_id", "string", true, part: null, descriptionN: "Inbox identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "people_id", "string", true, part: null, descriptionN: "People identifier.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "state", "string", false, part: null, descriptionN: "Conversation state; one of pending, unresolved and resolved.");
    // Declared as int32 beside the textual state so callers can sort by it; it carries the same
    // information as state, so the two should be changed together.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "status", "int32", false, part: null, descriptionN: "Conversation status (a numeric alias of the state; useful for sorting conversations).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "is_verified", "boolean", true, part: null, descriptionN: "Whether session is verified or not (user email ownership is authenticated).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "is_blocked", "boolean", false, part: null, descriptionN: "Whether session is blocked or not (block messages from visitor).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "availability", "string", false, part: null, descriptionN: "Visitor availability; one of online and offline.");
    // A columnPath with dots reads a nested JSON property, so "active.now" takes the now member of
    // the active object, while the column name joins the path segments with underscores. Fields
    // without columnPath use their own name as the JSON key.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "active_now", "boolean", false, part: null, descriptionN: "Whether user is considered active right now or not.", columnPath: "active.now");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "active_last", "datetime", true, part: null, descriptionN: "Timestamp at which the user was last active.", dataFormat: DataFormat.DateOffsetExtended, columnPath: "active.last");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "last_message", "string", true, part: null, descriptionN: "Last message excerpt (from visitor).");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_type", "string", true, part: null, descriptionN: "Preview message type.", columnPath: "preview_message.type");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_from", "string", true, part: null, descriptionN: "Preview message sender; one of user and operator.", columnPath: "preview_message.from");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_excerpt", "string", true, part: null, descriptionN: "Preview message excerpt.", columnPath: "preview_message.excerpt");
    // Kept as int64 because the fingerprint is a numeric value that may not fit in 32 bits.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "preview_message_fingerprint", "int64", true, part: null, descriptionN: "Preview message fingerprint.", columnPath: "preview_message.fingerprint");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "topic", "string", true, part: null, descriptionN: "Topic for conversation (based on messages).");
    // The three timestamp fields here set no part argument, unlike the rest of the method, which
    // pass part: null explicitly; any change to the default of part would reach only these.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "created_at", "datetime", false, dataFormat: DataFormat.DateOffsetExtended, descriptionN: "Conversation creation timestamp.");
    // Uses the shared UpdatedAtFieldName constant rather than a literal, so the column name stays
    // in step with wherever the provider refers to the update timestamp.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, UpdatedAtFieldName, "datetime", false, dataFormat: DataFormat.DateOffsetExtended, descriptionN: "Conversation update timestamp.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "waiting_since", "datetime", true, dataFormat: DataFormat.DateOffsetExtended, descriptionN: "Conversation waiting since timestamp (if any).");
    // The operator and visitor compose groups mirror each other, but only the operator side has
    // user_id, nickname and avatar columns; the visitor side has no user sub-object mapped.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_type", "string", true, part: null, descriptionN: "Compose state type; one of start and stop.", columnPath: "compose.operator.type");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_excerpt", "string", true, part: null, descriptionN: "Message excerpt for compose state.", columnPath: "compose.operator.excerpt");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_timestamp", "datetime", true, dataFormat: DataFormat.DateOffsetExtended, columnPath: "compose.operator.timestamp", descriptionN: "Timestamp for compose state.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_user_user_id", "string", true, part: null, descriptionN: "Compose user identifier.", columnPath: "compose.operator.user.user_id");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_user_nickname", "string", true, part: null, descriptionN: "Compose user nickname.", columnPath: "compose.operator.user.nickname");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_user_avatar", "string", true, part: null, descriptionN: "Compose user avatar.", columnPath: "compose.operator.user.avatar");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_operator_automated", "boolean", true, part: null, descriptionN: "Whether compose is automated or not (ie. comes from a bot).", columnPath: "compose.operator.automated");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_type", "string", true, part: null, descriptionN: "Compose state type; one of start and stop.", columnPath: "compose.visitor.type");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_excerpt", "string", true, part: null, descriptionN: "Message excerpt for compose state.", columnPath: "compose.visitor.excerpt");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_timestamp", "datetime", true, dataFormat: DataFormat.DateOffsetExtended, columnPath: "compose.visitor.timestamp", descriptionN: "Timestamp for compose state.");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "compose_visitor_automated", "boolean", true, part: null, descriptionN: "Whether compose is automated or not (ie. comes from a bot).", columnPath: "compose.visitor.automated");
    // Unread counters are non-nullable int32; the JSON is expected to always carry both operator
    // and visitor counts.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "unread_operator", "int32", false, part: null, descriptionN: "Unread messages counter for operator.", columnPath: "unread.operator");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "unread_visitor", "int32", false, part: null, descriptionN: "Unread messages counter for visitor.", columnPath: "unread.visitor");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "assigned_user_id", "string", true, part: null, descriptionN: "Operator user identifier.", columnPath: "assigned.user_id");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_nickname", "string", true, part: null, descriptionN: "Visitor nickname.", columnPath: "meta.nickname");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_email", "string", true, part: null, descriptionN: "Visitor email.", columnPath: "meta.email");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_phone", "string", true, part: null, descriptionN: "Visitor phone.", columnPath: "meta.phone");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_address", "string", true, part: null, descriptionN: "Visitor address.", columnPath: "meta.address");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_subject", "string", true, part: null, descriptionN: "Subject for conversation (if any).", columnPath: "meta.subject");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_origin", "string", true, part: null, descriptionN: "Conversation origin; chat, email or a URN of the channel used.", columnPath: "meta.origin");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_ip", "string", true, part: null, descriptionN: "Visitor IP address.", columnPath: "meta.ip");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_connection_isp", "string", true, part: null, descriptionN: "Name of the internet service provider, derived by Crisp from the IP address.", columnPath: "meta.connection.isp");
    // The ASN is kept as a string column even though it is a number, so it passes through as the
    // JSON gives it.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_connection_asn", "string", true, part: null, descriptionN: "Autonomous system number, derived by Crisp from the IP address.", columnPath: "meta.connection.asn");
    // meta.data is a nested object but is exposed as one string column holding its JSON, instead
    // of being flattened into separate columns.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_data", "string", true, part: null, descriptionN: "Visitor data as JSON.", columnPath: "meta.data");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_avatar", "string", true, part: null, descriptionN: "Visitor avatar.", columnPath: "meta.avatar");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_country", "string", true, part: null, descriptionN: "Country code.", columnPath: "meta.device.geolocation.country");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_region", "string", true, part: null, descriptionN: "Region code.", columnPath: "meta.device.geolocation.region");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_city", "string", true, part: null, descriptionN: "City name.", columnPath: "meta.device.geolocation.city");
    // Latitude and longitude use decimal rather than a floating type so coordinates keep the
    // digits given in the JSON.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_coordinates_latitude", "decimal", true, part: null, descriptionN: "Latitude coordinate.", columnPath: "meta.device.geolocation.coordinates.latitude");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_geolocation_coordinates_longitude", "decimal", true, part: null, descriptionN: "Longitude coordinate.", columnPath: "meta.device.geolocation.coordinates.longitude");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_os_version", "string", true, part: null, descriptionN: "OS version.", columnPath: "meta.device.system.os.version");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_os_name", "string", true, part: null, descriptionN: "OS name.", columnPath: "meta.device.system.os.name");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_engine_version", "string", true, part: null, descriptionN: "Engine version.", columnPath: "meta.device.system.engine.version");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_engine_name", "string", true, part: null, descriptionN: "Engine name.", columnPath: "meta.device.system.engine.name");
    // The browser major is a string, not a number, matching how version fields are kept as text
    // throughout this block.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_browser_major", "string", true, part: null, descriptionN: "Browser major version (eg: version 8.1 has a major of 8).", columnPath: "meta.device.system.browser.major");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_browser_version", "string", true, part: null, descriptionN: "Browser version.", columnPath: "meta.device.system.browser.version");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_browser_name", "string", true, part: null, descriptionN: "Browser name.", columnPath: "meta.device.system.browser.name");
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_system_useragent", "string", true, part: null, descriptionN: "Visitor user agent.", columnPath: "meta.device.system.useragent");
    // The sign is inverted relative to the usual UTC offset: a device at UTC+02:00 reports -120,
    // so converting to a conventional offset means negating the value, e.g. -120 becomes +120
    // minutes.
    AddField(globalState, executionOptions, sqlExecutionStep, objectDefinition, "meta_device_timezone", "int32", true, part: null, descriptionN: "Visitor device time zone offset in minutes relative to UTC, negated (-120 stands for UTC+02:00).", columnPath: "meta.device.timezone");
  }
}
