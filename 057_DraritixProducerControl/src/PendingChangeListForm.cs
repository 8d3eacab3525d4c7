/*
 * Shows a window listing pending changes beside an editor for the selected change, with labels
 * giving when the model's facts were last downloaded and uploaded. The caller constructs the form,
 * then calls SetDataSource, which stores the settings and the list and runs Initialize. Initialize
 * binds the two child controls to this form once, then gives them data and fills the date labels
 * from the model. Picking a row in the list raises an event that reloads the editor with that
 * item. The form also acts as document manager for its children, handing them its tool strip
 * panels and status strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.ExceptionHandling;
using Draritix.Producer.DataDefinitions;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Control.Editors;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Control
{
  public class PendingChangeListForm : Form, Draritix.Producer.Windows.Forms.IDocumentManager
    {
        /// <summary>
        /// Set by the first Initialize call so the child controls are initialized and activated
        /// only once; later SetDataSource calls only rebind data.
        /// </summary>
        bool                  initialized = false;
        iea_database_v        settings;
        List<iea_pending_changes_v> _pendingChanges;

        private IContainer components;
        private ToolStripContainer toolStripContainer;
        private StatusStrip statusStrip;
        private ToolStripMenuItem cFile;
        private ToolStripMenuItem cExit;
        private PendingChangeList cPendingChangeList;
        private SplitContainer splitContainer;
        private AdvancedLabel cLastUploaded;
        private AdvancedLabel cLastDownloaded;
        private AdvancedLabel cHeader;
        private PendingChangeEdit cPendingChange;

        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;

        /// <summary>
        /// Chains to the parameterless constructor first, so controls and translated captions exist
        /// before owner and executionOptions are stored.
        /// </summary>
        public PendingChangeListForm(GlobalState owner, ExecutionOptions executionOptions) : this()
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
        }

        public PendingChangeListForm()
        {
            try
            {
                // Must run before the lines below, whose translated captions overwrite the texts
                // assigned inside InitializeComponent.
                InitializeComponent();

                this.Icon = Utility.Current.ApplicationIcon;
                Text = DataContext.Current.Translations.fenladex_pending_changes_list_form;
                cFile.Text = DataContext.Current.Translations.fenladex_control_file;
                cExit.Text = DataContext.Current.Translations.fenladex_control_exit;
            }
            catch (Exception E)
            {
                // The handler decides whether to rethrow; if not, the form is kept with whatever
                // setup finished before the failure.
                Boolean Rethrow = Utility.Current.HandleUnexpectedException(E, true);
                if (Rethrow) throw;
            }

            return;
        }

        /// <summary>
        /// Initialize reads owner and executionOptions from the fields set by the constructor.
        /// </summary>
        public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, iea_database_v              settings,
                                                 List<iea_pending_changes_v> pendingChanges)
        {
            try
            {
                this.settings             = settings;
                this._pendingChanges = pendingChanges;

                Initialize();
            }
            catch (Exception E)
            {
                Boolean Rethrow = Utility.Current.HandleUnexpectedException(E);
                if (Rethrow) throw;
            }

            return;
        }


        private void Initialize()
        {
            if (!initialized) 
            {
                // Each child receives this form as its document manager before it is activated.
                this.cPendingChangeList.Initialize(this);
                this.cPendingChangeList.Activate();
                this.cPendingChange.Initialize(this);
                this.cPendingChange.Activate();

                initialized = true;
            }

            // The editor is given a null item, so no earlier selection stays on screen after the
            // list is rebound.
            this.cPendingChange.SetDataSource(this.owner, this.executionOptions, this.settings,
                                              null);
            this.cPendingChangeList.SetDataSource(this.owner, this.executionOptions, this.settings, this._pendingChanges);

            // The model supplies the two timestamps; each is formatted with the sortable "s"
            // pattern (yyyy-MM-ddTHH:mm:ss) into a translated format string.
            iea_models_v mdl = ModelRepository.GetModel(this.owner, this.executionOptions, this.settings);

            // A missing date shows the translated "never" text instead of a formatted value.
            if (!mdl.mdl_date_last_downloaded.HasValue)
                cLastDownloaded.Text = DataContext.Current.Translations.fenladex_last_downloaded_facts_never;
            else
                cLastDownloaded.Text = String.Format(DataContext.Current.Translations.fenladex_last_downloaded_facts_on_format,
                                                     mdl.mdl_date_last_downloaded.Value.ToString("s"));
            
            if (!mdl.mdl_date_last_uploaded.HasValue)
                cLastUploaded.Text = DataContext.Current.Translations.fenladex_last_uploaded_facts_never;
            else
                cLastUploaded.Text = String.Format(DataContext.Current.Translations.fenladex_last_uploaded_facts_on_format,
                                                   mdl.mdl_date_last_uploaded.Value.ToString("s"));
        }

        #region Form events
        private void eExitClick(object Sender, EventArgs Args)
        {
            try
            {
                this.Close();
            }
            catch (Exception E)
            {
                Boolean Rethrow = Utility.Current.HandleUnexpectedException(E, true);
                if (Rethrow) throw;
            }

            return;
        }

        /// <summary>
        /// Raised by the list when a row is picked; the editor is rebound to that item using the
        /// form's stored settings.
        /// </summary>
        private void ePendingChangeListPendingChangeSelected(object Sender, PendingChangeSelectedEventArgs e)
        {
            try
            {
                this.cPendingChange.SetDataSource(this.owner, this.executionOptions, this.settings,
                                                  e.Item);
            }
            catch (Exception E)
            {
                Boolean Rethrow = Utility.Current.HandleUnexpectedException(E, true);
                if (Rethrow) throw;
            }

            return;
        }
        #endregion // Form events

        /// <summary>
        /// Escape closes the form and reports the key as handled; every other key goes to the
        /// default handling.
        /// </summary>
        protected override Boolean ProcessDialogKey(Keys KeyData)
        {
            Boolean Result;
            try
            {
                switch (KeyData)
                {
                    case Keys.Escape:
                        this.Close();
                        Result = true;
                        break;
                    default:
                        Result = base.ProcessDialogKey(KeyData);
                        break;
                }
            }
            catch (Exception Exception)
            {
                Boolean Rethrow = Utility.Current.HandleUnexpectedException(Exception);

                if (Rethrow) throw;

                // When the handler does not rethrow, the key still counts as handled so the
                // failure does not reach the base handling.
                return true;
            }

            return Result;
        }


        #region IDocumentManager Members

        public ToolStripPanel BottomToolStripPanel
        {
            get { return this.toolStripContainer.BottomToolStripPanel; }
        }

        /// <summary>
        /// Same panel as TopToolStripPanel, so items placed by default go to the top.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get { return this.toolStripContainer.TopToolStripPanel; }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get { return this.toolStripContainer.LeftToolStripPanel; }
        }

        /// <summary>
        /// Data changes only through SetDataSource, so a refresh request leaves the form as it is.
        /// </summary>
        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Nothing.
        }

        public ToolStripPanel RightToolStripPanel
        {
            get { return this.toolStripContainer.RightToolStripPanel; }
        }

        public StatusStrip StatusStrip
        {
            get { return this.statusStrip; }
        }

        /// <summary>
        /// Returns null rather than the container's content panel, so callers get no content panel
        /// from this form.
        /// </summary>
        public ToolStripContentPanel ToolStripContentPanel
        {
            get { return null; }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get { return this.toolStripContainer.TopToolStripPanel; }
        }

        #endregion // IDocumentManager Members

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Suspends layout on the containers, sets sizes, docking, names and texts read by offset
        /// from the AboutDialogs resource tables, wires the list's selection event and the Exit
        /// click, then resumes layout from the inner panels outward.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStripContainer = new ToolStripContainer();
            this.statusStrip = new StatusStrip();
            this.splitContainer = new SplitContainer();
            this.cLastUploaded = new AdvancedLabel();
            this.cLastDownloaded = new AdvancedLabel();
            this.cHeader = new AdvancedLabel();
            this.cPendingChangeList = new PendingChangeList();
            this.cPendingChange = new PendingChangeEdit();
            this.cFile = new ToolStripMenuItem();
            this.cExit = new ToolStripMenuItem();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            ((ISupportInitialize)this.splitContainer).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStripContainer
            //
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer.ContentPanel.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31284), AboutDialogs.ResourceBlob.ReadInt32(31288));
            this.toolStripContainer.Dock = (System.Windows.Forms.DockStyle)AboutDialogs.ResourceBlob.ReadInt32(31292);
            this.toolStripContainer.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31296), AboutDialogs.ResourceBlob.ReadInt32(31300));
            this.toolStripContainer.Name = AboutDialogs.ResourceStrings.ReadInternedString(38486);
            this.toolStripContainer.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31304), AboutDialogs.ResourceBlob.ReadInt32(31308));
            this.toolStripContainer.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31312);
            this.toolStripContainer.Text = AboutDialogs.ResourceStrings.ReadInternedString(38486);
            //
            // statusStrip
            //
            this.statusStrip.Dock = (System.Windows.Forms.DockStyle)AboutDialogs.ResourceBlob.ReadInt32(31316);
            this.statusStrip.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31320), AboutDialogs.ResourceBlob.ReadInt32(31324));
            this.statusStrip.Name = AboutDialogs.ResourceStrings.ReadInternedString(46681);
            this.statusStrip.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31328), AboutDialogs.ResourceBlob.ReadInt32(31332));
            this.statusStrip.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31336);
            //
            // splitContainer
            //
            this.splitContainer.Dock = (System.Windows.Forms.DockStyle)AboutDialogs.ResourceBlob.ReadInt32(31340);
            this.splitContainer.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31344), AboutDialogs.ResourceBlob.ReadInt32(31348));
            this.splitContainer.Name = AboutDialogs.ResourceStrings.ReadInternedString(47824);
            this.splitContainer.Orientation = (System.Windows.Forms.Orientation)AboutDialogs.ResourceBlob.ReadInt32(31352);
            this.splitContainer.Panel1.Controls.Add(this.cLastUploaded);
            this.splitContainer.Panel1.Controls.Add(this.cLastDownloaded);
            this.splitContainer.Panel1.Controls.Add(this.cHeader);
            this.splitContainer.Panel1.Controls.Add(this.cPendingChangeList);
            this.splitContainer.Panel2.Controls.Add(this.cPendingChange);
            this.splitContainer.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31356), AboutDialogs.ResourceBlob.ReadInt32(31360));
            this.splitContainer.SplitterDistance = AboutDialogs.ResourceBlob.ReadInt32(31364);
            this.splitContainer.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31368);
            //
            // cLastUploaded
            //
            this.cLastUploaded.AutoSize = AboutDialogs.ResourceBlob.ReadInt32(31372) != 0;
            this.cLastUploaded.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31376), AboutDialogs.ResourceBlob.ReadInt32(31380));
            this.cLastUploaded.Name = AboutDialogs.ResourceStrings.ReadInternedString(44880);
            this.cLastUploaded.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31384), AboutDialogs.ResourceBlob.ReadInt32(31388));
            this.cLastUploaded.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31392);
            this.cLastUploaded.Text = AboutDialogs.ResourceStrings.ReadInternedString(44915);
            //
            // cLastDownloaded
            //
            this.cLastDownloaded.AutoSize = AboutDialogs.ResourceBlob.ReadInt32(31396) != 0;
            this.cLastDownloaded.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31400), AboutDialogs.ResourceBlob.ReadInt32(31404));
            this.cLastDownloaded.Name = AboutDialogs.ResourceStrings.ReadInternedString(44802);
            this.cLastDownloaded.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31408), AboutDialogs.ResourceBlob.ReadInt32(31412));
            this.cLastDownloaded.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31416);
            this.cLastDownloaded.Text = AboutDialogs.ResourceStrings.ReadInternedString(44841);
            //
            // cHeader
            //
            this.cHeader.AutoSize = AboutDialogs.ResourceBlob.ReadInt32(31420) != 0;
            this.cHeader.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31424), AboutDialogs.ResourceBlob.ReadInt32(31428));
            this.cHeader.Name = AboutDialogs.ResourceStrings.ReadInternedString(44726);
            this.cHeader.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31432), AboutDialogs.ResourceBlob.ReadInt32(31436));
            this.cHeader.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31440);
            this.cHeader.Text = AboutDialogs.ResourceStrings.ReadInternedString(44757);
            //
            // cPendingChangeList
            //
            this.cPendingChangeList.Anchor = (System.Windows.Forms.AnchorStyles)AboutDialogs.ResourceBlob.ReadInt32(31444);
            this.cPendingChangeList.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31448), AboutDialogs.ResourceBlob.ReadInt32(31452));
            this.cPendingChangeList.Name = AboutDialogs.ResourceStrings.ReadInternedString(39730);
            this.cPendingChangeList.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31456), AboutDialogs.ResourceBlob.ReadInt32(31460));
            this.cPendingChangeList.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31464);
            this.cPendingChangeList.PendingChangeSelected += new PendingChangeSelectedEventHandler(this.ePendingChangeListPendingChangeSelected);
            //
            // cPendingChange
            //
            this.cPendingChange.AutoScroll = AboutDialogs.ResourceBlob.ReadInt32(31468) != 0;
            this.cPendingChange.AutoScrollMinSize = new Size(AboutDialogs.ResourceBlob.ReadInt32(31472), AboutDialogs.ResourceBlob.ReadInt32(31476));
            this.cPendingChange.Dock = (System.Windows.Forms.DockStyle)AboutDialogs.ResourceBlob.ReadInt32(31480);
            this.cPendingChange.Location = new Point(AboutDialogs.ResourceBlob.ReadInt32(31484), AboutDialogs.ResourceBlob.ReadInt32(31488));
            this.cPendingChange.MinimumSize = new Size(AboutDialogs.ResourceBlob.ReadInt32(31492), AboutDialogs.ResourceBlob.ReadInt32(31496));
            this.cPendingChange.Name = AboutDialogs.ResourceStrings.ReadInternedString(48942);
            this.cPendingChange.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31500), AboutDialogs.ResourceBlob.ReadInt32(31504));
            this.cPendingChange.TabIndex = AboutDialogs.ResourceBlob.ReadInt32(31508);
            //
            // cFile
            //
            this.cFile.DropDownItems.AddRange(new ToolStripItem[] { this.cExit });
            this.cFile.Name = AboutDialogs.ResourceStrings.ReadInternedString(46740);
            this.cFile.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31520), AboutDialogs.ResourceBlob.ReadInt32(31524));
            this.cFile.Text = AboutDialogs.ResourceStrings.ReadInternedString(46783);
            //
            // cExit
            //
            this.cExit.Name = AboutDialogs.ResourceStrings.ReadInternedString(46800);
            this.cExit.ShortcutKeys = (Keys)AboutDialogs.ResourceBlob.ReadInt32(31528);
            this.cExit.Size = new Size(AboutDialogs.ResourceBlob.ReadInt32(31532), AboutDialogs.ResourceBlob.ReadInt32(31536));
            this.cExit.Text = AboutDialogs.ResourceStrings.ReadInternedString(46843);
            this.cExit.Click += new EventHandler(this.eExitClick);
            //
            // PendingChangeListForm
            //
            this.AutoScaleDimensions = new SizeF(AboutDialogs.ResourceBlob.ReadSingle(31540), AboutDialogs.ResourceBlob.ReadSingle(31544));
            this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)AboutDialogs.ResourceBlob.ReadInt32(31548);
            this.ClientSize = new Size(AboutDialogs.ResourceBlob.ReadInt32(31552), AboutDialogs.ResourceBlob.ReadInt32(31556));
            this.Controls.Add(this.toolStripContainer);
            this.Name = AboutDialogs.ResourceStrings.ReadInternedString(48979);
            this.Text = AboutDialogs.ResourceStrings.ReadInternedString(39269);
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31560) != 0);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31564) != 0);
            this.toolStripContainer.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31568) != 0);
            this.toolStripContainer.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31572) != 0);
            this.splitContainer.Panel1.PerformLayout();
            this.splitContainer.Panel2.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31576) != 0);
            ((ISupportInitialize)this.splitContainer).EndInit();
            this.splitContainer.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31580) != 0);
            this.ResumeLayout(AboutDialogs.ResourceBlob.ReadInt32(31584) != 0);
        }
    }
}
