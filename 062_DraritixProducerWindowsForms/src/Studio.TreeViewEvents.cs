/*
 * Handles the Studio tree view's events: selecting, expanding, collapsing and checking nodes,
 * keyboard and menu refresh, and building the right-click menu for the clicked node. Most handlers
 * read the DisplayCache kept in a node's Tag and the entity held in that cache's own Tag. The
 * first control in secundaryContentPanel carries a TreeNode in its Tag, and the click and expand
 * handlers compare that node with the clicked node to decide whether LoadTree runs.
 * checkedNodesList collects user-checked nodes whose entities share one type and is re-bound to
 * SelectedEntityList. expandedNodesList keeps a flag per node name for expand and collapse.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms;

using Draritix.Configuration;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Dialogs;
using Draritix.Producer.Windows.Forms.Properties;
using static Draritix.Producer.Windows.Forms.Plugin;
using Draritix.Windows.Forms;


using LocalIEntity = Draritix.Data.IEntity;

namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio : Control, IDocumentManager
    {

        #region Studio : Processen

        /// <summary>
        /// Returns true and hands back SelectedEntityList, bound to the checked nodes, when at
        /// least one node is checked. Otherwise it returns false.
        /// </summary>
        private bool NodeSelected(out Control contentControl)
        {
            // An out parameter must be assigned on every path, so it is set to null first; the
            // false path returns with that null.
            contentControl = null;

            if (checkedNodesList.Count > 0)
            {
                // Docking to Fill makes the list take up the whole area of whatever control later
                // hosts it.
                SelectedEntityList.Dock = System.Windows.Forms.DockStyle.Fill;

                SelectedEntityList.SetDataSource(
                    this,
                    checkedNodesList
                );

                contentControl = SelectedEntityList;

                return true;
            }

            return false;
        }

        #endregion

        #region Studio : Gebeurtenissen

        /// <summary>
        /// GEBEURTENIS : Studio : Processen.toolStripButtonRefresh.Click
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var selectedNode = treeView1.SelectedNode;
                // The name is kept apart from the node because ExpandNodes and
                // NavigateToCurrentNode take a name, not a node.
                var selectedNodeName = treeView1.SelectedNode.Name;

                // Layout stays suspended while the node is reloaded, expanded and reselected.
                // ResumeLayout(false) then resumes it without forcing an immediate layout pass.
                this.SuspendLayout();
                // Each stage is written to the trace with the node name appended directly, with no
                // separator.
                Trace.WriteLine(String.Concat("Opdrachten controle", selectedNodeName));
                // The order matters: contents are refreshed first, then nodes are expanded by
                // name, and only then is the node looked up again by name and selected.
                RefreshContents(selectedNode);
                Trace.WriteLine(String.Concat("Opties herladen", selectedNodeName));
                ExpandNodes(selectedNode.Name);
                Trace.WriteLine(String.Concat("Selecteren", selectedNodeName));
                NavigateToCurrentNode(selectedNodeName);
                Trace.WriteLine(String.Concat(
                    "Selecteerd zichtbaar", selectedNodeName));
                this.ResumeLayout(false);
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// EVENT : Studio : Process.auditToolStripMenuItem.Click
        /// </summary>
        private void auditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeView1.SelectedNode;

                // The menu item for this handler is only added for nodes whose DisplayCache holds
                // a LocalIEntity, so the 'as' cast yields that entity.
                LocalIEntity instance = ((DisplayCache)selectedNode.Tag).Tag as LocalIEntity;

                // The first control in the secondary panel is taken to be a property grid. Its
                // Factory and GetFunction() result are handed to the audit form together with the
                // entity.
                var pgb = (IPropertyGridBase)secundaryContentPanel.Controls[0];

                AuditForm form = new AuditForm();
                
                form.SetDataSource(
                    instance, 
                    pgb.Factory, 
                    pgb.GetFunction(),
                    false,
                    false,
                    false,
                    false,
                    false);

                // Show opens the form modelessly, so the Studio stays usable while the audit form
                // is open.
                form.Show();
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// EVENT : Studio : Processen.toolStripButtonOptiesKopieren.Click
        /// </summary>
        private void copyApplicationToolstripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                TreeNode selectedNode = treeView1.SelectedNode;

                // This item is only added to the context menu of nodes holding a
                // FenladexApplicationsVEntity, so the selected node is an application node.
                CopyApplication(
                    selectedNode
                );
            }
            catch (Exception eX)
            {
                UtilityBase.Current.HandleUnexpectedException(eX);
            }
        }

        /// <summary>
        /// EVENT : Studio : Processen.toolStripMenuItemBestand_Exit.Click
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // FindForm returns null when the control is not hosted on a form, and in that case
                // nothing is closed.
                Form parentForm = this.FindForm();

                if (parentForm != null)
                {
                    parentForm.Close();
                }
            }
            catch (Exception eX)
            {
                UtilityBase.Current.HandleUnexpectedException(eX);
            }
        }
        /// <summary>
        /// EVENT : Processen.treeView1.KeyPress
        /// </summary>
        private void treeView1_KeyPress(Object sender, KeyPressEventArgs e)
        {
            try
            {
                // The typed character is cast to Keys, so Enter's carriage return (code 13)
                // matches Keys.Return (also 13).
                switch ((Keys)e.KeyChar)
                {
                    case Keys.Return:
                        if (treeView1.SelectedNode != null)
                        {
                            GoToNodeDefinition();
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// EVENT : treeView1_KeyDown
        /// Omschrijving : Controle of er op een pijltje omhoog/omlaag is gedrukt
        /// Zo ja dan kan worden bepaald dat de geselecteerde node via toets
        /// is gekozen
        /// </summary>
        private void treeView1_KeyDown(Object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Left:
                    case Keys.Right:
                        // Only the arrow keys set keyNavigated; this handler never clears it
                        // again.
                        keyNavigated = true;
                        break;

                    // F5 runs the same refresh sequence as the Refresh menu item. With no node
                    // selected, every root node is refreshed and expanded instead, and nothing is
                    // reselected.
                    case Keys.F5:
                        this.SuspendLayout();
                        // Testen of node is geselecteerd!
                        if (treeView1.SelectedNode != null)
                        {
                            var selectedNodeName = treeView1.SelectedNode.Name;
                            var refreshingNode = treeView1.SelectedNode;

                            RefreshContents(refreshingNode);
                            ExpandNodes(refreshingNode.Name);
                            NavigateToCurrentNode(selectedNodeName);
                        }

                        else
                        {
                            // Only the root nodes in treeView1.Nodes are visited here;
                            // RefreshContents and ExpandNodes receive each root.
                            foreach (TreeNode node in treeView1.Nodes)
                            {
                                RefreshContents(node);
                                ExpandNodes(node.Name);
                            }
                        }
                        this.ResumeLayout(false);
                        break;
                }
            }
            catch (Exception eX)
            {
                UtilityBase.Current.HandleUnexpectedException(eX);
            }
        }

        /// <summary>
        /// EVENT : Processen.treeView1.NodeMouseClick
        /// Omschrijving : Tonen context menu
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Nodes with a null Tag are ignored completely, so they neither load nor get a
                // context menu.
                if (e.Node.Tag != null)
                {
                    // True only when the sender is the boxed value TreeViewAction.ByMouse, which
                    // is what treeView1_AfterExpand passes. A real mouse click passes the tree
                    // view as sender, so for a real click this is false.
                    bool openChildNode =
                        sender != null &&
                        sender is TreeViewAction &&
                        (TreeViewAction)sender == TreeViewAction.ByMouse;

                    // LoadTree runs when the call comes from AfterExpand, or when the panel is
                    // empty or its first control has no Tag. With && binding tighter than ||, it
                    // also runs when the panel's node differs by Name from the clicked node (or
                    // the clicked node still shows the loading placeholder) and the clicked node
                    // is tagged with the "Schema opties" string, holds an entity, or has a first
                    // child other than the selected node. Example: the panel shows node A and the
                    // user clicks entity node B; the names differ and B holds an entity, so B is
                    // loaded.
                    if (openChildNode
                        ||
                        secundaryContentPanel.Controls == null
                        ||
                        (secundaryContentPanel.Controls != null
                         && (secundaryContentPanel.Controls.Count == 0
                             || (secundaryContentPanel.Controls.Count > 0
                                 && (secundaryContentPanel.Controls[0] == null
                                     || (secundaryContentPanel.Controls[0] != null
                                         && (secundaryContentPanel.Controls[0].Tag == null
                                             || (secundaryContentPanel.Controls[0].Tag != null
                                                 && (((TreeNode)secundaryContentPanel.Controls[0].Tag).Name != e.Node.Name
                                                     || e.Node.Nodes.Count > 0
                                                     && e.Node.Nodes[0].Text == DataContext.Current.Translations.fenladex_studio_loading)
                                                 && (e.Node.Tag is string && String.Equals((string)e.Node.Tag, "Schema opties")
                                                     || ((DisplayCache)e.Node.Tag).Tag is LocalIEntity
                                                     || e.Node.Nodes.Count > 0
                                                     && e.Node.Nodes[0].Name != treeView1.SelectedNode.Name)))))))))
                    {
                        if (e.Node.Nodes.Count == 1
                            && e.Node.Nodes[0].Tag == null
                            && (e.Node.Tag is string && String.Equals((string)e.Node.Tag, "Schema opties")
                                || ((DisplayCache)e.Node.Tag).IsLoaded == false))
                        {
                            LoadTree(e.Node, true); // Nieuwe node vullen
                        }
                        else
                        {
                            LoadTree(e.Node, true); // Nieuwe node vullen
                        }
                    }

                    // In geval van rechter mouse klik (toon context menu)
                    if (e.Button == MouseButtons.Right)
                    {
                        // Bij het rechtsklikken moet de rechter knop de node kunnen selecteren.
                        // Anders treedt de fout op dat de "verkeerde" node geselecteerd wordt.

                        treeView1.SelectedNode = e.Node;

                        // Controle of de selectedNode het object kent
                        if (e.Node.Tag is DisplayCache && ((DisplayCache)e.Node.Tag).Tag is LocalIEntity)
                        {
                            // One contextMenuStrip is shared by all nodes, so it is cleared and
                            // rebuilt for the node that was right-clicked.
                            contextMenuStrip.Items.Clear();

                            // Add(text, image, handler) creates a menu item wired to the given
                            // click handler.
                            contextMenuStrip.Items.Add(
                                DataContext.Current.Translations.fenladex_refresh,
                                Resources.Refresh,
                                refreshToolStripMenuItem_Click);

                            contextMenuStrip.Items.Add(
                                DataContext.Current.Translations.fenladex_audit,
                                Resources.agent,
                                auditToolStripMenuItem_Click);

                            // Acties voor een applicatie
                            if (((DisplayCache)e.Node.Tag).Tag is FenladexApplicationsVEntity)
                            {
                                // The SQL loader entry starts without sub-items of its own; what
                                // appears under it is left to
                                // sqlLoaderToolStripButton_DropDownOpening when it opens.
                                ToolStripMenuItem sqlLoaderToolStripMenuItem = new ToolStripMenuItem(
                                    DataContext.Current.Translations.fenladex_sqlloader,
                                    Resources.sql_loader_32);

                                sqlLoaderToolStripMenuItem.DropDownOpening +=
                                    sqlLoaderToolStripButton_DropDownOpening;

                                contextMenuStrip.Items.Add(sqlLoaderToolStripMenuItem);

                                contextMenuStrip.Items.Add(
                                    DataContext.Current.Translations.fenladex_copy_ellipsis,
                                    Resources.copy_16,
                                    copyApplicationToolstripMenuItem_Click);
                            }

                            // The glossary export entry is added with no image.
                            if (((DisplayCache)e.Node.Tag).Tag is FenladexGlossariesVEntity)
                            {
                                contextMenuStrip.Items.Add(
                                    DataContext.Current.Translations.fenladex_export,
                                    null,
                                    glossaryExportToolStripMenuItem_Click);
                            }
                        }
                        // Controle of de selectedNode het object niet kent (refreshen)
                        else
                        {
                            // Nodes without an entity behind them only get Refresh.
                            contextMenuStrip.Items.Clear();

                            contextMenuStrip.Items.Add(
                                DataContext.Current.Translations.fenladex_refresh,
                                Resources.Refresh,
                                refreshToolStripMenuItem_Click);
                        }

                        // Attaching the rebuilt strip to the node lets the tree view show it for
                        // this node.
                        e.Node.ContextMenuStrip = contextMenuStrip;
                    }
                }
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        /// <summary>
        /// Only nodes that stand for something can be selected: the "loading" placeholder of a folder not yet
        /// expanded carries no display cache.
        /// </summary>
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // The null-conditional also cancels when there is no node. A node tagged with a
            // string, such as "Schema opties", cannot be selected either.
            e.Cancel = !(e.Node?.Tag is DisplayCache);
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // BeforeSelect lets only nodes tagged with a DisplayCache become selected, so this
                // cast sees such a node.
                var displayCache = (DisplayCache)e.Node.Tag;
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                // With a non-null Controls collection, this returns early only when the panel has
                // a first control whose Tag is a TreeNode with the same Name as the expanded node.
                // An empty panel, a first control without a Tag, or a panel showing another node
                // all go on to the simulated click.
                if (secundaryContentPanel.Controls != null
                    && (secundaryContentPanel.Controls == null
                        || secundaryContentPanel.Controls.Count != 0
                        && (secundaryContentPanel.Controls.Count <= 0
                            || secundaryContentPanel.Controls[0] != null
                            && (secundaryContentPanel.Controls[0] == null
                                || secundaryContentPanel.Controls[0].Tag != null
                                && (secundaryContentPanel.Controls[0].Tag == null
                                    || ((TreeNode)secundaryContentPanel.Controls[0].Tag).Name == e.Node.Name))))
                )
                {
                    return;
                }

                // The node is selected first, then NodeMouseClick gets ByMouse as sender so
                // openChildNode forces LoadTree. Because the button is Left, no context menu is
                // built.
                treeView1.SelectedNode = e.Node;
                this.treeView1_NodeMouseClick(
                    TreeViewAction.ByMouse,
                    new TreeNodeMouseClickEventArgs(
                        e.Node, MouseButtons.Left, 1, 0, 0));
            }

            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }
        }

        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // Only events whose Action is Expand are recorded; other expansions leave
                // expandedNodesList unchanged.
                if (e.Action == TreeViewAction.Expand)
                {
                    // The first expansion of a name adds the pair with 0; any later expansion sets
                    // 1, and collapsing sets 0 again. Example: expand X gives (X,0), collapse
                    // leaves (X,0), and expanding again gives (X,1).
                    int hetNodeIndex = TreeViewListFind(expandedNodesList, "Name", e.Node.Name);
                    if (hetNodeIndex < 0)
                    {
                        expandedNodesList.Add(new KeyValuePair<TreeNode, int>(e.Node, 0));
                    }
                    else
                    {
                        // KeyValuePair is immutable, so the entry is replaced with a new pair that
                        // keeps the stored node.
                        expandedNodesList[hetNodeIndex] = new KeyValuePair<TreeNode, int>(expandedNodesList[hetNodeIndex].Key, 1);
                    }
                }
            }
            catch (Exception eX)
            {
                UtilityBase.Current.HandleUnexpectedException(eX);
            }
        }

        /// <summary>
        /// A linear search that compares node names. "Name" is the only property handled, so any
        /// other name, or no match, returns -1. searchValue is cast to string, so it must be a
        /// string.
        /// </summary>
        private int TreeViewListFind(List<KeyValuePair<TreeNode, int>> treeViewList, string propertyNameTvw, object searchValue)
        {
            // Locate the index of the node that contains the provided value.
            foreach (KeyValuePair<TreeNode, int> kvp in treeViewList)
            {
                switch (propertyNameTvw)
                {
                    case "Name":
                        {
                            if (kvp.Key.Name == (string)searchValue)
                            {
                                // IndexOf compares whole pairs by value, so it returns the index
                                // of the first pair equal to the matching one.
                                return treeViewList.IndexOf(kvp);
                            }
                        }
                        break;

                }
            }

            // nothing found
            return -1;
        }

        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (e.Action == TreeViewAction.Collapse)
                {
                    int hetNodeIndex = TreeViewListFind(expandedNodesList, "Name", e.Node.Name);
                    if (hetNodeIndex >= 0)
                    {
                        // An unknown name is left alone on collapse; only names already recorded
                        // by BeforeExpand are reset to 0.
                        expandedNodesList[hetNodeIndex] = new KeyValuePair<TreeNode, int>(expandedNodesList[hetNodeIndex].Key, 0);
                    }
                }
            }
            catch (Exception eX)
            {
                UtilityBase.Current.HandleUnexpectedException(eX);
            }
        }

        /// <summary>
        /// Recursively sets Checked on every descendant, not just on direct children.
        /// </summary>
        private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (TreeNode node in treeNode.Nodes)
            {
                // Setting Checked from code raises AfterCheck with TreeViewAction.Unknown, which
                // treeView1_AfterCheck ignores. Descendants checked this way are therefore never
                // added to checkedNodesList.
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    // If the current node has child nodes, call the CheckAllChildNodes method recursively.
                    CheckAllChildNodes(node, nodeChecked);
                }
            }
        }

        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only checks made by the user are handled.
            if (e.Action != TreeViewAction.Unknown)
            {
                if (e.Node.Checked)
                {
                    // A node is added only if it is not already in the list and its entity has the
                    // same runtime type as the first checked node's entity. Example: with an
                    // application node checked first, checking a glossary node shows the message;
                    // that node stays checked on screen but is not added to the list.
                    if (!checkedNodesList.Contains(e.Node)
                        && (checkedNodesList.Count == 0 || checkedNodesList.Count > 0 &&
                            e.Node.Tag is DisplayCache && checkedNodesList[0].Tag is DisplayCache &&
                            ((DisplayCache)e.Node.Tag).Tag.GetType() ==
                            ((DisplayCache)checkedNodesList[0].Tag).Tag.GetType()))
                    {
                        checkedNodesList.Add(e.Node);
                    }
                    else
                    {
                        var nodesOfSameTypeOnlyDialog = MessageBox.Show(
                                DataContext.Current.Translations.fenladex_select_nodes_of_same_type,
                                DataContext.Current.Translations.fenladex_select_multiple_objects_of_same_type,
                                MessageBoxButtons.OK
                            );
                    }

                }
                else
                {
                    // IndexOf gives -1 for a node that was never added, such as one rejected
                    // above, so nothing is removed for it.
                    var checkedNodeIndex = checkedNodesList.IndexOf(e.Node);
                    if (checkedNodeIndex >= 0)
                    {
                        checkedNodesList.RemoveAt(checkedNodeIndex);
                    }
                    // A node whose Tag is not a DisplayCache yields null here and is skipped.
                    var displayCache = e.Node.Tag as DisplayCache;

                    if (displayCache != null && displayCache.Tag is LocalIEntity)
                    {
                        // The cached content control is dropped before WorkProcedureContents is
                        // called for the node.
                        displayCache.ContentControl = null;
                        WorkProcedureContents(e.Node);
                    }
                }

                // The list is re-bound after every user check change, including changes that were
                // rejected.
                this.SelectedEntityList.SetDataSource(
                    this,
                    checkedNodesList
                );
            }
        }

        #endregion

        #region Parameters and Return Values

        /// <summary>
        /// Read-only access to the status strip (statusStripSCP).
        /// </summary>
        public StatusStrip StatusStrip
        {
            get { return statusStripSCP; }
        }

        #endregion
    }
}
