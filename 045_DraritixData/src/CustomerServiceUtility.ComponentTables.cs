/*
 * Builds the data dictionary entries for three Customer Service tables: the link table
 * cs_pdt_components that ties products to components, the component catalogue cs_components, and
 * the session table cs_sessions. Each method follows the same sequence. NewTableSpecification
 * creates the specification from the table name and code constants, and a documentation text is
 * set. AddColumn then appends the table's own columns, AddDefaultCentralLoggingMetrics is applied
 * with the manager, and IndexSpecification entries are added before the result is returned. The
 * methods keep no state between calls; all work flows through owner, executionOptions and the
 * result object.
 */
using System;
using System.Collections.Concurrent;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data {
    /// <summary>
    /// Customer Service tools.
    /// </summary>
    public static partial class CustomerServiceUtility {

        /// <summary>
        /// Returns the specification of the Customer Service cs_pdt_components table and stores it in the provided in-memory provider.
        /// </summary>
        /// <param name="owner">Container state.</param>
        /// <param name="executionOptions">Output-rij en query informatie.</param>
        /// <param name="manager">Provider manager for Customer Service data.</param>
        /// <returns>Data dictionary for the cs_pdt_components table.</returns>
        public static TableSpecification GetCsPdtComponentsTableSpecificationV9(
          GlobalState owner,
          ExecutionOptions executionOptions,
          IProviderManager manager)
        {
            // The name and code come from the class's constants, so the table is renamed by
            // changing those constants rather than this method.
            string tableName = CsPdtComponentsTableName;
            string tableCode = CsPdtComponentsTableCode;

            // Every later step adds to this one object, and owner and executionOptions are passed
            // on unchanged to each AddColumn and IndexSpecification call below.
            TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

            result.Documentation =
              @"Links between products and the components which they include, with the value of the component in the product.";

            // In each AddColumn call, the column name and type are followed by three size slots
            // and a boolean. String columns fill only the first slot, decimal columns with a size
            // fill the last two, and guid columns fill none. The boolean is false for the two link
            // columns here and true for quantity and display_value, whose texts say they may be
            // empty.
            AddColumn(owner, executionOptions, result, "pdt_uid", "guid", null, null, null, false
                , null, null, null, null
                , "Unique identifier of the product in cs_products that includes the component.", null
                );

            AddColumn(owner, executionOptions, result, "cpt_uid", "guid", null, null, null, false
                , null, null, null, null
                , "Unique identifier of the component in cs_components that the product includes."
                , null
                );

            // quantity passes 22 and 7 in the decimal slots. Read as precision and scale, that
            // allows 15 digits before the point and 7 after it, so 12345.1234567 fits but
            // 0.00000001 would need an eighth decimal.
            AddColumn(owner, executionOptions, result,
                                  "quantity", "decimal", null, 22, 7, true, null, null, null, null
                                  , "Amount of the component in the product, such as the limit of a metric or the price of a price element; empty when it has no amount."
                                  , null
                );

            // display_value holds the text shown to users and has a length slot of 15. A formatted
            // value such as "1,000,000.00 EUR" is 16 characters and would be one too long.
            AddColumn(owner, executionOptions, result, "display_value", "string", 15, null
                , null, true, null, null, null, null
                , "Value of the component in the product as shown to users, such as a limit or a price.", null
                );

            // This is the row's own guid identifier. Its column name is the constant
            // CsUnmappedIuidsTableCode, which the other two tables in this file also use and which
            // cs_pot_uk_uid indexes below, so changing the constant renames this column and its
            // index column together.
            AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false
                , null, null, null, null
                , "Unique identifier of the link between the product and the component.", null
                );

            // This call runs after the table's own columns and before the indexes, with the same
            // false and true flags in all three methods of this file. It is the only place where
            // manager is used, and the first two indexes below name ID_COLUMN and
            // ORIG_SYSTEM_REFERENCE, which no AddColumn call in this method adds.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result
                , false, true);

            // The boolean after each index name is true for the pk, uk and nk indexes and false
            // for the fk and numbered lookup indexes. This first entry is the primary key on
            // ID_COLUMN.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_pot_pk"
                  , true
                  , ID_COLUMN
                  )
                );

            // The true flag matches the uk in the name, keeping ORIG_SYSTEM_REFERENCE distinct per
            // row.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_pot_uk_ose"
                  , true
                  , ORIG_SYSTEM_REFERENCE
                  )
                );

            // This is a second unique key on the guid column added above, separate from the
            // primary key on ID_COLUMN.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_pot_uk_uid"
                  , true
                  , CsUnmappedIuidsTableCode
                  )
                );

            // This natural key spans both link columns with the flag set to true, so a product
            // includes a given component at most once. For example, product A with component X is
            // one row, while A with Y and B with X are separate rows. pdt_uid is listed first.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_pot_nk"
                  , true
                  , "pdt_uid", "cpt_uid"
                  )
                );

            // Non-unique indexes cover each side of the link. pdt_uid already leads cs_pot_nk, but
            // cpt_uid does not, so lookups by component go through cs_pot_cpt_fk.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_pot_pdt_fk"
                  , false
                  , "pdt_uid"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_pot_cpt_fk"
                  , false
                  , "cpt_uid"
                  )
                );

            // The specification is only returned. Nothing in this method saves it, so the caller
            // decides what to do with it.
            return result;
        }

        /// <summary>
        /// Returns the specification of the Customer Service cs_components table and stores it in the provided in-memory provider.
        /// </summary>
        /// <param name="owner">Container state.</param>
        /// <param name="executionOptions">Output-rij en query informatie.</param>
        /// <param name="manager">Provider manager for Customer Service data.</param>
        /// <returns>Data dictionary for the cs_components table.</returns>
        public static TableSpecification GetCsComponentsTableSpecificationV9(
          GlobalState owner,
          ExecutionOptions executionOptions,
          IProviderManager manager)
        {
            // The same steps as the link table follow, here with the cs_components name and code
            // constants.
            string tableName = CsComponentsTableName;
            string tableCode = CsComponentsTableCode;

            TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

            result.Documentation =
              @"Components, such as connectors, user interface languages and limits, from which products are composed.";

            // group_code and code are both required and have a length of 60. The cs_cpt_nk index
            // below makes code unique on its own, not per group, so one code cannot appear in two
            // groups.
            AddColumn(owner, executionOptions, result, "group_code", "string", 60, null, null, false
                , null, null, null, null
                , @"Code of the component group, such as APP, CONNECTOR, METRICS, UILANG or PRICEPDT."
                , null
                );

            AddColumn(owner, executionOptions, result, "code", "string", 60, null, null, false
                , null, null, null, null
                 , @"Unique code of the component across all groups, such as MaxParallelRequests or isfreemium."
                , null
                );

            // group_sorting_order passes 3 and 0, which as precision and scale allow whole numbers
            // up to 999. Groups with orders 10, 20 and 30 are listed in that order, lowest first.
            AddColumn(owner, executionOptions, result,
                                  "group_sorting_order", "decimal", null, 3, 0, false, null, null, null, null
                                  , @"Position of the component group when the groups are listed, lowest first.", null
                );

            // group_description, description, icon_url and documentation_url all take their length
            // from IUID_COLUMN_MAX_LENGTH, as do several cs_sessions columns, so changing that
            // constant resizes all of them together. Here group_description is required and the
            // other three are optional.
            AddColumn(owner, executionOptions, result, "group_description", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, false, null, null, null, null
                , @"Description of the component group, such as Connectors, Metrics or Product Pricing."
                , null
                );

            AddColumn(owner, executionOptions, result, "description", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Description of the component."
                , null
                );

            // There are six optional search descriptions with lengths of 4000, 2000, 450, 250, 80
            // and 45. Each is a separate column, and nothing in this method keeps the shorter ones
            // in line with the longer ones.
            AddColumn(owner, executionOptions, result, "seo_description_4000", "string", 4000
                , null, null, true, null, null, null, null
                , @"Description of the component for search engines, in at most 4000 characters over several lines."
                , null
                );

            AddColumn(owner, executionOptions, result, "seo_description_2000", "string", 2000
                , null, null, true, null, null, null, null
                , @"Description of the component for search engines, in at most 2000 characters over several lines."
                , null
                );

            AddColumn(owner, executionOptions, result, "seo_description_450", "string", 450
                , null, null, true, null, null, null, null
                , @"Description of the component for search engines, in at most 450 characters over several lines."
                , null
                );

            AddColumn(owner, executionOptions, result, "seo_description_250", "string", 250
                , null, null, true, null, null, null, null
                , @"Description of the component for search engines, in at most 250 characters over several lines."
                , null
                );

            AddColumn(owner, executionOptions, result, "seo_description_80", "string", 80
                , null, null, true, null, null, null, null
                , @"Description of the component for search engines, in at most 80 characters on one line."
                , null
                );

            AddColumn(owner, executionOptions, result, "seo_description_45", "string", 45
                , null, null, true, null, null, null, null
                , @"Description of the component for search engines, in at most 45 characters on one line."
                , null
                );

            AddColumn(owner, executionOptions, result, "icon_url", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"URL of the icon of the component."
                , null
                );

            AddColumn(owner, executionOptions, result, "documentation_url", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"URL of the web page that documents the component."
                , null
                );

            // clfeat_number passes 6 and 0, which allows whole numbers up to 999999. It is
            // optional, so a component that switches on no feature leaves it empty.
            AddColumn(owner, executionOptions, result, "clfeat_number", "decimal", null, 6
                , 0, true, null, null, null, null
                , @"Number of the licence key feature that the component switches on; empty when it switches on none."
                , null
                );

            // This guid column uses the same constant as in the other tables, and cs_cpt_uk_uid
            // indexes it below.
            AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false
                , null, null, null, null
                , "Unique identifier of the component.", null
                );

            // This uses the same flags as the other two tables, and it comes before the indexes on
            // ID_COLUMN and ORIG_SYSTEM_REFERENCE, which this method does not add through
            // AddColumn.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result
                , false, true);

            // The primary key, the ORIG_SYSTEM_REFERENCE key and the guid key mirror those of
            // cs_pdt_components. Unlike the link table, this one has no fk indexes.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_cpt_pk"
                  , true
                  , ID_COLUMN
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_cpt_uk_ose"
                  , true
                  , ORIG_SYSTEM_REFERENCE
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_cpt_uk_uid"
                  , true
                  , CsUnmappedIuidsTableCode
                  )
                );

            // The natural key is code alone. For example, once MaxParallelRequests exists under
            // METRICS, adding it again under APP would break this key instead of creating a second
            // row.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_cpt_nk"
                  , true
                  , "code"
                  )
                );

            // As with the link table, the specification is only returned to the caller.
            return result;
        }

        /// <summary>
        /// Returns the specification of the Customer Service cs_sessions table and stores it in the provided in-memory provider.
        /// </summary>
        /// <param name="owner">Container state.</param>
        /// <param name="executionOptions">Output-rij en query informatie.</param>
        /// <param name="manager">Provider manager for Customer Service data.</param>
        /// <returns>Data dictionary for the cs_sessions table.</returns>
        public static TableSpecification GetCsSessionsTableSpecificationV9(
          GlobalState owner,
          ExecutionOptions executionOptions,
          IProviderManager manager)
        {
            // The same steps follow again, with the cs_sessions constants and a much longer column
            // list.
            string tableName = CsSessionsTableName;
            string tableCode = CsSessionsTableCode;

            TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

            result.Documentation =
              @"Sessions of Draritix applications and web applications, with their start, end, user and installation.";

            // session_id is the session's outside identifier: required and up to 64 characters.
            // cs_ssn_nk below makes it unique, so repeated reports of one session must land on the
            // same row.
            AddColumn(owner, executionOptions, result, "session_id", "string", 64, null, null, false
                , null, null, null, null
                , @"Unique identifier of the session.", null
                );

            // This row guid is separate from session_id. It is indexed by cs_ssn_uk_uid and named
            // by the same shared constant as in the other tables.
            AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false
                , null, null, null, null
                , "Unique identifier of the session row.", null
                );

            // Of the three logging IDs, only the create ID is required; the start and end IDs are
            // optional. None of them passes a size, unlike the other decimal columns, and each
            // gets its own non-unique index below (n3, n1 and n2).
            AddColumn(owner, executionOptions, result, "lgg_id_session_create", "decimal", null, null
                , null, false, null, null, null, null
                , @"Logging ID in cs_logging of the message that made the session known."
                , null
                );

            AddColumn(owner, executionOptions, result, "lgg_id_session_start", "decimal", null, null
                , null, true, null, null, null, null
                , @"Logging ID in cs_logging of the message that reported the start of the session."
                , null
                );

            AddColumn(owner, executionOptions, result, "lgg_id_session_end", "decimal", null, null, null
              , true, null, null, null, null
                , @"Logging ID in cs_logging of the message that reported the end of the session."
                , null
                );

            // Both moments are in UTC and optional, which matches their optional start and end
            // logging IDs.
            AddColumn(owner, executionOptions, result, "date_session_start", "datetime", null, null
                , null, true, null, null, null, null
                , @"Moment the session started in UTC.", null
                );

            AddColumn(owner, executionOptions, result, "date_session_end", "datetime", null, null, null
              , true, null, null, null, null
                , @"Moment the session ended in UTC.", null
                );

            AddColumn(owner, executionOptions, result, "date_d2d_session_start_load", "datetime", null
                , null, null, false, null, null, null, null
                , @"Moment the session start was registered with a former analytics service in UTC; not filled since that registration stopped."
                , null
                );

            AddColumn(owner, executionOptions, result, "date_d2d_session_end_load", "datetime", null
                , null, null, true, null, null, null, null
                , @"Moment the session end was registered with a former analytics service in UTC; not filled since that registration stopped."
                , null
                );

            AddColumn(owner, executionOptions, result, "date_d2d_logo_load", "datetime", null, null
                , null, false, null, null, null, null
                , @"Moment the session was registered on the logo with a former analytics service in UTC; not filled since that registration stopped."
                , null
                );

            // Each message code pairs with one of the three logging ID columns above: create,
            // start and end. All are optional strings of up to 250 characters.
            AddColumn(owner, executionOptions, result, "message_code_session_create", "string", 250
                , null, null, true, null, null, null, null
                , @"Message code of the message that made the session known.", null
                );

            AddColumn(owner, executionOptions, result, "message_code_session_start", "string", 250
                , null, null, true, null, null, null, null
                , @"Message code of the message that reported the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "message_code_session_end", "string", 250
                , null, null, true, null, null, null, null
                , @"Message code of the message that reported the end of the session.", null
                );

            // The columns from gui_module_name through process_id record the context at the start
            // of the session, and all of them are optional.
            AddColumn(owner, executionOptions, result, "gui_module_name", "string", 250, null, null, true
                , null, null, null, null
                , @"Name of the user interface module at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "gui_module_version", "string", 30, null, null, true
                , null, null, null, null
                , @"Version of the user interface module at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "gui_ip_address_external", "string", 250, null
                , null, true, null, null, null, null
                , @"IP address of the machine of the user as seen from the internet at the start of the session."
                , null
                );

            AddColumn(owner, executionOptions, result, "draretro", "string", 60, null, null, true, null, null
              , null, null
              , @"Draritix installation identifier at the start of the session.", null
              );

            AddColumn(owner, executionOptions, result, "iuid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true
              , null, null, null, null
              , @"Draritix user identifier at the start of the session.", null
              );

            AddColumn(owner, executionOptions, result, "license_code", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Code of the licence at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "billing_id", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Identifier used to bill the session.", null
                );

            AddColumn(owner, executionOptions, result, "billing_reference", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Free-text reference accompanying the billing identifier at the start of the session."
                , null
                );

            AddColumn(owner, executionOptions, result, "request_id", "string", 60, null, null, true
              , null, null, null, null
                , @"Identifier of the request at the start of the session.", null
                );

            // managed_thread_id and task_id are int32, while process_id below is int64.
            AddColumn(owner, executionOptions, result, "managed_thread_id", "int32", null, null, null, true
              , null, null, null, null
                , @"Identifier of the thread at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "task_id", "int32", null, null, null, true
              , null, null, null, null
                , @"Identifier of the task at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "machine_name_full", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Fully qualified name of the machine at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "executable_name", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"File name of the executable at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "user_name", "string", IUID_COLUMN_MAX_LENGTH, null
                , null, true, null, null, null, null
                , @"Operating system user at the start of the session.", null
                );

            // The process identifier uses int64, so it has more range than the int32 thread and
            // task identifiers.
            AddColumn(owner, executionOptions, result, "process_id", "int64", null, null, null, true
              , null, null, null, null
                , @"Operating system identifier of the process at the start of the session.", null
                );

            // bubs_gbr_id and bubs_lvr_id below both pass 15 and 0, allowing whole numbers of up
            // to 15 digits, such as 999999999999999. They are indexed by n5 and n7.
            AddColumn(owner, executionOptions, result, "bubs_gbr_id", "decimal", null, 15, 0, true
                , null, null, null, null
                , @"ID of the person in bubs associated with the session.", null
                );

            AddColumn(owner, executionOptions, result, "cognito_id", "string", 100, null, null, true
              , null, null, null, null
                , @"User identifier in Amazon Cognito associated with the session.", null
                );

            AddColumn(owner, executionOptions, result, "bubs_lvr_id", "decimal", null, 15, 0, true
                , null, null, null, null
                , @"ID of the organisation in bubs associated with the session.", null
                );

            AddColumn(owner, executionOptions, result, "license_key_identifier", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Identifier of the licence key at the start of the session.", null
                );

            AddColumn(owner, executionOptions, result, "gui_language_code", "string", IUID_COLUMN_MAX_LENGTH
                , null, null, true, null, null, null, null
                , @"Language code of the user interface.", null
                );

            // Eight optional int64 counters follow, one per message level, ending with a counter
            // for unknown levels.
            AddColumn(owner, executionOptions, result, "lgg_audit_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of audit messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_debug_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of debug messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_error_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of error messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_info_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of information messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_failure_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of failure messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_license_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of licence messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_warning_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of warning messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "lgg_unknown_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of messages of an unknown level logged in the session.", null
                );

            // Two further counters track the itgenlic125 and itgenlic715 messages named in their
            // columns.
            AddColumn(owner, executionOptions, result, "itgenlic125_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of itgenlic125 messages logged in the session.", null
                );

            AddColumn(owner, executionOptions, result, "itgenlic715_cnt", "int64", null, null, null, true
              , null, null, null, null
                , @"Number of itgenlic715 messages logged in the session.", null
                );

            // This uses the same flags as the other tables. ID_COLUMN, ORIG_SYSTEM_REFERENCE and
            // DATE_CREATED_COLUMN are indexed below but not added by any AddColumn call in this
            // method.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result
                , false, true);

            // The first three indexes match those of the other two tables: the primary key, the
            // ORIG_SYSTEM_REFERENCE key and the guid key.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_pk"
                  , true
                  , ID_COLUMN
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_uk_ose"
                  , true
                  , ORIG_SYSTEM_REFERENCE
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_uk_uid"
                  , true
                  , CsUnmappedIuidsTableCode
                  )
                );

            // The natural key on session_id is what keeps one row per session.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_nk"
                  , true
                  , "session_id"
                  )
                );

            // Non-unique indexes n1 to n11 cover the logging IDs, cognito_id, the bubs IDs, iuid,
            // draretro, request_id, the external IP address and DATE_CREATED_COLUMN. A new lookup
            // index would take the next number, cs_ssn_n12.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n1"
                  , false
                  , "lgg_id_session_start"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n2"
                  , false
                  , "lgg_id_session_end"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n3"
                  , false
                  , "lgg_id_session_create"
                  )
                );

            // cognito_id is optional, so this index also holds rows without a value.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n4"
                  , false
                  , "cognito_id"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n5"
                  , false
                  , "bubs_gbr_id"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n6"
                  , false
                  , "iuid"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n7"
                  , false
                  , "bubs_lvr_id"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n8"
                  , false
                  , "draretro"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n9"
                  , false
                  , "request_id"
                  )
                );

            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n10"
                  , false
                  , "gui_ip_address_external"
                  )
                );

            // This is the only index here on DATE_CREATED_COLUMN, which none of the AddColumn
            // calls in this method adds.
            result
              .Indexes
              .Add(
                new IndexSpecification(owner, executionOptions
                  , "cs_ssn_n11"
                  , false
                  , DATE_CREATED_COLUMN
                  )
                );

            // The specification with its indexes is returned to the caller without being stored
            // here.
            return result;
        }
    }
}
