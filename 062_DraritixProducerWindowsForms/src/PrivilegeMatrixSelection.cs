using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Draritix.Basics;
using Draritix.Producer.Data;
using Application = System.Windows.Application;
using ContextMenu = System.Windows.Controls.ContextMenu;
using MenuItem = System.Windows.Controls.MenuItem;
using Separator = System.Windows.Controls.Separator;
using ToolBar = System.Windows.Controls.ToolBar;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   Enables selecting in a xam grid using:
///   - single click, a single cell;
///   - single click while multiple cells are selected then that cell and all other selected cells
///     are modified (using the control of shift or alt is not supported anymore);
///   - drag with the left mouse button down, the selected range, or;
///   - contextual menu.
/// </summary>
public sealed class PrivilegeMatrixSelection
{
  private readonly GlobalState                           _owner;
  private readonly ExecutionOptions                      _executionOptions;
  private readonly XamDataGrid                           _dataGrid;
  private readonly bool                                  _allowEdit;
  private          Point                                 _mouseDownPosition;
  private          Cell                                  _mouseDownCell;
  private          Cell[]                                _mouseDownAllCells   = Array.Empty<Cell>();
  private          int                                   _mouseDownTimestamp  = -1;
  private          int                                   _mouseUpTimestamp    = -1;
  private          bool                                  _possiblyHandleMouseUp;
  private          Cell                                  _contextCell;
  private          Cell[]                                _contextSelectedCells = Array.Empty<Cell>();

  /// <summary>
  ///   Initializes a new instance of the <see cref="PrivilegeMatrixSelection"/> class to set the
  ///   behaviors using a new style.
  /// </summary>
  public PrivilegeMatrixSelection(
    GlobalState                               owner,
    ExecutionOptions                          executionOptions,
    XamDataGrid                               dataGrid,
    FieldLayout                               fieldLayout,
    bool                                      allowEdit,
    IReadOnlyList<(PrivilegeLevel, string)>   levels,
    string                                    nextLevelLabel,
    ToolBar                                   toolBar = null
  )
  {
    _owner            = owner;
    _executionOptions = executionOptions;
    _dataGrid         = dataGrid;
    _allowEdit        = allowEdit;

    // Range selection lets a left-button drag select a block of cells, which a later click then
    // updates all at once.
    fieldLayout.Settings.SelectionTypeCell = SelectionType.Range;

    // Catch all selections, because they would otherwise not be triggered by the grid itself.
    _dataGrid.AddHandler(
      UIElement.PreviewMouseLeftButtonDownEvent,
      new MouseButtonEventHandler(HandleMouseDown),
      true
    );
    _dataGrid.AddHandler(
      UIElement.MouseLeftButtonDownEvent,
      new MouseButtonEventHandler(HandleMouseDown),
      true
    );
    _dataGrid.AddHandler(
      UIElement.PreviewMouseLeftButtonUpEvent,
      new MouseButtonEventHandler(HandleMouseUp),
      true
    );
    _dataGrid.AddHandler(
      UIElement.MouseLeftButtonUpEvent,
      new MouseButtonEventHandler(HandleMouseUp),
      true
    );

    if (_allowEdit)
    {
      _dataGrid.AddHandler(
        UIElement.PreviewMouseRightButtonDownEvent,
        new MouseButtonEventHandler(HandleRightMouseDown),
        true
      );
      _dataGrid.ContextMenuOpening += HandleContextMenuOpening;
      _dataGrid.ContextMenu        =  BuildContextMenu(levels, nextLevelLabel);

      if (toolBar != null)
      {
        BuildToolBar(toolBar, levels);
      }
    }
  }

