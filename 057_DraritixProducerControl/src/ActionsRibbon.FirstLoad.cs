/*
 * Sets up the Excel ribbon at start-up and keeps it in step with connection status changes.
 * LoadFirstTime waits for the application, subscribes ConnectionManager_StatusChange to the
 * connection manager, hooks Excel events on the host UI thread and optionally logs on, and its
 * finally block configures the ribbon from the active workbook on the UI thread. The status
 * handler reacts to log on, disconnect, language and partition events by posting UI-thread work
 * that reloads workbook settings, partitions and ribbon state, and by running model triggers for
 * each open workbook. Both methods hand exceptions to ApplicationErrorHelper instead of rethrowing
 * them.
 */
using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    ///   Integration between an Draritix product and Excel.
    /// </summary>
    public partial class ActionsRibbon
        : Microsoft.Office.Tools.Ribbon.RibbonBase
        , IActionRibbon
    {
      /// <summary>
      /// Loads the ribbon the first time, once the application is ready.
      /// </summary>
      /// <param name="owner">The owner.</param>
      /// <param name="executionOptions">The execution options.</param>
      async Task LoadFirstTime(GlobalState owner, ExecutionOptions executionOptions)
      {
        // The outer try also covers the finally block below, so a failure while configuring the
        // ribbon is handled like any other start-up failure.
        try
        {
          // The inner try/finally makes ribbon configuration run even when waiting, subscribing,
          // event hookup or auto log on throws.
          try
          {
            // Nothing below runs until this wait completes; if it throws, only the finally block
            // and the outer handler run.
            await WaitUntilApplicationReady(owner, executionOptions);

            ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions).StatusChange += ConnectionManager_StatusChange;

            // Excel event hookup runs through the host UI thread helper, which is given a
            // description of the operation and the value 30000.
            OfficeUtility.InvokeOnHostUIThread(
              owner,
              executionOptions,
              HookupEvents,
            "hook into the events of Excel",
            30000);

            // Auto log on happens only when the user setting is on; otherwise the ribbon is
            // configured without a connection attempt.
            if (UserSettings.GetAutoLogOn(owner, executionOptions))
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Auto log on user.",
                "itgencrn021");

              // The result of CheckConnection only picks which trace line is written; a failed
              // connection is not raised as an error here.
              if (Utility.Current.CheckConnection(owner, executionOptions))
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Connection established.",
                  "itgencrn022");
              }
              else
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
"Connection not established.",
                  "itgencrn023");
              }
            }
          }
          finally
          {
            // Runs whether or not start-up succeeded, so the ribbon is configured even when not
            // logged on.
            OfficeUtility.InvokeOnHostUIThread(
              owner,
              executionOptions,
              ()
                =>
              {
                // The workbook captured here is checked because it may have been closed while
                // start-up was waiting.
                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                if (!Utility.Current.IsWorkbookStillOpen(owner, executionOptions, workbook))
                {
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The workbook active at start-up is no longer open. Load the ribbon without a workbook.",
                    "itgencrn062",
                    traceLevel: LoggingLevel.Warning);

                  // From here on, settings, partitions and ribbon configuration are loaded as if
                  // no workbook were active.
                  workbook = null;
                }

                // Order matters: workbook settings first, then partitions into
                // partitionRibbonMenu, then ConfigureRibbon, all with the same workbook reference.
                LoadWorkbookSettings(owner, executionOptions, workbook);
                OfficeUtility.LoadPartitions(owner, executionOptions, this, partitionRibbonMenu);
                ConfigureRibbon(owner, executionOptions, workbook);
              },
              "configure the ribbon at start-up",
              30000);
          }
        }
        catch (Exception wue)
        {
          // Start-up errors end here with a null third argument and are not rethrown, so the
          // returned task does not carry them.
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, wue);
        }
      }
    
      /// <summary>
      /// Handles the StatusChange event of the ConnectionManager control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="StatusChangeEventArgs"/> instance containing the event data.</param>
      bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
      {
        // Each branch handles one event type; any exception from a branch falls through to the
        // catch, which adds event details.
        try
        {
          if (e.EventType == EventType.LogOnSucceeded)
          {
            DraritixTrace.WriteLine(
              e.Owner,
              e.ExecutionOptions,
              $"Ribbon of Draritix Control received event type '{e.EventType}'.",
              "itgencrn025");

            // Saved partitions are loaded synchronously before the UI work is posted, so the
            // posted LoadPartitions call comes after them.
            Utility.Current.LoadSavedSelectedPartitions(e.Owner, e.ExecutionOptions);

            // Unlike start-up, this uses PostOnHostUIThread with no timeout argument.
            OfficeUtility.PostOnHostUIThread(
              e.Owner,
              e.ExecutionOptions,
              ()
                =>
              {
                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                LoadWorkbookSettings(e.Owner, e.ExecutionOptions, workbook);
                OfficeUtility.LoadPartitions(e.Owner, e.ExecutionOptions, this, partitionRibbonMenu);
                ConfigureRibbon(e.Owner, e.ExecutionOptions, workbook);

                OfficeUtility.SetRibbonButtonImage(e.Owner, e.ExecutionOptions, queryToolButton, WindowsUIHelper.GetQueryToolVariantLogoMedium(owner, executionOptions));
                OfficeUtility.SetRibbonButtonImage(e.Owner, e.ExecutionOptions, studioButton, WindowsUIHelper.GetStudioVariantLogoMedium(owner, executionOptions));
              },
              "configure the ribbon after log on");

            //   In case the user logged onto a different organization, identifier space, identification.
            foreach (Microsoft.Office.Interop.Excel.Workbook excelWorkbook in Globals.ThisAddIn.Application.Workbooks)
            {
              // Workbooks without a model cache get no trigger at all in this branch.
              ModelCache modelCache = Utility.Current.GetModelCache(e.Owner, e.ExecutionOptions, excelWorkbook);

              if (modelCache != null)
              {
                // Pending start-up triggers are run instead of the after-connect trigger, so a
                // workbook gets one or the other, never both, per log on.
                if (modelCache.NeedsToRunStartupTriggers)
                {
                  Utility.Current.RunModelStartupTriggersWhenNecessary(e.Owner, e.ExecutionOptions, modelCache);
                }
                else
                {
                  // The after-connect trigger gets parameters from the cache settings and the
                  // model's mdl_on_after_connect_database value.
                  Utility.Current.RunTrigger(
                    e.Owner,
                    e.ExecutionOptions,
                    "fenladex_control_model_triggers",
                    TriggerType.AfterConnectDatabase,
                    DataContext.Current.Translations.fenladex_on_after_connect_database,
                    null,
                    null,
                    ModelRepository.GetParameters(owner, executionOptions, modelCache?.Settings),
                    modelCache?.Model?.mdl_on_after_connect_database);
                }
              }
            }

            // Recalculation is posted as its own UI step after the trigger loop, and only for the
            // active workbook.
            OfficeUtility.PostOnHostUIThread(
              e.Owner,
              e.ExecutionOptions,
              ()
                =>
              {
                Utility.Current.RecalculateAllFormulas(e.Owner, e.ExecutionOptions, Globals.ThisAddIn.Application.ActiveWorkbook, false);
              },
              "recalculate all formulas after log on");
          }
          else if (e.EventType == EventType.Disconnected)
          {
            // On disconnect, formulas are recalculated before ConfigureRibbon, whereas after log
            // on recalculation is posted separately.
            DraritixTrace.WriteLine(
              e.Owner,
              e.ExecutionOptions,
              $"Ribbon of Draritix Control received event type '{e.EventType}'.",
              "itgencrn026");

            OfficeUtility.PostOnHostUIThread(
              e.Owner,
              e.ExecutionOptions,
              ()
                =>
              {
                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                LoadWorkbookSettings(e.Owner, e.ExecutionOptions, workbook);
                OfficeUtility.LoadPartitions(e.Owner, e.ExecutionOptions, this, partitionRibbonMenu);

                // The workbook may be null if none is active; it is passed through unchanged.
                Utility.Current.RecalculateAllFormulas(e.Owner, e.ExecutionOptions, workbook, false);
                ConfigureRibbon(e.Owner, e.ExecutionOptions, workbook);
              },
              "configure the ribbon after closing the database");
          }
          else if (e.EventType == EventType.LanguageChanged)
          {
            // The natural key of the event context, if any, is included in the trace.
            DraritixTrace.WriteLine(
              e.Owner,
              e.ExecutionOptions,
              $"Ribbon of Draritix Control received event type '{e.EventType}'.",
              "itgencrn066",
              naturalKey: e.EventContext?.NaturalKey);

            // Here ConfigureRibbon runs first, before settings and partitions are reloaded.
            OfficeUtility.PostOnHostUIThread(
              e.Owner,
              e.ExecutionOptions,
              ()
                =>
              {
                Microsoft.Office.Interop.Excel.Workbook workbook = Globals.ThisAddIn.Application.ActiveWorkbook;

                ConfigureRibbon(e.Owner, e.ExecutionOptions, workbook);
                LoadWorkbookSettings(e.Owner, e.ExecutionOptions, workbook);
                OfficeUtility.LoadPartitions(e.Owner, e.ExecutionOptions, this, partitionRibbonMenu);
              },
              "configure the ribbon after language change");
          }
          else if (e.EventType == EventType.PartitionsChanged)
          {
            DraritixTrace.WriteLine(
              e.Owner,
              e.ExecutionOptions,
              $"Ribbon of Draritix Control received event type '{e.EventType}'.",
              "itgencrn027",
              naturalKey: e.EventContext?.NaturalKey);

            // Unlike the log-on branch, every open workbook gets the after-partition-change
            // trigger, even with a null model cache; the null-conditional operators then pass null
            // settings and a null model value.
            foreach (Microsoft.Office.Interop.Excel.Workbook excelWorkbook in Globals.ThisAddIn.Application.Workbooks)
            {
              ModelCache modelCache = Utility.Current.GetModelCache(e.Owner, e.ExecutionOptions, excelWorkbook);

              Utility.Current.RunTrigger(
                e.Owner,
                e.ExecutionOptions,
                "fenladex_control_model_triggers",
                TriggerType.AfterPartitionChange,
                DataContext.Current.Translations.fenladex_on_after_partition_change,
                null,
                null,
                ModelRepository.GetParameters(owner, executionOptions, modelCache?.Settings),
                modelCache?.Model?.mdl_on_after_partition_change);
            }
          }
          else
          {
            // Unrecognised event types are only traced; no ribbon or workbook work is done.
            DraritixTrace.WriteLine(
              e.Owner,
              e.ExecutionOptions,
              $"Ribbon of Draritix Control received unknown event type '{e.EventType}'. Ignore.",
              "itgencrn028");
          }
        }
        catch (Exception ex)
        {
          // When an event type is known, its id, code and category are attached to the exception
          // data under three keys before the error is handled.
          if (e.EventType != null)
          {
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-status-change-event-id", (int)e.EventType);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-status-change-event-code", e.EventType.EventCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-status-change-event-category", e.EventType);
          }

          // Errors are reported with the event's own owner and execution options and are not
          // rethrown.
          ApplicationErrorHelper.HandleUnexpectedException(e.Owner, e.ExecutionOptions, null, ex);
        }

        // The handler returns true whether the event was handled, ignored or failed.
        return true;
      }
  }
} // namespace
