/*
 * Builds the specification of the cs_data_containers table, one row per data container, and
 * returns it to the caller. NewTableSpecification creates the result object, and every later call
 * adds to that same object. The steps run in a fixed order: table documentation, then the data
 * columns, then the shared logging metric columns from AddDefaultCentralLoggingMetrics, then the
 * unique and non-unique indexes, and last the close_application_flag column. The data columns fall
 * into groups: identity, first use, the owning company, registration and partitions, connector
 * features, database details, and user and company details as last reported by the platform.
 */
using Draritix.Basics;

namespace Draritix.Data
{
    public static partial class CustomerServiceUtility
    {
        /// <summary>
        /// Gets the table specification of table cs_data_containers.
        /// </summary>
        public static TableSpecification GetCsDataContainersTableSpecificationV9(
            GlobalState                     owner,
            ExecutionOptions                executionOptions,
            IProviderManager                manager)
        {
            // The two constants are copied into locals and passed as the name and the code to
            // NewTableSpecification. Renaming the table means changing CsDataContainersTableName
            // and CsDataContainersTableCode, not this method.
            string tableName         = CsDataContainersTableName;
            string tableCode         = CsDataContainersTableCode;

            // Every later statement changes this one object, so it has to be created first. The
            // same instance is what the method returns.
            TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);

            // This text documents the table as a whole. Each column gets its own text through the
            // documentation argument of AddColumn, near the end of each call. The verbatim string
            // keeps the text on one line.
            result.Documentation =
                @"Data containers, which are the connections to platforms that Draritix applications reported, with their first and latest use.";

