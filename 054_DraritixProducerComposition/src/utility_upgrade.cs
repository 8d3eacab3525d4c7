/*
 * Converts an in-memory repository database one schema version forward: UpgradeV3 builds a V4
 * database from a V3 one, and UpgradeV4 builds a V5 database from a V4 one. Each method walks the
 * source tables, creates a new target row for every source row, copies the shared columns, and
 * fills the columns that are new to the target schema with null or false. Ids and link columns
 * such as mdl_id and blk_id are copied unchanged, so relations between models, blocks, fields,
 * parameters and hooks survive. The source is only read. Because UpgradeV3 returns the V4 type
 * that UpgradeV4 accepts, a V3 database can be taken to V5 by passing one result into the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using Draritix.Producer.Windows.Forms;

using Draritix.Windows.Forms;

namespace Draritix.Producer.Composition
{
  public abstract partial class Utility
  {
    /// <summary>
    /// Returns a new V4 database. Each table keeps its source row order, because rows are appended
    /// in the order the source lists are enumerated.
    /// </summary>
    private RepositoryV4.icn_database_v UpgradeV3(RepositoryV3.icn_database_v database_v3)
    {
      RepositoryV4.icn_database_v result = new RepositoryV4.icn_database_v();

      foreach(RepositoryV3.icn_models_v modelV3 in database_v3.models)
      {
        RepositoryV4.icn_models_v modelV4 = new RepositoryV4.icn_models_v();

        // The version is stamped as 4 on every model rather than copied, so the result identifies
        // as V4 whatever the source column held.
        modelV4.mdl_repository_version = 4;
        modelV4.mdl_id = modelV3.mdl_id;

        modelV4.mdl_code = modelV3.mdl_code;
        modelV4.mdl_name = modelV3.mdl_name;
        modelV4.mdl_version = modelV3.mdl_version;

        modelV4.mdl_description = modelV3.mdl_description;
        modelV4.mdl_copyright = modelV3.mdl_copyright;
        modelV4.mdl_comment = modelV3.mdl_comment;
        modelV4.mdl_company = modelV3.mdl_company;
        modelV4.mdl_author = modelV3.mdl_author;

        modelV4.mdl_password_edit_model = modelV3.mdl_password_edit_model;

        modelV4.mdl_last_opened_by = modelV3.mdl_last_opened_by;
        modelV4.mdl_last_opened_on = modelV3.mdl_last_opened_on;
        modelV4.mdl_date_last_opened = modelV3.mdl_date_last_opened;

        modelV4.mdl_last_updated_by = modelV3.mdl_last_updated_by;
        modelV4.mdl_last_updated_on = modelV3.mdl_last_updated_on;
        modelV4.mdl_date_last_updated = modelV3.mdl_date_last_updated;

        // New
        modelV4.mdl_instructions = null;
        // These V4 columns have no V3 counterpart, so they stay empty until a user fills them in.
        modelV4.mdl_document_id = null;
        modelV4.mdl_document_name = null;

        // Every lock flag starts false, so nothing in an upgraded model begins locked.
        modelV4.mdl_lock_author = false;
        modelV4.mdl_lock_code = false;
        modelV4.mdl_lock_comment = false;
        modelV4.mdl_lock_company = false;
        modelV4.mdl_lock_copyright = false;
        modelV4.mdl_lock_description = false;
        modelV4.mdl_lock_instructions = false;
        modelV4.mdl_lock_name = false;
        modelV4.mdl_lock_password_edit_model = false;
        modelV4.mdl_lock_version = false;

        result.models.Add(modelV4);
      }

      // Blocks keep their own blk_id and their owning mdl_id, which lets the fields below still
      // point at the right block.
      foreach (RepositoryV3.icn_blocks_v blockV3 in database_v3.blocks)
      {
        RepositoryV4.icn_blocks_v blockV4 = new RepositoryV4.icn_blocks_v();

        blockV4.blk_id = blockV3.blk_id;
        blockV4.mdl_id = blockV3.mdl_id;

        blockV4.blk_code = blockV3.blk_code;
        blockV4.blk_label_singular = blockV3.blk_label_singular;
        blockV4.blk_label_plural = blockV3.blk_label_plural;

        blockV4.blk_select_business_object = blockV3.blk_select_business_object;
        blockV4.blk_select_clause = blockV3.blk_select_clause;
        blockV4.blk_select_filter_clause = blockV3.blk_select_filter_clause;
        blockV4.blk_select_ordering_clause = blockV3.blk_select_ordering_clause;

        blockV4.blk_active_flag = blockV3.blk_active_flag;
        blockV4.blk_comment = blockV3.blk_comment;

        result.blocks.Add(blockV4);
      }

      foreach (RepositoryV3.icn_fields_v fieldV3 in database_v3.fields)
      {
        RepositoryV4.icn_fields_v fieldV4 = new RepositoryV4.icn_fields_v();

        // Fields carry their blk_id unchanged, which ties each field to the block of the same id
        // copied above.
        fieldV4.fid_id = fieldV3.fid_id;
        fieldV4.blk_id = fieldV3.blk_id;

        // fid_name is also used below to seed the new singular label. For example, a field named
        // amount gets the label amount.
        fieldV4.fid_name = fieldV3.fid_name;
        fieldV4.fid_internal_datatype = fieldV3.fid_internal_datatype;

        // Numeric shape columns are copied as they are, with no checks or conversion.
        fieldV4.fid_precision = fieldV3.fid_precision;
        fieldV4.fid_scale = fieldV3.fid_scale;
        fieldV4.fid_max_length = fieldV3.fid_max_length;

        // Added
        fieldV4.fid_label_singular = fieldV3.fid_name;

        result.fields.Add(fieldV4);
      }

      foreach (RepositoryV3.icn_parameters_v parameterV3 in database_v3.parameters)
      {
        RepositoryV4.icn_parameters_v parameterV4 = new RepositoryV4.icn_parameters_v();

        parameterV4.prr_id = parameterV3.prr_id;
        parameterV4.mdl_id = parameterV3.mdl_id;

        parameterV4.prr_code = parameterV3.prr_code;
        parameterV4.prr_description = parameterV3.prr_description;
        parameterV4.prr_value = parameterV3.prr_value;
        parameterV4.prr_document_property_name = parameterV3.prr_document_property_name;

        result.parameters.Add(parameterV4);
      }

      foreach (RepositoryV3.icn_hooks_v hookV3 in database_v3.hooks)
      {
        RepositoryV4.icn_hooks_v hookV4 = new RepositoryV4.icn_hooks_v();

        hookV4.hok_id = hookV3.hok_id;
        hookV4.mdl_id = hookV3.mdl_id;

        hookV4.hok_code = hookV3.hok_code;
        hookV4.hok_load_order = hookV3.hok_load_order;
        hookV4.hok_active_flag = hookV3.hok_active_flag;
        hookV4.hok_description = hookV3.hok_description;

        // The two hook language enums are separate types, so each member is mapped by hand. Any
        // other V3 value reaches the default branch and leaves hok_language at whatever the new V4
        // object holds by default.
        switch (hookV3.hok_language)
        {
          case RepositoryV3.icn_hooks_vHok_language.em:
            hookV4.hok_language = RepositoryV4.icn_hooks_vHok_language.em;
            break;
          case RepositoryV3.icn_hooks_vHok_language.python:
            hookV4.hok_language = RepositoryV4.icn_hooks_vHok_language.python;
            break;
          case RepositoryV3.icn_hooks_vHok_language.csharp:
            hookV4.hok_language = RepositoryV4.icn_hooks_vHok_language.csharp;
            break;
          default:
            break;
        }

        hookV4.hok_definition = hookV3.hok_definition;
        hookV4.hok_location_url = hookV3.hok_location_url;
        // Checksum, content and size are copied as stored and are not recomputed from the content.
        hookV4.hok_checksum = hookV3.hok_checksum;

        hookV4.hok_content = hookV3.hok_content;
        hookV4.hok_comment = hookV3.hok_comment;

        hookV4.hok_file_size_bytes = hookV3.hok_file_size_bytes;
        hookV4.hok_load_always_from_remote = hookV3.hok_load_always_from_remote;
        hookV4.hok_document_id = hookV3.hok_document_id;

        result.hooks.Add(hookV4);
      }

      return result;
    }

    /// <summary>
    /// Returns a new V5 database. Models are converted before parameters, and that order is
    /// required, because parameter conversion reads result.models[0] and that entry exists only
    /// once the model loop has run.
    /// </summary>
    private RepositoryV5.icn_database_v UpgradeV4(RepositoryV4.icn_database_v database_v4)
    {
      RepositoryV5.icn_database_v result = new RepositoryV5.icn_database_v();

      foreach (RepositoryV4.icn_models_v modelV4 in database_v4.models)
      {
        RepositoryV5.icn_models_v modelV5 = new RepositoryV5.icn_models_v();

        // As in UpgradeV3, the version is stamped rather than copied, here as 5.
        modelV5.mdl_repository_version = 5;
        modelV5.mdl_id = modelV4.mdl_id;

        modelV5.mdl_code = modelV4.mdl_code;
        modelV5.mdl_name = modelV4.mdl_name;
        modelV5.mdl_version = modelV4.mdl_version;

        modelV5.mdl_description = modelV4.mdl_description;
        modelV5.mdl_copyright = modelV4.mdl_copyright;
        modelV5.mdl_comment = modelV4.mdl_comment;
        modelV5.mdl_company = modelV4.mdl_company;
        modelV5.mdl_author = modelV4.mdl_author;

        modelV5.mdl_password_edit_model = modelV4.mdl_password_edit_model;
        // The central-model unlock password is new in V5. It starts null, and its lock flag below
        // starts false.
        modelV5.mdl_password_unlock_central_model = null;

        modelV5.mdl_instructions = modelV4.mdl_instructions;
        modelV5.mdl_document_id = modelV4.mdl_document_id;
        modelV5.mdl_document_name = modelV4.mdl_document_name;

        modelV5.mdl_lock_code = modelV4.mdl_lock_code;
        modelV5.mdl_lock_name = modelV4.mdl_lock_name;
        modelV5.mdl_lock_version = modelV4.mdl_lock_version;
        modelV5.mdl_lock_description = modelV4.mdl_lock_description;
        modelV5.mdl_lock_copyright = modelV4.mdl_lock_copyright;
        modelV5.mdl_lock_comment = modelV4.mdl_lock_comment;
        modelV5.mdl_lock_company = modelV4.mdl_lock_company;
        modelV5.mdl_lock_author = modelV4.mdl_lock_author;

        modelV5.mdl_lock_password_edit_model = modelV4.mdl_lock_password_edit_model;
        modelV5.mdl_lock_password_unlock_central_model = false;

        modelV5.mdl_lock_instructions = modelV4.mdl_lock_instructions;

        modelV5.mdl_last_opened_by = modelV4.mdl_last_opened_by;
        modelV5.mdl_last_opened_on = modelV4.mdl_last_opened_on;
        modelV5.mdl_date_last_opened = modelV4.mdl_date_last_opened;

        modelV5.mdl_last_updated_by = modelV4.mdl_last_updated_by;
        modelV5.mdl_last_updated_on = modelV4.mdl_last_updated_on;
        modelV5.mdl_date_last_updated = modelV4.mdl_date_last_updated;

        result.models.Add(modelV5);
      }

      // Parameters keep their id, owning model and list settings. Their document property name
      // moves out of the parameter into the V5 properties table.
      foreach (RepositoryV4.icn_parameters_v parameterV4 in database_v4.parameters)
      {
        RepositoryV5.icn_parameters_v parameterV5 = new RepositoryV5.icn_parameters_v();

        parameterV5.prr_id = parameterV4.prr_id;
        parameterV5.mdl_id = parameterV4.mdl_id;

        parameterV5.prr_code = parameterV4.prr_code;
        parameterV5.prr_description = parameterV4.prr_description;
        parameterV5.prr_value = parameterV4.prr_value;

        parameterV5.prr_list_source = parameterV4.prr_list_source;
        parameterV5.prr_list_code_field = parameterV4.prr_list_code_field;
        parameterV5.prr_list_value_field = parameterV4.prr_list_value_field;
        parameterV5.prr_list_sort_expression = parameterV4.prr_list_sort_expression;

        // A property row is created only for parameters whose document property name is non-empty.
        // A null or empty name produces no property.
        if (!String.IsNullOrEmpty(parameterV4.prr_document_property_name))
        {
          List<RepositoryV5.icn_properties_v> properties = result.properties;

          // The new id is one above the largest id already in result.properties, or 1 when the
          // list is empty. For example, existing ids 1 and 4 give 5. The maximum is recomputed for
          // each parameter, so ids rise as properties are added in this loop.
          long maximum_ppy_id = properties.Count > 0 ? properties.Max(p => p.ppy_id) : 0;

          RepositoryV5.icn_properties_v propertyV5 = new RepositoryV5.icn_properties_v();

          propertyV5.ppy_id = maximum_ppy_id + 1;
          // The property is attached to the first converted model, not to the parameter's own
          // mdl_id. If the source has no models, the index throws ArgumentOutOfRangeException.
          propertyV5.mdl_id = result.models[0].mdl_id;

          // The row is added before its remaining columns are set. The list holds this same
          // object, so the assignments below still reach it.
          properties.Add(propertyV5);

          propertyV5.ppy_name = parameterV4.prr_document_property_name;
          propertyV5.ppy_description = parameterV4.prr_document_property_name;
          // The doubled braces are literal braces in String.Format. A parameter with code TOTAL
          // therefore gives the expression pio{TOTAL}, which ties the property to that parameter.
          propertyV5.ppy_expression = String.Format("pio{{{0}}}", parameterV4.prr_code);
        }

        // V5 display and lock columns on parameters start false, whether or not a property was
        // created above.
        parameterV5.prr_display_flag = false;

        parameterV5.prr_lock_code = false;
        parameterV5.prr_lock_description = false;
        parameterV5.prr_lock_value = false;

        parameterV5.prr_lock_list_source = false;
        parameterV5.prr_lock_list_code_field = false;
        parameterV5.prr_lock_list_value_field = false;
        parameterV5.prr_lock_list_sort_expression = false;
        parameterV5.prr_lock_display_flag = false;

        result.parameters.Add(parameterV5);
      }

      // Blocks copy the same columns as in the V3 step. Only the new V5 lock flags are added.
      foreach (RepositoryV4.icn_blocks_v blockV4 in database_v4.blocks)
      {
        RepositoryV5.icn_blocks_v blockV5 = new RepositoryV5.icn_blocks_v();

        blockV5.blk_id = blockV4.blk_id;
        blockV5.mdl_id = blockV4.mdl_id;

        blockV5.blk_code = blockV4.blk_code;
        blockV5.blk_label_singular = blockV4.blk_label_singular;
        blockV5.blk_label_plural = blockV4.blk_label_plural;

        blockV5.blk_select_business_object = blockV4.blk_select_business_object;
        blockV5.blk_select_clause = blockV4.blk_select_clause;
        blockV5.blk_select_filter_clause = blockV4.blk_select_filter_clause;
        blockV5.blk_select_ordering_clause = blockV4.blk_select_ordering_clause;

        blockV5.blk_comment = blockV4.blk_comment;
        blockV5.blk_active_flag = blockV4.blk_active_flag;

        // Every block lock starts false, which leaves upgraded blocks unlocked.
        blockV5.blk_lock_code = false;
        blockV5.blk_lock_label_singular = false;
        blockV5.blk_lock_label_plural = false;

        blockV5.blk_lock_select_business_object = false;
        blockV5.blk_lock_select_clause = false;
        blockV5.blk_lock_select_filter_clause = false;
        blockV5.blk_lock_select_ordering_clause = false;

        blockV5.blk_lock_active_flag = false;

        blockV5.blk_lock_comment = false;

        result.blocks.Add(blockV5);
      }

      foreach (RepositoryV4.icn_hooks_v hookV4 in database_v4.hooks)
      {
        RepositoryV5.icn_hooks_v hookV5 = new RepositoryV5.icn_hooks_v();

        hookV5.hok_id = hookV4.hok_id;
        hookV5.mdl_id = hookV4.mdl_id;

        hookV5.hok_code = hookV4.hok_code;
        hookV5.hok_load_order = hookV4.hok_load_order;
        hookV5.hok_active_flag = hookV4.hok_active_flag;
        hookV5.hok_description = hookV4.hok_description;

        // Same member-by-member mapping as in UpgradeV3. Unlisted V4 values leave hok_language at
        // the V5 object's default.
        switch (hookV4.hok_language)
        {
          case RepositoryV4.icn_hooks_vHok_language.em:
            hookV5.hok_language = RepositoryV5.icn_hooks_vHok_language.em;
            break;
          case RepositoryV4.icn_hooks_vHok_language.python:
            hookV5.hok_language = RepositoryV5.icn_hooks_vHok_language.python;
            break;
          case RepositoryV4.icn_hooks_vHok_language.csharp:
            hookV5.hok_language = RepositoryV5.icn_hooks_vHok_language.csharp;
            break;
          default:
            break;
        }

        hookV5.hok_definition = hookV4.hok_definition;
        hookV5.hok_location_url = hookV4.hok_location_url;

        hookV5.hok_content = hookV4.hok_content;
        hookV5.hok_checksum = hookV4.hok_checksum;
        hookV5.hok_document_id = hookV4.hok_document_id;
        hookV5.hok_file_size_bytes = hookV4.hok_file_size_bytes;
        hookV5.hok_load_always_from_remote = hookV4.hok_load_always_from_remote;

        hookV5.hok_comment = hookV4.hok_comment;

        // Every hook lock flag is new in V5 and starts false.
        hookV5.hok_lock_code = false;
        hookV5.hok_lock_load_order = false;
        hookV5.hok_lock_active_flag = false;
        hookV5.hok_lock_description = false;
        hookV5.hok_lock_language = false;
        hookV5.hok_lock_definition = false;
        hookV5.hok_lock_location_url = false;
        hookV5.hok_lock_content = false;
        hookV5.hok_lock_checksum = false;
        hookV5.hok_lock_document_id = false;
        hookV5.hok_lock_file_size_bytes = false;
        hookV5.hok_lock_load_always_from_remote = false;

        hookV5.hok_lock_comment = false;

        result.hooks.Add(hookV5);
      }

      // Fields are converted last. They depend only on blk_id values, which are copied unchanged,
      // so their position in the order does not matter.
      foreach (RepositoryV4.icn_fields_v fieldV4 in database_v4.fields)
      {
        RepositoryV5.icn_fields_v fieldV5 = new RepositoryV5.icn_fields_v();

        fieldV5.fid_id = fieldV4.fid_id;
        fieldV5.blk_id = fieldV4.blk_id;

        fieldV5.fid_name =  fieldV4.fid_name;
        fieldV5.fid_internal_datatype = fieldV4.fid_internal_datatype;

        fieldV5.fid_precision = fieldV4.fid_precision;
        fieldV5.fid_scale = fieldV4.fid_scale;
        fieldV5.fid_max_length = fieldV4.fid_max_length;
        // The singular label is copied as stored. For data that came through UpgradeV3, it equals
        // fid_name.
        fieldV5.fid_label_singular = fieldV4.fid_label_singular;

        fieldV5.fid_lock_label_singular = false;

        result.fields.Add(fieldV5);
      }

      // The returned database holds only the tables filled above. Properties are present only when
      // some parameter had a document property name.
      return result;
    }
  }
}
