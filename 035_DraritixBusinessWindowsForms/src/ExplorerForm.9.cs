/*
 * Builds the lists of node loaders that the explorer form works with, and shows a loader's details
 * list. Each list builder first yields, then awaits its loader methods one at a time and adds each
 * result, so a list's order matches the order of the calls. Three builders return a single loader
 * from g().
 */
using Draritix.Producer.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// Explorer form.
    /// </summary>
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {
        /// <summary>
        /// Shows the list held by the details control of the node loader.
        /// </summary>
        private async void ShowDetailsList(NodeLoader nodeLoader)
        {
            // The method is async void, so the caller resumes as soon as this await is pending and
            // cannot await its completion.
            Control detailsControl = await nodeLoader.GetDetailsControl();
            // The as cast gives null when the details control does not implement IListBase, and
            // that null is passed to A unchanged.
            A(detailsControl as IListBase);
        }

        private async Task<List<NodeLoader>> GetDefaultNodeLoaders()
        {
            // Yielding makes the method return an unfinished task to its caller before any loader
            // is created.
            await Task.Yield();

            List<NodeLoader> nodeLoaders = new List<NodeLoader>();

            // Loaders are awaited one after another, not concurrently; if one faults, the
            // exception ends the method and no list is returned.
            nodeLoaders.Add(await i());
            nodeLoaders.Add(await K());
            nodeLoaders.Add(await j());
            nodeLoaders.Add(await k());
            nodeLoaders.Add(await L());
            nodeLoaders.Add(await l());
            nodeLoaders.Add(await M());
            nodeLoaders.Add(await m());
            nodeLoaders.Add(await N());

            return nodeLoaders;
        }

        private async Task<List<NodeLoader>> GetBasicNodeLoaders()
        {
            await Task.Yield();

            List<NodeLoader> nodeLoaders = new List<NodeLoader>();

            nodeLoaders.Add(await g());

            return nodeLoaders;
        }

        private async Task<List<NodeLoader>> GetExtendedNodeLoaders()
        {
            await Task.Yield();

            List<NodeLoader> nodeLoaders = new List<NodeLoader>();

            nodeLoaders.Add(await g());
            // The extended set differs from the basic set only by adding the loader from I() after
            // the one from g().
            nodeLoaders.Add(await I());

            return nodeLoaders;
        }

        private async Task<List<NodeLoader>> GetBasicNodeLoadersForOverview()
        {
            await Task.Yield();

            List<NodeLoader> nodeLoaders = new List<NodeLoader>();

            nodeLoaders.Add(await g());

            return nodeLoaders;
        }

        private async Task<List<NodeLoader>> GetBasicNodeLoadersForDetails()
        {
            await Task.Yield();

            List<NodeLoader> nodeLoaders = new List<NodeLoader>();

            nodeLoaders.Add(await g());

            return nodeLoaders;
        }

        private async Task<List<NodeLoader>> GetAlternativeNodeLoaders()
        {
            await Task.Yield();

            List<NodeLoader> nodeLoaders = new List<NodeLoader>();

            // The alternative set holds a single loader from h() instead of g().
            nodeLoaders.Add(await h());

            return nodeLoaders;
        }
    }
}
