using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using Draritix.Producer.Windows.Forms;
using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Understands basic repository and settings support for all host integrations.
    /// </summary>
    public abstract partial class Utility : UtilityBase
    {
        /// <summary>
        /// Adds a parameter.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="parameter">New parameter.</param>
        public void AddParameter(icn_database_v settings, icn_parameters_v parameter)
        {
            // The returned list is null when settings is null, so settings must not be null here
            // or data.Count throws.
            var data = Current.GetParameters(settings);

            // The new identifier is one above the current maximum, not a count. For ids 1, 2 and 5
            // the new parameter gets 6, and an empty list gives 1. Deleting the highest item frees
            // its identifier to be handed out again by the next add.
            Int64 newIdentifier;
            if (data.Count > 0) {
                newIdentifier = data.Max(i => i.prr_id);
            } else
            {
                newIdentifier = 0;
            }
            parameter.prr_id = newIdentifier + 1;

            // First() throws InvalidOperationException when settings.models is empty, so at least
            // one model must exist before anything is added.
            parameter.mdl_id = settings.models.First().mdl_id;

            data.Add(parameter);
        }

        /// <summary>
        /// Deletes a parameter.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="parameters">List of parameters.</param>
        /// <param name="parameter">Parameter to be deleted.</param>
        public void DeleteParameter(icn_database_v settings, List<icn_parameters_v> parameters, icn_parameters_v parameter)
        {
            // Remove matches by Equals and returns false when the item is absent, so deleting a
            // parameter that is not in the list does nothing.
            var removedSomething = parameters.Remove(parameter);
        }

        /// <summary>
        /// Returns the current list of blocks.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>List of blocks or <code>null</code> if none.</returns>
        public List<icn_blocks_v> GetBlocks(icn_database_v settings)
        {
            return settings == null ? null : settings.blocks;
        }

        /// <summary>
        /// Adds a new block to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>Newly added block.</returns>
        public icn_blocks_v AddBlock(icn_database_v settings)
        {
            var data = Current.GetBlocks(settings);
            var result = new icn_blocks_v();
            // The code is built after the add because blk_id is only assigned there. For id 3 the
            // code is the translated block label followed by " 3".
            Current.AddBlock(settings, result);
            result.blk_code = String.Format(
              "{0} {1}",
              DataContext.Current.Translations.fenladex_block,
              result.blk_id);
            return result;
        }

        /// <summary>
        /// Adds a specific block to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="block">New block.</param>
        public void AddBlock(icn_database_v settings, icn_blocks_v block)
        {
            var data = Current.GetBlocks(settings);

            Int64 newIdentifier;
            if (data.Count > 0)
            {
                newIdentifier = data.Max(i => i.blk_id);
            }
            else
            {
                newIdentifier = 0;
            }
            block.blk_id = newIdentifier + 1;

            block.mdl_id = settings.models.First().mdl_id;

            data.Add(block);
        }

        /// <summary>
        /// Deletes a block.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="blocks">List of blocks.</param>
        /// <param name="block">Block to be deleted.</param>
        public void DeleteBlock(icn_database_v settings, List<icn_blocks_v> blocks, icn_blocks_v block)
        {
            // Fields are removed only after the block itself, and they are matched by the block's
            // identifier. They are removed even when the block was not in the list.
            var removedSomething = blocks.Remove(block);

            var fields = Current.GetFields(settings);

            var linkedFields = fields.Where(f => f.blk_id == block.blk_id);

            // The query is copied to an array first because DeleteField removes items from the
            // same list. Enumerating the deferred Where while removing would throw an
            // InvalidOperationException because the collection was modified.
            var toBeDeletedFields = linkedFields.ToArray();

            for (var index = 0; index < toBeDeletedFields.Length; ++index)
            {
                Current.DeleteField(settings, fields, toBeDeletedFields[index]);
            }
        }

        /// <summary>
        /// Returns the current list of hooks.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>List of hooks or <code>null</code>if none.</returns>
        public List<icn_hooks_v> GetHooks(icn_database_v settings)
        {
            return settings == null ? null : settings.hooks;
        }

        /// <summary>
        /// Adds a new hook to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>Newly added hook.</returns>
        public icn_hooks_v AddHook(icn_database_v settings)
        {
            var data = Current.GetHooks(settings);
            var result = new icn_hooks_v();
            Current.AddHook(settings, result);
            result.hok_code = String.Format(
              "{0} {1}",
              DataContext.Current.Translations.fenladex_hook,
              result.hok_id);
            // Load order starts equal to the identifier, so hook 4 gets load order 4. New hooks
            // are inactive and use SQL until edited.
            result.hok_load_order = result.hok_id;
            result.hok_active_flag = false;
            result.hok_language = icn_hooks_vHok_language.sql;
            return result;
        }

        /// <summary>
        /// Adds a specific hook to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="hook">New hook.</param>
        public void AddHook(icn_database_v settings, icn_hooks_v hook)
        {
            var data = Current.GetHooks(settings);

            Int64 newIdentifier;
            if (data.Count > 0)
            {
                newIdentifier = data.Max(i => i.hok_id);
            }
            else
            {
                newIdentifier = 0;
            }
            hook.hok_id = newIdentifier + 1;

            hook.mdl_id = settings.models.First().mdl_id;

            data.Add(hook);
        }

        /// <summary>
        /// Deletes a hook.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="hooks">List of hooks.</param>
        /// <param name="hook">Hook to be deleted.</param>
        public void DeleteHook(icn_database_v settings, List<icn_hooks_v> hooks, icn_hooks_v hook)
        {
            var removedSomething = hooks.Remove(hook);
        }

        /// <summary>
        /// Returns the current list of fields.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>List of fields or <code>null</code> if none.</returns>
        public List<icn_fields_v> GetFields(icn_database_v settings)
        {
            return settings == null ? null : settings.fields;
        }

        /// <summary>
        /// Adds a new field.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="block">Already existing block the field must be added to.</param>
        /// <returns>Newly added field.</returns>
        public icn_fields_v AddField(icn_database_v settings, icn_blocks_v block)
        {
            var data = Current.GetFields(settings);
            var result = new icn_fields_v();
            Current.AddField(settings, block, result);
            return result;
        }

        /// <summary>
        /// Adds a specific field to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="block">Exisiting block for the field.</param>
        /// <param name="field">New field.</param>
        public void AddField(icn_database_v settings, icn_blocks_v block, icn_fields_v field)
        {
            var data = Current.GetFields(settings);

            Int64 newIdentifier;
            if (data.Count > 0)
            {
                // Field identifiers are allocated across all fields of the model, not per block.
                // For fields 1 to 4 spread over two blocks, the next field is 5 whatever block it
                // joins.
                newIdentifier = data.Max(i => i.fid_id);
            }
            else
            {
                newIdentifier = 0;
            }
            field.fid_id = newIdentifier + 1;

            // The field takes its block's identifier and no model identifier. The block must
            // already have been added, or the field links to an unassigned id.
            field.blk_id = block.blk_id;

            data.Add(field);
        }

        /// <summary>
        /// Deletes a field.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="fields">List of fields.</param>
        /// <param name="field">Field to be deleted.</param>
        public void DeleteField(icn_database_v settings, List<icn_fields_v> fields, icn_fields_v field)
        {
            var removedSomething = fields.Remove(field);
        }

        /// <summary>
        /// Returns the current list of properties.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>List of fields or <code>null</code> if none.</returns>
        public List<icn_properties_v> GetProperties(icn_database_v settings)
        {
            return settings == null ? null : settings.properties;
        }

        /// <summary>
        /// Adds a new property.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>Newly added property.</returns>
        public icn_properties_v AddProperty(icn_database_v settings)
        {
            var result = new icn_properties_v();
            Current.AddProperty(settings, result);
            // The name uses the identifier assigned by the add above, and the description starts
            // as a copy of that name.
            result.ppy_name = String.Format(
              "{0} {1}",
              DataContext.Current.Translations.fenladex_document_property,
              result.ppy_id);
            result.ppy_description = result.ppy_name;
            return result;
        }

        /// <summary>
        /// Adds a specific property to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="property">New property.</param>
        public void AddProperty(icn_database_v settings, icn_properties_v property)
        {
            var data = Current.GetProperties(settings);

            Int64 newIdentifier;
            if (data.Count > 0)
            {
                newIdentifier = data.Max(i => i.ppy_id);
            }
            else
            {
                newIdentifier = 0;
            }
            property.ppy_id = newIdentifier + 1;

            property.mdl_id = settings.models.First().mdl_id;

            data.Add(property);
        }

        /// <summary>
        /// Deletes a property.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="properties">List of properties.</param>
        /// <param name="property">Property to be deleted.</param>
        public void DeleteProperty(icn_database_v settings, List<icn_properties_v> properties, icn_properties_v property)
        {
            var removedSomething = properties.Remove(property);
        }

        /// <summary>
        /// Returns the current list of resources.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>List of resources or <code>null</code> if none.</returns>
        public List<icn_resources_v> GetResources(icn_database_v settings)
        {
            return settings == null ? null : settings.resources;
        }

        /// <summary>
        /// Adds a new resource.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <returns>Newly added resource.</returns>
        public icn_resources_v AddResource(icn_database_v settings)
        {
            var result = new icn_resources_v();
            Current.AddResource(settings, result);
            // As with properties, the name needs rse_id from the add above, and the description
            // starts as a copy of the name.
            result.rse_name = String.Format(
              "{0} {1}",
              DataContext.Current.Translations.fenladex_resource,
              result.rse_id);
            result.rse_description = result.rse_name;
            return result;
        }

        /// <summary>
        /// Adds a specific resource to the current model.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="resource">New resource.</param>
        public void AddResource(icn_database_v settings, icn_resources_v resource)
        {
            var data = Current.GetResources(settings);

            Int64 newIdentifier;
            if (data.Count > 0)
            {
                newIdentifier = data.Max(i => i.rse_id);
            }
            else
            {
                newIdentifier = 0;
            }
            resource.rse_id = newIdentifier + 1;

            resource.mdl_id = settings.models.First().mdl_id;

            data.Add(resource);
        }

        /// <summary>
        /// Deletes a resource.
        /// </summary>
        /// <param name="settings">Current model settings.</param>
        /// <param name="resources">List of resources.</param>
        /// <param name="resource">Resource to be deleted.</param>
        public void DeleteResource(icn_database_v settings, List<icn_resources_v> resources, icn_resources_v resource)
        {
            var removedSomething = resources.Remove(resource);
        }

        /// <summary>
        /// Saves the current model, publishes it to the other users and possibly reloads the template.
        /// </summary>
        /// <param name="closeSourceDocument">Whether the template or context should immediately be closed.</param>
        /// <returns>Whether the source document shoud be closed.</returns>
        public Boolean Publish(Boolean closeSourceDocument)
        {
            try
            {
                // The busy flag is set before any early return so that the finally block, which
                // always clears it, stays balanced.
                Current.SystemCurrentlyWorking = true;

                if (!Current.CheckConnection(false, false))
                {
                    return false;
                }

                DataContext.Current.ActionProcedures.SetActionForLogging("Publish repository");

                // Debug.Assert only fires in debug builds. In release builds a missing document
                // falls through to the null check below and returns false without a message.
                Object documentInUse = GlobalsHandler.Current.ActiveDocument;

                Debug.Assert(
                    documentInUse != null,
                    "Current document should be known before we can publish.");

                // Do we have something to publish?
                if (documentInUse == null)
                {
                    return false;
                }

                String documentFile = GlobalsHandler.Current.GetFileNameOfDocument(documentInUse);

                // No repository available?
                if (!Current.HasRepository(documentInUse))
                {
                    return false;
                }

                // Save the template file using a temporary file.
                String temporaryFile = Current.SaveDocumentToTemp(documentInUse);

                // Open the saved copy in Excel.
                Object document = GlobalsHandler.Current.OpenDocument(temporaryFile);

                Debug.Assert(
                    document != null,
                    "Excel document to be open for the publish.");

                if (document == null)
                {
                    return false;
                }

                // This exception is caught below, reported through HandleUnexpectedException, and
                // turns into a false return.
                if (!Current.CanDocumentBeEdited(document))
                {
                    throw new Exception(DataContext.Current.Translations.fenladex_cannot_edit_restricted_document);
                }

                var publishForm = new PublishForm();
                // closeSourceDocument is only handed to the form, so any closing of the source
                // document depends on the form.
                publishForm.SetDataSource(documentInUse, document, closeSourceDocument);

                Boolean result;
                if (publishForm.ShowDialog() == DialogResult.OK)
                {
                    // Show the complete publish dialog.
                    DialogResult dr = MessageBox.Show(
                            DataContext.Current.Translations.fenladex_publication_complete,
                            Current.ApplicationName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                    result = true;
                }
                else
                {
                    // Let the user know the publication has to be carried out manually.
                    DialogResult dr = MessageBox.Show(
                            DataContext.Current.Translations.fenladex_publication_canceled_close_document,
                            Current.ApplicationName,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1);
                    // Any answer other than No closes the copy, which with the default first
                    // button is Yes.
                    if (dr != DialogResult.No)
                    {
                        Current.CloseDocument(document);
                    }

                    // Cancelling yields false, so callers can tell a completed publication
                    // from a cancelled one by the return value.
                    result = false;
                }

                if (result)
                {
                    GlobalsHandler.Current.Ribbon.LoadDocumentSettings(document);
                }

                return result;
            }
            catch (Exception exception)
            {
                Current.HandleUnexpectedException(exception, false, null, false);

                return false;
            }
            finally
            {
                Current.SystemCurrentlyWorking = false;

                // Resetting the logging action has its own try so that a failure there is reported
                // without replacing the value already returned.
                try
                {
                    DataContext.Current.ActionProcedures.SetActionForLogging(null);
                }
                catch (Exception exception)
                {
                    Current.HandleUnexpectedException(exception, false, null, false);
                }
            }
        }

        /// <summary>
        /// Opens the repository editor for a specified document.
        /// </summary>
        /// <param name="document">Document to be modified.</param>
        public void OpenRepositoryEditor(Object document)
        {
            try
            {
                var modelCache = Current.GetModelCache(document);
                // A missing cache or cache without settings means there is nothing to edit, so the
                // editor is silently not shown.
                if (modelCache == null || modelCache.Settings == null)
                {
                    return;
                }

                var modelEditorForm = new ModelEditorForm();
                modelEditorForm.SetDataSource(modelCache, document);
                var dialogResult = modelEditorForm.ShowDialog();
            }
            catch (Exception exception)
            {
                // Errors are reported and swallowed, so callers never see an exception from the
                // editor.
                Current.HandleUnexpectedException(exception, false, null, false);
            }
        }

        /// <summary>
        /// Reads the repository for a specific document.
        /// </summary>
        /// <param name="document">Document to be read from.</param>
        /// <returns>Whether the read was a success.</returns>
        public Boolean ReadRepository(Object document)
        {
            try
            {
                if (Current.HasRepository(document))
                {
                    // An outdated model in an editable document is read after the prompt whether
                    // the user chose OK and upgraded or cancelled.
                    if (!Current.IsDocumentRepositoryCompatible(document))
                    {
                        if (Current.CanDocumentBeEdited(document))
                        {
                            if (MessageBox.Show(DataContext.Current.Translations.fenladex_composition_repository_outdated_upgrade, Current.ApplicationName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                            {
                                Current.UpgradeRepository(document);
                            }
                        }
                        else
                        {
                            // A restricted document cannot be upgraded. A cache entry without
                            // settings is stored with ModelOutdated set so the outdated state is
                            // known for this document.
                            var modelCache = new ModelCache(null, document);
                            modelCache.ModelOutdated = true;
                            // The cache is shared, so it is locked, and an existing entry for the
                            // document is never overwritten.
                            lock (_modelCache)
                            {
                                if (!_modelCache.ContainsKey(document))
                                {
                                    _modelCache.Add(document, modelCache);
                                }
                            }
                            
                            // The throw is caught below, which shows the message through
                            // HandleUnexpectedException and makes the read return false.
                            throw new Exception(DataContext.Current.Translations.fenladex_composition_need_to_upgrade_restricted_document);
                        }                        
                    }

                    return ReadAndInitializeModel(document);
                }
                else
                {
                    // A document without an embedded repository is not an error and reports false
                    // without a message.
                    return false;
                }
            }
            catch (Exception exception)
            {
                Current.HandleUnexpectedException(exception, false, null, false);
                return false;
            }
        }
    }
}
