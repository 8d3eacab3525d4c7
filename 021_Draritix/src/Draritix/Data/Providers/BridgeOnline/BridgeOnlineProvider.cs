/*
 * Describes the columns of five fixed tables in the Draritix schema of the main catalog,
 * overriding the base class lookup of object definition fields for this OData version 4 provider.
 * The method first checks the object definition, then narrows by catalog, schema and table name.
 * Each matched table builds a new column collection, adds its columns in a fixed order and returns
 * true. Any other object, whether in another catalog, another schema or an unlisted table, goes
 * unchanged to the base implementation with the same idCounter reference. idCounter is state
 * shared with the caller: each added column uses one value, and the caller sees the advanced value
 * afterwards, so successive calls that reuse one variable give ids that do not overlap.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json;

using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Draritix.Data.Providers.BridgeOnline
{
    public partial class BridgeOnlineProvider : ODataV4ProviderBase
    {
        /// <summary>
        /// Supplies the column list for the five built-in tables of the Draritix schema in the main
        /// catalog and hands every other object to the OData base class. Each column takes the
        /// current value of idCounter and then advances it. For example, a caller passing 100 for
        /// the current-user table gets ids 100 to 118 and sees 119 afterwards. When true is
        /// returned, result is non-null, as the NotNullWhen attribute states.
        /// </summary>
        protected override bool GetObjectDefinitionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition,
            ref int idCounter, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection? result)
        {
            // This check comes before any catalog test because every branch below reads
            // objectDefinition. A null ends in an exception instead of reaching the base class.
            // result is not assigned on that path, which the compiler accepts because the method
            // leaves by throwing.
            if (objectDefinition == null)
            {
                // The exception carries owner and executionOptions with a fixed message code and
                // English text, so the failure is raised in the context the caller passed in.
                // idCounter is unchanged here because no column has been created yet.
                throw new DraritixSystemException(owner, executionOptions, "itgenddr001", "The object definition is missing for the system table metadata retrieval.");
            }

            // The match is layered: catalog first, then schema, then table. Only when all three
            // match does this method build columns itself. A miss at any level falls to one of the
            // three base calls at the bottom, which are identical and differ only in which test
            // failed.
            if (objectDefinition.CatalogName == MainCatalog)
            {
                // SchemaName is compared with == against a string literal. For strings that is an
                // ordinal, case-sensitive comparison, so a schema name that differs only in letter
                // case is not treated as Draritix and goes to the base class.
                if (objectDefinition.SchemaName == "Draritix")
                {
                    // A switch on a string compares against the case labels with ordinal,
                    // case-sensitive equality. Each case assigns result, adds its columns and
                    // returns true, so no case falls into the next. The default branch is reached
                    // only for table names that none of the five labels match.
                    switch (objectDefinition.TableName)
                    {
                        // The current-user table describes a single person. Two log-in dates bound
                        // when log in is allowed, and a binary icon is stored next to its URL,
                        // after the contact and name columns.
                        case TABLE_ME_UC:
                            {
                                // The number passed to the collection equals the count of Add
                                // calls that follow: nineteen here, eight for databases, forty-one
                                // for requests, four for sessions and three for system loads. When
                                // a column is added or removed, the number and the count drift
                                // apart unless both are edited.
                                result = new DatabaseColumnDefinitionCollection(19);

                                // Column ids are handed out in the order of the Add calls, so
                                // moving a line renumbers every column after it. The interpolated
                                // string has no holes; the doubled braces only escape, producing
                                // the literal text {res:fenladex_uid}. Here uid passes false in the
                                // flag right after the five nulls that follow the resource key,
                                // while every other column of this table passes true.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "uid", "guid", "guid", null, false, "Unique ID of the user.",
                                    null, null, null, null, $"{{res:fenladex_uid}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // Compared with uid, this call differs only in the name, the two
                                // type strings, the description, the resource key and the flag
                                // after the five nulls. Every other positional argument has the
                                // same value for every column in the method. A change meant to
                                // apply to all columns must therefore be repeated in each call.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "full_name", "string", "varchar2", null, false, "Full name of the user.",
                                    null, null, null, null, $"{{res:fenladex_full_name}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // idCounter++ runs before the DatabaseColumn constructor and
                                // before Add, and idCounter is passed by reference. If either call
                                // throws, the caller still sees the counter advanced past the
                                // value taken for that column, even though the column was never
                                // added.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "party_name", "string", "varchar2", null, false, "Name of the company.",
                                    null, null, null, null, $"{{res:fenladex_party_name}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // Both log-in dates use logical type datetime with native type
                                // date, while date_created_utc and date_modified_utc at the end of
                                // this table use datetime for both. The two pairs of date columns
                                // therefore carry different native types.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_log_in_start_utc", "datetime", "date", null, false, "Earliest date at which log in is possible (UTC).",
                                    null, null, null, null, $"{{res:fenladex_log_in_start_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The resource key drops the date_ prefix of the column name,
                                // giving fenladex_log_in_end_utc for date_log_in_end_utc, the same
                                // as for the start column. The key and the column name are
                                // separate literals, so renaming one leaves the other as it is.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_log_in_end_utc", "datetime", "date", null, false, "Earliest date at which log in is no longer possible (UTC).",
                                    null, null, null, null, $"{{res:fenladex_log_in_end_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "cognito_user_id", "string", "varchar2", null, false, "Cognito user ID.",
                                    null, null, null, null, $"{{res:fenladex_cognito_user_id}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The request table adds a column with the same name and resource
                                // key but the description "Email address of user.". Any caption
                                // resolved from the key is shared by both, while the inline
                                // descriptions differ by one word.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "email_address", "string", "varchar2", null, false, "Email address of the user.",
                                    null, null, null, null, $"{{res:fenladex_email_address}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "family_name", "string", "varchar2", null, false, "Family name of the user.",
                                    null, null, null, null, $"{{res:fenladex_family_name}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The codes M, F and U are stated only in the description. The
                                // column is a plain string, and nothing in these arguments limits
                                // it to those values.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "gender", "string", "varchar2", null, false, "Gender of the user: M for male, F for female and U for Unknown.",
                                    null, null, null, null, $"{{res:fenladex_gender}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // family_name and given_name are separate from full_name, which is
                                // the second column of the table. Nothing in these arguments ties
                                // full_name to the two parts, so each is described on its own.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "given_name", "string", "varchar2", null, false, "First name of the user.",
                                    null, null, null, null, $"{{res:fenladex_given_name}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "iwid", "string", "varchar2", null, false, "IWID.",
                                    null, null, null, null, $"{{res:fenladex_iwid}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "job_title", "string", "varchar2", null, false, "Job title.",
                                    null, null, null, null, $"{{res:fenladex_job_title}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "language_code", "string", "varchar2", null, false, "Language code for the user interface.",
                                    null, null, null, null, $"{{res:fenladex_language_code}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // mobile_number and phone_number are both string and varchar2, so
                                // a leading zero or plus sign is text in the value, not a digit
                                // lost to a numeric type.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "mobile_number", "string", "varchar2", null, false, "Mobile phone number of the user.",
                                    null, null, null, null, $"{{res:fenladex_mobile_number}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "phone_number", "string", "varchar2", null, false, "Landline phone number of the user.",
                                    null, null, null, null, $"{{res:fenladex_phone_number}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "user_icon_url", "string", "varchar2", null, false, "URL to the user icon.",
                                    null, null, null, null, $"{{res:fenladex_user_icon_url}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // user_icon is the only binary column in the five tables, with
                                // logical type byte[] and native type blob. The user_icon_url
                                // column just before it is text, so the table carries both a
                                // reference to the icon and its bytes.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "user_icon", "byte[]", "blob", null, false, "User icon.",
                                    null, null, null, null, $"{{res:fenladex_user_icon}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The created and modified columns close the table. They are
                                // shared by name, types, keys and description text with the
                                // database table below.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_created_utc", "datetime", "datetime", null, false, "Date at which the user was created (UTC).",
                                    null, null, null, null, $"{{res:fenladex_date_created_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // date_modified_utc is the last Add in this case, so it takes the
                                // highest id of the table: 118 when idCounter starts at 100.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_modified_utc", "datetime", "datetime", null, false, "Date at which the user was modified (UTC).",
                                    null, null, null, null, $"{{res:fenladex_date_modified_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                return true;
                            }
                        // The databases table starts with two identifying columns, uid as guid and
                        // id as int64, followed by text and audit columns. A caller that received
                        // 100 to 118 for the user table and passes the same variable here gets ids
                        // 119 to 126 and holds 127 afterwards.
                        case TABLE_DATABASES_UC:
                            {
                                result = new DatabaseColumnDefinitionCollection(8);

                                // Resource keys such as fenladex_uid, fenladex_id, fenladex_party_name and
                                // fenladex_date_created_utc are used by more than one table here.
                                // Changing the text behind such a key changes the caption of every
                                // column that uses it.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "uid", "guid", "guid", null, false, "Unique ID of the database.",
                                    null, null, null, null, $"{{res:fenladex_uid}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // id is int64 here but string in the request and session tables,
                                // although all three use the resource key fenladex_id. One caption
                                // therefore covers columns of different types.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", "int64", "int64", null, false, "Numeric ID of the databases.",
                                    null, null, null, null, $"{{res:fenladex_id}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "name", "string", "varchar2", null, false, "Name of the database.",
                                    null, null, null, null, $"{{res:fenladex_name}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // segment holds the part of the database URL, according to its
                                // description. Like name and description it is string and varchar2
                                // and passes true in the flag after the five nulls, while uid and
                                // id both pass false.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "segment", "string", "varchar2", null, false, "Segment of the URL of the database.",
                                    null, null, null, null, $"{{res:fenladex_segment}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "description", "string", "varchar2", null, false, "Description of the database.",
                                    null, null, null, null, $"{{res:fenladex_description}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // party_name repeats the user table's column with the same name,
                                // types, description and key, so both tables describe the company
                                // in the same way.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "party_name", "string", "varchar2", null, false, "Name of the company.",
                                    null, null, null, null, $"{{res:fenladex_party_name}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_created_utc", "datetime", "datetime", null, false, "Date at which the user was created (UTC).",
                                    null, null, null, null, $"{{res:fenladex_date_created_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "date_modified_utc", "datetime", "datetime", null, false, "Date at which the user was modified (UTC).",
                                    null, null, null, null, $"{{res:fenladex_date_modified_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                return true;
                            }
                        // The request log is the largest table, with one column for each recorded
                        // property of a single HTTP request: identity, network endpoints, headers,
                        // sizes, timings, outcome and the throttle columns at the end.
                        case TABLE_REQUESTS_UC:
                            {
                                // With 41 columns, a call that starts idCounter at 0 hands out ids
                                // 0 to 40 and leaves 41. The last column,
                                // throttle_processing_time_ms, gets id 40.
                                result = new DatabaseColumnDefinitionCollection(41);

                                // Here id is a string, not a guid or int64 as in the databases
                                // table. In this table the flag after the five nulls is false only
                                // for id, http_method and url_path; every other request column
                                // passes true.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", "string", "varchar2", null, false, "Unique ID of the request.",
                                    null, null, null, null, $"{{res:fenladex_id}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // session_id has the same logical and native types as the id
                                // column of the sessions table. No relation between the two is
                                // expressed in these arguments.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "session_id", "string", "varchar2", null, false, "Unique ID of the related session.",
                                    null, null, null, null, $"{{res:fenladex_session_id}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_method", "string", "varchar2", null, false, "HTTP method.",
                                    null, null, null, null, $"{{res:fenladex_http_method}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // Both IP address columns are plain strings. The IPv6 format is
                                // stated only in the description, and nothing in the definition
                                // enforces it.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "remote_ip_address", "string", "varchar2", null, false, "Remote IP-address in IPv6-format.",
                                    null, null, null, null, $"{{res:fenladex_remote_ip_address}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "local_ip_address", "string", "varchar2", null, false, "Local IP-address in IPv6-format.",
                                    null, null, null, null, $"{{res:fenladex_local_ip_address}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_protocol_version", "string", "varchar2", null, false, "HTTP protocol version.",
                                    null, null, null, null, $"{{res:fenladex_http_protocol_version}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "user_agent", "string", "varchar2", null, false, "Browser user agent.",
                                    null, null, null, null, $"{{res:fenladex_user_agent}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // url_path passes false in the flag after the five nulls, while
                                // route_template right after it passes true, so the two path
                                // columns are not configured alike.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "url_path", "string", "varchar2", null, false, "URL path.",
                                    null, null, null, null, $"{{res:fenladex_url_path}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "route_template", "string", "varchar2", null, false, "Route template.",
                                    null, null, null, null, $"{{res:fenladex_route_template}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // http_status_code is the only int32 column in this table. The
                                // three byte lengths and the four duration columns that follow use
                                // int64.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_status_code", "int32", "int32", null, false, "HTTP status code.",
                                    null, null, null, null, $"{{res:fenladex_http_status_code}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The three size columns measure the same response at three
                                // stages: after decompression, after compression and on the
                                // network.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "decompressed_response_length_bytes", "int64", "int64", null, false, "Size in bytes of the response after decompression.",
                                    null, null, null, null, $"{{res:fenladex_decompressed_response_length_bytes}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "compressed_response_length_bytes", "int64", "int64", null, false, "Size in bytes of the response after compression.",
                                    null, null, null, null, $"{{res:fenladex_compressed_response_length_bytes}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "network_response_length_bytes", "int64", "int64", null, false, "Size in bytes of the response on the network.",
                                    null, null, null, null, $"{{res:fenladex_network_response_length_bytes}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // compression_ratio is the only decimal column, with native type
                                // number. Its description defines it as network size over
                                // decompressed size: a response of 10000 bytes decompressed that
                                // travels as 2500 bytes gives 0.25. It is a column of its own, and
                                // nothing here computes it from the size columns.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "compression_ratio", "decimal", "number", null, false, "Ratio between network size and decompressed size of response.",
                                    null, null, null, null, $"{{res:fenladex_compression_ratio}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "log_on_code", "string", "varchar2", null, false, "Log on code of user.",
                                    null, null, null, null, $"{{res:fenladex_log_on_code}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "email_address", "string", "varchar2", null, false, "Email address of user.",
                                    null, null, null, null, $"{{res:fenladex_email_address}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // start_utc and end_utc are separate datetime columns. Nothing in
                                // this definition derives duration_clock_ms or the other durations
                                // from them.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "start_utc", "datetime", "datetime", null, false, "Start of request (UTC).",
                                    null, null, null, null, $"{{res:fenladex_start_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "end_utc", "datetime", "datetime", null, false, "End of request (UTC).",
                                    null, null, null, null, $"{{res:fenladex_end_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The four durations split the request into clock, CPU, I/O and
                                // sleep time. All are in milliseconds and typed int64, so
                                // long-running values are not bounded by the int32 range.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "duration_clock_ms", "int64", "int64", null, false, "Duration of the request on clock (milliseconds).",
                                    null, null, null, null, $"{{res:fenladex_duration_clock_ms}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "duration_cpu_ms", "int64", "int64", null, false, "Duration of the request on CPU (milliseconds).",
                                    null, null, null, null, $"{{res:fenladex_duration_cpu_ms}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "duration_io_ms", "int64", "int64", null, false, "Duration of the request on I/O (milliseconds).",
                                    null, null, null, null, $"{{res:fenladex_duration_io_ms}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "duration_sleep_ms", "int64", "int64", null, false, "Duration of the request while sleeping (milliseconds).",
                                    null, null, null, null, $"{{res:fenladex_duration_sleep_ms}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // is_completed is the only boolean column in the five tables.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "is_completed", "boolean", "boolean", null, false, "Whether the request has completed.",
                                    null, null, null, null, $"{{res:fenladex_is_completed}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // error_message_code and error_message_text are a pair of strings,
                                // code first, each with its own resource key.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "error_message_code", "string", "varchar2", null, false, "Error message code.",
                                    null, null, null, null, $"{{res:fenladex_error_message_code}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "error_message_text", "string", "varchar2", null, false, "Error message text.",
                                    null, null, null, null, $"{{res:fenladex_error_message_text}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_referer", "string", "varchar2", null, false, "HTTP referer.",
                                    null, null, null, null, $"{{res:fenladex_http_referer}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_prefer_accept_encoding", "string", "varchar2", null, false, "Preferred HTTP accepted encoding.",
                                    null, null, null, null, $"{{res:fenladex_http_prefer_accept_encoding}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_prefer_cache_control", "string", "varchar2", null, false, "Preferred HTTP cache control.",
                                    null, null, null, null, $"{{res:fenladex_http_prefer_cache_control}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // device_memory_gb keeps the size as text, as its description
                                // says, so it is string and varchar2 like the http_prefer columns
                                // around it and not a number.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "device_memory_gb", "string", "varchar2", null, false, "Device memory (GB as text).",
                                    null, null, null, null, $"{{res:fenladex_device_memory_gb}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_prefer_accept_language", "string", "varchar2", null, false, "Preferred HTTP accept language.",
                                    null, null, null, null, $"{{res:fenladex_http_prefer_accept_language}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // The three Sec-Ch-Ua columns hold client hint headers as text,
                                // one column per header: device model, brand list and platform.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_sec_ch_ua_model", "string", "varchar2", null, false, "HTTP header Sec-Ch-Ua-Model with the device model on which the browser is running.",
                                    null, null, null, null, $"{{res:fenladex_http_sec_ch_ua_model}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_sec_ch_ua", "string", "varchar2", null, false, "HTTP header Sec-Ch-Ua with the user-agent's branding and significant version information..",
                                    null, null, null, null, $"{{res:fenladex_http_sec_ch_ua}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "http_sec_ch_ua_platform", "string", "varchar2", null, false, "HTTP header Sec-Ch-Ua-Platform with the platform or operating system on which the user agent is running.",
                                    null, null, null, null, $"{{res:fenladex_http_sec_ch_ua_platform}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // From here to the end of the case, all eight columns pass the
                                // same description and the same resource key, so any caption
                                // resolved from that key is identical for all of them. Each is
                                // string and varchar2.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ip_address_owner", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "cognito_user_id", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "cloud_user_url", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "throttle_identical_requests", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "throttle_general_requests", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "throttle_instance_max_active_requests", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "from_cache", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // This column is string and varchar2 even though its name ends in
                                // _ms, unlike the int64 durations earlier in the table.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "throttle_processing_time_ms", "string", "varchar2", null, false, "xxxxxxxxxxxxxxxxxxxxxxxxxxx",
                                    null, null, null, null, $"{{res:fenladex_xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // Forty-one ids have been used by this point. A call that started
                                // at 0 leaves idCounter at 41 when control returns to the caller.
                                return true;
                            }
                        // The sessions table has four columns. id, start_date_utc and key_count
                        // pass false in the flag after the five nulls, and only
                        // expiration_date_utc passes true.
                        case TABLE_SESSIONS_UC:
                            {
                                result = new DatabaseColumnDefinitionCollection(4);

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", "string", "varchar2", null, false, "ID of the session.",
                                    null, null, null, null, $"{{res:fenladex_id}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // start_date_utc uses its own key, fenladex_start_date_utc, not
                                // the fenladex_start_utc key of the request table, so the two
                                // captions can differ.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "start_date_utc", "datetime", "datetime", null, false, "Time th session started.",
                                    null, null, null, null, $"{{res:fenladex_start_date_utc}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "expiration_date_utc", "datetime", "datetime", null, false, "Time at which the session expires.",
                                    null, null, null, null, $"{{res:fenladex_expiration_date_utc}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // key_count is int32 for both logical and native type, the same
                                // pair of strings used by http_status_code in the request table.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "key_count", "int32", "int32", null, false, "Number of elements in session variables.",
                                    null, null, null, null, $"{{res:fenladex_key_count}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                return true;
                            }
                        // The system-load table is a series of measurements in three columns: the
                        // measurement time, then CPU load and memory use. time passes false in the
                        // flag after the five nulls, and the two measurements pass true.
                        case TABLE_SYSTEM_LOADS_UC:
                            {
                                result = new DatabaseColumnDefinitionCollection(3);

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "time", "datetime", "datetime", null, false, "Time of measurement.",
                                    null, null, null, null, $"{{res:fenladex_time}}", null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                // cpu_load_percentage is the only double column in the five
                                // tables, with native type double precision. memory_in_use_bytes
                                // next to it is int64, like the byte sizes of the request table.
                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "cpu_load_percentage", "double", "double precision", null, false, "CPU load (%).",
                                    null, null, null, null, $"{{res:fenladex_cpu_load_percentage}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "memory_in_use_bytes", "int64", "int64", null, false, "Memory in use (bytes).",
                                    null, null, null, null, $"{{res:fenladex_memory_in_use_bytes}}", null, null, null, null, null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.None));

                                return true;
                            }
                        // Tables in the Draritix schema not listed above are left to the base
                        // class, which assigns result and receives the same idCounter by
                        // reference.
                        default:
                            return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
                    }
                }
                else
                {
                    // The schema is not Draritix, so the whole object, including its table name,
                    // goes to the base class. idCounter has not been changed by this method on
                    // this path.
                    return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
                }
            }
            else
            {
                // The catalog differs from MainCatalog, so the schema and table name are not
                // examined here. The base class decides, and its true or false is passed straight
                // back to the caller together with its result.
                return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
            }
        }
    }
}
