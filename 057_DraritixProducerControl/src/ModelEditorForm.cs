/*
 * Edits the repository metamodel held in a ModelCache and its Excel workbook, working on a private
 * deep copy so the cached settings stay untouched until a save. SetDataSource takes the copy and
 * calls AddElementsToTree, which builds a tree of the model node and its block, parameter, hook
 * and pending-change folders, with fields nested under their blocks, each node tagged with a
 * NodeTag. Selecting a node creates the matching editor control in the right panel once and caches
 * it in the tag. Add and remove commands change the working copy through Utility and patch the
 * tree in place. Saving swaps the copy into the cache, validates it, writes and rereads the
 * workbook, then takes a fresh copy and rebuilds the tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Control.Editors;
using Draritix.Windows.Forms;
using AboutDialogs;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Show a form to view and edit the repository metamodel.
  /// </summary>
  public class ModelEditorForm : Form, IDocumentManager
  {
    /// <summary>
    /// Sets the localized captions and fills modelImageList. Any exception is reported through
    /// HandleUnexpectedException rather than thrown, so the form object is still created even if
    /// this setup stops partway.
    /// </summary>
    public ModelEditorForm()
    {
      try
      {
        InitializeComponent();

        // Keeps the tree panel at least 90 pixels wide. The designer fixes Panel1 and gives Panel2
        // a 500-pixel minimum for the editors.
        splitContainer.Panel1MinSize = 30*3;

        this.MinimumSize = new Size(1000, 600);

        Icon = Utility.Current.ApplicationIcon;

        // The window caption is built from the application name and the localized form name.
        // AddElementsToTree replaces it once a model is loaded.
        Text = string.Format(Resources2.WindowNameFormat, Utility.Current.ApplicationName, DataContext.Current.Translations.fenladex_control_model_editor_form);

        fileToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_control_file;
        saveToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_control_save_wa;
        exitToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_control_exit;
        helpToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_control_help;
        // The about item opens the help page (see aboutToolStripMenuItem_Click), so it gets the
        // help caption as well.
        aboutToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_control_help;
        saveToolStripButton.Text = DataContext.Current.Translations.fenladex_control_save_wa;
        archiveModelToolStripButton.Text = DataContext.Current.Translations.fenladex_control_archive_model;

        // The order of these ten images sets their indexes in the list, and they must stay in step
        // with the ImageIndex constants below, from database at 0 to field at 9.
        modelImageList.Images.Add(Resources2.database_16);
        modelImageList.Images.Add(Resources2.block_16);
        modelImageList.Images.Add(Resources2.folder_block_16);
        modelImageList.Images.Add(Resources2.hook_16);
        modelImageList.Images.Add(Resources2.folder_hook_16);
        modelImageList.Images.Add(Resources2.pending_change_16);
        modelImageList.Images.Add(Resources2.folder_pending_change_16);
        modelImageList.Images.Add(Resources2.parameter_16);
        modelImageList.Images.Add(Resources2.folder_parameter_16);
        modelImageList.Images.Add(Resources2.field_16);
      }
      catch (Exception ex)
      {
        // Reports the failure instead of letting it escape the constructor.
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Shared cache whose Settings serve as the saved baseline. SaveModelChanges swaps Settings out
    /// and back, and FormClosing compares against it to detect unsaved edits.
    /// </summary>
    ModelCache modelCache;

    /// <summary>
    /// Working copy of the settings. Every tree node, NodeTag and editor points into this object
    /// graph, so it is replaced only after a successful save, followed by a tree rebuild.
    /// </summary>
    iea_database_v model;

    /// <summary>
    /// Workbook that SaveModelChanges writes to and rereads from, and that ArchiveModel passes on.
    /// </summary>
    Excel.Workbook workbook;

    /// <summary>
    /// Must run before the form is used. FormClosing, the save path and the tree all dereference
    /// model, which stays null until this runs. The copy is taken before the tree is built because
    /// the tree's nodes reference the copy's elements.
    /// </summary>
    public void SetDataSource(ModelCache modelCache, Excel.Workbook workbook)
    {
      try
      {
        this.workbook = workbook;
        this.modelCache = modelCache;

        this.model = DeepCopy(modelCache.Settings);

        this.AddElementsToTree();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Indexes into modelImageList. They match the order in which the constructor adds images, so
    /// each pair of item and folder icons must move together with the Images.Add calls.
    /// </summary>
    private const int ImageIndexModel = 0;
    private const int ImageIndexBlock = 1;
    private const int ImageIndexBlocks = 2;
    private const int ImageIndexHook = 3;
    private const int ImageIndexHooks = 4;
    private const int ImageIndexPendingChange = 5;
    private const int ImageIndexPendingChanges = 6;
    private const int ImageIndexParameter = 7;
    private const int ImageIndexParameters = 8;
    private const int ImageIndexField = 9;

    /// <summary>
    /// Round-trips the settings through Serialize and Deserialize to get a separate object graph.
    /// FormClosing uses the same Serialize output to tell whether the copy has drifted from the
    /// cache.
    /// </summary>
    private iea_database_v DeepCopy(iea_database_v original)
    {
      return iea_database_v.Deserialize(original.Serialize());
    }

    /// <summary>
    /// Clears and rebuilds the whole tree from model. Every node gets a new NodeTag, so editors
    /// cached in the old tags are dropped and recreated on the next selection. There is no try
    /// block here, so exceptions reach the caller's handler: SetDataSource, RefreshContent or
    /// SaveModelChanges.
    /// </summary>
    private void AddElementsToTree()
    {
      // Remembers the full text path of the current selection before Clear discards the nodes. It
      // is used after ExpandAll at the end of the method.
      string path = null;
      if (modelTreeView.SelectedNode != null)
        path = modelTreeView.SelectedNode.FullPath;

      modelTreeView.Nodes.Clear();

      //--------------------------------------

      var mdl = Utility.Current.GetModel(model);
        
      // The root node has a null key. Its text comes from Title, so a model coded ABC with the
      // translated name Sales shows as "ABC (Sales)".
      var treeNodeModel = modelTreeView.Nodes.Add(
        null
        , Title(DataContext.Current.Translations.fenladex_control_model, mdl.mdl_code, ((DataContextBase)DataContext.Current).GetTranslation(mdl.mdl_name))
        , ImageIndexModel
        , ImageIndexModel
        );
  
      // The root tag holds the single iea_models_v, which BeforeSelect maps to ModelEdit and
      // AfterSelect maps to the disabled add and remove buttons.
      treeNodeModel.Tag = new NodeTag(mdl);

      // When the model entity raises PropertyChanged, this refreshes the node text and window
      // caption. It acts only if the selected node's tag holds this same entity, since editors are
      // shown only for the selected node.
      mdl.PropertyChanged += (m_sender, e) =>
      {
        iea_models_v mdlLocal = (iea_models_v)m_sender;

        var treeNode = modelTreeView.SelectedNode;

        if (treeNode != null)
        {
          var modelTag = treeNode.Tag as NodeTag;

          if (modelTag != null)
          {
            // Reference comparison. It matches only the exact entity instance in the working copy
            // that this handler was attached to.
            if (modelTag.Element == mdlLocal)
            {
              treeNode.Text = Title(DataContext.Current.Translations.fenladex_control_model, mdlLocal.mdl_code, ((DataContextBase)DataContext.Current).GetTranslation(mdlLocal.mdl_name));
              this.Text = Utility.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_control_model_editor_form
                , string.Format("{0} ({1})", mdlLocal.mdl_code, ((DataContextBase)DataContext.Current).GetTranslation(mdlLocal.mdl_name))
                );
            }
          }
        }
      };

      // Sets the caption for the loaded model, for example "ABC (Sales)" passed as the detail to
      // FormatWindowTitle.
      this.Text = Utility.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_control_model_editor_form
        , string.Format("{0} ({1})", mdl.mdl_code, ((DataContextBase)DataContext.Current).GetTranslation(mdl.mdl_name))
        );

      //--------------------------------------

      var blocks = Utility.Current.GetBlocks(model);

      // Folder nodes are tagged with the whole list. BeforeSelect then shows a list editor,
      // AddElement appends to it, and RemoveElement reaches the list through the parent tag of an
      // item node.
      var treeNodeBlocksFolder = treeNodeModel.Nodes.Add(
        null
        , DataContext.Current.Translations.fenladex_blocks
        , ImageIndexBlocks
        , ImageIndexBlocks
        );

      treeNodeBlocksFolder.Tag = new NodeTag(blocks);

      // These two fonts are shared by every block and hook node and captured by their handlers.
      // Bold marks an active block or hook and regular marks an inactive one.
      var fontFromSkinBold = new Font(modelTreeView.Font, FontStyle.Bold);
      var fontFromSkinRegular = new Font(modelTreeView.Font, FontStyle.Regular);

      // Maps each block id to its tree node so that fields can be hung under their block in the
      // next pass. Add throws ArgumentException if two blocks share a blk_id, which aborts the
      // rebuild.
      Dictionary<Int64, TreeNode> blkLookup = new Dictionary<long, TreeNode>();

      // Blocks are listed by blk_code, not by download or upload order.
      foreach (var blk in blocks.OrderBy(m => m.blk_code))
      {
        // string.Format renders the null argument as empty, so the node key for block id 42 is
        // "_42". The text is the code with the translated plural label, such as "ORD (Orders)".
        var treeNodeBlock = treeNodeBlocksFolder.Nodes.Add(
          string.Format("{0}_{1}", null, blk.blk_id)
          , Title(DataContext.Current.Translations.fenladex_block, blk.blk_code, ((DataContextBase)DataContext.Current).GetTranslation(blk.blk_label_plural))
          , ImageIndexBlock
          , ImageIndexBlock
        );

        // Bold when blk_active_flag is set, regular otherwise. The handler below repeats this so
        // that toggling the flag in the editor updates the font.
        treeNodeBlock.NodeFont = blk.blk_active_flag ? fontFromSkinBold : fontFromSkinRegular;
        treeNodeBlock.Tag = new NodeTag(blk);

        blkLookup.Add(blk.blk_id, treeNodeBlock);

        // Keeps the selected block node's text and font in line with edits made in BlockEdit. It
        // does nothing when the edited block is not the selected node.
        blk.PropertyChanged += (m_sender, m_e) =>
        {
          iea_blocks_v placeHolder = (iea_blocks_v)m_sender;

          var treeNode = modelTreeView.SelectedNode;

          if (treeNode != null)
          {
            var tag = treeNode.Tag as NodeTag;

            if (tag != null)
            {
              if (tag.Element == placeHolder)
              {
                treeNode.Text = Title(DataContext.Current.Translations.fenladex_block, placeHolder.blk_code, ((DataContextBase)DataContext.Current).GetTranslation(placeHolder.blk_label_plural));
                treeNode.NodeFont = placeHolder.blk_active_flag ? fontFromSkinBold : fontFromSkinRegular;
              }
            }
          }
        };
      }

      //--------------------------------------

      var fields = Utility.Current.GetFields(model);

      // Fields are grouped by blk_id, then sorted by their translated singular label, or by
      // fid_name when that label is null or empty. Each block's children therefore come out in
      // label order.
      foreach (var fid in fields.OrderBy(f => f.blk_id).ThenBy(f => string.IsNullOrEmpty(f.fid_label_singular) ? f.fid_name : ((DataContextBase)DataContext.Current).GetTranslation(f.fid_label_singular)))
      {
        TreeNode blockNode;

        // A field whose blk_id has no block node is left out of the tree.
        if (blkLookup.TryGetValue(fid.blk_id, out blockNode))
        {
          var treeNodeField = blockNode.Nodes.Add(
            string.Format("{0}_{1}", null, fid.fid_id)
            , Title(DataContext.Current.Translations.fenladex_field, fid.fid_name, ((DataContextBase)DataContext.Current).GetTranslation(fid.fid_label_singular))
            , ImageIndexField
            , ImageIndexField
          );

          // Field nodes are always bold; fields carry no active flag here.
          treeNodeField.NodeFont = fontFromSkinBold;
          treeNodeField.Tag = new NodeTag(fid);

          // Refreshes the selected field node's text when FieldEdit changes its name or label.
          fid.PropertyChanged += (m_sender, m_e) =>
          {
            iea_fields_v placeHolder = (iea_fields_v)m_sender;

            var treeNode = modelTreeView.SelectedNode;

            if (treeNode != null)
            {
              var tag = treeNode.Tag as NodeTag;

              if (tag != null)
              {
                if (tag.Element == placeHolder)
                {
                  treeNode.Text = Title(DataContext.Current.Translations.fenladex_field, placeHolder.fid_name, ((DataContextBase)DataContext.Current).GetTranslation(placeHolder.fid_label_singular));
                  treeNode.NodeFont = fontFromSkinBold;
                }
              }
            }
          };
        }
      }

      //--------------------------------------

      var parameters = Utility.Current.GetParameters(model);

      // Folder for the model parameters, tagged with the full list for ModelParameterList and for
      // add and remove.
      var treeNodeParametersFolder = treeNodeModel.Nodes.Add(
        null
        , DataContext.Current.Translations.fenladex_parameters
        , ImageIndexParameters
        , ImageIndexParameters
        );

      treeNodeParametersFolder.Tag = new NodeTag(parameters);

      // Parameters are listed by prr_code, and each title shows the code with its translated
      // description.
      foreach (var par in parameters.OrderBy(p => p.prr_code))
      {
        var treeNodeParameter = treeNodeParametersFolder.Nodes.Add(
          string.Format("{0}_{1}", null, par.prr_id)
          , Title(DataContext.Current.Translations.fenladex_parameter, par.prr_code, ((DataContextBase)DataContext.Current).GetTranslation(par.prr_description))
          , ImageIndexParameter
          , ImageIndexParameter
        );

        treeNodeParameter.Tag = new NodeTag(par);

        // Updates only the text. Parameter nodes keep the tree's default font.
        par.PropertyChanged += (m_sender, e) =>
        {
          iea_parameters_v placeHolder = (iea_parameters_v)m_sender;

          var treeNode = modelTreeView.SelectedNode;

          if (treeNode != null)
          {
            var tag = treeNode.Tag as NodeTag;

            if (tag != null)
            {
              if (tag.Element == placeHolder)
              {
                treeNode.Text = Title(DataContext.Current.Translations.fenladex_parameter, placeHolder.prr_code, ((DataContextBase)DataContext.Current).GetTranslation(placeHolder.prr_description));
              }
            }
          }
        };
      }

      //--------------------------------------

      var hooks = Utility.Current.GetHooks(model);

      // Folder for hooks, tagged with the hook list used by HookList, AddElement and
      // RemoveElement.
      var treeNodeHooksFolder = treeNodeModel.Nodes.Add(
        null
        , DataContext.Current.Translations.fenladex_hooks
        , ImageIndexHooks
        , ImageIndexHooks
        );

      treeNodeHooksFolder.Tag = new NodeTag(hooks);

      // Hooks are listed in hok_load_order. AddElement keeps this order meaningful by shifting
      // later hooks when it inserts one.
      foreach (var hok in hooks.OrderBy(m => m.hok_load_order))
      {
        var treeNodeHook = treeNodeHooksFolder.Nodes.Add(
          string.Format("{0}_{1}", null, hok.hok_id)
          , Title(DataContext.Current.Translations.fenladex_hook, hok.hok_code, ((DataContextBase)DataContext.Current).GetTranslation(hok.hok_description))
          , ImageIndexHook
          , ImageIndexHook
        );

        // As with blocks, active hooks are bold and inactive ones regular, and the handler below
        // reapplies this after edits.
        treeNodeHook.NodeFont = hok.hok_active_flag ? fontFromSkinBold : fontFromSkinRegular;
        treeNodeHook.Tag = new NodeTag(hok);

        hok.PropertyChanged += (m_sender, e) =>
        {
          iea_hooks_v placeHolder = (iea_hooks_v)m_sender;

          var treeNode = modelTreeView.SelectedNode;

          if (treeNode != null)
          {
            var tag = treeNode.Tag as NodeTag;

            if (tag != null)
            {
              if (tag.Element == placeHolder)
              {
                treeNode.Text = Title(DataContext.Current.Translations.fenladex_hook, placeHolder.hok_code, ((DataContextBase)DataContext.Current).GetTranslation(placeHolder.hok_description));
                treeNode.NodeFont = placeHolder.hok_active_flag ? fontFromSkinBold : fontFromSkinRegular;
              }
            }
          }
        };
      }

      //--------------------------------------

      var pendingChanges = Utility.Current.GetPendingChanges(model);

      var treeNodePendingChangesFolder = treeNodeModel.Nodes.Add(
        null
        , DataContext.Current.Translations.fenladex_pending_changes
        , ImageIndexPendingChanges
        , ImageIndexPendingChanges
        );

      treeNodePendingChangesFolder.Tag = new NodeTag(pendingChanges);

      // Maps each block id to its block so that pending-change titles can show the block code. Add
      // throws on a duplicate blk_id, just as blkLookup does.
      Dictionary<Int64, iea_blocks_v > pceLookup = new Dictionary<long, iea_blocks_v>();

      foreach (var pce in blocks)
      {
        pceLookup.Add(pce.blk_id, pce);
      }

      // Pending changes are listed by the date of their first change.
      foreach (var pce in pendingChanges.OrderBy(c => c.pce_first_date_of_change))
      {
        // The indexer throws KeyNotFoundException when a pending change refers to a block id
        // missing from blocks, which aborts the rebuild.
        var block = pceLookup[pce.blk_id];

        // Title example: pce_seq 3 on block ORD with action Update gives label "3" and detail "ORD
        // Update", so the node reads "3 (ORD Update)".
        var treeNodePendingChange = treeNodePendingChangesFolder.Nodes.Add(
          string.Format("{0}_{1}", null, pce.pce_id)
          , Title(DataContext.Current.Translations.fenladex_pending_change, string.Format("{0}", pce.pce_seq), string.Format("{0} {1}", block.blk_code, this.Title(pce.pce_action)))
          , ImageIndexPendingChange
          , ImageIndexPendingChange
        );

        treeNodePendingChange.NodeFont = fontFromSkinBold;
        treeNodePendingChange.Tag = new NodeTag(pce);

        pce.PropertyChanged += (m_sender, e) =>
        {
          iea_pending_changes_v pendingChange = (iea_pending_changes_v)m_sender;

          var treeNode = modelTreeView.SelectedNode;

          if (treeNode != null)
          {
            var tag = treeNode.Tag as NodeTag;

            if (tag != null)
            {
              if (tag.Element == pendingChange)
              {
                // Looks up the block again at event time, in the dictionary the lambda captured,
                // so a changed blk_id shows the new block's code if that block existed when the
                // tree was built.
                var block2 = pceLookup[pendingChange.blk_id];

                treeNode.Text = Title(DataContext.Current.Translations.fenladex_pending_change, string.Format("{0}", pendingChange.pce_seq), string.Format("{0} {1}", block2.blk_code, this.Title(pendingChange.pce_action)));
                treeNode.NodeFont = fontFromSkinBold;
              }
            }
          }
        };
      }

      //--------------------------------------

      modelTreeView.ExpandAll();

      //--------------------------------------

      if (!string.IsNullOrEmpty(path))
      {
        // Splits the remembered path on the tree's PathSeparator, which the designer sets to a
        // backslash, to give one text segment per tree level.
        var sp = path.Split(modelTreeView.PathSeparator.ToCharArray());

        var eep = 0;

        // Only top-level nodes whose text equals the first segment are passed on to ExpandTo.
        foreach (TreeNode tn in modelTreeView.Nodes)
        {
          if (tn.Text.Equals(sp[eep]))
            ExpandTo(tn, sp, eep++);
        }
      }

      // Selection always goes back to the root node, whatever was selected before. This fires
      // BeforeSelect and AfterSelect, so the model editor and its button states come up after each
      // rebuild.
      if (modelTreeView.Nodes.Count > 0)
      {
        modelTreeView.SelectedNode = modelTreeView.Nodes[0];
      }
    }

    /// <summary>
    /// Maps a pending-change action to its localized word. Any value other than Insert, Update or
    /// Delete falls to the undetermined text.
    /// </summary>
    private string Title(iea_pending_changes_vPce_action value)
    {
      switch (value)
      {
        case iea_pending_changes_vPce_action.Insert:

          return DataContext.Current.Translations.fenladex_insert;

        case iea_pending_changes_vPce_action.Update:

          return DataContext.Current.Translations.fenladex_update;

        case iea_pending_changes_vPce_action.Delete:

          return DataContext.Current.Translations.fenladex_delete;

        default:

          return DataContext.Current.Translations.fenladex_undetermined_sc;
      }
    }

    /// <summary>
    /// Builds node text from a code and an optional detail. "ORD" with "Orders" gives "ORD
    /// (Orders)"; "ORD" alone gives "ORD"; with both empty, labelType is returned. With short80
    /// set, labelType is appended instead, giving "ORD (Orders) Block".
    /// </summary>
    private string Title(String labelType, string label, string label2, bool short80 = false)
    {
      // Long translated descriptions are cut to 80 characters by TruncateString before formatting,
      // so node text stays bounded.
      if (!string.IsNullOrEmpty(label2))
        label2 = Utility.Current.TruncateString(label2, 80);

      if (short80)
      {
        if (!string.IsNullOrEmpty(label2))
          return string.Format("{0} ({1}) {2}", label, label2, labelType);

        if (!string.IsNullOrEmpty(label))
          return string.Format("{0} {1}", label, labelType);

        return labelType;
      }

      if (!string.IsNullOrEmpty(label2))
        return string.Format("{0} ({1})", label, label2);

      if (!string.IsNullOrEmpty(label))
        return label;

      return labelType;
    }

    /// <summary>
    /// Expands treeNode, then compares each child's Text with the path segment at idx and recurses
    /// into children that match.
    /// </summary>
    private void ExpandTo(TreeNode treeNode, String[] path, int idx)
    {
      treeNode.Expand();
      
      if (path.Length > idx)
        return;

      foreach (TreeNode child in treeNode.Nodes)
      {
        if (child.Text.Equals(path[idx]))
          ExpandTo(child, path, idx++);
      }
    }

    #region Designer code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Holds the menu and tool strips at the top and the status strip at the bottom. The
    /// IDocumentManager properties hand its panels to hosted editors.
    /// </summary>
    private System.Windows.Forms.ToolStripContainer toolStripContainer;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.MenuStrip menuStrip;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.SplitContainer splitContainer;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
    /// <summary>
    /// Left-hand navigation tree. Its selection events drive editor switching and button states,
    /// and its context menu offers add and remove.
    /// </summary>
    private System.Windows.Forms.TreeView modelTreeView;
    private System.Windows.Forms.ToolStripButton saveToolStripButton;
    private System.Windows.Forms.ContextMenuStrip contextMenuModelTree;
    private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripButton addToolStripButton;
    private System.Windows.Forms.ToolStripButton deleteToolStripButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
    /// <summary>
    /// Filled in the constructor rather than the designer. Its indexes are the ImageIndex
    /// constants.
    /// </summary>
    private System.Windows.Forms.ImageList modelImageList;
    /// <summary>
    /// Archive button. It is enabled for every node type in AfterSelect and calls ArchiveModel.
    /// </summary>
    private System.Windows.Forms.ToolStripButton archiveModelToolStripButton;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only the designer's component container is disposed here. The editor controls live in the
      // Panel2 control tree while they are shown.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.modelTreeView = new System.Windows.Forms.TreeView();
      this.contextMenuModelTree = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.modelImageList = new System.Windows.Forms.ImageList(this.components);
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.addToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.deleteToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.archiveModelToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.contextMenuModelTree.SuspendLayout();
      this.menuStrip.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainer
      // 
      // 
      // toolStripContainer.BottomToolStripPanel
      // 
      this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
      // 
      // toolStripContainer.ContentPanel
      // 
      this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
      this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
      this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(718, 410);
      this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
      this.toolStripContainer.Name = "toolStripContainer";
      this.toolStripContainer.Size = new System.Drawing.Size(718, 459);
      this.toolStripContainer.TabIndex = 0;
      this.toolStripContainer.Text = "toolStripContainer";
      // 
      // toolStripContainer.TopToolStripPanel
      // 
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.menuStrip);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
      // 
      // statusStrip
      // 
      this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip.Location = new System.Drawing.Point(0, 0);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(718, 22);
      this.statusStrip.TabIndex = 0;
      // 
      // splitContainer
      // 
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
      this.splitContainer.Name = "splitContainer";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.modelTreeView);
      this.splitContainer.Panel2.AutoScroll = true;
      this.splitContainer.Panel2.AutoScrollMinSize = new System.Drawing.Size(500, 0);
      this.splitContainer.Panel2MinSize = 500;
      this.splitContainer.Size = new System.Drawing.Size(718, 410);
      this.splitContainer.SplitterDistance = 239;
      this.splitContainer.SplitterWidth = 3;
      this.splitContainer.TabIndex = 0;
      // 
      // modelTreeView
      // 
      this.modelTreeView.ContextMenuStrip = this.contextMenuModelTree;
      this.modelTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.modelTreeView.FullRowSelect = true;
      this.modelTreeView.HideSelection = false;
      this.modelTreeView.ImageIndex = 0;
      this.modelTreeView.ImageList = this.modelImageList;
      this.modelTreeView.Location = new System.Drawing.Point(0, 0);
      this.modelTreeView.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
      this.modelTreeView.Name = "modelTreeView";
      this.modelTreeView.PathSeparator = "\\";
      this.modelTreeView.SelectedImageIndex = 0;
      this.modelTreeView.Size = new System.Drawing.Size(239, 410);
      this.modelTreeView.TabIndex = 0;
      this.modelTreeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.modelTreeView_BeforeSelect);
      this.modelTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.modelTreeView_AfterSelect);
      this.modelTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
      this.modelTreeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.modelTreeView_MouseDown);
      // 
      // contextMenuModelTree
      // 
      this.contextMenuModelTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.removeToolStripMenuItem});
      this.contextMenuModelTree.Name = "contextMenuModelTree";
      this.contextMenuModelTree.Size = new System.Drawing.Size(118, 48);
      this.contextMenuModelTree.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuModelTree_Opening);
      // 
      // addToolStripMenuItem
      // 
      this.addToolStripMenuItem.Name = "addToolStripMenuItem";
      this.addToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
      this.addToolStripMenuItem.Text = "Add";
      this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
      // 
      // removeToolStripMenuItem
      // 
      this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
      this.removeToolStripMenuItem.Size = new System.Drawing.Size(117, 22);
      this.removeToolStripMenuItem.Text = "Remove";
      this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
      // 
      // modelImageList
      // 
      this.modelImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.modelImageList.ImageSize = new System.Drawing.Size(16, 16);
      this.modelImageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // menuStrip
      // 
      this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
      this.menuStrip.Location = new System.Drawing.Point(0, 0);
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.Size = new System.Drawing.Size(718, 24);
      this.menuStrip.TabIndex = 0;
      this.menuStrip.Text = "menuStrip";
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
      this.fileToolStripMenuItem.Text = "File";
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.saveToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
      this.saveToolStripMenuItem.Text = "&Save";
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(164, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.ShortcutKeyDisplayString = "";
      this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(167, 22);
      this.exitToolStripMenuItem.Text = "Exit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
      this.helpToolStripMenuItem.Text = "Help";
      // 
      // aboutToolStripMenuItem
      // 
      this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
      this.aboutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F1)));
      this.aboutToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
      this.aboutToolStripMenuItem.Text = "Help";
      this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
      // 
      // toolStrip
      // 
      this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.toolStripSeparator,
            this.addToolStripButton,
            this.deleteToolStripButton,
            this.archiveModelToolStripButton});
      this.toolStrip.Location = new System.Drawing.Point(0, 24);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(718, 25);
      this.toolStrip.TabIndex = 1;
      // 
      // saveToolStripButton
      // 
      this.saveToolStripButton.Image = global::AboutDialogs.Resources2.saveHS;
      this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.saveToolStripButton.Name = "saveToolStripButton";
      this.saveToolStripButton.Size = new System.Drawing.Size(97, 22);
      this.saveToolStripButton.Text = "&Save Changes";
      this.saveToolStripButton.Click += new System.EventHandler(this.SaveToolStripButton_Click);
      // 
      // toolStripSeparator
      // 
      this.toolStripSeparator.Name = "toolStripSeparator";
      this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
      // 
      // addToolStripButton
      // 
      this.addToolStripButton.Image = global::AboutDialogs.Resources2.NewIcon;
      this.addToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.addToolStripButton.Name = "addToolStripButton";
      this.addToolStripButton.Size = new System.Drawing.Size(74, 22);
      this.addToolStripButton.Text = "Add";
      this.addToolStripButton.Click += new System.EventHandler(this.addToolStripButton_Click);
      // 
      // deleteToolStripButton
      // 
      this.deleteToolStripButton.Image = global::AboutDialogs.Resources2.delete;
      this.deleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.deleteToolStripButton.Name = "deleteToolStripButton";
      this.deleteToolStripButton.Size = new System.Drawing.Size(99, 22);
      this.deleteToolStripButton.Text = "Remove";
      this.deleteToolStripButton.Click += new System.EventHandler(this.deleteToolStripButton_Click);
      // 
      // archiveModelToolStripButton
      // 
      this.archiveModelToolStripButton.Image = global::AboutDialogs.Resources2.publish_to_new_model_32;
      this.archiveModelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.archiveModelToolStripButton.Name = "archiveModelToolStripButton";
      this.archiveModelToolStripButton.Size = new System.Drawing.Size(98, 22);
      this.archiveModelToolStripButton.Text = "Archive model";
      this.archiveModelToolStripButton.Click += new System.EventHandler(this.toolStripButtonArchive_Click);
      // 
      // ModelEditorForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(718, 459);
      this.Controls.Add(this.toolStripContainer);
      this.MainMenuStrip = this.menuStrip;
      this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
      this.Name = "ModelEditor";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "ModelEditor";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModelEditorForm_FormClosing);
      this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.BottomToolStripPanel.PerformLayout();
      this.toolStripContainer.ContentPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer.TopToolStripPanel.PerformLayout();
      this.toolStripContainer.ResumeLayout(false);
      this.toolStripContainer.PerformLayout();
      this.splitContainer.Panel1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
      this.splitContainer.ResumeLayout(false);
      this.contextMenuModelTree.ResumeLayout(false);
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    #endregion

    /// <summary>
    /// Detects unsaved edits by comparing the serialized working copy with the serialized cache
    /// settings. If they differ, it asks whether to save before closing.
    /// </summary>
    private void ModelEditorForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        // Raises validation on the active control so that its Validating and Validated handlers
        // run before the comparison. The returned value is not used.
        bool fValid = this.Validate();

        // Any serialized difference counts as a change, including edits later undone by hand that
        // serialize differently.
        if (!model.Serialize().Equals(modelCache.Settings.Serialize()))
        {
          DialogResult result = MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_close_before_save_model, Utility.Current.ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

          switch (result)
          {
            // Cancel keeps the form open. Yes keeps it open only if the save fails. Any other
            // answer lets the form close and the working copy is discarded.
            case DialogResult.Cancel:
              e.Cancel = true;
              break;

            case DialogResult.Yes:
              if (!SaveModelChanges())
                e.Cancel = true;
              break;

            default:
              break;
          }
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Runs before the tree selection moves. It lets the current editors veto the change, then
    /// shows the editor for the target node, creating it on first visit.
    /// </summary>
    private void modelTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      try
      {
        NodeTag treeTag = e.Node.Tag as NodeTag;

        if (treeTag != null)
        {
          // Deactivate the previous document views.

          foreach (Draritix.Windows.Forms.IDocument form in splitContainer.Panel2.Controls)
          {
            // Each shown editor must agree to deactivate. A single false cancels the selection, so
            // the user stays on the current editor and the panel is left as it was.
            if (!form.Deactivate())
              e.Cancel = true;
          }

          // Returning here skips clearing Panel2, so the vetoing editor stays in place.
          if (e.Cancel)
            return;

          // Clear the right panel.

          splitContainer.Panel2.Controls.Clear();

          // Create and/or activate the navigated-to document view.

          if (!treeTag.IsInitialized)
          {
            // The model entity of the working copy, handed to the editors that take modelCache and
            // the model.
            var emdl = Utility.Current.GetModel(model);

            // Tests run in this order against the tag's element. Folder tags hold List instances
            // and item tags hold single entities, so each type reaches exactly one branch.
            if (treeTag.Element as iea_models_v != null)
            {
              Draritix.Producer.Control.Editors.ModelEdit edit = new Draritix.Producer.Control.Editors.ModelEdit();

              // Editors receive the working copy, never modelCache.Settings, so edits stay
              // uncommitted until a save.
              edit.SetDataSource(model, (iea_models_v)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as List<iea_parameters_v> != null)
            {
              ModelParameterList edit = new ModelParameterList();

              // Parameter and field editors also get modelCache and the model entity.
              edit.SetDataSource(modelCache, emdl, (List<iea_parameters_v>)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as iea_parameters_v != null)
            {
              Draritix.Producer.Control.Editors.ModelParameterEdit edit = new Draritix.Producer.Control.Editors.ModelParameterEdit();

              edit.SetDataSource(modelCache, emdl, (iea_parameters_v)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as List<iea_blocks_v> != null)
            {
              Draritix.Producer.Control.Editors.BlockList edit = new Draritix.Producer.Control.Editors.BlockList();

              edit.SetDataSource(model, (List<iea_blocks_v>)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as iea_blocks_v != null)
            {
              Draritix.Producer.Control.Editors.BlockEdit edit = new Draritix.Producer.Control.Editors.BlockEdit();

              edit.SetDataSource(model, (iea_blocks_v)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as List<iea_hooks_v> != null)
            {
              Draritix.Producer.Control.Editors.HookList edit = new Draritix.Producer.Control.Editors.HookList();

              edit.SetDataSource(model, (List<iea_hooks_v>)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as iea_hooks_v != null)
            {
              Draritix.Producer.Control.Editors.HookEdit edit = new Draritix.Producer.Control.Editors.HookEdit();

              edit.SetDataSource((iea_hooks_v)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as iea_fields_v != null)
            {
              Draritix.Producer.Control.Editors.FieldEdit edit = new Draritix.Producer.Control.Editors.FieldEdit();

              // FieldEdit is handed this form as its IDocumentManager before its data source is
              // set.
              edit.Initialize(this);

              edit.SetDataSource(modelCache, emdl, (iea_fields_v)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as List<iea_pending_changes_v> != null)
            {
              Draritix.Producer.Control.Editors.PendingChangeListEdit edit = new Draritix.Producer.Control.Editors.PendingChangeListEdit();

              edit.SetDataSource(model, (List<iea_pending_changes_v>)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else if (treeTag.Element as iea_pending_changes_v != null)
            {
              Draritix.Producer.Control.Editors.PendingChangeEdit edit = new Draritix.Producer.Control.Editors.PendingChangeEdit();

              edit.SetDataSource(model, (iea_pending_changes_v)treeTag.Element);

              treeTag.Control = edit;
              treeTag.IsInitialized = true;
            }
            else
            {
              // A tag element of any other type ends in HandleUnexpectedException through the
              // catch below. e.Cancel is not set by this path.
              throw new ArgumentOutOfRangeException("Unsupported type for model editing tree view.");
            }
          }

          // The cached editor is reused on later visits, so its state survives switching between
          // nodes until the tree is rebuilt.
          var control = treeTag.Control;

          // Editors that implement IDocument are activated before they are docked and added.
          if (control as Draritix.Windows.Forms.IDocument != null)
          {
            (control as Draritix.Windows.Forms.IDocument).Activate();
          }

          // Fills the right panel. Panel2's AutoScrollMinSize of 500 pixels gives scroll bars when
          // the editor is wider.
          control.Dock = DockStyle.Fill;

          splitContainer.Panel2.Controls.Add(control);

          splitContainer.Dock = DockStyle.Fill;
        }
        else
        {
          // Nodes without a NodeTag are reported through HandleUnexpectedException.
          throw new ArgumentNullException("An entry with Tag set to type ModelTreeViewTag must be available.");
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Toolbar save: validates the active control, then calls SaveModelChanges. Neither result is
    /// acted on here, because SaveModelChanges shows its own messages.
    /// </summary>
    private void SaveToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        bool fInvalid = !this.Validate();

        bool fSave = SaveModelChanges();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Context-menu add. It shares AddElement with the toolbar button.
    /// </summary>
    private void addToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      try
      {
        AddElement();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Context-menu remove. It shares RemoveElement with the toolbar button and the Delete key.
    /// </summary>
    private void removeToolStripMenuItem_Click(object sender, System.EventArgs e)
    {
      try
      {
        RemoveElement();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    private void addToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        AddElement();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    private void deleteToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        RemoveElement();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Creates a new element in the working copy through Utility and adds its node, choosing the
    /// kind from the selected node. A folder appends to its own children and an item inserts before
    /// itself in its folder. The new node is then selected, which opens its editor through
    /// BeforeSelect.
    /// </summary>
    private void AddElement()
    {
      try
      {
        if (modelTreeView.SelectedNode != null)
        {
          NodeTag modelTag = modelTreeView.SelectedNode.Tag as NodeTag;
          if (modelTag != null)
          {
            // Selected node is the blocks folder: the new block is appended at the end of the
            // folder.
            if (modelTag.Element as List<iea_blocks_v> != null)
            {
              // Utility.AddBlock creates the block in model. Its blk_id and blk_code feed the node
              // key and text.
              var newBlock = Utility.Current.AddBlock(model);

              TreeNode treeNodeBlock = modelTreeView.SelectedNode.Nodes.Add(
                "{0}_{1}".Length > 0 ? string.Format("{0}_{1}", null, newBlock.blk_id) : null
                , newBlock.blk_code
                , ImageIndexBlock
                , ImageIndexBlock);

              treeNodeBlock.Tag = new NodeTag(newBlock);
              // Selecting the new node runs BeforeSelect, which can be cancelled if the current
              // editor refuses to deactivate.
              modelTreeView.SelectedNode = treeNodeBlock;
            }
            else if (modelTag.Element as iea_blocks_v != null)
            {
              // should be added to the parent block list

              NodeTag parentModelTag = modelTreeView.SelectedNode.Parent.Tag as NodeTag;
              // Selected node is a block: the new block goes into the same folder, just before the
              // selected one.
              if (parentModelTag != null)
              {
                var newBlock = Utility.Current.AddBlock(model);
                var curBlock = (iea_blocks_v)modelTag.Element;

                // Inserting at the selected node's index places the new node above it and moves
                // the selected node down by one.
                TreeNode treeNodeBlock = modelTreeView.SelectedNode.Parent.Nodes.Insert
                  ( modelTreeView.SelectedNode.Index
                  , string.Format("{0}_{1}", null, newBlock.blk_id)
                  , newBlock.blk_code
                  , ImageIndexBlock
                  , ImageIndexBlock);

                // Copies the neighbour's download and upload order so that the new block sorts
                // next to it in those orders.
                newBlock.blk_download_order = curBlock.blk_download_order;
                newBlock.blk_upload_order = curBlock.blk_upload_order;

                treeNodeBlock.Tag = new NodeTag(newBlock);
                modelTreeView.SelectedNode = treeNodeBlock;
              }
            }
            else if (modelTag.Element as List<iea_parameters_v> != null)
            {
              // Parameters appended to the folder get no ordering value, since the tree lists
              // parameters by code.
              var newParameter = Utility.Current.AddParameter(model);

              TreeNode treeNodeParameter = modelTreeView.SelectedNode.Nodes.Add(
                string.Format("{0}_{1}", null, newParameter.prr_id)
                , newParameter.prr_code
                , ImageIndexParameter
                , ImageIndexParameter);

              treeNodeParameter.Tag = new NodeTag(newParameter);
              modelTreeView.SelectedNode = treeNodeParameter;
            }
            else if (modelTag.Element as iea_parameters_v != null)
            {
              // should be added to the parent parameter list

              NodeTag parentModelTag = modelTreeView.SelectedNode.Parent.Tag as NodeTag;
              if (parentModelTag != null)
              {
                var newParameter = Utility.Current.AddParameter(model);

                // The new parameter is inserted above the selected one. Unlike blocks and hooks,
                // it inherits no order field.
                TreeNode treeNodeParameter = modelTreeView.SelectedNode.Parent.Nodes.Insert
                  ( modelTreeView.SelectedNode.Index
                  , string.Format("{0}_{1}", null, newParameter.prr_id)
                  , newParameter.prr_code
                  , ImageIndexParameter
                  , ImageIndexParameter);

                treeNodeParameter.Tag = new NodeTag(newParameter);
                modelTreeView.SelectedNode = treeNodeParameter;
              }
            }
            else if (modelTag.Element as List<iea_hooks_v> != null)
            {
              // Hooks appended to the folder keep whatever hok_load_order AddHook assigns.
              var newHook = Utility.Current.AddHook(model);

              TreeNode treeNodeHook = modelTreeView.SelectedNode.Nodes.Add(
                string.Format("{0}_{1}", null, newHook.hok_id)
                , newHook.hok_code
                , ImageIndexHook
                , ImageIndexHook);

              treeNodeHook.Tag = new NodeTag(newHook);
              modelTreeView.SelectedNode = treeNodeHook;
            }
            else if (modelTag.Element as iea_hooks_v != null)
            {
              // should be added to the parent hook list

              NodeTag parentModelTag = modelTreeView.SelectedNode.Parent.Tag as NodeTag;
              if (parentModelTag != null)
              {
                var newHook = Utility.Current.AddHook(model);
                var curHook = (iea_hooks_v)modelTag.Element;

                // The new hook is placed above the selected hook, which then moves down one index.
                TreeNode treeNodeHook = modelTreeView.SelectedNode.Parent.Nodes.Insert
                  ( modelTreeView.SelectedNode.Index
                  , string.Format("{0}_{1}", null, newHook.hok_id)
                  , newHook.hok_code
                  , ImageIndexHook
                  , ImageIndexHook);

                // The new hook takes over the selected hook's load order, so the loop below must
                // push the selected hook and every later one up by one.
                newHook.hok_load_order = curHook.hok_load_order;

                treeNodeHook.Tag = new NodeTag(newHook);

                // Move the following hooks one position further in the load order.
                for (int i = modelTreeView.SelectedNode.Index; i < modelTreeView.SelectedNode.Parent.Nodes.Count; i++)
                {
                  // SelectedNode is still the old hook, now one index lower, so the loop starts
                  // with it and leaves the new hook alone. Example: A=1, B=2, C=3 with B selected;
                  // new N gets 2 and is placed above B; the loop bumps B to 3 and C to 4.
                  var tn = modelTreeView.SelectedNode.Parent.Nodes[i];

                  var tag = (tn.Tag as NodeTag);

                  if (tag.Element != null)
                  {
                    if (tag.Element as iea_hooks_v != null)
                    {
                      var tagHok = (iea_hooks_v)tag.Element;
                      // Adds one to the load order of each hook from the old selection to the end
                      // of the folder.
                      tagHok.hok_load_order = tagHok.hok_load_order + 1;
                    }
                  }
                }

                // Moves the selection to the new hook only after renumbering, because the loop
                // relies on SelectedNode.
                modelTreeView.SelectedNode = treeNodeHook;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Deletes the selected block, parameter, hook or pending change after confirmation. The list
    /// is taken from the parent folder's tag and the deletion goes through Utility. The model node,
    /// folders and fields have no branch, so nothing happens for them.
    /// </summary>
    private void RemoveElement()
    {
      try
      {
        if (modelTreeView.SelectedNode != null)
        {
          NodeTag modelTag = modelTreeView.SelectedNode.Tag as NodeTag;
          if (modelTag != null)
          {
            if (modelTag.Element as iea_blocks_v != null)
            {
              // The confirmation defaults to Cancel, so pressing Enter or Delete twice does not
              // remove anything.
              if (MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_block, Utility.Current.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
              {
                NodeTag parent = GetParentModelTag(modelTreeView.SelectedNode);
                if (parent != null)
                {
                  if (parent.Element != null)
                  {
                    // The parent of an item node is its folder, whose tag holds the list the
                    // element lives in.
                    var tags = (List<iea_blocks_v>)parent.Element;
                    var tag = (iea_blocks_v)modelTag.Element;

                    // Utility removes the block from the working copy using the model and the
                    // folder list.
                    Utility.Current.DeleteBlock(model, tags, tag);

                    // The node is removed only after the model deletion has returned, so a failing
                    // delete leaves the tree as it was.
                    modelTreeView.SelectedNode.Remove();
                  }
                }
              }
            }
            else if (modelTag.Element as iea_parameters_v != null)
            {
              if (MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_parameter, Utility.Current.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
              {
                NodeTag parent = GetParentModelTag(modelTreeView.SelectedNode);
                if (parent != null)
                {
                  if (parent.Element != null)
                  {
                    var tags = (List<iea_parameters_v>)parent.Element;
                    var tag = (iea_parameters_v)modelTag.Element;

                    Utility.Current.DeleteParameter(model, tags, tag);

                    modelTreeView.SelectedNode.Remove();
                  }
                }
              }
            }
            else if (modelTag.Element as iea_hooks_v != null)
            {
              if (MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_hook, Utility.Current.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
              {
                NodeTag parent = GetParentModelTag(modelTreeView.SelectedNode);
                if (parent != null)
                {
                  if (parent.Element != null)
                  {
                    var tags = (List<iea_hooks_v>)parent.Element;
                    var tag = (iea_hooks_v)modelTag.Element;

                    Utility.Current.DeleteHook(model, tags, tag);

                    modelTreeView.SelectedNode.Remove();
                  }
                }
              }
            }
            else if (modelTag.Element as iea_pending_changes_v != null)
            {
              if (MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_delete_pending_change, Utility.Current.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.OK)
              {
                NodeTag parent = GetParentModelTag(modelTreeView.SelectedNode);
                if (parent != null)
                {
                  if (parent.Element != null)
                  {
                    var tags = (List<iea_pending_changes_v>)parent.Element;
                    var tag = (iea_pending_changes_v)modelTag.Element;

                    Utility.Current.DeletePendingChange(model, tags, tag);

                    modelTreeView.SelectedNode.Remove();
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Toolbar archive action. Errors are reported rather than thrown.
    /// </summary>
    private void toolStripButtonArchive_Click(object sender, EventArgs e)
    {
      try
      {
        ArchiveModel();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Passes the workbook to Utility.ArchiveModel. It has no handler of its own, so failures
    /// surface in the caller's catch.
    /// </summary>
    private void ArchiveModel()
    {
      Utility.Current.ArchiveModel(this.workbook);
    }

    /// <summary>
    /// Returns the parent node's tag as a NodeTag, or null when there is no node, no parent, no
    /// tag, or a tag of another type.
    /// </summary>
    private NodeTag GetParentModelTag(TreeNode selectedNode)
    {
      try
      {
        if ((selectedNode != null) && (selectedNode.Parent != null) && (selectedNode.Parent.Tag != null))
        {
          return selectedNode.Parent.Tag as NodeTag;
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }

      return null;
    }

    /// <summary>
    /// Same lookup without the try block and without the explicit tag check; the as cast still
    /// yields null for a missing tag.
    /// </summary>
    private NodeTag GetParentModelTagUnsecured(TreeNode selectedNode)
    {
      if ((selectedNode != null) && (selectedNode.Parent != null))
      {
        return selectedNode.Parent.Tag as NodeTag;
      }

      return null;
    }

    /// <summary>
    /// Escape closes the form, going through FormClosing and its unsaved-changes prompt. Other keys
    /// get the default dialog handling.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      try
      {
        switch (keyData)
        {
          case Keys.Escape:
            this.Close();
            return true;
        }

        return base.ProcessDialogKey(keyData);
      }
      catch(Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }

      // Reached only after an exception was reported. Returning true marks the key as handled.
      return true;
    }

    #region IDocumentManager Members

    /// <summary>
    /// IDocumentManager: exposes the form's status strip to hosted editors such as FieldEdit.
    /// </summary>
    public StatusStrip StatusStrip
    {
      get { return statusStrip; }
    }

    public ToolStripPanel DefaultToolStripPanel
    {
      // The default panel handed to editors is the bottom tool strip panel, the same one
      // BottomToolStripPanel returns.
      get { return toolStripContainer.BottomToolStripPanel; }
    }

    public ToolStripPanel BottomToolStripPanel
    {
      get { return toolStripContainer.BottomToolStripPanel; }
    }

    public ToolStripPanel LeftToolStripPanel
    {
      get { return toolStripContainer.LeftToolStripPanel; }
    }

    public ToolStripPanel RightToolStripPanel
    {
      get { return toolStripContainer.RightToolStripPanel; }
    }

    public ToolStripPanel TopToolStripPanel
    {
      get { return toolStripContainer.TopToolStripPanel; }
    }

    public ToolStripContentPanel ToolStripContentPanel
    {
      // Always null. This form gives hosted documents no content panel through this property.
      get { return null; }
    }

    /// <summary>
    /// Rebuilds the tree from the current working copy without taking a new copy, so unsaved edits
    /// are kept. As after any rebuild, the root node ends up selected.
    /// </summary>
    public void RefreshContent()
    {
      try
      {
        this.AddElementsToTree();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }
    #endregion

    /// <summary>
    /// The Delete key on the tree runs the same removal as the remove button, confirmation
    /// included.
    /// </summary>
    private void treeView_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        Keys keyEvent = e.KeyCode;

        switch (keyEvent)
        {
          case Keys.Delete:
            RemoveElement();
            break;

          default:
            break;
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// A right click selects the node under the pointer so that the context menu and AfterSelect
    /// act on it. Left clicks keep the tree's own selection behaviour.
    /// </summary>
    private void modelTreeView_MouseDown(object sender, MouseEventArgs e)
    {
      //Get the node where you right-clicked by using GetNodeAt method
      if (e.Button == MouseButtons.Right)
      {
        TreeNode thenode;
        Point p = new Point(e.X, e.Y);
        thenode = modelTreeView.GetNodeAt(p);

        // A click on empty space selects nothing, and contextMenuModelTree_Opening then cancels if
        // nothing is selected.
        if (thenode != null)
        {
          //Select the node so the users know which node was right-clicked
          modelTreeView.SelectedNode = thenode;
        }
      }
    }

    /// <summary>
    /// Exit goes through Close, so the unsaved-changes prompt in FormClosing still applies.
    /// </summary>
    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        this.Close();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Opens the model editor help page by its path relative to the help root.
        Utility.Current.OpenHelp("Control/Object_oriented_model_editor.html");
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Validates the active control first so that its Validating and Validated handlers run
        // before the save.
        this.Validate();

        SaveModelChanges();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Suppresses the context menu when no node is selected or the node has no NodeTag, so add and
    /// remove never run without a tag.
    /// </summary>
    private void contextMenuModelTree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        if (modelTreeView.SelectedNode != null)
        {
          NodeTag modelTag = modelTreeView.SelectedNode.Tag as NodeTag;
          if (modelTag == null)
          {
            e.Cancel = true;
          }
        }
        else
        {
          e.Cancel = true;
        }
      }
      catch(Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Sets the captions and enabled state of add, remove and archive after the selection has
    /// moved. The enabled flags mirror the branches AddElement and RemoveElement actually handle.
    /// </summary>
    private void modelTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      try
      {
        if (modelTreeView.SelectedNode != null)
        {
          NodeTag modelTag = modelTreeView.SelectedNode.Tag as NodeTag;
          if (modelTag != null)
          {
            // The model node allows neither add nor remove, only archive.
            if (modelTag.Element as iea_models_v != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_model, false);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_model, false);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as List<iea_parameters_v> != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_parameter, true);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_parameter, false);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as iea_parameters_v != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_parameter, true);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_parameter, true);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as List<iea_blocks_v> != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_block, true);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_block, false);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as iea_blocks_v != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_block, true);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_block, true);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as List<iea_hooks_v> != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_hook, true);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_hook, false);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as iea_hooks_v != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_hook, true);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_hook, true);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as iea_fields_v != null)
            {
              // Fields cannot be added or removed from this form, so both commands are disabled.
              AddButtonText(DataContext.Current.Translations.fenladex_add_field, false);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_field, false);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as List<iea_pending_changes_v> != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_pending_change, false);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_pending_change, false);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else if (modelTag.Element as iea_pending_changes_v != null)
            {
              AddButtonText(DataContext.Current.Translations.fenladex_add_pending_change, false);
              RemoveButtonText(DataContext.Current.Translations.fenladex_control_remove_pending_change, true);
              ArchiveModelButtonText(DataContext.Current.Translations.fenladex_control_archive_model, true);
            }
            else
            {
              // A tag element type with no branch is reported through HandleUnexpectedException.
              throw new ArgumentOutOfRangeException("Unexpected model tree node type.");
            }
          }
        }
      }
      catch(Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Archive is the only command set on the toolbar alone, because the context menu has no
    /// archive item.
    /// </summary>
    private void ArchiveModelButtonText(string translation, bool v)
    {
      archiveModelToolStripButton.Text    = translation;
      archiveModelToolStripButton.Enabled = v;
    }

    /// <summary>
    /// Updates the toolbar button and the context-menu item together so that both show the same
    /// caption and enabled state.
    /// </summary>
    private void RemoveButtonText(string translation, bool v)
    {
      deleteToolStripButton.Text = removeToolStripMenuItem.Text = translation;
      deleteToolStripButton.Enabled = removeToolStripMenuItem.Enabled = v;
    }

    /// <summary>
    /// Keeps the add button and add menu item in step, just as RemoveButtonText does for remove.
    /// </summary>
    private void AddButtonText(string translation, bool v)
    {
      addToolStripButton.Text = addToolStripMenuItem.Text = translation;
      addToolStripButton.Enabled = addToolStripMenuItem.Enabled = v;
    }

    /// <summary>
    /// Commits the working copy: it places model in the cache, checks hook locations, writes the
    /// workbook repository and reads it back. It returns true on success and on Retry, false
    /// otherwise. Whenever the save does not go through, the previous Settings are put back so that
    /// the cache keeps the last saved state.
    /// </summary>
    private bool SaveModelChanges()
    {
      iea_database_v modelSave = null;

      try
      {
        // Keeps the current settings so that every failure path can restore them.
        modelSave = modelCache.Settings;

        // ValidateHookLocations and SaveWorkbookRepository work from the cache, so the working
        // copy must be placed there first.
        modelCache.Settings = model;

        // Failed hook validation restores the old settings and returns false without writing the
        // workbook.
        if (!Utility.Current.ValidateHookLocations(modelCache))
        {
          modelCache.Settings = modelSave;

          return false;
        }

        // Writes the repository into the workbook. Only ReadWorkbookRepository's result decides
        // whether the save counts as successful.
        Utility.Current.SaveWorkbookRepository(this.workbook);

        // After a successful read-back, a new deep copy of whatever the cache now holds becomes
        // the working model. The cache and the copy are then separate again and FormClosing sees
        // no difference.
        if (Utility.Current.ReadWorkbookRepository(this.workbook))
        {
          //--------------------
          // Make a new save.
          //--------------------
          this.model = DeepCopy(modelCache.Settings);

          System.Windows.Forms.MessageBox.Show(DataContext.Current.Translations.fenladex_control_saved_repository_changes
            , CacheManager.Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);

          // Rebuilds the tree against the new copy. Old nodes and cached editors still point at
          // the previous graph and are discarded.
          this.AddElementsToTree();

          return true;
        }

        // The dialog defaults to Cancel (Button2). Retry puts the previous settings back and
        // returns true. Cancel also puts the previous settings back and ends at the final return
        // false.
        if (System.Windows.Forms.MessageBox.Show(DataContext.Current.Translations.fenladex_cannot_save_should_exit
          , CacheManager.Current.ApplicationName, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) == DialogResult.Retry)
        {
          modelCache.Settings = modelSave;

          return true;
        }

        // Reached when the user chose Cancel. The method then falls through to return false.
        modelCache.Settings = modelSave;
      }
      catch (Exception ex)
      {
        // Restores the old settings only if the cache still holds the working copy. Settings
        // replaced by another step are left alone.
        if (modelSave != null && modelCache.Settings == model)
          modelCache.Settings = modelSave;

        Utility.Current.HandleUnexpectedException(ex);
      }

      // Every failure path ends here with false, which keeps the form open in FormClosing.
      return false;
    }

    /// <summary>
    /// Tag of a model tree node: the model element and the editor shown for it.
    /// </summary>
    private class NodeTag
    {
      /// <summary>
      /// Either a single model entity or a List of entities for a folder node. It is set once in
      /// the constructor.
      /// </summary>
      private object element;
      private System.Windows.Forms.Control control;
      private bool isInitialized;

      /// <summary>
      /// The element is fixed at construction. The editor is attached later by BeforeSelect.
      /// </summary>
      public NodeTag(object element)
      {
        this.element = element;
      }

      /// <summary>
      /// Read by BeforeSelect, AfterSelect, AddElement, RemoveElement and the PropertyChanged
      /// handlers to decide what the node represents.
      /// </summary>
      public object Element
      {
        get { return element; }
      }

      /// <summary>
      /// Editor created for this node on its first selection. It is reused on later visits until
      /// the tree is rebuilt.
      /// </summary>
      public System.Windows.Forms.Control Control
      {
        get { return control; }
        set { control = value; }
      }

      /// <summary>
      /// Set together with Control in BeforeSelect. While false, the next selection creates a new
      /// editor.
      /// </summary>
      public bool IsInitialized
      {
        get { return isInitialized; }
        set { isInitialized = value; }
      }
    }
  }
}
