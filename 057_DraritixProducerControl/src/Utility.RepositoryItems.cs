/*
 * Maintains the child lists of a settings object (parameters, blocks, hooks, pending changes,
 * changed fields and fields) and loads the repository from an Excel workbook. Each Add method
 * takes the current list, sets the new id to the largest existing id plus one, fills in defaults,
 * appends the item and returns it. Delete methods remove the item from the supplied list. Deleting
 * a block also removes that block's pending changes and fields, and deleting a pending change also
 * removes its changed fields, so no child keeps an id that points at a removed parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// The parameter list comes from ModelRepository.GetParameters, not from a settings field. Ids
    /// 1, 2 and 5 give a new prr_id of 6 and a code made of the translated parameter word followed
    /// by 6. An empty list gives id 1.
    /// </summary>
    public iea_parameters_v AddParameter(
      iea_database_v settings)
    {
      var parameters = ModelRepository.GetParameters(owner, executionOptions, settings);
      var parameterSequence = (long) 0;

      if (parameters.Count > 0)
      {
        parameterSequence = parameters.Max(a => a.prr_id);
      }

      var newParameter = new iea_parameters_v();

      // The id is the maximum plus one, not a count. After deleting the item with the highest id,
      // the next Add gives that id out again.
      newParameter.prr_id = parameterSequence + 1;
      newParameter.prr_code = string.Format(
        "{0} {1}",
        DataContext.Current.Translations.fenladex_parameter,
        Convert.ToString(parameterSequence + 1));

      // The new item belongs to the first model, so settings.models must hold at least one entry
      // or this indexing throws.
      newParameter.mdl_id = settings.models[0].mdl_id;
      newParameter.prr_sorting_order = 0;
      newParameter.prr_display_flag = true;

      parameters.Add(newParameter);
      return newParameter;
    }

    /// <summary>
    /// Only removes the item from the supplied list; nothing else is cleaned up.
    /// </summary>
    public void DeleteParameter(iea_database_v settings, List<iea_parameters_v> parameters, iea_parameters_v parameter)
    {
      parameters.Remove(parameter);
    }

    /// <summary>
    /// Returns null for null settings. The Add methods read Count on the result, so they throw when
    /// settings is null.
    /// </summary>
    public List<iea_blocks_v> GetBlocks(iea_database_v settings)
    {
      if (settings == null)
      {
        return null;
      }

      return settings.blocks;
    }

    public iea_blocks_v AddBlock(iea_database_v settings)
    {
      var blocks = Current.GetBlocks(settings);
      var blockSequence = (long) 0;

      if (blocks.Count > 0)
      {
        blockSequence = blocks.Max(a => a.blk_id);
      }

      var newBlock = new iea_blocks_v();

      newBlock.blk_id = blockSequence + 1;
      newBlock.mdl_id = settings.models[0].mdl_id;

      newBlock.blk_code = string.Format(
        "{0} {1}",
        DataContext.Current.Translations.fenladex_block,
        (blockSequence + 1));

      // The default selection clause is the always-true condition 1 = 1.
      newBlock.blk_select_clause = "1 = 1";
      newBlock.blk_fixed_position = false;

      blocks.Add(newBlock);
      return newBlock;
    }

    public void DeleteBlock(iea_database_v settings, List<iea_blocks_v> blocks, iea_blocks_v block)
    {
      blocks.Remove(block);

      var pendingChanges = Current.GetPendingChanges(settings);
      // ToArray takes a snapshot first, because DeletePendingChange removes from pendingChanges.
      // Enumerating the lazy Where while that list changes would throw InvalidOperationException.
      var selectedPendingChanges = pendingChanges.Where(a => a.blk_id == block.blk_id).ToArray();

      for (int index = 0; index < selectedPendingChanges.Length; index++)
      {
        // Each deletion in turn removes the changed fields of that pending change.
        Current.DeletePendingChange(settings, pendingChanges, selectedPendingChanges[index]);
      }

      var fields = Current.GetFields(settings);
      // The snapshot matters here too, because DeleteField removes from the same fields list.
      var selectedFields = fields.Where(a => a.blk_id == block.blk_id).ToArray();

      for (int index = 0; index < selectedFields.Length; index++)
      {
        Current.DeleteField(settings, fields, selectedFields[index]);
      }
    }

    public List<iea_hooks_v> GetHooks(iea_database_v settings)
    {
      if (settings == null)
      {
        return null;
      }

      return settings.hooks;
    }

    public iea_hooks_v AddHook(iea_database_v settings)
    {
      var hooks = Current.GetHooks(settings);
      var hookSequence = (long) 0;

      if (hooks.Count > 0)
      {
        hookSequence = hooks.Max(a => a.hok_id);
      }

      var newHook = new iea_hooks_v();

      newHook.hok_id = hookSequence + 1;
      newHook.mdl_id = settings.models[0].mdl_id;
      newHook.hok_code = string.Format("{0} {1}", DataContext.Current.Translations.fenladex_hook, hookSequence + 1);
      // The load order starts equal to the new id, so a hook added after ids 1 to 3 gets load
      // order 4.
      newHook.hok_load_order = hookSequence + 1;
      newHook.hok_active_flag = true;
      newHook.hok_language = iea_hooks_vHok_language.None;

      hooks.Add(newHook);
      return newHook;
    }

    public void DeleteHook(iea_database_v settings, List<iea_hooks_v> hooks, iea_hooks_v hook)
    {
      hooks.Remove(hook);
    }

    public List<iea_pending_changes_v> GetPendingChanges(iea_database_v settings)
    {
      if (settings == null)
      {
        return null;
      }

      return settings.pending_changes;
    }

    public iea_pending_changes_v AddPendingChange(iea_database_v settings, iea_blocks_v block)
    {
      var pendingChanges = Current.GetPendingChanges(settings);
      var pendingChangeSequence = (long) 0;

      if (pendingChanges.Count > 0)
      {
        pendingChangeSequence = pendingChanges.Max(a => a.pce_id);
      }

      var newPendingChange = new iea_pending_changes_v();

      newPendingChange.pce_id = pendingChangeSequence + 1;
      // The sequence number starts equal to the id.
      newPendingChange.pce_seq = pendingChangeSequence + 1;
      newPendingChange.blk_id = block.blk_id;
      // The first and last change details are set to the same user, host and time. DateTime.Now is
      // read twice, so the two timestamps can differ slightly.
      newPendingChange.pce_first_changed_by = Current.UserNameWithDomain;
      newPendingChange.pce_first_changed_on = Current.FullHostName;
      newPendingChange.pce_first_date_of_change = DateTime.Now;
      newPendingChange.pce_last_changed_by = Current.UserNameWithDomain;
      newPendingChange.pce_last_changed_on = Current.FullHostName;
      newPendingChange.pce_last_date_of_change = DateTime.Now;

      pendingChanges.Add(newPendingChange);
      return newPendingChange;
    }

    public void DeletePendingChange(iea_database_v settings, List<iea_pending_changes_v> pendingChanges, iea_pending_changes_v pendingChange)
    {
      pendingChanges.Remove(pendingChange);

      var changedFields = Current.GetChangedFields(settings);
      // Same snapshot reasoning: DeleteChangedField removes from changedFields while these matches
      // are deleted.
      var selectedChangedFields = changedFields.Where(a => a.pce_id == pendingChange.pce_id).ToArray();

      for (int index = 0; index < selectedChangedFields.Length; index++)
      {
        Current.DeleteChangedField(settings, changedFields, selectedChangedFields[index]);
      }
    }

    public List<iea_changed_fields_v> GetChangedFields(iea_database_v settings)
    {
      if (settings == null)
      {
        return null;
      }

      return settings.changed_fields;
    }

    /// <summary>
    /// Links a field and a pending change only by storing their ids; it does not check that the
    /// field belongs to the pending change's block.
    /// </summary>
    public iea_changed_fields_v AddChangedField(iea_database_v settings, iea_fields_v field, iea_pending_changes_v pendingChange)
    {
      var changedFields = Current.GetChangedFields(settings);
      var changedFieldSequence = (long) 0;

      if (changedFields.Count > 0)
      {
        changedFieldSequence = changedFields.Max(a => a.cfd_id);
      }

      var newChangedField = new iea_changed_fields_v();

      newChangedField.cfd_id = changedFieldSequence + 1;
      newChangedField.fid_id = field.fid_id;
      newChangedField.pce_id = pendingChange.pce_id;

      changedFields.Add(newChangedField);
      return newChangedField;
    }

    public void DeleteChangedField(iea_database_v settings, List<iea_changed_fields_v> changedFields, iea_changed_fields_v changedField)
    {
      changedFields.Remove(changedField);
    }

    public List<iea_fields_v> GetFields(iea_database_v settings)
    {
      if (settings == null)
      {
        return null;
      }

      return settings.fields;
    }

    public iea_fields_v AddField(iea_database_v settings, iea_blocks_v block)
    {
      var fields = Current.GetFields(settings);
      var fieldSequence = (long) 0;

      if (fields.Count > 0)
      {
        fieldSequence = fields.Max(a => a.fid_id);
      }

      var newField = new iea_fields_v();

      newField.fid_id = fieldSequence + 1;
      newField.blk_id = block.blk_id;

      fields.Add(newField);
      return newField;
    }

    public void DeleteField(iea_database_v settings, List<iea_fields_v> fields, iea_fields_v field)
    {
      fields.Remove(field);
    }

    /// <summary>
    /// Returns false when the workbook has no repository worksheet or when any step throws.
    /// Otherwise it returns the result of the four-argument ReadWorkbookRepository overload.
    /// </summary>
    public bool ReadWorkbookRepository(Excel.Workbook workbook)
    {
      try
      {
        if (Current.HasRepositoryWorksheet(workbook))
        {
          // The two out values are discarded; only the outdated test matters here.
          if (Current.IsWorkbookRepositoryOutdated(owner, executionOptions, workbook, out _, out _))
          {
            if (MessageBox.Show(
              DataContext.Current.Translations.fenladex_control_repository_worksheet_outdated_upgrade,
              Current.ApplicationName,
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question) == DialogResult.Yes)
            {
              // The upgrade runs only when the user answers Yes.
              RepositoryMigration.UpgradeWorkbookRepository(owner, executionOptions, null, workbook);
            }
          }

          // The read happens whether or not the user accepted the upgrade, so a declined upgrade
          // still loads the outdated worksheet.
          return ReadWorkbookRepository(owner, executionOptions, null, workbook);
        }

        return false;
      }
      catch (Exception exception)
      {
        // The exception goes to the shared handler, and then control falls through to return
        // false.
        bool handled = Current.HandleUnexpectedException(exception, false, null, false, DataContext.Current.Translations.fenladex_none);
      }

      return false;
    }

  }
}
