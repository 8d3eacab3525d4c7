/*
 * Holds the physical names of the business reference tables, chooses a user log-on code,
 * classifies table short keys, and registers each business table as a view with an
 * object-definition factory. The seventeen table-name constants and the seventeen registration
 * calls name the same tables, but the calls repeat the names as string literals instead of using
 * the constants. Renaming a table therefore means editing both the constant and the matching call.
 * The methods share no state; each works only from its arguments.
 */
using Draritix.Basics;

using Draritix.Data;







namespace BusinessData

{
internal static partial class BusTableNames
{
/// <summary>
/// Every table constant starts with Prefix and ends in "_R", and each one has a matching
/// CreateObjectDefinition call in RegisterBusinessViews. The constants are listed alphabetically,
/// which is a different order from the registration calls.
/// </summary>
internal const string ArticlesTable = "BUS_ARTICLES_R";

internal const string CostCentresTable = "BUS_COST_CENTRES_R";

internal const string CostUnitsTable = "BUS_COST_UNITS_R";

internal const string CurrenciesTable = "BUS_CURRENCIES_R";

internal const string DocumentsTable = "BUS_DOCUMENTS_R";

internal const string GlAccountsTable = "BUS_GL_ACCOUNTS_R";

internal const string GlJournalsTable = "BUS_GL_JOURNALS_R";

internal const string GlPeriodsTable = "BUS_GL_PERIODS_R";

internal const string GlTransactionsTable = "BUS_GL_TRANSACTIONS_R";

internal const string GlTransactionLinesTable = "BUS_GL_TRANSACTION_LINES_R";

internal const string GlYearsTable = "BUS_GL_YEARS_R";

internal const string OrganizationsTable = "BUS_ORGANIZATIONS_R";

internal const string PartitionsTable = "BUS_PARTITIONS_R";

internal const string PersonsTable = "BUS_PERSONS_R";

/// <summary>
/// Prefix is the leading part of every table constant here, for example "BUS_" + "ARTICLES_R" gives
/// ArticlesTable.
/// </summary>
internal const string Prefix = "BUS_";

internal const string ProjectsTable = "BUS_PROJECTS_R";

internal const string VatCodesTable = "BUS_VAT_CODES_R";

internal const string WarehousesTable = "BUS_WAREHOUSES_R";

/// <summary>
/// Returns the platform-supplied code when it has text, and the device-level code otherwise. For
/// example, "jdoe" is returned unchanged, while null or "" falls through to
/// DeviceInfoUtility.UserLogonCode.
/// </summary>
internal static string ResolveUserLogOnCode(GlobalState globalState, ExecutionOptions executionOptions,

string platformUserLogOnCode)

{
// IsNullOrEmpty treats null and "" the same, but a whitespace-only value such as " " counts as
// present and is returned as is.
if (!string.IsNullOrEmpty(platformUserLogOnCode))

{
return platformUserLogOnCode;

}

// The fallback value comes from DeviceInfoUtility, so the result here depends on the machine
// rather than on the caller's input.
return DeviceInfoUtility.UserLogonCode;

}

/// <summary>
/// Returns true for exactly eight short keys and false for anything else, including null. The match
/// is an exact, case-sensitive string comparison, so "USR" or "usr " returns false.
/// </summary>
internal static bool IsSystemTableKey(GlobalState globalState, ExecutionOptions executionOptions,

string tableShortKey)

{
// A null tableShortKey matches no case label and reaches default, so the method returns false
// instead of throwing.
switch (tableShortKey)

{
// The eight labels fall through to one shared return. Four of them carry an "_r" suffix and four
// do not, and the suffix must match exactly: "mfn" without "_r" returns false.
case "usr":

case "csg":

case "lce":

case "stg":

case "mfn_r":

case "mlg_r":

case "qte_r":

case "cln_r":

return true;

// Any key not listed above, including the empty string, is reported as not a system table.
default:

return false;

}

}

/// <summary>
/// Makes one factory call per business table, and all seventeen calls are identical except for
/// three values. Those are the table name, a resource key of the form "{res:" + lowercase table
/// name + "}", and a key column named with a three-letter code plus "_id". Each call passes
/// "Business" as the group and "view" as the object kind, and takes its latency and rows-per-minute
/// estimates from the GenericProvider static averages. To add a table, add a constant, then copy a
/// call and change only those three values so the boolean and null arguments stay in the same
/// positions.
/// </summary>
public static void RegisterBusinessViews(GlobalState globalState, ExecutionOptions executionOptions,

SqlExecutionStep sqlExecutionStep, IObjectDefinitionFactory factory,

DataContainerMetadata metadata)

{
// Persons view, keyed by psn_id. Its name literal matches PersonsTable, and its resource key
// "{res:bus_persons_r}" is that name in lowercase.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_PERSONS_R", "view",

"{res:bus_persons_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"psn_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Organizations view, keyed by ogn_id, matching OrganizationsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_ORGANIZATIONS_R", "view",

"{res:bus_organizations_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"ogn_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Documents view, keyed by dct_id, matching DocumentsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_DOCUMENTS_R", "view",

"{res:bus_documents_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"dct_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Warehouses view, keyed by whe_id, matching WarehousesTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_WAREHOUSES_R", "view",

"{res:bus_warehouses_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"whe_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Projects view, keyed by pjt_id, matching ProjectsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_PROJECTS_R", "view",

"{res:bus_projects_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"pjt_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Partitions view, keyed by ptn_id, matching PartitionsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_PARTITIONS_R", "view",

"{res:bus_partitions_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"ptn_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// This call starts a run of general-ledger views, with accounts here keyed by gat_id. The GL
// years, periods, transactions and transaction lines come later in the method, after other tables.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_GL_ACCOUNTS_R", "view",

"{res:bus_gl_accounts_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"gat_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// GL journals view, keyed by gjl_id, matching GlJournalsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_GL_JOURNALS_R", "view",

"{res:bus_gl_journals_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"gjl_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// VAT codes view, keyed by vce_id. The resource key keeps the underscores of the table name:
// "{res:bus_vat_codes_r}".
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_VAT_CODES_R", "view",

"{res:bus_vat_codes_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"vce_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Currencies view, keyed by cre_id, matching CurrenciesTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_CURRENCIES_R", "view",

"{res:bus_currencies_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"cre_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Cost units view, keyed by cut_id, matching CostUnitsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_COST_UNITS_R", "view",

"{res:bus_cost_units_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"cut_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Cost centres view, keyed by cce_id. The spelling "CENTRES" must match CostCentresTable exactly
// for the two names to agree.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_COST_CENTRES_R", "view",

"{res:bus_cost_centres_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"cce_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// GL years view, keyed by gyr_id, matching GlYearsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_GL_YEARS_R", "view",

"{res:bus_gl_years_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"gyr_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// GL periods view, keyed by gpd_id, matching GlPeriodsTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_GL_PERIODS_R", "view",

"{res:bus_gl_periods_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"gpd_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// GL transactions view, keyed by gtn_id. The transaction lines that belong to it are registered in
// the next call.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_GL_TRANSACTIONS_R", "view",

"{res:bus_gl_transactions_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"gtn_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// GL transaction lines view, keyed by gte_id, matching GlTransactionLinesTable.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_GL_TRANSACTION_LINES_R", "view",

"{res:bus_gl_transaction_lines_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"gte_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

// Articles view, keyed by ate_id. ArticlesTable is first among the constants but is registered
// last here, so the list of constants does not show the registration order.
factory.CreateObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata,

"Business", null, "BUS_ARTICLES_R", "view",

"{res:bus_articles_r}", null, null, null,

false, false, null,

Draritix.Data.GenericProvider.STATIC_AVG_LATENCY_MS,

Draritix.Data.GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,

Draritix.Data.GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,

"ate_id",

null,

false, true, false, false, false,

null, null, null,

null, null, false

);

}
}
}
