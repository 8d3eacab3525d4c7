/*
 * Runs the selection, context-menu, save-on-deactivate and refresh behaviour of a generic grid
 * list bound to an entity collection. Mouse and menu handlers keep the grid's active row in step
 * with the pointer before acting on SelectedRow. RefreshContent saves pending edits on the
 * selected row, reloads the collection and resizes the UltraDataSource, then restores the earlier
 * selection. Timed refresh is a loop: WaitForApplyRefresh sets a UTC deadline and starts
 * refreshWaitWorker, _aTimer_Elapsed either applies the refresh or waits again, and
 * ApplyRefreshFilter runs applyRefreshWorker, whose DoWork marshals RefreshData onto the UI
 * thread.
 */
namespace Draritix.Producer.Windows.Forms
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.Diagnostics;
   using System.Drawing;
   using System.Linq;
   using System.Windows.Forms;

   using Infragistics.Shared;
   using Infragistics.Win;
   using Infragistics.Win.UltraWinDataSource;
   using Infragistics.Win.UltraWinGrid;

   using Draritix.Basics;
   using Draritix.Data;
   using Draritix.Producer.Data;
   using Draritix.Producer.Windows.Forms.Properties;

   public abstract partial class ListBase<T0, T1, T2, EF, R, EI> : AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource
      where T0 :
         EntityCollectionBase<T1>, new()
      where T1 :
         EntityBase
      where T2 :
         FactoryBase<T1, T0, EF, R>, new()
      where EF:
         EntityFieldCollection
      where R :
         RelationCollection
      where EI :
         EntityInformation<T1>, new()
   {
      /// <summary>
      /// Raises the typed ItemSelected event and then the untyped IListBase handler, each with its
      /// own event args. With no subscribers the result is false. With only the typed event it is
      /// the negation of that handler's PreserveOriginalAction. With both, the typed result (true
      /// if absent) is ANDed with the negated untyped flag.
      /// </summary>
      private bool OnItemSelected(T1 item)
      {
         // Stays null until a handler runs, so GetValueOrDefault can tell "no handler" apart from
         // a handler's answer.
         bool? preserveOriginalAction = null;

         if (ItemSelected != null)
         {
            var args = new ItemSelectedEventArgs<T1>(item);
            ItemSelected(this, args);
            preserveOriginalAction = !args.PreserveOriginalAction;
         }

         if (itemSelectedHandler != null)
         {
            var args = new ItemSelectedEventArgs((IEntity)item);
            itemSelectedHandler(this, args);
            preserveOriginalAction = preserveOriginalAction.GetValueOrDefault(true) && !args.PreserveOriginalAction;
         }

         return preserveOriginalAction.GetValueOrDefault();
      }

      /// <summary>
      /// Raises item selection for the current row and then commits it in the grid. The result of
      /// OnItemSelected is not used here.
      /// </summary>
      private void RowActionToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            if (SelectedRow != null)
               OnItemSelected(SelectedRow);

            UltraGrid.PerformAction(UltraGridAction.CommitRow);
         }
         catch (Exception x)
         {
            // Tags the exception with the owner, options and function code before handing it to
            // the central handler. Every handler in this file repeats this pattern, so errors are
            // reported rather than propagated into WinForms event dispatch.
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// On a right click, makes the data row under the pointer the active and selected row, so the
      /// context menu that follows acts on that row.
      /// </summary>
      private void UltraGrid_MouseDown(object sender, MouseEventArgs e)
      {
         Trace.Assert(UltraGrid != null, "UltraGrid cannot be null!");

         try
         {
            if (e.Button == MouseButtons.Right)
            {
               // Hit-tests the grid's layout at the click position. Headers and empty space give
               // no data row and are ignored.
               UIElement element = UltraGrid.DisplayLayout.UIElement.ElementFromPoint(e.Location);

               if (element != null)
               {
                  var row = element.GetContext(typeof(UltraGridRow)) as UltraGridRow;

                  if (row != null && row.IsDataRow)
                  {
                     // Skipped when the row is already active and selected, which keeps an
                     // existing multi-row selection intact.
                     if (UltraGrid.ActiveRow != row || !row.Selected)
                     {
                        UltraGrid.ActiveRow = row;

                        // A selected parent row is deselected before the child row is added to the
                        // selection.
                        if (UltraGrid.ActiveRow.ParentRow != null && UltraGrid.ActiveRow.ParentRow.Selected)
                           UltraGrid.ActiveRow.ParentRow.Selected = false;

                        UltraGrid.Selected.Rows.Add(row);
                     }
                  }
               }
            }
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// Cancels the menu when it has no items, when nothing lies under the cursor, or when no row
      /// is there. Otherwise it activates the row under the cursor.
      /// </summary>
      private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
      {
         try
         {
            var contextMenuStrip = sender as ContextMenuStrip;

            if (contextMenuStrip != null)
            {
               if (contextMenuStrip.Items.Count == 0)
               {
                  e.Cancel = true;
               }
               else
               {
                  // Cursor.Position is in screen coordinates and is converted to grid client
                  // coordinates for the hit test.
                  Point point = UltraGrid.PointToClient(Cursor.Position);
                  UIElement element = UltraGrid.DisplayLayout.UIElement.ElementFromPoint(point);

                  if (element == null)
                  {
                     e.Cancel = true;
                  }
                  else
                  {
                     var cell = (UltraGridCell)element.GetContext(typeof(UltraGridCell));
                     var row = (UltraGridRow)element.GetContext(typeof(UltraGridRow));

                     if (row == null)
                        e.Cancel = true;
                     else
                        UltraGrid.ActiveRow = row;

                     // Runs even when the row is null and the opening is cancelled. The cell can
                     // be null when the pointer is over a row but not over a cell.
                     EnsurePasteListMenuItemUpToDate(cell);
                  }

                  var selectedRow = SelectedRow;

                  if (selectedRow != null)
                  {
                     // The version item is shown only when a similar-entities query can be built
                     // for the selected row.
                     QueryObject similarEntitiesQuery = EntityInformation.QueryObjectSimilarEntities(ownerClass, executionOptionsClass, selectedRow);

                     if (VersionToolStripMenuItem != null)
                        VersionToolStripMenuItem.Visible = similarEntitiesQuery != null;
                  }
               }
            }
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// The clicked item's Tag must hold a ReportingMenuItem. The report is opened for the
      /// selected row, which may be null.
      /// </summary>
      private void ReportToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            var menuItem = sender as ToolStripMenuItem;

            if (menuItem != null)
            {
               var reportingMenuItem = menuItem.Tag as ReportingMenuItem;

               if (reportingMenuItem != null)
                  UtilityBase.Current.OpenReport(ownerClass, executionOptionsClass, reportingMenuItem, (IEntity)SelectedRow);
            }
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// The DataSourceChanged event handler should be called when a table is changed to impact referenced keys.
      /// </summary>
      protected void OnDataSourceChanged()
      {
         // Replaces the stored original row keys with an empty map, so keys remembered for the
         // previous data are dropped before listeners run.
         originalRowKeys = new Dictionary<long, Object>();

         if (DataSourceChanged != null)
            DataSourceChanged(this, EventArgs.Empty);
      }

      /// <inheritdoc />
      public virtual bool Deactivate()
      {
         // The inner try separates auto-save failures, which can veto deactivation, from failures
         // in the cleanup steps, which are only reported.
         try
         {
            try
            {
               if (rowCollection != null && !DisableAutoSave)
                  foreach (var entity in rowCollection.FetchedRows)
                  {
                     // Saves a fetched row only when it is new or dirty and either already has a
                     // primary key or has no natural key. A new row without a primary key but with
                     // a natural key is left unsaved.
                     if ((entity.IsNew || entity.IsDirty) &&
                         (entity.GetPrimaryKeyValueNullable(ownerClass, executionOptionsClass) != null ||
                          entity.GetNaturalKeyValue(ownerClass, executionOptionsClass) == null))
                     {
                        entity.Save(ownerClass, executionOptionsClass);
                     }
                  }
            }
            catch (Exception x)
            {
               x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
               // When the handler returns true, deactivation is abandoned with false and the tool
               // strip and timer are left as they are.
               if (ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x, true))
                  return false;
            }

            // Takes the list's own tool strip off the shared panel of the document manager.
            if (DocumentManager != null && DocumentManager.DefaultToolStripPanel != null && listToolStrip != null)
               DocumentManager.DefaultToolStripPanel.Controls.Remove(listToolStrip);

            readAheadTimer?.Stop();
            // RefreshContent checks this flag to decide whether to call Activate again after
            // reloading.
            isActivated = false;
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }

         // True is returned even when cleanup failed, since those errors are only reported.
         return true;
      }

      /// <inheritdoc />
      public virtual void Initialize(IDocumentManager documentManager)
      {
         try
         {
            DocumentManager = documentManager;
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// The document manager of the user interface.
      /// </summary>
      protected IDocumentManager DocumentManager
      {
         get { return currentDocumentManager; }
         private set { currentDocumentManager = value; }
      }

      /// <inheritdoc />
      public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
      {
         DraritixTrace.WriteLine(owner, executionOptions, "Refresh content of the list with function '{0}'.".FormatSafe(FunctionCode), "itgenlbe029");

         try
         {
            this.SuspendLayout();

            // Pending changes are saved only for a selected row that already has a primary key,
            // and only when it is dirty or a cell is active.
            if (SelectedRow != null && SelectedRow.GetPrimaryKeyValueNullable(owner, executionOptions) != null)
            {
               if (SelectedRow.IsDirty ||
                   (this.UltraGrid != null &&
                    this.UltraGrid.ActiveCell != null))
               {
                  // Leaving edit mode first pushes the cell's editor value into the entity, so
                  // GetChangedFields sees it.
                  if (UltraGrid != null && UltraGrid.ActiveCell != null && UltraGrid.ActiveCell.IsInEditMode)
                     UltraGrid.PerformAction(UltraGridAction.ExitEditMode);

                  var dictChanged = SelectedRow.GetChangedFields(owner, executionOptions);

                  if (dictChanged != null && dictChanged.Count > 0)
                     SelectedRow.Save(owner, executionOptions);
               }
            }

            mustBindGrid = true;

            // Called before reloading rows so listeners and the reset key map reflect the new
            // data.
            OnDataSourceChanged();

            // The selection is captured before the row count is zeroed, because the reset drops
            // the grid's selection.
            var selectedRows = SelectedRows;

            if (ultraDataSource != null)
            {
               // BeginUpdate and EndUpdate bracket the count changes so the grid does not repaint
               // between clearing and refilling.
               UltraGrid?.BeginUpdate();
               try
               {
                  // The data source only holds a row count here. Zeroing it and then setting it to
                  // the collection's count makes the grid ask again for every row.
                  ultraDataSource.Rows.SetCount(0);

                  if (rowCollection != null)
                  {
                     // The collection is reloaded only when HoldsUnsavedRows is false. Otherwise
                     // the existing in-memory rows are shown again as they are.
                     if (!HoldsUnsavedRows)
                     {
                        // Refresh Collection, which also refreshed rows in view.
                        rowCollection.Refresh(owner, executionOptions);
                     }

                     ultraDataSource.Rows.SetCount(rowCollection.Count);
                  }
               }
               finally
               {
                  UltraGrid?.EndUpdate();
               }
            }

            if (isActivated)
               Activate();

            // Restores the earlier selection only when there was one.
            if (selectedRows != null && selectedRows.Count > 0)
            {
               SelectedRows = selectedRows;
            }
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, x);
         }
         finally
         {
            this.ResumeLayout(true);
         }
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
         // The value must be a T0 or the cast throws InvalidCastException. SetDataSource below has
         // the same requirement.
         set { SelectedRows = (T0)value; }
      }

      void IListBase.SetDataSource(IEntityCollection l, object dataItem2)
      {
         SetDataSource((T0)l, dataItem2);
      }

      /// <summary>
      /// Occurs when a new item is selected.
      /// </summary>
      event ItemSelectedEventHandler IListBase.ItemSelected
      {
         // Subscriptions through IListBase go to a separate delegate field, which OnItemSelected
         // raises after the typed event.
         add { itemSelectedHandler += value; }
         remove { itemSelectedHandler -= value; }
      }

      /// <summary>
      /// Occurs when an item is activated.
      /// </summary>
      event ItemActivatedEventHandler IListBase.ItemActivated
      {
         add { itemActivatedHandler += value; }
         remove { itemActivatedHandler -= value; }
      }

      #endregion

      [Browsable(false)]
      [Description("Whether the content is being refreshed.")]
      public bool IsRefreshing
      {
         get { return refreshInProgress; }
         protected set { refreshInProgress = value; }

      }

      /// <summary>
      /// The WinForms designer calls ShouldSerialize methods by name. Returning false keeps this
      /// runtime state out of generated designer code.
      /// </summary>
      public bool ShouldSerializeIsRefreshing()
      {
         return false;
      }

      /// <summary>
      /// The value is in seconds. Positive values start timed refresh, zero refreshes at once, and
      /// negative values start nothing.
      /// </summary>
      [DefaultValue(typeof (int), "5")]
      [Description("The time between refreshes in seconds.")]
      public int RefreshInterval
      {
         get { return refreshIntervalSeconds; }
         set
         {
            refreshIntervalSeconds = value;
            // Setting the deadline to MinValue means a wait worker that finishes next treats the
            // wait as already over.
            nextRefreshUtc = DateTime.MinValue;

            try
            {
               if (refreshSplitButton != null)
               {
                  updateImages();

                  // A running wait is cancelled instead of restarted. Its completion sees
                  // Cancelled, clears the deadline and applies the refresh.
                  if (refreshWaitWorker.IsBusy)
                  {
                     refreshWaitWorker.CancelAsync();
                  }
                  else if (refreshIntervalSeconds > 0)
                  {
                     refreshWaitWorker.RunWorkerAsync();
                  }
                  else if (refreshIntervalSeconds == 0)
                  {
                     // With an interval of 0, the refresh runs synchronously here, with
                     // IsRefreshing set around the call and the refresh button's caption restored
                     // afterwards.
                     IsRefreshing = true;

                     RefreshContent(ownerClass, executionOptionsClass);

                     setReadState(
                        DataContext.Current.Translations.fenladex_refresh_button);

                     IsRefreshing = false;
                  }
               }
            }
            catch (Exception x)
            {
               x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
               ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
            }
         }
      }

      public bool ShouldSerializeRefreshInterval()
      {
         return false;
      }

      /// <summary>
      /// Marks the drop-down entry whose interval matches the current one with a green image and
      /// clears the others. Each drop-down item must be a ToolStripMenuItem whose Tag is a boxed
      /// int, or the casts throw.
      /// </summary>
      private void updateImages()
      {
         var itemsCollection = refreshSplitButton.DropDownItems;

         foreach (ToolStripMenuItem item in itemsCollection)
         {
            if ((int) item.Tag == RefreshInterval)
               item.Image = Resources.green_16;
            else
               item.Image = null;
         }
      }

      /// <summary>
      /// Sets the deadline to now plus the interval. With 5 seconds at 10:00:00 UTC, the refresh
      /// becomes due after 10:00:05.
      /// </summary>
      public void WaitForApplyRefresh()
      {
         try
         {
            // Execution after RefreshInterval seconds.
            nextRefreshUtc = DateTime.UtcNow.AddSeconds(refreshIntervalSeconds);

            // If a wait is already running, only the deadline moves. The running wait compares
            // against the new value when it completes.
            if (!refreshWaitWorker.IsBusy
                && IsHandleCreated)
            {
               refreshWaitWorker.RunWorkerAsync();
            }
            else
            {
               DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0}: already waiting. Update timer.".FormatSafe(this.Name), "itgenlbe030");
            }
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// Starts the worker that reloads the data. When it is busy or the control has no window
      /// handle, the request is dropped and needsRefetch records that a reload was missed.
      /// </summary>
      private void ApplyRefreshFilter()
      {
         try
         {
            var canApply = !applyRefreshWorker.IsBusy &&
                           IsHandleCreated;

            if (canApply)
            {
               applyRefreshWorker.RunWorkerAsync();
            }
            else
            {
               DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Action skipped!"), "itgenlbe031");
               needsRefetch = true;
            }
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// After a worker completes, a new wait is scheduled when timed refresh is on and no wait is
      /// running, so refreshes repeat every interval.
      /// </summary>
      private void _backgroundWorker_RunWorkerCompleted(
         object sender, RunWorkerCompletedEventArgs e)
      {
         DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Worker completed..."), "itgenlbe032");

         if (RefreshInterval > 0 &&
             !refreshWaitWorker.IsBusy)
            WaitForApplyRefresh();
      }

      /// <summary>
      /// Runs on a worker thread, and Invoke blocks it until RefreshData has finished on the UI
      /// thread. Without a handle, or while disposing, needsRefetch is set instead.
      /// </summary>
      private void _backgroundWorker_DoWork(
         object sender, DoWorkEventArgs e)
      {
         try
         {
            if (IsHandleCreated &&
                !IsDisposed
                && !Disposing)
            {
               Invoke(new Action(RefreshData));
            }
            else
            {
               needsRefetch = true;
            }
         }
         catch (ObjectDisposedException)
         {
             // Disposed in between check and execution of invoke.
         }
         catch (Exception x)
         {
            x.Data.AddOrKeepUntyped(ownerClass, executionOptionsClass, "draritix-exception-gui-module", FunctionCode);
            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, x);
         }
      }

      /// <summary>
      /// Handles completion of a wait. When the deadline has passed, or the wait was cancelled, the
      /// refresh is applied. Otherwise the button shows the time left and, when allowed, the wait
      /// restarts.
      /// </summary>
      private void _aTimer_Elapsed(object sender, RunWorkerCompletedEventArgs e)
      {
         if (e.Cancelled)
            nextRefreshUtc = DateTime.MinValue;

         // After a cancellation the deadline is MinValue, so this branch is always taken.
         if (DateTime.UtcNow > nextRefreshUtc)
         {
            DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Waiting done. Apply filter..."), "itgenlbe034");

            ApplyRefreshFilter();

            if (RefreshInterval == 0)
               setReadState(
                  DataContext.Current.Translations.fenladex_refresh_button);
         }
         else if (!IsDisposed
                  && !Disposing)
         {
            DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Waiting done. Keep waiting..."), "itgenlbe035");

            // The remaining time is shown as minutes and seconds. A deadline 90 seconds away
            // renders as the button text followed by "(01:30)".
            var remainingTime = nextRefreshUtc - DateTime.UtcNow;

            setReadState(
               StringifyFormat.FormatSafe(
                     "{0} ({1:mm\\:ss})",
                     DataContext.Current.Translations.fenladex_refresh_button,
                     remainingTime));

            // The wait restarts only while no wait is running, the handle exists and the interval
            // is positive. If the interval was set to 0 meanwhile, only the caption is reset.
            if (!refreshWaitWorker.IsBusy
                && IsHandleCreated
                && RefreshInterval > 0)
            {
               DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Waiting done. Keep still waiting..."), "itgenlbe036");
               refreshWaitWorker.RunWorkerAsync();
            }
            else
            {
               DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Wait completed... Just update timer"), "itgenlbe037");
               if (RefreshInterval == 0)
                  setReadState(
                     DataContext.Current.Translations.fenladex_refresh_button);
            }
         }
         else
         {
            // Reached only when the control is disposed or disposing, and then the wait loop ends.
            DraritixTrace.WriteLine(ownerClass, executionOptionsClass, "{0} | {1} | {2}".FormatSafe(DateTime.UtcNow.ToString("hh:mm:ss.fff"), this.Name, "Disposed!"), "itgenlbe038");
         }
      }
   }
}
