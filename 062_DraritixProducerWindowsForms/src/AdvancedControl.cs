using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The user control that the Producer's documents, lists, details and editors derive from (written from its
    /// callers; none asks more of it than a UserControl has).
    /// </summary>
    public class AdvancedControl : UserControl
    {
    }
}
