namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class DashboardItemClickEventHandler.
    /// </summary>
    public delegate void DashboardItemClickEventHandler(object sender, DashboardItemClickEventArgs e);
}
