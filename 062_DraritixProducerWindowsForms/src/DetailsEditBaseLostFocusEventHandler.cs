namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class DetailsEditBaseLostFocusEventHandler.
    /// </summary>
    public delegate void DetailsEditBaseLostFocusEventHandler(object sender, DetailsEditBaseLostFocusEventArgs e);
}
