using Microsoft.Office.Interop.Excel;
using Microsoft.WindowsAPICodePack.Taskbar;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Sql;
using Draritix.Producer.Windows;
using Draritix.Producer.Windows.Forms;

using System.Windows;
using PivotTable = Microsoft.Office.Interop.Excel.PivotTable;
using Application = Microsoft.Office.Interop.Excel.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using DataObject = System.Windows.Forms.DataObject;
using Task = System.Threading.Tasks.Task;

// ReSharper disable once CheckNamespace
namespace Draritix.Producer.Control;

/// <summary>
/// Provides a form which shows the synchronization with the database status.
/// </summary>
public partial class SyncToDatabaseForm
    : AdvancedForm
{
    /// <summary>
    /// Checks whether the value of a field filled through a column expression has changed
    /// and registers the change when needed.
    /// </summary>
    /// <param name="owner">Owner of the call.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="context">Current working context for Excel.</param>
    /// <param name="index">Index of the expression change.</param>
    /// <param name="expressionChanges">Expression changes to check.</param>
    /// <param name="blockRanges">Values and start points per block.</param>
    /// <param name="changeSet">Change set to register the update in.</param>
    /// <param name="changedFields">Changed fields.</param>
    /// <param name="pendingChanges">Pending changes.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void CheckExpressionFieldChange(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context, int index,
        ExpressionChange[] expressionChanges, Dictionary<string, KeyValuePair<object[,], Point3d>> blockRanges, ChangeSet changeSet,
        ConcurrentDictionary<long, iea_changed_fields_v> changedFields, ConcurrentDictionary<long, iea_pending_changes_v> pendingChanges)
    {
        // Index is passed on to RegisterUpdate twice, so it must point at this entry in
        // expressionChanges; a null entry is logged and skipped and does not abort the remaining
        // checks.
        var expressionChange = expressionChanges[index];

        if (expressionChange == null)
        {
            DraritixTrace.WriteLine(owner, executionOptions,
                StringifyFormat.FormatSafe("Expression change '{0}' is null.", index), "itgensdf166", null,
                null, null, null, LoggingLevel.Error, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null);

            return;
        }

        // The update is registered when the value read back from the sheet differs from OldValue,
        // or always for blocks that track all changes, even when the value is unchanged.
        if (Utility.Current.DetermineValueChanged(owner, executionOptions, expressionChange.OldValue,
                Utility.Current.GetValueFromRange(owner, executionOptions, _modelCache, _workbook, blockRanges, expressionChange.Block, expressionChange.Point),
                expressionChange.Field, out _, out var newValue)
            || Utility.Current.IsBlockRequiringTrackAllChanges(expressionChange.Block))
        {
            // newValue is only assigned by DetermineValueChanged; when that returns false and the
            // block forces tracking, whatever it left in newValue is passed on.
            Utility.Current.RegisterUpdate(owner, executionOptions, context, _workbook, changeSet, index, index, changedFields, pendingChanges, expressionChange, newValue);
        }
    }

    // The evaluations logged in the current minute (that minute, how many so far), at most a fixed number a minute; the
    // fields are declared in no file, written from GetFieldValue below.
    private int loggedEvaluationsMinute;
    private int loggedEvaluationsCount;
    private const int MaxLoggedEvaluationsPerMinute = 5;

    /// <summary>
    /// Determines the value to paste in Excel for a field.
    /// </summary>
    /// <param name="owner">Owner of the call.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="blocksByCodeDictionary">Blocks by code.</param>
    /// <param name="fields">Fields.</param>
    /// <param name="block">Block of the field.</param>
    /// <param name="blockDimensions">Dimensions per block.</param>
    /// <param name="resultTable">Result set retrieved.</param>
    /// <param name="value">Value retrieved.</param>
    /// <param name="field">Field.</param>
    /// <param name="column">Column.</param>
    /// <param name="row">Row.</param>
    /// <param name="sheet">Sheet.</param>
    /// <returns>Value to paste.</returns>
    private object GetFieldValue(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, iea_blocks_v> blocksByCodeDictionary,
        List<iea_fields_v> fields, iea_blocks_v block, Dictionary<string, Cube> blockDimensions, ResultSet resultTable, object value,
        iea_fields_v field, long column, long row, long sheet)
    {
        try
        {
            // Without column expressions the value is pasted as retrieved, apart from the Guid and
            // '=' handling below.
            var result = value;
            var resultString = value as string;

            if (field.fid_replace_column_expressions_flag)
            {
                result = Utility.Current.ReplaceColumnExpressions(owner, executionOptions, blocksByCodeDictionary, fields, block,
                    blockDimensions, resultTable, _modelCache, _workbook, value, field, column, row, sheet, ColumnExpressionMode.Formula, null);

                // Re-read the string form after evaluation so the later checks see the evaluated
                // text rather than the raw value.
                resultString = result as string;

                //
                // Limit the number of evaluations logged per minute.
                //
                var minute = DateTime.UtcNow.Minute;

                // The counter resets whenever the minute of the hour changes. With MaxLoggedEvaluationsPerMinute at 5,
                // evaluations 0 to 4 in one minute are logged and the rest are dropped until the
                // minute changes.
                if (minute != loggedEvaluationsMinute)
                {
                    loggedEvaluationsMinute = minute;
                    loggedEvaluationsCount = 0;
                }
                else
                {
                    loggedEvaluationsCount++;
                }

                // Only the verbose logging is throttled; the evaluation itself runs for every
                // call.
                if (loggedEvaluationsCount < MaxLoggedEvaluationsPerMinute)
                {
                    if (result != null)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            StringifyFormat.FormatSafe("Evaluation of '{0}' resulted in '{1}' (field '{2}').", value, result.ToString(), field?.fid_name), "itgensdf167", null,
                            field?.fid_name, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            StringifyFormat.FormatSafe("Evaluation of '{0}' resulted in null (field '{1}').", value, field?.fid_name), "itgensdf168", null,
                            null, null, null, LoggingLevel.Debug, null, null, null, null, null, null, null, null, null,
                            null, null, null, null, null);
                    }
                }

                // A "$C{" marker that is still present after evaluation means the expression could
                // not be resolved, so the field fails validation instead of pasting the marker
                // text.
                if (resultString != null && resultString.Contains("$C{"))
                {
                    var exception = new ValidationException(owner, executionOptions, "itgensdf044",
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_column_expression_enabled_not_working_check_block_par1, resultString, block.blk_code));

                    ValidationException.SetNaturalKey(owner, executionOptions, exception, field.fid_name, true);

                    throw exception;
                }
            }
            else if (resultString != null && resultString.Contains("$C{"))
            {
                var exception = new ValidationException(owner, executionOptions, "itgensdf039",
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_sdf039_documentation_par3, field.fid_name, block.blk_code, resultString),
                    StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_sdf039_user_message_par1, field.fid_name));

                ValidationException.SetNaturalKey(owner, executionOptions, exception, field.fid_name, true);

                throw exception;
            }

            if (result is Guid guid)
            {
                // The leading apostrophe makes Excel store the Guid as literal text.
                result = "'" + guid.ToString();
            }

            if (field.fid_expression_flag)
            {
                // Expression fields are pasted as formulas: "SUM(A1:A3)" becomes "=SUM(A1:A3)". A
                // value that already starts with "=" is kept, and a non-string result becomes null
                // here.
                if (!string.IsNullOrEmpty(resultString) && !resultString.StartsWith("="))
                {
                    result = "=" + resultString;
                }
                else
                {
                    result = resultString;
                }
            }
            else if (resultString != null && resultString.StartsWith("="))
            {
                // For plain fields, a leading apostrophe stops Excel from treating text that
                // starts with "=" as a formula.
                result = "'" + resultString;
            }

            return result;
        }
        catch (Exception exception)
        {
            // Block, field and cell coordinates are attached to the exception before rethrowing,
            // so the failing cell can be traced; AddOrKeepUntyped is called with false for each
            // key.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-get-field-value-block", block?.blk_code, false);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-get-field-value-field", field?.fid_name, false);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-get-field-value-column", column, false);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-get-field-value-row", row, false);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-sync-get-field-value-sheet", sheet, false);

            // A bare throw keeps the original stack trace.
            throw;
        }
    }

    #region Events

    /// <summary>
    /// Stop the process at the user request.
    /// </summary>
    /// <param name="sender">Sender of this event.</param>
    /// <param name="e">Description of the event.</param>
    // ReSharper disable once MemberCanBePrivate.Global
    private void AbortClicked(Object sender, EventArgs e)
    {
        try
        {
            // Cancellation is only requested here; the background work is expected to observe it
            // and stop.
            _syncBackgroundWorker.CancelAsync();

            DraritixTrace.WriteLine(owner, executionOptions,
                "The user requested the synchronization to end.", "itgencab018", null,
                null, null, null, LoggingLevel.Info, null, null, null, null, null, null, null, null, null,
                null, null, null, null, null);

            _queryProgressNotifierAbort.NotifyAbort();
        }
        catch (Exception exception)
        {
            //
            // Show the GUI exception in a synchronous way.
            // The Invoke is required to run on the GUI thread.
            //
            HandleGuiCallbackException(owner, executionOptions, exception);
        }
    }

    #endregion Events

    #region Handle exceptions

    // ReSharper disable once MemberCanBePrivate.Global
    private void HandleGuiCallbackException(GlobalState owner, ExecutionOptions executionOptions, Exception exception)
    {
        //
        // Guard because the GUI might vanish.
        //
        if (TaskbarManager.IsPlatformSupported && !IsDisposed && !Disposing && IsHandleCreated)
        {
            // The taskbar calls run on the GUI thread through Invoke, which blocks until they
            // finish. The guard above skips them when the form has no handle or is being disposed.
            this.Invoke(new MethodInvoker(() =>
            {
                TaskbarManager
                    .Instance
                    .SetProgressState(TaskbarProgressBarState.Error, Handle);

                TaskbarManager
                    .Instance
                    .SetProgressValue(100, 100, Handle);
            }));
        }


        // Set even when the taskbar could not be updated, so the failure state is recorded whether
        // or not the form is still shown.
        _queryCompleted = true;

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null,
            true,
            level: LoggingLevel.Failure);

    }

    #endregion Handle exceptions

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            // xy is disposed together with the form's own components.
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
