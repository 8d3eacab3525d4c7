using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The handlers of the newer list that its set-up wires and that no file holds (written from their callers and the
  /// members beside them).
  /// </summary>
  public abstract partial class ListBase<T0, T1, T2, EF, R, EI>
  {
    /// <summary>
    /// A row became the active one: the activation handlers hear of its entity, and the previous row's pending cell
    /// edit is committed.
    /// </summary>
    private void AfterRowActivate(object sender, EventArgs e)
    {
      var selectedRow = SelectedRow;

      if (selectedRow != null)
      {
        OnItemActivated(selectedRow);
      }

      UltraGrid.PerformAction(UltraGridAction.EndEditMode);
    }

    /// <summary>
    /// Whether a double click on the row edits its active cell rather than opening the row: the list is editable, the
    /// user may change it and the cell's column takes edits.
    /// </summary>
    private bool ShouldBeInEditCell(T1 row)
    {
      var activeCell = UltraGrid.ActiveCell;

      return row != null
             && EnableEdit
             && activeCell != null
             && activeCell.Column.CellActivation == Activation.AllowEdit
             && UtilityBase.Current.IsUserPrivilegedForChanges(ownerClass, executionOptionsClass, FunctionCode);
    }

    /// <summary>
    /// The user's rights change: the tool strip and the menus, which follow them, are built again at the next activation.
    /// </summary>
    private void UpdateAccessOnUserRight()
    {
      userRightsChanged = true;
    }

    /// <summary>
    /// Follows the connection's state (a language change rebuilds the list after the next log-on) and the user's rights;
    /// both subscriptions end with the control.
    /// </summary>
    private void OnHandleCreatedFollowingTheConnectionState()
    {
      var manager = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

      RegisterEventHandler(() => manager.StatusChange += HandleStatusChange,
                           () => manager.StatusChange -= HandleStatusChange);

      RegisterRefreshOnRights();
    }

    /// <summary>
    /// The tick of the timer that holds an automatic refresh while the mouse is over the list: the refresh that waited
    /// runs once the mouse has left.
    /// </summary>
    private void MouseOverAutomaticRefreshTimerTick(object sender, EventArgs e)
    {
      if (!isMouseOver && needsRefetch)
      {
        mouseOverAutomaticRefreshTimer?.Stop();
        RefreshData();
      }
    }
  }
}
