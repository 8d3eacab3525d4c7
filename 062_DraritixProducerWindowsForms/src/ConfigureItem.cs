namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// An item of the configure view model's list (ConfigureViewModel.Items). No file names its members.
    /// </summary>
    public class ConfigureItem
    {
    }
}
