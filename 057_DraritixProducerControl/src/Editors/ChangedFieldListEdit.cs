/*
 * Hosts one ChangedFieldList that fills the editor and passes data source, initialization and
 * activation calls on to it. The constructor builds the child list first, so every later call
 * reaches a child that exists. Errors raised while building the list or setting its data are given
 * to Utility.Current.HandleUnexpectedException along with a short context text.
 */
using System;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Editor for changed object fields.
    /// </summary>
    public class ChangedFieldListEdit : EditorBase
    {
        #region "Fields"

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Built in InitializeComponent and docked to fill the editor, so it resizes with it.
        /// </summary>
        private ChangedFieldList changedFieldList1;
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChangedFieldListEdit()
        {
            try
            {
                this.InitializeComponent();
            }
            catch (Exception exception)
            {
                // The handler's result is kept in a local, and the catch block then ends, so
                // construction returns normally.
                bool rethrow
                    = Utility.Current.HandleUnexpectedException(
                        exception
                        , true
                        , null
                        , true
                        , "Initializing changed object fields list");
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Specify the data source.
        /// </summary>
        /// <param name="settings">Database settings.</param>
        /// <param name="changedFields">Changed fields list.</param>
        public void SetDataSource(iea_database_v settings, System.Collections.Generic.List<iea_changed_fields_v> changedFields)
        {
            try
            {
                // The settings and the changed-field list are passed on together, as given,
                // without being checked here.
                this.changedFieldList1.SetDataSource(settings, changedFields);
            }
            catch (Exception exception)
            {
                // The context text tells this failure apart from a failure during construction.
                bool rethrow
                    = Utility.Current.HandleUnexpectedException(
                        exception
                        , true
                        , null
                        , true
                        , "Setting changed object fields");
            }
        }

        /// <summary>
        /// Initialize the object changed fields editor.
        /// </summary>
        /// <param name="documentManager">Document manager.</param>
        public override void Initialize(IDocumentManager documentManager)
        {
            // The child below reads the inherited documentManager member rather than the
            // parameter, so this base call must come first.
            base.Initialize(documentManager);

            this.changedFieldList1.Initialize(this.documentManager);
        }
        
        /// <summary>
        /// Enable a window for interaction.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            
            // The base editor is activated before its child list.
            this.changedFieldList1.Activate();
        }
        #endregion

        #region Protected Functions
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if the managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, meaning a call through
            // Dispose() rather than from a finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Initialization
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.changedFieldList1 = new Draritix.Producer.Control.ChangedFieldList();
            this.SuspendLayout();
            //
            // changedFieldList1
            //
            this.changedFieldList1.Dock
                = System.Windows.Forms.DockStyle.Fill;
            this.changedFieldList1.Location
                = new System.Drawing.Point(
                    0
                    , 0);
            this.changedFieldList1.Name = "ChangedFieldsList";
            this.changedFieldList1.Size
                = new System.Drawing.Size(150, 150);
            this.changedFieldList1.TabIndex = 0;
            this.AutoScaleDimensions
                = new System.Drawing.SizeF(
                    6F
                    , 13F);
            this.AutoScaleMode
                = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.changedFieldList1);
            this.Name = "Changed Fields Editor";
            this.Size
                = new System.Drawing.Size(
                    150
                    , 150);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
