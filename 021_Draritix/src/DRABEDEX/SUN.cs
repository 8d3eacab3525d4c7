/*
 * Holds the fixed table names for a set of business objects, a yes-or-no test on a name, and a
 * routine that hands seventeen object definitions to a provider. IsSupported and V do not call
 * each other and share no state. IsSupported only checks the name it is given. V only works
 * through the provider and metadata it receives. Both rely on MON.J for every string they pass on,
 * so the literal values they use never appear in this code.
 */
using Draritix.Basics;
using Draritix.Data;

namespace DRABEDEX
{
  internal static partial class SUN
  {
    /// <summary>
    /// Each table constant is TablePrefix followed by an upper-case object name and the suffix _R.
    /// The names are written out in full rather than built from TablePrefix, so renaming the prefix
    /// means editing every one of these lines by hand.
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
    /// TablePrefix sits between PersonsTable and ProjectsTable, not at the top, and is the shared
    /// start of all seventeen table names listed here.
    /// </summary>
    internal const string TablePrefix = "BUS_";
    internal const string ProjectsTable = "BUS_PROJECTS_R";
    internal const string VatCodesTable = "BUS_VAT_CODES_R";
    internal const string WarehousesTable = "BUS_WAREHOUSES_R";

    /// <summary>
    /// Gets its answer only from name. The globalState and executionOptions arguments play no part
    /// in the result, so callers may pass whatever they already hold.
    /// </summary>
    internal static bool IsSupported(GlobalState globalState, ExecutionOptions executionOptions, string name)
    {
      // The || chain calls WTN.I left to right, each time with name first and a MON.J value
      // second, and stops at the first call that returns true. For example, if only the fifth call
      // returns true, five calls run and the result is true. The result is false only after all
      // eight calls have returned false.
      return WTN.I(name, MON.J(3588469)) ||
             WTN.I(name, MON.J(3588476)) ||
             WTN.I(name, MON.J(3588487)) ||
             WTN.I(name, MON.J(3588494)) ||
             WTN.I(name, MON.J(3588501)) ||
             WTN.I(name, MON.J(3588512)) ||
             WTN.I(name, MON.J(3588523)) ||
             WTN.I(name, MON.J(3508891));
    }

    /// <summary>
    /// Makes seventeen QNN calls on provider with the same globalState, executionOptions and
    /// metadata, one per business object, in the same order as the table constants above. It
    /// returns nothing, so any effect comes from what the provider does with these calls.
    /// </summary>
    public static void V(GlobalState globalState, ExecutionOptions executionOptions, PUN provider, DataContainerMetadata metadata)
    {
      // Every call has the same argument layout. The value from MON.J(3588534) and MON.J(57533) is
      // the same in all calls, as are the nulls, flags and zeros. Only three MON.J values change
      // per object: the one after the first null, the one after MON.J(57533), and the one after
      // the four zeros. A new object is added by copying a line and changing only those three.
      ObjectDefinition articles = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3588551), MON.J(57533), MON.J(3588578), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3588617), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition costCentres = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3588630), MON.J(57533), MON.J(3588669), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3588720), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition costUnits = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3588733), MON.J(57533), MON.J(3588764), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3588807), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition currencies = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3588820), MON.J(57533), MON.J(3588853), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3588898), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition documents = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3588911), MON.J(57533), MON.J(3588940), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3588981), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition glAccounts = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3588994), MON.J(57533), MON.J(3589027), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3361633), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition glJournals = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589072), MON.J(57533), MON.J(3589107), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589154), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition glPeriods = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589167), MON.J(57533), MON.J(3589202), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589249), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition glTransactions = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589262), MON.J(57533), MON.J(3589293), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589336), null, false, true, false, false, false, null, null, null, null, false);

      // Transaction lines come right after transactions and before years, matching the order of
      // GlTransactionLinesTable among the constants.
      ObjectDefinition glTransactionLines = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589349), MON.J(57533), MON.J(3589382), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589427), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition glYears = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589440), MON.J(57533), MON.J(3589473), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589518), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition organizations = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589531), MON.J(57533), MON.J(3589568), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589617), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition partitions = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589630), MON.J(57533), MON.J(3589659), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589700), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition persons = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589713), MON.J(57533), MON.J(3589746), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589791), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition projects = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589804), MON.J(57533), MON.J(3589847), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3589902), null, false, true, false, false, false, null, null, null, null, false);

      ObjectDefinition vatCodes = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3589915), MON.J(57533), MON.J(3589968), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3590033), null, false, true, false, false, false, null, null, null, null, false);

      // Warehouses is the last call. Any object added after it needs the same positional layout,
      // because QNN takes every setting by position and a shifted argument would reach the wrong
      // parameter.
      ObjectDefinition warehouses = provider.QNN(globalState, executionOptions, metadata, MON.J(3588534), null, MON.J(3590046), MON.J(57533), MON.J(3590075), null, null, null, false, false, null, 0, 0, 0, 0, MON.J(3590116), null, false, true, false, false, false, null, null, null, null, false);
    }
  }
}
