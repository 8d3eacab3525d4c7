/*
 * Implements the Studio control's menu and toolbar commands for IDocumentManager: clipboard
 * actions, connecting and disconnecting, dialogs, navigation, search and deletion. Each public
 * command wraps its work in try/catch and passes any exception to
 * UtilityBase.Current.HandleUnexpectedException, so no failure propagates out to the caller. Copy,
 * Cut, Paste and delete act on the tree only while treeView1 has focus; otherwise they send the
 * matching keystroke to the focused control through SendKeys. Copy and Paste share the toCopy
 * node, and deletion also updates toSaveNodesList and checkedNodesList so those lists stay in step
 * with the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  public partial class Studio : Control, IDocumentManager
  {
    /// <summary>
    /// The connection in the Studio's status strip.
    /// </summary>
    private readonly StudioConnectionLabel connection = new StudioConnectionLabel();

    /// <summary>
    /// Chooses the status-strip tooltip and image from the connection manager's ConnectionType.
    /// When connected, it then reloads and expands the first root node of the tree.
    /// </summary>
    private void RefreshConnection()
    {
      if (DataContext.Current.ConnectionManager.ConnectionType == ConnectionType.Disconnected)
      {
        // When disconnected, the tooltip is the translated connect prompt and the image is the
        // disconnected icon. The tree is left untouched.
        var toolTip = DataContext.Current.Translations.fenladex_studio_connect;
        var image   = Properties.Resources.connect_disconnected_32;
        this.connection.ToolTip = toolTip;
        this.connection.Image   = image;
      }
      else
      {
        // Builds "<user> @ <connection name>" and passes it to TruncateString with a limit of 64,
        // which keeps the status-strip tooltip short.
        var           toolTip        = UtilityBase.Current.TruncateString(String.Format("{0} @ {1}", DataContext.Current.ActionProcedures.GetCurrentUserName(), UtilityBase.Current.ConnectionName), 64);
        ConnectionType connectionType = DataContext.Current.ConnectionManager.ConnectionType;

        Bitmap image;
        // Only Provider has an icon. Any other connected type throws before the label is assigned
        // below, so the label keeps its previous tooltip and image.
        switch (connectionType)
        {
          case ConnectionType.Provider:
            image = Properties.Resources.connect_webservice_32;
            break;
          default:
            throw new NotImplementedException(String.Format("Connection type '{0}' not yet supported for GUI - only '{1}' is available.", DataContext.Current.ConnectionManager.ConnectionType.ToString(), ConnectionType.Provider.ToString()));
        }

        this.connection.ToolTip = toolTip;
        this.connection.Image   = image;

        // The guard prevents indexing Nodes[0] on an empty tree, for example right after Connect
        // or Disconnect has cleared it.
        if (treeView1.Nodes.Count > 0)
        {
          treeView1.SelectedNode = treeView1.Nodes[0];
          LoadTree(treeView1.SelectedNode, true);
          treeView1.SelectedNode.Expand();
        }
      }
    }

    #region IDocumentManager Members

    #region Copy, Cut, Paste

    /// <summary>
    /// Pastes toCopy under the selected node only when the selected node's FetchTag equals the
    /// FetchTag of the copied node's original parent. In other words, a node may be pasted only
    /// under a node of the same kind as the one it came from. A copied root node has no Parent, so
    /// the cast of its Tag fails and the exception handler takes over.
    /// </summary>
    public void Paste()
    {
      try
      {
        if (treeView1.Focused)
        {
          if (toCopy != null)
          {
            DisplayCache toParent = null;

            toParent = (DisplayCache)toCopy.Parent.Tag;

            DisplayCache toMove = (DisplayCache)treeView1.SelectedNode.Tag;

            if (toParent.FetchTag == toMove.FetchTag)
            {
              // Adds a clone of the copied node and its subtree. The source node stays where it is
              // and toCopy still refers to it, so the same node can be pasted more than once.
              treeView1.SelectedNode.Nodes.Add((TreeNode)toCopy.Clone());
            }
            else
            {
              DialogResult result = System.Windows.Forms.MessageBox.Show("Selection does not accept cutted or copyed node(s)", "Information", MessageBoxButtons.OK);
            }
          }
          else
          {
            DialogResult result = System.Windows.Forms.MessageBox.Show("No items to paste.", "Information", MessageBoxButtons.OK);
          }
        }
        else
        {
          // SendWait delivers Ctrl+V to the focused control and waits until it has been processed.
          // Flush then handles any messages still queued.
          SendKeys.SendWait("^v");
          SendKeys.Flush();
        }
      }
      catch (System.Exception ex)
      {
        // This is the shared failure path for every command in this file. The exception is handed
        // to the central handler instead of propagating to the caller.
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void Cut()
    {
      try
      {
        if (treeView1.Focused)
        {
          DialogResult result = System.Windows.Forms.MessageBox.Show("Not yet implemented for TreeView", "Information", MessageBoxButtons.OK);
        }
        else
        {
          SendKeys.SendWait("^x");
          SendKeys.Flush();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Copy stores only a reference to the selected tree node. Paste clones it at paste time, so
    /// any edits made to that node in between appear in the pasted copy.
    /// </summary>
    public void Copy()
    {
      try
      {
        if (treeView1.Focused)
        {
          toCopy = treeView1.SelectedNode;
        }
        else
        {
          SendKeys.SendWait("^c");
          SendKeys.Flush();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Opens the application copy dialog for the FetchTag of the node's DisplayCache. The tree is
    /// rebuilt only when the user confirms with OK.
    /// </summary>
    private void CopyApplication(TreeNode node)
    {
      try
      {
        ApplicationCopyForm appCopyForm = new ApplicationCopyForm();
        appCopyForm.SetDataSource(((DisplayCache)node.Tag).FetchTag);
        if (appCopyForm.ShowDialog() == DialogResult.OK)
        {
          // SuspendLayout and ResumeLayout bracket the refresh so the tree is laid out once rather
          // than after every change.
          SuspendLayout();
          // The selected node's name is read before RefreshContents rebuilds the parent's
          // children. NavigateToCurrentNode then uses that name to reselect the matching new node.
          String name = treeView1.SelectedNode.Name;
          RefreshContents(node.Parent);
          ExpandNodes(node.Name);
          NavigateToCurrentNode(name);
          ResumeLayout();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    #endregion Copy, Cut, Paste

    /// <summary>
    /// Does nothing unless HandledUnsavedChanges(true) returns true. After CheckConnection, the
    /// tree is cleared and SetRootNode receives a null node and a failure text.
    /// </summary>
    public void Connect()
    {
      try
      {
        if (HandledUnsavedChanges(true))
        {
          UtilityBase.Current.CheckConnection(true, true);
          treeView1.Nodes.Clear();
          SetRootNode(null, "Connection failed\n\n");
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Follows the same pattern as Connect: it checks unsaved changes, disconnects, then clears the
    /// tree and sets a root node.
    /// </summary>
    public void Disconnect()
    {
      try
      {
        if (HandledUnsavedChanges(true))
        {
          UtilityBase.Current.DisconnectConnection();
          treeView1.Nodes.Clear();
          SetRootNode(null, "Connection failed\n\n");
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void Settings()
    {
      try
      {
        var success = UtilityBase.Current.OpenConfigurationDialog();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// The preferences dialog opens only after CheckConnection(true, true) reports true.
    /// </summary>
    public void Preferences()
    {
      try
      {
        if (UtilityBase.Current.CheckConnection(true, true))
        {
          var success = UtilityBase.Current.OpenPreferencesDialog();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void Help()
    {
      try
      {
        UtilityBase.Current.OpenHelp(String.Empty);
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void OpenWebSite()
    {
      try
      {
        UtilityBase.Current.OpenDraritixWebsite();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void Diagnostics()
    {
      try
      {
        var result = UtilityBase.Current.ShowDiagnosticsDialog();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void Feedback()
    {
      try
      {
        var result = UtilityBase.Current.ShowFeedBackDialog();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void License()
    {
      try
      {
        UtilityBase.Current.ShowLicenseForm();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    public void About()
    {
      try
      {
        UtilityBase.Current.ShowAboutDialog();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    #region Navigate

    public void GoToDefinition()
    {
      try
      {
        GoToNodeDefinition();
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Collects the current root-code fields, keyed by object kind, and passes them with the
    /// selected node to CreateStudioForm. A null result means no form is shown.
    /// </summary>
    public void OpenInNew()
    {
      try
      {
        var parameters = new Dictionary<string, string>
                           {
                               {
                                 "application"
                                 , this.applicationCodeRoot
                               }
                             ,
                               {
                                 "table"
                                 , this.tableCodeRoot
                               }
                             ,
                               {
                                 "column"
                                 , this.tableColumnNameRoot
                               }
                             ,
                               {
                                 "index"
                                 , this.indexNameRoot
                               }
                             ,
                               {
                                 "view"
                                 , this.viewCodeRoot
                               }
                             ,
                               {
                                 "module"
                                 , this.moduleCodeRoot
                               }
                             ,
                               {
                                 "glossary"
                                 , this.glossaryCodeRoot
                               }
                             ,
                               {
                                 "language"
                                 , this.languageCodeRoot
                               }
                             ,
                               {
                                 "code"
                                 , this.codeCodeRoot
                               }
                             ,
                               {
                                 "user"
                                 , this.userCodeRoot
                               }
                             ,
                               {
                                 "function"
                                 , this.functionCodeRoot
                               }
                             ,
                               {
                                 "role"
                                 , this.roleCodeRoot
                               }
                         };


        IStudioForm baseForm = UtilityBase.Current.CreateStudioForm(treeView1.SelectedNode
                                                                    , parameters);
        if (baseForm != null)
        {
          baseForm.Show();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Keeps a single output window. An existing DebugTraceListenerForm.Current is brought to the
    /// front; otherwise a new form is created and shown.
    /// </summary>
    public void Output()
    {
      try
      {
        if (DebugTraceListenerForm.Current != null)
        {
          DebugTraceListenerForm.Current.Activate();
        }
        else
        {
          DebugTraceListenerForm tlr = new DebugTraceListenerForm();

          tlr.Show();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    #endregion Navigate

    #region Search

    /// <summary>
    /// Depth-first, pre-order walk: each node is processed before its children. The recursion depth
    /// equals the depth of the subtree.
    /// </summary>
    private void ProcessRecursive(TreeNode treeNode, String nodeAction)
    {
      ProcessAction(treeNode, nodeAction);

      foreach (TreeNode subnode in treeNode.Nodes)
      {
        ProcessRecursive(subnode, nodeAction);
      }
    }

    /// <summary>
    /// Only the exact, case-sensitive action "select" is acted on. Nodes whose Tag is not a
    /// DisplayCache would fail the cast.
    /// </summary>
    private void ProcessAction(TreeNode treeNode, String nodeAction)
    {
      if (String.Equals(nodeAction, "select"))
      {
        DisplayCache metadataNode = (DisplayCache)treeNode.Tag;
        if (metadataNode != null)
        {
          if (metadataNode.Tag is IEntity)
          {
            var tag = metadataNode.Tag;
          }
        }
      }
    }

    /// <summary>
    /// Shows the notice first, then walks the subtree rooted at the selected node with the "select"
    /// action.
    /// </summary>
    public void Search()
    {
      try
      {
        System.Windows.Forms.MessageBox.Show("Search is not yet implemented for Studio.\n\nTo search for application objects, right click on an application in the tree and select 'Search'.", "Search");

        String nodeAction = "select";
        ProcessRecursive(treeView1.SelectedNode, nodeAction);
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    #endregion Search

    #region Delete

    /// <summary>
    /// Deletion requires both CanDelete from the entity factory's EntityFields and EditAllowed on
    /// the DisplayCache. Tags that are neither IEntityCollection nor IEntity leave delete false and
    /// lead to the not-allowed message. Only EntityBase tags reach the confirmation; other
    /// deletable tags get the "not supported" notice.
    /// </summary>
    public void ApplicationDelete()
    {
      try
      {
        if (treeView1.Focused)
        {
          DisplayCache metadataNode = (DisplayCache)treeView1.SelectedNode.Tag;

          bool delete = false;
          if (metadataNode.Tag is IEntityCollection)
          {
            var entityCollection = (IEntityCollection)metadataNode.Tag;
            delete = entityCollection.Factory.EntityFields.CanDelete;
          }
          else if (metadataNode.Tag is IEntity)
          {
            var entity = (IEntity)metadataNode.Tag;
            delete = entity.Factory.EntityFields.CanDelete;
          }

          if (delete && metadataNode.EditAllowed)
          {
            if (metadataNode.Tag is EntityBase)
            {

              // Button2 makes "No" the default, so pressing Enter does not delete.
              if (System.Windows.Forms.MessageBox.Show("Remove the application? This action cannot be undone."
            , UtilityBase.Current.ApplicationName
            , MessageBoxButtons.YesNo
            , MessageBoxIcon.Question
            , MessageBoxDefaultButton.Button2)
          == DialogResult.Yes)
              {

              // The entity is deleted before the tree changes. If Delete throws, the tree and
              // tracking lists stay as they were and the handler reports the failure.
              EntityBase entity = (EntityBase)metadataNode.Tag;
              entity.Delete();

              if (toSaveNodesList.Count > 0)
              {
                // Finds the pending-save pair whose key is the selected node. If no pair matches,
                // tmp stays the default pair (null key, 0), and that pair is what Remove receives.
                KeyValuePair<TreeNode, int> tmp = new KeyValuePair<TreeNode, int>();
                foreach (KeyValuePair<TreeNode, int> tNode in toSaveNodesList)
                {
                  if (tNode.Key == treeView1.SelectedNode)
                  {
                    tmp = tNode;
                    break;
                  }
                }
                toSaveNodesList.Remove(tmp);
              }

              // Drops the node from the checked list as well, so neither list refers to a node
              // that is no longer in the tree.
              checkedNodesList.Remove(treeView1.SelectedNode);

              // The parent must be read before Remove, because a removed TreeNode's Parent becomes
              // null.
              TreeNode parent = treeView1.SelectedNode.Parent;

              SuspendLayout();

              treeView1.SelectedNode.Remove();
              treeView1.SelectedNode = parent;

              // The parent's children are reloaded and re-expanded by name, so the view reflects
              // the data after the deletion.
              RefreshContents(parent);
              ExpandNodes(parent.Name);

              ResumeLayout();
              }
            }
            else
            {
              DialogResult result = System.Windows.Forms.MessageBox.Show("Delete not yet supported."
                                                    , UtilityBase.Current.ApplicationName
                                                    , MessageBoxButtons.OK
                                                    ,
                                                    MessageBoxIcon.Information);
            }
          }
          else
          {
            DialogResult result = ShowMessage(DataContext.Current.Translations.fenladex_delete_is_not_allowed, null, null, MessageBoxButtons.OK, null, MessageBoxIcon.Information);
          }
        }
        else
        {
          // Outside the tree, the Delete key is sent to the focused control, for example to delete
          // text in an editor.
          SendKeys.SendWait("{DEL}");
          SendKeys.Flush();
        }
      }
      catch (System.Exception ex)
      {
        var reThrow = UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    #endregion Delete
  }

  #endregion IDocumentManager Members
}
