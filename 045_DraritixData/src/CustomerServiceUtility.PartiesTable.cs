/*
 * Builds the schema description of the cs_parties table, which holds one row per party with its
 * identity, address, contact persons, billing totals, review dates and store-publisher settings.
 * GetCsPartiesTableSpecificationV9 first creates a specification from the table name and code and
 * sets its documentation. It then appends each column through AddColumn, adds the shared logging
 * metrics through AddDefaultCentralLoggingMetrics, and finally registers the primary, unique and
 * lookup indexes. The owner and executionOptions values are passed unchanged to every helper and
 * index constructor, while manager is used only for the logging metrics.
 */
namespace Draritix.Data;

/// <summary>
/// Utilities for Customer Service providers.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Gets the table specification of the 'cs_parties' table of the Draritix Customer Service provider.
    /// </summary>
    /// <param name="owner">Environment information used by the data provider, sufficient to implement all functionality.</param>
    /// <param name="executionOptions">Options to configure the execution of SQL statements. Use
    ///   <see cref="Draritix.Basics.ExecutionOptions.Default">null</see> for the defaults.</param>
    /// <param name="manager">Provider the table is part of.</param>
    /// <returns>Specification of a table in a schema.</returns>
    public static TableSpecification GetCsPartiesTableSpecificationV9(
        Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IProviderManager manager)
    {
        // The table name and code are read from shared constants rather than literals, but the
        // index names at the end carry their own cs_pty prefix, so changing the code constant does
        // not rename the indexes.
        var name = CsPartiesTableName;
        var code = CsPartiesTableCode;
        var result = NewTableSpecification(
            owner
            , executionOptions
            , name
            , code
        );

        // This text describes the table as a whole; each column gets its own description as the
        // last non-null argument of its AddColumn call.
        result.Documentation =
            "Parties, being the customers, partners and Draritix itself, with their name, address and settings.";

        // Each AddColumn call passes, in order: the shared owner and options, the specification to
        // extend, the column name and a type name. Next come a maximum length for strings, then
        // precision and scale for decimals, then a boolean. After these come an optional default
        // expression, three nulls and the description, and the last two arguments are null in
        // every call here.
        AddColumn(owner, executionOptions, result, "name", "string", 250, null, null, false, null, null,
            null, null,
            "Name of the party, unique across all parties.", null, null);

        // The boolean is true here but false for name, matching the description that the log-on
        // code is only unique when filled; the unique index cs_pty_uk_name at the end covers this
        // column.
        AddColumn(owner, executionOptions, result, "log_on_code", "string", 250, null, null, true, null,
            null, null, null,
            "Log-on code of the party, unique across all parties when filled.", null, null);

        AddColumn(owner, executionOptions, result, "log_on_password", "string", 250, null, null, true, null,
            null, null, null,
            "Password that belongs to the log-on code of the party.", null, null);

        // Like name, code passes false for the boolean, and its uniqueness comes from the index
        // cs_pty_uk_code rather than from the column itself.
        AddColumn(owner, executionOptions, result, "code", "string", 250, null, null, false, null, null,
            null, null,
            "Code of the party, unique across all parties.", null, null);

        // Among the address columns, only the first line, city and country pass false; the second
        // and third lines and the postal code pass true.
        AddColumn(owner, executionOptions, result, "address_line_1", "string", 250, null, null, false, null, null,
            null, null, "First line of the address of the party.", null, null);

        AddColumn(owner, executionOptions, result, "address_line_2", "string", 250, null, null, true, null, null,
            null, null, "Second line of the address of the party.", null, null);

        AddColumn(owner, executionOptions, result, "address_line_3", "string", 250, null, null, true, null, null,
            null, null, "Third line of the address of the party.", null, null);

        AddColumn(owner, executionOptions, result, "postal_code", "string", 250, null, null, true, null, null,
            null, null, "Postal code of the address of the party.", null, null);

        AddColumn(owner, executionOptions, result, "city", "string", 250, null, null, false, null, null, null,
            null, "City of the address of the party.", null, null);

        // Although the description asks for an ISO code such as NL, the column gets the same
        // 250-character length as the free-text columns.
        AddColumn(owner, executionOptions, result, "country", "string", 250, null, null, false, null, null, null,
            null, "ISO code of the country of the party, such as NL.", null, null);

        AddColumn(owner, executionOptions, result, "coc_number", "string", 250, null, null, true, null, null,
            null, null, "Chamber of Commerce number of the party.", null, null);

        AddColumn(owner, executionOptions, result, "vat_number", "string", 250, null, null, true, null, null,
            null, null, "VAT number of the party.", null, null);

        AddColumn(owner, executionOptions, result, "work_phone", "string", 250, null, null, false, null, null,
            null, null, "Work phone number of the party.", null, null);

        // Lowercase is stated only in the description, so code that writes this column has to keep
        // that rule itself.
        AddColumn(owner, executionOptions, result, "email_address", "string", 250, null, null, false, null, null,
            null, null, "Email address of party (lowercase).", null, null);

        // website_url is the only string column given 4000 characters instead of 250, leaving room
        // for long addresses.
        AddColumn(owner, executionOptions, result, "website_url", "string", 4000, null, null, true, null, null,
            null, null, "Address of the website of the party.", null, null);

        // The column name comes from the constant CsUnmappedIuidsTableCode with type guid, and the
        // same constant is the only column of the unique index cs_pty_uk_uid, so the two stay in
        // step when the constant changes.
        AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null,
            null, null, null, "Unique identifier of the party.", null, null);

        AddColumn(owner, executionOptions, result, "invoice_email_address", "string", 250, null, null, false, null,
            null, null, null, "Email address to which the invoices of the party are sent.", null, null);

        AddColumn(owner, executionOptions, result, "legal_form", "string", 250, null, null, true, null, null, null,
            null, "Code of the legal form of the party.", null, null);

        AddColumn(owner, executionOptions, result, "iban_number", "string", 250, null, null, true, null, null,
            null, null, "IBAN of the bank account of the party.", null, null);

        AddColumn(owner, executionOptions, result, "bic_number", "string", 250, null, null, true, null, null, null,
            null, "BIC of the bank of the party.", null, null);

        AddColumn(owner, executionOptions, result, "license_coordinator", "string", 250, null, null, true, null,
            null, null, null, "Name of the person who coordinates the licences of the party.", null, null);

        AddColumn(owner, executionOptions, result, "license_coordinator_email", "string", 250, null, null, true,
            null, null, null, null, "Email address of the person who coordinates the licences of the party.", null, null);

        AddColumn(owner, executionOptions, result, "license_coordinator_phone", "string", 250, null, null, true,
            null, null, null, null,
            "Phone number of the person who coordinates the licences of the party, or the work phone number of the party when the person has none.", null, null);

        AddColumn(owner, executionOptions, result, "license_coordinator_mobile", "string", 250, null, null, true,
            null, null, null, null, "Mobile phone number of the person who coordinates the licences of the party.", null, null);

        AddColumn(owner, executionOptions, result, "license_coordinator_title", "string", 250, null, null, true,
            null, null, null, null, "Job title of the person who coordinates the licences of the party.", null, null);

        AddColumn(owner, executionOptions, result, "signatory", "string", 250, null, null, true, null, null, null,
            null, "Name of the person who signs on behalf of the party.", null, null);

        AddColumn(owner, executionOptions, result, "signatory_email", "string", 250, null, null, true, null, null,
            null, null, "Email address of the person who signs on behalf of the party.", null, null);

        AddColumn(owner, executionOptions, result, "signatory_phone", "string", 250, null, null, true, null, null,
            null, null,
            "Phone number of the person who signs on behalf of the party, or the work phone number of the party when the person has none.", null, null);

        AddColumn(owner, executionOptions, result, "signatory_mobile", "string", 250, null, null, true, null, null,
            null, null, "Mobile phone number of the person who signs on behalf of the party.", null, null);

        AddColumn(owner, executionOptions, result, "signatory_title", "string", 250, null, null, true, null, null,
            null, null, "Job title of the person who signs on behalf of the party.", null, null);

        // This column is limited to 30 characters; language_code below allows 2 and
        // coc_number_suggestion allows 20, while most other strings allow 250.
        AddColumn(owner, executionOptions, result, "main_industry_code", "string", 30, null, null, true, null,
            null, null, null, "Main industry code conforming to SBI 2008.", null, null);

        // The default is written as a quoted SQL literal, 'en', whereas the boolean defaults below
        // are bare true or false and the date default is an expression.
        AddColumn(owner, executionOptions, result, "language_code", "string", 2, null, null, false, "'en'", null,
            null, null,
            "Code of the language of the party, such as nl; en when the language is not supported.", null, null);

        // Each boolean column in this table passes false for the boolean argument together with an
        // explicit default of true or false.
        AddColumn(owner, executionOptions, result, "customer_temporarily_blocked", "boolean", null, null, null,
            false, "true", null, null, null,
            "Whether the party is blocked as a customer, for instance when its country is outside the service area of Draritix.", null, null);

        // now()::date is a PostgreSQL cast that cuts the current timestamp down to its date, so a
        // party inserted at 14:30 gets that day at midnight; date_login_end passes true with no
        // default.
        AddColumn(owner, executionOptions, result, "date_login_start", "datetime", null, null, null, false,
            "now()::date", null, null, null,
            "Earliest date at which log in is possible (UTC).", null, null);

        AddColumn(owner, executionOptions, result, "date_login_end", "datetime", null, null, null, true, null,
            null, null, null,
            "Earliest date at which log in is no longer possible (UTC).", null, null);

        // Precision 15 and scale 0 allow whole numbers of up to 15 digits, at most
        // 999999999999999; the unique index cs_pty_uk_bubs_lvr_id covers this column, and
        // pty_id_dealer uses the same 15,0 shape.
        AddColumn(owner, executionOptions, result, "bubs_lvr_id", "decimal", null, 15, 0, true, null, null, null,
            null,
            "Identifier of the party in Draritix Estate.", null, null);

        // This column, date_last_review, date_approval_change and remarks_review hold the review
        // state; all four pass true and have no default.
        AddColumn(owner, executionOptions, result, "date_approval_required", "datetime", null, null, null, true,
            null, null, null, null,
            "Date by which a review approval is needed by Draritix after a change of the party (UTC).", null, null);

        AddColumn(owner, executionOptions, result, "date_last_review", "datetime", null, null, null, true, null,
            null, null, null,
            "Moment of last successful review by Draritix (UTC).", null, null);

        AddColumn(owner, executionOptions, result, "date_approval_change", "datetime", null, null, null, true,
            null, null, null, null,
            "Moment in UTC of the last change of the party that needs approval by Draritix.", null, null);

        // The length comes from the constant IUID_COLUMN_MAX_LENGTH rather than 250;
        // publisher_display_name and publisher_logo_svg_url use the same constant.
        AddColumn(owner, executionOptions, result, "remarks_review", "string", IUID_COLUMN_MAX_LENGTH, null, null,
            true, null, null, null, null,
            "Remarks by Draritix requiring action for a successful review.", null, null);

        AddColumn(owner, executionOptions, result, "use_rbac_flag", "boolean", null, null, null, false, "true",
            null, null, null,
            "Whether the party uses role-based access control to grant functions to its users.", null, null);

        AddColumn(owner, executionOptions, result, "email_invoice_not_used_flag", "boolean", null, null, null,
            false, "true", null, null, null,
            "Whether to email an invoice when the subscription was not used.", null, null);

        AddColumn(owner, executionOptions, result, "email_invoice_0_flag", "boolean", null, null, null, false,
            "true", null, null, null, "Whether to email an invoice when the amount is 0.", null, null);

        AddColumn(owner, executionOptions, result, "date_end_payment_holiday", "datetime", null, null, null,
            true, null, null, null, null,
            "Last day of a payment holiday.", null, null);

        // Precision 13 and scale 2 leave 11 digits before the decimal point, so the largest value
        // is 99999999999.99; the same shape is used for every amount column below.
        AddColumn(owner, executionOptions, result, "amount_balance", "decimal", null, 13, 2, true, null, null,
            null, null,
            "Total amount that the party still has to pay to Draritix on open invoices and credit notes.", null, null);

        // By their descriptions, amount should equal amount_excl_vat plus vat_amount, for example
        // 121.00 = 100.00 + 21.00; the specification itself records no such relation.
        AddColumn(owner, executionOptions, result, "amount", "decimal", null, 13, 2, true, null, null, null,
            null,
            "Total amount invoiced by Draritix to the party, including VAT.", null, null);

        AddColumn(owner, executionOptions, result, "amount_excl_vat", "decimal", null, 13, 2, true, null, null,
            null, null,
            "Total amount invoiced by Draritix to the party, excluding VAT.", null, null);

        AddColumn(owner, executionOptions, result, "vat_amount", "decimal", null, 13, 2, true, null, null,
            null, null,
            "Total VAT invoiced by Draritix to the party.", null, null);

        AddColumn(owner, executionOptions, result, "services_amount_excl_vat", "decimal", null, 13, 2, true,
            null, null, null,
            null, "Amount invoiced by Draritix to the party for services, excluding VAT.", null, null);

        AddColumn(owner, executionOptions, result, "subscriptions_amount_excl_vat", "decimal", null, 13, 2, true,
            null, null, null,
            null, "Amount invoiced by Draritix to the party for licences and subscriptions, excluding VAT.", null, null);

        // transaction_count is the only int32 column; together with date_transaction_min and
        // date_transaction_max it summarises the invoices and credit notes counted into the
        // amounts above.
        AddColumn(owner, executionOptions, result, "transaction_count", "int32", null, null, null, true, null,
            null, null, null,
            "Number of sales invoices and credit notes of Draritix for the party.", null, null);

        AddColumn(owner, executionOptions, result, "date_transaction_min", "datetime", null, null, null, true,
            null, null, null, null,
            "Date of the first sales invoice or credit note of Draritix for the party.", null, null);

        AddColumn(owner, executionOptions, result, "date_transaction_max", "datetime", null, null, null, true,
            null, null, null, null,
            "Date of the last sales invoice or credit note of Draritix for the party.", null, null);

        // The value points at another row of this same table; it is covered by the non-unique
        // index cs_pty_dealer_fk, since several parties can share one dealer.
        AddColumn(owner, executionOptions, result, "pty_id_dealer", "decimal", null, 15, 0, true, null, null,
            null, null,
            "Identifier of the party in cs_parties that is dealer or OEM partner of this party, taken from Draritix Estate; empty when there is none.", null, null);

        AddColumn(owner, executionOptions, result, "publisher_display_name", "string", IUID_COLUMN_MAX_LENGTH,
            null, null, true, null, null, null, null,
            "Name under which the party publishes applications in the store; empty to use the name of the party.", null, null);

        AddColumn(owner, executionOptions, result, "publisher_logo_svg_url", "string", IUID_COLUMN_MAX_LENGTH,
            null, null, true, null, null, null, null,
            "URL of the logo of the party as publisher in the store, in SVG format.", null, null);

        // Both publisher flags default to false, so a new party is neither a publisher nor
        // verified until Draritix staff change them.
        AddColumn(owner, executionOptions, result, "publisher_verified_flag", "boolean", null, null, null, false,
            "false", null, null, null,
            "Whether Draritix staff verified the party as publisher in the store.", null, null);

        AddColumn(owner, executionOptions, result, "publisher_flag", "boolean", null, null, null, false, "false",
            null, null, null,
            "Whether the party may offer applications to other parties, with visibility CUSTOMERS or PUBLIC; set by Draritix staff.", null, null);

        AddColumn(owner, executionOptions, result, "block_stops_applications_flag", "boolean", null, null, null,
            false, "false", null, null, null,
            "Whether the applications of the party stop for every other party while the party is blocked; chosen by Draritix staff when blocking.", null, null);

        // This column is only a suggestion for linking the organisation; coc_number above remains
        // the party's actual Chamber of Commerce number.
        AddColumn(owner, executionOptions, result, "coc_number_suggestion", "string", 20, null, null, true, null,
            null, null, null,
            "Chamber of Commerce number of the current Exact Online division at first use of the app store; only a suggestion for linking the organisation, never its number.", null, null);

        // Runs after all columns are added and before the indexes, and is the only call here that
        // receives manager.
        AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

        // The boolean after the index name is true for every index except cs_pty_dealer_fk.
        // ID_COLUMN and ORIG_SYSTEM_REFERENCE are not among the columns added by AddColumn above.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_pk", true, new[] { ID_COLUMN }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_uk_ose", true,
            new[] { ORIG_SYSTEM_REFERENCE }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_uk_uid", true,
            new[] { CsUnmappedIuidsTableCode }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_uk_bubs_lvr_id", true, new[] { "bubs_lvr_id" }));
        // This is the only non-unique index, because many parties may refer to the same dealer
        // row.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_dealer_fk", false,
            new[] { "pty_id_dealer" }));
        // Index names do not always follow their columns: cs_pty_nk covers name, while
        // cs_pty_uk_name covers log_on_code.
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_nk", true, new[] { "name" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_uk_name", true, new[] { "log_on_code" }));
        result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pty_uk_code", true, new[] { "code" }));

        return result;
    }
}
