/*
 * Carries the clicked dashboard item to click handlers; the item is fixed at construction.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  public class DashboardItemClickEventArgs : EventArgs
  {
    public DashboardItemClickEventArgs(DashboardItem item)
    {
      Item = item;
    }

    public DashboardItem Item { get; private set; }
  }
}
