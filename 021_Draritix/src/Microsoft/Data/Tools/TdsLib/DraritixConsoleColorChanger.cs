namespace Microsoft.Data.Tools.TdsLib;

using System;

/// <summary>
/// Temporarily sets a Console foreground color, restoring the original color on dispose.
/// </summary>
public class DraritixConsoleColorChanger : IDisposable
{
  private readonly ConsoleColor  _currentForegroundColor;
  private          ConsoleColor? _currentBackgroundColor;

  /// <summary>
  /// Constructor performing the actual change in color.
  /// </summary>
  /// <param name="foregroundColor">Foreground color to set.</param>
  public DraritixConsoleColorChanger(ConsoleColor foregroundColor)
  {
    // Captures the color before any change so that Dispose can put it back.
    _currentForegroundColor = Console.ForegroundColor;

    if (foregroundColor != _currentForegroundColor)
    {
      Console.ForegroundColor = foregroundColor;
      // Stores the color that was set. It stays null when the requested color already matched.
      _currentBackgroundColor = foregroundColor;
    }    
  }

  public void Dispose()
  {
    if (_currentBackgroundColor != _currentForegroundColor)
    {
      Console.ForegroundColor = _currentForegroundColor;
    }
  }
}
