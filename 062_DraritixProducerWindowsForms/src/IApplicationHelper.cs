namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface IApplicationHelper
    /// Provides application functions.
    /// </summary>
    public interface IApplicationHelper
    {
	/// <summary>
	/// Shows the configured connect window.
	/// </summary>
	void ShowConnectionStringWindow(PlatformItem platformItem, ConnectionItem connectionItem);
    }
}
