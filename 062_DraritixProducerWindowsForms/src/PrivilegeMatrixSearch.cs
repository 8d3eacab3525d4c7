/*
 * Filters an already loaded privilege grid in place by setting the Visibility of its non-header
 * columns and of its rows. Typing in the search box restarts a 200 ms dispatcher timer, so Apply
 * runs once typing pauses. The two switch-style check boxes added to the toolbar rerun Apply at
 * once. Apply narrows columns by their label and rows by one text cell. Then, for each switch that
 * is on, it collapses the columns or rows that show no grant among what remains. Every event
 * handler hands exceptions to the application's error helper instead of letting them escape the UI
 * event.
 */
using Infragistics.Windows.DataPresenter;
using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Privilege;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace Draritix.Producer.Windows.Forms;

using Record = Infragistics.Windows.DataPresenter.Record; // the grid's row: Draritix.Producer.Record is a namespace

/// <summary>
/// Search toolbar for a privilege matrix. Filters columns and rows (grant records) over the
/// already loaded matrix on the column labels and the row text, case insensitive, with optional
/// hiding of columns and rows without any grant.
/// </summary>
public sealed class PrivilegeMatrixSearch
{
   private readonly GlobalState _owner;
   private readonly ExecutionOptions _executionOptions;
   private readonly XamDataGrid _dataGrid;
   private readonly FieldLayout _fieldLayout;
   private readonly TextBox _searchTextBox;
   private readonly CheckBox _hideEmptyColumnsCheckBox;
   private readonly CheckBox _hideEmptyRowsCheckBox;
   /// <summary>
   /// Ordinal set of column names that Apply never filters or hides. It is copied from the
   /// constructor argument, so later changes to that list have no effect here.
   /// </summary>
   private readonly HashSet<string> _headerFieldNames;
   /// <summary>
   /// Name of the column whose cell text is matched against rows. If no column has this name, no
   /// row ever matches a search.
   /// </summary>
   private readonly string _rowTextFieldName;
   /// <summary>
   /// Debounce timer: each keystroke restarts it, and its first tick stops it and runs Apply. The
   /// result is one search per pause in typing.
   /// </summary>
   private readonly DispatcherTimer _searchDelayTimer;

   /// <summary>
   /// Wires up the search box and adds a separator plus two toggles to the toolbar. No column or
   /// row visibility is changed until the first Apply.
   /// </summary>
   public PrivilegeMatrixSearch (GlobalState owner,
                                 ExecutionOptions executionOptions,
                                 XamDataGrid dataGrid,
                                 FieldLayout fieldLayout,
                                 TextBox searchTextBox,
                                 ToolBar toolBar,
                                 IReadOnlyList<string> headerFieldNames,
                                 string rowTextFieldName)
   {
      _owner             = owner;
      _executionOptions  = executionOptions;
      _dataGrid          = dataGrid;
      _fieldLayout       = fieldLayout;
      _searchTextBox     = searchTextBox;
      _headerFieldNames  = new HashSet<string> (headerFieldNames, StringComparer.Ordinal);
      _rowTextFieldName  = rowTextFieldName;

      // Background priority on the grid's dispatcher runs ticks on the UI thread after work of
      // higher priority, such as input and rendering.
      _searchDelayTimer = new DispatcherTimer (DispatcherPriority.Background,
                                               dataGrid.Dispatcher)
       {
          Interval = TimeSpan.FromMilliseconds (200)
       };

      _searchDelayTimer.Tick += SearchDelayTimerOnTick;
      _searchTextBox.TextChanged += SearchTextBoxOnTextChanged;
      _searchTextBox.PreviewKeyDown += SearchTextBoxOnPreviewKeyDown;

      toolBar.Items.Add (new Separator ());

      _hideEmptyColumnsCheckBox = CreateToggle (toolBar,
                                                DataContext.Current.Translations.fenladex_privilege_hide_empty_columns,
                                                DataContext.Current.Translations.fenladex_privilege_hide_empty_columns_supertip);
      _hideEmptyRowsCheckBox    = CreateToggle (toolBar,
                                                DataContext.Current.Translations.fenladex_privilege_hide_empty_rows,
                                                DataContext.Current.Translations.fenladex_privilege_hide_empty_rows_supertip);
   }

