/*
 * Carries everything the setup-database card's partial reads. There are three counts, each paired
 * with the URL it links to (databases, data containers to repair, data containers run out). There
 * are also an animation flag, the list of steps, and the text, link, CSS class and tooltip of one
 * button. The constructor sets every value once; SetupDatabaseDashboardItem calls it with its own
 * arguments unchanged. Read-only properties expose the values.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models;

public class SetupDatabaseDashboardModel : DashboardCardContent
{
  /// <summary>
  /// Each count is kept as given, with no range check, and travels with its own URL.
  /// </summary>
  private readonly long _databaseCount;
  private readonly string? _databasesUrl;

  private readonly long _dataContainersToRepairCount;
  private readonly string? _dataContainersToRepairUrl;

  private readonly long _dataContainersRunOutCount;
  private readonly string? _dataContainersRunOutUrl;

  private readonly bool _showAnimation;
  /// <summary>
  /// Stores the array that was passed in, not a copy, so later changes to its elements or to the
  /// steps themselves show here.
  /// </summary>
  private readonly SetupDatabaseDashboardItemStep[] _steps;

  private readonly string? _buttonTitle;
  private readonly string? _buttonUrl;
  private readonly string? _buttonCssClassName;
  private readonly string? _buttonTooltip;

  public SetupDatabaseDashboardModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    long databaseCount,
    string? databasesUrl,

    long dataContainersToRepairCount,
    string? dataContainersToRepairUrl,

    long dataContainersRunOutCount,
    string? dataContainersRunOutUrl,

    bool showAnimation,
    SetupDatabaseDashboardItemStep[] steps,

    string? buttonTitle,
    string? buttonUrl,
    string? buttonCssClassName,
    string? buttonTooltip
  )
    : base(owner, executionOptions)
  {
    this._databaseCount              = databaseCount;
    this._databasesUrl               = databasesUrl;

    this._dataContainersToRepairCount = dataContainersToRepairCount;
    this._dataContainersToRepairUrl   = dataContainersToRepairUrl;

    this._dataContainersRunOutCount   = dataContainersRunOutCount;
    this._dataContainersRunOutUrl     = dataContainersRunOutUrl;

    this._showAnimation              = showAnimation;
    this._steps                       = steps;

    this._buttonTitle                = buttonTitle;
    this._buttonUrl                  = buttonUrl;
    this._buttonCssClassName         = buttonCssClassName;
    this._buttonTooltip              = buttonTooltip;
  }

  public long DatabaseCount => this._databaseCount;

  public string? DatabasesUrl => _databasesUrl;

  public long DataContainersToRepairCount => this._dataContainersToRepairCount;

  public string? DataContainersToRepairUrl => _dataContainersToRepairUrl;

  public long DataContainersRunOutCount => this._dataContainersRunOutCount;

  public string? DataContainersRunOutUrl => _dataContainersRunOutUrl;

  public bool ShowAnimation => _showAnimation;

  /// <summary>
  /// Returns the stored array itself, so a caller can replace or change its steps.
  /// </summary>
  public SetupDatabaseDashboardItemStep[] Steps => _steps;

  public string? ButtonTitle => _buttonTitle;

  public string? ButtonUrl => _buttonUrl;

  public string? ButtonCssClassName => _buttonCssClassName;

  public string? ButtonTooltip => _buttonTooltip;
}
