using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The fields and helpers of UtilityBase that its other fragments and the screens use and that no fragment declares.
  /// </summary>
  public abstract partial class UtilityBase
  {
    /// <summary>
    /// Content types by file extension, filled by the constructor.
    /// </summary>
    private readonly Dictionary<string, string> mimeTypes;

    /// <summary>
    /// The loaded add-ins by name.
    /// </summary>
    private readonly Dictionary<string, AddInCache> addIns;

    /// <summary>
    /// Whether writing to the Windows event log is still tried.
    /// </summary>
    private bool tryToWriteToEventLog;

    /// <summary>
    /// The source of GetRandomInt's numbers.
    /// </summary>
    private readonly Random random = new Random();

    /// <summary>
    /// A random number from 0 up to but not including <paramref name="maxValue"/>.
    /// </summary>
    public int GetRandomInt(int maxValue)
    {
      lock (random)
      {
        return random.Next(maxValue);
      }
    }

    /// <summary>
    /// The image with the overlay drawn over one corner, as WindowsUIHelper draws it under the utility's state.
    /// </summary>
    public System.Drawing.Image CreateOverlay(System.Drawing.Image originalImage, System.Drawing.Image overlay, bool topLeft)
    {
      return WindowsUIHelper.CreateOverlay(owner, executionOptions, originalImage, overlay, topLeft, null, null);
    }

    /// <summary>
    /// The WPF image of a bitmap, as ImagingUtility makes it.
    /// </summary>
    public System.Windows.Media.Imaging.BitmapSource ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
    {
      return ImagingUtility.ConvertBitmapToBitmapImage(bitmap);
    }

    /// <summary>
    /// Whether the current user may use the function, under the utility's state and execution options.
    /// </summary>
    public bool IsUserPrivileged(string functionCode)
    {
      return IsUserPrivileged(owner, executionOptions, functionCode);
    }

    /// <summary>
    /// Whether the current user may use the function, and whether he may change its data.
    /// </summary>
    public bool IsUserPrivileged(string functionCode, out bool allowEdit)
    {
      return IsUserPrivileged(owner, executionOptions, functionCode, out allowEdit, out bool? _);
    }

    /// <summary>
    /// Handles an unexpected exception of a screen under the utility's state and execution options, as 006's ApplicationErrorHelper does.
    /// </summary>
    public bool HandleUnexpectedException(Exception exceptionRaised, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null)
    {
      return ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionRaised, askContinue, customErrorMessage, showErrorToUser, parameters);
    }

    /// <summary>
    /// The older screens' forms: whether the error is shown to the user (after the question to continue and the message
    /// of the screen's own), and whether it is written to the log, which the error handler does for every error.
    /// </summary>
    public bool HandleUnexpectedException(Exception exceptionRaised, bool showErrorToUser, bool write)
    {
      return HandleUnexpectedException(exceptionRaised, showErrorToUser: showErrorToUser);
    }

    public bool HandleUnexpectedException(Exception exceptionRaised, bool askContinue, string customErrorMessage, bool showErrorToUser, bool write)
    {
      return HandleUnexpectedException(exceptionRaised, askContinue, customErrorMessage, showErrorToUser);
    }

    /// <summary>
    /// Handles an unexpected error known by its message only (as the program's hook mediators pass it on).
    /// </summary>
    public bool HandleUnexpectedException(string message, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true)
    {
      return HandleUnexpectedException(new Exception(message), askContinue, customErrorMessage, showErrorToUser);
    }

    // The members that the screens call on the utility in the forms of the program's utilities (057's and 060's
    // overrides give their forms): what each program holds itself is abstract, the rest hands on to the helpers
    // that do the work under the utility's state.

    /// <summary>
    /// The report menus of a function, as the program's utility holds them.
    /// </summary>
    public abstract Tree<string, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, string function);

    public virtual Tree<string, ReportingMenuItem> GetMenusByFunction(string function)
    {
      return GetMenusByFunction(owner, executionOptions, function);
    }

    /// <summary>
    /// Opens a report of the program's utility for the entity.
    /// </summary>
    public abstract void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity);

    public virtual void OpenReport(ReportingMenuItem reportingMenuItem, IEntity entity)
    {
      OpenReport(owner, executionOptions, reportingMenuItem, entity);
    }

    /// <summary>
    /// Opens a web page in the program's way.
    /// </summary>
    public abstract void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, string url);

    public virtual void OpenWebUrl(string url)
    {
      OpenWebUrl(owner, executionOptions, url);
    }

    /// <summary>
    /// The function whose privilege opens web pages; null where the program opens none.
    /// </summary>
    public abstract string OpenWebFunction { get; }

    /// <summary>
    /// The prefix of the program's server addresses; null where it has no server.
    /// </summary>
    public abstract string ServerPrefixUrl { get; }

    /// <summary>
    /// Whether the program is connected to its repository.
    /// </summary>
    public virtual bool IsConnected { get; set; }

    /// <summary>
    /// Ends the connection to the repository.
    /// </summary>
    public virtual void DisconnectConnection()
    {
      IsConnected = false;
    }

    public void DisconnectConnection(GlobalState owner, ExecutionOptions executionOptions)
    {
      DisconnectConnection();
    }

    /// <summary>
    /// Connects to the repository when not connected yet, as UtilityBaseCore does under the utility's state, unless
    /// the program connects in its own way.
    /// </summary>
    public virtual bool CheckConnection(bool forceReconnect = false, bool silent = false)
    {
      return CheckConnection(owner, executionOptions, forceReconnect, silent);
    }

    /// <summary>
    /// Checks the Office programs and libraries that an Office add-in depends on; the Office add-ins (002, 057) check
    /// their VSTO and Office versions first. Outside Office there is nothing more to check.
    /// </summary>
    public virtual bool CheckOfficeDepencies(GlobalState owner, ExecutionOptions executionOptions, bool force)
    {
      return true;
    }

    /// <summary>
    /// Shows the configuration dialog; true when the user confirms it (035 overrides the first form, 057 the second).
    /// </summary>
    public virtual bool OpenConfigurationDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      using (var form = new ConfigurationForm())
      {
        return form.ShowDialog() == System.Windows.Forms.DialogResult.OK;
      }
    }

    public virtual bool OpenConfigurationDialog()
    {
      return OpenConfigurationDialog(owner, executionOptions);
    }

    /// <summary>
    /// The configuration panes that the program adds to the configuration dialog; none unless it adds some.
    /// </summary>
    public virtual IEnumerable<IConfigurationPane> GetCustomConfigurationPanes(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new IConfigurationPane[0];
    }
    /// <summary>
    /// Whether the program has a summary of a function's authorizations, and that summary; none unless it has one.
    /// </summary>
    public virtual bool HasFunctionAuthorizationsSummaryForm => false;

    public virtual ISummaryBaseForm CreateFunctionAuthorizationsSummaryForm(GlobalState owner, ExecutionOptions executionOptions, string functionCode)
    {
      return null;
    }

    /// <summary>
    /// Shows the about box of the program.
    /// </summary>
    public void ShowAboutDialog()
    {
      using (var about = new AboutBox())
      {
        about.ShowDialog();
      }
    }

    public void ShowAboutDialog(GlobalState owner, ExecutionOptions executionOptions)
    {
      ShowAboutDialog();
    }

    public string GetIconUrlFromFunction(string function)
    {
      return GetIconUrlFromFunction(owner, executionOptions, function);
    }

    /// <summary>
    /// Opens an address, the maker's website and the preferences dialog, and raises an add-in event, under the
    /// utility's state (the older screens' call forms).
    /// </summary>
    public void OpenUrl(string url)
    {
      OpenUrl(owner, executionOptions, url);
    }

    public void OpenDraritixWebsite()
    {
      OpenDraritixWebsite(owner, executionOptions);
    }

    public bool OpenPreferencesDialog()
    {
      return OpenPreferencesDialog(owner, executionOptions);
    }

    public void RaiseAddInEvent(string eventCode, string functionCode, object control, IEntity entity = null, IEntityCollection collection = null)
    {
      RaiseAddInEvent(owner, executionOptions, eventCode, functionCode, control, entity, collection);
    }

    /// <summary>
    /// The image with a border, as WindowsUIHelper draws it under the utility's state.
    /// </summary>
    public System.Drawing.Image AddBorderToImage(System.Drawing.Image originalImage)
    {
      return WindowsUIHelper.AddBorderToImage(owner, executionOptions, originalImage);
    }

    /// <summary>
    /// The image that stands for no image (one instance, so that the screens can tell it by reference), and the one
    /// shown for an image that could not be found.
    /// </summary>
    public System.Drawing.Image DefaultEmptyImage => defaultEmptyImage ?? (defaultEmptyImage = new System.Drawing.Bitmap(1, 1));

    private System.Drawing.Image defaultEmptyImage;

    public System.Drawing.Image DefaultCouldNotFindImage => Properties.Resources.unknown_image_32;

    /// <summary>
    /// The value as the type asked for; null when it is of another type.
    /// </summary>
    public T AsType<T>(object value) where T : class
    {
      return value as T;
    }

    /// <summary>
    /// The image with a border, in the frame size, as WindowsUIHelper draws it under the utility's state.
    /// </summary>
    public System.Drawing.Image AddBorderToImage(System.Drawing.Image originalImage, System.Drawing.Size frameSize)
    {
      return WindowsUIHelper.AddBorderToImage(owner, executionOptions, originalImage, frameSize);
    }

    /// <summary>
    /// The size made to fit within the maximum size, as WindowsUIHelper computes it.
    /// </summary>
    public System.Drawing.Size ShrinkToMaximumSize(System.Drawing.Size size, System.Drawing.Size maximumSize)
    {
      return WindowsUIHelper.ShrinkToMaximumSize(owner, executionOptions, size, maximumSize);
    }

    /// <summary>
    /// Adds the help button of the topic to the form's tool strip, as WindowsUIHelper does.
    /// </summary>
    public void CreateHelpToolstripButton(System.Windows.Forms.Form parentForm, System.Windows.Forms.ToolStrip toolStrip, string helpTopicName)
    {
      WindowsUIHelper.CreateHelpToolstripButton(owner, executionOptions, parentForm, toolStrip, helpTopicName, out System.Action _);
    }

    /// <summary>
    /// The folders and files of the program, as FileLocations and FileBasicUtility give them under the utility's state.
    /// </summary>
    public string GetApplicationFolder()
    {
      return FileLocations.GetApplicationFolder(owner, executionOptions);
    }

    public string GetApplicationDirectory()
    {
      return GetApplicationFolder();
    }

    public string DraritixQueryToolCentralDirectory => FileLocations.GetDraritixProductQueryToolCentralDirectory(owner, executionOptions);

    public string DraritixUserLayoutDirectory => FileBasicUtility.GetUserLayoutDirectory(owner, executionOptions);

    public string CreateTempFileName(string extension)
    {
      return FileLocations.CreateTempFileName(owner, executionOptions, extension);
    }

    public bool EnsureDirectoryExists(string directory)
    {
      return FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, directory);
    }

    public string GetNormalizedFileName(string originalFileName)
    {
      return FileBasicUtility.GetNormalizedFileName(owner, executionOptions, originalFileName);
    }

    /// <summary>
    /// The text cut to the maximum length.
    /// </summary>
    public string TruncateString(string value, int maximumLength)
    {
      return value == null || value.Length <= maximumLength ? value : value.Substring(0, maximumLength);
    }

    /// <summary>
    /// Calls the phone number or writes a mail to the address, through the addresses (tel:, mailto:) that the
    /// program opens.
    /// </summary>
    public void Call(GlobalState owner, ExecutionOptions executionOptions, string phoneNumber)
    {
      OpenUrl(owner, executionOptions, "tel:" + phoneNumber);
    }

    public void Call(string phoneNumber)
    {
      Call(owner, executionOptions, phoneNumber);
    }

    public void CreateNewMail(GlobalState owner, ExecutionOptions executionOptions, string emailAddress)
    {
      OpenUrl(owner, executionOptions, "mailto:" + emailAddress);
    }

    public void CreateEmail(string emailAddress)
    {
      CreateNewMail(owner, executionOptions, emailAddress);
    }

    /// <summary>
    /// Whether the program runs as an Office add-in, as ApplicationHelper decides.
    /// </summary>
    public bool IsVstoApplication => ApplicationHelper.IsVstoApplication(owner, executionOptions);

    /// <summary>
    /// The user settings that the utility reads and writes: the connection's name, the last measured bandwidth and
    /// latency, the cached log lines.
    /// </summary>
    public string ConnectionName => Properties.Settings.Default.ConnectionName;

    public decimal LastAvailableBandwidth
    {
      get { return Properties.Settings.Default.LastAvailableBandwidth; }
      set { Properties.Settings.Default.LastAvailableBandwidth = value; }
    }

    public double LastAvailableLatency
    {
      get { return Properties.Settings.Default.LastAvailableLatency; }
      set { Properties.Settings.Default.LastAvailableLatency = value; }
    }

    public LoggingCacheList LoggingCache => Properties.Settings.Default.LoggingCache;

    /// <summary>
    /// Saves the logging cache with the user's settings, which hold it (the diagnostics form's purge of unsent errors).
    /// </summary>
    public void SaveLoggingCache() => Properties.Settings.Default.Save();

    // The remembered user, password and automatic connection of the user's settings (the diagnostics form shows and clears them).
    public string UserName
    {
      get { return Properties.Settings.Default.UserName; }
      set { Properties.Settings.Default.UserName = value; }
    }

    public byte[] Password
    {
      get { return Properties.Settings.Default.Password?.Bytes; }
      set { Properties.Settings.Default.Password = new Draritix.Windows.Forms.SerializableByteArray(value); }
    }

    public bool AutoConnect
    {
      get { return Properties.Settings.Default.AutoConnect; }
      set { Properties.Settings.Default.AutoConnect = value; }
    }

    public bool SavePassword
    {
      get { return Properties.Settings.Default.SavePassword; }
      set { Properties.Settings.Default.SavePassword = value; }
    }

    /// <summary>
    /// The cache of images and documents read from URLs (030's image utility holds it), and its save.
    /// </summary>
    public UrlLobCacheList UrlLobCache => ImageUtility.UrlLobCache;

    public void SaveLobCache()
    {
      GlobalState owner = GlobalState.ForAuto();
      ImageUtility.SaveLobCache(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null), false);
    }

    /// <summary>
    /// The file of the translations that an older utility kept (the diagnostics form deletes it before the translations
    /// are made again); the current translations are kept by language, in no file: declared absent.
    /// </summary>
    public string GetTranslationFileName()
    {
      throw new NotSupportedException("The translations file of the older utility is not part of the source.");
    }

    /// <summary>
    /// Runs the callback on the UI thread (the application's UI dispatcher), waiting for it to end when asked; the browser
    /// sign-in (OAuthUIProvider) makes its window there.
    /// </summary>
    public void InvokeOnUIThread(GlobalState owner, ExecutionOptions executionOptions, Action<object> callback, bool waitForCompletion, string messageCode)
    {
      if (waitForCompletion)
      {
        Draritix.Producer.UiDispatcher.Current.Invoke(() => callback(null));
      }
      else
      {
        Draritix.Producer.UiDispatcher.Current.Post(() => callback(null));
      }
    }

    /// <summary>
    /// Whether the WebView2 runtime that the browser sign-in (OAuthUIProvider) shows its pages in is installed; when it is
    /// not, the sign-in tells the user to install it.
    /// </summary>
    public bool EnsureWebView2Installed(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        return !string.IsNullOrEmpty(Microsoft.Web.WebView2.Core.CoreWebView2Environment.GetAvailableBrowserVersionString());
      }
      catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
      {
        return false;
      }
    }

    /// <summary>
    /// The bootstrap settings of the installation (a document's wrapper reads whether documents are archived): in no
    /// file, declared absent.
    /// </summary>
    public string GetBootStrap(string key)
    {
      throw new NotSupportedException("The bootstrap settings are not part of the source.");
    }

    /// <summary>
    /// The extension of a file format, which a document saved in that format gets (DocumentWrapper.Save): the map is in
    /// no file, declared absent.
    /// </summary>
    public string GetExtensionForFileFormat(FileFormats fileFormat)
    {
      throw new NotSupportedException("The extensions of the file formats are not part of the source.");
    }

    /// <summary>
    /// Adds the button that opens the screen's fields in a designer to a screen's tool strip. The Producer itself has no
    /// designer, so it adds none; a host that offers one overrides this.
    /// </summary>
    public virtual void AddDesignButton(GlobalState owner, ExecutionOptions executionOptions, System.Windows.Forms.Control host, System.Windows.Forms.ToolStrip toolStrip, EntityFieldCollection fields)
    {
    }

    /// <summary>
    /// The metrics of the user base (system, process and connection) that a message to the customer service carries,
    /// for the program of the assembly (the screens pass this assembly's information; the metrics read it as the
    /// basics' information of the same assembly).
    /// </summary>
    public Dictionary<string, object> GetUserbaseMetrics(Draritix.Configuration.AssemblyInfo assemblyInfo)
    {
      var metrics = new Dictionary<string, object>();

      ErrorUtility.SetUserbaseMetricsBasics(owner, executionOptions, Draritix.Producer.Data.DataContext.Current.ConnectionManager, metrics, Draritix.Basics.AssemblyInfo.FromAssembly(owner, executionOptions, typeof(UtilityBase).Assembly), false);

      return metrics;
    }

    /// <summary>
    /// The central settings directory of the installation (its configuration folder).
    /// </summary>
    public string DraritixCentralSettingsDirectory => Helpers.Environment.GetConfigurationFolder(owner, executionOptions);
  

    // The members that the older hosts (057's and 060's utilities) override under their older names.

    /// <summary>
    /// Whether a connection may be made on the connection settings.
    /// </summary>
    public virtual bool AllowConnect { get; set; }

    /// <summary>
    /// Whether the program has connected in this session.
    /// </summary>
    public virtual bool HasConnectedBefore { get; set; }

    /// <summary>
    /// The program's logo, as the medium logo.
    /// </summary>
    public virtual System.Drawing.Bitmap ApplicationLogo => GetApplicationLogoMedium(owner, executionOptions);

    /// <summary>
    /// The program's name in the system's texts.
    /// </summary>
    public virtual string ApplicationSystemName => ApplicationName;

    public virtual string ApplicationSystemNamePostfix => ApplicationHelper.ApplicationSystemNamePostfix;

    public virtual string ApplicationCopyrightText => ApplicationHelper.GetApplicationCopyrightText(owner, executionOptions);

    /// <summary>
    /// The program's internal name: the name of its assembly.
    /// </summary>
    public virtual string InternalName => System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name;

    /// <summary>
    /// Shows the log-on dialog for the last used database; true when the user has logged on.
    /// </summary>
    public virtual bool ShowConnectDialog()
    {
      return ShowLogOnDialog(owner, executionOptions, Draritix.Producer.UserSettings.GetLastUsedDatabaseFullName(owner, executionOptions), null);
    }

    /// <summary>
    /// The program's help file; null where it has none (OpenHelp opens the web site's pages).
    /// </summary>
    public virtual string GetHelpFileLocationProducer()
    {
      return null;
    }
  }

  /// <summary>
  /// The keys of the bootstrap settings (UtilityBase.GetBootStrap): whether documents are archived.
  /// </summary>
  public static class ConfigurationKey
  {
    public const string BOOTSTRAP_DOCUMENT_ARCHIVE_BOOLEAN = nameof(BOOTSTRAP_DOCUMENT_ARCHIVE_BOOLEAN);
  }
}
