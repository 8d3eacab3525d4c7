namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Summary of a financial period.
/// </summary>
public class FinancialPeriodSummary
{
  /// <summary>
  /// Stored as given, not built from year and period, so callers keep the three consistent.
  /// </summary>
  private readonly string _financialPeriod;

  private readonly string _year;

  private readonly string _period;

  private readonly string _journalCode;

  private readonly long _headerRowCount;

  private readonly long _lineRowCount;

  /// <summary>
  /// Constructor of a summary of a financial period.
  /// </summary>
  public FinancialPeriodSummary(string financialPeriod, string year, string period, string journalCode, long headerRowCount, long lineRowCount)
  {
    // No argument is checked: nulls and negative counts are kept as given.
    _financialPeriod = financialPeriod;
    _year = year;
    _period = period;
    _journalCode = journalCode;
    _headerRowCount = headerRowCount;
    _lineRowCount = lineRowCount;
  }

  /// <summary>
  /// Financial period as <code>{Year}/{Period}</code>.
  /// </summary>
  public string FinancialPeriod => _financialPeriod;

  /// <summary>
  /// Year of the period.
  /// </summary>
  public string Year => _year;

  /// <summary>
  /// Sub-period in the financial year.
  /// </summary>
  public string Period => _period;

  /// <summary>
  /// Journal code.
  /// </summary>
  public string JournalCode => _journalCode;

  /// <summary>
  /// Number of rows in account transaction header tables.
  /// </summary>
  public long HeaderRowCount => _headerRowCount;

  /// <summary>
  /// Number of rows in account transaction line tables.
  /// </summary>
  public long LineRowCount => _lineRowCount;
}
