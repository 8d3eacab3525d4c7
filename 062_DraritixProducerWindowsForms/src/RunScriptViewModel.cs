/*
 * Backs a window that runs one plugin script. The constructor builds an editable parameter list,
 * prefilled from values remembered across runs in a static dictionary or else from each
 * parameter's default, wires up the commands, and sets button visibility from user privileges. The
 * Run command works on the calling thread: it converts the entered values into bind variables and
 * scripting variables, then starts RunInternal on a background task whose cancellation token is
 * linked to application shutdown. RunInternal splits the script into statements and hands each to
 * ExecuteStatement, which either processes it client side or sends it to the connection manager.
 * IsRunning links the two: Run sets it, RunInternal's finally clears it, and every change
 * refreshes whether Run or Stop can execute.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Tiers;
using Draritix.Producer.Data;
using System.Windows;
using System.Linq;

using Draritix.Producer.Plugins;
using Draritix.Producer.Data.Plugins;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Disposable so that closing the view can cancel a run still in progress; see Dispose.
  /// </summary>
  public class RunScriptViewModel : RuntimeViewModelBase, IDisposable
  {
    /// <summary>
    /// Every bindable value is a dependency property, so the view's bindings are notified of
    /// changes without any extra event code.
    /// </summary>
    public static readonly DependencyProperty PluginProperty = DependencyProperty.Register("Plugin", typeof(Plugin), typeof(RunScriptViewModel));
    public static readonly DependencyProperty PluginScriptProperty = DependencyProperty.Register("PluginScript", typeof(PluginScript), typeof(RunScriptViewModel));
    public static readonly DependencyProperty StopCommandProperty = DependencyProperty.Register("StopCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    /// <summary>
    /// IsRunning defaults to false, so Run is enabled and Stop is disabled on a new instance. Each
    /// change calls IsRunning_PropertyChanged, which is what keeps the two commands' enabled states
    /// in step.
    /// </summary>
    public static readonly DependencyProperty IsRunningProperty = DependencyProperty.Register("IsRunning", typeof(Boolean), typeof(RunScriptViewModel), new UIPropertyMetadata(false, IsRunning_PropertyChanged));
    /// <summary>
    /// The parameter collection is replaced only once, in the constructor; after that it is filled
    /// in place.
    /// </summary>
    public static readonly DependencyProperty ParametersProperty = DependencyProperty.Register("Parameters", typeof(AsyncObservableCollection<RunScriptParameterViewModel>), typeof(RunScriptViewModel));
    public static readonly DependencyProperty RunCommandProperty = DependencyProperty.Register("RunCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register("CloseCommand", typeof(RelayCommand), typeof(RunScriptViewModel));

    public static readonly DependencyProperty HelpCommandProperty = DependencyProperty.Register("HelpCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty DiagnosticsCommandProperty = DependencyProperty.Register("DiagnosticsCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty AboutCommandProperty = DependencyProperty.Register("AboutCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty OnlineAssistanceCommandProperty = DependencyProperty.Register("OnlineAssistanceCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty DraritixWebsiteCommandProperty = DependencyProperty.Register("DraritixWebsiteCommand", typeof(RelayCommand), typeof(RunScriptViewModel));

    public static readonly DependencyProperty ReleaseNotesCommandProperty = DependencyProperty.Register("ReleaseNotesCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty SendFeedbackCommandProperty = DependencyProperty.Register("SendFeedbackCommand", typeof(RelayCommand), typeof(RunScriptViewModel));
    public static readonly DependencyProperty VisitForumsCommandProperty = DependencyProperty.Register("VisitForumsCommand", typeof(RelayCommand), typeof(RunScriptViewModel));

    /// <summary>
    /// These are registered without metadata, so each starts at default(Visibility), which is
    /// Visible. SetPrivileges overwrites all of them at the end of the constructor.
    /// </summary>
    public static readonly DependencyProperty RunVisibilityProperty = DependencyProperty.Register("RunVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty StopVisibilityProperty = DependencyProperty.Register("StopVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty AboutVisibilityProperty = DependencyProperty.Register("AboutVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty CloseVisibilityProperty = DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty DiagnosticsVisibilityProperty = DependencyProperty.Register("DiagnosticsVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty HelpSplitButtonVisibilityProperty = DependencyProperty.Register("HelpSplitButtonVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty HelpVisibilityProperty = DependencyProperty.Register("HelpVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty OnlineAssistanceVisibilityProperty = DependencyProperty.Register("OnlineAssistanceVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty ReleaseNotesVisibilityProperty = DependencyProperty.Register("ReleaseNotesVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty WebsiteVisibilityProperty = DependencyProperty.Register("WebsiteVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty SendFeedbackVisibilityProperty = DependencyProperty.Register("SendFeedbackVisibility", typeof(Visibility), typeof(RunScriptViewModel));
    public static readonly DependencyProperty VisitForumsVisibilityProperty = DependencyProperty.Register("VisitForumsVisibility", typeof(Visibility), typeof(RunScriptViewModel));

    /// <summary>
    /// Static, so it is shared by every instance in the process. Run stores each parameter's last
    /// converted value here, and the constructor of any later instance uses the stored value in
    /// place of the parameter's default when the parameter code matches. Entries are overwritten
    /// and never removed.
    /// </summary>
    private static Dictionary<string, Object> RuntimeBindVariables = new Dictionary<string, Object>();

    /// <summary>
    /// Run and Stop have opposite CanExecute predicates based on IsRunning, so both must be
    /// re-queried after every flip. Otherwise a bound button can stay enabled or disabled until the
    /// UI happens to re-query it.
    /// </summary>
    private static void IsRunning_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      RunScriptViewModel runScriptViewModel = d as RunScriptViewModel;
      if (runScriptViewModel != null)
      {
        runScriptViewModel.RunCommand.UpdateCanExecuteState();
        runScriptViewModel.StopCommand.UpdateCanExecuteState();
      }
    }

    /// <summary>
    /// Only requests cancellation; the running task sees it through the token and ends through its
    /// own catch and finally blocks. The field is copied into a local first, so a concurrent Run
    /// replacing the source cannot change the object between the null check and the Cancel call.
    /// </summary>
    public void Dispose()
    {
      CancellationTokenSource ctsCurrent = cts;
      if (ctsCurrent != null)
      {
        try
        {
          // An ObjectDisposedException from an already disposed source is swallowed, so Dispose
          // can be called after the source has gone away without failing.
          ctsCurrent.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
      }

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// A single instance is passed to the client-side processor for every statement of every run of
    /// this view model.
    /// </summary>
    private Draritix.Data.ExportSettingColumns ExportSettingColumns = new Draritix.Data.ExportSettingColumns();

    /// <summary>
    /// The background task of the most recent Run. Stop reads it to decide whether IsRunning may be
    /// cleared right away.
    /// </summary>
    private Task Task;

    /// <summary>
    /// Replaced on each Run. Because it is linked to the shutdown token, both Stop and application
    /// shutdown cancel the run.
    /// </summary>
    private CancellationTokenSource cts;

    public RunScriptViewModel(GlobalState owner, ExecutionOptions executionOptions,
                              Plugin     plugin, PluginScript pluginScript)
      : base(owner, executionOptions)
    {
      // Both arguments are checked before anything else is stored, so a failed construction leaves
      // no partly filled parameter list.
      if (plugin == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenrvl009", "Plugin is null.");
      }

      Plugin = plugin;

      if (pluginScript == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenrvl010", "Plugin script is null.");
      }

      PluginScript = pluginScript;
      Parameters = new AsyncObservableCollection<RunScriptParameterViewModel>();

      // A script with a null parameter list gets an empty Parameters collection, and Run then
      // skips its whole binding step.
      if (pluginScript.Parameters != null)
      {
        foreach (PluginParameter pluginScriptParameter in pluginScript.Parameters)
        {
          Object oBindValueRaw;
          // Value precedence: the value remembered from an earlier run of any script with the same
          // parameter code, otherwise the declared default.
          if (!RuntimeBindVariables.TryGetValue(pluginScriptParameter.Code, out oBindValueRaw))
          {
            oBindValueRaw = pluginScriptParameter.DefaultValue;
          }

          // A null or empty type name is treated as "string". The raw value is converted to that
          // type here so the editor shows a typed value. For example, a remembered DateTime keeps
          // its type, while a default given as text for an integer parameter is converted to an
          // integer.
          String sType = pluginScriptParameter.DotnetDataType.IfNullOrEmpty("string");
          Type dtType = DotnetDataType.GetType(owner, executionOptions, sType, true);
          Object oBindValue = DataUtility.ConvertTo(owner, executionOptions, dtType, oBindValueRaw);

          Parameters.Add(
            new RunScriptParameterViewModel(owner, executionOptions,
                                            pluginScriptParameter,
                                            sType, oBindValue));
        }
      }

      // The window title is derived from the script name only, not from the plugin.
      Title = GenericUIHelper.FormatWindowTitle(owner, executionOptions,
                                                pluginScript.Name);

      // Stop clears IsRunning in a finally block, even when Cancel throws, but only when the
      // background task has already ended; otherwise the task clears it when it ends.
      StopCommand = new RelayCommand(
                                     obj =>
                                     {
                                       try
                                       {
                                         cts?.Cancel();
                                       }
                                       finally
                                       {
                                         IsRunning = Task != null && !Task.IsCompleted;
                                       }
                                     },
                                     obj => IsRunning);

      // Run is passed the constructor's owner and options, not any later state. Its CanExecute is
      // the exact opposite of Stop's.
      RunCommand = new RelayCommand(obj => Run(owner, executionOptions), obj => !IsRunning);

      // The help and information commands are always executable. Whether a user can reach them is
      // controlled only by the visibility properties that SetPrivileges sets.
      HelpCommand = new RelayCommand(
                                     obj => OpenHelp(),
                                     obj => true);

      DiagnosticsCommand = new RelayCommand(
                                            obj => OpenDiagnostics(),
                                            obj => true);

      AboutCommand = new RelayCommand(
                                      obj => OpenAboutDialog(),
                                      obj => true);

      OnlineAssistanceCommand = new RelayCommand(
                                                 obj => OpenOnlineAssistance(),
                                                 obj => true);

      DraritixWebsiteCommand = new RelayCommand(
                                                 obj => OpenDraritixWebsite(),
                                                 obj => true);

      ReleaseNotesCommand = new RelayCommand(
                                             obj => OpenReleaseNotes(),
                                             obj => true);

      SendFeedbackCommand = new RelayCommand(
                                             obj => OpenSendFeedback(),
                                             obj => true);

      VisitForumsCommand = new RelayCommand(
                                            obj => OpenVisitFeedback(owner, executionOptions),
                                            obj => true);

      // Runs last, so every visibility property is set before the view can bind to a fully built
      // instance.
      SetPrivileges();
    }

    /// <summary>
    /// Privilege checks use their own execution options labelled for this step, rather than the
    /// instance's options.
    /// </summary>
    private void SetPrivileges()
    {
      ExecutionOptions executionOptionsShow = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "SetPrivileges");

      // True maps to Visible and false to Collapsed, so a hidden button takes no layout space.
      // Run, Stop, Close and the help split button are always shown; every other entry depends on
      // a privilege check made once, at construction.
      Dictionary<DependencyProperty, Boolean> dpToVisibility
        = new Dictionary<DependencyProperty, Boolean>
        {
          { RunVisibilityProperty, true },
          { StopVisibilityProperty, true },
          { AboutVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptionsShow, "fenladex_about") },
          { CloseVisibilityProperty, true },
          { DiagnosticsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptionsShow) },
          { HelpSplitButtonVisibilityProperty, true },
          { HelpVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptionsShow, "fenladex_help") },
          { OnlineAssistanceVisibilityProperty, UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptionsShow) },
          { VisitForumsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedVisitForums(owner, executionOptionsShow) },
          { ReleaseNotesVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptionsShow, "fenladex_release_notes") },
          { WebsiteVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptionsShow, "fenladex_open_web_site") },
          { SendFeedbackVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptionsShow, "fenladex_feedback") },
        };

      foreach (KeyValuePair<DependencyProperty, Boolean> kvpDpToVisibility in dpToVisibility)
      {
        SetValue(kvpDpToVisibility.Key, kvpDpToVisibility.Value ? Visibility.Visible : Visibility.Collapsed);
      }
    }

    /// <summary>
    /// The command properties below are plain wrappers over their dependency properties. They are
    /// assigned once in the constructor.
    /// </summary>
    public RelayCommand OnlineAssistanceCommand
    {
      get { return (RelayCommand)GetValue(OnlineAssistanceCommandProperty); }
      set { SetValue(OnlineAssistanceCommandProperty, value); }
    }

    public RelayCommand DraritixWebsiteCommand
    {
      get { return (RelayCommand)GetValue(DraritixWebsiteCommandProperty); }
      set { SetValue(DraritixWebsiteCommandProperty, value); }
    }

    public RelayCommand ReleaseNotesCommand
    {
      get { return (RelayCommand)GetValue(ReleaseNotesCommandProperty); }
      set { SetValue(ReleaseNotesCommandProperty, value); }
    }

    public RelayCommand SendFeedbackCommand
    {
      get { return (RelayCommand)GetValue(SendFeedbackCommandProperty); }
      set { SetValue(SendFeedbackCommandProperty, value); }
    }

    public RelayCommand VisitForumsCommand
    {
      get { return (RelayCommand)GetValue(VisitForumsCommandProperty); }
      set { SetValue(VisitForumsCommandProperty, value); }
    }

    public RelayCommand AboutCommand
    {
      get { return (RelayCommand)GetValue(AboutCommandProperty); }
      set { SetValue(AboutCommandProperty, value); }
    }

    public RelayCommand HelpCommand
    {
      get { return (RelayCommand)GetValue(HelpCommandProperty); }
      set { SetValue(HelpCommandProperty, value); }
    }

    public RelayCommand DiagnosticsCommand
    {
      get { return (RelayCommand)GetValue(DiagnosticsCommandProperty); }
      set { SetValue(DiagnosticsCommandProperty, value); }
    }

    /// <summary>
    /// Each Open method below reports any exception through the application error handler instead
    /// of letting it escape the command. A failure to open a page or dialog therefore shows an
    /// error but does not end the window.
    /// </summary>
    private void OpenOnlineAssistance()
    {
      // Like most handlers here, this builds fresh execution options named after the action, so
      // logging can tell the actions apart.
      ExecutionOptions executionOptionsOnlineAssistance = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "RequestOnlineAssistance");

      try
      {
        UtilityBase.Current.RequestOnlineAssistance(owner, executionOptionsOnlineAssistance);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsOnlineAssistance, null, ex, false, null, true);
      }
    }

    /// <summary>
    /// Unlike the other handlers, this one uses the owner and options captured by the constructor's
    /// lambda instead of building its own options.
    /// </summary>
    private void OpenVisitFeedback(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // The forum address comes from the product helper for the runtime edition, and the URL
        // opener then opens it.
        string sUrl =
          Draritix.Basics.Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Runtime");

        UtilityBase.Current.OpenUrl(owner, executionOptions, sUrl);

      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex, false, null, true);
      }
    }

    /// <summary>
    /// The documentation address is fixed in the code; it does not come from settings.
    /// </summary>
    private void OpenHelp()
    {
      ExecutionOptions executionOptionsShow = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "OpenHelp");

      try
      {
        UtilityBase.Current.OpenUrl(owner, executionOptionsShow, "https://go.draritix.example/doc/draritix-runtime");
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsShow, null, ex, false, null, true);
      }
    }

    /// <summary>
    /// Opens a dialog instead of a URL, using the same error handling as the link handlers.
    /// </summary>
    private void OpenDiagnostics()
    {
      ExecutionOptions executionOptionsShow = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "OpenDiagnostics");

      try
      {
        GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptionsShow);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsShow, null, ex, false, null, true);
      }
    }

    private void OpenDraritixWebsite()
    {
      ExecutionOptions executionOptionsShow = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "OpenDraritixWebsite");

      try
      {
        UtilityBase.Current.OpenDraritixWebsite(owner, executionOptionsShow);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsShow, null, ex, false, null, true);
      }
    }

    private void OpenReleaseNotes()
    {
      ExecutionOptions executionOptionsShow = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "OpenReleaseNotes");

      try
      {
        UtilityBase.Current.OpenReleaseNotes(owner, executionOptionsShow, "draritix-runtime");
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsShow, null, ex, false, null, true);
      }
    }

    private void OpenSendFeedback()
    {
      ExecutionOptions executionOptionsShow = ProducerExecutionOptions.GetExecutionOptions(
        owner, null, null,
        false, "SendFeedback");

      try
      {
        GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptionsShow);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsShow, null, ex, false, null, true);
      }
    }

    /// <summary>
    /// Uses the instance's own execution options and builds none of its own.
    /// </summary>
    private void OpenAboutDialog()
    {
      try
      {
        UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex, false, null, true);
      }
    }

    /// <summary>
    /// Plugin and PluginScript are set once in the constructor and are never null after
    /// construction succeeds.
    /// </summary>
    public Plugin Plugin
    {
      get { return (Plugin)GetValue(PluginProperty); }
      set { SetValue(PluginProperty, value); }
    }

    public PluginScript PluginScript
    {
      get { return (PluginScript)GetValue(PluginScriptProperty); }
      set { SetValue(PluginScriptProperty, value); }
    }

    public AsyncObservableCollection<RunScriptParameterViewModel> Parameters
    {
      get { return (AsyncObservableCollection<RunScriptParameterViewModel>)GetValue(ParametersProperty); }
      set { SetValue(ParametersProperty, value); }
    }

    public RelayCommand StopCommand
    {
      get { return (RelayCommand)GetValue(StopCommandProperty); }
      set { SetValue(StopCommandProperty, value); }
    }

    /// <summary>
    /// The setter is private, so only Run, Stop and RunInternal change the running state. Any
    /// change goes through IsRunning_PropertyChanged.
    /// </summary>
    public Boolean IsRunning
    {
      get { return this.GetValue<Boolean>(IsRunningProperty); }
      private set { this.SetValue<Boolean>(IsRunningProperty, value); }
    }

    /// <summary>
    /// Runs on the thread that invoked the command. Everything the task needs is read here and
    /// handed over as arguments: script name, statement text, bind variables and a cloned set of
    /// options. The task does not read these values again from the view model's properties.
    /// </summary>
    private void Run(GlobalState owner, ExecutionOptions executionOptions)
    {
      var pluginScriptName = PluginScript.Name;

      DraritixTrace.WriteLine(owner, executionOptions,
                                "Run plugin script '" + PluginScript.Name + "'.", "itgenrvl013",
                                null, null, null, null, LoggingLevel.Info);

      var bindVariables = new ParameterList();

      // An empty or null collection skips binding, and the script then runs with an empty bind
      // variable list. The trace line counts the script's declared parameters, not the view
      // model's entries.
      if (Parameters?.Count > 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
                                  $"Ask the user to provide values for the {PluginScript.Parameters?.Count:N0} parameters.", "itgenrvl014",
                                  null, null, null, PluginScript.Parameters?.Count, LoggingLevel.Info);

        // Each parameter yields two things. One is a typed bind variable passed with every
        // statement to the backend. The other is a text value registered as a scripting variable,
        // which the scripting evaluator can use before a statement is sent.
        foreach (RunScriptParameterViewModel runScriptParameter in Parameters)
        {
          String sType = runScriptParameter.DotnetDataType.IfNullOrEmpty("string");
          Type dtType = DotnetDataType.GetType(owner, executionOptions, sType, true);
          Object oBindValueRaw = runScriptParameter.Value;

          // The convert is needed, i.e. manual editing text to live value, but also for enumerating.
          Object oBindValue = DataUtility.ConvertTo(owner, executionOptions, dtType, oBindValueRaw);

          var bindVariable = new Parameter(owner, executionOptions,
                                           runScriptParameter.Code, sType, oBindValue);

          bindVariables.Add(owner, executionOptions, bindVariable);
          // The remembered value is the converted one, so the next instance starts from exactly
          // what was bound this time.
          RuntimeBindVariables[bindVariable.Name] = bindVariable.Value;

          // Choosing the text form: byte and sbyte use their plain ToString, so a byte 7 becomes
          // "7". A byte array gets null, because it has no text form here. A DateTime gets an RFC
          // 3339 string, and every other value goes through the generic converter.
          String sReplacementValue = bindVariable.Value is byte
            ? ((byte)bindVariable.Value).ToString()
            : bindVariable.Value is sbyte
              ? ((sbyte)bindVariable.Value).ToString()
              : bindVariable.Value is byte[]
                ? null
                : bindVariable.Value is DateTime dt
                  ? DataUtility.ToRfc3339DateTimeString(owner, executionOptions, dt)
                  : DataBasicUtility.ConvertToString(owner, executionOptions, bindVariable.Value);

          UtilityBase.Current.SetScriptingVariable(owner, executionOptions,
                                                    bindVariable.Name, sReplacementValue);
        }
      }

      String statements = PluginScript.Statements;

      // A new linked source is created for every run, so cancelling an earlier run does not affect
      // this one, and a shutdown request still cancels it.
      cts = CancellationTokenSource.CreateLinkedTokenSource(new[] { BaseSystemHelper.ShutdownToken });

      // The options are cloned before the token is attached, so the token applies only to this run
      // and the instance's own options stay without it.
      ExecutionOptions executionOptionsRun
        = executionOptions.Clone(owner, executionOptions, "Run");

      executionOptionsRun.CancellationToken = cts.Token;

      // https://msdn.microsoft.com/en-us/library/dd460717(v=vs.110).aspx
      // To enable better responsiveness while avoiding the dangers of running code on the main UI thread
      IsRunning = true;
      // The same token is given to Task.Run, and RunInternal also checks it after each statement.
      Task = Task.Run(() => RunInternal(owner, executionOptionsRun, pluginScriptName, statements, bindVariables), cts.Token);
    }

    /// <summary>
    /// Runs on a pool thread. Every outcome ends in the finally block, which clears IsRunning,
    /// closes the execution session with COMPLETED or FAILED, and registers the run with its
    /// duration.
    /// </summary>
    private void RunInternal(GlobalState owner, ExecutionOptions executionOptions, String pluginScriptName,
                              String statements,
                              ParameterList bindVariables)
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Run Draritix SQL.", "itgenrvl015",
                                null, null, null, null, LoggingLevel.Info);

      Boolean bSuccess = false;
      DateTime dtStart = DateTime.UtcNow;
      Int32 diNrTotal = 0;
      Int32 diNrCurrent = 0;

      // The session is opened before the try block, so its End call in the finally block always
      // has a session to close, even if splitting the script fails.
      ScriptExecutionSession sessionNumberOfExecutions =
        ScriptExecutionSession.Begin(owner, executionOptions, pluginScriptName, "API");

      try
      {
        // One progress notifier and one abort scope cover all statements, so ExecuteStatement
        // receives a non-null notifier and does not create its own.
        using (IProgressNotifier notifier = CreateProgressNotifier())
        {
          using (new QueryAbortScope(owner, executionOptions, notifier))
          {
            // The splitter returns pairs of statement text and index. The index becomes the
            // dictionary key, so the key is the index the splitter reports, not the position in
            // the run.
            Dictionary<Int32, String> indexToSqlText =
              statements
                  .SplitTextInSqlStatementsWithLineNumbers(2)
                  .Select(
                          (s, i) =>
                            new
                            {
                              Data = s.Item1,
                              Index = s.Item2
                            })
                  .ToDictionarySafe(owner, executionOptions, kvp => kvp.Index,
                                    kvp => kvp.Data);

            diNrTotal = indexToSqlText.Count();

            DraritixTrace.WriteLine(owner, executionOptions, $"Execute {diNrTotal:N0} statements.", "itgenrvl016",
                                      null, null, null, diNrTotal, LoggingLevel.Info);

            // Declared outside the loop and passed by reference, so the result set of one
            // statement is still there when the next statement is processed client side.
            ResultSet rs = null;

            foreach (KeyValuePair<Int32, String> stmtInfo in indexToSqlText)
            {
              int stmtIndex = stmtInfo.Key;
              String stmtSqlText = stmtInfo.Value;

              diNrCurrent++;

              DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Execute statement #{diNrCurrent:N0}.", "itgenrvl017",
                                        null, null, null, diNrCurrent, LoggingLevel.Info);

              try
              {
                ExecuteStatement(owner, executionOptions, notifier, stmtSqlText, bindVariables, ref rs);

                // Cancellation is checked only between statements. Returning here skips the
                // completion message and leaves bSuccess false, so a stopped run is recorded as
                // FAILED.
                if (cts.Token.IsCancellationRequested)
                {
                  return;
                }
              }
              catch (ThreadAbortException)
              {
                throw;
              }
              catch (OperationCanceledException) when (executionOptions.CancellationToken.IsCancellationRequested)
              {
                throw;
              }
              catch (Exception ex)
              {
                notifier.Hide(owner, executionOptions);

                // The message gets the statement's position counted from one and the stored key
                // plus one. For example, if the third statement carries key 9, the values are 3
                // and 10.
                Exception exDraritix
                  = new ValidationException(owner, executionOptions, "itgenrvl003",
                                             StringifyFormat.FormatSafe(
                                               DataContext.Current.Translations.fenladex_rvl003_user_message_par2,
                                               diNrCurrent, stmtIndex + 1),
                                             null, null, null, ex, true);

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions,
                                                                  null, exDraritix, false, null, true);

                // The user is asked whether to continue only when statements remain. Answering No
                // ends the run early without the completion message, so it is recorded as FAILED.
                if (diNrCurrent != diNrTotal)
                {
                  if (GenericUIHelper.AskQuestionYesNo(
                                                        owner, executionOptions,
                                                        null,
                                                        DataContext.Current.Translations.fenladex_continue_rest_stmts)
                                      .GetValueOrDefault()
                                      == QuestionResult.No
                     )
                  {
                    notifier.Hide(owner, executionOptions);
                    return;
                  }
                }
                else
                {
                  notifier.Hide(owner, executionOptions);
                }

                // The notifier was hidden while the error and question were shown, so it is shown
                // again before the loop goes on.
                notifier.Show(owner, executionOptions, true);
              }
            }
          }
        }

        // Set only after the loop finishes without an early return. A run in which some statements
        // failed but the user chose to continue still counts as successful.
        bSuccess = true;

        // The elapsed time is in seconds with fractions. For example, a start 12.5 seconds ago
        // passes 12.5 into the duration text.
        var sMessage = String.Join(" ",
                new[]
                {
                  DataContext.Current.Translations.fenladex_done_processing_dot,
                  StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_script_took_par1, (DateTime.UtcNow - dtStart).TotalSeconds)
                });

        GenericUIHelper.UserInteraction.ReportMessage(Owner, executionOptions, null, sMessage, null, null,
                                                       MessageType.Information, "itgenrvl005");
      }
      catch (ThreadAbortException)
      {
        bSuccess = false;
        DraritixTrace.WriteLine(owner, executionOptions,
                                  "Execute all statements was aborted. Silently ignoring.",
                                  "itgenrvl018",
                                  null, null, null, null, LoggingLevel.Info);
      }
      catch (OperationCanceledException) when (executionOptions.CancellationToken.IsCancellationRequested)
      {
        bSuccess = false;
        DraritixTrace.WriteLine(owner, executionOptions,
                                  "Execute all statements was cancelled. Silently ignoring.",
                                  "itgenrvl029",
                                  null, null, null, null, LoggingLevel.Info);

      }
      catch (Exception ex)
      {
        bSuccess = false;
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);
      }
      finally
      {
        // This is always reset, whether the run succeeded, was cancelled, aborted or failed, so
        // the Run command becomes available again. Stop leaves it set while the background work
        // has not yet ended.
        IsRunning = false;

        // The status string depends only on bSuccess, so an abort, a cancellation, an early return
        // and an error are all recorded as FAILED.
        sessionNumberOfExecutions.End(owner, executionOptions, bSuccess ? "COMPLETED" : "FAILED", null);

        ApplicationErrorHelper.RegisterPluginRun(owner, executionOptions,
                                                  pluginScriptName, (DateTime.UtcNow - dtStart).TotalMilliseconds, bSuccess);
      }
    }

    /// <summary>
    /// Each call returns a new notifier. RunInternal owns the one it creates, and ExecuteStatement
    /// creates its own only when it receives none.
    /// </summary>
    private IProgressNotifier CreateProgressNotifier()
    {
      return new OperationProgress();
    }

    /// <summary>
    /// Passed to the client-side processor as the callback for row-count changes. It receives the
    /// number of rows and does nothing with it.
    /// </summary>
    private void LastLocalExecutionHasChanges(GlobalState owner, ExecutionOptions executionOptions, long diNumberOfRows)
    {
      // Ignore.
    }

    /// <summary>
    /// A null notifier makes this method create and later dispose its own notifier and abort scope;
    /// a notifier passed in stays owned by the caller. sqlResults is passed by reference, so a
    /// query's result set replaces the caller's variable.
    /// </summary>
    private void ExecuteStatement(GlobalState owner, ExecutionOptions executionOptions, IProgressNotifier notifier,
                                   String statement,
                                   ParameterList bindVariables,
                                   ref ResultSet sqlResults)
    {
      bool bEndSessionWhenDone;
      QueryAbortScope qas = null;

      if (notifier == null)
      {
        notifier = CreateProgressNotifier();
        qas = new QueryAbortScope(owner, executionOptions, notifier);
        bEndSessionWhenDone = true;
      }
      else
      {
        bEndSessionWhenDone = false;
      }

      try
      {
        notifier.Show(owner, executionOptions,false);

        String sConnectionName = null;
        String sRegulator = null;

        // A null or empty statement only shows the notifier and opens no statement in the session.
        if (!String.IsNullOrEmpty(statement))
        {
          DateTime dtStartParse = DateTime.UtcNow;

          DraritixTrace.WriteLine(owner, executionOptions,
                                    "Execute '" + statement.CutOutWithEllipsis(100) +
                                    "'.", "itgenrvl019",
                                    null, null, null, null, LoggingLevel.Info);

          var session = ScriptExecutionSession.Current;
          // A missing current session is tolerated: every session call below uses the
          // null-conditional operator, so statements still execute, just without being recorded.
          var stmtExec = session?.BeginStatement(owner, executionOptions);

          // Local commands?
          if (LocalQueryProcessor.Current.ProcessClientSideStatement(Owner, executionOptions, notifier, statement,
                                                                      null,
                                                                      sqlResults, ExportSettingColumns,
                                                                      LastLocalExecutionHasChanges,
                                                                      null,
                                                                      sRegulator, sConnectionName, bindVariables,
                                                                      false, false, false, false, out ScriptingLanguageNextStepSpecification nextStep))
          {
            TimeSpan tsProcessStatement = DateTime.UtcNow - dtStartParse;

            session?.RegisterLocalStatement(owner, executionOptions, stmtExec, nextStep.LastStatementType, statement, statement);

            session?.EndStatement(owner, executionOptions, stmtExec, null, null);

            if (nextStep.ScriptingLanguageNextStep == ScriptingLanguageNextStep.Continue)
            {
              return;
            }
          }
          else
          {
            // The original text is kept so that the session can record both the statement as
            // written and its form after scripting evaluation.
            String sOriginalStatement = statement;
            statement =
              UtilityBase.Current.EvaluateScriptingExpression(owner, executionOptions,
                statement, null);

            session?.RegisterSqlStatement(owner, executionOptions, stmtExec, sOriginalStatement, statement);

            // Insert, update, delete and set statements go through the action call, which returns
            // an affected-row count. Everything else goes through the table call, which returns a
            // result set.
            if (statement.IsInsertStatement() || statement.IsUpdateStatement()
                                               || statement.IsDeleteStatement() || statement.IsSetStatement())
            {
              dtStartParse = DateTime.UtcNow;

              long? diRowsAffected;
              String sSequenceParameterName = null;

              try
              {
                diRowsAffected =
                  DataContext.Current.GetConnectionManager(owner, executionOptions).PassthroughSqlAction(
                    owner, executionOptions,
                    statement,
                    bindVariables,
                    null, null);
              }
              catch (Exception)
              {
                throw;
              }
              finally
              {
                TimeSpan tsExecutedUpdateStatement = DateTime.UtcNow - dtStartParse;
              }

              session?.EndStatement(owner, executionOptions, stmtExec, null, diRowsAffected);
            }
            else
            {
              Boolean bIsSelectStatement = statement.IsSelectStatement();

              // Statements that are neither procedural blocks nor selects are not rejected: they
              // are traced and still sent to the backend through the table call.
              if (!statement.IsPlSqlStatement() && !bIsSelectStatement)
              {
                DraritixTrace.WriteLine(owner, executionOptions,
                                          "Unknown type of SQL statement, just hand it over to back end.",
                                          "itgenrvl020",
                                          null, null, null, null, LoggingLevel.Info);
              }

              TimeSpan tsPreparedQuery = DateTime.UtcNow - dtStartParse;
              dtStartParse = DateTime.UtcNow;

              try
              {
                // Assigning to the ref parameter replaces the caller's result set, so the next
                // client-side statement in the run sees this query's result.
                sqlResults =
                  DataContext.Current.GetConnectionManager(owner, executionOptions).PassthroughSqlActionTable(
                    owner, executionOptions,
                    statement,
                    bindVariables, null);
              }
              catch (Exception)
              {
                throw;
              }
              finally
              {
                TimeSpan tsExecutedQuery = DateTime.UtcNow - dtStartParse;
              }

              session?.EndStatement(owner, executionOptions, stmtExec, sqlResults, null);
            }
          }
        }
      }
      catch (Exception exGeneric)
      {
        // The statement that failed is marked in the current session before the exception is
        // enriched and rethrown.
        var session = ScriptExecutionSession.Current;
        session?.EndStatementFailed(owner, executionOptions, session.CurrentStatement, exGeneric);

        // Each value is stored under two different keys, so code reading either key finds the
        // failed statement text and its bind variables.
        exGeneric.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-query-tool-execute-statement", statement, false);
        exGeneric.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-exception-sql-statement", statement, false);

        // The bind variables are stored as one string built by the list's ToString, or null when
        // there is no list.
        String sBindVariables = bindVariables == null ? null : bindVariables.ToString();
        exGeneric.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-query-tool-execute-bind-variables", sBindVariables, false);
        exGeneric.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-exception-sql-parameters", sBindVariables, false);

        // A bare throw keeps the original stack trace, and the Data entries added above travel
        // with the exception.
        throw;
      }
      finally
      {
        // Only resources created by this call are disposed; a notifier supplied by RunInternal is
        // left open for the following statements.
        if (bEndSessionWhenDone)
        {
          qas?.Dispose();
          notifier.Dispose();
        }
      }
    }

    /// <summary>
    /// RunCommand and StopCommand are bound by the view; their enabled states are refreshed from
    /// IsRunning_PropertyChanged.
    /// </summary>
    public RelayCommand RunCommand
    {
      get { return (RelayCommand)GetValue(RunCommandProperty); }
      set { SetValue(RunCommandProperty, value); }
    }

    /// <summary>
    /// The visibility properties below are written in SetPrivileges at the end of the constructor.
    /// Their public setters let a caller override those values later.
    /// </summary>
    public Visibility RunVisibility
    {
      get { return (Visibility)GetValue(RunVisibilityProperty); }
      set { SetValue(RunVisibilityProperty, value); }
    }

    public Visibility StopVisibility
    {
      get { return (Visibility)GetValue(StopVisibilityProperty); }
      set { SetValue(StopVisibilityProperty, value); }
    }

    public Visibility AboutVisibility
    {
      get { return (Visibility)GetValue(AboutVisibilityProperty); }
      set { SetValue(AboutVisibilityProperty, value); }
    }

    public Visibility CloseVisibility
    {
      get { return (Visibility)GetValue(CloseVisibilityProperty); }
      set { SetValue(CloseVisibilityProperty, value); }
    }

    public Visibility DiagnosticsVisibility
    {
      get { return (Visibility)GetValue(DiagnosticsVisibilityProperty); }
      set { SetValue(DiagnosticsVisibilityProperty, value); }
    }

    public Visibility HelpSplitButtonVisibility
    {
      get { return (Visibility)GetValue(HelpSplitButtonVisibilityProperty); }
      set { SetValue(HelpSplitButtonVisibilityProperty, value); }
    }

    public Visibility HelpVisibility
    {
      get { return (Visibility)GetValue(HelpVisibilityProperty); }
      set { SetValue(HelpVisibilityProperty, value); }
    }

    public Visibility OnlineAssistanceVisibility
    {
      get { return (Visibility)GetValue(OnlineAssistanceVisibilityProperty); }
      set { SetValue(OnlineAssistanceVisibilityProperty, value); }
    }

    public Visibility ReleaseNotesVisibility
    {
      get { return (Visibility)GetValue(ReleaseNotesVisibilityProperty); }
      set { SetValue(ReleaseNotesVisibilityProperty, value); }
    }

    public Visibility WebsiteVisibility
    {
      get { return (Visibility)GetValue(WebsiteVisibilityProperty); }
      set { SetValue(WebsiteVisibilityProperty, value); }
    }

    public Visibility SendFeedbackVisibility
    {
      get { return (Visibility)GetValue(SendFeedbackVisibilityProperty); }
      set { SetValue(SendFeedbackVisibilityProperty, value); }
    }

    /// <summary>
    /// Controls the forum entry; like the other privilege-based entries, it is computed once and
    /// not re-checked when privileges change.
    /// </summary>
    public Visibility VisitForumsVisibility
    {
      get { return (Visibility)GetValue(VisitForumsVisibilityProperty); }
      set { SetValue(VisitForumsVisibilityProperty, value); }
    }
  }
}
