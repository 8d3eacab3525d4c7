using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    ///     Explorer for Draritix Business.
    /// </summary>
    public partial class ExplorerForm
    {
    }
}
