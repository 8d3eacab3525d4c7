/*
 * Shows a model's property rows in an UltraGrid through a BindingSource. A static constructor
 * builds one column definition set, shared by every instance, which the instance constructor
 * passes to SetAllowedKeys once the designer layout exists. SetDataSource stores the model, cache
 * and list, then calls Fill, which binds the list to the grid. Exceptions in these steps go to
 * Utility.Current.HandleUnexpectedException instead of reaching the caller.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition.Editors
{
  /// <summary>
  /// Editor for direct editing of properties.
  /// </summary>
  public class PropertyList : EditorBase
  {
    #region Fields    

    private static  ColumnDefinitionCollection
                    _columnDefinitions;

    private List<icn_properties_v>
            _properties;

    private IContainer components;
    private UltraGrid ultraGrid;
    private BindingSource resourceBindingSource;

    #endregion // Fields
  
    #region Constructor and disposal  

    static PropertyList()
    {
      _columnDefinitions =
        new  ColumnDefinitionCollection
          (  );

      // Only these three columns get definitions; id and model_id are left out of the set passed
      // to SetAllowedKeys.
      _columnDefinitions.Add
        (
          null
        , "property_value"
        , "Text"
        , null
        , 100
        , ColumnOptions.None
        );

      _columnDefinitions.Add
        (
          null
        , "key_value"
        , "NumberDouble"
        , null
        , 100
        , ColumnOptions.None
        );

      _columnDefinitions.Add
        (
          null
        , "hierarchical_model_location_value"
        , "Text"
        , null
        , 100
        , ColumnOptions.None
        );
    }

    public PropertyList()
    {
      components = new Container();

      try
      {
        InitializeComponent();
        ultraGrid.SetAllowedKeys( _columnDefinitions,  null, false, false );
      }
      catch ( System.Exception e )
      {
        Utility.Current.HandleUnexpectedException( e );
      }
    }

    public void SetDataSource(  ModelCache modelCache
                             ,  icn_models_v model
                             ,  List<icn_properties_v> properties)
    {
      try
      {
        // Model and ModelCache are set before Fill, so they are already in place when the grid
        // rebinds.
        Model = model;
        ModelCache = modelCache;

        _properties = properties;

        Fill();
      }
      catch ( System.Exception e )
      {
        Utility.Current.HandleUnexpectedException( e );
      }
    }

    private void Fill()
    {
      try
      {
        // Replaces the design-time type source with the live list; the grid, bound to this
        // BindingSource, reloads from it.
        resourceBindingSource.DataSource = _properties;
      }
      catch ( System.Exception e )
      {
        Utility.Current.HandleUnexpectedException( e );
      }
    }

    protected override void Dispose(bool disposing)
    {
      // The BindingSource was created with components, so disposing the container also disposes
      // it.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion // Constructor and disposal   

    #region Component Designer generated code

    /// <summary>
    /// Designer layout: visible positions put id first, then property_value, key_value and the
    /// location column, with model_id last.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      UltraGridBand ultraGridBand1 = new UltraGridBand("icn_properties_v", -1);
      UltraGridColumn ultraGridColumn1 = new UltraGridColumn("id");
      UltraGridColumn ultraGridColumn2 = new UltraGridColumn("model_id");
      UltraGridColumn ultraGridColumn3 = new UltraGridColumn("property_value");
      UltraGridColumn ultraGridColumn4 = new UltraGridColumn("key_value");
      UltraGridColumn ultraGridColumn5 = new UltraGridColumn("hierarchical_model_location_value");
      this.ultraGrid = new UltraGrid();
      this.resourceBindingSource = new BindingSource(this.components);
      ((ISupportInitialize)(this.ultraGrid)).BeginInit();
      ((ISupportInitialize)(this.resourceBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // ultraGrid
      // 
      this.ultraGrid.DataSource = this.resourceBindingSource;
      ultraGridColumn1.Header.VisiblePosition = 0;
      ultraGridColumn3.Header.VisiblePosition = 1;
      ultraGridColumn4.Header.VisiblePosition = 2;
      ultraGridColumn5.Header.VisiblePosition = 3;
      ultraGridColumn2.Header.VisiblePosition = 4;
      ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5});
      this.ultraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
      this.ultraGrid.Dock = DockStyle.Fill;
      this.ultraGrid.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.ultraGrid.Location = new Point(0, 0);
      this.ultraGrid.Name = "ultraGrid";
      this.ultraGrid.Size = new Size(640, 480);
      this.ultraGrid.TabIndex = 0;
      this.ultraGrid.Text = "ultraGrid";
      // 
      // resourceBindingSource
      // 
      this.resourceBindingSource.DataSource = typeof(icn_properties_v);
      // 
      // PropertyList
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.ultraGrid);
      this.Name = "PropertyList";
      this.Size = new Size(640, 480);
      ((ISupportInitialize)(this.ultraGrid)).EndInit();
      ((ISupportInitialize)(this.resourceBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion // Component Designer generated code
  }
}
