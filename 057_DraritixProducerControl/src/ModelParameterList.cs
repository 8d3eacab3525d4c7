/*
 * A grid control that lists a model's parameters and offers a toolstrip label for them.
 * SetDataSource stores the caller's list and rebinds it through a BindingSource to the grid, then
 * applies the grid's allowed keys using a column definition set shared by all instances.
 * Initialize creates the toolstrip that Activate adds to the document manager's default toolstrip
 * panel and Deactivate removes, so Initialize is expected to run first. Exceptions in each step go
 * to a shared unexpected-exception handler instead of reaching the caller.
 */
using Draritix.Data.Erp.Model;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Draritix.Producer.Control
{
    public class ModelParameterList : Draritix.Producer.Control.Editors.EditorBase
    {
        /// <summary>
        /// Built once by the static constructor and shared by every instance; of its ten
        /// definitions, the four list_* columns are Hidden and the other six Visible.
        /// </summary>
        private static ColumnDefinitionCollection _columns;

        private System.Windows.Forms.ToolStrip toolStrip;
        /// <summary>
        /// Holds the caller's list object itself, so changes the caller makes to that list are the
        /// same data the grid is bound to.
        /// </summary>
        private List<iea_parameters_v> _parameters;

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private System.Windows.Forms.BindingSource parametersBindingSource;

        static ModelParameterList()
        {
            // Translation keys are read from DataContext.Current when the type is first used, so
            // that context must already be set up; an exception here surfaces as a
            // TypeInitializationException.
            _columns = new ColumnDefinitionCollection
            {
                { null, "parameter_code",                DataContext.Current.TranslationKeys.fenladex_code,               null, 20,    ColumnOptions.Visible, null, null, true, false, false }
                , { null, "parameter_description",       DataContext.Current.TranslationKeys.fenladex_description,        null, 250,   ColumnOptions.Visible, null, null, false, false, false }
                , { null, "default_value",               DataContext.Current.TranslationKeys.fenladex_default_value,      null, 150,   ColumnOptions.Visible, null, null, false, false, false }
                , { null, "current_value",               DataContext.Current.TranslationKeys.fenladex_current_value,      null, 150,   ColumnOptions.Visible, null, null, false, false, false }
                , { null, "display_flag",                DataContext.Current.TranslationKeys.fenladex_display_flag,       null, 100,   ColumnOptions.Visible, null, null, false, false, false }
                , { null, "sorting_order",               DataContext.Current.TranslationKeys.fenladex_sorting_order,      null, 50,    ColumnOptions.Visible, null, null, false, false, false }
                , { null, "list_source",                 DataContext.Current.TranslationKeys.fenladex_list_source,        null, 300,   ColumnOptions.Hidden,  null, null, false, false, false }
                , { null, "list_code_field",             DataContext.Current.TranslationKeys.fenladex_list_code_field,    null, 300,   ColumnOptions.Hidden,  null, null, false, false, false }
                , { null, "list_value_field",            DataContext.Current.TranslationKeys.fenladex_list_value_field,   null, 300,   ColumnOptions.Hidden,  null, null, false, false, false }
                , { null, "list_sort_expression",        DataContext.Current.TranslationKeys.fenladex_list_sort_expression,  null, 300,   ColumnOptions.Hidden,  null, null, false, false, false }
            };
        }

        public ModelParameterList()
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
        /// Calling again replaces the stored list and rebinds, so the grid shows only the latest
        /// list.
        /// </summary>
        public void SetDataSource(ModelCache modelCache, iea_models_v model, List<iea_parameters_v> parameters)
        {
            try
            {
                this._parameters = parameters;

                this.UpdateDataSource();
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void UpdateDataSource()
        {
            try
            {
                this.parametersBindingSource.DataSource = this._parameters;

                // Passes the toolstrip created in Initialize along with the shared column
                // definitions.
                this.ultraGrid1.SetAllowedKeys(_columns, this.toolStrip, false, true);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        public override void Activate()
        {
            try
            {
                base.Activate();

                if (this.documentManager != null)
                {
                    // Guarded because Activate may run before a document manager has been supplied
                    // through Initialize.
                    this.documentManager.DefaultToolStripPanel.Controls.Add(this.toolStrip);
                }
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        public override Boolean Deactivate()
        {
            try
            {
                Boolean result = base.Deactivate();

                if (this.documentManager != null)
                {
                    this.documentManager.DefaultToolStripPanel.Controls.Remove(this.toolStrip);
                }

                // Returns true whenever removal finishes without an exception; false is returned
                // only after an exception has been handled.
                return true;
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }

            return false;
        }

        public override void Initialize(IDocumentManager documentManager)
        {
            try
            {
                base.Initialize(documentManager);

                // Configure the toolstrip.
                this.toolStrip = new System.Windows.Forms.ToolStrip();

                // The label text is taken from the current translations once, at Initialize time.
                this.toolStrip.Items.Add(new ToolStripLabel(DataContext.Current.Translations.fenladex_parameters));
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex);
            }
        }

        protected override void Dispose(Boolean disposing)
        {
            // Only managed components are released here; the container owns the binding source
            // created in InitializeComponent.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a band named iea_parameters_v with four columns at visible positions 0 to 3, and
        /// points the binding source at the iea_parameters_v type so the grid has a schema before
        /// SetDataSource supplies rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("iea_parameters_v", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column1");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("parameter_code");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("parameter_description");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column4");
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.parametersBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.parametersBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.DataSource = this.parametersBindingSource;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
            this.ultraGrid1.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.ultraGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(600, 400);
            this.ultraGrid1.TabIndex = 0;
            this.ultraGrid1.Text = "ultraGrid1";
            // 
            // parametersBindingSource
            // 
            this.parametersBindingSource.DataSource = typeof(iea_parameters_v);
            // 
            // ModelParameterList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid1);
            this.Name = "ModelParameterList";
            this.Size = new System.Drawing.Size(600, 400);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.parametersBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
