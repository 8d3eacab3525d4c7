/*
 * Builds the General Ledger node of the explorer, titled from the translations, with the ledger
 * image and an empty control, whose children GetGeneralLedgerChildren supplies.
 */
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
        private async Task<NodeLoader> CreateGeneralLedgerNode()
        {
            // Yielding first makes the method return to its caller before the node is built; the
            // rest runs as a continuation.
            await Task.Yield();

            return
                new NodeLoader(
                    null,
                    DataContext.Current.Translations.bus_general_ledger,
                    null,
                    null,
                    null,
                    async ia => await GetGeneralLedgerChildren(ia),
                    true,
                    _ => ImageSets.GeneralLedger,
                    null,
                    null,
                    AsyncControl.Empty,
                    null
                    );
        }
    }
}
