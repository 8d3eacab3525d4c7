using Infragistics.Win.UltraWinGrid;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using System;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
///   Shared host for the translation-driven information tabs of a glossary term: a caption, a refresh
///   action and a grid, queried with the connection of the hosting form.
/// </summary>
public abstract class GlossaryTermTabBase : AdvancedControl
{
  /// <summary>
  ///   Runs the add action now, and the remove action when the tab is disposed (IEventHandlerHelper of the tabs).
  /// </summary>
  public void RegisterEventHandler(Action add, Action remove = null)
  {
    add?.Invoke();

    if (remove != null)
    {
      Disposed += (sender, e) => remove();
    }
  }

  /// <summary>
  ///   Caption label above the grid.
  /// </summary>
  private readonly Label _caption;

  /// <summary>
  ///   Tool strip holding the refresh action.
  /// </summary>
  private readonly ToolStrip _toolStrip;

  /// <summary>
  ///   The refresh action.
  /// </summary>
  private readonly ToolStripButton _refreshButton;

  /// <summary>
  ///   Lays bands and columns out once per tab instance.
  /// </summary>
  protected abstract void LayOutGrid(InitializeLayoutEventArgs e);

  /// <summary>
  ///   Reads the tab contents from the shared tables.
  /// </summary>
  protected abstract void ReadRows();

  /// <summary>
  ///   Creates a new tab host with its caption, refresh action and grid.
  /// </summary>
  protected GlossaryTermTabBase()
  {
    // Fills the hosting tab page, so the tab needs no size of its own.
    Dock = DockStyle.Fill;

    var grid = new UltraGrid
               {
                 Dock = DockStyle.Fill
               };
    // The local grid is kept alongside the property so the mouse handler below can reach the
    // layout without going through the property.
    Grid = grid;

    // Layout is left to the derived tab, which alone knows the column keys of its line type.
    Grid.InitializeLayout += (toBeContinued, ip) => LayOutGrid(ip);

    // A right click moves the active row to the row under the pointer, so the context menu acts on
    // the row the user clicked rather than on the one active before.
    Grid.MouseDown += (sender, ea) =>
      {
        if(ea.Button != MouseButtons.Right)
        {
          return;
        }

        // Clicks on headers, group rows of other kinds or empty space give no row context and
        // leave the selection as it was.
        var row = grid.DisplayLayout.UIElement.ElementFromPoint(ea.Location)?.GetContext(typeof(UltraGridRow)) as
                    UltraGridRow;

        if(row is         null)
        {
          return;
        }

        Grid.ActiveRow = row;
        row.Selected   = true;
      };

    // Docked to the top after the grid was added as fill; see the order of the Controls.Add calls
    // below.
    _caption
      = new Label
        {
          Dock = DockStyle.Top,
          Height = 22,
          TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
          Padding = new Padding(left: 8,
                                top: 0,
                                right: 0,
                                bottom: 0),
          AutoEllipsis = true,
          AccessibleName = DataContext.Current.Translations.fenladex_glossary_term
        };

    _toolStrip
      = new ToolStrip
        {
          Dock = DockStyle.Top,
          GripStyle = ToolStripGripStyle.Hidden
        };

    _refreshButton = new ToolStripButton(DataContext.Current.Translations.fenladex_refresh,
                                         Properties.Resources.refresh_16);
    _refreshButton.Click += (sender, e) => Refresh();
    _toolStrip.Items.Add(_refreshButton);

    // Docking is resolved in reverse order of addition: the tool strip, added last, takes the top
    // edge first, the caption goes beneath it, and the grid, added first, fills what remains.
    // Changing this order puts the grid under the caption or the tool strip.
    Controls.Add(Grid);
    Controls.Add(_caption);
    Controls.Add(_toolStrip);
  }

  /// <summary>
  ///   The grid of the tab.
  /// </summary>
  protected UltraGrid Grid { get; }

  /// <summary>
  ///   Code of the application the bound term belongs to.
  /// </summary>
  protected string ApplicationCode { get; private set; } = string.Empty;

  /// <summary>
  ///   The bound term.
  /// </summary>
  protected string Term { get; private set; } = string.Empty;

  /// <summary>
  ///   Caption of the tab.
  /// </summary>
  protected string Heading
  {
    get => _caption.Text;
    set => _caption.Text = value;
  }

  /// <summary>
  ///   Binds the tab to a term and reads the rows.
  /// </summary>
  /// <param name="term">The bound term, may be <c>null</c>.</param>
  protected void Fill(FenladexGlossaryTermsVEntity? term)
  {
    // The binding is cleared first, so a term that turns out to be unusable never leaves the
    // previous term's code, heading or rows behind.
    ApplicationCode = string.Empty;
    Term            = string.Empty;
    Heading         = string.Empty;

    // A missing term or application code still calls ReadRows, which empties the grid because Term
    // is now empty. Errors are not caught on this path, unlike Refresh.
    if(term is null || string.IsNullOrEmpty(term.gtm_term) || string.IsNullOrEmpty(term.apn_code))
    {
      ReadRows();
      return;
    }

    ApplicationCode = term.apn_code!;
    Term            = term.gtm_term!;

    // Reads through Refresh so a query failure is reported instead of escaping into the selection
    // handler of the host.
    Refresh();
  }

  /// <summary>
  ///   Reads the tab contents, reporting any failure with the standard error surface.
  /// </summary>
  private void Refresh()
  {
    // Shared by the refresh button and Fill; a failure leaves whatever rows the derived tab had
    // added before the exception.
    try
    {
      ReadRows();
    }
    catch(Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass,
                                                       executionOptionsClass,
                                                       messageId: null,
                                                       exceptionRaised: ex);
    }
  }

  /// <summary>
  ///   Runs one query of the information set against the connection of the hosting form, with the bound
  ///   term as bind variables.
  /// </summary>
  protected ResultSet Read(string sql)
  {
    // Every query receives the same three bind variables, apn_code, term and source_lge_code,
    // whether or not its SQL uses them. The source language is always "en".
    ParameterList parameters = new ParameterList();
    parameters.Add(ownerClass, executionOptionsClass, "apn_code", "string", ApplicationCode, null, false, false);
    parameters.Add(ownerClass, executionOptionsClass, "term", "string", Term, null, false, false);
    parameters.Add(ownerClass, executionOptionsClass, "source_lge_code", "string", "en", null, false, false);

    return DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass)
                      .PassthroughSqlActionTable(ownerClass,
                                                 executionOptionsClass,
                                                 sql,
                                                 parameters,
                                                 null,
                                                 "itgentlw010");
  }

  /// <summary>
  ///   The value as displayable text, empty for <c>null</c>.
  /// </summary>
  protected string TextOf(object? value)
  {
    // Converts through the shared utility and maps a null result to empty text, so grid cells and
    // keys are never null.
    return DataBasicUtility.ConvertToString(ownerClass, executionOptionsClass, value) ?? string.Empty;
  }

  /// <summary>
  ///   Sets caption and width of a column.
  /// </summary>
  protected static void Setup(InitializeLayoutEventArgs e, string key, string caption, int width)
  {
    // Throws if the band has no column with this key, so the key must match a property name of the
    // bound line type.
    UltraGridColumn column = e.Layout.Bands[0].Columns[key];
    column.Header.Caption      = caption;
    column.Width               = width;
    // Cells are read-only; changes are made only through the opened translation tabs.
    column.CellActivation      = Activation.NoEdit;
    column.CellMultiLine       = Infragistics.Win.DefaultableBoolean.True;
  }
}
