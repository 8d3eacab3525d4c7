/*
 * Builds the schema descriptions for two customer-service tables: one holding the outcome of each
 * phone-number check and one holding delegations that let a user join the organisation of another
 * party. Both methods follow the same sequence: create a specification from the table's name and
 * code, set its documentation text, add the columns in the order shown through AddColumn, register
 * the indexes on those columns, and finally attach the default central logging metrics before
 * returning the specification. The owner, execution options and provider manager are only passed
 * through to these helpers.
 */
using Draritix.Basics;

namespace Draritix.Data
{
    public static partial class CustomerServiceUtility
    {
        /// <summary>
        /// Returns a new specification on every call; the caller gets a fully populated object with
        /// columns, indexes and logging metrics already attached, so nothing needs to be added
        /// afterwards for the table to be complete.
        /// </summary>
        public static TableSpecification GetCsPhoneValidationsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            // The specification has to exist before anything else, because every later AddColumn,
            // Indexes.Add and metrics call mutates this same object.
            var res =
                NewTableSpecification(owner, executionOptions, CsPhoneValidationsTableName, CsPhoneValidationsTableCode);

            res.Documentation =
                "Outcomes of the validation of phone numbers.";

            // AddColumn takes its settings by position: name, type, maximum length, precision,
            // scale, a nullable flag, a default value, three further slots left null here, and the
            // documentation text. This identifier column passes false in the nullable slot, so
            // each validation row must carry one.
            AddColumn(
                owner,
                executionOptions,
                res,
                CsUnmappedIuidsTableCode,
                "guid",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Unique identifier.");

            // Precision 15 and scale 0 make this a whole number of up to 15 digits; the nullable
            // flag is true, which matches the documentation saying the value is normally empty.
            AddColumn(
                owner,
                executionOptions,
                res,
                "seq",
                "decimal",
                null,
                15,
                0,
                true,
                null,
                null,
                null,
                null,
                "Sequence number of the row; normally empty.");

            // Non-nullable with a maximum of 60 characters; the unique cs_pvn_n1 index further
            // down is built on this column, so the stored text is what identifies a checked
            // number.
            AddColumn(
                owner,
                executionOptions,
                res,
                "phone_number",
                "string",
                60,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Phone number that was checked.");

            // Date and flag are both required, so even a rejected number produces a complete row
            // with a timestamp and a false valid_flag.
            AddColumn(
                owner,
                executionOptions,
                res,
                "date_validated",
                "datetime",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Date at which the validation was made.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "valid_flag",
                "boolean",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Whether the phone number is valid.");

            // Every column from here on is nullable, so a row can record just the number, date and
            // flag when the check yields no further detail, for example no reason on a valid
            // number.
            AddColumn(
                owner,
                executionOptions,
                res,
                "reason",
                "string",
                120,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Reason why the phone number is being rejected.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "reason_code",
                "string",
                30,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Code of reason why the phone number is being rejected.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "local_format",
                "string",
                60,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Phone number in local format.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "international_format",
                "string",
                60,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Phone number in international format.");

            // Holds the dialling prefix as text (30 characters) rather than a number, so the
            // leading plus sign shown in the documentation example can be kept.
            AddColumn(
                owner,
                executionOptions,
                res,
                "country_prefix",
                "string",
                30,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Dialling code of the country, such as +31.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "country_name",
                "string",
                120,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Name of the country of the phone number.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "location",
                "string",
                120,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Location, such as city.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "carrier",
                "string",
                120,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Telephone company that serves the phone number.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "line_type",
                "string",
                30,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Kind of line, such as mobile or landline.");

            // Length 2 fits the two-letter alpha-2 codes of ISO 3166-1.
            AddColumn(
                owner,
                executionOptions,
                res,
                "country_iso_code",
                "string",
                2,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Country - ISO code according to ISO 3166-1.");

            // Primary-key index on ID_COLUMN, passed with the same true flag as the other key
            // indexes in this file, while the foreign-key style index in the delegations table
            // passes false.
            res.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_pvn_pk",
                    true,
                    ID_COLUMN));

            // Built with the true flag on phone_number alone, which allows at most one row per
            // stored phone number, so rechecking a number has to update its existing row rather
            // than insert another.
            res.Indexes.Add(
              new IndexSpecification(
                    owner,
                    executionOptions,
                  "cs_pvn_n1",
                  true,
                  "phone_number"));

            // A second key over the identifier column added first, alongside the primary key on
            // ID_COLUMN.
            res.Indexes.Add(
              new IndexSpecification(
                  owner,
                  executionOptions,
                  "cs_pvn_uk_uid",
                  true,
                  CsUnmappedIuidsTableCode));

            // Metrics are attached after columns and indexes, once the table shape is final; both
            // tables pass the same false and true flags here.
            AddDefaultCentralLoggingMetrics(
                owner,
                executionOptions,
                manager,
                res,
                false,
                true);

            return res;
        }

        /// <summary>
        /// Same construction sequence as the phone validations table, with its own name, code,
        /// columns and index names, and again a new specification per call.
        /// </summary>
        public static TableSpecification GetCsDelegationsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            var res =
                NewTableSpecification(owner, executionOptions, CsDelegationsTableName, CsDelegationsTableCode);

            res.Documentation =
                "Delegations, which allow a user to join the organisation of another party.";

            // Required identifier of the delegation, later covered by the cs_dln_uk_uid index.
            AddColumn(
                owner,
                executionOptions,
                res,
                CsUnmappedIuidsTableCode,
                "guid",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Unique identifier of the delegation.");

            AddColumn(
                owner,
                executionOptions,
                res,
                "seq",
                "decimal",
                null,
                15,
                0,
                true,
                null,
                null,
                null,
                null,
                "Sequence number of the delegation, which is normally empty.");

            // Required reference to the party being joined; it is one half of the cs_dln_nk key
            // and also carries its own non-unique index.
            AddColumn(
                owner,
                executionOptions,
                res,
                "pty_uid",
                "guid",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Unique ID of the party which the user can choose to join.");

            // The documentation asks for lower case, which matters because this column is the
            // other half of the cs_dln_nk key; two spellings of the same address that differ only
            // in case would be stored as different values.
            AddColumn(
                owner,
                executionOptions,
                res,
                "piy_email_address",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Email address of the user who may join the party, in lower case.");

            // Start and end are both required, so every delegation has a bounded period from the
            // moment it is created.
            AddColumn(
                owner,
                executionOptions,
                res,
                "date_delegation_start",
                "datetime",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Moment of start of the delegation (UTC).");

            AddColumn(
                owner,
                executionOptions,
                res,
                "date_delegation_end",
                "datetime",
                null,
                null,
                null,
                false,
                null,
                null,
                null,
                null,
                "Moment of end of the delegation (UTC).");

            // First and last join moments are nullable, so a delegation nobody has used yet can
            // leave both empty while join_count stays at its default.
            AddColumn(
                owner,
                executionOptions,
                res,
                "date_first_join",
                "datetime",
                null,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Moment of first join to party (UTC).");

            AddColumn(
                owner,
                executionOptions,
                res,
                "date_last_join",
                "datetime",
                null,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Moment of last join to party (UTC).");

            // Decimal with precision 10 and scale 0 gives whole counts up to 9,999,999,999; it is
            // not nullable and carries the default "0", so a new delegation starts at zero joins
            // without the writer supplying a value.
            AddColumn(
                owner,
                executionOptions,
                res,
                "join_count",
                "decimal",
                null,
                10,
                0,
                false,
                "0",
                null,
                null,
                null,
                "Number of times the user joined the party through the delegation.");

            // Optional free text sharing the maximum length constant used for the email address
            // column.
            AddColumn(
                owner,
                executionOptions,
                res,
                "comments",
                "string",
                IUID_COLUMN_MAX_LENGTH,
                null,
                null,
                true,
                null,
                null,
                null,
                null,
                "Free-text comments on the delegation.");

            // Primary-key index on ID_COLUMN, paired with the key on the delegation identifier
            // just below, as in the phone validations table.
            res.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_dln_pk",
                    true,
                    ID_COLUMN));

            res.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_dln_uk_uid",
                    true,
                    CsUnmappedIuidsTableCode));

            // Composite key with the true flag over party and email address: for example party A
            // with address x@y can hold only one delegation row, so a new period for the same pair
            // has to change the existing row.
            res.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_dln_nk",
                    true,
                    "pty_uid",
                    "piy_email_address"));

            // Passed with false, so many delegations may point at the same party; this index
            // serves lookups by party.
            res.Indexes.Add(
                new IndexSpecification(
                    owner,
                    executionOptions,
                    "cs_dln_pty_fk",
                    false,
                    "pty_uid"));

            // Same metrics call and flags as for the phone validations table, made once the
            // columns and indexes are in place.
            AddDefaultCentralLoggingMetrics(
                owner,
                executionOptions,
                manager,
                res,
                false,
                true);

            // The returned specification is complete; nothing else in this file keeps a reference
            // to it.
            return res;
        }
    }
}
