/*
 * Declares the fixed names and values that a SOAP-with-OAuth data provider for Twinfield is built
 * from, along with the mutable state each provider instance carries. The constants cover
 * web-service paths, browse codes, table names, column and field names, filter help texts, XML
 * element names and XPath strings, SOAP fault codes, data-contract namespaces and HTTP rate-limit
 * header names. Per-instance fields hold settings, flags, a company list, predefined query and
 * domain definitions, rate-limit counters and a counter. Static fields, such as the package
 * definitions and the call semaphore, are shared by every instance of the class in the process
 * rather than held per connection.
 */
using Draritix.Data;
using System.Collections.Generic;
using System.Net.Http.Headers;

using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Companies;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Twinfield Provider
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
  #region Constants

  /// <summary>
  /// Holds the same text as ProviderName further down, while SchemaName is its lowercase form
  /// "twinfield". An ordinal, case-sensitive comparison therefore treats the schema name and the
  /// provider name as different strings.
  /// </summary>
  private const string ServiceName = "Twinfield";

  /// <summary>
  /// The singular element name here and the plural ActiveAnalysesElementName below differ only by
  /// the letters "is"/"es", so take care to use the right one when matching XML elements.
  /// </summary>
  private const string ActiveAnalysisElementName = "ActiveAnalysis";

  private const string DimensionsElementName = "Dimensions";

  private const string SettingsElementName = "Settings";

  /// <summary>
  /// An absolute XPath from the document root through the SOAP Envelope and Body to the result
  /// element. The "soap" and "tns" prefixes must be bound in the XmlNamespaceManager passed to the
  /// .NET selection call, or it throws an XPathException for an undefined prefix.
  /// </summary>
  private const string ProcessXmlDocumentResultXPath = "/soap:Envelope/soap:Body/tns:ProcessXmlDocumentResponse/tns:ProcessXmlDocumentResult";

  /// <summary>
  /// Status text compared or written as is; "Deleted" and "deleted" count as different values under
  /// ordinal comparison.
  /// </summary>
  private const string DeletedStatus = "Deleted";

  private const string ActiveAnalysesElementName = "ActiveAnalyses";

  /// <summary>
  /// The service paths have no leading slash. When resolved against a base Uri, a base ending in
  /// "/" keeps its full path. A base without the trailing slash loses its last segment, which would
  /// move every endpoint below.
  /// </summary>
  private const string FinderServicePath = "webservices/finder.asmx";

  private const string ProcessXmlServicePath = "webservices/processxml.asmx";

  private const string HierarchiesServicePath = "webservices/hierarchies.asmx";

  private const string DeclarationsServicePath = "webservices/declarations.asmx";

  /// <summary>
  /// The paths end in either .asmx or .svc and are stored with their exact casing, such as
  /// "BudgetService.svc" next to "finder.asmx". Renaming the case changes the URL that is sent.
  /// </summary>
  private const string BudgetServicePath = "webservices/BudgetService.svc";

  private const string DeletedTransactionsServicePath = "webservices/DeletedTransactionsService.svc";

  private const string PeriodServicePath = "webservices/PeriodService.svc";

  private const string BankStatementServicePath = "webservices/BankStatementService.svc";

  private const string BankBookServicePath = "webservices/BankBookService.svc";

  private const string CashBookServicePath = "webservices/CashBookService.svc";

  private const string PayAndCollectServicePath = "webservices/payandcollect.asmx";

  private const string VersionsServicePath = "webservices/versions.asmx";

  /// <summary>
  /// Unlike the other service paths, this one has no "webservices/" prefix, so it resolves directly
  /// under the base address.
  /// </summary>
  private const string MetadataServicePath = "metadata";

  /// <summary>
  /// The Column constants are the underscore forms of the dotted Field constants. For example,
  /// "fin.trs.head.code" with dots replaced by underscores gives "fin_trs_head_code". The
  /// forwarded-filter texts use the uppercase form of the same names, such as FIN_TRS_HEAD_YEAR.
  /// </summary>
  private const string ColumnFinTrsHeadYear = "fin_trs_head_year";

  private const string ColumnFinTrsHeadPeriod = "fin_trs_head_period";

  /// <summary>
  /// The combined year-and-period column is kept separate from the year and period columns above.
  /// Its dotted counterpart is FieldFinTrsHeadYearPeriod.
  /// </summary>
  private const string ColumnFinTrsHeadYearPeriod = "fin_trs_head_yearperiod";

  private const string ColumnFinTrsHeadCode = "fin_trs_head_code";

  /// <summary>
  /// Only the bank code has an underscore column name here. The related bank-type name exists only
  /// in dotted form, as FieldFinTrsHeadBankType.
  /// </summary>
  private const string ColumnFinTrsHeadBankCode = "fin_trs_head_bankcode";

  /// <summary>
  /// Dotted field names match the underscore Column constants one to one where both exist. Code and
  /// yearperiod have both forms; banktype and balanceregimeprompt have only the dotted one.
  /// </summary>
  private const string FieldFinTrsHeadCode = "fin.trs.head.code";

  private const string FieldFinTrsHeadYearPeriod = "fin.trs.head.yearperiod";

  /// <summary>
  /// Paired with BankTypeBank below, this gives a field name and the lowercase value "bank" that go
  /// together.
  /// </summary>
  private const string FieldFinTrsHeadBankType = "fin.trs.head.banktype";

  private const string BankTypeBank = "bank";

  /// <summary>
  /// A fixed code string with the provider prefix, kept apart from the numeric browse codes.
  /// </summary>
  private const string ProbeCode = "DRARITIX-PROBE";

  /// <summary>
  /// Browse codes are strings, not numbers, so leading zeros survive. "010" stays three characters,
  /// whereas parsing it as an integer would give 10 and lose the zero-padded form.
  /// </summary>
  private const string BrowseCode000 = "000";

  private const string BrowseCode010 = "010";

  private const string BrowseCode020 = "020";

  private const string BrowseCode100 = "100";

  private const string BrowseCode163 = "163";

  private const string BrowseCode200 = "200";

  private const string BrowseCode300 = "300";

  private const string BrowseCode301 = "301";

  private const string BrowseCode400 = "400";

  private const string BrowseCode410 = "410";

  private const string BrowseCode900 = "900";

  /// <summary>
  /// Codes with an underscore suffix share a numeric base: "030_1" through "030_4" all extend
  /// "030". They are distinct strings, so each must be used exactly as written.
  /// </summary>
  private const string BrowseCode030_1 = "030_1";

  private const string BrowseCode030_2 = "030_2";

  private const string BrowseCode030_3 = "030_3";

  private const string BrowseCode030_4 = "030_4";

  private const string BrowseCode031 = "031";

  /// <summary>
  /// "031_2" exists next to a plain "031" with no "_1" variant. Do not assume a suffix series
  /// always starts at "_1".
  /// </summary>
  private const string BrowseCode031_2 = "031_2";

  private const string BrowseCode040_1 = "040_1";

  private const string BrowseCode050_1 = "050_1";

  private const string BrowseCode060 = "060";

  private const string BrowseCode130_1 = "130_1";

  private const string BrowseCode130_2 = "130_2";

  private const string BrowseCode130_3 = "130_3";

  private const string BrowseCode164 = "164";

  /// <summary>
  /// Browse code 161 is the one named in DescriptionCreditManagementOpenItems, and "030_4" is named
  /// in DescriptionGeneralLedgerDetailsV4, so those descriptions and constants must change
  /// together.
  /// </summary>
  private const string BrowseCode161 = "161";

  private const string BrowseCode230_1 = "230_1";

  private const string BrowseCode230_2 = "230_2";

  private const string BrowseCode302_1 = "302_1";

  private const string BrowseCode610_1 = "610_1";

  private const string BrowseCode620 = "620";

  private const string BrowseCode650_1 = "650_1";

  private const string BrowseCode651_1 = "651_1";

  private const string BrowseCode652_1 = "652_1";

  private const string BrowseCode660_1 = "660_1";

  private const string BrowseCode661_1 = "661_1";

  private const string BrowseCode662_1 = "662_1";

  private const string BrowseCode670 = "670";

  private const string BrowseCode680 = "680";

  private const string BrowseCode680_2 = "680_2";

  private const string BrowseCode690 = "690";

  private const string BrowseCode700 = "700";

  /// <summary>
  /// Each non-null filter text starts with the same header sentence, followed by one line per
  /// column. A line has the form "* NAME (operator)", where the operator is equal, between or like.
  /// Lines are separated by "\n" alone. Every list is in alphabetical order of column name; YEAR
  /// comes before YEARPERIOD because it is its prefix.
  /// </summary>
  private const string ForwardedFilters01 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// Compared with ForwardedFilters01, this list lacks REPORTINGSTRUCTURE, DIM2 and DIM3.
  /// ForwardedFilters03 adds REPORTINGSTRUCTURE back but still omits DIM2 and DIM3.
  /// </summary>
  private const string ForwardedFilters02 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)";

  private const string ForwardedFilters03 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)";

  /// <summary>
  /// Unlike every other ForwardedFilters constant, this one is null rather than text. Any code that
  /// reads these constants has to handle a null value.
  /// </summary>
  private const string ForwardedFilters04 = null;

  /// <summary>
  /// ForwardedFilters05 and ForwardedFilters06 hold identical text. Editing one does not change the
  /// other.
  /// </summary>
  private const string ForwardedFilters05 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters06 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// ForwardedFilters07 and ForwardedFilters08 are identical single-column lists; the same goes for
  /// ForwardedFilters09 and ForwardedFilters10 below.
  /// </summary>
  private const string ForwardedFilters07 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_BNK_TRANSACTIONTYPE (between)";

  private const string ForwardedFilters08 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_BNK_TRANSACTIONTYPE (between)";

  private const string ForwardedFilters09 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BANKCODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_STMNUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (equal)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters10 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BANKCODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_STMNUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (equal)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters11 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters12 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_COSTCENTER (between)\n* FIN_TRS_LINE_ACTIONDATE (between)\n* FIN_TRS_LINE_DIM2 (between)";

  /// <summary>
  /// ForwardedFilters13 matches ForwardedFilters27 word for word. Likewise, 15 matches 28 and 16
  /// matches 29, so a change meant for both copies has to be made twice.
  /// </summary>
  private const string ForwardedFilters13 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)";

  /// <summary>
  /// ForwardedFilters14 and ForwardedFilters15 differ only in the last column: 15 adds
  /// FIN_TRS_LINE_VALUESIGNED (between).
  /// </summary>
  private const string ForwardedFilters14 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_OPENVALUESIGNED (between)";

  private const string ForwardedFilters15 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_OPENVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters16 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_MATCHDATE (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters17 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM2 (equal)";

  private const string ForwardedFilters18 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM3 (between)";

  /// <summary>
  /// ForwardedFilters19 through 23 build on each other. 20 adds HEAD_REGIME to 19; 21 further adds
  /// REPORTINGSTRUCTURE; 22 is 20 without INPDATE and MODIFIED; 23 is 22 with REPORTINGSTRUCTURE.
  /// </summary>
  private const string ForwardedFilters19 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  private const string ForwardedFilters20 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  private const string ForwardedFilters21 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  private const string ForwardedFilters22 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  private const string ForwardedFilters23 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_REGIME (equal)\n* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  private const string ForwardedFilters24 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// The only list whose column has the HIE_ prefix instead of FIN_ or TEQ_.
  /// </summary>
  private const string ForwardedFilters25 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* HIE_XSS_TYPE (equal)";

  private const string ForwardedFilters26 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters27 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)";

  private const string ForwardedFilters28 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (like)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_OPENVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters29 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_MATCHDATE (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_MODIFIED (between)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  /// <summary>
  /// The TEQ lists vary in which week, period and status columns they include. 30 has both
  /// YEARPERIOD and YEARWEEK; 31 has only YEARPERIOD; 32 has only YEARWEEK; 33 is 30 plus STATUS;
  /// 36 is 31 plus STATUS; 37 is 32 plus STATUS.
  /// </summary>
  private const string ForwardedFilters30 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  private const string ForwardedFilters31 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)";

  private const string ForwardedFilters32 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  private const string ForwardedFilters33 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_STATUS (equal)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  private const string ForwardedFilters34 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)";

  private const string ForwardedFilters35 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_USER (between)";

  private const string ForwardedFilters36 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_STATUS (equal)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARPERIOD (between)";

  private const string ForwardedFilters37 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* TEQ_TRS_HEAD_AUTHORISER (between)\n* TEQ_TRS_HEAD_CODE (between)\n* TEQ_TRS_HEAD_CUSTOMER (between)\n* TEQ_TRS_HEAD_DATE (between)\n* TEQ_TRS_HEAD_PROJECT1 (between)\n* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n* TEQ_TRS_HEAD_PROJECT2 (between)\n* TEQ_TRS_HEAD_STATUS (equal)\n* TEQ_TRS_HEAD_USER (between)\n* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n* TEQ_TRS_HEAD_YEARWEEK (between)";

  /// <summary>
  /// The longest list, with 18 columns. It is the only one that includes HEAD_DATE and HEAD_USER
  /// among the FIN_TRS_HEAD columns.
  /// </summary>
  private const string ForwardedFilters38 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_CURCODE (equal)\n* FIN_TRS_HEAD_DATE (between)\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_MODIFIED (between)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_STATUS (equal)\n* FIN_TRS_HEAD_USER (equal)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_BASEVALUESIGNED (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_DIM2 (between)\n* FIN_TRS_LINE_DIM3 (between)\n* FIN_TRS_LINE_INVNUMBER (equal)\n* FIN_TRS_LINE_REPVALUESIGNED (between)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters39 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_BROWSEREGIME (equal)\n* FIN_TRS_HEAD_CODE (equal)\n* FIN_TRS_HEAD_NUMBER (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)\n* FIN_TRS_LINE_DIM1 (between)\n* FIN_TRS_LINE_MATCHSTATUS (equal)\n* FIN_TRS_LINE_VALUESIGNED (between)";

  private const string ForwardedFilters40 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_TRS_HEAD_INPDATE (between)\n* FIN_TRS_HEAD_YEAR (between)\n* FIN_TRS_HEAD_YEARPERIOD (between)";

  private const string ForwardedFilters41 = "The following filters specified using SQL where-clauses are forwarded to Twinfield:\n* FIN_VAT_DECLYEAR (equal)\n* FIN_VAT_STATUSNAME (equal)";

  /// <summary>
  /// Versioned table names are separate strings, not a base name plus a suffix.
  /// GeneralLedgerDetails, V2, V3 and V4 each need their own constant.
  /// </summary>
  private const string TableGeneralLedgerDetailsV2 = "GeneralLedgerDetailsV2";

  private const string TableGeneralLedgerDetailsV3 = "GeneralLedgerDetailsV3";

  private const string TableGeneralLedgerDetailsV4 = "GeneralLedgerDetailsV4";

  private const string TableGeneralLedgerIntercompanyV2 = "GeneralLedgerIntercompanyV2";

  /// <summary>
  /// The annual-report tables form four families (plain, Fiscal, Economic and Commercial), each
  /// with Totals, TotalsMulticurrency and Ytd variants, for 12 constants in all.
  /// </summary>
  private const string TableAnnualReportTotals = "AnnualReportTotals";

  private const string TableAnnualReportTotalsMulticurrency = "AnnualReportTotalsMulticurrency";

  private const string TableAnnualReportYtd = "AnnualReportYtd";

  private const string TableFiscalAnnualReportTotals = "FiscalAnnualReportTotals";

  private const string TableFiscalAnnualReportTotalsMulticurrency = "FiscalAnnualReportTotalsMulticurrency";

  private const string TableFiscalAnnualReportYtd = "FiscalAnnualReportYtd";

  private const string TableEconomicAnnualReportTotals = "EconomicAnnualReportTotals";

  private const string TableEconomicAnnualReportTotalsMulticurrency = "EconomicAnnualReportTotalsMulticurrency";

  private const string TableEconomicAnnualReportYtd = "EconomicAnnualReportYtd";

  private const string TableCommercialAnnualReportTotals = "CommercialAnnualReportTotals";

  private const string TableCommercialAnnualReportTotalsMulticurrency = "CommercialAnnualReportTotalsMulticurrency";

  private const string TableCommercialAnnualReportYtd = "CommercialAnnualReportYtd";

  private const string TableAssetTransactions = "AssetTransactions";

  private const string TableBankLinkDetails = "BankLinkDetails";

  private const string TableBankLinkDetailsV2 = "BankLinkDetailsV2";

  private const string TableBankTransactions = "BankTransactions";

  private const string TableCashTransactions = "CashTransactions";

  private const string TableCostCenters = "CostCenters";

  private const string TableCreditManagement = "CreditManagement";

  private const string TableCreditManagementOpenItems = "CreditManagementOpenItems";

  /// <summary>
  /// Free text that refers to browse code "030_4" and to four other table names declared here:
  /// GeneralLedgerDetailsV3, CustomersV3, SuppliersV2 and TransactionsToBeMatched. Renaming any of
  /// them leaves this text out of step.
  /// </summary>
  private const string DescriptionGeneralLedgerDetailsV4 = "General ledger transaction lines together with their payment and matching information, in one call per company (browse code 030_4, released by Twinfield in November 2026). It answers what otherwise takes GeneralLedgerDetailsV3, CustomersV3, SuppliersV2 and TransactionsToBeMatched together.";

  /// <summary>
  /// Mentions browse code 161, which is also declared as BrowseCode161.
  /// </summary>
  private const string DescriptionCreditManagementOpenItems = "Open invoices of customers for credit management, with due date, open amount and status (browse code 161). Twinfield lists the code only in its matrix of search criteria.";

  private const string TableCustomers = "Customers";

  private const string TableCustomersV2 = "CustomersV2";

  private const string TableCustomersV3 = "CustomersV3";

  private const string TableCustomerTransactions = "CustomerTransactions";

  private const string TableDocketInvoices = "DocketInvoices";

  private const string TableFixedAssets = "FixedAssets";

  private const string TableGeneralLedgerDetails = "GeneralLedgerDetails";

  private const string TableGeneralLedgerIntercompany = "GeneralLedgerIntercompany";

  private const string TableGeneralLedgerTransactions = "GeneralLedgerTransactions";

  private const string TableHierarchyAccess = "HierarchyAccess";

  private const string TableProjectTransactions = "ProjectTransactions";

  private const string TableSuppliers = "Suppliers";

  private const string TableSuppliersV2 = "SuppliersV2";

  private const string TableSupplierTransactions = "SupplierTransactions";

  private const string TableVatReturnStatus = "VatReturnStatus";

  private const string TableTransactionSummary = "TransactionSummary";

  private const string TableTransactionsToBeMatched = "TransactionsToBeMatched";

  /// <summary>
  /// Time-and-expenses tables come in billing variants (Details, PerPeriod, PerWeek) and total
  /// variants (Totals, TotalsPerPeriod, TotalsPerWeek), plus Details and Multicurrency. The period
  /// and week pairs match the YEARPERIOD and YEARWEEK columns in the TEQ filter lists.
  /// </summary>
  private const string TableTimeAndExpensesBillingDetails = "TimeAndExpensesBillingDetails";

  private const string TableTimeAndExpensesBillingPerPeriod = "TimeAndExpensesBillingPerPeriod";

  private const string TableTimeAndExpensesBillingPerWeek = "TimeAndExpensesBillingPerWeek";

  private const string TableTimeAndExpensesDetails = "TimeAndExpensesDetails";

  private const string TableTimeAndExpensesMulticurrency = "TimeAndExpensesMulticurrency";

  private const string TableTimeAndExpensesTotals = "TimeAndExpensesTotals";

  private const string TableTimeAndExpensesTotalsPerPeriod = "TimeAndExpensesTotalsPerPeriod";

  private const string TableTimeAndExpensesTotalsPerWeek = "TimeAndExpensesTotalsPerWeek";

  private const string TableTransactionList = "TransactionList";

  /// <summary>
  /// The two mapping tables differ only by the word "Accounts" in the middle of the name, so check
  /// the full string when choosing between them.
  /// </summary>
  private const string TableGeneralLedgerAccountMappingByHierarchyCode = "GeneralLedgerAccountMappingByHierarchyCode";

  private const string TableGeneralLedgerAccountMappingAccountsByHierarchyCode = "GeneralLedgerAccountMappingAccountsByHierarchyCode";

  /// <summary>
  /// Declaration tables come in plain, range, since-modified, by-year and by-year-since-modified
  /// forms. By-document-id lookups exist for VatReturn and TaxGroupVatReturn in Xbrl, Xml and
  /// PaymentReference forms, and for IctReturn in Xbrl and Xml only.
  /// </summary>
  private const string TableDeclarations = "Declarations";

  private const string TableDeclarationsByRange = "DeclarationsByRange";

  private const string TableDeclarationsSinceModified = "DeclarationsSinceModified";

  private const string TableDeclarationsByYear = "DeclarationsByYear";

  private const string TableDeclarationsByYearSinceModified = "DeclarationsByYearSinceModified";

  private const string TableIctReturnAsXbrlByDocumentId = "IctReturnAsXbrlByDocumentId";

  private const string TableIctReturnAsXmlByDocumentId = "IctReturnAsXmlByDocumentId";

  private const string TableNumberOfDeclarations = "NumberOfDeclarations";

  private const string TableTaxGroupVatReturnAsXbrlByDocumentId = "TaxGroupVatReturnAsXbrlByDocumentId";

  private const string TableTaxGroupVatReturnAsXmlByDocumentId = "TaxGroupVatReturnAsXmlByDocumentId";

  private const string TableTaxGroupVatReturnPaymentReferenceByDocumentId = "TaxGroupVatReturnPaymentReferenceByDocumentId";

  private const string TableVatReturnAsXbrlByDocumentId = "VatReturnAsXbrlByDocumentId";

  private const string TableVatReturnAsXmlByDocumentId = "VatReturnAsXmlByDocumentId";

  private const string TableVatReturnPaymentReferenceByDocumentId = "VatReturnPaymentReferenceByDocumentId";

  /// <summary>
  /// Parameter names are camelCase ("companyCode"), while ColumnCompanyCode is snake_case
  /// ("company_code"). The two are not interchangeable strings.
  /// </summary>
  private const string ParameterCompanyCode = "companyCode";

  private const string ParameterOffice = "office";

  #endregion

  /// <summary>
  /// Being readonly, this flag can only be set in a constructor or initializer. The parameterless
  /// constructor shown assigns nothing, so it keeps its default value of false unless set elsewhere
  /// in that way.
  /// </summary>
  private readonly bool configurationFlag;

  /// <summary>
  /// Global predefined domains.
  /// </summary>
  private PredefinedDomains predefinedDomains;

  /// <summary>
  /// Scheme name; DO NOT CHANGE.
  /// </summary>
  private const string SchemaName = "twinfield";

  /// <summary>
  /// Column name; DO NOT CHANGE.
  /// </summary>
  private const string ColumnCompanyCode = "company_code";

  #region Static shared objects between provider connections

  /// <summary>
  /// Predefined packages.
  /// </summary>
  private static PredefinedPackages predefinedPackages;

  #endregion

  /// <summary>
  /// Uppercase "OFF"; an ordinal comparison will not match "off" or "Off".
  /// </summary>
  private const string ValueOff = "OFF";

  /// <summary>
  /// Equals the local name of the last step in ProcessXmlDocumentResultXPath, minus its "tns:"
  /// prefix. Keep the two in step if the element name changes.
  /// </summary>
  private const string ProcessXmlDocumentResultElementName = "ProcessXmlDocumentResult";

  /// <summary>
  /// Period codes are two-digit strings. For codes of equal width, ordinal string order matches
  /// numeric order: "00" &lt; "56" in both.
  /// </summary>
  private const string PeriodCode00 = "00";

  private const string PeriodCode56 = "56";

  /// <summary>
  /// Year bounds are four-character strings. "1900" &lt; "9999" holds ordinally only because both
  /// have four digits; a three-digit year such as "999" would sort after "1900".
  /// </summary>
  private const string MinimumYear = "1900";

  private const string MaximumYear = "9999";

  /// <summary>
  /// The dotted field for the balance-regime prompt. Its uppercase underscore form,
  /// FIN_TRS_HEAD_BALANCEREGIMEPROMPT, appears as an equal filter in ForwardedFilters01 to 03.
  /// </summary>
  private const string FieldFinTrsHeadBalanceRegimePrompt = "fin.trs.head.balanceregimeprompt";

  /// <summary>
  /// Not initialized here, so the text settings and nameSet start as null until assigned; callers
  /// must allow for null.
  /// </summary>
  private string textSetting1;

  private string textSetting2;

  private HashSet<string> nameSet;

  /// <summary>
  /// The five flags start as false by the language default, and they are per instance, not shared.
  /// </summary>
  private bool stateFlag1;

  private bool stateFlag2;

  private bool stateFlag3;

  private bool stateFlag4;

  private bool stateFlag5;

  /// <summary>
  /// Two ceilings, 30 and 10, with the smaller one a third of the larger.
  /// </summary>
  private const int ConcurrencyLimit = 30;

  private const int SmallConcurrencyLimit = 10;

  /// <summary>
  /// Static, so one semaphore instance is shared by all provider instances in the process rather
  /// than by each connection.
  /// </summary>
  private static NativeCallSemaphore nativeCallSemaphore;

  /// <summary>
  /// The companies to be used to execute Twinfield requests.
  /// </summary>
  private List<Company> companies;

  /// <summary>
  /// Global predefined queries.
  /// </summary>
  private PredefinedQueryDefinitions predefinedQueryDefinitions;

  /// <summary>
  /// SOAP fault code strings, compared as exact text.
  /// </summary>
  private const string FaultCodeSecurity = "SecurityFault";

  private const string FaultCodeAccessDenied = "AccessDenied";

  /// <summary>
  /// The prefix ends in a dot, so appending a suffix forms a full namespace. Appending "Shared"
  /// yields exactly DataContractSharedNamespace, so changing the prefix alone leaves the two
  /// inconsistent.
  /// </summary>
  private const string DataContractNamespacePrefix = "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.";

  private const string DataContractSharedNamespace = "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.Shared";

  private const string SerializationArraysNamespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

  /// <summary>
  /// Uppercase "CODE", unlike the lowercase "company_code" column. Matching is exact under ordinal
  /// comparison.
  /// </summary>
  private const string CodeColumnName = "CODE";

  /// <summary>
  /// A marker string made of angle brackets, unlikely to collide with ordinary text.
  /// </summary>
  private const string HeaderPlaceholder = "<<<HEADER>>>";

  private const string CloudClientName = "draritix-cloud";

  private const string SqlClientName = "draritix-sql";

  /// <summary>
  /// Ordered 27 &lt; 279 &lt; 370. The value named Mid is not the arithmetic mean of the other two
  /// (198.5), so it must not be recomputed from them.
  /// </summary>
  private const int SettingLow = 27;

  private const int SettingHigh = 370;

  private const int SettingMid = 279;

  /// <summary>
  /// Rate-limit counters start at 0 and 0.0 per instance. Limit and remaining are integers, while
  /// the credited value is a double and can hold fractions.
  /// </summary>
  private int rateLimitLimit;

  private int rateLimitRemaining;

  private double rateLimitCredited;

  /// <summary>
  /// Per the HTTP standard, header names are case-insensitive, and .NET HttpHeaders looks them up
  /// that way, so the casing here does not affect matching.
  /// </summary>
  private const string HeaderCfRay = "CF-RAY";

  private const string HeaderRateLimitLimit = "X-RateLimit-Limit";

  private const string HeaderRateLimitRemaining = "X-RateLimit-Remaining";

  private const string HeaderRateLimitCredited = "X-RateLimit-Credited";

  /// <summary>
  /// A double literal, so division stays floating point: 1500 / 1000d gives 1.5 seconds, whereas
  /// integer division 1500 / 1000 would give 1.
  /// </summary>
  private const double MillisecondsPerSecond = 1000d;

  /// <summary>
  /// Shared name for scheme and object names; DO NOT CHANGE.
  /// </summary>
  internal const string ProviderName = "Twinfield";

  #region Constructor

  /// <summary>
  /// Normal constructor without possibility of overriding.
  /// </summary>
  public TwinfieldProvider()
  {
  }

  #endregion

  /// <summary>
  /// Category Transactions.
  /// </summary>
  private const string CategoryTransactions = "Transactions";

  /// <summary>
  /// Category Invoicing.
  /// </summary>
  private const string CategoryInvoicing = "Invoicing";

  /// <summary>
  /// Category Masters.
  /// </summary>
  private const string CategoryMasters = "Masters";

  /// <summary>
  /// Explanation for the status Deleted.
  /// </summary>
  private const string DeletedExplanation = "Deleted through Draritix UniversalSQL.";

  #region Attributes

  /// <summary>
  /// A batch size of 25, with two smaller limits, 8 and 4, declared next to it.
  /// </summary>
  private const int DefaultBatchSize = 25;

  private const int MediumLimit = 8;

  private const int SmallLimit = 4;

  /// <summary>
  /// Absolute XPaths rooted at a "dimension" document element. The code and status paths select its
  /// direct children and match nothing if the root element has another name.
  /// </summary>
  private const string XPathDimension = "/dimension";

  private const string XPathDimensionCode = "/dimension/code";

  private const string XPathDimensionStatus = "/dimension/status";

  /// <summary>
  /// Defaults to 0. As a long it allows far more increments than an int would before overflowing.
  /// </summary>
  private long counter;

  #endregion
}
