namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Provides closing of a dialog.
    /// </summary>
    public interface IDialogService
    {
	/// <summary>
	/// Signals the dialog to close successfully. Should be called only once.
	///
	/// Results in returning 'true' from ShowDialog().
	/// </summary>
        void CloseSuccesful();

	/// <summary>
	/// Signals the dialog to close unsuccessfully. Should be called only once.
	///
	/// Results in returning 'false' from ShowDialog().
	/// </summary>
        void CloseUnsuccesful();
    }
}
