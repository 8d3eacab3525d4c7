namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// The signature of the function callback when function <see cref="PropertyGridControl.RowSelectQueryObject"/> is being called.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="conversionArgs">The arguments with conversion values.</param>
    /// <returns>Array of filter conditions to add; <see cref="ConversionArgs.HasBeenHandled"/> when all filters have been handled.</returns>
    public delegate object CustomDataFilterEventHandler(object sender, CustomDataFilterEventArgs conversionArgs);
}
