/*
 * Holds the table names of the business data as compile-time string constants, each built by
 * joining the "BUS_" literal to a base name that ends in "_R", with the shared prefix also kept
 * alone.
 */
#nullable enable

namespace BusinessData
{
    internal static partial class BusTableNames
    {
        /// <summary>
        /// The compiler folds each concatenation into one constant, so "BUS_" + "ARTICLES_R" yields
        /// "BUS_ARTICLES_R".
        /// </summary>
        internal const string ArticlesTable = "BUS_" + "ARTICLES_R";
        internal const string CostCentresTable = "BUS_" + "COST_CENTRES_R";
        internal const string CostUnitsTable = "BUS_" + "COST_UNITS_R";
        internal const string CurrenciesTable = "BUS_" + "CURRENCIES_R";
        internal const string DocumentsTable = "BUS_" + "DOCUMENTS_R";
        internal const string GlAccountsTable = "BUS_" + "GL_ACCOUNTS_R";
        internal const string GlJournalsTable = "BUS_" + "GL_JOURNALS_R";
        internal const string GlPeriodsTable = "BUS_" + "GL_PERIODS_R";
        internal const string GlTransactionsTable = "BUS_" + "GL_TRANSACTIONS_R";
        internal const string GlTransactionLinesTable = "BUS_" + "GL_TRANSACTION_LINES_R";
        internal const string GlYearsTable = "BUS_" + "GL_YEARS_R";
        internal const string OrganizationsTable = "BUS_" + "ORGANIZATIONS_R";
        internal const string PartitionsTable = "BUS_" + "PARTITIONS_R";
        internal const string PersonsTable = "BUS_" + "PERSONS_R";
        /// <summary>
        /// Prefix is its own literal, and no table name refers to it, so editing Prefix alone
        /// leaves every table name unchanged.
        /// </summary>
        internal const string Prefix = "BUS_";
        internal const string ProjectsTable = "BUS_" + "PROJECTS_R";
        internal const string VatCodesTable = "BUS_" + "VAT_CODES_R";
        internal const string WarehousesTable = "BUS_" + "WAREHOUSES_R";
    }
}
