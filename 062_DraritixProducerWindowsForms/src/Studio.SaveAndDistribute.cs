/*
 * Saves, reverts and exports the entities held in the Studio tree view's nodes, then rebuilds the
 * tree so the user lands back on the same node. Pending changes sit in toSaveNodesList as
 * node/flag pairs. SaveChanges and RevertChanges process the entries with a nonzero flag and drop
 * them from the queue, or handle only the selected node when the queue is empty. After saving,
 * parent nodes are refreshed and re-expanded through ExpandNodes, and NavigateToCurrentNode walks
 * a node name prefix by prefix, sending synthetic clicks to open each level. The public
 * Application* methods pass failures to the shared unexpected-exception handler, and the
 * distribute methods export the selected application entity to Excel or through SqlLoaderExecute.
 */
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio :
        Control,
        IDocumentManager
    {


        #region Generic functions

        /// <summary>
        /// Layout and painting are suspended for the whole batch and resumed in finally on every
        /// path, including after an exception that the shared handler takes. Both branches need a
        /// selected node whose Tag is a DisplayCache; otherwise the cast or the name lookup throws
        /// into the handler.
        /// </summary>
        private void SaveChanges() {
            Cursor.Current = Cursors.WaitCursor;
            this.SuspendLayout();

            UtilityBase.Current.SuspendPainting(this.Handle);
            try {
                if (toSaveNodesList.Count > 0) {
                    TreeNode originalSelectedNode = this.treeView1.SelectedNode;
                    var removeList = new List<KeyValuePair<TreeNode, int>>();

                    TreeNode selectedNode = null;
                    foreach (var nodeInfo in toSaveNodesList) {
                        if (nodeInfo.Value != 0) {
                            selectedNode = nodeInfo.Key;
                            DisplayCache delayCache = (DisplayCache)selectedNode.Tag;
                            EntityBase entity = (EntityBase)delayCache.Tag;

                            // The null check on PK is taken before Save, so the code below can
                            // still tell a first save from an update afterwards.
                            bool wasNew = entity.PK == null;
                            entity.Save();

                            if (nodeInfo.Key == originalSelectedNode) {
                                if (wasNew) {
                                    // Only the originally selected node is renamed, with the new
                                    // PK appended. The name passed to NavigateToCurrentNode at the
                                    // end therefore carries the PK as well.
                                    originalSelectedNode.Name = string.Concat(
                                        originalSelectedNode.Name,
                                        entity.PK.ToString()
                                        );
                                }
                            }
                        }
                        // Every entry goes into removeList, including those flagged 0. Those nodes
                        // take part in the refresh pass below even though they stay queued.
                        removeList.Add(nodeInfo);
                    }

                    // Removal needs its own loop because a List cannot be changed while foreach
                    // enumerates it. Only the saved entries leave the queue.
                    foreach (var nodeInfo in removeList) {
                        if (nodeInfo.Value != 0)
                            toSaveNodesList.Remove(nodeInfo);
                    }

                    // Sorting ascending and remembering the last refreshed name lets the loop skip
                    // entries whose names contain that name. For example, when 'A' precedes 'A|B',
                    // refreshing for 'A' skips 'A|B', and 'C' starts a new refresh.
                    IComparer<KeyValuePair<TreeNode, int>> comparer3 = new TreeNodeOnNameCompare(SortDirection.Ascending);
                    removeList.Sort(comparer3);
                    string lastName = "";
                    foreach (var nodeInfo in removeList) {
                        if (lastName == "" || !nodeInfo.Key.Name.Contains(lastName)) {
                            lastName = nodeInfo.Key.Name;

                            // The node is looked up again by name across the whole tree. The
                            // parent of the first match goes to RefreshContents, and ExpandNodes
                            // then reopens remembered expanded nodes whose names contain this one.
                            TreeNode[] fromNodes = treeView1.Nodes.Find(lastName, true);
                            if (fromNodes != null && fromNodes.Length > 0) {
                                TreeNode parentNode = fromNodes[0].Parent;
                                RefreshContents(parentNode);
                                ExpandNodes(lastName);
                            }
                        }
                    }

                    removeList.Clear();

                    // Collapse nodes
                    IComparer<KeyValuePair<TreeNode, int>> comparer2 = new TreeNodeOnNameCompare(SortDirection.Descending);
                    // The list is sorted descending first. Entries flagged 0 are found by name and
                    // collapsed if they are currently expanded.
                    expandedNodesList.Sort(comparer2);
                    TreeNode[] fromNodes2 = null;
                    foreach (var nodeInfo in expandedNodesList) {
                        if (nodeInfo.Value == 0) {
                            fromNodes2 = treeView1.Nodes.Find(nodeInfo.Key.Name, true);
                            if (fromNodes2 != null && fromNodes2.Length > 0) {
                                if (fromNodes2[0].IsExpanded) {
                                    fromNodes2[0].Collapse();
                                }
                            }
                        }
                    }

                    // Painting and layout resume before navigation so the reselected node is
                    // drawn. The finally block resumes them again on every path.
                    UtilityBase.Current.ResumePainting(this.Handle);
                    this.ResumeLayout(false);

                    NavigateToCurrentNode(originalSelectedNode.Name);
                } else {
                    // With nothing queued, only the selected node's entity is saved, and only if
                    // it reports IsDirty. A Tag that is not an EntityBase is left alone.
                    TreeNode currentNode = this.treeView1.SelectedNode;
                    DisplayCache delayCache = (DisplayCache)currentNode.Tag;
                    if (delayCache.Tag is EntityBase) {
                        EntityBase entity = (EntityBase)delayCache.Tag;

                        if (entity.IsDirty) {
                            entity.Save();
                        }
                    }
                }
            } catch (Exception ex) {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            } finally {
                UtilityBase.Current.ResumePainting(this.Handle);
                this.ResumeLayout(false);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reopens remembered nodes whose names contain fromNodeName, with the list sorted
        /// ascending. Each matching entry is looked up in the whole tree. The first match that is
        /// found but not expanded gets a synthetic single left-click at (50,50) through
        /// treeView1_NodeMouseClick. Entries whose node can no longer be found are handed to
        /// NavigateToCurrentNode, which walks and opens the path to them level by level.
        /// </summary>
        private void ExpandNodes(string fromNodeName) {
            try {
                IComparer<KeyValuePair<TreeNode, int>> comparer = new TreeNodeOnNameCompare(SortDirection.Ascending);
                expandedNodesList.Sort(comparer);
                TreeNode[] fromNodes = null;
                string lastName = "";
                foreach (var onammePair in expandedNodesList) {
                    lastName = onammePair.Key.Name;
                    if (lastName.Contains(fromNodeName)) {
                        fromNodes = treeView1.Nodes.Find(lastName, true);
                        if (fromNodes != null) {
                            if (fromNodes.Length > 0) {
                                if (!fromNodes[0].IsExpanded) {
                                    // The loop stops after this click, so one call opens at most
                                    // one node. Later collapsed matches stay as they are.
                                    this.treeView1_NodeMouseClick(
                                    null,
                                    new System.Windows.Forms.TreeNodeMouseClickEventArgs(
                                        fromNodes[0],
                                        System.Windows.Forms.MouseButtons.Left,
                                        1,
                                        50,
                                        50)
                                    );
                                    break;
                                }
                            }
                        }
                        if (fromNodes == null || fromNodes.Length == 0) {
                            NavigateToCurrentNode(lastName);
                        }
                    }
                }
            } catch (Exception ex) {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Selects the node named searchName, opening each tree level on the way. With no name it
        /// re-navigates to the current selection and uses that node's Level as the depth limit; if
        /// nothing is selected, this throws into the handler. With a name, the limit is the number
        /// of '-' separated parts minus one, so 'a-b-c' gives 2.
        /// </summary>
        public void NavigateToCurrentNode(string searchName) {
            try {
                int currentNodeMatchLevel = 0;
                int maxNodeMatchLevel = 0;

                TreeNode parentNode = null;

                if (string.IsNullOrEmpty(searchName)) {
                    parentNode = treeView1.SelectedNode;
                    searchName = parentNode.Name;
                    maxNodeMatchLevel = parentNode.Level;
                } else {
                    // We must extract the node.
                    maxNodeMatchLevel = searchName.Split('-').GetLength(0) - 1;
                }
                // The first '|' is stepped over, so each pass below cuts the name at the next '|'
                // after the previous cut. For 'X|1|Y|2' the first pass searches 'X|1' and the
                // second 'X|1|Y'. With no '|' at all, the first pass uses the whole name.
                int patternMatchIndex = searchName.IndexOf('|');

                TreeNode[] fromNodes = null;
                while (currentNodeMatchLevel <= maxNodeMatchLevel) {
                    patternMatchIndex = searchName.IndexOf('|', patternMatchIndex + 1);
                    if (patternMatchIndex < 0) {
                        patternMatchIndex = searchName.Length;
                    }

                    // Level 0 searches the whole tree. Deeper levels search only under the node
                    // matched last, keeping the match inside that branch.
                    if (currentNodeMatchLevel == 0) {
                        fromNodes = treeView1.Nodes.Find(searchName.Substring(0, patternMatchIndex), true);
                    } else {
                        // A parent with no children, or whose first child has a null Tag, first
                        // gets a synthetic left-click through treeView1_NodeMouseClick. Its
                        // children are searched only after that.
                        if (parentNode.Nodes.Count == 0 || parentNode.Nodes[0].Tag == null) {
                            this.treeView1_NodeMouseClick(
                                null,
                                new System.Windows.Forms.TreeNodeMouseClickEventArgs(
                                    parentNode,
                                    System.Windows.Forms.MouseButtons.Left,
                                    1,
                                    50,
                                    50)
                                );
                        }

                        fromNodes = parentNode.Nodes.Find(searchName.Substring(0, patternMatchIndex), true);
                    }
                    if (fromNodes != null) {
                        if (fromNodes.Length > 0 && fromNodes[0] != null) {
                            parentNode = fromNodes[0];
                            // The counter advances by 2 per matched prefix. With a limit of 2, at
                            // most two prefixes are matched (counter 0, then 2).
                            currentNodeMatchLevel += 2;
                            continue;
                        }
                    }
                    // A failed lookup ends the walk and parentNode keeps the deepest match. When a
                    // name was given and even the first prefix is missing, the selection is left
                    // unchanged.
                    currentNodeMatchLevel = maxNodeMatchLevel + 1;
                }

                if (parentNode != null) {
                    // Setting SelectedNode does not raise NodeMouseClick, so the click handler is
                    // also called directly. If the node is still off screen, it is scrolled into
                    // view and made the top node.
                    this.treeView1.SelectedNode = parentNode;
                    if (this.treeView1.SelectedNode != null) {
                        this.treeView1_NodeMouseClick(null,
                                    new System.Windows.Forms.TreeNodeMouseClickEventArgs(
                                        this.treeView1.SelectedNode
                                        , System.Windows.Forms.MouseButtons.Left
                                        , 1, 50, 50)
                                    );
                        if (!this.treeView1.SelectedNode.IsVisible) {
                            this.treeView1.SelectedNode.EnsureVisible();
                            this.treeView1.TopNode = this.treeView1.SelectedNode;
                        }
                    }
                }
            } catch (Exception ex) {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Runs SaveChanges with any exception passed to the shared handler; ApplicationRevert
        /// below does the same for RevertChanges.
        /// </summary>
        public void ApplicationSave() {
            try {
                SaveChanges();
            } catch (Exception ex) {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        public void ApplicationRevert() {
            try {
                RevertChanges();
            } catch (Exception ex) {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Restores queued entities from the snapshot in each node's DisplayCache.revertItem. Queue
        /// handling matches SaveChanges: nonzero entries are processed and removed afterwards, and
        /// no tree refresh or re-expansion follows.
        /// </summary>
        private void RevertChanges() {
            Cursor.Current = Cursors.WaitCursor;
            this.SuspendLayout();

            UtilityBase.Current.SuspendPainting(Handle);
            try {
                if (toSaveNodesList.Count > 0) {
                    TreeNode originalSelectedNode = this.treeView1.SelectedNode;

                    TreeNode selectedNode = null;
                    var removeList = new List<KeyValuePair<TreeNode, int>>();

                    foreach (var nodeInfo in toSaveNodesList) {
                        if (nodeInfo.Value != 0) {
                            selectedNode = nodeInfo.Key;
                            DisplayCache delayCache = (DisplayCache)selectedNode.Tag;
                            // Only nodes with a secondary content control are reverted. Other
                            // nonzero entries are still dropped from the queue unchanged.
                            if (delayCache.SecundaryContentControl != null) {
                                // Refresh grid
                                IPropertyGridBase grid = (IPropertyGridBase)delayCache.SecundaryContentControl;
                                // The snapshot is cloned instead of bound directly, and a null or
                                // non-cloneable revertItem throws into the handler. A new
                                // DisplayCache wrapping the clone replaces the node's Tag,
                                // carrying over the controls and load state with revertItem
                                // cleared.
                                IEntity entityRevert1 = (IEntity)((ICloneable)delayCache.revertItem).Clone();
                                if (entityRevert1 != null) {
                                    DisplayCache displayCache = new DisplayCache(entityRevert1, entityRevert1);
                                    displayCache.NodeName = delayCache.NodeName;
                                    displayCache.ContentControl = delayCache.ContentControl;
                                    displayCache.SecundaryContentControl = delayCache.SecundaryContentControl;
                                    displayCache.IsLoaded = delayCache.IsLoaded;
                                    displayCache.revertItem = null;
                                    selectedNode.Tag = displayCache;

                                    grid.SetDataSource(entityRevert1);
                                    grid.RefreshContent();
                                }
                            }
                        }
                        removeList.Add(nodeInfo);
                    }

                    foreach (var nodeInfo in removeList) {
                        if (nodeInfo.Value != 0)
                            toSaveNodesList.Remove(nodeInfo);
                    }

                    removeList.Clear();

                    UtilityBase.Current.ResumePainting(Handle);
                    this.ResumeLayout(false);

                    // Navigation back only happens when the selection changed, compared by node
                    // name.
                    if (!string.Equals(originalSelectedNode.Name, treeView1.SelectedNode.Name)) {
                        NavigateToCurrentNode(originalSelectedNode.Name);
                    }
                } else {
                    // With an empty queue, a dirty selected entity only gets its grid redrawn; the
                    // entity object is not replaced here.
                    TreeNode currentNode = this.treeView1.SelectedNode;
                    DisplayCache delayCache = (DisplayCache)currentNode.Tag;
                    if (delayCache.Tag is EntityBase) {
                        EntityBase entity = (EntityBase)delayCache.Tag;

                        if (entity.IsDirty) {
                            if (delayCache.SecundaryContentControl != null) {
                                // Refresh grid
                                IPropertyGridBase grid = (IPropertyGridBase)delayCache.SecundaryContentControl;
                                grid.RefreshContent();
                            }
                        }
                    }
                }
            } catch (Exception ex) {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            } finally {
                UtilityBase.Current.ResumePainting(Handle);
                this.ResumeLayout(false);
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Shows a Yes/No confirmation and stops on anything but Yes. For a selected application
        /// entity, it calls XLSDump with the system temp folder, the entity's apn_code and fixed
        /// arguments. Other Tag types do nothing.
        /// </summary>
        public void ApplicationDistributeExcel()
        {
            try
            {
                var dialogResult = System.Windows.Forms.MessageBox.Show("Weet u zeker dat u hier gebruik van wilt maken ?", "Vraag", MessageBoxButtons.YesNo);
                if (dialogResult != DialogResult.Yes)
                {
                    return;
                }
                DisplayCache delayCache = (DisplayCache)treeView1.SelectedNode.Tag;
                if (delayCache.Tag is FenladexApplicationsVEntity)
                {
                    FenladexApplicationsVEntity myFenladexApplication = (FenladexApplicationsVEntity)delayCache.Tag;
                    string lrcFolder = System.IO.Path.GetTempPath();
                    DataContext.Current.ActionProcedures.XLSDump(lrcFolder, myFenladexApplication.apn_code, "UDFT", "ADMmanual", 1, 0, 0, "UDFT", null, true);
                }
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Exports the selected application entity through SqlLoaderExecute as Data. The two
        /// variants below differ only in the export type, and none of the three asks for
        /// confirmation.
        /// </summary>
        public void ApplicationDistributeSQLLoader()
        {
            try
            {
                DisplayCache delayCache = (DisplayCache)treeView1.SelectedNode.Tag;
                if (delayCache.Tag is FenladexApplicationsVEntity)
                {
                    FenladexApplicationsVEntity myFenladexApplication = (FenladexApplicationsVEntity)delayCache.Tag;
                    SqlLoaderExecute(myFenladexApplication, RepositoryExportType.Data);
                }
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Same as the Data export, but passes RepositoryExportType.Metadata.
        /// </summary>
        public void ApplicationDistributeSQLLoaderMetadata()
        {
            try
            {
                DisplayCache delayCache = (DisplayCache)treeView1.SelectedNode.Tag;
                if (delayCache.Tag is FenladexApplicationsVEntity)
                {
                    FenladexApplicationsVEntity myFenladexApplication = (FenladexApplicationsVEntity)delayCache.Tag;
                    SqlLoaderExecute(myFenladexApplication, RepositoryExportType.Metadata);
                }
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        /// <summary>
        /// Same again with RepositoryExportType.Seed. A selection whose Tag is not a
        /// FenladexApplicationsVEntity is ignored.
        /// </summary>
        public void ApplicationDistributeSQLLoaderSeed()
        {
            try
            {
                DisplayCache delayCache = (DisplayCache)treeView1.SelectedNode.Tag;
                if (delayCache.Tag is FenladexApplicationsVEntity)
                {
                    FenladexApplicationsVEntity myFenladexApplication = (FenladexApplicationsVEntity)delayCache.Tag;
                    SqlLoaderExecute(myFenladexApplication, RepositoryExportType.Seed);
                }
            }
            catch (Exception ex)
            {
                bool handled = UtilityBase.Current.HandleUnexpectedException(ex, true);
            }
        }

        #endregion



    }
}
