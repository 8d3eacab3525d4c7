/*
 * Shows a model's parameters in an UltraGrid editor and puts a labelled tool strip in the host's
 * panel while the editor is active. One static set of column definitions is built once for the
 * type and shared by every instance. SetAllowedKeys applies that set to the grid each time data is
 * bound. Calls are expected in this order: Initialize creates the tool strip, SetDataSource binds
 * the parameter list, and Activate and Deactivate add and remove the strip. Exceptions go to
 * Utility's handler and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using IDocumentManager = Draritix.Windows.Forms.IDocumentManager;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win;
using System.Drawing;

namespace Draritix.Producer.Composition
{
    public class ModelParameterList : Draritix.Producer.Composition.Editors.EditorBase
    {
        /// <summary>
        /// Shared by every instance and filled only by the static constructor, so any change here
        /// affects every open parameter list.
        /// </summary>
        static ColumnDefinitionCollection columnDefinitionCollection = new ColumnDefinitionCollection();

        private ToolStrip toolStrip;
        private List<icn_parameters_v> parameters;
        private IContainer components = null;
        private UltraGrid parameterList;
        private BindingSource parameterBindingSource;
        
        /// <summary>
        /// Runs once, before the type is first used. Captions are read from the translations
        /// current at that moment, so a later language change does not update them.
        /// </summary>
        static ModelParameterList()
        {
            ColumnDefinitionCollection cols = columnDefinitionCollection;

            // Six columns are defined here, with width arguments from 100 to 200, while the
            // designer band declares only four columns.
            cols.Add(null, "mdl_name", Producer.Data.DataContext.Current.Translations.user_key_name, null, 200, ColumnOptions.None, null, true, false, false, false, null, null, null, null, null, null, null, null, null, null);
            cols.Add(null, "plm_name", Producer.Data.DataContext.Current.Translations.name, null, 120, ColumnOptions.None, null, true, false, false, false, null, null, null, null, null, null, null, null, null, null);
            cols.Add(null, "plm_datatype", Producer.Data.DataContext.Current.Translations.caption_datatype, null, 100, ColumnOptions.None, null, true, false, false, false, null, null, null, null, null, null, null, null, null, null);
            cols.Add(null, "plm_default_value", Producer.Data.DataContext.Current.Translations.caption_defaultvalue, null, 100, ColumnOptions.None, null, true, false, false, false, null, null, null, null, null, null, null, null, null, null);
            cols.Add(null, "plm_direction", Producer.Data.DataContext.Current.Translations.caption_direction, null, 100, ColumnOptions.None, null, true, false, false, false, null, null, null, null, null, null, null, null, null, null);
            cols.Add(null, "plm_description", Producer.Data.DataContext.Current.Translations.caption_description, null, 200, ColumnOptions.None, null, true, false, false, false, null, null, null, null, null, null, null, null, null, null);
        }

        public ModelParameterList()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Model and ModelCache are stored on the base editor, and the list itself is bound rather
        /// than a copy of it.
        /// </summary>
        public void SetDataSource(ModelCache modelCache, icn_models_v model, List<icn_parameters_v> parameters)
        {
            try
            {
                this.Model                 = model;
                this.ModelCache            = modelCache;
                this.parameters            = parameters;

                SetDataSource();
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        private void SetDataSource()
        {
            try
            {
                // A plain List raises no change events, so rows added or removed later appear only
                // after the list is bound again.
                parameterBindingSource.DataSource = parameters;
                
                // toolStrip is created in Initialize, so Initialize must run before data is bound
                // or this call receives null.
                parameterList.SetAllowedKeys(columnDefinitionCollection, toolStrip, true, false);
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        public override void Activate()
        {
            try
            {
                base.Activate();

                // documentManager comes from base.Initialize, so without Initialize no strip is
                // shown.
                if (!(documentManager == null))
                {
                    documentManager.DefaultToolStripPanel.Controls.Add(toolStrip);
                }
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }


        /// <summary>
        /// Both paths return true whatever base.Deactivate reports, and the tool strip is taken out
        /// of the host panel.
        /// </summary>
        public override bool Deactivate()
        {
            try
            {
                Boolean result = base.Deactivate();

                if (!(documentManager == null))
                {
                    documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
                }

                return true;
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }

            return true;
        }

        public override void Initialize(IDocumentManager documentManager)
        {
            try
            {
                base.Initialize(documentManager);

                // The strip holds only a translated label, and Activate and Deactivate later move
                // it in and out of the host panel.
                toolStrip = new ToolStrip();
                int idx   = toolStrip.Items.Add(new ToolStripLabel(Producer.Data.DataContext.Current.Translations.fenladex_parameters));
            }
            catch (Exception ex)
            {
                Boolean isRecommendedToContinue = Utility.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// components owns parameterBindingSource, which was constructed with it, so disposing the
        /// container also disposes the binding source.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            UltraGridBand ultraGridBand1 = new UltraGridBand("icn_parameters_v", -1);
            UltraGridColumn ultraGridColumn1 = new UltraGridColumn("plm_id");
            UltraGridColumn ultraGridColumn2 = new UltraGridColumn("mdl_name");
            UltraGridColumn ultraGridColumn3 = new UltraGridColumn("plm_name");
            UltraGridColumn ultraGridColumn4 = new UltraGridColumn("plm_datatype");
            this.parameterList = new UltraGrid();
            this.parameterBindingSource = new BindingSource(this.components);
            ((ISupportInitialize)(this.parameterList)).BeginInit();
            ((ISupportInitialize)(this.parameterBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // parameterList
            // 
            this.parameterList.DataSource = this.parameterBindingSource;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4});
            this.parameterList.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.parameterList.Dock = DockStyle.Fill;
            this.parameterList.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.parameterList.Location = new Point(0, 0);
            this.parameterList.Name = "parameterList";
            this.parameterList.Size = new Size(600, 400);
            this.parameterList.TabIndex = 0;
            this.parameterList.Text = "parameterList";
            // 
            // parameterBindingSource
            // 
            this.parameterBindingSource.DataSource = typeof(icn_parameters_v);
            // 
            // ModelParameterList
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.parameterList);
            this.Name = "ModelParameterList";
            this.Size = new Size(600, 400);
            ((ISupportInitialize)(this.parameterList)).EndInit();
            ((ISupportInitialize)(this.parameterBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
