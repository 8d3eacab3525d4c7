/*
 * Fills the explorer tree with five root nodes: articles, documents, projects, warehouses and VAT
 * codes. Each node has its own column projection and an async loader that runs its factory's
 * FetchMulti on a thread-pool task. Each node then gets the same five summary-control loaders,
 * keyed by entity type. The loaders read the form's owner and executionOptions members when they
 * run, not when they are registered.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data;

using Draritix.Producer.Windows.Forms;

using Draritix.Business.Data;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    /// A sample explorer form.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1063")]
    public partial class ExplorerForm : AdvancedForm, IDocumentManager
    {
        /// <summary>
        /// Empty constructor.
        /// </summary>
        /// <remarks>Required for the visual designer to work.</remarks>
        public ExplorerForm()
        {
            // Must run first: it creates treeView1, which every following statement uses.
            InitializeComponent();

            {
                // Each braced block has its own projection variable, so the name can be reused.
                // Each loader lambda captures only the projection from its own block. This one
                // limits article rows to id, code and description.
                QueryObject projection = new QueryObject(BusArticlesRFields.Id | BusArticlesRFields.Code | BusArticlesRFields.Description, true);

                // The loader is stored, not run here. Registering it does no database work until
                // the node asks for it.
                treeView1.Nodes.Add(new AdvancedTreeNode("Query artikelen", typeof(BusArticlesRCollection), async (NodeLoader loader) => {

                    // Task.Run keeps the blocking FetchMulti call off the UI thread. The same
                    // trailing arguments (false, 50, true) are passed by all five loaders.
                    var br = await System.Threading.Tasks.Task.Run(() => DataContext.Current.BusArticlesRFactory.FetchMulti(owner, executionOptions, projection, false, 50, true));
                    return (br);
                }));
            }

            {
                // Documents need more columns than the other lists: account period, date, status,
                // total including tax and currency.
                QueryObject projection = new QueryObject(BusDocumentsRFields.Id | BusDocumentsRFields.Description
                                                         | BusDocumentsRFields.Accountperiodcode
                                                         | BusDocumentsRFields.Documentdate
                                                         | BusDocumentsRFields.Documentstatuscode
                                                         | BusDocumentsRFields.Amounttotalincltax
                                                         | BusDocumentsRFields.Documentcurrencycode
                                                         , true);

                // The collection type passed here pairs the node with the BusDocumentsRCollection
                // its loader returns.
                treeView1.Nodes.Add(new AdvancedTreeNode("Query documenten", typeof(BusDocumentsRCollection), async (NodeLoader loader) => {

                    var br = await System.Threading.Tasks.Task.Run(() => DataContext.Current.BusDocumentsRFactory.FetchMulti(owner, executionOptions, projection, false, 50, true));
                    return (br);
                }));
            }

            {
                // Projects use the same id, code and description projection as articles.
                QueryObject projection = new QueryObject(BusProjectsRFields.Id | BusProjectsRFields.Code | BusProjectsRFields.Description
                                                         , true);

                treeView1.Nodes.Add(new AdvancedTreeNode("Query projecten", typeof(BusProjectsRCollection), async (NodeLoader loader) => {

                    // Same off-UI-thread fetch pattern, against the projects factory.
                    var br = await System.Threading.Tasks.Task.Run(() => DataContext.Current.BusProjectsRFactory.FetchMulti(owner, executionOptions, projection, false, 50, true));
                    return (br);
                }));
            }

            {
                QueryObject projection = new QueryObject(BusWarehousesRFields.Id | BusWarehousesRFields.Code | BusWarehousesRFields.Description
                                                         , true);

                // Warehouses follow the identical pattern, with their own factory and collection
                // type.
                treeView1.Nodes.Add(new AdvancedTreeNode("Query magazijnen", typeof(BusWarehousesRCollection), async (NodeLoader loader) => {

                    var br = await System.Threading.Tasks.Task.Run(() => DataContext.Current.BusWarehousesRFactory.FetchMulti(owner, executionOptions, projection, false, 50, true));
                    return (br);
                }));
            }

            {
                // VAT codes also fetch the sales percentage.
                QueryObject projection = new QueryObject(BusVatCodesRFields.Id | BusVatCodesRFields.Code | BusVatCodesRFields.Description
                                                              | BusVatCodesRFields.Percentsales
                                                         , true);

                treeView1.Nodes.Add(new AdvancedTreeNode("Query BTW-codes", typeof(BusVatCodesRCollection), async (NodeLoader loader) => {

                    // Like the other loaders, this one returns the factory's result as is, with no
                    // extra handling.
                    var br = await System.Threading.Tasks.Task.Run(() => DataContext.Current.BusVatCodesRFactory.FetchMulti(owner, executionOptions, projection, false, 50, true));
                    return (br);
                }));
            }

            // Runs only after all five nodes are added, so every root node gets all five summary
            // loaders. The node can then pick a summary control by the selected entity's type,
            // whichever query produced it. Each loader awaits Task.Yield before it builds its
            // control. Under the Windows Forms synchronization context, the control is still
            // created on the UI thread.
            foreach (var node in treeView1.Nodes)
            {
                ((AdvancedTreeNode)node).AddSummaryControlLoader((BusArticlesREntity entity) => async (NodeLoader loader) => { await System.Threading.Tasks.Task.Yield(); ArticleSummary summary = new ArticleSummary(); summary.SetDataSource(entity, null, null); return summary; }, typeof(BusArticlesREntity));
                ((AdvancedTreeNode)node).AddSummaryControlLoader((BusDocumentsREntity entity) => async (NodeLoader loader) => { await System.Threading.Tasks.Task.Yield(); DocumentSummary summary = new DocumentSummary(); summary.SetDataSource(entity, null, null); return summary; }, typeof(BusDocumentsREntity));
                ((AdvancedTreeNode)node).AddSummaryControlLoader((BusProjectsREntity entity) => async (NodeLoader loader) => { await System.Threading.Tasks.Task.Yield(); ProjectSummary summary = new ProjectSummary(); summary.SetDataSource(entity, null, null); return summary; }, typeof(BusProjectsREntity));
                ((AdvancedTreeNode)node).AddSummaryControlLoader((BusWarehousesREntity entity) => async (NodeLoader loader) => { await System.Threading.Tasks.Task.Yield(); WarehouseSummary summary = new WarehouseSummary(); summary.SetDataSource(entity, null, null); return summary; }, typeof(BusWarehousesREntity));
                ((AdvancedTreeNode)node).AddSummaryControlLoader((BusVatCodesREntity entity) => async (NodeLoader loader) => { await System.Threading.Tasks.Task.Yield(); VatCodeSummary summary = new VatCodeSummary(); summary.SetDataSource(entity, null, null); return summary; }, typeof(BusVatCodesREntity));
            }
        }
    }
}
