using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Gets called to extract the select query object for which rows will be shown in the main property gid.
    /// </summary>
    /// <param name="sender">The sender of the event.</param>
    /// <param name="e">The actual arguments to the event.</param>
    /// <returns>Query object representing the <code>select</code> statement to use as data source.</returns>
    public delegate QueryObject GetPropertyGridQueryObjectEventHandler(object sender, GetPropertyGridQueryObjectEventArgs e);
}
