/*
 * Shows pending change records in a grid inside a document that the document manager can activate
 * and deactivate. SetDataSource stores the settings and the record list, then
 * InternalResetInterface rebuilds the block lookup, binds the records and configures the grid with
 * the shared static column definitions. Two static display converters turn a block id into its
 * block code and an action into translated text, reaching per-instance data through the grid's
 * parent control. Activating a row raises PendingChangeSelected. Initialize has to run before
 * Activate or Deactivate, since both use the manager and tool strip it stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control;

public partial class PendingChangeList : AdvancedControl, IDocument
{
  /// <summary>
  /// Built once by the static constructor and shared by every instance; each reset passes it to
  /// Configure.
  /// </summary>
  private static readonly DisplayColumnDefinitionCollection DisplayColumnDefinitions = null;

  #region Delegates and events


  /// <summary>
  /// Carries the newly active record; it is not raised when no row is active or no handler is
  /// attached.
  /// </summary>
  public event PendingChangeSelectedEventHandler PendingChangeSelected;

  #endregion

  /// <summary>
  /// The two display converters below are static lambdas, so they reach instance state such as
  /// _blocks through the list that owns the grid.
  /// </summary>
  static PendingChangeList()
  {
    GlobalState globalState = GlobalState.ForConstructor(nameof(PendingChangeList));
    // Every column definition below is added with this state and these options.
    ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(globalState, null, null, false, ".cctor");

    DisplayColumnDefinitions =
      new DisplayColumnDefinitionCollection();

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_seq", "{res:fenladex_number}", null, 100);

    // EditorToOwner hands the value back unchanged, so the stored blk_id stays the raw id.
    // EditorToDisplay shows the blk_code of the block stored under that id, so a row with blk_id 7
    // shows the code of the block keyed 7. An id that is missing from _blocks makes the indexer
    // throw, and the catch block reports it.
    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "blk_id", "{res:fenladex_block}", null, 150,
      ColumnOptions.None, null, null, true, true, true,
      (sender, e) =>
      {
        try
        {
          // The context is the grid cell, and ListObject is the bound record; the as-cast gives
          // null for any other object type.
          iea_pending_changes_v row = (e.Context as UltraGridCell).Row.ListObject as iea_pending_changes_v;

          if (row != null)
          {
            switch (e.Direction)
            {
              case Infragistics.Win.ConversionDirection.EditorToOwner:
                e.Handled = true;
                return e.Value;

              case Infragistics.Win.ConversionDirection.EditorToDisplay:
                e.Handled = true;
                return GetOwnerList(e.Context as UltraGridCell)._blocks[row.blk_id].blk_code;

              // Any other direction is left unhandled and returns null.
              default:
                e.Handled = false;
                return null;
            }
          }
          else
          {
            e.Handled = false;
            return null;
          }
        }
        catch (Exception ex)
        {
          // After the error is reported, control falls through to the unhandled null return below.
          ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, ex);
        }

        e.Handled = false;
        return null;
      });

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_pk_value", "{res:fenladex_primary_key}", null, 150);

    // Shows the action enum as translated text, such as fenladex_insert for INSERT.
    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_action", "{res:fenladex_action}", null, 100,
      ColumnOptions.None, null, null, true, true, true,
      (sender, e) =>
      {
        try
        {
          // The context is the grid cell, and ListObject is the bound record; the as-cast gives
          // null for any other object type.
          iea_pending_changes_v row = (e.Context as UltraGridCell).Row.ListObject as iea_pending_changes_v;

          if (row != null)
          {
            switch (e.Direction)
            {
              case Infragistics.Win.ConversionDirection.EditorToOwner:
                e.Handled = true;
                return e.Value;

              case Infragistics.Win.ConversionDirection.EditorToDisplay:
                e.Handled = true;
                switch (row.pce_action)
                {
                  case iea_pending_changes_vPce_action.INSERT:
                    return DataContext.Current.Translations.fenladex_insert;

                  case iea_pending_changes_vPce_action.UPDATE:
                    return DataContext.Current.Translations.fenladex_update;

                  case iea_pending_changes_vPce_action.DELETE:
                    return DataContext.Current.Translations.fenladex_delete;

                  // An action outside INSERT, UPDATE and DELETE gets no text and is marked
                  // unhandled.
                  default:
                    e.Handled = false;
                    return null;
                }

              default:
                e.Handled = false;
                return null;
            }
          }
          else
          {
            e.Handled = false;
            return null;
          }
        }
        catch (Exception ex)
        {
          ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, ex);
        }

        e.Handled = false;
        return null;
      });

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_first_date_of_change", "{res:fenladex_date_of_first_change}", null, 150);

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_first_changed_by", "{res:fenladex_first_changed_by}", null, 150);

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_first_changed_on", "{res:fenladex_first_changed_on}", null, 150);

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_last_date_of_change", "{res:fenladex_date_of_last_change}", null, 150);

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_last_changed_by", "{res:fenladex_last_changed_by}", null, 150);

    DisplayColumnDefinitions.Add(
      globalState, executionOptions, null, "pce_last_changed_on", "{res:fenladex_last_changed_on}", null, 150);
  }

  public PendingChangeList()
  {
    try
    {
      InitializeComponent();
    }
    catch (Exception ex)
    {
      // There is no caller state yet, so the class-level owner and options are used for reporting.
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }

  private IDocumentManager _documentManager;
  private ToolStrip _toolStrip;
  private iea_database_v _settings;
  private List<iea_pending_changes_v> _pendingChanges;
  /// <summary>
  /// Holds the blocks of this list's data source. The static converters reach it through the
  /// list that owns the grid.
  /// </summary>
  private Dictionary<long, iea_blocks_v> _blocks;

  /// <summary>
  /// The designer adds ultraGrid1 straight to this control's Controls, so the grid's Parent is the
  /// list. The cast would fail if the grid were hosted anywhere else.
  /// </summary>
  private static PendingChangeList GetOwnerList(UltraGridCell cell)
  {
    return (PendingChangeList)cell.Row.Band.Layout.Grid.Parent;
  }

  /// <summary>
  /// Both values only take effect through the reset, which rebuilds the block lookup and rebinds
  /// the grid.
  /// </summary>
  public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v settings, List<iea_pending_changes_v> pendingChanges)
  {
    try
    {
      _settings = settings;
      _pendingChanges = pendingChanges;

      InternalResetInterface(owner, executionOptions);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  private void InternalResetInterface(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      // A fresh dictionary on each reset keeps blocks from earlier settings from lingering.
      _blocks = new Dictionary<long, iea_blocks_v>();

      foreach (iea_blocks_v block in ModelRepository.GetBlocks(owner, executionOptions, _settings))
      {
        // Keyed by blk_id, the key the block converter looks up.
        _blocks.AddSafe(owner, executionOptions, block.blk_id, block);
      }

      // The blocks are filled before binding, so rows shown from the new list can resolve their
      // block ids.
      iea_pending_changes_vBindingSource.DataSource = _pendingChanges;

      // _toolStrip holds whatever Initialize created, and is null if Initialize has not run yet.
      ultraGrid1.Configure(owner, executionOptions, this, DisplayColumnDefinitions, _toolStrip, false, true);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
    }
  }

  public iea_pending_changes_v SelectedPendingChange
  { 
    get
    {
      // Null when no row is active; otherwise the bound object is cast directly to the record
      // type.
      if (ultraGrid1.ActiveRow != null)
      {
        return (iea_pending_changes_v)ultraGrid1.ActiveRow.ListObject;
      }
      else
      {
        return null;
      }
    }
  }

  private void ultraGrid1_AfterRowActivate(object sender, EventArgs e)
  {
    try
    {
      // Both checks are needed: a row that is deactivated without a new one gives a null record,
      // and a null event has no subscribers.
      if (SelectedPendingChange != null && PendingChangeSelected != null)
      {
        PendingChangeSelected(this, new PendingChangeSelectedEventArgs(SelectedPendingChange));
      }
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }

  public void Activate()
  {
    try
    {
      // Docks the tool strip created in Initialize while this document is active.
      _documentManager.DefaultToolStripPanel.Controls.Add(_toolStrip);
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }

  public bool Deactivate()
  {
    try
    {
      // Returns true once the strip is removed, and false only if the removal throws.
      _documentManager.DefaultToolStripPanel.Controls.Remove(_toolStrip);

      return true;
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }

    return false;
  }

  public void Initialize(IDocumentManager documentManager)
  {
    try
    {
      _documentManager = documentManager;

      // A new strip is built on each call, holding a single label with the translated
      // pending-changes title.
      _toolStrip = new ToolStrip();

      _toolStrip.Items.Add(new ToolStripLabel(DataContext.Current.Translations.fenladex_pending_changes));
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
    }
  }
}
