/*
 * Backs the runtime window with WPF dependency properties for its commands and menu visibilities,
 * and with an observable list of plug-in view models read from the plug-ins folder. The
 * constructor creates the command objects, most of which call a private handler, and applies the
 * user's privileges to the visibilities. It then loads every top-level *.ipn file on a worker task
 * and starts a FileSystemWatcher on that folder. Watcher events are queued onto a dedicated
 * background dispatcher thread and handled one at a time; each one adds, re-reads, removes or
 * relocates an entry in Plugins. After loading, and after connect, disconnect or a refresh,
 * MaintainPluginAvailability shows or hides each plug-in by login state and by its required
 * providers and data containers, then reorders the list. Dispose stops the watcher and shuts down
 * that dispatcher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// ViewModel for the <see cref="Draritix.Producer.Windows.Forms.RuntimeWindow" />.
/// </summary>
public class RuntimeViewModel : RuntimeViewModelBase, IPartitionViewModel, IDisposable
{
    /// <summary>
    /// Watches the plug-ins folder for *.ipn changes. It is created in the finally block of
    /// ReReadPlugins, so it exists even when loading a plug-in fails. Dispose clears this field
    /// first, then detaches and disposes the watcher.
    /// </summary>
    private FileSystemWatcher? _fileSystemWatcher;
    /// <summary>
    /// Dispatcher of the background thread started by ReReadPlugins. Every watcher handler posts
    /// its work here, so file events are handled one after another on that thread rather than on
    /// the UI thread or the watcher's own threads. It is null until that thread has started and
    /// again after Dispose.
    /// </summary>
    private Dispatcher? _fileMonitorDispatcher;
    /// <summary>
    /// Cache behind PartitionInfos. It is filled on the first read, and ResetPartitionInfo clears
    /// it so the next read asks the connection manager again.
    /// </summary>
    private PartitionInfo[] _partitionInfos;

    #region Bindings

    /// <summary>
    /// View models of the plug-ins.
    /// </summary>
    public AsyncObservableCollection<PluginViewModel> Plugins
    {
        // Backed by PluginsProperty and assigned once in the constructor. Loading and the file
        // monitor add, remove and move entries in this same instance, so bindings never have to
        // switch to a new collection.
        get { return (AsyncObservableCollection<PluginViewModel>)GetValue(PluginsProperty); }
        set { SetValue(PluginsProperty, value); }
    }

    /// <summary>
    /// Run script command.
    /// </summary>
    public RelayCommand RunScriptCommand
    {
        // The parameter must be a PluginScript; the command built in the constructor ignores any
        // other value, null included.
        get { return (RelayCommand)GetValue(RunScriptCommandProperty); }
        set { SetValue(RunScriptCommandProperty, value); }
    }

    #region SetVisibility

    /// <summary>
    /// Edit plug-in visibility.
    /// </summary>
    public Visibility EditPluginVisibility
    {
        // Visible or Collapsed depending only on the fenladex_runtime_edit_plugin privilege.
        // SetPrivileges recomputes it on construction and after each connect, disconnect or
        // refresh.
        get { return (Visibility)GetValue(EditPluginVisibilityProperty); }
        set { SetValue(EditPluginVisibilityProperty, value); }
    }

    #endregion

    #region Commands

    #region Connection

    /// <summary>
    /// Connect command.
    /// </summary>
    public RelayCommand ConnectCommand
    {
        // Runs Connect, which refreshes the connection label, the visibilities and the plug-in
        // availability afterwards even when the connection check throws.
        get { return (RelayCommand)GetValue(ConnectCommandProperty); }
        set { SetValue(ConnectCommandProperty, value); }
    }

    /// <summary>
    /// Settings command.
    /// </summary>
    public RelayCommand SettingsCommand
    {
        get { return (RelayCommand)GetValue(SettingsCommandProperty); }
        set { SetValue(SettingsCommandProperty, value); }
    }

    /// <summary>
    /// Disconnect command.
    /// </summary>
    public RelayCommand DisconnectCommand
    {
        // Runs Disconnect, which refreshes the label, visibilities and plug-in availability in its
        // finally block, just as Connect does.
        get { return (RelayCommand)GetValue(DisconnectCommandProperty); }
        set { SetValue(DisconnectCommandProperty, value); }
    }

    /// <summary>
    /// Edit plug-in command.
    /// </summary>
    public RelayCommand EditPluginCommand
    {
        // Expects a Plugin as parameter; the constructor's lambda ignores anything else without a
        // message.
        get { return (RelayCommand)GetValue(EditPluginCommandProperty); }
        set { SetValue(EditPluginCommandProperty, value); }
    }

    /// <summary>
    /// Edit plug-in script command.
    /// </summary>
    public RelayCommand EditPluginScriptCommand
    {
        // Expects a PluginScript as parameter; the editor receives both the script and the
        // script's Parent.
        get { return (RelayCommand)GetValue(EditPluginScriptCommandProperty); }
        set { SetValue(EditPluginScriptCommandProperty, value); }
    }

    #endregion
    #region Extension

    /// <summary>
    /// Partitions command.
    /// </summary>
    public RelayCommand PartitionsCommand
    {
        get { return (RelayCommand)GetValue(PartitionsCommandProperty); }
        set { SetValue(PartitionsCommandProperty, value); }
    }

    /// <summary>
    /// Preferences command.
    /// </summary>
    public RelayCommand PreferencesCommand
    {
        get { return (RelayCommand)GetValue(PreferencesCommandProperty); }
        set { SetValue(PreferencesCommandProperty, value); }
    }

    /// <summary>
    /// Command to request online assistance.
    /// </summary>
    public RelayCommand OnlineAssistanceCommand
    {
        get { return (RelayCommand)GetValue(OnlineAssistanceCommandProperty); }
        set { SetValue(OnlineAssistanceCommandProperty, value); }
    }

    /// <summary>
    /// Command to open the Draritix website.
    /// </summary>
    public RelayCommand DraritixWebsiteCommand
    {
        get { return (RelayCommand)GetValue(DraritixWebsiteCommandProperty); }
        set { SetValue(DraritixWebsiteCommandProperty, value); }
    }

    /// <summary>
    /// Command to open the release notes in the standard browser.
    /// </summary>
    public RelayCommand ReleaseNotesCommand
    {
        get { return (RelayCommand)GetValue(ReleaseNotesCommandProperty); }
        set { SetValue(ReleaseNotesCommandProperty, value); }
    }

    /// <summary>
    /// Command to send feedback.
    /// </summary>
    public RelayCommand SendFeedbackCommand
    {
        get { return (RelayCommand)GetValue(SendFeedbackCommandProperty); }
        set { SetValue(SendFeedbackCommandProperty, value); }
    }

    /// <summary>
    /// Command to show the licenses.
    /// </summary>
    public RelayCommand LicenseCommand
    {
        get { return (RelayCommand)GetValue(LicenseCommandProperty); }
        set { SetValue(LicenseCommandProperty, value); }
    }

    /// <summary>
    /// About command.
    /// </summary>
    public RelayCommand AboutCommand
    {
        get { return (RelayCommand)GetValue(AboutCommandProperty); }
        set { SetValue(AboutCommandProperty, value); }
    }

    /// <summary>
    /// Help command.
    /// </summary>
    public RelayCommand HelpCommand
    {
        get { return (RelayCommand)GetValue(HelpCommandProperty); }
        set { SetValue(HelpCommandProperty, value); }
    }

    /// <summary>
    /// Visit community forums command.
    /// </summary>
    public RelayCommand VisitForumsCommand
    {
        // Built with the owner and options captured by the constructor rather than options created
        // per call, as with AboutCommand.
        get { return (RelayCommand)GetValue(VisitForumsCommandProperty); }
        set { SetValue(VisitForumsCommandProperty, value); }
    }

    /// <summary>
    /// Diagnostics command.
    /// </summary>
    public RelayCommand DiagnosticsCommand
    {
        get { return (RelayCommand)GetValue(DiagnosticsCommandProperty); }
        set { SetValue(DiagnosticsCommandProperty, value); }
    }

    /// <summary>
    /// Keychain command.
    /// </summary>
    public RelayCommand KeychainCommand
    {
        get { return (RelayCommand)GetValue(KeychainCommandProperty); }
        set { SetValue(KeychainCommandProperty, value); }
    }

    #endregion

    #region SetVisibility
    
    /// <summary>
    /// About visibility.
    /// </summary>
    public Visibility AboutVisibility
    {
        // Like most visibilities in this region, it is set only by SetPrivileges, to Visible or
        // Collapsed.
        get { return (Visibility)GetValue(AboutVisibilityProperty); }
        set { SetValue(AboutVisibilityProperty, value); }
    }

    /// <summary>
    /// Close visibility.
    /// </summary>
    public Visibility CloseVisibility
    {
        // SetPrivileges always sets this to Visible, independent of any privilege.
        get { return (Visibility)GetValue(CloseVisibilityProperty); }
        set { SetValue(CloseVisibilityProperty, value); }
    }

    /// <summary>
    /// Diagnostics visibility.
    /// </summary>
    public Visibility DiagnosticsVisibility
    {
        get { return (Visibility)GetValue(DiagnosticsVisibilityProperty); }
        set { SetValue(DiagnosticsVisibilityProperty, value); }
    }

    /// <summary>
    /// Keychain visibility.
    /// </summary>
    public Visibility KeychainVisibility
    {
        // Not part of the map in SetPrivileges, so this class never assigns it, and it keeps its
        // registered default unless set from elsewhere.
        get { return (Visibility)GetValue(KeychainVisibilityProperty); }
        set { SetValue(KeychainVisibilityProperty, value); }
    }

    /// <summary>
    /// Disconnect visibility.
    /// </summary>
    public Visibility DisconnectVisibility
    {
        get { return (Visibility)GetValue(DisconnectVisibilityProperty); }
        set { SetValue(DisconnectVisibilityProperty, value); }
    }

    /// <summary>
    /// HelpSplitButton visibility.
    /// </summary>
    public Visibility HelpSplitButtonVisibility
    {
        // Fixed to Visible by SetPrivileges, whatever the privileges; only HelpVisibility depends
        // on a privilege.
        get { return (Visibility)GetValue(HelpSplitButtonVisibilityProperty); }
        set { SetValue(HelpSplitButtonVisibilityProperty, value); }
    }

    /// <summary>
    /// Help visibility.
    /// </summary>
    public Visibility HelpVisibility
    {
        get { return (Visibility)GetValue(HelpVisibilityProperty); }
        set { SetValue(HelpVisibilityProperty, value); }
    }

    /// <summary>
    /// Licenses visibility.
    /// </summary>
    public Visibility LicenseVisibility
    {
        get { return (Visibility)GetValue(LicenseVisibilityProperty); }
        set { SetValue(LicenseVisibilityProperty, value); }
    }

    /// <summary>
    /// LogOn split button visibility.
    /// </summary>
    public Visibility LogOnSplitButtonVisibility
    {
        // Fixed to Visible by SetPrivileges; LogOnVisibility is the one that follows the
        // fenladex_connect privilege.
        get { return (Visibility)GetValue(LogOnSplitButtonVisibilityProperty); }
        set { SetValue(LogOnSplitButtonVisibilityProperty, value); }
    }

    /// <summary>
    /// LogOn visibility.
    /// </summary>
    public Visibility LogOnVisibility
    {
        get { return (Visibility)GetValue(LogOnVisibilityProperty); }
        set { SetValue(LogOnVisibilityProperty, value); }
    }

    /// <summary>
    /// Online assistance visibility.
    /// </summary>
    public Visibility OnlineAssistanceVisibility
    {
        get { return (Visibility)GetValue(OnlineAssistanceVisibilityProperty); }
        set { SetValue(OnlineAssistanceVisibilityProperty, value); }
    }

    /// <summary>
    /// Partitions visibility.
    /// </summary>
    public Visibility PartitionsVisibility
    {
        // Fixed to Visible by SetPrivileges, independent of privileges.
        get { return (Visibility)GetValue(PartitionsVisibilityProperty); }
        set { SetValue(PartitionsVisibilityProperty, value); }
    }

    /// <summary>
    /// Preferences visibility.
    /// </summary>
    public Visibility PreferencesVisibility
    {
        get { return (Visibility)GetValue(PreferencesVisibilityProperty); }
        set { SetValue(PreferencesVisibilityProperty, value); }
    }

    /// <summary>
    /// Release notes visibility.
    /// </summary>
    public Visibility ReleaseNotesVisibility
    {
        get { return (Visibility)GetValue(ReleaseNotesVisibilityProperty); }
        set { SetValue(ReleaseNotesVisibilityProperty, value); }
    }

    /// <summary>
    /// Send feedback visibility.
    /// </summary>
    public Visibility SendFeedbackVisibility
    {
        get { return (Visibility)GetValue(SendFeedbackVisibilityProperty); }
        set { SetValue(SendFeedbackVisibilityProperty, value); }
    }

    /// <summary>
    /// Community forums visibility.
    /// </summary>
    public Visibility VisitForumsVisibility
    {
        // Not part of the map in SetPrivileges either, so it keeps its registered default here.
        get { return (Visibility)GetValue(VisitForumsVisibilityProperty); }
        set { SetValue(VisitForumsVisibilityProperty, value); }
    }

    /// <summary>
    /// Settings visibility.
    /// </summary>
    public Visibility SettingsVisibility
    {
        get { return (Visibility)GetValue(SettingsVisibilityProperty); }
        set { SetValue(SettingsVisibilityProperty, value); }
    }

    /// <summary>
    /// Website visibility.
    /// </summary>
    public Visibility WebsiteVisibility
    {
        get { return (Visibility)GetValue(WebsiteVisibilityProperty); }
        set { SetValue(WebsiteVisibilityProperty, value); }
    }

    #endregion

    #endregion

    #endregion

    #region File monitor

    /// <summary>
    /// Runs on a watcher thread and only queues the event with BeginInvoke. The watcher thread
    /// returns at once, and the slower handling, including its one-second wait, happens on the
    /// monitor dispatcher thread.
    /// </summary>
    private void fileSystemWatcher_Created(object sender, FileSystemEventArgs e)
    {
        _fileMonitorDispatcher.BeginInvoke(
            new Action(() => fileMonitor_Updated(sender, e)));
    }

    /// <summary>
    /// Same hand-off as for created files; fileMonitor_Updated tells the kinds apart by
    /// e.ChangeType.
    /// </summary>
    private void fileSystemWatcher_Changed(object sender, FileSystemEventArgs e)
    {
        _fileMonitorDispatcher.BeginInvoke(
            new Action(() => fileMonitor_Updated(sender, e)));
    }

    /// <summary>
    /// Deleted files go through the same handler, where the matching entry is removed without any
    /// wait.
    /// </summary>
    private void fileSystemWatcher_Deleted(object sender, FileSystemEventArgs e)
    {
        _fileMonitorDispatcher.BeginInvoke(
            new Action(() => fileMonitor_Updated(sender, e)));
    }

    /// <summary>
    /// Renames carry RenamedEventArgs with the old path as well, so they are routed to
    /// fileMonitor_Renamed instead.
    /// </summary>
    private void fileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
    {
        _fileMonitorDispatcher.BeginInvoke(
            new Action(() => fileMonitor_Renamed(sender, e)));
    }

    #endregion


    /// <summary>
    /// Creates the view model for the runtime window.
    /// </summary>
    /// <param name="owner">Draritix.Basics.GlobalState for information on the visibility.</param>
    /// <param name="executionOptions">Execution options with the selected culture.</param>
    public RuntimeViewModel(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions)
    {
        // Created before the background load is scheduled further down, because that load appends
        // to this collection.
        Plugins = new AsyncObservableCollection<PluginViewModel>();

        // The window title is taken from the translation table of the current data context.
        Title = DataContext.Current.Translations.fenladex_producer_runtime;

        // Handlers such as OpenHelp build their own execution options and report exceptions
        // through ApplicationErrorHelper, so a failing command does not escape to the binding that
        // invoked it.
        HelpCommand =
            new RelayCommand(
                i => OpenHelp()
            );

        DiagnosticsCommand =
            new RelayCommand(
                i => OpenDiagnostics()
            );

        KeychainCommand =
            new RelayCommand(
                i => OpenKeychain()

            );

        // The type pattern rejects null and any parameter that is not a PluginScript, returning
        // without action. Only a matching script reaches OpenRunScript, together with the options
        // passed to this constructor.
        RunScriptCommand =
            new RelayCommand(
                i =>
                    {
                        if (i is not PluginScript pluginScript)
                        {
                            return;
                        }

                        OpenRunScript(pluginScript, executionOptions);
                    }
                );

        // OpenAbout and VisitForums receive the owner and options captured here instead of
        // creating their own per-call options.
        AboutCommand =
            new RelayCommand(
                i => OpenAbout(owner, executionOptions)
            );

        ConnectCommand =
            new RelayCommand(
                i => Connect()
            );

        SettingsCommand =
            new RelayCommand(
                i => OpenSettings()
            );

        DisconnectCommand =
            new RelayCommand(
                i => Disconnect()
            );

        // As with the script commands, a parameter that is not a Plugin is ignored silently.
        EditPluginCommand =
            new RelayCommand(
                i =>
                {
                    if (i is not Plugin plugin)
                    {
                        return;
                    }

                    OpenEditPlugin(owner, executionOptions, plugin);
                }
            );

        EditPluginScriptCommand =
    new RelayCommand(
        i =>
        {
            if (i is not PluginScript pluginScript)
            {
                return;
            }

            OpenEditPluginScript(owner, executionOptions, pluginScript);
        }
    );

        PartitionsCommand =
            new RelayCommand(
                i =>
                {
                }
            );

        PreferencesCommand =
            new RelayCommand(
                i => OpenPreferences()
            );

        OnlineAssistanceCommand =
            new RelayCommand(
                i => RequestOnlineAssistance()
            );

        DraritixWebsiteCommand =
            new RelayCommand(
                i => OpenDraritixWebsite()
            );

        ReleaseNotesCommand =
            new RelayCommand(
                i => OpenReleaseNotes()
            );

        SendFeedbackCommand =
            new RelayCommand(
                i => SendFeedback()
            );

        LicenseCommand =
            new RelayCommand(
                i => OpenLicense()
            );

        VisitForumsCommand =
            new RelayCommand(
                i => VisitForums(owner, executionOptions)
            );

        // Visibilities are set synchronously before the constructor returns, while the plug-in
        // list is still being filled in the background.
        SetPrivileges();

        // Loading runs on a worker task because it reads every *.ipn file and blocks until the
        // monitor thread is up. The continuation has no options, so it runs whether loading
        // succeeded or failed.
        Task.Run(() => { ReReadPlugins(owner, executionOptions); }).ContinueWith(
                i =>
                {
                    // Availability is recomputed even after a failure, so the plug-ins that did
                    // load are shown or hidden and sorted.
                    MaintainPluginAvailability();
                    // i.Exception is the task's AggregateException. It is non-null only when
                    // ReReadPlugins threw, and in that case it goes to the common error handler.
                    if (i.Exception != null)
                    {
                        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, i.Exception!);
                    }
                }
            );
    }

    /// <summary>
    /// Stops monitoring the plug-ins folder and shuts down the file monitor dispatcher.
    /// </summary>
    public void Dispose()
    {
        // Each field is copied to a local and cleared before teardown, so once disposal starts the
        // instance no longer refers to the watcher or the dispatcher.
        FileSystemWatcher? fileSystemWatcher = _fileSystemWatcher;
        _fileSystemWatcher = null;

        if (fileSystemWatcher != null)
        {
            // Raising is switched off before Dispose, so no new events are queued during teardown.
            fileSystemWatcher.EnableRaisingEvents = false;
            fileSystemWatcher.Dispose();
        }

        Dispatcher? fileMonitorDispatcher = _fileMonitorDispatcher;
        _fileMonitorDispatcher = null;

        // BeginInvokeShutdown posts the shutdown at Normal priority. Handler operations already
        // queued (also Normal, the BeginInvoke default) run first; then Dispatcher.Run on the
        // monitor thread returns and that thread ends.
        fileMonitorDispatcher?.BeginInvokeShutdown(DispatcherPriority.Normal);

        // Tells the runtime not to run a finalizer for this object, as in the standard Dispose
        // pattern.
        GC.SuppressFinalize(this);
    }

    private void ReReadPlugins(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The folder is resolved once and used for both the initial scan and the watcher, so both
        // refer to the same directory.
        string pluginsPath = Draritix.Basics.Helpers.Environment.GetPluginsFolder(owner, executionOptions);
        _fileMonitorDispatcher = null;
        // Starts unsignalled; the monitor thread sets it once it has published its dispatcher.
        ManualResetEvent fileChangeDispatcherStarted = new ManualResetEvent(false);
        // Dispatcher.CurrentDispatcher creates a dispatcher for the new thread. Storing it before
        // Set means that handlers attached later find a non-null target. Dispatcher.Run then keeps
        // the thread in its message loop until shutdown.
        Action changeThreadHandler = () =>
        {
            _fileMonitorDispatcher = Dispatcher.CurrentDispatcher;
            fileChangeDispatcherStarted.Set();
            Dispatcher.Run();
        };
        // A background thread, so it does not keep the process alive if Dispose is never called.
        new Thread(() => changeThreadHandler()) { IsBackground = true }.Start();
        // Blocks the worker task until the dispatcher field is assigned; without this, the watcher
        // could raise an event before there is a dispatcher to post to.
        fileChangeDispatcherStarted.WaitOne();

        try
        {
            // Only files directly in the folder that match *.ipn are read. An exception from one
            // file ends the loop, so the files after it in the listing are not loaded; the
            // exception reaches the constructor's continuation after the finally block has run.
            foreach (string filePath in FileBasicUtility.GetDirectoryFiles(
                         owner,
                         executionOptions,
                         pluginsPath,
                         "*.ipn",
                         SearchOption.TopDirectoryOnly))
            {
                AddPluginFromPath(filePath);
            }
        }
        finally
        {
            // Created in finally, so monitoring starts whether or not the scan succeeded. The
            // filter matches the scan pattern, and the 65536-byte internal buffer leaves more room
            // for bursts of notifications before the watcher reports an overflow.
            _fileSystemWatcher = new FileSystemWatcher(pluginsPath, "*.ipn") { InternalBufferSize = 65536 };
            _fileSystemWatcher.IncludeSubdirectories = false;
            _fileSystemWatcher.EnableRaisingEvents = true;
            _fileSystemWatcher.Created += fileSystemWatcher_Created;
            _fileSystemWatcher.Changed += fileSystemWatcher_Changed;
            _fileSystemWatcher.Deleted += fileSystemWatcher_Deleted;
            _fileSystemWatcher.Renamed += fileSystemWatcher_Renamed;
        }
    }

    /// <summary>
    /// Reads one plug-in file, wraps it in a PluginViewModel and appends it to Plugins, returning
    /// the parsed Plugin. It is called from the initial scan and from created-file events, both of
    /// which run off the UI thread.
    /// </summary>
    private Plugin AddPluginFromPath(string fileNamePath)
    {
        // Per-call options tagged with the method name, the same pattern most handlers in this
        // class follow.
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "AddPluginFromPath");

        try
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Add plug-in '{fileNamePath}'.",
                "itgenrvl021", loggingLevel: LoggingLevel.Info);

            Plugin plugin = ReadPluginFromPath(fileNamePath);

            // The view model is constructed through this object's Dispatcher, synchronously on the
            // thread that owns this view model, because the caller runs on a worker or monitor
            // thread.
            PluginViewModel pluginViewModel =
                Dispatcher.Invoke(
                    () => new PluginViewModel(Owner, executionOptions, fileNamePath, plugin)
                );

            // Appended at the end; MaintainPluginAvailability fixes the order afterwards.
            Plugins.Add(pluginViewModel);
            return plugin;
        }
        catch (Exception exception)
        {
            // Attaches the file path to the exception's Data under a fixed key, then rethrows with
            // a bare throw, so the stack trace is kept and the error report shows which file
            // failed.
            exception.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-producer-runtime-view-model-plugin-filename", fileNamePath);
            throw;
        }
    }

    /// <summary>
    /// Reads the raw bytes of one plug-in file and parses them with Plugin.LoadFromJson, passing
    /// the path in both name positions. It does not touch Plugins; callers decide whether to add
    /// the result or replace an existing one.
    /// </summary>
    private Plugin ReadPluginFromPath(string fileNamePath)
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "ReadPluginFromPath");

        try
        {
            // Opens the file with FileShare.Read, so other readers may have it open at the same
            // time.
            byte[] pluginBytesEncrypted =
                FileBasicUtility.ReadAllBytesFromFile(
                    owner, executionOptions, fileNamePath, FileShare.Read, false,
                    3, 250, 100, false
                    )!;

            return Plugin.LoadFromJson(owner, executionOptions, pluginBytesEncrypted, fileNamePath, fileNamePath);
        }
        catch (Exception exception)
        {
            // Any failure, whether in reading or in parsing, becomes a ValidationException with a
            // translated user message that contains the path; the original exception is kept as
            // the inner exception.
            throw new ValidationException(
                owner, executionOptions,
                "itgenrvl004"
                , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_rvl004_user_message_par1
                                             , fileNamePath)
                , innerException: exception
            );
        }
    }

    /// <summary>
    /// Called on modifications in the plugins path.
    /// </summary>
    /// <param name="sender">Object with the event.</param>
    /// <param name="e">Arguments with information on the event.</param>
    private void fileMonitor_Updated(object sender, FileSystemEventArgs e)
    {
        // Runs on the monitor dispatcher thread, one queued event at a time.
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "fileMonitor_Updated");

        try
        {
            // Only the single flags Created, Changed and Deleted cause work. Any other value
            // matches one of the empty branches below or no case at all.
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Created:
                    // Gives the process writing the new file a second to finish before it is read.
                    // Because all events share the monitor thread, this also delays every event
                    // queued behind it.
                    Thread.Sleep(1000);

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Created file: update plugin from '{e.FullPath}'.", "itgenrvl022", loggingLevel: LoggingLevel.Info);
                    // A created file becomes a new entry, then availability and order are
                    // recomputed so the entry is shown or hidden and placed correctly.
                    AddPluginFromPath(e.FullPath);
                    MaintainPluginAvailability();
                    break;
                case WatcherChangeTypes.Changed:
                    Thread.Sleep(1000);
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Changed file: update plugin from '{e.FullPath}'.", "itgenrvl023", loggingLevel: LoggingLevel.Info);
                        // The file is parsed before the lookup. If it can no longer be read, this
                        // throws into the catch below, and the existing entry keeps its old
                        // Plugin.
                        Plugin plugin = ReadPluginFromPath(e.FullPath);
                        PluginViewModel pluginViewModel = FindPluginByFilePath(e.FullPath);
                        // A changed file with no entry in Plugins is not added; the freshly parsed
                        // plug-in is dropped.
                        if (pluginViewModel != null)
                        {
                            // Only the Plugin object is replaced; the view model, its file path
                            // and its place in the list stay, and the next availability pass
                            // re-evaluates requirements and order.
                            pluginViewModel.Plugin = plugin;
                        }
                    }

                    MaintainPluginAvailability();
                    break;
                case WatcherChangeTypes.Deleted:
                    DraritixTrace.WriteLine(owner, executionOptions, $"Deleted file: update plugin from '{e.FullPath}'.",
                        "itgenrvl024", loggingLevel: LoggingLevel.Info);
                    // Matches by full path, ignoring case, so a deleted file that was never loaded
                    // finds nothing and nothing changes. Removal does not rerun
                    // MaintainPluginAvailability, so the remaining entries keep their state and
                    // order.
                    PluginViewModel vm = FindPluginByFilePath(e.FullPath);
                    if (vm != null)
                    {
                        Plugins.Remove(vm);
                    }

                    break;
                case WatcherChangeTypes.Created | WatcherChangeTypes.Deleted:
                    // We don't want these message types.
                    break;
                case WatcherChangeTypes.All:
                    // We don't want these message types.
                    break;
            }
        }
        catch (Exception exception)
        {
            // Errors are reported here instead of thrown, so the monitor dispatcher keeps handling
            // later file events.
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Called on renamings in the plugins path.
    /// </summary>
    /// <param name="sender">Object with the event.</param>
    /// <param name="e">Arguments with information on the event.</param>
    private void fileMonitor_Renamed(object sender, RenamedEventArgs e)
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "fileMonitor_Renamed");

        try
        {
            // This handler only receives rename events, so only the Renamed branch does any work.
            switch (e.ChangeType)
            {
                case WatcherChangeTypes.Renamed:
                    // Looks up by the old path; a rename from a name not in the list finds nothing
                    // and is ignored.
                    PluginViewModel vm = FindPluginByFilePath(e.OldFullPath);
                    if (vm != null)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            $"Relocate plugin from '{vm.FilePath}' to '{e.FullPath}'.",
                            "itgenrvl025", loggingLevel: LoggingLevel.Info);
                        // Only the path changes and the file is not re-read, so the entry keeps
                        // the Plugin parsed under the old name. For example, a.ipn renamed to
                        // b.ipn keeps its entry, whose FilePath now ends in b.ipn.
                        vm.FilePath = e.FullPath;
                    }

                    break;
                case WatcherChangeTypes.All:
                    // We don't want these message types.
                    break;
            }
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Linear search over Plugins that returns the first view model whose FilePath equals the given
    /// path, compared ordinally while ignoring case, or null when none matches.
    /// </summary>
    private PluginViewModel FindPluginByFilePath(string filePath)
    {
        foreach (PluginViewModel vm in Plugins)
        {
            if (string.Equals(vm.FilePath, filePath, StringComparison.OrdinalIgnoreCase))
            {
                return vm;
            }
        }

        return null;
    }

    /// <summary>
    /// Recomputes the menu visibilities from the current user's privileges. It is called from the
    /// constructor and again after connect, disconnect and refresh.
    /// </summary>
    private void SetPrivileges()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "SetPrivileges");

        // Maps each visibility property to whether it should show. Most values come from
        // IsUserPrivileged with a privilege name, diagnostics and online assistance from dedicated
        // checks, and Close, HelpSplitButton, LogOnSplitButton and Partitions are fixed to true.
        Dictionary<DependencyProperty, bool> visibilities = new Dictionary<DependencyProperty, bool>
            {
                { AboutVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about") },
                { CloseVisibilityProperty, true },
                {
                    DiagnosticsVisibilityProperty,
                    UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptions)
                },
                {
                    DisconnectVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_disconnect")
                },
                { HelpSplitButtonVisibilityProperty, true },
                {
                    HelpVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help")
                },
                {
                    LicenseVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_license")
                },
                { LogOnSplitButtonVisibilityProperty, true },
                {
                    LogOnVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_connect")
                },
                {
                    OnlineAssistanceVisibilityProperty,
                    UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions)
                },
                { PartitionsVisibilityProperty, true },
                {
                    PreferencesVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_preferences")
                },
                {
                    ReleaseNotesVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_release_notes")
                },
                {
                    SendFeedbackVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_feedback")
                },
                {
                    SettingsVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_configuration")
                },
                {
                    WebsiteVisibilityProperty,
                    UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site")
                }
            };

        bool editPluginVisibility =
            UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_runtime_edit_plugin");

        // Added after the initializer, with the same effect as an entry inside it.
        visibilities.Add(EditPluginVisibilityProperty, editPluginVisibility);

        // true becomes Visible and false becomes Collapsed, so a hidden item also gives up its
        // layout space. Properties missing from the map are left as they are.
        foreach (var up in visibilities)
        {
            if (up.Value)
            {
                SetValue(up.Key, Visibility.Visible);
            }
            else
            {
                SetValue(up.Key, Visibility.Collapsed);
            }
        }
    }

    /// <summary>
    /// Updates <see cref="PluginViewModel.DisplayForUse"/> to hide or show plug-ins for their use and sorts the displayed plug-ins according
    /// to <see cref="Plugin.SortingOrder"/>.
    /// </summary>
    private void MaintainPluginAvailability()
    {
        // Called after the initial load, after a created or changed file, and after connect,
        // disconnect or refresh; each call re-evaluates every entry from scratch.
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "MaintainPluginAvailability");

        ConnectionManager connectionManager =
            DataContext.Current.GetConnectionManager(owner, executionOptions);

        // Active provider names go into a set, so each requirement check is a hash lookup; the
        // preference order of the listing plays no role here.
        HashSet<string> activeProviderNames =
            new HashSet<string>(
                connectionManager
                    .GetActiveDataProvidersSortedByPreference(owner, executionOptions).Select(
                        i => ((IBasicProviderInfo)i).Name));

        // Data container IDs of the active containers. The aliases (the keys) are dropped, and
        // only each Value's DataContainerId counts.
        HashSet<string> activeDataContainerIds =
            new HashSet<string>(
                connectionManager
                    .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions).Select(
                        i => ((IBasicProviderInfo)i.Value).DataContainerId));

        // Read once before the loop, so every plug-in in one pass is judged against the same login
        // state.
        bool isLoggedOn = connectionManager.IsLoggedOn;

        foreach (PluginViewModel pluginViewModel in Plugins)
        {
            bool displayForUse;

            // While not logged on, every plug-in is hidden, whatever its requirements.
            if (!isLoggedOn)
            {
                displayForUse = false;
            }
            else
            {
                PluginRequirements requirements = pluginViewModel.Plugin.Requirements;

                // A plug-in without requirements is always shown while logged on. With
                // requirements, a null or empty list counts as satisfied.
                if (requirements != null)
                {
                    bool providersOk;
                    bool datacontainersOk;

                    if (requirements.ProviderNames != null && requirements.ProviderNames.Any())
                    {
                        // Example: required providers [A, B] with active {A} give [B]; the trace
                        // line names B and providersOk becomes false.
                        List<string> requiredButMissingProviderNames =
                            requirements.ProviderNames.Where(i => !activeProviderNames.Contains(i)).ToList();

                        if (requiredButMissingProviderNames.Any())
                        {
                            string missingProviderNames =
                                StringifyFormat.JoinNull(", ", requiredButMissingProviderNames);

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Plug-in '{pluginViewModel.Plugin.Name}' will be hidden, since the provider names are not active: {missingProviderNames}.",
                                "itgenrvl026", loggingLevel: LoggingLevel.Info);
                            providersOk = false;
                        }
                        else
                        {
                            providersOk = true;
                        }
                    }
                    else
                    {
                        providersOk = true;
                    }

                    if (requirements.DataContainerIds != null && requirements.DataContainerIds.Any())
                    {
                        // Same check for data container IDs; despite the provider wording, these
                        // variables hold container IDs.
                        List<string> requiredButMissingProviderNames =
                            requirements.DataContainerIds.Where(i => !activeDataContainerIds.Contains(i)).ToList();

                        if (requiredButMissingProviderNames.Any())
                        {
                            string missingProviderNames =
                                StringifyFormat.JoinNull(", ", requiredButMissingProviderNames);

                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Plug-in '{pluginViewModel.Plugin.Name}' will be hidden, since the data container IDs are not active: {missingProviderNames}.",
                                "itgenrvl027", loggingLevel: LoggingLevel.Info);
                            datacontainersOk = false;
                        }
                        else
                        {
                            datacontainersOk = true;
                        }
                    }
                    else
                    {
                        datacontainersOk = true;
                    }


                    // Both checks must pass. Each failing check has already written its own trace
                    // line, so a plug-in missing both is logged twice.
                    if (!datacontainersOk || !providersOk)
                    {
                        displayForUse = false;
                    }
                    else
                    {
                        displayForUse = true;
                    }
                }
                else
                {
                    displayForUse = true;
                }
            }


            // Collapsed only hides the entry; it stays in Plugins and is shown again on a later
            // pass once its requirements are met.
            if (displayForUse)
            {
                pluginViewModel.DisplayForUse = Visibility.Visible;
            }
            else
            {
                pluginViewModel.DisplayForUse = Visibility.Collapsed;
            }
        }

        // Sorting the plug-ins

        // Sorted in place on the UI thread, so the bound collection stays the same instance and
        // entries added meanwhile are kept.
        Dispatcher.Invoke(() =>
        {
            // Sort key is SortingOrder first, then Name. Example: [C(2), A(1), B(1)] sorts to [A,
            // B, C]. Index 0 moves A from 1 to 0, giving [A, C, B]; index 1 moves B from 2 to 1,
            // giving [A, B, C]; at index 2, C is already in place.
            List<PluginViewModel> sorted =
                Plugins.OrderBy(i => i.Plugin.SortingOrder).ThenBy(i => i.Plugin.Name).ToList();
            for (int index = 0; index < sorted.Count; index++)
            {
                int oldIndex = Plugins.IndexOf(sorted[index]);
                // The guard skips entries that are no longer found (IndexOf gives -1), entries
                // already in place, and target indexes beyond the current Count.
                if (oldIndex >= 0 && oldIndex != index && index < Plugins.Count)
                {
                    Plugins.Move(oldIndex, index);
                }
            }
        });
    }

    /// <summary>
    /// Requests online assistance.
    /// </summary>
    private void RequestOnlineAssistance()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "RequestOnlineAssistance");

        try
        {
            // Both optional arguments are passed as null; any failure is reported and not
            // rethrown.
            UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions, null, null);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the preferences dialog.
    /// </summary>
    private void OpenPreferences()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenPreferences");

        try
        {
            // Opens the dialog on the General pane.
            UtilityBase.Current.OpenPreferencesDialog(owner, executionOptions, PreferencePanes.General);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the online documentation.
    /// </summary>
    private void OpenHelp()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenHelp");

        try
        {
            // Opens a fixed documentation address through the shared URL opener.
            UtilityBase.Current.OpenUrl(owner, executionOptions, "https://docs.vendor.example/doc/runtime");
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the diagnostics dialog.
    /// </summary>
    private void OpenDiagnostics()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenDiagnostics");

        try
        {
            // The diagnostics dialog comes from the shared user-interaction helper, like the
            // keychain, license and feedback dialogs below.
            GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the keychain dialog.
    /// </summary>
    private void OpenKeychain()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenKeychain");

        try
        {
            GenericUIHelper.UserInteraction.ShowKeychainDialog(owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the Draritix website.
    /// </summary>
    private void OpenDraritixWebsite()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenDraritixWebsite");

        try
        {
            UtilityBase.Current.OpenDraritixWebsite(owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the release notes.
    /// </summary>
    private void OpenReleaseNotes()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenReleaseNotes");

        try
        {
            // Passes the runtime's own key, so the release notes shown are the ones for this tool.
            UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-runtime");
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the license dialog.
    /// </summary>
    private void OpenLicense()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenLicense");

        try
        {
            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the feedback dialog.
    /// </summary>
    private void SendFeedback()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "SendFeedback");

        try
        {
            GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Connects and afterwards refreshes the connection state.
    /// </summary>
    private void Connect()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Connect");

        try
        {
            // Exceptions from the check are reported, not rethrown; the finally block then
            // refreshes the window in every case.
            UtilityBase.Current.CheckConnection(owner, executionOptions, true, false, null, null);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
        finally
        {
            // The refresh has its own try, so a failure there is reported separately and does not
            // replace the report of a failed connection check.
            try
            {
                // Order matters: the label, then the visibilities, then plug-in availability,
                // which reads the connection manager's login state afresh.
                SetConnectionLabel(owner, executionOptions);

                SetPrivileges();

                MaintainPluginAvailability();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
            }
        }
    }

    /// <summary>
    /// Opens the configuration dialog.
    /// </summary>
    private void OpenSettings()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenSettings");

        try
        {
            UtilityBase.Current.OpenConfigurationDialog(owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Disconnects and afterwards refreshes the connection state.
    /// </summary>
    private void Disconnect()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Disconnect");

        try
        {
            // A failed disconnect is reported, and the state is still refreshed in the finally
            // block, so the window matches whatever state the connection ended in.
            UtilityBase.Current.DisconnectConnection(Owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
        finally
        {
            try
            {
                SetConnectionLabel(owner, executionOptions);

                SetPrivileges();

                MaintainPluginAvailability();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
            }
        }
    }

    /// <summary>
    /// Explicit implementation, reachable only through IPartitionViewModel. It leaves the partition
    /// cache untouched; clearing that is the job of ResetPartitionInfo.
    /// </summary>
    void IPartitionViewModel.OnAfterPartitionChange()
    {
        // not relevant.
    }

    /// <summary>
    /// Partition available in this connection.
    /// </summary>
    public PartitionInfo[] PartitionInfos
    {
        get
        {
            // ??= queries the connection manager only while the cache is null. A null result is
            // not cached, so the next read queries again.
            return _partitionInfos ??= DataContext.Current.GetConnectionManager(owner, executionOptions).GetPartitions(owner, executionOptions, "itgenrvl028");
        }
    }

    /// <summary>
    /// The next request for the partition information should again check for partitions.
    /// </summary>
    public void ResetPartitionInfo()
    {
        // Only clears the cache; the new query happens lazily on the next PartitionInfos read.
        _partitionInfos = null;
    }

    #region DependencyProperties

    /// <summary>
    /// Run script command property.
    /// </summary>
    public static readonly DependencyProperty RunScriptCommandProperty =
        DependencyProperty.Register("RunScriptCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Plug-in view models property.
    /// </summary>
    public static readonly DependencyProperty PluginsProperty =
        DependencyProperty.Register("Plugins", typeof(AsyncObservableCollection<PluginViewModel>), typeof(RuntimeViewModel));

    /// <summary>
    /// Edit plug-in visibility property.
    /// </summary>
    public static readonly DependencyProperty EditPluginVisibilityProperty =
        DependencyProperty.Register("EditPluginVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Help command property.
    /// </summary>
    public static readonly DependencyProperty HelpCommandProperty =
        DependencyProperty.Register("HelpCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Diagnostics command property.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsCommandProperty =
        DependencyProperty.Register("DiagnosticsCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Keychain command property.
    /// </summary>
    public static readonly DependencyProperty KeychainCommandProperty =
        DependencyProperty.Register("KeychainCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// About command property.
    /// </summary>
    public static readonly DependencyProperty AboutCommandProperty =
        DependencyProperty.Register("AboutCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Connect command property.
    /// </summary>
    public static readonly DependencyProperty ConnectCommandProperty =
        DependencyProperty.Register("ConnectCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Settings command property.
    /// </summary>
    public static readonly DependencyProperty SettingsCommandProperty =
        DependencyProperty.Register("SettingsCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Disconnect command property.
    /// </summary>
    public static readonly DependencyProperty DisconnectCommandProperty =
        DependencyProperty.Register("DisconnectCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Edit plug-in command property.
    /// </summary>
    // ReSharper disable once MemberCanBePrivate.Global
    public static readonly DependencyProperty EditPluginCommandProperty =
        DependencyProperty.Register("EditPluginCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Edit plug-in script command property.
    /// </summary>
    public static readonly DependencyProperty EditPluginScriptCommandProperty =
        DependencyProperty.Register("EditPluginScriptCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// About visibility property.
    /// </summary>
    public static readonly DependencyProperty AboutVisibilityProperty =
        DependencyProperty.Register("AboutVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Close visibility property.
    /// </summary>
    public static readonly DependencyProperty CloseVisibilityProperty =
        DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Diagnostics visibility property.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsVisibilityProperty =
        DependencyProperty.Register("DiagnosticsVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Keychain visibility property.
    /// </summary>
    public static readonly DependencyProperty KeychainVisibilityProperty =
        DependencyProperty.Register("KeychainVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Disconnect visibility property.
    /// </summary>
    public static readonly DependencyProperty DisconnectVisibilityProperty =
        DependencyProperty.Register("DisconnectVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// HelpSplitButton visibility property.
    /// </summary>
    public static readonly DependencyProperty HelpSplitButtonVisibilityProperty =
        DependencyProperty.Register("HelpSplitButtonVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Licenses visibility property.
    /// </summary>
    public static readonly DependencyProperty LicenseVisibilityProperty =
        DependencyProperty.Register("LicenseVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// LogOn visibility property.
    /// </summary>
    public static readonly DependencyProperty LogOnVisibilityProperty =
        DependencyProperty.Register("LogOnVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Help visibility property.
    /// </summary>
    public static readonly DependencyProperty HelpVisibilityProperty =
        DependencyProperty.Register("HelpVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Online assistance visibility property.
    /// </summary>
    public static readonly DependencyProperty OnlineAssistanceVisibilityProperty =
        DependencyProperty.Register("OnlineAssistanceVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Partitions visibility property.
    /// </summary>
    public static readonly DependencyProperty PartitionsVisibilityProperty =
        DependencyProperty.Register("PartitionsVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// LogOn split button visibility property.
    /// </summary>
    public static readonly DependencyProperty LogOnSplitButtonVisibilityProperty =
        DependencyProperty.Register("LogOnSplitButtonVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Release notes visibility.
    /// </summary>
    public static readonly DependencyProperty ReleaseNotesVisibilityProperty =
        DependencyProperty.Register("ReleaseNotesVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Settings visibility property.
    /// </summary>
    public static readonly DependencyProperty SettingsVisibilityProperty =
        DependencyProperty.Register("SettingsVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Preferences visibility property.
    /// </summary>
    public static readonly DependencyProperty PreferencesVisibilityProperty =
        DependencyProperty.Register("PreferencesVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Website visibility property.
    /// </summary>
    public static readonly DependencyProperty WebsiteVisibilityProperty =
        DependencyProperty.Register("WebsiteVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Send feedback visibility property.
    /// </summary>
    public static readonly DependencyProperty SendFeedbackVisibilityProperty =
        DependencyProperty.Register("SendFeedbackVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Community forums visibility property.
    /// </summary>
    public static readonly DependencyProperty VisitForumsVisibilityProperty =
        DependencyProperty.Register("VisitForumsVisibility", typeof(Visibility), typeof(RuntimeViewModel));

    /// <summary>
    /// Partitions command property.
    /// </summary>
    public static readonly DependencyProperty PartitionsCommandProperty =
        DependencyProperty.Register("PartitionsCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Preferences command property.
    /// </summary>
    public static readonly DependencyProperty PreferencesCommandProperty =
        DependencyProperty.Register("PreferencesCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Command to request online assistance.
    /// </summary>
    public static readonly DependencyProperty OnlineAssistanceCommandProperty =
        DependencyProperty.Register("OnlineAssistanceCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Command to open the Draritix website.
    /// </summary>
    public static readonly DependencyProperty DraritixWebsiteCommandProperty =
        DependencyProperty.Register("DraritixWebsiteCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Command to open the release notes in the standard browser.
    /// </summary>
    public static readonly DependencyProperty ReleaseNotesCommandProperty =
        DependencyProperty.Register("ReleaseNotesCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Command to send feedback.
    /// </summary>
    public static readonly DependencyProperty SendFeedbackCommandProperty =
        DependencyProperty.Register("SendFeedbackCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Licenses command property.
    /// </summary>
    public static readonly DependencyProperty LicenseCommandProperty =
        DependencyProperty.Register("LicenseCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Command to open the specific visit forums for the interactive runtime.
    /// </summary>
    public static readonly DependencyProperty VisitForumsCommandProperty =
        DependencyProperty.Register("VisitForumsCommand", typeof(RelayCommand), typeof(RuntimeViewModel));

    /// <summary>
    /// Same refresh sequence as after connect or disconnect, but exceptions are passed to the
    /// caller.
    /// </summary>
    /// <summary>
    /// Takes what the model shows of the connection again (its label, the privileges and the plug-ins' availability),
    /// before the window loads the partitions of a connection that logged on or closed.
    /// </summary>
    internal void TakeSnapshotOfCurrentlyLoadedInformation()
    {
        // Forwards to RefreshConnectionState unchanged, so any exception reaches the caller.
        RefreshConnectionState();
    }

    /// <summary>
    /// Same three steps, in the same order, as the finally blocks of Connect and Disconnect, but
    /// without catching: the label first, then the privilege-based visibilities, then plug-in
    /// availability and order.
    /// </summary>
    internal void RefreshConnectionState()
    {
        ExecutionOptions executionOptions =
            ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "RefreshConnectionState");

        SetConnectionLabel(owner, executionOptions);

        SetPrivileges();

        MaintainPluginAvailability();
    }

    /// <summary>
    /// Opens the about dialog.
    /// </summary>
    /// <param name="owner">Draritix.Basics.GlobalState of the request.</param>
    /// <param name="executionOptions">Options of the request.</param>
    private void OpenAbout(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // Uses the owner and options captured when the command was built.
            UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Visit the community forums for questions on this tool.
    /// </summary>
    /// <param name="owner">Draritix.Basics.GlobalState of the request.</param>
    /// <param name="executionOptions">Options of the request.</param>
    private void VisitForums(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // Resolves the forums address for the runtime's product name, then opens it; an error
            // in either step is reported.
            string url = Draritix.Basics.Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Runtime");

            UtilityBase.Current.OpenUrl(owner, executionOptions, url);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
        }
    }

    /// <summary>
    /// Opens the run script dialog for the plugin script.
    /// </summary>
    /// <param name="pluginScript">Plugin script to run.</param>
    /// <param name="executionOptions">Execution settings to utilize.</param>
    private void OpenRunScript(PluginScript pluginScript, ExecutionOptions executionOptions)
    {
        // A null script throws a system exception with its own trace code instead of failing later
        // on Parent.
        if (pluginScript == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgenrvl002", "Expected a plug-in script.");
        }

        // The run dialog receives the script's Parent plug-in as well as the script itself.
        RunScriptViewModel vm = new RunScriptViewModel(Owner, executionOptions, pluginScript.Parent, pluginScript);

        RunScriptWindow w = new RunScriptWindow(Owner, executionOptions, vm);

        // ShowDialog is modal and returns only when the window closes, so the command's caller
        // waits until then.
        w.ShowDialog();
    }

    /// <summary>
    /// Opens the edit dialog for the plugin.
    /// </summary>
    /// <param name="owner">Draritix.Basics.GlobalState of the request.</param>
    /// <param name="executionOptions">Options of the request.</param>
    /// <param name="plugin">Details of the plugin.</param>
    private void OpenEditPlugin(GlobalState owner, ExecutionOptions executionOptions, Plugin plugin)
    {
        // A null plug-in throws a system exception with a trace code distinct from the script
        // checks.
        if (plugin == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgenrvl012", "Expected a plug-in.");
        }

        // The editor's view model is built from the plug-in object held by the list entry.
        EditPluginViewModel vm = new EditPluginViewModel(owner, executionOptions, plugin);

        EditPluginWindow w = new EditPluginWindow(Owner, executionOptions, vm);

        // Modal, like the run dialog; the command returns only after the editor closes.
        w.ShowDialog();
    }

    /// <summary>
    /// Opens the edit dialog for the plugin script.
    /// </summary>
    /// <param name="owner">Draritix.Basics.GlobalState of the request.</param>
    /// <param name="executionOptions">Options of the request.</param>
    /// <param name="pluginScript">Details of the plugin script.</param>
    private void OpenEditPluginScript(GlobalState owner, ExecutionOptions executionOptions, PluginScript pluginScript)
    {
        // The same null guard as for running a script, with its own trace code.
        if (pluginScript == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgenrvl011", "Expected a plug-in script.");
        }

        // The editor, like the run dialog, receives the script together with its Parent plug-in.
        EditPluginScriptViewModel vm = new EditPluginScriptViewModel(owner, executionOptions, pluginScript.Parent, pluginScript);

        EditPluginScriptWindow w = new EditPluginScriptWindow(owner, executionOptions, vm);

        // Modal; control returns to the command only after the script editor is closed.
        w.ShowDialog();
    }
    #endregion
}
