/*
 * Builds three table specifications for the customer service schema: a report table of aggregated
 * session I/Os, the prices of product elements, and the applications that parties own. Each method
 * runs the same sequence. It asks NewTableSpecification for an object from a table name and code
 * constant, then sets its Documentation text and adds columns through AddColumn in the order
 * listed. It then calls AddDefaultCentralLoggingMetrics with the provider manager and returns the
 * result after adding IndexSpecification entries. The methods are static, share no mutable state
 * beyond the class constants and helpers, and can be called in any order.
 */
using Draritix.Basics;
using System;

namespace Draritix.Data
{
     public static partial class CustomerServiceUtility
    {
        #region Report customer service aggregated session i/os rpt.
        /// <summary>
        /// Retrieve the V9-based table specification of report customer service aggregated session i/os rpt.
        /// </summary>
        /// <param name="owner">Owner of this report.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="manager">Provider to link this table to.</param>
        /// <returns>Table specification for report customer service aggregated session i/os rpt.</returns>
        public static TableSpecification GetCsAggregatedSessionGalvodorRptTableSpecificationV9(GlobalState               owner,
                                                                                          ExecutionOptions          executionOptions,
                                                                                          IProviderManager          manager)
        {
            // Every later step writes into this one result object. Its name and code come from
            // constants declared elsewhere in the partial class, so renaming the table means
            // changing those constants, not this method.
            var result =
                NewTableSpecification(
                                         owner,
                                         executionOptions,
                                         CsAggregatedSessionGalvodorRptTableName,
                                         CsAggregatedSessionGalvodorRptTableCode);

            // The 31-day window and daily refill are stated only as documentation. Nothing in this
            // method limits the rows to that window; that depends on whatever loads the table.
            result.Documentation =
                "Report table which the daily job refills with the aggregate of the last 31 days of the aggregated I/Os, as used by invoicing and usage reports.";
            // ID

            AddColumn(
                owner,
                executionOptions,
                result,
                CsUnmappedIuidsTableCode,
                DotnetDataType.Guid,
                documentation: "Unique ID.");
            // Aggregation key.

            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "iuid",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Draritix user identifier shared by the aggregated I/Os.");

            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "ip_address_external_sender",
                                   DotnetDataType.String,
                                   250,
                                   documentation: "IP address of the last network hop shared by the aggregated I/Os, in IPv6 notation.");

            // Together with date_execution, this column forms the composite index cs_ast_n6 added
            // near the end of the method. Keep its name in step with that index if it is ever
            // renamed.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "data_container_id",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Identifier of the data container shared by the aggregated I/Os.");

            // Capped at 30 characters. Any action value longer than that has to be shortened by
            // whatever writes the row, because this specification only declares the width.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "action",
                                   DotnetDataType.String,
                                   30,
                                   documentation: "Action shared by the aggregated I/Os.");

