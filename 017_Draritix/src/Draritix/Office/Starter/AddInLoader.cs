/*
 * Starts an Office add-in that is built as a separate assembly. InitializeAddIn reads startup.json
 * into starterConfig, loads the add-in assembly from a search path, then creates and initializes
 * the add-in type while the ribbon type is resolved in parallel. CreateRibbonObjects later
 * instantiates the ribbon, and ForwardShutdown passes shutdown on to the add-in instance. An
 * AssemblyResolve handler loads the add-in's dependencies from the same search path. First-chance
 * exceptions are traced from InitializeAddIn until CreateRibbonObjects finishes, and an optional
 * file system monitor traces disk activity.
 */
namespace Draritix.Office.Starter
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime.ExceptionServices;
  using System.Security;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Web.Script.Serialization;
  using System.Windows.Forms;
  using Microsoft.Office.Tools;
  using Microsoft.Office.Tools.Ribbon;
  using Draritix.Office.Starter;

  /// <summary>
  /// Holds the state that one add-in start shares across its steps: the configuration, the loaded
  /// assembly, the preloaded ribbon type and the created add-in instance.
  /// </summary>
  class AddInLoader
  {
    public AddInLoader()
    {
    }

    /// <summary>
    /// Only the exact value "true", compared case-insensitively, turns the file system monitor on;
    /// any other value or an unset variable leaves it off.
    /// </summary>
    private const string ENVIRONMENT_VARIABLE_SETTINGS_OFFICE_MONITOR_FILES = "DRARITIX_OFFICE_MONITOR_FILES";

    /// <summary>
    /// Set by LoadConfig. Almost every later step throws an OfficeStarterException while this is
    /// still null, so LoadConfig must run first.
    /// </summary>
    private Config starterConfig;

    /// <summary>
    /// Set in InitializeAddIn before Parallel.Invoke starts, so both parallel branches can read it
    /// without waiting on each other.
    /// </summary>
    private Assembly addInAssembly;
    /// <summary>
    /// Written by PreloadRibbonType on a parallel branch. CreateRibbonObjects reuses it when set
    /// and otherwise resolves the type itself.
    /// </summary>
    private Type ribbonType;
    /// <summary>
    /// Kept so that ForwardShutdown can reach the add-in after start-up; it stays null if
    /// instantiation failed.
    /// </summary>
    private AddInBase loadedAddInInstance;

    /// <summary>
    /// Lazily built as LocalAppData plus "FusionDownloadCacheLockV3.dat". The file monitor handlers
    /// use it to tell activity on that lock file apart from other activity.
    /// </summary>
    private static string fusionLockerFilePath;
    static readonly object fusionLockerFilePathLocker = new object();

    public static string FusionLockerFilePath
    {
      get
      {
        // Double-checked locking: the first test skips the lock once a value is cached, and the
        // second stops two threads from both building and tracing it. An empty result is not
        // cached, so it is computed again on the next read.
        if (string.IsNullOrEmpty( fusionLockerFilePath ))
        {
          lock (fusionLockerFilePathLocker)
          {
            if (string.IsNullOrEmpty( fusionLockerFilePath ))
            {
              // If LocalAppData is unset, FusionLockerPath is null and Path.Combine throws
              // ArgumentNullException here.
              fusionLockerFilePath = Path.Combine( FusionLockerPath, "FusionDownloadCacheLockV3.dat" );
              DraritixTrace.WriteLine( "Fusion download cache lock file path is '" + fusionLockerFilePath + "'.", "itgenosr078" );
            }
          }
        }

        return fusionLockerFilePath;
      }
    }

    private static string fusionLockerPath;
    static readonly object fusionLockerPathLocker = new object();

    /// <summary>
    /// Same lazy, double-checked pattern as FusionLockerFilePath. It returns the raw value of the
    /// LocalAppData environment variable, or null when that variable is not set.
    /// </summary>
    public static string FusionLockerPath
    {
      get
      {
        if (string.IsNullOrEmpty( fusionLockerPath ))
        {
          lock (fusionLockerPathLocker)
          {
            if (string.IsNullOrEmpty( fusionLockerPath ))
            {
              fusionLockerPath = Environment.GetEnvironmentVariable( "LocalAppData" );
              DraritixTrace.WriteLine( "Fusion locker path is '" + fusionLockerPath + "'.", "itgenosr079" );
            }
          }
        }

        return fusionLockerPath;
      }
    }

    /// <summary>
    /// Optional diagnostics. When enabled, two watchers cover the whole of c:\ and trace every
    /// event they see. The watchers are stored in static fields so that they stay referenced and
    /// keep raising events after this method returns.
    /// </summary>
    private void InitializeFileSystemMonitor()
    {
      bool monitor = string.Equals( Environment.GetEnvironmentVariable( ENVIRONMENT_VARIABLE_SETTINGS_OFFICE_MONITOR_FILES ), "true", StringComparison.OrdinalIgnoreCase );

      if (monitor)
      {
        DraritixTrace.WriteLine( "File system monitor activated by setting the environment variable " + ENVIRONMENT_VARIABLE_SETTINGS_OFFICE_MONITOR_FILES + " to true.", "itgenosr076" );
        // This watcher covers name, attribute, size, write, creation and security changes. Each
        // kind of event goes to its own handler below.
        changeFileSystemWatcher = new FileSystemWatcher();
        changeFileSystemWatcher.Path = @"c:\";
        changeFileSystemWatcher.IncludeSubdirectories = true;
        // 65536 bytes is the buffer for events that have not yet been handled. A recursive watch
        // on a whole drive can fill it, and the Error handler then receives the overflow.
        changeFileSystemWatcher.InternalBufferSize = 65536;
        // An empty filter watches every file, not just files with particular names.
        changeFileSystemWatcher.Filter = "";
        changeFileSystemWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;

        changeFileSystemWatcher.Changed += new FileSystemEventHandler( this.ChangeFileSystemWatcher_Changed );
        changeFileSystemWatcher.Created += new FileSystemEventHandler( this.ChangeFileSystemWatcher_Created );
        changeFileSystemWatcher.Deleted += new FileSystemEventHandler( this.ChangeFileSystemWatcher_Deleted );
        changeFileSystemWatcher.Error += new ErrorEventHandler( this.ChangeFileSystemWatcher_Error );
        changeFileSystemWatcher.Renamed += new RenamedEventHandler( this.ChangeFileSystemWatcher_Renamed );

        // monitor is always true inside this branch, so assigning it here simply starts raising
        // events.
        changeFileSystemWatcher.EnableRaisingEvents = monitor;

        // A second watcher reacts only to LastAccess changes. Its Changed events therefore mean a
        // file was read, and they are traced as "Read".
        readFileSystemWatcher = new FileSystemWatcher();
        readFileSystemWatcher.Path = @"c:\";
        readFileSystemWatcher.IncludeSubdirectories = true;
        readFileSystemWatcher.InternalBufferSize = 65536;
        readFileSystemWatcher.Filter = "";
        readFileSystemWatcher.NotifyFilter = NotifyFilters.LastAccess;
        readFileSystemWatcher.Changed += new FileSystemEventHandler( this.ReadFileSystemWatcher_Changed );

        readFileSystemWatcher.EnableRaisingEvents = monitor;
      }
      else
      {
        DraritixTrace.WriteLine( "File system monitor NOT activated since the environment variable " + ENVIRONMENT_VARIABLE_SETTINGS_OFFICE_MONITOR_FILES + " is not true.", "itgenosr077" );
      }
    }

    /// <summary>
    /// Static, so one pair of watchers serves the whole process. A second AddInLoader that enables
    /// monitoring replaces the references held here.
    /// </summary>
    static FileSystemWatcher changeFileSystemWatcher;
    static FileSystemWatcher readFileSystemWatcher;

    /// <summary>
    /// The path is compared with ordinary string equality, so only an exact match of the full path
    /// is skipped.
    /// </summary>
    private void ReadFileSystemWatcher_Changed( object sender, FileSystemEventArgs e )
    {
      if (e.FullPath != FusionLockerPath)
      {
        DraritixTrace.WriteLine( $"Read {e.FullPath}", "itgenosr003" );
      }
    }

    private void ChangeFileSystemWatcher_Changed( object sender, FileSystemEventArgs e )
    {
      if (e.FullPath != FusionLockerPath)
      {
        DraritixTrace.WriteLine( $"Change {e.ChangeType} {e.FullPath}", "itgenosr004" );
      }
    }

    /// <summary>
    /// Creation and deletion of the Fusion lock file itself are traced as lock maintenance rather
    /// than as ordinary file activity.
    /// </summary>
    private void ChangeFileSystemWatcher_Created( object sender, FileSystemEventArgs e )
    {
      if (e.FullPath != FusionLockerFilePath)
      {
        DraritixTrace.WriteLine( $"Created {e.ChangeType} {e.FullPath}", "itgenosr005" );
      }
      else
      {
        DraritixTrace.WriteLine( $"Maintain Fusion download cache lock ({e.ChangeType}).", "itgenosr006" );
      }
    }

    private void ChangeFileSystemWatcher_Deleted( object sender, FileSystemEventArgs e )
    {
      if (e.FullPath != FusionLockerFilePath)
      {
        DraritixTrace.WriteLine( $"Deleted {e.ChangeType} {e.FullPath}", "itgenosr007" );
      }
      else
      {
        DraritixTrace.WriteLine( $"Maintain Fusion download cache lock ({e.ChangeType}).", "itgenosr008" );
      }
    }

    /// <summary>
    /// Raised, among other cases, when the internal buffer overflows. The exception message is
    /// traced on a separate line from the header.
    /// </summary>
    private void ChangeFileSystemWatcher_Error( object sender, ErrorEventArgs e )
    {
      DraritixTrace.WriteLine( $"File access error.", "itgenosr009" );
      DraritixTrace.WriteLine( e.GetException().Message, "itgenosr010" );
    }

    /// <summary>
    /// Renames are traced with both the old and the new path, and no path is filtered out here.
    /// </summary>
    private void ChangeFileSystemWatcher_Renamed( object sender, RenamedEventArgs e )
    {
      DraritixTrace.WriteLine( $"Renamed {e.ChangeType} {e.OldFullPath} to {e.FullPath}", "itgenosr011" );
    }

    /// <summary>
    /// Stamped by the FirstChanceExceptionBeforeHandling setter each time a new exception is
    /// recorded, not for every first-chance exception.
    /// </summary>
    public DateTime DateTimeFirstChanceExceptionBeforeHandlingUtc { get; private set; }
    /// <summary>
    /// Counts recorded exceptions only. A repeat of the type that was last recorded is not counted,
    /// so a run of the same type adds just 1.
    /// </summary>
    public Int64 NumberFirstChanceExceptionsRegistered { get; private set; }

    /// <summary>
    /// Static backing field, shared by every instance, while the timestamp and counter beside it
    /// are per instance.
    /// </summary>
    static Exception firstChanceExceptionBeforeHandling;
    public Exception FirstChanceExceptionBeforeHandling
    {
      get
      {
        return firstChanceExceptionBeforeHandling;
      }
      private set
      {
        // Assigning through this setter is the only place where the timestamp and counter change,
        // so all three values move together.
        firstChanceExceptionBeforeHandling = value;
        DateTimeFirstChanceExceptionBeforeHandlingUtc = DateTime.UtcNow;

        NumberFirstChanceExceptionsRegistered++;
      }
    }

    /// <summary>
    /// Set together with each recorded exception. It is not read anywhere in this class.
    /// </summary>
    static DateTime? firstChanceExceptionBeforeHandlingRegistrationMomentUtc = null;

    /// <summary>
    /// Per-thread re-entry guard. Tracing inside the handler can itself throw, which raises a new
    /// first-chance exception on the same thread; the guard makes that nested call return at once
    /// instead of recursing.
    /// </summary>
    [ThreadStatic]
    static bool firstChanceExceptionBeforeHandlingAlreadyActive = false;

    /// <summary>
    /// Updated with Interlocked because nested calls can happen on any number of threads at once.
    /// </summary>
    static long firstChanceExceptionHandlingRecursionsSkipped = 0;

    /// <summary>
    /// The attributes let the handler also receive corrupted-state exceptions, which the runtime
    /// otherwise does not deliver to managed handlers.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    [SecurityCritical]
    private void CurrentDomain_FirstChanceException( object sender, FirstChanceExceptionEventArgs e )
    {
      Exception ex = e.Exception;

      if (ex == null)
        return;

      // Only nested calls on the same thread are skipped. Exceptions on other threads run the
      // handler at the same time and share the static state.
      if (firstChanceExceptionBeforeHandlingAlreadyActive)
      {
        Interlocked.Increment( ref firstChanceExceptionHandlingRecursionsSkipped );
        return;
      }

      // Reset in finally, so one failure inside the handler cannot leave this thread's tracing off
      // for good.
      firstChanceExceptionBeforeHandlingAlreadyActive = true;

      try
      {
        // Deduplicates by exception type against the last one recorded. For example, the sequence
        // IOException, IOException, ObjectDisposedException, IOException logs three times: the
        // second IOException is skipped.
        if (( this.FirstChanceExceptionBeforeHandling == null ) || ( this.FirstChanceExceptionBeforeHandling.GetType() != ex.GetType() ))
        {
          this.FirstChanceExceptionBeforeHandling = ex;
          firstChanceExceptionBeforeHandlingRegistrationMomentUtc = DateTime.UtcNow;

          string sExceptionType = ex.GetType().Name;
          DraritixTrace.WriteLine( "First chance exception handling of type '" + sExceptionType + "':", "itgenosr012" );

          // These types usually signal routine cancellation, disposal or teardown. Their message
          // is still logged, but the costly stack trace is not.
          bool bUnAttendableException =
            ex is ObjectDisposedException
            || ex is System.Threading.Tasks.TaskCanceledException
            || ex is System.OperationCanceledException
            || ex is System.Threading.ThreadAbortException
            || ex is AppDomainUnloadedException
            ;

          DraritixTrace.WriteLine( ex.Message, "itgenosr013" );

          // Environment.StackTrace is the current stack, which inside a first-chance handler is
          // the stack at the point where the exception was raised.
          if (!bUnAttendableException)
          {
            string sStackTrace = Environment.StackTrace;

            if (!String.IsNullOrEmpty( sStackTrace ))
            {
              DraritixTrace.WriteLine( "Stack trace:", "itgenosr014" );
              DraritixTrace.WriteLine( sStackTrace, "itgenosr015" );
            }
            else
            {
              DraritixTrace.WriteLine( "Stack trace unavailable.", "itgenosr016" );
            }
          }
        }
      }
      finally
      {
        firstChanceExceptionBeforeHandlingAlreadyActive = false;
      }
    }

    /// <summary>
    /// Static, so the handler is not tied to any instance. Removing it in
    /// UninitializeExceptionHandler matches by method alone.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    [SecurityCritical]
    static private void CurrentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
    {
      // Non-terminating unhandled exceptions pass through without any trace.
      if (e.IsTerminating)
      {
        DraritixTrace.WriteLine( "Handle unhandled exception on current domain.", "itgenosr017" );
        DraritixTrace.WriteLine( $"CLR is terminating: {e.IsTerminating}", "itgenosr018" );

        DraritixTrace.WriteLine( $"Details:", "itgenosr019" );

        // ExceptionObject can be a non-Exception object thrown from non-CLS code. In that case
        // only the header lines are written.
        if (( e.ExceptionObject != null ) && ( e.ExceptionObject is Exception ))
        {
          DraritixTrace.WriteLine( $"Message of exception:", "itgenosr020" );
          DraritixTrace.WriteLine( ( (Exception) e.ExceptionObject ).Message, "itgenosr021" );

          DraritixTrace.WriteLine( $"Stack trace of exception:", "itgenosr022" );

          // Environment.StackTrace is the stack of this handler's own call, captured while the
          // runtime delivers the event.
          string sStackTrace = Environment.StackTrace;

          if (!String.IsNullOrEmpty( sStackTrace ))
          {
            DraritixTrace.WriteLine( sStackTrace, "itgenosr023" );
          }
          else
          {
            DraritixTrace.WriteLine( "Stack trace unavailable.", "itgenosr024" );
          }

          DraritixTrace.WriteLine( $"End of exception details", "itgenosr025" );
        }
      }
    }

    /// <summary>
    /// Called at the start of InitializeAddIn. CreateRibbonObjects undoes it in its finally block,
    /// so exception tracing covers start-up only.
    /// </summary>
    internal void InitializeExceptionHandler()
    {
      AppDomain currentDomain = AppDomain.CurrentDomain;
      currentDomain.FirstChanceException += new EventHandler<FirstChanceExceptionEventArgs>( this.CurrentDomain_FirstChanceException );
      currentDomain.UnhandledException += new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );

      DraritixTrace.WriteLine( "Initialized custom exception handling.", "itgenosr026" );
    }

    internal void UninitializeExceptionHandler()
    {
      AppDomain currentDomain = AppDomain.CurrentDomain;
      // A newly built delegate is equal to the registered one because both have the same target
      // and method, so this removes the earlier subscription.
      currentDomain.FirstChanceException -= new EventHandler<FirstChanceExceptionEventArgs>( this.CurrentDomain_FirstChanceException );
      currentDomain.UnhandledException -= new UnhandledExceptionEventHandler( CurrentDomain_UnhandledException );

      DraritixTrace.WriteLine( "Removed custom exception handling.", "itgenosr027" );
    }

    /// <summary>
    /// Only inspects and traces the app domain setup; it changes no setting. The configuration
    /// check makes it depend on LoadConfig having run.
    /// </summary>
    private void InitializeShadowCopy()
    {
      if (starterConfig == null)
      {
        throw new OfficeStarterException( "itgenosr092", "Starter configuration is missing for initialization of shadow copy." );
      }

      AppDomainSetup appSetup = AppDomain.CurrentDomain.SetupInformation;

      string shadowCopyFiles = appSetup.ShadowCopyFiles;

      DraritixTrace.WriteLine( "*** App domain status ***", "itgenosr028" );

      // ShadowCopyFiles is a string property, and only the exact text "true" counts as on.
      if (shadowCopyFiles == "true")
      {
        DraritixTrace.WriteLine( "WARNING! Shadow copy of files is ON.", "itgenosr029" );

        if (string.IsNullOrEmpty( appSetup.ShadowCopyDirectories ))
        {
          DraritixTrace.WriteLine( "Shadow copy directories (derived): " + appSetup.ApplicationBase + ", " + appSetup.PrivateBinPath, "itgenosr030" );
        }
        else
        {
          DraritixTrace.WriteLine( "Shadow copy directories: " + appSetup.ShadowCopyDirectories, "itgenosr031" );
        }
      }
      else
      {
        DraritixTrace.WriteLine( "Shadow copy of files is OFF.", "itgenosr079" );
      }

      DraritixTrace.WriteLine( "Domain configuration file: " + appSetup.ConfigurationFile, "itgenosr032" );
      DraritixTrace.WriteLine( "Domain application name: " + appSetup.ApplicationName, "itgenosr033" );
      DraritixTrace.WriteLine( "Domain cache path: " + appSetup.CachePath, "itgenosr034" );
      DraritixTrace.WriteLine( "Domain application base: " + appSetup.ApplicationBase, "itgenosr035" );
      DraritixTrace.WriteLine( "Domain private bin path: " + appSetup.PrivateBinPath, "itgenosr036" );
      DraritixTrace.WriteLine( "Domain loader optimization: " + appSetup.LoaderOptimization.ToString(), "itgenosr037" );
    }

    /// <summary>
    /// Entry point for start-up. The order of steps matters: exception tracing first, then the
    /// resolver, the monitor and the configuration. Failures after the configuration has loaded are
    /// shown to the user in a message box and swallowed, but failures in LoadConfig or
    /// InitializeShadowCopy propagate to the caller.
    /// </summary>
    public void InitializeAddIn( object factory, IServiceProvider serviceProvider )
    {
      DraritixTrace.WriteLine( Hosting.LongPathSupport.GetLongPathStatus(), "itgenosr115" );

      // Registered first, so that exceptions raised by the later steps are already traced.
      InitializeExceptionHandler();

      DraritixTrace.WriteLine( "Register temporary custom loader for Office starter.", "itgenosr038" );
      // Must be registered before the add-in assembly loads, because the add-in's dependencies are
      // resolved through it from the same search path.
      AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler( this.CurrentDomain_AssemblyResolve );

      InitializeFileSystemMonitor();

      DateTime tsMomentTimingStarted = DateTime.UtcNow;

      // Throws when startup.json is missing, empty or invalid. That exception is outside the try
      // below, so it reaches the caller.
      this.LoadConfig();
      InitializeShadowCopy();

      DraritixTrace.WriteLine( "Starting ThisAddIn.", "itgenosr039" );
      if (starterConfig == null)
      {
        throw new OfficeStarterException( "itgenosr093", "Starter configuration is missing." );
      }

      string sAddInAssemblyName;

      try
      {
        sAddInAssemblyName = starterConfig.AddInAssemblyName;

        DateTime tsTimingLoadAssemblyStarted = DateTime.UtcNow;

        DraritixTrace.WriteLine( "Load ThisAddIn assembly '" + sAddInAssemblyName + "'.", "itgenosr040" );

        // "InitializeAddIn" is passed only as the requester name used in traces. The false
        // argument skips the runtime binder and loads the file directly.
        addInAssembly = LoadAssemblyFromPath( sAddInAssemblyName, "InitializeAddIn", false );

        if (addInAssembly == null)
        {
          throw new OfficeStarterException( "itgenosr094", "The add-in assembly '" + sAddInAssemblyName + "' could not be loaded." );
        }

        int iDurationLoadAssemblyMs = (int)( ( DateTime.UtcNow - tsTimingLoadAssemblyStarted ).TotalMilliseconds );
        DraritixTrace.WriteLine( $"Loaded ThisAddIn assembly in {iDurationLoadAssemblyMs:N0} ms."
          , "itgenosr041"
          , duration: iDurationLoadAssemblyMs
          );

        // Both branches depend on addInAssembly, which is already set at this point. Any exception
        // thrown in a branch arrives wrapped in an AggregateException and is caught below.
        Parallel.Invoke(
          () =>
          {
            this.InitializeAddInActual( factory, serviceProvider );
          }
          ,
          () =>
          {
            this.PreloadRibbonType();
          }
        );
      }
      catch (Exception ex)
      {
        // The message shows ex.ToString(), so the user sees the full exception text, including any
        // inner exceptions.
        MessageBox.Show(
          $"Could not start {starterConfig.ProductName}. Reason: {ex} Please contact Draritix Support."
          , starterConfig.ProductName
          , MessageBoxButtons.OK
          , MessageBoxIcon.Hand
        );
      }

      // Measured from before LoadConfig, so the total includes configuration, assembly load and
      // both parallel branches, whether they succeeded or failed.
      int iDurationMomentTimingMs = (int)( DateTime.UtcNow - tsMomentTimingStarted ).TotalMilliseconds;
      DraritixTrace.WriteLine( $"Completely executed initialization in {iDurationMomentTimingMs:N0} ms."
        , "itgenosr042"
        , duration: iDurationMomentTimingMs
        );
    }

    /// <summary>
    /// Runs on a Parallel.Invoke branch. The add-in type must have a constructor taking (factory,
    /// serviceProvider) and a non-public instance method Initialize; FinishInitialization is
    /// optional.
    /// </summary>
    private void InitializeAddInActual( object factory, IServiceProvider serviceProvider )
    {
      DateTime tsTimingGetAddInTypeStarted = DateTime.UtcNow;

      string addInTypeName = starterConfig.AddInTypeName;

      DraritixTrace.WriteLine( "Get ThisAddIn type '" + addInTypeName + "'.", "itgenosr043" );

      if (addInAssembly == null)
      {
        throw new OfficeStarterException( "itgenosr095", "The add-in assembly is missing." );
      }

      // The arguments true and false make the lookup throw when the type is absent and match the
      // type name case-sensitively.
      Type addInType = addInAssembly.GetType( addInTypeName, true, false );

      int iDurationGetAddInTypeMs = (int)( DateTime.UtcNow - tsTimingGetAddInTypeStarted ).TotalMilliseconds;
      DraritixTrace.WriteLine( $"Got ThisAddIn type in {iDurationGetAddInTypeMs:N0} ms."
        , "itgenosr044"
        , duration: iDurationGetAddInTypeMs
        );

      DateTime tsTimingGetInitializeMethodStarted = DateTime.UtcNow;
      DraritixTrace.WriteLine( "Get add-in Initialize method.", "itgenosr045" );
      // Both methods are looked up before the instance is created, so each lookup is timed
      // separately from construction.
      MethodInfo mi1 = addInType.GetMethod( "Initialize", BindingFlags.NonPublic | BindingFlags.Instance );
      int iDurationGetInitializeMethodMs = (int)( DateTime.UtcNow - tsTimingGetInitializeMethodStarted ).TotalMilliseconds;
      DraritixTrace.WriteLine( $"Got add-in Initialize method in {iDurationGetInitializeMethodMs:N0} ms."
        , "itgenosr046"
        , duration: iDurationGetInitializeMethodMs
        );


      DateTime tsTimingGetFinishInitializeMethodStarted = DateTime.UtcNow;
      DraritixTrace.WriteLine( "Get add-in FinishInitialization method.", "itgenosr047" );
      MethodInfo mi2 = addInType.GetMethod( "FinishInitialization", BindingFlags.NonPublic | BindingFlags.Instance );
      int iDurationGetFinishInitializeMethodMs = (int)( DateTime.UtcNow - tsTimingGetFinishInitializeMethodStarted ).TotalMilliseconds;
      DraritixTrace.WriteLine( $"Got add-in FinishInitialization method in {iDurationGetFinishInitializeMethodMs:N0} ms."
        , "itgenosr048"
        , duration: iDurationGetFinishInitializeMethodMs
        );

      DateTime tsTimingInstantiateAddInStarted = DateTime.UtcNow;

      DraritixTrace.WriteLine( "Instantiate ThisAddIn.", "itgenosr049" );
      // The cast requires the add-in type to derive from AddInBase; otherwise InvalidCastException
      // is thrown.
      AddInBase val = (AddInBase)Activator.CreateInstance( addInType, new object[2]
        {
          factory,
          serviceProvider
        }
        );

      this.loadedAddInInstance = val;

      int iDurationInstantiateAddInMs = (int)( DateTime.UtcNow - tsTimingInstantiateAddInStarted ).TotalMilliseconds;
      DraritixTrace.WriteLine( $"Instantiated ThisAddIn in {iDurationInstantiateAddInMs:N0} ms."
        , "itgenosr050"
        , duration: iDurationInstantiateAddInMs
        );

      DraritixTrace.WriteLine( "Execute Initialize method of add-in.", "itgenosr051" );
      // Initialize is invoked without a null check. Exceptions thrown inside the method arrive
      // wrapped in TargetInvocationException.
      mi1.Invoke( val, (object[])null );
      DraritixTrace.WriteLine( "Initialized ThisAddIn.", "itgenosr052" );

      // Run only after Initialize has returned, so the add-in sees its two phases in a fixed
      // order.
      if (mi2 != null)
      {
        DraritixTrace.WriteLine( "Execute FinishInitialization method of add-in.", "itgenosr053" );
        mi2.Invoke( val, (object[])null );
        DraritixTrace.WriteLine( "Finished Initialization ThisAddIn.", "itgenosr054" );
      }
      else
      {
        DraritixTrace.WriteLine( "No FinishInitialization method on add-in. No execution.", "itgenosr055" );
      }
    }

    /// <summary>
    /// Read from the app domain's base directory, not from the current working directory.
    /// </summary>
    const string CONFIG_FILE_NAME = "startup.json";

    /// <summary>
    /// Deserializes startup.json with JavaScriptSerializer, traces the values, then checks the
    /// required properties. Each failure throws an OfficeStarterException with its own code.
    /// </summary>
    private void LoadConfig()
    {
      DateTime tsTimingLoadConfigStarted = DateTime.UtcNow;

      string sConfigurationFilePath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, CONFIG_FILE_NAME );
      DraritixTrace.WriteLine( "Load starter configuration from '" + sConfigurationFilePath + "'.", "itgenosr056" );

      if (!File.Exists( sConfigurationFilePath ))
      {
        throw new OfficeStarterException( "itgenosr096", "Can't find VSTO Office starter configuration file in '" + sConfigurationFilePath + "'." );
      }

      string sConfigurationFileContents = File.ReadAllText(
        sConfigurationFilePath
      );

      // A file that exists but is empty fails here, before it reaches the deserializer.
      if (string.IsNullOrEmpty( sConfigurationFileContents ))
      {
        throw new OfficeStarterException( "itgenosr097", "Starter configuration file '" + sConfigurationFilePath + "' has no useful contents." );
      }

      // JavaScriptSerializer maps JSON members onto Config properties by name. A JSON null
      // deserializes to a null reference, which the next check rejects.
      JavaScriptSerializer ser = new JavaScriptSerializer();
      this.starterConfig = ser.Deserialize<Config>( sConfigurationFileContents );

      if (starterConfig == null)
      {
        throw new OfficeStarterException( "itgenosr098", "Starter configuration could not be loaded." );
      }

      string sAssemblyLine = "Add-in assembly name: " + starterConfig.AddInAssemblyName;
      string sTypeLine = "Add-in type name: " + starterConfig.AddInTypeName;
      string sRibbonLine = "Add-in ribbon type name: " + starterConfig.AddInRibbonTypeName;
      string sDirectoryLine = "Add-in directory: " + starterConfig.AddInDirectory;
      string sProductNameLine = "Product name: " + starterConfig.ProductName;

      DraritixTrace.WriteLine( sAssemblyLine, "itgenosr057" );
      DraritixTrace.WriteLine( sTypeLine, "itgenosr058" );
      DraritixTrace.WriteLine( sRibbonLine, "itgenosr059" );
      DraritixTrace.WriteLine( sDirectoryLine, "itgenosr060" );
      DraritixTrace.WriteLine( sProductNameLine, "itgenosr061" );

      // The values are written a second time through System.Diagnostics.Trace, bracketed by two
      // timestamps, so that standard trace listeners also receive them.
      Trace.WriteLine( DateTime.UtcNow.ToString( "HH:mm:ss.fffff" ), "itgenosr062" );
      Trace.WriteLine( sAssemblyLine, "itgenosr063" );
      Trace.WriteLine( sTypeLine, "itgenosr064" );
      Trace.WriteLine( sRibbonLine, "itgenosr065" );
      Trace.WriteLine( sDirectoryLine, "itgenosr066" );
      Trace.WriteLine( sProductNameLine, "itgenosr067" );
      Trace.WriteLine( DateTime.UtcNow.ToString( "HH:mm:ss.fffff" ), "itgenosr068" );

      /*
       * Validation.
       */
      if (string.IsNullOrEmpty( starterConfig.AddInAssemblyName ))
      {
        // Validation runs after tracing, so invalid values still appear in the log. AddInDirectory
        // is not checked here.
        throw new OfficeStarterException( "itgenosr099", "Starter configuration invalid: Property 'AddInAssemblyName' is empty." );
      }
      if (string.IsNullOrEmpty( starterConfig.AddInRibbonTypeName ))
      {
        throw new OfficeStarterException( "itgenosr100", "Starter configuration invalid: Property 'AddInRibbonTypeName' is empty." );
      }
      if (string.IsNullOrEmpty( starterConfig.AddInTypeName ))
      {
        throw new OfficeStarterException( "itgenosr101", "Starter configuration invalid: Property 'AddInTypeName' is empty." );
      }
      if (string.IsNullOrEmpty( starterConfig.ProductName ))
      {
        throw new OfficeStarterException( "itgenosr102", "Starter configuration invalid: Property 'ProductName' is empty." );
      }

      // This timing covers reading, parsing, tracing and validation together.
      int iDurationLoadConfigMs = (int)( DateTime.UtcNow - tsTimingLoadConfigStarted ).TotalMilliseconds;
      DraritixTrace.WriteLine( $"Configuration loaded in {iDurationLoadConfigMs:N0} ms."
        , "itgenosr069"
        , duration: iDurationLoadConfigMs
        );
    }

    /// <summary>
    /// Forward the Excel shutdown event (OnShutdown) to the added-in when possible
    /// </summary>
    public void ForwardShutdown()
    {
      // Every outcome is traced and no exception escapes, so a failing add-in cannot break the
      // host's shutdown.
      DateTime tsTimingShutdownStarted = DateTime.UtcNow;
      try
      {
        AddInBase addIn = this.loadedAddInInstance;
        if (addIn == null)
        {
          DraritixTrace.WriteLine( "No add-in loaded to forward the shutdown to.", "itgenosr123" );
          return;
        }

        DraritixTrace.WriteLine( "Forward shutdown to the add-in.", "itgenosr124" );
        // Looked up on the runtime type of the instance, as a non-public instance method named
        // OnShutdown with no parameters.
        MethodInfo shutdownMethod = addIn.GetType().GetMethod( "OnShutdown", BindingFlags.NonPublic | BindingFlags.Instance );
        if (shutdownMethod == null)
        {
          DraritixTrace.WriteLine( "The add-in type '" + addIn.GetType().FullName + "' has no non-public instance method 'OnShutdown'.", "itgenosr125" );
          return;
        }

        // Exceptions thrown by OnShutdown arrive as a TargetInvocationException and are handled by
        // the catch below.
        shutdownMethod.Invoke( addIn, (object[])null );

        int iDurationShutdownMs = (int)( DateTime.UtcNow - tsTimingShutdownStarted ).TotalMilliseconds;
        DraritixTrace.WriteLine( $"Forwarded shutdown to the add-in in {iDurationShutdownMs:N0} ms."
          , "itgenosr126"
          , duration: iDurationShutdownMs
          );
      }
      catch (Exception ex)
      {
        // The elapsed time is traced even on failure, so a slow shutdown that then fails can still
        // be spotted.
        int iDurationShutdownMs = (int)( DateTime.UtcNow - tsTimingShutdownStarted ).TotalMilliseconds;
        DraritixTrace.WriteLine( $"Ignore exception while forwarding the shutdown to the add-in after {iDurationShutdownMs:N0} ms: {ex}"
          , "itgenosr127"
          , duration: iDurationShutdownMs
          );
      }
    }

    /// <summary>
    /// Returns one ribbon extension, or an empty array when the ribbon object does not implement
    /// IRibbonExtension. The finally block removes the exception handlers, so it ends start-up
    /// tracing whether or not this method succeeds.
    /// </summary>
    public IRibbonExtension[] CreateRibbonObjects()
    {
      try
      {
        if (starterConfig == null)
        {
          throw new OfficeStarterException( "itgenosr103", "Missing starter configuration during create ribbon objects." );
        }

        string sRibbonTypeName = starterConfig.AddInRibbonTypeName;

        DraritixTrace.WriteLine( "Instantiate ribbon.", "itgenosr070" );
        IRibbonExtension extension;

        object obj;
        // Reuses the type resolved by PreloadRibbonType when that branch has finished; otherwise
        // the type is resolved here from the add-in assembly.
        Type type = ribbonType;

        if (type == null)
        {
          DateTime tsTimingLoadStarted = DateTime.UtcNow;

          // LoadConfig rejects an empty ribbon type name, so this branch is reached only when the
          // configuration changed after loading.
          if (string.IsNullOrEmpty( sRibbonTypeName ))
          {
            DraritixTrace.WriteLine( "There is no add-in ribbon type to load.", "itgenosr071" );
            ribbonType = null;
          }
          else
          {
            DraritixTrace.WriteLine( "Load ribbon type '" + sRibbonTypeName + "'.", "itgenosr072" );

            if (addInAssembly == null)
            {
              throw new OfficeStarterException( "itgenosr104", "The add-in assembly is missing." );
            }

            // The true argument makes a missing type throw TypeLoadException instead of returning
            // null.
            type = addInAssembly.GetType( sRibbonTypeName, true );

            int iDurationLoadMs = (int)( DateTime.UtcNow - tsTimingLoadStarted ).TotalMilliseconds;
            DraritixTrace.WriteLine( $"Loaded ribbon type in {iDurationLoadMs:N0} ms."
              , "itgenosr073"
              , duration: iDurationLoadMs
              );
            // Cached so that a later call skips the lookup.
            ribbonType = type;
          }
        }

        // type is still null only when the name was empty. That case then fails with the "missing
        // ribbon instance" exception below.
        if (type == null)
        {
          DraritixTrace.WriteLine( "No ribbon type to load.", "itgenosr074" );
          obj = null;
        }
        else
        {
          DateTime tsTimingInstantiateStarted = DateTime.UtcNow;
          DraritixTrace.WriteLine( "Instantiate ribbon '" + sRibbonTypeName + "'.", "itgenosr002" );

          obj = Activator.CreateInstance( type );

          int iDurationInstantiateMs = (int)( DateTime.UtcNow - tsTimingInstantiateStarted ).TotalMilliseconds;
          DraritixTrace.WriteLine( $"Instantiated ribbon in {iDurationInstantiateMs:N0} ms."
            , "itgenosr001"
            , duration: iDurationInstantiateMs
            );
        }

        // Activator.CreateInstance requires a public parameterless constructor; a failure there
        // throws before this check is reached.
        if (obj == null)
        {
          throw new OfficeStarterException( "itgenosr105", "Missing ribbon instance after instantiation of type '" + sRibbonTypeName + "'." );
        }

        // An object that is not an IRibbonExtension is not rejected. It simply yields an empty
        // array, so no ribbon is shown.
        extension = obj as IRibbonExtension;
        IRibbonExtension[] array;
        if (extension != null)
        {
          array = new IRibbonExtension[1]
          {
            extension
          };
        }
        else
        {
          array = new IRibbonExtension[0];
        }

        return array;
      }
      finally
      {
        // Runs on success and on failure alike, so start-up exception tracing ends once ribbon
        // creation has been attempted.
        this.UninitializeExceptionHandler();
      }
    }

    /// <summary>
    /// Runs in parallel with InitializeAddInActual to resolve the ribbon type ahead of
    /// CreateRibbonObjects. The two checks at the top throw to Parallel.Invoke; failures inside the
    /// try are shown in their own message box instead.
    /// </summary>
    public void PreloadRibbonType()
    {
      if (starterConfig == null)
      {
        throw new OfficeStarterException( "itgenosr091", "Starter configuration is missing." );
      }

      if (addInAssembly == null)
      {
        throw new OfficeStarterException( "itgenosr090", "Add-in assembly is missing." );
      }

      try
      {
        // An empty name only writes a trace line and leaves ribbonType unchanged.
        string sRibbonTypeName = starterConfig.AddInRibbonTypeName;

        if (string.IsNullOrEmpty( sRibbonTypeName ))
        {
          DraritixTrace.WriteLine( "There is no add-in ribbon type defined.", "itgenosr087" );
        }
        else
        {
          DateTime tsTimingLoadStarted = DateTime.UtcNow;

          DraritixTrace.WriteLine( "Load ribbon type '" + sRibbonTypeName + "'.", "itgenosr086" );

          if (addInAssembly == null)
          {
            throw new OfficeStarterException( "itgenosr089", "The add-in assembly is missing." );
          }

          // Written from this parallel branch. If CreateRibbonObjects runs before this line has
          // finished, it resolves the type itself.
          ribbonType = addInAssembly.GetType( sRibbonTypeName, true );

          int iDurationLoadMs = (int)( DateTime.UtcNow - tsTimingLoadStarted ).TotalMilliseconds;
          DraritixTrace.WriteLine( $"Loaded ribbon type in {iDurationLoadMs:N0} ms."
            , "itgenosr085"
            , duration: iDurationLoadMs
            );

        }
      }
      catch (Exception ex)
      {
        // Shown separately from InitializeAddIn's message box. This exception is swallowed here,
        // so add-in initialization on the other branch carries on.
        MessageBox.Show(
          $"Could not load ribbons of {starterConfig.ProductName}. Reason: {ex} Please contact Draritix Support."
          , starterConfig.ProductName
          , MessageBoxButtons.OK
          , MessageBoxIcon.Hand
        );
      }
    }

    /// <summary>
    /// Guards the one-time build of the search path, which can be reached at the same time from
    /// assembly resolution and from both parallel branches.
    /// </summary>
    readonly object searchPathElementsLocker = new object();
    /// <summary>
    /// Comma-joined form of the search path, kept only for trace messages.
    /// </summary>
    string SearchPath { get; set; }
    string[] searchPathElements;
    /// <summary>
    /// Built once and then cached; later configuration changes are not picked up. The order is
    /// starter directory, resolved add-in directory, then root directory, and the first directory
    /// that contains a file wins.
    /// </summary>
    string[] SearchPathElements
    {
      get
      {
        if (searchPathElements == null)
        {
          lock (searchPathElementsLocker)
          {
            if (searchPathElements == null)
            {
              if (starterConfig == null)
              {
                throw new OfficeStarterException( "itgenosr106", "Starter configuration is missing for search path elements." );
              }

              // Directories that do not exist are left out, so the array may have fewer than three
              // entries, or none; with none, every lookup returns null.
              List<string> searcher = new List<string>( 2 );

              if (Directory.Exists( starterConfig.StarterDirectory ))
                searcher.Add( starterConfig.StarterDirectory );

              if (Directory.Exists( this.starterConfig.AddInDirectoryResolved ))
                searcher.Add( starterConfig.AddInDirectoryResolved );

              if (Directory.Exists( starterConfig.RootDirectory ))
                searcher.Add( starterConfig.RootDirectory );

              // Distinct keeps the first occurrence and compares ordinally, so the same directory
              // written with different letter case stays twice.
              searchPathElements = searcher.Distinct().ToArray();
              SearchPath = String.Join( ", ", searchPathElements );
            }
          }
        }

        return searchPathElements;
      }
    }

    /// <summary>
    /// Handler for loading assemblies which are not local to the executable.
    /// </summary>
    private Assembly CurrentDomain_AssemblyResolve( object sender, ResolveEventArgs args )
    {
      // Inside this handler a thrown exception surfaces as the failure of the load that triggered
      // it, so these checks turn a bad request into a clear error.
      if (args == null)
      {
        throw new OfficeStarterException( "itgenosr107", "Missing arguments for assembly loading." );
      }

      string assemblyFullName = args.Name;

      string requestingAssembly = args.RequestingAssembly?.FullName;

      if (string.IsNullOrEmpty( assemblyFullName ))
      {
        throw new OfficeStarterException( "itgenosr108", "Missing assembly name to load." );
      }

      int indexComma = assemblyFullName.IndexOf( ',' );

      // A bare name with no comma is declined by returning null, which lets the runtime's normal
      // failure proceed.
      if (indexComma == -1)
      {
        DraritixTrace.WriteLine( "The assembly full name can not be extracted from '" + assemblyFullName + "' by the custom Office loader.", "itgenosr084" );
        return null;
      }

      // While Hosting.AssemblyResolver reports a load in progress, this handler declines and does
      // no loading of its own.
      if (Hosting.AssemblyResolver.IsLoadInProgress)
      {
        return null;
      }

      // Version, culture and key are dropped here, so the file lookup below is by short name only.
      string sShortName = assemblyFullName.Substring( 0, indexComma );

      // An assembly that is already loaded in this domain satisfies the request.
      Assembly readyMade = Hosting.AssemblyResolver.FindMatchingAssembly( assemblyFullName, AppDomain.CurrentDomain.GetAssemblies() );

      if (readyMade != null)
      {
        DraritixTrace.WriteLine( "Office starter reuses the loaded assembly '" + readyMade.FullName + "' from '" + readyMade.Location + "' for '" + assemblyFullName + "' as requested by '" + requestingAssembly + "'.", "itgenosr116" );

        return readyMade;
      }

      // true sends the file through the runtime binder first, falling back to a direct file load.
      return LoadAssemblyFromPath( sShortName, requestingAssembly, true );
    }

    /// <summary>
    /// Looks for "&lt;name&gt;.dll" in each search directory and returns the first hit, or null
    /// when no directory has the file. Callers pass a short name, for example "Foo.Bar" becomes
    /// "&lt;dir&gt;\Foo.Bar.dll".
    /// </summary>
    private Assembly LoadAssemblyFromPath( string assemblyFullName, string requestingAssembly, bool loadThroughBinder = false )
    {
      if (string.IsNullOrEmpty( assemblyFullName ))
      {
        throw new OfficeStarterException( "itgenosr109", "Missing assembly name to load from search path." );
      }

      // Reading SearchPathElements throws when starterConfig is still null, so a resolve request
      // that arrives before LoadConfig fails here.
      foreach (string pathElement in SearchPathElements)
      {
        string checkPath = Path.Combine( pathElement, assemblyFullName + ".dll" );

        if (File.Exists( checkPath ))
        {
          // The binder route is tried first. If it returns null or throws one of the three
          // file-loading exceptions, the code falls through to Assembly.LoadFile with the same
          // path.
          if (loadThroughBinder)
          {
            try
            {
              // The app domain's base directory is passed along with the file path. Exceptions
              // other than the three filtered types propagate to the caller.
              Assembly bound = Hosting.AssemblyResolver.LoadAssemblyFile( checkPath, AppDomain.CurrentDomain.BaseDirectory );

              if (bound != null)
              {
                DraritixTrace.WriteLine( "Office starter loaded '" + bound.FullName + "' through the runtime binder from '" + bound.Location + "' as requested by '" + requestingAssembly + "'.", "itgenosr117" );

                return bound;
              }
            }
            catch (Exception ex) when (ex is System.IO.FileNotFoundException || ex is System.IO.FileLoadException || ex is BadImageFormatException)
            {
              // The message of the binder failure is traced so that the reason for falling back is
              // kept.
              DraritixTrace.WriteLine( "The runtime binder could not load '" + checkPath + "'; the custom loader loads the file itself: " + ex.Message, "itgenosr118" );
            }
          }

          DraritixTrace.WriteLine( "Office starter custom assembly load of '" + checkPath + "' as requested by '" + requestingAssembly + "'.", "itgenosr083" );

          Assembly assembly;

          try
          {
            // Any load failure is wrapped with the path and the original exception as the inner
            // exception, and a later search directory is not tried.
            assembly = Assembly.LoadFile( checkPath );
          }
          catch (Exception e)
          {
            throw new OfficeStarterException( "itgenosr110", "Can not load assembly file '" + checkPath + "'.", e );
          }

          return assembly;
        }
      }

      // Satellite ".resources" lookups often find nothing, so these misses are not traced.
      if (!assemblyFullName.EndsWith( ".resources" ))
        DraritixTrace.WriteLine( "The assembly '" + assemblyFullName + "' could not be handled by the custom loader as requested by '" + requestingAssembly + "' from the search path '" + SearchPath + "'.", "itgenosr080" );

      // null tells the AssemblyResolve event that this handler could not supply the assembly. In
      // InitializeAddIn it causes the "could not be loaded" exception.
      return null;
    }
  }
}
