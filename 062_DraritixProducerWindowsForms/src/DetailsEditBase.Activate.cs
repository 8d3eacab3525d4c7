/*
 * Builds the entity edit pane and shows it when the pane is activated. When a rebuild is flagged,
 * the control is emptied and rebuilt from cellDefinitions. Each group becomes a table of label and
 * value columns, and each field gets a control chosen by its DisplayControl and ReadOnly settings,
 * bound to the properties of Item. Activate reads the class fields shouldInitialize,
 * datasourceChanged, languageChanged, isActivated and firstLoad, and clears the first two once a
 * rebuild has run. Add-in events and optional handler delegates are raised in a fixed order around
 * the build and the data binding. Errors are passed to
 * UtilityBase.Current.HandleUnexpectedException and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  public abstract partial class DetailsEditBase<C, E, F, EF, R> : AdvancedControl, IDataSourceEntity<C, E, F, EF, R>, IDocument, IDetailsEditBase, IGenericUIComponent
    where C : EntityCollectionBase<E>
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection  {

    #region IActivate Members

    /// <summary>
    /// On every call this wires the status listener if needed, checks the data source, and rebuilds
    /// only if shouldInitialize or datasourceChanged is set. It then puts the tool strip back on
    /// the document manager's panel and raises the after-activate and new-item notifications. The
    /// expensive layout work runs only when one of those two flags is set.
    /// </summary>
    public virtual void Activate() {
      try {
        // isActivated is set only near the end of a call that gets past the data source check. Any
        // call that starts with it false passes through the StatusChange subscription below.
        if (!isActivated) {
          firstLoad = true;
        }

        if (firstLoad) {
          // The subscription is made each time firstLoad is true here. firstLoad is reset right
          // away, so repeated calls on an activated pane do not subscribe again.
          DataContextProvider.Current.StatusChange += DataContextProvider_StatusChange;
          firstLoad = false;
        }

        // Ensure the data source is present.
        //
        if (!datasourceSet || Item == null) {
          // This throw is caught by the outer catch at the end of the method. The pane is then not
          // built, isActivated stays false, and no add-in events are raised.
          throw new Exception(string.Format(DataContext.Current.Translations.fenladex_datasource_not_set_on_detailspanebase, GetType().ToString()));
        }

        // A call with neither flag set skips the whole block and reuses the controls, bindings and
        // tool strip built earlier.
        if (shouldInitialize || datasourceChanged) {
          // The order of notifications is: ComponentInitializationStarting,
          // beforeInitializeHandler, the build, ComponentInitialized, afterInitializeHandler,
          // ComponentDataBindingStarting, beforeActivateHandler. After the tool strip work come
          // ComponentDataBound, afterActivateHandler and, for new items, initializeNewHandler.
          UtilityBase.Current.RaiseAddInEvent("ComponentInitializationStarting", function, this, Item, null);

          if (this.beforeInitializeHandler != null)
            this.beforeInitializeHandler(this, EventArgs.Empty);

          try {
            // One tip handler is shared by every label built in this pass and by every
            // TextWithButton selector handler.
            DocumentationTipHandler tipHandler = new DocumentationTipHandler();

            // Layout and painting are suspended for the rebuild and resumed in the finally block
            // below. They are resumed even if building a field throws.
            this.SuspendLayout();
            UtilityBase.Current.SuspendPainting(Handle);
            // Removing the old children lets the rebuild start from an empty control, so a second
            // build does not stack a new layout on the previous one.
            Controls.Clear();

            var toolTipManager = new UltraToolTipManager();
            toolTipManager.ContainingControl = this;
            // The balloon tooltip object is stored on the tip handler, which the label hover and
            // leave events use.
            tipHandler.tipInfo = new Infragistics.Win.ToolTip(this);
            tipHandler.tipInfo.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.BodyText;
            tipHandler.tipInfo.DisplayStyle = ToolTipDisplayStyle.BalloonTip;
            tipHandler.tipInfo.RightMargin = 200;

            // This outer table fills the pane. It holds either one inner table directly, or one
            // expandable group box per shown group, each in its own row.
            TableLayoutPanel t = new TableLayoutPanel();
            t.Location = new Point(0, 0);
            t.Size = this.Size;
            t.Dock = DockStyle.Fill;
            Controls.Add(t);

            // maxGroupRowSize starts at 2 and is raised to the largest p.Count of any shown group.
            int maxGroupRowSize = 2;
            // r is the next free row of the outer table. It advances only when groups are boxed.
            int r = 0;
            foreach (DetailsEditGroupDefinition p in cellDefinitions.Values) {
              // A group is skipped only when it is the default group and p.Count is zero. A group
              // that is not the default is shown even if empty, unless CheckGroupShow rejects it.
              if (!p.IsDefault || p.Count != 0) {
                // Without a CheckGroupShow callback the group is always shown. With one, the
                // callback decides for this pane.
                if (p.CheckGroupShow == null || p.CheckGroupShow(this, new CheckDetailsEditGroupShowEventArgs(this))) {
                  TableLayoutPanel l = new TableLayoutPanel();
                  l.Dock = DockStyle.Top;
                  l.AutoSize = true;

                  // The test counts every group definition, including ones skipped above. So with
                  // two definitions and one hidden, the remaining group is still placed in a box.
                  if (cellDefinitions.Count > 1) {
                    UltraExpandableGroupBox groupBox = new UltraExpandableGroupBox();
                    groupBox.Text = DataContext.Current.GetTranslation(p.Name);
                    groupBox.Dock = DockStyle.Top;
                    groupBox.AutoSize = true;
                    // A group marked Collapsed starts folded.
                    groupBox.Expanded = !p.Collapsed;
                    groupBox.ExpandedStateChanged += groupBox_ExpandedStateChanged;
                    groupBox.Panel.Dock = DockStyle.Left;
                    groupBox.Panel.AutoSize = true;
                    groupBox.Panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                    // Each boxed group gets an auto-sized row in the outer table at index r, so
                    // the boxes stack top to bottom.
                    var rl = t.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    t.Controls.Add(groupBox, 0, r);

                    l.Padding = new Padding(6);
                    groupBox.Panel.Controls.Add(l);

                    r += 1;
                  } else {
                    // With a single group definition there is no box. The inner table goes
                    // straight into the outer table.
                    l.Location = new Point(0, 0);
                    t.Controls.Add(l);
                  }

                  // maxDetailRow is used as the number of field columns in this group. It sizes
                  // rowUsed, the first dimension of gridOccupied and the inner table's columns,
                  // and each q.Position must lie in 0..maxDetailRow-1.
                  int maxDetailRow = p.Count;
                  if (maxDetailRow > maxGroupRowSize) {
                    maxGroupRowSize = maxDetailRow;
                  }

                  // rowUsed maps each column index to the row height its fields consume. It is
                  // seeded with 0 for each column index.
                  Dictionary<int, int> rowUsed = new Dictionary<int, int>();
                  for (int i = 0; i < maxDetailRow; i += 1) {
                    rowUsed.AddSafe(i, 0);
                  }

                  foreach (DetailsEditColumnDefinition q in p) {
                    foreach (DetailsEditFieldDefinition d in q.Values) {
                      // Each field adds its Height, or 1 when unset, to its own column. A
                      // q.Position outside the seeded range makes this indexer throw.
                      rowUsed[q.Position] += d.Height ?? 1;

                      int w = d.Width ?? 1;

                      // When the Width > 1, initialize the matrix for prior columns.
                      //
                      if (w > 1) {
                        // When a span larger than the number of columns is specified, correct the
                        // column span.
                        //
                        if (w > maxDetailRow - q.Position) {
                          // A span that would run past the last column is clamped on the
                          // definition itself, so the clamp persists into later rebuilds. For
                          // example, with 3 columns, Position 2 and Width 3, the width becomes 1
                          // and no other column is charged.
                          d.Width = maxDetailRow - q.Position;
                        } else {
                          // A span that fits charges its height to each covered column, starting
                          // with the field's own. For example, with 3 columns, Position 0, Width 2
                          // and Height 1, rowUsed goes from {0,0,0} to {2,1,0}: 1 from the line
                          // above plus 1 here for column 0, and 1 for column 1.
                          for (int g = 1; g <= w; g += 1) {
                            rowUsed[q.Position + g - 1] += d.Height ?? 1;
                          }
                        }
                      }
                    }
                  }

                  // m becomes the largest column total, which is the number of grid rows. If
                  // rowUsed is {2,1,0}, m is 2. If no column has fields, m is 0.
                  int m = 0;
                  foreach (var u in rowUsed.Values) {
                    if (u > m) {
                      m = u;
                    }
                  }

                  // The occupancy grid is indexed as [column, row] and marks cells already claimed
                  // by a field or its span.
                  bool[,] gridOccupied = new bool[maxDetailRow, m];

                  // Label and value per column, plus a separator between columns.
                  //
                  int colCount = maxDetailRow * 2 + (maxDetailRow > 1 ? maxDetailRow - 1 : 0);
                  l.ColumnCount = colCount;

                  // Styles are added as [separator,] label, value for each column. That matches
                  // colPosition = 3 * q.Position for the label and the next column for the value.
                  for (int i = 0; i < maxDetailRow; i += 1) {
                    if (i > 0) {
                      // Insert separator column.
                      //
                      l.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20));
                    }

                    // The label column sizes to its text. The value column takes a percentage
                    // share of the remaining width.
                    l.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                    l.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                  }

                  // For m = 3 this sets RowCount 4 and adds two AutoSize row styles plus one
                  // Percent style. For m = 0 it sets RowCount 1 with a single Percent style.
                  l.RowCount = m + 1;
                  for (int i = 0; i < m - 1; i += 1) {
                    l.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                  }
                  l.RowStyles.Add(new RowStyle(SizeType.Percent));

                  // ti numbers the value controls in placement order. It restarts at 0 for every
                  // group table.
                  int ti = 0;
                  foreach (DetailsEditColumnDefinition q in p) {
                    foreach (DetailsEditFieldDefinition cellDefinition in q.Values) {
                      // rowPosition stays -1 if no free row is found in the field's column between
                      // its Position and m.
                      int rowPosition = -1;

                      // Find first free spot.
                      //
                      for (int t4 = cellDefinition.Position; t4 < m; t4 += 1) {
                        if (!gridOccupied[q.Position, t4]) {
                          rowPosition = t4;

                          // Mark occupied spot.
                          //
                          int width = cellDefinition.Width ?? 1;
                          int height = cellDefinition.Height ?? 1;

                          // Every cell covered by the field's width (columns to the right) and
                          // height (rows below) is marked. A later field in a covered column then
                          // skips these rows.
                          for (int g = 1; g <= width; g += 1) {
                            for (int k = 1; k <= height; k += 1) {
                              gridOccupied[q.Position + g - 1, rowPosition + k - 1] = true;
                            }
                          }

                          break;
                        }
                      }

                      // Each field requires 2 controls: label + value.
                      //
                      int colPosition = 2 * q.Position + (q.Position > 0 ? q.Position : 0);

                      // Try to create label.
                      //
                      AdvancedLabel al = CreateLabelControl(true);

                      // With a prefix image, the wrapper from CreateLabelWithImagePrefix goes into
                      // the grid. The inner label al is still the one that gets the text, Tag and
                      // hover events.
                      if (cellDefinition.LabelPrefixImage != LabelPrefixImageType.None) {
                        Control controlWithImagePrefix = UtilityBase.Current.CreateLabelWithImagePrefix(al, cellDefinition.LabelPrefixImage);

                        l.Controls.Add(controlWithImagePrefix, colPosition, rowPosition);
                      } else {
                        l.Controls.Add(al, colPosition, rowPosition);
                      }

                      // The label is blank when the definition has no Label or the HideLabel
                      // option is set. Otherwise the Label value is translated.
                      if (string.IsNullOrEmpty(cellDefinition.Label) ||
                        (cellDefinition.Options & DetailsEditFieldOptions.HideLabel) != 0) {
                        al.Text = string.Empty;
                      } else {
                        al.Text = DataContext.Current.GetTranslation(cellDefinition.Label);
                      }

                      // A reference to the label is kept on the definition, next to the value
                      // control stored further down.
                      cellDefinition.LabelControl = al;

                      // Labels of columns that are not NullableDefaulted are shown in bold, except
                      // for fields whose DisplayControl equals the string compared here.
                      if (cellDefinition.DatabaseColumn != null) {
                        if (!cellDefinition.DatabaseColumn.NullableDefaulted) {
                          if (cellDefinition.DisplayControl != "Variables:MemoBox") {
                            al.Font = new Font(al.Font.FontFamily, al.Font.Size, FontStyle.Bold);
                          }
                        }
                      }

                      // The label's Tag carries the database column, which is null for fields
                      // without one. The shared tip handler's hover and leave methods are attached
                      // to the label.
                      al.Tag = cellDefinition.DatabaseColumn;
                      al.MouseHover += new EventHandler(tipHandler.ShowDocumentationTip);
                      al.MouseLeave += new EventHandler(tipHandler.HideDocumentationTip);

                      // Create detail.
                      //
                      Control e;

                      // There are four paths: a read-only field with a column gets display-only
                      // controls, an editable field with a column gets an editor, a field without
                      // a column uses its GetContent callback, and anything else gets no value
                      // control.
                      if (cellDefinition.DatabaseColumn != null) {
                        if (cellDefinition.ReadOnly) {
                          // In read-only mode most display types become a bound label. Unlisted
                          // types fall to default and produce no value control.
                          switch (cellDefinition.DisplayControl) {
                            case FieldDisplayControl.CheckBox: {
                                var control = CreateCheckBoxControl();
                                // A read-only check box is disabled rather than replaced by a
                                // label, so it still shows the bound value.
                                control.Enabled = false;
                                e = control;
                                control.DataBindings.Add("Checked", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);

                                // For a new item the bound field is set to true after the binding
                                // is created.
                                if (Item.IsNew)
                                  Item.SetField(cellDefinition.DatabaseColumn, true);

                                break;
                              }
                            case FieldDisplayControl.SpinEditNumber:
                            case FieldDisplayControl.SpinEditNumberKilometer: {
                                var control = CreateLabelControl(true);
                                e = control;

                                string format;
                                // With the Currency option, no numeric pattern is passed and the
                                // label is switched to its currency mode.
                                if ((cellDefinition.Options & DetailsEditFieldOptions.Currency) != 0) {
                                  format = null;

                                  control.IsCurrency = true;
                                } else {
                                  // The pattern is "0." followed by one zero per Scale digit. For
                                  // example, Scale 2 gives "0.00", and a null Scale gives "0.". A
                                  // non-empty Format on the definition replaces it.
                                  format = string.Format(CultureInfo.CurrentCulture, "0.{0}", new string('0', cellDefinition.DatabaseColumn.Scale ?? 0));

                                  if (!string.IsNullOrEmpty(cellDefinition.Format)) {
                                    format = cellDefinition.Format;
                                  }
                                }

                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);

                                break;
                              }
                            case FieldDisplayControl.SpinEditBillableDay:
                            case FieldDisplayControl.SpinEditPercentage: {
                                var control = CreateLabelControl(true);
                                e = control;

                                // Billable-day and percentage labels use the same Scale-based
                                // pattern as numbers, but with no currency option.
                                string format = string.Format(CultureInfo.CurrentCulture, "0.{0}", new string('0', cellDefinition.DatabaseColumn.Scale ?? 0));

                                if (!string.IsNullOrEmpty(cellDefinition.Format)) {
                                  format = cellDefinition.Format;
                                }

                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);

                                break;
                              }
                            case FieldDisplayControl.DateTimeDropDown: {
                                var control = CreateLabelControl(true);
                                e = control;

                                string format = cellDefinition.Format;

                                // When the definition has no Format, the fixed fallback string in
                                // this branch is passed as the binding's format. The date and time
                                // branches below each use their own fallback.
                                if (cellDefinition.Format.IsNullOrEmpty()) {
                                  format = @"fenladex_datetime_fmt";
                                }

                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);

                                break;
                              }
                            case FieldDisplayControl.DateDropDown: {
                                var control = CreateLabelControl(true);
                                e = control;

                                string format = cellDefinition.Format;

                                if (cellDefinition.Format.IsNullOrEmpty()) {
                                  format = @"fenladex_date_fmt";
                                }

                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);

                                break;
                              }
                            case FieldDisplayControl.TimeDropDown: {
                                var control = CreateLabelControl(true);
                                e = control;

                                string format = cellDefinition.Format;

                                if (cellDefinition.Format.IsNullOrEmpty()) {
                                  format = @"fenladex_time_fmt";
                                }

                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);

                                break;
                              }
                            // These display types are all shown as a plain bound label in
                            // read-only mode, whatever editor they would get when editable.
                            case FieldDisplayControl.MemoBox:
                            case FieldDisplayControl.EmailBox:
                            case FieldDisplayControl.TextWithButton:
                            case FieldDisplayControl.WebsiteBox:
                            case FieldDisplayControl.PasswordBox:
                            case FieldDisplayControl.GuidImage: {
                                AdvancedLabel labelWithLinkSupport = CreateLabelControl(true);
                                e = labelWithLinkSupport;
                                labelWithLinkSupport.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                break;
                              }
                            case FieldDisplayControl.TextBox: {
                                int? height = cellDefinition.Height;
                                // The three-argument CreateTextBoxControl takes the column, a line
                                // count (Height or 1) and the read-only flag.
                                Control tb = CreateTextBoxControl(cellDefinition.DatabaseColumn, height ?? 1, true);
                                e = tb;
                                tb.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                // The Tag holds the whole field definition here, unlike the label,
                                // whose Tag holds only the column.
                                tb.Tag = cellDefinition;

                                // The height is lines × rounded-up font line height + top and
                                // bottom padding. For example, Height 3 with a font height of 13.6
                                // gives 3 × 14 = 42 plus padding.
                                tb.Height = (height ?? 1) * Convert.ToInt32(Math.Ceiling(tb.Font.GetHeight())) + tb.Padding.Top + tb.Padding.Bottom;
                                break;
                              }
                            case FieldDisplayControl.TextBoxCode: {
                                int? height = cellDefinition.Height;
                                Control tb = CreateTextBoxControl(cellDefinition.DatabaseColumn, height ?? 1, true);
                                e = tb;
                                tb.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                tb.Tag = cellDefinition;

                                // The monospace font is set before the height is computed, so the
                                // height uses that font's line height.
                                tb.Font = new Font(FontFamily.GenericMonospace, tb.Font.Size);
                                tb.Height = (height ?? 1) * Convert.ToInt32(Math.Ceiling(tb.Font.GetHeight())) + tb.Padding.Top + tb.Padding.Bottom;
                                break;
                              }
                            default:
                              e = null;
                              break;
                          }
                        } else {
                          // In edit mode each listed display type gets its own editor. Any other
                          // value throws in the default case.
                          switch (cellDefinition.DisplayControl) {
                            case FieldDisplayControl.WebsiteBox:
                            case FieldDisplayControl.PasswordBox:
                            case FieldDisplayControl.MemoBox:
                            case FieldDisplayControl.EmailBox: {
                                // This overload chooses the text box behaviour from the display
                                // type instead of a line count.
                                Control control = CreateTextBoxControl(cellDefinition.DatabaseColumn, cellDefinition.DisplayControl);
                                e = control;
                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                control.Tag = cellDefinition;
                                break;
                              }
                            case FieldDisplayControl.TextBox: {
                                int? height = cellDefinition.Height;
                                Control tb = CreateTextBoxControl(cellDefinition.DatabaseColumn, height ?? 1, false);
                                e = tb;
                                tb.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                tb.Tag = cellDefinition;

                                tb.Height = (height ?? 1) * Convert.ToInt32(Math.Ceiling(tb.Font.GetHeight())) + tb.Padding.Top + tb.Padding.Bottom;
                                break;
                              }
                            case FieldDisplayControl.TextBoxCode: {
                                int? height = cellDefinition.Height;
                                Control tb = CreateTextBoxControl(cellDefinition.DatabaseColumn, height ?? 1, false);
                                e = tb;
                                tb.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                tb.Tag = cellDefinition;

                                tb.Font = new Font(FontFamily.GenericMonospace, tb.Font.Size);
                                tb.Height = (height ?? 1) * Convert.ToInt32(Math.Ceiling(tb.Font.GetHeight())) + tb.Padding.Top + tb.Padding.Bottom;
                                break;
                              }
                            case FieldDisplayControl.TextWithButton: {
                                SelectorEventHandler selectorHandler = new SelectorEventHandler();
                                // The selector handler carries the field definition, the shared
                                // tip handler, this pane and the options. The button's selector
                                // action calls its OpenDefaultSelector.
                                selectorHandler.cellHolder = new CellContext();
                                selectorHandler.cellHolder.cellDefinition = cellDefinition;
                                selectorHandler.tipHandler = tipHandler;
                                selectorHandler.owner = this;
                                // ControlOptions must be a TextWithButtonOptions. The as-cast
                                // gives null otherwise, and the option reads below then throw into
                                // the build's catch block.
                                selectorHandler.textWithButtonOptions = cellDefinition.ControlOptions as TextWithButtonOptions;

                                TextWithButtonOptions textWithButtonOptions = selectorHandler.textWithButtonOptions;

                                // TextWithButton gets the item and column through its constructor
                                // and no DataBindings entry is added here. A null
                                // MaximumLengthCharacters is passed as 0.
                                var textWithButton = new TextWithButton(
                                    cellDefinition.DatabaseColumn.MaximumLengthCharacters ?? 0, Item, cellDefinition.DatabaseColumn, textWithButtonOptions.ReferenceFactory,
                                    textWithButtonOptions.ReferenceImageField, textWithButtonOptions.ReferenceLabelField, textWithButtonOptions.LabelField,
                                    textWithButtonOptions.ImageEntityField, textWithButtonOptions.EmptyImage, textWithButtonOptions.CouldNotFindImage,
                                    textWithButtonOptions.ReferenceField, new Action<TextWithButton>(selectorHandler.OpenDefaultSelector)
                                    );

                                // For a new item with an image entity field, the control's
                                // lost-focus handling is run once right away.
                                if (Item.IsNew) {
                                  if (textWithButtonOptions.ImageEntityField != null) {
                                    textWithButton.ExecuteLostFocus();
                                  }
                                }

                                e = textWithButton;
                                break;
                              }
                            case FieldDisplayControl.DateDropDown: {
                                var control = CreateDateControl();
                                e = control;

                                // A non-empty Format switches the picker to a custom format.
                                // Otherwise the picker keeps its default format.
                                if (!cellDefinition.Format.IsNullOrEmpty()) {
                                  control.Format = DateTimePickerFormat.Custom;
                                  control.CustomFormat = cellDefinition.Format;
                                }

                                if (cellDefinition.DatabaseColumn != null) {
                                  // Only nullable-defaulted columns get the check box that lets
                                  // the date be left empty. Those pickers start unchecked, and all
                                  // others start checked.
                                  control.ShowCheckBox = cellDefinition.DatabaseColumn.NullableDefaulted;

                                  if (!cellDefinition.DatabaseColumn.NullableDefaulted) {
                                    if (Item.IsNew) {
                                      // A new item gets the current time in a required date column
                                      // before the binding below reads the field.
                                      Item.SetField(cellDefinition.DatabaseColumn, DateTime.Now);
                                    }
                                  }

                                  control.Checked = !cellDefinition.DatabaseColumn.NullableDefaulted;
                                }

                                // The Checked state is set before the binding is added, and the
                                // binding then pushes the item's value into Value.
                                control.DataBindings.Add("Value", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);

                                break;
                              }
                            case FieldDisplayControl.DateTimeDropDown: {
                                var control = CreateDateTimeControl();
                                e = control;

                                if (!cellDefinition.Format.IsNullOrEmpty()) {
                                  control.Format = DateTimePickerFormat.Custom;
                                  control.CustomFormat = cellDefinition.Format;
                                }

                                if (cellDefinition.DatabaseColumn != null) {
                                  control.ShowCheckBox = cellDefinition.DatabaseColumn.NullableDefaulted;

                                  if (!cellDefinition.DatabaseColumn.NullableDefaulted) {
                                    if (Item.IsNew) {
                                      Item.SetField(cellDefinition.DatabaseColumn, DateTime.Now);
                                    }
                                  }

                                  control.Checked = !cellDefinition.DatabaseColumn.NullableDefaulted;
                                }
                                control.DataBindings.Add("Value", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);

                                break;
                              }
                            case FieldDisplayControl.TimeDropDown: {
                                var control = CreateTimeControl();
                                e = control;

                                if (!cellDefinition.Format.IsNullOrEmpty()) {
                                  control.Format = DateTimePickerFormat.Custom;
                                  control.CustomFormat = cellDefinition.Format;
                                }

                                if (cellDefinition.DatabaseColumn != null) {
                                  control.ShowCheckBox = cellDefinition.DatabaseColumn.NullableDefaulted;

                                  if (!cellDefinition.DatabaseColumn.NullableDefaulted) {
                                    if (Item.IsNew) {
                                      Item.SetField(cellDefinition.DatabaseColumn, DateTime.Now);
                                    }
                                  }

                                  control.Checked = !cellDefinition.DatabaseColumn.NullableDefaulted;
                                }

                                control.DataBindings.Add("Value", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);

                                break;
                              }
                            case FieldDisplayControl.Picklist: {
                                var control = CreatePicklistControl(cellDefinition);

                                e = control;

                                // The picklist binds SelectedValue and keeps the definition in
                                // Tag. OnComboBoxChanged runs when the control loses focus.
                                control.DataBindings.Add("SelectedValue", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                control.Tag = cellDefinition;

                                control.LostFocus += new System.EventHandler(OnComboBoxChanged);
                                break;
                              }
                            case FieldDisplayControl.CheckBox: {
                                var control = CreateCheckBoxControl();

                                e = control;
                                control.DataBindings.Add("Checked", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);

                                break;
                              }
                            case FieldDisplayControl.SpinEditNumber:
                            case FieldDisplayControl.SpinEditNumberKilometer: {
                                var control = new NullableNumericUpDown();
                                e = control;
                                control.Anchor = AnchorStyles.Left;
                                control.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);

                                // Convert.ToDecimal turns a null Scale into 0 decimal places.
                                control.DecimalPlaces = Convert.ToDecimal(cellDefinition.DatabaseColumn.Scale);

                                // precision is the number of integer digits, Precision minus
                                // Scale. For example, Precision 5 and Scale 2 give 3 digits.
                                int precision = (cellDefinition.DatabaseColumn.Precision ?? 0) - (cellDefinition.DatabaseColumn.Scale ?? 0);

                                if ((cellDefinition.Options & DetailsEditFieldOptions.NumberDisallowNegative) != 0) {
                                  control.Minimum = 0;
                                  // With 3 integer digits, Maximum is 1000 − 0.1 = 999.9. Minimum
                                  // is 0 when the NumberDisallowNegative option is set, and −999.9
                                  // otherwise.
                                  control.Maximum = Convert.ToDecimal(Math.Pow(10, precision) - 0.1);
                                } else {
                                  control.Minimum = Convert.ToDecimal(-1.0 * Math.Pow(10, precision) + 0.1);
                                  control.Maximum = Convert.ToDecimal(Math.Pow(10, precision) - 0.1);
                                }

                                string format = string.Format(CultureInfo.CurrentCulture, "0.{0}", new string('0', cellDefinition.DatabaseColumn.Scale ?? 0));
                                if (!string.IsNullOrEmpty(cellDefinition.Format)) {
                                  format = cellDefinition.Format;
                                }

                                control.DataBindings.Add("Value", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);
                                break;
                              }
                            case FieldDisplayControl.SpinEditPercentage: {
                                // Setting PostText on the definition makes the wrapping step after
                                // the switch add the "%" suffix label. The text stays on the
                                // definition for later rebuilds.
                                cellDefinition.PostText = " [%]";

                                var control = new NullableNumericUpDown();
                                e = control;
                                control.Anchor = AnchorStyles.Left;
                                control.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);

                                control.DecimalPlaces = Convert.ToDecimal(cellDefinition.DatabaseColumn.Scale);

                                int precision = (cellDefinition.DatabaseColumn.Precision ?? 0) - (cellDefinition.DatabaseColumn.Scale ?? 0);

                                if ((cellDefinition.Options & DetailsEditFieldOptions.NumberDisallowNegative) != 0) {
                                  control.Minimum = 0;
                                  control.Maximum = Convert.ToDecimal(Math.Pow(10, precision) - 0.1);
                                } else {
                                  control.Minimum = Convert.ToDecimal(-1.0 * Math.Pow(10, precision) + 0.1);
                                  control.Maximum = Convert.ToDecimal(Math.Pow(10, precision) - 0.1);
                                }

                                string format = string.Format(CultureInfo.CurrentCulture, "0.{0}", new string('0', cellDefinition.DatabaseColumn.Scale ?? 0));
                                if (!string.IsNullOrEmpty(cellDefinition.Format)) {
                                  format = cellDefinition.Format;
                                }

                                control.DataBindings.Add("Value", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);
                                break;
                              }
                            case FieldDisplayControl.SpinEditBillableDay: {
                                var control = new NullableNumericUpDown();
                                e = control;
                                control.Anchor = AnchorStyles.Left;
                                control.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);

                                control.DecimalPlaces = Convert.ToDecimal(cellDefinition.DatabaseColumn.Scale);

                                int precision = (cellDefinition.DatabaseColumn.Precision ?? 0) - (cellDefinition.DatabaseColumn.Scale ?? 0);

                                if (((cellDefinition.Options) & DetailsEditFieldOptions.NumberDisallowNegative) != 0) {
                                  control.Minimum = 0;
                                  control.Maximum = Convert.ToDecimal(Math.Pow(10, precision) - 0.1);
                                } else {
                                  control.Minimum = Convert.ToDecimal(-1.0 * Math.Pow(10, precision) + 0.1);
                                  control.Maximum = Convert.ToDecimal(Math.Pow(10, precision) - 0.1);
                                }

                                string format = string.Format(CultureInfo.CurrentCulture, "0.{0}", new string('0', cellDefinition.DatabaseColumn.Scale ?? 0));
                                if (!string.IsNullOrEmpty(cellDefinition.Format)) {
                                  format = cellDefinition.Format;
                                }

                                control.DataBindings.Add("Value", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged, null, format);
                                break;
                              }
                            case FieldDisplayControl.BildBox: {
                                var options = cellDefinition.ControlOptions as ImageFromUrlOptions;

                                // Binary image based.
                                //
                                Image image = null;

                                // The image is read once from the item's field when the pane is
                                // built and is not data-bound. A change to the field appears only
                                // after a rebuild.
                                var bytes = DataUtility.ConvertToByteArr(Item.GetField(cellDefinition.DatabaseColumn));

                                if (bytes != null && bytes.Length > 0) {
                                  using (var stream = new MemoryStream(bytes)) {
                                    // The decoded image is copied into a new Bitmap, so the memory
                                    // stream and the decoded image can be disposed here.
                                    using (Image loadedImage = Image.FromStream(stream)) {
                                      image = new Bitmap(loadedImage);
                                    }
                                  }
                                }

                                // If there are no bytes to decode, the options' EmptyImage is used
                                // when options exist.
                                if (image == null && options != null)
                                  image = options.EmptyImage;

                                var panel = new Panel();
                                panel.Margin = new Padding(5);
                                panel.Dock = DockStyle.Fill;

                                // A border is added unless the image is the same object as the
                                // default empty image or the options' EmptyImage. The panel's size
                                // at this point is passed to AddBorderToImage.
                                if (image != UtilityBase.Current.DefaultEmptyImage) {
                                  if (options == null || image != options.EmptyImage) {
                                    image = UtilityBase.Current.AddBorderToImage(image, panel.Size);
                                  }
                                }

                                if (image == null) {
                                  // The panel is fixed at 42 × 32 when there is no image.
                                  // Otherwise it takes the image size shrunk by
                                  // ShrinkToMaximumSize against that 42 × 32 limit.
                                  panel.MinimumSize = panel.MaximumSize = new Size(42, 32);
                                } else {
                                  panel.MinimumSize = panel.MaximumSize = UtilityBase.Current.ShrinkToMaximumSize(image.Size, new Size(42, 32));
                                }

                                var control = new PictureBox();
                                control.Tag = cellDefinition;
                                control.Image = image;
                                control.Dock = DockStyle.Fill;
                                control.SizeMode = PictureBoxSizeMode.Zoom;
                                panel.Controls.Add(control);

                                e = panel;
                                break;
                              }
                            case FieldDisplayControl.CompanyLogoImage:
                            case FieldDisplayControl.GuidImage: {
                                TextBox control = CreateTextBoxControl(cellDefinition.DatabaseColumn, cellDefinition.DisplayControl);
                                control.DataBindings.Add("Text", Item, cellDefinition.DatabaseColumn.Name, false, DataSourceUpdateMode.OnPropertyChanged);
                                // This branch binds the field's text and switches the box's
                                // auto-complete source to the custom list.
                                control.AutoCompleteSource = AutoCompleteSource.CustomSource;

                                control.Tag = cellDefinition;

                                e = control;
                                break;
                              }
                            case FieldDisplayControl.CustomControl: {
                                if (cellDefinition.GetContent != null) {
                                  // A custom control bound to a column comes from the GetContent
                                  // callback and gets no docking here, unlike the column-less path
                                  // below.
                                  e = cellDefinition.GetContent(this, new GetContentEventArgs(0));
                                } else {
                                  e = null;
                                }
                                break;
                              }
                            case FieldDisplayControl.FileUploadControl: {
                                var control = CreateFileUploadControl(cellDefinition.DatabaseColumn);
                                control.Tag = cellDefinition;

                                e = control;
                                break;
                              }
                            default:
                              // The message names the pane type, the column and the display type,
                              // taking the column's DisplayControl when the field has none. The
                              // throw is caught at the end of the build, so controls already added
                              // stay, and the flags are still cleared afterwards.
                              throw new Exception(string.Format(DataContext.Current.Translations.fenladex_unknown_displaycontrol_on_detailspanebase,
                                  GetType().ToString(), cellDefinition.DatabaseColumn.Name, cellDefinition.DisplayControl ?? cellDefinition.DatabaseColumn.DisplayControl));
                          }
                        }
                      } else if (cellDefinition.GetContent != null) {
                        // For a field without a column, GetContent supplies the control with
                        // GetContentEventArgs(0). A null result means the row has no value
                        // control.
                        e = cellDefinition.GetContent(this, new GetContentEventArgs(0));

                        if (e != null) {
                          // A FlowLayoutPanel is auto-sized to fill its cell. Any other returned
                          // control is docked to the top.
                          if (e is FlowLayoutPanel) {
                            ((FlowLayoutPanel)e).AutoSize = true;
                            e.Dock = DockStyle.Fill;
                          } else {
                            e.Dock = DockStyle.Top;
                          }
                        }
                      } else {
                        e = null;
                      }

                      if (e != null) {
                        // When a PostText is set, the value control and a suffix label are placed
                        // side by side in a one-row table, and that table replaces e.
                        if (cellDefinition.PostText != null) {
                          TableLayoutPanel postTextPanel = new TableLayoutPanel();
                          postTextPanel.Dock = DockStyle.Fill;
                          postTextPanel.RowCount = 1;
                          postTextPanel.ColumnCount = 2;
                          // The three numeric spin types get a 40-pixel editor column. Other
                          // editors size their column to content.
                          if (cellDefinition.DisplayControl == FieldDisplayControl.SpinEditPercentage ||
                          cellDefinition.DisplayControl == FieldDisplayControl.SpinEditNumberKilometer ||
                          cellDefinition.DisplayControl == FieldDisplayControl.SpinEditBillableDay) {
                            postTextPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
                          } else {
                            postTextPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                          }

                          postTextPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                          // This inner margin is kept, because the later margin assignment goes to
                          // the wrapping table, not to the editor.
                          e.Margin = new System.Windows.Forms.Padding(0, 6, 2, 6);
                          postTextPanel.Controls.Add(e, 0, 0);

                          AdvancedLabel label = CreateLabelControl(true);
                          label.Text = cellDefinition.PostText;
                          postTextPanel.Controls.Add(label, 1, 0);
                          postTextPanel.AutoSize = true;

                          e = postTextPanel;
                        }
                      }

                      // The definition keeps the final control, which may be the post-text wrapper
                      // or null.
                      cellDefinition.Control = e;

                      if (e != null) {
                        e.TabIndex = ti;
                        ti += 1;

                        // The value goes one column right of its label, on the row found in the
                        // occupancy search.
                        e.Margin = new System.Windows.Forms.Padding(0, 4, 5, 4);
                        l.Controls.Add(e, colPosition + 1, rowPosition);

                        int width = cellDefinition.Width ?? 1;
                        if (width > 1) {
                          // The span is 1 + 2 × (width − 1) columns. For example, Width 2 spans 3
                          // columns, from colPosition + 1 to colPosition + 3.
                          l.SetColumnSpan(e, 1 + (width - 1) * 2);
                        }

                        int height = cellDefinition.Height ?? 1;
                        if (height > 1) {
                          // A Height above 1 spans that many grid rows, matching the cells marked
                          // in gridOccupied.
                          l.SetRowSpan(e, height);
                        }
                      }
                    }
                  }

                  l.ResumeLayout();
                  l.PerformLayout();

                  // The pane's MinimumSize is overwritten for each group, so the last shown
                  // group's table sets it.
                  MinimumSize = l.MinimumSize;
                }
              }
            }
            AutoScroll = true;
            // Auto-scroll uses the outer table's preferred size as the minimum, so scroll bars
            // appear when the pane is smaller than the built layout.
            AutoScrollMinSize = t.GetPreferredSize(Size.Empty);

            // After a language change the custom tool strip buttons are cleared before
            // InitializeDocument runs.
            if (languageChanged)
              CustomToolStripButtons.Clear();

            // A change of data source alone rebuilds the fields but does not run
            // InitializeDocument or RefreshTitle.
            if (shouldInitialize || languageChanged) {
              InitializeDocument();
              RefreshTitle();
            }
          } catch (Exception e) {
            // Any error while building is handed on here rather than rethrown. The add-in events
            // and flag resets after the finally block still run.
            UtilityBase.Current.HandleUnexpectedException(e, false, null, true, null);
          } finally {
            // These calls undo SuspendLayout and SuspendPainting from the start of the build, then
            // redraw the rebuilt pane.
            UtilityBase.Current.ResumePainting(Handle);
            ResumeLayout();
            PerformLayout();
            Refresh();
          }

          UtilityBase.Current.RaiseAddInEvent("ComponentInitialized", function, this, Item, null);

          if (this.afterInitializeHandler != null)
            this.afterInitializeHandler(this, EventArgs.Empty);

          UtilityBase.Current.RaiseAddInEvent("ComponentDataBindingStarting", function, this, Item, null);

          if (beforeActivateHandler != null)
            beforeActivateHandler(this, EventArgs.Empty);

          // The strip is taken off the manager's panel before its items are rebuilt. The block
          // below puts it back only if it ends up with items.
          if (documentManager != null) {
            if (documentManager.DefaultToolStripPanel != null && toolStrip != null)
              documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
          }

          // The same ToolStrip instance is kept across rebuilds and is created only the first
          // time.
          if (toolStrip == null)
            toolStrip = new ToolStrip();

          toolStrip.Stretch = true;
          // The strip is rebuilt from CustomToolStripButtons in list order, then handed to
          // CreateHelpToolstripButton with the parent form and HelpTopic.
          toolStrip.Items.Clear();

          foreach (ToolStripItem customToolStripButton in CustomToolStripButtons) {
            toolStrip.Items.Add(customToolStripButton);
          }

          UtilityBase.Current.CreateHelpToolstripButton(ParentForm, toolStrip, HelpTopic);

          // Both flags are cleared even if the build above failed. Later calls then skip the
          // rebuild until another member sets a flag again.
          shouldInitialize = false;
          datasourceChanged = false;
        }

        if (documentManager != null)
          if (documentManager.DefaultToolStripPanel != null) {
            // This runs on every activation. It re-adds the strip to the manager's panel only when
            // the strip is not already there and has at least one item.
            if (!documentManager.DefaultToolStripPanel.Controls.Contains(toolStrip) && toolStrip != null) {
              if (toolStrip.Items.Count > 0) {
                documentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
              }
            }
          }

        isActivated = true;

        UtilityBase.Current.RaiseAddInEvent("ComponentDataBound", function, this, Item, null);

        if (this.afterActivateHandler != null)
          this.afterActivateHandler(this, EventArgs.Empty);

        // initializeNewHandler runs on every activation while the item is still new, not only on
        // the first.
        if (this.Item != null && this.Item.IsNew)
          if (this.initializeNewHandler != null)
            this.initializeNewHandler(this, EventArgs.Empty);
      } catch (Exception ex) {
        // This catch covers the missing data source check and anything thrown outside the build's
        // own try block.
        UtilityBase.Current.HandleUnexpectedException(ex, false, null, true, null);
      }
    }

    #endregion
  }
}
