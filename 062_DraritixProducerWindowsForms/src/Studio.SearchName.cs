using System.Windows.Forms;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio
    {
        /// <summary>
        /// The name of the object tree's node of a row of the list that the content pane shows: the lists show the children
        /// of the selected node, and CreateNode names an entity's node by its parent's name and its primary key.
        /// </summary>
        internal string ConstructSearchName(IEntity row)
        {
            TreeNode parent = treeView1.SelectedNode;

            return (parent == null ? string.Empty : parent.Name) + "/" + (row == null ? string.Empty : row.PK.ToString());
        }
    }
}
