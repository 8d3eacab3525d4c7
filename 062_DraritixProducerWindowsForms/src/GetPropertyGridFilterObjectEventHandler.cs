using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class GetPropertyGridFilterObjectEventHandler.
    /// </summary>
    public delegate FilterObject GetPropertyGridFilterObjectEventHandler(object sender, GetPropertyGridFilterObjectEventArgs e);
}
