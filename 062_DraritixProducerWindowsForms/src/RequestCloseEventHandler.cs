namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class RequestCloseEventHandler.
    /// </summary>
    public delegate void RequestCloseEventHandler(object sender, RequestCloseEventArgs e);
}
