/*
 * Converts an in-memory repository snapshot from one schema generation to the next, V5 to V6 and
 * V6 to V7, and adds a few accessors over the database object. Each Upgrade overload builds a new
 * result and walks the source tables one after another: models, parameters, blocks, hooks, fields,
 * properties, and in the V6 to V7 step also resources. It copies every row field by field into a
 * new object of the newer type, in source order. The only changes made along the way are a fixed
 * repository version written on every model, language enums mapped by name, and, in the V5 step,
 * renaming of duplicate block labels. GetModel, GetParameters and AddParameter read from or add to
 * the unqualified icn_database_v and lean on Current and DataContext.Current for id assignment and
 * translated text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Win32;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Composition
{
    public abstract partial class Utility: UtilityBase
    {
        /// <summary>
        /// Builds a V6 database from a V5 one. Each V5 table is read in its own loop, and one new
        /// V6 row is appended per source row, so row counts and order match the source. The
        /// exception is a block label that duplicates an earlier one, which is renamed. If e or any
        /// of its collections is null, the foreach throws a NullReferenceException before anything
        /// is returned.
        /// </summary>
        private RepositoryV6.icn_database_v Upgrade(RepositoryV5.icn_database_v e)
        {
            // The result starts empty and gets rows only through the Add calls below. The V5
            // object is only read, never modified.
            var result = new RepositoryV6.icn_database_v();

            // Every V5 model becomes one V6 model; ids are kept, so rows in other tables that
            // point at mdl_id still match after the upgrade.
            foreach (var model in e.models)
            {
                var m = new RepositoryV6.icn_models_v();
                // The repository version is not copied from the V5 row; every upgraded model gets
                // this fixed value instead, whatever the source carried.
                m.mdl_repository_version = 29992;
                m.mdl_id = model.mdl_id;
                m.mdl_code = model.mdl_code;
                m.mdl_name = model.mdl_name;
                m.mdl_version = model.mdl_version;
                m.mdl_description = model.mdl_description;
                m.mdl_copyright = model.mdl_copyright;
                m.mdl_comment = model.mdl_comment;
                m.mdl_company = model.mdl_company;
                m.mdl_author = model.mdl_author;
                // Password fields are passed through exactly as stored, with no re-encoding, so
                // they stay valid only if V6 reads them the same way.
                m.mdl_password_edit_model = model.mdl_password_edit_model;
                m.mdl_password_unlock_central_model = model.mdl_password_unlock_central_model;
                m.mdl_instructions = model.mdl_instructions;
                m.mdl_document_id = model.mdl_document_id;
                m.mdl_document_name = model.mdl_document_name;
                m.mdl_lock_code = model.mdl_lock_code;
                m.mdl_lock_name = model.mdl_lock_name;
                m.mdl_lock_version = model.mdl_lock_version;
                m.mdl_lock_description = model.mdl_lock_description;
                m.mdl_lock_copyright = model.mdl_lock_copyright;
                m.mdl_lock_comment = model.mdl_lock_comment;
                m.mdl_lock_company = model.mdl_lock_company;
                m.mdl_lock_author = model.mdl_lock_author;
                m.mdl_lock_password_edit_model = model.mdl_lock_password_edit_model;
                m.mdl_lock_password_unlock_central_model = model.mdl_lock_password_unlock_central_model;
                m.mdl_lock_instructions = model.mdl_lock_instructions;
                // Last-opened and last-updated metadata is carried over unchanged rather than
                // refreshed, so the upgrade itself leaves no trace in these fields.
                m.mdl_last_opened_by = model.mdl_last_opened_by;
                m.mdl_last_opened_on = model.mdl_last_opened_on;
                m.mdl_date_last_opened = model.mdl_date_last_opened;
                m.mdl_last_updated_by = model.mdl_last_updated_by;
                m.mdl_last_updated_on = model.mdl_last_updated_on;
                m.mdl_date_last_updated = model.mdl_date_last_updated;
                result.models.Add(m);
            }

            // Parameters copy straight across; mdl_id is kept so each parameter still points at
            // its model's preserved id.
            foreach (var parameter in e.parameters)
            {
                var p = new RepositoryV6.icn_parameters_v();
                p.prr_id = parameter.prr_id;
                p.mdl_id = parameter.mdl_id;
                p.prr_code = parameter.prr_code;
                p.prr_description = parameter.prr_description;
                p.prr_value = parameter.prr_value;
                p.prr_list_source = parameter.prr_list_source;
                p.prr_list_code_field = parameter.prr_list_code_field;
                p.prr_list_value_field = parameter.prr_list_value_field;
                p.prr_list_sort_expression = parameter.prr_list_sort_expression;
                p.prr_display_flag = parameter.prr_display_flag;
                p.prr_lock_code = parameter.prr_lock_code;
                p.prr_lock_description = parameter.prr_lock_description;
                p.prr_lock_value = parameter.prr_lock_value;
                p.prr_lock_list_source = parameter.prr_lock_list_source;
                p.prr_lock_list_code_field = parameter.prr_lock_list_code_field;
                p.prr_lock_list_value_field = parameter.prr_lock_list_value_field;
                p.prr_lock_list_sort_expression = parameter.prr_lock_list_sort_expression;
                p.prr_lock_display_flag = parameter.prr_lock_display_flag;
                result.parameters.Add(p);
            }

            // These lists hold every singular and plural label already emitted in this call.
            // Duplicates are therefore detected across all blocks of the whole database, not per
            // model. Matching uses List.Contains, which compares strings exactly and
            // case-sensitively, so "Order" and "order" both survive.
            var blockNames = new List<String>();
            var blockPlurals = new List<String>();
            foreach (var block in e.blocks)
            {
                var b = new RepositoryV6.icn_blocks_v();
                b.blk_id = block.blk_id;
                b.mdl_id = block.mdl_id;
                b.blk_code = block.blk_code;
                b.blk_label_singular = block.blk_label_singular;
                b.blk_label_plural = block.blk_label_plural;

                // Some databases have data that are not yet adapted to the new
                // situation after the upgrade of 2013R3 to 2013R4.
                int suffix = 2014;
                // Example: three blocks all labelled "Order" come out as "Order", "Order 2014" and
                // "Order 2015". For the third, "Order" is taken, so it tries "Order 2014", which
                // is also taken, then "Order 2015". The new label is always built from the
                // original label, not the last attempt, so suffixes never stack.
                while (blockNames.Contains(b.blk_label_singular))
                {
                    b.blk_label_singular = String.Format("{0} {1}", block.blk_label_singular, suffix);
                    suffix++;
                }
                // Recording the final, possibly renamed, label is what lets later blocks see it. A
                // later block literally labelled "Order 2014" would then itself become "Order 2014
                // 2014" and so on.
                blockNames.Add(b.blk_label_singular);

                // The counter restarts for plurals, so the singular and plural of one block are
                // checked separately and may end up with different suffixes or none.
                suffix = 2014;
                while (blockPlurals.Contains(b.blk_label_plural))
                {
                    b.blk_label_plural = String.Format("{0} {1}", block.blk_label_plural, suffix);
                    suffix++;
                }
                blockPlurals.Add(b.blk_label_plural);

                b.blk_select_business_object = block.blk_select_business_object;
                b.blk_select_clause = block.blk_select_clause;
                b.blk_select_filter_clause = block.blk_select_filter_clause;
                b.blk_select_ordering_clause = block.blk_select_ordering_clause;
                b.blk_comment = block.blk_comment;
                b.blk_active_flag = block.blk_active_flag;
                b.blk_lock_code = block.blk_lock_code;
                // Lock fields for the labels are copied unchanged even when the label itself was
                // renamed above.
                b.blk_lock_label_singular = block.blk_lock_label_singular;
                b.blk_lock_label_plural = block.blk_lock_label_plural;
                b.blk_lock_select_business_object = block.blk_lock_select_business_object;
                b.blk_lock_select_clause = block.blk_lock_select_clause;
                b.blk_lock_select_filter_clause = block.blk_lock_select_filter_clause;
                b.blk_lock_select_ordering_clause = block.blk_lock_select_ordering_clause;
                b.blk_lock_active_flag = block.blk_lock_active_flag;
                b.blk_lock_comment = block.blk_lock_comment;
                result.blocks.Add(b);
            }

            // Hooks copy field by field, except the language, which must be translated between two
            // distinct enum types.
            foreach (var hook in e.hooks)
            {
                var h = new RepositoryV6.icn_hooks_v();
                h.hok_id = hook.hok_id;
                h.mdl_id = hook.mdl_id;
                h.hok_code = hook.hok_code;
                h.hok_load_order = hook.hok_load_order;
                h.hok_active_flag = hook.hok_active_flag;
                h.hok_description = hook.hok_description;

                // A null V5 language is not touched, so the V6 hook keeps whatever language value
                // a new icn_hooks_v starts with.
                if (hook.hok_language.HasValue)
                {
                    // GetValueOrDefault returns the real value here because HasValue was checked
                    // first.
                    switch (hook.hok_language.GetValueOrDefault())
                    {
                        case RepositoryV5.icn_hooks_vHok_language.C:
                            h.hok_language = RepositoryV6.icn_hooks_vHok_language.C;
                            break;
                        case RepositoryV5.icn_hooks_vHok_language.CS:
                            h.hok_language = RepositoryV6.icn_hooks_vHok_language.CS;
                            break;
                        case RepositoryV5.icn_hooks_vHok_language.VB:
                            h.hok_language = RepositoryV6.icn_hooks_vHok_language.VB;
                            break;
                        // Any language other than C, CS or VB is dropped without error, leaving
                        // the new hook's language at its initial value.
                        default:
                            break;
                    }
                }

                h.hok_definition = hook.hok_definition;
                h.hok_location_url = hook.hok_location_url;
                h.hok_content = hook.hok_content;
                h.hok_checksum = hook.hok_checksum;
                h.hok_document_id = hook.hok_document_id;
                h.hok_file_size_bytes = hook.hok_file_size_bytes;
                h.hok_load_always_from_remote = hook.hok_load_always_from_remote;
                h.hok_comment = hook.hok_comment;
                h.hok_lock_code = hook.hok_lock_code;
                h.hok_lock_load_order = hook.hok_lock_load_order;
                h.hok_lock_active_flag = hook.hok_lock_active_flag;
                h.hok_lock_description = hook.hok_lock_description;
                // The lock flag for the language is copied even when the language value itself was
                // not mapped.
                h.hok_lock_language = hook.hok_lock_language;
                h.hok_lock_definition = hook.hok_lock_definition;
                h.hok_lock_location_url = hook.hok_lock_location_url;
                h.hok_lock_content = hook.hok_lock_content;
                h.hok_lock_checksum = hook.hok_lock_checksum;
                h.hok_lock_document_id = hook.hok_lock_document_id;
                h.hok_lock_file_size_bytes = hook.hok_lock_file_size_bytes;
                h.hok_lock_load_always_from_remote = hook.hok_lock_load_always_from_remote;
                h.hok_lock_comment = hook.hok_lock_comment;
                result.hooks.Add(h);
            }

            // Fields link to blocks only through blk_id. Block ids were copied unchanged above, so
            // each field still points at its block.
            foreach (var f in e.fields)
            {
                var field = new RepositoryV6.icn_fields_v();
                field.fid_id = f.fid_id;
                field.blk_id = f.blk_id;
                field.fid_name = f.fid_name;
                field.fid_internal_datatype = f.fid_internal_datatype;
                field.fid_precision = f.fid_precision;
                field.fid_scale = f.fid_scale;
                field.fid_max_length = f.fid_max_length;
                field.fid_label_singular = f.fid_label_singular;
                field.fid_lock_label_singular = f.fid_lock_label_singular;
                result.fields.Add(field);
            }

            // Properties belong to models by mdl_id and copy across unchanged.
            foreach (var property in e.properties)
            {
                var p = new RepositoryV6.icn_properties_v();
                p.ppy_id = property.ppy_id;
                p.mdl_id = property.mdl_id;
                p.ppy_name = property.ppy_name;
                p.ppy_description = property.ppy_description;
                p.ppy_expression = property.ppy_expression;
                p.ppy_lock_name = property.ppy_lock_name;
                p.ppy_lock_description = property.ppy_lock_description;
                p.ppy_lock_expression = property.ppy_lock_expression;
                result.properties.Add(p);
            }

            // No resources are read or written in this step, so the V6 resources collection is
            // left as the new object created it.
            return result;
        }

        /// <summary>
        /// Builds a V7 database from a V6 one in the same table-by-table way as the V5 step, with
        /// three differences. It writes a different fixed repository version, passes block labels
        /// through without renaming, and also copies resources with their language mapped by name.
        /// </summary>
        private RepositoryV7.icn_database_v Upgrade(RepositoryV6.icn_database_v e)
        {
            var result = new RepositoryV7.icn_database_v();

            foreach (var model in e.models)
            {
                var m = new RepositoryV7.icn_models_v();
                // As in the V5 step, the source's repository version is replaced by this step's
                // own fixed value on every model.
                m.mdl_repository_version = 30024;
                m.mdl_id = model.mdl_id;
                m.mdl_code = model.mdl_code;
                m.mdl_name = model.mdl_name;
                m.mdl_version = model.mdl_version;
                m.mdl_description = model.mdl_description;
                m.mdl_copyright = model.mdl_copyright;
                m.mdl_comment = model.mdl_comment;
                m.mdl_company = model.mdl_company;
                m.mdl_author = model.mdl_author;
                m.mdl_password_edit_model = model.mdl_password_edit_model;
                m.mdl_password_unlock_central_model = model.mdl_password_unlock_central_model;
                m.mdl_instructions = model.mdl_instructions;
                m.mdl_document_id = model.mdl_document_id;
                m.mdl_document_name = model.mdl_document_name;
                m.mdl_lock_code = model.mdl_lock_code;
                m.mdl_lock_name = model.mdl_lock_name;
                m.mdl_lock_version = model.mdl_lock_version;
                m.mdl_lock_description = model.mdl_lock_description;
                m.mdl_lock_copyright = model.mdl_lock_copyright;
                m.mdl_lock_comment = model.mdl_lock_comment;
                m.mdl_lock_company = model.mdl_lock_company;
                m.mdl_lock_author = model.mdl_lock_author;
                m.mdl_lock_password_edit_model = model.mdl_lock_password_edit_model;
                m.mdl_lock_password_unlock_central_model = model.mdl_lock_password_unlock_central_model;
                m.mdl_lock_instructions = model.mdl_lock_instructions;
                m.mdl_last_opened_by = model.mdl_last_opened_by;
                m.mdl_last_opened_on = model.mdl_last_opened_on;
                m.mdl_date_last_opened = model.mdl_date_last_opened;
                m.mdl_last_updated_by = model.mdl_last_updated_by;
                m.mdl_last_updated_on = model.mdl_last_updated_on;
                m.mdl_date_last_updated = model.mdl_date_last_updated;
                result.models.Add(m);
            }

            foreach (var parameter in e.parameters)
            {
                var p = new RepositoryV7.icn_parameters_v();
                p.prr_id = parameter.prr_id;
                p.mdl_id = parameter.mdl_id;
                p.prr_code = parameter.prr_code;
                p.prr_description = parameter.prr_description;
                p.prr_value = parameter.prr_value;
                p.prr_list_source = parameter.prr_list_source;
                p.prr_list_code_field = parameter.prr_list_code_field;
                p.prr_list_value_field = parameter.prr_list_value_field;
                p.prr_list_sort_expression = parameter.prr_list_sort_expression;
                p.prr_display_flag = parameter.prr_display_flag;
                p.prr_lock_code = parameter.prr_lock_code;
                p.prr_lock_description = parameter.prr_lock_description;
                p.prr_lock_value = parameter.prr_lock_value;
                p.prr_lock_list_source = parameter.prr_lock_list_source;
                p.prr_lock_list_code_field = parameter.prr_lock_list_code_field;
                p.prr_lock_list_value_field = parameter.prr_lock_list_value_field;
                p.prr_lock_list_sort_expression = parameter.prr_lock_list_sort_expression;
                p.prr_lock_display_flag = parameter.prr_lock_display_flag;
                result.parameters.Add(p);
            }

            // Block labels are copied as-is here. The duplicate-renaming happens only in the V5 to
            // V6 step, so duplicates already present in V6 data reach V7 unchanged.
            foreach (var block in e.blocks)
            {
                var b = new RepositoryV7.icn_blocks_v();
                b.blk_id = block.blk_id;
                b.mdl_id = block.mdl_id;
                b.blk_code = block.blk_code;
                b.blk_label_singular = block.blk_label_singular;
                b.blk_label_plural = block.blk_label_plural;
                b.blk_select_business_object = block.blk_select_business_object;
                b.blk_select_clause = block.blk_select_clause;
                b.blk_select_filter_clause = block.blk_select_filter_clause;
                b.blk_select_ordering_clause = block.blk_select_ordering_clause;
                b.blk_comment = block.blk_comment;
                b.blk_active_flag = block.blk_active_flag;
                b.blk_lock_code = block.blk_lock_code;
                b.blk_lock_label_singular = block.blk_lock_label_singular;
                b.blk_lock_label_plural = block.blk_lock_label_plural;
                b.blk_lock_select_business_object = block.blk_lock_select_business_object;
                b.blk_lock_select_clause = block.blk_lock_select_clause;
                b.blk_lock_select_filter_clause = block.blk_lock_select_filter_clause;
                b.blk_lock_select_ordering_clause = block.blk_lock_select_ordering_clause;
                b.blk_lock_active_flag = block.blk_lock_active_flag;
                b.blk_lock_comment = block.blk_lock_comment;
                result.blocks.Add(b);
            }

            foreach (var hook in e.hooks)
            {
                var h = new RepositoryV7.icn_hooks_v();
                h.hok_id = hook.hok_id;
                h.mdl_id = hook.mdl_id;
                h.hok_code = hook.hok_code;
                h.hok_load_order = hook.hok_load_order;
                h.hok_active_flag = hook.hok_active_flag;
                h.hok_description = hook.hok_description;

                // Same name-by-name mapping as in the V5 step. A null or unlisted language leaves
                // the new hook's language at its initial value.
                if (hook.hok_language.HasValue)
                {
                    switch (hook.hok_language.GetValueOrDefault())
                    {
                        case RepositoryV6.icn_hooks_vHok_language.C:
                            h.hok_language = RepositoryV7.icn_hooks_vHok_language.C;
                            break;
                        case RepositoryV6.icn_hooks_vHok_language.CS:
                            h.hok_language = RepositoryV7.icn_hooks_vHok_language.CS;
                            break;
                        case RepositoryV6.icn_hooks_vHok_language.VB:
                            h.hok_language = RepositoryV7.icn_hooks_vHok_language.VB;
                            break;
                        default:
                            break;
                    }
                }

                h.hok_definition = hook.hok_definition;
                h.hok_location_url = hook.hok_location_url;
                h.hok_content = hook.hok_content;
                h.hok_checksum = hook.hok_checksum;
                h.hok_document_id = hook.hok_document_id;
                h.hok_file_size_bytes = hook.hok_file_size_bytes;
                h.hok_load_always_from_remote = hook.hok_load_always_from_remote;
                h.hok_comment = hook.hok_comment;
                h.hok_lock_code = hook.hok_lock_code;
                h.hok_lock_load_order = hook.hok_lock_load_order;
                h.hok_lock_active_flag = hook.hok_lock_active_flag;
                h.hok_lock_description = hook.hok_lock_description;
                h.hok_lock_language = hook.hok_lock_language;
                h.hok_lock_definition = hook.hok_lock_definition;
                h.hok_lock_location_url = hook.hok_lock_location_url;
                h.hok_lock_content = hook.hok_lock_content;
                h.hok_lock_checksum = hook.hok_lock_checksum;
                h.hok_lock_document_id = hook.hok_lock_document_id;
                h.hok_lock_file_size_bytes = hook.hok_lock_file_size_bytes;
                h.hok_lock_load_always_from_remote = hook.hok_lock_load_always_from_remote;
                h.hok_lock_comment = hook.hok_lock_comment;
                result.hooks.Add(h);
            }

            foreach (var f in e.fields)
            {
                var field = new RepositoryV7.icn_fields_v();
                field.fid_id = f.fid_id;
                field.blk_id = f.blk_id;
                field.fid_name = f.fid_name;
                field.fid_internal_datatype = f.fid_internal_datatype;
                field.fid_precision = f.fid_precision;
                field.fid_scale = f.fid_scale;
                field.fid_max_length = f.fid_max_length;
                field.fid_label_singular = f.fid_label_singular;
                field.fid_lock_label_singular = f.fid_lock_label_singular;
                result.fields.Add(field);
            }

            foreach (var property in e.properties)
            {
                var p = new RepositoryV7.icn_properties_v();
                p.ppy_id = property.ppy_id;
                p.mdl_id = property.mdl_id;
                p.ppy_name = property.ppy_name;
                p.ppy_description = property.ppy_description;
                p.ppy_expression = property.ppy_expression;
                p.ppy_lock_name = property.ppy_lock_name;
                p.ppy_lock_description = property.ppy_lock_description;
                p.ppy_lock_expression = property.ppy_lock_expression;
                result.properties.Add(p);
            }

            // Resources are copied for the first time in this chain of upgrades; each keeps its id
            // and mdl_id link.
            foreach (var resource in e.resources)
            {
                var r = new RepositoryV7.icn_resources_v();
                r.rse_id = resource.rse_id;
                r.mdl_id = resource.mdl_id;
                r.rse_description = resource.rse_description;

                // The language is switched on directly, without a HasValue check. Any value
                // outside the thirteen listed cases falls through with no default branch and
                // leaves r.rse_language at the new object's initial value.
                switch (resource.rse_language)
                {
                    case RepositoryV6.icn_resources_vRse_language.af_ZA:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.af_ZA;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.ar_BH:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.ar_BH;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.da_DK:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.da_DK;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.de_DE:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.de_DE;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.el_GR:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.el_GR;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.en_US:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.en_US;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.es_ES:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.es_ES;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.fr_FR:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.fr_FR;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.fy_NL:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.fy_NL;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.is_IS:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.is_IS;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.it_IT:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.it_IT;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.nl_NL:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.nl_NL;
                        break;
                    case RepositoryV6.icn_resources_vRse_language.no_NO:
                        r.rse_language = RepositoryV7.icn_resources_vRse_language.no_NO;
                        break;
                }

                r.rse_name = resource.rse_name;
                r.rse_value = resource.rse_value;
                r.rse_lock_description = resource.rse_lock_description;
                // The language lock flag is copied directly, independent of whether the language
                // itself matched a case.
                r.rse_lock_language = resource.rse_lock_language;
                r.rse_lock_name = resource.rse_lock_name;
                r.rse_lock_value = resource.rse_lock_value;
                result.resources.Add(r);
            }

            // The V6 object is only read, so callers can still use it after the upgrade.
            return result;
        }

        /// <summary>
        /// Returns the model only when exactly one exists. A null settings object, an empty models
        /// list and a list of two or more all give null. Callers cannot tell "missing" from
        /// "ambiguous" by the result alone.
        /// </summary>
        public icn_models_v GetModel(icn_database_v settings)
        {
            if (settings == null)
            {
                return null;
            }

            // Example: a database holding models with ids 1 and 2 has Count 2, so the method
            // returns null rather than picking the first.
            if (settings.models.Count != 1)
            {
                return null;
            }

            return settings.models[0];
        }

        /// <summary>
        /// Returns the settings object's own list, not a copy, so adding to or removing from the
        /// result changes settings.parameters directly.
        /// </summary>
        public List<icn_parameters_v> GetParameters(icn_database_v settings)
        {
            if (settings == null)
            {
                // For null settings a fresh empty list is returned. Anything added to it is
                // attached to nothing and is lost.
                return new List<icn_parameters_v>();
            }

            return settings.parameters;
        }

        /// <summary>
        /// Creates a parameter row, registers it through Current.AddParameter, and then fills in a
        /// default code and display flag. The object returned is the same instance handed to
        /// Current.AddParameter, so later edits to it affect that same row.
        /// </summary>
        public icn_parameters_v AddParameter(icn_database_v settings)
        {
            var parameterTableKeeper = new icn_parameters_v();

            // This call must come before the code is built, because the code below reads prr_id
            // only after it returns.
            Current.AddParameter(settings, parameterTableKeeper);

            // The default code is the translated text followed by a space and the id, so a
            // parameter whose id is 7 after registration gets a code ending in " 7". If the id is
            // unchanged by the call, the code uses the new object's initial id.
            parameterTableKeeper.prr_code = string.Format("{0} {1}", DataContext.Current.Translations.fenladex_parameter, parameterTableKeeper.prr_id);
            // New parameters are marked for display by default; the flag is set after
            // registration, on the same instance.
            parameterTableKeeper.prr_display_flag = true;

            return parameterTableKeeper;
        }
    }
}
