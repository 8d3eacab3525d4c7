using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Describes the current thread, the user interface thread of the host and the dispatcher of the WPF application, and writes that description to the trace.
/// </summary>
public static class UiThreadDiagnostics
{
    /// <summary>
    /// Describes the current thread, the user interface thread of the host (if any) and the WPF application dispatcher.
    /// </summary>
    public static string Describe()
    {
        try
        {
            var currentThread = Thread.CurrentThread;
            var userInterfaceThread = UIHelper.UIThread;
            var application = System.Windows.Application.Current;
            // Application.Current is null when no WPF application exists in the domain, which
            // makes the dispatcher null and the description "no WPF application".
            var applicationDispatcher = (application as DispatcherObject)?.Dispatcher;

            var userInterfaceThreadDescription = userInterfaceThread == null
                ? "none registered"
                : $"thread {userInterfaceThread.ManagedThreadId} (alive {userInterfaceThread.IsAlive}, {userInterfaceThread.GetApartmentState()})";

            // ShutdownMode is a dependency property of the application, so it is read only when
            // the application dispatcher runs on this thread; reading it from another thread would
            // throw.
            var shutdownModeDescription = applicationDispatcher != null && !IsOnAnotherThread(applicationDispatcher)
                ? application.ShutdownMode.ToString()
                : "not readable from this thread";

            var applicationDescription = applicationDispatcher == null
                ? "no WPF application"
                : $"WPF application dispatcher on thread {applicationDispatcher.Thread.ManagedThreadId} " +
                  $"(alive {applicationDispatcher.Thread.IsAlive}, {applicationDispatcher.Thread.GetApartmentState()}, " +
                  $"shutdown started {applicationDispatcher.HasShutdownStarted}, shutdown mode {shutdownModeDescription})";

            return $"current thread {currentThread.ManagedThreadId} ({currentThread.GetApartmentState()}, " +
                   $"thread pool {currentThread.IsThreadPoolThread}), user interface thread of the host {userInterfaceThreadDescription}, " +
                   $"{applicationDescription}, dispatcher of the current thread {(Dispatcher.FromThread(currentThread) != null ? "exists" : "does not exist")}";
        }
        catch (Exception e)
        {
            // Diagnostics must not throw into the code opening the window; the failure is returned
            // as part of the description instead.
            return "the threads could not be described: " + e.GetType().Name + ": " + e.Message;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the dispatcher of the WPF application belongs to another thread than the current thread.
    /// 
    /// A window shown from the current thread while such a dispatcher is running can block or fail on a synchronous call to that dispatcher.
    /// </summary>
    public static bool IsApplicationDispatcherOnAnotherThread()
    {
        try
        {
            // A null dispatcher counts as not on another thread, so the absence of a WPF
            // application never raises the warning.
            return IsOnAnotherThread((System.Windows.Application.Current as DispatcherObject)?.Dispatcher);
        }
        catch (Exception)
        {
            // A failed check is treated as no mismatch, so diagnostics never break the caller.
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the dispatcher belongs to another thread than the current thread.
    /// </summary>
    public static bool IsOnAnotherThread(Dispatcher dispatcher)
    {
        // Comparing managed thread ids avoids calling into the dispatcher, which would need its
        // own thread.
        return dispatcher != null && dispatcher.Thread.ManagedThreadId != Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// Writes the description of the current threads to the trace, with a warning when the dispatcher of the WPF application belongs to another thread than the current one.
    /// </summary>
    public static void Trace(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string situation,
        string messageCode,
        string mismatchMessageCode)
    {
        try
        {
            var description = Describe();

            // The description is always written at debug level; the mismatch warning below repeats
            // it so the warning stands on its own.
            DraritixTrace.WriteLine(owner, executionOptions, $"{situation}: {description}.", messageCode, level: LoggingLevel.Debug);

            // The mismatch is checked again rather than parsed from the description, because
            // Describe returns only text.
            if (IsApplicationDispatcherOnAnotherThread())
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"{situation}: the WPF application belongs to another thread than the current one; a window shown here can block or fail with an invalid window handle (0x80070578) on a synchronous call to the application dispatcher: {description}.",
                    mismatchMessageCode,
                    level: LoggingLevel.Warning);
            }
        }
        catch (Exception e)
        {
            // Any failure while tracing is reported under a fixed message code instead of
            // propagating to the caller.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Recording the threads for '{situation}' failed: {e}",
                "itgenuth005",
                level: LoggingLevel.Warning);
        }
    }
}
