using Draritix.Data.Providers.Soap;

using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
///  Provider for Twinfield.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
  {

  /// <summary>
  /// Prefix to all of Twinfield's connection string parameters.
  /// </summary>
  private const string ProviderPrefix = "Twinfield";

  /// <summary>
  /// Should the administrations of the master company be shown?
  /// </summary>
  private bool showAdministrationsOfMasterCompany;

  /// <summary>
  /// Office used to populate the administrations.
  /// </summary>
  private string singleOffice;

  /// <summary>
  /// Should the administrations of subcompanies be shown?
  /// </summary>
  private bool showUserAdministration;

  /// <summary>
  /// Should expired Twinfield companies be included in the result?
  /// </summary>
  private bool showExpiredCompanies;

  /// <summary>
  /// Longevity of a detail cache in seconds for the History* queries.
  /// </summary>
  private long historyDetailCacheLongevitySeconds;

  /// <summary>
  /// Twinfield companies being logged into.
  /// </summary>
  private System.Collections.Generic.List<Companies.Company> administrations;

  /// <summary>
  /// Overview of Twinfield query definitions.
  /// </summary>
  private PredefinedQueryDefinitions predefinedQueryDefinitions;

  /// <summary>
  /// Table ActiveAnalysis.
  /// </summary>
  private const string TableActiveAnalysis = "ActiveAnalysis";

  /// <summary>
  /// Table Dimensions.
  /// </summary>
  private const string TableDimensions = "Dimensions";

  /// <summary>
  /// Table Deleted.
  /// </summary>
  private const string TableDeleted = "Deleted";

  /// <summary>
  /// Name ActiveAnalyses.
  /// </summary>
  private const string NameActiveAnalyses = "ActiveAnalyses";

  /// <summary>
  /// Relative path of the finder web service.
  /// </summary>
  private const string ServicePathFinder = "webservices/finder.asmx";

  /// <summary>
  /// Relative path of the process XML web service.
  /// </summary>
  private const string ServicePathProcessXml = "webservices/processxml.asmx";

  /// <summary>
  /// Relative path of the hierarchies web service.
  /// </summary>
  private const string ServicePathHierarchies = "webservices/hierarchies.asmx";

  /// <summary>
  /// Relative path of the declarations web service.
  /// </summary>
  private const string ServicePathDeclarations = "webservices/declarations.asmx";

  /// <summary>
  /// Relative path of the budget web service.
  /// </summary>
  private const string ServicePathBudgetService = "webservices/BudgetService.svc";

  /// <summary>
  /// Relative path of the deleted transactions web service.
  /// </summary>
  private const string ServicePathDeletedTransactionsService = "webservices/DeletedTransactionsService.svc";

  /// <summary>
  /// Relative path of the metadata service.
  /// </summary>
  private const string ServicePathMetadata = "metadata";

  /// <summary>
  /// Field fin_trs_head_year.
  /// </summary>
  private const string FieldFinTrsHeadYear = "fin_trs_head_year";

  /// <summary>
  /// Field fin_trs_head_period.
  /// </summary>
  private const string FieldFinTrsHeadPeriod = "fin_trs_head_period";

  /// <summary>
  /// Field fin_trs_head_yearperiod.
  /// </summary>
  private const string FieldFinTrsHeadYearPeriod = "fin_trs_head_yearperiod";

  /// <summary>
  /// Definition code of companies with administrator.
  /// </summary>
  private const string DefinitionCodeCompaniesWithAdmin = "000";

  /// <summary>
  /// Definition code of companies of the user.
  /// </summary>
  private const string DefinitionCodeCompaniesUser = "010";

  /// <summary>
  /// Definition code of companies.
  /// </summary>
  private const string DefinitionCodeCompanies = "020";

  /// <summary>
  /// Definition code of dimension types.
  /// </summary>
  private const string DefinitionCodeDimensionTypes = "100";

  /// <summary>
  /// Definition code of offices.
  /// </summary>
  private const string DefinitionCodeOffices = "163";

  /// <summary>
  /// Definition code of active analysis.
  /// </summary>
  private const string DefinitionCodeActiveAnalysis = "200";

  /// <summary>
  /// Definition code of bank processes.
  /// </summary>
  private const string DefinitionCodeBankProcesses = "300";

  /// <summary>
  /// Definition code of bank account receiving dates.
  /// </summary>
  private const string DefinitionCodeBankAccountReceivingDates = "301";

  /// <summary>
  /// Definition code of customers.
  /// </summary>
  private const string DefinitionCodeCustomers = "400";

  /// <summary>
  /// Definition code of customers, version 2.
  /// </summary>
  private const string DefinitionCodeCustomersV2 = "410";

  /// <summary>
  /// Definition code of user dimensions with links.
  /// </summary>
  private const string DefinitionCodeDimensionsUserWithLinks = "900";

  /// <summary>
  /// Definition code of fiscal dimensions.
  /// </summary>
  private const string DefinitionCodeDimensionsFiscal = "030_1";

  /// <summary>
  /// Definition code of economic dimensions.
  /// </summary>
  private const string DefinitionCodeDimensionsEconomic = "030_2";

  /// <summary>
  /// Definition code of second level dimensions.
  /// </summary>
  private const string DefinitionCodeDimensionsTwoFromSite = "030_3";

  /// <summary>
  /// Definition code of filtered dimensions.
  /// </summary>
  private const string DefinitionCodeDimensionsFiltered = "031";

  /// <summary>
  /// Definition code of dimensions list.
  /// </summary>
  private const string DefinitionCodeDimensionsList = "031_2";

  /// <summary>
  /// Definition code of bank accounts.
  /// </summary>
  private const string DefinitionCodeBankAccounts = "040_1";

  /// <summary>
  /// Definition code of transaction types.
  /// </summary>
  private const string DefinitionCodeTransactionTypes = "050_1";

  /// <summary>
  /// Definition code of relation dimension descriptions.
  /// </summary>
  private const string DefinitionCodeRelationDimensionDescription = "060";

  /// <summary>
  /// Definition code of projects.
  /// </summary>
  private const string DefinitionCodeProjects = "130_1";

  /// <summary>
  /// Definition code of cost centers.
  /// </summary>
  private const string DefinitionCodeCostCenters = "130_2";

  /// <summary>
  /// Definition code of time codes.
  /// </summary>
  private const string DefinitionCodeTimeCodes = "130_3";

  /// <summary>
  /// Definition code of VAT authorities.
  /// </summary>
  private const string DefinitionCodeVatAuthorities = "164";

  /// <summary>
  /// Definition code of VAT codes.
  /// </summary>
  private const string DefinitionCodeVatCodes = "230_1";

  /// <summary>
  /// Definition code of combinations.
  /// </summary>
  private const string DefinitionCodeCombinations = "230_2";

  /// <summary>
  /// Definition code of transaction symbols.
  /// </summary>
  private const string DefinitionCodeTransactionSymbols = "302_1";

  /// <summary>
  /// Definition code of fixed assets.
  /// </summary>
  private const string DefinitionCodeFixedAssets = "610_1";

  /// <summary>
  /// Definition code of fixed asset types.
  /// </summary>
  private const string DefinitionCodeFixedAssetsTypes = "620";

  /// <summary>
  /// Definition code of general ledger accounts.
  /// </summary>
  private const string DefinitionCodeGeneralLedgerAccounts = "650_1";

  /// <summary>
  /// Definition code of general ledger accounts with AVA.
  /// </summary>
  private const string DefinitionCodeGeneralLedgerAccountsWithAva = "651_1";

  /// <summary>
  /// Definition code of general ledger accounts with category.
  /// </summary>
  private const string DefinitionCodeGeneralLedgerAccountsWithCategory = "652_1";

  /// <summary>
  /// Definition code of sectors.
  /// </summary>
  private const string DefinitionCodeSectors = "660_1";

  /// <summary>
  /// Definition code of groups.
  /// </summary>
  private const string DefinitionCodeGroups = "661_1";

  /// <summary>
  /// Definition code of categories.
  /// </summary>
  private const string DefinitionCodeCategories = "662_1";

  /// <summary>
  /// Definition code of schemes.
  /// </summary>
  private const string DefinitionCodeSchemes = "670";

  /// <summary>
  /// Definition code of users.
  /// </summary>
  private const string DefinitionCodeUsers = "680";

  /// <summary>
  /// Definition code of users, version 2, with links.
  /// </summary>
  private const string DefinitionCodeUsersV2WithLinks = "680_2";

  /// <summary>
  /// Definition code of countries.
  /// </summary>
  private const string DefinitionCodeCountries = "690";

  /// <summary>
  /// Definition code of payment methods.
  /// </summary>
  private const string DefinitionCodePaymentMethods = "700";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBalanceRegimeStructureDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBalanceRegimeFirstDimension = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBalanceRegimeStructureFirstDimension = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersUnspecified = null;

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeNumberDimensionsValue = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeNumberDimensionsValueSecond = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBankTransactionType = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_BNK_TRANSACTIONTYPE (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBankTransactionTypeSecond = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_BNK_TRANSACTIONTYPE (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBankStatementLines = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BANKCODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_STMNUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (equal)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBankStatementLinesSecond = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BANKCODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_STMNUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (equal)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBrowseRegimeTwoDimensionsValue = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCostCenterActionDate = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_COSTCENTER (between)\n* FIN_TRS_LINE_ACTIONDATE (between)\n* FIN_TRS_LINE_DIM2 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeLikeMatchStatus = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeLikeModifiedOpenValue = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_OPENVALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeLikeModifiedOpenAndValue = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_OPENVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeCurrencyInvoiceMatch = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_MATCHDATE (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeLikeSecondDimension = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM2 (equal)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeThirdDimension = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersInputDateModifiedDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersInputDateModifiedRegimeDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersInputDateModifiedRegimeStructureDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersRegimeDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersRegimeStructureDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBrowseRegimeCodeCurrencyValues = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersHierarchyAccessType = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* HIE_XSS_TYPE (equal)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBrowseRegimeCodeDimensionsInvoice = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeLikeMatchStatusSecond = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeLikeModifiedOpenAndValueSecond = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_OPENVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersCodeCurrencyInvoiceMatchSecond = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_MATCHDATE (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesPeriodWeek = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesPeriod = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesWeek = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesStatusPeriodWeek = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_STATUS (equal)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersStatusDimensions = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesDateProjectUser = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesStatusPeriod = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_STATUS (equal)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTimeAndExpensesStatusWeek = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_STATUS (equal)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersTransactionsFull = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_DATE (between)\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_USER (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersBrowseRegimeMatchStatus = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersInputDateYearPeriod = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)";

  /// <summary>
  /// Description of the filters forwarded to Twinfield.
  /// </summary>
  private const string FiltersVatDeclarationYearStatus = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_VAT_DECLYEAR (equal)\n* FIN_VAT_STATUSNAME (equal)";

  /// <summary>
  /// Source GeneralLedgerDetailsV2.
  /// </summary>
  private const string SourceGeneralLedgerDetailsV2 = "GeneralLedgerDetailsV2";

  /// <summary>
  /// Source GeneralLedgerDetailsV3.
  /// </summary>
  private const string SourceGeneralLedgerDetailsV3 = "GeneralLedgerDetailsV3";

  /// <summary>
  /// Source GeneralLedgerIntercompanyV2.
  /// </summary>
  private const string SourceGeneralLedgerIntercompanyV2 = "GeneralLedgerIntercompanyV2";

  /// <summary>
  /// Source AnnualReportTotals.
  /// </summary>
  private const string SourceAnnualReportTotals = "AnnualReportTotals";

  /// <summary>
  /// Source AnnualReportTotalsMulticurrency.
  /// </summary>
  private const string SourceAnnualReportTotalsMulticurrency = "AnnualReportTotalsMulticurrency";

  /// <summary>
  /// Source AnnualReportYtd.
  /// </summary>
  private const string SourceAnnualReportYtd = "AnnualReportYtd";

  /// <summary>
  /// Source FiscalAnnualReportTotals.
  /// </summary>
  private const string SourceFiscalAnnualReportTotals = "FiscalAnnualReportTotals";

  /// <summary>
  /// Source FiscalAnnualReportTotalsMulticurrency.
  /// </summary>
  private const string SourceFiscalAnnualReportTotalsMulticurrency = "FiscalAnnualReportTotalsMulticurrency";

  /// <summary>
  /// Source FiscalAnnualReportYtd.
  /// </summary>
  private const string SourceFiscalAnnualReportYtd = "FiscalAnnualReportYtd";

  /// <summary>
  /// Source EconomicAnnualReportTotals.
  /// </summary>
  private const string SourceEconomicAnnualReportTotals = "EconomicAnnualReportTotals";

  /// <summary>
  /// Source EconomicAnnualReportTotalsMulticurrency.
  /// </summary>
  private const string SourceEconomicAnnualReportTotalsMulticurrency = "EconomicAnnualReportTotalsMulticurrency";

  /// <summary>
  /// Source EconomicAnnualReportYtd.
  /// </summary>
  private const string SourceEconomicAnnualReportYtd = "EconomicAnnualReportYtd";

  /// <summary>
  /// Source CommercialAnnualReportTotals.
  /// </summary>
  private const string SourceCommercialAnnualReportTotals = "CommercialAnnualReportTotals";

  /// <summary>
  /// Source CommercialAnnualReportTotalsMulticurrency.
  /// </summary>
  private const string SourceCommercialAnnualReportTotalsMulticurrency = "CommercialAnnualReportTotalsMulticurrency";

  /// <summary>
  /// Source CommercialAnnualReportYtd.
  /// </summary>
  private const string SourceCommercialAnnualReportYtd = "CommercialAnnualReportYtd";

  /// <summary>
  /// Source AssetTransactions.
  /// </summary>
  private const string SourceAssetTransactions = "AssetTransactions";

  /// <summary>
  /// Source BankLinkDetails.
  /// </summary>
  private const string SourceBankLinkDetails = "BankLinkDetails";

  /// <summary>
  /// Source BankLinkDetailsV2.
  /// </summary>
  private const string SourceBankLinkDetailsV2 = "BankLinkDetailsV2";

  /// <summary>
  /// Source BankTransactions.
  /// </summary>
  private const string SourceBankTransactions = "BankTransactions";

  /// <summary>
  /// Source CashTransactions.
  /// </summary>
  private const string SourceCashTransactions = "CashTransactions";

  /// <summary>
  /// Source CostCenters.
  /// </summary>
  private const string SourceCostCenters = "CostCenters";

  /// <summary>
  /// Source CreditManagement.
  /// </summary>
  private const string SourceCreditManagement = "CreditManagement";

  /// <summary>
  /// Source Customers.
  /// </summary>
  private const string SourceCustomers = "Customers";

  /// <summary>
  /// Source CustomersV2.
  /// </summary>
  private const string SourceCustomersV2 = "CustomersV2";

  /// <summary>
  /// Source CustomersV3.
  /// </summary>
  private const string SourceCustomersV3 = "CustomersV3";

  /// <summary>
  /// Source CustomerTransactions.
  /// </summary>
  private const string SourceCustomerTransactions = "CustomerTransactions";

  /// <summary>
  /// Source DocketInvoices.
  /// </summary>
  private const string SourceDocketInvoices = "DocketInvoices";

  /// <summary>
  /// Source FixedAssets.
  /// </summary>
  private const string SourceFixedAssets = "FixedAssets";

  /// <summary>
  /// Source GeneralLedgerDetails.
  /// </summary>
  private const string SourceGeneralLedgerDetails = "GeneralLedgerDetails";

  /// <summary>
  /// Source GeneralLedgerIntercompany.
  /// </summary>
  private const string SourceGeneralLedgerIntercompany = "GeneralLedgerIntercompany";

  /// <summary>
  /// Source GeneralLedgerTransactions.
  /// </summary>
  private const string SourceGeneralLedgerTransactions = "GeneralLedgerTransactions";

  /// <summary>
  /// Source HierarchyAccess.
  /// </summary>
  private const string SourceHierarchyAccess = "HierarchyAccess";

  /// <summary>
  /// Source ProjectTransactions.
  /// </summary>
  private const string SourceProjectTransactions = "ProjectTransactions";

  /// <summary>
  /// Source Suppliers.
  /// </summary>
  private const string SourceSuppliers = "Suppliers";

  /// <summary>
  /// Source SuppliersV2.
  /// </summary>
  private const string SourceSuppliersV2 = "SuppliersV2";

  /// <summary>
  /// Source SupplierTransactions.
  /// </summary>
  private const string SourceSupplierTransactions = "SupplierTransactions";

  /// <summary>
  /// Source VatReturnStatus.
  /// </summary>
  private const string SourceVatReturnStatus = "VatReturnStatus";

  /// <summary>
  /// Source TransactionSummary.
  /// </summary>
  private const string SourceTransactionSummary = "TransactionSummary";

  /// <summary>
  /// Source TransactionsToBeMatched.
  /// </summary>
  private const string SourceTransactionsToBeMatched = "TransactionsToBeMatched";

  /// <summary>
  /// Source TimeAndExpensesBillingDetails.
  /// </summary>
  private const string SourceTimeAndExpensesBillingDetails = "TimeAndExpensesBillingDetails";

  /// <summary>
  /// Source TimeAndExpensesBillingPerPeriod.
  /// </summary>
  private const string SourceTimeAndExpensesBillingPerPeriod = "TimeAndExpensesBillingPerPeriod";

  /// <summary>
  /// Source TimeAndExpensesBillingPerWeek.
  /// </summary>
  private const string SourceTimeAndExpensesBillingPerWeek = "TimeAndExpensesBillingPerWeek";

  /// <summary>
  /// Source TimeAndExpensesDetails.
  /// </summary>
  private const string SourceTimeAndExpensesDetails = "TimeAndExpensesDetails";

  /// <summary>
  /// Source TimeAndExpensesMulticurrency.
  /// </summary>
  private const string SourceTimeAndExpensesMulticurrency = "TimeAndExpensesMulticurrency";

  /// <summary>
  /// Source TimeAndExpensesTotals.
  /// </summary>
  private const string SourceTimeAndExpensesTotals = "TimeAndExpensesTotals";

  /// <summary>
  /// Source TimeAndExpensesTotalsPerPeriod.
  /// </summary>
  private const string SourceTimeAndExpensesTotalsPerPeriod = "TimeAndExpensesTotalsPerPeriod";

  /// <summary>
  /// Source TimeAndExpensesTotalsPerWeek.
  /// </summary>
  private const string SourceTimeAndExpensesTotalsPerWeek = "TimeAndExpensesTotalsPerWeek";

  /// <summary>
  /// Source TransactionList.
  /// </summary>
  private const string SourceTransactionList = "TransactionList";

  /// <summary>
  /// Definition GeneralLedgerAccountMappingByHierarchyCode.
  /// </summary>
  private const string DefinitionGeneralLedgerAccountMappingByHierarchyCode = "GeneralLedgerAccountMappingByHierarchyCode";

  /// <summary>
  /// Definition GeneralLedgerAccountMappingAccountsByHierarchyCode.
  /// </summary>
  private const string DefinitionGeneralLedgerAccountMappingAccountsByHierarchyCode = "GeneralLedgerAccountMappingAccountsByHierarchyCode";

  /// <summary>
  /// Source Declarations.
  /// </summary>
  private const string SourceDeclarations = "Declarations";

  /// <summary>
  /// Source DeclarationsByRange.
  /// </summary>
  private const string SourceDeclarationsByRange = "DeclarationsByRange";

  /// <summary>
  /// Source IctReturnAsXbrlByDocumentId.
  /// </summary>
  private const string SourceIctReturnAsXbrlByDocumentId = "IctReturnAsXbrlByDocumentId";

  /// <summary>
  /// Source IctReturnAsXmlByDocumentId.
  /// </summary>
  private const string SourceIctReturnAsXmlByDocumentId = "IctReturnAsXmlByDocumentId";

  /// <summary>
  /// Source NumberOfDeclarations.
  /// </summary>
  private const string SourceNumberOfDeclarations = "NumberOfDeclarations";

  /// <summary>
  /// Source TaxGroupVatReturnAsXbrlByDocumentId.
  /// </summary>
  private const string SourceTaxGroupVatReturnAsXbrlByDocumentId = "TaxGroupVatReturnAsXbrlByDocumentId";

  /// <summary>
  /// Source TaxGroupVatReturnAsXmlByDocumentId.
  /// </summary>
  private const string SourceTaxGroupVatReturnAsXmlByDocumentId = "TaxGroupVatReturnAsXmlByDocumentId";

  /// <summary>
  /// Source TaxGroupVatReturnPaymentReferenceByDocumentId.
  /// </summary>
  private const string SourceTaxGroupVatReturnPaymentReferenceByDocumentId = "TaxGroupVatReturnPaymentReferenceByDocumentId";

  /// <summary>
  /// Source VatReturnAsXbrlByDocumentId.
  /// </summary>
  private const string SourceVatReturnAsXbrlByDocumentId = "VatReturnAsXbrlByDocumentId";

  /// <summary>
  /// Source VatReturnAsXmlByDocumentId.
  /// </summary>
  private const string SourceVatReturnAsXmlByDocumentId = "VatReturnAsXmlByDocumentId";

  /// <summary>
  /// Source VatReturnPaymentReferenceByDocumentId.
  /// </summary>
  private const string SourceVatReturnPaymentReferenceByDocumentId = "VatReturnPaymentReferenceByDocumentId";

  /// <summary>
  /// Name of the company code parameter.
  /// </summary>
  private const string CompanyCodeParameterName = "companyCode";

  /// <summary>
  /// Because this flag is readonly, it can be set only in a field initializer or in a constructor
  /// of this class, including one in another part of this partial class. After construction it
  /// keeps its value for the life of the instance. Without an assignment it is false.
  /// </summary>
  private readonly bool fixedSetting;

  /// <summary>
  /// Office type code.
  /// </summary>
  private const string OfficeTypeCode = "OFF";

  /// <summary>
  /// Lowest period.
  /// </summary>
  private const string PeriodLowest = "00";

  /// <summary>
  /// Highest period.
  /// </summary>
  private const string PeriodHighest = "56";

  /// <summary>
  /// Lowest year.
  /// </summary>
  private const string YearLowest = "1900";

  /// <summary>
  /// Highest year.
  /// </summary>
  private const string YearHighest = "9999";

  /// <summary>
  /// Number of miliseconds to skip for each query when reading the transaction columns. The
  /// default is 30 (milliseconds).
  /// </summary>
  private const int DefaultTransactionColumnReadingDelayCpuMilliseconds = 30;

  /// <summary>
  /// Should the dimension structures for the selected company and office be determined?
  /// </summary>
  private bool useDimensionStructuresForTransactionColumns;

  /// <summary>
  /// Should the dimensions to retrieve for a transaction be cached on provider level?
  /// </summary>
  private bool cacheDimensionStructuresForTransactionColumns;

  /// <summary>
  /// This is a reference field, so it is null until first assigned. Code that reads it before any
  /// assignment must allow for null. Because it is a string, == compares codes ordinally and
  /// case-sensitively.
  /// </summary>
  private string currentCompanyCode;

  /// <summary>
  /// String to represent a header row in a select output.
  /// </summary>
  private const string HeaderRowMarker = "<<<HEADER>>>";

  /// <summary>
  /// The statistics form eight numbered groups, and the group number is part of each field name.
  /// When renaming or reordering, keep that number the same across all fields of a group, because
  /// only the names tie them together. These are instance fields, so each provider instance keeps
  /// its own figures, starting at zero.
  /// </summary>
  private int statistic1Count1;
  /// <summary>
  /// An int counter holds at most 2,147,483,647. In C#'s default unchecked context, one more
  /// increment wraps it to -2,147,483,648 instead of throwing. A negative count therefore means the
  /// counter has passed that limit, not that fewer events occurred.
  /// </summary>
  private int statistic1Count2;
  /// <summary>
  /// Using ++ on an int field or += on a double field is a separate read, change and write. If two
  /// threads update the same field at once, one update can be lost. Keep all changes to a group on
  /// one thread or under one lock so that the counts and the total stay exact.
  /// </summary>
  private int statistic1Count3;
  /// <summary>
  /// A double holds whole numbers exactly only up to 2^53, which is 9,007,199,254,740,992. Past
  /// that, or when a small amount is added to a much larger total, the low digits are lost. For
  /// example, 1e16 + 1 evaluates to 1e16, so a total that grows long enough can stop changing even
  /// though values are still being added.
  /// </summary>
  private double statistic1Total;

  private int statistic2Count1;
  private int statistic2Count2;
  private int statistic2Count3;
  private double statistic2Total;

  private int statistic3Count1;
  private int statistic3Count2;
  private int statistic3Count3;
  private double statistic3Total;

  private int statistic4Count1;
  private int statistic4Count2;
  private int statistic4Count3;
  private double statistic4Total;

  private int statistic5Count1;
  private int statistic5Count2;
  private int statistic5Count3;
  private double statistic5Total;

  private int statistic6Count1;
  private int statistic6Count2;
  private int statistic6Count3;
  private double statistic6Total;

  private int statistic7Count1;
  private int statistic7Count2;
  private int statistic7Count3;
  private double statistic7Total;

  /// <summary>
  /// Group 8 has only two counts and a total, while groups 1 to 7 each have three counts. Code that
  /// handles every group the same way must not expect a statistic8Count3 field. Adding one changes
  /// this group's shape for every place that reads or writes it.
  /// </summary>
  private int statistic8Count1;
  private int statistic8Count2;
  /// <summary>
  /// In double arithmetic, dividing this total by a count of zero gives infinity with the total's
  /// sign, or NaN when the total is also zero, and raises no exception. Check the count before
  /// forming an average from it.
  /// </summary>
  private double statistic8Total;
  }
