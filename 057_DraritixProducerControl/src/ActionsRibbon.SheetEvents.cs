/*
 * Keeps the add-in's ribbon in step with Excel sheet events. Selection changes and sheet
 * activation pass the current range to SetBlockInformation, which works out the block, row and
 * field under the selection and updates labels and button states. Cell edits are sent to change
 * detection, after which the workbook settings are reloaded. Each handler does nothing while the
 * system reports it is working, and reports exceptions through the unexpected-exception handler
 * instead of letting them reach Excel. SetBlockInformation keeps the previous block, field and row
 * id in fields and raises SelectedBlockChanged, SelectedFieldChanged or SelectedRowChanged through
 * the hook mediator when they differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Interop.Excel;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Microsoft.Vbe.Interop;
using Microsoft.VisualStudio.Tools.Applications;
using Application = Microsoft.Office.Interop.Excel.Application;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace Draritix.Producer.Control;


/// <summary>
/// Action ribbon.
/// </summary>
public partial class ActionsRibbon
{
  private void Application_SheetSelectionChange(dynamic? worksheet, Excel.Range? target)
  {
    try
    {
      // Events that arrive while a system operation is in progress are ignored, so the ribbon is
      // not refreshed in the middle of that work.
      if (!Utility.Current.IsSystemCurrentlyWorking)
      {
        // The sheet arrives untyped; anything that is not a Worksheet is ignored.
        if (worksheet is Worksheet worksheetProperly)
        {
          Excel.Workbook? targetWorkbook = worksheetProperly.Parent;

          DraritixTrace.WriteLine(owner, executionOptions, $"Event: selection change in work sheet '{worksheetProperly.Name}'.", "itgencrn040");

          // Only workbooks recognised as a control model get block information; for other
          // workbooks the ribbon is left as it was.
          if (Utility.Current.IsDraritixControlModel(owner, executionOptions, targetWorkbook))
          {
            SetBlockInformation(owner, executionOptions,
              worksheetProperly, target);
          }
        }
      }
    }
    catch (Exception exception)
    {
      // The error is reported and not rethrown, so the event handler always returns normally to
      // Excel.
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
    }
  }

  private void Application_SheetActivate(
    dynamic? worksheet)
  {
    try
    {
      if (!Utility.Current.IsSystemCurrentlyWorking)
      {
        if (worksheet is not Worksheet worksheetProperly)
          return;

        Excel.Workbook? targetWorkbook = worksheetProperly.Parent;

        DraritixTrace.WriteLine(owner, executionOptions, $"Event: activate sheet '{worksheetProperly.Name}'.", "itgencrn041");

        if (Utility.Current.IsDraritixControlModel(owner, executionOptions, targetWorkbook))
        {
          // Activation supplies no range, so the application's current selection is read instead.
          // A selection that is not a Range becomes null, and SetBlockInformation then treats it
          // as having no block.
          var selection = (targetWorkbook?.Application.Selection) as Excel.Range;

          SetBlockInformation(owner, executionOptions,
            worksheetProperly, selection);
        }
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
    }
  }

  private void Application_SheetChange(
    dynamic? worksheet,
    Excel.Range target)
  {
    // Set only once this call has claimed the change; the finally block restores screen updating
    // and clears ignoreSheetChangeEvent only in that case. A nested call that found the flag
    // already set therefore never clears a flag it did not set.
    bool screenUpdatingSuppressed = false;

    try
    {
      if (!Utility.Current.IsSystemCurrentlyWorking)
      {
        // Work is done only when this handler is not already running, the workbook has a model,
        // the cache is not in edit mode and some block is changeable; otherwise the change is just
        // traced.
        if (!ignoreSheetChangeEvent
            && WorkbookHasModel
             && !modelCache.EditMode
             && modelCache.HasChangeableBlock
           )
        {
          if (worksheet is Worksheet worksheetProperly)
          {

            DraritixTrace.WriteLine(owner, executionOptions, $"Event: change sheet '{worksheetProperly.Name}'.", "itgencrn042");

            Excel.Workbook? targetWorkbook = worksheetProperly.Parent;

            if (targetWorkbook != null)
            {
              using SystemWorkingContext systemWorkingContext = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, targetWorkbook);

              // Any sheet change event raised while the change is processed sees this flag and
              // falls into the "no action" branch instead of re-entering.
              ignoreSheetChangeEvent = true;
              // From here on, the finally block turns screen updating back on and releases the
              // flag, even if DetermineChange throws.
              screenUpdatingSuppressed = true;

              // Captured before processing so the user's selection can be restored with Select
              // afterwards.
              var selection = (Globals.ThisAddIn.Application.Selection) as Excel.Range;

              // The target is the data. We need to determine the survey block and row for the target.
              Utility.Current.DetermineChange(owner, executionOptions, systemWorkingContext, target);

              // The model and edit-mode conditions are tested again after DetermineChange.
              // Settings are reloaded and the selection restored only if they still hold.
              if (WorkbookHasModel && !modelCache.EditMode)
              {
                LoadWorkbookSettings(owner, executionOptions, targetWorkbook);

                // When the selection was not a Range, nothing is reselected.
                selection?.Select();
              }
            }
          }
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Sheet change requires no action.", "itgencrn043");
        }
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
    }
    finally
    {
      if (screenUpdatingSuppressed)
      {
        Globals.ThisAddIn.Application.ScreenUpdating = true;
        ignoreSheetChangeEvent = false;
      }
    }
  }

  /// <inheritdoc />
  public void SetBlockInformation(GlobalState owner, ExecutionOptions executionOptions, Excel.Worksheet? worksheet, Excel.Range? selection)
  {
    // Every ribbon update runs inside this try, so a failure part way through is reported and the
    // controls not yet reached keep their previous state.
    try
    {
      // A null sheet gives a null workbook, which sends control to the final else that clears all
      // selection state.
      Excel.Workbook? targetWorkbook = worksheet?.Parent;

      // The building-block menu's visibility depends only on the privilege, while its enabled
      // state depends on loaded model settings, so the menu can be visible but disabled.
      OfficeUtility.SetRibbonMenuVisibility(owner, executionOptions,
          BuildingBlockMenu,
          Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_building_blocks")
        );

      OfficeUtility.SetRibbonMenuEnabled(owner, executionOptions,
        BuildingBlockMenu,
        modelCache?.Settings != null);


      if (targetWorkbook != null
        &&
          worksheet != null
           &&
          WorkbookHasModel
           &&
          modelCache?.Settings != null)
      {
        // The previous block, field and row id are kept so that each hook event is raised only
        // when its value actually changes.
        iea_blocks_v? oldSelectedBlock = selectedBlock;

        string?oldSelectionBlockCode = oldSelectedBlock?.blk_code;

        if (selection != null)
        {
          // A null selection always means no block.
          selectedBlock = Utility.Current.GetBlockFromExcelRange(
            owner, executionOptions, modelCache, selection);
        }
        else
        {
          selectedBlock = null;
        }

        string? newSelectionBlockCode = selectedBlock?.blk_code;

        // The block event is raised straight away. The field and row events wait until
        // TryGetRowMetadata has written selectedField and selectedRowEntityId through its out
        // parameters.
        if (selectedBlock != oldSelectedBlock)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Inform add-ins of change in selection from block '{oldSelectionBlockCode}' to '{newSelectionBlockCode}'.", "itgencrn044");

          HookMediator.Current.RaiseEvent(owner, executionOptions, targetWorkbook, "SelectedBlockChanged");
        }

        iea_fields_v? oldSelectedField = selectedField;

        string? oldSelectedRowEntityId = selectedRowEntityId;

        if (selectedBlock != null)
        {
          OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
            blockLabelLabel, ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, selectedBlock.blk_label_plural));
          OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
            blockLabelLabel, true);

          OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
            blockCodeLabel, selectedBlock.blk_code);
          OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
            blockCodeLabel, true);

          // The access label reads editable or read only from the block's update flag alone.
          OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
            blockAccessControlLabel,
            selectedBlock.blk_allow_update_flag
          ? Data.DataContext.Current.Translations.fenladex_editable
          : Data.DataContext.Current.Translations.fenladex_read_only
            );
          OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
            blockAccessControlLabel, true);

          // Called after the labels are set, so the group's visibility reflects their new state.
          OfficeUtility.MaintainVisibilityRibbonGroup(owner, executionOptions,                                         
            blockInformationGroup);

          if (Utility.Current.TryGetRowMetadata(owner, executionOptions,
            targetWorkbook,
            modelCache,
            selectedBlock,
            selection,
            out selectedRowEntityId, out var unlinkedRowIndex, out var pendingChangeId,
            out selectedField, out var pendingChangeColumnIndex)
            )
          {
            iea_pending_changes_v? pendingChange = null;

            // The pending change is looked up by matching pce_id in the repository's list; with no
            // match, FirstOrDefault leaves it null and no operation text is added.
            if (pendingChangeId != null && modelCache != null)
            {
              List<iea_pending_changes_v>?pendingChanges = ModelRepository.GetPendingChanges(
                owner, executionOptions, modelCache.Settings
              );

              pendingChange =
                pendingChanges?
                  .Where(n => n.pce_id == pendingChangeId)
                  .FirstOrDefault();
            }

            // Adding, removing and choosing a value all need a field under the selection, the
            // relevant block flag or list source, and the user privilege.
            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              addRowButton,
              selectedField != null
                && selectedBlock.blk_allow_insert_flag
                && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_add_row"));

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              removeRowButton,
              selectedField != null
                && selectedBlock.blk_allow_delete_flag
                && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_remove_row"));

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              chooseFieldValueButton,
              selectedField != null
              && !string.IsNullOrEmpty(selectedField.fid_list_source)
                && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_choose_field_value"));

            string? rowUniqueId;

            // For entity id 123 this gives the id label, the colon separator, a space and 123. An
            // empty id gives an empty string.
            if (!string.IsNullOrEmpty(selectedRowEntityId))
            {
              rowUniqueId = $"{Data.DataContext.Current.Translations.fenladex_id}{Data.DataContext.Current.Translations.fenladex_colon_as_separator} {selectedRowEntityId}";
            }
            else
            {
              rowUniqueId = string.Empty;
            }

            string? operation = null;

            // Only INSERT and UPDATE actions produce operation text; any other action leaves
            // operation null.
            if (pendingChange != null)
            {
              if(pendingChange.pce_action == iea_pending_changes_vPce_action.INSERT)
              {
                operation = Data.DataContext.Current.Translations.fenladex_insert_sc;
              }
              else if(pendingChange.pce_action == iea_pending_changes_vPce_action.UPDATE)
              {
                operation = Data.DataContext.Current.Translations.fenladex_update_sc;
              }
            }

            // Example: id text plus a pending INSERT gives the id text, a space, then the insert
            // text; with no id only the operation text remains.
            if (!string.IsNullOrEmpty(operation)) 
            {
              if (!string.IsNullOrEmpty(rowUniqueId))
              {
                rowUniqueId += " ";
              }

              rowUniqueId += operation;
            }

            OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
              rowUniqueIdLabel, rowUniqueId);
            // The label is hidden when there is neither an id nor an operation.
            OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
              rowUniqueIdLabel, !string.IsNullOrEmpty(rowUniqueId));

            string? fieldNameToPresent, fieldLabelToPresent;

            // A field with a singular label shows its translated label with the field name beneath
            // it. A field without one shows its name as the label and hides the name label.
            if (selectedField == null)
            {
              fieldLabelToPresent = string.Empty;
              fieldNameToPresent = string.Empty;
            }
            else if (!string.IsNullOrEmpty(selectedField.fid_label_singular))
            {
              fieldLabelToPresent = ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(owner, executionOptions, selectedField.fid_label_singular);

              fieldNameToPresent = selectedField.fid_name;
            }
            else
            {
              fieldLabelToPresent = selectedField.fid_name;

              fieldNameToPresent = string.Empty;
            }

            // Truncation applies only to the displayed text; visibility is tested on the full
            // value.
            OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
              fieldLabel, fieldLabelToPresent?.CutOutWithEllipsis(45));
            OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
              fieldLabel, !string.IsNullOrEmpty(fieldLabelToPresent));

            OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
              fieldName, fieldNameToPresent?.CutOutWithEllipsis(45));
            OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
              fieldName, !string.IsNullOrEmpty(fieldNameToPresent));

            OfficeUtility.MaintainVisibilityRibbonGroup(owner, executionOptions,                                                           
              rowInformationGroup);

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              markRowAsNewButton,
              selectedField != null
                && selectedBlock.blk_allow_insert_flag
                && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_mark_row_as_new"));

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              markRowAsUpdatedButton,
              selectedField != null
                && selectedBlock.blk_allow_update_flag
                && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_mark_row_as_updated"));
          }
          else
          {
            // Without row metadata, adding a row still depends only on the block's insert flag and
            // the privilege, because no field is needed. Removing and marking rows are disabled
            // and the row group is emptied.
            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              addRowButton,
              selectedBlock.blk_allow_insert_flag
                  && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_add_row"));

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              removeRowButton, false);

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              chooseFieldValueButton,
              selectedField != null
                && !string.IsNullOrEmpty(selectedField.fid_list_source)
                && Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_choose_field_value"));

            EmptyRowInformationGroup();

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              markRowAsNewButton, false);

            OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
              markRowAsUpdatedButton, false);
          }
        }
        else
        {
          // With no workbook, sheet, model or settings, every row action is disabled and both
          // information groups are emptied.
          OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
            addRowButton, false);

          OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
            removeRowButton, false);

          OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
            chooseFieldValueButton, false);

          EmptyBlockInformationGroup();

          EmptyRowInformationGroup();

          OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
            markRowAsUpdatedButton, false);

          OfficeUtility.SetRibbonButtonEnabled(owner, executionOptions,
            markRowAsNewButton, false);
        }

        // Pending changes are fetched again here so the button reflects the current count
        // whichever branch ran above.
        List<iea_pending_changes_v>? pendingChanges2 = ModelRepository.GetPendingChanges(
          owner, executionOptions, modelCache.Settings);

        // The full icon is used whenever at least one pending change exists.
        OfficeUtility.SetRibbonButtonImage(owner, executionOptions,
          pendingChangesButton,
          (pendingChanges2?.Count ?? 0) > 0 ? Resources.pending_change_full_32 : Resources.pending_change_32);

        // Outside edit mode the label includes the count, e.g. 3 pending changes gives
        // RecordCountText formatted with the label and 3; in edit mode the count is left out.
        OfficeUtility.SetRibbonButtonLabel(owner, executionOptions,
          pendingChangesButton,
          modelCache.EditMode
          ?
            Data.DataContext.Current.Translations.fenladex_pending_changes
          :
            StringifyFormat.FormatSafe(Draritix.Producer.Control.Properties.Resources.RecordCountText,
              Data.DataContext.Current.Translations.fenladex_pending_changes, pendingChanges2?.Count??0)
          );

        if (selectedField != oldSelectedField)
        {
          HookMediator.Current.RaiseEvent(owner, executionOptions, targetWorkbook, "SelectedFieldChanged");
        }

        // string.Equals treats two nulls as equal, so moving between rows without an id raises no
        // event.
        if (!string.Equals(selectedRowEntityId, oldSelectedRowEntityId))
        {
          HookMediator.Current.RaiseEvent(owner, executionOptions, targetWorkbook, "SelectedRowChanged");
        }
      }
      else
      {
        // In this fallback all three values are cleared and all three events are raised every
        // time, even if the values were already null. The workbook passed on may itself be null.
        selectedField = null;
        HookMediator.Current.RaiseEvent(owner, executionOptions, targetWorkbook, "SelectedFieldChanged");

        selectedBlock = null;
        HookMediator.Current.RaiseEvent(owner, executionOptions, targetWorkbook, "SelectedBlockChanged");

        selectedRowEntityId = null;
        HookMediator.Current.RaiseEvent(owner, executionOptions, targetWorkbook, "SelectedRowChanged");
      }
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false);
    }
  }

  private void EmptyBlockInformationGroup()
  {
    // Each label is cleared and hidden only if it exists; the group's visibility is then
    // recomputed from the labels.
    if (blockLabelLabel != null)
    {
      OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
        blockLabelLabel, string.Empty);
      OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
        blockLabelLabel, false);
    }

    if (blockCodeLabel != null)
    {
      OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
        blockCodeLabel, string.Empty);
      OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
        blockCodeLabel, false);
    }

    if (blockAccessControlLabel != null)
    {
      OfficeUtility.SetRibbonLabelLabel(owner, executionOptions,
        blockAccessControlLabel, string.Empty);
      OfficeUtility.SetRibbonLabelVisibility(owner, executionOptions,
        blockAccessControlLabel, false);
    }

    OfficeUtility.MaintainVisibilityRibbonGroup(owner, executionOptions,                               
      blockInformationGroup);

  }

}
