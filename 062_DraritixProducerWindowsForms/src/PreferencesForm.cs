/*
 * Builds a preferences dialog with one tab for each configuration pane supplied by
 * UtilityBase.Current.GetCustomPreferencesPanes, and OK and Cancel buttons beneath the tabs. The
 * constructor lays out a grid and puts each pane on its own tab page. It then initializes each
 * pane with this form and activates the first tab. Switching tabs asks the outgoing pane to
 * Deactivate, which can veto the switch, and then activates the incoming pane. On closing, OK
 * saves the panes in order, stopping and keeping the dialog open at the first failed save; Cancel
 * discards every pane.
 */
namespace Draritix.Producer.Windows.Forms
{
  using Draritix.Producer.Data;
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using TabId = Draritix.Windows.Forms.TabId;

  public class PreferencesForm : System.Windows.Forms.Form
    , Draritix.Windows.Forms.IDocumentManager
  {
    public PreferencesForm()
    {
      // Any exception during construction goes to HandleUnexpectedException instead of
      // propagating, so a failing pane can leave the dialog only partly built.
      try
      {
        this.Size = new System.Drawing.Size(512, 408);
        this.Icon = UtilityBase.Current.ApplicationIcon;
        this.Text = UtilityBase.Current.FormatWindowTitle(DataContext.Current.Translations.fenladex_preferences,
                                                          TabId.fenladex_preferences);

        TableLayoutPanel tlp = new TableLayoutPanel();
        tlp.Dock = System.Windows.Forms.DockStyle.Fill;
        // The grid has two rows: the tabs fill the remaining height and the buttons get a fixed
        // 32-pixel strip. The stretching left spacer column pushes OK and Cancel to the right,
        // with 8-pixel gaps after each button. This gives cell columns 0 to 4, used below.
        int rowProtocol = tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100));
        int rowButtons  = tlp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32));
        int columnSpacerL = tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100));
        int columnOk = tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        int columnSpacerCooler = tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8));
        int columnCancel = tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
        int columnSpacerR = tlp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8));
        
        TabControl tabControl = new System.Windows.Forms.TabControl();
        tabControl.Dock = DockStyle.Fill;
        tabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Deselecting);
        tabControl.Selected +=    new System.Windows.Forms.TabControlEventHandler(        this.tabControl_Selected);
        tlp.Controls.Add(tabControl, 0, 0);
        // Spanning all five columns gives the tab control the full width of the top row.
        tlp.SetColumnSpan(tabControl, 5);
        
        Button buttonOk = new Button();
        buttonOk.Text  = DataContext.Current.Translations.fenladex_ok_button;
        buttonOk.Width = 96;
        tlp.Controls.Add(buttonOk, 1, 1);

        Button buttonCancel = new Button();
        buttonCancel.Text   = DataContext.Current.Translations.fenladex_cancel_button;
        buttonCancel.Width  = 96;
        tlp.Controls.Add(buttonCancel, 3, 1);

        // The DialogResult set on each button is what OnClosing switches on to decide between
        // saving and discarding.
        this.AcceptButton = buttonOk;
        buttonOk.DialogResult = DialogResult.OK;
        buttonOk.Click       += (sender, e) => { this.Close(); };
        this.CancelButton     = buttonCancel;
        buttonCancel.DialogResult = DialogResult.Cancel;
        buttonCancel.Click       += (sender, e) => { this.Close(); };

        // Panes is kept for OnClosing. When it is null, no tabs are created.
        Panes = UtilityBase.Current.GetCustomPreferencesPanes();

        if (Panes != null)
        {
          // Create image list.
          var imageList = new System.Windows.Forms.ImageList();
          tabControl.ImageList = imageList;

          foreach (IConfigurationPane pane in Panes)
          {
            // A pane must also be a Control to be placed on a tab page; otherwise the exception
            // below aborts construction and is caught by the outer handler.
            Control control = pane as Control;
            if (control == null)
            {
              throw new Exception(string.Format("Control of type {0} is not assignable to from System.Windows.Forms.Control.", pane.GetType().FullName));
            }
            control.Dock    = System.Windows.Forms.DockStyle.Fill;

            TabPage tabPage = new TabPage(pane.Title);
            if (pane.ImageSmall != null)
            {
              imageList.Images.Add(pane.ImageSmall);
              // The image index is the position just added; for example, the third image added
              // gets index 2. Panes without a small image get no icon and use no index.
              tabPage.ImageIndex = imageList.Images.Count - 1;
            }

            tabPage.Controls.Add(control);

            tabControl.TabPages.Add(tabPage);
            // Initialize runs after the tab is added and receives this form as its document
            // manager.
            pane.Initialize(this);
          }
        }

        this.Controls.Add(tlp);

        // Always select the first tab; activate it afterwards.
        if (tabControl.TabPages.Count > 0)
        {
          // The first pane is activated directly below, not left to tabControl_Selected.
          tabControl.SelectedTab = tabControl.TabPages[0];

          if (tabControl.SelectedTab != null && tabControl.SelectedTab.Controls.Count > 0)
          {
            // A pane is found as the first control of its tab page, the same lookup the tab event
            // handlers use.
            IConfigurationPane pane = tabControl.SelectedTab.Controls[0] as IConfigurationPane;
            if (pane != null)
            {
              pane.Activate();
            }
          }
        }
      }
      catch(Exception e)
      {
        UtilityBase.Current.HandleUnexpectedException(e, true);
      }
    }

    /// <summary>
    /// Holds the panes in the same order as the tabs; OnClosing relies on it to save or discard
    /// them.
    /// </summary>
    private IConfigurationPane[] Panes { get; set; }

    protected override void OnClosing(CancelEventArgs e)
    {
      try
      {
        base.OnClosing(e);

        // Do not repaint dialog while closing.
        this.SuspendLayout();
        // Painting is suspended while panes save or discard, so every normal exit resumes it,
        // including the early return after a failed save.
        UtilityBase.Current.SuspendPainting(this.Handle);

        switch (this.DialogResult)
        {
          case DialogResult.OK:
            if (Panes != null)
            {
              foreach (IConfigurationPane pane in Panes)
              {
                // A false result cancels the close and leaves the dialog open. Panes before it
                // have already saved, and panes after it are not saved.
                if (!pane.Save())
                {
                  e.Cancel = true;
                  UtilityBase.Current.ResumePainting(this.Handle);
                  this.ResumeLayout(true);
                  return;
                }
              }
            }

            // Check the connection again - new parameters may have been introduced.
            if (UtilityBase.Current.IsConnected)
            {
              bool worked = UtilityBase.Current.CheckConnection(true, true);
            }
            break;

          // Any DialogResult other than OK or Cancel neither saves nor discards.
          case DialogResult.Cancel:
            if (Panes != null)
            {
              foreach (IConfigurationPane pane in Panes)
              {
                pane.Discard();
              }
            }
            break;
        }

        // Repaint again.
        UtilityBase.Current.ResumePainting(this.Handle);

        this.ResumeLayout(true);
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, true);
      }
    }

    /// <summary>
    /// Runs before a tab is left. If the pane's Deactivate returns false, the switch is cancelled
    /// and that tab stays selected. Tabs whose first control is not a pane switch freely.
    /// </summary>
    private void tabControl_Deselecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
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
              e.Cancel = !pane.Deactivate();
            }
          }
        }
      }
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, true);
      }
    }

    /// <summary>
    /// Runs after a tab becomes selected and activates its pane, if its first control is one.
    /// </summary>
    private void tabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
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
      catch (Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex, true);
      }
    }

    #region IDocumentManager implementation
    /// <summary>
    /// This member and the six below give a pane that receives this form through Initialize no
    /// status strip or tool strip panels: each returns null.
    /// </summary>
    public System.Windows.Forms.StatusStrip StatusStrip
    {
      get
      {
        return null;
      }
    }

    public System.Windows.Forms.ToolStripPanel DefaultToolStripPanel
    {
      get
      {
        return null;
      }
    }

    public System.Windows.Forms.ToolStripPanel BottomToolStripPanel
    {
      get
      {
        return null;
      }
    }

    public System.Windows.Forms.ToolStripPanel LeftToolStripPanel
    {
      get
      {
        return null;
      }
    }

    public System.Windows.Forms.ToolStripPanel RightToolStripPanel
    {
      get
      {
        return null;
      }
    }

    public System.Windows.Forms.ToolStripPanel TopToolStripPanel
    {
      get
      {
        return null;
      }
    }

    public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Has no effect; the dialog has no content of its own to refresh.
    /// </summary>
    public void RefreshContent()
    {
    }
    #endregion
  }
}
