/*
 * Hosts an SB summary control as a standalone form, inside a ToolStripContainer with a 24-pixel
 * status strip in the bottom panel. Callers pass in data through SetDataSource or
 * SetDataSourceRelation; the interface SetDataSource forms route to the first. Each of these
 * stores the item, data item and relation in fields and calls Bind, which hands them to the
 * summary and refreshes the title and icon. Only the first Bind initializes, activates and sizes
 * the summary. Language events from DataContextProvider refresh the title. On closing, the summary
 * must first agree to deactivate, and then the item is saved or the user is asked about it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Data.Types;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	public partial class SummaryBaseForm<C, E, F, EF, R, SB> : Form, IDataSourceEntity<C, E, F, EF, R>, IGenericUIComponent, ISummaryBaseForm, IDocumentManager
		where C : EntityCollectionBase<E>
		where E : EntityBase
		where F : FactoryBase<E, C, EF, R>, new()
		where EF : EntityFieldCollection
		where R : RelationCollection
		where SB : SummaryBase<C, E, F, EF, R>, new()
	{
		private ToolStripContainer toolStripContainer1;
		private StatusStrip statusStrip1;
		private SB summaryBase;
		private F factory;
		private E item;
		private EntityRelation relation;
		private bool isBound;
		private bool languageChanged;

		public SummaryBaseForm()
		{
			// The provider keeps a reference to this form until Dispose removes the handler.
			DataContextProvider.Current.StatusChange += new StatusChangeEventHandler(DataContextProvider_StatusChange);

			// Content gets 900 by 426 and the status strip 900 by 24, which together fill the 900
			// by 450 client area.
			int totalHeight = 450;
			int totalWidth = 900;

			this.summaryBase = new SB();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();

			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();

			this.SuspendLayout();

			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.summaryBase);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(totalWidth, totalHeight - 24);

			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);

			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(totalWidth, totalHeight - 24);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";

			// 
			// summaryBase
			// 
			this.summaryBase.Dock = System.Windows.Forms.DockStyle.Fill;
			this.summaryBase.Location = new System.Drawing.Point(0, 0);
			this.summaryBase.Name = "summaryBase";
			this.summaryBase.TabIndex = 0;

			// 
			// statusStrip1
			// 
			this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.statusStrip1.Location = new System.Drawing.Point(0, 0);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(totalWidth, 24);
			this.statusStrip1.TabIndex = 0;

			// 
			// SummaryBaseForm
			//

			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(totalWidth, totalHeight);
			this.Controls.Add(this.toolStripContainer1);
			this.FormClosing += new FormClosingEventHandler(SummaryBaseForm_FormClosing);

			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.ContentPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();

			// A failure loading the application icon is reported, but construction still finishes
			// and layout is resumed.
			try
			{
				this.Icon = UtilityBase.Current.ApplicationIcon;
			}
			catch (Exception e)
			{
				UtilityBase.Current.HandleUnexpectedException(e);
			}
			this.ResumeLayout(false);
		}

		#region DataContextProvider EventHandling

		private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
		{
			// Once the form is disposed, it returns false without touching any state.
			if (this.IsDisposed)
			{
				return false;
			}

			switch (e.EventType)
			{
				// The title is refreshed only on a LanguageChanged that follows a LanguageChanging
				// seen by this form; the flag pairs the two events.
				case Draritix.Data.EventType.LanguageChanging:
					languageChanged = true;
					break;
				case Draritix.Data.EventType.LanguageChanged:
					if (languageChanged)
					{
						RefreshTitle();
						languageChanged = false;
					}
					break;
			}

			return true;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing a new delegate works because delegates compare equal by target and
				// method.
				DataContextProvider.Current.StatusChange -= new StatusChangeEventHandler(DataContextProvider_StatusChange);
			}

			base.Dispose(disposing);
		}

		public void SetDataSource(E item, object dataItem = null, EntityRelation relation = null)
		{
			// The relation is always cleared here, so a relation-based binding from
			// SetDataSourceRelation does not carry over.
			this.item = item;
			this.DataItem = dataItem;
			this.relation = null;

			Bind();
		}

		public void SetDataSourceRelation(IEntity item, EntityRelation relation, object dataItem = null)
		{
			// Clears the typed item and puts the entity into DataItem; the extra data item goes to
			// DataItem2.
			this.item = null;
			this.DataItem = item;
			this.relation = relation;
			this.DataItem2 = dataItem;

			Bind();
		}

		private void Bind()
		{
			try
			{
				// Runs on every Bind, so a later SetDataSource or RefreshContent rebinds the
				// summary to the current fields.
				summaryBase.SetDataSource(item, DataItem, relation);

				// Initialization, activation and sizing happen only once per form, on the first
				// successful pass.
				if (!isBound)
				{
					summaryBase.Initialize(this);
					summaryBase.Activate();

					// For example, on a 1080-pixel-high screen the cap is min(500, 880) = 500. A
					// desired height of 300 gives 333, which is kept. A desired height of 10 gives
					// 43, which is below 60, so the height becomes 500.
					int newHeight = summaryBase.DesiredSize.Height + 33; 

					int maximumHeight = Math.Min(500, Screen.PrimaryScreen.Bounds.Height - 200);

					if (newHeight < 60 || newHeight > maximumHeight)
					{
						newHeight = maximumHeight;
					}

					Height = newHeight;
					isBound = true;
				}

				this.Text = Title;

				// FormIcon already falls back from medium to small to the application icon, so the
				// later branches run only when FormIcon returns null.
				if (this.FormIcon != null)
				{
					Icon = this.FormIcon;
				}
				else if (summaryBase.IconSmall != null)
				{
					Icon = UtilityBase.Current.ConvertBitmapToIcon(summaryBase.IconMedium != null ? summaryBase.IconMedium : summaryBase.IconSmall);
				}
				else
				{
					Icon = UtilityBase.Current.ApplicationIcon;
				}
			}
			catch (Exception e)
			{
				UtilityBase.Current.HandleUnexpectedException(e);
			}
		}

		public F Factory
		{
			get
			{
				// Created on first use and reused after that, which is why F needs a parameterless
				// constructor.
				if (factory == null)
				{
					factory = new F();
				}

				return factory;
			}
		}

		public E Item
		{
			get { return item; }
		}

		public object DataItem { get; set; }

		public object DataItem2 { get; private set; }

        private void SummaryBaseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Tell all fragments to get ready.
                bool allowClosure = summaryBase.Deactivate();
                // If the summary refuses to deactivate, the close is cancelled before any save or
                // prompt.
                if (!allowClosure)
                {
					e.Cancel = true;
					return;
                }
                if (item != null)
					{
                    // When the form closes with OK, the item is saved without asking the user.
                    if (DialogResult == System.Windows.Forms.DialogResult.OK)
						{
                        item.Save();
						}
					else if (item.IsDirty)
						{
                        // Yes saves and closes, No closes without saving, and Cancel keeps the
                        // form open.
                        DialogResult userResponse
                            = MessageBox.Show(
								DataContext.Current.Translations.fenladex_save_before_close_edit,
								UtilityBase.Current.ApplicationName,
								MessageBoxButtons.YesNoCancel,
								MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button1);

                        switch (userResponse)
							{
                            case DialogResult.Cancel:
                                e.Cancel = true;
                                break;
                            case DialogResult.Yes:
                                item.Save();
                                break;
							}
						}
					}

                // A closed non-modal form is disposed by WinForms itself, as SearchBaseForm and AuditForm are;
                // a modal one is left to its caller, which may still read from it.
				}
            catch (Exception ex)
			{
                // Any failure while deactivating or saving keeps the form open and reports the
                // error.
                e.Cancel = true;
                UtilityBase.Current.HandleUnexpectedException(ex);
				}
			}

		protected override bool ProcessDialogKey(Keys keyData)
			{
			switch (keyData)
				{
				// Escape goes through Close, so the deactivate and save checks in FormClosing
				// still apply.
				case Keys.Escape:
					this.Close();
					return true;
				}

			return base.ProcessDialogKey(keyData);
			}

        #region IDocumentManager Members

        public StatusStrip StatusStrip
        {
            get { return this.statusStrip1; }
        }

		public ToolStripPanel DefaultToolStripPanel
		{
			// The default panel is the bottom one, the same panel that holds the status strip.
			get { return this.toolStripContainer1.BottomToolStripPanel; }
		}

		public ToolStripPanel BottomToolStripPanel
		{
			get { return this.toolStripContainer1.BottomToolStripPanel; }
		}

		public ToolStripPanel LeftToolStripPanel
		{
			get { return this.toolStripContainer1.LeftToolStripPanel; }
		}

		public ToolStripPanel RightToolStripPanel
		{
			get { return this.toolStripContainer1.RightToolStripPanel; }
		}

		public ToolStripPanel TopToolStripPanel
		{
			get { return this.toolStripContainer1.TopToolStripPanel; }
		}

		public ToolStripContentPanel ToolStripContentPanel
		{
			// Returns null rather than the content panel that holds the summary, so callers must
			// handle null.
			get { return null; }
		}
		#endregion

		#region IGenericUIComponent Members

		public void RefreshContent()
		{
			try
			{
				this.Bind();
			}
			catch (Exception e)
			{
				UtilityBase.Current.HandleUnexpectedException(e);
			}
		}

		public void RefreshTitle()
		{
			try
			{
				this.Text = this.Title;
			}
			catch (Exception e)
			{
				UtilityBase.Current.HandleUnexpectedException(e);
			}
		}

		public Image IconSmall
		{
			get 
			{
				return summaryBase.IconSmall;
			}
		}

		public Image IconMedium
		{
			get
			{
				return summaryBase.IconMedium;
			}
		}

		public Image IconLarge
		{
			get
			{
				return summaryBase.IconLarge;
			}
		}

		public virtual string Title
		{
			get
			{
				// Built from the summary's title and the current Item, which is null after
				// SetDataSourceRelation.
				return UtilityBase.Current.GetDefaultGenericTitle(summaryBase.Title, Item);
			}
		}

		public string Function
		{
			get
			{
				return summaryBase.Function;
			}
		}

        public bool IsEditControl
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region ISummaryBaseForm Members

        void ISummaryBaseForm.SetDataSource(IEntity entity, object dataItem)
        {
            // Anything that is not an E, including null, is stored as DataItem, and the dataItem
            // argument is then dropped.
            if (entity is E)
            {
                this.SetDataSource((E)entity, dataItem, null);
            }
            else
            {
                this.SetDataSource(null, entity, null);
            }
        }

		#endregion

		#region IDataSourceEntity<C,E,F,EF,R> Members

		void IDataSourceEntity<C,E,F,EF,R>.SetDataSource(E entity, object dataItem)
		{
			SetDataSource(entity, dataItem, null);
		}

		#endregion

		#region ISummaryBaseForm Members

		IEntity ISummaryBaseForm.Item
		{
			get { return this.Item; }
		}

		IFactory ISummaryBaseForm.Factory
		{
			get { return (IFactory)this.Factory; }
		}

		public Icon FormIcon
		{
			get
			{
				// Prefers the medium image, then the small one, and falls back to the application
				// icon.
				if (this.IconMedium != null)
				{
					return UtilityBase.Current.ConvertBitmapToIcon(this.IconMedium);
				}

				if (this.IconSmall != null)
				{
					return UtilityBase.Current.ConvertBitmapToIcon(this.IconSmall);
				}

				return UtilityBase.Current.ApplicationIcon;
			}
		}

		#endregion
		#region ISummaryBaseForm Members


		public List<string> GetKeywords()
		{
			// Delegates straight to the hosted summary.
			return summaryBase.GetKeywords();
		}

		public event TitleChangedEventHandler TitleChanged;

		#endregion
	}
}
