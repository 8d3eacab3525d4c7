/*
 * Navigates the studio tree from the selected node to the node it refers to, and rebuilds the tree
 * when the data provider's status changes. GoToNodeDefinition picks a lookup key from the parent
 * node's fetch tag and the selected entity's fields. It then takes a list of GotoDef steps from
 * gotoDefinitions and searches one tree level per step, comparing a source field of the selected
 * entity with a destination field of each candidate. Unloaded nodes are loaded by calling the
 * click handler and polling the status label for up to 200 ms. Current_StatusChange and
 * OnLanguageChanged share the languageChanged flag: a ProviderStatusChanged event sets it, and the
 * next ProviderStatusChanging event consumes it and rebuilds the tree on the UI thread.
 */
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Data.Querying.Data;
using System.Collections.Generic;
using Draritix.Data.Querying;
using Draritix.Data.Exceptions;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Simulation;
using Draritix.Producer.Data.Metadata;
using System.Data.Common;
using Infragistics.Win.UltraWinTree;
using Infragistics.Documents.Report.Report;
using Infragistics.Documents.Report;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Data.Providers;
using Draritix.Producer.Windows.Forms.Controls;
using Infragistics.Win;
using Microsoft.Win32;
using System.Reflection;
using Microsoft.SqlServer.Management.Common;
using Infragistics.Win.UltraWinSchedule;
using Draritix.Producer.Windows.Forms.Designer;
using Antlr.Runtime;
using System.Data.OleDb;

using System.Security.Principal;

using Lookups;



