/*
 * Runs a database synchronization for an Excel workbook on a BackgroundWorker and shows its
 * progress in a modal dialog, in a label and on the Windows taskbar. SetDataSource must be called
 * before the form is shown, because OnShown starts the worker at once and DoWork reads the
 * workbook and model cache that it stores. DoWork checks that the workbook is saved and holds a
 * repository worksheet, confirms a changed connection, can show the parameters dialog and refresh
 * fields, and then uploads, downloads or does both in that order. The upload replays pending
 * changes as inserts, updates and deletes inside one transaction, and matches each row on its
 * primary key and transaction stamp. FillRows, FillRow and ProcessExpressionChanges fan work out
 * to tasks gated by a semaphore, write result rows into Excel and record changed expression cells
 * as pending changes. Errors go through one handler that turns the taskbar red, and the completion
 * handler then sets the dialog result and closes the form.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Helpers.Conversions;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Control.Properties;
using Draritix.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.WindowsAPICodePack.Taskbar;
using Application = Microsoft.Office.Interop.Excel.Application;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using Point = System.Drawing.Point;
using Window = Microsoft.Office.Interop.Excel.Window;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// WinForms progress bar dialog for synchronization of data to database.
  /// </summary>
  public partial class SyncToDatabaseForm : Form
  {
    /// <summary>
    /// Runs DoWork off the UI thread; because RunWorkerAsync is called from OnShown on the UI
    /// thread, the ProgressChanged and RunWorkerCompleted handlers run on the UI thread and may
    /// touch controls directly.
    /// </summary>
    private readonly BackgroundWorker _worker;
    /// <summary>
    /// Set by SetDataSource; it is the workbook whose save state, repository sheet and cells the
    /// sync reads and writes.
    /// </summary>
    private Workbook _excelWorkbook;
    /// <summary>
    /// Model cache looked up for the workbook; its Settings feed every Utility lookup of blocks,
    /// fields, parameters and pending changes.
    /// </summary>
    private ModelCache _modelCache;
    /// <summary>
    /// Model held from SetDataSource; a successful upload stamps its mdl_date_last_uploaded.
    /// </summary>
    private iea_models_v _model;
    /// <summary>
    /// Chosen direction; it decides which work DoWork runs and whether progress is split into two
    /// halves.
    /// </summary>
    private SyncDirections _directionToPerformSync;
    /// <summary>
    /// False while the upload runs and true once it has finished in a SyncAll run, so the progress
    /// handler can map download progress into the upper half of the bar.
    /// </summary>
    private bool _uploadWasDoneToo = false;
    /// <summary>
    /// Set by the error handler so the progress handler stops resetting the taskbar to Normal;
    /// DoWork clears it before the download of a SyncAll run.
    /// </summary>
    private bool _error = false;
    /// <summary>
    /// Buffer that FillRows allocates and that parallel FillRow calls fill, each row writing its
    /// own cells; it stays null for blocks that are written cell by cell.
    /// </summary>
    private object[,] _valuesToReturnToExcel;

    private IContainer components;
    private Button cancelButton;
    private AdvancedLabel loadingMessageLabel;
    private ProgressBar progressBar1;
    private Label loadingMessageLabelLabel;

    /// <summary>
    /// Builds the controls and wires the worker events; a failure here is only reported and the
    /// form is still returned to the caller.
    /// </summary>
    public SyncToDatabaseForm()
    {
      try
      {
        // Creates the controls first, because the handlers below use progressBar1 and
        // loadingMessageLabelLabel.
        InitializeComponent();

        Icon = Utility.Current.ApplicationIcon;
        // The window title comes from the translation table rather than from the designer text.
        Text = DataContext.Current.Translations.fenladex_sync_to_database_form;

        // Cancellation support lets the Cancel button request a stop, and progress reporting
        // drives the bar and the label.
        _worker = new BackgroundWorker
                  {
                    WorkerSupportsCancellation = true,
                    WorkerReportsProgress = true
                  };

        _worker.DoWork += _worker_DoWork;
        // Turns each worker report into a bar value, a traced line and the label text, and mirrors
        // the percentage on the taskbar.
        _worker.ProgressChanged += (sender,
                                    args) =>
                                   {
                                     try
                                     {
                                       // The percentage the worker reported, on a scale of 0 to
                                       // 100 for its current direction.
                                       var progress = args.ProgressPercentage;

                                       // Example: a report of 40 becomes 20 during the upload and
                                       // 50 + 20 = 70 during the download.
                                       if (_directionToPerformSync == SyncDirections.SyncAll)
                                       {
                                         // Upload and download each take half of the progress; the upload comes first.

                                         progress = (_uploadWasDoneToo ? 50 : 0)
                                                    + (progress / 2);
                                       }

                                       // The worker passes its status text as UserState; anything
                                       // else gives a null message.
                                       var message = args.UserState as string;

                                       var trace = string.Format("Progress: {0} {1}%", message, progress);

                                       Trace.WriteLine(trace);

                                       // The bar keeps its designer range of 0 to 100, so the
                                       // mapped value must stay inside that range.
                                       progressBar1.Value = progress;
                                       loadingMessageLabelLabel.Text = trace;

                                       if (TaskbarManager.IsPlatformSupported)
                                       {
                                         // The taskbar calls need a live window handle, so they
                                         // are skipped while the form is being torn down or before
                                         // its handle exists.
                                         if (!IsDisposed && !Disposing && IsHandleCreated)
                                         {
                                           // Once an error was flagged, later reports update the
                                           // value only and leave the red Error state in place.
                                           if (!_error)
                                           {
                                             TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, Handle);
                                           }

                                           TaskbarManager.Instance.SetProgressValue(progress, 100, Handle);
                                         }
                                       }
                                     }
                                     catch (Exception exception)
                                     {
                                       // Any failure while updating the UI is routed to the shared
                                       // error handler instead of escaping the event.
                                       CloseFormAutomaticallyDueToUnhandlableException(exception);
                                     }
                                   };

        // Ends the dialog once DoWork returns, with Cancel when the worker flagged cancellation
        // and OK otherwise.
        _worker.RunWorkerCompleted += (sender,
                                       args) =>
                                      {
                                        try
                                        {
                                          // Cancelled mirrors args.Cancel from DoWork, which the
                                          // early exits and the catch blocks set.
                                          if (args.Cancelled)
                                          {
                                            // An exception that escaped DoWork is reported here
                                            // only when cancellation was flagged as well;
                                            // otherwise the dialog still ends with OK.
                                            if (args.Error != null)
                                            {
                                              CloseFormAutomaticallyDueToUnhandlableException(args.Error);
                                            }

                                            DialogResult = DialogResult.Cancel;
                                          }
                                          else
                                          {
                                            // OK also covers runs that returned early without
                                            // cancelling, for example an upload with no pending
                                            // changes.
                                            this.DialogResult = DialogResult.OK;
                                          }

                                          // Closing makes ShowDialog return the DialogResult set
                                          // just above to the caller.
                                          this.Close();
                                        }
                                        catch (Exception exception)
                                        {
                                          CloseFormAutomaticallyDueToUnhandlableException(exception);
                                        }
                                      };
      }
      catch (Exception exception)
      {
        // A failure while building the form is reported without rethrowing.
        Utility.Current.HandleUnexpectedException(
          exception,
          false,
          null,
          false,
          false);
      }
    }

    /// <summary>
    /// Sets the data source.
    /// </summary>
    /// <param name="workbook">The excel workbook to upload.</param>
    /// <param name="syncDirection">The sync direction.</param>
    public void SetDataSource(Workbook workbook, 
                              SyncDirections syncDirection)
    {
      try
      {
        _excelWorkbook = workbook;
        // The model cache is found from the workbook, and the model is found from that cache's
        // settings.
        _modelCache = Utility.Current.GetModelCache(workbook);
        _model = Utility.Current.GetModel(_modelCache.Settings);
        // Stored for DoWork's switch and for the progress handler's split of the bar.
        _directionToPerformSync = syncDirection;
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(
          exception,
          false,
          null,
          false,
          false);
      }
    }

    /// <summary>
    /// Override to start the synchronize proces in the background as soon as the window is opened.
    /// </summary>
    /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
    protected override void OnShown(EventArgs e)
    {
      try
      {
        base.OnShown(e);

        // Starts DoWork on a pool thread; calling it again while the worker is still busy would
        // throw.
        _worker.RunWorkerAsync();
      }
      catch (Exception exception)
      {
        CloseFormAutomaticallyDueToUnhandlableException(exception);
      }
    }

    /// <summary>
    /// Start synchronization to database and indicate progress to the user in this dialog.
    /// </summary>
    /// <param name="sender">The object causing the event.</param>
    /// <param name="args">The event parameters.</param>
    private void _worker_DoWork(object sender,
                                DoWorkEventArgs args)
    {
      try
      {
        #region SaveWorkbookCheck

        // SAAS-8189.
        if (!_excelWorkbook.Saved)
        {
          // Only a workbook that has never been saved, and so has no path, gets the Save As
          // prompt; an unsaved workbook that already has a path goes on unsaved.
          if (string.IsNullOrEmpty(_excelWorkbook.Path))
          {
            // The built-in Save As dialog takes thirty optional arguments, all passed as Missing,
            // and returns true only when the user saved.
            bool savedAs =
              Globals.ThisAddIn.Application.Dialogs[XlBuiltInDialog.xlDialogSaveAs].Show(Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value,
                                                                                         Missing.Value);

            // The user dismissed Save As, so the sync cannot go on and the user is told to save
            // first.
            if (!savedAs)
            {
              // The workbook was not saved, so return.
              var xy = MessageBox.Show(
                DataContext.Current.Translations.fenladex_save_the_workbook_first,
                Utility.Current.ApplicationName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

              // Cancel makes the completion handler close the dialog with DialogResult.Cancel.
              args.Cancel = true;

              return;
            }
          }
        }

        #endregion SaveWorkbookCheck

        #region RepositoryCheck

        // The workbook must hold the repository worksheet; without it the error is reported and
        // the run is cancelled.
        if (!Utility.Current.HasRepositoryWorksheet(_excelWorkbook))
        {
          CloseFormAutomaticallyDueToUnhandlableException(new ArgumentException(DataContext.Current.Translations.fenladex_control_ip_workbook_expected));
          args.Cancel = true;

          return;
        }

        #endregion RepositoryCheck

        // Model to reflect changes.
        iea_models_v model = Utility.Current.GetModel(_modelCache.Settings);

        // The model is read fresh from the settings, and the current site id is what gets compared
        // with the connection stored on the model.
        string currentSiteId = DataContext.Current.ActionProcedures.GetSiteId();

        // A model with no stored connection skips the question, so the first sync only records the
        // site.
        if (!string.IsNullOrEmpty(model.mdl_last_connection_name))
        {
          if (model.mdl_last_connection_name != currentSiteId)
          {
            // No is the default button; answering No cancels the whole run before anything is
            // written.
            if (MessageBox.Show(
              DataContext.Current.Translations.fenladex_connection_changed_since_last_sync_change,
              Utility.Current.ApplicationName,
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
              args.Cancel = true;
              return;
            }
          }
        }

        // Records the current site so the next sync compares against this connection.
        model.mdl_last_connection_name = currentSiteId;

        #region UI-Parameters

        // All UI parameters of the model; the dialog below is only offered when at least one
        // exists.
        var allParameters = Utility.Current.GetParameters(_modelCache.Settings);

        // The dialog is only offered while the model's already-asked flag is false, when
        // parameters exist and the user passes the privilege check.
        if (!model.mdl_already_asked_for_parameters_flag)
        {
          if (allParameters.Count > 0)
          {
            // Only privileged users get the parameters.
            if (Utility.Current.IsUserPrivileged("Paramters"))            
            {
              var parameters = new EditParametersForm();

              parameters.SetDataSource(_modelCache.Settings,
                                       _excelWorkbook);
              // The dialog's result is not checked, so the sync goes on whichever button closed
              // it.
              DialogResult parameterfDialogResult = parameters.ShowDialog();
            }
          }
        }

        #endregion UI-Parameters

        #region FIELDS_CHECK

        // Field definitions are refreshed block by block when the model cache asks for it, before
        // any data moves.
        if (_modelCache.NeedFieldsCheck)
        {
          List<iea_blocks_v> allBlocks = Utility.Current.GetBlocks(_modelCache.Settings);

          foreach (iea_blocks_v block in allBlocks)
          {
            try
            {
              // RefreshFields updates one block's fields in the cache, using the block as it comes
              // from GetBlocks.
              Utility.Current.RefreshFields(_modelCache,
                                            block);
            }
            catch (Exception exception)
            {
              // The message names the block and the inner message, and the original exception is
              // kept as the inner exception.
              CloseFormAutomaticallyDueToUnhandlableException(new Exception(string.Format(DataContext.Current.Translations.fenladex_cannot_refresh_fields_for_block,
                                                                                          GetDebugIdentification(block),
                                                                                          exception.Message),
                                                                            exception));
              args.Cancel = true;

              return;
            }

            _modelCache.NeedFieldsCheck = false;
          }
        }

        #endregion FIELDS_CHECK

        // Reset before each run so the first reports of a SyncAll map into the lower half of the
        // bar.
        _uploadWasDoneToo = false;

        switch (_directionToPerformSync)
        {
          case SyncDirections.Upload:
            DoUploadWork(args);

            break;
          case SyncDirections.Download:
            DoDownloadWork(args);

            break;
          case SyncDirections.SyncAll:
            // SyncAll runs the upload first, so the download sees the database after this
            // workbook's changes were applied.
            DoUploadWork(args);

            // From here on, download reports are offset by 50 in the progress handler.
            _uploadWasDoneToo = true;
            
            // Clears any cancel flag set by the upload, so the download always runs and its own
            // outcome decides the dialog result.
            args.Cancel = false;

            // Lets the download restore the Normal taskbar state after an upload error.
            _error = false;
            DoDownloadWork(args);

            break;
        }
      }
      catch (Exception exception)
      {
        // An unexpected failure cancels the run and is reported through the shared handler.
        args.Cancel = true;
        CloseFormAutomaticallyDueToUnhandlableException(exception);
      }
    }

    #region SYNC_UP

    /// <summary>
    /// Applies every pending change of the active blocks to the database in one transaction and
    /// then deletes the pending changes that were handled.
    /// </summary>
    private void DoUploadWork(DoWorkEventArgs args)
    {
      // Starts as RevertAll so a cancel, an early return or any exception ends the transaction
      // with a rollback in the finally block; only the last step of the try switches it to
      // CommitAll.
      TransactionCompletion transactionCompletion = TransactionCompletion.RevertAll;

      try
      {
        // Taken before any change is read, and stored as the last upload time only when the upload
        // succeeds.
        DateTime transactionStart = DateTime.Now;

        #region CALCULATE_CHANGES

        List<iea_pending_changes_v> pendingChanges = Utility.Current.GetPendingChanges(_modelCache.Settings);

        // Total number of pending changes, used as the denominator of the upload progress.
        int numberOfUps = pendingChanges.Count;

        // With no pending changes the upload ends here and the last upload date stays unchanged.
        if (numberOfUps == 0)
        {
          return;
        }

        // Counts changes across all blocks; progress is 100 * sequenceIteration / numberOfUps, so
        // 3 done out of 12 reports 25.
        int sequenceIteration = 0;

        // Only active blocks are uploaded, ordered by blk_upload_order and then by code, so
        // changes are applied block by block in that order.
        List<iea_blocks_v> allBlocks = Utility.Current.GetBlocks(_modelCache.Settings)
                                              .Where(a => a.blk_active_flag)
                                              .OrderBy(a => a.blk_upload_order)
                                              .ThenBy(a => a.blk_code)
                                              .ToList();

        List<iea_changed_fields_v> allChangedFields = Utility.Current.GetChangedFields(_modelCache.Settings);

        List<iea_fields_v> allFields = Utility.Current.GetFields(_modelCache.Settings);

        // Lets each changed field find its field definition by id; a duplicate fid_id would make
        // Add throw.
        Dictionary<long, iea_fields_v> allFieldsIndexedOnUid = new Dictionary<long, iea_fields_v>();

        for (int i = 0; i < allFields.Count; i++)
        {
          var field = allFields[i];
          allFieldsIndexedOnUid.Add(field.fid_id,
                                    field);
        }

        // Pending changes that must be kept.
        var pendingChangesIndexedOnUid = new Dictionary<long, iea_pending_changes_v>();

        // For easy substitution of UI parameters in default values.
        List<iea_parameters_v> parameters = Utility.Current.GetParameters(_modelCache.Settings);

        // Maps parameter codes to parameters for the $code$ substitution in default values; a
        // duplicate code would make Add throw.
        Dictionary<string, iea_parameters_v> parametersIndexedOnParameter = new Dictionary<string, iea_parameters_v>();

        foreach (iea_parameters_v parameter in parameters)
        {
          parametersIndexedOnParameter.Add(parameter.prr_code,
                                           parameter);
        }

        #endregion CALCULATE_CHANGES

        #region BLOCKS

        // Every insert, update and delete below runs inside this transaction, which the finally
        // block ends.
        DataContext.Current.ActionProcedures.BeginTransaction();

        int numberOfBlocks = allBlocks.Count();

        // Groups the changed fields by the id of the pending change they belong to.
        var allChangedFieldsIndexedOnPendingChange = new Dictionary<long, List<iea_changed_fields_v>>();

        if (pendingChanges != null && pendingChanges.Count > 0)
        {
          // Initialize dictionary with no more column changes.
          for (int pi = 0; pi < pendingChanges.Count; pi++)
          {
            iea_pending_changes_v pendingChange = pendingChanges[pi];

            // Every pending change gets an entry, even one with no changed fields, so the lookup
            // for each change below always finds a list.
            allChangedFieldsIndexedOnPendingChange.Add(pendingChange.pce_id,
                                                       new List<iea_changed_fields_v>());
          }

          // Fill column changes per pending changed.
          for (int ci = 0; ci < allChangedFields.Count; ci++)
          {
            var allChangedField = allChangedFields[ci];

            List<iea_changed_fields_v> changes;

            // Changed fields whose pending change is not in the list are skipped.
            if (allChangedFieldsIndexedOnPendingChange.TryGetValue(allChangedField.pce_id,
                                                                   out changes))
            {
              changes.Add(allChangedField);
            }
          }
        }

        #endregion BLOCKS

        #region ALLOW FEEDBACK

        // MinValue makes the first check pass, so the first block is reported at once.
        DateTime lastUiFeedback = DateTime.MinValue;

        for (int blockIndex = 0; blockIndex < numberOfBlocks; blockIndex++)
        {
          iea_blocks_v block = allBlocks.ElementAt(blockIndex);

          // Progress is reported at most once every 500 ms, so small changes do not flood the UI
          // thread.
          if (DateTime.Now.Subtract(lastUiFeedback).TotalMilliseconds > 500)
          {
            _worker.ReportProgress(
              100 * sequenceIteration / numberOfUps,
              string.Format(
                "{0}: {1}",
                DataContext.Current.Translations.fenladex_uploading_block,
                GetDebugIdentification(block)));

            lastUiFeedback = DateTime.Now;
          }

          // A Cancel click is honoured between blocks and between changes; returning leaves the
          // completion at RevertAll, so nothing of this upload is kept.
          if (_worker.CancellationPending)
          {
            args.Cancel = true;
            return;
          }

          // Fields of this block that carry a default value, in fid_id order; they are only used
          // to fill columns on insert.
          var fields = allFields
            .Where(a => a.blk_id == block.blk_id && !string.IsNullOrEmpty(a.fid_default_value))
            .OrderBy(a => a.fid_id)
            .ToList();

          // The pending changes that belong to the current block.
          var pendingChangesForBlock = pendingChanges
            .Where(a => a.blk_id == block.blk_id)
            .ToList();

          // sequenceIteration advances with each change, and it drives the progress and the
          // "(n/total)" counter.
          for (int pc = 0; pc < pendingChangesForBlock.Count; pc++, sequenceIteration++)
          {
            var change = pendingChangesForBlock.ElementAt(pc);

            #region SYNC

            if (DateTime.Now.Subtract(lastUiFeedback).TotalMilliseconds > 500)
            {
              _worker.ReportProgress(
                100 * sequenceIteration / numberOfUps,
                string.Format(
                  "{0}: {1} ({2}/{3})",
                  DataContext.Current.Translations.fenladex_uploading_block,
                  GetDebugIdentification(block),
                  sequenceIteration + 1,
                  numberOfUps));

              lastUiFeedback = DateTime.Now;
            }

            if (_worker.CancellationPending)
            {
              args.Cancel = true;
              return;
            }

            // parameterList holds the values and allFieldsInVisual the matching columns of the
            // block's business object, keyed by the same names.
            var parameterList = new ParameterList();
            var allFieldsInVisual = new DynamicEntityFieldCollection(
              block.blk_select_business_object,
              block.blk_primary_key_expression_real_name);

            // The changed fields recorded for this pending change, possibly none.
            var relatedChangedFields = allChangedFieldsIndexedOnPendingChange[change.pce_id];

            for (int cf = 0, cfc = relatedChangedFields.Count; cf < cfc; cf++)
            {
              var changedField = relatedChangedFields[cf];

              // Every changed field must have a field definition; an unknown fid_id throws and
              // rolls the upload back.
              var allFieldsForChange = allFieldsIndexedOnUid[changedField.fid_id];

              // An expression field that syncs back writes its new value to its sync-back column
              // instead of to itself; expression fields without sync-back fall through to the
              // normal case.
              if (allFieldsForChange.fid_expression_flag)
              {
                if (allFieldsForChange.fid_sync_back_flag)
                {
                  allFieldsInVisual.Add(
                    allFieldsForChange.fid_expression_sync_back_field,
                    new EntityField(allFieldsForChange.fid_expression_sync_back_field));

                  parameterList.Add(
                    allFieldsForChange.fid_expression_sync_back_field,
                    changedField.cfd_new_value);

                  continue;
                }
              }

              // Normal situation.
              allFieldsInVisual.Add(allFieldsForChange.fid_name,
                                    new EntityField(allFieldsForChange.fid_name));

              parameterList.Add(allFieldsForChange.fid_name,
                                changedField.cfd_new_value);
            }

            // The primary key column is added to the column set if no changed field already
            // supplied it, so the filters below can refer to it.
            if (!allFieldsInVisual.TryGetValue(block.blk_primary_key_expression_real_name,
                                               out EntityField primaryKeyEntityField))
            {
              primaryKeyEntityField = new EntityField(block.blk_primary_key_expression_real_name);

              allFieldsInVisual.Add(block.blk_primary_key_expression_real_name,
                                    primaryKeyEntityField);
            }

            // The transaction stamp column is added the same way, so it can be used as a filter.
            if (!allFieldsInVisual.TryGetValue(block.blk_transaction_expression,
                                               out EntityField lastUpdatedEntityField))
            {
              lastUpdatedEntityField = new EntityField(block.blk_transaction_expression);

              allFieldsInVisual.Add(block.blk_transaction_expression,
                                    lastUpdatedEntityField);
            }

            // Updates and deletes match on the primary key and on the stamp recorded when the
            // change was made, so a row changed since then matches nothing.
            FilterObject filtersToUpdate = new FilterObject();

            filtersToUpdate.Add(primaryKeyEntityField,
                                CompareOperator.Equal,
                                change.pce_pk_value);

            filtersToUpdate.Add(lastUpdatedEntityField,
                                CompareOperator.Equal,
                                change.pce_transaction_last_updated);

            // Key-only filter used after a failed update or delete to tell whether the row still
            // exists.
            FilterObject filtersCount = new FilterObject();

            filtersCount.Add(primaryKeyEntityField,
                             CompareOperator.Equal,
                             change.pce_pk_value);

            switch (change.pce_action)
            {
              case iea_pending_changes_vPce_action.Insert:
                // Columns the change did not set are filled from their field's default value;
                // values set by the change win.
                foreach (iea_fields_v field in fields)
                {
                  if (!allFieldsInVisual.TryGetValue(field.fid_name,
                                                     out var allFieldInvisualField))
                  {
                    string value = field.fid_default_value;

                    // Finds text between dollar signs without the dollars themselves, so a default
                    // of "$REGION$" yields the parameter code REGION.
                    MatchCollection matches =
                      Regex.Matches(value,
                                    "(?<=\\$)(.+?)(?=\\$)");

                    // Counts the substitutions made for this field; at most one marker, of either
                    // kind, is allowed in a default value.
                    int found = 0;

                    foreach(Match match in matches)
                    {
                      var parameterName = match.Groups[1].Value;

                      // A second $ marker in the same default value raises an error that names the
                      // block.
                      if (found > 0)
                      {
                        throw new Exception(string.Format(
                          DataContext.Current.Translations.fenladex_only_one_parameter_as_default_value,
                          GetDebugIdentification(block)));
                      }

                      if (parametersIndexedOnParameter.TryGetValue(
                        parameterName,
                        out iea_parameters_v parameter))
                      {
                        // The parameter's current value is used when set, otherwise its default
                        // value.
                        var actualValue = !string.IsNullOrEmpty(parameter.prr_current_value)
                          ? parameter.prr_current_value
                          : parameter.prr_default_value;

                        allFieldsInVisual.Add(
                          field.fid_name,
                          new EntityField(field.fid_name));

                        parameterList.Add(
                          field.fid_name,
                          actualValue);

                        found++;
                      }
                      else
                      {
                        // A $ code that names no known parameter raises an error naming the code
                        // and the block.
                        throw new Exception(string.Format(
                          DataContext.Current.Translations.fenladex_cannot_find_parameter,
                          parameterName,
                          GetDebugIdentification(block)));
                      }
                    }

                    // Finds text between question marks, so a default of "?SUM(A1:A3)?" yields the
                    // formula SUM(A1:A3), which Excel then evaluates.
                    matches =
                      Regex.Matches(value,
                                    "(?<=\\?)(.+?)(?=\\?)");

                    foreach (Match match in matches)
                    {
                      var excelFormula = match.Groups[1].Value;

                      // A ? marker after any earlier substitution, from $ or from ?, raises the
                      // same one-marker error.
                      if (found > 0)
                      {
                        throw new Exception(string.Format(
                          DataContext.Current.Translations.fenladex_only_one_parameter_as_default_value,
                          GetDebugIdentification(block)));
                      }

                      try
                      {
                        object actualValue = Globals.ThisAddIn.Application.Evaluate(excelFormula);

                        // Evaluate returns a Range for a cell reference; its Value2 gives the raw
                        // cell value instead of the Range object.
                        if (actualValue is Range)
                        {
                          actualValue = (actualValue as Range).Value2;
                        }

                        allFieldsInVisual.Add(
                          field.fid_name,
                          new EntityField(field.fid_name));

                        parameterList.Add(
                          field.fid_name,
                          actualValue);

                        found++;
                      }
                      catch (Exception exception)
                      {
                        // An evaluation failure becomes an error naming the formula and the block,
                        // with the original as the inner exception.
                        throw new Exception(
                          string.Format(
                            DataContext.Current.Translations.fenladex_cannot_evaluate_formula,
                            excelFormula,
                            GetDebugIdentification(block)),
                          exception);
                      }
                    }

                    // A default with no markers is inserted as the literal text of
                    // fid_default_value.
                    if (found == 0)
                    {
                      allFieldsInVisual.Add(
                        field.fid_name,
                        new EntityField(field.fid_name));

                      parameterList.Add(
                        field.fid_name,
                        field.fid_default_value);
                    }
                  }
                }

                // With no values at all, the insert still names the primary key column with a null
                // value so the statement has at least one column.
                if (parameterList.Count == 0)
                {
                  // Without any parameter the insert cannot be accomplished,
                  // so the primary key expression is inserted.

                  parameterList.Add(
                    block.blk_primary_key_expression_real_name,
                    null);
                }

                // Inserts run without a concurrency filter, since the row has no stamp to compare
                // yet.
                int updateCount = DataContext.Current.ActionProcedures.PassthroughInsert(allFieldsInVisual,
                                                                                          parameterList);

                break;

              case iea_pending_changes_vPce_action.Update:

                // An update with no changed values is only traced and skips the database; the
                // pending change is still deleted at the end.
                if (parameterList.Count == 0)
                {
                  Trace.WriteLine(
                    string.Format(
                      "Warning, no changes found to push (parameters empty) for block '{0}' and id '{1}'.",
                      GetDebugIdentification(block),
                      change.pce_pk_value));
                }
                else
                {
                  // Exactly one row is expected to match the key and the stamp; any other count is
                  // looked into below.
                  updateCount = DataContext.Current.ActionProcedures.PassthroughUpdate(
                    allFieldsInVisual,
                    filtersToUpdate,
                    parameterList);

                  if (updateCount != 1)
                  {
                    // Looks the row up by key only to tell a deleted row from a row changed by
                    // someone else.
                    var resultSetAfterUpdateFailed = DataContext.Current.ActionProcedures.PassthroughFetch(
                      allFieldsInVisual,
                      filtersCount);

                    // The fetch result is read as a list of rows; its count is 0 when the row is
                    // gone.
                    updateCount = ((List<object[]>)resultSetAfterUpdateFailed.Result).Count;

                    // The row was deleted in the database: Yes drops this change, No keeps it as a
                    // pending change, Cancel throws and rolls back the whole upload.
                    if (updateCount == 0)
                    {
                      DialogResult question = MessageBox.Show(
                        string.Format(
                          DataContext.Current.Translations.fenladex_cannot_update_pending_change_due_to_database_change,
                          block.blk_label_singular,
                          change.pce_pk_value),
                        Utility.Current.ApplicationName,
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                      switch (question)
                      {
                        case DialogResult.Cancel:
                          throw new Exception(DataContext.Current.Translations.fenladex_synchronization_cancelled);
                        case DialogResult.Yes:
                          break;
                        case DialogResult.No:
                          // Changes kept here are skipped by the deletion loop at the end, so they
                          // remain pending for a later sync.
                          pendingChangesIndexedOnUid.Add(change.pce_id, change);
                          break;
                      }
                    }
                    else
                    {
                      // The row still exists but its stamp differs, so the update stops with an
                      // error and the transaction is rolled back.
                      throw new Exception(
                        string.Format(
                          DataContext.Current.Translations.fenladex_cannot_update_pending_change,
                          GetDebugIdentification(block),
                          change.pce_pk_value));
                    }
                  }
                }

                break;

              case iea_pending_changes_vPce_action.Delete:

                // Deletes match on the key and the stamp like updates, and one removed row is
                // expected.
                var deleteCount = DataContext.Current.ActionProcedures.PassthroughDelete(
                  allFieldsInVisual,
                  filtersToUpdate);

                if (deleteCount != 1)
                {
                  var resultSetAfterDeleteFailed = DataContext.Current.ActionProcedures.PassthroughFetch(
                    allFieldsInVisual,
                    filtersCount);

                  deleteCount = ((List<object[]>)resultSetAfterDeleteFailed.Result).Count;

                  // The row is already gone: Yes drops the change, No keeps it pending, Cancel
                  // throws and rolls back the upload.
                  if (deleteCount == 0)
                  {
                    DialogResult question = MessageBox.Show(
                      string.Format(
                        DataContext.Current.Translations.fenladex_cannot_delete_pending_change_due_to_database_change,
                        block.blk_label_singular,
                        change.pce_pk_value),
                      Utility.Current.ApplicationName,
                      MessageBoxButtons.YesNoCancel,
                      MessageBoxIcon.Question,
                      MessageBoxDefaultButton.Button1);

                    switch (question)
                    {
                      case DialogResult.Cancel:
                        throw new Exception(DataContext.Current.Translations.fenladex_synchronization_cancelled);
                      case DialogResult.Yes:
                        break;
                      case DialogResult.No:
                        pendingChangesIndexedOnUid.Add(change.pce_id, change);
                        break;
                    }
                  }
                }

                break;
            }

            #endregion SYNC
          }
        }

        #endregion ALLOW FEEDBACK

        #region DELETE_PENDING_CHANGE

        // Every pending change that was not kept by a No answer is deleted, and the loop walks an
        // array snapshot while the list itself is passed to DeletePendingChange.
        iea_pending_changes_v[] pendingChangesArray = pendingChanges.ToArray();

        for (int pc = 0; pc < pendingChangesArray.Length; pc++)
        {
          if (!pendingChangesIndexedOnUid.ContainsKey(pendingChangesArray[pc].pce_id))
          {
            Utility.Current.DeletePendingChange(_modelCache.Settings,
                                                pendingChanges,
                                                pendingChangesArray[pc]);
          }
        }

        #endregion DELETE_PENDING_CHANGE

        // Stamped with the start time taken before the changes were read, only after all changes
        // were applied.
        _model.mdl_date_last_uploaded = transactionStart;

        // Reached only when no exception occurred, so the finally block commits.
        transactionCompletion = TransactionCompletion.CommitAll;
      }
      catch (Exception exception)
      {
        // Any error cancels the run and leaves the completion at RevertAll.
        args.Cancel = true;
        CloseFormAutomaticallyDueToUnhandlableException(exception);
      }
      finally
      {
        Trace.WriteLine(
          string.Format(
            "Ending transaction with '{0}'.",
            transactionCompletion));

        // Ends the transaction with RevertAll or CommitAll, whichever the try reached.
        DataContext.Current.ActionProcedures.EndTransaction(transactionCompletion);
      }
    }

    #endregion SYNC_UP

    #region SYNC_DOWN

    /// <summary>
    /// Formats a block for messages as its translated singular label in quotes followed by its
    /// code, for example 'Order' (ORD).
    /// </summary>
    private string GetDebugIdentification(iea_blocks_v block)
    {
      return string.Format(
        "'{0}' ({1})",
        DataContext.Current.GetTranslation(block.blk_label_singular),
        block.blk_code);
    }

    /// <summary>
    /// Copies the contents of each backup worksheet to its worksheet and clears the backup.
    /// </summary>
    private void MoveBackupWorksheetContents(Dictionary<string, string> worksheetNamePairs,
                                             Dictionary<string, Worksheet> worksheetsByName)
    {
      // Does nothing unless the CreateBackup setting is on and both dictionaries are given.
      if (Settings.Default.CreateBackup)
      {
        if (worksheetNamePairs != null && worksheetsByName != null)
        {
          // Each key names the target worksheet and each value names its backup; a name missing
          // from worksheetsByName throws.
          foreach (KeyValuePair<string, string> pair in worksheetNamePairs)
          {
            // The same fixed range, from MinCellName to MaxCellName, is used on both worksheets.
            string rangeName = string.Format(
              "{0}:{1}",
              Utility.Current.MinCellName,
              Utility.Current.MaxCellName);

            Worksheet sourceWorksheet = worksheetsByName[pair.Value];
            Worksheet targetWorksheet = worksheetsByName[pair.Key];

            Range sourceRange = Utility.Current.GetExcelRangeWithinWorksheet(sourceWorksheet,
                                                                             rangeName,
                                                                             false);
            Range targetRange = Utility.Current.GetExcelRangeWithinWorksheet(targetWorksheet,
                                                                             rangeName,
                                                                             false);

            // The backup contents are copied over the target and then cleared from the backup.
            sourceRange.Copy(targetRange);
            sourceRange.Clear();
          }
        }
      }
    }

    /// <summary>
    /// Fills all rows of a block, in parallel, and writes the collected values to Excel.
    /// </summary>
    private void FillRows(iea_blocks_v block,
                          int numberOfRows,
                          int rowOffset,
                          int numberOfColumns,
                          ResultSet resultSet,
                          decimal progressPerBlock,
                          int blockIndex,
                          int primaryKeyRealIndex,
                          int updatedTransactionRealIndex,
                          Point3d minPoint,
                          Dictionary<string, FieldDefinition> fieldsIndexed,
                          Dictionary<string, iea_fields_v> fieldsIndexedOnName,
                          Dictionary<string, Cube> cubesIndexedOnField,
                          Dictionary<string, iea_blocks_v> blocksIndexedOnName,
                          List<iea_fields_v> allFieldsLocal,
                          Dictionary<string, Cube> cubesIndexedOnName,
                          ConcurrentBag<ExpressionChange> allChanges,
                          Cube derivedCube)
    {
      // Cleared first so a block written cell by cell never sees the buffer of an earlier block.
      _valuesToReturnToExcel = null;

      // The buffer is only used when rows and columns both repeat along X or Y and the block is
      // not the debug formula block; all other layouts are written cell by cell.
      if (block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.X
          || block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.Y)
      {
        if (block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.X
            || block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.Y)
        {
          if (!block.blk_code.Equals(Settings.Default.DebugFormulaBlock))
          {
            if (block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.X)
            {
              // Columns along X give a row-major buffer: 10 rows, an offset of 1 and 4 columns
              // make an 11 by 4 array.
              _valuesToReturnToExcel = new object[numberOfRows + rowOffset, numberOfColumns];
            }
            else
            {
              // Columns along Y give the transposed shape, so the same block is 4 by 11.
              _valuesToReturnToExcel = new object[numberOfColumns, numberOfRows + rowOffset];
            }
          }
        }
      }

      // Without rows no tasks are started, but the end-of-block progress and the buffer write
      // below still run.
      if (numberOfRows > 0)
      {
        int maximumCores;

        // A configured thread limit above 0 wins; otherwise more than 50 rows use all logical
        // cores and smaller blocks use one thread, so 30 rows give 1.
        if ((Utility.Current.MaximumNumberOfThreads ?? 0) > 0)
        {
          maximumCores = Utility.Current.MaximumNumberOfThreads ?? 1;
        }
        else if (numberOfRows > 50)
        {
          maximumCores = Utility.Current.LogicalCoreCount;
        }
        else
        {
          maximumCores = 1;
        }

        // Reports the start of this block as progressPerBlock * blockIndex, so a block index of 2
        // at 12.5 per block reports 25.
        _worker.ReportProgress(
          Convert.ToInt32(progressPerBlock * blockIndex),
          string.Format(
            "{0}: {1}",
            string.Format(DataContext.Current.Translations.fenladex_synchronizing_starting_threads,
                          maximumCores),
            GetDebugIdentification(block)));

        try
        {
          // One task per row; the row index is passed as task state so each task gets its own
          // value rather than the shared loop variable.
          Task[] tasks = new Task[numberOfRows];
          // Starts with no free slots, so every task waits until the release after the loop, and
          // then at most maximumCores rows run FillRow at the same time.
          Semaphore semaphore = new Semaphore(0, maximumCores);

          for (int row = 0; row < numberOfRows; row++)
          {
            tasks[row] = Task.Factory.StartNew(
              state =>
              {
                semaphore.WaitOne();

                try
                {
                  FillRow((int)state,
                          block,
                          numberOfRows,
                          rowOffset,
                          numberOfColumns,
                          resultSet,
                          progressPerBlock,
                          blockIndex,
                          primaryKeyRealIndex,
                          updatedTransactionRealIndex,
                          minPoint,
                          fieldsIndexed,
                          fieldsIndexedOnName,
                          cubesIndexedOnField,
                          blocksIndexedOnName,
                          allFieldsLocal,
                          cubesIndexedOnName,
                          allChanges,
                          derivedCube);
                }
                finally
                {
                  // Each task frees its slot even when FillRow throws, so waiting tasks can go on.
                  semaphore.Release();
                }
              },
              row);
          }

          // Opens all slots only after every task was created.
          semaphore.Release(maximumCores);

          // Blocks until every row is done; if any row threw, WaitAll throws an
          // AggregateException.
          Task.WaitAll(tasks);
        }
        catch (AggregateException exception)
        {
          // All inner exception texts are joined into one message, and the first inner exception
          // is kept as the cause.
          StringBuilder stringBuilder = new StringBuilder();

          foreach (var innerException in exception.InnerExceptions)
          {
            stringBuilder.AppendLine(innerException.ToString());
          }

          throw new Exception(stringBuilder.ToString(),
                              exception.InnerException);
        }
      }

      // Reports the end of this block as progressPerBlock * (blockIndex + 1), with the row count
      // of the result set.
      _worker.ReportProgress(
        Convert.ToInt32(progressPerBlock * (blockIndex + 1)),
        string.Format(
          "{0}: {1} ({2}/{3})",
          DataContext.Current.Translations.fenladex_synchronizing_filling_rows,
          GetDebugIdentification(block),
          ((List<object[]>)resultSet.Result).Count,
          ((List<object[]>)resultSet.Result).Count));

      // A buffered block is written to Excel in one call, over the range spanned by derivedCube.
      if (_valuesToReturnToExcel != null)
      {
        string rangeName = Utility.Current.ConvertXyzToExcelRange(
          _modelCache,
          _excelWorkbook,
          derivedCube.MinPoint.X,
          derivedCube.MinPoint.Y,
          derivedCube.MinPoint.Z,
          derivedCube.MaxPoint.X,
          derivedCube.MaxPoint.Y,
          derivedCube.MaxPoint.Z,
          true);

        Utility.Current.SetExcelRangeValues(
          Utility.Current.GetExcelRange(rangeName, false),
          _valuesToReturnToExcel);

        // With a row offset, comments are cleared from the cell at minPoint after the write.
        if (rowOffset > 0)
        {
          Range originRange = Utility.Current.GetExcelRange(
            Utility.Current.ConvertPointToExcelRange(
              _modelCache,
              _excelWorkbook,
              minPoint,
              true),
            false);

          originRange.ClearComments();
        }
      }
    }

    /// <summary>
    /// Writes one result row into the workbook, either into the shared buffer or straight into
    /// cells, and records expression cells that sync back as ExpressionChange entries.
    /// </summary>
    private void FillRow(int row,
                         iea_blocks_v block,
                         int numberOfRows,
                         int rowOffset,
                         int numberOfColumns,
                         ResultSet resultSet,
                         decimal progressPerBlock,
                         int blockIndex,
                         int primaryKeyRealIndex,
                         int updatedTransactionRealIndex,
                         Point3d minPoint,
                         Dictionary<string, FieldDefinition> fieldsIndexed,
                         Dictionary<string, iea_fields_v> fieldsIndexedOnName,
                         Dictionary<string, Cube> cubesIndexedOnField,
                         Dictionary<string, iea_blocks_v> blocksIndexedOnName,
                         List<iea_fields_v> allFieldsLocal,
                         Dictionary<string, Cube> cubesIndexedOnName,
                         ConcurrentBag<ExpressionChange> allChanges,
                         Cube derivedCube)
    {
      // The row is picked by the index given to this task.
      object[] resultRow = ((List<object[]>)resultSet.Result)[row];

      string primaryKeyValueForMessage = string.Empty;
      decimal transactionLastUpdateForMessage = 0;

      // A missing key column or a null key is only an error for blocks that allow insert, update
      // or delete; read-only blocks go on with an empty key in the comment.
      if (primaryKeyRealIndex == -1 || resultRow[primaryKeyRealIndex] == null)
      {
        if (block.blk_allow_insert_flag || block.blk_allow_update_flag || block.blk_allow_delete_flag)
        {
          throw new Exception(string.Format(
                                DataContext.Current.Translations.fenladex_sync_error_pk_value_null,
                                row));
        }
      }
      else
      {
        primaryKeyValueForMessage = Convert.ToString(resultRow[primaryKeyRealIndex]);
      }

      // The transaction stamp follows the same rule, and when present it must parse as a decimal:
      // "12345" passes and "abc" throws.
      if (updatedTransactionRealIndex == -1 || resultRow[updatedTransactionRealIndex] == null)
      {
        if (block.blk_allow_insert_flag || block.blk_allow_update_flag || block.blk_allow_delete_flag)
        {
          throw new Exception(string.Format(
                                DataContext.Current.Translations.fenladex_sync_error_transaction_last_updated_value_null,
                                row));
        }
      }
      else if (!decimal.TryParse(resultRow[updatedTransactionRealIndex].ToString(),
                                 out transactionLastUpdateForMessage))
      {
        throw new Exception(string.Format(
                              DataContext.Current.Translations.fenladex_sync_error_transaction_last_updated_not_numeric,
                              row));
      }

      // Each row works on its own clone, so parallel rows never share a point.
      Point3d startingPoint = minPoint.Clone();

      // Moves the start by the row index along the repeat axis, for example X = 3 with row 2 gives
      // 5 when positive and 1 when negative.
      switch (block.blk_repeat_rows_along)
      {
        case iea_blocks_vBlk_repeat_rows_along.X:

          if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)  
          {
            startingPoint.X += row;
          }
          else
          {
            startingPoint.X -= row;
          }

          break;
        case iea_blocks_vBlk_repeat_rows_along.Y:

          if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)  
          {
            startingPoint.Y += row;
          }
          else
          {
            startingPoint.Y -= row;
          }

          break;
        case iea_blocks_vBlk_repeat_rows_along.Z:

          if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.Positive)  
          {
            startingPoint.Z += row;
          }
          else
          {
            startingPoint.Z -= row;
          }

          break;
      }

      // Rows repeating along Z each get a new worksheet, added through Worksheets.Add, and the
      // block's layout range, if any, is copied onto it.
      if (block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.Z)
      {
        // Each row gets its own worksheet with the layout copied.
        Worksheet worksheet =
          _excelWorkbook.Worksheets.Add(Type.Missing,
                                        Type.Missing,
                                        1,
                                        XlSheetType.xlWorksheet);

        if (!string.IsNullOrEmpty(block.blk_layout_range))
        {
          var rangeWithLayout = Utility.Current.GetExcelRangeWithinWorksheet(
            worksheet,
            block.blk_layout_range,
            false);

          var copy = rangeWithLayout.Copy(worksheet);
        }
      }

      // Excel address of this row's first cell, also stored with every ExpressionChange of the
      // row.
      string position = Utility.Current.ConvertXyzToExcelRange(
        _modelCache,
        _excelWorkbook,
        startingPoint.X,
        startingPoint.Y,
        startingPoint.Z,
        true);

      // Tags the row's first cell with its key and transaction stamp through SetCommentText.
      Utility.Current.SetCommentText(primaryKeyValueForMessage,
                                     transactionLastUpdateForMessage,
                                     null,
                                     position);

      // Per-row lookups from result field name to definition and to column index; a duplicate
      // field name in the result set throws.
      Dictionary<string, FieldDefinition> fieldsThisRow = new Dictionary<string, FieldDefinition>();
      Dictionary<string, int> indexesByNameThisRow = new Dictionary<string, int>();

      for (int i = 0; i < resultSet.Fields.Count; i++) // same as resultRow.Length
      {
        FieldDefinition field = resultSet.Fields[i];
        fieldsThisRow.Add(field.Name, field);
        indexesByNameThisRow.Add(field.Name, i);
      }

      // Same condition as the buffer allocation in FillRows, so _valuesToReturnToExcel is
      // allocated whenever this path runs.
      if ((block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.X
           || block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.Y)
          && (block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.X
              || block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.Y)
          && !block.blk_code.Equals(Settings.Default.DebugFormulaBlock))
      {
        // Values are collected in an array and written to Excel at once.
        int column = 0;
        // column counts every result column, including skipped ones, while arrayColumn counts only
        // the written ones; with ID skipped, NAME has column 1 and arrayColumn 0.
        int arrayColumn = 0;

        for (int rowColumn = 0; rowColumn < resultRow.Length; rowColumn++)
        {
          object rowColumnValue = resultRow[rowColumn];

          FieldDefinition field = resultSet.Fields[column];

          // Result columns named in fieldsIndexed are never written to Excel.
          if (fieldsIndexed.ContainsKey(field.Name))
          {
            column++;

            continue;
          }

          iea_fields_v fieldOnUid;

          // Every other result column must have a field definition, otherwise the row fails with
          // the field's name and the block.
          if (!fieldsIndexedOnName.TryGetValue(field.Name,
                                               out fieldOnUid))
          {
            throw new Exception(string.Format(
                                  DataContext.Current.Translations.fenladex_could_not_find_field_information,
                                  field.Name,
                                  GetDebugIdentification(block)));
          }

          FieldDefinition allChangesForField = null;

          // For an expression field that syncs back, the sync-back column is found so its value
          // can serve as the old value of the change.
          if (fieldOnUid.fid_expression_flag)
          {
            if (fieldOnUid.fid_sync_back_flag)
            {
              allChangesForField = fieldsThisRow[fieldOnUid.fid_expression_sync_back_field];
            }
          }

          Cube cube = cubesIndexedOnField[fieldOnUid.fid_name];

          Point3d exactStartingPoint = startingPoint.Clone();

          int arrayIndex;

          // A positive direction keeps arrayIndex equal to arrayColumn, while a negative one
          // mirrors it: with 4 columns, arrayColumn 0 lands at index 3.
          switch (block.blk_repeat_columns_along)
          {
            case iea_blocks_vBlk_repeat_columns_along.X:

              if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
              {
                exactStartingPoint.X += column;
                arrayIndex = arrayColumn;
              }
              else
              {
                exactStartingPoint.X -= column;
                arrayIndex = numberOfColumns - arrayColumn - 1;
              }

              break;
            case iea_blocks_vBlk_repeat_columns_along.Y:

              if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
              {
                exactStartingPoint.Y += column;
                arrayIndex = arrayColumn;
              }
              else
              {
                exactStartingPoint.Y -= column;
                arrayIndex = numberOfColumns - arrayColumn - 1;
              }

              break;
            // This branch cannot be reached here, because the guard above only lets columns along
            // X or Y through.
            default:
              arrayIndex = 0;

              break;
          }

          // The value is formatted for Excel; expression fields come back as formulas.
          object valueToSet = GetFormattedValue(
            blocksIndexedOnName,
            allFieldsLocal,
            block,
            cubesIndexedOnName,
            resultSet,
            rowColumnValue,
            fieldOnUid,
            column,
            row);

          // Records the cell's point and the sync-back column's database value, so a later
          // comparison can tell whether the user changed the cell.
          if (allChangesForField != null)
          {
            int index = indexesByNameThisRow[allChangesForField.Name];

            lock (allChanges)
            {
              allChanges.Add(new ExpressionChange(
                               primaryKeyValueForMessage,
                               transactionLastUpdateForMessage,
                               exactStartingPoint,
                               position,
                               resultRow[index],
                               block,
                               fieldOnUid));
            }
          }

          // Columns along X fill [row, arrayIndex] and columns along Y fill [arrayIndex, row],
          // matching the two shapes allocated in FillRows.
          switch (block.blk_repeat_columns_along)
          {
            case iea_blocks_vBlk_repeat_columns_along.X:
              _valuesToReturnToExcel[row, arrayIndex] = valueToSet;

              break;
            case iea_blocks_vBlk_repeat_columns_along.Y:
              _valuesToReturnToExcel[arrayIndex, row] = valueToSet;

              break;
          }

          column++;
          arrayColumn++;
        }

        // Buffered rows stop here; the cell-by-cell code below is for Z layouts and for the debug
        // block.
        return;
      }

      {
        // Values are written to Excel cell by cell.
        int column = 0;

        // Same column walk as the buffered path, but each value is written to its own cell at
        // once.
        for (int rowColumn = 0; rowColumn < resultRow.Length; rowColumn++)
        {
          object rowColumnValue = resultRow[rowColumn];

          FieldDefinition field = resultSet.Fields[column];

          if (fieldsIndexed.ContainsKey(field.Name))
          {
            column++;

            continue;
          }

          iea_fields_v fieldOnUid;

          if (!fieldsIndexedOnName.TryGetValue(field.Name,
                                               out fieldOnUid))
          {
            throw new Exception(string.Format(
                                  DataContext.Current.Translations.fenladex_could_not_find_field_information,
                                  field.Name,
                                  GetDebugIdentification(block)));
          }

          FieldDefinition allChangesForField = null;

          if (fieldOnUid.fid_expression_flag)
          {
            if (fieldOnUid.fid_sync_back_flag)
            {
              allChangesForField = fieldsThisRow[fieldOnUid.fid_expression_sync_back_field];
            }
          }

          Point3d exactStartingPoint = startingPoint.Clone();

          Cube cube = cubesIndexedOnField[fieldOnUid.fid_name];

          switch (block.blk_repeat_columns_along)
          {
            case iea_blocks_vBlk_repeat_columns_along.X:

              if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
              {
                exactStartingPoint.X += column;
              }
              else
              {
                exactStartingPoint.X -= column;
              }

              break;
            case iea_blocks_vBlk_repeat_columns_along.Y:

              if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
              {
                exactStartingPoint.Y += column;
              }
              else
              {
                exactStartingPoint.Y -= column;
              }

              break;
            // Any other column axis, Z included, moves the point along Z in the chosen direction.
            default:

              if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.Positive)
              {
                exactStartingPoint.Z += column;
              }
              else
              {
                exactStartingPoint.Z -= column;
              }

              break;
          }

          // Excel address of this single cell, built from the moved point.
          string startMark = Utility.Current.ConvertXyzToExcelRange(
            _modelCache,
            _excelWorkbook,
            exactStartingPoint.X,
            exactStartingPoint.Y,
            exactStartingPoint.Z,
            true);

          object valueToSet = GetFormattedValue(
            blocksIndexedOnName,
            allFieldsLocal,
            block,
            cubesIndexedOnName,
            resultSet,
            rowColumnValue,
            fieldOnUid,
            column,
            row);

          // The debug formula block traces every cell and its value instead of being buffered.
          if (block.blk_code.Equals(Settings.Default.DebugFormulaBlock))
          {
            Trace.WriteLine(string.Format(
                              "Block '{0}', Cell '{1}', Value '{2}'.",
                              GetDebugIdentification(block),
                              startMark,
                              valueToSet));
          }

          Range setValueExcelRange = Utility.Current.GetExcelRange(startMark, false);

          if (allChangesForField != null)
          {
            int index = indexesByNameThisRow[allChangesForField.Name];

            allChanges.Add(new ExpressionChange(
                             primaryKeyValueForMessage,
                             transactionLastUpdateForMessage,
                             exactStartingPoint,
                             position,
                             resultRow[index],
                             block,
                             fieldOnUid));
          }

          // Writes the value into its cell right away.
          Utility.Current.SetExcelRangeValue(setValueExcelRange, valueToSet);

          column++;
        }
      }
    }

    /// <summary>
    /// Registers the expression changes whose cell values changed as pending changes, in parallel.
    /// </summary>
    private void ProcessExpressionChanges(ExpressionChange[] allChanges)
    {
      // With no recorded changes nothing is read and the settings stay as they are.
      if (allChanges.Length == 0)
      {
        return;
      }

      // One change set is shared by every task and passed to RegisterChange.
      ChangeSet changeSet = new ChangeSet();

      Dictionary<string, KeyValuePair<object[,], Point3d>> changesPerBlock
        = new Dictionary<string, KeyValuePair<object[,], Point3d>>();

      // Lookup structures to prevent SAAS-8078.
      var changedFieldsLocal = Utility.Current.GetChangedFields(_modelCache.Settings);
      // The pending changes and changed fields are copied into concurrent dictionaries keyed by id
      // so parallel tasks can add to them; TryAdd keeps only the first entry for a repeated id.
      var pendingChangesLocal = Utility.Current.GetPendingChanges(_modelCache.Settings);

      ConcurrentDictionary<long, iea_pending_changes_v> pendingChangesLocalConcurrent = new ConcurrentDictionary<long, iea_pending_changes_v>();
      ConcurrentDictionary<long, iea_changed_fields_v> changedFieldsLocalConcurrent = new ConcurrentDictionary<long, iea_changed_fields_v>();

      foreach (var change in pendingChangesLocal)
      {
        pendingChangesLocalConcurrent.TryAdd(change.pce_id, change);
      }

      foreach (var change in changedFieldsLocal)
      {
        changedFieldsLocalConcurrent.TryAdd(change.cfd_id, change);
      }

      int totalNumberOfChanges = allChanges.Length;

      // Unlike FillRows there is no row threshold: all logical cores are used unless a thread
      // limit above 0 is configured.
      int maximumCores = Utility.Current.LogicalCoreCount;

      if ((Utility.Current.MaximumNumberOfThreads ?? 0) > 0)
      {
        maximumCores = Utility.Current.MaximumNumberOfThreads ?? 1;
      }

      // This phase starts at a fixed progress of 66.
      _worker.ReportProgress(
        66,
        string.Format(
          DataContext.Current.Translations.fenladex_synchronizing_starting_threads,
          maximumCores));

      try
      {
        // The same gate as in FillRows: tasks wait until the release after the loop, then at most
        // maximumCores run at once.
        Semaphore semaphore = new Semaphore(0, maximumCores);
        Task[] tasks = new Task[totalNumberOfChanges];

        for (int i = 0; i < totalNumberOfChanges; i++)
        {
          tasks[i] = Task.Factory.StartNew(
            state =>
            {
              semaphore.WaitOne();

              try
              {
                int index = (int)state;

                Trace.WriteLine(string.Format("Processing change ({0} in total).", totalNumberOfChanges));

                ProcessExpressionChange(index,
                                        allChanges,
                                        changesPerBlock,
                                        changeSet,
                                        changedFieldsLocalConcurrent,
                                        pendingChangesLocalConcurrent);

                Trace.WriteLine(string.Format("Processed change ({0} in total).", totalNumberOfChanges));
              }
              finally
              {
                semaphore.Release();
              }
            },
            i);
        }

        // Opens all slots once every task was created.
        semaphore.Release(maximumCores);

        // Waits for all tasks, and any failure surfaces as an AggregateException.
        Task.WaitAll(tasks);
      }
      catch (AggregateException exception)
      {
        StringBuilder stringBuilder = new StringBuilder();

        foreach (var innerException in exception.InnerExceptions)
        {
          stringBuilder.AppendLine(innerException.ToString());
        }

        // All inner exception texts become one message, and the first inner exception is kept as
        // the cause.
        throw new Exception(stringBuilder.ToString(), exception.InnerException);
      }

      // The merged pending changes and changed fields replace the lists in the model settings,
      // only after every task has finished.
      _modelCache.Settings.pending_changes = Utility.Current.MergeBackPendingChanges(pendingChangesLocalConcurrent);
      _modelCache.Settings.changed_fields = Utility.Current.MergeBackChangedFields(changedFieldsLocalConcurrent);

      // Marks this phase as complete.
      _worker.ReportProgress(
        100,
        string.Format(
          "{0}: {1} items...",
          DataContext.Current.Translations.fenladex_registering_pending_changes,
          totalNumberOfChanges,
          totalNumberOfChanges));
    }

    /// <summary>
    /// Compares one recorded cell with its old database value and registers a change when they
    /// differ.
    /// </summary>
    private void ProcessExpressionChange(int index,
                                         ExpressionChange[] allChanges,
                                         Dictionary<string, KeyValuePair<object[,], Point3d>> changesPerBlock,
                                         ChangeSet changeSet,
                                         ConcurrentDictionary<long, iea_changed_fields_v> changedFieldsConcurrent,
                                         ConcurrentDictionary<long, iea_pending_changes_v> pendingChangesConcurrent)
    {
      ExpressionChange change = allChanges[index];

      if (change == null)
      {
        Trace.WriteLine(string.Format(
                          @"Warning, element '{0}' may not be null.",
                          index));
      }

      // Reads the cell's current value from the workbook at the change's point.
      object valueFromExcelRange = Utility.Current.GetValueFromRange(
        _modelCache,
        _excelWorkbook,
        changesPerBlock,
        change.Block,
        change.Point);

      object oldValueReference;
      object newValue;

      // DetermineValueChanged compares the old value with the cell value for this field and
      // returns false when nothing changed, which leaves this cell unregistered.
      if (!Utility.Current.DetermineValueChanged(
        change.OldValue,
        valueFromExcelRange,
        change.Field,
        out oldValueReference,
        out newValue))
      {
        return;
      }

      // Register this change.

      Utility.Current.RegisterChange(
        changeSet,
        index,
        index,
        changedFieldsConcurrent,
        pendingChangesConcurrent,
        change,
        newValue);
    }

    /// <summary>
    /// Prepares a database value for Excel, optionally replacing column expressions and turning
    /// expression fields into formulas.
    /// </summary>
    private object GetFormattedValue(Dictionary<string, iea_blocks_v> blocksIndexedOnName,
                                     List<iea_fields_v> allColumnsDataset,
                                     iea_blocks_v block,
                                     Dictionary<string, Cube> cubesIndexedOnName,
                                     ResultSet select_visual_result_set,
                                     object rowColumnValue,
                                     iea_fields_v visual_column,
                                     int column,
                                     int rowResult)
    {
      object value_to_set = rowColumnValue;
      // Non-string values give a null string here.
      string value_to_set_string = rowColumnValue as string;

      // When the field asks for it, ReplaceColumnExpressions rewrites the value, and its result is
      // used both as the value and as its string form.
      if (visual_column.fid_replace_column_expressions_flag)
      {
        value_to_set = value_to_set_string = Utility.Current.ReplaceColumnExpressions(
          blocksIndexedOnName,
          allColumnsDataset,
          block,
          cubesIndexedOnName,
          select_visual_result_set,
          _modelCache,
          _excelWorkbook,
          rowColumnValue,
          visual_column,
          column,
          rowResult);
      }

      // Scalar: Expression
      if (visual_column.fid_expression_flag)
      {
        // Expression fields get a leading "=" so Excel treats them as formulas: "SUM(A1:A3)"
        // becomes "=SUM(A1:A3)", a value that already starts with "=" is kept, and null or empty
        // stays as it is.
        value_to_set = string.IsNullOrEmpty(value_to_set_string)
                       || value_to_set_string.StartsWith("=")
                         ? value_to_set_string
                         : "=" + value_to_set_string;
      }

      return value_to_set;
    }

    #endregion SYNC_DOWN

    private void cancelButton_Click(object sender,
                                    EventArgs e)
    {
      try
      {
        // Only requests cancellation; the worker stops at its next check of CancellationPending,
        // and an upload then rolls back.
        _worker.CancelAsync();
      }
      catch (Exception exception)
      {
        CloseFormAutomaticallyDueToUnhandlableException(exception);
      }
    }

    /// <summary>
    /// Marks the progress as failed, and handles the exception.
    /// </summary>
    /// <param name="exception">The exception.</param>
    private void CloseFormAutomaticallyDueToUnhandlableException(Exception exception)
    {
      // Turns the taskbar entry red and full to show the failure.
      MethodInvoker showErrorAction =
        () =>
        {
          TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Error, Handle);
          TaskbarManager.Instance.SetProgressValue(100, 100, Handle);
        };

      // The taskbar work is run through Invoke because this handler is also called from the worker
      // and from row tasks; it is skipped without platform support or a live handle.
      if (TaskbarManager.IsPlatformSupported && !IsDisposed && !Disposing &&
          IsHandleCreated)
      {
        Invoke(showErrorAction);
      }

      // Keeps the progress handler from switching the taskbar back to Normal.
      _error = true;

      // The form itself is not closed here; it closes through the completion handler once DoWork
      // has set args.Cancel and returned.
      Utility.Current.HandleUnexpectedException(
        exception,
        false,
        null,
        false,
        false);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Only a managed dispose releases the designer's components before the base form cleans up.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: a fixed dialog with a static heading label, a progress bar, a second label
    /// that shows the latest progress text and a Cancel button wired to cancelButton_Click.
    /// </summary>
    private void InitializeComponent()
    {
      this.cancelButton = new System.Windows.Forms.Button();
      this.loadingMessageLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.loadingMessageLabelLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.Location = new System.Drawing.Point(297, 85);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 0;
      this.cancelButton.Text = "Cancel";
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
      // 
      // loadingMessageLabel
      // 
      this.loadingMessageLabel.AutoSize = true;
      this.loadingMessageLabel.Location = new System.Drawing.Point(12, 9);
      this.loadingMessageLabel.Name = "loadingMessageLabel";
      this.loadingMessageLabel.Size = new System.Drawing.Size(100, 13);
      this.loadingMessageLabel.TabIndex = 1;
      this.loadingMessageLabel.Text = "Synchronizing...";
      // 
      // progressBar1
      // 
      this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar1.Location = new System.Drawing.Point(12, 30);
      this.progressBar1.Name = "progressBar1";
      this.progressBar1.Size = new System.Drawing.Size(360, 23);
      this.progressBar1.TabIndex = 2;
      // 
      // loadingMessageLabelLabel
      // 
      this.loadingMessageLabelLabel.AutoSize = true;
      this.loadingMessageLabelLabel.Location = new System.Drawing.Point(12, 60);
      this.loadingMessageLabelLabel.Name = "loadingMessageLabelLabel";
      this.loadingMessageLabelLabel.Size = new System.Drawing.Size(0, 13);
      this.loadingMessageLabelLabel.TabIndex = 3;
      // 
      // SyncToDatabaseForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(384, 120);
      this.Controls.Add(this.loadingMessageLabelLabel);
      this.Controls.Add(this.progressBar1);
      this.Controls.Add(this.loadingMessageLabel);
      this.Controls.Add(this.cancelButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SyncToDatabaseForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "SyncToDatabaseForm";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
