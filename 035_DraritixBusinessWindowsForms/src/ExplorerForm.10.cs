/*
 * Builds the explorer's root node loaders asynchronously; the returned list holds only the loader
 * produced by CreateStartNodeLoaderAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Draritix.Business.Windows.Forms.Properties;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {
        private async Task<List<NodeLoader>> GetRootNodeLoadersAsync()
        {
            // Yielding first makes the method return to its caller before any loader is created,
            // with the rest running as a continuation.
            await Task.Yield();

            var result = new List<NodeLoader>();

            result.Add(await CreateStartNodeLoaderAsync());

            return result;
        }
    }
}