   /// <summary>
   /// Builds a switch-styled check box and appends it to the toolbar. Checked and Unchecked share
   /// one handler, so either change reruns the search.
   /// </summary>
   private CheckBox CreateToggle (ToolBar  toolBar,
                                  string   title,
                                  string   tooltip)
   {
      CheckBox toggle = new ()
      {
         Content = title,
         ToolTip = tooltip,
         VerticalAlignment = VerticalAlignment.Center,
         Margin = new Thickness (6, 0, 6, 0),

         Template   = CreateSwitchTemplate ()
      };

      // A resource reference rather than a fixed brush, so the text color follows the palette
      // entry if that resource is replaced at run time.
      toggle.SetResourceReference (Control.ForegroundProperty, "Palette_OnSurface");

       toggle.Checked   += HandleToggleChanged;
       toggle.Unchecked += HandleToggleChanged;

      toolBar.Items.Add (toggle);

      return toggle;
   }

   private void HandleToggleChanged (object sender, RoutedEventArgs eventArgs)
   {
      try
      {
         // Runs at once instead of waiting on the timer. A tick that is already pending still
         // fires later and applies the same text again.
         Apply (_searchTextBox.Text);
      }
      catch (Exception ex)
      {
         ApplicationErrorHelper.HandleUnexpectedException (_owner,
                                                           _executionOptions,
                                                           null,
                                                           ex);
      }
   }

