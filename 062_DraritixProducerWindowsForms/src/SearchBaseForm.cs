/*
 * Hosts one SB search control in a window and exposes it through ISearchBaseForm and
 * IDocumentManager. SetDataSource stores the filter, reference table, natural key, allowed table
 * references and arguments in fields, then runs Bind. RefreshContent reruns Bind with those stored
 * values. Bind pushes the values to the control on every call, and on the first successful call
 * also initializes, sizes and activates it. When the control raises ItemSelected, the form
 * forwards the event with itself as sender, sets DialogResult to OK and closes. Escape closes
 * without setting OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Draritix.Producer.Display;
using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Persistence;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Modal lookup window hosting one SB control. Shown without a modal loop, it is disposed by
    /// WinForms after it closes; shown modally, that is left to its caller.
    /// </summary>
    public class SearchBaseForm<SB> : System.Windows.Forms.Form, ISearchBaseForm, IDocumentManager
    where SB : SearchBase, new()
    {
        /// <summary>
        /// Backing delegate for ItemSelected. It is changed only through the compare-exchange add
        /// and remove accessors below.
        /// </summary>
        private SearchItemSelectedEventHandler ItemSelectedHandler;

        /// <summary>
        /// Fills the form. Its bottom panel holds the status strip, and its content panel holds the
        /// search control.
        /// </summary>
        private ToolStripContainer toolStripContainer1;

        private System.Windows.Forms.StatusStrip statusStrip1;
  
        public SearchBaseForm()
        {
            InitializeComponent();

            try
            {
                Icon = UtilityBase.Current.ApplicationIcon;

            }
            catch (Exception x)
            {
                bool displayed = UtilityBase.Current.HandleUnexpectedException(x, true, null, false, "");
            }

            // Matches the SuspendLayout call that InitializeComponent makes on the form, which
            // would otherwise leave the form's layout suspended. The false argument skips an
            // immediate layout pass.
            ResumeLayout(false);
        }

        /// <summary>
        /// Lays out an 800 by 600 client area. The status strip is 22 pixels high at the bottom, so
        /// the content panel is 800 by 578, and the search control is docked to fill it.
        /// </summary>
        private void InitializeComponent()
        {
            int h = 600;
            int w = 800;

            toolStripContainer1 = new ToolStripContainer();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            SuspendLayout();

            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            toolStripContainer1.ContentPanel.Controls.Add(searchBase);
            toolStripContainer1.ContentPanel.Size = new Size(w, h - 22);
            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.Location = new Point(0, 0);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new Size(w, h);
            toolStripContainer1.TabIndex = 0;
            toolStripContainer1.Text = "toolStripContainer1";

            searchBase.Dock = DockStyle.Fill;
            searchBase.Location = new Point(0, 0);
            searchBase.Name = "searchBase";
            searchBase.TabIndex = 0;
            searchBase.ItemSelected += new SearchItemSelectedEventHandler(searchBase_ItemSelected);

            statusStrip1.Dock = DockStyle.None;
            statusStrip1.Location = new Point(0, 0);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(w, 22);
            statusStrip1.TabIndex = 0;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(w, h);
            Controls.Add(toolStripContainer1);

            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.ContentPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
        }

        /// <summary>
        /// Each accessor combines or removes the handler against the current delegate and writes it
        /// back with CompareExchange. If another thread replaced the field in between, the accessor
        /// retries, so no concurrent subscription is lost.
        /// </summary>
        public event SearchItemSelectedEventHandler ItemSelected
        {
            add
            {
                SearchItemSelectedEventHandler handler = ItemSelectedHandler;
                SearchItemSelectedEventHandler handlerOriginal;

                do
                {
                    handlerOriginal = handler;
                    SearchItemSelectedEventHandler handlerNew = (SearchItemSelectedEventHandler)Delegate.Combine(handlerOriginal, value);
                    // CompareExchange returns the value it found in the field. The loop ends only
                    // when that value equals the delegate the new one was built from.
                    handler = System.Threading.Interlocked.CompareExchange(ref ItemSelectedHandler, handlerNew, handlerOriginal);
                }
                while (handler != handlerOriginal);
            }
            remove
            {
                SearchItemSelectedEventHandler handler = ItemSelectedHandler;
                SearchItemSelectedEventHandler handlerOriginal;

                do
                {
                    handlerOriginal = handler;
                    SearchItemSelectedEventHandler handlerNew = (SearchItemSelectedEventHandler)Delegate.Remove(handlerOriginal, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref ItemSelectedHandler, handlerNew, handlerOriginal);
                }
                while (handler != handlerOriginal);
            }
        }

        /// <summary>
        /// Overwrites every stored value, even with null, then binds. RefreshContent later reuses
        /// these stored values. Exceptions go to the application handler rather than the caller.
        /// </summary>
        public void SetDataSource(
            FilterObject customFilter=null,
            string selectedReferenceTable=null,
            string selectedReferenceNaturalKey=null,
            string[] allowedTableReferences = null, 
            Dictionary<string, object> arguments = null)
        {
            try
            {
                this.customFilter = customFilter;
                this.selectedReferenceTable = selectedReferenceTable;
                this.selectedReferenceNaturalKey = selectedReferenceNaturalKey;
                this.allowedTableReferences = allowedTableReferences;
                this.arguments = arguments;

                Bind();
            }
            catch (Exception x)
            {
                bool displayed = UtilityBase.Current.HandleUnexpectedException(x,
                    true,
                    null,
                    false,
                    "");
            }
        }

        public System.Windows.Forms.StatusStrip StatusStrip
        {
            get { return statusStrip1; }
        }

        /// <summary>
        /// The default tool strip panel is the bottom one, the same panel that holds the status
        /// strip.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get { return toolStripContainer1.BottomToolStripPanel; }
        }

        public ToolStripPanel BottomToolStripPanel
        {
            get { return toolStripContainer1.BottomToolStripPanel; }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get { return toolStripContainer1.LeftToolStripPanel; }
        }

        public ToolStripPanel RightToolStripPanel
        {
            get { return toolStripContainer1.RightToolStripPanel; }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get { return toolStripContainer1.TopToolStripPanel; }
        }

        public ToolStripContentPanel ToolStripContentPanel
        {
            get { return null; }
        }

        #region ISearchBaseForm Members

        /// <summary>
        /// Both arguments are ignored; the refresh always rebinds with the stored data source
        /// values.
        /// </summary>
        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

        public void RefreshContent()
        {
            try
            {
                Bind();
            }
            catch (Exception x)
            {
                bool displayed = UtilityBase.Current.HandleUnexpectedException(x, true, null, false, "");
            }
        }

        /// <summary>
        /// Converts the older QueryObject filter with OlderSearchFilters.ToFilterObject, then takes
        /// the same store-and-bind path as the public overload.
        /// </summary>
        void ISearchBaseForm.SetDataSource(QueryObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments)
            => SetDataSource(OlderSearchFilters.ToFilterObject(customFilter), selectedReferenceTable, selectedReferenceNaturalKey, allowedTableReferences, arguments); // the contract's filter form

        object ISearchBaseForm.Tag
        {
            get { return this.Tag; }
            set { this.Tag = value; }
        }

        #endregion

        #region IDocumentManager Members

        public string Title
        {
            get
            {
                // Wraps the hosted control's title as a window title. Bind copies the result into
                // the form's Text on each call.
                return UtilityBase.Current.FormatWindowTitle(searchBase.Title, "");
            }
        }

        public string Function
        {
            get
            {
                return searchBase.Function;
            }
        }

        public bool IsEditControl
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Backing delegate for TitleChanged, updated with the same compare-exchange loop as
        /// ItemSelected.
        /// </summary>
        private TitleChangedEventHandler TitleChangedEvent;

        public event TitleChangedEventHandler TitleChanged
        {
            add
            {
                TitleChangedEventHandler handler = TitleChangedEvent;
                TitleChangedEventHandler handlerOriginal;

                do
                {
                    handlerOriginal = handler;
                    TitleChangedEventHandler handlerNew = (TitleChangedEventHandler)Delegate.Combine(handlerOriginal, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref TitleChangedEvent, handlerNew, handlerOriginal);
                }
                while (handler != handlerOriginal);
            }
            remove
            {
                TitleChangedEventHandler handler = TitleChangedEvent;
                TitleChangedEventHandler handlerOriginal;

                do
                {
                    handlerOriginal = handler;
                    TitleChangedEventHandler handlerNew = (TitleChangedEventHandler)Delegate.Remove(handlerOriginal, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref TitleChangedEvent, handlerNew, handlerOriginal);
                }
                while (handler != handlerOriginal);
            }
        }

        public Icon FormIcon
        {
            get
            {
                return UtilityBase.Current.ApplicationIcon;
            }
        }

        #endregion

        public IEntity SelectedRow
        {
            get { return searchBase.SelectedRow; }
        }

        public IEntityCollection SelectedRows
        {
            get { return searchBase.SelectedRows; }
        }

        /// <summary>
        /// Runs on every SetDataSource and RefreshContent call. The caption and the control's data
        /// source are refreshed each time, but initialization, sizing and activation run only until
        /// isBound is set.
        /// </summary>
        private void Bind()
        {
            try
            {
                this.Text = Title;

                searchBase.SetDataSource(this.customFilter,
                    this.selectedReferenceTable,
                    this.selectedReferenceNaturalKey,
                    this.allowedTableReferences,
                    arguments);

                if (!isBound)
                {
                    searchBase.Initialize(this);

                    // The starting height is the control's desired height plus 25 pixels.
                    int height = searchBase.DesiredSize.Height + 25;

                    // The cap is 600 or the primary screen height minus 100, whichever is smaller.
                    // A height under 300 or over the cap becomes the cap. On a 1080-pixel screen
                    // the cap is 600: a desired height of 400 gives 425 and is kept, while 200
                    // gives 225 and becomes 600.
                    int maxHeight = Math.Min(600, Screen.PrimaryScreen.Bounds.Height - 100);
                    if (height<300 || height > maxHeight)
                    {
                        height = maxHeight;
                    }
                    
                    this.Height = height;
                    searchBase.Activate();
                    // Set only after the one-time steps finish. If an exception is thrown before
                    // this line, isBound stays false and the next Bind repeats those steps.
                    isBound = true;
                }

                // FormIcon reads UtilityBase.Current.ApplicationIcon, so both branches assign the
                // application icon.
                if (null != FormIcon)
                {
                    Icon = FormIcon;
                }
                else
                {
                    Icon = UtilityBase.Current.ApplicationIcon;

                }
            }
            catch (Exception x)
            {
                bool displayed = UtilityBase.Current.HandleUnexpectedException(x, true, null, false, "");
            }
        }

        /// <summary>
        /// Subscribers receive the control's event arguments with the form as sender. DialogResult
        /// is then set to OK before closing, so a modal caller sees OK only after a selection.
        /// </summary>
        private void searchBase_ItemSelected(object sender, SearchItemSelectedEventArgs e)
        {
            try
            {
                if (null != ItemSelectedHandler)
                {
                    ItemSelectedHandler(this, e);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception x)
            {
                bool displayed = UtilityBase.Current.HandleUnexpectedException(x, true, null, false, "");
            }
        }

        /// <summary>
        /// Escape closes the form and reports the key as handled, without setting DialogResult to
        /// OK. Other keys go through normal dialog key processing.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Escape:
                    Close();
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Last values passed to SetDataSource, kept so that Bind can reapply them on refresh.
        /// </summary>
        private FilterObject customFilter = null;

        private string selectedReferenceTable = null;

        private string selectedReferenceNaturalKey = null;

        private string[] allowedTableReferences = null;

        private Dictionary<string, object> arguments = null;

        /// <summary>
        /// Created by the field initializer, which runs before the constructor body, so the control
        /// already exists when InitializeComponent places it and wires its ItemSelected event.
        /// </summary>
        SB searchBase = new SB();

        /// <summary>
        /// Becomes true once the control has been initialized, sized and activated.
        /// </summary>
        bool isBound = false;
    }
}
