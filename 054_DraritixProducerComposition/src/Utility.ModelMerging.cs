/*
 * Merges a model database from a central repository into a local settings database, matching rows
 * by code or name instead of by database id. MergeModels first indexes both sides into
 * dictionaries, then merges the model row, blocks, fields, parameters, hooks, properties and
 * resources in that order. Matched rows are overwritten field by field unless the target's
 * per-field lock flag is set; unmatched rows are cloned into the target. Every row that came from
 * or matched the source is marked with its from_central_model flag. The public entry points
 * select, import, refresh or unlink the central model, and GetIntegratedVersionNumber reads a
 * version number out of repository XML.
 */
using Antlr.Runtime;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Win32;
using NMatrix.Schematron;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Draritix.Producer.Composition
{
    public abstract partial class Utility : UtilityBase
    {
        /// <summary>
        /// Merges sourceDatabase into targetDatabase in place; the source is left unchanged. Only
        /// the first row of each models collection is used. Source and target ids come from
        /// separate databases, so they are never compared with each other: blocks are matched by
        /// blk_code, fields by block code plus fid_name, parameters by prr_code, hooks by hok_code,
        /// properties by ppy_name and resources by rse_name. Every index below is built with
        /// Dictionary.Add, so a duplicate key on either side throws ArgumentException before
        /// anything in the target is changed.
        /// </summary>
        public void MergeModels(icn_database_v targetDatabase, icn_database_v sourceDatabase)
        {
            Debug.Assert((targetDatabase == null) == false);
            Debug.Assert((sourceDatabase == null) == false);

            // Both model references stay null when their models collection is empty.
            icn_models_v sourceModel = null;
            if (sourceDatabase.models.Count != 0)
            {
                sourceModel = sourceDatabase.models[0];
            }

            icn_models_v targetModel = null;
            if (targetDatabase.models.Count != 0)
            {
                targetModel = targetDatabase.models[0];
            }

            // Source blocks are indexed by id only so that each source field's blk_id can be
            // turned into the block code that the target understands.
            Dictionary<Int64, icn_blocks_v> sourceBlocksById = new Dictionary<Int64, icn_blocks_v>();

            foreach (icn_blocks_v settingsBlock in sourceDatabase.blocks)
            {
                sourceBlocksById.Add(settingsBlock.blk_id, settingsBlock);
            }

            // Target blocks need two indexes. The id index links target fields to their blocks
            // once, before the merge. The code index is the one the merge loops search, and it
            // also receives newly added blocks.
            Dictionary<string, icn_blocks_v> targetBlocksByBlkCode = new Dictionary<string, icn_blocks_v>();
            Dictionary<Int64, icn_blocks_v> targetBlocksById = new Dictionary<Int64, icn_blocks_v>();

            foreach (icn_blocks_v existingBlock in targetDatabase.blocks)
            {
                targetBlocksByBlkCode.Add(existingBlock.blk_code, existingBlock);
                targetBlocksById.Add(existingBlock.blk_id, existingBlock);
            }

            // Groups source fields as block code -> fid_name -> field. A field whose blk_id has no
            // source block is left out of this index.
            Dictionary<string, Dictionary<string, icn_fields_v>> settingsFieldsByBlockByFidName = new Dictionary<string, Dictionary<string, icn_fields_v>>();

            foreach (icn_fields_v settingsField in sourceDatabase.fields)
            {
                icn_blocks_v settingsBlock;

                // Example: a field with blk_id 7, where source block 7 has code "A", ends up under
                // ["A"][fid_name]. Two fields with the same fid_name in one block make Add throw.
                if (sourceBlocksById.TryGetValue(settingsField.blk_id, out settingsBlock))
                {
                    Dictionary<string, icn_fields_v> fieldsPerName;

                    if (!settingsFieldsByBlockByFidName.TryGetValue(settingsBlock.blk_code, out fieldsPerName))
                    {
                        fieldsPerName = new Dictionary<string, icn_fields_v>();
                        settingsFieldsByBlockByFidName.Add(settingsBlock.blk_code, fieldsPerName);
                    }

                    fieldsPerName.Add(settingsField.fid_name, settingsField);
                }
            }

            // Built the same way as the source index, but from target rows. The field loop below
            // looks up existing fields here and adds fields that it clones into the target.
            Dictionary<string, Dictionary<string, icn_fields_v>> existingFieldsByBlockByFidName = new Dictionary<string, Dictionary<string, icn_fields_v>>();

            foreach (icn_fields_v existingField in targetDatabase.fields)
            {
                icn_blocks_v existingBlock;

                if (targetBlocksById.TryGetValue(existingField.blk_id, out existingBlock))
                {
                    Dictionary<string, icn_fields_v> fieldsPerName;

                    if (!existingFieldsByBlockByFidName.TryGetValue(existingBlock.blk_code, out fieldsPerName))
                    {
                        fieldsPerName = new Dictionary<string, icn_fields_v>();
                        existingFieldsByBlockByFidName.Add(existingBlock.blk_code, fieldsPerName);
                    }

                    fieldsPerName.Add(existingField.fid_name, existingField);
                }
            }

            // The target indexes for parameters, hooks, properties and resources are keyed by code
            // or name. The merge loops add newly cloned rows to them, so a later source row with
            // the same key merges into that clone and does not add a second row.
            Dictionary<string, icn_parameters_v> existingParametersByCode = new Dictionary<string, icn_parameters_v>();

            foreach (icn_parameters_v existingSystemParameter in targetDatabase.parameters)
            {
                existingParametersByCode.Add(existingSystemParameter.prr_code, existingSystemParameter);
            }

            Dictionary<string, icn_hooks_v> existingHooksByCode = new Dictionary<string, icn_hooks_v>();

            foreach (icn_hooks_v existingHook in targetDatabase.hooks)
            {
                existingHooksByCode.Add(existingHook.hok_code, existingHook);
            }

            Dictionary<string, icn_properties_v> existingPropertiesByCode = new Dictionary<string, icn_properties_v>();

            foreach (icn_properties_v existingProperty in targetDatabase.properties)
            {
                existingPropertiesByCode.Add(existingProperty.ppy_name, existingProperty);
            }

            Dictionary<string, icn_resources_v> existingResourcesByCode = new Dictionary<string, icn_resources_v>();

            foreach (icn_resources_v existingResource in targetDatabase.resources)
            {
                existingResourcesByCode.Add(existingResource.rse_name, existingResource);
            }

            // The model row is merged before any child rows. The cloned blocks, parameters, hooks,
            // properties and resources then copy targetModel.mdl_id, so they belong to the
            // target's model.
            MergeModel(sourceModel, targetModel);

            // Blocks must be processed before fields, because the field loop finds target blocks
            // through targetBlocksByBlkCode, and this loop is where new blocks are added to it.
            foreach (icn_blocks_v settingsBlockModel in sourceDatabase.blocks)
            {
                icn_blocks_v blockPerSettings;
                bool blockExists = targetBlocksByBlkCode.TryGetValue(settingsBlockModel.blk_code, out blockPerSettings);

                // A source block has no target block with the same code, so it is either cloned
                // into the target or skipped, depending on its own central flag.
                if (!blockExists)
                {
                    // A source block that is already marked as central but is missing from the
                    // target is not recreated. blockPerSettings is set to null, so nothing is
                    // flagged. Only blocks without that flag are cloned, moved to the target model
                    // and registered under their code.
                    if (!settingsBlockModel.blk_from_central_model_flag)
                    {
                        blockPerSettings = settingsBlockModel.Clone();
                        blockPerSettings.mdl_id = targetModel.mdl_id;

                        Current.AddBlock(targetDatabase, blockPerSettings);

                        targetBlocksByBlkCode.Add(blockPerSettings.blk_code, blockPerSettings);
                    }
                    else
                    {
                        blockPerSettings = null;
                    }
                }
                else
                {                    
                    // The block already exists, so its values are merged into the target row
                    // according to the target's lock flags.
                    MergeBlock(settingsBlockModel, blockPerSettings);
                }

                // Both newly added and merged target blocks are marked as coming from the central
                // model. RemoveCentralModel later clears this mark.
                if (blockPerSettings != null)
                {
                    blockPerSettings.blk_from_central_model_flag = true;
                }
            }

            // Each source field goes through three lookups: from its blk_id to the source block,
            // from that block's code to the target block, and from the target block code plus
            // fid_name to an existing target field.
            foreach (icn_fields_v settingsFieldModel in sourceDatabase.fields)
            {
                icn_blocks_v blockPerSettings;
                bool blockPerSettingsIdExists = sourceBlocksById.TryGetValue(settingsFieldModel.blk_id, out blockPerSettings);
                Debug.Assert(blockPerSettingsIdExists, "Block with ID of field " + settingsFieldModel.fid_name + " not found"); 

                icn_blocks_v targetBlock;
                // This step relies on the block loop above having put every source field's block
                // into targetBlocksByBlkCode by code. A block that was skipped there because its
                // central model flag was set leaves targetBlock null, and its fields are skipped.
                bool blockExists = targetBlocksByBlkCode.TryGetValue(blockPerSettings.blk_code, out targetBlock);
                // The assertion only runs in debug builds. In any build, a missing target block
                // leads to the continue below, and the field is dropped.
                Debug.Assert(blockExists || blockPerSettings.blk_from_central_model_flag, "Synchronized central block must exist for field " + settingsFieldModel.fid_name);

                if (!blockExists)
                {
                    continue;
                }

                // A block that was just cloned has no fields in the target yet, so an empty name
                // map is created and stored for it. Later fields of the same block then see the
                // fields added before them.
                Dictionary<string, icn_fields_v> existingBlockFieldsByFidName;
                bool existingBlockFieldsByFidNameExists = existingFieldsByBlockByFidName.TryGetValue(targetBlock.blk_code, out existingBlockFieldsByFidName);

                if (!existingBlockFieldsByFidNameExists)
                {
                    existingBlockFieldsByFidName = new Dictionary<string, icn_fields_v>();
                    existingFieldsByBlockByFidName.Add(targetBlock.blk_code, existingBlockFieldsByFidName);
                }

                icn_fields_v existingFieldPerSettings;
                bool fieldExists = existingBlockFieldsByFidName.TryGetValue(settingsFieldModel.fid_name, out existingFieldPerSettings);

                // The same rule as for blocks: a missing field is cloned only when the source
                // field is not itself flagged as central, and it is registered so that a duplicate
                // name in the same block merges into it.
                if (!fieldExists)
                {
                    // The clone is not given a block id here. It is attached to the target through
                    // AddField together with targetBlock.
                    if (!settingsFieldModel.fid_from_central_model_flag)
                    {
                        existingFieldPerSettings = settingsFieldModel.Clone();

                        Current.AddField(targetDatabase, targetBlock, existingFieldPerSettings);

                        existingBlockFieldsByFidName.Add(existingFieldPerSettings.fid_name, existingFieldPerSettings);
                    }
                    else
                    {
                        existingFieldPerSettings = null;
                    }
                }
                else
                {
                    MergeField(settingsFieldModel, existingFieldPerSettings);
                }

                // Every field that was merged or added keeps fid_from_central_model_flag set to
                // true. Skipped fields leave the target unchanged.
                if (existingFieldPerSettings != null)
                {
                    existingFieldPerSettings.fid_from_central_model_flag = true;
                }
            }

            // Parameters follow the same add-or-merge pattern as blocks. The local name
            // existingHookPerSettings holds a parameter row here.
            foreach (icn_parameters_v settingsParameter in sourceDatabase.parameters)
            {
                icn_parameters_v existingHookPerSettings;
                bool existingHookPerSettingsExists = existingParametersByCode.TryGetValue(settingsParameter.prr_code, out existingHookPerSettings);

                // A missing parameter is cloned, moved to the target model and indexed by
                // prr_code, unless the source row already carries prr_from_central_model_flag.
                if (!existingHookPerSettingsExists)
                {
                    if (!settingsParameter.prr_from_central_model_flag)
                    {
                        existingHookPerSettings = settingsParameter.Clone();
                        existingHookPerSettings.mdl_id = targetModel.mdl_id;
                        Current.AddParameter(targetDatabase, existingHookPerSettings);
                        existingParametersByCode.Add(existingHookPerSettings.prr_code, existingHookPerSettings);
                    }
                    else
                    {
                        existingHookPerSettings = null;
                    }
                }
                else
                {
                    MergeParameter(settingsParameter, existingHookPerSettings);
                }

                // Newly added and merged parameters are both marked as central.
                if (existingHookPerSettings != null)
                    existingHookPerSettings.prr_from_central_model_flag = true;
            }

            // Hooks are matched by hok_code. Missing hooks are cloned onto the target model unless
            // they are already flagged central, and matched hooks are merged through MergeHook.
            foreach (icn_hooks_v settingsHook in sourceDatabase.hooks)
            {
                icn_hooks_v existingHookPerSettings;
                bool existingHookPerSettingsExists = existingHooksByCode.TryGetValue(settingsHook.hok_code, out existingHookPerSettings);

                if (!existingHookPerSettingsExists)
                {
                    if (!settingsHook.hok_from_central_model_flag)
                    {
                        existingHookPerSettings = settingsHook.Clone();
                        existingHookPerSettings.mdl_id = targetModel.mdl_id;
                        Current.AddHook(targetDatabase, existingHookPerSettings);
                        existingHooksByCode.Add(existingHookPerSettings.hok_code, existingHookPerSettings);
                    }
                    else
                    {
                        existingHookPerSettings = null;
                    }
                }
                else
                {
                    MergeHook(settingsHook, existingHookPerSettings);
                }

                if (existingHookPerSettings != null)
                    existingHookPerSettings.hok_from_central_model_flag = true;
            }

            // Properties are matched by ppy_name, so the name acts as the key even though
            // MergeProperty also treats it as a mergeable value.
            foreach (icn_properties_v settingsProperty in sourceDatabase.properties)
            {
                icn_properties_v existingPropertyPerSettings;
                bool existingPropertyPerSettingsExists = existingPropertiesByCode.TryGetValue(settingsProperty.ppy_name, out existingPropertyPerSettings);

                if (!existingPropertyPerSettingsExists)
                {
                    if (!settingsProperty.ppy_from_central_model_flag)
                    {
                        existingPropertyPerSettings = settingsProperty.Clone();
                        existingPropertyPerSettings.mdl_id = targetModel.mdl_id;
                        Current.AddProperty(targetDatabase, existingPropertyPerSettings);
                        existingPropertiesByCode.Add(existingPropertyPerSettings.ppy_name, existingPropertyPerSettings);
                    }
                    else
                    {
                        existingPropertyPerSettings = null;
                    }
                }
                else
                {
                    MergeProperty(settingsProperty, existingPropertyPerSettings);
                }

                if (existingPropertyPerSettings != null)
                    existingPropertyPerSettings.ppy_from_central_model_flag = true;
            }

            // Resources are matched by rse_name alone, so two resources with the same name but
            // different rse_language values count as one key and make Add throw while the index is
            // built.
            foreach (icn_resources_v settingsResource in sourceDatabase.resources)
            {
                icn_resources_v existingResourcePerSettings;
                bool existingResourcePerSettingsExists = existingResourcesByCode.TryGetValue(settingsResource.rse_name, out existingResourcePerSettings);

                if (!existingResourcePerSettingsExists)
                {
                    if (!settingsResource.rse_from_central_model_flag)
                    {
                        existingResourcePerSettings = settingsResource.Clone();
                        existingResourcePerSettings.mdl_id = targetModel.mdl_id;
                        Current.AddResource(targetDatabase, existingResourcePerSettings);
                        existingResourcesByCode.Add(existingResourcePerSettings.rse_name, existingResourcePerSettings);
                    }
                    else
                    {
                        existingResourcePerSettings = null;
                    }
                }
                else
                {
                    MergeResource(settingsResource, existingResourcePerSettings);
                }

                if (existingResourcePerSettings != null)
                    existingResourcePerSettings.rse_from_central_model_flag = true;
            }            
        }

        /// <summary>
        /// Copies each hook value from source to target unless the target's matching hok_lock_ flag
        /// is set. hok_code is matched by equality in MergeModels, so assigning it leaves the key
        /// unchanged.
        /// </summary>
        private void MergeHook(icn_hooks_v source, icn_hooks_v target)
        {
            target.hok_code = MergeValue(target.hok_lock_code, source.hok_code, target.hok_code);
            target.hok_load_order = MergeValue(target.hok_lock_load_order, source.hok_load_order, target.hok_load_order);
            target.hok_active_flag = MergeValue(target.hok_lock_active_flag, source.hok_active_flag, target.hok_active_flag);
            target.hok_description = MergeValue(target.hok_lock_description, source.hok_description, target.hok_description);
            target.hok_language = MergeValue(target.hok_lock_language, source.hok_language, target.hok_language);
            target.hok_definition = MergeValue(target.hok_lock_definition, source.hok_definition, target.hok_definition);
            target.hok_location_url = MergeValue(target.hok_lock_location_url, source.hok_location_url, target.hok_location_url);
            target.hok_content = MergeValue(target.hok_lock_content, source.hok_content, target.hok_content);
            target.hok_checksum = MergeValue(target.hok_lock_checksum, source.hok_checksum, target.hok_checksum);
            target.hok_document_id = MergeValue(target.hok_lock_document_id, source.hok_document_id, target.hok_document_id);
            target.hok_file_size_bytes = MergeValue(target.hok_lock_file_size_bytes, source.hok_file_size_bytes, target.hok_file_size_bytes);
            target.hok_load_always_from_remote = MergeValue(target.hok_lock_load_always_from_remote, source.hok_load_always_from_remote, target.hok_load_always_from_remote);
            target.hok_comment = MergeValue(target.hok_lock_comment, source.hok_comment, target.hok_comment);
        }

        /// <summary>
        /// The same lock-respecting copy for parameters, covering the value, the list lookup
        /// settings and the display flag.
        /// </summary>
        private void MergeParameter(icn_parameters_v settings, icn_parameters_v existing)
        {
            existing.prr_code = MergeValue(existing.prr_lock_code, settings.prr_code, existing.prr_code);
            existing.prr_description = MergeValue(existing.prr_lock_description, settings.prr_description, existing.prr_description);
            existing.prr_value = MergeValue(existing.prr_lock_value, settings.prr_value, existing.prr_value);
            existing.prr_list_source = MergeValue(existing.prr_lock_list_source, settings.prr_list_source, existing.prr_list_source);
            existing.prr_list_code_field = MergeValue(existing.prr_lock_list_code_field, settings.prr_list_code_field, existing.prr_list_code_field);
            existing.prr_list_value_field = MergeValue(existing.prr_lock_list_value_field, settings.prr_list_value_field, existing.prr_list_value_field);
            existing.prr_list_sort_expression = MergeValue(existing.prr_lock_list_sort_expression, settings.prr_list_sort_expression, existing.prr_list_sort_expression);
            existing.prr_display_flag = MergeValue(existing.prr_lock_display_flag, settings.prr_display_flag, existing.prr_display_flag);
        }

        /// <summary>
        /// Only the singular label of a matched field is merged. Every other field value keeps what
        /// the target already had.
        /// </summary>
        private void MergeField(icn_fields_v settings, icn_fields_v existing)
        {
            existing.fid_label_singular = MergeValue(existing.fid_lock_label_singular, settings.fid_label_singular, existing.fid_label_singular);
        }

        /// <summary>
        /// Properties merge their name, description and expression. The name is also the match key,
        /// so it comes out equal either way.
        /// </summary>
        private void MergeProperty(icn_properties_v settings, icn_properties_v existing)
        {
            existing.ppy_name = MergeValue(existing.ppy_lock_name, settings.ppy_name, existing.ppy_name);
            existing.ppy_description = MergeValue(existing.ppy_lock_description, settings.ppy_description, existing.ppy_description);
            existing.ppy_expression = MergeValue(existing.ppy_lock_expression, settings.ppy_expression, existing.ppy_expression);
        }

        /// <summary>
        /// Resources merge their name, language, description and value. Each one is overwritten
        /// unless its rse_lock_ flag is set.
        /// </summary>
        private void MergeResource(icn_resources_v settings, icn_resources_v existing)
        {
            existing.rse_name = MergeValue(existing.rse_lock_name, settings.rse_name, existing.rse_name);
            existing.rse_language = MergeValue(existing.rse_lock_language, settings.rse_language, existing.rse_language);
            existing.rse_description = MergeValue(existing.rse_lock_description, settings.rse_description, existing.rse_description);
            existing.rse_value = MergeValue(existing.rse_lock_value, settings.rse_value, existing.rse_value);
        }

        /// <summary>
        /// Block values are merged under the blk_lock_ flags. The id and the model id of the target
        /// block are left alone, so its place in the target database does not change.
        /// </summary>
        private void MergeBlock(icn_blocks_v source, icn_blocks_v target)
        {
            target.blk_code = MergeValue(target.blk_lock_code, source.blk_code, target.blk_code);
            target.blk_label_singular = MergeValue(target.blk_lock_label_singular, source.blk_label_singular, target.blk_label_singular);
            target.blk_label_plural = MergeValue(target.blk_lock_label_plural, source.blk_label_plural, target.blk_label_plural);
            target.blk_select_business_object = MergeValue(target.blk_lock_select_business_object, source.blk_select_business_object, target.blk_select_business_object);
            target.blk_select_clause = MergeValue(target.blk_lock_select_clause, source.blk_select_clause, target.blk_select_clause);
            target.blk_select_filter_clause = MergeValue(target.blk_lock_select_filter_clause, source.blk_select_filter_clause, target.blk_select_filter_clause);
            target.blk_select_ordering_clause = MergeValue(target.blk_lock_select_ordering_clause, source.blk_select_ordering_clause, target.blk_select_ordering_clause);
            target.blk_comment = MergeValue(target.blk_lock_comment, source.blk_comment, target.blk_comment);
            target.blk_active_flag = MergeValue(target.blk_lock_active_flag, source.blk_active_flag, target.blk_active_flag);
        }

        /// <summary>
        /// Merges the model row itself, including the model's edit and central-unlock passwords. A
        /// locked value keeps the target's current value, and an unlocked one takes the source
        /// value.
        /// </summary>
        private void MergeModel(icn_models_v source, icn_models_v target)
        {
            target.mdl_code = MergeValue(target.mdl_lock_code, source.mdl_code, target.mdl_code);
            target.mdl_name = MergeValue(target.mdl_lock_name, source.mdl_name, target.mdl_name);
            target.mdl_version = MergeValue(target.mdl_lock_version, source.mdl_version, target.mdl_version);
            target.mdl_description = MergeValue(target.mdl_lock_description, source.mdl_description, target.mdl_description);
            target.mdl_copyright = MergeValue(target.mdl_lock_copyright, source.mdl_copyright, target.mdl_copyright);
            target.mdl_comment = MergeValue(target.mdl_lock_comment, source.mdl_comment, target.mdl_comment);
            target.mdl_company = MergeValue(target.mdl_lock_company, source.mdl_company, target.mdl_company);
            target.mdl_author = MergeValue(target.mdl_lock_author, source.mdl_author, target.mdl_author);
            target.mdl_password_edit_model = MergeValue(target.mdl_lock_password_edit_model, source.mdl_password_edit_model, target.mdl_password_edit_model);
            target.mdl_password_unlock_central_model = MergeValue(target.mdl_lock_password_unlock_central_model, source.mdl_password_unlock_central_model, target.mdl_password_unlock_central_model);
            target.mdl_instructions = MergeValue(target.mdl_lock_instructions, source.mdl_instructions, target.mdl_instructions);
        }

        /// <summary>
        /// Picks the value for one merge. The callers pass the target's lock flag, the source value
        /// and the current target value, in that order. Example: with locked false, source "X" and
        /// target "Y", the result is "X"; with locked true, the result is "Y".
        /// </summary>
        private T MergeValue<T>(bool locked, T itemSettings, T itemCentral)
        {
            return locked ? itemCentral : itemSettings;
        }

        /// <summary>
        /// Returns true and a version number only when repositoryContents is not empty and the
        /// transform produces non-empty text. Otherwise version is 0 and the result is false.
        /// </summary>
        public bool GetIntegratedVersionNumber(string repositoryContents, out Int64 version)
        {
            if (!String.IsNullOrEmpty(repositoryContents))
            {                
                // This text-output stylesheet writes the value of an XPath expression for each
                // IntegratedModel element. The {0} placeholder is filled in with string.Format
                // below.
                string xslt = "<?xml version='1.0' encoding='utf-8'?>"
                              + Environment.NewLine + "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:woinfo=\"http://xsl-info.example/xsl\">"
                              + Environment.NewLine + "<xsl:output method='text' encoding='utf-8' indent='no' omit-xml-declaration='yes'/>"
                              + Environment.NewLine + "<!-- Parameter: blk_id (optional) -->"
                              + Environment.NewLine + "<xsl:template match=\"IntegratedModel\">"
                              + Environment.NewLine + "<xsl:value-of select=\"{0}\"/>"
                              + Environment.NewLine + "</xsl:template>"
                              + Environment.NewLine + "</xsl:stylesheet>";

                // The invariant culture keeps the formatting of the XPath text independent of the
                // machine's locale.
                string finalXslt = string.Format(CultureInfo.InvariantCulture, xslt, Constants.INTEGRATED_VERSION_XPATH); 

                XslCompiledTransform xslt2 = new XslCompiledTransform();
                                                
                xslt2.Load(new XmlTextReader(new StringReader(finalXslt)));

                XsltArgumentList argumentList = new XsltArgumentList();
                                
                string resultValue = string.Empty;

                // The DTD is ignored and no XmlResolver is set, so parsing the repository text
                // does not process the DTD or fetch external resources.
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                readerSettings.XmlResolver = null;

                XPathDocument xPathDocument;

                using (XmlReader reader = XmlReader.Create(new StringReader(repositoryContents), readerSettings))
                {
                    xPathDocument = new XPathDocument(reader);
                }

                // The transform writes text into a StringWriter. argumentList is empty, so no
                // stylesheet parameters are passed in.
                using (StringWriter writer = new StringWriter())
                {
                    xslt2.Transform(xPathDocument, argumentList, writer);
                    resultValue = writer.ToString();
                }

                // Convert.ToInt64 parses the text as a whole number. Output such as "12" gives
                // version 12; text that is not numeric throws FormatException instead of returning
                // false.
                if(!String.IsNullOrEmpty(resultValue))
                { 
                    version = Convert.ToInt64(resultValue); 
                    return true;
                }
            }
            
            // This line is reached for empty input and for empty transform output alike.
            version = 0;
            return false;
        }

        /// <summary>
        /// Merges the central model into the local settings. The settings database is the target
        /// and centralModel is the source, so locks in the settings decide which local values
        /// survive.
        /// </summary>
        public void ImportModel(icn_database_v settings, icn_database_v centralModel)
        {
            Debug.Assert((settings == null) == false);
            Debug.Assert((centralModel == null) == false);

            Current.MergeModels(settings, centralModel);
        }

        /// <summary>
        /// Refreshes the local settings from the central model document they are linked to. It
        /// returns silently when no document is linked or the connection check fails, and throws
        /// when the document cannot be fetched or read.
        /// </summary>
        public void UpdateCentralModel(icn_database_v settings)
        {
            Debug.Assert((settings == null) == false);
            icn_models_v modelCurrent = Current.GetModel(settings);
            Debug.Assert((modelCurrent == null) == false);

            // The null test runs first, so no connection check happens for a model that was never
            // linked to a central document.
            if (modelCurrent.mdl_document_id == null || Current.CheckConnection(true) == false)
            {
                return;
            }

            // The document id recorded on the local model, which SelectAndImportModel sets, is the
            // primary key of the central model record.
            Draritix.Producer.Data.FenladexCompositionModelsREntity centralModel = Draritix.Producer.Data.DataContext.Current.FenladexCompositionModelsRFactory.FetchUsingPK(modelCurrent.mdl_document_id);

            if (centralModel == null)
            {
                throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_read_or_upgrade_central_model);
            }

            // The same translated error message is used when the record is missing and when its
            // repository cannot be read.
            icn_database_v repository = Current.ReadRepository(centralModel);

            if (repository == null)
            {
                throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_read_or_upgrade_central_model);
            }

            // This calls MergeModels directly rather than ImportModel, with the same
            // target-then-source order.
            Current.MergeModels(settings, repository); 
        }

        /// <summary>
        /// Lets the user pick a central model, merges it into settings, and then records its
        /// document id and file name on the local model so that UpdateCentralModel can refresh from
        /// it later.
        /// </summary>
        public void SelectAndImportModel(icn_database_v settings)
        {
            Debug.Assert((settings == null) == false);

            SelectModelForm selectModelForm = new SelectModelForm();

            // Cancelling the dialog, or confirming without a selection, leaves the settings
            // unchanged.
            if (selectModelForm.ShowDialog() != System.Windows.Forms.DialogResult.OK || selectModelForm.SelectedModel == null)
            {                    
                return;
            }

            // The repository is read before anything is changed. If reading fails, the exception
            // leaves the model without a document link.
            icn_database_v repository = Current.ReadRepository(selectModelForm.SelectedModel);

            if (repository == null)
            {
                throw new Exception(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_could_not_read_or_upgrade_central_model);
            }
                
            Current.ImportModel(settings, repository);

            // The link is recorded only after the import has succeeded. SelectedModel.id is
            // converted to a 64-bit id.
            icn_models_v model = Current.GetModel(settings);
            model.mdl_document_id = Convert.ToInt64(selectModelForm.SelectedModel.id);
            model.mdl_document_name = selectModelForm.SelectedModel.dct_file_name;
        }

        /// <summary>
        /// Unlinks the settings from their central model. It clears the document link and resets
        /// the central flag on every block, field, parameter, hook, property and resource, so those
        /// rows are treated as local from then on.
        /// </summary>
        public void RemoveCentralModel(icn_database_v settings)
        {
            Debug.Assert((settings == null) == false);
            icn_models_v modelCurrent = Current.GetModel(settings);
            Debug.Assert((modelCurrent == null) == false);

            // With mdl_document_id set to null, UpdateCentralModel returns early for these
            // settings.
            modelCurrent.mdl_document_id = null;
            modelCurrent.mdl_document_name = String.Empty;

            // The flags are only cleared. No rows are deleted, so the content that was imported
            // stays in the settings.
            foreach (icn_blocks_v block in settings.blocks)
            {
                block.blk_from_central_model_flag = false;                
            }

            foreach (icn_fields_v field in settings.fields)
            {
                field.fid_from_central_model_flag = false;
            }

            foreach (icn_parameters_v hook in settings.parameters)
            {
                hook.prr_from_central_model_flag = false;
            }

            foreach (icn_hooks_v hook in settings.hooks)
            {
                hook.hok_from_central_model_flag = false;
            }

            foreach (icn_properties_v hook in settings.properties)
            {
                hook.ppy_from_central_model_flag = false;
            }

            foreach (icn_resources_v hook in settings.resources)
            {
                hook.rse_from_central_model_flag = false;
            }
        }

        /// <summary>
        /// Looks up the model cache for the document when a mode starts. Any exception goes to
        /// HandleUnexpectedException instead of reaching the caller.
        /// </summary>
        public void StartMode(ExternalFeatureMode mode, Object document)
        {
            try
            {
                Debug.Assert((document == null) == false);

                // The assertion only runs in debug builds, so the explicit null test still keeps
                // GetModelCache from being called with null in release builds.
                if (document != null && Current.GetModelCache(document) != null)
                { 
                }
            }
            catch (Exception exception)
            {
                // Exceptions are caught so that starting a mode never throws to the caller.
                Current.HandleUnexpectedException(exception);
            }      
        }

        /// <summary>
        /// Does the same as StartMode for the end of a mode: the model cache is looked up only for
        /// a document that is not null, and exceptions are reported rather than thrown.
        /// </summary>
        public void EndMode(ExternalFeatureMode mode, Object document)
        {
            try
            {
                Debug.Assert((document == null) == false);

                if (document != null && Current.GetModelCache(document) != null)
                { 
                }
            }
            catch (Exception exception)
            {
                Current.HandleUnexpectedException(exception);
            }
        }
    }
}
