/*
 * A user control that lists hook records in an Infragistics grid, bound through a BindingSource.
 * The constructor builds the controls and then limits the grid's keys using the static column
 * definitions. SetDataSource stores the database settings and the hook list, then rebinds the grid
 * to that list. Each public step sends exceptions to the shared unexpected-exception handler
 * instead of throwing them. The second column definition carries a custom filter converter that
 * shows each row's file size as text.
 */
namespace Draritix.Producer.Control.Editors
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  using Infragistics.Win;
  using Infragistics.Win.UltraWinGrid;

  using Draritix.Control.Properties;
  using Draritix.Data;
  using Draritix.Producer.Windows.Forms;
  using Draritix.SqlStudio.Connections;

  using Lookups;

  using NMatrix.Schematron;

  /// <summary>
  /// Editor to view all hooks.
  /// </summary>
  public class HookList
    : EditorBase
  {
    /// <summary>
    /// Grid column definitions.
    /// </summary>
    private readonly static ColumnDefinitionCollection CcolumnDefinition = new ColumnDefinitionCollection
    {
      { null, Resources.HookList_HookList_cName, Resources.HookList_HookList_cName_Tooltip, null, 225, ColumnOptions.Master, null, true, true, true},
      { null, Resources.HookList_HookList_cName_Case, Resources.HookList_HookList_cName_Case_Tooltip, null, 58, ColumnOptions.Master, null, true, true, true, CustomDataFilter},
      { null, Resources.HookList_HookList_cObjectType, Resources.HookList_HookList_cObjectType_Tooltip, null, 85, ColumnOptions.Master, null, true, true, true},
      { null, Resources.HookList_HookList_cText, Resources.HookList_HookList_cText_Tooltip, null, 87, ColumnOptions.Master, null, true, true, true},
      { null, Resources.HookList_HookList_cTimeLength, Resources.HookList_HookList_cTimeLength_Tooltip, null, 102, ColumnOptions.Master, null, true, true, true},
      { null, Resources.HookList_HookList_cStartedAt, Resources.HookList_HookList_cStartedAt_Tooltip, null, 88, ColumnOptions.Master, null, true, true, true},
      { null, Resources.HookList_HookList_cEndedAt, Resources.HookList_HookList_cEndedAt_Tooltip, null, 95, ColumnOptions.Master, null, true, true, true}
    };

    /// <summary>
    /// Settings of the current database.
    /// </summary>
    private iea_database_v _settings;

    /// <summary>
    /// List of hooks.
    /// </summary>
    private List<iea_hooks_v> _hooks;

    /// <summary>
    /// Designer components.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// Grid showing the hooks.
    /// </summary>
    private UltraGrid ultraGridMain;

    /// <summary>
    /// Binding source of the grid.
    /// </summary>
    private BindingSource bindingSourceMain;

    /// <summary>
    /// Constructor.
    /// </summary>
    public HookList()
    {
      try
      {
        // This must run first, because SetAllowedKeys below needs ultraGridMain to exist.
        InitializeComponent();

        // If InitializeComponent throws, this step is skipped and the catch reports the error.
        ultraGridMain.SetAllowedKeys(CcolumnDefinition, null);
      }
      catch (Exception ex)
      {
        // The null-conditional means a missing Context still lets the error be reported, with a
        // null trace id.
        Utility.Current.HandleUnexpectedException(ex, Settings.Default.TraceExceptionStackTrace, null, Settings.Default.ShowExceptionDialog, Context?.TraceId);
      }
    }

    /// <summary>
    /// Sets the database to be used.
    /// </summary>
    /// <param name="settings">Settings of connection to database.</param>
    /// <param name="hooks">Hooks in the database.</param>
    public void SetDataSource(iea_database_v settings, List<iea_hooks_v> hooks)
    {
      try
      {
        // The caller's list is kept by reference, not copied.
        _settings = settings;
        _hooks = hooks;

        // The private overload does the rebinding, so both overloads share one binding path.
        SetDataSource();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, Settings.Default.TraceExceptionStackTrace, null, Settings.Default.ShowExceptionDialog, Context?.TraceId);
      }
    }

    /// <summary>
    /// Set all tables.
    /// </summary>
    private void SetDataSource()
    {
      try
      {
        // This replaces the design-time source, typeof(iea_hooks_v), with the actual list, and the
        // grid then builds its rows from it.
        bindingSourceMain.DataSource = _hooks;
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, Settings.Default.TraceExceptionStackTrace, null, Settings.Default.ShowExceptionDialog, Context?.TraceId);
      }
    }

    /// <summary>
    /// Converts the values of the filtered column, showing the file size as text.
    /// </summary>
    private static object CustomDataFilter(object sender, CustomDataFilterEventArgs e)
    {
      // The casts assume the filter is raised for a grid cell whose row is bound to an
      // iea_hooks_v.
      var cell = (UltraGridCell)e.Context;
      var hook = (iea_hooks_v)cell.Row.ListObject;

      switch (e.Direction)
      {
        case ConversionDirection.ToComparable:

          // Not handled, so the grid compares the original cell value in its default way.
          e.Handled = false;
          return e.Value;

        case ConversionDirection.FromComparable:

          // The incoming value is ignored, and the row's byte count is formatted instead.
          e.Handled = true;
          return Utility.Current.GetByteText(hook.hok_file_size_bytes);

        // A value that cannot be converted becomes null, and the event is marked handled so the
        // grid uses that null.
        default: // ConversionDirection.FromInvalidValue.
          e.Handled = true;

          return null;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The components container owns bindingSourceMain, so disposing it also releases the
        // binding source.
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls of the editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      var ultraGridBand1 = new UltraGridBand(ResourceStrings.ReadInternedString(21196), ResourceBlob.ReadInt32(12332));
      var ultraGridColumn1 = new UltraGridColumn(ResourceStrings.ReadInternedString(21219));
      var ultraGridColumn2 = new UltraGridColumn(ResourceStrings.ReadInternedString(21232));
      var ultraGridColumn3 = new UltraGridColumn(ResourceStrings.ReadInternedString(21245));
      var ultraGridColumn4 = new UltraGridColumn(ResourceStrings.ReadInternedString(21254));
      var ultraGridColumn5 = new UltraGridColumn(ResourceStrings.ReadInternedString(21283));
      var ultraGridColumn6 = new UltraGridColumn(ResourceStrings.ReadInternedString(21314));
      var ultraGridColumn7 = new UltraGridColumn(ResourceStrings.ReadInternedString(21345));
      var ultraGridColumn8 = new UltraGridColumn(ResourceStrings.ReadInternedString(21370));
      var ultraGridColumn9 = new UltraGridColumn(ResourceStrings.ReadInternedString(21399));
      var ultraGridColumn10 = new UltraGridColumn(ResourceStrings.ReadInternedString(21422));
      var ultraGridColumn11 = new UltraGridColumn(ResourceStrings.ReadInternedString(21445));
      ultraGridMain = new UltraGrid();
      bindingSourceMain = new BindingSource(components);
      ((ISupportInitialize)ultraGridMain).BeginInit();
      ((ISupportInitialize)bindingSourceMain).BeginInit();
      SuspendLayout();
      //
      // ultraGridMain
      //
      ultraGridMain.DataSource = bindingSourceMain;
      ultraGridColumn1.Header.VisiblePosition = ResourceBlob.ReadInt32(12336);
      ultraGridColumn3.Header.VisiblePosition = ResourceBlob.ReadInt32(12340);
      ultraGridColumn4.Header.VisiblePosition = ResourceBlob.ReadInt32(12344);
      ultraGridColumn6.Header.VisiblePosition = ResourceBlob.ReadInt32(12348);
      ultraGridColumn5.Header.VisiblePosition = ResourceBlob.ReadInt32(12352);
      ultraGridColumn7.Header.VisiblePosition = ResourceBlob.ReadInt32(12356);
      ultraGridColumn8.Header.VisiblePosition = ResourceBlob.ReadInt32(12360);
      ultraGridColumn9.Header.VisiblePosition = ResourceBlob.ReadInt32(12364);
      ultraGridColumn10.Header.VisiblePosition = ResourceBlob.ReadInt32(12368);
      ultraGridColumn2.Header.VisiblePosition = ResourceBlob.ReadInt32(12372);
      ultraGridColumn11.Header.VisiblePosition = ResourceBlob.ReadInt32(12376);
      ultraGridBand1.Columns.AddRange(new object[] {
        ultraGridColumn1,
        ultraGridColumn2,
        ultraGridColumn3,
        ultraGridColumn4,
        ultraGridColumn5,
        ultraGridColumn6,
        ultraGridColumn7,
        ultraGridColumn8,
        ultraGridColumn9,
        ultraGridColumn10,
        ultraGridColumn11});
      ultraGridMain.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
      ultraGridMain.Dock = (DockStyle)ResourceBlob.ReadInt32(12428);
      ultraGridMain.Font = new Font(ResourceStrings.ReadInternedString(34), ResourceBlob.ReadSingle(12432), (FontStyle)ResourceBlob.ReadInt32(12436), (GraphicsUnit)ResourceBlob.ReadInt32(12440), (byte)ResourceBlob.ReadInt32(12444));
      ultraGridMain.Location = new Point(ResourceBlob.ReadInt32(12448), ResourceBlob.ReadInt32(12452));
      ultraGridMain.Name = ResourceStrings.ReadInternedString(7613);
      ultraGridMain.Size = new Size(ResourceBlob.ReadInt32(12456), ResourceBlob.ReadInt32(12460));
      ultraGridMain.TabIndex = ResourceBlob.ReadInt32(12464);
      ultraGridMain.Text = ResourceStrings.ReadInternedString(7613);
      //
      // bindingSourceMain
      //
      bindingSourceMain.DataSource = typeof(iea_hooks_v);
      //
      // HookList
      //
      AutoScaleDimensions = new SizeF(ResourceBlob.ReadSingle(12468), ResourceBlob.ReadSingle(12472));
      AutoScaleMode = (AutoScaleMode)ResourceBlob.ReadInt32(12476);
      Controls.Add(ultraGridMain);
      Name = ResourceStrings.ReadInternedString(21470);
      Size = new Size(ResourceBlob.ReadInt32(12480), ResourceBlob.ReadInt32(12484));
      ((ISupportInitialize)ultraGridMain).EndInit();
      ((ISupportInitialize)bindingSourceMain).EndInit();
      ResumeLayout(ResourceBlob.ReadInt32(12488) != 0);
    }
  }
}
