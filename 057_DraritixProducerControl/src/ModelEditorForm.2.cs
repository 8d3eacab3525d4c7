/*
 * Hosts a Windows Forms editor for a model. A tree on the left lists the model with its blocks and
 * their fields, parameters, pending changes, hooks and revisions, and the right panel shows an
 * editor control for the selected node. SetDataSource must run before the form is used: it keeps
 * the shared ModelCache and Excel workbook and builds localDatabase, a serialized copy of the
 * cache settings that the editors and the add and remove actions work on. InitializeTreeControl
 * rebuilds the tree from that copy and tags each node with a TagElement, whose editor is created
 * on first selection and reused after that. Saving puts the copy into the cache, writes and
 * rereads the workbook repository, then takes a fresh copy. Closing with unsaved differences asks
 * whether to save first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Producer.Control.Editors;
using Draritix.Producer.Windows.Forms;
using ExtensionMethods = Draritix.Basics.ExtensionMethods;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Shows the model editor.
  /// </summary>
  public class ModelEditorForm : AdvancedForm, IDocumentManager
  {
    #region Icon names
    /// <summary>
    /// Image indexes into treeView.ImageList. Each value is the position at which the constructor
    /// adds that image, so the Add calls there and these constants must stay in the same order.
    /// Tree nodes are created with these indexes, and the root uses index 0 directly.
    /// </summary>
    private const int C_I_DATABASE = 0;
    private const int C_I_BLOCK = 1;
    private const int C_I_BLOCK_FOLDER = 2;
    private const int C_I_HOOK = 3;
    private const int C_I_HOOK_FOLDER = 4;
    private const int C_I_PENDING_CHANGE = 5;
    private const int C_I_PENDING_CHANGE_FOLDER = 6;
    private const int C_I_PARAMETER = 7;
    private const int C_I_PARAMETER_FOLDER = 8;
    private const int C_I_FIELD = 9;
    private const int C_I_REVISION_FOLDER = 10;
    #endregion Icon names

    /// <summary>
    /// All model data is stored in here.
    /// </summary>
    private ModelCache modelCache;

    /// <summary>
    /// Local copy of the database.
    /// </summary>
    private iea_database_v localDatabase;

    /// <summary>
    /// All data is stored in this workbook repository.
    /// </summary>
    private Microsoft.Office.Interop.Excel.Workbook workbook;

    #region Node fonts
    /// <summary>
    /// Font for setting workbook parts.
    /// </summary>
    private Font activeFont;

    /// <summary>
    /// Color for setting workbook parts.
    /// </summary>
    private Color activeColor;

    /// <summary>
    /// Font for deciding workbook parts.
    /// </summary>
    private Font inactiveFont;

    /// <summary>
    /// Color for deciding workbook parts.
    /// </summary>
    private Color inactiveColor;

    /// <summary>
    /// Font for complementing workbook parts.
    /// </summary>
    private Font complementingFont;

    /// <summary>
    /// Color for complementing workbook parts.
    /// </summary>
    private Color complementingColor;

    /// <summary>
    /// Font for workbook parts which must be ignored.
    /// </summary>
    private Font ignorableFont;

    /// <summary>
    /// Color for workbook parts which must be ignored.
    /// </summary>
    private Color ignorableColor;
    #endregion Node fonts

    /// <summary>
    /// Class to register id with cache.
    /// </summary>
    class TagElement
    {
      /// <summary>
      /// Cache element.
      /// </summary>
      private Object cacheElement;

      /// <summary>
      /// A control representing the content of the node when the node is selected.
      /// </summary>
      private System.Windows.Forms.Control control;

      /// <summary>
      /// A control representing the content is allocated.
      /// </summary>
      private bool controlAllocated;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="p_cacheElement">Cache Element.</param>
      public TagElement(Object p_cacheElement)
      {
        // Stores the object the node stands for. The tree code picks the editor and the toolbar
        // state by testing this object's runtime type: a single model, block, parameter, hook,
        // field or pending change, or a List of one of them for a folder node.
        cacheElement = p_cacheElement;
      }

      /// <summary>
      /// Cache element.
      /// </summary>
      public Object CacheElement
      {
        get { return cacheElement; }
      }

      /// <summary>
      /// A control representing the content of the node when the node is selected.
      /// </summary>
      public System.Windows.Forms.Control Control
      {
        // Holds the editor created the first time the node is selected. treeView_BeforeSelect puts
        // this same control back into the right panel on each later selection instead of building
        // a new one, so what is shown in it survives switching between nodes.
        get { return control; }
        set { control = value; }
      }

      /// <summary>
      /// A control representing the content is allocated.
      /// </summary>
      public bool ControlAllocated
      {
        // Set to true together with Control in treeView_BeforeSelect. While it is false, the next
        // selection of the node builds a new editor.
        get { return controlAllocated; }
        set { controlAllocated = value; }
      }
    }

    /// <summary>
    /// Function code.
    /// </summary>
    public const String FunctionCode = "fenladex_control_edit_model";
    
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Application state.</param>
    /// <param name="executionOptions">Execution options.</param>
    public ModelEditorForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      : base(owner, executionOptions)
    {
      // Any failure during setup, including a failed function access check, goes to the
      // application error handler and is not rethrown, so the constructor still returns a form.
      try
      {
        // The caller's access to the function code is checked before any UI is set up.
        Utility.Current.CheckFormFunctionAccess(owner, executionOptions, FunctionCode);

        InitializeComponent();

        Icon = Draritix.Producer.Windows.Forms.WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);
        // The window title is built from a resource format with the application name and the
        // translated editor caption. InitializeTreeControl later replaces it with a title that
        // includes the model code and name.
        Text = Draritix.Basics.StringifyFormat.FormatSafe(
          Draritix.Producer.Control.Properties.Resources.WindowNameFormat,
          Draritix.Producer.ApplicationHelper.GetApplicationName(owner, executionOptions),
          Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_model_editor_form);

        // The designer texts are placeholders such as <<save>>. Each menu item and button caption
        // is replaced here with its translation.
        fileToolStripMenuItem.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_file;
        saveToolStripMenuItem.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_save_wa;
        exitToolStripMenuItem.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_exit;
        helpToolStripMenuItem.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_help;
        helpToolStripMenuItem1.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_help;
        saveToolStripButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_save_wa;
        importModelToolStripButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_import_model;
        exportModelToolStripButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_export_model;
        
        // The node fonts are derived from the tree's font, so they keep its family and size and
        // change only the style. SetNodeColoring applies the inactive and complementing font and
        // color pairs to nodes.
        activeFont = new Font(treeView.Font, FontStyle.Bold);
        activeColor = Color.Black;

        inactiveFont = new Font(treeView.Font, FontStyle.Regular);
        inactiveColor = Color.Black;

        complementingFont = new Font(treeView.Font, FontStyle.Regular);
        complementingColor = Color.Gray;

        ignorableFont = new Font(treeView.Font, FontStyle.Strikeout);
        ignorableColor = Color.Gray;
        
        // The ImageList is still empty after InitializeComponent, so the database icon lands at
        // index 0. That matches C_I_DATABASE and the root node's image index.
        treeView.ImageList.Images.Add(Properties.Resources.database_16);
        
        // Each item icon is followed by a folder variant built from it. This gives the index pairs
        // 1/2, 3/4, 5/6 and 7/8 that the C_I_* constants name.
        treeView.ImageList.Images.Add(Properties.Resources.block_16);
        treeView.ImageList.Images.Add(Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.block_16, "block_16"));

        treeView.ImageList.Images.Add(Properties.Resources.hook_16);
        treeView.ImageList.Images.Add(Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.hook_16, "hook_16"));

        treeView.ImageList.Images.Add(Properties.Resources.pending_change_16);
        treeView.ImageList.Images.Add(Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.pending_change_16, "pending_change_16"));

        treeView.ImageList.Images.Add(Properties.Resources.parameter_16);
        treeView.ImageList.Images.Add(Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.parameter_16, "parameter_16"));

        // The field icon has no folder variant, so it sits at index 9 and the revision folder icon
        // at index 10. No single revision icon is added.
        treeView.ImageList.Images.Add(Properties.Resources.field_16);

        treeView.ImageList.Images.Add(Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.revision_16, "revision_16"));

        
      } // try
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Disposes the tree and the designer's components container only when called with disposing
    /// true. The detach actions registered through RegisterEventHandler are not run here; they run
    /// on the form's Disposed event.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        treeView?.Dispose();
        components?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Runs the attach action now and the detach action when the form is disposed, as 062's detail forms register
    /// their handlers (written from this form's calls, which no file of the add-in declares).
    /// </summary>
    private void RegisterEventHandler(Action attach, Action detach)
    {
      // The attach action runs immediately, and a null attach action is skipped.
      attach?.Invoke();

      // Each detach action gets its own Disposed subscription. Every handler attached during a
      // tree rebuild is therefore removed only when the form itself is disposed, not when the tree
      // is rebuilt.
      if (detach != null)
      {
        Disposed += (sender, e) => detach();
      }
    }

    /// <summary>
    /// Performs content setup.
    /// </summary>
    public void SetDataSource(
      Draritix.Basics.GlobalState owner,
      Draritix.Basics.ExecutionOptions executionOptions,
      ModelCache modelCache,
      Microsoft.Office.Interop.Excel.Workbook workbook)
    {
      // Both the cache and the workbook are required. A null argument raises a system exception
      // that is caught below and reported, which leaves the fields unchanged and the tree unbuilt.
      try
      {
        if (modelCache == null)
        {
          throw new Draritix.Basics.DraritixSystemException(
            owner,
            executionOptions,
            "itgenmef001",
            "Model cache cannot be null.");
        }
        
        if (workbook == null)
        {
          throw new Draritix.Basics.DraritixSystemException(
            owner,
            executionOptions,
            "itgenmef002",
            "Workbook cache cannot be null.");
        }

        // The fields are assigned before the copy is made and the tree is built, because both of
        // those steps read them.
        this.workbook   = workbook;
        this.modelCache = modelCache;

        // The editors work on localDatabase, a copy of the cache settings. modelCache.Settings
        // stays as loaded until CheckAndSaveModel swaps the copy in, which is what lets
        // FormClosing detect unsaved edits by comparing the two.
        localDatabase = CreateBackupForReset(owner, executionOptions, this.modelCache.Settings);

        InitializeTreeControl(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Create a backup of the original repository to allow reset on workbooks.
    /// </summary>
    private iea_database_v CreateBackupForReset(
      Draritix.Basics.GlobalState         owner,
      Draritix.Basics.ExecutionOptions executionOptions,
      iea_database_v sourceDatabase)
    {
      Basics.DraritixTrace.WriteLine(
        owner, executionOptions,
        loggingLevel: Draritix.Basics.LoggingLevel.Debug,
        message: "Create backup of repository.",
        messageId: "itgenmem036");

      // The copy is made by serializing the source to text and deserializing that text into a new
      // database object, so it starts out serializing identically to the source. A null source
      // throws here.
      return iea_database_v.Deserialize(sourceDatabase.Serialize());
    }

    #region Event handlers

    private void ModelEditorForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      try
      {
        // Validate makes the focused editor commit any input still being typed before the
        // comparison, so that input counts as a change.
        Validate();

        // Unsaved changes are detected by comparing the serialized working copy with the
        // serialized cache settings as strings. If any of the references is null, the form closes
        // without asking.
        if (
          localDatabase              != null &&
          modelCache                 != null &&
          modelCache.Settings        != null &&
          !localDatabase.Serialize().Equals(modelCache.Settings.Serialize()))
        {
          // There are three possible answers: Cancel keeps the form open, Yes tries to save, and
          // No closes the form and drops the working copy.
          QuestionResult?
            dialogResult = GenericUIHelper.AskQuestionYesNoCancel(
              owner,
              executionOptions,
              null,
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_confirm_close_before_save_model,
              messageCode: "itgenmem022");

          // A null result is neither Cancel nor Yes, so it falls through both checks and the form
          // closes.
          if (dialogResult is QuestionResult.Cancel)
          {
            e.Cancel = true;
          }
          else
          {
            if (dialogResult is QuestionResult.Yes)
            {
              // The true flag skips the tree rebuild after a successful save, because the form is
              // closing. A failed save, or a No to the unreadable-save question inside
              // CheckAndSaveModel, cancels the close.
              if (!CheckAndSaveModel(owner, executionOptions, true))
              {
                e.Cancel = true;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
    {
      try
      {
        // Opens this editor's help topic using a fixed topic key and number.
        Utility.Current.OpenHelp(owner, executionOptions, "draritix-control-modelbewerker", "10850");
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // Close raises FormClosing, so exiting through the menu goes through the same
        // unsaved-changes check.
        Close();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      try
      {
        // Every node built by InitializeTreeControl and NewItem carries a TagElement. A node
        // without one is reported as a missing display cache, and the selection still goes ahead.
        TagElement tagData = e.Node.Tag as TagElement;
        if (tagData != null)
        {
          // Each editor in the right panel is asked to deactivate first. If any of them refuses,
          // the selection change is cancelled and the current editor stays. Every control in
          // Panel2 is cast to IDocument, so a control that does not implement it makes this loop
          // throw.
          foreach (System.Windows.Forms.Control control in splitContainer.Panel2.Controls)
          {
            if (!((IDocument)control).Deactivate())
            {
              e.Cancel = true;
              return;
            }
          }

          // Controls.Clear detaches the previous editor without disposing it, so it stays alive in
          // its TagElement and can be shown again.
          splitContainer.Panel2.Controls.Clear();
          
          // Editors are built lazily, once per TagElement. A rebuilt tree has new TagElements and
          // therefore gets new editors.
          if (!tagData.ControlAllocated)
          {
            // The model is looked up in the working copy for whichever node type is selected. It
            // is passed as context to the parameter, field and revision editors.
            iea_models_v model = ModelRepository.GetModel(owner, executionOptions, localDatabase);

            // One editor type is chosen per element type. Folder nodes hold a List<T> and item
            // nodes hold a single object, so the two are told apart by the exact type.
            if (tagData.CacheElement is iea_models_v)
            {
              ModelEdit modelEdit = new ModelEdit();
              modelEdit.SetDataSource(owner, executionOptions, localDatabase, (iea_models_v)tagData.CacheElement);
              tagData.Control = modelEdit;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is List<iea_parameters_v>)
            {
              ModelParameterList parameterList = new ModelParameterList();
              parameterList.SetDataSource(owner, executionOptions, modelCache, model, (List<iea_parameters_v>)tagData.CacheElement);
              tagData.Control = parameterList;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is iea_parameters_v)
            {
              ModelParameterEdit modelParameterEdit = new ModelParameterEdit();
              modelParameterEdit.SetDataSource(owner, executionOptions, modelCache, model, (iea_parameters_v)tagData.CacheElement);
              tagData.Control = modelParameterEdit;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is List<iea_blocks_v>)
            {
              BlockList blockList = new BlockList();
              blockList.SetDataSource(owner, executionOptions, localDatabase, (List<iea_blocks_v>)tagData.CacheElement);
              tagData.Control = blockList;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is iea_blocks_v)
            {
              BlockEdit editBlock = new BlockEdit();
              editBlock.SetDataSource(
                owner, executionOptions,
                localDatabase,
                (iea_blocks_v)tagData.CacheElement,
                workbook);
              tagData.Control = editBlock;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is List<iea_hooks_v>)
            {
              HookList hookList = new HookList();
              hookList.SetDataSource(owner, executionOptions, localDatabase, (List<iea_hooks_v>)tagData.CacheElement);
              tagData.Control = hookList;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is iea_hooks_v)
            {
              HookEdit editHook = new HookEdit();
              editHook.SetDataSource(owner, executionOptions, (iea_hooks_v)tagData.CacheElement);
              tagData.Control = editHook;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is iea_fields_v)
            {
              FieldEdit editField = new FieldEdit();
              // FieldEdit and RevisionList receive this form as their document manager before
              // their data is set.
              editField.Initialize(this);
              editField.SetDataSource(owner, executionOptions, modelCache, model, (iea_fields_v)tagData.CacheElement);
              tagData.Control = editField;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is List<iea_pending_changes_v>)
            {
              PendingChangeListEdit changeListEdit = new PendingChangeListEdit();
              changeListEdit.SetDataSource(owner, executionOptions, localDatabase, (List<iea_pending_changes_v>)tagData.CacheElement);
              tagData.Control = changeListEdit;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is iea_pending_changes_v)
            {
              PendingChangeEdit editChange = new PendingChangeEdit();
              editChange.SetDataSource(owner, executionOptions, localDatabase, (iea_pending_changes_v)tagData.CacheElement);
              tagData.Control = editChange;
              tagData.ControlAllocated = true;
            }
            else if (tagData.CacheElement is List<iea_revisions_v>)
            {
              RevisionList revisionList = new RevisionList();
              revisionList.Initialize(this);
              revisionList.SetDataSource(owner, executionOptions, modelCache, model, (List<iea_revisions_v>)tagData.CacheElement);
              tagData.Control = revisionList;
              tagData.ControlAllocated = true;
            }
            else
            {
              // Any other tagged type is reported as unsupported. The right panel stays empty in
              // that case, because it was already cleared above.
              throw new Draritix.Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgenmem028",
                "Unsupported tag.");
            }
          }

          // Activate runs before the control is docked and added. A control that is not an
          // IDocument is still shown, just without activation.
          System.Windows.Forms.Control modelControl = tagData.Control;

          Draritix.Producer.Windows.Forms.IDocument document = modelControl as Draritix.Producer.Windows.Forms.IDocument;
          document?.Activate();

          modelControl.Dock = DockStyle.Fill;
          splitContainer.Panel2.Controls.Add(modelControl);
          splitContainer.Dock = DockStyle.Fill;
        }
        else
        {
          // Reached when the node has no TagElement. The exception is caught below, and no
          // cancellation is set.
          throw new Draritix.Basics.DraritixSystemException(
            owner,
            executionOptions,
            "itgenmem029",
            "Display cache missing.");
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      try
      {
        // Sets the new and remove buttons and menu items, and the import and export buttons, for
        // the type of node now selected.
        if (treeView.SelectedNode != null)
        {
          TagElement tagData = treeView.SelectedNode.Tag as TagElement;
          if (tagData != null)
          {
            Image icon;
            string iconName;
            bool newEnabled;
            bool removeEnabled;
            // Import and export are offered only while the root model node is selected; every
            // other branch leaves this flag false.
            bool importExportEnabled = false;

            // Folder nodes for blocks, parameters and hooks allow adding only. Their items allow
            // adding (inserted before them) and removing. Fields allow neither. Pending changes
            // can only be removed one at a time. The pending change folder and the revision folder
            // allow nothing.
            if (tagData.CacheElement is iea_models_v)
            {
              icon                = Properties.Resources.database_16;
              iconName            = "database_16";
              newEnabled          = false;
              removeEnabled       = false;
              importExportEnabled = true;
            }
            else if (tagData.CacheElement is List<iea_parameters_v>)
            {
              icon          = Properties.Resources.parameter_16;
              iconName      = "parameter_16";
              newEnabled    = true;
              removeEnabled = false;
            }
            else if (tagData.CacheElement is iea_parameters_v)
            {
              icon          = Properties.Resources.parameter_16;
              iconName      = "parameter_16";
              newEnabled    = true;
              removeEnabled = true;
            }
            else if (tagData.CacheElement is List<iea_blocks_v>)
            {
              icon          = Properties.Resources.block_16;
              iconName      = "block_16";
              newEnabled    = true;
              removeEnabled = false;
            }
            else if (tagData.CacheElement is iea_blocks_v)
            {
              icon          = Properties.Resources.block_16;
              iconName      = "block_16";
              newEnabled    = true;
              removeEnabled = true;
            }
            else if (tagData.CacheElement is List<iea_hooks_v>)
            {
              // Hooks and pending changes use a folder icon built on the fly, for the folder and
              // for single items alike. The icon name given here is used to build the add and
              // delete variants.
              icon          = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.hook_16, "hook_16");
              iconName      = "hook_folder_16";
              newEnabled    = true;
              removeEnabled = false;
            }
            else if (tagData.CacheElement is iea_hooks_v)
            {
              icon          = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.hook_16, "hook_16");
              iconName      = "hook_folder_16";
              newEnabled    = true;
              removeEnabled = true;
            }
            else if (tagData.CacheElement is iea_fields_v)
            {
              icon          = Properties.Resources.field_16;
              iconName      = "field_16";
              newEnabled    = false;
              removeEnabled = false;
            }
            else if (tagData.CacheElement is List<iea_pending_changes_v>)
            {
              icon          = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.pending_change_16, "pending_change_16");
              iconName      = "pending_change_folder_16";
              newEnabled    = false;
              removeEnabled = false;
            }
            else if (tagData.CacheElement is iea_pending_changes_v)
            {
              icon          = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.pending_change_16, "pending_change_16");
              iconName      = "pending_change_folder_16";
              newEnabled    = false;
              removeEnabled = true;
            }
            else if (tagData.CacheElement is List<iea_revisions_v>)
            {
              icon          = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateFolderIconSmall(owner, executionOptions, Properties.Resources.revision_16, "revision_16");
              iconName      = "revision_folder_16";
              newEnabled    = false;
              removeEnabled = false;
            }
            else
            {
              // An unknown tag type throws before any button state is changed, so the buttons keep
              // their previous state.
              throw new Draritix.Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgenmem030",
                "Unsupported tag.");
            }

            // The button texts are always the same translated add and delete captions. Only the
            // enabled state and the icon vary with the selected node.
            SetNewItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_add, newEnabled, icon, iconName);
            SetRemoveItem(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_delete, removeEnabled, icon, iconName);
            SetImportExternalFunctions(importExportEnabled);
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void saveToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // This is the same commit step as on closing. The result of CheckAndSaveModel is not
        // needed here, because the form stays open whether the save succeeds or not.
        Validate();

        CheckAndSaveModel(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void saveToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        // Same action as the Save menu item, which also carries the Ctrl+S shortcut.
        Validate();

        CheckAndSaveModel(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void treeView_MouseDown(object sender, MouseEventArgs e)
    {
      // A right click selects the node under the pointer, so the context menu's new and remove
      // entries act on that node. The selection goes through BeforeSelect, which may cancel it.
      if (e.Button == MouseButtons.Right)
      {
        Point p = new Point(e.X, e.Y);
        TreeNode n = treeView.GetNodeAt(p);
        // Clicking empty space leaves the current selection unchanged.
        if (n != null)
        {
          treeView.SelectedNode = n;
        }
      }
    }

    private void newItemToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        // NewItem has its own exception handler; this outer handler only catches what escapes it.
        NewItem();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void removeItemToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        RemoveItem();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void treeView_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        // KeyData includes the modifier keys, so only a plain Delete press removes an item.
        // Shift+Delete and similar combinations pass through.
        if (e.KeyData == Keys.Delete)
        {
          // The key is marked as handled before the remove runs, so the tree does no default
          // processing of it.
          e.Handled = true;
          RemoveItem();
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }
    
    private void treeViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      try
      {
        // The menu is suppressed when no node is selected or the selected node carries no
        // TagElement. Otherwise it opens with the enabled state that AfterSelect last set.
        if (treeView.SelectedNode != null)
        {
          TagElement tagData = treeView.SelectedNode.Tag as TagElement;
          if (tagData == null)
          {
            e.Cancel = true;
          }
        }
        else
        {
          e.Cancel = true;
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void newItemToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        NewItem();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void removeToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        RemoveItem();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void exportModelToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        // The save dialog is fetched by a key and disposed when the using block ends.
        using (System.Windows.Forms.SaveFileDialog dialog =
          Draritix.Producer.Windows.Forms.UtilityBase.Current.GetSaveFileDialog("control-model"))
        {
          dialog.DefaultExt = Utility.Current.DRARITIX_CONTROL_MODEL_EXTENSION;
          // The suggested file name is the UTC time as fourteen digits (year, month, day, hour,
          // minute, second), a dash, the model name and the extension, passed through file name
          // normalisation.
          dialog.FileName   = Draritix.Basics.FileBasicUtility.GetNormalizedFileName(
            owner,
            executionOptions,
            string.Format("{0:yyyyMMddHHmmss}-{1}.{2}",
              DateTime.UtcNow,
              modelCache.Model.mdl_name,
              Utility.Current.DRARITIX_CONTROL_MODEL_EXTENSION)
          );
          // Produces two filter entries with translated labels: model files matching
          // *.<extension>, and all files matching *.*.
          dialog.Filter     =
            Draritix.Basics.StringifyFormat.FormatSafe(
              "{0} ({1})|{1}|{2} ({3})|{3}",
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_model, 
              Draritix.Basics.StringifyFormat.FormatSafe("*.{0}", Utility.Current.DRARITIX_CONTROL_MODEL_EXTENSION),
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_all_files,
              "*.*");
          dialog.InitialDirectory = Basics.FileBasicUtility.UserDocumentsDirectory;
          if (dialog.ShowDialog() == DialogResult.OK)
          {
            // The file receives the serialized modelCache.Settings, not localDatabase, so edits
            // that have not been saved yet are not included.
            Draritix.Basics.FileBasicUtility.WriteAllTextToFile(
              owner,
              executionOptions,
              dialog.FileName,
              modelCache.Settings.Serialize());
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void importModelToolStripButton_Click(object sender, EventArgs e)
    {
      try
      {
        // The import writes into the working copy. RefreshContent then rebuilds the tree, so the
        // imported content is shown and new editors are created for it.
        Utility.Current.SelectAndImportModel(owner, executionOptions, this.localDatabase);

        RefreshContent(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }
    #endregion Event handlers

    #region Node handling

    /// <summary>
    /// Sets the coloring of a node depending on whether it is active.
    /// </summary>
    /// <param name="p_active"></param>
    /// <param name="p_node"></param>
    private void SetNodeColoring(bool p_active, TreeNode p_node)
    {
      // Active items get the regular black pair and inactive items the regular gray pair. For
      // example, a block with blk_active_flag false is drawn in gray.
      if (p_active)
      {
        p_node.NodeFont = inactiveFont;
        p_node.ForeColor = inactiveColor;
      }
      else
      {
        p_node.NodeFont = complementingFont;
        p_node.ForeColor = complementingColor;
      }
    }

    /// <summary>
    /// Sets the coloring of a complementing node.
    /// </summary>
    /// <param name="p_node"></param>
    private void SetNodeComplementing(TreeNode p_node)
    {
      // Complementing nodes, which are fields and pending changes, get the same regular black pair
      // as active items.
      SetNodeColoring(true, p_node);
    }

    /// <summary>
    /// Initializes the panel tree.
    /// </summary>
    private void InitializeTreeControl(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // The full path of the current selection is captured before Clear, because clearing removes
      // the selected node.
      String selectedFullPath;

      if (treeView.SelectedNode != null)
      {
        selectedFullPath = treeView.SelectedNode.FullPath;
      }
      else
      {
        selectedFullPath = null;
      }

      // Clearing drops all TagElements, so the editors created for the old nodes can no longer be
      // reached through the tree.
      treeView.Nodes.Clear();

      // Every node is built from objects in the working copy, so the tree and its editors share
      // the same objects.
      var model = ModelRepository.GetModel(owner, executionOptions, localDatabase);

      // Root node is model.
      TreeNode root = treeView.Nodes.Add(
        "mdl",
        FormatTreeNodeText(
          Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_model,
          model.mdl_code,
          Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, model.mdl_name),
          true, true),
        0, 0);
      root.Tag = new TagElement(model);

      // When the model raises PropertyChanged, this handler refreshes the root node text and the
      // window title, but only while the selected node's tag holds that same model object
      // (compared by reference). A change made while another node is selected shows up at the next
      // rebuild.
      PropertyChangedEventHandler changedModelSettingsHandler =
        delegate(object sender, PropertyChangedEventArgs e)
        {
          var actual = (iea_models_v)sender;

          TreeNode selected = treeView.SelectedNode;
          if (selected != null)
          {
            var tag = selected.Tag as TagElement;
            if (tag != null && ReferenceEquals(tag.CacheElement, actual))
            {
              selected.Text = FormatTreeNodeText(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_model,
                actual.mdl_code,
                Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, actual.mdl_name),
                true, true);

              // reflect renaming in form title

              Text = Draritix.Producer.GenericUIHelper.FormatWindowTitle(owner, executionOptions,
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_model_editor_form,
                Draritix.Basics.StringifyFormat.FormatSafe(
                            "{0} - {1}",
                            actual.mdl_code,
                Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, actual.mdl_name)));
            }
          }
        };

      // Attaches the handler now and detaches it when the form is disposed.
      RegisterEventHandler(
        delegate
        {
          // Follow changes in name to reflect in node text.
          model.PropertyChanged += changedModelSettingsHandler;
        },
        delegate
        {
          // Follow changes in name to reflect in node text.
          model.PropertyChanged -= changedModelSettingsHandler;
        });

      // The title adds code and translated name joined by a dash. For example, code M1 with name
      // Sales gives "M1 - Sales" after the editor caption.
      Text = Draritix.Producer.GenericUIHelper.FormatWindowTitle(owner, executionOptions,
        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_model_editor_form,
        Draritix.Basics.StringifyFormat.FormatSafe(
        "{0} - {1}",
        model.mdl_code,
        Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, model.mdl_name)));

      // Blocks are read whatever the user's privileges, because the pending changes branch below
      // looks up block codes in them.
      var blocks = ModelRepository.GetBlocks(owner, executionOptions, localDatabase);

      // Select blocks when privileged.
      if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_model_blocks"))
      {
        // Folder for block.
        TreeNode rootBlocks = root.Nodes.Add(
          "blk",
          Draritix.Producer.Data.DataContext.Current.Translations.fenladex_blocks,
          C_I_BLOCK_FOLDER, C_I_BLOCK_FOLDER);
        rootBlocks.Tag = new TagElement(blocks);

        // Active blocks come first, because true sorts above false when descending, then blocks
        // are ordered by code. For example, inactive A, active C and active B come out as B, C, A.
        IOrderedEnumerable<iea_blocks_v> sortedBlocks = blocks
          .OrderByDescending(candidate => candidate.blk_active_flag)
          .ThenBy(blk => blk.blk_code);

        // Maps each block id to its node, so each field can be hung under its block.
        Dictionary<Int64, TreeNode> blckNodes = new Dictionary<Int64, TreeNode>(sortedBlocks.Count());

        foreach (iea_blocks_v block in sortedBlocks)
        {
          // Node keys are the prefix and the id joined by '|', for example blk|42.
          TreeNode blckNode = rootBlocks.Nodes.Add(
              Draritix.Basics.StringifyFormat.FormatSafe(
                "{0}|{1}",
                "blk",
                block.blk_id),
              FormatTreeNodeText(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_block,
                block.blk_code,
                Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, block.blk_label_plural),
                plurals: true),
              C_I_BLOCK, C_I_BLOCK);
          SetNodeColoring(block.blk_active_flag, blckNode);
          blckNode.Tag = new TagElement(block);

          Draritix.Basics.ExtensionMethods.AddSafe(blckNodes, owner, executionOptions, block.blk_id, blckNode);

          // Same refresh rule as the model handler, limited to the selected node. It also
          // recolours the node when the active flag changes.
          PropertyChangedEventHandler blckNodeChanged =
            delegate(object sender, PropertyChangedEventArgs e)
            {
              var actual = (iea_blocks_v)sender;

              TreeNode selected = treeView.SelectedNode;
              if (selected != null)
              {
                var tag = selected.Tag as TagElement;
                if (tag != null && ReferenceEquals(tag.CacheElement, actual))
                {
                  selected.Text = FormatTreeNodeText(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_block,
                    actual.blk_code,
                    Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, actual.blk_label_plural),
                    plurals: true);
                  SetNodeColoring(actual.blk_active_flag, selected);
                }
              }
            };

          RegisterEventHandler(
            delegate
            {
              // Follow changes in name to reflect in node text.
              block.PropertyChanged += blckNodeChanged;
            },
            delegate
            {
              // Follow changes in name to reflect in node text.
              block.PropertyChanged -= blckNodeChanged;
            });
        } // blocks

        // Fields are ordered by block id, then by translated singular label, or by name where the
        // label is empty.
        var fields = ModelRepository.GetFields(owner, executionOptions, localDatabase);
        foreach (iea_fields_v field in fields
          .OrderBy(candidate => candidate.blk_id)
          .ThenBy(p => string.IsNullOrEmpty(p.fid_label_singular)
            ? p.fid_name
            : Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, p.fid_label_singular)))
        {
          TreeNode blockNode;
          // A field whose block id has no node in the lookup is not shown.
          if (blckNodes.TryGetValue(field.blk_id, out blockNode))
          {
            TreeNode fieldNode = blockNode.Nodes.Add(
                Draritix.Basics.StringifyFormat.FormatSafe(
                  "{0}|{1}",
                  "fid",
                  field.fid_id),
                FormatTreeNodeText(
                  Draritix.Producer.Data.DataContext.Current.Translations.fenladex_field,
                  field.fid_name,
                  Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, field.fid_label_singular),
                  plurals: true),
                C_I_FIELD, C_I_FIELD);
            // Field nodes always use the complementing style, whatever the field's state.
            SetNodeComplementing(fieldNode);
            fieldNode.Tag = new TagElement(field);

            PropertyChangedEventHandler fieldNodeChanged =
              delegate(object sender, PropertyChangedEventArgs e)
              {
                var actual = (iea_fields_v)sender;

                TreeNode selected = treeView.SelectedNode;
                if (selected != null)
                {
                  var tag = selected.Tag as TagElement;
                  if (tag != null && ReferenceEquals(tag.CacheElement, actual))
                  {
                    selected.Text = FormatTreeNodeText(
                      Draritix.Producer.Data.DataContext.Current.Translations.fenladex_field,
                      actual.fid_name,
                      Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, actual.fid_label_singular),
                      plurals: true);
                    SetNodeComplementing(selected);
                  }
                }
              };

            RegisterEventHandler(
              delegate
              {
                // Follow changes in name to reflect in node text.
                field.PropertyChanged += fieldNodeChanged;
              },
              delegate
              {
                // Follow changes in name to reflect in node text.
                field.PropertyChanged -= fieldNodeChanged;
              });
          }
        } // fields
      }

      // Add parameters node when privileged.
      if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_parameters"))
      {
        // Parameters come from the working copy, and that same list object is the folder's tag, so
        // adds and deletes through the editors act on it.
        List<iea_parameters_v> parameters = ModelRepository.GetParameters(owner, executionOptions, localDatabase);

        TreeNode rootParameters = root.Nodes.Add(
          "prr",
          Draritix.Producer.Data.DataContext.Current.Translations.fenladex_parameters,
          C_I_PARAMETER_FOLDER, C_I_PARAMETER_FOLDER);
        rootParameters.Tag = new TagElement(parameters);

        // Displayed parameters come first, then parameters are ordered by sorting order and then
        // by code.
        foreach (iea_parameters_v parameter in parameters
                   .OrderByDescending(candidate => candidate.prr_display_flag)
                   .ThenBy(p => p.prr_sorting_order)
                   .ThenBy(p => p.prr_code))
        {
          TreeNode parameterNode = rootParameters.Nodes.Add(
              Draritix.Basics.StringifyFormat.FormatSafe(
                "{0}|{1}",
                "prr",
                parameter.prr_id),
              FormatTreeNodeText(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_parameter,
                parameter.prr_code,
                 Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, parameter.prr_description),
                plurals: true),
              C_I_PARAMETER, C_I_PARAMETER);
          // The display flag takes the place of the active flag when choosing the node colour.
          SetNodeColoring(parameter.prr_display_flag, parameterNode);
          parameterNode.Tag = new TagElement(parameter);

          PropertyChangedEventHandler parameterNodeChanged =
            delegate(object sender, PropertyChangedEventArgs e)
            {
              var actual = (iea_parameters_v)sender;

              TreeNode selected = treeView.SelectedNode;
              if (selected != null)
              {
                var tag = selected.Tag as TagElement;
                if (tag != null && ReferenceEquals(tag.CacheElement, actual))
                {
                  selected.Text = FormatTreeNodeText(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_parameter,
                    actual.prr_code,
                    Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, actual.prr_description),
                    plurals: true);
                  SetNodeColoring(actual.prr_display_flag, selected);
                }
              }
            };

          RegisterEventHandler(
            delegate
            {
              // Follow changes in name to reflect in node text.
              parameter.PropertyChanged += parameterNodeChanged;
            },
            delegate
            {
              // Follow changes in name to reflect in node text.
              parameter.PropertyChanged -= parameterNodeChanged;
            });
        } // parameters
      }

      // change logs
      if (
        Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_model_pending_changes") &&
        Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_pending_changes"))
      {
        // Both of the preceding privileges are needed for the pending changes branch.
        var pendingChanges = ModelRepository.GetPendingChanges(owner, executionOptions, localDatabase);

        TreeNode rootPendingChanges = root.Nodes.Add(
          "pce",
          Draritix.Producer.Data.DataContext.Current.Translations.fenladex_pending_changes,
          C_I_PENDING_CHANGE_FOLDER, C_I_PENDING_CHANGE_FOLDER);
        rootPendingChanges.Tag = new TagElement(pendingChanges);

        // Pending changes are listed newest first, by first date of change.
        IOrderedEnumerable<iea_pending_changes_v> selectedPendingChanges = pendingChanges
          .OrderByDescending(pce => pce.pce_first_date_of_change);

        // Preread blocks because the lookup is needed for pending changes as well.
      Dictionary<long, iea_blocks_v> blocksDictionary = new Dictionary<long, iea_blocks_v>(blocks.Count);
        // The lookup is built from all blocks, whether or not the block branch was shown.
        foreach (iea_blocks_v block in blocks)
        {
          Draritix.Basics.ExtensionMethods.AddSafe(blocksDictionary, owner, executionOptions, block.blk_id, block);
        }

        foreach (var pendingChange in selectedPendingChanges)
        {
          // This is an indexer lookup, so a pending change whose blk_id is not among the blocks
          // throws KeyNotFoundException and stops the rest of the rebuild.
          iea_blocks_v block = blocksDictionary[pendingChange.blk_id];

          // Inserting at the current count appends the node. For example, pce_seq 7 on block ORD
          // gives code "#7" and description "ORD - " followed by the action caption. The plain
          // layout of FormatTreeNodeText then renders this as the description followed by " (#7)".
          TreeNode pendingChangeNode =
            rootPendingChanges.Nodes.Insert(rootPendingChanges.Nodes.Count,
              Draritix.Basics.StringifyFormat.FormatSafe(
                "{0}|{1}",
                "pce",
                pendingChange.pce_id),
              FormatTreeNodeText(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_pending_change,
                Draritix.Basics.StringifyFormat.FormatSafe(
                  "#{0}",
                  pendingChange.pce_seq),
                Draritix.Basics.StringifyFormat.FormatSafe(
                  "{0} - {1}",
                  block.blk_code,
                  FormatTChangeAction(pendingChange.pce_action)),
                plurals: true),
              C_I_PENDING_CHANGE, C_I_PENDING_CHANGE);
          SetNodeComplementing(pendingChangeNode);
          pendingChangeNode.Tag = new TagElement(pendingChange);

          PropertyChangedEventHandler pendingChangeNodeChanged =
            delegate(object sender, PropertyChangedEventArgs e)
            {
              var actual = (iea_pending_changes_v)sender;

              TreeNode selected = treeView.SelectedNode;
              if (selected != null)
              {
                var tag = selected.Tag as TagElement;
                if (tag != null && ReferenceEquals(tag.CacheElement, actual))
                {
                  // The handler uses the block lookup captured from the same rebuild.
                  iea_blocks_v block2 = blocksDictionary[actual.blk_id];

                  selected.Text = FormatTreeNodeText(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_pending_change,
                    Draritix.Basics.StringifyFormat.FormatSafe(
                      "#{0}",
                      actual.pce_seq),
                    Draritix.Basics.StringifyFormat.FormatSafe(
                      "{0} - {1}",
                      block2.blk_code,
                      FormatTChangeAction(actual.pce_action)),
                    plurals: true);
                  SetNodeComplementing(selected);
                }
              }
            };

          RegisterEventHandler(
            delegate
            {
              // Follow changes in name to reflect in node text.
              pendingChange.PropertyChanged += pendingChangeNodeChanged;
            },
            delegate
            {
              // Follow changes in name to reflect in node text.
              pendingChange.PropertyChanged -= pendingChangeNodeChanged;
            });
        } // pending changes
      }

      // Extensions
      if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_extensions"))
      {
        var hooks = ModelRepository.GetHooks(owner, executionOptions, localDatabase);

        // Hook item keys below are built by string concatenation, which gives the same hok|<id>
        // form as the other prefixes.
        TreeNode rootHooks = root.Nodes.Add("hok", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_hooks, C_I_HOOK_FOLDER, C_I_HOOK_FOLDER);
        rootHooks.Tag = new TagElement(hooks);

        // Active hooks come first, then hooks are ordered by load order.
        foreach (iea_hooks_v hook in hooks
                   .OrderByDescending(candidate => candidate.hok_active_flag)
                   .ThenBy(hok => hok.hok_load_order))
        {
          TreeNode hookNode = rootHooks.Nodes.Add(
            "hok|" + hook.hok_id,
              FormatTreeNodeText(
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_hook,
                hook.hok_code,
                Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, hook.hok_description),
                plurals: true),
              C_I_HOOK, C_I_HOOK);
          SetNodeColoring(hook.hok_active_flag, hookNode);
          hookNode.Tag = new TagElement(hook);

          PropertyChangedEventHandler hookNodeChanged =
            delegate(object sender, PropertyChangedEventArgs e)
            {
              var actual = (iea_hooks_v)sender;

              TreeNode selected = treeView.SelectedNode;
              if (selected != null)
              {
                var tag = selected.Tag as TagElement;
                if (tag != null && ReferenceEquals(tag.CacheElement, actual))
                {
                  selected.Text = FormatTreeNodeText(
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_hook,
                    actual.hok_code,
                    Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, actual.hok_description),
                    plurals: true);
                  SetNodeColoring(actual.hok_active_flag, selected);
                }
              }
            };

          RegisterEventHandler(
            delegate
            {
              // Follow changes in name to reflect in node text.
              hook.PropertyChanged += hookNodeChanged;
            },
            delegate
            {
              // Follow changes in name to reflect in node text.
              hook.PropertyChanged -= hookNodeChanged;
            });
        } // hooks
      }

      // Revisions
      if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_revisions"))
      {
        // Revisions get only a folder node. The whole list is handed to RevisionList when that
        // folder is selected.
        List<iea_revisions_v> revisions = ModelRepository.GetRevisions(owner, executionOptions, localDatabase);

        TreeNode rootRevisions = root.Nodes.Add("rvn", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_revisions, C_I_REVISION_FOLDER, C_I_REVISION_FOLDER);
        rootRevisions.Tag = new TagElement(revisions);
      }

      // The root and each first-level folder are expanded. Deeper levels stay collapsed unless the
      // restore below expands them.
      root.Expand();
      foreach (TreeNode node in root.Nodes)
      {
        node.Expand();
      }

      // Restore selection
      if (!String.IsNullOrEmpty(selectedFullPath))
      {
        // The old path is split on the tree's separator, set to '|' in the designer, into node
        // texts from the root downward.
        String[] path = selectedFullPath.Split(new String[] { treeView.PathSeparator }, StringSplitOptions.None);

        int pindex = 0;
        // Matching is by node text, so a node whose text changed no longer matches its old path
        // entry.
        foreach (TreeNode rootNode in treeView.Nodes)
        {
          if (rootNode.Text == path[pindex])
          {
            InitializeSubNodes(rootNode, path, pindex++);
          }
        }
      }

      // The root is selected last, after the restore, so the right panel shows the model editor
      // after every rebuild. This selection runs BeforeSelect, which first asks the editor still
      // in the panel to deactivate.
      if (treeView.Nodes.Count > 0)
      {
        treeView.SelectedNode = treeView.Nodes[0];
      }
    }

    /// <summary>
    /// Recursive
    /// </summary>
    /// <param name="p_parentNode"></param>
    /// <param name="p_path"></param>
    /// <param name="p_pathIndex"></param>
    private void InitializeSubNodes(TreeNode p_parentNode, String[] p_path, int p_pathIndex)
    {
      // Expands the node first, then compares p_pathIndex with the path length to decide whether
      // to descend into the children whose text equals the path entry at that index.
      p_parentNode.Expand();

      if (p_path.Length > p_pathIndex)
      {
        return;
      }

      foreach (TreeNode childNode in p_parentNode.Nodes)
      {
        if (childNode.Text == p_path[p_pathIndex])
        {
          InitializeSubNodes(childNode, p_path, p_pathIndex++);
        }
      }

      return;
    }

    /// <summary>
    /// Formats the type of change in a human readable manner.
    /// </summary>
    /// <param name="action">Type of change.</param>
    /// <returns>Name of resource containing the caption.</returns>
    private string FormatTChangeAction(iea_pending_changes_vPce_action action)
    {
      // Maps each known action to its translated caption; any other value gets the undetermined
      // caption.
      switch (action)
      {
        case iea_pending_changes_vPce_action.Insert:
          return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_insert;
        case iea_pending_changes_vPce_action.Update:
          return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_update;
        case iea_pending_changes_vPce_action.Delete:
          return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_delete;
        default:
          return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_undetermined_sc;
      }
    }

    /// <summary>
    /// Formats the node text.
    /// </summary>
    /// <param name="schemaName">Name of the schema for translation.</param>
    /// <param name="code">Code to identify.</param>
    /// <param name="description">Human readible description.</param>
    /// <param name="inParenthesis">Put description between parenthesis.</param>
    /// <param name="plurals">Leave out the code when it equals the description.</param>
    private String FormatTreeNodeText(String schemaName, String code, String description, Boolean inParenthesis = false, Boolean plurals = true)
    {
      // The untruncated description is kept for the equality test with the code, so shortening the
      // text does not stop the code from being left out.
      string originalDescription = description;

      // Max.
      if (!string.IsNullOrEmpty(description))
      {
        // Non-empty descriptions are shortened by TruncateWithEllipsis with a limit of 20 before
        // either layout is chosen.
        description = Draritix.Basics.ExtensionMethods.TruncateWithEllipsis(description, 20);
      }

      // The parenthesis layout is used for the root. For example, schema Model, code M1 and
      // description Sales give "Model (Sales - M1)". A description equal to M1 gives "Model (M1)".
      // An empty description also gives "Model (M1)", and with neither value the result is just
      // "Model".
      if (inParenthesis)
      {
        if (!string.IsNullOrEmpty(description))
        {
          if (plurals && originalDescription == code)
          {
            return schemaName + " (" + description + ")";
          }

          return schemaName + " (" + description + " - " + code + ")";
        }

        if (!string.IsNullOrEmpty(code))
        {
          return schemaName + " (" + code + ")";
        }

        return schemaName;
      }

      // The plain layout is used for the other nodes. For example, Orders with code ORD gives
      // "Orders (ORD)", and a description equal to its code appears once. An empty description
      // falls back to the code, then to the schema name.
      if (!string.IsNullOrEmpty(description))
      {
        if (plurals && originalDescription == code)
        {
          return description;
        }

        return description + " (" + code + ")";
      }

      if (!string.IsNullOrEmpty(code))
      {
        return code;
      }

      return schemaName;
    }

    /// <summary>
    /// Set whether the export and import functions are available.
    /// </summary>
    /// <param name="enable"></param>
    private void SetImportExternalFunctions(bool enable)
    {
      // Each button is enabled only when both the caller's flag and its own privilege are true.
      exportModelToolStripButton.Enabled = enable &&
                                           Utility.Current.IsUserPrivileged(
                                             owner, executionOptions, "fenladex_control_export_model");
      importModelToolStripButton.Enabled = enable &&
                                           Utility.Current.IsUserPrivileged(
                                             owner, executionOptions, "fenladex_control_import_model");
    }

    /// <summary>
    /// Configure the remove option for current node.
    /// </summary>
    /// <param name="p_text">Text to display.</param>
    /// <param name="p_enable">Whether or not to enable the remove option.</param>
    /// <param name="p_icon">Icon to use.</param>
    /// <param name="p_iconName">Icon to use.</param>
    private void SetRemoveItem(String p_text, Boolean p_enable, Image p_icon, string p_iconName)
    {
      // The context menu item and the toolbar button share the same text and enabled state.
      removeItemToolStripMenuItem.Text = p_text;
      removeToolStripButton.Text       = p_text;

      removeItemToolStripMenuItem.Enabled = p_enable;
      removeToolStripButton.Enabled       = p_enable;

      // Without an icon, the stock delete image is used. With an icon, a delete variant of it is
      // built under the given name.
      if (p_icon == null)
      {
        removeToolStripButton.Image = Draritix.Producer.Windows.Forms.Properties.Resources.delete_16;
      }
      else
      {
        removeToolStripButton.Image = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateDeleteIconSmall(owner, executionOptions, p_icon, p_iconName);
      }
    }

    /// <summary>
    /// Configure the new option for current node.
    /// </summary>
    /// <param name="text">Text to display.</param>
    /// <param name="enable">Whether or not to enable the new option.</param>
    /// <param name="icon">Icon to use.</param>
    private void SetNewItem(String text, Boolean enable, Image icon, string iconName)
    {
      newItemToolStripButton.Text                     = text;
      newItemToolStripMenuItem.Text                   = text;

      newItemToolStripButton.Enabled = enable;
      newItemToolStripMenuItem.Enabled = enable;

      // Same scheme as SetRemoveItem, using the stock new image or an add variant of the node's
      // icon. Only the toolbar button gets the image; the menu item does not.
      if (icon == null)
      {
        newItemToolStripButton.Image = Draritix.Producer.Windows.Forms.Properties.Resources.new_16;
      }
      else
      {
        newItemToolStripButton.Image = Draritix.Producer.Windows.Forms.WindowsUIHelper.CreateAddIconSmall(owner, executionOptions, icon, iconName);
      }
    }

    /// <summary>
    /// Performs save of repository if valid.
    /// </summary>
    /// <returns>Whether the save was a success.</returns>
    private bool CheckAndSaveModel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Boolean optionilgRefreshFormAndCloseMessage = false)
    {
      // A null value means the settings have not been swapped yet, so the catch block knows
      // whether there is anything to put back.
      iea_database_v originalDatabase = null;

      try
      {
        // The current settings are kept so they can be put back if validation fails, the save
        // throws or the user gives up on an unreadable save.
        originalDatabase = modelCache.Settings;

        // The working copy is put into the cache first, so the hook locations are validated
        // against the edited state.
        modelCache.Settings = localDatabase;
        if (!Utility.Current.ValidateHookLocations(owner, executionOptions, this.modelCache))
        {
          modelCache.Settings = originalDatabase;
          return false;
        }

        // The working context is disposed when the save and reread finish, whether they succeed or
        // not.
        using (var workingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook))
        {           
           // The workbook is kept from being locked, then the repository is written into it and
           // read back. A true result from the reread counts as success.
           workingContext.PreventLockingWorkbook();  

           Utility.Current.SaveWorkbookRepository(owner, executionOptions, workingContext, workbook);

          // On success, a new working copy is taken from modelCache.Settings, so later edits start
          // from the saved state. The tree must then be rebuilt, because its TagElements still
          // point at objects in the old copy.
          if (Utility.Current.ReadWorkbookRepository(owner, executionOptions, workingContext, workbook, true))
          {
            // Prepare for next save.
            localDatabase = CreateBackupForReset(owner, executionOptions, modelCache.Settings);
            Draritix.Producer.GenericUIHelper.ReportMessage(
              owner,
              executionOptions,
              null,
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_saved_repository_changes,
              messageCode: "itgenmem025");

            // When called from FormClosing, the rebuild is skipped because the form is about to
            // close.
            if (!optionilgRefreshFormAndCloseMessage)
            {
              InitializeTreeControl(owner, executionOptions); // Model name may have changed.
            }

            return true;
          }
          else
          {
            QuestionResult? dialogResult;

            dialogResult =
              Draritix.Producer.GenericUIHelper.AskQuestionYesNo(
                owner,
                executionOptions,
                null,
                Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_save_should_exit,
                messageCode: "itgenmem019");

            // Either answer restores the settings that were in place before the save. Yes reports
            // success, so a closing form then closes. No returns false and the save counts as failed.
            modelCache.Settings = originalDatabase;

            if (dialogResult is QuestionResult.Yes)
            {
              return true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // The settings are restored only if the swap happened and the cache still holds the
        // working copy. An exception thrown before the swap leaves the settings as they were.
        if (originalDatabase != null && modelCache.Settings == localDatabase)
        {
          modelCache.Settings = originalDatabase;
        }

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      // Reached after a handled exception or a No answer, and counts as a failed save.
      return false;
    }

    /// <summary>
    /// Performs initiation of new element.
    /// </summary>
    private void NewItem()
    {
      try
      {
        // Nothing happens without a selected, tagged node, or for node types with no branch below:
        // the model, fields, pending changes and revisions.
        if (treeView.SelectedNode != null)
        {
          TagElement tagData = treeView.SelectedNode.Tag as TagElement;
          if (tagData != null)
          {
            if (tagData.CacheElement is List<iea_blocks_v>)
            {
              // With a folder selected, the new block is created in the working copy and appended
              // as the folder's last child.
              var block = ModelRepository.AddBlock(owner, executionOptions, localDatabase);

              // The new node's text is the raw block code, and no property-change handler is
              // attached here, so its text reflects later edits only after the tree is rebuilt.
              TreeNode blckNode = treeView.SelectedNode.Nodes.Add(
                Draritix.Basics.StringifyFormat.FormatSafe(
                  "{0}|{1}",
                  "blk",
                  block.blk_id),
                block.blk_code, C_I_BLOCK, C_I_BLOCK);
              blckNode.Tag = new TagElement(block);
              
              // Selecting the new node opens its editor through BeforeSelect, which may refuse if
              // the current editor does not deactivate.
              treeView.SelectedNode = blckNode;
            }
            else if (tagData.CacheElement is iea_blocks_v)
            {
              // With an item selected, the new block is inserted before it at the same position
              // and takes over the sibling's download and upload order.
              if (treeView.SelectedNode.Parent.Tag is TagElement)
              {
                var blockToAdd = ModelRepository.AddBlock(owner, executionOptions, localDatabase);
                var sibling    = (iea_blocks_v) tagData.CacheElement;

                // Inserting at the selected node's index moves the selected node and every node
                // after it down by one.
                TreeNode blckNode = treeView.SelectedNode.Parent.Nodes.Insert(treeView.SelectedNode.Index,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "{0}|{1}",
                    "blk",
                    blockToAdd.blk_id),
                  blockToAdd.blk_code, C_I_BLOCK, C_I_BLOCK);
                
                blockToAdd.blk_download_order = sibling.blk_download_order;
                blockToAdd.blk_upload_order   = sibling.blk_upload_order;

                blckNode.Tag = new TagElement(blockToAdd);
                
                treeView.SelectedNode = blckNode;
              }
            }

            else if (tagData.CacheElement is List<iea_parameters_v>)
            {
              var parameter = ModelRepository.AddParameter(owner, executionOptions, localDatabase);

              TreeNode parameterNode = treeView.SelectedNode.Nodes.Add(
                Draritix.Basics.StringifyFormat.FormatSafe(
                  "{0}|{1}",
                  "prr",
                  parameter.prr_id),
                parameter.prr_code, C_I_PARAMETER, C_I_PARAMETER);
              parameterNode.Tag = new TagElement(parameter);
              
              treeView.SelectedNode = parameterNode;
            }
            else if (tagData.CacheElement is iea_parameters_v)
            {
              // The new parameter is inserted before the selected one; no ordering value is copied
              // from the sibling.
              if (treeView.SelectedNode.Parent.Tag is TagElement)
              {
                var parameterToAdd = ModelRepository.AddParameter(owner, executionOptions, localDatabase);

                TreeNode parameterNode = treeView.SelectedNode.Parent.Nodes.Insert(treeView.SelectedNode.Index,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "{0}|{1}",
                    "prr",
                    parameterToAdd.prr_id),
                  parameterToAdd.prr_code, C_I_PARAMETER, C_I_PARAMETER);
                parameterNode.Tag = new TagElement(parameterToAdd);
              
                treeView.SelectedNode = parameterNode;
              }
            }
            else if (tagData.CacheElement is List<iea_hooks_v>)
            {
              var hook = ModelRepository.AddHook(owner, executionOptions, localDatabase);

              TreeNode hookNode = treeView.SelectedNode.Nodes.Add(
                Draritix.Basics.StringifyFormat.FormatSafe(
                  "{0}|{1}",
                  "hok",
                  hook.hok_id),
                hook.hok_code, C_I_HOOK, C_I_HOOK);
              hookNode.Tag = new TagElement(hook);
              
              treeView.SelectedNode = hookNode;
            }
            else if (tagData.CacheElement is iea_hooks_v)
            {
              if (treeView.SelectedNode.Parent.Tag is TagElement)
              {
                var hookToAdd = ModelRepository.AddHook(owner, executionOptions, localDatabase);
                var sibling    = (iea_hooks_v)tagData.CacheElement;

                TreeNode hookNode = treeView.SelectedNode.Parent.Nodes.Insert(treeView.SelectedNode.Index,
                  Draritix.Basics.StringifyFormat.FormatSafe(
                    "{0}|{1}",
                    "hok",
                    hookToAdd.hok_id),
                  hookToAdd.hok_code, C_I_HOOK, C_I_HOOK);
                // The new hook takes the sibling's load order. The loop below then raises the load
                // order of the sibling and of every hook after it by one.
                hookToAdd.hok_load_order = sibling.hok_load_order;

                hookNode.Tag = new TagElement(hookToAdd);

                // For example, take hooks with orders 3 and 4, with the first one selected at
                // index 0. The new hook goes to index 0 with order 3, the selected node moves to
                // index 1, and the loop starting there makes the two orders 4 and 5. The new node
                // is not touched, because the loop starts past it.
                for (int i = treeView.SelectedNode.Index; i < treeView.SelectedNode.Parent.Nodes.Count; i++)
                {
                  TagElement examine = treeView.SelectedNode.Parent.Nodes[i].Tag as TagElement;

                  if (examine.CacheElement is iea_hooks_v)
                  {
                    ((iea_hooks_v)examine.CacheElement).hok_load_order++;
                  }
                }

                treeView.SelectedNode = hookNode;
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Performs actual remove.
    /// </summary>
    private void RemoveItem()
    {
      try
      {
        // Each removable type asks for confirmation first. Folders, the model, fields and
        // revisions have no branch, so nothing happens for them.
        if (treeView.SelectedNode != null)
        {
          TagElement tagData = treeView.SelectedNode.Tag as TagElement;
          if (tagData != null)
          {
            if (tagData.CacheElement is iea_blocks_v)
            {
              QuestionResult? dialogResult =
                GenericUIHelper.AskQuestionYesNo(
                  owner, executionOptions,
                  null,
                  Draritix.Producer.Data.DataContext.Current.Translations.
                    fenladex_confirm_delete_block,
                  messageCode: "itgenmem020");

              if (dialogResult is QuestionResult.Yes)
              {
                // The parent folder's TagElement holds the List the item belongs to. The
                // repository delete receives both the list and the item, and the tree node is
                // removed only after that call returns.
                TagElement parentTagData = ProvideParentTagElement(treeView.SelectedNode);
                if (parentTagData != null && parentTagData.CacheElement != null)
                {
                  var blocks = (List<iea_blocks_v>)parentTagData.CacheElement;
                  var block  = (iea_blocks_v)tagData.CacheElement;

                  ModelRepository.DeleteBlock(owner, executionOptions, localDatabase, blocks, block);

                  // Removing the node also drops its TagElement, and with it the editor cached for
                  // the node.
                  treeView.SelectedNode.Remove();
                }
              }
            }
            else if (tagData.CacheElement is iea_parameters_v)
            {
              QuestionResult? dialogResult =
                GenericUIHelper.AskQuestionYesNo(
                  owner, executionOptions,
                  null,
                  Draritix.Producer.Data.DataContext.Current.Translations.
                    fenladex_confirm_delete_parameter,
                  messageCode: "itgenmem024");

              if (dialogResult is QuestionResult.Yes)
              {
                TagElement parentTagData = ProvideParentTagElement(treeView.SelectedNode);
                if (parentTagData != null && parentTagData.CacheElement != null)
                {
                  var parameters = (List<iea_parameters_v>)parentTagData.CacheElement;
                  var parameter  = (iea_parameters_v)tagData.CacheElement;

                  ModelRepository.DeleteParameter(owner, executionOptions, localDatabase, parameters, parameter);

                  treeView.SelectedNode.Remove();
                }
              }
            }
            else if (tagData.CacheElement is iea_hooks_v)
            {
              QuestionResult? dialogResult =
                GenericUIHelper.AskQuestionYesNo(
                  owner, executionOptions,
                  null,
                  Draritix.Producer.Data.DataContext.Current.Translations.
                    fenladex_confirm_delete_hook,
                  messageCode: "itgenmem021");

              if (dialogResult is QuestionResult.Yes)
              {
                TagElement parentTagData = ProvideParentTagElement(treeView.SelectedNode);
                if (parentTagData != null && parentTagData.CacheElement != null)
                {
                  var hooks = (List<iea_hooks_v>)parentTagData.CacheElement;
                  var hook  = (iea_hooks_v)tagData.CacheElement;

                  ModelRepository.DeleteHook(owner, executionOptions, localDatabase, hooks, hook);

                  treeView.SelectedNode.Remove();
                }
              }
            }
            else if (tagData.CacheElement is iea_pending_changes_v)
            {
              QuestionResult? dialogResult =
                GenericUIHelper.AskQuestionYesNo(
                  owner, executionOptions,
                  null,
                  Draritix.Producer.Data.DataContext.Current.Translations.
                    fenladex_confirm_delete_pending_change,
                  messageCode: "itgenmem023");

              if (dialogResult is QuestionResult.Yes)
              {
                TagElement parentTagData = ProvideParentTagElement(treeView.SelectedNode);
                if (parentTagData != null && parentTagData.CacheElement != null)
                {
                  var changes = (List<iea_pending_changes_v>)parentTagData.CacheElement;
                  var change  = (iea_pending_changes_v)tagData.CacheElement;

                  ModelRepository.DeletePendingChange(owner, executionOptions, localDatabase, changes, change);

                  treeView.SelectedNode.Remove();
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Provides the parent tag element for a given node if present.
    /// </summary>
    /// <param name="selectedNode">Node in question.</param>
    /// <returns>Parent tag element or null if missing.</returns>
    private TagElement ProvideParentTagElement(TreeNode selectedNode)
    {
      try
      {
        // Returns null for a null node, for a node without a parent such as the root, or for a
        // parent without a tag. A parent tag of another type also yields null through the as cast.
        if (selectedNode == null || selectedNode.Parent == null || selectedNode.Parent.Tag == null)
        {
          return null;
        }

        return selectedNode.Parent.Tag as TagElement;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return null;
    }
    
    /// <summary>
    /// Provides the parent tag element for a given node if present.
    /// </summary>
    /// <param name="p_node">Node in question.</param>
    /// <returns>Parent tag element or null if missing.</returns>
    private TagElement GetParentTagElement(TreeNode p_node)
    {
      // Gives the same result as ProvideParentTagElement, but without the error handler.
      if (p_node == null || p_node.Parent == null)
      {
        return null;
      }

      return p_node.Parent.Tag as TagElement;
    }

    #endregion Node handling

    #region IDocumentManager Members

    /// <summary>
    /// Status strip.
    /// </summary>
    public StatusStrip StatusStrip => statusStrip;

    /// <summary>
    /// Default toolstrip panel to use for docking.
    /// </summary>
    public ToolStripPanel DefaultToolStripPanel => toolStripContainer.BottomToolStripPanel;

    /// <summary>
    /// Bottom toolstrip panel to use for docking.
    /// </summary>
    public ToolStripPanel BottomToolStripPanel => toolStripContainer.BottomToolStripPanel;

    /// <summary>
    /// Left toolstrip panel to use for docking.
    /// </summary>
    public ToolStripPanel LeftToolStripPanel => toolStripContainer.LeftToolStripPanel;

    /// <summary>
    /// Right toolstrip panel to use for docking.
    /// </summary>
    public ToolStripPanel RightToolStripPanel => toolStripContainer.RightToolStripPanel;

    /// <summary>
    /// Top toolstrip panel to use for docking.
    /// </summary>
    public ToolStripPanel TopToolStripPanel => toolStripContainer.TopToolStripPanel;

    /// <summary>
    /// Content panel to use for docking.
    /// </summary>
    public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel => null;

    /// <summary>
    /// If document supports it, refresh the content.
    /// </summary>
    public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // Rebuilds the whole tree from the working copy. The selection path is captured and restored
      // inside InitializeTreeControl, and the root ends up selected.
      try
      {
        InitializeTreeControl(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    #endregion IDocumentManager Members

    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// These controls are created, laid out and wired to their events by InitializeComponent.
    /// </summary>
    private System.Windows.Forms.ToolStripContainer toolStripContainer;
    private System.Windows.Forms.StatusStrip statusStrip;
    private System.Windows.Forms.MenuStrip menuStrip;
    private System.Windows.Forms.ToolStrip toolStrip;
    /// <summary>
    /// Panel1 holds the tree at a fixed width, and Panel2 hosts the editor of the selected node.
    /// </summary>
    private System.Windows.Forms.SplitContainer splitContainer;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
    /// <summary>
    /// PathSeparator is set to '|' in the designer, and the selection restore splits the saved path
    /// on it.
    /// </summary>
    private System.Windows.Forms.TreeView treeView;
    private System.Windows.Forms.ToolStripButton saveToolStripButton;
    private System.Windows.Forms.ContextMenuStrip treeViewContextMenuStrip;
    private System.Windows.Forms.ToolStripMenuItem newItemToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem removeItemToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton newItemToolStripButton;
    private System.Windows.Forms.ToolStripButton removeToolStripButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    /// <summary>
    /// Starts empty; the constructor adds the images in the order the C_I_* constants index.
    /// </summary>
    private System.Windows.Forms.ImageList treeViewImageList;
    private System.Windows.Forms.ToolStripButton exportModelToolStripButton;
    private System.Windows.Forms.ToolStripButton importModelToolStripButton;

    /// <summary>
    /// Initializes the components.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelEditorForm));
      this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.splitContainer = new System.Windows.Forms.SplitContainer();
      this.treeView = new System.Windows.Forms.TreeView();
      this.treeViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.newItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.removeItemToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.treeViewImageList = new System.Windows.Forms.ImageList(this.components);
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.newItemToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.removeToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.exportModelToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.importModelToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
      this.toolStripContainer.ContentPanel.SuspendLayout();
      this.toolStripContainer.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
      this.splitContainer.Panel1.SuspendLayout();
      this.splitContainer.SuspendLayout();
      this.treeViewContextMenuStrip.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.menuStrip.SuspendLayout();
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
      this.toolStripContainer.ContentPanel.Margin = new System.Windows.Forms.Padding(4);
      this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(1245, 743);
      this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
      this.toolStripContainer.Margin = new System.Windows.Forms.Padding(4);
      this.toolStripContainer.Name = "toolStripContainer1";
      this.toolStripContainer.Size = new System.Drawing.Size(1245, 814);
      this.toolStripContainer.TabIndex = 0;
      this.toolStripContainer.Text = "toolStripContainer1";
      // 
      // toolStripContainer.TopToolStripPanel
      // 
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
      this.toolStripContainer.TopToolStripPanel.Controls.Add(this.menuStrip);
      // 
      // statusStrip
      // 
      this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip.Location = new System.Drawing.Point(0, 0);
      this.statusStrip.Name = "statusStrip1";
      this.statusStrip.Size = new System.Drawing.Size(1245, 22);
      this.statusStrip.TabIndex = 0;
      // 
      // splitContainer
      // 
      this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splitContainer.Location = new System.Drawing.Point(0, 0);
      this.splitContainer.Margin = new System.Windows.Forms.Padding(4);
      this.splitContainer.Name = "splitContainer1";
      // 
      // splitContainer.Panel1
      // 
      this.splitContainer.Panel1.Controls.Add(this.treeView);
      this.splitContainer.Panel2.AutoScroll = true;
      this.splitContainer.Panel2MinSize = 450;
      this.splitContainer.Size = new System.Drawing.Size(1245, 743);
      this.splitContainer.SplitterDistance = 230;
      this.splitContainer.SplitterWidth = 5;
      this.splitContainer.TabIndex = 0;
      // 
      // treeView
      // 
      this.treeView.ContextMenuStrip = this.treeViewContextMenuStrip;
      this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeView.FullRowSelect = true;
      this.treeView.HideSelection = false;
      this.treeView.ImageIndex = 0;
      this.treeView.ImageList = this.treeViewImageList;
      this.treeView.Location = new System.Drawing.Point(0, 0);
      this.treeView.Margin = new System.Windows.Forms.Padding(4);
      this.treeView.Name = "treeView";
      this.treeView.PathSeparator = "|";
      this.treeView.SelectedImageIndex = 0;
      this.treeView.Size = new System.Drawing.Size(230, 743);
      this.treeView.TabIndex = 0;
      this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
      this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
      this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
      this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
      // 
      // treeViewContextMenuStrip
      // 
      this.treeViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newItemToolStripMenuItem,
            this.removeItemToolStripMenuItem});
      this.treeViewContextMenuStrip.Name = "treeViewContextMenuStrip";
      this.treeViewContextMenuStrip.Size = new System.Drawing.Size(174, 48);
      this.treeViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.treeViewContextMenuStrip_Opening);
      // 
      // newItemToolStripMenuItem
      // 
      this.newItemToolStripMenuItem.Name = "newItemToolStripMenuItem";
      this.newItemToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
      this.newItemToolStripMenuItem.Text = "<<new item>>";
      this.newItemToolStripMenuItem.Click += new System.EventHandler(this.newItemToolStripMenuItem_Click);
      // 
      // removeItemToolStripMenuItem
      // 
      this.removeItemToolStripMenuItem.Name = "removeItemToolStripMenuItem";
      this.removeItemToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
      this.removeItemToolStripMenuItem.Text = "<<remove item>>";
      this.removeItemToolStripMenuItem.Click += new System.EventHandler(this.removeItemToolStripMenuItem_Click);
      // 
      // treeViewImageList
      // 
      this.treeViewImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.treeViewImageList.ImageSize = new System.Drawing.Size(16, 16);
      this.treeViewImageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // toolStrip
      // 
      this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripButton,
            this.toolStripSeparator2,
            this.newItemToolStripButton,
            this.removeToolStripButton,
            this.importModelToolStripButton,
            this.exportModelToolStripButton});
      this.toolStrip.Location = new System.Drawing.Point(3, 0);
      this.toolStrip.Name = "toolStrip1";
      this.toolStrip.Size = new System.Drawing.Size(468, 25);
      this.toolStrip.TabIndex = 1;
      // 
      // saveToolStripButton
      // 
      this.saveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("saveToolStripButton.Image")));
      this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.saveToolStripButton.Name = "saveToolStripButton";
      this.saveToolStripButton.Size = new System.Drawing.Size(82, 22);
      this.saveToolStripButton.Text = "<<save>>";
      this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
      // 
      // newItemToolStripButton
      // 
      this.newItemToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("newItemToolStripButton.Image")));
      this.newItemToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.newItemToolStripButton.Name = "newItemToolStripButton";
      this.newItemToolStripButton.Size = new System.Drawing.Size(108, 22);
      this.newItemToolStripButton.Text = "<<new item>>";
      this.newItemToolStripButton.Click += new System.EventHandler(this.newItemToolStripButton_Click);
      // 
      // removeToolStripButton
      // 
      this.removeToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripButton.Image")));
      this.removeToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.removeToolStripButton.Name = "removeToolStripButton";
      this.removeToolStripButton.Size = new System.Drawing.Size(126, 22);
      this.removeToolStripButton.Text = "<<remove item>>";
      this.removeToolStripButton.Click += new System.EventHandler(this.removeToolStripButton_Click);
      // 
      // exportModelToolStripButton
      // 
      this.exportModelToolStripButton.Image =
        global::Draritix.Producer.Control.Properties.Resources.publish_to_new_model_32;
      this.exportModelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.exportModelToolStripButton.Name = "exportModelToolStripButton";
      this.exportModelToolStripButton.Size = new System.Drawing.Size(134, 22);
      this.exportModelToolStripButton.Text = "<<export model>>";
      this.exportModelToolStripButton.Click += new System.EventHandler(this.exportModelToolStripButton_Click);
      // 
      // importModelToolStripButton
      // 
      this.importModelToolStripButton.Image =
        global::Draritix.Producer.Control.Properties.Resources.import_model_32;
      this.importModelToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.importModelToolStripButton.Name = "importModelToolStripButton";
      this.importModelToolStripButton.Size = new System.Drawing.Size(134, 22);
      this.importModelToolStripButton.Text = "<<import model>>";
      this.importModelToolStripButton.Click += new System.EventHandler(this.importModelToolStripButton_Click);
      // 
      // menuStrip
      // 
      this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
      this.menuStrip.Location = new System.Drawing.Point(0, 25);
      this.menuStrip.Name = "menuStrip1";
      this.menuStrip.Size = new System.Drawing.Size(1245, 24);
      this.menuStrip.TabIndex = 0;
      this.menuStrip.Text = "menuStrip1";
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
      this.fileToolStripMenuItem.Text = "&File";
      // 
      // saveToolStripMenuItem
      // 
      this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
      this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.saveToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
      this.saveToolStripMenuItem.Text = "&Save";
      this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(135, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.ShortcutKeyDisplayString = "";
      this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
      this.exitToolStripMenuItem.Text = "E&xit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // helpToolStripMenuItem
      // 
      this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem1});
      this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
      this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
      this.helpToolStripMenuItem.Text = "&Help";
      // 
      // helpToolStripMenuItem1
      // 
      this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
      this.helpToolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.F1;
      this.helpToolStripMenuItem1.Size = new System.Drawing.Size(118, 22);
      this.helpToolStripMenuItem1.Text = "&Help";
      this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
      // 
      // ModelEditorForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(1245, 814);
      this.Controls.Add(this.toolStripContainer);
      this.MainMenuStrip = this.menuStrip;
      this.Margin = new System.Windows.Forms.Padding(4);
      this.MinimumSize = new System.Drawing.Size(1350, 950);
      this.Name = "ModelEditorForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "ModelEditorForm";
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
      this.treeViewContextMenuStrip.ResumeLayout(false);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion Windows Form Designer generated code
  }
}
