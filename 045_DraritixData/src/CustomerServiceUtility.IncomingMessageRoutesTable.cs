/*
 * Describes the table that stores routes for incoming messages. It creates a TableSpecification,
 * sets its documentation, adds the columns with their types, sizes, defaults and documentation
 * text, adds the shared central logging metrics, and registers the indexes. Every helper call
 * receives the same owner, executionOptions and specification object, so the specification is
 * built up step by step and returned when complete. The columns form groups: like-style match
 * patterns, a validity window and switches, HTTP delivery settings with numbered name and value
 * pairs for parameters and headers, answer checks, session pooling, and de-duplication.
 */
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data
{
    public static partial class CustomerServiceUtility
    {
        /// <summary>
        /// Builds a new specification on each call and hands it to the caller. The manager argument
        /// is used only by AddDefaultCentralLoggingMetrics. Every helper and index constructor
        /// below receives owner and executionOptions unchanged.
        /// </summary>
        public static TableSpecification GetCsIncomingMessageRoutesTableSpecificationV9(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager
        )
        {
            // The table name and code come from constants of the partial class rather than from
            // literals, so renaming the table means changing those constants, not these lines.
            string tableName = CsImeRoutesTableName;
            string tableCode = CsImeRoutesTableCode;

            // NewTableSpecification must run first, because every AddColumn call and every
            // Indexes.Add below works on the object it returns.
            TableSpecification tableSpecification = 
                NewTableSpecification(owner, executionOptions, tableName, tableCode);

            // This is table-level text. It is separate from the per-column documentation passed as
            // the last argument of each AddColumn call.
            tableSpecification.Documentation =
                "Routes which decide to which URL, with which headers and parameters, an incoming message is forwarded.";

            // AddColumn takes its arguments by position: the column name, the type, three size
            // slots, a boolean flag, a default value expression, three further slots left null in
            // this method, and the documentation text. Both validity dates pass true in the flag
            // slot and have no default, which matches their text that an empty value means no
            // bound. Together they form a half-open window: a message at exactly date_start is
            // inside it, and a message at exactly date_end is outside it.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "date_start",
                "datetime",
                null,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "First moment from which the route applies to incoming messages, in UTC. Empty means no start."
            );

            // This column has the same shape as date_start. Because the end moment is excluded, a
            // route meant to cover a whole day needs date_end set to the first moment of the
            // following day, in UTC.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "date_end",
                "datetime",
                null,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Moment from which the route no longer applies to incoming messages, in UTC. Empty means no end."
            );

            // Defaults are written as expression text. Booleans are true or false without quotes,
            // and strings are in single quotes, such as '%' and 'N'. This column passes false in
            // the flag slot with a default of true, so a new route is active unless it is switched
            // off explicitly.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "active_flag",
                "boolean",
                null,
                null,
                null,
                false,
                "true",
                null,
                null,
                null,
                "Whether the route is active. Only active routes receive messages."
            );

            // All seven pat_ columns default to '%'. In like matching, '%' stands for any run of
            // characters, including none, so a new route matches every message until a pattern is
            // narrowed. For example, ABC% matches the code ABC123 but not XABC, and an underscore
            // matches exactly one character. Each pattern is documented as one that must match for
            // the route to apply, so narrowing any single column narrows the whole route.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_license_contract_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the licence contract code of an incoming message must match for the route to apply."
            );

            // This pattern is sized by IUID_COLUMN_MAX_LENGTH like the other identifier patterns.
            // It is indexed by cs_ire_n3 further down.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_object_entity",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the object entity of an incoming message must match for the route to apply."
            );

            // Unlike the other patterns, this one has a length of 1. It can hold only a single
            // character: '%' for any action, '_' for any one-character action, or one literal
            // character that the action must equal. A pattern such as a letter followed by % does
            // not fit. The default '%' must keep fitting if this length is ever changed.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_action",
                "string",
                1,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the action of an incoming message must match for the route to apply."
            );

            // This pattern is not among the four pattern columns that receive an index below.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_appl_client_id",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the client identifier of an incoming message must match for the route to apply."
            );

            // This pattern is matched against the driver name of the incoming message. Like the
            // client identifier pattern, it has no index below.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_provider_name",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the driver name of an incoming message must match for the route to apply."
            );

            // This pattern is indexed by cs_ire_n4 below.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_data_container_id",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the data container identifier of an incoming message must match for the route to apply."
            );

            // This pattern is indexed by cs_ire_n2 below. It is the last of the seven pattern
            // columns; the columns after it describe delivery rather than matching.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pat_appl_partition_c",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                "'%'",
                null,
                null,
                null,
                "Pattern, in the style of the SQL operator like, which the partition code of an incoming message must match for the route to apply."
            );

            // This is free text of up to 4000 characters. It passes true in the flag slot with no
            // default, as the other optional columns here do.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "description",
                "string",
                4000,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Description of the purpose of the route."
            );

            // The method text is limited to 30 characters and has no default. Unlike most delivery
            // columns, it passes false in the flag slot, the same value the pattern columns and
            // switch columns use.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "delivery_method",
                "string",
                30,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "HTTP method with which the message is sent to the URL of the route, such as POST."
            );

            // The URL may be up to 4000 characters. It passes true in the flag slot, so it is
            // grouped with the optional columns rather than with delivery_method.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "push_url",
                "string",
                4000,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "URL to which the message is sent."
            );

            // This is the first numbered name and value pair. Parameters 1 to 5 are added here,
            // and parameters 6 to 15 only after the indexes, giving 15 parameter pairs against 5
            // header pairs. Each name and value is limited to IUID_COLUMN_MAX_LENGTH, and a pair
            // whose name is empty is documented as unused.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_1_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 1 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            // Values are templates: placeholders between braces are replaced by values of the
            // message and the route. The column length limits the stored template, not the result,
            // so a short template can expand into a longer value once its placeholders are filled.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_1_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 1, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // The second pair repeats the shape of the first. The name and value columns of one
            // pair belong together, so adding or renaming one side means doing the same to the
            // other.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_2_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 2 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_2_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 2, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // The third pair uses the same type, length, flag and template behaviour as the pairs
            // before it.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_3_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 3 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_3_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 3, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_4_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 4 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_4_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 4, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // Parameter 5 is the last parameter added before the header pairs. The numbering
            // resumes at 6 after the indexes.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_5_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 5 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_5_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 5, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // Header pairs follow the same pattern as parameter pairs: a name column and a
            // template value column, both limited to IUID_COLUMN_MAX_LENGTH. An empty name is
            // documented as an unused header.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_1_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of HTTP header 1 which is sent to the URL of the route. Empty when the header is not used."
            );

            // Header values are templates too, so one route can send a different header value for
            // each message, depending on the message's own values.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_1_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of HTTP header 1, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // The second header pair has the same shape as the first.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_2_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of HTTP header 2 which is sent to the URL of the route. Empty when the header is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_2_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of HTTP header 2, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_3_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of HTTP header 3 which is sent to the URL of the route. Empty when the header is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_3_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of HTTP header 3, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_4_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of HTTP header 4 which is sent to the URL of the route. Empty when the header is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_4_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of HTTP header 4, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // Header 5 is the last header pair. No further header columns are added anywhere in
            // this method, unlike the parameters, which continue up to 15.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_5_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of HTTP header 5 which is sent to the URL of the route. Empty when the header is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "header_5_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of HTTP header 5, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // This is the route identifier, of type guid, with false in the flag slot and no
            // default. Its column name is taken from the constant CsUnmappedIuidsTableCode, and
            // the unique index cs_ire_uk_uid below names the same constant, so the column and its
            // index stay in step if that constant changes.
            AddColumn(owner, executionOptions, tableSpecification, CsUnmappedIuidsTableCode, "guid", null,
                null, null, false, null, null, null, null, "Unique identifier of the route.");

            // This adds the shared central logging metrics and is the only place the manager
            // argument is used. Its two trailing boolean arguments are false and true.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, tableSpecification, false, true);

            // This is the unique primary key index on ID_COLUMN. No AddColumn call in this method
            // adds that column, so the index relies on it already being in the specification from
            // the calls that ran before.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_pk",
                    true,
                    ID_COLUMN)
            );

            // This second unique index is on ORIG_SYSTEM_REFERENCE. Like ID_COLUMN, that column is
            // not one of those added by AddColumn in this method.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_uk_ose",
                    true,
                    ORIG_SYSTEM_REFERENCE)
            );

            // This third unique index is on the route identifier column. Together with cs_ire_pk
            // and cs_ire_uk_ose, the table has three unique keys, and two routes cannot share a
            // value in any of them.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_uk_uid",
                    true,
                    CsUnmappedIuidsTableCode)
            );

            // Non-unique indexes cover four of the seven pattern columns: the licence contract
            // code in n1, the partition in n2, the object entity in n3 and the data container in
            // n4. The action, client identifier and driver name patterns have no index. Index
            // names use the cs_ire_ prefix followed by pk, uk_ or n with a number.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_n1",
                    false,
                    "pat_license_contract_code")
            );

            // The partition pattern gets its own single-column index rather than sharing one with
            // the contract code.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_n2",
                    false,
                    "pat_appl_partition_c")
            );

            // The object entity pattern is indexed on its own, like the other indexed patterns.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_n3",
                    false,
                    "pat_object_entity")
            );

            // This is the last index. Every column added after this point is left without an
            // index.
            tableSpecification.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_ire_n4",
                    false,
                    "pat_data_container_id")
            );

            // Columns from here on are added after the indexes, and none of them is indexed.
            // Session pooling defaults to true, so cookies from the target are kept between
            // messages unless a route turns pooling off.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pool_web_session_flag",
                "boolean",
                null,
                null,
                null,
                false,
                "true",
                null,
                null,
                null,
                "Whether the cookies of the web session with the target are kept and reused between messages."
            );

            // An empty key gives the route a pool of its own. Routes that carry the same non-empty
            // key share one pool and its cookies. For example, two routes with the key A reuse the
            // same web sessions, while a third route with an empty key does not share them.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "pool_web_session_key",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of the pool of web sessions to share between routes. When empty, each route has its own pool."
            );

            // Parameters 6 to 15 continue the numbering from parameter 5 with the same type,
            // length, flag and template behaviour. The parameter pairs therefore form one series
            // numbered 1 to 15, even though they are split around the indexes.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_6_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 6 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            // The value of parameter 6 is a brace template, filled the same way as the values of
            // parameters 1 to 5.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_6_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 6, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_7_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 7 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_7_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 7, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_8_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 8 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_8_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 8, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_9_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 9 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_9_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 9, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_10_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 10 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            // Parameter 10 has the same shape as the other pairs. Only the number in the column
            // names and documentation changes from one pair to the next.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_10_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 10, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_11_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 11 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_11_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 11, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_12_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 12 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_12_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 12, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_13_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 13 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_13_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 13, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_14_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 14 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_14_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 14, in which placeholders between braces are replaced by the values of the message and the route."
            );

            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_15_code",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of parameter 15 which is sent to the URL of the route. Empty when the parameter is not used."
            );

            // Parameter 15 is the last parameter pair added in this method.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "parameter_15_value",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Value of parameter 15, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // Decimal columns leave the length slot null and fill the next two slots with 15 and
            // 0. Read as precision and scale, that allows whole numbers of up to 15 digits, so
            // only whole milliseconds can be stored. For example, 30000 means thirty seconds. The
            // flag slot is true, so the timeout may be left empty.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "http_timeout_ms",
                "decimal",
                null,
                15,
                0,
                true,
                null,
                null,
                null,
                null,
                "Time in milliseconds after which sending to the URL is stopped."
            );

            // The text is searched for in the target's answer without regard to case. For example,
            // a value of error matches an answer containing Error or ERROR.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "answer_failure",
                "string",
                4000,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Text which, when the answer of the target contains it, marks the delivery as failed. The comparison ignores case."
            );

            // The comparison is case-insensitive containment, so a short value can match more than
            // intended. For example, a value of ok is found in an answer containing OK, and also
            // in one containing the word token.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "answer_success",
                "string",
                4000,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Text which the answer of the target must contain to mark the delivery as successful. The comparison ignores case."
            );

            // The content type is optional text of up to IUID_COLUMN_MAX_LENGTH characters. It
            // describes the body template in push_payload.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "push_content_type",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Content type of the body which is sent to the URL."
            );

            // The body template is stored with up to 4000 characters and uses the same brace
            // placeholders as parameter and header values. The limit applies to the stored
            // template, not to the filled body.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "push_payload",
                "string",
                4000,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Body which is sent to the URL, in which placeholders between braces are replaced by the values of the message and the route."
            );

            // Messages whose template renders to the same label count as repeats for the same
            // object. The two de-duplication columns that follow compare that rendered label.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "object_label_template",
                "string",
                4000,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Template of the label of the object of the message, with placeholders between braces, used to find repeated messages for the same object."
            );

            // This defaults to false, so de-duplication is off for a new route. When it is on,
            // messages with the same object label are handled once within the number of seconds in
            // dedup_oll_duration_sec.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "dedup_oll_flag",
                "boolean",
                null,
                null,
                null,
                false,
                "false",
                null,
                null,
                null,
                "Whether messages with the same object label are handled once within the duration of de-duplication."
            );

            // The duration is a whole number of seconds of up to 15 digits, like http_timeout_ms.
            // For example, with 300, a message whose label was already handled or planned in the
            // preceding five minutes is not forwarded again, while a repeat arriving more than 300
            // seconds later is.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "dedup_oll_duration_sec",
                "decimal",
                null,
                15,
                0,
                true,
                null,
                null,
                null,
                null,
                "Number of seconds within which a message with an object label which was already handled or planned is not forwarded again."
            );

            // Pausing is a separate column from active_flag, so a route can be active and paused
            // at the same time. This flag defaults to false.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "paused_flag",
                "boolean",
                null,
                null,
                null,
                false,
                "false",
                null,
                null,
                null,
                "Whether forwarding on the route is paused."
            );

            // The kind is a single character that defaults to 'N', so a route forwards to a URL
            // unless it is marked D, which stores the message for download instead. The column
            // accepts any single character, but the documentation names only these two.
            AddColumn(
                owner,
                executionOptions,
                tableSpecification,
                "type_ind",
                "string",
                1,
                null,
                null,
                false,
                "'N'",
                null,
                null,
                null,
                "Kind of route: N to forward to a URL, or D to store the message for download by a Data Replicator."
            );

            // This returns the object NewTableSpecification created, now holding the
            // documentation, columns, logging metrics and indexes added above.
            return tableSpecification;
        }
    }
}
