/*
 * Sets up the query editor's menus and runs a timed loop that re-executes the SQL query. Two
 * BackgroundWorkers share the fields refreshInterval and startApplyAfter. The wait worker sleeps
 * half a second per run. Its completion handler either shows a countdown on the refresh button or
 * calls ApplyRefresh once the deadline has passed. The apply worker runs FetchData on the UI
 * thread, and its completion handler starts the next countdown while the interval is positive.
 * InitializeBackgroundRefresh and the refresh button must both exist before RefreshInterval is
 * set.
 */
#region

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;
using Antlr.Runtime;
using Infragistics.Win.Printing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.Export;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Microsoft.WindowsAPICodePack.Dialogs;
using Draritix.Data.Exceptions;
using Draritix.Producer.Data;
using Draritix.Producer.ExceptionHandling;
using Draritix.Producer.Windows.Forms.Dialog;
using Draritix.Producer.Windows.Forms.Parameterization;
using Draritix.Producer.Windows.Forms.Properties;
#endregion

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// UserControl with a SQL query.
  /// </summary>
  public partial class QueryTool
    : UserControl
  {
    /// <summary>
    /// Sets the data source.
    /// </summary>
    /// <param name="sqlStatement">The SQL statement.</param>
    /// <param name="changeConnectionAllowed">if set to <c>true</c> [change connection allowed].</param>
    public void SetDataSource(
      string sqlStatement,
      bool   changeConnectionAllowed = true)
    {
      try
      {
        bool datasetTabLimited = false;
        bool useOutlook        = true;

        // The editor receives this control's tool, menu and status strips along with the fixed
        // flags above.
        sqlEditor.SetDataSource(
          sqlStatement,
          datasetTabLimited,
          useOutlook,
          toolStrip1,
          menuStrip1,
          statusStrip1,
          DataContext.Current.Translations.fenladex_sql);

        // Inserting at descending indexes interleaves the items with existing ones: recall goes in
        // at 12, explain at 11 pushes it to 13, then execute at 10 leaves execute at 10, explain
        // at 12 and recall at 14. The menu needs at least 12 items, or Insert throws and the catch
        // below handles it.
        sqlEditor.EditorMenu.DropDownItems.Insert(12, recallNamedToolStripMenuItem);
        sqlEditor.EditorMenu.DropDownItems.Insert(11, explainPlanToolStripMenuItem);
        sqlEditor.EditorMenu.DropDownItems.Insert(10, executeToolStripMenuItem);

        sqlEditor.FileMenu.DropDownItems.Add(exitToolStripMenuItem);

        menuStrip1.Items.AddRange(
          new ToolStripItem[]
          {
            samplesToolStripMenuItem,
            connectionToolStripMenuItem,
            databaseToolStripMenuItem,
            developersToolStripMenuItem,
            windowToolStripMenuItem,
            helpToolStripMenuItem,
          });

        // When switching is not allowed, the connection menu stays visible but disabled.
        if (!changeConnectionAllowed)
        {
          connectionToolStripMenuItem.Enabled = false;
        }

        sqlEditor.FileName   = Strings1.querydata;
        sqlEditor.FullEditor = sqlEditor.Editor;
      }
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      }
    }

    private void InitializeBackgroundRefresh()
    {
      // The apply worker is never cancelled, so it does not enable cancellation support.
      applyRefreshBackgroundWorker           =  new BackgroundWorker();
      applyRefreshBackgroundWorker.DoWork    += applyRefreshBackgroundWorker_DoWork;
      applyRefreshBackgroundWorker.RunWorkerCompleted
                                             += applyRefreshBackgroundWorker_RunWorkerCompleted;

      waitForApplyBackgroundWorker =  new BackgroundWorker();
      // Cancellation must be enabled here because the RefreshInterval setter calls CancelAsync,
      // which throws without it.
      waitForApplyBackgroundWorker.WorkerSupportsCancellation
                                   =  true;
      waitForApplyBackgroundWorker.DoWork
                                   += waitForApplyBackgroundWorker_DoWork;
      waitForApplyBackgroundWorker.RunWorkerCompleted
                                   += waitForApplyBackgroundWorker_RunWorkerCompleted;
    }

    private void AddRefreshButtonForGrid(
      UltraGrid ultraGrid,
      ToolStrip toolStrip)
    {
      // With no tool strip, no button or interval items are created here.
      if (null != toolStrip)
      {
        refreshToolStripButton =
          new ToolStripSplitButton(
            null,
            Resources.Refresh);

        // Clicking the main part of the split button sets the interval to zero, which triggers a
        // one-off refresh.
        refreshToolStripButton.Click +=
          (sender, e) =>
          RefreshInterval = 0;

        // Intervals are in seconds, as WaitForApplyRefresh adds them with AddSeconds, and zero
        // means manual refresh.
        CreateRefreshMenuItem(0);
        CreateRefreshMenuItem(1);
        CreateRefreshMenuItem(5);
        CreateRefreshMenuItem(15);
        CreateRefreshMenuItem(60);


        // Marks the entry for the current interval before the button is shown.
        SwitchRefreshSelection();

        // Add button to toolstrip in UltraGrid
        toolStrip.Items.Add(new ToolStripSeparator());
        toolStrip.Items.Add(refreshToolStripButton);
      }
    }

    private void CreateRefreshMenuItem(int refreshInterval)
    {
      ToolStripMenuItem toolStripMenuItem = null;

      // The interval is kept in Tag and read back in the click handler and in
      // SwitchRefreshSelection, which both cast it to int. These items get only a Tag here.
      toolStripMenuItem     =  new ToolStripMenuItem { Tag = refreshInterval };
      toolStripMenuItem.Click +=
        (sender, e) =>
        RefreshInterval = (int)((ToolStripMenuItem)sender).Tag;
      refreshToolStripButton.DropDownItems.Add(toolStripMenuItem);
    }

    /// <summary>
    /// Is refreshing or waiting for refresh?
    /// </summary>
    public bool IsRefreshing
    {
      get { return isRefreshing; }
      protected set { isRefreshing = value;  }
    }

    /// <summary>
    /// How often to recalculate?
    /// </summary>
    public int RefreshInterval
    {
      get
      {
        return
          refreshInterval;
      }
      set
      {
        refreshInterval = value;
        // Resetting the deadline to the minimum makes any pending wait completion treat it as
        // passed, so a wait already running refreshes on its next half-second tick.
        startApplyAfter = DateTime.MinValue;

        try
        {
          SwitchRefreshSelection();

          // A wait already in progress is not restarted. Its completion handler picks up the new
          // interval.
          if (waitForApplyBackgroundWorker.IsBusy)
          {
            waitForApplyBackgroundWorker.CancelAsync();
          }
          else if (refreshInterval > 0)
          {
            // With the deadline at the minimum, the first wait completion refreshes right away,
            // and the apply completion then schedules later refreshes.
            waitForApplyBackgroundWorker.RunWorkerAsync();
          }
          else if (0 == refreshInterval)
          {
            // Setting this flag lets FetchData run even when the editor text is empty.
            automaticRefreshed = true;

            // FetchData only starts the query worker and returns, so IsRefreshing is set just
            // while the query is launched.
            IsRefreshing = true;
            FetchData();
            IsRefreshing = false;
          }
        }
        catch (Exception exception)
        {
          UtilityBase.Current.HandleUnexpectedException(exception);
        }
      }
    }

    private void SwitchRefreshSelection()
    {
      foreach (ToolStripMenuItem toolStripMenuItem in refreshToolStripButton.DropDownItems)
      {
        // Every drop-down item must be a ToolStripMenuItem with an int Tag, or the cast throws.
        // The current interval gets the green image and all other entries get none.
        if ((int)toolStripMenuItem.Tag == RefreshInterval)
        {
          toolStripMenuItem.Image = Resources.green_16;
        }
        else
        {
          toolStripMenuItem.Image = null;
        }
      }
    }

    /// <summary>
    /// Wait for the given refresh interval
    /// and refresh.
    /// </summary>
    public void WaitForApplyRefresh()
    {
      try
      {
        // Example: with an interval of 15, the deadline is now plus 15 seconds, which takes about
        // 30 half-second wait runs to reach.
        startApplyAfter = DateTime.Now.AddSeconds(refreshInterval);

        if (!waitForApplyBackgroundWorker.IsBusy
            && IsHandleCreated)
        {
          waitForApplyBackgroundWorker.RunWorkerAsync();
        }
        else
        {
          Trace.WriteLine(string.Format(Strings1.backgroundworkernotstarted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.m_26));
        }
      } // try
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      } // catch
    }

    private void ApplyRefresh()
    {
      try
      {
        // Without a window handle, Invoke in DoWork cannot reach the UI thread, so the worker is
        // not started in that case.
        if (!applyRefreshBackgroundWorker.IsBusy
            && IsHandleCreated)
        {
          applyRefreshBackgroundWorker.RunWorkerAsync();
        }
        else
        {
          Trace.WriteLine(string.Format(Strings1.backgroundworkernotstarted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.m_27));
          // The skipped refresh is recorded in needsRefetch.
          needsRefetch = true;
        }
      } // try
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      } // catch
    }

    private void applyRefreshBackgroundWorker_RunWorkerCompleted(
      object                      sender,
      RunWorkerCompletedEventArgs e)
    {
      Trace.WriteLine(string.Format(Strings1.backgroundworkercompleted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.refresh));

      // A positive interval starts the next countdown, which closes the loop between the two
      // workers. A zero interval ends it.
      if (refreshInterval > 0)
      {
        if (!waitForApplyBackgroundWorker.IsBusy)
        {
          WaitForApplyRefresh();
        }
      }
    }

    private void applyRefreshBackgroundWorker_DoWork(
      object          sender,
      DoWorkEventArgs e)
    {
      try
      {
       if (IsHandleCreated &&
           !IsDisposed &&
           !Disposing)
      {
        // Invoke blocks this worker thread until FetchData finishes on the UI thread.
        Invoke(
          new MethodInvoker(
            () =>
            FetchData()));
    }
      else
        {
          // The control cannot run the fetch now, so the skipped refresh is recorded.
          needsRefetch = true;
        }
      } // try
      catch (ObjectDisposedException)
      {
        // Obviously happened during background processing.
      } // catch
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      } // catch
    }

    private void waitForApplyBackgroundWorker_RunWorkerCompleted(
      object                      sender,
      RunWorkerCompletedEventArgs e)
    {
      if (e.Cancelled)
      {
        startApplyAfter = DateTime.MinValue;
      }

      // When the deadline is the minimum, as after an interval change, this branch always runs.
      if (DateTime.Now > startApplyAfter)
      {
        Trace.WriteLine(string.Format(Strings1.backgroundworkercompleted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.applyrefrsh));

        ApplyRefresh();

        // Restores the plain label, removing any countdown text, once refreshing is manual.
        if (0 == refreshInterval)
        {
          SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button);
        }
      }
      else
      {
        if (!IsDisposed && !Disposing)
        {
          Trace.WriteLine(string.Format(Strings1.backgroundworkercompleted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.waitrefresh));

          // The remaining TimeSpan appears in brackets after the button label as a countdown.
          TimeSpan waitFor = startApplyAfter - DateTime.Now;
          SetTextThreadSave(string.Format("{0} [{1}]", DataContext.Current.Translations.fenladex_refresh_button, waitFor));
        
          // Restarting the worker here repeats the half-second poll until the deadline passes.
          if (!waitForApplyBackgroundWorker.IsBusy
              && IsHandleCreated
              && refreshInterval > 0)
          {
            Trace.WriteLine(string.Format(Strings1.backgroundworkerstarted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.applyrefrsh));

            waitForApplyBackgroundWorker.RunWorkerAsync();
          }
          else
          {
            Trace.WriteLine(string.Format(Strings1.backgroundworkernotstarted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.waitrefresh));
          }

          if (0 == refreshInterval)
          {
            SetTextThreadSave(DataContext.Current.Translations.fenladex_refresh_button);
          }
        }
        else
        {
          Trace.WriteLine(string.Format(Strings1.backgroundworkernotstarted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.disposing));
        }
      }
    }

    private void waitForApplyBackgroundWorker_DoWork(
      object          sender,
      DoWorkEventArgs e)
    {
      Trace.WriteLine(string.Format(Strings1.backgroundworkerstarted, DateTime.Now.ToString(Strings1.fmt_date_time_millisecond), Name, Strings1.waitrefresh));

      // The sleep sets how often the countdown updates and how precisely the deadline is met.
      System.Threading.Thread.Sleep(500);
    }

    private void SetTextThreadSave(string text)
    {
        // InvokeRequired required compares the thread ID of the
        // calling thread to the thread ID of the creating thread.
        // If these threads are different, it returns true.
        if (this.InvokeRequired)
        {
          // When called from a worker thread, the method invokes itself again on the UI thread.
          SetTextCallback d = new SetTextCallback(SetTextThreadSave);
          Invoke(d, new object[] { text });
        }
        else
        {
          refreshToolStripButton.Text = text;
        }
    }

    /// <summary>
    /// The SQL statement in the editor.
    /// </summary>
    public string SourceCode
    {
      get { return ((Control)sqlEditor.Editor).Text; }
      set { ((Control)sqlEditor.Editor).Text = value; }
    }

    private void FetchData()
    {
      try
      {
        // An empty editor is skipped unless a refresh to zero interval has set automaticRefreshed.
        if (string.IsNullOrEmpty(((Control)sqlEditor.Editor).Text)
            && !automaticRefreshed)
        {
          return;
        }

        // Each call builds a new handler, worker and progress form. The form's Abort event cancels
        // the query, and the handler's OnDoWork runs it on the new worker.
        QueryExecutionHandler queryExecutionHandler = new QueryExecutionHandler();
        queryExecutionHandler.queryTool = this;
        queryExecutionHandler.applyQueryExecutionBackgroundWorker = new BackgroundWorker();
        queryExecutionHandler.applyQueryExecutionBackgroundWorker.WorkerSupportsCancellation = true;
        queryExecutionHandler.progressExecutionForm = new ProgressExecutionForm();
        queryExecutionHandler.progressExecutionForm.Abort += queryExecutionHandler.CancelQuery;
        queryExecutionHandler.applyQueryExecutionBackgroundWorker.DoWork += queryExecutionHandler.OnDoWork;
        queryExecutionHandler.applyQueryExecutionBackgroundWorker.RunWorkerAsync();
      } // try
      catch (Exception exception)
      {
        UtilityBase.Current.HandleUnexpectedException(exception);
      } // catch
    }
  }
}
