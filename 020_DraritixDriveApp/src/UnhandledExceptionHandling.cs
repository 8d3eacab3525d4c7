/*
 * Hooks the process, task scheduler and UI dispatcher exception events and passes each exception
 * to ApplicationExceptionReporter, along with two display callbacks: an UnexpectedErrorWindow and
 * a native Windows message box. Dispatcher exceptions are marked handled and shown as errors the
 * app survives. Process-level unhandled exceptions use a window saying the process ends, and the
 * reporting thread blocks until the user closes it. Exceptions passed to Report are remembered
 * weakly, so an unobserved task fault whose exceptions were all reported already is skipped.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Avalonia.Threading;
using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

public static class UnhandledExceptionHandling
{
  [DllImport("user32.dll", CharSet = CharSet.Unicode)]
  private static extern int MessageBoxW(nint window, string text, string title, uint style);

  private static int processRegistrationState;
  private static int dispatcherRegistrationState;

  public static UnexpectedErrorWindow LastShown { get; set; }

  public static void RegisterProcessHandlers()
  {
    // Exchange returns the previous value. The first caller sees 0 and subscribes, while later or
    // concurrent callers see 1 and return, so each handler is attached only once.
    if (Interlocked.Exchange(ref processRegistrationState, 1) != 0)
      return;

    AppDomain.CurrentDomain.UnhandledException        += OnUnhandledException;
    TaskScheduler.           UnobservedTaskException  += OnUnobservedTaskException;
  }

  public static void RegisterDispatcherHandler()
  {
    if (Interlocked.Exchange(ref dispatcherRegistrationState, 1) != 0)
      return;

    Dispatcher.UIThread.UnhandledException += OnDispatcherUnhandledException;
  }

  public static void OnDispatcherUnhandledException
    ( object                                sender
    , DispatcherUnhandledExceptionEventArgs e
    )
  {
    Report
      ( e.Exception
      , exception => Show(exception, processEnds: false)
      , ShowMessageBox
      );

    // Marking the exception handled keeps the dispatcher running after it is reported.
    e.Handled = true;
  }

  private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
  {
    // A thrown non-Exception object casts to null, which Report passes on without recording it.
    // The one-argument Show blocks this thread until the window closes.
    Report
      ( args.ExceptionObject as System.Exception
      , (Action<System.Exception>)Show
      , ShowMessageBox
      );
  }

  private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
  {
    // Flatten merges nested aggregates. With exactly one inner exception that exception is
    // reported itself; with two or more, the whole aggregate is reported.
    var aggregate = args.Exception.Flatten();
    var exception = aggregate.InnerExceptions.Count == 1 ? aggregate.InnerExceptions[0] : aggregate;

    // When every inner exception was already passed to Report, for example by the dispatcher
    // handler, this returns without calling SetObserved.
    var handledByCaller = aggregate.InnerExceptions.All
      (item => reported.TryGetValue(item, out _));

    if (handledByCaller)
      return;

    args.SetObserved();

    // The window is posted to the UI thread at Background priority and the message box is queued
    // to the thread pool, so this handler's thread never waits for the user.
    Report
      ( exception
      , captured => Dispatcher.UIThread.Post
          (() => Show(captured, processEnds: false), DispatcherPriority.Background)
      , (text, title) => ThreadPool.QueueUserWorkItem
          (_ => ShowMessageBox(text, title))
      );
  }

  private static void Report
    ( System.Exception        exception
    , Action<System.Exception> showException
    , Action<string, string>   showMessageBox
    )
  {
    // Any failure while building the context or reporting is swallowed, so an exception handler
    // never throws itself.
    try
    {
      var (globalState, executionOptions) = GetContext();

      // The weak table does not keep exceptions alive, and TryAdd leaves an existing entry
      // unchanged.
      if (exception is not null)
        reported.TryAdd(exception, reportedMarker);

      ApplicationExceptionReporter.Report(globalState, executionOptions, exception, showException, showMessageBox);
    }
    catch
    {
    }
  }

  /// <summary>
  /// Blocks the caller until the user closes the window. On the UI thread, a nested dispatcher
  /// frame keeps processing messages until ClosedTask completes and ends the frame.
  /// </summary>
  private static void Show(System.Exception exception)
  {
    var dispatcher = Dispatcher.UIThread;

    if (dispatcher.CheckAccess())
    {
      var frame = new DispatcherFrame();

      Show(exception, processEnds: true)
        .ClosedTask.GetAwaiter().OnCompleted(() => frame.Continue = false);

      dispatcher.PushFrame(frame);

      return;
    }

    // Off the UI thread, this waits up to 30 seconds for the UI thread to begin opening the window
    // and throws TimeoutException otherwise. It then blocks on the window and on its ClosedTask.
    using var started = new ManualResetEventSlim(false);

    var opening = dispatcher.InvokeAsync
      ( () =>
        {
          started.Set();

          return Show(exception, processEnds: true);
        }
      )
     .GetTask();

    if (!started.Wait(TimeSpan.FromSeconds(30)))
      throw new TimeoutException
        ($"The user interface thread did not start showing the exception within {30} seconds.");

    opening.GetAwaiter().GetResult()
           .ClosedTask.GetAwaiter().GetResult();
  }

  /// <summary>
  /// Opens the window without waiting for it to close and records it in LastShown.
  /// </summary>
  private static UnexpectedErrorWindow Show(System.Exception exception, bool processEnds)
  {
    var window = new UnexpectedErrorWindow(exception, processEnds);

    window.Show();
    window.Activate();

    LastShown = window;

    return window;
  }

  private static void ShowMessageBox(string text, string title)
  {
    try
    {
      // On other platforms this returns silently without showing anything.
      if (!OperatingSystem.IsWindows())
        return;

      MessageBoxW(0, text, title, 0x00000000 /*MB_OK*/ | 0x00000010 /*MB_ICONERROR*/);
    }
    catch (System.Exception ex)
    {
      DriveTrace.Write("itgendrv138", LoggingLevel.Warning, $"Showing an exception in a message box failed with: {ex}");
    }
  }

  private static (GlobalState GlobalState, ExecutionOptions ExecutionOptions) GetContext()
  {
    // The context is rebuilt from the boot state on every report.
    var globalState      = GlobalState.FromBootState();
    var executionOptions = ExecutionOptions.GetDefaultExecutionOptions
      ( globalState
      , null
      , typeof(Program).Assembly
      , true
      , "GetContext"
      );

    return (globalState, executionOptions);
  }

  private const int    dispatcherFrameTimeoutInSeconds = 30;
  private const uint   MB_OK        = 0x00000000;
  private const uint   MB_ICONERROR = 0x00000010;

  private static readonly object                                                             reportedMarker = new();
  private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<System.Exception, object> reported      = new();
}
