/*
 * A user control that lists changed field records in an Infragistics grid and fills the name,
 * precision and scale cells from a per-instance lookup of field definitions. Callers run
 * Initialize to create the toolbar, then SetDataSource with a database and its changed rows.
 * SetDataSources rebuilds the lookup keyed by fid_id and binds the rows. Activate and Deactivate
 * add the toolbar to the document manager's panel and remove it again. The column definitions are
 * static and shared by every instance, so their converters reach the owning control through the
 * grid's parent to find its lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Control
{
  public class ChangedFieldList : UserControl, IDocument
  {
    /// <summary>
    /// Filled once by the static constructor and shared by all instances, so it must hold no
    /// per-instance data; converters get that through FieldsFor.
    /// </summary>
    private static ColumnDefinitionCollection _columnDefinitions = new ColumnDefinitionCollection();

    static ChangedFieldList()
    {
      // Name column: only ToDisplayText is handled, by looking up the row's fid_id in the owning
      // control's lookup and showing fid_name. ToListSource passes the value through unhandled,
      // and edit text is left to the grid.
      _columnDefinitions.Add(
        default !
        , "fld_ename"
        , "fld_name"
        , default !
        , 100
        , ColumnOptions.NotEditable
        , default !
        , default
        , false
        , false
        , false
        , (_, e) =>
        {
          UltraGridCell        uiCell  = (UltraGridCell)e.Context;
          UltraGridRow         uiRow   = uiCell.Row;
          iea_changed_fields_v changedField                              = (iea_changed_fields_v)uiRow.ListObject;

          switch (e.Direction)
          {
            case ConversionDirection.ToListSource:
              e.Handled = false;
              return e.Value;

            case ConversionDirection.ToDisplayText:
              e.Handled = true;
              // For a row whose fid_id is 12, this shows the fid_name of the field stored under 12
              // for this control's database; an id missing from the lookup makes the dictionary
              // indexer throw.
              iea_fields_v field = FieldsFor(uiRow)[changedField.fid_id];
              return field.fid_name;

            case ConversionDirection.ToEditText:
            default:
              e.Handled = false;
              return null;
          }
        });

      // Precision column: same lookup as the name column, with fid_precision turned into text by
      // Convert.ToString.
      _columnDefinitions.Add(
          default !
          , "fld_precision"
          , "fld_precision"
          , default !
          , 100
          , ColumnOptions.NotEditable
          , default !
          , default
          , false
          , false
          , false
          , (_, e) =>
          {
            UltraGridCell        uiCell       = (UltraGridCell)e.Context;
            UltraGridRow         uiRow        = uiCell.Row;
            iea_changed_fields_v changedField = (iea_changed_fields_v)uiRow.ListObject;

            switch (e.Direction)
            {
              case ConversionDirection.ToListSource:
                e.Handled = false;
                return e.Value;

              case ConversionDirection.ToDisplayText:
                e.Handled = true;
                iea_fields_v field = FieldsFor(uiRow)[changedField.fid_id];
                return Convert.ToString(field.fid_precision);

              case ConversionDirection.ToEditText:
              default:
                e.Handled = false;
                return null;
            }
          });

      // Scale column: same lookup, showing fid_scale as text.
      _columnDefinitions.Add(
          default !
          , "fld_scale"
          , "fld_scale"
          , default !
          , 100
          , ColumnOptions.NotEditable
          , default !
          , default
          , false
          , false
          , false
          , (_, e) =>
          {
            UltraGridCell        uiCell       = (UltraGridCell)e.Context;
            UltraGridRow         uiRow        = uiCell.Row;
            iea_changed_fields_v changedField = (iea_changed_fields_v)uiRow.ListObject;

            switch (e.Direction)
            {
              case ConversionDirection.ToListSource:
                e.Handled = false;
                return e.Value;

              case ConversionDirection.ToDisplayText:
                e.Handled = true;
                iea_fields_v field = FieldsFor(uiRow)[changedField.fid_id];
                return Convert.ToString(field.fid_scale);

              case ConversionDirection.ToEditText:
              default:
                e.Handled = false;
                return null;
            }
          });

      // The id and type columns have no converter, so they show the bound values as they are.
      _columnDefinitions.Add(
          default !
          , "fld_id"
          , "fld_id"
          , default !
          , 100
          , ColumnOptions.NotEditable
          , default !
          , default
          , false
          , false
          , false
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default);

      _columnDefinitions.Add(
          default !
          , "fld_type"
          , "fld_type"
          , default !
          , 100
          , ColumnOptions.NotEditable
          , default !
          , default
          , false
          , false
          , false
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default !
          , default);
    }

    IDocumentManager _documentManager;
    ToolStrip        _toolStrip;
    iea_database_v     _dataTarget;
    List<iea_changed_fields_v> _workingData;

    /// <summary>
    /// Per instance: the converters read the lookup of the panel that owns the grid.
    /// </summary>
    private Dictionary<long, iea_fields_v> _fieldsByNbr;

    /// <summary>
    /// The cast holds only while the grid's parent is this control, as InitializeComponent
    /// arranges. The result is null until SetDataSources has run.
    /// </summary>
    private static Dictionary<long, iea_fields_v> FieldsFor(UltraGridRow uiRow)
    {
      return ((ChangedFieldList)uiRow.Band.Layout.Grid.Parent)._fieldsByNbr;
    }

    private IContainer     components;
    private UltraGrid      uiChangedFieldList;
    private BindingSource  iea_changed_fields_vBindingSource;

    /// <summary>
    /// Errors during setup go to HandleUnexpectedException, so construction does not throw.
    /// </summary>
    public ChangedFieldList()
    {
      try
      {
        InitializeComponent();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// May be called again to replace the database and rows. Errors are handled, not thrown, to the
    /// caller.
    /// </summary>
    public void SetDataSource(iea_database_v settings, List<iea_changed_fields_v> changedFields)
    {
      try
      {
        _dataTarget   = settings;
        _workingData = changedFields;

        SetDataSources();
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    private void SetDataSources()
    {
      try
      {
        // A fresh dictionary on each call keeps entries from an earlier database out. A duplicate
        // fid_id makes Add throw, and the rows are then not bound.
        _fieldsByNbr = new Dictionary<long, iea_fields_v>();

        foreach (var field in Utility.Current.GetFields(_dataTarget))
        {
          _fieldsByNbr.Add(field.fid_id, field);
        }

        // With no list, an empty list is bound so the grid clears instead of keeping earlier rows.
        if (_workingData != null)
        {
          iea_changed_fields_vBindingSource.DataSource = _workingData;
        }
        else
        {
          iea_changed_fields_vBindingSource.DataSource = new List<iea_changed_fields_v>();
        }

        // Runs after binding and passes the toolbar made by Initialize, which is still null if
        // Initialize has not run.
        uiChangedFieldList.SetAllowedKeys(_columnDefinitions, _toolStrip, true);
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Does nothing unless Initialize has supplied a manager and created the toolbar.
    /// </summary>
    public void Activate()
    {
      try
      {
        if (_documentManager != null)
        {
          if (_toolStrip != null)
          {
            _documentManager.DefaultToolStripPanel.Controls.Add(_toolStrip);
          }
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Returns true when removal succeeds or there is nothing to remove, and false only when an
    /// exception was handled.
    /// </summary>
    public bool Deactivate()
    {
      try
      {
        if (_documentManager != null)
        {
          if (_toolStrip != null)
          {
            _documentManager.DefaultToolStripPanel.Controls.Remove(_toolStrip);
          }
        }

        return true;
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }

      return false;
    }

    /// <summary>
    /// Must run before Activate. Each call makes a new toolbar holding one translated label.
    /// </summary>
    public void Initialize(IDocumentManager documentManager)
    {
      try
      {
        _documentManager = documentManager;

        _toolStrip = new ToolStrip();
        _toolStrip.Items.Add(new ToolStripLabel(DataContext.Current.Translations.fenladex_changed_fields));
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Disposing the container also disposes the binding source created with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a band named after the row type with five columns shown in the order precision, name,
    /// scale, id, type. The binding source starts bound to the row type so the grid knows the
    /// schema before rows arrive. The grid is added directly to this control, which FieldsFor
    /// relies on.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      UltraGridBand   band            = new UltraGridBand("iea_changed_fields_v", -1);
      UltraGridColumn precisionColumn = new UltraGridColumn("fld_precision");
      UltraGridColumn nameColumn      = new UltraGridColumn("fld_ename");
      UltraGridColumn scaleColumn     = new UltraGridColumn("fld_scale");
      UltraGridColumn idColumn        = new UltraGridColumn("fld_id");
      UltraGridColumn typeColumn      = new UltraGridColumn("fld_type");
      uiChangedFieldList                = new UltraGrid();
      iea_changed_fields_vBindingSource = new BindingSource(components);
      ((ISupportInitialize)uiChangedFieldList).BeginInit();
      ((ISupportInitialize)iea_changed_fields_vBindingSource).BeginInit();
      SuspendLayout();

      uiChangedFieldList.DataSource = iea_changed_fields_vBindingSource;
      precisionColumn.Header.VisiblePosition = 0;
      nameColumn.Header.VisiblePosition      = 1;
      scaleColumn.Header.VisiblePosition     = 2;
      idColumn.Header.VisiblePosition        = 3;
      typeColumn.Header.VisiblePosition      = 4;
      band.Columns.AddRange(new object[] { precisionColumn, nameColumn, scaleColumn, idColumn, typeColumn });
      uiChangedFieldList.DisplayLayout.BandsSerializer.Add(band);
      uiChangedFieldList.Dock     = DockStyle.Fill;
      uiChangedFieldList.Location = new Point(0, 0);
      uiChangedFieldList.Name     = "uiChangedFieldList";
      uiChangedFieldList.Size     = new Size(600, 400);
      uiChangedFieldList.TabIndex = 0;
      uiChangedFieldList.Text     = "uiChangedFieldList";

      iea_changed_fields_vBindingSource.DataSource = typeof(iea_changed_fields_v);

      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode       = AutoScaleMode.Font;
      Controls.Add(uiChangedFieldList);
      Name = "ChangedFieldList";
      Size = new Size(600, 400);
      ((ISupportInitialize)uiChangedFieldList).EndInit();
      ((ISupportInitialize)iea_changed_fields_vBindingSource).EndInit();
      ResumeLayout(false);
    }
  }
}
