/*
 * Builds the version 9 storage specification for the customer-service table that logs HTTP
 * requests handled by the web applications: one column per request attribute, then the indexes
 * over them, then the default central logging metrics. The single method creates an empty
 * specification from the table name and code constants, fills it in place through AddColumn and
 * Indexes.Add, and returns it. Index definitions name columns by string or constant, so they must
 * match the names passed to AddColumn; renaming a column means renaming it in its index too. The
 * order is columns, indexes, then metrics, and the same specification object is passed through
 * every step.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
    #region Storage Table Specifications

    #region v9

    /// <summary>
    /// The table specification for HTTP requests which Draritix web applications handled, with their timings, sizes
    /// and counters.
    /// </summary>
    public static TableSpecification GetCsRequestsTableSpecificationV9(GlobalState               owner
                                                            , ExecutionOptions          executionOptions
                                                            , IProviderManager          manager
                                                            )
    {
        // Starts from an empty specification keyed by the requests table name and code; every
        // later call mutates this one object, and it is the value returned at the end.
        var tableSpecification
            = NewTableSpecification(owner
                                      , executionOptions
                                      , CsRequestsTableName
                                      , CsRequestsTableCode
                                      );

        // Table-level text kept on the specification itself, separate from the per-column
        // descriptions passed to each AddColumn call below.
        tableSpecification.Documentation = "HTTP requests which Draritix web applications handled, with their timings, sizes and counters.";

        // Natural key of a row: the unique index cs_rqt_nk further down is built on this column,
        // so two rows with the same request_id cannot both be stored.
        AddColumn(owner, executionOptions, tableSpecification, "request_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Identifier of the HTTP request.", null, null);
        // Length 32 fits the W3C Trace Context trace-id, which is 16 bytes written as 32 lowercase
        // hex characters; a longer id would not fit this column.
        AddColumn(owner, executionOptions, tableSpecification, "trace_id", "string", 32, null, null, true, null, null, null, null, "W3C trace id of the request, shared by every product the request passed through.", null, null);
        // Kept alongside session_uid so a session can be looked up by either value; cs_rqt_n6 and
        // cs_rqt_n11 index them separately.
        AddColumn(owner, executionOptions, tableSpecification, "session_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier of the session the request belongs to.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "session_uid", "guid", null, null, null, true, null, null, null, null, "Unique identifier of the session the request belongs to.", null, null);
        // Indexed alone by cs_rqt_n14 and as the leading key of cs_rqt_n20 with date_start.
        AddColumn(owner, executionOptions, tableSpecification, "node", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Server node that handled the request.", null, null);
        // Unlike every other column here, this call passes a quoted SQL literal, 'x', in the slot
        // after the boolean flag instead of null.
        AddColumn(owner, executionOptions, tableSpecification, "node_engine_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, "'x'", null, null, null, "Version of the engine on the server node that handled the request.", null, null);
        // The column name comes from the CsUnmappedIuidsTableCode constant rather than a literal,
        // and the unique index cs_rqt_uk_uid refers to the same constant, so changing the constant
        // renames both together.
        AddColumn(owner, executionOptions, tableSpecification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the request row.", null, null);
        // Length 4000 is also used for the error text and SQL columns; cs_rqt_n16 filters on this
        // column with LIKE patterns.
        AddColumn(owner, executionOptions, tableSpecification, "relative_path", "string", 4000, null, null, false, null, null, null, null, "Path of the requested resource relative to the host.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "host_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Host name the request was sent to.", null, null);
        // Integer division truncates, so with a maximum length of, for example, 100 this column
        // would get 12 characters; HTTP method names such as GET or OPTIONS are short enough for
        // that.
        AddColumn(owner, executionOptions, tableSpecification, "method", "string", IUID_COLUMN_MAX_LENGTH / 8, null, null, false, null, null, null, null, "HTTP method of the request.", "GET", null);
        // Stored as int16, which holds HTTP status codes (three digits, up to 599) with room to
        // spare; cs_rqt_n16 only indexes rows where this is exactly 200.
        AddColumn(owner, executionOptions, tableSpecification, "status_code", "int16", null, null, null, true, null, null, null, null, "HTTP status code of the response.", "200", null);
        // Indexed by cs_rqt_n7 and also carried as an included column in cs_rqt_n16.
        AddColumn(owner, executionOptions, tableSpecification, "remote_ip_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "IP address of the client that sent the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "remote_port", "int32", null, null, null, true, null, null, null, null, "Port number of the client that sent the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "local_ip_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "IP address of the server that received the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "local_port", "int32", null, null, null, true, null, null, null, null, "Port number of the server that received the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "protocol", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Protocol of the request.", "HTTP/2", null);
        AddColumn(owner, executionOptions, tableSpecification, "user_agent", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "User-Agent header of the request.", null, null);
        // Pool identities get length 60, like iwid and pool_identity_offered, instead of the
        // shared maximum used for most strings.
        AddColumn(owner, executionOptions, tableSpecification, "pool_identity", "string", 60, null, null, true, null, null, null, null, "Pool identity of the user that sent the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "user_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address of the user that sent the request.", null, null);
        // Only rows that have a value appear in its filtered index cs_rqt_n17.
        AddColumn(owner, executionOptions, tableSpecification, "iwid", "string", 60, null, null, true, null, null, null, null, "IWID of the visitor from the identity cookie, as the browser sent it; not verified and never used for authorisation.", null, null);
        // Paired with user_email_address: that column holds the user who sent the request, this
        // one holds what was typed on a log-on attempt, so the two can differ on a refused log-on.
        AddColumn(owner, executionOptions, tableSpecification, "user_email_address_offered", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address offered on a log-on attempt in the request, in lower case, whether or not the log-on succeeded.", null, null);
        // Filtered index cs_rqt_n19 covers only rows that carry this value.
        AddColumn(owner, executionOptions, tableSpecification, "pool_identity_offered", "string", 60, null, null, true, null, null, null, null, "Pool identity of the user behind the credentials offered in the request, also when the log-on was refused.", null, null);
        // Start and end are both required, unlike most columns below. Each has its own index
        // (cs_rqt_n2, cs_rqt_n3), and date_start is also the key of the filtered indexes
        // cs_rqt_n13 and cs_rqt_n16 and the second key of cs_rqt_n20.
        AddColumn(owner, executionOptions, tableSpecification, "date_start", "datetime", null, null, null, false, null, null, null, null, "Moment the request started.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "date_end", "datetime", null, null, null, false, null, null, null, null, "Moment the request ended.", null, null);
        // Both response lengths are in bytes, while network_size_api_in_kb below is in kilobytes;
        // convert before comparing them.
        AddColumn(owner, executionOptions, tableSpecification, "response_length_bytes_uncompressed", "int64", null, null, null, true, null, null, null, null, "Length of the response in bytes before compression.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "response_length_bytes_compressed", "int64", null, null, null, true, null, null, null, null, "Length of the response in bytes after compression.", null, null);
        // Whether this is null is what the filtered index cs_rqt_n13 tests to pick out requests
        // that ended in an error.
        AddColumn(owner, executionOptions, tableSpecification, "exception_message_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Message code of the error the request ended with.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "exception_message_text", "string", 4000, null, null, true, null, null, null, null, "Text of the error the request ended with.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "sql_statement", "string", 4000, null, null, true, null, null, null, null, "SQL statement executed for the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "sql_parameters", "string", 4000, null, null, true, null, null, null, null, "Parameters of the SQL statement executed for the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "number_of_rows", "int64", null, null, null, true, null, null, null, null, "Number of rows returned by the request.", null, null);
        // Only this column's description states UTC; the start and end columns above say nothing
        // of a time zone.
        AddColumn(owner, executionOptions, tableSpecification, "date_last_row_returned", "datetime", null, null, null, true, null, null, null, null, "Moment the last row was returned in UTC.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "number_of_selected_partitions", "int32", null, null, null, true, null, null, null, null, "Number of partitions selected for the request.", null, null);
        // The rows-in counter and the api_calls and api_rows counters below are separate int64
        // totals; each from_cache counter is described as the share of its partner that the cache
        // answered.
        AddColumn(owner, executionOptions, tableSpecification, "number_of_rows_api_in", "int64", null, null, null, true, null, null, null, null, "Number of rows read through the APIs of the platform.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "number_of_api_calls", "int64", null, null, null, true, null, null, null, null, "Number of API calls made for the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "number_of_api_calls_from_cache", "int64", null, null, null, true, null, null, null, null, "Number of API calls of the request answered from the cache.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "number_of_api_rows", "int64", null, null, null, true, null, null, null, null, "Number of rows retrieved through API calls for the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "number_of_api_rows_from_cache", "int64", null, null, null, true, null, null, null, null, "Number of rows retrieved through API calls answered from the cache.", null, null);
        // Kilobytes, not bytes, unlike the response length columns.
        AddColumn(owner, executionOptions, tableSpecification, "network_size_api_in_kb", "int64", null, null, null, true, null, null, null, null, "Size of the data received through API calls in kilobytes.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "billing_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier used to bill the request.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "product_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the product that handled the request.", null, null);
        // Indexed by cs_rqt_pde_fk, whose name marks it as the lookup column for the database
        // identifier.
        AddColumn(owner, executionOptions, tableSpecification, "pde_uid", "guid", null, null, null, true, null, null, null, null, "Unique identifier of the database the request used.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "table_full_qualified_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Fully qualified name of the table the request read.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "max_number_of_rows_per_day", "int64", null, null, null, true, null, null, null, null, "Maximum number of rows per day that applied to the request.", null, null);
        // Stored as a string, not a number, so the header value is kept exactly as received.
        AddColumn(owner, executionOptions, tableSpecification, "header_device_memory_gb", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Device-Memory request header in gigabytes.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_odata_omit_null_values", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the omit-values preference in the OData Prefer request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_accept_encoding", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Accept-Encoding request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_accept_language", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Accept-Language request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_cache_control", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Cache-Control request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_sec_ch_ua_platform", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Sec-CH-UA-Platform request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_sec_ch_ua", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Sec-CH-UA request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_sec_ch_ua_model", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Sec-CH-UA-Model request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_sec_ch_ua_mobile", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Sec-CH-UA-Mobile request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_referer", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Referer request header.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "header_accept", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Value of the Accept request header: the media types the client accepts.", null, null);
        // Empty rather than null is the documented value when the response has no content type.
        AddColumn(owner, executionOptions, tableSpecification, "response_content_type", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Content type of the response, such as text/html; charset=utf-8; empty when the response has none.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "login_consecutive_failed_attempts", "int32", null, null, null, true, null, null, null, null, "Number of consecutive failed log-on attempts before the request.", null, null);
        // Milliseconds, like the throttle wait columns at the end, whereas
        // response_cache_min_age_sec is in seconds.
        AddColumn(owner, executionOptions, tableSpecification, "login_consecutive_failed_delay_ms", "int32", null, null, null, true, null, null, null, null, "Delay in milliseconds imposed for the consecutive failed log-on attempts.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "database_cache_only", "boolean", null, null, null, true, null, null, null, null, "Whether the request was answered from the database cache only.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "from_response_cache", "boolean", null, null, null, true, null, null, null, null, "Whether the response was taken from the response cache.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "response_cache_min_age_sec", "int32", null, null, null, true, null, null, null, null, "Minimum age in seconds set for the response cache.", null, null);
        // Indexed by cs_rqt_n10 for grouping traffic by the owner of the client address.
        AddColumn(owner, executionOptions, tableSpecification, "remote_ip_address_owner", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Owner of the IP address of the client, such as a cloud provider.", null, null);
        // Each throttle has its own wait column, so total throttle time for a request is the sum
        // of the three.
        AddColumn(owner, executionOptions, tableSpecification, "throttle_identical_requests_wait_ms", "int32", null, null, null, true, null, null, null, null, "Time in milliseconds the request waited for the throttle on identical requests.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "throttle_license_wait_ms", "int32", null, null, null, true, null, null, null, null, "Time in milliseconds the request waited for the licence throttle.", null, null);
        AddColumn(owner, executionOptions, tableSpecification, "throttle_active_requests_wait_ms", "int32", null, null, null, true, null, null, null, null, "Time in milliseconds the request waited for the throttle on active requests.", null, null);

        // The primary key uses ID_COLUMN, which none of the AddColumn calls in this method add;
        // the index names it only through the constant.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_pk", true, [ID_COLUMN]));
        // Unique index over the row identifier column named by CsUnmappedIuidsTableCode, so that
        // value identifies a row just as the primary key does.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_uk_uid", true, [CsUnmappedIuidsTableCode]));
        // Unique on request_id: storing a request a second time under the same id would violate
        // this index rather than add a row.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_nk", true, ["request_id"]));
        // Plain, non-unique index; many requests can share one pde_uid, and rows with no database
        // still have a null here.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_pde_fk", false, ["pde_uid"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n1", false, ["billing_id"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n2", false, ["date_start"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n3", false, ["date_end"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n4", false, ["pool_identity"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n5", false, ["user_email_address"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n6", false, ["session_id"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n7", false, ["remote_ip_address"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n8", false, ["exception_message_code"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n9", false, ["table_full_qualified_name"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n10", false, ["remote_ip_address_owner"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n11", false, ["session_uid"]));
        // Indexes DATE_CREATED_COLUMN, another column referred to only by constant and not added
        // by the AddColumn calls in this method.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n12", false, [DATE_CREATED_COLUMN]));
        // Filtered to failed requests only, so listing recent errors by start time reads only rows
        // with an error code, not every request.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n13", false, ["date_start"]) { Predicate = "exception_message_code is not null" });
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n14", false, ["node"]));
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n15", false, ["trace_id"]));
        // Filtered index keyed on date_start that keeps only status 200 rows matching one of the
        // host and path pairs in the predicate, and carries remote_ip_address with each entry.
        // Each host pattern ends in LIKE with a trailing %, so any domain suffix matches. For
        // example, a 200 response for path /app/home on a host matching the cloud prefix is
        // indexed, but /app/account/settings on that host is not, because of the not like
        // exclusions. Paths like '/%/odata4/%' need some text before /odata4/, since % also
        // matches an empty run.
        tableSpecification.Indexes.Add(new IndexSpecification(owner
                                                             , executionOptions
                                                             , "cs_rqt_n16"
                                                             , false
                                                             , ["date_start"]
                                                             )
                                       {
                                           Predicate
                                               = "status_code = 200 and ( ( host_name like 'valuta-tools-app.draritix.%' and ( relative_path = '/menu.html' or relative_path like '/Preset%'))"
                                                 + " or ( host_name like 'gmrapp%.draritix.%' and ( relative_path = '/menu.html' or relative_path like '/Preset%'))"
                                                 + " or ( host_name like 'credentials.draritix.%' and relative_path like '/credentials%')"
                                                 + " or ( host_name like 'cloud.draritix.%' and relative_path like '/app%' and relative_path not like '/app/account/%' and relative_path not like '/app/mfa/%')"
                                                 + " or ( host_name like 'mcp.draritix.%' and relative_path like '/mcp/%')"
                                                 + " or ( host_name like 'bridge-online.draritix.%' and relative_path like '/%/odata4/%')"
                                                 + " or ( host_name like 'app-online.draritix.%' and relative_path like '/%/odata4/%')"
                                                 + " or ( host_name like 'app-online.draritix.%' and relative_path like '/apps/%') )",
                                           IncludedColumns = { "remote_ip_address" }
                                       }
                                       );
        // Only rows with an iwid are indexed, so rows without one add nothing to this index.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n17", false, ["iwid"]) { Predicate = "iwid is not null" });
        // Same filtered pattern as cs_rqt_n17: only rows where an address was offered on log-on
        // are indexed.
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n18", false, ["user_email_address_offered"]) { Predicate = "user_email_address_offered is not null" });
        tableSpecification.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_rqt_n19", false, ["pool_identity_offered"]) { Predicate = "pool_identity_offered is not null" });
        // Composite key with node first and date_start second, so it serves a date range within
        // one node. It does not help a date range across all nodes; cs_rqt_n2 covers that.
        // exception_message_code rides along as an included column, not as a key.
        tableSpecification.Indexes.Add(new IndexSpecification(owner
                                                             , executionOptions
                                                             , "cs_rqt_n20"
                                                             , false
                                                             , ["node", "date_start"]
                                                             ) { IncludedColumns = { "exception_message_code" } });

        // Runs after the columns and indexes are in place and is the only use of manager in this
        // method; the two boolean arguments are passed through as fixed values.
        AddDefaultCentralLoggingMetrics(owner
                                                 , executionOptions
                                                 , manager
                                                 , tableSpecification
                                                 , false
                                                 , true
                                                 );

        // Returns the same instance created at the start, now holding every column, index and
        // metric added above.
        return tableSpecification;
    }
    #endregion
    #endregion
}
