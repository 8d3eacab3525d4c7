/*
 * Edits a model's settings as a tree of blocks, fields, parameters, hooks, properties and
 * resources. SetDataSource stores the cache and document, takes a deep copy of cache.Settings
 * through a serialize/deserialize round trip, and builds the tree from that copy. Each node's Tag
 * wraps its entity or folder list in a TreeViewItemCache, and PropertyChanged handlers on the
 * entities refresh the selected node's text and font as it is edited. Save moves the working copy
 * into the cache, validates hook locations, writes and rereads the repository, then takes a fresh
 * copy and rebuilds the tree. Closing compares the serialized copy with cache.Settings to decide
 * whether to ask about unsaved changes. SetDataSource must run before BuildTreeView, Save or
 * closing, since they all dereference settings and cache.
 */
namespace Draritix.Producer.Composition
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Draritix.Data;
    using Draritix.Producer.Data;
    using Draritix.Windows.Forms;

    public partial class ModelEditorForm : Form, IDocumentManager
    {
        /// <summary>
        /// Shared cache whose Settings holds the committed version; Save assigns the working copy
        /// into it and puts the previous value back when saving fails.
        /// </summary>
        ModelCache cache = null;
        /// <summary>
        /// Working copy that the tree and the property handlers operate on; it stays a separate
        /// object from cache.Settings so that closing can detect edits by comparing serialized
        /// text.
        /// </summary>
        icn_database_v settings = null;
        /// <summary>
        /// Handle passed unchanged to SaveRepository and ReadRepository; the form never inspects
        /// it.
        /// </summary>
        object document = null;

        /// <summary>
        /// Fonts for active and inactive nodes, created again from the tree font on every rebuild;
        /// inactive blocks and hooks are shown in italics.
        /// </summary>
        Font bFontNodeActive = null;
        Font bFontNodeInActive = null;

        /// <summary>
        /// Image indexes into ilModel, used as both normal and selected image; each value must
        /// equal the position at which the constructor adds the icon, e.g. levelField 7 is the
        /// eighth image added, field_16.
        /// </summary>
        private const int levelDatabase = 0;
        private const int levelBlock = 1;
        private const int levelFolderBlock = 2;
        private const int levelHook = 3;
        private const int levelFolderHook = 4;
        private const int levelParameter = 5;
        private const int levelFolderParameter = 6;
        private const int levelField = 7;
        private const int levelProperty = 8;
        private const int levelFolderProperty = 9;
        private const int levelResource = 10;
        private const int levelFolderResource = 11;

        public ModelEditorForm()
        {
            // The designer layout must exist before the code below sets sizes, texts and images on
            // its controls.
            InitializeComponent();

            try 
            { 
                // Keeps the tree pane at least as wide as the designer's splitter distance of 250.
                SplitContainer.Panel1MinSize = 250;
                // Set after InitializeComponent, so this replaces the designer's minimum of 800 by
                // 625.
                MinimumSize = new Size(750, 600);

                this.Icon = Utility.Current.ApplicationIcon;
                // Provisional title; BuildTreeView replaces it once the model's code and name are
                // known.
                this.Text = string.Format(Draritix.Producer.Composition.Properties.Resources.WindowNameFormat, 
                                          Utility.Current.ApplicationName, 
                                          DataContext.Current.Translations.fenladex_model_editor_form);

                // Replaces the designer's default English texts with translated ones.
                this.fileToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_file;
                this.toolStripMenuItem1.Text = DataContext.Current.Translations.fenladex_save_wa;
                this.exitToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_exit;
                this.helpToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_help;
                // The Help submenu item receives the same translated text as its parent menu.
                this.aboutToolStripMenuItem.Text = DataContext.Current.Translations.fenladex_help;
                this.saveToolStripButton.Text = DataContext.Current.Translations.fenladex_save_wa;
                this.tbPublishToNewModel.Text = DataContext.Current.Translations.fenladex_export_model;

                // The order of these Add calls fixes the image indexes; inserting an image here
                // shifts the icon of every later level constant.
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.database_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.block_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.folder_block_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.hook_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.folder_hook_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.parameter_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.folder_parameter_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.field_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.property_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.folder_property_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.resource_16);
                ilModel.Images.Add(Draritix.Producer.Composition.Properties.Resources.folder_resource_16);
           }
            catch (Exception ex)
            {
                // A failure here is reported instead of thrown, so the form can still open with
                // whatever setup completed before the exception.
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        #region Repository read and write

        /// <summary>
        /// Entry point that gives the form its data; all later work relies on the cache and
        /// settings set here.
        /// </summary>
        public void SetDataSource(ModelCache modelCache, object document)
        {
            try
            {
                // These asserts only act in debug builds; in a release build a null modelCache
                // fails at cache.Settings and ends up in the handler below.
                Debug.Assert(modelCache != null, "Parameter 'modelCache' must not be null.");
                Debug.Assert(document != null, "Parameter 'document' must not be null.");

                this.document = document;
                this.cache = modelCache;

                // Edits must not touch cache.Settings until Save, so the form works on an
                // independent copy.
                this.settings = DeepCopySettings(cache.Settings);

                // The tree is built from the copy, so every node and subscription refers to
                // objects inside settings.
                BuildTreeView();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Produces a deep copy by writing the object to text and reading it back; this relies on
        /// Deserialize accepting whatever Serialize emits.
        /// </summary>
        private icn_database_v DeepCopySettings(icn_database_v original)
        {
            return icn_database_v.Deserialize(original.Serialize());
        }

        /// <summary>
        /// Rebuilds the whole tree from settings, wiring a PropertyChanged handler to every entity
        /// shown; it has no catch of its own, so exceptions such as a duplicate id reach the
        /// caller's handler.
        /// </summary>
        private void BuildTreeView()
        {
            // Derived from the tree's current font so that active and inactive nodes differ only
            // in style.
            bFontNodeActive = new Font(tvModel.Font, FontStyle.Regular);
            bFontNodeInActive = new Font(tvModel.Font, FontStyle.Italic);

            string currentFullPath;

            // The path is captured before Clear, which discards the selected node, so the
            // previously open branch can be expanded again afterwards.
            if (tvModel.SelectedNode == null)
            {
                currentFullPath = string.Empty;
            }
            else
            {
                currentFullPath = tvModel.SelectedNode.FullPath;
            }

            tvModel.Nodes.Clear();

            // Model

            icn_models_v model = Utility.Current.GetModel(settings);

            // The root uses the translated model label as key; without addActiveMessage GetHeader
            // gives e.g. code "M1" with name "Sales" as "[M1] (Sales)".
            TreeNode nodeModel = tvModel.Nodes.Add(DataContext.Current.Translations.fenladex_model,
                                                   GetHeader(DataContext.Current.Translations.fenladex_model, model.mdl_code, model.mdl_name),
                                                   levelDatabase,
                                                   levelDatabase);
            nodeModel.Tag = new TreeViewItemCache(model);

            // Edits to the model's properties flow back into the root's text and the window title
            // through ModelPropertyChanged.
            model.PropertyChanged += new PropertyChangedEventHandler(ModelPropertyChanged);

            Text = Utility.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_model_editor_form,
                                        string.Format("{0} - {1}",
                                                      model.mdl_code, 
                                                      DataContext.Current.GetTranslation(model.mdl_name)));

            // Blocks

            List<icn_blocks_v> blocks = Utility.Current.GetBlocks(settings);

            // Each folder's Tag wraps the complete entity list, so code reading the tag can tell a
            // folder from a single item by the wrapped object's type.
            TreeNode nodeBlocks = nodeModel.Nodes.Add("Block", DataContext.Current.Translations.fenladex_blocks, levelFolderBlock, levelFolderBlock);
            nodeBlocks.Tag = new TreeViewItemCache(blocks);

            // Maps blk_id to its node so fields can be placed under their block; Add throws when
            // two blocks share an id.
            Dictionary<long, TreeNode> nodesBlocks = new Dictionary<long, TreeNode>();

            foreach (icn_blocks_v block in blocks.OrderBy(b => b.blk_code))
            {
                // Child key is type plus id, e.g. block id 12 gives "Block-12"; with
                // addActiveMessage a code "CUS" and plural label "Customers" give " CUS:
                // \"Customers\" (<translated block word>)".
                TreeNode nodeBlock = nodeBlocks.Nodes.Add(string.Format("{0}-{1}", "Block", block.blk_id),
                                                          GetHeader(DataContext.Current.Translations.fenladex_block, block.blk_code, DataContext.Current.GetTranslation(block.blk_label_plural), true),
                                                          levelBlock,
                                                          levelBlock);
                nodeBlock.NodeFont = block.blk_active_flag ? bFontNodeActive : bFontNodeInActive;
                nodeBlock.Tag = new TreeViewItemCache(block);
                nodesBlocks.Add(block.blk_id, nodeBlock);

                block.PropertyChanged += new PropertyChangedEventHandler(BlockPropertyChanged);
            }

            // Fields

            List<icn_fields_v> fields = Utility.Current.GetFields(settings);
            
            // Fields are grouped by block and ordered by translated singular label, falling back
            // to fid_name when the label is empty.
            foreach (icn_fields_v field in fields.OrderBy(f => f.blk_id).ThenBy(f => !string.IsNullOrEmpty(f.fid_label_singular) ? DataContext.Current.GetTranslation(f.fid_label_singular) : f.fid_name))
            {
                // nodeBlocks is reused as the out target, so after this loop it points to the last
                // matched block node, not the folder; a field whose blk_id has no block node is
                // left out of the tree.
                if (nodesBlocks.TryGetValue(field.blk_id, out nodeBlocks))
                {

                    TreeNode nodeblkfid_id = nodeBlocks.Nodes.Add(string.Format("{0}-{1}", "Field", field.fid_id),
                                                                  GetHeader(DataContext.Current.Translations.fenladex_field, field.fid_name, DataContext.Current.GetTranslation(field.fid_label_singular), true),
                                                                  levelField,
                                                                  levelField);
                    nodeblkfid_id.NodeFont = bFontNodeActive;   // Field cannot be inactive.

                    nodeblkfid_id.Tag = new TreeViewItemCache(field);

                    field.PropertyChanged += new PropertyChangedEventHandler(FieldPropertyChanged);
                }
            }

            // Parameters

            List<icn_parameters_v> parameters = Utility.Current.GetParameters(settings);

            // Parameter nodes get no NodeFont, so they keep the tree's default font.
            TreeNode nodeParameters = nodeModel.Nodes.Add("Parameter", DataContext.Current.Translations.fenladex_parameters, levelFolderParameter, levelFolderParameter);
            nodeParameters.Tag = new TreeViewItemCache(parameters);

            foreach (icn_parameters_v parameter in parameters.OrderBy(p => p.prr_code))
            {
                TreeNode nodeParameter = nodeParameters.Nodes.Add(string.Format("{0}-{1}", "Parameter", parameter.prr_id),
                                                                  GetHeader(DataContext.Current.Translations.fenladex_parameter, parameter.prr_code, DataContext.Current.GetTranslation(parameter.prr_description), true),
                                                                  levelParameter,
                                                                  levelParameter);
                nodeParameter.Tag = new TreeViewItemCache(parameter);

                parameter.PropertyChanged += new PropertyChangedEventHandler(ParameterPropertyChanged);
            }

            // Hooks

            List<icn_hooks_v> Hooks = Utility.Current.GetHooks(settings);

            TreeNode nodeHooks = nodeModel.Nodes.Add("Hook", DataContext.Current.Translations.fenladex_hooks, levelFolderHook, levelFolderHook);
            nodeHooks.Tag = new TreeViewItemCache(Hooks);

            // Hooks are listed in hok_load_order, not by code as blocks and parameters are.
            foreach (icn_hooks_v Hook in Hooks.OrderBy(h => h.hok_load_order))
            {
                TreeNode nodeHook = nodeHooks.Nodes.Add(string.Format("{0}-{1}", "Hook", Hook.hok_id),
                                                        GetHeader(DataContext.Current.Translations.fenladex_hook, Hook.hok_code, DataContext.Current.GetTranslation(Hook.hok_description), true),
                                                        levelHook, 
                                                        levelHook);
                nodeHook.NodeFont = Hook.hok_active_flag ? bFontNodeActive : bFontNodeInActive;
                nodeHook.Tag = new TreeViewItemCache(Hook);

                Hook.PropertyChanged += new PropertyChangedEventHandler(HookPropertyChanged);
            }
            
            // Properties

            List<icn_properties_v> properties = Utility.Current.GetProperties(settings);

            TreeNode nodeProperties = nodeModel.Nodes.Add("Property", DataContext.Current.Translations.fenladex_document_properties, levelFolderProperty, levelFolderProperty);
            nodeProperties.Tag = new TreeViewItemCache(properties);

            // Properties are ordered by name; the same sort is used for resources below.
            foreach (icn_properties_v Property in properties.OrderBy(p => p.ppy_name))
            {
                TreeNode nodeProperty = nodeProperties.Nodes.Add(string.Format("{0}-{1}", "Property", Property.ppy_id),
                                                                 GetHeader(DataContext.Current.Translations.fenladex_document_property, Property.ppy_name, DataContext.Current.GetTranslation(Property.ppy_description), true),
                                                                 levelProperty,
                                                                 levelProperty);
                nodeProperty.NodeFont = bFontNodeActive;   // Property cannot be inactive.
                nodeProperty.Tag = new TreeViewItemCache(Property);

                Property.PropertyChanged += new PropertyChangedEventHandler(PropertyPropertyChanged);
            }

            // Resources

            List<icn_resources_v> resources = Utility.Current.GetResources(settings);

            TreeNode nodeResources = nodeModel.Nodes.Add("Resource", DataContext.Current.Translations.fenladex_resources, levelFolderResource, levelFolderResource);
            nodeResources.Tag = new TreeViewItemCache(resources);

            // Filled in the same way as nodesBlocks, so a duplicate rse_id throws here as well.
            Dictionary<long, TreeNode> nodesResources = new Dictionary<long, TreeNode>();

            foreach (icn_resources_v resource in resources.OrderBy(r => r.rse_name))
            {
                TreeNode nodeResource = nodeResources.Nodes.Add(string.Format("{0}-{1}", "Resource", resource.rse_id),
                                                                GetHeader(DataContext.Current.Translations.fenladex_resource, resource.rse_name, DataContext.Current.GetTranslation(resource.rse_description), true),
                                                                levelResource,
                                                                levelResource);
                nodeResource.NodeFont = bFontNodeActive;   // Resource cannot be inactive.

                nodeResource.Tag = new TreeViewItemCache(resource);
                nodesResources.Add(resource.rse_id, nodeResource);

                resource.PropertyChanged += new PropertyChangedEventHandler(ResourcePropertyChanged);
            }

            // Expand

            nodeModel.Expand();
            // Expands the root and every folder but not the blocks, so fields stay hidden until
            // the user opens their block.
            foreach (TreeNode node in nodeModel.Nodes)
            {
                node.Expand();
            }

            // Restore selection

            if (!string.IsNullOrEmpty(currentFullPath))
            {
                // FullPath joins node texts with the PathSeparator set in the designer, so
                // matching is by display text; if an edit changed a header since the capture, that
                // branch no longer matches and stays collapsed.
                string[] pathParts = currentFullPath.Split(new string[] { tvModel.PathSeparator }, StringSplitOptions.RemoveEmptyEntries);

                int currentPathPartNo = 0;

                // Only the root level is scanned here; deeper levels are handled by
                // RestoreSelectionChildren, which expands nodes but never selects one.
                foreach (TreeNode node in tvModel.Nodes)
                {
                    if (node.Text != pathParts[currentPathPartNo])
                    {
                        continue;
                    }

                    RestoreSelectionChildren(node, pathParts, currentPathPartNo++);
                }
            }

            // Only one on top level: activate it.

            if (tvModel.Nodes.Count == 1)
            {
                // BuildTreeView adds exactly one root, so after every rebuild the model root
                // becomes the selected node.
                tvModel.SelectedNode = tvModel.Nodes[0];
            }
        }

        /// <summary>
        /// Builds a node caption from a kind label, a code and a message, with the message cut to
        /// 40 characters first.
        /// </summary>
        private string GetHeader(string header, string code, string message, bool addActiveMessage = false)
        {
            if (!string.IsNullOrEmpty(message))
            {
                message = Utility.Current.TruncateString(message, 40);
            }

            if (addActiveMessage)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    // With a message, e.g. code "H1", message "Load", header "Hook", the result is
                    // " H1: \"Load\" (Hook)", including the leading space.
                    return string.Format(" {0}: \"{1}\" ({2})", code, message, header);
                }
                else if (!string.IsNullOrEmpty(code))
                {
                    // Without a message the code is bracketed and the kind follows, e.g. "[H1]
                    // (Hook)"; with neither, the bare header is returned.
                    return string.Format("[{0}] ({1})", code, header);
                }
                else
                {
                    return header;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(message))
                {
                    // Without addActiveMessage the message takes the parentheses instead, e.g.
                    // "[M1] (Sales)", and a lone code is returned as it is.
                    return string.Format("[{0}] ({1})", code, message);
                }
                else if (!string.IsNullOrEmpty(code))
                {
                    return code;
                }
                else
                {
                    return header;
                }
            }
        }

        #endregion
        #region Restore selection

        /// <summary>
        /// Expands nodeCurrent, then stops once the index has reached the end of the path parts;
        /// otherwise recurses into each child whose Text equals the part at that index.
        /// </summary>
        void RestoreSelectionChildren(TreeNode nodeCurrent, string[] pathParts, int currentPathPartNo)
        {
            nodeCurrent.Expand();
            if (pathParts.Length <= currentPathPartNo)
            {
                return;
            }

            foreach (TreeNode nodeBlock in nodeCurrent.Nodes)
            {
                if (nodeBlock.Text != pathParts[currentPathPartNo])
                {
                    continue;
                }

                RestoreSelectionChildren(nodeBlock, pathParts, currentPathPartNo++);
            }
        }

        #endregion
        #region Event handling

        /// <summary>
        /// Prompts about unsaved edits when the window closes; the default button is Cancel, so
        /// pressing Enter keeps the editor open.
        /// </summary>
        private void ModelEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Commits the focused control's pending value into settings before the comparison,
                // so an edit still in a text box is counted.
                this.Validate();

                // Equality of the serialized text is the change test; an edit that is later undone
                // by hand counts as unchanged.
                bool unchanged = settings.Serialize().Equals(cache.Settings.Serialize());
                if (!unchanged)
                {
                    DialogResult result = MessageBox.Show(DataContext.Current.Translations.fenladex_confirm_close_before_save_model,
                                                         Utility.Current.ApplicationName,
                                                         MessageBoxButtons.YesNoCancel,
                                                         MessageBoxIcon.Question,
                                                         MessageBoxDefaultButton.Button3);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            // A save that returns false keeps the form open, so the user does not
                            // lose the edits.
                            bool success = Save();
                            if (!success)
                            {
                                e.Cancel = true;
                            }
                            break;
                        case DialogResult.No:
                            // Closing without saving drops the working copy; cache.Settings was
                            // never altered, so nothing has to be undone.
                            break;
                        case DialogResult.Cancel:
                            e.Cancel = true;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // If anything throws, e.Cancel has not been set, so the form still closes.
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Bound to the Help item with the F1 shortcut; it opens the help topic identified by this
        /// fixed id string.
        /// </summary>
        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.OpenHelp("4fb69b56-1ca4-0393-0321-056a803f817b");
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosing, so the unsaved-changes prompt applies here too.
                this.Close();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Toolbar save; Validate commits the focused control first so Save sees the latest value
        /// in settings.
        /// </summary>
        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Make sure the current control loses focus so changes are made applicable.
                bool success = this.Validate();

                this.Save();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Same steps as the toolbar button, reached through the File menu item with Ctrl+S.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // Make sure the current control loses focus so changes are made applicable.
                bool success = this.Validate();

                this.Save();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// A right click selects the node under the pointer, so the context menu and its actions
        /// work on that node instead of the previous selection.
        /// </summary>
        private void tvModel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point p = new Point(e.X, e.Y);

                TreeNode tn = tvModel.GetNodeAt(p);

                if (tn != null)
                {
                    tvModel.SelectedNode = tn;
                }
            }
        }

        /// <summary>
        /// Context menu New item; it runs the same action as the toolbar's add button.
        /// </summary>
        private void cmAddBlockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ContextSensitiveMenuActionAdd();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Context menu Remove item; it runs the same delete action as the toolbar's delete button.
        /// </summary>
        private void cmAddField_Click(object sender, EventArgs e)
        {
            try
            {
                ContextSensitiveMenuActionDelete();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        private void tvModel_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Enter arrives as character 13, which equals Keys.Enter, so the cast lets the
                // switch recognise it; every other key is ignored.
                Keys k = (Keys)e.KeyChar;

                switch (k)
                {
                    case Keys.Enter:
                        if (tvModel.SelectedNode != null)
                        {
                            tvModel.SelectedNode.Toggle();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Suppresses the context menu when nothing is selected or the selected node's Tag is not a
        /// TreeViewItemCache.
        /// </summary>
        private void cmModel_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                if (tvModel.SelectedNode == null)
                {
                    e.Cancel = true;
                    return;
                }

                // This local hides the cache field for the rest of the method.
                TreeViewItemCache cache = tvModel.SelectedNode.Tag as TreeViewItemCache;
                if (cache == null)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        private void tbAddNode_Click(object sender, EventArgs e)
        {
            try
            {
                ContextSensitiveMenuActionAdd();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        private void tbDelNode_Click(object sender, EventArgs e)
        {
            try
            {
                ContextSensitiveMenuActionDelete();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Passes the working copy to SelectAndImportModel and then rebuilds, so the tree shows the
        /// settings as they are after that call.
        /// </summary>
        private void tbPublishToNewModel_Click(object sender, EventArgs e)
        {
            try
            {
                Utility.Current.SelectAndImportModel(settings);

                BuildTreeView();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// Writes the serialized cache.Settings, the version last committed and not the unsaved
        /// working copy, to a file the user picks; cancelling the dialog writes nothing.
        /// </summary>
        private void tbExportModelFile_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.DefaultExt = Utility.Current.DRARITIX_COMPOSITION_CENTRAL_MODEL_EXTENSION;
                // The suggested name joins the current date and time with the model name, e.g.
                // "<now> (Sales)", and passes it through GetNormalizedFileName.
                sfd.FileName = Utility.Current.GetNormalizedFileName(string.Format(@"{0} ({1})",
                                                                                   System.DateTime.Now,
                                                                                   cache.Model.mdl_name));
                // Yields "<model label>|*.<extension>|<all files label>|*.*", two filter entries
                // of description and pattern.
                sfd.Filter = string.Format("{0}|*.{1}|{2}|{3}",
                                           DataContext.Current.Translations.fenladex_composition_central_model,
                                           string.Format("{0}", Utility.Current.DRARITIX_COMPOSITION_CENTRAL_MODEL_EXTENSION),
                                           DataContext.Current.Translations.fenladex_all_files,
                                           "*.*");
                // The dialog opens in the user's Documents folder.
                sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    File.WriteAllText(sfd.FileName, cache.Settings.Serialize());
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        #endregion
        #region Helper

        /// <summary>
        /// Switches the enabled state of the toolbar's export button.
        /// </summary>
        private void tbExportModelFile(bool enabled)
        {
            tbPublishToNewModel.Enabled = enabled;
        }

        /// <summary>
        /// Keeps the toolbar button and the context menu item identical in text and enabled state.
        /// </summary>
        private void DeleteButtonSetState(string text, bool enabled)
        {
            tbDelNode.Text = cmDelNode.Text = text;
            tbDelNode.Enabled = cmDelNode.Enabled = enabled;
        }

        /// <summary>
        /// Same pairing for the add actions.
        /// </summary>
        private void AddButtonSetState(string text, bool enabled)
        {
            tbAddNode.Text = cmAddNode.Text = text;
            tbAddNode.Enabled = cmAddNode.Enabled = enabled;
        }

        /// <summary>
        /// Returns false when the user must stay in the editor: hook locations are invalid, a failed
        /// reload was not confirmed, or the save threw. In each case the previous cache.Settings is
        /// put back, after a throw only when it was not null.
        /// </summary>
        private bool Save()
        {
            // Starts as null so the catch can tell whether the committed settings had already been
            // captured.
            icn_database_v oldSettings = null;

            try
            {
                // Current value in cache.
                oldSettings = cache.Settings;

                // Replace cache by most recent version.
                cache.Settings = settings;

                // Valid locations?
                bool isValid = Utility.Current.ValidateHookLocations(cache);

                if (!isValid)
                {
                    cache.Settings = oldSettings;

                    return false;
                }

                // Writes and then rereads the repository; only a successful read leads to a fresh
                // copy and a rebuilt tree.
                Utility.Current.SaveRepository(document);

                bool readed = Utility.Current.ReadRepository(document);

                if (readed)
                {
                    // Takes a new copy from the reread cache so further edits are again separate
                    // from the committed version.
                    settings = DeepCopySettings(cache.Settings);

                    MessageBox.Show(DataContext.Current.Translations.fenladex_changes_saved,
                                            CacheManager.Current.ApplicationName,
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Information);
                    BuildTreeView();
                    return true;
                }
                else
                {
                    // The default button is Cancel; OK leaves cache.Settings holding the new
                    // settings and falls through to return true, while Cancel restores the old
                    // value and keeps the editor open.
                    if (System.Windows.Forms.DialogResult.OK != MessageBox.Show(DataContext.Current.Translations.fenladex_cannot_save_should_exit,
                                                                                CacheManager.Current.ApplicationName,
                                                                                MessageBoxButtons.OKCancel,
                                                                                MessageBoxIcon.Question,
                                                                                MessageBoxDefaultButton.Button2)) 
                    {
                        cache.Settings = oldSettings;

                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A throw from any step above, including validation or the repository calls, is
                // reported and the committed version restored.
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);

                if (oldSettings != null)
                {
                    cache.Settings = oldSettings;
                }

                return false;
            }

            return true;
        }

        #region Check for parent types

        /// <summary>
        /// Returns the TreeViewItemCache of the node's parent, or null when the node, its parent or
        /// the parent's tag is missing or of another type.
        /// </summary>
        private TreeViewItemCache GetSelectedTreeViewItemCacheParentBlockOrField(TreeNode node)
        {
            try
            {
                if ((node != null) &&
                    (node.Parent != null) &&
                    (node.Parent.Tag != null))
                {
                    return node.Parent.Tag as TreeViewItemCache;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
            return null;
        }

        /// <summary>
        /// Same lookup without exception handling; the as cast still yields null for a tag of
        /// another type.
        /// </summary>
        private TreeViewItemCache GetSelectedTreeViewItemCacheParent(TreeNode node)
        {
            if ((node == null) || 
                (node.Parent == null) ||
                (node.Parent.Tag == null))
            {
                return null;
            }
            else
            {
                return node.Parent.Tag as TreeViewItemCache;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Escape closes the form through the normal FormClosing prompt; the Exit item only
        /// displays "ESC" and has no shortcut key of its own.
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

            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }

            // Reached only after an exception; false reports the key as not handled.
            return false;
        }

        #region IDocumentManager Members

        /// <summary>
        /// Members that let the host place tool strips and status text into this form's
        /// ToolStripContainer.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get { return this.statusStrip; }
        }

        /// <summary>
        /// The default panel is the bottom one, the same panel BottomToolStripPanel returns.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get { return ToolStripContainer.BottomToolStripPanel; }
        }

        public ToolStripPanel BottomToolStripPanel
        {
            get { return ToolStripContainer.BottomToolStripPanel; }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get { return ToolStripContainer.LeftToolStripPanel; }
        }

        public ToolStripPanel RightToolStripPanel
        {
            get { return ToolStripContainer.RightToolStripPanel; }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get { return ToolStripContainer.TopToolStripPanel; }
        }

        /// <summary>
        /// Always null, so a caller cannot add content through this member.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            get { return null; }
        }

        /// <summary>
        /// Lets the host ask for a rebuild after outside changes; errors are reported rather than
        /// thrown.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                BuildTreeView();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        #endregion

        /// <summary>
        /// Disposes the components container, which owns the context menu and the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the layout: a ToolStripContainer filling the form with menu and toolbar at the
        /// top, the status strip at the bottom, and a split container whose left pane, fixed at 250
        /// wide, holds the tree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.SplitContainer = new System.Windows.Forms.SplitContainer();
            this.tvModel = new System.Windows.Forms.TreeView();
            this.cmModel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmAddNode = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDelNode = new System.Windows.Forms.ToolStripMenuItem();
            this.ilModel = new System.Windows.Forms.ImageList(this.components);
            this.Toolbar = new System.Windows.Forms.ToolStrip();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tbAddNode = new System.Windows.Forms.ToolStripButton();
            this.tbDelNode = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbPublishToNewModel = new System.Windows.Forms.ToolStripButton();
            this.MenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.ToolStripContainer.ContentPanel.SuspendLayout();
            this.ToolStripContainer.TopToolStripPanel.SuspendLayout();
            this.ToolStripContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).BeginInit();
            this.SplitContainer.Panel1.SuspendLayout();
            this.SplitContainer.SuspendLayout();
            this.cmModel.SuspendLayout();
            this.Toolbar.SuspendLayout();
            this.MenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ToolStripContainer.BottomToolStripPanel
            // 
            this.ToolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
            // 
            // ToolStripContainer.ContentPanel
            // 
            this.ToolStripContainer.ContentPanel.Controls.Add(this.SplitContainer);
            this.ToolStripContainer.ContentPanel.Size = new System.Drawing.Size(784, 536);
            this.ToolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ToolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.ToolStripContainer.Name = "ToolStripContainer";
            this.ToolStripContainer.Size = new System.Drawing.Size(784, 587);
            this.ToolStripContainer.TabIndex = 0;
            this.ToolStripContainer.Text = "ToolStripContainer";
            // 
            // ToolStripContainer.TopToolStripPanel
            // 
            this.ToolStripContainer.TopToolStripPanel.Controls.Add(this.Toolbar);
            this.ToolStripContainer.TopToolStripPanel.Controls.Add(this.MenuStrip);
            // 
            // StatusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "StatusStrip";
            this.statusStrip.Size = new System.Drawing.Size(784, 22);
            this.statusStrip.TabIndex = 0;
            // 
            // SplitContainer
            // 
            this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.SplitContainer.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer.Name = "SplitContainer";
            // 
            // SplitContainer.Panel1
            // 
            this.SplitContainer.Panel1.Controls.Add(this.tvModel);
            this.SplitContainer.Panel2MinSize = 500;
            this.SplitContainer.Size = new System.Drawing.Size(784, 536);
            this.SplitContainer.SplitterDistance = 250;
            this.SplitContainer.TabIndex = 0;
            // 
            // tvModel
            // 
            this.tvModel.ContextMenuStrip = this.cmModel;
            this.tvModel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvModel.FullRowSelect = true;
            this.tvModel.HideSelection = false;
            this.tvModel.ImageIndex = 0;
            this.tvModel.ImageList = this.ilModel;
            this.tvModel.Location = new System.Drawing.Point(0, 0);
            this.tvModel.Name = "tvModel";
            this.tvModel.PathSeparator = "\\";
            this.tvModel.SelectedImageIndex = 0;
            this.tvModel.Size = new System.Drawing.Size(250, 536);
            this.tvModel.TabIndex = 0;
            this.tvModel.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvModel_BeforeSelect);
            this.tvModel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvModel_AfterSelect);
            this.tvModel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tvModel_KeyPress);
            this.tvModel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvModel_MouseDown);
            // 
            // cmModel
            // 
            this.cmModel.Items.AddRange(new ToolStripItem[] {
            this.cmAddNode,
            this.cmDelNode});
            this.cmModel.Name = "cmMenuStrip";
            this.cmModel.Size = new System.Drawing.Size(355, 137);
            this.cmModel.Opening += new System.ComponentModel.CancelEventHandler(this.cmModel_Opening);
            // 
            // cmAddBlock
            // 
            this.cmAddNode.Name = "cmAddBlock";
            this.cmAddNode.Size = new System.Drawing.Size(354, 22);
            this.cmAddNode.Text = "New";
            this.cmAddNode.Click += new System.EventHandler(cmAddBlockToolStripMenuItem_Click);
            // 
            // cmField
            // 
            this.cmDelNode.Name = "cmField";
            this.cmDelNode.Size = new System.Drawing.Size(354, 22);
            this.cmDelNode.Text = "Remove";
            this.cmDelNode.Click += new System.EventHandler(cmAddField_Click);
            // 
            // ilModel
            // 
            this.ilModel.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilModel.ImageSize = new System.Drawing.Size(16, 16);
            this.ilModel.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // Toolbar
            // 
            this.Toolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.Toolbar.Items.AddRange(new ToolStripItem[] {
            this.saveToolStripButton,
            this.toolStripSeparator1,
            this.tbAddNode,
            this.tbDelNode,
            this.toolStripSeparator2,
            this.tbPublishToNewModel});
            this.Toolbar.Location = new System.Drawing.Point(3, 24);
            this.Toolbar.Name = "Toolbar";
            this.Toolbar.Size = new System.Drawing.Size(248, 25);
            this.Toolbar.TabIndex = 1;
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.Image = Draritix.Producer.Composition.Properties.Resources.saveHS;
            this.saveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tbAddNode
            // 
            this.tbAddNode.Image = Draritix.Producer.Composition.Properties.Resources._new;
            this.tbAddNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbAddNode.Name = "tbAddNode";
            this.tbAddNode.Size = new System.Drawing.Size(23, 22);
            this.tbAddNode.Text = "New";
            this.tbAddNode.Click += new System.EventHandler(this.tbAddNode_Click);
            // 
            // tbDelNode
            // 
            this.tbDelNode.Image = Draritix.Producer.Composition.Properties.Resources.delete;
            this.tbDelNode.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbDelNode.Name = "tbDelNode";
            this.tbDelNode.Size = new System.Drawing.Size(23, 22);
            this.tbDelNode.Text = "Remove";
            this.tbDelNode.Click += new System.EventHandler(this.tbDelNode_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbPublishToNewModel
            // 
            this.tbPublishToNewModel.Image = Draritix.Producer.Composition.Properties.Resources.publish_to_new_model_16;
            this.tbPublishToNewModel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbPublishToNewModel.Name = "tbPublishToNewModel";
            this.tbPublishToNewModel.Size = new System.Drawing.Size(23, 22);
            this.tbPublishToNewModel.Text = "Export model";
            this.tbPublishToNewModel.Click += new System.EventHandler(this.tbExportModelFile_Click);
            // 
            // MenuStrip
            // 
            this.MenuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.MenuStrip.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.MenuStrip.Location = new System.Drawing.Point(3, 0);
            this.MenuStrip.Name = "MenuStrip";
            this.MenuStrip.Size = new System.Drawing.Size(242, 24);
            this.MenuStrip.TabIndex = 0;
            this.MenuStrip.Text = "MenuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.toolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
            this.toolStripMenuItem1.Text = "Save";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(145, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeyDisplayString = "ESC";
            this.exitToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.aboutToolStripMenuItem.Text = "Help";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // ModelEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 587);
            this.Controls.Add(this.ToolStripContainer);
            this.MainMenuStrip = this.MenuStrip;
            this.MinimumSize = new System.Drawing.Size(800, 625);
            this.Name = "ModelEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ModelEditorForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModelEditorForm_FormClosing);
            this.ToolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.ToolStripContainer.BottomToolStripPanel.PerformLayout();
            this.ToolStripContainer.ContentPanel.ResumeLayout(false);
            this.ToolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.ToolStripContainer.TopToolStripPanel.PerformLayout();
            this.ToolStripContainer.ResumeLayout(false);
            this.ToolStripContainer.PerformLayout();
            this.SplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).EndInit();
            this.SplitContainer.ResumeLayout(false);
            this.cmModel.ResumeLayout(false);
            this.Toolbar.ResumeLayout(false);
            this.Toolbar.PerformLayout();
            this.MenuStrip.ResumeLayout(false);
            this.MenuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #region Property changed handling

        /// <summary>
        /// Refreshes the root's caption and the window title, but only when the changed model is
        /// the item of the selected node; changes to other objects show up only at the next
        /// rebuild.
        /// </summary>
        void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_models_v xog = sender as icn_models_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    // Here the model name is translated before display, matching the window title.
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_model, xog.mdl_code, DataContext.Current.GetTranslation(xog.mdl_name));

                    Text = Utility.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_model_editor_form, string.Format("{0} - {1}", xog.mdl_code, DataContext.Current.GetTranslation(xog.mdl_name)));
                }
            }
        }

        /// <summary>
        /// Updates caption and font of the selected block node, so toggling blk_active_flag
        /// switches it between regular and italic at once.
        /// </summary>
        void BlockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_blocks_v xog = sender as icn_blocks_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_block, xog.blk_code, DataContext.Current.GetTranslation(xog.blk_label_plural), true);

                    nodeSelected.NodeFont = xog.blk_active_flag ? bFontNodeActive : bFontNodeInActive;
                }
            }
        }

        /// <summary>
        /// Field nodes always stay regular because fields have no active flag.
        /// </summary>
        void FieldPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_fields_v xog = sender as icn_fields_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_field, xog.fid_name, DataContext.Current.GetTranslation(xog.fid_label_singular), true);

                    nodeSelected.NodeFont = bFontNodeActive;   // Field cannot be changed to inactive.
                }
            }
        }

        /// <summary>
        /// Only the caption is refreshed, since parameter nodes keep the default font.
        /// </summary>
        void ParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_parameters_v xog = sender as icn_parameters_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_parameter, xog.prr_code, DataContext.Current.GetTranslation(xog.prr_description), true);
                }
            }
        }

        /// <summary>
        /// Like blocks, a hook's caption and font follow its text and active flag.
        /// </summary>
        void HookPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_hooks_v xog = sender as icn_hooks_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_hook, xog.hok_code, DataContext.Current.GetTranslation(xog.hok_description), true);

                    nodeSelected.NodeFont = xog.hok_active_flag ? bFontNodeActive : bFontNodeInActive;
                }
            }
        }

        /// <summary>
        /// Refreshes the caption of the selected document property node from its name and
        /// translated description.
        /// </summary>
        void PropertyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_properties_v xog = sender as icn_properties_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_document_property, xog.ppy_name, DataContext.Current.GetTranslation(xog.ppy_description), true);

                    nodeSelected.NodeFont = bFontNodeActive;   // Property cannot be changed to inactive.
                }
            }
        }

        /// <summary>
        /// Refreshes the caption of the selected resource node from its name and translated
        /// description.
        /// </summary>
        void ResourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            icn_resources_v xog = sender as icn_resources_v;

            TreeNode nodeSelected = tvModel.SelectedNode;

            if (nodeSelected != null && nodeSelected.Tag != null)
            {
                TreeViewItemCache cache = nodeSelected.Tag as TreeViewItemCache;

                if (cache != null && cache.Item == xog)
                {
                    nodeSelected.Text = GetHeader(DataContext.Current.Translations.fenladex_resource, xog.rse_name, DataContext.Current.GetTranslation(xog.rse_description), true);

                    nodeSelected.NodeFont = bFontNodeActive;   // Resource cannot be changed to inactive.
                }
            }
        }

        #endregion

        /// <summary>
        /// Node payload: the wrapped entity or folder list, plus a slot for an editor control and a
        /// loaded flag.
        /// </summary>
        class TreeViewItemCache
        {
            private object item;
            private Control editor;
            private bool editorLoaded;
            
            /// <summary>
            /// Item is fixed at construction; PropertyChanged handlers compare it by reference with
            /// the event sender.
            /// </summary>
            public TreeViewItemCache(object item)
            {
                this.item = item;
            }

            public object Item {
                get { return item; }
            }
            /// <summary>
            /// Editor and EditorLoaded are plain settable values with no logic of their own.
            /// </summary>
            public Control Editor
            {
                get { return editor; }
                set { editor = value; }
            }

            public bool EditorLoaded
            {
                get { return editorLoaded;}
                set { editorLoaded = value;}
            }
        }

    }
}
