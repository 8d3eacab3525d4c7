/*
 * Activates the add-in after Excel starts. It waits a configurable delay, gets the utility, and
 * loads, registers or installs the XLAM that holds the user-defined functions. It then runs the
 * add-in startup with the ribbon tabs hidden. StartupCancellationToken is checked between phases,
 * and a cancelled start returns at that point without doing the later work. Before the XLAM is
 * added, WaitUntilApplicationReady polls IsApplicationReady, which reads Excel's Ready flag on the
 * host UI thread with a short timeout. Ribbon and indicator changes are posted to the host UI
 * thread instead of being run inline.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Inth.DataAccess.Client;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Exceptions;
using Draritix.Producer;
using Draritix.Producer.Control;
using Draritix.Producer.Data.Provider;
using Draritix.Producer.ExcelConnect;
using Draritix.Producer.Office;
using Microsoft.Office.Interop.Excel;
using _Application = Microsoft.Office.Interop.Excel._Application;
using Window = System.Windows.Window;

namespace Draritix.Producer.Control
{
  public partial class ActionsRibbon
  {
    /// <summary>
    /// Measures two durations from startAction: activation up to the XLAM handling, and the whole
    /// run including the add-in startup. Both include the initial delay.
    /// </summary>
    private async Task InitializeRibbon(GlobalState owner, ExecutionOptions executionOptions)
    {
      var startAction = DateTime.UtcNow;

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Execute InitializeRibbon.", "itgencrn005");

        // The default of 1000 ms applies when the setting supplies no value.
        var sleepDurationMs = EnvironmentSettings.GetValueOrDefault(owner, executionOptions, "itgenctl001", 1000);

        DraritixTrace.WriteLine(owner, executionOptions, $"Wait {sleepDurationMs:N0} ms to ensure Excel has been loaded and activated.", "itgencrn006");

        await Task.Delay(sleepDurationMs);

        DraritixTrace.WriteLine(owner, executionOptions, "Start activation of Draritix Control.", "itgencrn007");

        // The same cancellation check is repeated after each slow step, so a shutdown during
        // startup stops before the next phase touches Excel.
        if (StartupCancellationToken.IsCancellationRequested)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Cancel activation of Draritix Control at first phase.", "itgencrn008");

          return;
        }

        DraritixTrace.WriteLine(owner, executionOptions, "On load of actions ribbon get utility.", "itgencrn009");

        var utility = Utility.GetCurrent(owner, executionOptions);

        if (StartupCancellationToken.IsCancellationRequested)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Cancel activation of Draritix Control at second phase.", "itgencrn010");

          return;
        }

        // The indicator is posted, not awaited, so the activity shows while the XLAM work
        // continues on this path.
        OfficeUtility.PostOnHostUIThread(owner, executionOptions, delegate { ShowConnectionActivity(owner, executionOptions); }, "place the indicator of the activity on the connections");

        var desiredActiveXlamName = utility.GetDesiredActiveXlamName(owner, executionOptions);
        var desiredActiveXlamFilePath = utility.GetDesiredActiveXlamFilePath(owner, executionOptions);

        // The wait is bounded, so AddExcelUdfs still runs if Excel never reports ready within the
        // limit.
        await WaitUntilApplicationReady(owner, executionOptions);

        DraritixTrace.WriteLine(owner, executionOptions, "Add Excel UDFs at '" + desiredActiveXlamFilePath + "'.", "itgencrn011");

        var xlam = utility.AddExcelUdfs(owner, executionOptions, desiredActiveXlamName, desiredActiveXlamFilePath);

        if (StartupCancellationToken.IsCancellationRequested)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Cancel activation of Draritix Control at third phase.", "itgencrn012");

          return;
        }

        // There are three outcomes. An installed and open XLAM only gets its callback registered.
        // An installed but closed XLAM is installed again, with a prompt only when Excel is
        // visible. A missing or uninstalled XLAM is always installed with a prompt.
        if (xlam != null && xlam.Installed)
        {
          if (xlam != null && xlam.IsOpen)
          {
            DraritixTrace.WriteLine(owner, executionOptions, "On startup create management object for hub with user-defined functions.", "itgencrn013");

            Utility.Current.RegisterCallback(owner, executionOptions, true, true);
          }
          else
          {
            // An invisible Excel has no user to answer a prompt, so installation proceeds without
            // asking.
            if (!Globals.ThisAddIn.Application.Visible)
            {
              DraritixTrace.WriteLine(owner, executionOptions, "Install XLAM file without asking for permission since running in headless mode (name: " + desiredActiveXlamName + ").", "itgencrn014");

              utility.FirstTimeInstallExcelUdfs(owner, executionOptions, false, desiredActiveXlamName, desiredActiveXlamFilePath);
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, "Install XLAM file after asking for permission (name: " + desiredActiveXlamName + ").", "itgencrn015");

              utility.FirstTimeInstallExcelUdfs(owner, executionOptions, true, desiredActiveXlamName, desiredActiveXlamFilePath);
            }
          }
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Install XLAM (name: " + desiredActiveXlamName + ").", "itgencrn016");

          utility.FirstTimeInstallExcelUdfs(owner, executionOptions, true, desiredActiveXlamName, desiredActiveXlamFilePath);
        }

        var activationDuration = DateTime.UtcNow - startAction;
        var activationDurationMs = (int)activationDuration.TotalMilliseconds;
        DraritixTrace.WriteLine(owner, executionOptions, $"Activation of ribbon took {activationDurationMs:N0} ms.", "itgencrn017", null, null, activationDurationMs);
      }
      catch (Exception ie) when (ComBasicUtility.IsBusyRejection(owner, executionOptions, ie) && !StartupCancellationToken.IsCancellationRequested)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Excel remained too busy to install the XLAM with the user defined functions. The installation is left to the next start of Excel.", "itgencrn063", loggingLevel: LoggingLevel.Warning);

        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ie, false, null, false, null, LoggingLevel.Warning);
      }
      catch (Exception ex)
      {
        // Failures raised while startup is being cancelled are dropped without reporting.
        if (!StartupCancellationToken.IsCancellationRequested)
        {
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true, null, LoggingLevel.Failure);
        }
      }

      // This check runs after both catches, so a cancellation during the XLAM phase also skips the
      // add-in startup.
      if (StartupCancellationToken.IsCancellationRequested)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Cancel activation of Draritix Control at fourth phase.", "itgencrn018");

        return;
      }

      // The tabs are hidden while StartupAddIn runs. The finally block re-shows them even if it
      // throws, and the exception then leaves this task.
      OfficeUtility.PostOnHostUIThread(owner, executionOptions, delegate
      {
        OfficeUtility.SetRibbonTabVisibility(owner, executionOptions, actionsTab, false);
        OfficeUtility.SetRibbonTabVisibility(owner, executionOptions, developerTab, false);
      }, "hide the tabs during the start-up of the add-in");

      try
      {
        ThisAddIn.StartupAddIn(owner, executionOptions);
      }
      finally
      {
        OfficeUtility.PostOnHostUIThread(owner, executionOptions, delegate
        {
          OfficeUtility.SetRibbonTabVisibility(owner, executionOptions, actionsTab, true);
          OfficeUtility.SetRibbonTabVisibility(owner, executionOptions, developerTab, true);
        }, "show the tabs after the start-up of the add-in");
      }

      var runDuration = DateTime.UtcNow - startAction;
      var runDurationMs = (int)runDuration.TotalMilliseconds;
      DraritixTrace.WriteLine(owner, executionOptions, $"InitializeRibbon took {runDurationMs:N0} ms.", "itgencrn019", null, null, runDurationMs);
    }

    /// <summary>
    /// Each readiness check may block for up to 250 ms, and each failed check is followed by a 100
    /// ms sleep. The elapsed-time test runs only after a failed check, so the total can pass 10000
    /// ms by up to one check. For example, if Excel is ready on the third check, sleepsExecuted is
    /// 2. The trace is written whether the loop ended on readiness or on the time limit.
    /// </summary>
    private static async Task WaitUntilApplicationReady(GlobalState owner, ExecutionOptions executionOptions)
    {
      const int readyCheckTimeoutMs = 250;
      const int sleepDurationMs = 100;
      const int maximumApplicationReadyCheckTimeMs = 10000;

      var startWaitUtc = DateTime.UtcNow;
      int sleepsExecuted = 0;

      while (!IsApplicationReady(owner, executionOptions, readyCheckTimeoutMs))
      {
        var waitDuration = DateTime.UtcNow - startWaitUtc;

        if (waitDuration.TotalMilliseconds >= maximumApplicationReadyCheckTimeMs)
        {
          break;
        }

        await Task.Delay(sleepDurationMs);
        sleepsExecuted++;
      }

      var totalWaitDuration = DateTime.UtcNow - startWaitUtc;
      var startWaitMs = (int)totalWaitDuration.TotalMilliseconds;

      DraritixTrace.WriteLine(owner, executionOptions,
        $"Office application was ready after {sleepsExecuted:N0} sleeps of each {sleepDurationMs:N0} ms. Total delay was {startWaitMs:N0} ms of at most {maximumApplicationReadyCheckTimeMs:N0} ms.",
        "itgencrn020", null, null, startWaitMs, sleepsExecuted);
    }

    /// <summary>
    /// Returns Excel's Ready flag read on the host UI thread within timeoutMs. A busy rejection
    /// counts as not ready, so polling continues. Other exceptions reach InitializeRibbon's
    /// handlers.
    /// </summary>
    private static bool IsApplicationReady(GlobalState owner, ExecutionOptions executionOptions, int timeoutMs)
    {
      try
      {
        return OfficeUtility.InvokeOnHostUIThread(owner, executionOptions,
            delegate { return Globals.ThisAddIn.Application.Ready; }, "establish whether Excel is ready", timeoutMs);
      }
      catch (Exception ie) when (ComBasicUtility.IsBusyRejection(owner, executionOptions, ie))
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          "Excel refused to answer whether it is ready since it is busy, which answers the question: " + ie.Message,
          "itgencrn064");

        return false;
      }
    }
  }
}
