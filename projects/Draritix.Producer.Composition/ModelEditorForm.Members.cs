// ModelEditorForm's tree selection (tvModel_BeforeSelect, tvModel_AfterSelect, which its designer part wires) and its
// add and delete actions (ContextSensitiveMenuActionAdd, ContextSensitiveMenuActionDelete, which its menu, tool bar and
// keys call), in no file of 054, written from their callers: the tree's nodes (each tagged with a TreeViewItemCache of the
// model, a folder's list or one item), the editors of those items (their SetDataSource, Initialize, Activate and
// Deactivate), the form's button helpers and Utility's add and delete of each kind of item on the working copy.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Producer.Composition.Editors;
using Draritix.Producer.Data;

namespace Draritix.Producer.Composition
{
    public partial class ModelEditorForm
    {
        /// <summary>
        /// The editor of the node that is left commits its edits and takes its tools away.
        /// </summary>
        private void tvModel_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                TreeViewItemCache itemCache = tvModel.SelectedNode?.Tag as TreeViewItemCache;

                if (itemCache != null && itemCache.Editor != null)
                {
                    this.Validate();
                    (itemCache.Editor as EditorBase)?.Deactivate();
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// The selected node's editor (made on its first selection) fills the right panel, and the add and delete buttons
        /// say what they do on that node.
        /// </summary>
        private void tvModel_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                SplitContainer.Panel2.Controls.Clear();

                TreeViewItemCache itemCache = e.Node?.Tag as TreeViewItemCache;

                if (itemCache == null)
                {
                    AddButtonSetState(cmAddNode.Text, false);
                    DeleteButtonSetState(cmDelNode.Text, false);
                    return;
                }

                if (!itemCache.EditorLoaded)
                {
                    itemCache.Editor = CreateEditor(itemCache.Item);
                    itemCache.EditorLoaded = true;
                }

                EditorBase editor = itemCache.Editor as EditorBase;

                if (editor != null)
                {
                    editor.Dock = DockStyle.Fill;
                    SplitContainer.Panel2.Controls.Add(editor);
                    editor.Activate();
                }

                string addText = GetAddText(itemCache.Item);
                AddButtonSetState(addText ?? cmAddNode.Text, addText != null);
                DeleteButtonSetState(cmDelNode.Text, IsDeletable(itemCache.Item));
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, Constants.DIALOG_SHOW, null, Constants.DIALOG_CAUGHT);
            }
        }

        /// <summary>
        /// The editor of a node's item: the model, a block, a field, a parameter, a hook, a document property or a resource,
        /// or the list of a folder (none for the blocks' folder, whose blocks are edited one by one).
        /// </summary>
        private EditorBase CreateEditor(object item)
        {
            icn_models_v model = Utility.Current.GetModel(settings);
            EditorBase editor;

            switch (item)
            {
                case icn_models_v itemModel:
                    var modelEdit = new ModelEdit();
                    modelEdit.SetDataSource(cache, itemModel, settings);
                    editor = modelEdit;
                    break;
                case icn_blocks_v block:
                    var blockEdit = new BlockEdit();
                    blockEdit.SetDataSource(cache, model, settings, block);
                    editor = blockEdit;
                    break;
                case icn_fields_v field:
                    var fieldEdit = new FieldEdit();
                    fieldEdit.SetDataSource(cache, model, field);
                    editor = fieldEdit;
                    break;
                case icn_parameters_v parameter:
                    var parameterEdit = new ModelParameterEdit();
                    parameterEdit.SetDataSource(cache, model, parameter);
                    editor = parameterEdit;
                    break;
                case icn_hooks_v hook:
                    var hookEdit = new HookEdit();
                    hookEdit.SetDataSource(cache, model, hook);
                    editor = hookEdit;
                    break;
                case icn_properties_v property:
                    var propertyEdit = new PropertyEdit();
                    propertyEdit.SetDataSource(cache, model, property);
                    editor = propertyEdit;
                    break;
                case icn_resources_v resource:
                    var resourceEdit = new ResourceEdit();
                    resourceEdit.SetDataSource(cache, model, resource);
                    editor = resourceEdit;
                    break;
                case List<icn_parameters_v> parameters:
                    var parameterList = new ModelParameterList();
                    parameterList.SetDataSource(cache, model, parameters);
                    editor = parameterList;
                    break;
                case List<icn_hooks_v> hooks:
                    var hookList = new HookList();
                    hookList.SetDataSource(cache, model, hooks);
                    editor = hookList;
                    break;
                case List<icn_properties_v> properties:
                    var propertyList = new PropertyList();
                    propertyList.SetDataSource(cache, model, properties);
                    editor = propertyList;
                    break;
                case List<icn_resources_v> resources:
                    var resourceList = new ResourceList();
                    resourceList.SetDataSource(cache, model, resources);
                    editor = resourceList;
                    break;
                default:
                    return null;
            }

            editor.Initialize(this);
            return editor;
        }

        /// <summary>
        /// What the add action adds on a node: a block on the blocks' folder, a field on a block or beside a field, and on
        /// the other folders and their items one more of their kind; nothing on the model.
        /// </summary>
        private static string GetAddText(object item)
        {
            Translations translations = DataContext.Current.Translations;

            switch (item)
            {
                case List<icn_blocks_v> _:
                    return translations.fenladex_add_block;
                case icn_blocks_v _:
                case icn_fields_v _:
                    return translations.fenladex_add_field;
                case List<icn_parameters_v> _:
                case icn_parameters_v _:
                    return translations.fenladex_add_parameter;
                case List<icn_hooks_v> _:
                case icn_hooks_v _:
                    return translations.fenladex_add_hook;
                case List<icn_properties_v> _:
                case icn_properties_v _:
                    return translations.fenladex_add_document_property;
                case List<icn_resources_v> _:
                case icn_resources_v _:
                    return translations.fenladex_add_resource;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Items are deleted; the model and the folders are not.
        /// </summary>
        private static bool IsDeletable(object item)
        {
            return item is icn_blocks_v || item is icn_fields_v || item is icn_parameters_v || item is icn_hooks_v
                   || item is icn_properties_v || item is icn_resources_v;
        }

        /// <summary>
        /// Adds to the working copy what the selected node takes (see GetAddText) and selects the new item's node.
        /// </summary>
        private void ContextSensitiveMenuActionAdd()
        {
            TreeNode node = tvModel.SelectedNode;
            TreeViewItemCache itemCache = node?.Tag as TreeViewItemCache;

            if (itemCache == null)
            {
                return;
            }

            string key;

            switch (itemCache.Item)
            {
                case List<icn_blocks_v> _:
                    key = "Block-" + Utility.Current.AddBlock(settings).blk_id;
                    break;
                case icn_blocks_v block:
                    key = "Field-" + Utility.Current.AddField(settings, block).fid_id;
                    break;
                case icn_fields_v _:
                    key = "Field-" + Utility.Current.AddField(settings, (icn_blocks_v)GetSelectedTreeViewItemCacheParentBlockOrField(node).Item).fid_id;
                    break;
                case List<icn_parameters_v> _:
                case icn_parameters_v _:
                    key = "Parameter-" + Utility.Current.AddParameter(settings).prr_id;
                    break;
                case List<icn_hooks_v> _:
                case icn_hooks_v _:
                    key = "Hook-" + Utility.Current.AddHook(settings).hok_id;
                    break;
                case List<icn_properties_v> _:
                case icn_properties_v _:
                    key = "Property-" + Utility.Current.AddProperty(settings).ppy_id;
                    break;
                case List<icn_resources_v> _:
                case icn_resources_v _:
                    key = "Resource-" + Utility.Current.AddResource(settings).rse_id;
                    break;
                default:
                    return;
            }

            BuildTreeView();
            SelectNode(key);
        }

        /// <summary>
        /// Deletes the selected node's item from the working copy (a block with its fields); the tree is built again.
        /// </summary>
        private void ContextSensitiveMenuActionDelete()
        {
            TreeViewItemCache itemCache = tvModel.SelectedNode?.Tag as TreeViewItemCache;

            switch (itemCache?.Item)
            {
                case icn_blocks_v block:
                    Utility.Current.DeleteBlock(settings, Utility.Current.GetBlocks(settings), block);
                    break;
                case icn_fields_v field:
                    Utility.Current.DeleteField(settings, Utility.Current.GetFields(settings), field);
                    break;
                case icn_parameters_v parameter:
                    Utility.Current.DeleteParameter(settings, Utility.Current.GetParameters(settings), parameter);
                    break;
                case icn_hooks_v hook:
                    Utility.Current.DeleteHook(settings, Utility.Current.GetHooks(settings), hook);
                    break;
                case icn_properties_v property:
                    Utility.Current.DeleteProperty(settings, Utility.Current.GetProperties(settings), property);
                    break;
                case icn_resources_v resource:
                    Utility.Current.DeleteResource(settings, Utility.Current.GetResources(settings), resource);
                    break;
                default:
                    return;
            }

            BuildTreeView();
        }

        /// <summary>
        /// Selects the node of the key that BuildTreeView gives an item ("Block-42").
        /// </summary>
        private void SelectNode(string key)
        {
            TreeNode[] found = tvModel.Nodes.Find(key, true);

            if (found.Length > 0)
            {
                tvModel.SelectedNode = found[0];
            }
        }
    }
}
