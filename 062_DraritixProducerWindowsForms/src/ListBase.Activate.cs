/*
 * Activate builds the list view and brings it up to date. When shouldInitialize is set, it
 * discards the existing child controls and builds a virtual data source, the grid, and one grid
 * column per entry in columnDefinitions. When initialization or a language change is pending, it
 * sets column captions and widths and rebuilds the toolstrip and context menu according to the
 * user's privileges. It then requires datasourceSet, rebinds the row count when datasourceChanged
 * is set, docks the toolstrip, reloads content when fewer rows are loaded than were fetched, and
 * selects the first entity. The Initialize/Language block depends on the column Tags set while
 * initializing, so that order must hold. Every exception is passed to HandleUnexpectedException
 * and never reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Main data list visualization base.
  /// </summary>
  /// <typeparam name="C">Collection of entities.</typeparam>
  /// <typeparam name="E">Entity.</typeparam>
  /// <typeparam name="F">Entity factory.</typeparam>
  /// <typeparam name="EF">Entity fields factory.</typeparam>
  /// <typeparam name="R">Relations.</typeparam>
  public abstract partial class ListBase<C, E, F, EF, R> : AdvancedControl, IDataSourceCollection<C, E, F, EF, R>, IDocument, IListBase, IGenericUIComponent
    where C : EntityCollectionBase<E>
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
  {
    /// <summary>
    /// Activates this control.
    /// </summary>
    public virtual void Activate()
    {
      // Everything below runs inside this try, so errors thrown here never reach the caller,
      // including the deliberate exceptions for a missing data source or an unsupported display
      // control. Any step that throws leaves the steps after it undone, and the flags those steps
      // would reset keep their current values.
      try
      {
        // A fresh opener is made on each call. Its allowView and allowEdit are filled in below,
        // and the same instance is shared by every ColumnContext and by the audit button's click
        // handler built during this call.
        AuditFormOpener auditFormOpener = new AuditFormOpener();
        auditFormOpener.owner = this;

        // Until an activation has run to its end, isActivated stays false and firstLoad is forced
        // true. That causes the status-change handler to be attached, and firstLoad is cleared
        // straight after.
        if (!isActivated)
        {
          firstLoad = true;
        }

        if (firstLoad)
        {
          DataContextProvider.Current.StatusChange += DataContextProvider_StatusChange;
          firstLoad = false;
        }

        // IsUserPrivileged returns the view right and writes the edit right through the out
        // parameter. The delete menu item further down is only added when both rights are granted.
        auditFormOpener.allowView = UtilityBase.Current.IsUserPrivileged(function, out auditFormOpener.allowEdit);

#region Content
        // The grid, data source, workers and columns are rebuilt from nothing here. Controls.Clear
        // drops any grid left from an earlier initialization. shouldInitialize is only reset after
        // the Initialize/Language block finishes, so a failure anywhere before that causes a full
        // rebuild on the next call.
        if (shouldInitialize)
        {
          // The initialize add-in event is raised before the existing controls are cleared.
          UtilityBase.Current.RaiseAddInEvent("fenladex_list_initialize", function, this, null, null);

          this.Controls.Clear();

          // Two workers are created. Only the second accepts cancellation; the first has
          // WorkerSupportsCancellation left unset.
          applyRefreshBackgroundWorker = new BackgroundWorker();
          applyRefreshBackgroundWorker.DoWork += applyRefreshBackgroundWorker_DoWork;
          applyRefreshBackgroundWorker.RunWorkerCompleted += applyRefreshBackgroundWorker_RunWorkerCompleted;

          waitForApplyBackgroundWorker = new BackgroundWorker();
          waitForApplyBackgroundWorker.WorkerSupportsCancellation = true;
          waitForApplyBackgroundWorker.DoWork += waitForApplyBackgroundWorker_DoWork;
          waitForApplyBackgroundWorker.RunWorkerCompleted += waitForApplyBackgroundWorker_RunWorkerCompleted;

          UltraToolTipManager toolTipManager = new UltraToolTipManager();
          toolTipManager.ContainingControl = this;
          // tipInfo is a balloon tooltip that shows its text unformatted.
          tipInfo = new Infragistics.Win.ToolTip(this);
          tipInfo.ToolTipTextStyle = ToolTipTextStyle.Raw;
          tipInfo.DisplayStyle = ToolTipDisplayStyle.BalloonTip;

          // The data source is virtual: it holds no entity values. Cell contents are supplied by
          // the CellDataRequested handler, and the number of rows is set later through
          // Rows.SetCount.
          ultraDataSource1 = new UltraDataSource();

          ultraDataSource1.CellDataUpdated += ultraDataSource1_CellDataUpdated;
          ultraDataSource1.RowAdding += ultraDataSource1_RowAdding;
          ultraDataSource1.RowDeleting += ultraDataSource1_RowDeleting;
          ultraDataSource1.RowEndEdit += ultraDataSource1_RowEndEdit;
          ultraDataSource1.RowCancelEdit += ultraDataSource1_RowCancelEdit;

          ultraDataSource1.CellDataRequested += ultraDataSource1_CellDataRequested;

          ultraGrid1 = new UltraGrid();

          // SuspendLayout pairs with ResumeLayout(false) at the end of this block, and BeginUpdate
          // pairs with EndUpdate, so the grid does not repaint while its columns are being built.
          this.ultraGrid1.SuspendLayout();

          // 
          // fenladex_grid
          // 

          this.UltraGrid.DisplayLayout.Appearance.ImageVAlign = VAlign.Middle;
          // The grid shows a single band with an Outlook-style group-by area. Clicking a header
          // sorts by several columns, and clicking a cell selects the whole row. Multi-cell
          // operations are limited to copy, and rows are loaded on demand as they scroll into
          // view.
          this.UltraGrid.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
          this.UltraGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.True;
          this.UltraGrid.DisplayLayout.UseFixedHeaders = false;
          this.UltraGrid.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
          this.UltraGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
          this.UltraGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
          this.UltraGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
          this.UltraGrid.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.Copy;
          this.UltraGrid.DisplayLayout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Free;
          this.UltraGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
          this.UltraGrid.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
          this.UltraGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
          this.UltraGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
          this.UltraGrid.DisplayLayout.Override.SelectTypeCol = SelectType.Extended;
          this.UltraGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
          this.UltraGrid.DisplayLayout.Override.TipStyleCell = TipStyle.Show;
          this.UltraGrid.DisplayLayout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRows;
          this.UltraGrid.DisplayLayout.Bands[0].Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
          this.UltraGrid.DisplayLayout.LoadStyle = LoadStyle.LoadOnDemand;
          this.ultraGrid1.InitializeTemplateAddRow += new InitializeTemplateAddRowEventHandler(this.ultraGrid1_InitializeTemplateAddRow);
          this.ultraGrid1.BeforeRowsDeleted += new BeforeRowsDeletedEventHandler(this.ultraGrid1_BeforeRowsDeleted);
          this.ultraGrid1.Error += new ErrorEventHandler(this.ultraGrid1_Error);
          this.ultraGrid1.BeforeCellListDropDown += new CancelableCellEventHandler(this.ultraGrid1_BeforeCellListDropDown);
          this.ultraGrid1.KeyDown += new KeyEventHandler(this.ultraGrid1_KeyDown);
          this.ultraGrid1.InitializeRow += new InitializeRowEventHandler(this.ultraGrid1_InitializeRow);
          this.ultraGrid1.Dock = DockStyle.Fill;
          this.UltraGrid.CreationFilter = new GridCreationFilter();
          this.Controls.Add(this.ultraGrid1);
          // The data source is assigned before its columns are added. Band 0 of the grid therefore
          // mirrors each data column as it is created, which is what allows the lookup by key
          // right after each Add.
          this.UltraGrid.DataSource = ultraDataSource1;
          this.UltraGrid.BeginUpdate();

          // Columns left from an earlier initialization are removed so that adding columns by key
          // cannot collide.
          ultraDataSource1.Band.Columns.Clear();

          UltraGridBand primaryBand = this.UltraGrid.DisplayLayout.Bands[0];

          // Dictionary order does not decide the on-screen order, because each column's
          // VisiblePosition is set from its Position.
          foreach (KeyValuePair<string, ColumnDefinition> kvp in columnDefinitions)
          {
            ColumnDefinition localColumnDefinition2 = kvp.Value;

            // One context is made per column. It is only put to use when the column has a
            // GroupedValueSortSeperator.
            ColumnContext columnContext = new ColumnContext();
            columnContext.auditOpener = auditFormOpener;
            columnContext.columnDefinition = localColumnDefinition2;

            EntityField entityField = null;

            // A bound column whose EntityField name equals its Key must appear in
            // Factory.EntityFields; otherwise the problem is reported and the column is skipped
            // with no grid column at all. entityField stays null for unbound columns and for bound
            // columns whose key differs from the field name, so those columns bypass the
            // display-control switch and get only the generic settings.
            if ((localColumnDefinition2.Options & ColumnOptions.Unbound) == 0)
            {
              if (localColumnDefinition2.EntityField.FieldName == localColumnDefinition2.Key)
              {
                if (!Factory.EntityFields.TryGetValue(localColumnDefinition2.Key, out entityField))
                {
                  // The error is only reported. Activation carries on with the next column
                  // definition.
                  bool handledMissingField = UtilityBase.Current.HandleUnexpectedException(
                    new Exception(string.Format("Column '{0}' has no matching entity field in '{1}'.",
                      localColumnDefinition2.Key,
                      this.GetType().ToString())),
                    false, null, false, null);
                  continue;
                }
              }
            }

            UltraGridColumn column1;

            // An unbound column is added straight to the grid band and has no data source column
            // behind it. A bound column gets a data column, typed when DetermineFieldType returns
            // a type and untyped otherwise.
            if ((localColumnDefinition2.Options & ColumnOptions.Unbound) != 0)
            {
              column1 = primaryBand.Columns.Add(localColumnDefinition2.Key);
            }
            else
            {
              Type rdt = null;
              if (localColumnDefinition2.EntityField != null)
              {
                rdt = DisplayControls.DetermineFieldType(localColumnDefinition2.EntityField, localColumnDefinition2.DisplayControl);
              }
              else
              {
                rdt = null;
              }

              if (rdt != null)
              {
                UltraDataColumn column = ultraDataSource1.Band.Columns.Add(localColumnDefinition2.Key, rdt);
              }
              else
              {
                UltraDataColumn column = ultraDataSource1.Band.Columns.Add(localColumnDefinition2.Key);
              }

              // The grid column is looked up by the same key, relying on the band mirroring the
              // data column that was just added.
              column1 = primaryBand.Columns[localColumnDefinition2.Key];
            }

            column1.Header.VisiblePosition = localColumnDefinition2.Position;

            // Initialize column based on specified column definition.
            if (entityField != null)
            {
              // Every control type not listed in the cases below throws, and through the outer
              // catch that ends the activation.
              switch (localColumnDefinition2.DisplayControl)
              {
                case DisplayControls.AutoCompleteBox:
                case DisplayControls.ComboBox:

                  // A pick list comes from one of two places. The GetDataSource delegate is
                  // checked first, then PickListFactory. With neither set, dataSource stays null
                  // and the column keeps its default style.
                  object dataSource = null;
                  string displayMember = null;
                  string valueMember = null;

                  if (localColumnDefinition2.GetDataSource != null)
                  {
                    // The delegate's result must be an IEnumerable<object>. Anything else fails
                    // the cast and, through the outer catch, abandons the rest of Activate.
                    dataSource = (IEnumerable<object>)localColumnDefinition2.GetDataSource(this, EventArgs.Empty);
                    displayMember = localColumnDefinition2.PickListDisplayMember;
                    // With no value member, the display member serves as both. For example,
                    // display "Name" with an empty value member binds value and display to "Name".
                    if (string.IsNullOrEmpty(localColumnDefinition2.PickListValueMember))
                    {
                      valueMember = localColumnDefinition2.PickListDisplayMember;
                    }
                    else
                    {
                      valueMember = localColumnDefinition2.PickListValueMember;
                    }

                  }
                  else if (localColumnDefinition2.PickListFactory != null)
                  {
                    // A factory-backed pick list cannot work without a value field. This exception
                    // ends activation through the outer catch.
                    if (localColumnDefinition2.PickListValueField == null)
                    {
                      throw new ArgumentNullException(
                        DataContext.Current.Translations.fenladex_details_edit_base_picklist_requires_value_field,
                        this.GetType().ToString());
                    }

                    // Without a display field, the list shows the value field itself.
                    EntityField displayField = null;
                    if (localColumnDefinition2.PickListDisplayField != null)
                    {
                      displayField = localColumnDefinition2.PickListDisplayField;
                    }
                    else
                    {
                      displayField = localColumnDefinition2.PickListValueField;
                    }

                    FilterObject filter = null;
                    if (localColumnDefinition2.GetPickListFilterObject != null)
                    {
                      filter = localColumnDefinition2.GetPickListFilterObject(this,
                        new GetListFilterObjectEventArgs(this, localColumnDefinition2.EntityField));
                    }

                    // With no filter callback, or one that returns null, an empty filter object is
                    // used.
                    if (filter == null)
                    {
                      filter = new FilterObject();
                    }

                    // Only the needed fields are fetched when the filter names none: the primary
                    // key, the display field, and the value field if it differs. For example,
                    // value Code with display Name gives [PK, Name, Code]; value Code with no
                    // display field gives [PK, Code].
                    if ((filter.SelectFields == null || filter.SelectFields.Count == 0))
                    {
                      List<EntityField> efsl = new List<EntityField>();
                      efsl.Add(localColumnDefinition2.PickListFactory.EntityFields.PK);
                      efsl.Add(displayField);
                      if (displayField != localColumnDefinition2.PickListValueField)
                      {
                        efsl.Add(localColumnDefinition2.PickListValueField);
                      }
                      filter.SelectFields = efsl;
                    }

                    // The pick list rows are fetched while Activate runs, once per combo column.
                    IEntityCollection pickListRowsCollection =
                      localColumnDefinition2.PickListFactory.FetchMulti(
                      filter, false, 0, true);

                    dataSource = pickListRowsCollection;

                    // For a nullable entity field, a blank row with null value and null display is
                    // inserted at index 0 so the cell can be cleared.
                    if (localColumnDefinition2.EntityField.Nullable)
                    {
                      pickListRowsCollection.InsertEmptyItem(
                        0,
                        localColumnDefinition2.PickListValueField.FieldName, null, displayField.FieldName,
                        null);
                    }

                    displayMember = displayField.FieldName;
                    valueMember = localColumnDefinition2.PickListValueField.FieldName;
                  }

                  if (dataSource != null)
                  {
                    // Each column gets its own dropdown. All of its columns except the display
                    // member are hidden, and its headers are hidden too, so only the display text
                    // appears in the list.
                    UltraDropDown dd = new UltraDropDown();
                    dd.DropDownWidth = 150;
                    dd.SetDataBinding(dataSource, null);
                    dd.ValueMember = valueMember;
                    dd.DisplayMember = displayMember;
                    dd.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;

                    foreach (UltraGridColumn ugc in dd.DisplayLayout.Bands[0].Columns)
                    {
                      if (!string.Equals(ugc.Key, displayMember))
                      {
                        ugc.Hidden = true;
                      }
                    }

                    dd.DisplayLayout.Bands[0].ColHeadersVisible = false;

                    // ComboBox uses the plain DropDown style. AutoCompleteBox uses
                    // DropDownValidate, which checks typed text against the list.
                    if (localColumnDefinition2.DisplayControl == DisplayControls.ComboBox)
                    {
                      column1.Style = ColumnStyle.DropDown;
                    }
                    else if (localColumnDefinition2.DisplayControl == DisplayControls.AutoCompleteBox)
                    {
                      column1.Style = ColumnStyle.DropDownValidate;
                    }

                    column1.ValueList = dd;
                  }
                  break;

                // The BooleanGroupByEvaluator controls how rows are grouped by this column's check
                // value.
                case DisplayControls.CheckBox:

                  CheckEditor ce = new CheckEditor();
                  ce.CheckAlign = ContentAlignment.MiddleCenter;

                  column1.Editor = ce;
                  column1.Style = ColumnStyle.CheckBox;
                  column1.GroupByEvaluator = new BooleanGroupByEvaluator();
                  break;

                // The entity field's Precision is the total digit count and its Scale is the
                // decimal count; a missing value counts as 0.
                case DisplayControls.NumberField:
                case DisplayControls.CurrencyField:

                  column1.Style = ColumnStyle.Double;
                  column1.CellAppearance.TextHAlign = HAlign.Right;
                  column1.CellAppearance.TextVAlign = VAlign.Middle;

                  Nullable<int> precision = localColumnDefinition2.EntityField.Precision;
                  int decimal1 = precision.GetValueOrDefault(0);
                  precision = localColumnDefinition2.EntityField.Scale;
                  int decimal2 = precision.GetValueOrDefault(0);

                  // The default format shows the scale's number of decimals; for example, scale 2
                  // gives "F2". Writing to the ColumnDefinition means this default survives later
                  // reinitializations.
                  if (string.IsNullOrEmpty(localColumnDefinition2.Format))
                  {
                    localColumnDefinition2.Format = string.Format("F{0}", decimal2);
                  }

                  // A format of "{Number:Q}" followed by an integer also builds an input mask. For
                  // example, precision 10 with "{Number:Q}2" gives "{double:-8.2}", or
                  // "{double:8.2}" when ValueIncludesPrefix is set. If no integer follows,
                  // TryParse fails and no mask is set. In both cases the raw format string is
                  // still assigned below.
                  if (localColumnDefinition2.Format.StartsWith("{Number:Q}"))
                  {
                    int ss = 0;
                    if (int.TryParse(localColumnDefinition2.Format.Replace("{Number:Q}", ""), out ss))
                    {
                      column1.MaskInput =
                        "{double:"
                        + ((localColumnDefinition2.Options & ColumnOptions.ValueIncludesPrefix) != 0 ? 
                          "" : "-")
                        + (decimal1 - ss)
                        + "."
                        + ss
                        + "}";
                    }
                  }

                  column1.Format = (localColumnDefinition2.Format);
                  break;

                // Percentages follow the same default-format and mask rules as number fields.
                case DisplayControls.PercentageField:

                  column1.Style = ColumnStyle.Double;
                  column1.CellAppearance.TextHAlign = HAlign.Right;
                  column1.CellAppearance.TextVAlign = VAlign.Middle;

                  Nullable<int> precision5 = localColumnDefinition2.EntityField.Precision;
                  int p2 = precision5.GetValueOrDefault(0);
                  precision5 = localColumnDefinition2.EntityField.Scale;
                  int f3 = precision5.GetValueOrDefault(0);

                  if (string.IsNullOrEmpty(localColumnDefinition2.Format))
                  {
                    localColumnDefinition2.Format = string.Format("F{0}", f3);
                  }

                  if (localColumnDefinition2.Format.StartsWith("{Number:Q}"))
                  {
                    int ss4 = 0;
                    if (int.TryParse(localColumnDefinition2.Format.Replace("{Number:Q}", ""), out ss4))
                    {
                      column1.MaskInput =
                        "{double:"
                        + ((localColumnDefinition2.Options & ColumnOptions.ValueIncludesPrefix) != 0 ? 
                          "" : "-")
                        + (p2 - ss4)
                        + "."
                        + ss4
                        + "}";
                    }
                  }

                  column1.Format = (localColumnDefinition2.Format);
                  break;

                case DisplayControls.DurationField:

                  column1.Style = ColumnStyle.Double;
                  column1.CellAppearance.TextHAlign = HAlign.Right;
                  column1.CellAppearance.TextVAlign = VAlign.Middle;

                  Nullable<int> precision4 = localColumnDefinition2.EntityField.Precision;
                  int p1 = precision4.GetValueOrDefault(0);
                  precision4 = localColumnDefinition2.EntityField.Scale;
                  int f1 = precision4.GetValueOrDefault(0);
                  // p1 becomes the number of integer digits, precision minus scale. The default
                  // format is "F0" whatever the scale.
                  p1 = p1 - f1;
                  int f2 = 0;

                  if (string.IsNullOrEmpty(localColumnDefinition2.Format))
                  {
                    localColumnDefinition2.Format = string.Format("F{0}", f2);
                  }

                  // The mask is taken from the integer digits here. For example, precision 8,
                  // scale 2 and "{Number:Q}2" give p1 = 6 and the mask "{double:-4.2}".
                  if (localColumnDefinition2.Format.StartsWith("{Number:Q}"))
                  {
                    int ss3 = 0;
                    if (int.TryParse(localColumnDefinition2.Format.Replace("{Number:Q}", ""), out ss3))
                    {
                      column1.MaskInput =
                        "{double:"
                        + ((localColumnDefinition2.Options & ColumnOptions.ValueIncludesPrefix) != 0 ? 
                          "" : "-")
                        + (p1 - ss3)
                        + "."
                        + ss3
                        + "}";
                    }
                  }

                  column1.Format = (localColumnDefinition2.Format);
                  break;

                case DisplayControls.DateField:

                  column1.Style = ColumnStyle.DateTime;
                  column1.GroupByEvaluator = new DateTimeGroupByEvaluator();
                  column1.CellAppearance.TextHAlign = HAlign.Right;
                  column1.CellAppearance.TextVAlign = VAlign.Middle;

                  // "d" is the standard .NET short-date format. The date-time cases below use "g"
                  // (short date and time) and "G" (long time, with seconds).
                  if (string.IsNullOrEmpty(localColumnDefinition2.Format))
                  {
                    localColumnDefinition2.Format = "d";
                  }
                  // Setting Nullable.Null stores an emptied date cell as null.
                  column1.Nullable = Infragistics.Win.UltraWinGrid.Nullable.Null;

                  column1.Format = (localColumnDefinition2.Format);
                  break;

                case DisplayControls.DateTimeField:
                  column1.Style = ColumnStyle.DateTime;
                  column1.GroupByEvaluator = new DateTimeGroupByEvaluator();
                  column1.CellAppearance.TextHAlign = HAlign.Right;
                  column1.CellAppearance.TextVAlign = VAlign.Middle;
                  if (string.IsNullOrEmpty(localColumnDefinition2.Format))
                  {
                    localColumnDefinition2.Format = "g";
                  }
                  column1.Nullable = Infragistics.Win.UltraWinGrid.Nullable.Null;
                  column1.Format = (localColumnDefinition2.Format);
                  break;

                case DisplayControls.DateTimeSecondsField:

                  column1.Style = ColumnStyle.DateTime;
                  column1.GroupByEvaluator = new DateTimeGroupByEvaluator();
                  column1.CellAppearance.TextHAlign = HAlign.Right;
                  column1.CellAppearance.TextVAlign = VAlign.Middle;

                  if (string.IsNullOrEmpty(localColumnDefinition2.Format))
                  {
                    localColumnDefinition2.Format = "G";
                  }
                  column1.Nullable = Infragistics.Win.UltraWinGrid.Nullable.Null;
                  column1.Format = (localColumnDefinition2.Format);
                  break;

                // These controls need no setup specific to their type here. The text-like ones are
                // made multi-line further down.
                case DisplayControls.TextArea:
                case DisplayControls.ExpandedTextArea:
                case DisplayControls.HyperLinkCoupled:
                case DisplayControls.Button:
                case DisplayControls.EditBox:
                case DisplayControls.HyperLink:
                  break;

                case DisplayControls.PictureBox:
                case DisplayControls.PictureLink:
                  column1.CellAppearance.ImageHAlign = HAlign.Center;
                  EmbeddableImageRenderer eir = new EmbeddableImageRenderer();
                  eir.ScaleImage = ScaleImage.OnlyWhenNeeded;
                  eir.DrawBorderShadow = false;

                  // Only unbound columns are retyped to Image; a bound column keeps the type of
                  // its data column.
                  if (column1.DataType != typeof(Image))
                  {
                    if (!column1.IsBound)
                    {
                      column1.DataType = typeof(Image);
                    }
                  }

                  column1.Editor = eir;

                  // A new Appearance replaces the column's cell appearance, so only centred image
                  // alignment is kept.
                  Infragistics.Win.Appearance columnCellAppearance = new Infragistics.Win.Appearance();
                  columnCellAppearance.ImageHAlign = HAlign.Center;
                  column1.CellAppearance = columnCellAppearance;
                  break;

                // These controls, and any value not listed, cannot be shown in a list and throw a
                // translated error naming the type, field and control.
                case DisplayControls.MultipleValueField:
                case DisplayControls.MultipleValueGrid:
                case DisplayControls.OptionButtons:
                default:
                  throw new Exception(string.Format(DataContext.Current.Translations.fenladex_unknown_displaycontrol_on_listbase,
                    this.GetType().ToString(),
                    localColumnDefinition2.EntityField.FieldName,
                    localColumnDefinition2.DisplayControl));
              }
            }

            // Read-only definitions make cells non-editable, whatever editor was set above.
            if (localColumnDefinition2.ReadOnly)
            {
              column1.CellActivation = Activation.NoEdit;
            }

            // The definition is stored on the column. The Initialize/Language block reads it back
            // with no null check for width and caption, so each band column needs one.
            column1.Tag = localColumnDefinition2;

            // Picture columns never allow filtering, group-by or summaries, whatever their
            // ShowFilter, ShowGroupBy and ShowSummary flags say.
            if (!localColumnDefinition2.ShowFilter
              || localColumnDefinition2.DisplayControl == DisplayControls.PictureBox
              || localColumnDefinition2.DisplayControl == DisplayControls.PictureLink)
            {
              column1.AllowRowFiltering = DefaultableBoolean.False;
            }

            if (!localColumnDefinition2.ShowGroupBy
              || localColumnDefinition2.DisplayControl == DisplayControls.PictureBox
              || localColumnDefinition2.DisplayControl == DisplayControls.PictureLink)
            {
              column1.AllowGroupBy = DefaultableBoolean.False;
            }

            if (!localColumnDefinition2.ShowSummary
              || localColumnDefinition2.DisplayControl == DisplayControls.PictureBox
              || localColumnDefinition2.DisplayControl == DisplayControls.PictureLink)
            {
              column1.AllowRowSummaries = AllowRowSummaries.False;
            }

            // A custom data filter needs a text editor. Every column except Image or Bitmap
            // columns gets a new EditorWithText, which replaces an editor set earlier, such as a
            // CheckEditor. The filter then goes on whichever editor the column ends up with.
            if (localColumnDefinition2.CustomDataFilter != null)
            {
              IEditorDataFilter customFilter = new CustomDataFilter(localColumnDefinition2.CustomDataFilter, null);

              if (column1.DataType != typeof(Image))
              {
                if (column1.DataType != typeof(Bitmap))
                {
                  column1.Editor = new EditorWithText();
                }
              }

              if (column1.Editor != null)
              {
                column1.Editor.DataFilter = customFilter;
              }
            }

            if (!string.IsNullOrEmpty(localColumnDefinition2.GroupedValueSortSeperator))
            {
              // BeforeRowFilterDropDown is a grid-wide event, so each column with a separator adds
              // its own handler.
              ultraGrid1.BeforeRowFilterDropDown += columnContext.HandleBeforeRowFilterDropDown;
            }

            #region DisplayControls

            // Text-like controls wrap across lines, are top-aligned, and end with an ellipsis when
            // the text is cut off.
            if (localColumnDefinition2.DisplayControl == DisplayControls.HyperLink
                || localColumnDefinition2.DisplayControl == DisplayControls.HyperLinkCoupled
                || localColumnDefinition2.DisplayControl == DisplayControls.TextArea
                || localColumnDefinition2.DisplayControl == DisplayControls.ExpandedTextArea
                || localColumnDefinition2.DisplayControl == DisplayControls.EditBox)
            {
              column1.CellMultiLine = DefaultableBoolean.True;
              column1.CellAppearance.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
              column1.CellAppearance.TextVAlign = VAlign.Top;
            }

            #endregion

            if ((localColumnDefinition2.Options & ColumnOptions.IsPickListKey) != 0)
            {
              // Pick-list key columns are added to the band's sort as ascending and not grouped.
              primaryBand.SortedColumns.Add(column1, false, false);
            }
          }

          ultraGrid1.MouseEnterElement += new UIElementEventHandler(this.ultraGrid1_MouseEnterElement);
          ultraGrid1.MouseLeaveElement += new UIElementEventHandler(this.ultraGrid1_MouseLeaveElement);
          ultraGrid1.InitializeLayout += new InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
          ultraGrid1.MouseDown += new MouseEventHandler(this.ultraGrid1_MouseDown);
          ultraGrid1.DoubleClickRow += new DoubleClickRowEventHandler(this.ultraGrid1_DoubleClickRow);
          ultraGrid1.AfterRowActivate += new EventHandler(this.ultraGrid1_AfterRowActivate);
          this.UltraGrid.EndUpdate();
          // Passing false resumes layout without forcing an immediate layout pass.
          this.ultraGrid1.ResumeLayout(false);
        }
        #endregion

        #region Language

        if (languageChanged)
        {
          // Custom buttons are cleared before InitializeDocument runs below, under a condition
          // that covers this one, so they are not carried over from the previous language.
          CustomToolStripButtons.Clear();
          CustomContextMenuButtons.Clear();
        }
        #endregion

        #region Initialize/Language
        if (shouldInitialize || languageChanged)
        {
          // InitializeDocument runs before the toolstrip and context menu read
          // CustomToolStripButtons and CustomContextMenuButtons.
          InitializeDocument();

          UltraGridBand primaryBand = this.UltraGrid.DisplayLayout.Bands[0];

          foreach (UltraGridColumn ugc in primaryBand.Columns)
          {
            ColumnDefinition cd = ugc.Tag as ColumnDefinition;

            // The base width is the definition's width plus 20 when there is an image field,
            // otherwise plus 4.
            ugc.Width = cd.Width +
              (cd.ImageEntityField != null ? 20 : 4);

            if (string.IsNullOrEmpty(cd.Label))
            {
              ugc.Header.Caption = string.Empty;
            }
            else
            {
              ugc.Header.Caption = DataContext.Current.GetTranslation(cd.Label);
            }

            // At least column header width + image + padding.

            ugc.Width = Math.Max(
              ugc.Width,
              Math.Min(ugc.Width + 40, ugc.Header.Caption.Length * 10) + 20);
          }

          #region Toolstrip

          // An existing toolstrip is reused and emptied, so it keeps its place in the tool panel.
          // Its first item is always the BaseTitle label.
          if (toolStrip == null)
          {
            toolStrip = new ToolStrip();
          }
          toolStrip.Stretch = true;

          toolStrip.Items.Clear();

          {
            int s1 = toolStrip.Items.Add(
              new ToolStripLabel(BaseTitle));
          }

          foreach (ToolStripItem item in CustomToolStripButtons)
          {
            int s1 = toolStrip.Items.Add(item);
          }

          #endregion

          #region Context menu

          // A new context menu replaces the grid's previous one on every initialization or
          // language change.
          contextMenu = new ContextMenuStrip();
          contextMenu.Opening += new CancelEventHandler(contextMenu_Opening);
          this.UltraGrid.ContextMenuStrip = contextMenu;

          // The Open item needs a summary form and the right to use that form's function code.
          ISummaryBaseForm summaryForm = CreateSummaryForm();

          if (summaryForm != null)
          {
            if (UtilityBase.Current.IsUserPrivileged(summaryForm.FunctionCode))
            {
              ToolStripMenuItem cmos = new ToolStripMenuItem(
                DataContext.Current.Translations.fenladex_open,
                null, delegate(object sender, EventArgs e) { OpenItem(); });

              int cmo = contextMenu.Items.Add(cmos);
            }
          }

          #endregion

          IDetailsEditBaseForm addEditForm = CreateAddEditForm();

          if (addEditForm != null)
          {
            bool userAllowed;

            // Add and Edit need both a true return value and a true userAllowed from the privilege
            // check on the add/edit form's function code.
            if (UtilityBase.Current.IsUserPrivileged(addEditForm.FunctionCode, out userAllowed))
            {
              if (userAllowed)
              {
                DropDownItemList l = CreateAddButtonSubItems();

                // With no sub-items, a single Add button is shown. Otherwise a dropdown holds one
                // item per sub-item, and each item carries its Tag to AddItemFromTag_Click.
                if (l == null || l.Count == 0)
                {
                  ToolStripButton fenladex_add = new ToolStripButton(
                    DataContext.Current.Translations.fenladex_add,
                    (System.Drawing.Image)Draritix.Producer.Windows.Forms.Properties.Resources.new_16,
                    this.AddItem_Click);
                  int s1 = toolStrip.Items.Add(fenladex_add);
                }
                else
                {
                  ToolStripDropDownButton ddd = new ToolStripDropDownButton(
                      DataContext.Current.Translations.fenladex_add, (System.Drawing.Image)Draritix.Producer.Windows.Forms.Properties.Resources.new_16);

                  foreach (Draritix.Producer.Windows.Forms.DropDownItem subItem in l)
                  {
                    ToolStripMenuItem item1 = new ToolStripMenuItem(subItem.Label, subItem.Image, this.AddItemFromTag_Click);
                    item1.Tag = subItem.Tag;
                    item1.ToolTipText = subItem.TipText;

                    int j;
                    j = ddd.DropDownItems.Add(item1);
                  }

                  int s1 = toolStrip.Items.Add(ddd);
                }

                ToolStripMenuItem fenladex_edit = new ToolStripMenuItem(
                  DataContext.Current.Translations.fenladex_edit_button,
                  null, this.EditSelectedItem_Click);

                int s = contextMenu.Items.Add(fenladex_edit);
              }
            }
          }

          // Custom context menu items come after Open and Edit.
          foreach (ToolStripItem item in CustomContextMenuButtons)
          {
            int s1 = contextMenu.Items.Add(item);
          }

          #region Report menu's

          // Reports need a non-empty function and a non-empty menu tree for it. The tree is built
          // twice because a toolstrip item can belong to only one owner: once under the toolstrip
          // dropdown and once under the context submenu.
          if (!string.IsNullOrEmpty(function))
          {
            Draritix.Data.Tree<string, ReportingMenuItem> menuByFunction =
              UtilityBase.Current.GetMenusByFunction(function);

            if (menuByFunction != null)
            {
              if (menuByFunction.Count > 0)
              {
                UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);
                ToolStripDropDownButton rb =
                  new ToolStripDropDownButton(DataContext.Current.Translations.fenladex_reports,
                  Draritix.Producer.Windows.Forms.Properties.Resources.report_16);
                int a1 = toolStrip.Items.Add(rb);

                CreateReportMenu(menuByFunction, rb, null);

                UtilityBase.Current.AddSeperatorIfNeeded(contextMenu);
                ToolStripMenuItem reports = new ToolStripMenuItem();
                reports.Text = DataContext.Current.Translations.fenladex_reports;
                reports.Image = Draritix.Producer.Windows.Forms.Properties.Resources.report_16;
                CreateReportMenu(menuByFunction, reports, null);

                int a2 = contextMenu.Items.Add(reports);
              }
            }
          }
          #endregion


          // The audit button's click uses the auditFormOpener made in this call, carrying the
          // allowView and allowEdit values from the top of Activate.
          if (UtilityBase.Current.IsUserPrivileged("ABAB"))
          {
            ToolStripButton fenladex_audit = new ToolStripButton(
              DataContext.Current.Translations.fenladex_audit,
              (System.Drawing.Image)Draritix.Producer.Windows.Forms.Properties.Resources.agent);
            fenladex_audit.Click += new EventHandler(auditFormOpener.OpenAuditForm);

            UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);
            int a = toolStrip.Items.Add(fenladex_audit);
          }

          if (UtilityBase.Current.IsUserPrivileged("ABAC"))
          {
            ToolStripButton fenladex_history = new ToolStripButton(
              DataContext.Current.Translations.fenladex_history,
              (System.Drawing.Image)Draritix.Producer.Windows.Forms.Properties.Resources.history_16);
            fenladex_history.Name = "fenladex_history";
            // Each click opens a new non-modal history form on the Collection current at the time
            // of the click.
            fenladex_history.Click += delegate(object sender, EventArgs e)
            {
              HistoryListForm<C, E, F, EF, R> hlf = new HistoryListForm<C, E, F, EF, R>();
              hlf.SetDataSource(this.Collection, this);
              hlf.Show();
            };

            int a = toolStrip.Items.Add(fenladex_history);
          }

          {
            #region Refreshing

            // Clicking the button itself sets RefreshInterval to 0.
            refreshToolStripButton = new ToolStripSplitButton(
              DataContext.Current.Translations.fenladex_refresh_button,
              (System.Drawing.Image)Draritix.Producer.Windows.Forms.Properties.Resources.Refresh);
            refreshToolStripButton.Click += delegate(object sender, EventArgs e)
            {
                RefreshInterval = 0;
            };

            CreateRefreshMenuItem(0);
            CreateRefreshMenuItem(2);
            CreateRefreshMenuItem(3);
            CreateRefreshMenuItem(4);
            CreateRefreshMenuItem(5);

            // SwitchRefreshSelection is called only after every refresh menu item exists.
            SwitchRefreshSelection();
            UtilityBase.Current.AddSeperatorIfNeeded(toolStrip);
            int rs = toolStrip.Items.Add(refreshToolStripButton);
            #endregion
          }

          UltraGridExtensionMethods.AddExportMenuForGrid(ultraGrid1, toolStrip);
          UtilityBase.Current.CreateHelpToolstripButton(this.ParentForm, toolStrip, this.HelpTopic);

          // Delete needs EnableDelete and both the view and edit rights found at the start of
          // Activate.
          if (this.EnableDelete && auditFormOpener.allowView && auditFormOpener.allowEdit)
          {
            ToolStripMenuItem fenladex_delete_label = new ToolStripMenuItem(
              DataContext.Current.Translations.fenladex_delete_label,
              (System.Drawing.Image)Draritix.Producer.Windows.Forms.Properties.Resources.delete_16, this.DeleteSelectedRows);

            UtilityBase.Current.AddSeperatorIfNeeded(contextMenu);
            int cmd = contextMenu.Items.Add(fenladex_delete_label);
          }

          // This is cleared only once every step above has succeeded.
          shouldInitialize = false;

          UtilityBase.Current.RaiseAddInEvent("fenladex_list_initialized", function, this, null, null);
        }
        #endregion

        // The grid and menus are built before this check. A missing data source still throws, and
        // through the outer catch it skips everything that follows.
        if (!datasourceSet)
        {
          throw new Exception(
            string.Format(DataContext.Current.Translations.fenladex_datasource_not_set_on_listbase,
            this.GetType().ToString()));
        }

        if (datasourceChanged)
        {
          UtilityBase.Current.RaiseAddInEvent("fenladex_list_data_source_changed", function, this, null, Collection);

          this.UltraGrid.BeginUpdate();
          try
          {
            // Setting the count to 0 first discards every virtual row. Setting it to
            // Collection.Count recreates the rows, whose values are requested again through
            // CellDataRequested; a null Collection leaves the grid empty.
            ultraDataSource1.Rows.SetCount(0);

            if (Collection != null)
            {
              ultraDataSource1.Rows.SetCount(Collection.Count);
            }

            this.UltraGrid.DataBind();

            foreach (KeyValuePair<string, ColumnDefinition> kvp in columnDefinitions)
            {
              ColumnDefinition cd = kvp.Value;
              if ((cd.Options & ColumnOptions.IsPickListKey) != 0)
              {
                UltraGridBand primaryBand = this.UltraGrid.DisplayLayout.Bands[0];
                UltraGridColumn column1 = primaryBand.Columns[cd.Key];
              }
            }
          }
          finally
          {
            // EndUpdate also runs when counting or binding throws, so the grid is not left frozen.
            this.UltraGrid.EndUpdate();
          }

          // The flag is cleared only after a successful rebind, so a failed rebind is retried on
          // the next activation.
          datasourceChanged = false;

          if (this.UltraGrid.Rows.Count > 0)
          {
            this.UltraGrid.Rows[0].Selected = true;
          }
        }


        // The toolstrip is docked into the document manager's default panel once. That needs a
        // manager and a panel, at least one item, and PreventAddToolbars set to false.
        if (documentManager != null)
        {
          if (documentManager.DefaultToolStripPanel != null)
          {
            if (!documentManager.DefaultToolStripPanel.Controls.Contains(toolStrip))
            {
              if (toolStrip != null)
              {
                if (toolStrip.Items.Count > 0)
                {
                  if (!PreventAddToolbars)
                  {
                      documentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
                  }
                }
              }
            }
          }
        }

        // When more rows were fetched than the collection holds, the grid is emptied and reloaded.
        // For example, a FetchedRowsCount of 500 with Count 200 clears the selection, zeroes the
        // rows and calls RefreshContent; a FetchedRowsCount of 0 skips this.
        if (Collection != null)
        {
          if (Collection.FetchedRowsCount != 0)
          {
            if (Collection.FetchedRowsCount > Collection.Count)
            {
              ultraGrid1.Selected.Rows.Clear();
              ultraDataSource1.Rows.SetCount(0);
              RefreshContent();
            }
          }
        }

        // The first entity is selected only when the collection has items and nothing is selected
        // yet.
        if (Collection != null)
        {
          if (Collection.Count > 0)
          {
            if (SelectedRow == null)
            {
              SelectedRow = Collection[0];
            }
          }
        }

        RefreshTitle();
        // ExpandAll(true) expands every row, group-by rows included, recursively.
        this.UltraGrid.Rows.ExpandAll(true);

        // isActivated becomes true only on this success path. Until then each call re-attaches the
        // status handler.
        isActivated = true;
        UtilityBase.Current.RaiseAddInEvent("fenladex_list_activated", function, this, null, Collection);
      }
      catch (Exception ex)
      {
        // The result of the handler is ignored, and the exception is never rethrown.
        bool handled = UtilityBase.Current.HandleUnexpectedException(ex, false, null, false, null);
      }
    }
  }
}
