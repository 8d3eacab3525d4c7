namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class DetailsEditBaseButtonClickedEventHandler.
    /// </summary>
    public delegate void DetailsEditBaseButtonClickedEventHandler(object sender, DetailsEditBaseButtonClickedEventArgs e);
}
