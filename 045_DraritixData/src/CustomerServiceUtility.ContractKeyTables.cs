/*
 * Builds the table specifications for four customer-service tables: concept invoice lines, party
 * users, licence keys per party contract, and activations of those keys. Each method follows the
 * same order: create the specification from a table name and code constant, set its documentation,
 * add the domain columns, call AddDefaultCentralLoggingMetrics, then add indexes and return the
 * result. The methods do not call each other and share no state beyond the owner, options and
 * manager passed in. The tables link through decimal identifier columns: pty_id to a party, pct_id
 * to a party contract, and pky_id from an activation to its licence key.
 */
using System;
using System.Data.Common;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
  /// <summary>
  /// Returns a new specification on each call. Nothing is cached, so callers that compare
  /// specifications get separate objects.
  /// </summary>
  public static TableSpecification GetCsConceptInvoiceLinesTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    IProviderManager manager)
  {
    // The index names further down use the cs_cie prefix written out by hand. They are not derived
    // from CsConceptInvoiceLinesTableCode in this method, so renaming the code does not rename the
    // indexes.
    var result =
      NewTableSpecification(
        owner, executionOptions,
        CsConceptInvoiceLinesTableName,
        CsConceptInvoiceLinesTableCode);

    result.Documentation =
      "Lines of the concept invoices, which show what will be invoiced before the invoice is booked.";
    // The column name comes from CsUnmappedIuidsTableCode, the same constant given to the
    // cs_cie_uk_uid index. That is why the unique index covers this guid column, and the two must
    // change together. The false argument makes the column required.
    AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false,
      null, null, null, null, "Unique identifier of the concept invoice line.", null, null);
    AddColumn(owner, executionOptions, result, "batch_group", "string", 60, null, null, true,
      null, null, null, null, "Code of the group of lines that are invoiced together; usually empty.", null, null);
    AddColumn(owner, executionOptions, result, "order_in_group", "string", 60, null, null, true,
      null, null, null, null, "Sort key of the line within its group on the invoice.", null, null);
    // Precision 22 with scale 7 leaves 15 digits before the decimal point and 7 after. A quantity
    // such as -3.5 for a credit fits, because the decimal type carries the sign.
    AddColumn(owner, executionOptions, result, "quantity", "decimal", null, (short)22, (short)7, false,
      null, null, null, null, "Number of units invoiced on the line; negative for a credit.", null, null);
    // Precision 8 with scale 5 allows at most 999.99999. The value 100, which marks a free line,
    // fits with room to spare, as does a fraction such as 12.34567.
    AddColumn(owner, executionOptions, result, "coverage_percentage", "decimal", null, (short)8, (short)5,
      false, null, null, null, null,
      "Percentage of the amount that is not charged, so 100 means that the line is free.", null, null);
    AddColumn(owner, executionOptions, result, "discount_percentage", "decimal", null, (short)8, (short)5,
      true, null, null, null, null, "Percentage of discount on the line.", null, null);
    // Precision 13 with scale 2 allows amounts up to 99,999,999,999.99 in either sign.
    AddColumn(owner, executionOptions, result, "amount", "decimal", null, (short)13, (short)2, false,
      null, null, null, null,
      "Amount of the line in euro, being the price per unit times the quantity.", null, null);
    // This column is not nullable, so a missing VAT calculation cannot be stored as null and is
    // held as -1 instead. Code that totals VAT must leave out rows holding -1, or each such row
    // lowers the total by one euro.
    AddColumn(owner, executionOptions, result, "amount_vat", "decimal", null, (short)13, (short)2, false,
      null, null, null, null,
      "VAT amount of the line in euro; -1 when the VAT is not yet calculated.", null, null);
    AddColumn(owner, executionOptions, result, "amount_unit", "decimal", null, (short)13, (short)2, false,
      null, null, null, null, "Price per unit of the line in euro.", null, null);
    // These dates are nullable, which lets lines with amount 0 leave both date_start and date_end
    // empty, as their documentation states.
    AddColumn(owner, executionOptions, result, "date_start", "datetime", null, null, null, true,
      null, null, null, null, "First day of the period of use that the line covers; empty when the amount is 0.", null, null);
    AddColumn(owner, executionOptions, result, "date_end", "datetime", null, null, null, true,
      null, null, null, null, "Last day of the period of use that the line covers; empty when the amount is 0.", null, null);
    AddColumn(owner, executionOptions, result, "description", "string", 4000, null, null, true,
      null, null, null, null, "Description of the line as shown on the invoice.", null, null);
    // The width follows IUID_COLUMN_MAX_LENGTH, so changing that constant widens or narrows this
    // column together with every other column sized by it.
    AddColumn(owner, executionOptions, result, "your_reference", "string", IUID_COLUMN_MAX_LENGTH, null, null,
      true, null, null, null, null,
      "Reference of the customer to show on the invoice, or the licence contract code when the customer gave none.", null, null);
    // With a width of 30, a six-character period such as 202610 leaves at most 24 characters for
    // the licence contract code and any separator.
    AddColumn(owner, executionOptions, result, "sequence_number", "string", 30, null, null, false,
      null, null, null, null,
      "Sort key of the line, made of the invoicing period and the licence contract code.", null, null);
    AddColumn(owner, executionOptions, result, "vat_code", "string", 30, null, null, false,
      null, null, null, null, "Code of the VAT rate of the line.", null, null);
    AddColumn(owner, executionOptions, result, "customer_code", "string", 30, null, null, false,
      null, null, null, null, "Code of the party to which the line is invoiced.", null, null);
    AddColumn(owner, executionOptions, result, "product_code", "string", 30, null, null, false,
      null, null, null, null,
      "Code of the product under which the line is invoiced, usually the subscription of the licence contract.", null, null);
    AddColumn(owner, executionOptions, result, "condition_code", "string", 60, null, null, false,
      null, null, null, null,
      "Code of the sales conditions of the customer, which set the price list and the payment term.", null, null);
    AddColumn(owner, executionOptions, result, "price_list_code", "string", 60, null, null, false,
      null, null, null, null,
      "Code of the price list used to price the line.", null, null);
    AddColumn(owner, executionOptions, result, "payment_term_code", "string", 60, null, null, false,
      null, null, null, null,
      "Code of the payment term of the invoice.", null, null);
    AddColumn(owner, executionOptions, result, "serial_number", "string", 60, null, null, false,
      null, null, null, null,
      "Code of the article or price component that is invoiced, such as PC-UMU for a user.", null, null);
    AddColumn(owner, executionOptions, result, "date_cut_off", "datetime", null, null, null, false,
      null, null, null, null,
      "Date up to which use is included in the concept invoice line.", null, null);
    // The width of 6 fits YYYYMM exactly; 202610 uses all six characters, so no separator or day
    // can be added.
    AddColumn(owner, executionOptions, result, "invoicing_period", "string", 6, null, null, false,
      null, null, null, null,
      "Month to which the concept invoice line applies, written as YYYYMM.", null, null);
    // The example label cs-monthly-invoicing-202610-202611 is 34 characters long, within the width
    // of 60.
    AddColumn(owner, executionOptions, result, "invoicing_period_label", "string", 60, null, null, false,
      null, null, null, null,
      "Label of the invoicing run, such as cs-monthly-invoicing-202610-202611 for October 2026.", null, null);
    AddColumn(owner, executionOptions, result, "billing_id_nn", "string", 60, null, null, false,
      null, null, null, null,
      "Code of the licence contract whose use is invoiced on the line.", null, null);
    AddColumn(owner, executionOptions, result, "notes", "string", 4000, null, null, true,
      null, null, null, null,
      "Explanation of the line, such as the number of uses and the first and last moment of use.", null, null);

    // This call is the only use of manager in the method. It comes after the domain columns and
    // before the indexes.
    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

    // The third argument marks an index as unique. The columns id and orig_system_reference are
    // not added by any AddColumn call in this method.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_cie_pk", true, "id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_cie_uk_ose", true, "orig_system_reference"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_cie_uk_uid", true,
      CsUnmappedIuidsTableCode));

    return result;
  }

  /// <summary>
  /// Builds the party users table, in which each user row points to a party through pty_id and is
  /// also found by its log-on code.
  /// </summary>
  public static TableSpecification GetCsPartyUsersTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    IProviderManager manager)
  {
    var result =
      NewTableSpecification(
        owner, executionOptions,
        CsPartyUsersTableName,
        CsPartyUsersTableCode);

    result.Documentation = "Users of a party, with their log-on codes.";
    // Precision 15 with scale 0 holds whole identifiers of up to 15 digits. The non-unique
    // cs_pur_pty_fk index on this column lets one party have many users.
    AddColumn(owner, executionOptions, result, "pty_id", "decimal", null, (short)15, (short)0, false,
      null, null, null, null, "Identifier of the party the user belongs to.", null, null);
    AddColumn(owner, executionOptions, result, "first_name", "string", 250, null, null, true,
      null, null, null, null, "First name of the user.", null, null);
    AddColumn(owner, executionOptions, result, "last_name", "string", 250, null, null, true,
      null, null, null, null, "Last name of the user.", null, null);
    // The column is required, and the unique cs_pur_nk index on it means that two users with the
    // same log-on code cannot both be stored.
    AddColumn(owner, executionOptions, result, "log_on_code", "string", 250, null, null, false,
      null, null, null, null, "Log-on code of the user, made from the party and the person and unique across all users.", null, null);
    // The column is not nullable, so every user row must carry a password value when it is
    // written.
    AddColumn(owner, executionOptions, result, "log_on_password", "string", 250, null, null, false,
      null, null, null, null,
      "Generated password of the user.", null, null);
    // The guid column again takes its name from CsUnmappedIuidsTableCode, which matches the column
    // of the cs_pur_uk_uid index.
    AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false,
      null, null, null, null, "Unique identifier of the user.", null, null);

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pur_pk", true, "id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pur_uk_ose", true, "orig_system_reference"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pur_uk_uid", true,
      CsUnmappedIuidsTableCode));
    // Of the four tables here, only this one gets a unique index on a business column
    // (log_on_code) besides id, orig_system_reference and the guid.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pur_nk", true, "log_on_code"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pur_pty_fk", false, "pty_id"));

    return result;
  }

  /// <summary>
  /// Builds the layout of the licence keys table. Several columns are empty for keys of category
  /// Draritix, so readers must check the category column before relying on key or serial_number.
  /// </summary>
  public static TableSpecification GetCsPartyContractKeysTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    IProviderManager manager)
  {
    // Builds the licence keys table. In it, category decides which of key, serial_number and
    // serial_code are filled.
    var result =
      NewTableSpecification(
        owner, executionOptions,
        CsPartyContractKeysTableName,
        CsPartyContractKeysTableCode);

    result.Documentation =
      "Licence keys, with one key per party contract, and the state of each key.";
    // This column is required, so every key belongs to a party contract. The cs_pky_pct_fk index
    // serves lookups of keys by contract.
    AddColumn(owner, executionOptions, result, "pct_id", "decimal", null, (short)15, (short)0, false,
      null, null, null, null, "Identifier of the party contract for which the key is issued.", null, null);
    // This column is nullable because keys of category Draritix carry no key text.
    AddColumn(owner, executionOptions, result, "key", "string", 4000, null, null, true,
      null, null, null, null, "Text of the licence key to enter in the product; empty for a key of category Draritix.", null, null);
    // The description column shares the IUID_COLUMN_MAX_LENGTH width with serial_number,
    // serial_code and disable_description.
    AddColumn(owner, executionOptions, result, "description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
      null, null, null, null, "Description of the key, or of the contract for a key of category Draritix.", null, null);
    // The longest listed reason code, noncompliant, has 12 characters, well within the width of
    // 30. The column is nullable, so rows may have no reason code.
    AddColumn(owner, executionOptions, result, "disable_reason", "string", 30, null, null, true,
      null, null, null, null,
      "Code of the reason the key was disabled: expired for an ended contract, obsoleted after 7 months without use, overdue for invoices not paid in time, or noncompliant for abuse.", null, null);
    AddColumn(owner, executionOptions, result, "disable_description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
      null, null, null, null,
      "Detailed explanation why the key was disabled (English only).", null, null);
    // All five date columns of a key are nullable. The documentation asks that their values be
    // stored in UTC.
    AddColumn(owner, executionOptions, result, "date_generated", "datetime", null, null, null, true,
      null, null, null, null,
      "Date at which the key was generated (UTC).", null, null);
    AddColumn(owner, executionOptions, result, "date_expires", "datetime", null, null, null, true,
      null, null, null, null,
      "Date in UTC on which the key expires.", null, null);
    AddColumn(owner, executionOptions, result, "date_disabled", "datetime", null, null, null, true,
      null, null, null, null,
      "Date/time at which the key was disabled (UTC).", null, null);
    AddColumn(owner, executionOptions, result, "date_activation_first", "datetime", null, null, null, true,
      null, null, null, null,
      "Date/time at which the key was first activated (UTC).", null, null);
    AddColumn(owner, executionOptions, result, "date_activation_last", "datetime", null, null, null, true,
      null, null, null, null,
      "Date/time at which the key was last activated (UTC).", null, null);
    AddColumn(owner, executionOptions, result, "notes", "string", 2000, null, null, true,
      null, null, null, null, "Free-text notes on the key.", null, null);
    // The guid column name matches the column used by the cs_pky_uk_uid index through the same
    // constant.
    AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false,
      null, null, null, null, "Unique identifier of the licence key.", null, null);
    AddColumn(owner, executionOptions, result, "serial_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
      null, null, null, null, "Number of the key in CryptoLicensing; empty for a key of category Draritix.", null, null);
    AddColumn(owner, executionOptions, result, "serial_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true,
      null, null, null, null,
      "Serial code of the key, such as a code of five groups of five characters for a key of category Draritix.", null, null);
    // Among key, serial_number, serial_code and category, only category is required, so every row
    // states its kind even when the other three are empty.
    AddColumn(owner, executionOptions, result, "category", "string", 30, null, null, false,
      null, null, null, null, "Kind of licence key: CryptoLicensing or Draritix.", null, null);

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pky_pk", true, "id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pky_uk_ose", true, "orig_system_reference"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pky_uk_uid", true,
      CsUnmappedIuidsTableCode));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pky_pct_fk", false, "pct_id"));

    return result;
  }

  /// <summary>
  /// Builds the activations table, in which each row ties one installation (draretro) to one
  /// licence key (pky_id) and tracks its first and last check.
  /// </summary>
  public static TableSpecification GetCsPartyContractKeyActivationsTableSpecificationV9(
    GlobalState owner,
    ExecutionOptions? executionOptions,
    IProviderManager manager)
  {
    var result =
      NewTableSpecification(
        owner, executionOptions,
        CsPartyContractKeyActivationsTableName,
        CsPartyContractKeyActivationsTableCode);

    result.Documentation =
      "Activations of a licence key, which record that one installation uses one key during a period.";

    // The guid column of this table comes first among the added columns and matches cs_pan_uk_uid
    // through CsUnmappedIuidsTableCode.
    AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false,
      null, null, null, null, "Unique identifier.", null, null);
    AddColumn(owner, executionOptions, result, "pky_id", "decimal", null, (short)15, (short)0, false,
      null, null, null, null, "Identifier of the licence key that is activated.", null, null);
    // The column is required because, together with pky_id, it forms the cs_pan_n1 index used to
    // find the activation of an installation.
    AddColumn(owner, executionOptions, result, "draretro", "string", IUID_COLUMN_MAX_LENGTH, null, null, false,
      null, null, null, null,
      "Draritix installation identifier on which the licence key is activated.", null, null);
    // The user identifiers at the first and last check are required, while the application, IP and
    // date columns for the same checks are nullable.
    AddColumn(owner, executionOptions, result, "iuid_first", "string", IUID_COLUMN_MAX_LENGTH, null, null,
      false, null, null, null, null,
      "Draritix user identifier when the key was first activated.", null, null);
    AddColumn(owner, executionOptions, result, "iuid_last", "string", IUID_COLUMN_MAX_LENGTH, null, null,
      false, null, null, null, null,
      "Draritix user identifier at the last check of the licence key.", null, null);
    AddColumn(owner, executionOptions, result, "application_name_first", "string", IUID_COLUMN_MAX_LENGTH,
      null, null, true, null, null, null, null,
      "Application name when the key was first activated.", null, null);
    AddColumn(owner, executionOptions, result, "application_version_first", "string",
      IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null,
      "Application version when the key was first activated.", null, null);
    AddColumn(owner, executionOptions, result, "application_name_last", "string", IUID_COLUMN_MAX_LENGTH,
      null, null, true, null, null, null, null,
      "Name of the application at the last check of the licence key.", null, null);
    AddColumn(owner, executionOptions, result, "application_version_last", "string", IUID_COLUMN_MAX_LENGTH,
      null, null, true, null, null, null, null,
      "Version of the application at the last check of the licence key.", null, null);
    AddColumn(owner, executionOptions, result, "date_activation_first", "datetime", null, null, null, true,
      null, null, null, null,
      "Date/time at which the key was first activated (UTC).", null, null);
    AddColumn(owner, executionOptions, result, "date_activation_last", "datetime", null, null, null, true,
      null, null, null, null,
      "Moment of the last check of the licence key, in UTC.", null, null);
    AddColumn(owner, executionOptions, result, "ip_address_first", "string", IUID_COLUMN_MAX_LENGTH, null,
      null, true, null, null, null, null,
      "IP address when the key was first activated.", null, null);
    AddColumn(owner, executionOptions, result, "ip_address_last", "string", IUID_COLUMN_MAX_LENGTH, null, null,
      true, null, null, null, null,
      "IP address at the last check of the licence key.", null, null);
    // The column is not nullable, so a row needs a prolongation code from its first write, and
    // each check replaces it with the code to expect next time.
    AddColumn(owner, executionOptions, result, "prolongation_key", "string", IUID_COLUMN_MAX_LENGTH, null,
      null, false, null, null, null, null,
      "Code given at the last check of the licence key, which the installation sends back at the next check.", null, null);
    // Precision 15 with scale 0 stores the count as a whole number of up to 15 digits. The column
    // is required, so a new row needs an explicit starting count.
    AddColumn(owner, executionOptions, result, "prolongation_cnt", "decimal", null, (short)15, (short)0,
      false, null, null, null, null,
      "The number of prolongations.", null, null);
    // A null value here means the activation has no end date, as opposed to an expired activation.
    AddColumn(owner, executionOptions, result, "date_expires", "datetime", null, null, null, true,
      null, null, null, null,
      "Last date on which the activation is valid, in UTC; empty when no end date is set.", null, null);
    AddColumn(owner, executionOptions, result, "notes", "string", 4000, null, null, true,
      null, null, null, null, "Free-text notes on the activation; empty when not given.", null, null);
    AddColumn(owner, executionOptions, result, "request_id", "string", 60, null, null, true,
      null, null, null, null, "Identifier of the request of the last check of the licence key.", null, null);
    // The width of 32 matches a W3C trace id, which is written as 32 lowercase hexadecimal
    // characters.
    AddColumn(owner, executionOptions, result, "trace_id", "string", 32, null, null, true,
      null, null, null, null, "W3C trace id of the request of the last check of the licence key.", null, null);

    AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pan_pk", true, "id"));
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pan_uk_uid", true,
      CsUnmappedIuidsTableCode));
    // The index is not unique, so one key can have many activation rows, one for each installation
    // or more.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pan_pky_fk", false, "pky_id"));
    // This index is not unique, so one installation may hold several activation rows for the same
    // key. The column order, with draretro first, also serves lookups on draretro alone.
    result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pan_n1", false, "draretro", "pky_id"));

    return result;
  }
}
