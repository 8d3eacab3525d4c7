using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    ///     Explorer for Draritix Business.
    /// </summary>
    public partial class ExplorerForm
    {
        /// <summary>
        /// The Edit menu's control, whose attachment of the application's clipboard the explorer hears; no file attaches one,
        /// so nothing raises it.
        /// </summary>
        private readonly EditMenuControl editMenuControl = new EditMenuControl();

        /// <summary>
        /// The dashboard's children, as the node builders of the explorer build them: one folder a Business view, listed by
        /// the view's list (its function, title, factory and query), whose rows are its children and whose details are the
        /// list of its rows. The utility's search goes over them.
        /// </summary>
        private Task<List<NodeLoader>> getDashboardAsync(NodeLoader dashboard)
        {
            var result = new List<NodeLoader>
            {
                CreateViewNodeLoader(new PartitionList()),
                CreateViewNodeLoader(new OrganizationList()),
                CreateViewNodeLoader(new PersonList()),
                CreateViewNodeLoader(new GlAccountList()),
                CreateViewNodeLoader(new GlJournalList()),
                CreateViewNodeLoader(new GlYearList()),
                CreateViewNodeLoader(new GlPeriodList()),
                CreateViewNodeLoader(new GlTransactionList()),
                CreateViewNodeLoader(new GlTransactionLineList()),
                CreateViewNodeLoader(new VatCodeList()),
                CreateViewNodeLoader(new CostCentreList()),
                CreateViewNodeLoader(new CostUnitList()),
                CreateViewNodeLoader(new ArticleList()),
                CreateViewNodeLoader(new WarehouseList()),
                CreateViewNodeLoader(new ProjectList()),
                CreateViewNodeLoader(new DocumentList())
            };

            Utility.Current.ExplorerNodes = result;

            return Task.FromResult(result);
        }

        /// <summary>
        /// The folder of a Business view: its rows are read once through the list's factory and query, each row a node
        /// titled by its label or else its natural key.
        /// </summary>
        private NodeLoader CreateViewNodeLoader(IListBase list)
        {
            return new NodeLoader(
                functionCode: list.FunctionCode,
                title: list.BaseTitle,
                getDataFunc: _ => Task.FromResult<IEnumerable>(list.Factory.FetchMulti(owner, executionOptions, list.DefaultQueryObject)),
                createChildNodeFunc: (_, row) => Task.FromResult(new NodeLoader(null, ((IEntity)row).Label ?? Convert.ToString(((IEntity)row).NK))),
                getDetailsControlFunc: async node =>
                {
                    list.SetDataSource((IEntityCollection)await node.GetData(owner, executionOptions));
                    return (Control)list;
                });
        }

        /// <summary>
        /// After the form is loaded: the dataset selector lists the partitions of the connection, each by its label, with
        /// the one selected chosen; without partitions it is hidden with its label.
        /// </summary>
        private void InitializeAfterLoad()
        {
            toolStripComboBoxDataset.Items.Clear();

            foreach (Partition partition in CacheManager.Current.PartitionInfo?.SelectMany(info => info.Partitions) ?? Enumerable.Empty<Partition>())
            {
                toolStripComboBoxDataset.Items.Add(partition);

                if (partition.GetIsSelected(owner, executionOptions))
                {
                    toolStripComboBoxDataset.SelectedItem = partition;
                }
            }

            toolStripComboBoxDataset.Visible = toolStripLabelDataset.Visible = toolStripComboBoxDataset.Items.Count > 0;
        }

        /// <summary>
        /// Before another node of the tree is selected, the search results shown over the content are hidden.
        /// </summary>
        private void beforeSelectEventHandler(object sender, TreeViewCancelEventArgs e)
        {
            gridFind.Visible = false;
        }

        /// <summary>
        /// The control of the Edit menu.
        /// </summary>
        private sealed class EditMenuControl
        {
            /// <summary>
            /// Raised when the application's clipboard is attached to the menu.
            /// </summary>
            public event EventHandler ApplicationClipboardAttached;
        }
    }
}
