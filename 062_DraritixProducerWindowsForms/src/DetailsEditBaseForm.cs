/*
 * A generic modal dialog that hosts one details-edit control of type DB inside a tool strip
 * container, with OK and Cancel buttons and a status strip. Every SetDataSource overload and
 * RefreshContent funnels into Bind. The first Bind initializes, activates and sizes the control;
 * later calls rebind it and refresh only the title and icon. Closing with OK asks the control to
 * save and keeps the dialog open if saving fails; any other result marks it cancelled, so Item
 * then reads as null. Icons, title, keywords and save events come from or go to the hosted
 * control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Form object for the details edit screens.
    /// </summary>
    public partial class DetailsEditBaseForm<C, E, F, EF, R, DB> : Form, IDataSourceEntity<C, E, F, EF, R>, IDocumentManager, IDetailsEditBaseForm,
        IGenericUIComponent
        where C : Draritix.Data.EntityCollectionBase<E>
        where E : Draritix.Data.EntityBase
        where F : Draritix.Data.FactoryBase<E, C, EF, R>, new()
        where EF : Draritix.Data.EntityFieldCollection
        where R : Draritix.Data.RelationCollection
        where DB : DetailsEditBase<C, E, F, EF, R>, new()
    {
        #region Constructors and destructors

        /// <summary>
        /// Creates a new instance of <see cref="DetailsEditBaseForm{C, E, F, EF, R, DB}"/>.
        /// </summary>
        public DetailsEditBaseForm()
        {
            // Layout constants in pixels; the form starts 500 by 500 with the button row along its
            // bottom edge.
            int height = 500,
                width = 500,
                overallMargin = 10,
                buttonMargin = 20,
                buttonHeight = 30,
                buttonWidth = 100;

            #region Instantiate controls

            // The hosted control is created before layout so the content panel can add and size
            // it; it stays for the life of the form.
            DetailsEditBase = new DB();

            toolStripContainer1 = new ToolStripContainer();
            statusStrip1 = new StatusStrip();
            okButton = new Button();
            cancelButton = new Button();

            // Layout is suspended on the container, its panels and the form while children are
            // added, so positions are computed once when layout resumes below.
            toolStripContainer1.BottomToolStripPanel.SuspendLayout();
            toolStripContainer1.ContentPanel.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            SuspendLayout();

            #endregion

            #region Control arrangement

            toolStripContainer1.BottomToolStripPanel.Controls.Add(statusStrip1);
            toolStripContainer1.ContentPanel.Controls.Add(okButton);
            toolStripContainer1.ContentPanel.Controls.Add(cancelButton);
            toolStripContainer1.ContentPanel.Controls.Add(DetailsEditBase);
            // Leaves room for the button row: 500 - 30 - 10 - 6 gives a content height of 454.
            toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(width, height - buttonHeight - overallMargin - 6);

            toolStripContainer1.Dock = DockStyle.Fill;
            toolStripContainer1.Size = new System.Drawing.Size(width, height);
            toolStripContainer1.TabIndex = 0;

            
            // 
            // detailsEditBase1
            // 
            this.DetailsEditBase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DetailsEditBase.Location = new System.Drawing.Point(overallMargin, overallMargin);
            // The width takes off the control's own left and right margins plus the outer margin;
            // the height takes off one button height plus the margin.
            this.DetailsEditBase.Size = new System.Drawing.Size(toolStripContainer1.ContentPanel.Width - this.DetailsEditBase.Margin.Left - this.DetailsEditBase.Margin.Right - overallMargin,
                toolStripContainer1.ContentPanel.Height - okButton.Height - overallMargin);
            this.DetailsEditBase.TabIndex = 0;

            #region Status strip

            statusStrip1.Dock = DockStyle.Fill;
            statusStrip1.Size = new System.Drawing.Size(width, 22);
            statusStrip1.TabIndex = overallMargin;

            #endregion

            #region Buttons

            // Both buttons anchor bottom-right, so they follow that corner when the dialog is
            // resized.
            okButton.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            // Clicking a button with a DialogResult sets the form's DialogResult before
            // button_Click closes it, and OnFormClosing reads that value to choose between saving
            // and cancelling.
            okButton.DialogResult = DialogResult.OK;
            okButton.TabIndex = overallMargin;
            okButton.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
            // OK x = 500 - 200 - 20 - 10 = 270 and Cancel x = 500 - 100 - 10 = 390, so OK ends at
            // 370 and a 20-pixel gap separates the two; both sit at y = 470.
            okButton.Location = new System.Drawing.Point(width - buttonWidth * 2 - buttonMargin - overallMargin, height - buttonHeight);
            okButton.Click += button_Click;

            cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.TabIndex = overallMargin;
            cancelButton.Size = new System.Drawing.Size(buttonWidth, buttonHeight);
            cancelButton.Location = new System.Drawing.Point(width - buttonWidth - overallMargin, height - buttonHeight);
            cancelButton.Click += button_Click;

            #endregion

            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(width, height);
            Controls.Add(toolStripContainer1);

            // Resumes layout in reverse order of suspension, panels first, then the container.
            toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
            toolStripContainer1.BottomToolStripPanel.PerformLayout();
            toolStripContainer1.ContentPanel.ResumeLayout(false);
            toolStripContainer1.ContentPanel.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();

            #endregion

            // The icon and captions come from application-wide singletons; a failure is reported
            // rather than thrown, so the dialog still constructs, possibly with blank captions.
            try
            {
                Icon = UtilityBase.Current.ApplicationIcon;
                okButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_ok_button;
                cancelButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cancel_button;
            }
            catch (Exception exception)
            {
                UtilityBase.Current.HandleUnexpectedException(exception);
            }

            ResumeLayout(true);
        }

        #endregion

        #region Fields

        private ToolStripContainer toolStripContainer1;
        private StatusStrip statusStrip1;
        private Button okButton;
        private Button cancelButton;
        /// <summary>
        /// Set when the dialog closes with any result other than OK; from then on both Item getters
        /// return null.
        /// </summary>
        private bool formCancelled;
        /// <summary>
        /// Ensures the initialization and sizing in Bind run only on the first bind.
        /// </summary>
        private bool isBound;

        protected DB DetailsEditBase
        {
            get;
            private set;
        }

        /// <summary>
        /// Handlers are attached to the hosted control rather than stored on the form, so they fire
        /// when the control raises its own saving event.
        /// </summary>
        public event ItemSavingEventHandler<E> ItemSaving
        {
            add
            {
                if (this.DetailsEditBase != null)
                {
                    this.DetailsEditBase.ItemSaving += value;
                }
            }

            remove
            {
                if (this.DetailsEditBase != null)
                {
                    this.DetailsEditBase.ItemSaving -= value;
                }
            }
        }

        /// <summary>
        /// Forwards subscriptions to the hosted control in the same way as ItemSaving.
        /// </summary>
        public event ItemSavedEventHandler<E> ItemSaved
        {
            add
            {
                if (this.DetailsEditBase != null)
                {
                    this.DetailsEditBase.ItemSaved += value;
                }
            }

            remove
            {
                if (this.DetailsEditBase != null)
                {
                    this.DetailsEditBase.ItemSaved -= value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shared by both buttons; their DialogResult is already set, so Close runs OnFormClosing
        /// with the right result.
        /// </summary>
        private void button_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Passes null for every argument; the hosted control decides what binding without an item
        /// means.
        /// </summary>
        public void SetDataSource()
        {
            Bind(null, null, null, null);
        }

        public void SetDataSource(IEntity entity, object dataItem = null)
        {
            Bind((E)entity, dataItem, null, null);
        }

        public void SetDataSource(E entity, object dataItem = null)
        {
            Bind(entity, dataItem, null, null);
        }

        /// <summary>
        /// The related entity travels in the data item slot together with the relation, not as the
        /// bound entity.
        /// </summary>
        public void SetDataSourceRelation(IEntity item, EntityRelation relation, object dataItem2 = null)
        {
            Bind(null, item, relation, dataItem2);
        }

        /// <summary>
        /// An entity counts as the bound item only when no DataItem is set and it is of type E;
        /// otherwise it is treated as a data item.
        /// </summary>
        void IDetailsEditBaseForm.SetDataSource(IEntity item)
        {
            if (DataItem != null || !(item is E))
            {
                Bind(null, item, null, null);
            }

            else
            {
                Bind((E)item, null, null, null);
            }
        }

        void IDetailsEditBaseForm.SetDataSource(object dataItem)
        {
            Bind(null, dataItem, null, null);
        }

        private void Bind(E item, object dataItem, EntityRelation relation, object dataItem2)
        {
            try
            {
                // The hosted control receives the new data on every call, not just the first.
                this.DetailsEditBase.SetDataSource(item, dataItem, relation);

                if (!isBound)
                {
                    // First bind only: the control is initialized with this form as its host,
                    // activated, and the form is sized.
                    this.DetailsEditBase.Initialize(this);
                    this.DetailsEditBase.Activate();

                    // Adds 40 pixels to the control's desired height to cover the button row and
                    // margins.
                    int height = this.DetailsEditBase.DesiredSize.Height + 40;
                    // The cap is at most 500 pixels and shrinks further on screens shorter than
                    // 520 pixels.
                    int max = Math.Min(500, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - 20);

                    // With a 1080-pixel screen max is 500; a desired height of 300 gives 340,
                    // which is below 500 and becomes 500, and a desired height of 700 gives 740,
                    // which is above max and also becomes 500.
                    if (height < 500 || height > max)
                    {
                        height = max;
                    }

                    this.Height = height;

                    isBound = true;
                }

                // The title is recomputed on every bind because the bound item can change.
                Text = Title;

                // Picks the icon in this order: FormIcon, then the control's small icon converted,
                // then the application icon.
                if (FormIcon != null)
                {
                    Icon = FormIcon;
                }

                else if (DetailsEditBase.IconSmall != null)
                {
                    Icon = UtilityBase.Current.ConvertBitmapToIcon(this.DetailsEditBase.IconSmall);
                }

                else
                {
                    Icon = UtilityBase.Current.ApplicationIcon;
                }
            }
            catch (Exception e)
            {
                // Errors are reported rather than rethrown, so callers of the SetDataSource
                // overloads never see an exception from binding.
                UtilityBase.Current.HandleUnexpectedException(e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Item referred by the datasource bound to this details edit screen.
        /// </summary>
        public E Item
        {
            get
            {
                // After a cancelled close, callers get null even though the control still holds
                // the item, so a cancelled dialog yields no result.
                if (formCancelled)
                {
                    return null;
                }

                // Null when the control is not set.
                return DetailsEditBase?.Item;
            }
        }

        IEntity IDetailsEditBaseForm.Item
        {
            get
            {
                if (formCancelled)
                {
                    return null;
                }

                // Applies the same cancellation rule as the public Item.
                return (IEntity) DetailsEditBase?.Item;
            }
        }

        /// <summary>
        /// Factory creating <see cref="Item"/>.
        /// </summary>
        public F Factory
        {
            get
            {
                return DetailsEditBase?.Factory;
            }
        }

        IFactory IDetailsEditBaseForm.Factory
        {
            get
            {
                return (IFactory)DetailsEditBase?.Factory;
            }
        }

        /// <summary>
        /// Dataitem related to <see cref="DetailsEditBase.Item"/>.
        /// </summary>
        public object DataItem
        {
            // Public and settable; the explicit SetDataSource(IEntity) reads it to decide how to
            // route an entity, and Bind does not set it.
            get;
            set;
        }

        public object DataItem2
        {
            get;
            private set;
        }

        #endregion

        #region Overrides

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            try
            {
                // Only an OK result leads to saving; the control decides through ShouldSave
                // whether there is anything to save.
                if (DialogResult == DialogResult.OK)
                {
                    if (this.DetailsEditBase.ShouldSave)
                    {
                        // A failed save undoes the item's changes and cancels the close so the
                        // user stays in the dialog; the early return skips base.OnFormClosing, so
                        // FormClosing subscribers are not raised for that attempt.
                        if (!this.DetailsEditBase.Save())
                        {
                            if (Item != null)
                            {
                                Item.UndoChanges();
                            }

                            e.Cancel = true;
                            return;
                        }
                    }
                }
                else
                {
                    // Any other result, including None, marks the dialog cancelled.
                    formCancelled = true;
                }
            }
            catch (Exception exception)
            {
                // An exception while saving also keeps the dialog open, and the error is reported.
                e.Cancel = true;
                UtilityBase.Current.HandleUnexpectedException(exception);
            }

            base.OnFormClosing(e);
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            Keys key = keyData;
            switch (key)
            {
                // Escape sets Cancel and closes, returning true so the key is not processed
                // further.
                case Keys.Escape:
                    this.DialogResult = DialogResult.Cancel;
                    Close();
                    return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        #endregion

        #region Controls

        public StatusStrip StatusStrip
        {
            get
            {
                return statusStrip1;
            }
        }

        /// <summary>
        /// Same panel as BottomToolStripPanel, which also holds the status strip.
        /// </summary>
        public ToolStripPanel DefaultToolStripPanel
        {
            get
            {
                return toolStripContainer1.BottomToolStripPanel;
            }
        }

        public ToolStripPanel BottomToolStripPanel
        {
            get
            {
                return toolStripContainer1.BottomToolStripPanel;
            }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get
            {
                return toolStripContainer1.LeftToolStripPanel;
            }
        }

        public ToolStripPanel RightToolStripPanel
        {
            get
            {
                return toolStripContainer1.RightToolStripPanel;
            }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get
            {
                return toolStripContainer1.TopToolStripPanel;
            }
        }

        public ToolStripContentPanel ToolStripContentPanel
        {
            get
            {
                return null;
            }
        }

        #endregion Controls

        #region IDetailsEditbaseForm

        /// <summary>
        /// Rebinds with nulls, like SetDataSource(); the extra try guards the call even though Bind
        /// already catches.
        /// </summary>
        public void RefreshContent()
        {
            try
            {
                Bind(null, null, null, null);
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e);
            }
        }

        #region IGenericUIComponent

        /// <summary>
        /// For a new item, overlays the 16-pixel new badge on the control's icon, or returns the
        /// badge alone if the control has none; otherwise returns the control's icon, which may be
        /// null. Expects the control to hold an item, since Item.IsNew is read without a null
        /// check.
        /// </summary>
        public Image IconSmall
        {
            get
            {
                if (this.DetailsEditBase.IconSmall != null)
                {
                    if (this.DetailsEditBase.Item.IsNew)
                    {
                        return UtilityBase.Current.CreateOverlay(this.DetailsEditBase.IconSmall, Properties.Resources.new_16, false);
                    }
                }

                if (this.DetailsEditBase.Item.IsNew)
                {
                    return Properties.Resources.new_16;
                }

                return this.DetailsEditBase.IconSmall;
            }
        }

        /// <summary>
        /// Same rule as IconSmall, with the 32-pixel badge.
        /// </summary>
        public Image IconMedium
        {
            get
            {
                if (this.DetailsEditBase.IconMedium != null)
                {
                    if (this.DetailsEditBase.Item.IsNew)
                    {
                        return UtilityBase.Current.CreateOverlay(this.DetailsEditBase.IconMedium, Properties.Resources.new_32, false);
                    }
                }

                if (this.DetailsEditBase.Item.IsNew)
                {
                    return Properties.Resources.new_32;
                }

                return this.DetailsEditBase.IconMedium;
            }
        }

        /// <summary>
        /// Same rule as IconSmall, with the 64-pixel badge.
        /// </summary>
        public Image IconLarge
        {
            get
            {
                if (this.DetailsEditBase.IconLarge != null)
                {
                    if (this.DetailsEditBase.Item.IsNew)
                    {
                        return UtilityBase.Current.CreateOverlay(this.DetailsEditBase.IconLarge, Properties.Resources.new_64, false);
                    }
                }

                if (this.DetailsEditBase.Item.IsNew)
                {
                    return Properties.Resources.new_64;
                }

                return this.DetailsEditBase.IconLarge;
            }
        }

        public string Title
        {
            get
            {
                // Built from the control's title and the form's Item, which is null after a
                // cancelled close.
                return UtilityBase.Current.GetDefaultGenericTitle(this.DetailsEditBase.Title, Item);
            }
        }

        public string Function
        {
            get
            {
                return this.DetailsEditBase.Function;
            }
        }

        public bool IsEditControl
        {
            get
            {
                return this.DetailsEditBase.IsEditControl;
            }
        }

        public event TitleChangedEventHandler TitleChanged;

        public List<string> GetKeywords()
        {
            return this.DetailsEditBase.GetKeywords();
        }

        #endregion

        /// <summary>
        /// Prefers the medium icon, then the small one, then the application icon; because the
        /// getters add the new-item badge, a new item's window icon shows it.
        /// </summary>
        public System.Drawing.Icon FormIcon
        {
            get
            {
                if (IconMedium != null)
                {
                    return UtilityBase.Current.ConvertBitmapToIcon(IconMedium);
                }
                else if (IconSmall != null)
                {
                    return UtilityBase.Current.ConvertBitmapToIcon(IconSmall);
                }
                else
                {
                    return UtilityBase.Current.ApplicationIcon;
                }
            }
        }

        #endregion
    }
}
