using System.Collections.Concurrent;
using System.Timers;

namespace Draritix.Basics;

/// <summary>
/// Gives RGB tuples for activity levels, with separate variants where the light and dark themes
/// need different contrast.
/// </summary>
public static class ConnectionActivityColours
{
  /// <summary>
  /// Retrieves the colour to render for background fetching ahead.
  /// </summary>
  /// <param name="isDark">Whether a dark theme is used.</param>
  /// <returns>Colour</returns>
  public static (byte r, byte g, byte b) GetColourOfFetchingAhead(bool isDark)
  {
    if (!isDark)
    {
      // SteelBlue
      return new(
        70, 130, 180
      );
    }
    else
    {
      // A lighter blue than the light-theme SteelBlue, so it stands out on a dark background.
      return new(
        126, 178, 222
      );
    }
  }

  /// <summary>
  /// Retrieves the colour to render for a band.
  /// </summary>
  /// <param name="band">Band.</param>
  /// <param name="isDark">Whether a dark theme is used.</param>
  /// <returns>Colour.</returns>
  public static (byte r, byte g, byte b) GetColourOfBand(ConnectionActivityBand band, bool isDark)
  {
    // Only the saturated band changes with the theme. The other bands use one colour for both
    // themes.
    switch (band)
    {
      // Yellow
      case ConnectionActivityBand.Light:
        return new(
          255, 215, 0
        );
      // Orange
      case ConnectionActivityBand.Sustained:
        return new(
          255, 140, 0
        );
      // Red
      case ConnectionActivityBand.Heavy:
        return new(
          178, 34, 34
        );
      // Black or grey
      case ConnectionActivityBand.Saturated:
        // Black would not be visible on a dark theme, so grey is used there instead.
        if (!isDark)
        {
          return new(
            0, 0, 0
          );
        }
        else
        {
          return new(
            96, 96, 96
          );
        }
      // ForestGreen
      default:
        // Any band not listed above, including values outside the named ones, is shown green.
        return new(
          34, 139, 34
        );
    }
  }
}
