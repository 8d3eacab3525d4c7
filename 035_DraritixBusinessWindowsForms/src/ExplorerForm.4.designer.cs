using System.Threading.Tasks;
using Draritix.Business.Data;
using Draritix.Producer.Windows.Forms.Esp;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    ///     Explorer for Draritix Business.
    /// </summary>
    public partial class ExplorerForm : AdvancedForm
    {
        private async Task<NodeLoader> CreateInventoryNode()
        {
            await Task.Yield();

            return
                new NodeLoader(
                    null,
                    DataContext.Current.Translations.bus_inventory,
                    null,
                    null,
                    null,
                    async qa => await GetInventoryChildren(qa),
                    true,
                    _ => ImageSets.Inventory,
                    null,
                    null,
                    AsyncControl.Empty,
                    null
                    );
        }
    }
}
