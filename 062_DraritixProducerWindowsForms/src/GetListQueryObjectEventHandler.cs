using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Gets called to extract the select query object for which rows will be shown in the list.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The actual arguments to the event.</param>
    /// <returns>Query object representing the <code>select</code> statement to use as data source.</returns>
    public delegate QueryObject GetListQueryObjectEventHandler(object sender, GetListQueryObjectEventArgs e);
}
