namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IRequestCloseViewModel
    /// </summary>
    public interface IRequestCloseViewModel
    {
        /// <summary>
        /// Occurs when [request close].
        /// </summary>
        event RequestCloseEventHandler RequestClose;
    }
}
