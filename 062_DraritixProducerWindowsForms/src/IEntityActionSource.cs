using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Services that can be used to customize the context menu for the services shown in the per entity object.
    /// </summary>
    public interface IEntityActionSource
    {
        /// <summary>
        /// Sets the data source entity.
        /// </summary>
        void SetDataSourceEntity(IEntity entity);

        /// <summary>
        /// Create the entity action context menu.
        /// </summary>
        /// <param name="owner">State wherein this function executes.</param>
        /// <param name="executionOptions">Options to alter the function execution.</param>
        /// <param name="parentWindow">Form wherein the menu is to be shown.</param>
        ContextMenuStrip CreateEntityActionContextMenu(GlobalState owner, ExecutionOptions executionOptions, IWin32Window parentWindow);
    }
}
