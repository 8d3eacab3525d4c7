/*
 * Handles the list grid's right-click selection, its context menu, its add, edit, history and
 * report actions, saving on deactivation, and its timed refresh. Timed refresh is a loop of two
 * background workers. The wait worker sleeps one second per run, and its completion handler either
 * restarts it or, once startApplyAfter has passed, calls ApplyRefresh. The apply worker runs
 * RefreshUntilStable on the UI thread, and its completion starts the next wait while
 * RefreshInterval is positive. needsRefetch carries a refresh that could not start without a
 * window handle over to HandleCreated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

using Draritix.Data;
using Draritix.Data.Common;
using Draritix.Data.Exceptions;
using Draritix.Data.Sap;
using Draritix.Data.Serialization;
using Draritix.Data.Storage;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Provider;
using Draritix.Windows.Forms;
using Draritix.Windows.Forms.Custom;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Base class for lists with all standard functionalities.
  /// </summary>
  public abstract partial class ListBase<C, E, F, EF, R> : AdvancedControl, IDataSourceCollection<C, E, F, EF, R>, IDocument, IListBase, IGenericUIComponent
    where C : EntityCollectionBase<E>
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R  : RelationCollection
  {
    /// <summary>
    /// On a right click, makes the data row under the pointer the active and selected row; clicks
    /// over headers, blank space or non-data rows change nothing. Any exception goes to the shared
    /// unexpected-exception handler instead of escaping the mouse event.
    /// </summary>
    private void ultraGrid1_MouseDown(object sender, MouseEventArgs e)
    {
      try {
        if (e.Button == System.Windows.Forms.MouseButtons.Right) {
          var point = e.Location;
                
          // Ensure the clicked cell is included.

          var uiElement = UltraGrid.DisplayLayout.UIElement.ElementFromPoint(point);
          // GetContext searches from the element for its row and gives null when the point lies
          // over no row, such as the empty area below the last row.
          var dataRow   = (UltraGridRow)uiElement.GetContext(typeof(UltraGridRow));

          if (dataRow != null && dataRow.IsDataRow)
          {
            // Acts only when the row is not already both active and selected, so right-clicking
            // inside an existing multi-row selection keeps that selection.
            if (ultraGrid1.ActiveRow != dataRow || !dataRow.Selected)
            {
              ultraGrid1.ActiveRow = dataRow;

              // A selected parent row is deselected first, so a child band row and its parent do
              // not end up selected together.
              if (UltraGrid.ActiveRow.ParentRow != null)
              {
                if (UltraGrid.ActiveRow.ParentRow.Selected)
                {
                  UltraGrid.ActiveRow.ParentRow.Selected = false;
                }
              }

              UltraGrid.Selected.Rows.Add(dataRow);
            }
          }
        }
      } catch (Exception x) {
        UtilityBase.Current.HandleUnexpectedException(x);
      }
    }

    /// <summary>
    /// Cancels the menu when it has no items or the cursor is over no grid element or no row;
    /// otherwise the row under the cursor becomes the active row. The cursor's screen position is
    /// converted to grid coordinates because ElementFromPoint takes client coordinates.
    /// </summary>
    private void contextMenu_Opening(object sender, CancelEventArgs e)
    {
      if (contextMenu.Items.Count == 0) {
        e.Cancel = true;
        return;
      }

      var p = ultraGrid1.PointToClient(System.Windows.Forms.Cursor.Position);
      var uiElement = ultraGrid1.DisplayLayout.UIElement.ElementFromPoint(p);

      if (uiElement == null) {
        e.Cancel = true;
        return;
      }

      var   dataCell = (UltraGridCell)uiElement.GetContext(typeof(UltraGridCell));
      var   dataRow  = (UltraGridRow)uiElement.GetContext(typeof(UltraGridRow));

      if (dataRow == null) {
        e.Cancel = true;
        return;
      }

      ultraGrid1.ActiveRow = dataRow;
    }

    /// <summary>
    /// Each report menu item carries its ReportingMenuItem in Tag, and the report opens for the
    /// current SelectedRow; clicks from other senders or with other tags do nothing.
    /// </summary>
    private void reportButton_Click(object sender, EventArgs e)
    {
      try {
        ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

        if (menuItem != null) {
          ReportingMenuItem reportingMenuItem = menuItem.Tag as ReportingMenuItem;

          if (reportingMenuItem != null) {
            UtilityBase.Current.OpenReport(reportingMenuItem, SelectedRow);
          }
        }
      } catch (Exception ex) {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }


    /// <summary>
    /// Starts every data-source change with a fresh, empty pkCheckList, then raises the
    /// data-source-changed event if it has subscribers.
    /// </summary>
    protected   void OnDataSourceChanged() {
      pkCheckList      = new Dictionary<int, decimal?>();

      if (dataSourceChangedHandler != null) dataSourceChangedHandler(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called when this window will be deactivated by the Document Manager.
    ///
    /// Needed for example to close the connection.
    ///
    /// </summary>
    /// <returns><code>true</code> when the deactivating was succesful.</returns>
    public virtual bool Deactivate() {
      // Auto-save saves every fetched row that is not new, and new rows only when they are dirty,
      // so untouched new rows are not saved. If a save fails and the exception handler returns
      // true, deactivation is refused with false, and the tool strip and activation state stay as
      // they are; every other path returns true.
      try {
        try {
          if (collection != null) {
            if (!DisableAutoSave) {
              foreach (EntityBase entry in collection.FetchedRows) {
                if (!entry.IsNew || entry.IsDirty) {
                  entry.Save();
                }
              }
            }
          }
        } catch (Exception ex) {
          if (UtilityBase.Current.HandleUnexpectedException(ex)) return false;
        }

        // Unregister startup bar.

        if (documentManager != null) {
          // Takes this list's tool strip off the document manager's shared panel, skipping the
          // removal when either is absent.
          if (documentManager.DefaultToolStripPanel != null && toolStrip != null)
            documentManager.DefaultToolStripPanel.Controls.Remove(toolStrip);
        }

        isActivated = false;
      } catch (Exception ex) {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }

      return true;
    }

    public virtual void Initialize(IDocumentManager documentManager)
    {
      try {
        this.documentManager = documentManager;
      } catch (Exception x) {
        UtilityBase.Current.HandleUnexpectedException(x);
      }
    }

    protected IDocumentManager DocumentManager {
      get { return documentManager; }
    }

    /// <summary>
    /// Refreshes the full screen=control (Refresh).
    /// </summary>
    public void RefreshContent()
    {
      // OnDataSourceChanged runs first, so pkCheckList is empty for the reloaded data. The
      // selection is read before the collection refresh and written back afterwards only if it
      // held at least one row. Activate is repeated only while the list is active.
      try {
        datasourceChanged = false;
        OnDataSourceChanged();

        // Try to match the selection.

        C sr = this.SelectedRows;

        if (collection != null) {
          collection.Refresh();
        }

        if (isActivated) {
          Activate();
        }

        if (sr != null) {
          if (sr.Count > 0)
            this.SelectedRows = sr;
        }
      } catch (Exception ex) {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void RefreshContentCallback()
    {
      RefreshContent();
    }

    private void OpenItem_Click(object sender, System.EventArgs e)
    {
      OpenItem();
    }

    /// <summary>
    /// Gives the add or edit form its data source: a new entity when adding, else the entity given (any other value
    /// leaves the form's data source as it is); a subclass may give another.
    /// </summary>
    protected virtual void AddEditFormCustomDataSource(IDetailsEditBaseForm addEditForm, bool add = true, object attribute = null)
    {
      if (add)
      {
        addEditForm.SetDataSource();
      }
      else if (attribute is E entity)
      {
        addEditForm.SetDataSource(entity);
      }
    }

    private void AddItem_Click(object sender, System.EventArgs e)
    {
      // The add form gets a new entity through the default arguments of
      // AddEditFormCustomDataSource. It is shown only if it is a Form, with a helper object
      // holding this list and the form subscribed to its FormClosed event.
      IDetailsEditBaseForm editForm = CreateAddEditForm();

      AddEditFormCustomDataSource(editForm);

      if (editForm is Form) {
        var form = (Form)editForm;
        var handler = new AddFormHandler { owner = this, form = form };
        form.FormClosed += handler.RefreshOnFormClosed;
        form.Show();
      }
    }

    private void AddItemFromTag_Click(object sender, System.EventArgs e)
    {
      ToolStripMenuItem menuItem = sender as ToolStripMenuItem;

      if (menuItem != null) {
        object                tag        = menuItem.Tag;
        IDetailsEditBaseForm editForm    = CreateAddEditForm();

        // The clicked item's Tag is passed as the entity; a tag that is not an E leaves the form's
        // data source untouched by this call.
        AddEditFormCustomDataSource(editForm, false, tag);

        if (editForm is Form) {
          var form = (Form)editForm;
          var handler = new ListFormClosedRefresher { owner = this, form = form };
          form.FormClosed += handler.RefreshOnListFormClosed;
          form.Show();
        }
      }
    }

    private void EditSelectedItem_Click(object sender, System.EventArgs e)
    {
      // The form is created even when no row is selected; in that case it gets no data and is not
      // shown.
      IDetailsEditBaseForm editForm = CreateAddEditForm();

      if (SelectedRow != null) {
AddEditFormCustomDataSource(editForm, false, SelectedRow);                

        if (editForm is Form) {
          var form = (Form)editForm;
          var handler = new DialogClosedRefresher { owner = this, form = form };
          form.FormClosed += handler.RefreshOnDialogClosed;
          form.Show();
        }
      }
    }

    private void History_Click(object sender, System.EventArgs e)
    {
      // The history form receives the whole collection, not just the selection, together with this
      // list.
      HistoryListForm<C, E, F, EF, R> f = new HistoryListForm<C, E, F, EF, R>();
      f.SetDataSource(Collection, this);
      f.Show();
    }

    #region IListBase Members

    IEntityCollection IListBase.Collection
    {
      get { return Collection; }
    }

    IFactory IListBase.Factory
    {
      get { return Factory; }
    }

    IEntity IListBase.SelectedRow
    {
      get { return SelectedRow; }
    }

    IEntityCollection IListBase.SelectedRows
    {
      get { return SelectedRows; }
      // Casts to C, so a collection of another type throws InvalidCastException; SetDataSource
      // below casts the same way.
      set { SelectedRows = (C)value; }
    }

    void IListBase.SetDataSource(IEntityCollection collection, object dataItem2)
    {
      SetDataSource(((C)collection), dataItem2);
    }

    #endregion

    public bool IsRefreshing
    {
      get { return isRefreshing; }
      protected set { isRefreshing = value; }
    }

    #region Refresh buttons

    public int RefreshInterval
    {
      get { return refreshInterval; }
      set {
        refreshInterval = value;

        // Resetting startApplyAfter to DateTime.MinValue makes any wait already running find its
        // period over, so its completion applies a refresh at once.
        startApplyAfter = DateTime.MinValue;

        try {
          if (refreshToolStripButton != null) {
            SwitchRefreshSelection();

            // A running wait is only asked to cancel, and its completion then meets the reset
            // deadline and applies. Otherwise a positive interval starts the wait loop, whose
            // first completion applies at once for the same reason. Zero refreshes right away and
            // restores the button text. A negative interval starts nothing.
            if (waitForApplyBackgroundWorker.IsBusy)
            {
              waitForApplyBackgroundWorker.CancelAsync();          
            }
            else
            {
              if (refreshInterval > 0)
              {
                waitForApplyBackgroundWorker.RunWorkerAsync();
              }
              else if (refreshInterval == 0)
              {
                IsRefreshing = false;

                
                RefreshContent();
                SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button);

                IsRefreshing = false;
              }              
            }
          }
        } catch (Exception ex) {
          UtilityBase.Current.HandleUnexpectedException(ex);
        }
      }
    }

    private void SwitchRefreshSelection()
    {
      // Every drop-down item must be a ToolStripMenuItem whose Tag is a boxed int interval, or the
      // cast throws. The item whose interval equals RefreshInterval gets the green marker, and all
      // others lose theirs.
      foreach (ToolStripMenuItem menuItem in refreshToolStripButton.DropDownItems) {
        if ((int)menuItem.Tag == RefreshInterval) {
          menuItem.Image = Draritix.Producer.Windows.Forms.Properties.Resources.green_16;
        } else {
          menuItem.Image = null;
        }
      }
    }

    #endregion

    #region Apply refresh

    public void WaitForApplyRefresh()
    {
      // With refreshInterval 30 the deadline becomes now plus 30 seconds, and the one-second wait
      // runs repeat until that time has passed. If the worker is busy or the handle does not exist
      // yet, only a trace line is written, and a wait already running still uses the new deadline.
      try {
        // After a short delay, since the apply may occur, but the current
        // data (and therefore its row) isn't updated yet.
        startApplyAfter = DateTime.Now.AddSeconds(refreshInterval);

        if (!waitForApplyBackgroundWorker.IsBusy && IsHandleCreated)
        {
          waitForApplyBackgroundWorker.RunWorkerAsync();
        }
        else
        {
          System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Not started waitForApplyBackgroundWorker since handler is not created.")); 
        }
      } catch (Exception ex) {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    private void ApplyRefresh() {
      try{                  
        // When the worker is busy or there is no handle yet, needsRefetch is set, so
        // ListBase_HandleCreated can start the apply once a handle is created.
        if (!applyRefreshBackgroundWorker.IsBusy && IsHandleCreated) {
          applyRefreshBackgroundWorker.RunWorkerAsync();
        } else {
          System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Not started applyRefreshBackgroundWorker since handler is not created.")); 
          
          needsRefetch = true;
        }
      } catch (Exception ex) {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Closes the cycle: while the interval is positive and no wait is running, WaitForApplyRefresh
    /// sets a new deadline and waiting starts again. With an interval of zero or below, the loop
    /// ends here.
    /// </summary>
    private void applyRefreshBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
            System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Apply beëindigd."));

           
      // Now wait again for new apply's.
      
      if (refreshInterval > 0)
      {
        if (!waitForApplyBackgroundWorker.IsBusy)
        {
          WaitForApplyRefresh();
        }
      }
    }

    private void applyRefreshBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      MethodInvoker mi = null;
      
      try {
        // This runs on a worker thread, so RefreshUntilStable goes to the UI thread through
        // Invoke, which blocks here until it returns. Without a live handle the refresh is
        // deferred through needsRefetch, and an ObjectDisposedException raised when the control is
        // disposed after the check is ignored.
        if (IsHandleCreated && !(IsDisposed || Disposing)) {
          if (mi == null) mi = new MethodInvoker(RefreshUntilStable);
          object waitForComplions = Invoke(mi);
        }
        else
        {
          needsRefetch = true; 
        }
      } catch (ObjectDisposedException) {
      } catch (Exception ex) {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Starts a refresh that ApplyRefresh or the apply worker skipped for lack of a handle.
    /// </summary>
    private void ListBase_HandleCreated(object sender, EventArgs e) {
      if (needsRefetch) {
        ApplyRefresh();
      }
    }

    #endregion

    #region Refresh

    private void waitForApplyBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Cancelled)
      {
        startApplyAfter = DateTime.MinValue;
      }
      
      // Checked after each one-second wait. DateTime.MinValue is earlier than any current time, so
      // a reset deadline applies on the next completion.
      if (DateTime.Now > startApplyAfter) {
                System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Start apply action for new data; wait period completed."));

         
        ApplyRefresh();
        
        // Til next fetch...
        
        if (refreshInterval == 0)
        {
          SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button );
        }
      }
      else
      {
          if (!IsDisposed && !Disposing) 
          {
                      System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Wait for apply refresh; wait period still running; but we are disposed."));
      
          // Shows the time left on the button; with 95 seconds left, the translated label is
          // followed by "(over 01:35)".
          TimeSpan remaining = startApplyAfter - DateTime.Now;
          SetTextThreadSave(string.Format("{0} (over {1:mm\\:ss})", DataContext.Current.Translations.fenladex_refresh_button, remaining));

          
          // Waiting resumes only when the worker is idle, the handle exists and the interval is
          // still positive. Otherwise the loop stops here, and a zero interval gets its plain
          // button text back.
          if (!waitForApplyBackgroundWorker.IsBusy) {
            if (IsHandleCreated && refreshInterval > 0) {
              System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Start apply waiting again, wait period still running."));

              waitForApplyBackgroundWorker.RunWorkerAsync();
              
              return;
            }
          }             
        
          System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Not starting waiting for apply again, either busy or disposed."));

          if (refreshInterval == 0)
          {
            SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button );
          }        
        }
        else
        {
          System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "Not applying; disposed."));
        }
      }
    }

    private void waitForApplyBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
            System.Diagnostics.Trace.WriteLine(String.Format(DataContext.Current.Translations.fenladex_dddeventsource_traceinfo_0, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), Name, "About to sleep and wait apply refresh."));

      
      // Each run only sleeps one second; the completion handler does the deadline check, so a long
      // wait is a chain of one-second runs.
      System.Threading.Thread.Sleep(1000);
    }

    private void SetTextThreadSave(string text)
    {
      MethodInvoker mi = null;
      
      // Sets the text directly on the creating thread and otherwise through a blocking Invoke,
      // because Windows Forms controls must be changed on the thread that created them.
      if (this.InvokeRequired)
      {
        if (mi == null) mi = new MethodInvoker(delegate
        {
          refreshToolStripButton.Text = text;
        });
        object waitForComplions = this.Invoke(mi);
      } else {
        refreshToolStripButton.Text = text;
      }
    }

    #endregion

    private void DisableRefresh_Click(object sender, System.EventArgs e)
    {
      // -1 takes neither the positive nor the zero branch of the setter, so no new wait starts. A
      // wait already running still ends in one apply, after which the loop stops.
      RefreshInterval = -1;
    }
  }
}