  private void BuildToolBar(ToolBar toolBar, IReadOnlyList<(PrivilegeLevel, string)> levels)
  {
    // Separator first so it sits between the existing buttons and the level buttons.
    toolBar.Items.Add(new Separator());

    // Based on the toolbar button style, with a border, padding and margin so the
    // labels fit tightly.
    Style buttonStyle = new Style(
      typeof(Button),
      toolBar.TryFindResource(ToolBar.ButtonStyleKey) as Style
    );

    // Pull the colors from the host application's live WPF theme (the style setters
    // resolve DynamicResource values, so they re-paint when the theme changes).
    buttonStyle.Setters.Add(new Setter(Control.BackgroundProperty,  new DynamicResourceExtension("Palette_Raised")));
    buttonStyle.Setters.Add(new Setter(Control.ForegroundProperty,  new DynamicResourceExtension("Palette_OnSurface")));
    buttonStyle.Setters.Add(new Setter(Control.BorderBrushProperty, new DynamicResourceExtension("Palette_Border")));
    buttonStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(1)));
    buttonStyle.Setters.Add(new Setter(Control.PaddingProperty,       new Thickness(8, 3, 8, 3)));
    buttonStyle.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(3, 0, 3, 0)));

    foreach (var (levelToSet, label) in levels)
    {
      string toolTip =
        StringifyFormat.FormatSafe(
          DataContext.Current.Translations.fenladex_privilege_set_level_supertip_par1,
          label
        );

      Button levelButton = new Button
      {
        Style      = buttonStyle,
        Content    = label,
        ToolTip    = toolTip
      };

      // Accessibility: the on-screen labels are short; expose the full meaning as help text.
      AutomationProperties.SetName(levelButton,     label);
      AutomationProperties.SetHelpText(levelButton, toolTip);

      // Each button captures its own loop value, so every button sets the level it is labelled
      // with.
      levelButton.Click += (_, _) => SetPrivilegeUsingToolBar(levelToSet);

      toolBar.Items.Add(levelButton);
    }
  }

  private void SetPrivilegeUsingToolBar(PrivilegeLevel newLevel)
  {
    try
    {
      Cell[] selectedCells = GetSelectedCellsEditable();

      // The WPF toolbar takes focus away from the grid, which clears the cell
      // selection; fall back to the active cell when it holds an editable privilege.
      if (selectedCells.Length == 0)
      {
        // The active cell is also checked for a privilege and visibility, because it was not
        // filtered the way the selection was.
        Cell activeCell = _dataGrid.ActiveCell;

        if (activeCell == null
            || !HasPrivilege(activeCell)
            || !IsCellVisible(activeCell))
        {
          return;
        }

        selectedCells = new[] { activeCell };
      }

      SetLevel(selectedCells, newLevel);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        _owner,
        _executionOptions,
        null,
        e
      );
    }
  }

  private ContextMenu BuildContextMenu(
    IReadOnlyList<(PrivilegeLevel, string)>   levels,
    string                                    infoMenuText
  )
  {
    ContextMenu ec = new ContextMenu();

    foreach (var (levelToSet, label) in levels)
    {
      MenuItem privilegeLevelSetMenu = new MenuItem
      {
        Header = label
      };

      privilegeLevelSetMenu.Click += (_, _) => InvokeWithClickedCellIfNotSelected(cells => SetLevel(cells, levelToSet));

      ec.Items.Add(privilegeLevelSetMenu);
    }

    ec.Items.Add(new Separator());

    MenuItem infoMenu = new MenuItem
    {
      Header = infoMenuText
    };

    infoMenu.Click += HandleInformation;

    ec.Items.Add(infoMenu);

    return ec;
  }

  private void HandleRightMouseDown(object sender, MouseButtonEventArgs e)
  {
    try
    {
      _contextCell          = GetCellFromEventSource(e.OriginalSource);
      // Captured on right-button press, before the menu opens, so the menu acts on the cell and
      // selection that were under the pointer at the click.
      _contextSelectedCells = GetSelectedCellsEditable();
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        _owner,
        _executionOptions,
        null,
        ex
      );
    }
  }

  private void HandleContextMenuOpening(object sender, ContextMenuEventArgs e)
  {
    try
    {
      // A keyboard-invoked context menu (Shift+F10 or the context-menu key) reports
      // a negative cursor position. Anchor the selection on the active cell instead.
      if (e.CursorLeft < 0 || e.CursorTop < 0)
      {
        _contextCell          = _dataGrid.ActiveCell;
        _contextSelectedCells = GetSelectedCellsEditable();
      }

      // No editable privileges anywhere in the selection: suppress the menu entirely.
      if (GetContextCells().Length == 0)
      {
        // Marking the event handled stops WPF from showing the menu.
        e.Handled = true;
      }
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        _owner,
        _executionOptions,
        null,
        ex
      );
    }
  }

  private void HandleMouseDown(object sender, MouseButtonEventArgs e)
  {
    try
    {
      // The same handler is attached to both the preview and the bubbling mouse-down events, with
      // handled events included, so one physical press arrives twice with the same timestamp. Only
      // the first arrival records state.
      if (e.Timestamp == _mouseDownTimestamp)
      {
        return;
      }

      _mouseDownTimestamp = e.Timestamp;

      _mouseDownPosition    = e.GetPosition(_dataGrid);

      _mouseDownCell        = GetCellFromEventSource(e.OriginalSource);

      // The selection is captured at press time because the grid may collapse it to the clicked
      // cell before the button is released. The mouse-up handler works from this snapshot, not the
      // live selection.
      _mouseDownAllCells    = GetSelectedCellsEditable();

      _possiblyHandleMouseUp = true;
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        _owner,
        _executionOptions,
        null,
        ex
      );
    }
  }

  private void HandleInformation(object sender, RoutedEventArgs e)
  {
    InvokeWithClickedCellIfNotSelected(DoShowClickedInformation);
  }

  /// <summary>
  ///  Sets the privilege level for a collection of cells.
  /// </summary>
  /// <param name="selectedCells">The cells.</param>
  /// <param name="newLevel">The new level.</param>
  private void SetLevel(Cell[] selectedCells, PrivilegeLevel newLevel)
  {
    foreach (var cell in selectedCells)
    {
      var wrapper = GetWrapper(cell);

      // Cells without a privilege wrapper are skipped silently.
      wrapper?.SetLevel(newLevel);
    }
  }

  private void HandleMouseUp(object sender, MouseButtonEventArgs e)
  {
    try
    {
      // Without edit rights, clicks never change a level. Presses are still recorded, but releases
      // stop here.
      if (!_allowEdit)
      {
        return;
      }

      // Guard for simultaneous calls for down and click [preview and bubbling].
      if (e.Timestamp == _mouseUpTimestamp)
      {
        return;
      }

      var cell = GetCellFromEventSource(e.OriginalSource);

      if (cell == null)
      {
        return;
      }

      // When no press was recorded since the last handled release, the release is ignored.
      if (!_possiblyHandleMouseUp)
      {
        return;
      }

      if (_mouseDownCell != null
          && !AreSameCell(cell, _mouseDownCell))
      {
        return;
      }

      // Movement beyond the system drag threshold on either axis counts as a range drag, not a
      // click. For example, pressing at X=10 and releasing at X=30 is a drag whenever the
      // horizontal threshold is below 20.
      if (Math.Abs(e.GetPosition(_dataGrid).X - _mouseDownPosition.X) > SystemParameters.MinimumHorizontalDragDistance
          || Math.Abs(e.GetPosition(_dataGrid).Y - _mouseDownPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
      {
        return;
      }

      // The timestamp is stored only after all checks pass, so the paired preview or bubbling call
      // with this timestamp applies the level at most once.
      _mouseUpTimestamp = e.Timestamp;

      _possiblyHandleMouseUp = false;

      var selectedCells = _mouseDownAllCells;

      // If multiple cells are selected then make them all equal to the clicked one.
      if (selectedCells.Length > 1
          && Contains(selectedCells, cell))
      {
        // The target level is taken from the clicked cell alone and written to every selected
        // cell. For example, if the clicked cell's next level is B, cells at A and C both become
        // B; they are not each advanced.
        PossiblyHandle(cell, selectedCells);

        // The click may have reduced the grid selection to one cell, so the snapshot is selected
        // again to keep the multi-cell selection in place.
        SelectCells(selectedCells);
      }
      else
      {
        PossiblyHandle(cell, new[] { cell });
      }
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        _owner,
        _executionOptions,
        null,
        ex
      );
    }
  }

  /// <summary>
  ///   Invokes a single menu action using the clicked cell if not already in the selection; otherwise use the selection.
  /// </summary>
  /// <param name="clickedAction">The menu action to perform it with a single cell.</param>
  private void InvokeWithClickedCellIfNotSelected(Action<Cell[]> clickedAction)
  {
    try
    {
      Cell[] editableCells = GetContextCells();

      if (editableCells.Length == 0)
      {
        return;
      }

      clickedAction(editableCells);

      SelectCells(editableCells);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        _owner,
        _executionOptions,
        null,
        e
      );
    }
  }

  /// <summary>
  ///   Gets the current cells for the clicked visible cell showed a context menu for.
  /// </summary>
  private Cell[] GetContextCells()
  {
    var clicked = _contextCell;

    if (clicked == null
        || !HasPrivilege(clicked))
    {
      // An empty result means no editable target, so callers do nothing.
      return Array.Empty<Cell>();
    }

    var selectedCells = _contextSelectedCells;

    // If multiple cells are selected then apply the change to all of them.
    if (selectedCells.Length > 1
        && Contains(selectedCells, clicked))
    {
      return selectedCells;
    }

    return new[] { clicked };
  }

  /// <summary>
  ///   If clicked upon an allowed cell, then sets the next level of that cell on all selected cells.
  /// </summary>
  /// <param name="clicked">The clicked cell.</param>
  /// <param name="allSelectedCells">The cells to set the level for.</param>
  private void PossiblyHandle(Cell clicked, Cell[] allSelectedCells)
  {
    var wrapper = GetWrapper(clicked);

    if (wrapper == null)
    {
      return;
    }

    SetLevel(allSelectedCells, wrapper.NextLevel);
  }

  /// <summary>
  /// Select all cells.
  /// </summary>
  /// <param name="cells">The cells.</param>
  private void SelectCells(Cell[] cells)
  {
    // Replace the grid's cell selection by the collected cells.
    _dataGrid.Dispatcher.BeginInvoke(
      new Action(
        () =>
        {
          try
          {
            _dataGrid.SelectedItems.Cells.Clear();
            _dataGrid.SelectedItems.Cells.AddRange(cells);
          }
          catch (Exception e)
          {
            ApplicationErrorHelper.HandleUnexpectedException(
              _owner,
              _executionOptions,
              null,
              e
            );
          }
        }
      )
    );
  }

  /// <summary>
  ///   gets the editable cells in the selection
  /// </summary>
  private Cell[] GetSelectedCellsEditable()
  {
    List<Cell> ec = new List<Cell>();

    var cells = _dataGrid.SelectedItems.Cells;

    foreach (var cell in cells)
    {
      // Hidden records or fields are left out so that changes never reach cells the user cannot
      // see.
      if (HasPrivilege(cell)
          && IsCellVisible(cell))
      {
        ec.Add(cell);
      }
    }

    return ec.ToArray();
  }

  /// <summary>
  ///   Determines whether both the record and the field of the cell are visible in the grid.
  /// </summary>
  private static bool IsCellVisible(Cell cell)
  {
    return cell.Record is
           {
             Visibility: Visibility.Visible
           }

           && cell.Field is
           {
             Visibility: Visibility.Visible
           };
  }

  private Cell GetCellFromEventSource(object originalSource)
  {
    if (originalSource is not DependencyObject d)
    {
      // Sources outside the visual tree, such as a text run, yield no cell.
      return null;
    }

    var cell = Infragistics.Windows.Utilities.GetAncestorFromType(
      d,
      typeof(CellValuePresenter),
      true
    ) as CellValuePresenter;

    if (cell is
        {
          Record: not null,
          Field : not null
        })
    {
      // Maps the presenter back to the grid's Cell for its record and field, which is what
      // selection and comparison use.
      return cell.Record.Cells[cell.Field];
    }

    return null;
  }

  private bool HasPrivilege(Cell cell)
  {
    return GetWrapper(cell) != null;
  }

  private IPrivilegeWrapper GetWrapper(Cell cell)
  {
    if (cell == null)
    {
      return null;
    }

    // Prefer the value the cell exposes, and fall back to reading the record's value for the
    // field.
    if (cell.Value is IPrivilegeWrapper wrapper)
    {
      return wrapper;
    }

    if (cell.Record == null
        || cell.Field == null)
    {
      return null;
    }

    return cell.Record.GetCellValue(cell.Field) as IPrivilegeWrapper;
  }

  /// <summary>
  ///   Determines whether both cells are the same.
  /// </summary>
  private bool AreSameCell(Cell cell1, Cell cell2)
  {
    if (cell1 == null || cell2 == null)
    {
      return false;
    }

    // When both cells hold a privilege, they count as the same if they hold the same wrapper
    // reference. Otherwise the Cell references themselves are compared.
    var credentialLevel1 = GetWrapper(cell1);

    if (credentialLevel1 != null)
    {
      return credentialLevel1 == GetWrapper(cell2);
    }

    return cell1 == cell2;
  }

  /// <summary>
  ///   Determines whether the set of cells contain a given cell.
  /// </summary>
  private bool Contains(Cell[] cells, Cell cellToSearch)
  {
    return cells.Any(cell => AreSameCell(cell, cellToSearch));
  }

  private void DoShowClickedInformation(Cell[] cells)
  {
    PossiblyHandle(_contextCell, cells);
  }
}
