namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    ///     Helpers for Draritix explorers.
    /// </summary>
    public partial class ExplorerForm
    {
    }
}