            // The column and the unique index cs_dcr_uk_code together allow each reported ID only
            // once, so a second container with the same code is rejected. Its ninth argument is
            // false, where most columns pass true. Only code, the guid column, date_registered and
            // close_application_flag pass false.
            AddColumn(owner, executionOptions, result, "code", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Data container ID as reported by the connector, which is unique for each data container.", null, null);
            // The column is filled by hand, yet cs_dcr_n1 below indexes it, so containers can be
            // looked up by their description.
            AddColumn(owner, executionOptions, result, "description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Free text description of the data container; not filled automatically.", null, null);
            // The column name comes from the constant CsUnmappedIuidsTableCode, not from a
            // literal. The unique index cs_dcr_uk_uid refers to the same constant, so the column
            // and its index stay matched if the constant changes.
            AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the data container.", null, null);
            AddColumn(owner, executionOptions, result, "provider_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of connector.", null, null);
            // This is the only column with a length of 250. Other string columns use
            // IUID_COLUMN_MAX_LENGTH or 100, so changing IUID_COLUMN_MAX_LENGTH resizes most
            // string columns at once but leaves this one as it is.
            AddColumn(owner, executionOptions, result, "first_gui_ip_address_ext", "string", 250, null, null, true, null, null, null, null, "External IP address of the device on which the data container was first used.", null, null);
            // The first_ columns record where, by whom and under which licence the container was
            // first used. Only first_draretro and first_iuid get an index.
            AddColumn(owner, executionOptions, result, "first_draretro", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier of the Draritix installation on which the data container was first used.", null, null);
            AddColumn(owner, executionOptions, result, "first_iuid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Identifier of the Draritix user who first used the data container.", null, null);
            // first_license keeps the licence at first use. Each of the six columns after it keeps
            // the first licence of one kind, so one container can have several of them filled at
            // once, e.g. a trial code and later a paid code.
            AddColumn(owner, executionOptions, result, "first_license", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the licence under which the data container was first used.", null, null);
            AddColumn(owner, executionOptions, result, "first_license_consultant", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the first consultant licence under which the data container was used.", null, null);
            AddColumn(owner, executionOptions, result, "first_license_free", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the first free licence under which the data container was used.", null, null);
            AddColumn(owner, executionOptions, result, "first_license_open_data", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the first Public Data licence under which the data container was used.", null, null);
            AddColumn(owner, executionOptions, result, "first_license_trial", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the first trial licence under which the data container was used.", null, null);
            AddColumn(owner, executionOptions, result, "first_license_unpaid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the first unpaid licence under which the data container was used.", null, null);
            AddColumn(owner, executionOptions, result, "first_license_paid", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the first paid licence under which the data container was used.", null, null);
            // Unlike the string columns, this passes (short)15 and (short)0 in the two arguments
            // after the length. Read as precision and scale, it holds whole numbers of up to 15
            // digits. The column stays empty until a party is linked, and cs_dcr_n2 indexes it.
            AddColumn(owner, executionOptions, result, "bubs_lvr_id", "decimal", null, (short)15, (short)0, true, null, null, null, null, "Identifier in Draritix Estate of the party that owns the data in the data container; empty when not related yet.", null, null);
            // The owner_ columns describe the company that owns the container's data. The company_
            // columns further down describe the user's company as the platform last reported it.
            AddColumn(owner, executionOptions, result, "owner_city", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "City of the company that owns the data in the data container.", null, null);
            // Its documentation text matches owner_company_coc_number below. The two are separate
            // columns, so a query for the owner's Chamber of Commerce number may need to read
            // both.
            AddColumn(owner, executionOptions, result, "owner_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Chamber of Commerce number of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_address_line_1", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "First address line of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_address_line_2", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Second address line of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_address_line_3", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Third address line of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_bic", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Bank identifier code (BIC) of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Chamber of Commerce number of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Country of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_currency_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the main currency of the company that owns the data in the data container, such as EUR.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_gln_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Global Location Number (GLN) of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_iban", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "IBAN of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_id", "string", 100, null, null, true, null, null, null, null, "Identifier on the platform of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_legal_structure", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Legal form of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_paypal_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "PayPal identifier of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_phone", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Phone number of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_rsin_number", "string", 100, null, null, true, null, null, null, null, "Dutch RSIN number of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_siret_number", "string", 100, null, null, true, null, null, null, null, "French SIRET number of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_company_wage_tax_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Wage tax number of the company that owns the data in the data container.", null, null);
            // Its documentation points to owner_web_site, which holds the filled value. This
            // column is meant only for manual entry.
            AddColumn(owner, executionOptions, result, "owner_company_website", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Website of the company that owns the data in the data container; not filled automatically, see owner_web_site.", null, null);
            // Its documentation matches owner_company_country. Like owner_city and owner_zip_code,
            // it has no owner_company_ twin with a different meaning.
            AddColumn(owner, executionOptions, result, "owner_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Country of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_vat_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "VAT number of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_web_site", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Website of the company that owns the data in the data container.", null, null);
            AddColumn(owner, executionOptions, result, "owner_zip_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Postcode of the company that owns the data in the data container.", null, null);
            // This column, like code, passes false in the ninth argument. It is the only datetime
            // column added here, and its documentation fixes the time zone as UTC.
            AddColumn(owner, executionOptions, result, "date_registered", "datetime", null, null, null, false, null, null, null, null, "Moment the data container was first registered, in UTC.", null, null);
            // Decimal with arguments 10 and 0, so whole counts up to 9,999,999,999. The documented
            // minimum of 1 and the daily update are not enforced by this specification.
            AddColumn(owner, executionOptions, result, "partition_count", "decimal", null, (short)10, (short)0, true, null, null, null, null, "Number of partitions known for the data container, with a minimum of 1, updated daily.", null, null);
            // feature1 to feature5 have the same type and length. Their meaning differs per
            // connector, so reading them needs provider_name as well.
            AddColumn(owner, executionOptions, result, "feature1", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "First extra feature of the data container as reported by the connector; its meaning differs per connector.", null, null);
            AddColumn(owner, executionOptions, result, "feature2", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Second extra feature of the data container as reported by the connector; its meaning differs per connector.", null, null);
            AddColumn(owner, executionOptions, result, "feature3", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Third extra feature of the data container as reported by the connector; its meaning differs per connector.", null, null);
            AddColumn(owner, executionOptions, result, "feature4", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Fourth extra feature of the data container as reported by the connector; its meaning differs per connector.", null, null);
            AddColumn(owner, executionOptions, result, "feature5", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Fifth extra feature of the data container as reported by the connector; its meaning differs per connector.", null, null);
            // The database_ columns hold the latest values a connector reported. database_version
            // uses IUID_COLUMN_MAX_LENGTH, while the other four use 100.
            AddColumn(owner, executionOptions, result, "database_version", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Version of the database or platform, as last reported for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "database_version_number", "string", 100, null, null, true, null, null, null, null, "Version number of the database or platform, as last reported for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "database_pool_description", "string", 100, null, null, true, null, null, null, null, "Description of the database pool, as last reported for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "database_pricing_tier", "string", 100, null, null, true, null, null, null, null, "Pricing tier of the database, as last reported for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "database_service_tier", "string", 100, null, null, true, null, null, null, null, "Service tier of the database, as last reported for the data container.", null, null);
            // The user_ columns hold the platform user's details as last reported.
            // user_middle_name and user_language are limited to 100 characters, and the rest use
            // IUID_COLUMN_MAX_LENGTH.
            AddColumn(owner, executionOptions, result, "user_first_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "First name of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "user_middle_name", "string", 100, null, null, true, null, null, null, null, "Middle name of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "user_last_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Last name of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "user_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "user_mobile_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Mobile number of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "user_phone_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Phone number of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "user_language", "string", 100, null, null, true, null, null, null, null, "Language of the user, as last reported by the platform for the data container.", null, null);
            // From here to company_email_address the columns follow the owner_company_ set. The
            // difference is that they are the platform's latest report about the user's company,
            // not the owner's record.
            AddColumn(owner, executionOptions, result, "company_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_phone", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Phone number of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_address_line_1", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "First address line of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_address_line_2", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Second address line of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_address_line_3", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Third address line of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_bic", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Bank identifier code (BIC) of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_iban", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "IBAN of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_legal_structure", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Legal form of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_city", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "City of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_state", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "State or province of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Country of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_zip_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Postcode of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_currency_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the main currency of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_vat_number", "string", 100, null, null, true, null, null, null, null, "VAT number of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Chamber of Commerce number of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_rsin_number", "string", 100, null, null, true, null, null, null, null, "Dutch RSIN number of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_siret_number", "string", 100, null, null, true, null, null, null, null, "French SIRET number of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_website", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Website of the company of the user, as last reported by the platform for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "company_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address of the company of the user, as last reported by the platform for the data container.", null, null);
            // The three rate limit columns are decimal with arguments 10 and 0, like
            // partition_count. A limit of 60 calls per minute is stored as 60, and values above
            // 9,999,999,999 do not fit.
            AddColumn(owner, executionOptions, result, "last_minutely_rate_limit", "decimal", null, (short)10, (short)0, true, null, null, null, null, "Number of API calls per minute that the platform allows, as last reported for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "last_hourly_rate_limit", "decimal", null, (short)10, (short)0, true, null, null, null, null, "Number of API calls per hour that the platform allows, as last reported for the data container.", null, null);
            AddColumn(owner, executionOptions, result, "last_daily_rate_limit", "decimal", null, (short)10, (short)0, true, null, null, null, null, "Number of API calls per day that the platform allows, as last reported for the data container.", null, null);

            // This is the only use of manager in the method. It runs after the data columns and
            // before the indexes, so anything it adds to result comes between them. The two
            // boolean arguments are passed as false and true.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

            // Index names keep a pattern: pk and uk names pass true as the unique flag, and n
            // names pass false. A new index should follow it. No AddColumn call in this method
            // adds ID_COLUMN or ORIG_SYSTEM_REFERENCE.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_pk", true, new[] { ID_COLUMN }));
            // The unique flag makes code a second key beside the ID, so a connector's reported ID
            // can be matched to exactly one row.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_uk_code", true, new[] { "code" }));
            // This unique index covers ORIG_SYSTEM_REFERENCE, so each original system reference
            // can belong to only one data container.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_uk_ose", true, new[] { ORIG_SYSTEM_REFERENCE }));
            // It uses the same constant as the guid column added earlier, so the unique identifier
            // of each container is enforced here as well.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_uk_uid", true, new[] { CsUnmappedIuidsTableCode }));
            // Non-unique, so many containers may share a description or have none.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_n1", false, new[] { "description" }));
            // Non-unique, since one party can own the data of many containers and the column is
            // empty until a party is linked.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_n2", false, new[] { "bubs_lvr_id" }));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_n3", false, new[] { "code" }));
            // The first_draretro and first_iuid columns are indexed separately, so containers can be
            // found by their first installation or their first user without a scan.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_n4", false, new[] { "first_draretro" }));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_dcr_n5", false, new[] { "first_iuid" }));

            // This column is added after the metrics and the indexes, not with the other data
            // columns. If result keeps call order, it is therefore the last column. It is the only
            // call that passes a value, the string "false", in the tenth argument, and it passes
            // false in the ninth.
            AddColumn(owner, executionOptions, result, "close_application_flag", "boolean", null, null, null, false, "false", null, null, null, "Whether use of Draritix products with the data container is blocked, so that the application closes when a user logs on.", null, null);

            // The returned object is the one created by NewTableSpecification, now holding every
            // column and index added above.
            return result;
        }
    }
}
