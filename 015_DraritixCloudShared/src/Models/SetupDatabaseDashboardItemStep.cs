/*
 * One step on the setup-database card: a title, link, CSS class, enabled flag, optional checked
 * state and tooltip. Everything but the tooltip can be changed after construction. Because the
 * steps array holds references, such changes show on any SetupDatabaseDashboardModel holding this
 * step.
 */
namespace Draritix.Cloud.Shared.Models;

public class SetupDatabaseDashboardItemStep
{
  private readonly string? _tooltip;
  private string? _title;
  private string? _url;
  private string? _cssClassName;
  private bool _isEnabled;
  /// <summary>
  /// Three states: true, false, or null when no checked state is given.
  /// </summary>
  private bool? _isChecked;

  public SetupDatabaseDashboardItemStep(string? title, string? url, string? cssClassName, bool isEnabled, bool? isChecked, string? tooltip)
  {
    Title        = title;
    Url          = url;
    CssClassName = cssClassName;
    IsEnabled    = isEnabled;
    IsChecked    = isChecked;
    _tooltip     = tooltip;
  }

  public string? Title
  {
    get => _title;

    set => _title = value;
  }

  public string? Url
  {
    get => _url;

    set => _url = value;
  }

  public string? CssClassName
  {
    get => _cssClassName;

    set => _cssClassName = value;
  }

  public bool IsEnabled
  {
    get => _isEnabled;

    set => _isEnabled = value;
  }

  public bool? IsChecked
  {
    get => _isChecked;

    set => _isChecked = value;
  }

  public string? Tooltip => _tooltip;
}
