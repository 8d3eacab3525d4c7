/*
 * Shows a list of parameter rows in an Infragistics grid that acts as an editor inside a document
 * manager. A static constructor builds one shared set of column definitions. The instance
 * constructor uses them for the initial sort indicators, and the grid is configured with them when
 * data arrives. SetDataSource binds the caller's list through a BindingSource, and InitializeRow
 * greys out rows whose display flag is off. Initialize creates a toolbar with a translated title,
 * which Activate adds to the manager's panel and Deactivate removes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win.UltraWinGrid;

using Draritix.Producer.Control.Editors;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
    public class ModelParameterList : EditorBase
    {
        /// <summary>
        /// Built once and shared by every instance; entries are looked up by field name, such as
        /// prr_code, to get the grid column key.
        /// </summary>
        static Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection ModelObjectColumnDefinitions;

        /// <summary>
        /// Created in Initialize and added to or removed from the document manager's default panel;
        /// null before Initialize.
        /// </summary>
        ToolStrip toolStrip;

        /// <summary>
        /// List last handed to SetDataSource and bound to the grid.
        /// </summary>
        List<iea_parameters_v> dataModelParameter;

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private System.Windows.Forms.BindingSource bindingModelParameter;

        /// <summary>
        /// Runs once before the type is first used, so there is no instance owner. It makes its own
        /// GlobalState for the event name, derives execution options from it, and registers ten
        /// columns with caption resource keys and widths.
        /// </summary>
        static ModelParameterList()
        {
            var ownerClass = GlobalState.ForEvent("ModelParameterList");

            var executionOptionsClass = Draritix.Data.ProducerExecutionOptions.GetExecutionOptions(ownerClass, null, null, false);

            ModelObjectColumnDefinitions = new DisplayColumnDefinitionCollection();
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_code", "{res:fenladex_code}"
                , width: 150);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_description", "{res:fenladex_description}"
                , width: 250);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_default_value", "{res:fenladex_default_value}"
                , width: 200);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_current_value", "{res:fenladex_current_value}"
                , width: 200);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_display_flag", "{res:fenladex_display_flag}"
                , width: 100);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_sorting_order", "{res:fenladex_sorting_order}"
                , width: 100);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_list_source", "{res:fenladex_list_source}"
                , width: 200);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_list_code_field", "{res:fenladex_list_code_field}"
                , width: 200);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_list_value_field", "{res:fenladex_list_value_field}"
                , width: 200);
            ModelObjectColumnDefinitions.Add(ownerClass, executionOptionsClass, null, "prr_list_sort_expression", "{res:fenladex_list_sort_expression}"
                , width: 200);
        }

        public ModelParameterList()
        {
            try
            {
                this.InitializeComponent();

                // Display flag is descending, so for a bool true rows come first; sorting order
                // and code follow, both ascending.
                ultraGrid.DisplayLayout.Bands[0].Columns[ModelObjectColumnDefinitions["prr_display_flag"].Key].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Descending;
                ultraGrid.DisplayLayout.Bands[0].Columns[ModelObjectColumnDefinitions["prr_sorting_order"].Key].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
                ultraGrid.DisplayLayout.Bands[0].Columns[ModelObjectColumnDefinitions["prr_code"].Key].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;

                // Hooked after InitializeComponent, so rows get their colour as the grid
                // initializes them.
                ultraGrid.InitializeRow += UltraGrid_InitializeRow;
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        private void UltraGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // A ListIndex below zero means the grid row has no item in the bound list, so its
                // colour is left alone.
                if (e.Row.ListIndex >= 0)
                {
                    var ultraGrid = (Infragistics.Win.UltraWinGrid.UltraGrid)sender;

                    var band = ultraGrid.DisplayLayout.Bands[0];

                    if (e.Row != null && !e.Row.IsAddRow)
                    {
                        // The binding holds iea_parameters_v items, so the cast follows; a
                        // parameter with prr_display_flag false is drawn gray.
                        var modelObject = (iea_parameters_v)e.Row.ListObject;

                        if (modelObject.prr_display_flag)
                        {
                            e.Row.Appearance.ForeColor = Color.Black;
                        }
                        else if (!modelObject.prr_display_flag)
                        {
                            e.Row.Appearance.ForeColor = Color.Gray;
                        }
                        else
                        {
                            e.Row.Appearance.ForeColor = Color.Black;
                        }
                    }
                    else
                    {
                        // The add row stays black.
                        e.Row.Appearance.ForeColor = Color.Black;
                    }
                }
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_models_v model, List<iea_parameters_v> parameters)
        {
            try
            {
                // Only the parameter list is kept; the private overload then rebinds and
                // reconfigures the grid.
                this.dataModelParameter = parameters;
                this.SetDataSource(owner, executionOptions);
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        void SetDataSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Assigning a new list replaces the rows the grid shows.
                bindingModelParameter.DataSource = dataModelParameter;

                // Configure gets the shared column definitions and the toolbar; toolStrip is still
                // null if Initialize has not run yet.
                ultraGrid.Configure(owner, executionOptions, this, ModelObjectColumnDefinitions, toolStrip
                );
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
            }
        }

        public override void Activate()
        {
            try
            {
                base.Activate();

                // Without a document manager there is no panel, so the toolbar is not shown.
                if (documentManager != null)
                {
                    documentManager.DefaultToolStripPanel?.Controls.Add(this.toolStrip);
                }
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }

        public override bool Deactivate()
        {
            try
            {
                base.Deactivate();

                if (documentManager != null)
                {
                    documentManager.DefaultToolStripPanel?.Controls.Remove(this.toolStrip);
                }

                // True only when the base call and the removal both finish; a handled exception
                // leads to false.
                return true;
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }

            return false;
        }

        public override void Initialize(IDocumentManager documentManager)
        {
            try
            {
                base.Initialize(documentManager);

                // Each call builds a new toolbar whose only item is a translated label.
                this.toolStrip = new ToolStrip();
                this.toolStrip.Items.Add(new ToolStripLabel(DataContext.Current.Translations.fenladex_parameters));
            }
            catch (Exception ex)
            {
                Producer.ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex);
            }
        }
        
        /// <summary>
        /// The grid fills the control, is bound to bindingModelParameter, and allows row filtering,
        /// summaries and a column chooser in the row selector header.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("iea_parameters_v", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("prr_id");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("prr_code");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("prr_description");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("prr_value");
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.bindingModelParameter = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingModelParameter)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            this.ultraGrid.DataSource = this.bindingModelParameter;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
            this.ultraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
            this.ultraGrid.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid1";
            this.ultraGrid.Size = new System.Drawing.Size(700, 650);
            this.ultraGrid.TabIndex = 0;
            this.ultraGrid.Text = "ultraGrid1";
            // 
            // bindingModelParameter
            // 
            this.bindingModelParameter.DataSource = typeof(Draritix.Producer.Control.iea_parameters_v);
            // 
            // ParameterList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Name = "ParameterList";
            this.Size = new System.Drawing.Size(700, 650);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingModelParameter)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
