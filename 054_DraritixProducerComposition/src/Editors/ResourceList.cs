/*
 * Shows a model's resource rows in an UltraGrid through a BindingSource, in the same way as the
 * property list editor. A static constructor builds one column definition set for all instances,
 * covering name, key_value, the hierarchical location and property_value. The instance constructor
 * hands that set to SetAllowedKeys once the designer layout is built. SetDataSource stores the
 * model, cache and list, then Fill binds the list so the grid shows it. Exceptions are routed to
 * Utility.Current.HandleUnexpectedException and not rethrown.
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
  /// Editor for direct editing of resources.
  /// </summary>
  public class ResourceList : EditorBase
  {
    #region Fields  

    private static  ColumnDefinitionCollection
                    _columnDefinitions;

    private List<icn_resources_v>
                    _resources;

    private IContainer components;
    private UltraGrid ultraGrid;
    private BindingSource resourceBindingSource;

    #endregion // Fields
  
    #region Constructor and disposal  

    static ResourceList()
    {
      // Runs once, before the first ResourceList is created, so every instance shares these four
      // definitions.
      _columnDefinitions =
        new  ColumnDefinitionCollection
          (  );

      _columnDefinitions.Add
        (
          null
        , "name"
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

      _columnDefinitions.Add
        (
          null
        , "property_value"
        , "NumberDouble"
        , null
        , 100
        , ColumnOptions.None
        );
    }

    public ResourceList()
    {
      components = new Container();

      try
      {
        InitializeComponent();
        ultraGrid.SetAllowedKeys( _columnDefinitions, null, false, false );
      }
      catch ( System.Exception e )
      {
        Utility.Current.HandleUnexpectedException( e );
      }
    }

    public void SetDataSource(  ModelCache modelCache
                             ,  icn_models_v model
                             ,  List<icn_resources_v> resources)
    {
      try
      {
        // Model and ModelCache are set before Fill, so they are already in place when the grid
        // rebinds.
        Model = model;
        ModelCache = modelCache;
        _resources = resources;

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
        // Swaps the design-time type source for the live list; the grid, bound to this
        // BindingSource, reloads from it.
        resourceBindingSource.DataSource = _resources;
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
    /// Designer layout: the band lists id, model_id, property_value, key_value and the location
    /// column, shown with id first and model_id last; the source type is icn_resources_v until Fill
    /// supplies the list.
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
      this.resourceBindingSource.DataSource = typeof(icn_resources_v);
      // 
      // ResourceList
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.ultraGrid);
      this.Name = "ResourceList";
      this.Size = new Size(640, 480);
      ((ISupportInitialize)(this.ultraGrid)).EndInit();
      ((ISupportInitialize)(this.resourceBindingSource)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion // Component Designer generated code
  }
}
