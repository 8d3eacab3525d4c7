/*
 * Builds the schema description of the table that holds one row per data container of a party's
 * databases, listing each column's type, size, nullability and documentation text, plus the
 * table's indexes. A single static method creates an empty specification from the table name and
 * code, then appends columns one by one through repeated AddColumn calls that all write into that
 * same result object. The columns fall into groups: the key, the settings entered for the
 * container, values copied back from the platform or connector, OAuth token and open bookkeeping,
 * rate limits, and data owner values copied from the database. After the columns, seven indexes
 * are registered. The specification is then passed to the logging-metrics helper and returned.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Table specification for the CS_* customer service tables.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Calculates the table specification for the table 'CS_PARTY_DATABASE_DATA_CONTAINERS'.
    /// </summary>
    /// <param name="owner">Owner of the session.</param>
    /// <param name="executionOptions">Options on execution of the provider.</param>
    /// <param name="manager">Provider manager to use for the table specification.</param>
    public static TableSpecification GetCsPartyDatabaseDataContainersTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        // Both values feed only the NewTableSpecification call below; every column and index that
        // follows is attached to the object built from them rather than naming the table again.
        var name      = CsPartyDatabaseDataContainersTableName;
        var alias     = CsPartyDatabaseDataContainersTableCode;

        #region Basis

        // Every later AddColumn and Indexes.Add call mutates this one object, so it must exist
        // before them; the method returns this same instance at the end.
        var result = NewTableSpecification(owner, executionOptions, name, alias);
        // The table-level text is set on the specification itself, separate from the per-column
        // documentation argument passed to each AddColumn call below.
        result.Documentation =
            "Data containers of the databases of a party, with the connection settings and the details which the platform last reported.";

        #endregion Basis

        #region PK

        // AddColumn takes, after the target specification, the column name, type name, maximum
        // length, precision and scale, a boolean in the nullable slot, four more optional slots
        // and the documentation text. Decimal with precision 15 and scale 0 stores whole numbers
        // of up to 15 digits, so the largest value is 999,999,999,999,999. The length slot is null
        // here, as it is on every non-string column in this table.
        AddColumn(owner, executionOptions, result, "seq", "decimal", null, 15, 0,
                         true, null, null, null, null, documentation: "Sequence number of the data container within its database.");

        #endregion PK

        // pde_id has the same decimal(15,0) shape as seq and passes false in the nullable slot, so
        // each row names its database; it appears in two of the indexes registered at the end.
        AddColumn(owner, executionOptions, result, "pde_id", "decimal", null, 15, 0, false, null, null, null, null,
                         "ID of the database to which the database data container is associated.");

        // alias is limited to 60 characters and required; the cs_pcr_nk index at the end combines
        // it with pde_id, so that index keys on the pair, not on alias alone.
        AddColumn(owner, executionOptions, result, "alias", "string", 60, null, null, false, null, null, null, null,
                         "Alias of the data container, used with the table names to make them unique within the database.");

        // name takes its length from the shared IUID_COLUMN_MAX_LENGTH constant, as do many of the
        // copied text columns below; changing that constant resizes all of them at once.
        AddColumn(owner, executionOptions, result, "name", "string", IUID_COLUMN_MAX_LENGTH, 
                         null, null, false, null, null, null, null, "Name of the data container as shown to the user.");
        // Free text columns such as description and connection_string get a length of 4000 and
        // pass true for nullability, so a container can be stored without them.
        AddColumn(owner, executionOptions, result, "description", "string", 4000, null, null, true, null, null,
                         null, null, "Free text description of the data container.");

        // provider shares the 60-character limit used for alias and is required, so every row
        // names the connector it uses.
        AddColumn(owner, executionOptions, result, "provider", "string", 60, null, null, false, null, null, null, null,
                         "Name of the connector used to connect to the platform.");
        AddColumn(owner, executionOptions, result, "connection_string", "string", 4000, null, null, true, null, null,
                         null, null, "Connection string with the settings to connect to the platform, without the stored log-on code and password.");
        // The two mode columns are one character wide, enough for exactly one of the letter codes
        // A, R or H. Any new mode must also be a single character unless this length changes.
        AddColumn(owner, executionOptions, result, "user_logon_code_mode", "string", 1, null, null, false, null, null,
                         null, null, "Code of how the stored user log-on code is used: A (automatic), R (read-only) or H (hidden, not used).");
        AddColumn(owner, executionOptions, result, "password_mode", "string", 1, null, null, false, null, null,
                         null, null, "Code of how the stored password is used: A (automatic), R (read-only) or H (hidden, not used).");
        // oauth_flow_mode allows 30 characters and, unlike the two one-letter mode columns above,
        // passes true for nullability, which is what lets it stay empty when no flow is used.
        AddColumn(owner, executionOptions, result, "oauth_flow_mode", "string", 30, null, null, true, null, null,
                         null, null, "Code of the OAuth flow used to get access to the platform; empty when no OAuth flow is used.");
        // Boolean columns pass null for length, precision and scale; allow_connection_pooling
        // passes false for nullability, so every row must carry an explicit value.
        AddColumn(owner, executionOptions, result, "allow_connection_pooling", "boolean", null, null, null, false,
                         null, null, null, null, "Whether connections to the data container may be shared and reused to increase throughput.");

        // Both include flags pass the string "true" in the slot right after nullability. Every
        // other column in this table leaves that slot null.
        AddColumn(owner, executionOptions, result, "include_partitioned_tables", "boolean", null, null, null,
                         false, "true", null, null, null, "Include partitioned tables in the Bridge configuration.");
        AddColumn(owner, executionOptions, result, "include_non_partitioned_tables", "boolean", null, null,
                         null, false, "true", null, null, null, "Include non-partitioned tables in the Bridge configuration.");

        // The guid column takes its name from CsUnmappedIuidsTableCode rather than a literal, and
        // the cs_pcr_uk_uid index refers to the same constant, so the column and its index stay in
        // step if that constant changes.
        AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null,
                                       false, null, null, null, null, documentation: "Unique identifier of the data container.");
        // Unlike seq and pde_id, execution_order uses int32 rather than decimal, so its range is
        // that of a 32-bit signed integer, at most 2,147,483,647.
        AddColumn(owner, executionOptions, result, "execution_order", "int32", null, null, null,
                         false, null, null, null, null, "Position of the data container in the order of execution within the database, for actions without an alias.");

        #region Copy values

        // data_container_id is nullable even though its documentation gives 'UNSET' as the value
        // when unknown, so both null and 'UNSET' can appear. The cs_pcr_n1 index on it is
        // registered with the flag false, unlike the key indexes.
        AddColumn(owner, executionOptions, result, "data_container_id", "string",
                         IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null,
                         "Data container ID as last reported by the connector, matching the code in cs_data_containers; 'UNSET' when not known yet.");
        // From here the copy_ columns mirror values last reported from outside. Every one passes
        // true for nullability, so a container that has never reported anything can have them all
        // empty.
        AddColumn(owner, executionOptions, result, "copy_user_language_code", "string", 100, null, null, nullable: true, null, null, null, null, "Language code of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_database_pool_description", "string", 100, null, null, nullable: true, null, null, null, null, "Description of the database pool that groups several databases, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_database_pricing_tier", "string", 100, null, null, nullable: true, null, null, null, null, "Pricing tier of the database, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_database_service_tier", "string", 100, null, null, nullable: true, null, null, null, null, "Service tier of the database, such as basic or premium, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_database_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Version of the database, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_database_version_number", "string", 100, null, null, nullable: true, null, null, null, null, "Version number of the database, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_subscription_owner_id", "string", 100, null, null, nullable: true, null, null, null, null, "Identifier of the owner of the subscription on the platform, as last reported by the platform.");
        // The partition counts are int32. By their documentation, copy_partition_count holds the
        // latest value while the min and max columns keep the lowest and highest seen; reports of
        // 3, then 5, then 4 would leave 4, 3 and 5 in the three columns.
        AddColumn(owner, executionOptions, result, "copy_partition_count", "int32", null, null, null, nullable: true, null, null, null, null, "Number of partitions, as last reported when the data container was opened.");
        // These three pass true positionally in the nullable slot, which has the same effect as
        // the nullable: true named form used around them.
        AddColumn(owner, executionOptions, result, "copy_partition_count_min", "int32", null, null, null, true, null, null, null, null, "Minimum number of partitions seen.");
        AddColumn(owner, executionOptions, result, "copy_partition_count_max", "int32", null, null, null, true, null, null, null, null, "Maximum number of partitions seen.");
        // copy_partition_count_known is documented as the floor used for the licence, which makes
        // it separate from copy_partition_count_min, the lowest count seen for this row.
        AddColumn(owner, executionOptions, result, "copy_partition_count_known", "int32", null, null, null, true, null, null, null, null, "Number of partitions known for the data container from all earlier use of Draritix products, used as the lowest count for the licence.");
        AddColumn(owner, executionOptions, result, "copy_user_cognito_id", "string", 100, null, null, nullable: true, null, null, null, null, "Identifier of the Draritix Cloud user account that last opened the data container.");
        AddColumn(owner, executionOptions, result, "copy_company_id", "string", 100, null, null, nullable: true, null, null, null, null, "Identifier of the company of the user, as last reported by the platform.");
        // Text lengths in this group vary: names, addresses and contact values use
        // IUID_COLUMN_MAX_LENGTH while several codes use a fixed 100, so a value that fits one
        // column may not fit a neighbour.
        AddColumn(owner, executionOptions, result, "copy_company_address_line_1", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "First address line of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_address_line_2", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Second address line of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_address_line_3", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Third address line of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_legal_structure", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Legal form of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_paypal_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "PayPal identifier of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_skype", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Skype account of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Country of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_zip_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Postcode of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_state", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "State or province of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_wage_tax_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Wage tax number of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_gln_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Global Location Number (GLN) of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_currency_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Code of the main currency of the company of the user, as last reported by the platform, such as EUR.");
        AddColumn(owner, executionOptions, result, "copy_company_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Name of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_phone", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Phone number of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_iban", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "IBAN of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_bic", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Bank identifier code (BIC) of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_city", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "City of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Chamber of Commerce number of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Email address of the company of the user, as last reported by the platform.");
        // The RSIN, SIRET and VAT numbers take a fixed 100 characters instead of the shared
        // constant used by the surrounding company columns.
        AddColumn(owner, executionOptions, result, "copy_company_rsin_number", "string", 100, null, null, nullable: true, null, null, null, null, "Dutch RSIN number of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_siret_number", "string", 100, null, null, nullable: true, null, null, null, null, "French SIRET number of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_vat_number", "string", 100, null, null, nullable: true, null, null, null, null, "VAT number of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_company_website", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Website of the company of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_language", "string", 100, null, null, nullable: true, null, null, null, null, "Language of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_id", "string", 100, null, null, nullable: true, null, null, null, null, "Identifier of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_log_on_code", "string", 100, null, null, nullable: true, null, null, null, null, "Log-on code of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Email address of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_first_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "First name of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_full_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Full name of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_last_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Last name of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_gender", "string", 100, null, null, nullable: true, null, null, null, null, "Gender of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_linkedin", "string", 100, null, null, nullable: true, null, null, null, null, "LinkedIn profile of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_middle_name", "string", 100, null, null, nullable: true, null, null, null, null, "Middle name of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_mobile_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Mobile phone number of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_nationality", "string", 100, null, null, nullable: true, null, null, null, null, "Nationality of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_phone_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Phone number of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_title", "string", 100, null, null, nullable: true, null, null, null, null, "Title of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_twitter", "string", 100, null, null, nullable: true, null, null, null, null, "Twitter account of the user, as last reported by the platform.");
        AddColumn(owner, executionOptions, result, "copy_user_website", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null, null, "Website of the user, as last reported by the platform.");
        // copy_update_count is a nullable int32, so a row that was never refreshed can hold null
        // rather than zero.
        AddColumn(owner, executionOptions, result, "copy_update_count", "int32", null, null, null, nullable: true, null, null, null, null, "Number of times the copy values have been updated.");
        // The two OAuth app columns record the client ID and redirect URL from the last token
        // request; copy_client_id is also indexed by cs_pcr_n2, so rows can be looked up by app.
        AddColumn(owner, executionOptions, result, "copy_client_id", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null,
                               null, null, null, "Client ID of the OAuth app used the last time an access token was obtained.");
        AddColumn(owner, executionOptions, result, "copy_redirect_url", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null,
                         null, null, "Redirect URL of the OAuth app used the last time an access token was obtained.");
        // date_copy_last_updated_utc is a single timestamp for the whole group of copied values
        // above, not one per column.
        AddColumn(owner, executionOptions, result, "date_copy_last_updated_utc", "datetime", null, null, null,
                         nullable: true, null, null, null, null, "Moment the copied values of the data container were last refreshed from the platform, in UTC.");

        // Token bookkeeping keeps a last and a previous date for both refresh and access token
        // changes, so the gap between the two most recent changes can be read from one row. All of
        // these dates are nullable and documented as UTC.
        AddColumn(owner, executionOptions, result, "date_last_reauthentication", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the reauthentication flow was last completed (UTC).");
        AddColumn(owner, executionOptions, result, "date_last_change_refresh_token", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the OAuth refresh token was last changed (UTC).");
        AddColumn(owner, executionOptions, result, "date_prev_change_refresh_token", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the OAuth refresh token was previously last changed (UTC).");
        AddColumn(owner, executionOptions, result, "date_last_change_access_token", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the OAuth access token was last changed (UTC).");
        AddColumn(owner, executionOptions, result, "date_prev_change_access_token", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the OAuth access token was previously last changed (UTC).");
        // Expiry and lifetime both describe the last access token; a token obtained at 10:00 UTC
        // with a lifetime of 3600 seconds would expire at 11:00 UTC.
        AddColumn(owner, executionOptions, result, "date_access_token_expiry", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the last OAuth access token expires (UTC).");
        AddColumn(owner, executionOptions, result, "access_token_lifetime_sec", "int32", null, null, null, nullable: true, null, null, null, null, "Lifetime of last access token in seconds.");
        AddColumn(owner, executionOptions, result, "refresh_token_changed_count", "int32", null, null, null, nullable: true, null, null, null, null, "Number of times the OAuth refresh token has changed.");
        AddColumn(owner, executionOptions, result, "access_token_changed_count", "int32", null, null, null, nullable: true, null, null, null, null, "Number of times the OAuth access token has changed.");
        // Failure tracking pairs a date and a count with the code and text of the last failure, so
        // only the most recent message survives while the count keeps growing.
        AddColumn(owner, executionOptions, result, "date_last_failure_access_token", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when acquisition of a new OAuth access token last failed (UTC).");
        AddColumn(owner, executionOptions, result, "access_token_failure_count", "int32", null, null, null, nullable: true, null, null, null, null, "Number of times acquisition of a new OAuth access token failed.");
        // The failure code is capped at 30 characters, while the text below uses the shared length
        // constant.
        AddColumn(owner, executionOptions, result, "code_last_failure_access_token", "string", 30, null, null, nullable: true, null, null, null,
                         null, "Message code returned on last failed acquisition of a new OAuth access token.");
        AddColumn(owner, executionOptions, result, "text_last_failure_access_token", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null,
                         null, null, "Message text returned on last failed acquisition of a new OAuth access token.");
        // single_authentication_identifier is nullable and is covered by
        // cs_pcr_uk_single_authentication_identifier, which is registered with the flag true like
        // the key indexes.
        AddColumn(owner, executionOptions, result, "single_authentication_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, nullable: true, null, null, null,
                         null, "Globally unique label for combination of an environment (such as client ID) and user (such as user ID) to which only one key can be held.");
        // Open tracking keeps first and last dates for successes and failures separately, all
        // nullable, while the two counters below are required.
        AddColumn(owner, executionOptions, result, "date_first_open_success", "datetime", null, null, null, nullable: true, null, null, null, null, "The date/time of the first successful open (UTC).");
        AddColumn(owner, executionOptions, result, "date_first_open_fail", "datetime", null, null, null, nullable: true, null, null, null, null, "The date/time of the first failed open (UTC).");
        AddColumn(owner, executionOptions, result, "date_last_open_success", "datetime", null, null, null, nullable: true, null, null, null, null, "The date/time of the last successful open (UTC).");
        AddColumn(owner, executionOptions, result, "date_last_open_fail", "datetime", null, null, null, nullable: true, null, null, null, null, "The date/time of the last failed open (UTC).");
        // Unlike the token counters, which are nullable int32, the open counters are required
        // decimal(10,0) values holding whole numbers up to 9,999,999,999, so a new row must supply
        // a value for each.
        AddColumn(owner, executionOptions, result, "open_success_count", "decimal", null, 10, 0, false, null, null, null, null, "Number of successful opens.");
        AddColumn(owner, executionOptions, result, "open_fail_count", "decimal", null, 10, 0, false, null, null, null, null, "Number of failed opens.");
        // The failure code uses the shared length constant, while the message below allows 4000
        // characters for longer exception text.
        AddColumn(owner, executionOptions, result, "last_open_failed_exception_code", "string", IUID_COLUMN_MAX_LENGTH,
                         null, null, nullable: true, null, null, null, null, "The message code when the data container could last not be opened.");
        AddColumn(owner, executionOptions, result, "last_open_failed_exception_message", "string", 4000, null,
                         null, nullable: true, null, null, null, null, "The message text when the data container could last not be opened.");
        // needs_repair is a required boolean while date_needs_repair_start is nullable, so a row
        // can carry the flag without a start date.
        AddColumn(owner, executionOptions, result, "needs_repair", "boolean", null, null, null, false, null, null, null, null,
                         "Whether the data container needs repair.");
        AddColumn(owner, executionOptions, result, "date_needs_repair_start", "datetime", null, null, null, nullable: true, null, null, null, null, "Date when the need to repair was set to true last (UTC).");

        // controlled_client_id and is_active are required booleans with nothing in the slot after
        // nullability, unlike the two include flags above.
        AddColumn(owner, executionOptions, result, "controlled_client_id", "boolean", null, null, null, false, null,
                         null, null, null, "Whether the client ID is under direct control of Draritix.");

        AddColumn(owner, executionOptions, result, "is_active", "boolean", null, null, null, false, null, null, null,
                         null, "Whether the data container is active.");
        // The next reset date and the four rate limits are nullable, so rows can leave them empty
        // when nothing was reported; each limit is decimal(10,0), and a value of 60 in the
        // per-minute column means sixty calls per minute.
        AddColumn(owner, executionOptions, result, "date_last_next_daily_rate_limit_reset", "datetime", null, null,
                         null, nullable: true, null, null, null, null, "Date when the daily rate limit will be reset next (UTC).");
        AddColumn(owner, executionOptions, result, "last_secondly_rate_limit", "decimal", null, 10, 0, nullable: true,
                         null, null, null, null, "Number of API calls per second that the platform allows, as last reported for the data container.");
        AddColumn(owner, executionOptions, result, "last_minutely_rate_limit", "decimal", null, 10, 0, nullable: true,
                         null, null, null, null, "Number of API calls per minute that the platform allows, as last reported for the data container.");
        AddColumn(owner, executionOptions, result, "last_hourly_rate_limit", "decimal", null, 10, 0, nullable: true, null,
                         null, null, null, "Number of API calls per hour that the platform allows, as last reported for the data container.");
        AddColumn(owner, executionOptions, result, "last_daily_rate_limit", "decimal", null, 10, 0, nullable: true, null,
                         null, null, null, "Number of API calls per day that the platform allows, as last reported for the data container.");

        // feature1 to feature5 pass true positionally for nullability and share the same length;
        // their content is connector specific, so nothing in this table gives them a fixed
        // meaning.
        AddColumn(owner, executionOptions, result, "feature1", "string", IUID_COLUMN_MAX_LENGTH, null,
                         null, true, null, null, null, null, "First extra feature of the data container as reported by the connector; its meaning differs per connector.");
        AddColumn(owner, executionOptions, result, "feature2", "string", IUID_COLUMN_MAX_LENGTH, null, null,
                         true, null, null, null, null, "Second extra feature of the data container as reported by the connector; its meaning differs per connector.");
        AddColumn(owner, executionOptions, result, "feature3", "string", IUID_COLUMN_MAX_LENGTH, null,
                         null, true, null, null, null, null, "Third extra feature of the data container as reported by the connector; its meaning differs per connector.");
        AddColumn(owner, executionOptions, result, "feature4", "string", IUID_COLUMN_MAX_LENGTH, null, null,
                         true, null, null, null, null, "Fourth extra feature of the data container as reported by the connector; its meaning differs per connector.");
        AddColumn(owner, executionOptions, result, "feature5", "string", IUID_COLUMN_MAX_LENGTH, null, null,
                         true, null, null, null, null, "Fifth extra feature of the data container as reported by the connector; its meaning differs per connector.");

        #endregion Copy values

        #region Copy derived from database copy

        // The data owner columns form their own region, filled from the database copy rather than
        // from the platform report, and all are nullable.
        AddColumn(owner, executionOptions, result, "copy_data_owner_name", "string", IUID_COLUMN_MAX_LENGTH, null, null,
                         nullable: true, null, null, null, null, "Name of the party that owns the data in the data container, copied daily.");
        AddColumn(owner, executionOptions, result, "copy_data_owner_city", "string", IUID_COLUMN_MAX_LENGTH, null, null,
                         nullable: true, null, null, null, null, "City of the party that owns the data in the data container, copied daily.");
        AddColumn(owner, executionOptions, result, "copy_data_owner_country", "string", IUID_COLUMN_MAX_LENGTH, null, null,
                         nullable: true, null, null, null, null, "Country of the party that owns the data in the data container, copied daily.");
        // The owner email address uses a fixed length of 250 instead of the shared constant used
        // by the other owner text columns.
        AddColumn(owner, executionOptions, result, "copy_data_owner_email_address", "string", 250, null, null,
                         nullable: true, null, null, null, null, "Email address of the party that owns the data in the data container, copied daily.");
        // The owner identifier is decimal(15,0), the same shape as seq and pde_id, and is nullable
        // like the rest of its group.
        AddColumn(owner, executionOptions, result, "copy_data_owner_bubs_lvr_id", "decimal", null, 15, 0,
                         nullable: true, null, null, null, null, "Identifier in Draritix Estate of the party that owns the data in the data container, copied daily.");

        #endregion Copy derived from database copy

        // Indexes are registered only after all columns, so every column they name already exists
        // on the specification. Each IndexSpecification takes a name, a flag that is true for the
        // pk, nk and uk names and false for the n1, n2 and fk names, and the column list.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_pk", true, new string[] { ID_COLUMN }));
        // cs_pcr_nk lists pde_id before alias, matching the natural key of a container within its
        // database.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_nk", true, new string[] { "pde_id", "alias" }));
        // This index and the guid column above both take their name from CsUnmappedIuidsTableCode,
        // so they change together.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_uk_single_authentication_identifier", true, new string[] { "single_authentication_identifier" }));
        // The three indexes passed false cover lookup columns: the reported data container ID, the
        // OAuth client ID and the parent database reference.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_n1", false, new string[] { "data_container_id" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_n2", false, new string[] { "copy_client_id" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pcr_pde_fk", false, new string[] { "pde_id" }));

        // manager is used only here. The helper receives the finished specification, with every
        // column and index above already added, along with the two booleans false and true.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

        // The returned object is the same instance created at the start, now carrying every column
        // and index added above.
        return result;
    }
}
