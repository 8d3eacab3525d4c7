namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// The event handler for custom buttons.
	/// </summary>
	/// <param name="sender">The sender of the event.</param>
	/// <param name="e">The actual arguments to the event.</param>
	public delegate void CustomButtonClickEventHandler(object sender, CustomButtonClickEventArgs e);
}
