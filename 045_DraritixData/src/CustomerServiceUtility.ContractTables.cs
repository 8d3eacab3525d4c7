/*
 * Builds the version 9 schema definitions of five Customer Service tables: party role functions,
 * settings, party contracts, party transactions and products. Each method creates a
 * TableSpecification with NewTableSpecification from a table name and code constant, sets its
 * documentation text, appends columns with AddColumn, calls AddDefaultCentralLoggingMetrics,
 * registers indexes and returns the specification. The methods share no state, so they can be
 * called in any order. Owner and executionOptions go to every helper and index constructor, while
 * manager goes only to AddDefaultCentralLoggingMetrics. Indexes name their columns as plain
 * strings, so renaming a column means renaming it in the matching IndexSpecification too.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>Schema definitions of the core data model per database version.</summary>
public static partial class CustomerServiceUtility
{
	#region Version 9

	#region Exact_Login - Customer Service

	#region Exact_Login - Customer Service - Schema - Table Specification - CS Party Role Functions

	/// <summary>
	/// Gets a tabel specification for Cs Party Role Functions.
	/// </summary>
	/// <param name="owner">Owner of the function, for error reporting etc.</param>
	/// <param name="executionOptions">Options for function execution.</param>
	/// <param name="manager">.MayIUseManager.</param>
	/// <returns>Table specification.</returns>
	public static TableSpecification GetCsPartyRoleFunctionsTableSpecificationV9(
		Basics.GlobalState owner,
		ExecutionOptions executionOptions,
		IProviderManager manager
	)
	{
		// The index names further down are literal strings with the prefix cs_prn, so they stay as
		// they are if CsPartyRoleFunctionsTableName or CsPartyRoleFunctionsTableCode changes.
		TableSpecification result = NewTableSpecification(owner, executionOptions, CsPartyRoleFunctionsTableName, CsPartyRoleFunctionsTableCode);

		// This text describes the table as a whole; the last AddColumn argument carries the text
		// for each column.
		result.Documentation = "Functions which a party role grants.";

		// The column types and documentation used throughout suggest the argument order after the
		// type: a string length, a numeric precision and scale, whether the column may be empty,
		// and a default value. Three arguments left null in every call here follow, and then the
		// column documentation. A decimal of precision 15 and scale 0 holds whole numbers of up to
		// 15 digits, so identifiers up to 999,999,999,999,999 fit.
		AddColumn(owner, executionOptions, result,
			"pre_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the party role that grants the function.");

		AddColumn(owner, executionOptions, result,
			"ftn_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the function that the party role grants.");

		// The guid column takes its name from the CsUnmappedIuidsTableCode constant rather than a
		// literal. The cs_prn_uk_uid index below uses the same constant, so the column and its
		// unique index stay in step if that value changes.
		AddColumn(owner, executionOptions, result,
			CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the role function.");

		#region Footer

		// First call to setup columns for allow null.
		AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

		// The fifth IndexSpecification argument is true for the pk, uk and nk indexes and false
		// for the fk indexes, which matches a uniqueness flag. ID_COLUMN is not among the
		// AddColumn calls in this method, so this index depends on that column being in the
		// specification by this point.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prn_pk", true , ID_COLUMN));
		// The natural key is unique over the pair, so a party role can grant a given function only
		// once. A second row with pre_id 5 and ftn_id 12 is rejected, while pre_id 5 with ftn_id
		// 13 is accepted.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prn_nk", true , "pre_id", "ftn_id"));
		// The origin reference gets its own unique index, so two rows of this table may not carry
		// the same ORIG_SYSTEM_REFERENCE value.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prn_uk_ose", true , ORIG_SYSTEM_REFERENCE));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prn_uk_uid", true , CsUnmappedIuidsTableCode));

		// Each foreign key column gets its own non-unique index, so one role may appear on many
		// rows and one function may be granted by many roles.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prn_pre_fk", false , "pre_id"));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_prn_ftn_fk", false , "ftn_id"));
			#endregion Footer

		return result;
	}

	#endregion Exact_Login - Customer Service - Schema - Table Specification - CS Party Role Functions

	#region Exact_Login - Customer Service - Schema - Table Specification - CS Settings

	/// <summary>
	/// Gets a tabel specification for Cs Settings.
	/// </summary>
	/// <param name="owner">Owner of the function, for error reporting etc.</param>
	/// <param name="executionOptions">Options for function execution.</param>
	/// <param name="manager">.MayIUseManager.</param>
	/// <returns>Table specification.</returns>
	public static TableSpecification GetCsSettingsTableSpecificationV9(
		Basics.GlobalState owner,
		ExecutionOptions executionOptions,
		IProviderManager manager
	)
	{
		TableSpecification result = NewTableSpecification(owner, executionOptions, CsSettingsTableName, CsSettingsTableCode);

		result.Documentation = "Settings of the Customer Service database and the position up to which its scheduled jobs have handled the logging.";

		// Both flags are one-character strings that may not be empty and get no default here, so
		// an insert into the table has to supply a value for each. The schema itself does not
		// limit the value to Y or N.
		AddColumn(owner, executionOptions, result,
			"allow_auto_upgrade_flag", "string", 1, null, null, false, null, null, null, null, "Whether the data model of the Customer Service database may be upgraded each time the service starts, Y or N.");

		AddColumn(owner, executionOptions, result,
			"auto_upgrade_once_flag", "string", 1, null, null, false, null, null, null, null, "Whether the data model of the Customer Service database is upgraded once on the next start, Y or N; set back to N after the upgrade.");

		// The logging positions default to 0, so by the column documentation a row created without
		// them lets the jobs start from the lowest logging ID. Precision 15 and scale 0 match the
		// identifier columns of the other tables.
		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daily_job", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the next run of the daily job handles.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_hourly_job", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the next run of the hourly job handles.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_continuous_job", "decimal", null, 15, 0, false, "0", null, null, null, "Logging ID in cs_logging up to which a continuous job has handled the logging.");

		AddColumn(owner, executionOptions, result,
			"last_monthly_period_invoiced", "decimal", null, 15, 0, false, "201911", null, null, null, "Last period invoiced in the format YYYYMM.");

		// The daym1 to daym14 columns keep fourteen earlier daily positions as separate columns
		// with the same shape and default. Keeping a fifteenth day takes another AddColumn call
		// here, since the table holds no row per day.
		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym1", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 1 day ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym2", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 2 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym3", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 3 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym4", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 4 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym5", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 5 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym6", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 6 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym7", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 7 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym8", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 8 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym9", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 9 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym10", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 10 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym11", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 11 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym12", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 12 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym13", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 13 days ago.");

		AddColumn(owner, executionOptions, result,
			"last_lgg_id_handled_daym14", "decimal", null, 15, 0, false, "0", null, null, null, "First logging ID in cs_logging that the daily job handled 14 days ago.");

		// Precision 3 and scale 0 allow whole numbers from -999 to 999, so the overdue threshold
		// can be at most 999 days.
		AddColumn(owner, executionOptions, result,
			"day_overdue_block_regular", "decimal", null, 3, 0, false, "7", null, null, null, "Number of days after an invoice is overdue before a block is applied.");

		// Precision 9 and scale 0 allow whole numbers only, up to 999,999,999, so the threshold
		// cannot hold cents.
		AddColumn(owner, executionOptions, result,
			"credit_limit_block_regular", "decimal", null, 9, 0, false, "20", null, null, null, "Minimum overdue balance in euro at which a party with overdue invoices is blocked.");

		// This is the only column of the settings table that may be empty, and it has no default,
		// so a new row starts without a start moment.
		AddColumn(owner, executionOptions, result,
			"date_start_crisp_events", "datetime", null, null, null, true, null, null, null, null, "Moment from which the hourly job sends new contact events, such as visits and mailings, to Crisp, in the local time of the back office.");

		#region Footer

		// First call to setup columns for allow null.
		AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

		// Settings has no guid column, unlike the other tables here, so its only unique indexes
		// are on ID_COLUMN and ORIG_SYSTEM_REFERENCE.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_stg_pk", true , ID_COLUMN));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_stg_uk_ose", true , ORIG_SYSTEM_REFERENCE));
			#endregion Footer

		return result;
	}

	#endregion Exact_Login - Customer Service - Schema - Table Specification - CS Settings

	#region Exact_Login - Customer Service - Schema - Table Specification - CS Party Contracts

	/// <summary>
	/// Gets a tabel specification for Cs Party Contracts.
	/// </summary>
	/// <param name="owner">Owner of the function, for error reporting etc.</param>
	/// <param name="executionOptions">Options for function execution.</param>
	/// <param name="manager">.MayIUseManager.</param>
	/// <returns>Table specification.</returns>
	public static TableSpecification GetCsPartyContractsTableSpecificationV9(
		Basics.GlobalState owner,
		ExecutionOptions executionOptions,
		IProviderManager manager
	)
	{
		TableSpecification result = NewTableSpecification(owner, executionOptions, CsPartyContractsTableName, CsPartyContractsTableCode);

		result.Documentation = "Licence contracts, which give a party the right to use a product during a period.";

		AddColumn(owner, executionOptions, result,
			"pty_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the party that holds the contract.");

		// Contract code, product code and description all take their length from
		// IUID_COLUMN_MAX_LENGTH, so changing that constant resizes all three along with the other
		// columns that use it.
		AddColumn(owner, executionOptions, result,
			"license_contract_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Code of the licence contract, unique across all contracts.");

		AddColumn(owner, executionOptions, result,
			"product_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Code of the product that the contract gives the right to use.");

		AddColumn(owner, executionOptions, result,
			"description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Description of the product of the contract.");

		AddColumn(owner, executionOptions, result,
			"notes", "string", 4000, null, null, true, null, null, null, null, "Free-text notes on the contract.");

		// Both right-of-use dates may be empty, and nothing in this specification requires the
		// start to come before the end. Any such rule has to be kept by the code that writes
		// contracts.
		AddColumn(owner, executionOptions, result,
			"date_start_right_of_use", "datetime", null, null, null, true, null, null, null, null, "First day on which the party may use the product under the contract.");

		AddColumn(owner, executionOptions, result,
			"date_end_right_of_use", "datetime", null, null, null, true, null, null, null, null, "Last day on which the party may use the product under the contract; empty when there is no end.");

		AddColumn(owner, executionOptions, result,
			CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the contract.");

		#region Footer

		// First call to setup columns for allow null.
		AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

		// Besides the id and origin reference, the guid column and license_contract_code are each
		// unique, so one contract code maps to exactly one row.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pct_pk", true , ID_COLUMN));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pct_uk_ose", true , ORIG_SYSTEM_REFERENCE));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pct_uk_uid", true , CsUnmappedIuidsTableCode));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pct_nk", true , "license_contract_code"));
		// The index on pty_id is not unique, so a party can hold any number of contracts.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pct_pty_fk", false , "pty_id"));
			#endregion Footer

		// These four columns are added after AddDefaultCentralLoggingMetrics and the indexes, so
		// they come last in the call order and no index above covers them.
		AddColumn(owner, executionOptions, result,
			"data_replicator_token", "string", 2000, null, null, true, null, null, null, null, "Secret token with which Draritix Data Replicator collects the messages of the contract; empty when the contract has no message feeds.");

		// Boolean defaults are passed as the string true, in the same argument slot where the
		// decimal columns pass 0.
		AddColumn(owner, executionOptions, result,
			"forward_active_end_on_use_flag", "boolean", null, null, null, false, "true", null, null, null, "Whether the end date of a user of the contract moves forward on each day of use, when the user has an end date.");

		// This day count may be empty and has no default, while the flag above may not be empty
		// and defaults to true. The schema does not tie the two together.
		AddColumn(owner, executionOptions, result,
			"forward_active_days_on_use", "decimal", null, 15, 0, true, null, null, null, null, "Number of days after the last day of use to which the end date of a user of the contract is moved.");

		AddColumn(owner, executionOptions, result,
			"activate_on_use", "boolean", null, null, null, false, "true", null, null, null, "Whether a new user of the contract is activated on first use, instead of waiting for a manual activation.");

		return result;
	}

	#endregion Exact_Login - Customer Service - Schema - Table Specification - CS Party Contracts

	#region Exact_Login - Customer Service - Schema - Table Specification - CS Party Transactions

	/// <summary>
	/// Gets a tabel specification for Cs Party Transactions.
	/// </summary>
	/// <param name="owner">Owner of the function, for error reporting etc.</param>
	/// <param name="executionOptions">Options for function execution.</param>
	/// <param name="manager">.MayIUseManager.</param>
	/// <returns>Table specification.</returns>
	public static TableSpecification GetCsPartyTransactionsTableSpecificationV9(
		Basics.GlobalState owner,
		ExecutionOptions executionOptions,
		IProviderManager manager
	)
	{
		TableSpecification result = NewTableSpecification(owner, executionOptions, CsPartyTransactionsTableName, CsPartyTransactionsTableCode);

		result.Documentation = "Financial transactions of a party, copied from its administration in Exact Online.";

		AddColumn(owner, executionOptions, result,
			"pty_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the party of the transaction.");

		// eol_id is a 60-character string rather than a decimal, and the cs_ptn_uk_eol_id index
		// below makes it unique. Adding the same source transaction line twice as a new row is
		// therefore rejected.
		AddColumn(owner, executionOptions, result,
			"eol_id", "string", 60, null, null, false, null, null, null, null, "Identifier of the transaction line in Exact Online.");

		AddColumn(owner, executionOptions, result,
			"date", "datetime", null, null, null, false, null, null, null, null, "Date on which the transaction was booked.");

		// The entry number gets a non-unique index, cs_ptn_n1, so several rows, for example the
		// lines of one entry, may share the same number.
		AddColumn(owner, executionOptions, result,
			"number", "int32", null, null, null, false, null, null, null, null, "Entry number of the transaction in Exact Online.");

		AddColumn(owner, executionOptions, result,
			"journal_code", "string", 30, null, null, false, null, null, null, null, "Code of the financial journal.");

		// Of the integer columns in this table, only line_number may be empty.
		AddColumn(owner, executionOptions, result,
			"line_number", "int32", null, null, null, true, null, null, null, null, "Line number of the invoice line within the transaction; empty when the transaction has no invoice.");

		AddColumn(owner, executionOptions, result,
			"category_description", "string", 60, null, null, false, null, null, null, null, "Translatable description of the category of the transaction, such as a sales invoice or a payment through the bank.");

		AddColumn(owner, executionOptions, result,
			"gl_account_type_code", "int32", null, null, null, false, null, null, null, null, "Number of the General Ledger account type.");

		AddColumn(owner, executionOptions, result,
			"gl_account_type_description", "string", 60, null, null, false, null, null, null, null, "Translatable description of the General Ledger account type.");

		AddColumn(owner, executionOptions, result,
			"currency_code", "string", 3, null, null, false, null, null, null, null, "ISO currency code of the transaction.");

		// The three amounts share precision 13 and scale 2, which allows at most 11 digits before
		// the decimal point, up to 99,999,999,999.99. Nothing here checks that the amount
		// including VAT equals the amount excluding VAT plus the VAT amount, for example 121.00
		// against 100.00 and 21.00.
		AddColumn(owner, executionOptions, result,
			"amount_fc", "decimal", null, 13, 2, false, null, null, null, null, "Amount of the transaction including VAT in the currency of the transaction.");

		AddColumn(owner, executionOptions, result,
			"amount_fc_excl_vat", "decimal", null, 13, 2, false, null, null, null, null, "Amount of the transaction excluding VAT in the currency of the transaction.");

		AddColumn(owner, executionOptions, result,
			"amount_vat_fc", "decimal", null, 13, 2, false, null, null, null, null, "VAT amount of the transaction in the currency of the transaction.");

		// The group code is a single character and may be empty. The schema does not limit it to
		// the listed codes.
		AddColumn(owner, executionOptions, result,
			"product_group_code", "string", 1, null, null, true, null, null, null, null, "Code of the product group: L for licences and subscriptions, S for services, 3 for third parties or U for unknown.");

		// Precision 22 with scale 7 leaves 15 digits before the decimal point and 7 after, so a
		// quantity such as 1.5 or 0.0000001 is stored exactly.
		AddColumn(owner, executionOptions, result,
			"quantity", "decimal", null, 22, 7, true, null, null, null, null, "Quantity of items.");

		AddColumn(owner, executionOptions, result,
			"item_code", "string", 30, null, null, true, null, null, null, null, "Code of the item in Exact Online.");

		AddColumn(owner, executionOptions, result,
			"item_description", "string", 240, null, null, true, null, null, null, null, "Description of the item in Exact Online.");

		AddColumn(owner, executionOptions, result,
			"customer_reference", "string", 240, null, null, true, null, null, null, null, "Reference of the customer on the transaction, such as an order number.");

		AddColumn(owner, executionOptions, result,
			"description", "string", 240, null, null, true, null, null, null, null, "Description of the transaction.");

		AddColumn(owner, executionOptions, result,
			"payment_reference", "string", 240, null, null, true, null, null, null, null, "Payment reference on the transaction.");

		AddColumn(owner, executionOptions, result,
			"type_code", "int32", null, null, null, false, null, null, null, null, "Number of the transaction type.");

		AddColumn(owner, executionOptions, result,
			"type_description", "string", 60, null, null, false, null, null, null, null, "Translatable description of the transaction type.");

		AddColumn(owner, executionOptions, result,
			"notes", "string", 4000, null, null, true, null, null, null, null, "Notes on the transaction in Exact Online.");

		AddColumn(owner, executionOptions, result,
			CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the transaction line.");

		#region Footer

		// First call to setup columns for allow null.
		AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

		// Apart from the id, origin reference and guid, only eol_id is unique. The party key and
		// the entry number get plain indexes.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptn_pk", true , ID_COLUMN));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptn_uk_ose", true , ORIG_SYSTEM_REFERENCE));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptn_uk_uid", true , CsUnmappedIuidsTableCode));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptn_uk_eol_id", true , "eol_id"));

		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptn_n1", false , "number"));

		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_ptn_pty_fk", false , "pty_id"));
			#endregion Footer

		return result;
	}

	#endregion Exact_Login - Customer Service - Schema - Table Specification - CS Party Transactions

	#region Exact_Login - Customer Service - Schema - Table Specification - CS Products

	/// <summary>
	/// Gets a tabel specification for Cs Products.
	/// </summary>
	/// <param name="owner">Owner of the function, for error reporting etc.</param>
	/// <param name="executionOptions">Options for function execution.</param>
	/// <param name="manager">.MayIUseManager.</param>
	/// <returns>Table specification.</returns>
	public static TableSpecification GetCsProductsTableSpecificationV9(
		Basics.GlobalState owner,
		ExecutionOptions executionOptions,
		IProviderManager manager
	)
	{
		TableSpecification result = NewTableSpecification(owner, executionOptions, CsProductsTableName, CsProductsTableCode);

		result.Documentation = "Products which Draritix offers, such as subscriptions, licences and services.";

		// The product code is unique through the cs_pdt_nk index. No index in these specifications
		// links the product_code of party contracts to this column.
		AddColumn(owner, executionOptions, result,
			"code", "string", 60, null, null, false, null, null, null, null, "Unique code of the product, such as SUBFPALL, also used as product code on party contracts.");

		AddColumn(owner, executionOptions, result,
			"group_code", "string", 30, null, null, false, null, null, null, null, "Code of the product group, such as LIC for a perpetual licence, SUB for a subscription or Services.");

		AddColumn(owner, executionOptions, result,
			"group_description", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Description of the product group, such as Subscription or Services.");

		AddColumn(owner, executionOptions, result,
			"description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Description of the product.");

		// sorting_order is a string, so values compare as text: 10 sorts before 9 unless the
		// values are padded to equal length, as in 09 and 10.
		AddColumn(owner, executionOptions, result,
			"sorting_order", "string", 60, null, null, false, null, null, null, null, "Sorting order across all products.");

		AddColumn(owner, executionOptions, result,
			"date_start_production", "datetime", null, null, null, true, null, null, null, null, "Date from which the product is available; empty when not set.");

		AddColumn(owner, executionOptions, result,
			"date_end_production", "datetime", null, null, null, true, null, null, null, null, "Date after which the product is no longer available; empty when no end is planned.");

		AddColumn(owner, executionOptions, result,
			"icon_url", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "URL of the icon of the product.");

		// Each search description column has a maximum length equal to the number in its name,
		// from 45 to 4000, and every one of them may be empty.
		AddColumn(owner, executionOptions, result,
			"seo_description_45", "string", 45, null, null, true, null, null, null, null, "Description of the product for search engines, in at most 45 characters.");

		AddColumn(owner, executionOptions, result,
			"seo_description_80", "string", 80, null, null, true, null, null, null, null, "Description of the product for search engines, in at most 80 characters.");

		AddColumn(owner, executionOptions, result,
			"seo_description_250", "string", 250, null, null, true, null, null, null, null, "Description of the product for search engines, in at most 250 characters.");

		AddColumn(owner, executionOptions, result,
			"seo_description_450", "string", 450, null, null, true, null, null, null, null, "Description of the product for search engines, in at most 450 characters.");

		AddColumn(owner, executionOptions, result,
			"seo_description_2000", "string", 2000, null, null, true, null, null, null, null, "Description of the product for search engines, in at most 2000 characters.");

		AddColumn(owner, executionOptions, result,
			"seo_description_4000", "string", 4000, null, null, true, null, null, null, null, "Description of the product for search engines, in at most 4000 characters.");

		AddColumn(owner, executionOptions, result,
			"seo_usp", "string", 4000, null, null, true, null, null, null, null, "Unique selling points of the product for search engines and promotion.");

		AddColumn(owner, executionOptions, result,
			CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the product.");

		// barcode may be empty and has no unique index, so two products may carry the same
		// barcode.
		AddColumn(owner, executionOptions, result,
			"barcode", "string", 60, null, null, true, null, null, null, null, "EAN barcode of the product.");

		#region Footer

		// First call to setup columns for allow null.
		AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdt_pk", true , ID_COLUMN));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdt_uk_ose", true , ORIG_SYSTEM_REFERENCE));
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdt_uk_uid", true , CsUnmappedIuidsTableCode));
		// The natural key makes each product code appear at most once, so code can identify a
		// product on its own.
		result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_pdt_nk", true , "code"));
			#endregion Footer

		return result;
	}

	#endregion Exact_Login - Customer Service - Schema - Table Specification - CS Products

	#endregion Exact_Login - Customer Service

	#endregion Version 9
}