namespace Draritix.Producer.Windows.Forms
{
    public partial class Studio : Control, IDocumentManager
    {
        /// <summary>
        /// Expects a selected node whose tag, like its ancestors' tags, is a Studio.DisplayCache. A
        /// null selection or another tag type makes the first dereference or cast throw.
        /// </summary>
        private void GoToNodeDefinition()
        {

            TreeNode node = this.treeView1.SelectedNode;
            Object tag = node.Tag;

            // The cache's Tag holds the node's entity and its FetchTag holds the node's kind;
            // every later step reads nodes through these two members.
            Studio.DisplayCache dc = (Studio.DisplayCache)(tag);

            String fetchTag = dc.FetchTag.ToString();

            Draritix.Data.IEntity current = (Draritix.Data.IEntity)(dc.Tag);

            TreeNode qnode = null;
            Studio.DisplayCache gotoDisplayCacheItem = null;
            Draritix.Data.IEntity gotoDataControlItem = null;

            object srcValue = null;
            Dictionary<object, List<GotoDef>> defs = null;

            // Nodes without an entity and root nodes (see the next check) have nothing to navigate
            // from, so the method ends without any message.
            if (current != null)
            {

                if (node.Parent != null)
                {

                    // Navigation is driven by the parent's fetch tag, so that tag must be a
                    // string. Any other type takes the else branch, which only shows a message
                    // built around the node text.
                    if ((((Studio.DisplayCache)(node.Parent.Tag)).FetchTag as String) != null)
                    {

                            TreeNode pn = node.Parent;
                            Object pntag = pn.Tag;
                            Studio.DisplayCache parentDc = (Studio.DisplayCache)(pntag);

                            String parentFetchTag = parentDc.FetchTag.ToString();

                            // Default lookup key; the two parent kinds checked below may replace
                            // it before the definitions are consulted.
                            String lookup = EmbeddedStringReader.ReadString(87744);

                            // The result maps lookup keys to ordered GotoDef lists for this parent
                            // kind. A null result ends the method silently with the selection
                            // unchanged.
                            defs = this.gotoDefinitions.GetDestinationPath(parentFetchTag);

                            if (defs != null)
                            {

                                // Only a placeholder, since TryGetValue below always overwrites
                                // it.
                                List<GotoDef> defList = new List<GotoDef>();

                            // Collection searched by the current step. It starts at the tree roots
                            // and is replaced by the matched node's children after each step, so
                            // step i looks one level deeper than step i-1.
                            TreeNodeCollection nc = this.treeView1.Nodes;

                            // These flags outlive the step loop and decide the final selection: a
                            // match selects the target, an abort restores the original node.
                            bool qfound = false;
                                bool wasAborted = false;

                                srcValue = null;

                                // For this parent kind, the key depends on the entity's hard-coded
                                // flag field, so the two flag states follow different definition
                                // lists.
                                if (parentFetchTag.Equals(EmbeddedStringReader.ReadString(65177)))
                            {
                                    if (current.GetField(FenladexViewElementsVFields.Current.viw_hard_coded_flag).ToString().Equals(EmbeddedStringReader.ReadString(5950)))
                                    {
                                        lookup = EmbeddedStringReader.ReadString(87750);
                                    }
                                    else
                                    {
                                        lookup = EmbeddedStringReader.ReadString(87747);
                                    }
                                }

                            // For this parent kind, the alternate key is used when pn has no
                            // grandparent, or when that grandparent is of another kind. If the
                            // grandparent is of the checked kind, the alternate key is used only
                            // when the column name field is non-empty; otherwise the default key
                            // stays.
                            if (parentFetchTag.Equals(EmbeddedStringReader.ReadString(64992)))
                            {
                                    if (pn.Parent != null)
                                    {
                                        if (pn.Parent.Parent != null)
                                        {
                                            if (((Studio.DisplayCache)(pn.Parent.Parent.Tag)).FetchTag.ToString().Equals(EmbeddedStringReader.ReadString(64727)))
                                            {
                                                if (!String.IsNullOrEmpty(current.GetField(FenladexViewElementsVFields.Current.vet_column_name).ToString()))
                                                {
                                                    lookup = EmbeddedStringReader.ReadString(87837);
                                                }
                                            }
                                            else
                                            {
                                                lookup = EmbeddedStringReader.ReadString(87837);
                                            }
                                        }
                                        else
                                        {
                                            lookup = EmbeddedStringReader.ReadString(87837);
                                        }
                                    }
                                    else
                                    {
                                        lookup = EmbeddedStringReader.ReadString(87837);
                                    }
                                }

                                // If the key is missing, the method returns without changing the
                                // selection.
                                if (!defs.TryGetValue(lookup, out defList) || defList == null)
                                {
                                    return;
                                }

                            // Each GotoDef is one hop: its srcField is read from the selected
                            // entity every time, and its destField is read from candidates under
                            // nodes of kind DestFT.
                            for (int i = 0; i < defList.Count; i++)
                            {
                                    srcValue = current.GetField(defList[i].srcField);
                                    string destFetchTag = defList[i].DestFT;

                                    qfound = false;
                                    // Records that an application node was compared in this step,
                                    // so a step that misses on applications ends with its own
                                    // message.
                                    bool appChecked = false;

                                    foreach (TreeNode sourceNode0 in nc)
                                    {
                                        // Top-level application nodes are handled here. The
                                        // destination value is read from the candidate node's
                                        // entity.
                                        if (ApplicationsEntityCast.AsApplicationsEntity(((Studio.DisplayCache)(sourceNode0.Tag)).Tag) != null)
                                        {
                                            // When the destination kind is the application kind,
                                            // top-level application nodes are themselves the
                                            // candidates, with no child search.
                                            if (destFetchTag.ToString().Equals(EmbeddedStringReader.ReadString(61156)))
                                            {
                                                gotoDisplayCacheItem = (Studio.DisplayCache)(sourceNode0.Tag);
                                                gotoDataControlItem = (Draritix.Data.IEntity)(gotoDisplayCacheItem.Tag);

                                                Object destValue = gotoDataControlItem.GetField(defList[i].destField);

                                                // object.Equals on the boxed values is used, so the
                                                // types must match as well. For example, an int 5
                                                // and a long 5 do not count as equal, and the next
                                                // node is tried.
                                                if (srcValue.Equals(destValue))
                                                {
                                                    qfound = true;
                                                    qnode = sourceNode0;
                                                    break;
                                                }

                                                // An application node that does not match is
                                                // skipped, and the next one is compared.
                                                appChecked = true;
                                                continue;
                                            }
                                        }

                                        // Otherwise, a node whose fetch tag equals DestFT acts as
                                        // a container. Its children are the candidates, except for
                                        // the three kinds tested next.
                                        if (((Studio.DisplayCache)(sourceNode0.Tag)).FetchTag.ToString().Equals(destFetchTag.ToString()))
                                        {
                                            // For these three destination kinds, the container
                                            // node itself is the target; its children are not
                                            // compared.
                                            if (destFetchTag.ToString().Equals(EmbeddedStringReader.ReadString(87753)) || destFetchTag.ToString().Equals(EmbeddedStringReader.ReadString(87795)) || destFetchTag.ToString().Equals(EmbeddedStringReader.ReadString(88044)))
                                            {
                                                qfound = true;
                                                qnode = sourceNode0;
                                                break;
                                            }
                                            else
                                            {
                                                // A lone child without a tag is taken as an unloaded
                                                // placeholder. The click handler is called directly,
                                                // as for a click, to fill the node before its
                                                // children are read.
                                                if (sourceNode0.Nodes.Count == 1)
                                                {
                                                    if (sourceNode0.Nodes[0].Tag == null)
                                                    {
                                                        this.treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(sourceNode0, MouseButtons.None, 0, 0, 0));
                                                    }
                                                }
                                                // Spins until the status label stops showing the
                                                // loading text or 200 ms have passed, whichever
                                                // comes first. The spin blocks the calling thread
                                                // for that time.
                                                DateTime time = DateTime.Now;
                                                while (toolStripStatusLabel1.Text.Equals(Producer.Data.DataContext.Current.Translations.fenladex_studio_loading))
                                                {
                                                    double t = DateTime.Now.Subtract(time).TotalMilliseconds;
                                                    double wtime = 200;
                                                    if (t >= wtime)
                                                    { //this wait is needed to give the system a chance to populate the new node
                                                        break;
                                                    }
                                                }
                                                // Candidates are compared by destField; the first
                                                // equal child becomes the matched node for this
                                                // step.
                                                foreach (TreeNode sourceNode1 in sourceNode0.Nodes)
                                                {
                                                    gotoDisplayCacheItem = (Studio.DisplayCache)(sourceNode1.Tag);
                                                    gotoDataControlItem = (Draritix.Data.IEntity)(gotoDisplayCacheItem.Tag);

                                                    Object destValue = gotoDataControlItem.GetField(defList[i].destField);

                                                    if (srcValue.Equals(destValue))
                                                    {
                                                        qfound = true;
                                                        qnode = sourceNode1;
                                                        break;
                                                    }
                                                }
                                                // The first container of the destination kind
                                                // decides the step. A miss shows a message and
                                                // aborts, and later containers of the same kind at
                                                // this level are not searched.
                                                if (qfound)
                                                {
                                                    break;
                                                }
                                                else
                                                {
                                                    // The message quotes the selected node's text. Its
                                                    // buttons and icon come from embedded data.
                                                    DialogResult dr = ShowMessage(EmbeddedStringReader.ReadString(88061) + node.Text + EmbeddedStringReader.ReadString(88039), null, null, (MessageBoxButtons)EmbeddedDataReader.ReadInt32(71796), null, (MessageBoxIcon)EmbeddedDataReader.ReadInt32(71800));
                                                    wasAborted = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                // When no application node matched, the search stops with a message.
                                if (!qfound && !wasAborted && appChecked)
                                {
                                    DialogResult dr = ShowMessage(EmbeddedStringReader.ReadString(87940) + node.Text + EmbeddedStringReader.ReadString(88039), null, null, (MessageBoxButtons)EmbeddedDataReader.ReadInt32(71744), null, (MessageBoxIcon)EmbeddedDataReader.ReadInt32(71748));
                                    // Setting this flag makes the final checks restore the
                                    // original selection instead of returning silently.
                                    wasAborted = true;
                                }

                                // A step without a match skips the remaining steps. If no
                                // container of the destination kind existed and no application
                                // node was compared, neither flag is set, and the method returns
                                // with the selection untouched.
                                if (!qfound)
                                {
                                    break;
                                }

                                    // The matched node gets the same placeholder load and wait as
                                    // a container, so its children exist before the next step
                                    // searches them.
                                    if (qnode.Nodes.Count == 1)
                                    {
                                        if (qnode.Nodes[0].Tag == null)
                                        {
                                            this.treeView1_NodeMouseClick(null, new TreeNodeMouseClickEventArgs(qnode, MouseButtons.None, 0, 0, 0));
                                        }
                                    }

                                    DateTime wtime1 = DateTime.Now;
                                    while (toolStripStatusLabel1.Text.Equals(Producer.Data.DataContext.Current.Translations.fenladex_studio_loading))
                                    {
                                        double t = DateTime.Now.Subtract(wtime1).TotalMilliseconds;
                                        double wtime = 200;
                                        if (t >= wtime)
                                        { //this wait is needed to give the system a chance to populate the new node
                                            break;
                                        }
                                    }

                                    // The next step searches only the matched node's children.
                                    nc = qnode.Nodes;
                                }

                                // Reached after every step matched, or after a step that missed;
                                // only a full match moves the selection to the last matched node.
                                if (qfound && !wasAborted)
                                {
                                    this.treeView1.SelectedNode = qnode;
                                }
                                // A miss without a message leaves whatever is selected now in
                                // place.
                                if (!qfound && !wasAborted)
                                {
                                    return;
                                }
                                // After an abort, the originally selected node is selected again,
                                // because loading nodes during the search runs the click handler.
                                if (!qfound || wasAborted)
                                {
                                    this.treeView1.SelectedNode = node;
                                    return;
                                }
                            }
                    }
                    else
                    {
                        // Shown when the parent's fetch tag is not a string; no search takes
                        // place.
                        DialogResult dr = ShowMessage(EmbeddedStringReader.ReadString(88136) + node.Text + EmbeddedStringReader.ReadString(88039), null, null, (MessageBoxButtons)EmbeddedDataReader.ReadInt32(71844), null, (MessageBoxIcon)EmbeddedDataReader.ReadInt32(71848));
                    }
                }
            }
        }

        /// <summary>
        /// Returns false on every path. ProviderStatusChanged only arms the languageChanged flag;
        /// the next ProviderStatusChanging event rebuilds the tree, so the two events must arrive
        /// in that order for a rebuild to happen.
        /// </summary>
        private bool Current_StatusChange(object sender, Draritix.Data.StatusChangeEventArgs e)
        {
            MethodInvoker invokedel = null;

            // A disposed control ignores every event and leaves the flag as it is.
            if (this.IsDisposed)
                return false;

            switch (e.EventType)
            {
                case Draritix.Data.EventType.ProviderStatusChanged:
                    languageChanged = true;
                    break;
                case Draritix.Data.EventType.ProviderStatusChanging:
                    {
                        if (languageChanged)
                        {
                            // The rebuild needs a live window handle for Invoke. If the control is
                            // not alive, the flag is still cleared below, so that pending rebuild
                            // is dropped.
                            if
                            (
                                this.Created
                                &&
                                this.IsHandleCreated
                                &&
                                !this.IsDisposed
                            )
                            {
                                // Unsaved changes are handled before the tree is cleared; the
                                // rebuild that follows runs whatever this call returns.
                                bool aborted = HandledUnsavedChanges(true);

                                // invokedel is a local that starts as null, so a new delegate is
                                // created on each rebuild.
                                if (invokedel == null) invokedel = new MethodInvoker(OnLanguageChanged);

                                // Invoke runs OnLanguageChanged on the control's thread and waits
                                // for it to finish before the flag is cleared.
                                this.Invoke(invokedel);
                            }
                            languageChanged = false;
                        }
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Rebuilds the tree in the new language: its roots again, with their texts as translated now.
        /// </summary>
        private void OnLanguageChanged()
        {
            // Clearing first drops every loaded node and its cached entity, so SetRootNode starts
            // from an empty tree and deeper levels load again on demand.
            treeView1.Nodes.Clear();
            SetRootNode();
        }
    }
}
