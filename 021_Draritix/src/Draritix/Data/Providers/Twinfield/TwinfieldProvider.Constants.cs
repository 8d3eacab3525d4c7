/*
 * Collects the fixed names, paths and texts that the Twinfield provider works with, along with its
 * per-instance and shared state fields. The constants fall into groups: relative service endpoint
 * paths, column and field names in two spellings, browse codes, help texts that list the SQL
 * where-clause filters forwarded to Twinfield, virtual table names, XML namespace and XPath
 * strings, HTTP header names and numeric limits. Instance fields start at their type defaults
 * (null, false or zero) until other parts of the class assign them. The two fields declared static
 * are shared by every TwinfieldProvider in the process. Because the class is partial, every member
 * here is visible to its other parts.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Twinfield.Companies;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Data provider for access to systems using the SOAP product 'Twinfield'.
/// </summary>
public partial class TwinfieldProvider
    : Draritix.Data.Providers.Soap.SoapWithOAuthProvider
{
    /// <summary>
    /// Holds the same text as ProviderName further down. Each is a separate constant, so changing
    /// one leaves the other as it is.
    /// </summary>
    private const string SystemLabel = "Twinfield";

    /// <summary>
    /// Singular form of the word. The plural form is held separately in ActiveAnalysesList.
    /// </summary>
    private const string ActiveAnalysis = "ActiveAnalysis";

    /// <summary>
    /// A bare name with no path separators or namespace prefix.
    /// </summary>
    private const string Dimensions = "Dimensions";

    /// <summary>
    /// Like Dimensions, a single plain word with no separators.
    /// </summary>
    private const string Settings = "Settings";

    /// <summary>
    /// An XPath built from four location steps using the prefixes soap and tns. To evaluate it
    /// against an XmlDocument, an XmlNamespaceManager must bind both prefixes, or evaluation throws
    /// an XPathException. The prefixes only need to resolve to the right namespace URIs, not to
    /// match the prefixes used in the response itself. The last step's local name is the same text
    /// as ProcessXmlResultName.
    /// </summary>
    private const string ProcessXmlResultPath =
        "/soap:Envelope/soap:Body/" +
        "tns:ProcessXmlDocumentResponse/" +
        "tns:ProcessXmlDocumentResult";

    /// <summary>
    /// Stored as a capitalised word. Ordinal string comparison would not treat it as equal to an
    /// all-lowercase spelling.
    /// </summary>
    private const string DeletedFlag = "Deleted";

    /// <summary>
    /// Plural counterpart of ActiveAnalysis; the two texts differ only in how the word ends.
    /// </summary>
    private const string
        ActiveAnalysesList = "ActiveAnalyses";

    /// <summary>
    /// Endpoint paths are relative and have no leading slash. If one is resolved against a base URI
    /// using standard relative resolution, the base must end in a slash. Otherwise its last segment
    /// is replaced: a base ending in /api would lose /api rather than gain a child.
    /// </summary>
    private const string FinderServicePath = "webservices/finder.asmx";
    private const string ProcessXmlServicePath = "webservices/processxml.asmx";

    /// <summary>
    /// Paths ending in .asmx follow the ASP.NET web service convention. Those ending in .svc
    /// further down follow the WCF convention.
    /// </summary>
    private const string HierarchiesServicePath = "webservices/hierarchies.asmx";
    private const string DeclarationsServicePath = "webservices/declarations.asmx";
    /// <summary>
    /// First of the .svc endpoints. It is written with mixed-case segments, unlike the lowercase
    /// .asmx paths above.
    /// </summary>
    private const string BudgetServicePath = "webservices/BudgetService.svc";

    /// <summary>
    /// Another WCF-style .svc endpoint, held under the same webservices/ folder as the other paths.
    /// </summary>
    private const string DeletedTransactionsServicePath = "webservices/DeletedTransactionsService.svc";

    /// <summary>
    /// Shares the webservices/ folder prefix and .svc ending with BudgetServicePath.
    /// </summary>
    private const string PeriodServicePath = "webservices/PeriodService.svc";

    /// <summary>
    /// The three bank and cash book paths here all use the .svc ending.
    /// </summary>
    private const string BankStatementServicePath = "webservices/BankStatementService.svc";
    private const string BankBookServicePath = "webservices/BankBookService.svc";
    private const string CashBookServicePath = "webservices/CashBookService.svc";
    /// <summary>
    /// Uses the lowercase .asmx style, like finder and processxml. URI paths are case-sensitive by
    /// standard, so the spelling is kept exactly.
    /// </summary>
    private const string PayAndCollectServicePath = "webservices/payandcollect.asmx";
    private const string VersionsServicePath = "webservices/versions.asmx";
    /// <summary>
    /// The only path here without the webservices/ folder and without a file extension.
    /// </summary>
    private const string MetadataPath = "metadata";

    /// <summary>
    /// Column names join their parts with underscores. The matching field names below join the same
    /// parts with dots, e.g. fin_trs_head_code and fin.trs.head.code.
    /// </summary>
    private const string FinTrsHeadYearColumn = "fin_trs_head_year";
    private const string FinTrsHeadPeriodColumn = "fin_trs_head_period";
    /// <summary>
    /// A single combined year-and-period column, held apart from the separate year and period
    /// columns above.
    /// </summary>
    private const string FinTrsHeadYearPeriodColumn = "fin_trs_head_yearperiod";
    private const string FinTrsHeadCodeColumn = "fin_trs_head_code";
    /// <summary>
    /// The bank column uses bankcode. The dotted field further down uses banktype, so the two are
    /// not spellings of the same name.
    /// </summary>
    private const string FinTrsHeadBankCodeColumn = "fin_trs_head_bankcode";
    /// <summary>
    /// Dotted spelling of the same parts as FinTrsHeadCodeColumn.
    /// </summary>
    private const string FinTrsHeadCodeField = "fin.trs.head.code";
    /// <summary>
    /// Dotted spelling of the same parts as FinTrsHeadYearPeriodColumn.
    /// </summary>
    private const string FinTrsHeadYearPeriodField = "fin.trs.head.yearperiod";
    private const string FinTrsHeadBankTypeField = "fin.trs.head.banktype";

    /// <summary>
    /// A single plain word with no prefix, unlike the fin_trs_head_ columns.
    /// </summary>
    private const string BankColumn = "bank";

    /// <summary>
    /// Uppercase with a hyphen. Ordinal comparison is case-sensitive, so it only matches this exact
    /// spelling.
    /// </summary>
    private const string ProbeValue = "DRARITIX-PROBE";

    /// <summary>
    /// Browse codes are kept as strings so their leading zeros survive. Parsing "010" as an int
    /// would give 10, which no longer matches the text "010".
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
    /// Codes with a suffix keep their base code and add an underscore and a part number. 030 has
    /// parts 1 to 4 here.
    /// </summary>
    private const string BrowseCode030Part1 = "030_1";

    private const string BrowseCode030Part2 = "030_2";

    private const string BrowseCode030Part3 = "030_3";

    private const string BrowseCode030Part4 = "030_4";

    /// <summary>
    /// 031 is declared plain and with part 2, but no 031_1 constant exists alongside them.
    /// </summary>
    private const string BrowseCode031 = "031";
    private const string BrowseCode031Part2 = "031_2";
    private const string BrowseCode040Part1 = "040_1";
    private const string BrowseCode050Part1 = "050_1";

    private const string BrowseCode060 = "060";
    /// <summary>
    /// 130 is declared with parts 1 to 3.
    /// </summary>
    private const string BrowseCode130Part1 = "130_1";

    private const string BrowseCode130Part2 = "130_2";

    private const string BrowseCode130Part3 = "130_3";

    /// <summary>
    /// 164 and 161 are declared out of numeric order. Declaration order has no effect on constants.
    /// </summary>
    private const string BrowseCode164 = "164";
    private const string BrowseCode161 = "161";

    /// <summary>
    /// 230 is declared with parts 1 and 2.
    /// </summary>
    private const string BrowseCode230Part1 = "230_1";

    private const string BrowseCode230Part2 = "230_2";

    private const string BrowseCode302Part1 = "302_1";

    private const string BrowseCode610Part1 = "610_1";

    private const string BrowseCode620 = "620";

    private const string BrowseCode650Part1 = "650_1";

    private const string BrowseCode651Part1 = "651_1";

    private const string BrowseCode652Part1 = "652_1";

    /// <summary>
    /// These three codes each carry only a part 1 suffix.
    /// </summary>
    private const string BrowseCode660Part1 = "660_1";
    private const string BrowseCode661Part1 = "661_1";
    private const string BrowseCode662Part1 = "662_1";
    private const string BrowseCode670 = "670";

    /// <summary>
    /// 680 is declared both plain and, just below, with part 2.
    /// </summary>
    private const string BrowseCode680 = "680";

    private const string BrowseCode680Part2 = "680_2";

    private const string BrowseCode690 = "690";

    private const string BrowseCode700 = "700";

    /// <summary>
    /// Each filter help text starts with the same header line and then lists one entry per line as
    /// "* NAME (operator)", with operator equal, between or like. The last entry has no trailing
    /// newline, so adding an entry means adding "\n" to the previous last line. These are constant
    /// interpolated strings; adding a hole with a non-constant value would stop them compiling as
    /// const. This list extends TrsHeadFiltersReportingStructureDim1 with DIM2 and DIM3.
    /// </summary>
    private const string TrsHeadFiltersReportingStructureDim3 =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n" +
        $"* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// Six entries, ending at DIM1. It is the list below without FIN_TRS_HEAD_REPORTINGSTRUCTURE.
    /// </summary>
    private const string TrsHeadFiltersBalanceRegimeDim1 =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)";

    /// <summary>
    /// Adds FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal) to TrsHeadFiltersBalanceRegimeDim1 and
    /// otherwise matches it.
    /// </summary>
    private const string TrsHeadFiltersReportingStructureDim1 =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BALANCEREGIMEPROMPT (equal)\n" +
        $"* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)";

    /// <summary>
    /// Holds null rather than empty text. String concatenation treats null as empty, but calling an
    /// instance method such as Length on it throws NullReferenceException.
    /// </summary>
    private const string EmptyFilterDescription = null;

    /// <summary>
    /// Nine entries. CODE is matched with equal, and every other column, VALUESIGNED included, with
    /// between.
    /// </summary>
    private const string TrsCodeNumberFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    private const string TrsCodeNumberFiltersExtended =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// A single entry. It is the only help text here whose column starts with FIN_BNK_.
    /// </summary>
    private const string BankTransactionTypeFilter =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_BNK_TRANSACTIONTYPE (between)";

    private const string BankTransactionTypeFilterAlt =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_BNK_TRANSACTIONTYPE (between)";

    /// <summary>
    /// Eleven entries. Here FIN_TRS_LINE_DIM1 is listed with equal, while most other lists give
    /// DIM1 as between.
    /// </summary>
    private const string BankTransactionsFilterHelp =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BANKCODE (equal)\n" +
        $"* FIN_TRS_HEAD_CURCODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_STMNUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_BASEVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (equal)\n" +
        $"* FIN_TRS_LINE_REPVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    private const string BankStatementFiltersAlt =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BANKCODE (equal)\n" +
        $"* FIN_TRS_HEAD_CURCODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_STMNUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_BASEVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (equal)\n" +
        $"* FIN_TRS_LINE_REPVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// Adds FIN_TRS_HEAD_BROWSEREGIME (equal) at the top. Apart from that it has CODE, NUMBER,
    /// YEAR, YEARPERIOD, DIM1, DIM2 and VALUESIGNED.
    /// </summary>
    private const string BrowseRegimeCodeFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BROWSEREGIME (equal)\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// Three entries. FIN_TRS_COSTCENTER has no HEAD or LINE part in its name, unlike the other
    /// fin_trs entries.
    /// </summary>
    private const string CostCenterActionDateFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_COSTCENTER (between)\n" +
        $"* FIN_TRS_LINE_ACTIONDATE (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)";

    /// <summary>
    /// First list in which FIN_TRS_HEAD_CODE is given with like instead of equal. It also lists
    /// FIN_TRS_LINE_MATCHSTATUS (equal).
    /// </summary>
    private const string CodeLikeMatchStatusFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (like)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)";

    /// <summary>
    /// Ten entries, adding HEAD_MODIFIED, LINE_MODIFIED and LINE_OPENVALUESIGNED to the
    /// like/matchstatus set.
    /// </summary>
    private const string CodeLikeModifiedOpenValueFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (like)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)\n" +
        $"* FIN_TRS_LINE_MODIFIED (between)\n" +
        $"* FIN_TRS_LINE_OPENVALUESIGNED (between)";

    /// <summary>
    /// The list above plus FIN_TRS_LINE_VALUESIGNED (between) as an eleventh entry.
    /// </summary>
    private const string CodeLikeModifiedOpenValueSignedFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (like)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)\n" +
        $"* FIN_TRS_LINE_MODIFIED (between)\n" +
        $"* FIN_TRS_LINE_OPENVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// Fourteen entries. CODE, CURCODE, STATUS, INVNUMBER and MATCHSTATUS are equal; the remaining
    /// nine are between.
    /// </summary>
    private const string CodeCurCodeInvNumberMatchFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_CURCODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_BASEVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_INVNUMBER (equal)\n" +
        $"* FIN_TRS_LINE_MATCHDATE (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)\n" +
        $"* FIN_TRS_LINE_MODIFIED (between)\n" +
        $"* FIN_TRS_LINE_REPVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// Five entries, with DIM2 as equal and no DIM1.
    /// </summary>
    private const string CodeLikeDim2Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (like)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (equal)";

    /// <summary>
    /// Five entries. CODE uses equal and the only dimension listed is DIM3.
    /// </summary>
    private const string CodeDim3Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// Eight entries, starting with FIN_TRS_HEAD_INPDATE and FIN_TRS_HEAD_MODIFIED, both between.
    /// </summary>
    private const string InputDateFilterDescription =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_INPDATE (between)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// The list above with FIN_TRS_HEAD_REGIME (equal) added after MODIFIED.
    /// </summary>
    private const string InpDateModifiedRegimeDim3Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_INPDATE (between)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_REGIME (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// The list above with FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal) added after REGIME, giving ten
    /// entries.
    /// </summary>
    private const string RegimeTransactionsFilterHelp =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_INPDATE (between)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_REGIME (equal)\n" +
        $"* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// Seven entries, headed by FIN_TRS_HEAD_REGIME (equal) and with no date columns.
    /// </summary>
    private const string RegimeDim3Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_REGIME (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// RegimeDim3Filters with FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal) added after REGIME.
    /// </summary>
    private const string RegimeReportingDim3Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_REGIME (equal)\n" +
        $"* FIN_TRS_HEAD_REPORTINGSTRUCTURE (equal)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// Eleven entries. It combines BROWSEREGIME, CODE and CURCODE as equal with the base, reporting
    /// and signed value columns as between.
    /// </summary>
    private const string BrowseRegimeCurCodeBaseFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BROWSEREGIME (equal)\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_CURCODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_BASEVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_REPVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// One entry, with a HIE_ prefix instead of FIN_ or TEQ_.
    /// </summary>
    private const string HieXssTypeFilter =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* HIE_XSS_TYPE (equal)";

    /// <summary>
    /// Ten entries. FIN_TRS_LINE_INVNUMBER is the only line-level column given as equal.
    /// </summary>
    private const string BrowseRegimeInvNumberFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BROWSEREGIME (equal)\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)\n" +
        $"* FIN_TRS_LINE_INVNUMBER (equal)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    private const string CodeLikeMatchStatusDim2Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (like)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)";

    private const string CodeLikeModifiedOpenValueDim2Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (like)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)\n" +
        $"* FIN_TRS_LINE_MODIFIED (between)\n" +
        $"* FIN_TRS_LINE_OPENVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    private const string CodeCurCodeInvNumberMatchDateFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_CURCODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_BASEVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_INVNUMBER (equal)\n" +
        $"* FIN_TRS_LINE_MATCHDATE (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)\n" +
        $"* FIN_TRS_LINE_MODIFIED (between)\n" +
        $"* FIN_TRS_LINE_REPVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// TEQ lists use between for every column except STATUS. This one has both YEARPERIOD and
    /// YEARWEEK and no STATUS.
    /// </summary>
    private const string TeqAuthoriserDateFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_AUTHORISER (between)\n" +
        $"* TEQ_TRS_HEAD_CODE (between)\n" +
        $"* TEQ_TRS_HEAD_CUSTOMER (between)\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_USER (between)\n" +
        $"* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* TEQ_TRS_HEAD_YEARWEEK (between)";

    /// <summary>
    /// Same as the list above but without TEQ_TRS_HEAD_YEARWEEK.
    /// </summary>
    private const string TeqAuthoriserYearPeriodFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_AUTHORISER (between)\n" +
        $"* TEQ_TRS_HEAD_CODE (between)\n" +
        $"* TEQ_TRS_HEAD_CUSTOMER (between)\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_USER (between)\n" +
        $"* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_YEARPERIOD (between)";

    /// <summary>
    /// Same as TeqAuthoriserDateFilters but without TEQ_TRS_HEAD_YEARPERIOD.
    /// </summary>
    private const string TeqAuthoriserYearWeekFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_AUTHORISER (between)\n" +
        $"* TEQ_TRS_HEAD_CODE (between)\n" +
        $"* TEQ_TRS_HEAD_CUSTOMER (between)\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_USER (between)\n" +
        $"* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_YEARWEEK (between)";

    /// <summary>
    /// TeqAuthoriserDateFilters with TEQ_TRS_HEAD_STATUS (equal) added, making twelve entries.
    /// </summary>
    private const string TeqAuthoriserStatusFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_AUTHORISER (between)\n" +
        $"* TEQ_TRS_HEAD_CODE (between)\n" +
        $"* TEQ_TRS_HEAD_CUSTOMER (between)\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_STATUS (equal)\n" +
        $"* TEQ_TRS_HEAD_USER (between)\n" +
        $"* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* TEQ_TRS_HEAD_YEARWEEK (between)";

    /// <summary>
    /// Six entries, from STATUS through DIM3, with no CODE, REGIME or date columns.
    /// </summary>
    private const string StatusYearPeriodDim3Filters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)";

    /// <summary>
    /// Four entries, with no authoriser, code or customer column.
    /// </summary>
    private const string TeqDateProjectUserFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_USER (between)";

    /// <summary>
    /// TeqAuthoriserStatusFilters without YEARWEEK.
    /// </summary>
    private const string TeqAuthoriserStatusYearPeriodFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_AUTHORISER (between)\n" +
        $"* TEQ_TRS_HEAD_CODE (between)\n" +
        $"* TEQ_TRS_HEAD_CUSTOMER (between)\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_STATUS (equal)\n" +
        $"* TEQ_TRS_HEAD_USER (between)\n" +
        $"* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_YEARPERIOD (between)";

    /// <summary>
    /// TeqAuthoriserStatusFilters without YEARPERIOD.
    /// </summary>
    private const string TeqAuthoriserStatusYearWeekFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* TEQ_TRS_HEAD_AUTHORISER (between)\n" +
        $"* TEQ_TRS_HEAD_CODE (between)\n" +
        $"* TEQ_TRS_HEAD_CUSTOMER (between)\n" +
        $"* TEQ_TRS_HEAD_DATE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1 (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT1COSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_PROJECT2 (between)\n" +
        $"* TEQ_TRS_HEAD_STATUS (equal)\n" +
        $"* TEQ_TRS_HEAD_USER (between)\n" +
        $"* TEQ_TRS_HEAD_USERCOSTCENTRE (between)\n" +
        $"* TEQ_TRS_HEAD_YEARWEEK (between)";

    /// <summary>
    /// The longest list here, with eighteen entries. FIN_TRS_HEAD_USER is given as equal, as are
    /// BROWSEREGIME, CODE, CURCODE, STATUS and INVNUMBER.
    /// </summary>
    private const string BrowseRegimeInpDateFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BROWSEREGIME (equal)\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_CURCODE (equal)\n" +
        $"* FIN_TRS_HEAD_DATE (between)\n" +
        $"* FIN_TRS_HEAD_INPDATE (between)\n" +
        $"* FIN_TRS_HEAD_MODIFIED (between)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_STATUS (equal)\n" +
        $"* FIN_TRS_HEAD_USER (equal)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_BASEVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_DIM2 (between)\n" +
        $"* FIN_TRS_LINE_DIM3 (between)\n" +
        $"* FIN_TRS_LINE_INVNUMBER (equal)\n" +
        $"* FIN_TRS_LINE_REPVALUESIGNED (between)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// Eight entries, combining BROWSEREGIME and CODE with LINE_MATCHSTATUS, all three as equal.
    /// </summary>
    private const string BrowseRegimeCodeMatchValueFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_BROWSEREGIME (equal)\n" +
        $"* FIN_TRS_HEAD_CODE (equal)\n" +
        $"* FIN_TRS_HEAD_NUMBER (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)\n" +
        $"* FIN_TRS_LINE_DIM1 (between)\n" +
        $"* FIN_TRS_LINE_MATCHSTATUS (equal)\n" +
        $"* FIN_TRS_LINE_VALUESIGNED (between)";

    /// <summary>
    /// Three entries: INPDATE, YEAR and YEARPERIOD, all between.
    /// </summary>
    private const string InpDateYearFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_TRS_HEAD_INPDATE (between)\n" +
        $"* FIN_TRS_HEAD_YEAR (between)\n" +
        $"* FIN_TRS_HEAD_YEARPERIOD (between)";

    /// <summary>
    /// Two entries, both equal, with a FIN_VAT_ prefix.
    /// </summary>
    private const string VatDeclYearStatusFilters =
        $"The following filters specified using SQL where-clauses are forwarded to Twinfield:\n" +
        $"* FIN_VAT_DECLYEAR (equal)\n" +
        $"* FIN_VAT_STATUSNAME (equal)";

    /// <summary>
    /// General ledger details virtual table.
    /// </summary>
    private const string GeneralLedgerDetailsV2 = "GeneralLedgerDetailsV2";

    /// <summary>
    /// General ledger details virtual table.
    /// </summary>
    private const string GeneralLedgerDetailsV3 = "GeneralLedgerDetailsV3";

    /// <summary>
    /// General ledger details virtual table.
    /// </summary>
    private const string
        GeneralLedgerDetailsV4 = "GeneralLedgerDetailsV4";

    /// <summary>
    /// Intercompany general ledger details virtual table.
    /// </summary>
    private const string
        GeneralLedgerIntercompanyV2 = "GeneralLedgerIntercompanyV2";

    /// <summary>
    /// General ledger total virtual table.
    /// </summary>
    private const string
        AnnualReportTotals = "AnnualReportTotals";

    /// <summary>
    /// General ledger total multicurrency virtual table.
    /// </summary>
    private const string
        AnnualReportTotalsMulticurrency = "AnnualReportTotalsMulticurrency";

    /// <summary>
    /// General ledger total YTD virtual table.
    /// </summary>
    private const string
        AnnualReportYtd = "AnnualReportYtd";

    /// <summary>
    /// Fiscal ledger total virtual table.
    /// </summary>
    private const string
        FiscalAnnualReportTotals = "FiscalAnnualReportTotals";

    /// <summary>
    /// Fiscal ledger total multicurrency virtual table.
    /// </summary>
    private const string
        FiscalAnnualReportTotalsMulticurrency = "FiscalAnnualReportTotalsMulticurrency";

    /// <summary>
    /// Fiscal ledger total YTD virtual table.
    /// </summary>
    private const string
        FiscalAnnualReportYtd = "FiscalAnnualReportYtd";

    /// <summary>
    /// Economic ledger total virtual table.
    /// </summary>
    private const string
        EconomicAnnualReportTotals = "EconomicAnnualReportTotals";

    /// <summary>
    /// Economic ledger total multicurrency virtual table.
    /// </summary>
    private const string
        EconomicAnnualReportTotalsMulticurrency = "EconomicAnnualReportTotalsMulticurrency";

    /// <summary>
    /// Economic ledger total YTD virtual table.
    /// </summary>
    private const string
        EconomicAnnualReportYtd = "EconomicAnnualReportYtd";

    /// <summary>
    /// Commercial ledger total virtual table.
    /// </summary>
    private const string
        CommercialAnnualReportTotals = "CommercialAnnualReportTotals";

    /// <summary>
    /// Commercial ledger total multicurrency virtual table.
    /// </summary>
    private const string
        CommercialAnnualReportTotalsMulticurrency = "CommercialAnnualReportTotalsMulticurrency";

    /// <summary>
    /// Commercial ledger total YTD virtual table.
    /// </summary>
    private const string
        CommercialAnnualReportYtd = "CommercialAnnualReportYtd";

    /// <summary>
    /// Asset transaction virtual table.
    /// </summary>
    private const string
        AssetTransactions = "AssetTransactions";

    /// <summary>
    /// Bank link details virtual table.
    /// </summary>
    private const string
        BankLinkDetails = "BankLinkDetails";

    /// <summary>
    /// Bank link details virtual table v 2.
    /// </summary>
    private const string
        BankLinkDetailsV2 = "BankLinkDetailsV2";

    /// <summary>
    /// Bank transaction virtual table.
    /// </summary>
    private const string
        BankTransactions = "BankTransactions";

    /// <summary>
    /// Cash transaction virtual table.
    /// </summary>
    private const string
        CashTransactions = "CashTransactions";

    /// <summary>
    /// Cost virtual table.
    /// </summary>
    private const string
        CostCenters = "CostCenters";

    /// <summary>
    /// Credit Management.
    /// </summary>
    private const string
        CreditManagement = "CreditManagement";

    /// <summary>
    /// Credit Management (browse 161) - open items.
    /// </summary>
    private const string
        CreditManagementOpenItems = "CreditManagementOpenItems";

    /// <summary>
    /// Unlike the table names around it, this constant and the next hold a descriptive sentence
    /// rather than a short identifier. The browse codes named in the text, 030_4 and 161, have the
    /// same values as BrowseCode030Part4 and BrowseCode161 above.
    /// </summary>
    private const string
        GeneralLedgerWithPaymentAndMatchingBrowse = "General ledger transaction lines together with their payment and matching information, in one call per company (browse code 030_4, released by Twinfield in November 2026). It answers what otherwise takes GeneralLedgerDetailsV3, CustomersV3, SuppliersV2 and TransactionsToBeMatched together.";

    /// <summary>
    /// A descriptive sentence rather than an identifier. The code it mentions has the same value as
    /// BrowseCode161.
    /// </summary>
    private const string
        OpenCustomerInvoicesCreditManagement = "Open invoices of customers for credit management, with due date, open amount and status (browse code 161). Twinfield lists the code only in its matrix of search criteria.";

    /// <summary>
    /// Customer virtual table.
    /// </summary>
    private const string
        Customers = "Customers";

    /// <summary>
    /// Customer virtual table.
    /// </summary>
    private const string
        CustomersV2 = "CustomersV2";

    /// <summary>
    /// Customer virtual table.
    /// </summary>
    private const string
        CustomersV3 = "CustomersV3";

    /// <summary>
    /// Customer transaction virtual table.
    /// </summary>
    private const string
        CustomerTransactions = "CustomerTransactions";

    /// <summary>
    /// Transaction lookup for docket invoices.
    /// </summary>
    private const string
        DocketInvoices = "DocketInvoices";

    /// <summary>
    /// Fixed assets virtual table.
    /// </summary>
    private const string
        FixedAssets = "FixedAssets";

    /// <summary>
    /// General ledger details virtual table.
    /// </summary>
    private const string
        GeneralLedgerDetails = "GeneralLedgerDetails";

    /// <summary>
    /// General ledger virtual table.
    /// </summary>
    private const string
        GeneralLedgerIntercompany = "GeneralLedgerIntercompany";

    /// <summary>
    /// General ledger transactions virtual table.
    /// </summary>
    private const string
        GeneralLedgerTransactions = "GeneralLedgerTransactions";

    /// <summary>
    /// Hierarchy access virtual table.
    /// </summary>
    private const string
        HierarchyAccess = "HierarchyAccess";

    /// <summary>
    /// Project transaction virtual table.
    /// </summary>
    private const string
        ProjectTransactions = "ProjectTransactions";

    /// <summary>
    /// Supplier virtual table.
    /// </summary>
    private const string
        Suppliers = "Suppliers";

    /// <summary>
    /// Supplier virtual table.
    /// </summary>
    private const string
        SuppliersV2 = "SuppliersV2";

    /// <summary>
    /// Supplier transaction virtual table.
    /// </summary>
    private const string
        SupplierTransactions = "SupplierTransactions";

    /// <summary>
    /// VAT return status virtual table.
    /// </summary>
    private const string
        VatReturnStatus = "VatReturnStatus";

    /// <summary>
    /// Transaction summary virtual table.
    /// </summary>
    private const string
        TransactionSummary = "TransactionSummary";

    /// <summary>
    /// Transactions to be matched virtual table.
    /// </summary>
    private const string
        TransactionsToBeMatched = "TransactionsToBeMatched";

    /// <summary>
    /// Time and expense billing details virtual table.
    /// </summary>
    private const string
        TimeAndExpensesBillingDetails = "TimeAndExpensesBillingDetails";

    /// <summary>
    /// (Billable) amounts worked aggregated by authoriser/customer/project/user in periods.
    /// </summary>
    private const string
        TimeAndExpensesBillingPerPeriod = "TimeAndExpensesBillingPerPeriod";

    /// <summary>
    /// (Billable) amounts worked aggregated by authoriser/customer/project/user in weeks.
    /// </summary>
    private const string
        TimeAndExpensesBillingPerWeek = "TimeAndExpensesBillingPerWeek";

    /// <summary>
    /// Time and expense details virtual table.
    /// </summary>
    private const string
        TimeAndExpensesDetails = "TimeAndExpensesDetails";

    /// <summary>
    /// Time and expense multi currency virtual table.
    /// </summary>
    private const string
        TimeAndExpensesMulticurrency = "TimeAndExpensesMulticurrency";

    /// <summary>
    /// (Worked/(Billed|NotBillable)) hours aggregated by authoriser/customer/project/user.
    /// </summary>
    private const string
        TimeAndExpensesTotals = "TimeAndExpensesTotals";

    /// <summary>
    /// (Worked/(Billed|NotBillable)) hours aggregated by authoriser/customer/project/user in periods.
    /// </summary>
    private const string
        TimeAndExpensesTotalsPerPeriod = "TimeAndExpensesTotalsPerPeriod";

    /// <summary>
    /// (Worked/(Billed|NotBillable)) hours aggregated by authoriser/customer/project/user in weeks.
    /// </summary>
    private const string
        TimeAndExpensesTotalsPerWeek = "TimeAndExpensesTotalsPerWeek";

    /// <summary>
    /// Transaction list virtual table.
    /// </summary>
    private const string
        TransactionList = "TransactionList";

    /// <summary>
    /// General ledger account mapping by hierarchy code virtual table.
    /// </summary>
    private const string
        GeneralLedgerAccountMappingByHierarchyCode = "GeneralLedgerAccountMappingByHierarchyCode";

    /// <summary>
    /// General ledger account mapping accounts by hierarchy code virtual table.
    /// </summary>
    private const string
        AccountMappingByHierarchyName = "GeneralLedgerAccountMappingAccountsByHierarchyCode";

    /// <summary>
    /// Declaration virtual table.
    /// </summary>
    private const string
        Declarations = "Declarations";

    /// <summary>
    /// Declaration by date virtual table.
    /// </summary>
    private const string
        DeclarationsByRange = "DeclarationsByRange";

    /// <summary>
    /// Declaration since modified virtual table.
    /// </summary>
    private const string
        DeclarationsSinceModified = "DeclarationsSinceModified";

    /// <summary>
    /// Declaration by year virtual table.
    /// </summary>
    private const string
        DeclarationsByYear = "DeclarationsByYear";

    /// <summary>
    /// Declaration by year since modified virtual table.
    /// </summary>
    private const string
        DeclarationsByYearSinceModified = "DeclarationsByYearSinceModified";

    /// <summary>
    /// ICT return as XBRL reporting by document ID virtual table.
    /// </summary>
    private const string
        IctReturnAsXbrlByDocumentId = "IctReturnAsXbrlByDocumentId";

    /// <summary>
    /// ICT return as XML reporting by document ID virtual table.
    /// </summary>
    private const string
        IctReturnAsXmlByDocumentId = "IctReturnAsXmlByDocumentId";

    /// <summary>
    /// Number of declarations virtual table.
    /// </summary>
    private const string
        NumberOfDeclarations = "NumberOfDeclarations";

    /// <summary>
    /// Tax group VAT return as XBRL reporting by document ID of the VAT return virtual table.
    /// </summary>
    private const string
        TaxGroupVatReturnAsXbrlByDocumentId = "TaxGroupVatReturnAsXbrlByDocumentId";

    /// <summary>
    /// Tax group VAT return as XML reporting by document ID of the VAT return virtual table.
    /// </summary>
    private const string
        TaxGroupVatReturnAsXmlByDocumentId = "TaxGroupVatReturnAsXmlByDocumentId";

    /// <summary>
    /// Tax group VAT return payment reference by document ID of the VAT return virtual table.
    /// </summary>
    private const string
        TaxGroupVatReturnPaymentReferenceByDocumentId = "TaxGroupVatReturnPaymentReferenceByDocumentId";

    /// <summary>
    /// VAT return as XBRL reporting by document ID of the VAT return virtual table.
    /// </summary>
    private const string
        VatReturnAsXbrlByDocumentId = "VatReturnAsXbrlByDocumentId";

    /// <summary>
    /// VAT return as XML reporting by document ID of the VAT return virtual table.
    /// </summary>
    private const string
        VatReturnAsXmlByDocumentId = "VatReturnAsXmlByDocumentId";

    /// <summary>
    /// VAT return payment reference by document ID of the VAT return virtual table.
    /// </summary>
    private const string
        VatReturnPaymentReferenceByDocumentId = "VatReturnPaymentReferenceByDocumentId";

    /// <summary>
    /// Company column name.
    /// </summary>
    private const string
        CompanyCode = "companyCode";

    /// <summary>
    /// Office column name.
    /// </summary>
    private const string
        OfficeColumn = "office";

    /// <summary>
    /// A readonly field can only be assigned in its declaration or in a constructor, so its value
    /// is fixed for the life of each instance. It starts as false until a constructor sets it.
    /// </summary>
    private readonly bool ReadOnlyFlag;

    /// <summary>
    /// Instance field, null until assigned, so each provider instance holds its own value.
    /// </summary>
    private PredefinedDomains PredefinedDomainsCache;

    /// <summary>
    /// Lowercase, while ProviderName is capitalised. An ordinal, case-sensitive comparison treats
    /// the two as different.
    /// </summary>
    private const string ServiceNameKey =
        "twinfield";

    /// <summary>
    /// Snake-case counterpart of CompanyCode, which is spelled companyCode. The two do not compare
    /// equal.
    /// </summary>
    private const string CompanyCodeColumn =
        "company_code";

    /// <summary>
    /// Static, so one value is shared by all provider instances in the process. It starts as null.
    /// </summary>
    private static PredefinedPackages PredefinedPackagesCache;

    /// <summary>
    /// An uppercase word; an ordinal comparison against lowercase off would not match.
    /// </summary>
    private const string OffValue =
        "OFF";

    /// <summary>
    /// The same local name as the last step of ProcessXmlResultPath, written without the tns
    /// prefix.
    /// </summary>
    private const string ProcessXmlResultName =
        "ProcessXmlDocumentResult";

    /// <summary>
    /// Held as a two-character string so the leading zero is kept, which an int would drop.
    /// </summary>
    private const string PeriodZero =
        "00";

    private const string FiftySixCode =
        "56";

    /// <summary>
    /// Together with LastYearValue below, a pair of four-digit strings. For digit strings of equal
    /// length, ordinal order matches numeric order, so 1900 sorts before 9999 either way.
    /// </summary>
    private const string FirstYearValue =
        "1900";

    private const string LastYearValue =
        "9999";

    /// <summary>
    /// Dotted field spelling. It pairs with the FIN_TRS_HEAD_BALANCEREGIMEPROMPT entries in the
    /// filter help texts.
    /// </summary>
    private const string FinTrsHeadBalanceRegimePromptField =
        "fin.trs.head.balanceregimeprompt";

    /// <summary>
    /// These three fields start as null. A HashSet&lt;string&gt; with the default comparer is
    /// case-sensitive, and its Add returns false when the value is already present.
    /// </summary>
    private string PrimaryText;
    private string SecondaryText;
    private HashSet<string> UniqueValues;

    /// <summary>
    /// All five flags start as false until assigned.
    /// </summary>
    private bool HasCompanies;
    private bool HasDimensions;
    private bool UseSoapCache;
    private bool IsDirty;
    private bool IsFirstCall;

    /// <summary>
    /// In seconds. Multiplying by MillisecondsPerSecond gives 30 × 1000 = 30000 milliseconds.
    /// </summary>
    private const int DefaultTimeoutSeconds = 30;

    /// <summary>
    /// The class declares two retry constants, this one at 10 and RetryCount at 8. They are
    /// separate values.
    /// </summary>
    private const int MaxRetries = 10;

    /// <summary>
    /// Static, so one gate is shared by every provider instance. It starts as null until assigned.
    /// </summary>
    private static NativeCallSemaphore
        NativeCallGate;

    /// <summary>
    /// Null until assigned, so it cannot be enumerated before then without a null check.
    /// </summary>
    private List<Company>
        CompanyList;

    /// <summary>
    /// Instance field, null until assigned, like PredefinedDomainsCache.
    /// </summary>
    private PredefinedQueryDefinitions
        PredefinedQueryCache;

    /// <summary>
    /// Fault codes kept as exact-case strings. Comparing with == is ordinal and case-sensitive.
    /// </summary>
    private const string SecurityFaultCode =
        "SecurityFault";

    private const string
        AccessDeniedCode =
        "AccessDenied";

    /// <summary>
    /// Ends with a dot so a type-group suffix can be appended. The prefix followed by "Shared"
    /// gives exactly the text of SharedNamespace.
    /// </summary>
    private const string
        WebServicesNamespacePrefix =
            "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.";

    private const string SharedNamespace =
      "http://schemas.datacontract.org/2004/07/Twinfield.WebServices.Shared";

    /// <summary>
    /// The namespace WCF's DataContractSerializer uses for the items of serialized collections of
    /// primitive types such as string arrays.
    /// </summary>
    private const string
        ArraysNamespace =
            "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

    /// <summary>
    /// Uppercase key; ordinal lookups would not match a lowercase spelling.
    /// </summary>
    private const string CodeKey =
        "CODE";

    private const string HeaderMarker =
        "<<<HEADER>>>";

    /// <summary>
    /// This source name and SqlSourceName share the draritix- prefix and differ only in the suffix.
    /// </summary>
    private const string CloudSourceName =
        "draritix-cloud";

    private const string SqlSourceName =
        "draritix-sql";

    private const int MaxSessionAttempts
         = 27;

    private const int MaxBatchSize
        = 370;

    /// <summary>
    /// MaxPageSize is 279, well above DefaultPageSize of 25.
    /// </summary>
    private const int MaxPageSize
        = 279;

    /// <summary>
    /// Both counters start at zero. In the default unchecked context, incrementing past
    /// int.MaxValue (2147483647) wraps to int.MinValue.
    /// </summary>
    private int RequestCount;

    private int ErrorCount;

    /// <summary>
    /// A double in seconds. Multiplying by MillisecondsPerSecond converts it: 1.5 × 1000d = 1500
    /// milliseconds.
    /// </summary>
    private double WaitSeconds;

    /// <summary>
    /// HTTP header names are case-insensitive by standard, and .NET header collections look them up
    /// without regard to case.
    /// </summary>
    private const string CloudflareRayHeader =
        "CF-RAY";

    /// <summary>
    /// Header values arrive as text, so a numeric rate-limit value must be parsed before it can be
    /// used in arithmetic.
    /// </summary>
    private const string RateLimitLimitHeader =
        "X-RateLimit-Limit";

    private const string RateLimitRemainingHeader =
        "X-RateLimit-Remaining";

    private const string RateLimitCreditedHeader =
        "X-RateLimit-Credited";

    /// <summary>
    /// The d suffix makes this a double, so dividing an integer by it keeps the fraction: 2500 /
    /// 1000d = 2.5, where integer division would give 2.
    /// </summary>
    private const double MillisecondsPerSecond =
        1000d;

    /// <summary>
    /// Name of the provider.
    /// </summary>
    internal const string
        ProviderName = "Twinfield";

    /// <summary>
    /// Subname of the provider used for transactions.
    /// </summary>
    private const string
        TransactionsGroup = "Transactions";

    /// <summary>
    /// Subname of the provider used for invoicing.
    /// </summary>
    private const string
        InvoicingGroup = "Invoicing";

    /// <summary>
    /// Subname of the provider used for masters.
    /// </summary>
    private const string MastersGroup = "Masters";

    /// <summary>
    /// Fixed text ending with a full stop, held as a compile-time constant.
    /// </summary>
    private const string DefaultDeletionReason = "Deleted through Draritix UniversalSQL.";

    /// <summary>
    /// Well below MaxPageSize.
    /// </summary>
    private const int DefaultPageSize = 25;

    private const int RetryCount = 8;

    /// <summary>
    /// A compile-time count, fixed at 4 for every instance.
    /// </summary>
    private const int ThreadCount = 4;

    /// <summary>
    /// An absolute XPath from the document root. It selects the root element only when that element
    /// is named dimension, and XML names are case-sensitive.
    /// </summary>
    private const string DimensionPath = "/dimension";

    /// <summary>
    /// Selects code children of a root dimension element. It returns an empty set when the root has
    /// another name.
    /// </summary>
    private const string DimensionCodePath = "/dimension/code";

    /// <summary>
    /// Selects status children of a root dimension element, in the same way as DimensionCodePath.
    /// </summary>
    private const string DimensionStatusPath = "/dimension/status";

    /// <summary>
    /// A long that starts at zero until assigned.
    /// </summary>
    private long LastRefreshTicks;
}
