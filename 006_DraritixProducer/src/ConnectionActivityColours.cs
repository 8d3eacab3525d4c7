namespace Draritix.Producer;

using Draritix.Basics;

/// <summary>
/// Colours used when rendering connection activity.
/// Defines colours for activity bands of different intensity.
/// </summary>
/// <creation-version>2019-08-01</creation-version>
public static class ConnectionActivityColours
{
    /// <summary>
    /// The fetching-ahead colour varies with the theme; the dark variant is lighter so it stays
    /// visible on a dark background.
    /// </summary>
    public static (byte red, byte green, byte blue) GetColourOfFetchingAhead(bool isDark)
    {
        return isDark
            ? ((byte)126, (byte)178, (byte)222)
            : ((byte)70, (byte)130, (byte)180);
    }

    public static (byte red, byte green, byte blue) GetColourOfBand(ConnectionActivityBand band, bool isDark)
    {
        // Only the Blocked band depends on the theme; every other band uses one colour for both
        // themes.
        switch (band)
        {
            case ConnectionActivityBand.Idle:
                return (34, 139, 34);
            case ConnectionActivityBand.Light:
                return (255, 215, 0);
            case ConnectionActivityBand.Sustained:
                return (255, 140, 0);
            case ConnectionActivityBand.Heavy:
                return (178, 34, 34);
            case ConnectionActivityBand.Saturated:
                return isDark
                    ? ((byte)96, (byte)96, (byte)96)   // Dark: Dark Grey
                    : ((byte)0, (byte)0, (byte)0);     // Light: Black
            // Any band value not listed falls back to the Relaxed colour rather than failing.
            default:
                return (34, 139, 34); // fallback: green
        }
    }
}
