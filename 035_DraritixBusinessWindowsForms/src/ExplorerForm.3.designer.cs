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
        private async Task<NodeLoader> CreateHumanResourceManagementNode()
        {
            await Task.Yield();

            return
                new NodeLoader(
                    null,
                    DataContext.Current.Translations.bus_human_resource_management,
                    null,
                    null,
                    null,
                    async da => await GetHumanResourceManagementChildren(da),
                    true,
                    _ => ImageSets.HumanResourceManager,
                    null,
                    null,
                    AsyncControl.Empty,
                    null
                    );
        }
    }
}
