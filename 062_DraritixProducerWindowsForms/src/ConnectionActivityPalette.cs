using System.Drawing;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The colours of the bands of activity on the connections, from idle (grey) through light and sustained (greens) to
/// heavy (orange) and saturated (red), as the activity indicators and graph draw them.
/// </summary>
public static class ConnectionActivityPalette
{
  public static Color GetColorOfBand(ConnectionActivityBand band)
  {
    switch (band)
    {
      case ConnectionActivityBand.Light:
        return Color.FromArgb(0x8B, 0xC3, 0x4A);

      case ConnectionActivityBand.Sustained:
        return Color.FromArgb(0x43, 0xA0, 0x47);

      case ConnectionActivityBand.Heavy:
        return Color.FromArgb(0xFB, 0x8C, 0x00);

      case ConnectionActivityBand.Saturated:
        return Color.FromArgb(0xE5, 0x39, 0x35);

      default:
        return Color.FromArgb(0xBD, 0xBD, 0xBD);
    }
  }

  /// <summary>
  /// The colour of the share of fetching ahead (pre-emptive loading) in the activity window.
  /// </summary>
  public static Color GetColorOfFetchingAhead()
  {
    return Color.FromArgb(0x42, 0xA5, 0xF5);
  }
}