   /// <summary>
   /// State aware look for a toggle: a light fill and raised outline in the idle state, a darker
   /// fill, reversed outline and inset padding when checked, and the accent outline on hover.
   /// </summary>
   private static ControlTemplate CreateSwitchTemplate ()
   {
      ControlTemplate template = new (typeof (CheckBox));

      // Named Bd so that the trigger setters below can reach this border through their target
      // name.
      FrameworkElementFactory border             = new (typeof (Border), "Bd");
      border.SetValue (Border.BorderThicknessProperty, new Thickness (2));
      border.SetValue (Border.CornerRadiusProperty, new CornerRadius (2));
      border.SetValue (Border.PaddingProperty, new Thickness (10, 3, 10, 3));
      border.SetValue (UIElement.SnapsToDevicePixelsProperty, true);
      // These brushes are built from AppTheme.IsDark when the template is created, so the idle and
      // checked colors stay fixed from then on. Only the hover outline is a dynamic resource.
      border.SetValue (Border.BackgroundProperty, IdleFillBrush (false));
      border.SetValue (Border.BorderBrushProperty, IdleOutlineBrush (false));

      FrameworkElementFactory content = new (typeof (ContentPresenter));
      content.SetValue (FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
      content.SetValue (FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
      border.AppendChild (content);

      template.VisualTree = border;

      Trigger checkedTrigger = new ();
      checkedTrigger.Property = ToggleButton.IsCheckedProperty;
      checkedTrigger.Value    = true;
      checkedTrigger.Setters.Add (new Setter (Border.BackgroundProperty,
                                              IdleFillBrush (true),
                                              "Bd"));
      checkedTrigger.Setters.Add (new Setter (Border.BorderBrushProperty,
                                              IdleOutlineBrush (true),
                                              "Bd"));
      // Pressed look: inset, as if the key is held down, here expressed as asymmetric padding.
      checkedTrigger.Setters.Add (new Setter (Border.PaddingProperty,
                                              new Thickness (11, 4, 9, 2),
                                              "Bd"));
      template.Triggers.Add (checkedTrigger);

      Trigger mouseOverTrigger = new ();
      mouseOverTrigger.Property = UIElement.IsMouseOverProperty;
      mouseOverTrigger.Value    = true;
      mouseOverTrigger.Setters.Add (new Setter (Border.BorderBrushProperty,
                                                new DynamicResourceExtension ("Palette_Accent"),
                                                "Bd"));
      // Added after the checked trigger. When a checked toggle is under the mouse, the accent
      // outline therefore wins over the reversed outline, because later triggers take precedence.
      template.Triggers.Add (mouseOverTrigger);

      return template;
   }

   /// <summary>Solid fill; darker when the key is pressed in.</summary>
   private static Brush IdleFillBrush (bool pressed)
   {
      Color light;
      Color dark;

      // The theme is read on each call. In either theme, pressed picks the darker of the two
      // fills.
      if (AppTheme.IsDark)
      {
         light = Color.FromRgb (45, 45, 48);
         dark  = Color.FromRgb (24, 24, 25);
      }
      else
      {
         light = Color.FromRgb (250, 250, 250);
         dark  = Color.FromRgb (222, 222, 222);
      }

      return pressed
       ? new SolidColorBrush (dark)
       : new SolidColorBrush (light);
   }

   /// <summary>Key highlight gradient in the theme's neutral colors.</summary>
   private static Brush IdleOutlineBrush (bool pressed)
   {
      Color highlight = AppTheme.IsDark
       ? Color.FromRgb (90, 90, 96)
       : Color.FromRgb (255, 255, 255);

      Color shadow    = AppTheme.IsDark
       ? Color.FromRgb (16, 16, 17)
       : Color.FromRgb (130, 130, 136);

      // Highlight and shadow swap ends when pressed. This reverses the 45 degree gradient, so the
      // outline looks sunken instead of raised.
      return pressed
       ? new LinearGradientBrush (shadow, highlight, 45)
       : new LinearGradientBrush (highlight, shadow, 45);
   }

   private void SearchTextBoxOnTextChanged (object sender, TextChangedEventArgs eventArgs)
   {
      try
      {
         _searchDelayTimer.Stop ();
         // Stop then Start resets the interval. For example, keystrokes 150 ms apart keep
         // postponing the 200 ms tick, so only the last one leads to a search.
         _searchDelayTimer.Start ();
      }
      catch (Exception ex)
      {
         ApplicationErrorHelper.HandleUnexpectedException (_owner,
                                                           _executionOptions,
                                                           null,
                                                           ex);
      }
   }

   private void SearchTextBoxOnPreviewKeyDown (object sender, KeyEventArgs eventArgs)
   {
      try
      {
         // Escape clears the search text when there is any.

         if (eventArgs.Key == Key.Escape &&
             _searchTextBox.Text.Length > 0)
         {
            // Clearing raises TextChanged, so the emptied search is applied through the timer like
            // any other edit. Handled keeps this Escape from going on to other handlers; when the
            // box is already empty, Escape passes through untouched.
            _searchTextBox.Clear ();
            eventArgs.Handled = true;
         }
      }
      catch (Exception ex)
      {
         ApplicationErrorHelper.HandleUnexpectedException (_owner,
                                                           _executionOptions,
                                                           null,
                                                           ex);
      }
   }

   private void SearchDelayTimerOnTick (object  sender,
                                        EventArgs eventArgs)
   {
      try
      {
         // Stopped first so the timer acts as a one-shot; otherwise Apply would rerun every
         // interval.
         _searchDelayTimer.Stop ();
         Apply (_searchTextBox.Text);
      }
      catch (Exception ex)
      {
         ApplicationErrorHelper.HandleUnexpectedException (_owner,
                                                           _executionOptions,
                                                           null,
                                                           ex);
      }
   }

   /// <summary>
   /// Applies the search: a column matches when its label or name contains the text, a row
   /// (grant record) when its row text field contains the text. Header fields are left alone.
   /// </summary>
   public void Apply (string text)
   {
      // Null becomes empty and whitespace is trimmed, so a blank or all-space box counts as no
      // search.
      string searchTerm           = (text ?? string.Empty).Trim ();
      // IsChecked is a nullable bool, and comparing it with true treats an indeterminate state as
      // off.
      bool   isHidingEmptyColumns = _hideEmptyColumnsCheckBox.IsChecked == true;
      bool   isHidingEmptyRecords = _hideEmptyRowsCheckBox.IsChecked == true;

      // Header fields are not affected by the search nor by hiding.

      List<Field>  gridFields    = _fieldLayout.Fields
                                               .Where (fieldItem => !_headerFieldNames.Contains (fieldItem.Name))
                                               .ToList ();
      // Snapshot of the grid's records; visibility is set on these same objects at the end.
      List<Record> gridRecords = _dataGrid.Records.ToList ();

      HashSet<Field>  visibleFields  = new (gridFields);
      // With no search term, every non-header column and row starts visible, and only the hiding
      // switches can collapse any of them.
      HashSet<Record> visibleRecords = new (gridRecords);

      if (searchTerm.Length > 0)
      {
         _dataGrid.SelectedItems.Cells.Clear ();

         // Looked up over all fields, header fields included, so the row text column may itself be
         // a header column.
         Field rowTextField = _fieldLayout.Fields.FirstOrDefault (fieldItem => string.Equals (fieldItem.Name, _rowTextFieldName, StringComparison.Ordinal));

         HashSet<Field>  matchingFields  = new (gridFields.Where (fieldItem => Contains (GetFieldText (fieldItem),
                                                                                          searchTerm)));

         HashSet<Record> matchingRecords =
            new (gridRecords.Where (recordItem => Contains (GetRecordText (recordItem,
                                                                           rowTextField),
                                                            searchTerm)));

         // When only columns match, keep all rows, to show the grants of the matching columns.

         bool showEveryRecord = matchingRecords.Count == 0 && matchingFields.Count > 0;

         // When no column matches, every column is kept. For example, the term adm with columns
         // Admin and Users and rows "admin group" and "guest" leaves column Admin and row "admin
         // group".
         visibleFields = new HashSet<Field> (gridFields.Where (fieldItem => matchingFields.Count == 0 ||
                                                                           matchingFields.Contains (fieldItem)));

         // When neither columns nor rows match, showEveryRecord is false and the set ends up
         // empty. Every row then collapses while every column stays visible.
         visibleRecords = new HashSet<Record> (gridRecords.Where (recordItem => showEveryRecord ||
                                                                                matchingRecords.Contains (recordItem)));
      }

      // Hide columns and rows without any visible grant.

      HashSet<Field>  fieldsToHide  = isHidingEmptyColumns
       ? new HashSet<Field> (visibleFields.Where (fieldItem => !AnyVisibleRecordHasGrant (fieldItem,
                                                                                          visibleRecords)))
       : new HashSet<Field> ();

      // Both hide tests use the search-visible sets, not each other's result. A column can
      // therefore stay visible because of a grant in a row that this step collapses, and the same
      // holds for rows.
      HashSet<Record> recordsToHide = isHidingEmptyRecords
       ? new HashSet<Record> (visibleRecords.Where (recordItem => !AnyVisibleFieldHasGrant (recordItem,
                                                                                            visibleFields)))
       : new HashSet<Record> ();

      foreach (Field fieldItem in gridFields)
      {
         // Header fields are not in gridFields, so their visibility is never written here.
         fieldItem.Visibility = (visibleFields.Contains (fieldItem) && !fieldsToHide.Contains (fieldItem))
          ? Visibility.Visible
          : Visibility.Collapsed;
      }

      foreach (Record recordItem in gridRecords)
      {
         recordItem.Visibility = (visibleRecords.Contains (recordItem) && !recordsToHide.Contains (recordItem))
          ? Visibility.Visible
          : Visibility.Collapsed;
      }
   }

   /// <summary>
   /// True when at least one given record has a grant in this column. An empty set yields false, so
   /// with every row filtered out and hiding on, every remaining column collapses.
   /// </summary>
   private static bool AnyVisibleRecordHasGrant (Field              fieldItem,
                                                 IEnumerable<Record> visibleRecords)
   {
      Field fieldInClosure = fieldItem;

      return visibleRecords.Any (recordItem => HasGrant (recordItem,
                                                         fieldInClosure));
   }

   /// <summary>
   /// True when at least one given column holds a grant for this row. An empty set of columns
   /// yields false.
   /// </summary>
   private static bool AnyVisibleFieldHasGrant (Record              recordItem,
                                                IEnumerable<Field> visibleFields)
   {
      Record recordInClosure = recordItem;

      return visibleFields.Any (fieldItem => HasGrant (recordInClosure,
                                                       fieldItem));
   }

   /// <summary>True when the cell holds a non <see cref="PrivilegeLevel.NoRights"/> privilege value.</summary>
   private static bool HasGrant (Record   recordItem,
                                 Field fieldItem)
   {
      // Rows that are not data records never count as holding a grant.
      if (recordItem is not DataRecord dataRecord)
      {
         return false;
      }

      // Any cell value that is not a privilege wrapper, including null, counts as no grant.
      return dataRecord.GetCellValue (fieldItem) is IPrivilegeWrapper privilegeWrapper &&
             privilegeWrapper.Level != PrivilegeLevel.NoRights;
   }

   /// <summary>Label of a column when it is text, otherwise its name.</summary>
   private static string GetFieldText (Field fieldItem)
   {
      // A label that is null or not a string falls back to the field name.
      return fieldItem.Label as string ??
             fieldItem.Name;
   }

   private static string GetRecordText (Record record,
                                        Field  rowTextField)
   {
      // Returning null means the row cannot match, since Contains returns false for null.
      if (rowTextField == null ||
          record is not DataRecord dataRecord)
      {
         return null;
      }

      object cellValue = dataRecord.GetCellValue (rowTextField);

      // Non-string values are matched through ToString, and a null cell gives null.
      return cellValue is string s
       ? s
       : cellValue?.ToString ();
   }

   /// <summary>Culture aware, case insensitive contains search.</summary>
   private static bool Contains (string value,
                                 string searchTerm)
   {
      // Only called with a non-empty term. With an empty term, IndexOf would return 0 and match
      // every non-null value.
      return value != null &&
             value.IndexOf (searchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0;
   }
}