            // Declared without a nullable argument, unlike the partition, name and contract
            // columns that follow. Successful and failed I/Os with otherwise equal keys therefore
            // sit in separate rows.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "successful_flag",
                                   DotnetDataType.Boolean,
                                   documentation: "Whether the aggregated I/Os were successful.");

            // From this column on, the key columns pass nullable: true, so a missing partition is
            // a valid key value rather than a reason to drop the row. The non-unique index
            // cs_ast_n3 supports filtering on it.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "appl_partition_c",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Code of the partition shared by the aggregated I/Os.",
                                   nullable: true);

            // The column only stores text. Cutting the name at its first space, as the
            // documentation describes, is done by the writer of the row, not by anything in this
            // specification. The column is indexed by cs_ast_n5.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "call_safe_name",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Call-safe name of the object shared by the aggregated I/Os, up to its first space.",
                                   nullable: true);

            // Nullable, so I/Os not yet attributed to a licence contract can still be stored.
            // Invoicing queries that group by contract must decide how to treat the null group.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "license_contract_code",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Code of the licence contract to which the aggregated I/Os are attributed.",
                                   nullable: true);

            // Stores a driver name at IUID_COLUMN_MAX_LENGTH, like most descriptive strings in
            // this table. It is not indexed here.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "provider_name",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Name of the driver shared by the aggregated I/Os.",
                                   nullable: true);

            // Derived count.

            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "aggregation_count",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Number of aggregated I/Os in the row.");

            // This column is declared after aggregation_count but is still described as shared by
            // the aggregated I/Os. Its position in the specification does not decide whether it
            // takes part in grouping.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "application_name",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Name of the application which made the aggregated I/Os.",
                                   nullable: true);

            // Kept separate from application_name. Two versions of the same application therefore
            // produce distinct rows when the load groups on both.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "application_version",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Version of the application which made the aggregated I/Os.",
                                   nullable: true);

            // Indexed non-uniquely by cs_ast_n2, so many aggregated rows can share one billing
            // identifier, which is what usage reports per bill rely on.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "billing_id",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Identifier used to bill the aggregated I/Os.",
                                   nullable: true);

            // Free text that travels with billing_id. It is not indexed, so filtering by reference
            // alone scans the table.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "billing_reference",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Free-text reference accompanying the billing identifier.",
                                   nullable: true);

            // Aggregates of the aggregated I/Os.

            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_execution",
                                   DotnetDataType.DateTime,
                                   documentation: "Day on which the aggregated I/Os started execution, in UTC.");

            // Precision 15 and scale 0 allow whole numbers up to 999,999,999,999,999. Because the
            // daily load writes milliseconds despite the column name, readers must divide by 1000:
            // a stored 90000 means 90 seconds. The upper limit is then roughly 31,700 years of
            // summed duration.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "duration_sec",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Total duration of the aggregated I/Os; the daily load stores milliseconds in this column.");

            // Precision 15 and scale 0 hold whole byte counts up to just under 10^15, about one
            // petabyte per aggregated row. Nullable, so a row whose I/Os reported no byte count
            // can carry null rather than zero.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "bytes_received",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Total number of bytes received by the aggregated I/Os.",
                                   nullable: true);

            // Same range and nullability as bytes_received. The two columns are independent
            // totals, and neither is derived from the other.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "bytes_sent",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Total number of bytes sent by the aggregated I/Os.",
                                   nullable: true);

            // A summed whole number with the same 15-digit range. Null means no round-trip figure
            // was available, which differs from a stored 0.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "roundtrips",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Total number of network round trips made by the aggregated I/Os.",
                                   nullable: true);

            // Total of rows handled, summed over the aggregated I/Os. The 15-digit precision with
            // no scale rules out fractional values.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "row_count",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Total number of rows handled by the aggregated I/Os.",
                                   nullable: true);

            // This is a count of distinct keys within one row, not a sum. Adding it across rows
            // overcounts any key that appears in several rows. For example, a key used on two days
            // yields 1 + 1 = 2, even though only one key is involved.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "license_key_count",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Number of different licence keys among the aggregated I/Os.",
                                   nullable: true);

            // A distinct count like license_key_count. Totals over several rows need a recount
            // from source data rather than a sum of this column.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "pool_identity_count",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Number of different pool identities among the aggregated I/Os.",
                                   nullable: true);

            // Another per-row distinct count with the same caution: summing it over days or
            // partitions counts an installation once for every row it appears in.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "draretro_count",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Number of different installations among the aggregated I/Os.",
                                   nullable: true);

            // No nullable argument is passed. Since the daily load does not fill this flag, rows
            // from that load carry whatever AddColumn or the database supplies by default, and
            // queries should not read cache behaviour from them.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "from_disk_cache",
                                   DotnetDataType.Boolean,
                                   documentation: "Whether the aggregated I/Os were answered from the cache on disk; the daily load does not fill it.");

            // Mirrors from_disk_cache. It is also left unfilled by the daily load, so the two
            // flags say nothing about rows written by that job.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "from_memory_cache",
                                   DotnetDataType.Boolean,
                                   documentation: "Whether the aggregated I/Os were answered from the cache in memory; the daily load does not fill it.");

            // Sixteen characters fit the longest documented value, Network (7). Null covers
            // clients that did not state a kind; Local is used when the I/Os went over neither
            // network nor disk.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "protocol_kind",
                                   DotnetDataType.String,
                                   16,
                                   documentation: "What the aggregated I/Os went over: Network, Disk, or Local for neither; empty when the client did not state it.",
                                   nullable: true);

            // Thirty-two characters hold a protocol name such as Http or Tcp. The column is
            // independent of protocol_kind, and either one can be null without the other.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "protocol_form",
                                   DotnetDataType.String,
                                   32,
                                   documentation: "The protocol the aggregated I/Os used, such as Http or Tcp; empty when the client did not state it.",
                                   nullable: true);

            // This is the only use of manager in the method. All three methods in the class pass
            // the same false, true pair, so the standard columns this adds stay alike across the
            // tables.
            AddDefaultCentralLoggingMetrics(
                               owner,
                               executionOptions,
                               manager,
                               result,
                               false,
                               true);

            // The primary key is declared on the column named by ID_COLUMN, which no AddColumn
            // call in this method adds. That column has to be present in the specification through
            // the helper calls above.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_pk", true, ID_COLUMN));

            // Unique on the Guid column named by CsUnmappedIuidsTableCode, the same constant that
            // named the first column added. This makes the Guid a second unique handle on each
            // row.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_uk_uid", true, CsUnmappedIuidsTableCode));

            // Supports range filters over the 31-day window described in the documentation, such
            // as selecting the rows of the last few days.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_n1", false, "date_execution"));

            // Only the ID and Guid columns are declared unique. This and the following key indexes
            // are non-unique, so one key combination appearing in a single row depends on the
            // load, not on this specification.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_n2", false, "billing_id"));

            // A non-unique index on the nullable partition code, for filters by partition.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_n3", false, "appl_partition_c"));

            // A non-unique index on the sender address, for lookups by IP across the aggregated
            // rows.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_n4", false, "ip_address_external_sender"));

            // A non-unique index on the call-safe name, for lookups by object name.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_n5", false, "call_safe_name"));

            // A composite index with data_container_id leading. It serves filters on container
            // alone or on container plus date, while date-only filters rely on cs_ast_n1.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ast_n6", false, "data_container_id", "date_execution"));

            // The caller receives the filled specification. Nothing here creates the table, since
            // this method only describes it.
            return result;
        }
        #endregion

        #region Report customer service product pricings
        /// <summary>
        /// Retrieve the V9-based table specification of report customer service product pricings.
        /// </summary>
        /// <param name="owner">Owner of this report.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="manager">Provider to link this table to.</param>
        /// <returns>Table specification for report customer service product pricings.</returns>
        public static TableSpecification GetCsProductPricingsTableSpecificationV9(GlobalState               owner,
                                                                                  ExecutionOptions          executionOptions,
                                                                                  IProviderManager          manager)
        {
            // Uses the product pricings name and code constants. The rest of the method fills in
            // the same result, as in the other two methods.
            var result =
                NewTableSpecification(
                                         owner,
                                         executionOptions,
                                         CsProductPricingsTableName,
                                         CsProductPricingsTableCode);

            // Each row is one pricing element of one product, valid from date_start until
            // date_end.
            result.Documentation =
                "Prices of the elements of a product during a period.";

            // Holds the numeric identifier of a cs_products row as a 15-digit whole number. The
            // non-unique index cs_ppg_pdt_fk supports joins back to products.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "pdt_id",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Identifier of the product in cs_products to which the price applies.");

            // Sixty characters of element code. Together with pdt_id it forms the unique natural
            // key cs_ppg_nk, which does not include any date. A product can therefore hold only
            // one row per code, and a new price period for the same code means updating the
            // existing row or using another code.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "code",
                                   DotnetDataType.String,
                                   60,
                                   documentation: "Code of the pricing element.");

            // Uses IUID_COLUMN_MAX_LENGTH as its width, the same width used for most descriptive
            // text in this class.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "description",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "Description of the pricing element.");

            // Required start of validity, passed with no nullable argument.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_start",
                                   DotnetDataType.DateTime,
                                   documentation: "Date from which the price applies.");

            // Nullable, so a null end means the price applies with no known end. Per the
            // documentation the end date is exclusive: on that date the price no longer applies.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_end",
                                   DotnetDataType.DateTime,
                                   documentation: "Date on which the price no longer applies.",
                                   nullable: true);

            // Precision 13 and scale 2 give 11 digits before the decimal point and exact cents, up
            // to 99,999,999,999.99 euro per unit. An amount finer than a cent, such as 0.005,
            // cannot be stored as given.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "unit_amount",
                                   DotnetDataType.Decimal,
                                   precision: 13,
                                   scale: 2,
                                   documentation: "Price per unit in euro.");

            // The Guid column is added here, after the business columns. Index cs_ppg_uk_uid makes
            // it unique.
            AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, DotnetDataType.Guid, documentation: "Unique identifier of the pricing element.");

            // The same false, true pair as in the other methods, and the only use of manager in
            // this method.
            AddDefaultCentralLoggingMetrics(owner,
                              executionOptions,
                              manager,
                              result,
                              false,
                              true);

            // Enforces at most one row per product and element code. See the code column for what
            // that means across price periods.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ppg_nk", true, "pdt_id", "code"));

            // Primary key on the ID_COLUMN column. Like the aggregated report table, this method
            // does not add that column itself.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ppg_pk", true, ID_COLUMN));

            // A unique index on the ORIG_SYSTEM_REFERENCE column. The aggregated report table
            // declares no index on it, but pricings and applications both do.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ppg_uk_ose", true, ORIG_SYSTEM_REFERENCE));

            // Unique on the Guid column added just before the logging metrics.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ppg_uk_uid", true, CsUnmappedIuidsTableCode));

            // Non-unique, because many pricing elements point to the same product.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ppg_pdt_fk", false, "pdt_id"));

            // Returns the pricing specification. Five indexes are added above: three on ID,
            // reference and Guid, the natural key, and the product lookup.
            return result;
        }
        #endregion

        #region Report customer service applications
        /// <summary>
        /// Retrieve the V9-based table specification of report customer service applications.
        /// </summary>
        /// <param name="owner">Owner of this report.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="manager">Provider to link this table to.</param>
        /// <returns>Table specification for report customer service applications.</returns>
        public static TableSpecification GetCsApplicationsTableSpecificationV9(GlobalState               owner,
                                                                               ExecutionOptions          executionOptions,
                                                                               IProviderManager          manager)
        {
            // Uses the applications name and code constants, following the same build order as the
            // other methods.
            var result =
                NewTableSpecification(
                                         owner,
                                         executionOptions,
                                         CsApplicationsTableName,
                                         CsApplicationsTableCode);

            // Each row is one application owned by the party in pty_id. Most of the columns that
            // follow are optional store and support details.
            result.Documentation =
                "Applications which a party built on Draritix Cloud.";

            // The owning party's numeric id from cs_parties. It leads both per-party unique keys,
            // cs_app_nk on name and cs_app_uk_code on code, and also has its own lookup index
            // cs_app_pty_fk.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "pty_id",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Identifier of the party in cs_parties that owns the application.");

            // Unique per party through cs_app_nk on pty_id and name. Two parties may use the same
            // name, but one party cannot use it twice.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "name",
                                   DotnetDataType.String,
                                   250,
                                   documentation: "Functional name of the application.");

            // The application's Guid. It is unique table-wide through cs_app_uk_uid.
            AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, DotnetDataType.Guid, documentation: "Unique identifier of the application.");

            // Sixty characters, unique within the owning party through cs_app_uk_code. Unlike
            // store_code, it does not need to be unique across parties.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "code",
                                   DotnetDataType.String,
                                   60,
                                   documentation: "Code of the application, unique within the party that owns it.");

            // Capped at 30 characters and nullable. Nothing in this specification checks that the
            // application's elements actually use the prefix.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "prefix",
                                   DotnetDataType.String,
                                   30,
                                   documentation: "Prefix used to identify the elements of the application.",
                                   nullable: true);

            // Limited to 250 characters, a much shorter width than the 4000 used for documentation
            // below.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "description",
                                   DotnetDataType.String,
                                   250,
                                   documentation: "Description of the purpose of the application.",
                                   nullable: true);

            // Optional notice of up to 250 characters.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "copyright",
                                   DotnetDataType.String,
                                   250,
                                   documentation: "Copyright notice that applies to the application.",
                                   nullable: true);

            // Up to 4000 characters of free text. Longer documentation must be cut or stored
            // elsewhere.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "documentation",
                                   DotnetDataType.String,
                                   4000,
                                   documentation: "Free-text documentation of the application.",
                                   nullable: true);

            // The run order described here (managed, then this column, then staff) is
            // documentation only. The three columns are declared in a different order, and neither
            // order enforces execution.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "startup_sql",
                                   DotnetDataType.String,
                                   32000,
                                   documentation: "Draritix UniversalSQL statements run when the application is opened, after managed_startup_sql and before staff_startup_sql.",
                                   nullable: true);

            // This column runs first at open, per its documentation, and has the same
            // 32000-character limit as the other two startup columns.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "managed_startup_sql",
                                   DotnetDataType.String,
                                   32000,
                                   documentation: "Draritix UniversalSQL statements maintained by Draritix that run first when the application is opened.",
                                   nullable: true);

            // This column runs last of the three. All three are nullable, so an application may
            // have any of them empty.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "staff_startup_sql",
                                   DotnetDataType.String,
                                   32000,
                                   documentation: "Draritix UniversalSQL statements maintained by Draritix staff that run last when the application is opened.",
                                   nullable: true);

            // Nullable. A null means no extra database's data containers are shared. The
            // non-unique index cs_app_pde_fk supports joins to cs_party_databases.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "pde_uid",
                                   DotnetDataType.Guid,
                                   documentation: "Unique identifier of the database in cs_party_databases whose data containers are also available to the application; empty when there is none.",
                                   nullable: true);

            // The default is passed as literal text. The boolean is written bare here, while the
            // string defaults further down carry their own single quotes inside the C# string.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "free_flag",
                                   DotnetDataType.Boolean,
                                   defaultValue: "false",
                                   documentation: "Whether the application is completely free to use.");

            // URL columns use IUID_COLUMN_MAX_LENGTH, except data_processing_agreement_url, which
            // declares 1000.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "manual_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of the manual of the application.",
                                   nullable: true);

            // Optional website address, with the same width as the other URL columns that follow.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "website_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of the website of the application.",
                                   nullable: true);

            // Optional link to a video channel, playlist or video, stored as a plain string.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "youtube_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of a YouTube channel, playlist or video about the application.",
                                   nullable: true);

            // Optional support site. It is distinct from support_phone and support_email_address
            // further down.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "support_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of the support website of the application.",
                                   nullable: true);

            // Optional knowledge base or forum link.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "knowledge_base_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of the knowledge base or community forum of the application.",
                                   nullable: true);

            // Optional terms of service link. It is not checked here against the publication
            // window or review state.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "tos_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of the terms of service of the application.",
                                   nullable: true);

            // Optional privacy policy link, with the same width as the other URLs.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "privacy_policy_url",
                                   DotnetDataType.String,
                                   IUID_COLUMN_MAX_LENGTH,
                                   documentation: "URL of the privacy policy of the application.",
                                   nullable: true);

            // Up to 4000 characters of free text. The requirements are not parsed or enforced by
            // anything in this specification.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "requirements",
                                   DotnetDataType.String,
                                   4000,
                                   documentation: "Requirements that must be met to run the application.",
                                   nullable: true);

            // Free text of up to 4000 characters, where release numbers and dates are written by
            // hand. It is separate from current_release and the release date columns.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "release_notes",
                                   DotnetDataType.String,
                                   4000,
                                   documentation: "Notes on the releases of the application, including release numbers and dates.",
                                   nullable: true);

            // A description of pricing for users. Actual element prices are kept in the product
            // pricings table built above, not here.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "pricing_model",
                                   DotnetDataType.String,
                                   4000,
                                   documentation: "Description of how the price for the users of the application is set.",
                                   nullable: true);

            // A 30-character label. It is not linked to ars_uid_current, so the two can differ
            // unless the writer keeps them in step.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "current_release",
                                   DotnetDataType.String,
                                   30,
                                   documentation: "Current release number or label.",
                                   nullable: true);

            // Nullable, so an application that was never released leaves it empty.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_initial_release",
                                   DotnetDataType.DateTime,
                                   documentation: "Date on which the initial release was made available.",
                                   nullable: true);

            // Nullable date of the latest release. Keeping it not earlier than
            // date_initial_release is not enforced here.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_last_release",
                                   DotnetDataType.DateTime,
                                   documentation: "Date on which the last release was made available.",
                                   nullable: true);

            // Nullable start of outside visibility. With both publication dates null, the
            // application has no publication window.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_publication_start",
                                   DotnetDataType.DateTime,
                                   documentation: "Date from which the published application is visible and usable outside the organisation that owns it.",
                                   nullable: true);

            // Nullable end of the window that date_publication_start opens. A null here leaves the
            // window open-ended.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_publication_end",
                                   DotnetDataType.DateTime,
                                   documentation: "Date until which the published application is visible and usable outside the organisation that owns it.",
                                   nullable: true);

            // Sixty characters of free-form phone text, with no format imposed.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "support_phone",
                                   DotnetDataType.String,
                                   60,
                                   documentation: "Phone number for support on the application.",
                                   nullable: true);

            // Sixty characters, so longer email addresses do not fit.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "support_email_address",
                                   DotnetDataType.String,
                                   60,
                                   documentation: "Email address for support on the application.",
                                   nullable: true);

            // Ten characters fit the longest allowed value, CUSTOMERS (9). The default 'PRIVATE'
            // is quoted inside the C# string so that it is passed as a string literal.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "visibility",
                                   DotnetDataType.String,
                                   10,
                                   defaultValue: "'PRIVATE'",
                                   documentation: "Who may see the application in the store: PRIVATE (the owning party), CUSTOMERS (also the parties it is dealer of) or PUBLIC (every user).");

            // Nullable. Index cs_app_uk_store_code makes it unique on its own, across all parties,
            // unlike code, which is unique only within a party.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "store_code",
                                   DotnetDataType.String,
                                   60,
                                   documentation: "Code of the application in the store and in its launch address, unique over all applications; empty when not in the store.",
                                   nullable: true);

            // Ten characters cover SUBMITTED (9), the longest of NONE, SUBMITTED, APPROVED and
            // REJECTED. New rows start as NONE through the quoted default.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "review_state",
                                   DotnetDataType.String,
                                   10,
                                   defaultValue: "'NONE'",
                                   documentation: "State of the review by Draritix before a PUBLIC listing: NONE, SUBMITTED, APPROVED or REJECTED.");

            // Up to 4000 characters of reviewer remarks. Nullable for applications that were never
            // reviewed.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "review_remarks",
                                   DotnetDataType.String,
                                   4000,
                                   documentation: "Remarks of the reviewer to the publisher.",
                                   nullable: true);

            // Holds the moment of the most recent review decision only. Earlier decisions are not
            // kept in this table.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "date_review",
                                   DotnetDataType.DateTime,
                                   documentation: "Moment of the last review decision.",
                                   nullable: true);

            // At most 140 characters, for a single line on the store tile.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "tagline",
                                   DotnetDataType.String,
                                   140,
                                   documentation: "One line shown under the name on the store tile.",
                                   nullable: true);

            // The Guid of the module opened by the launch address. It is not indexed in this
            // method, unlike ars_uid_current.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "ame_uid_start",
                                   DotnetDataType.Guid,
                                   documentation: "Unique identifier of the module in cs_application_modules that the launch address opens.",
                                   nullable: true);

            // Nullable. A null means no module runs after installation.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "ame_uid_on_install",
                                   DotnetDataType.Guid,
                                   documentation: "Unique identifier of the module in cs_application_modules run once after an installation is created; empty for none.",
                                   nullable: true);

            // Runs on every open, before the start module in ame_uid_start, according to its
            // documentation. A null skips this step.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "ame_uid_on_startup",
                                   DotnetDataType.Guid,
                                   documentation: "Unique identifier of the module in cs_application_modules run each time an installation is opened, before the start module; empty for none.",
                                   nullable: true);

            // Nullable. When set, the module runs once before removal of an installation.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "ame_uid_on_removal",
                                   DotnetDataType.Guid,
                                   documentation: "Unique identifier of the module in cs_application_modules run once before an installation is removed; empty for none.",
                                   nullable: true);

            // Seven characters are exactly '#' followed by six hex digits, for example #1A2B3C.
            // Shorthand such as #ABC fits, but the documented format is RRGGBB.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "accent_color",
                                   DotnetDataType.String,
                                   7,
                                   documentation: "Brand colour of the detail page and the frame of the application, as #RRGGBB.",
                                   nullable: true);

            // Declares a literal width of 1000, unlike the other URL columns, which use
            // IUID_COLUMN_MAX_LENGTH.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "data_processing_agreement_url",
                                   DotnetDataType.String,
                                   1000,
                                   documentation: "URL of the data processing agreement of the publisher, shown before install.",
                                   nullable: true);

            // Up to 100 characters stating where the publisher says the database runs. It is
            // stored only, not checked.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "data_location",
                                   DotnetDataType.String,
                                   100,
                                   documentation: "Where the publisher states that the app database runs, shown before install.",
                                   nullable: true);

            // Up to 4000 characters shown on the install consent.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "data_usage_description",
                                   DotnetDataType.String,
                                   4000,
                                   documentation: "What the application reads and writes in the data containers of the user, shown on the consent of install.",
                                   nullable: true);

            // A whole number of up to 15 digits. Null leaves an application out of any featured
            // ordering, and restricting edits to staff is not enforced in this specification.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "featured_sorting_order",
                                   DotnetDataType.Decimal,
                                   precision: 15,
                                   scale: 0,
                                   documentation: "Order on the store front; set by Draritix staff only.",
                                   nullable: true);

            // Nullable until a first release exists. The non-unique index cs_app_ars_fk supports
            // joins to cs_application_releases.
            AddColumn(
                                   owner,
                                   executionOptions,
                                   result,
                                   "ars_uid_current",
                                   DotnetDataType.Guid,
                                   documentation: "Unique identifier of the release in cs_application_releases that installations run; empty before the first release.",
                                   nullable: true);

            // Uses the same false, true pair and manager as the other two tables.
            AddDefaultCentralLoggingMetrics(owner,
                              executionOptions,
                              manager,
                              result,
                              false,
                              true);

            // The only index on store_code, and it is unique over all rows.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_uk_store_code", true, "store_code"));

            // A lookup index for joining the current release.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_ars_fk", false, "ars_uid_current"));

            // The natural key: one name per party.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_nk", true, "pty_id", "name"));

            // A second per-party key, this time on code. Both name and code must each be unique
            // within a party.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_uk_code", true, "pty_id", "code"));

            // Primary key on the ID_COLUMN column, declared in the same way as in the other two
            // tables.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_pk", true, ID_COLUMN));

            // The application table's unique key on ORIG_SYSTEM_REFERENCE, matching the one
            // declared for pricings.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_uk_ose", true, ORIG_SYSTEM_REFERENCE));

            // Makes the Guid added after name unique across all applications.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_uk_uid", true, CsUnmappedIuidsTableCode));

            // A plain lookup index on the owner. The unique keys above also lead with pty_id.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_pty_fk", false, "pty_id"));

            // A lookup index on the nullable shared-database Guid.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_app_pde_fk", false, "pde_uid"));

            // Returns the application specification with its nine indexes.
            return result;
        }
        #endregion

    }
}
