/*
 * Bridges add-in code to the Office host's UI thread and manages the Office ribbon built from the
 * Office Tools ribbon types. RegisterHostUIThread stores the dispatcher of an STA thread in a
 * shared static field. PostOnHostUIThread and both InvokeOnHostUIThread overloads read that field
 * and then run work inline, skip it, or queue it with or without waiting. The ribbon setters
 * change one property each and turn NullReferenceException, COMException or InvalidCastException
 * into reported errors instead of letting them escape. LoadPartitions builds the partition chooser
 * menu from cached partition infos, and every entry routes its click to RibbonPartitionClick,
 * which applies a new selection, resets the cache and rebuilds the menu.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Win32;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Draritix.Producer.Data;
using System.Drawing;
using System.Text;
using System.Runtime.ExceptionServices;

namespace Draritix.Producer.Office
{
  /// <summary>
  /// Utility functions for Microsoft Office products like Outlook.
  /// </summary>
  public static class OfficeUtility
  {
    /// <summary>
    /// Dispatcher of the thread registered as the host's UI thread; it stays null until
    /// RegisterHostUIThread succeeds. Every reader first copies it into a local, so its null,
    /// same-thread and shutdown checks all see one snapshot even if another thread registers
    /// meanwhile. Being volatile, each read fetches the latest value written by any thread.
    /// </summary>
    private static volatile Dispatcher officeUIThreadDispatcher;

    // Default wait time for handing an action to the host's UI thread.
    private const int HOST_UI_THREAD_DEFAULT_TIMEOUT_MS = 30000;

    // Short enough to keep the UI responsive, long enough for a responsive host to pick up the request.
    public const int HOST_UI_THREAD_QUICK_TIMEOUT_MS = 2000;

    // Maximum number of entries in a flat partition menu.
    private const int MAX_MENU_ENTRIES = 500;

    // Maximum number of partitions displayed in one (sub)menu.
    private const int RIBBON_CLICK_MAX_TO_DISPLAY = 50;

    /// <summary>
    /// Tag of the button that selects every partition of a provider. RibbonPartitionClick compares
    /// the tag with this exact string to tell the button apart from checkboxes tagged with a
    /// Partition object.
    /// </summary>
    public const string ALL_CHECKBOX_TAG = "ALL";
    /// <summary>
    /// Tag of the button that applies the provider's default partitions. RibbonPartitionClick falls
    /// back to the first partition when no defaults exist and the provider requires a selection.
    /// </summary>
    public const string DEFAULT_CHECKBOX_TAG = "DEFAULT";
    /// <summary>
    /// Tag of the 'add all' checkbox at the top of a group submenu. A click merges the
    /// Partition-tagged entries of the same parent menu into the current selection.
    /// </summary>
    public const string ADD_ALL_CHECKBOX_TAG = "ADDALL";

    /// <summary>
    /// Register the UI thread as the thread of the host application and ensures execution of 'tasks'.
    /// </summary>
    /// <remarks>
    /// Will be called from UI events and should execute quickly unless you want the UI to be unresponsive.
    /// </remarks>
    public static void RegisterHostUIThread(
      GlobalState? owner,
      ExecutionOptions? executionOptions)
    {
      // Only an STA thread can own the Office user interface, so the apartment is checked before
      // anything is stored.
      var apartmentState = Thread.CurrentThread.GetApartmentState();

      if (apartmentState != ApartmentState.STA)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Thread {Thread.CurrentThread.ManagedThreadId:N0} runs in apartment {apartmentState} and can therefore not own the user interface of an Office application. Ignore the registration.", "itgenouy016", loggingLevel: LoggingLevel.Warning);

        // A rejected thread leaves the field untouched, so any earlier registration stays in
        // force.
        return;
      }

      // Snapshot of the shared field, used for every check below.
      var existing = officeUIThreadDispatcher;

      // Registration yields only to a different thread whose dispatcher is still running. A second
      // call from the same thread stores the dispatcher again, and a dispatcher that has already
      // started shutting down is replaced by this one.
      if (existing != null && existing.Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId && !existing.HasShutdownStarted)
      {
        // Another live dispatcher already owns the thread's UI: do not take it over, since the
        // original owner would then silently receive all UI work of the others.
        DraritixTrace.WriteLine(owner, executionOptions, $"Thread {existing.Thread.ManagedThreadId:N0} is already registered as the thread owning the user interface of the Office application, so the registration of thread {Thread.CurrentThread.ManagedThreadId:N0} is ignored.", "itgenouy017", loggingLevel: LoggingLevel.Warning);
        return;
      }

      // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread and creates one
      // if the thread has none yet, so this binds the field to this STA thread.
      officeUIThreadDispatcher = Dispatcher.CurrentDispatcher;

      DraritixTrace.WriteLine(owner, executionOptions, $"Registered thread {Thread.CurrentThread.ManagedThreadId:N0} ('{Thread.CurrentThread.Name}') as the thread owning the user interface of the Office application.", "itgenouy010");
    }

    /// <summary>
    /// Post work to the host application UI thread and continue without waiting for it.
    /// </summary>
    /// <remarks>
    /// Use this for application lifecycle events with runs on the UI thread of an Application
    /// and do need to call COM and Microsoft Office functions:
    /// 
    /// Do not delay the continuation of the Application logic for the handover.
    /// Especially Application.Startup would run too late: the Outlook user interface ignores the
    /// custom ribbon until it ran.
    /// </remarks>
    public static void PostOnHostUIThread(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      Action action,
      string contextExplanation)
    {
      // A null action is thrown back at once, before any thread decision, rather than being queued
      // and failing later on the UI thread.
      if (action is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenouy015",
          "Please specify the action to hand to the thread of the Office application.");
      }

      // Four outcomes follow from this snapshot. The action runs here when no thread is
      // registered, runs here when this already is the UI thread, is skipped when that dispatcher
      // is shutting down, and is otherwise queued without waiting.
      var dispatcher = officeUIThreadDispatcher;

      if (dispatcher is null)
      {
        // No UI thread registered: do not leave the work undone.
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application is unknown, so '{contextExplanation}' is executed on thread {Thread.CurrentThread.ManagedThreadId:N0} instead.", "itgenouy011", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);

        // Errors are reported through InvokeHandlingErrors and not thrown to the caller, the same
        // handling the queued path gets on the UI thread.
        InvokeHandlingErrors(owner, executionOptions, action, contextExplanation);
      }
      else if (dispatcher.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
      {
        // Already on the UI thread, so the action runs inline instead of queuing behind the event
        // currently being handled.
        InvokeHandlingErrors(owner, executionOptions, action, contextExplanation);
      }
      else if (dispatcher.HasShutdownStarted)
      {
        // The dispatcher was shut down after the event was dispatched and got its registration.
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application is shutting down, so '{contextExplanation}' is skipped.", "itgenouy023", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);
      }
      else
      {
        // Logged before queuing, so the trace records the handover even when the UI thread never
        // gets to run it.
        DraritixTrace.WriteLine(owner, executionOptions, $"Hand '{contextExplanation}' to thread {dispatcher.Thread.ManagedThreadId:N0} owning the user interface of the Office application without waiting for it.", "itgenouy019", contextExplanation: contextExplanation);

        // Wait not at all, otherwise the UI can get blocked while the host directly waits for this
        // answer: especially during Application.Startup where the user interface should be responsive
        // while initializing.
        dispatcher.InvokeAsync(
          () =>
            InvokeHandlingErrors(owner, executionOptions, action, contextExplanation));
      }
    }

    /// <summary>
    /// Runs the action without letting any exception escape. A failure gets the context text
    /// attached to its Data under a fixed key and is passed to ApplicationErrorHelper with false as
    /// the last argument. PostOnHostUIThread uses it inline and inside queued work, and
    /// InvokeOnHostUIThread uses it for work whose caller has stopped waiting.
    /// </summary>
    private static void InvokeHandlingErrors(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      Action action,
      string contextExplanation)
    {
      try
      {
        action();
      }
      catch (Exception ex)
      {
        // Attaching the context before reporting lets the error report show which handed-over work
        // failed.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-office-host-ui-thread-context", contextExplanation);

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex,
          false);
      }
    }

    /// <summary>
    /// Invoke an action on the thread of the host application and wait for it to finish.
    /// </summary>
    /// <remarks>
    /// Hands its work over to the UI thread of the host application and returns when it is finished:
    /// use it from user triggered events or jobs (<c>Job&lt;T&gt;</c>) where the UI is already owned
    /// by the host. Do not hand application lifecycle events (<c>Application.Startup</c>,
    /// <c>Application.Quit</c>) to the host' UI thread from there: it can get stuck waiting for that
    /// specific event to complete; use <c>PostOnHostUIThread</c> instead.
    /// </remarks>
    public static void InvokeOnHostUIThread(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      Action action,
      string contextExplanation,
      int timeoutMs = OfficeUtility.HOST_UI_THREAD_DEFAULT_TIMEOUT_MS)
    {
      // Same null check as in PostOnHostUIThread, with its own message.
      if (action is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenouy015",
          "Please specify the action to execute on the thread of the Office application.");
      }

      // Branches in the same order as PostOnHostUIThread. Here, however, the action runs unguarded
      // on this thread, so its exceptions reach the caller directly, and the queued case waits for
      // the outcome.
      var dispatcher = officeUIThreadDispatcher;

      if (dispatcher is null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application is unknown, so '{contextExplanation}' is executed on thread {Thread.CurrentThread.ManagedThreadId:N0} instead.", "itgenouy024", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);

        // No thread is registered, so the action runs on the calling thread and any exception
        // propagates to the caller.
        action();
      }
      else if (dispatcher.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
      {
        // The call came from the UI thread itself. Queuing and then waiting would block the only
        // thread able to pick the work up, so the action runs directly.
        action();
      }
      else if (dispatcher.HasShutdownStarted)
      {
        // The dispatcher was shut down after the event was dispatched and got its registration.
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application is shutting down, so '{contextExplanation}' is skipped.", "itgenouy025", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);
      }
      else
      {
        // States of the handover, stored in handOverState and changed only through
        // Interlocked.CompareExchange. The state is Queued until one side claims it, Invoked once
        // the UI thread starts the action, and Abandoned once the caller has given up waiting.
        const int Handover_Queued = 0;
        const int Handover_Invoked = 1;
        const int Handover_Abandoned = 2;

        // Only one disposition wins the handover: either the UI thread actually starts the action or
        // it gives up on it, but not both. Otherwise a timeout while it is still dispatching could
        // both execute the action here and abort its picked up operation, which is a gamble at best
        // for the result and potentially dangerous halfway an Outlook COM operation.
        var handOverState = Handover_Queued;

        // Captured on the UI thread so the caller can rethrow it with its original stack trace. It
        // is set inside the queued delegate and read only after the operation has completed.
        ExceptionDispatchInfo? exceptionRaised = null;

        var operation = dispatcher.InvokeAsync(
          () =>
          {
            // Claims the action. From Queued the state becomes Invoked and the captured run below
            // follows; only a previous Abandoned value leads into this branch, and that value
            // stays in place.
            if (Interlocked.CompareExchange(ref handOverState, Handover_Invoked, Handover_Queued) == Handover_Abandoned)
            {
              // The caller stopped waiting for this queued action: run it here and handle its errors here.
              InvokeHandlingErrors(owner, executionOptions, action, contextExplanation);
              return;
            }

            try
            {
              // Exceptions are captured rather than thrown, so they do not surface in the UI
              // thread's message loop and reach the waiting caller instead.
              action();
            }
            catch (Exception ex)
            {
              exceptionRaised = ExceptionDispatchInfo.Capture(ex);
            }
          });

        // True when the operation completed within timeoutMs, false when the time ran out first.
        bool holdsNoFiniteTimeout;

        try
        {
          // Task.Wait(int) returns false on timeout and throws when the task ends faulted or
          // canceled. The filter below catches only the case where the operation status is
          // Aborted; any other exception propagates.
          holdsNoFiniteTimeout = operation.Task.Wait(timeoutMs);
        }
        catch (Exception ex) when (operation.Status == DispatcherOperationStatus.Aborted)
        {
          // The thread is shutting down: the pending message loop abandoned the action.
          DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application abandoned '{contextExplanation}' ({ex.GetType().Name}), most likely since the application is shutting down. It is skipped.", "itgenouy026", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);

          // An aborted operation never ran, so there is no result to wait for and no exception to
          // rethrow.
          return;
        }

        if (!holdsNoFiniteTimeout)
        {
          // The caller's own compare-and-swap succeeds only while the state is still Queued, so at
          // most one of the two sides wins. For example, if the UI thread started the action a
          // moment earlier, the state reads Invoked, this swap fails, and the else branch waits
          // instead.
          if (Interlocked.CompareExchange(ref handOverState, Handover_Abandoned, Handover_Queued) == Handover_Queued)
          {
            // The thread did not pick up the action quickly enough, for instance while it is shutting
            // down, while the host waits for this answer: keep the own thread responding. The queued
            // action then stays in the host' message loop and runs whenever and wherever the host
            // wants - likely not at all after a shutdown.
            DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application did not pick up '{contextExplanation}' within {timeoutMs:N0} ms. It stays queued on that thread and thread {Thread.CurrentThread.ManagedThreadId:N0} continues without it.", "itgenouy027", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation, timeoutMs: timeoutMs);

            // Returning here means the caller never learns the action's outcome. If the action
            // runs later, its errors go through InvokeHandlingErrors on the UI thread.
            return;
          }
          else
          {
            // The UI thread won the race: the action is running there right now. Aborting it would
            // throw an OperationCanceledException on this thread and make the caller conclude that
            // its work failed and run it again on its own thread, again for as long a runtime as
            // needed, while the UI thread keeps running its copy.
            DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application started '{contextExplanation}' but did not complete it within {timeoutMs:N0} ms. Keep waiting, since executing it a second time is not an option.", "itgenouy028", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation, timeoutMs: timeoutMs);

            // Unbounded wait: the action has started on the UI thread, so this returns only once
            // it finishes there.
            operation.Task.Wait();
          }
        }

        // An exception thrown by the action must not be swallowed: rethrow it on this thread.
        exceptionRaised?.Throw();
      }
    }

    /// <summary>
    /// Invoke a function on the thread of the host application and return its result.
    /// </summary>
    /// <remarks>
    /// Hands its work over to the UI thread of the host application and returns its result when it is
    /// finished: use it from user triggered events or jobs (<c>Job&lt;T&gt;</c>) where the UI is
    /// already owned by the host. Do not hand application lifecycle events (<c>Application.Startup</c>,
    /// <c>Application.Quit</c>) to the host' UI thread from there: it can get stuck waiting for that
    /// specific event to complete.
    /// </remarks>
    public static T InvokeOnHostUIThread<T>(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      Func<T> action,
      string contextExplanation,
      int timeoutMs = OfficeUtility.HOST_UI_THREAD_DEFAULT_TIMEOUT_MS)
    {
      // Null function rejected as in the other overloads.
      if (action is null)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenouy015",
          "Please specify the function to execute on the thread of the Office application.");
      }

      // Unlike the void overload, this one always ends with a value or an exception for the
      // caller. Every branch that cannot get a result from the UI thread runs the function on the
      // calling thread instead.
      var dispatcher = officeUIThreadDispatcher;

      if (dispatcher is null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application is unknown, so '{contextExplanation}' is executed on thread {Thread.CurrentThread.ManagedThreadId:N0} instead.", "itgenouy011", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);

        // Exceptions from this direct call propagate unchanged to the caller.
        return action();
      }

      if (dispatcher.Thread.ManagedThreadId == Thread.CurrentThread.ManagedThreadId)
      {
        return action();
      }

      // The void overload skips the work when the dispatcher is shutting down; this overload
      // computes the result on the calling thread instead.
      if (dispatcher.HasShutdownStarted)
      {
        // The dispatcher was shut down after the event was dispatched and got its registration.
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application is shutting down, so '{contextExplanation}' is executed on thread {Thread.CurrentThread.ManagedThreadId:N0} instead.", "itgenouy012", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);

        return action();
      }

      // Written by the queued delegate. It keeps its default when the function throws, and in that
      // case the captured exception is rethrown below before result is returned.
      T? result = default;
      ExceptionDispatchInfo? exceptionRaised = null;

      // There is no handover state here. Whether the UI thread has started is decided by
      // DispatcherOperation.Abort, which succeeds only while the operation is still pending.
      var operation = dispatcher.InvokeAsync(
        () =>
        {
          try
          {
            result = action();
          }
          catch (Exception ex)
          {
            exceptionRaised = ExceptionDispatchInfo.Capture(ex);
          }
        });

      bool holdsNoFiniteTimeout;

      try
      {
        // Same wait and abort filter as in the void overload. Here, however, the filtered case
        // runs the function on this thread instead of skipping it.
        holdsNoFiniteTimeout = operation.Task.Wait(timeoutMs);
      }
      catch (Exception ex) when (operation.Status == DispatcherOperationStatus.Aborted)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application abandoned '{contextExplanation}' ({ex.GetType().Name}), most likely since the application is shutting down. Execute it on thread {Thread.CurrentThread.ManagedThreadId:N0} instead.", "itgenouy018", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation);

        // During an application shutdown, this thread likely is the very same which the host will
        // not pick up the request from: executing it here as the last resort prevents hanging on
        // forever later on.
        return action();
      }

      if (!holdsNoFiniteTimeout)
      {
        // When Abort returns true, the queued copy can no longer run, so running the function here
        // does not execute it twice.
        if (operation.Abort())
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application did not pick up '{contextExplanation}' within {timeoutMs:N0} ms, so it is executed on thread {Thread.CurrentThread.ManagedThreadId:N0} instead.", "itgenouy013", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation, timeoutMs: timeoutMs);

          return action();
        }

        // Abort failed because the function is either running on the UI thread or finished just
        // after the timeout. Only the still-running case is logged; in both cases the wait below
        // delivers the outcome.
        if (operation.Status != DispatcherOperationStatus.Completed)
        {
          // Abort did not succeed since the thread already started executing the action after all.
          DraritixTrace.WriteLine(owner, executionOptions, $"The thread owning the user interface of the Office application started '{contextExplanation}' but did not complete it within {timeoutMs:N0} ms. Keep waiting, since executing it a second time is not an option.", "itgenouy014", loggingLevel: LoggingLevel.Warning, contextExplanation: contextExplanation, timeoutMs: timeoutMs);
        }

        // Waits without limit. For an operation that has already completed, it returns at once.
        operation.Task.Wait();
      }

      // An exception thrown by the action must not be swallowed: rethrow it on this thread.
      exceptionRaised?.Throw();

      // Reaching this line means the delegate finished without a captured exception, so result
      // holds what the function returned.
      return result!;
    }

    /// <summary>
    /// Get the name of an Office product belonging to a version.
    /// </summary>
    public static string GetOfficeVersionName(int majorVersion)
    {
      // Maps an Office major version number to the product name used in messages. For example, 15
      // gives "2013" and 16 gives "2016", while a number without a case, such as 17 or 0, gives
      // "unknown version".
      switch (majorVersion)
      {
        case 7 : return "95";
        case 8 : return "97";
        case 9 : return "2000";
        case 10: return "XP";
        case 11: return "2007";
        case 12: return "2007";
        case 14: return "2010";
        case 15: return "2013";
        case 16: return "2016";
        default: return "unknown version";
      }
    }

    /// <summary>
    /// Guards the one-time Office version check together with the flag below. The flag is set in a
    /// finally block, so once a version was found the check does not repeat, whether it reported a
    /// problem or threw.
    /// </summary>
    private static readonly object CheckOfficeVersion_Lock = new object();
    private static bool CheckOfficeVersion_Verified = false;

    /// <summary>
    /// Check whether the version is supported by the program.
    /// </summary>
    public static void CheckOfficeVersion(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      UtilityBase utility)
    {
      // The version is read on every call before the flag is consulted, so a version that cannot
      // be determined throws on each call, while a found version is evaluated only once.
      Version? officeVersion = UtilityBase.Current.GetOfficeVersion(owner, executionOptions);

      if (officeVersion != null)
      {
        // Double-checked locking: the unlocked read skips the lock on later calls, and the locked
        // read keeps two first callers from both running the check.
        if (!CheckOfficeVersion_Verified)
        {
          lock (CheckOfficeVersion_Lock)
          {
            if (!CheckOfficeVersion_Verified)
            {
              try
              {
                int majorOfficeVersion = officeVersion.Major;

                DraritixTrace.WriteLine(owner, executionOptions, "Check whether Microsoft Office major version {0:N0} has been certified for use with this program.".FormatSafe(majorOfficeVersion), "itgenuty925");

                // Versions below 16 are reported through the error handler but not thrown, so
                // startup continues. For example, major 15 formats the message with "2013" as
                // found and "2016" as required.
                if (majorOfficeVersion < 16)
                {
                  Exception ex = new ValidationException(
                    owner,
                    executionOptions,
                    "itgenuty644",
                    DataContext.Current.Translations.fenladex_office_version_not_supported_par2.FormatSafe(GetOfficeVersionName(majorOfficeVersion), GetOfficeVersionName(16)));

                  ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex,
                    false,
                    level: LoggingLevel.Error);
                }
              }
              finally
              {
                CheckOfficeVersion_Verified = true;
              }
            }
          }
        }
      }
      else
      {
        // A version that cannot be determined at all is a hard failure, which the caller receives
        // as a ValidationException with a user message and a hint.
        throw new ValidationException(
          owner,
          executionOptions,
          "itgenuty455",
          DataContext.Current.Translations.fenladex_could_not_determine_microsoft_office_version,
          DataContext.Current.Translations.fenladex_make_sure_you_are_running_office_2010_or_newer);
      }
    }

    /// <summary>
    /// Check the early initialization loaded correctly so we have not created an Outlook plugin.
    /// </summary>
    public static void CheckEarlyCompatibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions)
    {
      // Probes HKEY_CLASSES_ROOT for the interface registration that the messages call IRibbonUI,
      // and the using block closes the key when it is found. Nothing is thrown here: a missing key
      // is logged at error level and reported through ApplicationErrorHelper, and the caller
      // carries on.
      using (RegistryKey? ribbonInterfaceTest = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Interface\{000C03A7-0000-0000-C000-000000000046}"))
      {
        {
          if (ribbonInterfaceTest == null)
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Did not find the IRibbonUI type interface. Log.", "itgenuty926", level: LoggingLevel.Error);

            DraritixSystemException ex = new DraritixSystemException(
              owner,
              executionOptions,
              "itgenoty001",
              "The registry entry for the IRibbonUI interface can't be found.");

            ApplicationErrorHelper.HandleUnexpectedException(
              owner,
              executionOptions,
              null,
              ex,
              false);
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, "Found the IRibbonUI type interface. Continue.", "itgenuty927");
          }
        }
      }
    }

    /// <summary>
    /// Maintain visibility of controls (children) of the passed control.
    /// </summary>
    /// <returns>the number of visible child components</returns>
    public static int MaintainVisibilityElementsInRibbonControl(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonControl ribbonControl)
    {
      // Returns how many clickable items the control holds and hides containers that end with
      // zero. Recursion runs through split buttons, static menus and boxes. Buttons, labels,
      // toggle buttons and checkboxes are counted by their current Visible state but never
      // changed. For example, a split button whose lead button is disabled and that holds one
      // visible and one hidden button counts 0 + 1 + 0 = 1, stays visible, and adds 1 to its
      // parent.
      try
      {
        // A null control contributes 0 and changes nothing.
        int count = 0;

        if (ribbonControl != null)
        {
          if (ribbonControl is RibbonSplitButton ribbonSplitButton)
          {
            // "Visible" means there is at least something to click: the lead button (if any) or one
            // of the items.
            DraritixTrace.WriteLine(owner, executionOptions, $"Maintain visibility of ribbon split button '{ribbonSplitButton.Name}'.", "itgenuty928");

            int localCount = 0;

            // The lead part of a split button counts only when it is enabled, independent of the
            // split button's own Visible value.
            if (ribbonSplitButton.ButtonEnabled)
            {
              localCount += 1;
            }

            foreach (RibbonControl innerControl in ribbonSplitButton.Items)
            {
              localCount += OfficeUtility.MaintainVisibilityElementsInRibbonControl(owner, executionOptions, innerControl);
            }

            // Setting Visible from the count can also make a hidden split button visible again
            // when items inside it are visible.
            ribbonControl.Visible = (localCount != 0);

            count += localCount;
          }
          else if (ribbonControl is RibbonMenu ribbonMenu)
          {
            // A dynamic menu's items are not walked. A visible dynamic menu counts as one item and
            // keeps its state, while a hidden one counts zero.
            if (!ribbonMenu.Dynamic)
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Maintain visibility of static ribbon menu '{ribbonMenu.Name}'.", "itgenuty929");

              int localCount = 0;

              foreach (RibbonControl innerControl in ribbonMenu.Items)
              {
                localCount += OfficeUtility.MaintainVisibilityElementsInRibbonControl(owner, executionOptions, innerControl);
              }

              // Hidden: there is not something to display.
              ribbonControl.Visible = (localCount != 0);

              count += localCount;
            }
            else if (ribbonMenu.Visible)
            {
              // Visible dynamic menus should have some visible contents. 
              DraritixTrace.WriteLine(owner, executionOptions, $"Maintain visibility of dynamic ribbon menu '{ribbonMenu.Name}'.", "itgenuty930");

              ++count;
            }
          }
          else if (ribbonControl is RibbonButton ribbonButton)
          {
            // Leaf controls only report their current visibility and this routine never changes
            // it, so leaf visibility has to be set before it runs.
            if (ribbonButton.Visible)
            {
              count += 1;
            }
          }
          else if (ribbonControl is RibbonLabel ribbonLabel)
          {
            if (ribbonLabel.Visible)
            {
              count += 1;
            }
          }
          else if (ribbonControl is RibbonToggleButton toggleButton)
          {
            if (toggleButton.Visible)
            {
              count += 1;
            }
          }
          else if (ribbonControl is RibbonCheckBox checkBox)
          {
            if (checkBox.Visible)
            {
              count += 1;
            }
          }
          else if (ribbonControl is RibbonSeparator)
          {
          }
          else if (ribbonControl is RibbonGallery ribbonGallery)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Maintain visibility of ribbon gallery '{ribbonGallery.Name}'.", "itgenuty931");

            int localCount = 0;

            // Galleries and combo boxes have no children walked here. The count is their own
            // Visible state, so the assignment below writes back the same value.
            if (ribbonGallery.Visible)
            {
              localCount += 1;
            }

            ribbonControl.Visible = (localCount != 0);

            count += localCount;
          }
          else if (ribbonControl is RibbonBox ribbonBox)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Maintain visibility of ribbon box '{ribbonBox.Name}'.", "itgenuty932");

            // A box counts itself when visible, plus all visible content inside it, and ends
            // visible whenever that total is above zero. For example, a hidden box holding one
            // visible button totals 1 and is shown again.
            int localCount = 0;

            if (ribbonBox.Visible)
            {
              localCount += 1;
            }

            foreach (RibbonControl innerControl in ribbonBox.Items)
            {
              localCount += OfficeUtility.MaintainVisibilityElementsInRibbonControl(owner, executionOptions, innerControl);
            }

            ribbonControl.Visible = (localCount != 0);

            count += localCount;
          }
          else if (ribbonControl is RibbonComboBox comboBox)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Maintain visibility of ribbon combo box '{comboBox.Name}'.", "itgenuty933");

            int localCount = 0;

            if (comboBox.Visible)
            {
              localCount += 1;
            }

            ribbonControl.Visible = (localCount != 0);

            count += localCount;
          }
          else
          {
            // A control type without a branch above is rejected rather than silently counted, so a
            // new control type placed in a ribbon needs a branch here.
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenarn005",
              $"Unsupported ribbon control {ribbonControl.GetType()}.");
          }
        }

        return count;
      }
      catch (Exception ex)
      {
        // Tags the failure with this control's type and name before rethrowing. As the exception
        // unwinds through the recursive calls, each enclosing level runs this too, for its own
        // control.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-office-maintain-visibility-control-type", ribbonControl?.GetType());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-office-maintain-visibility-control-name", ribbonControl?.Name);

        // A bare throw keeps the original stack trace.
        throw;
      }
    }

    /// <summary>
    /// Maintain visibility of controls within the passed group.
    /// </summary>
    /// <returns>the number of visible child components</returns>
    public static int MaintainVisibilityRibbonGroup(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonGroup ribbonGroup)
    {
      // Sums the counts of the group's top-level controls, which also applies visibility inside
      // them. The group's own Visible property is left to the caller.
      var result = 0;

      foreach (RibbonControl ribbonControl in ribbonGroup.Items)
      {
        result += OfficeUtility.MaintainVisibilityElementsInRibbonControl(owner, executionOptions, ribbonControl);
      }

      return result;
    }

    /// <summary>
    /// Maintain visibility of tabs in the ribbon (Microsoft Outlook: one tab is one module).
    /// </summary>
    public static int MaintainVisibilityRibbonTabs(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string functionCode,
      IList<RibbonTab> tabs,
      RibbonTab[]? tabsAlwaysVisible)
    {
      // Both argument checks throw before any tab is touched, so a rejected call leaves visibility
      // unchanged.
      if (string.IsNullOrEmpty(functionCode)) { throw new DraritixSystemException(owner, executionOptions, "itgenarn045", "Function code is missing."); }
      if (tabs is null) { throw new DraritixSystemException(owner, executionOptions, "itgenarn046", "Ribbon tabs are missing."); }

      // A single privilege check for the function code decides the whole ribbon; tabs are not
      // checked one by one.
      bool isUserAuthorized = UtilityBase.Current.IsUserPrivileged(owner, executionOptions, functionCode);

      // Unauthorized users see only the tabs listed in tabsAlwaysVisible, and no group or control
      // is visited, so the method returns 0. With a null list, every tab is hidden.
      if (!isUserAuthorized)
      {
        foreach (RibbonTab tab in tabs)
        {
          if (tabsAlwaysVisible is not null && tabsAlwaysVisible.Contains(tab))
          {
            tab.Visible = true;
          }
          else
          {
            tab.Visible = false;
          }
        }

        return 0;
      }
      else
      {
        // For authorized users, each group becomes visible when its controls count above zero, and
        // each tab when its groups sum above zero; tabsAlwaysVisible plays no part here. For
        // example, a tab with groups counting 0 and 3 hides the first group, shows the second,
        // stays visible and adds 3 to the result.
        var count = 0;

        foreach (RibbonTab tab in tabs)
        {
          var localCount = 0;

          foreach (RibbonGroup ribbonGroup in tab.Groups)
          {
            // Hidden groups don't count to the number of visible groups in the tab.
            var visibleControlsInRibbonGroupCount = OfficeUtility.MaintainVisibilityRibbonGroup(owner, executionOptions, ribbonGroup);

            ribbonGroup.Visible = visibleControlsInRibbonGroupCount > 0;

            DraritixTrace.WriteLine(owner, executionOptions, $"Ribbon group '{ribbonGroup.Name}' visibility: {ribbonGroup.Visible}.", "itgenuty934");

            localCount += visibleControlsInRibbonGroupCount;
          }

          tab.Visible = localCount > 0;

          count += localCount;
        }

        return count;
      }
    }

    /// <summary>
    /// Set the button enabled status (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonButtonEnabled(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonButton? ribbonButton,
      bool enabled)
    {
      // A null button is skipped silently. Both caught failures become a DraritixSystemException
      // that is reported with false as the last argument, so the caller never receives an
      // exception from this setter.
      if (ribbonButton != null)
      {
        try
        {
          ribbonButton.Enabled = enabled;
        }
        catch (NullReferenceException nullReferenceException)
        {
          // The wrapper does not take the NullReferenceException as its inner exception; the
          // exception's text is stored in Data instead.
          var exception = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenarn038",
            DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
            DataContext.Current.Translations.fenladex_close_restart_office_product_dot);

          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

          // Reading Name can fail the same way the setter did, so the read is guarded and a
          // failure there is only traced.
          try
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonButton.Name);
          }
          catch (Exception accessException)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Name for ribbon button.", "itgenuty935");
          }

          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            false);
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
          // Here the COM exception becomes the inner exception, and the control name goes into the
          // COM exception's Data rather than the wrapper's.
          var exception = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenarn039",
            DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
            DataContext.Current.Translations.fenladex_please_try_again,
            innerException: comException);

          try
          {
            comException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonButton.Name);
          }
          catch (Exception accessException)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Name for ribbon button.", "itgenuty936");
          }

          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            false);
        }
      }
    }

    /// <summary>
    /// Set the split button part of the button enabled status (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonSplitButtonButtonEnabled(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton? ribbonSplitButton,
      bool enabled)
    {
      // Changes only the clickable lead part of the split button through ButtonEnabled, which is
      // the same property MaintainVisibilityElementsInRibbonControl counts. A null split button is
      // skipped.
      if (ribbonSplitButton != null)
      {
        try
        {
          ribbonSplitButton.ButtonEnabled = enabled;
        }
        catch (NullReferenceException nullReferenceException)
        {
          var exception = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenarn021",
            DataContext.Current.Translations.fenladex_could_not_change_availability_split_button_major_internal_microsoft_office_failure,
            DataContext.Current.Translations.fenladex_close_restart_office_product_dot);

          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-null-reference", nullReferenceException.ToString());

          // Name and Label both go into the wrapper's Data. Only a NullReferenceException while
          // reading them is swallowed here; any other exception propagates to the caller.
          try
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-control-name", ribbonSplitButton.Name);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-control-label", ribbonSplitButton.Label);
          }
          catch (NullReferenceException)
          {
          }

          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            false);
        }
      }
    }

    /// <summary>
    /// Set the button image (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonButtonImage(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonButton ribbonButton,
      Image image)
    {
      // There is no null check. A null button fails on the assignment and lands in the
      // NullReferenceException branch below, where reading its Name fails too and is only traced.
      try
      {
        ribbonButton.Image = image;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn058",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Image for ribbon button.", "itgenuty937");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
      catch (System.InvalidCastException invalidCastException)
      {
        Exception exception;

        // COM error code compared with the HResult of the cast failure; it selects between two
        // validation messages.
        const int TYPE_E_LIBNOTREGISTERED = unchecked((int)0x8002801D);

        // When the HResult matches, both message texts are formatted with the fixed application
        // name set below. Any other cast failure gets the generic image message.
        if (invalidCastException.HResult == TYPE_E_LIBNOTREGISTERED)
        {
          string vstoApplicationName = "Excel";

          exception = new ValidationException(
            owner,
            executionOptions,
            "itgenarn044",
            DataContext.Current.Translations.fenladex_arn044_documentation.FormatSafe(vstoApplicationName),
            DataContext.Current.Translations.fenladex_arn044_user_message.FormatSafe(vstoApplicationName),
            innerException: invalidCastException);
        }
        else
        {
          exception = new ValidationException(
            owner,
            executionOptions,
            "itgenarn031",
            DataContext.Current.Translations.fenladex_could_not_set_image_button_in_ribbon_windows_internal_failure,
            innerException: invalidCastException);
        }

        // Either way the failure is reported and not thrown, so the ribbon stays usable without
        // the image.
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the button label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonButtonLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonButton ribbonButton,
      string txt)
    {
      // Follows the same pattern as SetRibbonButtonImage but under its own error codes, so a
      // report identifies which setter failed.
      try
      {
        ribbonButton.Label = txt;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn060",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Label for ribbon button.", "itgenuty938");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
      catch (System.InvalidCastException invalidCastException)
      {
        Exception exception;

        const int TYPE_E_LIBNOTREGISTERED = unchecked((int)0x8002801D);

        if (invalidCastException.HResult == TYPE_E_LIBNOTREGISTERED)
        {
          string vstoApplicationName = "Excel";

          exception = new ValidationException(
            owner,
            executionOptions,
            "itgenarn051",
            DataContext.Current.Translations.fenladex_arn044_documentation.FormatSafe(vstoApplicationName),
            DataContext.Current.Translations.fenladex_arn044_user_message.FormatSafe(vstoApplicationName),
            innerException: invalidCastException);
        }
        else
        {
          exception = new ValidationException(
            owner,
            executionOptions,
            "itgenarn052",
            DataContext.Current.Translations.fenladex_could_not_set_image_button_in_ribbon_windows_internal_failure,
            innerException: invalidCastException);
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the split button image (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonSplitButtonImage(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton ribbonSplitButton,
      Image image)
    {
      // Cast failures here always get the split-button image message; unlike SetRibbonButtonImage,
      // the HResult is not inspected.
      try
      {
        ribbonSplitButton.Image = image;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn059",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonSplitButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Image for ribbon split button.", "itgenuty939");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
      catch (System.InvalidCastException invalidCastException)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          new ValidationException(
            owner,
            executionOptions,
            "itgenarn032",
            DataContext.Current.Translations.fenladex_could_not_set_image_split_button_in_ribbon_windows_internal_failure,
            innerException: invalidCastException),
          false);
      }
    }

    /// <summary>
    /// Set the split button label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonSplitButtonLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton ribbonSplitButton,
      string txt)
    {
      // Same pattern as SetRibbonSplitButtonImage under separate codes, so the error code in a
      // report tells the two setters apart.
      try
      {
        ribbonSplitButton.Label = txt;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn061",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonSplitButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Label for ribbon split button.", "itgenuty940");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
      catch (System.InvalidCastException invalidCastException)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          new ValidationException(
            owner,
            executionOptions,
            "itgenarn053",
            DataContext.Current.Translations.fenladex_could_not_set_image_split_button_in_ribbon_windows_internal_failure,
            innerException: invalidCastException),
          false);
      }
    }

    /// <summary>
    /// Set the toggle button image (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonToggleButtonImage(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonToggleButton ribbonToggleButton,
      Image image)
    {
      // Toggle-button variant of the image setter. Null-reference and cast failures are each
      // reported under their own code and never thrown.
      try
      {
        ribbonToggleButton.Image = image;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn062",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", ribbonToggleButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Label for ribbon toggle button.", "itgenuty941");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
      catch (System.InvalidCastException invalidCastException)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          new ValidationException(
            owner,
            executionOptions,
            "itgenarn033",
            DataContext.Current.Translations.fenladex_could_not_set_image_toggle_button_in_ribbon_windows_internal_failure,
            innerException: invalidCastException),
          false);
      }
    }

    /// <summary>
    /// Set the split button enabled status (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonSplitButtonEnabled(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton? ribbonSplitButton,
      bool enabled)
    {
      // Sets Enabled of the whole split button, unlike SetRibbonSplitButtonButtonEnabled, which
      // changes only the lead part.
      if (ribbonSplitButton != null)
      {
        try
        {
          ribbonSplitButton.Enabled = enabled;
        }
        catch (NullReferenceException nullReferenceException)
        {
          // A NullReferenceException here is only traced as a warning and not passed to
          // ApplicationErrorHelper.
          DraritixTrace.WriteLine(owner, executionOptions, $"The enabled status of the ribbon split button could not be set, the ribbon is not available: {nullReferenceException}", "itgenarn022", loggingLevel: LoggingLevel.Warning);
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
          Exception exception = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenarn027",
            DataContext.Current.Translations.fenladex_could_not_change_availability_split_button_major_internal_microsoft_office_failure,
            DataContext.Current.Translations.fenladex_please_try_again,
            innerException: comException);

          try
          {
            // As in SetRibbonButtonEnabled, the name is attached to the COM exception rather than
            // to the wrapper that gets reported.
            comException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-control-name", ribbonSplitButton.Name);
          }
          catch (Exception ex)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{ex}' on access of Name for ribbon split button.", "itgenuty943");
          }

          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            false);
        }
      }
    }

    /// <summary>
    /// Add an item to a ribbon menu.
    /// </summary>
    public static void AddMenuItem(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonMenu menu,
      RibbonControl control)
    {
      // Every entry that LoadPartitions and LoadPartitionsGroupMenu add to a menu goes through
      // here. A NullReferenceException from Items.Add is therefore reported once here and does not
      // reach those callers; other exceptions propagate.
      try
      {
        menu.Items.Add(control);
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn063",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-control-name", menu.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Items.Add for ribbon menu.", "itgenuty944");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the menu supertip (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonMenuSuperTip(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonMenu? menu,
      string? superTip)
    {
      // The menu parameter may be null. The assignment then throws a NullReferenceException
      // itself, and this method reports it like an Office failure.
      try
      {
        menu.SuperTip = superTip;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn064",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-control-name", menu.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of menu.SuperTip for ribbon menu.", "itgenuty945");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the split button supertip (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonSplitButtonSuperTip(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton splitButton,
      string? superTip)
    {
      // The SuperTip setters share one shape. Each sets the property and, on a
      // NullReferenceException, reports a DraritixSystemException carrying the original text and
      // the control name in Data, under an error code of its own. A null tip is passed through
      // unchanged.
      try
      {
        splitButton.SuperTip = superTip;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn065",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-button-control-name", splitButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of splitButton.SuperTip for ribbon split button.", "itgenuty946");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the toggle button supertip (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonToggleButtonSuperTip(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonToggleButton toggleButton,
      string? superTip)
    {
      // Toggle-button variant, reached from SetRibbonToggleButtonTipTextWithFunction.
      try
      {
        toggleButton.SuperTip = superTip;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn066",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-control-name", toggleButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of toggleButton.SuperTip for ribbon toggle button.", "itgenuty947");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the button supertip (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonButtonSuperTip(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonButton button,
      string? superTip)
    {
      // Button variant, reached from SetRibbonButtonTipTextWithFunction.
      try
      {
        button.SuperTip = superTip;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn067",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", button.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of button.SuperTip for ribbon button.", "itgenuty948");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the menu visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonMenuVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonMenu menu,
      bool visible)
    {
      // For static menus, MaintainVisibilityElementsInRibbonControl recomputes Visible from their
      // items. A dynamic menu keeps the value set here.
      try
      {
        menu.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn068",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-control-name", menu.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of menu.Visible for ribbon menu.", "itgenuty949");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the split button visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonSplitButtonVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton splitButton,
      bool visible)
    {
      try
      {
        // MaintainVisibilityElementsInRibbonControl overwrites a split button's Visible from
        // ButtonEnabled and its items, so a value set here lasts only until that routine runs.
        splitButton.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn069",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-button-control-name", splitButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of splitButton.Visible for ribbon split button.", "itgenuty950");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the toggle button visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonToggleButtonVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonToggleButton toggleButton,
      bool visible)
    {
      try
      {
        // Toggle buttons are leaves for MaintainVisibilityElementsInRibbonControl, so the value
        // set here is what it counts and keeps.
        toggleButton.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn070",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-control-name", toggleButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of toggleButton.Visible for ribbon toggle button.", "itgenuty951");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the button visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonButtonVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonButton button,
      bool visible)
    {
      try
      {
        // Buttons are leaves as well. A button hidden here contributes zero to its container's
        // count and can thereby hide an otherwise empty container.
        button.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn071",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-button-control-name", button.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of button.Visible for ribbon button.", "itgenuty952");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the group visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonGroupVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonGroup group,
      bool visible)
    {
      try
      {
        // MaintainVisibilityRibbonTabs recomputes group visibility for authorized users, so this
        // value can be replaced on its next run.
        group.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn072",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-group-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-group-control-name", group.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of group.Visible for ribbon group.", "itgenuty953");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the tab visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonTabVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonTab tab,
      bool visible)
    {
      try
      {
        // MaintainVisibilityRibbonTabs sets every tab's Visible in both of its branches, so this
        // value can be replaced on its next run.
        tab.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn073",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-tab-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-tab-control-name", tab.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of tab.Visible for ribbon tab.", "itgenuty954");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the label visibility (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonLabelVisibility(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonLabel label,
      bool visible)
    {
      try
      {
        // Labels are counted like buttons, so one visible label is enough to keep its container
        // shown.
        label.Visible = visible;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn074",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-label-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-label-control-name", label.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of label.Visible for ribbon label.", "itgenuty955");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the menu enabled status (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonMenuEnabled(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonMenu menu,
      bool enabled)
    {
      try
      {
        // MaintainVisibilityElementsInRibbonControl does not read Enabled for menus, so a disabled
        // but visible menu still counts there.
        menu.Enabled = enabled;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn075",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-control-name", menu.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of menu.Enabled for ribbon menu.", "itgenuty956");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the toggle button enabled status (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonToggleButtonEnabled(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonToggleButton toggleButton,
      bool enabled)
    {
      try
      {
        // A disabled toggle button still counts as visible content for the visibility routines.
        toggleButton.Enabled = enabled;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn076",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-control-name", toggleButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of toggleButton.Enabled for ribbon toggle button.", "itgenuty957");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the toggle button label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonToggleButtonLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonToggleButton toggleButton,
      string label)
    {
      try
      {
        // Label setter for toggle buttons, reported under its own error code.
        toggleButton.Label = label;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn077",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-toggle-button-control-name", toggleButton.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of toggleButton.Label for ribbon toggle button.", "itgenuty958");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the menu label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonMenuLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonMenu menu,
      string label)
    {
      try
      {
        // FixPartitionsRibbonTitle sets the partition menu's label directly rather than through
        // this helper.
        menu.Label = label;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn078",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-menu-control-name", menu.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of menu.Label for ribbon menu.", "itgenuty959");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the tab label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonTabLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonTab tab,
      string label)
    {
      try
      {
        // Sets the tab's caption; a failure is reported under a code of its own and not thrown.
        tab.Label = label;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn079",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-tab-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-tab-control-name", tab.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of tab.Label for ribbon tab.", "itgenuty960");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the group label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonGroupLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonGroup group,
      string label)
    {
      try
      {
        // Sets the group's caption with the same reporting pattern.
        group.Label = label;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn080",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-group-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-group-control-name", group.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of group.Label for ribbon group.", "itgenuty961");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the label label (Microsoft Outlook).
    /// </summary>
    public static void SetRibbonLabelLabel(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonLabel label,
      string labelText)
    {
      try
      {
        // Sets the text shown by a ribbon label control.
        label.Label = labelText;
      }
      catch (NullReferenceException nullReferenceException)
      {
        var exception = new DraritixSystemException(
          owner,
          executionOptions,
          "itgenarn081",
          DataContext.Current.Translations.fenladex_could_not_change_availability_button_major_internal_microsoft_office_failure,
          DataContext.Current.Translations.fenladex_close_restart_office_product_dot
        );

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-label-null-reference", nullReferenceException.ToString());

        try
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-label-control-name", label.Name);
        }
        catch (Exception accessException)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of label.Label for ribbon label.", "itgenuty962");
        }

        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exception,
          false);
      }
    }

    /// <summary>
    /// Set the menu tip text with function.
    /// </summary>
    public static void SetRibbonMenuTipTextWithFunction(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? tipText,
      string? functionCode,
      RibbonMenu menu)
    {
      // Builds the text with GetTipTextWithFunction and hands it to the menu's SuperTip setter, so
      // that setter's failure handling, including for a null menu, applies.
      string description = GetTipTextWithFunction(owner, executionOptions, tipText, functionCode);

      OfficeUtility.SetRibbonMenuSuperTip(owner, executionOptions, menu, description);
    }

    /// <summary>
    /// Set the split button tip text with function.
    /// </summary>
    public static void SetRibbonSplitButtonTipTextWithFunction(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? tipText,
      string? functionCode,
      RibbonSplitButton splitButton)
    {
      // Split-button variant of the same two steps.
      string description = GetTipTextWithFunction(owner, executionOptions, tipText, functionCode);

      OfficeUtility.SetRibbonSplitButtonSuperTip(owner, executionOptions, splitButton, description);
    }

    /// <summary>
    /// Set the toggle button tip text with function.
    /// </summary>
    public static void SetRibbonToggleButtonTipTextWithFunction(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? tipText,
      string? functionCode,
      RibbonToggleButton toggleButton)
    {
      // Toggle-button variant of the same two steps.
      string description = GetTipTextWithFunction(owner, executionOptions, tipText, functionCode);

      OfficeUtility.SetRibbonToggleButtonSuperTip(owner, executionOptions, toggleButton, description);
    }

    /// <summary>
    /// Set the button tip text with function.
    /// </summary>
    public static void SetRibbonButtonTipTextWithFunction(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? tipText,
      string? functionCode,
      RibbonButton button)
    {
      // Button variant of the same two steps.
      string description = GetTipTextWithFunction(owner, executionOptions, tipText, functionCode);

      OfficeUtility.SetRibbonButtonSuperTip(owner, executionOptions, button, description);
    }

    /// <summary>
    /// Get the tip text with function as one of the members.
    /// </summary>
    private static string GetTipTextWithFunction(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      string? tipText,
      string? functionCode)
    {
      // Combines the tip and the function code into one text. For example, tip "Open record" and
      // code "AB12" give "Open record", two line breaks, then the translated function label, the
      // translated colon separator, a space and "AB12". A missing tip drops that text and the line
      // breaks, and with both missing the result is an empty string.
      StringBuilder description = new StringBuilder(128);

      if (!string.IsNullOrEmpty(tipText))
      {
        description.Append(tipText);
      }

      if (!string.IsNullOrEmpty(functionCode))
      {
        // A blank line is placed only between two parts, never at the start.
        if (description.Length > 0)
        {
          description.Append(Environment.NewLine);
          description.Append(Environment.NewLine);
        }

        // Label and separator come from translations, so their exact text depends on the active
        // language.
        description.Append(DataContext.Current.Translations.fenladex_function_label);
        description.Append(DataContext.Current.Translations.fenladex_colon_as_separator);
        description.Append(" ");
        description.Append(functionCode);
      }

      return description.ToString();
    }

    /// <summary>
    /// Load the partitions into the passed ribbon menu.
    /// </summary>
    public static void LoadPartitions(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      IActionRibbon ribbon,
      RibbonMenu menu)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Populate list of partitions.", "itgenuty963");

      // Only a logged-on connection has partitions to show; otherwise the final branch resets the
      // cache and hides an emptied menu.
      if (DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
      {
        // The menu is rebuilt from scratch on every call, including after each click, so the old
        // items are removed first.
        menu.Items.Clear();

        menu.Visible = true;

        // Read from the cache, which RibbonPartitionClick resets after each change, so this call
        // sees the new selection.
        Draritix.Data.PartitionInfo[] partitionInfos = CacheManager.Current.GetPartitionInfos(owner, executionOptions);

        // NullReferenceExceptions caught while adding entries are collected here, so one failing
        // entry does not stop the rest. They are thrown together after the title is updated.
        List<Exception> exceptions = new List<Exception>();

        foreach (Draritix.Data.PartitionInfo partitionInfo in partitionInfos)
        {
          RibbonMenu providerItem;

          // With several providers, each gets its own submenu; with one provider, its entries go
          // straight into the root menu.
          if (partitionInfos.Length > 1)
          {
            providerItem = ribbon.Factory.CreateRibbonMenu();

            if (providerItem != null)
            {
              try
              {
                // The provider submenu is labeled through GenericUIHelper for the provider.
                providerItem.Label = GenericUIHelper.GetAccessibleProviderLabel(owner, executionOptions, partitionInfo.Provider);

                AddMenuItem(owner, executionOptions, menu, providerItem);
              }
              catch (NullReferenceException nullReferenceException)
              {
                exceptions.Add(nullReferenceException);
              }
            }

          }
          else
          {
            providerItem = menu;
          }

          // Context is needed when button clicked.
          providerItem.Tag = partitionInfo;

          // Decides the provider item's Visible at the end: true only when a choice with content
          // was built. With one provider, the provider item is the root menu itself, so a single
          // provider with a single partition hides the whole menu, and so does a provider without
          // partitions.
          bool isReadyForUse = false;

          if (partitionInfo != null)
          {
            // Materialized once because the partitions are grouped, sorted and counted repeatedly
            // below.
            List<Draritix.Data.Partition> partitions = partitionInfo.Partitions.ToList();

            int partitionCount = partitions.Count;

            // Choices are built here only for two or more partitions; the else-if below covers a
            // lone partition of one of several providers.
            if (partitionCount > 1)
            {
              int menuNameEntries = 0;

              // Hidden notice entry added first. It becomes visible only if the flat list below
              // reaches MAX_MENU_ENTRIES, and menuNameEntries counts each entry added toward that
              // limit, this one included.
              RibbonCheckBox chkTooLongList = ribbon.Factory.CreateRibbonCheckBox();

              if (chkTooLongList != null)
              {
                chkTooLongList.Label = DataContext.Current.Translations.fenladex_list_too_long_some_items_truncated;

                try
                {
                  OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, chkTooLongList);

                  menuNameEntries += 1;

                  chkTooLongList.Visible = false;
                }
                catch (NullReferenceException nullReferenceException)
                {
                  exceptions.Add(nullReferenceException);
                }
              }

              // Set when either command button was added; it decides whether a separator closes
              // the command block.
              bool isAllPossible = false;

              RibbonButton ribbonButtonAll;

              // The 'all' button is offered only to providers that accept several selected
              // partitions. Its click handler is attached further down, after the default button
              // has been built.
              if (partitionInfo.Provider.SupportsMultipleSelectedPartitions)
              {
                bool allSelectedCurrently = partitionInfo.AllPartitionsSelected;

                ribbonButtonAll = ribbon.Factory.CreateRibbonButton();

                if (ribbonButtonAll != null)
                {
                  try
                  {
                    // The label includes the partition count, inserted by FormatSafe into the
                    // translated text.
                    ribbonButtonAll.Label = DataContext.Current.Translations.fenladex_all_par1.FormatSafe(partitionCount);
                    ribbonButtonAll.Tag = OfficeUtility.ALL_CHECKBOX_TAG;

                    OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, ribbonButtonAll);

                    menuNameEntries += 1;

                    isAllPossible = true;
                  }
                  catch (NullReferenceException nullReferenceException)
                  {
                    exceptions.Add(nullReferenceException);
                  }
                }
              }
              else
              {
                ribbonButtonAll = null;
              }

              RibbonButton ribbonButtonDefault;

              // The default button appears only when default partitions are defined. Its label
              // lists their codes joined with a comma and passed through TruncateWithEllipsis(15).
              if (partitionInfo.DefaultPartitions != null && partitionInfo.DefaultPartitions.Length > 0)
              {
                bool isDefaultSelected = partitionInfo.DefaultPartitions.Except(partitionInfo.SelectedPartitionCodes).Any();

                ribbonButtonDefault = ribbon.Factory.CreateRibbonButton();

                if (ribbonButtonDefault != null)
                {
                  // Each click handler built in this method passes the root menu rather than the
                  // provider item, so RibbonPartitionClick rebuilds the entire menu.
                  ribbonButtonDefault.Click +=
                    delegate (object sender, RibbonControlEventArgs eventArgs)
                    {
                      OfficeUtility.RibbonPartitionClick(
                        owner,
                        executionOptions,
                        sender,
                        menu);
                    };

                  ribbonButtonDefault.Label =
                    DataContext.Current.Translations.fenladex_default_partition_label_par1.
                      FormatSafe(StringifyFormat.JoinNull(", ", partitionInfo.DefaultPartitions).
                        TruncateWithEllipsis(15));

                  ribbonButtonDefault.Tag = OfficeUtility.DEFAULT_CHECKBOX_TAG;

                  try
                  {
                    OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, ribbonButtonDefault);

                    menuNameEntries += 1;

                    isAllPossible = true;
                  }
                  catch (NullReferenceException nullReferenceException)
                  {
                    exceptions.Add(nullReferenceException);
                  }
                }
              }
              else
              {
                ribbonButtonDefault = null;
              }

              if (ribbonButtonAll != null)
              {
                ribbonButtonAll.Click +=
                  delegate (object sender, RibbonControlEventArgs eventArgs)
                  {
                    OfficeUtility.RibbonPartitionClick(
                      owner,
                      executionOptions,
                      sender,
                      menu);
                  };
              }

              if (isAllPossible)
              {
                try
                {
                  OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, ribbon.Factory.CreateRibbonSeparator());
                }
                catch (NullReferenceException nullReferenceException)
                {
                  exceptions.Add(nullReferenceException);
                }
              }

              // Builds three grouped views, by owner company, city and state. Each call adds a
              // submenu and returns 1 only when its grouping yields at least five distinct keys,
              // otherwise it returns 0, so the separator follows only if a view appeared. For
              // example, partitions spread over three cities and eight states give 0 for city and
              // 1 for state.
              if (OfficeUtility.LoadPartitionsGroupMenu(
                    owner,
                    executionOptions,
                    ribbon,
                    providerItem,
                    partitions.GroupBy(@as => @as.OwnerCompanyName),
                    DataContext.Current.Translations.fenladex_owner_partition,
                    partitionInfo,
                    ribbonButtonAll,
                    ribbonButtonDefault,
                    menu,
                    maxDisplay: 5) +
                  OfficeUtility.LoadPartitionsGroupMenu(
                    owner,
                    executionOptions,
                    ribbon,
                    providerItem,
                    partitions.GroupBy(@as => @as.CompanyCity),
                    DataContext.Current.Translations.fenladex_city,
                    partitionInfo,
                    ribbonButtonAll,
                    ribbonButtonDefault,
                    menu,
                    maxDisplay: 5) +
                  OfficeUtility.LoadPartitionsGroupMenu(
                    owner,
                    executionOptions,
                    ribbon,
                    providerItem,
                    partitions.GroupBy(@as => @as.CompanyState),
                    DataContext.Current.Translations.fenladex_state,
                    partitionInfo,
                    ribbonButtonAll,
                    ribbonButtonDefault,
                    menu,
                    maxDisplay: 5) > 0)
              {
                try
                {
                  OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, ribbon.Factory.CreateRibbonSeparator());
                }
                catch (NullReferenceException nullReferenceException)
                {
                  exceptions.Add(nullReferenceException);
                }
              }

              // Distinct domain codes of all user-visible tags. Each domain becomes one more
              // grouped view, labeled with its domain code.
              List<string> tagDomainCodes = partitions.Where(@as => @as.Tags != null).SelectMany(@as => @as.Tags!).Where(@as => @as.UserVisible).Select(@as => @as.DomainCode).Distinct().ToList();

              if (tagDomainCodes.Any())
              {
                foreach (string tagDomainCode in tagDomainCodes)
                {
                  // Partitions carrying a visible tag of this domain, grouped by the label of
                  // their first such tag, so a partition with two tags in one domain appears only
                  // under the first.
                  var partitionsTag =
                    partitions.
                      Where(
                        @as => @as.Tags != null && @as.Tags!.Where(by => by.UserVisible && by.DomainCode == tagDomainCode).Any()).
                      ToList().
                      GroupBy(@as => @as.Tags!.Where(by => by.UserVisible && by.DomainCode == tagDomainCode).First().GetLabelWithinDomain(owner, executionOptions));

                  // Its count is not used; the separator below follows as soon as any tag domain
                  // exists.
                  OfficeUtility.LoadPartitionsGroupMenu(
                    owner,
                    executionOptions,
                    ribbon,
                    providerItem,
                    partitionsTag,
                    tagDomainCode,
                    partitionInfo,
                    ribbonButtonAll,
                    ribbonButtonDefault,
                    menu,
                    maxDisplay: 5);
                }

                try
                {
                  OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, ribbon.Factory.CreateRibbonSeparator());
                }
                catch (NullReferenceException nullReferenceException)
                {
                  exceptions.Add(nullReferenceException);
                }
              }

              // From 25 partitions on, the list is grouped by label prefix instead of shown flat;
              // below that, every partition gets its own checkbox.
              if (partitionCount >= 25)
              {
                // Searches prefix lengths from 1 to 10 for a grouping with at most 25 groups and
                // no group above RIBBON_CLICK_MAX_TO_DISPLAY (50). Once some shorter length has
                // stayed within 25 groups, the group-size limit alone is enough. For example, 200
                // partitions give 20 groups at length 1 but the largest holds 60, so the search
                // goes on; length 2 gives 80 groups of at most 12, accepted because length 1
                // stayed within 25. Without any accepted length, the length-10 grouping is used.
                bool actionTaken = false;
                int leftLength = 1;
                bool previousRemainedBelow = false;

                IEnumerable<IGrouping<string?, Draritix.Data.Partition>> grouping = null!;

                while (!actionTaken && leftLength <= 10)
                {
                  // Null partitions are skipped, and a partition without a label falls into a
                  // group keyed null. The grouping is lazy, so each Count, Max and the foreach
                  // below enumerate it again.
                  grouping = partitions.Where(@as => @as != null).GroupBy(
                    @as =>
                    {
                      string? label = @as.Label;

                      if (label is null) return null;

                      return label.Truncate(leftLength);
                    });

                  bool remainedBelow = grouping.Count() <= 25;
                  // Largest group size, compared with the per-submenu limit.
                  bool maxRecordsSafe = grouping.Select(@as => @as.Count()).Max() <= RIBBON_CLICK_MAX_TO_DISPLAY;

                  if ((remainedBelow && maxRecordsSafe) || (previousRemainedBelow && maxRecordsSafe))
                  {
                    actionTaken = true;
                  }
                  else
                  {
                    leftLength++;
                  }

                  // Sticky: once any length has produced at most 25 groups, later lengths only
                  // need to satisfy the group-size limit.
                  if (remainedBelow)
                  {
                    previousRemainedBelow = remainedBelow;
                  }
                }

                foreach (IGrouping<string?, Draritix.Data.Partition> unit in grouping)
                {
                  string? key = unit.Key;

                  var unitList = unit.ToList();

                  unitList.Sort((@as, by) => Comparer<string?>.Default.Compare(@as.Label, by.Label));

                  // A prefix shared by a single partition gets a plain checkbox; larger groups get
                  // a submenu whose label shows how many are selected.
                  if (unitList.Count == 1)
                  {
                    Draritix.Data.Partition partition = unit.First();

                    RibbonCheckBox chkPartitionChoice = ribbon.Factory.CreateRibbonCheckBox();

                    if (chkPartitionChoice != null)
                    {
                      chkPartitionChoice.Click +=
                        delegate (object sender, RibbonControlEventArgs eventArgs)
                        {
                          OfficeUtility.RibbonPartitionClick(
                            owner,
                            executionOptions,
                            sender,
                            menu);
                        };

                      // Every partition checkbox in this file gets its label through
                      // MakeMnemonicallySafe.
                      chkPartitionChoice.Label = partition.Label.MakeMnemonicallySafe();
                      chkPartitionChoice.SuperTip = partition.GetSuperTip(owner, executionOptions);
                      // RibbonPartitionClick reads this Partition tag to learn which partition was
                      // clicked.
                      chkPartitionChoice.Tag = partition;
                      chkPartitionChoice.Checked = partition.GetIsSelected(owner, executionOptions);

                      try
                      {
                        OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, chkPartitionChoice);
                      }
                      catch (NullReferenceException nullReferenceException)
                      {
                        exceptions.Add(nullReferenceException);
                      }
                    }
                  }
                  else
                  {
                    RibbonMenu chkPartitionChoices = ribbon.Factory.CreateRibbonMenu();

                    try
                    {
                      OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, chkPartitionChoices);
                    }
                    catch (NullReferenceException nullReferenceException)
                    {
                      exceptions.Add(nullReferenceException);
                    }

                    // Counts the checked partitions to choose the submenu's label and icon: none
                    // selected, all selected, or selected out of total.
                    int countSelected = 0;

                    foreach (Draritix.Data.Partition item in unitList)
                    {
                      RibbonCheckBox chkPartitionChoice = ribbon.Factory.CreateRibbonCheckBox();

                      if (chkPartitionChoice != null)
                      {
                        chkPartitionChoice.Click +=
                          delegate (object sender, RibbonControlEventArgs eventArgs)
                          {
                            OfficeUtility.RibbonPartitionClick(
                              owner,
                              executionOptions,
                              sender,
                              menu);
                          };

                        chkPartitionChoice.Label = item.Label.MakeMnemonicallySafe();
                        chkPartitionChoice.SuperTip = item.GetSuperTip(owner, executionOptions);
                        chkPartitionChoice.Tag = item;

                        if (item.GetIsSelected(owner, executionOptions))
                        {
                          chkPartitionChoice.Checked = true;

                          countSelected++;
                        }

                        try
                        {
                          OfficeUtility.AddMenuItem(owner, executionOptions, chkPartitionChoices, chkPartitionChoice);
                        }
                        catch (NullReferenceException nullReferenceException)
                        {
                          exceptions.Add(nullReferenceException);
                        }
                      }
                    }

                    // A null prefix, coming from partitions without a label, is shown with the
                    // translated no-value text.
                    var keyShort = key ?? DataContext.Current.Translations.fenladex_no_value;

                    if (chkPartitionChoices != null)
                    {
                      if (countSelected == 0)
                      {
                        chkPartitionChoices.Label = DataContext.Current.Translations.fenladex_choose_partition_selected_none_par2.FormatSafe(keyShort, unitList.Count);
                      }
                      else if (countSelected == unitList.Count)
                      {
                        chkPartitionChoices.Label = DataContext.Current.Translations.fenladex_choose_partition_selected_all_par2.FormatSafe(keyShort, unitList.Count);
                        chkPartitionChoices.OfficeImageId = "QuickSearchCompletedToday";
                      }
                      else
                      {
                        chkPartitionChoices.Label = DataContext.Current.Translations.fenladex_choose_partition_selected_par3.FormatSafe(keyShort, countSelected, unitList.Count);
                        chkPartitionChoices.OfficeImageId = "OutlookTaskMarkComplete";
                      }
                    }
                  }
                }
              }
              else
              {
                // Fewer than 25 partitions give one flat list sorted by label, with null labels
                // first under Comparer<string>.Default.
                partitions.Sort((@as, by) => Comparer<string?>.Default.Compare(@as.Label, by.Label));

                foreach (Draritix.Data.Partition partition in partitions)
                {
                  // Stops once the running entry count, which includes the notice and the command
                  // entries, reaches MAX_MENU_ENTRIES, and reveals the notice instead.
                  if (menuNameEntries >= MAX_MENU_ENTRIES)
                  {
                    chkTooLongList.Visible = true;

                    break;
                  }

                  RibbonCheckBox chkPartitionChoice = ribbon.Factory.CreateRibbonCheckBox();

                  if (chkPartitionChoice != null)
                  {
                    chkPartitionChoice.Click +=
                      delegate (object sender, RibbonControlEventArgs eventArgs)
                      {
                        OfficeUtility.RibbonPartitionClick(
                          owner,
                          executionOptions,
                          sender,
                          menu);
                      };

                    chkPartitionChoice.Label = partition.Label.MakeMnemonicallySafe();
                    chkPartitionChoice.SuperTip = partition.GetSuperTip(owner, executionOptions);
                    chkPartitionChoice.Tag = partition;
                    chkPartitionChoice.Checked = partition.GetIsSelected(owner, executionOptions);

                    try
                    {
                      OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, chkPartitionChoice);

                      menuNameEntries += 1;
                    }
                    catch (NullReferenceException nullReferenceException)
                    {
                      exceptions.Add(nullReferenceException);
                    }
                  }
                }
              }

              // Inside this branch the count is above one, so the provider item is shown.
              isReadyForUse = partitionCount != 0;
            }
            else if (partitionCount == 1 && partitionInfos.Length > 1)
            {
              // Only one for a single provider: menu for this already shows the only one.
              Draritix.Data.Partition partition = partitionInfo.Partitions.FirstOrDefault();

              // A lone partition under one of several providers still gets a checkbox, since its
              // provider submenu would otherwise be empty.
              RibbonCheckBox chkPartitionChoice = ribbon.Factory.CreateRibbonCheckBox();

              if (chkPartitionChoice != null)
              {
                chkPartitionChoice.Click +=
                  delegate (object sender, RibbonControlEventArgs eventArgs)
                  {
                    OfficeUtility.RibbonPartitionClick(
                      owner,
                      executionOptions,
                      sender,
                      menu);
                  };

                chkPartitionChoice.Label = partition.Label.MakeMnemonicallySafe();
                chkPartitionChoice.SuperTip = partition.GetSuperTip(owner, executionOptions);
                chkPartitionChoice.Tag = partition;
                chkPartitionChoice.Checked = partition.GetIsSelected(owner, executionOptions);

                try
                {
                  OfficeUtility.AddMenuItem(owner, executionOptions, providerItem, chkPartitionChoice);
                }
                catch (NullReferenceException nullReferenceException)
                {
                  exceptions.Add(nullReferenceException);
                }

                isReadyForUse = true;
              }
            }
          }

          providerItem.Visible = isReadyForUse;
        }

        // Runs before the collected exceptions are thrown, so the menu title reflects the
        // selection even when some entries are missing.
        OfficeUtility.FixPartitionsRibbonTitle(owner, executionOptions, menu);

        if (exceptions.Any())
        {
          // Thrown to the caller of LoadPartitions; when the call comes from RibbonPartitionClick,
          // that method's catch reports it.
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenouy008",
            "Part of the partition menu could not be constructed due to a bug in Microsoft Office",
            "Please restart your Microsoft Office product.",
            innerException: ErrorConstants.SimplifyAggregateExceptions(
              owner,
              executionOptions,
              exceptions));
        }
      }
      else
      {
        // Logged off: the cached partition infos are dropped, so the next logon reads fresh ones.
        CacheManager.Current.ResetPartitionInfo();

        menu.Items.Clear();

        menu.Visible = false;
      }
    }

    /// <summary>
    /// Returns the wanted count.
    /// </summary>
    private static int LoadPartitionsGroupMenu(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      IActionRibbon ribbon,
      RibbonMenu ribbonMenu,
      IEnumerable<IGrouping<string?, Draritix.Data.Partition>> partitionGroups,
      string menuLabel,
      Draritix.Data.PartitionInfo partitionInfo,
      RibbonButton? ribbonButtonAll,
      RibbonButton? ribbonButtonDefault,
      RibbonMenu rootMenu,
      int maxDisplay)
    {
      // Adds one submenu labeled menuLabel, holding a submenu per group, but only when there are
      // at least maxDisplay groups; fewer groups add nothing. Returns 1 when the submenu was added
      // and 0 otherwise, and LoadPartitions sums these values to decide on a separator.
      int choicesMade = 0;

      // Materialized so the groups can be counted and then sorted by key, with a null key first.
      IGrouping<string?, Draritix.Data.Partition>[] partitionGroupUsagesBySort = partitionGroups.ToArray();

      if (partitionGroupUsagesBySort.Length >= maxDisplay)
      {
        RibbonMenu menuOwner = ribbon.Factory.CreateRibbonMenu();
        menuOwner.Label = menuLabel;

        OfficeUtility.AddMenuItem(owner, executionOptions, ribbonMenu, menuOwner);

        choicesMade += 1;

        Array.Sort(
          partitionGroupUsagesBySort,
          (@as, by) => Comparer<string?>.Default.Compare(@as.Key, by.Key));

        foreach (IGrouping<string?, Draritix.Data.Partition> partitionGroupUsageOnSort in partitionGroupUsagesBySort)
        {
          string? ownerName = partitionGroupUsageOnSort.Key;

          List<Draritix.Data.Partition> group = partitionGroupUsageOnSort.ToList();

          group.Sort((@as, by) =>
                     {
                       return Comparer<string?>.Default.Compare(@as.Label, by.Label);
                     });

          // One submenu per group key; its label is set after the loop, once the number of
          // selected partitions is known.
          RibbonMenu menu = ribbon.Factory.CreateRibbonMenu();

          OfficeUtility.AddMenuItem(owner, executionOptions, menuOwner, menu);

          bool isFirstGroup = true;

          int partitionsSelected = 0;

          RibbonMenu currentMenu = menu;

          // Groups of two or more start with an 'add all' checkbox tagged ADD_ALL_CHECKBOX_TAG. A
          // click merges the Partition-tagged checkboxes placed directly in this submenu, but not
          // those inside its 'more' submenus.
          if (group.Count > 1)
          {
            RibbonCheckBox chkSelect = ribbon.Factory.CreateRibbonCheckBox();
            chkSelect.Click += new RibbonControlEventHandler(
              (@as, by) =>
                {
                  RibbonPartitionClick(
                    owner,
                    executionOptions,
                    @as,
                    rootMenu);
                });

            chkSelect.Label = DataContext.Current.Translations.fenladex_add_all;
            chkSelect.Tag = OfficeUtility.ADD_ALL_CHECKBOX_TAG;

            OfficeUtility.AddMenuItem(owner, executionOptions, menu, chkSelect);

            OfficeUtility.AddMenuItem(owner, executionOptions, menu, ribbon.Factory.CreateRibbonSeparator());
          }

          // Each sublist from GroupPer fills one menu level. The first goes into the group
          // submenu, and each further one goes into a new 'more' submenu added to the previous
          // level, so three sublists produce the group menu, a 'more' menu inside it, and another
          // inside that.
          foreach (IEnumerable<Draritix.Data.Partition> sublist in group.GroupPer(owner, executionOptions, OfficeUtility.RIBBON_CLICK_MAX_TO_DISPLAY))
          {
            if (isFirstGroup)
            {
              isFirstGroup = false;
            }
            else
            {
              var menuOverflow = ribbon.Factory.CreateRibbonMenu();
              menuOverflow.Label = DataContext.Current.Translations.fenladex_more_3dots;

              OfficeUtility.AddMenuItem(owner, executionOptions, currentMenu, menuOverflow);

              currentMenu = menuOverflow;
            }

            foreach (Draritix.Data.Partition partition in sublist)
            {
              RibbonCheckBox chkPartitionChoice = ribbon.Factory.CreateRibbonCheckBox();
              chkPartitionChoice.Click += new RibbonControlEventHandler(
                (@as, by) =>
                  {
                    RibbonPartitionClick(
                                    owner,
                                    executionOptions,
                                    @as,
                                    rootMenu);
                  });

              chkPartitionChoice.Label = partition.Label.MakeMnemonicallySafe();
              chkPartitionChoice.SuperTip = partition.GetSuperTip(owner, executionOptions);
              chkPartitionChoice.Tag = partition;
              if (partition.GetIsSelected(owner, executionOptions))
              {
                chkPartitionChoice.Checked = true;

                partitionsSelected++;
              }

              OfficeUtility.AddMenuItem(owner, executionOptions, currentMenu, chkPartitionChoice);
            }
          }

          // Label examples for key "North" and 12 partitions: none selected gives "North (12)",
          // all selected gives "North (all 12)" with the completed icon, and three selected give
          // "North (3/12)" with the partial icon. A null key uses the translated no-value text.
          var ownerNameShort = ownerName ?? DataContext.Current.Translations.fenladex_no_value;

          if (partitionsSelected == 0)
          {
            menu.Label = $"{ownerNameShort} ({group.Count:N0})";
          }
          else if (partitionsSelected == group.Count)
          {
            menu.Label = $"{ownerNameShort} (all {group.Count:N0})";
            menu.OfficeImageId = "QuickSearchCompletedToday";
          }
          else
          {
            menu.Label = $"{ownerNameShort} ({partitionsSelected:N0}/{group.Count:N0})";
            menu.OfficeImageId = "OutlookTaskMarkComplete";
            // Only the partial case sets ShowImage explicitly.
            menu.ShowImage = true;
          }
        }
      }

      return choicesMade;
    }

    /// <summary>
    /// Fix ribbonMenu control.Label to provide more info.
    /// </summary>
    private static void FixPartitionsRibbonTitle(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonMenu? menu)
    {
      try
      {
        // The title summarizes the current selection from the cache. For example, with two
        // providers, nothing selected gives the none-selected text, and all partitions of every
        // provider give the all-selected text. One selected partition gives its Name, or its Code
        // when Name is null, and three selected give the count text formatted with 3.
        PartitionInfo[]? partitionInfos = CacheManager.Current.GetPartitionInfos(owner, executionOptions);

        if (partitionInfos != null)
        {
          string title;

          if (partitionInfos.Length == 1)
          {
            // A single provider supplies its own preferred label for its selection.
            title = partitionInfos[0].GetPreferredUiLabelSelectedElements(owner, executionOptions);
          }
          else
          {
            var selectedPartitions = partitionInfos.SelectMany(@as => @as.SelectedPartitions).ToArray();

            if (selectedPartitions is null || selectedPartitions.Length==0)
            {
              title = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_none_selected}");
            }
            else
            {
              // 'All' applies only when every provider reports all of its partitions selected.
              bool allSelectedForAll = (partitionInfos.All(@as => @as.AllPartitionsSelected));

              if (allSelectedForAll)
              {
                title = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_all_selected}");
              }
              else if (selectedPartitions.Length == 1)
              {
                title = selectedPartitions[0].Name ?? selectedPartitions[0].Code;
              }
              else
              {
                title = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "{res:fenladex_par1_selected}").FormatSafe(selectedPartitions.Length);
              }
            }
          }

          // A null menu fails here and ends in the catch below like any other error.
          menu!.Label = title;
        }
      }
      catch (Exception ex)
      {
        // Errors are reported and not thrown, so LoadPartitions goes on to its own check of
        // collected exceptions.
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex,
          false);
      }
    }

    /// <summary>
    /// Handles click on a partition menu item.
    /// </summary>
    private static void RibbonPartitionClick(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      object? partitionChoice,
      RibbonMenu root)
    {
      // Turns a click on any partition menu entry into a new selection. It finds the provider's
      // current partition info, computes the new list of partition codes, applies it, resets the
      // cache and rebuilds the root menu. All failures are reported here and never thrown back
      // into the Office event.
      try
      {
        PartitionInfo partitionInfo;

        IActionRibbon? ribbon;

        // Determine the context in which the ribbon runs.
        if (partitionChoice is RibbonControl control)
        {
          // Checkboxes and buttons carry a Partition or a string tag, so this is usually null at
          // first and is found on a parent menu by the loop below.
          partitionInfo = control.Tag as PartitionInfo;

          // The ribbon's extension must implement IActionRibbon, which is needed at the end for
          // OnAfterPartitionChange and for rebuilding the menu.
          ribbon = control.Ribbon.Extension as IActionRibbon;

          if (ribbon == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenouy009",
              "The ribbon has not the correct type.");
          }

          RibbonControl? rc = control;

          // Walks from the clicked control up through Parent until a level carries a PartitionInfo
          // tag. LoadPartitions sets that tag on the provider submenu or, with one provider, on
          // the root menu; running out of parents throws.
          while (partitionInfo == null)
          {
            if (rc == null)
            {
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenouy006",
                "Could not find partition information.");
            }

            partitionInfo = (rc.Tag as PartitionInfo)!;

            rc = rc.Parent as RibbonControl;
          }

          // And make it current as Outlook does not have a permanent provider loaded
          // with -gateway option.
          PartitionInfo[] partitionInfos = CacheManager.Current.GetPartitionInfos(owner, executionOptions);

          // The tag may hold an older instance, so the current one is looked up: the only one when
          // there is one provider, otherwise the one with the same Provider.
          if ((partitionInfos.Length == 1))
          {
            partitionInfo = partitionInfos[0];
          }
          else
          {
            partitionInfo = partitionInfos.Where(@as => @as.Provider == partitionInfo.Provider).FirstOrDefault();
          }

          if (partitionInfo == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenouy007",
              "Could not find up-to-date partition information.");
          }
        }
        else
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenouy001",
            "The ribbon has not the correct type.");
        }

        // New selection keyed by partition code, so the ContainsKey checks keep a partition from
        // being added twice. The selection stays empty when the clicked control matches none of
        // the cases below.
        Dictionary<string, Draritix.Data.Partition> newPartitions = new Dictionary<string, Draritix.Data.Partition>();

        if (partitionChoice is RibbonButton box)
        {
          var tag = box.Tag as string;

          if (tag != null)
          {
            switch (tag)
            {
              // All: every partition of the provider, replacing the current selection.
              case OfficeUtility.ALL_CHECKBOX_TAG:
              {
                newPartitions = partitionInfo.Partitions.ToList().ToDictionarySafe(
                  owner,
                  executionOptions,
                  @as => @as.Code,
                  @as => @as);

                break;
              }
              // 'Add all' on a button performs the same merge as the checkbox case further down.
              case OfficeUtility.ADD_ALL_CHECKBOX_TAG:
              {
                newPartitions = partitionInfo.SelectedPartitions.ToDictionarySafe(
                  owner,
                  executionOptions,
                  @as => @as.Code,
                  @as => @as);

                RibbonMenu? parentRibbonMenu = box.Parent as RibbonMenu;
                if (parentRibbonMenu == null) { break; }

                foreach (RibbonControl item in parentRibbonMenu.Items)
                {
                  var partition = item.Tag as Draritix.Data.Partition;

                  if (partition != null && !newPartitions.ContainsKey(partition.Code))
                  {
                    // A provider limited to one partition takes a sibling only while the selection
                    // is still empty, so at most the first tagged sibling is added for it. A
                    // multi-select provider takes every sibling.
                    if (newPartitions.Count == 0 || partitionInfo.Provider.SupportsMultipleSelectedPartitions)
                    {
                      newPartitions.AddSafe(
                        owner,
                        executionOptions,
                        partition.Code,
                        partition);
                    }
                  }
                }

                break;
              }
              case OfficeUtility.DEFAULT_CHECKBOX_TAG:
              {
                // When defaults are defined, the selection is exactly the partitions whose codes
                // are in the default list. Without defaults, it is the first partition, but only
                // for a provider that requires a selection; otherwise the selection ends empty.
                if (partitionInfo.DefaultPartitions != null && partitionInfo.DefaultPartitions.Length > 0)
                {
                  newPartitions = partitionInfo.Partitions.
                    ToList().
                    Where(@as => partitionInfo.DefaultPartitions.Contains(@as.Code)).
                    ToDictionarySafe(
                      owner,
                      executionOptions,
                      @as => @as.Code,
                      @as => @as);
                }
                else
                {
                  if (!partitionInfo.Provider.SupportsNoSelectedPartitions)
                  {
                    var partition = partitionInfo.Partitions.FirstOrDefault();

                    newPartitions.AddSafe(
                      owner,
                      executionOptions,
                      partition.Code,
                      partition);
                  }
                }

                break;
              }
              default:
              {
                // An unknown string tag is rejected, so a new command button cannot be ignored
                // silently.
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenouy005",
                  "Unhandled tag value when setting partitions: '{0}'.".FormatSafe(tag));
              }
            }
          }
        }
        else if (partitionChoice is RibbonCheckBox menu)
        {
          // Checked is read when the handler runs and is taken as the state the user wants for
          // this partition.
          var sender = menu.Tag;
          var isMenuChecked = menu.Checked;

          // A string tag other than the add-all tag leaves the selection empty.
          if (sender is string senderString)
          {
            if (senderString == OfficeUtility.ADD_ALL_CHECKBOX_TAG)
            {
              newPartitions = partitionInfo.SelectedPartitions.ToDictionarySafe(
                owner,
                executionOptions,
                @as => @as.Code,
                @as => @as);

              // Every partition box of the group should become a member
              // in the partition selection.
              RibbonMenu? parentRibbonMenu = menu.Parent as RibbonMenu;
              // Only Partition-tagged checkboxes placed directly in this submenu are merged;
              // entries inside its nested 'more' submenus are not reached.
              if (parentRibbonMenu != null)
              {
                foreach (RibbonControl item in parentRibbonMenu.Items)
                {
                  var partition = item.Tag as Draritix.Data.Partition;

                  if (partition != null && !newPartitions.ContainsKey(partition.Code))
                  {
                    if (newPartitions.Count == 0 || partitionInfo.Provider.SupportsMultipleSelectedPartitions)
                    {
                      newPartitions.AddSafe(
                        owner,
                        executionOptions,
                        partition.Code,
                        partition);
                    }
                  }
                }
              }
            }
          }
          else
          {
            Draritix.Data.Partition? chosenPartition = sender as Draritix.Data.Partition;
            if (chosenPartition != null)
            {
              // A multi-select provider starts from the current selection without the clicked
              // partition. A single-select provider starts empty, so a checked box replaces the
              // selection.
              if (partitionInfo.Provider.SupportsMultipleSelectedPartitions)
              {
                newPartitions = partitionInfo.SelectedPartitions.
                  Where(@as => @as.Code != chosenPartition.Code).
                  ToDictionarySafe(
                    owner,
                    executionOptions,
                    @as => @as.Code,
                    @as => @as);
              }

              // Adds the clicked partition when it is now checked, or when the provider requires a
              // selection and nothing else remains. For example, multi-select with A and B
              // selected and B unchecked gives A. Single-select with A selected and B checked
              // gives B. Single-select with A unchecked gives A again if the provider requires a
              // selection, and nothing otherwise.
              if ((!partitionInfo.Provider.SupportsNoSelectedPartitions && newPartitions.Count == 0) || isMenuChecked)
              {
                newPartitions.AddSafe(
                  owner,
                  executionOptions,
                  chosenPartition.Code,
                  chosenPartition);
              }
            }
            else
            {
              // Checkbox tags are either strings or Partition objects; anything else is reported
              // as an error.
              string? senderTypeName = sender?.GetType().Name;

              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenouy003",
                "Unsupported partition chooser type '" + senderTypeName + "'.");
            }
          }
        }

        // A provider that requires at least one partition gets a validation report when the
        // computed selection is empty.
        if (!partitionInfo.Provider.SupportsNoSelectedPartitions && !newPartitions.Any())
        {
          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            new ValidationException(
              owner,
              executionOptions,
              "itgenarn037",
              DataContext.Current.Translations.fenladex_provider_does_not_support_zero_partitions_par1.FormatSafe(partitionInfo.Provider.GetPartitionsLabelSingular(owner, executionOptions)))
            );
        }

        try
        {
          // Only the partition codes are handed on.
          string[] newPartitionArray = newPartitions.Values.Select(@as => @as.Code).ToArray();

          if (partitionInfo is { })
          {
            // A non-success state that came without an exception is reported, with the attempted
            // codes attached and joined by a comma.
            if (!partitionInfo.Provider.SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, newPartitionArray).IsSuccessState())
            {
              var exception = new DraritixSystemException(
                owner,
                executionOptions,
                "itgenouy002",
                "Changing the active partitions was not successful, but didn't return an exception either.");

              exception.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-office-handle-partition-list",
                StringifyFormat.JoinNull(", ", newPartitionArray));

              ApplicationErrorHelper.HandleUnexpectedException(
                owner,
                executionOptions,
                null,
                exception);
            }
          }
          else
          {
            DataContext.Current.GetConnectionManager(owner, executionOptions).SetSelectedPartitions(
              owner,
              executionOptions,
              SetPartitionMode.SpecificList,
              "itgenutz202",
              newPartitionArray);
          }
        }
        finally
        {
          // The cache is reset even when applying failed, so the rebuild below reads the
          // provider's actual state.
          CacheManager.Current.ResetPartitionInfo();
        }

        // The ribbon is notified first, and then the root menu is rebuilt from the freshly reset
        // cache, which replaces all of its items, including the one just clicked.
        ribbon.OnAfterPartitionChange(owner, executionOptions);
        OfficeUtility.LoadPartitions(owner, executionOptions, ribbon, root);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex,
          false);
      }
    }


    /// <summary>
    /// Get the split button enabled status (Microsoft Outlook).
    /// </summary>
    public static bool GetRibbonSplitButtonEnabled(
      GlobalState? owner,
      ExecutionOptions? executionOptions,
      RibbonSplitButton ribbonSplitButton)
    {
      // Reads the lead part's enabled state. A null split button, a NullReferenceException and a
      // COMException all give false, the latter two after reporting, so a caller cannot tell a
      // disabled button from a failed read.
      if (ribbonSplitButton != null)
      {
        try
        {
          return ribbonSplitButton.ButtonEnabled;
        }
        catch (NullReferenceException nullReferenceException)
        {
          var exception = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenarn082",
            DataContext.Current.Translations.fenladex_could_not_change_availability_split_button_major_internal_microsoft_office_failure,
            DataContext.Current.Translations.fenladex_close_restart_office_product_dot);

          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-null-reference", nullReferenceException.ToString());

          try
          {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-control-name", ribbonSplitButton.Name);
          }
          catch (Exception accessException)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{accessException}' on access of Name for ribbon split button.", "itgenuty964");
          }

          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            false);

          return false;
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
          Exception exception = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenarn083",
            DataContext.Current.Translations.fenladex_could_not_change_availability_split_button_major_internal_microsoft_office_failure,
            DataContext.Current.Translations.fenladex_please_try_again,
            innerException: comException);

          try
          {
            comException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-split-control-name", ribbonSplitButton.Name);
          }
          catch (Exception ex)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignored any exception '{ex}' on access of Name for ribbon split button.", "itgenuty965");
          }

          ApplicationErrorHelper.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            exception,
            false);

          return false;
        }
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Same once-only pattern as the Office version check. The flag is set in finally, so a failed
    /// VSTO lookup throws only on the first call, and later calls return without checking.
    /// </summary>
    private static readonly object CheckVSTOVersion_Lock = new object();
    private static bool CheckVSTOVersion_Verified = false;

    /// <summary>
    /// Check whether the version of Visual Studio Tools for Office (VSTO) is supported by the program.
    /// </summary>
    public static void CheckVstoVersion(
      GlobalState? owner,
      ExecutionOptions? executionOptions)
    {
      if (!CheckVSTOVersion_Verified)
      {
        lock (CheckVSTOVersion_Lock)
        {
          if (!CheckVSTOVersion_Verified)
          {
            try
            {
              string? vstoVersion;

              // When the registry lookup reports failure, the caller gets a ValidationException
              // with a user message and a hint; otherwise the version found is traced.
              if (!UtilityBase.Current.GetVstoRedistributableVersionInRegistry(owner, executionOptions, out vstoVersion))
              {
                throw new ValidationException(
                  owner,
                  executionOptions,
                  "itgenube160",
                  DataContext.Current.Translations.fenladex_ube160_user_message,
                  DataContext.Current.Translations.fenladex_ube160_hint);
              }
              else
              {
                DraritixTrace.WriteLine(owner, executionOptions, "Microsoft VSTO version: " + vstoVersion, "itgenuty966");
              }
            }
            finally
            {
              CheckVSTOVersion_Verified = true;
            }
          }
        }
      }
    }
  }
}
