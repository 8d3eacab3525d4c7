/*
 * Builds a dialog with one tab for each configuration pane from
 * UtilityBase.Current.GetCustomConfigurationPanes, a bold help note below the tabs, and OK and
 * Cancel buttons. Each pane must also be a Control: it is docked into its own tab, gets the tab's
 * small image, and is initialized with this form as its IDocumentManager. When the user switches
 * tabs, the pane being left is asked to Deactivate and can block the switch, and then the new pane
 * is activated. On closing, OK saves the panes in order and stops the close at the first failed
 * Save, while Cancel discards every pane.
 */
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    public class ConfigurationForm : Form, IDocumentManager
    {
        public ConfigurationForm()
        {
            try
            {
                this.Size = new Size(935, 700);
                this.Icon = UtilityBase.Current.ApplicationIcon;
                this.Text = UtilityBase.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_configuration);

                TableLayoutPanel layoutPanel = new TableLayoutPanel();
                layoutPanel.Dock = DockStyle.Fill;

                // The three rows are the tab area, which takes all remaining height, a 23-pixel
                // row for the note, and a 32-pixel row for the buttons.
                layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
                layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
                layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));

                // Column 0 stays empty, OK sits in column 1 and Cancel in column 2, so at the
                // 935-pixel width the buttons begin about 140 and 280 pixels from the left.
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
                layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));

                TabControl tabControl = new TabControl();
                tabControl.Dock = DockStyle.Fill;
                // Deselecting runs before Selected, so a pane can refuse to be left before the
                // next pane is activated.
                tabControl.Deselecting += tabControl_Deselecting;
                tabControl.Selected += tabControl_Selected;
                layoutPanel.Controls.Add(tabControl, 0, 0);
                layoutPanel.SetColumnSpan(tabControl, 3);

                Label note = new Label();
                note.AutoSize = true;
                note.Font = new Font(note.Font, FontStyle.Bold);
                note.TextAlign = ContentAlignment.MiddleLeft;
                note.Text = DataContext.Current.Translations.fenladex_help_tip;
                layoutPanel.Controls.Add(note, 0, 1);
                layoutPanel.SetColumnSpan(note, 3);

                Button button1 = new Button();
                button1.Text = DataContext.Current.Translations.fenladex_ok_button;
                button1.Width = 75;
                layoutPanel.Controls.Add(button1, 1, 2);

                Button button2 = new Button();
                button2.Text = DataContext.Current.Translations.fenladex_cancel_button;
                button2.Width = 75;
                layoutPanel.Controls.Add(button2, 2, 2);

                // Setting DialogResult on the buttons lets OnClosing tell saving apart from
                // discarding, and each Click handler also closes the form.
                this.AcceptButton = button1;
                button1.DialogResult = DialogResult.OK;
                button1.Click += (sender, e) => { this.Close(); };
                this.CancelButton = button2;
                button2.DialogResult = DialogResult.Cancel;
                button2.Click += (sender, e) => { this.Close(); };

                // A null result leaves the tab control with no pages.
                Panes = UtilityBase.Current.GetCustomConfigurationPanes();
                if (this.Panes != null)
                {
                    ImageList imageList = new ImageList();
                    tabControl.ImageList = imageList;

                    foreach (IConfigurationPane pane in this.Panes)
                    {
                        Control control = pane as Control;
                        if (control == null)
                        {
                            // The throw is caught by this constructor's own catch, so the panes
                            // after this one are never added and the layout panel is never placed
                            // on the form.
                            throw new Exception(string.Format("The configuration pane '{0}' is not derived from Control.", pane.GetType().FullName));
                        }

                        control.Dock = DockStyle.Fill;

                        TabPage page = new TabPage(pane.Title);

                        if (pane.ImageSmall != null)
                        {
                            imageList.Images.Add(pane.ImageSmall);
                            // Only panes with an image take a slot, so image indexes need not
                            // match tab positions; with panes A (image), B (none) and C (image), A
                            // gets 0 and C gets 1.
                            page.ImageIndex = imageList.Images.Count - 1;
                        }

                        page.Controls.Add(control);

                        tabControl.TabPages.Add(page);

                        // Initialize runs after the pane already sits in its tab page.
                        pane.Initialize(this);
                    }
                }

                this.Controls.Add(layoutPanel);

                // The first pane is activated directly so that it does not depend on a tab-change
                // event while the form is being built.
                if (tabControl.TabPages.Count > 0)
                {
                    tabControl.SelectedTab = tabControl.TabPages[0];
                    if (tabControl.SelectedTab != null)
                    {
                        if (tabControl.SelectedTab.Controls.Count > 0)
                        {
                            // Each pane is the first control of its page, because the constructor
                            // adds nothing else to a page.
                            IConfigurationPane pane = tabControl.SelectedTab.Controls[0] as IConfigurationPane;
                            if (pane != null)
                            {
                                pane.Activate();
                            }
                        }
                    }
                }
            }
            catch (Exception appException)
            {
                UtilityBase.Current.HandleUnexpectedException(appException, true);
            }
        }

        /// <summary>
        /// Keeps the panes in the order they were returned, which sets the order of Save and
        /// Discard when the form closes.
        /// </summary>
        private IConfigurationPane[] Panes { get; set; }

        /// <summary>
        /// Any DialogResult other than OK or Cancel closes the form without touching the panes.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                base.OnClosing(e);

                switch (this.DialogResult)
                {
                    case DialogResult.OK:
                        if (this.Panes != null)
                        {
                            foreach (IConfigurationPane pane in this.Panes)
                            {
                                // Panes before the failing one stay saved, the panes after it are
                                // not tried, and the form stays open.
                                if (!pane.Save())
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        break;

                    case DialogResult.Cancel:
                        if (this.Panes != null)
                        {
                            foreach (IConfigurationPane pane in this.Panes)
                            {
                                pane.Discard();
                            }
                        }
                        break;
                }
            }
            catch (Exception appException)
            {
                UtilityBase.Current.HandleUnexpectedException(appException, true);
            }
        }

        private void tabControl_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            try
            {
                if (e.TabPage != null)
                {
                    if (e.TabPage.Controls.Count > 0)
                    {
                        IConfigurationPane pane = e.TabPage.Controls[0] as IConfigurationPane;
                        if (pane != null)
                        {
                            // A pane that returns false from Deactivate keeps its tab selected.
                            e.Cancel = !pane.Deactivate();
                        }
                    }
                }
            }
            catch (Exception appException)
            {
                UtilityBase.Current.HandleUnexpectedException(appException, true);
            }
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            try
            {
                if (e.TabPage != null)
                {
                    if (e.TabPage.Controls.Count > 0)
                    {
                        IConfigurationPane pane = e.TabPage.Controls[0] as IConfigurationPane;
                        if (pane != null)
                        {
                            pane.Activate();
                        }
                    }
                }
            }
            catch (Exception appException)
            {
                UtilityBase.Current.HandleUnexpectedException(appException, true);
            }
        }

        #region IDocumentManager Members

        /// <summary>
        /// These IDocumentManager members all return null, so panes hosted here get no status strip
        /// or tool strip panels.
        /// </summary>
        public StatusStrip StatusStrip
        {
            get { return null; }
        }

        public ToolStripPanel DefaultToolStripPanel
        {
            get { return null; }
        }

        public ToolStripPanel BottomToolStripPanel
        {
            get { return null; }
        }

        public ToolStripPanel LeftToolStripPanel
        {
            get { return null; }
        }

        public ToolStripPanel RightToolStripPanel
        {
            get { return null; }
        }

        public ToolStripPanel TopToolStripPanel
        {
            get { return null; }
        }

        public ToolStripContentPanel ToolStripContentPanel
        {
            get { return null; }
        }

        /// <summary>
        /// This overload ignores both arguments and calls the parameterless RefreshContent, which
        /// does nothing.
        /// </summary>
        public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

        public void RefreshContent()
        {
            // Nothing to do.
        }

        #endregion
    }
}
