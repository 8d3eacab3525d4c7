/*
 * Runs a Control workbook's synchronization with the database on a BackgroundWorker while this
 * dialog shows progress, and closes the dialog with OK or Cancel depending on the outcome.
 * SetDataSource must be called first: it loads the workbook, its model cache and its Control
 * model, which the worker later reads. OnShown starts the worker. DoWork validates the workbook,
 * the connection and the block positions, may ask for parameters, refreshes block fields, and then
 * uploads, downloads or does both. ProgressChanged maps the worker's percentages onto the progress
 * bar, the label and the taskbar. RunWorkerCompleted turns the result into the DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Office.Interop.Excel;
using Microsoft.WindowsAPICodePack.Taskbar;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Control;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
  public partial class SyncToDatabaseForm : AdvancedForm
    {
    /// <summary>
    /// Created in the constructor with cancellation and progress reporting enabled; all three of
    /// its events are handled by this form.
    /// </summary>
    private BackgroundWorker _syncBackgroundWorker;
    private Workbook _workbook;
    private ModelCache _modelCache;
    /// <summary>
    /// Loaded in SetDataSource; its before-sync and after-sync trigger scripts are what DoWork runs
    /// around the synchronization.
    /// </summary>
    private iea_models_v _controlModel;
    /// <summary>
    /// Selects the branch in DoWork and, for SyncAll, makes ProgressChanged squeeze each phase into
    /// half of the bar.
    /// </summary>
    private SyncDirections _currentSyncDirection;
    /// <summary>
    /// True only during the download half of SyncAll, where it adds a 50% offset to reported
    /// progress.
    /// </summary>
    private bool _switchedToDownload;
    /// <summary>
    /// While false, each progress report puts the taskbar indicator back into the normal state; it
    /// is reset to false before the download half of SyncAll.
    /// </summary>
    private bool _queryCompleted;
    private HashSet<string> _queryColumnsTables;

    /// <summary>
    /// Handed to a new query abort scope on every worker run, so queries started inside DoWork are
    /// bound to this form's notifier.
    /// </summary>
    private readonly Progress _queryProgressNotifierAbort = new Progress();

    private const int PROGRESS_INDETERMINATE = -1;

    private const long PROGRESS_INDETERMINATE_VALUE = 10000000;

    /// <summary>
    /// Holds the raw percentage as reported by the worker, before any SyncAll scaling.
    /// </summary>
    private int _lastPercentage;

    private const int UPLOAD_PERCENTAGE = 80;

    private const int DOWNLOAD_PERCENTAGE = 25;

    private long _rowsDownloaded;

    private const int PARAMETER_ENTRY_MARGIN_SEC = 60;

    private int ParameterEntryStart;

    private int ParameterEntryEnd;

    /// <summary>
    /// Errors during construction are passed to the application error handler instead of escaping,
    /// so a caller may get a form whose setup is incomplete.
    /// </summary>
    public SyncToDatabaseForm(
      GlobalState owner,
      ExecutionOptions executionOptions)
      : base(owner, executionOptions)
    {
      try
      {
        InitializeComponent();

        // Picks the window icon that matches the running application variant.
        Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

        Text = DataContext
               .Current
               .Translations
               .fenladex_sync_to_database_form;

        _syncBackgroundWorker
          = new BackgroundWorker
              {
                WorkerSupportsCancellation = true,
                WorkerReportsProgress      = true
              };

        // All worker callbacks are wired once, here, so each run of the worker reuses the same
        // handlers.
        _syncBackgroundWorker.DoWork             += syncBackGroundWorker_DoWork;
        _syncBackgroundWorker.ProgressChanged    += syncBackgroundWorker_ProgressChanged;
        _syncBackgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    ///   Charge the specified workbook into this UI.
    /// </summary>
    /// <param name="owner">The owning core state.</param>
    /// <param name="executionOptions">The optional general execution options.</param>
    /// <param name="workbook">Workbook which Control model should be synchronized with.</param>
    /// <param name="syncDirection">
    ///   The synchronization direction to use.
    /// </param>
    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, SyncDirections syncDirection)
    {
      // A null workbook throws inside this try; the catch below reports it, so the exception never
      // reaches the caller.
      try
      {
        if (workbook == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgensdf001", "Workbook cannot be null.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Change data source to {0}.", workbook.Name), "itgensdf078", null, workbook.Name);

        _workbook       = workbook;
        // The cache and the model are read later on the worker thread, so this method must finish
        // before the form is shown.
        _modelCache     = Utility.Current.GetModelCache(owner, executionOptions, workbook, null, true, true);
        _controlModel   = ModelRepository.GetModel(owner, executionOptions, _modelCache.Settings);
        _currentSyncDirection = syncDirection;
      }
      catch (Exception ex)
      {
        // Attaches the requested direction to the exception data so the error report shows which
        // sync was being set up.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-set-ds-syncdirection", syncDirection);

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    ///   OnShown all event handler.
    /// </summary>
    /// <param name="e">The event parameters.</param>
    protected override void OnShown(EventArgs e)
    {
      try
      {
        // The base handler runs first, so the dialog is on screen before the background work
        // starts.
        base.OnShown(e);

        // If the worker is already busy, BackgroundWorker throws InvalidOperationException, which
        // the catch below reports.
        _syncBackgroundWorker.RunWorkerAsync();
      }
      catch (Exception ex)
      {
        HandleGuiCallbackException(owner, executionOptions, ex);
      }
    }

    void syncBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      try
      {
        var percentage = e.ProgressPercentage;

        _lastPercentage = percentage;

        // In SyncAll each phase reports 0–100 on its own; for example, a download report of 45
        // becomes 50 + 45 / 2 = 72 (integer division), and an upload report of 45 becomes 22.
        if (_currentSyncDirection == SyncDirections.SyncAll)
        {
          percentage = (_switchedToDownload ? 50 : 0) + (percentage / 2);
        }

        var stepText = e.UserState as string;
        var message = $"{stepText} ({percentage:N0}%)";

        DraritixTrace.WriteLine(owner, executionOptions, message, "itgensdf079");

        progressBar.Value = percentage;
        progressLabel.Text = message;

        // Taskbar calls need a live window handle, so they are skipped on unsupported platforms
        // and on a form that is being disposed or has no handle yet.
        if (TaskbarManager.IsPlatformSupported && !IsDisposed && !Disposing && IsHandleCreated)
        {
          if (!_queryCompleted)
          {
            TaskbarManager.Instance.SetProgressState(TaskbarProgressBarState.Normal, Handle);
          }

          TaskbarManager.Instance.SetProgressValue(percentage, 100, Handle);
        }
      }
      catch (Exception ex)
      {
        HandleGuiCallbackException(owner, executionOptions, ex);
      }
    }

    void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      try
      {
        // Most failures in DoWork are handled inside it and end as Cancelled; an error that
        // escapes it is reported here as well and also ends the dialog as cancelled.
        if (e.Cancelled || e.Error != null)
        {
          if (e.Error != null)
          {
            HandleGuiCallbackException(owner, executionOptions, e.Error);
          }

          DialogResult = DialogResult.Cancel;
        }
        else
        {
          DialogResult = DialogResult.OK;
        }

        Close();
      }
      catch (Exception ex)
      {
        HandleGuiCallbackException(owner, executionOptions, ex);
      }
    }

    /// <summary>
    /// Wraps the real work in a query abort scope; a user abort that surfaces as
    /// OperationCanceledException is logged and ends the run as cancelled instead of as an error.
    /// </summary>
    void syncBackGroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      using (var qas = QueryAbortScope.BeginOnCopy(owner, executionOptions, _queryProgressNotifierAbort))
      {
        try
        {
          // The inner overload gets the scope's execution options, so queries it starts run under
          // this scope.
          syncBackGroundWorker_DoWork(owner, qas.ExecutionOptions, sender, e);
        }
        catch (OperationCanceledException)
        {
          DraritixTrace
            .WriteLine(
              owner,
              executionOptions,
              "The synchronization was ended while a query was running, on request of the user.",
              "itgencab017");

          e.Cancel = true;
        }
      }
    }

    /// <summary>
    /// Runs on the worker thread. Most failures are reported here and set e.Cancel, so
    /// RunWorkerCompleted sees a cancel instead of an error; the finally block fires the after-sync
    /// trigger on every path.
    /// </summary>
    void syncBackGroundWorker_DoWork(GlobalState owner, ExecutionOptions executionOptions, object sender, DoWorkEventArgs e)
    {
      try
      {
        if (_modelCache == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgensdf046", "The model cache cannot be determined.");
        }

        if (_modelCache.Settings == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgensdf047", "The model cache settings cannot be determined.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Check whether the workbook has been saved.", "itgensdf080");

        // Only a workbook that has never been saved to disk (no path) and has unsaved changes
        // triggers Excel's Save As dialog; if that dialog returns false, the sync is rejected with
        // a validation message.
        if (_workbook != null
            && !_workbook.Saved
            && string.IsNullOrEmpty(_workbook.Path)
            && !Globals.ThisAddIn.Application.Dialogs[XlBuiltInDialog.xlDialogSaveAs].Show())
        {
          HandleGuiCallbackException(
            owner,
            executionOptions,
            new ValidationException(
              owner,
              executionOptions,
              "itgensdf053",
              DataContext
                .Current
                .Translations
                .fenladex_save_the_workbook_first));
          e.Cancel = true;
          return;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Check whether the workbook has an Draritix Control repository.", "itgensdf081");

        // This check reports the problem and cancels the sync.
        if (!Utility.Current.IsDraritixControlModel(owner, executionOptions, _workbook))
        {
          HandleGuiCallbackException(
            owner,
            executionOptions,
            new ValidationException(
              owner,
              executionOptions,
              "itgensdf048",
              DataContext
                .Current
                .Translations
                .fenladex_control_ip_workbook_expected));
          e.Cancel = true;
          return;
        }

        var controlModel = ModelRepository.GetModel(owner, executionOptions, _modelCache.Settings);

        if (controlModel == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgensdf045", "The model cannot be determined.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Print a warning when the data container ID has been changed since last synchronization.", "itgensdf082");

        // With no active connection provider, the null-conditional gives a null container ID.
        var currentConnectionName = DataContext
          .Current
          .GetConnectionManager(owner, executionOptions)
          .ActiveConnectionProvider
          ?.DataContainerId;

        DraritixTrace.WriteLine(owner, executionOptions, "Current data container ID is '" + currentConnectionName + "'.", "itgensdf083", null, currentConnectionName);

        // An empty stored name, as on a first synchronization, skips the warning; otherwise a
        // different current ID raises a question whose Yes answer, also the default, cancels the
        // sync.
        if (!string.IsNullOrEmpty(controlModel.mdl_last_connection_name) && controlModel.mdl_last_connection_name != currentConnectionName)
        {
          DraritixTrace
            .WriteLine(
              owner,
              executionOptions,
              "Data container ID changed from '" + controlModel.mdl_last_connection_name + "' to '" + currentConnectionName + "'.",
              "itgensdf084",
              null,
              currentConnectionName);

          if (GenericUIHelper
                .AskQuestionYesNo(
                  owner,
                  executionOptions,
                  null,
                  DataContext.Current.Translations.fenladex_connection_changed_since_last_sync_change,
                  null,
                  null,
                  MessageType.Warning,
                  QuestionResult.Yes,
                  "itgensdf040")
              == QuestionResult.Yes)
          {
            e.Cancel = true;
            return;
          }
        }

        // Reached only when the sync goes on, so the stored name is updated to the current
        // container ID before any data moves.
        controlModel.mdl_last_connection_name = currentConnectionName;

        // A false result cancels the sync without this method reporting any message.
        if (!Utility.Current.CheckBlockPositionsValid(owner, executionOptions, _workbook, _modelCache))
        {
          e.Cancel = true;
          return;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "Ask for parameters when defined.", "itgensdf085");

        var parameters = ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings);

        // Parameters are asked for at most once per model, controlled by the model's already-asked
        // flag. Users with the edit privilege get the form; users with neither edit nor define
        // privilege get a licence error; users with only define continue without a prompt.
        if (parameters.Count > 0 && !controlModel.mdl_already_asked_for_parameters_flag)
        {
          if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_edit_parameters"))
          {
            // Progress 0 with the step text updates the label while the parameter form is open.
            _syncBackgroundWorker.ReportProgress(0, DataContext.Current.Translations.fenladex_control_enter_parameters);

            var pestart = DateTime.UtcNow;

            using (var editParametersForm = new EditParametersForm(owner, executionOptions))
            {
              editParametersForm.SetDataSource(owner, executionOptions, _modelCache.Settings, _workbook);

              // Closing the parameter form with anything but OK cancels the whole sync.
              if (editParametersForm.ShowDialog() != DialogResult.OK)
              {
                e.Cancel = true;
                return;
              }
            }

            // Elapsed time is truncated to whole milliseconds for the trace; for example, 1234.9
            // ms is logged as 1,234.
            var peused = (int)(DateTime.UtcNow - pestart).TotalMilliseconds;

            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Entering parameters took {0:N0} ms.", peused), "itgensdf086", null, null, peused);
          }
          else if (!Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_parameters"))
          {
            throw new DraritixLicenceException(
              owner,
              executionOptions,
              "itgenlic664",
              DataContext
                .Current
                .Translations
                .fenladex_lic664_user_message,
              DataContext
                .Current
                .Translations
                .fenladex_lic664_hint);
          }
        }

        // Runs the model's before-sync script, with the parameter list read above, before any
        // metadata refresh or data transfer.
        DoTrigger(owner, executionOptions, "fenladex_control_model_triggers", TriggerType.BeforeSync, DataContext.Current.Translations.fenladex_on_before_sync, null, null, parameters, _controlModel.mdl_on_before_sync);

        DraritixTrace.WriteLine(owner, executionOptions, "Refresh the fields of each block.", "itgensdf087");

        // Field metadata is refreshed only when the cache flags that a check is needed.
        if (_modelCache.NeedFieldsCheck)
        {
          _syncBackgroundWorker.ReportProgress(1, DataContext.Current.Translations.fenladex_control_refresh_metadata);

          var refreshMetadataStart = DateTime.UtcNow;

          var blocks = ModelRepository.GetBlocks(owner, executionOptions, _modelCache.Settings);

          if (blocks != null
              && blocks.Any())
          {
            // Lacking the block privilege is only traced; the refresh continues, so existing
            // models still sync.
            if (!Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_model_blocks"))
            {
              DraritixTrace.WriteLine(owner, executionOptions, "User has no privileges to work with blocks, but can synchronize existing models.", "itgensdf088");
            }

            // Inactive blocks are skipped and keep their current fields.
            var activeBlocks = blocks.Where(k => k.blk_active_flag);

            foreach (var b in activeBlocks)
            {
              // The first block that fails to refresh ends the whole sync: its error is wrapped
              // with the block title and message, reported, and any remaining blocks are left
              // unrefreshed.
              try
              {
                DraritixTrace.WriteLine(owner, executionOptions, "Refresh the fields of block " + b.blk_code + ".", "itgensdf089", null, b.blk_code);

                Utility.Current.RefreshFields(owner, executionOptions, _modelCache, b, true);
              }
              catch (Exception ex)
              {
                var vex = new ValidationException(
                  owner,
                  executionOptions,
                  "itgensdf031",
                  StringifyFormat.FormatSafe(
                    DataContext.Current.Translations.fenladex_cannot_refresh_fields_for_block,
                    GetBlockTitle(b),
                    ex.Message),
                  null,
                  null,
                  null,
                  ex);

                HandleGuiCallbackException(owner, executionOptions, vex);

                e.Cancel = true;
                return;
              }

              _modelCache.NeedFieldsCheck = false;
            }

            var refreshMetadataUsed = (DateTime.UtcNow - refreshMetadataStart).TotalMilliseconds;

            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Refreshing metadata took {0:N0} ms.", refreshMetadataUsed), "itgensdf090", null, null, refreshMetadataUsed);
          }
        }

        // Cleared before branching, so plain Upload or Download runs report progress without the
        // SyncAll offset.
        _switchedToDownload = false;

        switch (_currentSyncDirection)
        {
          case SyncDirections.Upload:
            SyncUpload(owner, executionOptions, e);
            break;
          case SyncDirections.Download:
            SyncDownload(owner, executionOptions, e);
            break;
          case SyncDirections.SyncAll:
            SyncUpload(owner, executionOptions, e);
            _switchedToDownload = true;
            // Clears any cancel set by the upload phase, so the final Cancelled state comes from
            // the download phase only.
            e.Cancel = false;
            _queryCompleted = false;
            SyncDownload(owner, executionOptions, e);
            break;
        }
      }
      catch (Exception ex)
      {
        // An unexpected error is reported here and turned into a cancel, so the dialog closes with
        // Cancel.
        e.Cancel = true;

        HandleGuiCallbackException(owner, executionOptions, ex);
      }
      finally
      {
        // Reads the parameters again instead of reusing the earlier list, and runs the after-sync
        // script even when the sync was cancelled or failed.
        DoTrigger(owner, executionOptions, "fenladex_control_model_triggers", TriggerType.AfterSync, DataContext.Current.Translations.fenladex_on_after_sync, null, null, ModelRepository.GetParameters(owner, executionOptions, _modelCache.Settings), _controlModel.mdl_on_after_sync);
      }
    }

    #region References to UI controls

    /// <summary>
    /// Its DialogResult is Cancel and it is the form's CancelButton, so Escape or a click closes
    /// the dialog with Cancel.
    /// </summary>
    private System.Windows.Forms.Button cancelButton;
    private ProgressBar progressBar;
    private AdvancedLabel progressLabel;
    /// <summary>
    /// Container created by InitializeComponent for designer-managed components.
    /// </summary>
    private IContainer components;

    #endregion

    #region Component Designer generated code

    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Draritix.Producer.Control.SyncToDatabaseForm));
      this.cancelButton = new System.Windows.Forms.Button();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.progressLabel = new Draritix.Producer.Windows.Forms.AdvancedLabel();
      this.SuspendLayout();
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // progressBar
      // 
      resources.ApplyResources(this.progressBar, "progressBar");
      this.progressBar.Name = "progressBar";
      // 
      // progressLabel
      // 
      resources.ApplyResources(this.progressLabel, "progressLabel");
      this.progressLabel.Name = "progressLabel";
      // 
      // SyncToDatabaseForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.progressLabel);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.cancelButton);
      this.Name = "SyncToDatabaseForm";
      this.ResumeLayout(false);
    }

    #endregion
  }
}
