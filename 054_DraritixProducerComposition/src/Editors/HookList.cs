/*
 * A Windows Forms user control that lists hook rows in a grid. The grid is bound to a
 * BindingSource, and the column layout comes from a static set of column definitions shared by
 * every instance, which the constructor applies to the grid. Callers construct the control and
 * then call SetDataSource; that call stores the model and cache, then hands the hook list to the
 * binding source through PopulateList. The Size column converts the byte count to text through
 * CustomDataFilter.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;


using Draritix.Data;

using Draritix.Producer.Windows.Forms;


using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

namespace Draritix.Producer.Composition.Editors
{
   /// <summary>
   /// User control for editing the hook list.
   /// </summary>
   public class
      HookList
      :
      EditorBase
   {
      #region Private Members

      #region Display column collections

      /// <summary>
      /// Static, so it is filled once by the static constructor and shared by every HookList
      /// instance.
      /// </summary>
      private static ColumnDefinitionCollection ColumnDefinitions =
         new ColumnDefinitionCollection();

      #endregion

      /// <summary>
      /// Data source for the list.
      /// </summary>
      private List<icn_hooks_v> listDataSource;

      private System.ComponentModel.IContainer components = null;

      private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;

      /// <summary>
      /// Starts out typed to icn_hooks_v so the grid knows the row shape before any data arrives;
      /// PopulateList later swaps in the real list.
      /// </summary>
      private System.Windows.Forms.BindingSource icn_hooks_vBindingSource;

      #endregion

      #region Public members

      #region Constructor(s) and finalizer

      /// <summary>
      /// Defines the columns shown in the list.
      /// </summary>
      static
         HookList()
      {
         // Each entry pairs a row property name with its header caption, in the order the entries
         // are added.
         ColumnDefinitions.Add
            (
            null,
            "hok_description",
            "Description",
            null,
            200,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false
            );

         // This is the only entry that passes a data filter, so its cells are drawn by
         // CustomDataFilter from the row's byte count.
         ColumnDefinitions.Add
            (
            null,
            "hok_file_size_text",
            "Size",
            null,
            80,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false,
            CustomDataFilter
            );

         ColumnDefinitions.Add
            (
            null,
            "hok_reference",
            "Reference",
            null,
            150,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false
            );

         ColumnDefinitions.Add
            (
            null,
            "hok_filename",
            "File Name",
            null,
            150,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false
            );

         ColumnDefinitions.Add
            (
            null,
            "hok_path",
            "Path",
            null,
            200,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false
            );

         ColumnDefinitions.Add
            (
            null,
            "hok_schema_file_name",
            "Schema File Name",
            null,
            150,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false
            );

         // Shows the raw byte count next to the text form in the Size column.
         ColumnDefinitions.Add
            (
            null,
            "hok_file_size_bytes",
            "Size (bytes)",
            null,
            80,
            ColumnOptions.None,
            null,
            null,
            false,
            false,
            false
            );

      } // static constructor

      /// <summary>
      /// Constructor
      /// </summary>
      public
         HookList()
      {
         try
         {
            InitializeComponent();


            // Must come after InitializeComponent, because ultraGrid is null until that method
            // creates it.
            ultraGrid.SetAllowedKeys(ColumnDefinitions, null);
         }
         catch (Exception eException)
         {
            Utility.Current.HandleUnexpectedException(eException, true);
         } // try

      } // constructor

      #endregion

      #region GetData and SetDataSource

      /// <summary>
      /// Sets the data source for this editor.
      /// </summary>
      public void
         SetDataSource
         (
         ModelCache modelCache,
         icn_models_v model,
         List<icn_hooks_v> hooks
         )
      {
         try
         {
            Model = model;
            ModelCache = modelCache;

            // Only the list reference is stored, so the grid shows this same list object rather
            // than a copy.
            listDataSource = hooks;

            PopulateList();
         }
         catch (Exception eException)
         {
            Utility.Current.HandleUnexpectedException(eException);
         } // try

      } // SetDataSource

      #endregion

      #region BindList

      /// <summary>
      /// Bind the list.
      /// </summary>
      private
         void
         PopulateList()
      {
         try
         {
            // Replacing DataSource rebinds the grid, so calling SetDataSource again replaces
            // whatever rows were shown before.
            icn_hooks_vBindingSource.DataSource = listDataSource;
         }
         catch (Exception eException)
         {
            Utility.Current.HandleUnexpectedException(eException);
         } // try
      }

      #endregion

      #region Custom Data Filter

      /// <summary>
      /// Gets called when the cell has to be formatted; reformats bytes to text.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="args"></param>
      /// <returns></returns>
      private static object
         CustomDataFilter
         (
         object sender,
         CustomDataFilterEventArgs
         args
         )
      {
         // The cast requires the context to be a grid cell whose row wraps an icn_hooks_v; any
         // other type throws InvalidCastException.
         UltraGridCell oCell = (UltraGridCell)args.Context;
         icn_hooks_v row = (icn_hooks_v)oCell.Row.ListObject;

         // Every branch sets Handled, so the returned value is always used.
         switch (args.Direction)
         {
            case ConversionDirection.EditorToOwner:

               args.Handled = true;

               // Values going back to the row pass through unchanged.
               return args.Value;

            case ConversionDirection.EditorToDisplay:

               // Display as text rather than bytes
               args.Handled = true;

               // This branch ignores args.Value and reads hok_file_size_bytes from the row itself,
               // so the cell's display text always follows the row's byte count.
               return Utility.Current.GetByteText(row.hok_file_size_bytes);

            default:

               args.Handled = true;

               return DBNull.Value;
         } // switch
      } // CustomDataFilter

      #endregion

      #endregion

      #region Dispose and InitializeComponent

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override
         void
         Dispose(bool
            disposing)
      {
         // components owns the binding source, because the constructor was given this.components,
         // so disposing the container releases it. The grid is disposed by the base class through
         // Controls.
         if (disposing && (components != null))
         {
            components.Dispose();
         }

         base.Dispose(disposing);
      }

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private
         void
         InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 =
            new Infragistics.Win.UltraWinGrid.UltraGridBand("null",
            -1);
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcType =
            new UltraGridColumn("hok_type_code");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcId =
            new UltraGridColumn("hok_id");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcDescription =
            new UltraGridColumn("hok_description");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcReference =
            new UltraGridColumn("hok_reference");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcPath =
            new UltraGridColumn("hok_path");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcFilename =
            new UltraGridColumn("hok_filename");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcSchemaFilename =
            new UltraGridColumn("hok_schema_file_name");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcSize =
            new UltraGridColumn("hok_file_size_bytes");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcContents =
            new UltraGridColumn("hok_contents");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcPatches =
            new UltraGridColumn("hok_patches");
         Infragistics.Win.UltraWinGrid.UltraGridColumn
            ugcVersion =
            new UltraGridColumn("hok_original_version");
         this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
         this.icn_hooks_vBindingSource = new System.Windows.Forms.BindingSource(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.icn_hooks_vBindingSource)).BeginInit();
         this.SuspendLayout();

         // 
         // ultraGrid
         //
         this.ultraGrid.DataSource = this.icn_hooks_vBindingSource;

         // 
         // ugcType
         //
         ugcType.Header.VisiblePosition = 0;

         // 
         // ugcDescription
         //
         ugcDescription.Header.VisiblePosition = 1;

         // 
         // ugcReference
         //
         ugcReference.Header.VisiblePosition = 2;

         // 
         // ugcPath
         //
         ugcPath.Header.VisiblePosition = 3;

         // 
         // ugcFilename
         //
         ugcFilename.Header.VisiblePosition = 4;

         // 
         // ugcSchemaFilename
         //
         ugcSchemaFilename.Header.VisiblePosition = 5;

         // 
         // ugcSize
         //
         ugcSize.Header.VisiblePosition = 6;

         // 
         // ugcContents
         //
         ugcContents.Header.VisiblePosition = 7;

         // 
         // ugcPatches
         //
         ugcPatches.Header.VisiblePosition = 8;

         // 
         // ugcId
         //
         ugcId.Header.VisiblePosition = 10;

         // 
         // ugcVersion
         //
         ugcVersion.Header.VisiblePosition = 9;
         ultraGridBand1.Columns.AddRange(new object[] {
            ugcType,
            ugcId,
            ugcDescription,
            ugcReference,
            ugcPath,
            ugcFilename,
            ugcSchemaFilename,
            ugcSize,
            ugcContents,
            ugcPatches,
            ugcVersion});
         this.ultraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
         this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
         this.ultraGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.ultraGrid.Location = new System.Drawing.Point(0, 0);
         this.ultraGrid.Name = "ultraGrid";
         this.ultraGrid.Size = new System.Drawing.Size(397, 229);
         this.ultraGrid.TabIndex = 0;
         this.ultraGrid.Text = "ultraGrid";
         // 
         // icn_hooks_vBindingSource
         // 
         this.icn_hooks_vBindingSource.DataSource = typeof(icn_hooks_v);
         // 
         // HookList
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.ultraGrid);
         this.Name = "HookList";
         this.Size = new System.Drawing.Size(397, 229);
         ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.icn_hooks_vBindingSource)).EndInit();
         this.ResumeLayout(false);

      } // InitializeComponent

      #endregion
   } // class
} // namespace
