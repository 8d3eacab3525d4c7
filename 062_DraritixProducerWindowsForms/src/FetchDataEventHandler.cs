namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class FetchDataEventHandler.
    /// </summary>
    public delegate void FetchDataEventHandler(object sender, FetchDataEventArgs e);
}
