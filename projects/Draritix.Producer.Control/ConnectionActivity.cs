// 062's ribbon indicator of the activity on the connections (ConnectionActivityRibbonIndicator.cs, linked into this
// project: 062's project keeps it out, as nothing there creates it; the add-in's ribbon does) names two classes that no
// file declares, written here from its calls: the colour of each band of activity, and the launcher of the window with
// the full activity, which 062 keeps out (its graph is in no file), so launching it is refused and the indicator logs
// that, as it does any failure to open the window.
using System;
using System.Drawing;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    internal static class ConnectionActivityPalette
    {
        /// <summary>
        /// The colour of the indicator's dot for a band: grey when idle, green to red as the load nears the quota.
        /// </summary>
        internal static Color GetColorOfBand(ConnectionActivityBand band)
        {
            switch (band)
            {
                case ConnectionActivityBand.Light:
                    return Color.LightGreen;
                case ConnectionActivityBand.Sustained:
                    return Color.Green;
                case ConnectionActivityBand.Heavy:
                    return Color.Orange;
                case ConnectionActivityBand.Saturated:
                    return Color.Red;
                default:
                    return Color.Gray;
            }
        }
    }

    internal sealed class ActivityWindowLauncher : IDisposable
    {
        internal void Launch(GlobalState owner, ExecutionOptions executionOptions, ConnectionActivityTracker tracker, Icon icon)
        {
            throw new NotSupportedException("The window of the activity on the connections (062's ConnectionActivityForm) is not in the build.");
        }

        public void Dispose()
        {
        }
    }
}
