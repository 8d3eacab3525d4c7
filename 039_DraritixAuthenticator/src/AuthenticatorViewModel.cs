/*
 * View model behind the one-time-password window. It loads the stored TOTP accounts into Accounts
 * and keeps AccountsFiltered in step with SearchText. It also exposes commands that add accounts
 * from QR images, the clipboard, a start-up link or an account editor. Every add path runs the
 * same duplicate check against the credentials cache, asks before registering a duplicate, inserts
 * the accepted account at the top and saves through the application integration. The constructor
 * starts two endless loops: one refreshes the info text and version, the other asks the customer
 * service client for the internet time and sets Status from the clock difference. Dialogs,
 * messages and error reports mostly go through the window helper, which the window hands over with
 * SetWindowHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
using DraretroUtility = Draritix.Basics.DraretroUtility;
using ZXing;
using ZXing.Windows.Compatibility;
using Utility = Draritix.Authenticator.Utility;


namespace Draritix.Authenticator;

/// <summary>
/// The view model for the OTP window.
/// </summary>
public class AuthenticatorViewModel : AsyncDependencyObject, IWindowHelperReceiver
{
  #region Fields

  /// <summary>
  /// Stores a reference to the public portinterface of the program.
  /// </summary>
  private readonly IApplicationIntegration _portInterface;

  /// <summary>
  /// Pointer to the OTP authentication link.
  /// </summary>
  private string? _otpAuthLink;

  /// <summary>
  /// Contains the global state.
  /// </summary>
  private readonly GlobalState _owner;

  /// <summary>
  /// Contains the execution options.
  /// </summary>
  private readonly ExecutionOptions _executionOptions;

  /// <summary>
  /// Stores a reference to the window helper.
  /// </summary>
  private IWindowHelper? _windowHelper;

  /// <summary>
  /// Dependency property for the accounts.
  /// </summary>
  public static readonly DependencyProperty AccountsProperty =
      DependencyProperty.Register(
          nameof(Accounts)
        , typeof(ObservableCollection<AccountViewModel>)
        , typeof(AuthenticatorViewModel), new PropertyMetadata(AccountsChanged));

  /// <summary>
  /// Dependency property for the status.
  /// </summary>
  public static readonly DependencyProperty StatusProperty =
      DependencyProperty.Register(nameof(Status), typeof(StatusIndicator), typeof(AuthenticatorViewModel));

  /// <summary>
  /// Dependency property for the information text.
  /// </summary>
  public static readonly DependencyProperty InfoTextProperty =
      DependencyProperty.Register(nameof(InfoText), typeof(string), typeof(AuthenticatorViewModel));

  /// <summary>
  /// Dependency property for the information URL.
  /// </summary>
  public static readonly DependencyProperty InfoUrlProperty =
      DependencyProperty.Register(nameof(InfoUrl), typeof(Uri), typeof(AuthenticatorViewModel));

  /// <summary>
  /// Dependency property for the searchtextbox.
  /// </summary>
  public static readonly DependencyProperty SearchTextProperty =
      DependencyProperty.Register(
          nameof(SearchText)
        , typeof(string)
        , typeof(AuthenticatorViewModel), new PropertyMetadata(SearchTextChanged));

  /// <summary>
  /// Dependency property for the versiontext.
  /// </summary>
  public static readonly DependencyProperty VersionTextProperty =
      DependencyProperty.Register(nameof(VersionText), typeof(string), typeof(AuthenticatorViewModel));


  /// <summary>
  /// Dependency property for the filtered accounts.
  /// </summary>
  public static readonly DependencyProperty AccountsFilteredProperty =
      DependencyProperty.Register(
          nameof(AccountsFiltered)
        , typeof(ObservableCollection<AccountViewModel>)
        , typeof(AuthenticatorViewModel));

  // ReSharper disable once InconsistentNaming
  /// <summary>
  /// Dependency property for the Online Assistance button visibility.
  /// </summary>
  public static readonly DependencyProperty OnlineAssistanceVisibilityProperty =
      DependencyProperty.Register(
          nameof(OnlineAssistanceVisibility)
        , typeof(Visibility)
        , typeof(AuthenticatorViewModel));

  /// <summary>
  /// Refresh rate of the displayed information and of the status check until the status is established.
  /// </summary>
  private const int TotpRefreshIntervalMs = 60000;

  /// <summary>
  /// Refresh rate of the status check once the status is established.
  /// </summary>
  private const int SyncCheckIntervalMs = 4 * 60 * 60 * 1000;

  /// <summary>
  /// Refresh rate when the internet time could not be determined.
  /// </summary>
  private const int UnknownTimeCheckIntervalMs = 2000;

  /// <summary>
  /// Refresh rate when no internet available.
  /// </summary>
  private const int OfflineCheckIntervalMs = 5000;

  /// <summary>
  /// Backing fields for the commands that are built lazily with ??= on first access and then reused
  /// by this instance. The commands without such a field (close, help, about and the link commands)
  /// build a new RelayCommand on every get.
  /// </summary>
  private ICommand? _addCommand;
  private ICommand? _settingsCommand;
  private ICommand? _copyQrFromClipboardCommand;
  private ICommand? _toolFindTimeOfPasswordCommand;
  private RelayCommand? _checkStatusCommand;

  #endregion

  /// <summary>
  /// Creates an instance.
  /// </summary>
  /// <param name="owner">
  /// The global state.
  /// </param>
  /// <param name="executionOptions">
  /// The execution options.
  /// </param>
  /// <param name="app">
  /// The application integration reference.
  /// </param>
  /// <param name="otpAuthLink">
  /// The OTP authentication link, like from the QR authentication code.
  /// </param>
  public AuthenticatorViewModel(
      GlobalState owner
    , ExecutionOptions executionOptions
    , IApplicationIntegration app
    , string? otpAuthLink)
  {
    _owner = owner;
    _executionOptions = executionOptions;
    _portInterface = app;
    // The start-up link is kept until ProcessPendingAuthLink consumes it. That method clears it
    // afterwards.
    _otpAuthLink = otpAuthLink;
    // Assigning Accounts fires AccountsChanged. SearchText is still null at that point, so
    // ApplySearchCriteria makes AccountsFiltered this very collection, and the accounts added
    // below appear in both.
    Accounts = new ObservableCollection<AccountViewModel>();

    // Reads the stored accounts from the credentials cache. A null result is treated as having no
    // accounts: the count for the message below is 0 and the load loop is skipped.
    SerializableTotpAccounts? serializedAccounts = Utility.GetCredentialsCache(
          owner
        , executionOptions)
      .GetTotpAccounts(
          owner
        , executionOptions);

    int accountCount = serializedAccounts == null ? 0 : serializedAccounts.Accounts.Count;

    // The licence exception carries the translated user message, formatted with the number of
    // stored accounts. It is not thrown; it is only passed to HandleException with
    // LoggingLevel.Failure, and construction continues afterwards.
    Exception licenceException = new DraritixLicenceException(
        owner
      , executionOptions
      , "itgenlic711"
      , Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_lic711_user_message_par1"), accountCount));

    Utility.HandleException(
        owner
      , executionOptions
      , null
      , licenceException
      , false
      , null
      , false
      , null
      , LoggingLevel.Failure);

    if (serializedAccounts != null)
    {
      // Sorts in place, comparing y to x, which gives descending LastUsedDateUtc. An account last
      // used today comes before one last used a week ago. Accounts added later are inserted at
      // index 0, which keeps the most recently used at the top.
      serializedAccounts.Accounts.Sort((x, y) => Comparer<DateTime>.Default.Compare(y.LastUsedDateUtc, x.LastUsedDateUtc));

      foreach (SerializableTotpAccount serializedAccount in serializedAccounts.Accounts)
      {
        // Each stored account gets its own AccountViewModel, with this instance as its parent and
        // the shared application integration.
        AccountViewModel account = AccountViewModel.FromSerializableAccount(
            owner
          , executionOptions
          , this
          , serializedAccount
          , _portInterface);

        Accounts.Add(account);
      }
    }

    try
    {
      // The start-up user messages are shown inside a try, so a failure there is reported and
      // construction still goes on to start the status checks.
      Utility.ShowUserMessages(
          owner
        , executionOptions
        , UserMessageEventTypes.Startup);
    }
    catch (Exception exception)
    {
      // Reported through the utility, as the window helper would, because the window helper is
      // not set yet during construction.
      Utility.HandleException(
          owner
        , executionOptions
        , null
        , exception);
    }

    // Busy is only the initial value. An async method runs synchronously up to its first await, so
    // the first pass of UpdateInternetClockStatus, including its customer service request,
    // completes inside this constructor call. Status therefore already holds that first result
    // when construction returns.
    Status = StatusIndicator.Busy;

    // The clock loop is started without being awaited. StartStatusCheck attaches a continuation
    // that only reports a fault.
    StartStatusCheck(
        owner
      , executionOptions);

    DetermineVisibilityLicensedFeatures(
        owner
      , executionOptions);

    // The information loop is also started fire-and-forget, and its first UpdateInformation call
    // runs before the constructor returns. The continuation reports a fault through WindowHelper,
    // whose getter throws if SetWindowHelper has not been called by then.
    UpdateStatus(
                owner
              , executionOptions)
            .ContinueWith(t =>
                          {
                            // Only a faulted task is reported. The loop has no normal exit, so the
                            // continuation does nothing else.
                            if (t.Exception != null)
                            {
                              WindowHelper.HandleException(
                                  owner
                                , executionOptions
                                , null
                                , t.Exception);
                            }
                          });
  }

  /// <summary>
  /// The application integration.
  /// </summary>
  internal IApplicationIntegration Application
  {
    get
    {
      return _portInterface;
    }
  }

  /// <summary>
  /// Implementation of.
  /// </summary>
  public IWindowHelper WindowHelper
  {
    get
    {
      // Accessing the helper before SetWindowHelper throws a system exception instead of returning
      // null. Every dialog owner, message and error report that uses WindowHelper depends on the
      // window having set it first.
      if (_windowHelper == null)
      {
        throw new DraritixSystemException(
            _owner
          , _executionOptions
          , "itgenavl018"
          , "Window helper not set.");
      }

      return _windowHelper;
    }
  }

  /// <summary>
  /// Implementation of.
  /// </summary>
  public void SetWindowHelper(IWindowHelper windowHelper)
  {
    // Called by the window to supply the helper. Calling it again replaces the helper, and later
    // accesses use the latest one.
    _windowHelper = windowHelper;
  }

  /// <summary>
  /// Icon of the application to show in the tray.
  /// </summary>
  public ImageSource Icon
  {
    get
    {
      // Read from the application integration on each access, not cached here.
      return _portInterface.ApplicationIcon;
    }
  }

  /// <summary>
  /// The title of the window.
  /// </summary>
  public string WindowTitle
  {
    get
    {
      return _portInterface.ApplicationName;
    }
  }

  /// <summary>
  /// Determines the visibility elements for licensed features.
  /// </summary>
  private void DetermineVisibilityLicensedFeatures(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    // Maps each licence-gated visibility property to whether its module is licensed. It holds one
    // entry, for online assistance; another gated element is handled by adding another entry.
    Dictionary<DependencyProperty, Boolean /* visible */> propertiesVisible = new Dictionary<DependencyProperty, bool /* visible */>(1);

    propertiesVisible.AddSafe(
        owner
      , executionOptions
      , OnlineAssistanceVisibilityProperty
      , LicenseUtility.IsModuleLicensed(owner, executionOptions, "VariousOnlineAssistance"));

    foreach (KeyValuePair<DependencyProperty, Boolean /* visible */> propertiesVisibility in propertiesVisible)
    {
      // Unlicensed elements are Collapsed rather than Hidden, so in WPF they take up no layout
      // space.
      if (propertiesVisibility.Value)
      {
        SetValue(
          propertiesVisibility.Key
          , Visibility.Visible);
      }
      else
      {
        SetValue(
          propertiesVisibility.Key
          , Visibility.Collapsed);
      }
    }
  }

  /// <summary>
  /// True of false depending on minimize to taskbar or not.
  /// </summary>
  public Boolean MinimizeToTray
  {
    get
    {
      // Read from the current settings on each access. After the settings command replaces the
      // settings, the next read returns the new value.
      return _portInterface.Settings.MinimizeToTray;
    }
  }

  /// <summary>
  /// Every minute, refresh the information shown.
  /// </summary>
  async private Task UpdateStatus(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    // Endless refresh loop. The outer loop only restarts the inner one, which refreshes the
    // information and then waits TotpRefreshIntervalMs (60000 ms) through ThreadUtility.Delay.
    while (true)
    {
      int retryCount = 0;

      while (true)
      {
        UpdateInformation(
            owner
          , executionOptions);

        // The retry count passed here grows by one each time Delay returns a non-zero value. The
        // information is refreshed again on every pass either way.
        Double waitMs = await ThreadUtility.Delay(
            owner
          , executionOptions
          , null
          , TotpRefreshIntervalMs
          , "itgenavl016"
          , "authenticator information"
          , null
          , null
          , retryCount);

        // A zero result ends the inner loop and the outer loop starts a new one right away. The
        // net effect is that retryCount is reset before the next refresh.
        if (waitMs == 0)
        {
          retryCount = 0;
          break;
        }

        retryCount++;
      }
    }
  }

  /// <summary>
  /// Update the information shown.
  /// </summary>
  private void UpdateInformation(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    (string, Uri) infoElements = Utility.GetInformationTextRotated(
          owner
        , executionOptions);

    // GetInformationTextRotated returns the text and its link as a pair. Item1 goes to InfoText
    // and Item2 to InfoUrl.
    String information        = infoElements.Item1;
    Uri    informationHyperlink = infoElements.Item2;

    InfoText = information;
    InfoUrl  = informationHyperlink;

    // The version line is rebuilt on every refresh from the translated template and the
    // application version. RefreshInformation calls this too, so the line is updated straight
    // after the settings dialog.
    VersionText = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_version_par1"), _portInterface.ApplicationVersion(owner, executionOptions));
  }

  /// <summary>
  /// Start the regular internet check.
  /// </summary>
  private void StartStatusCheck(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    // The options are captured in a local for the continuation. The global state for error
    // reporting is taken from the window helper when the fault is handled, falling back to a state
    // made for this method name.
    ExecutionOptions myExecutionOptions = executionOptions;

    // The loop task is not awaited, and only a fault is reported. The report goes through
    // WindowHelper, which must be set by the time the fault surfaces.
    UpdateInternetClockStatus(
          owner
        , executionOptions)
      .ContinueWith(t =>
                    {
                      if (t.Exception != null)
                      {
                        WindowHelper.HandleException(
                            WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("StartStatusCheck")
                          , myExecutionOptions
                          , null
                          , t.Exception);
                      }
                    });
  }

  /// <summary>
  /// Check the clock status.
  /// </summary>
  async private Task UpdateInternetClockStatus(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    // retryCount feeds ThreadUtility.Delay as in UpdateStatus. onlineCount and outOfSyncCount
    // count the checks that got a usable time answer; once their sum reaches 3, the loop slows to
    // SyncCheckIntervalMs. Offline and unknown-time passes add to neither count.
    int retryCount = 0;
    int updateSequenceNumber = 0;
    int onlineCount = 0;
    int outOfSyncCount = 0;

    // The connection manager is fetched once and reused for every pass of this loop, whereas
    // CheckStatus fetches it on each call.
    ConnectionManager connectionManager = DataContext.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions);

    while (true)
    {
      // Each pass is traced with its sequence number, which increases by one per pass whatever the
      // outcome.
      DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Update #{updateSequenceNumber:N0} of status."
        , "itgenavl006"
        , null
        , null
        , null
        , updateSequenceNumber
        , LoggingLevel.Debug);

      StatusIndicator status;
      Double waitMs;

      try
      {
        // Each pass queries the customer service client with the value from DraretroUtility and
        // the identifier from IuidUtility. Any exception in this block is logged, and the pass
        // counts as offline.
        string draretro = DraretroUtility.GetDraretro(
            owner
          , executionOptions);

        MyInfoResponse? lastMyInfo = CustomerServiceClientUtility.GetMyInfo(
              owner
            , executionOptions
            , connectionManager
            , draretro
            , IuidUtility.GetIuid(
                  owner
                , executionOptions
                , null
                , connectionManager
                , draretro)
            , DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions));

        // A null response means no answer. The else branch then marks the status Offline and
        // retries after OfflineCheckIntervalMs (5000 ms).
        if (lastMyInfo != null)
        {
          // Subtracting from a nullable UtcTime gives null when the response carries no time,
          // which selects the Busy branch. The offset is used only for that null test; the sync
          // decision uses the correction value below.
          TimeSpan? timeSpanOffset = lastMyInfo.UtcTime - DateTime.UtcNow;

          // The correction is the amount in milliseconds by which the computer clock is ahead, as
          // returned by the customer service client utility. Positive means the local clock is
          // ahead; negative means it is behind.
          double correction = CustomerServiceClientUtility.GetComputerClockAheadOfInternetMsCorrected(owner, executionOptions);

          // Without a server time the status stays Busy, and the check repeats after
          // UnknownTimeCheckIntervalMs (2000 ms), the shortest interval used here.
          if (timeSpanOffset == null)
          {
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , @"Could not retrieve the current UTC time."
              , "itgenavl007"
              , null
              , null
              , null
              , null
              , LoggingLevel.Warning);

            status = StatusIndicator.Busy;
            waitMs = UnknownTimeCheckIntervalMs;
          }
          else if (correction is > 5000 or < -5000)
          {
            // More than 5000 ms either way counts as out of sync. For example, a correction of
            // 6200 is traced as 6200 ms ahead and one of -7300 as 7300 ms behind. Exactly 5000 or
            // -5000 still falls into the in-sync branch.
            if (correction > 0)
            {
              DraritixTrace.WriteLine(
                  owner
                , executionOptions
                , $"Difference between the current UTC time and current machine too big: local clock is approximately {correction:F0} ms ahead of atomic clock."
                , "itgenavl008"
                , null
                , null
                , correction
                , null
                , LoggingLevel.Warning);
            }
            else
            {
              DraritixTrace.WriteLine(
                  owner
                , executionOptions
                , $"Difference between the current UTC time and current machine too big: local clock is approximately {-correction:F0} ms behind of atomic clock."
                , "itgenavl009"
                , null
                , null
                , -correction
                , null
                , LoggingLevel.Warning);
            }

            status = StatusIndicator.OutOfSync;

            // The first three answered checks wait TotpRefreshIntervalMs (60000 ms). Once
            // outOfSyncCount + onlineCount reaches 3, which is from the fourth answered check on,
            // the wait becomes SyncCheckIntervalMs: 4 × 60 × 60 × 1000 = 14,400,000 ms, or four
            // hours. Offline passes in between neither add to nor reset this.
            if (outOfSyncCount + onlineCount >= 3)
            {
              waitMs = SyncCheckIntervalMs;
            }
            else
            {
              waitMs = TotpRefreshIntervalMs;
            }

            // The count goes up after the wait has been chosen. So the check that brings the sum
            // to 3 still uses the short interval, and only the next one gets the long one.
            outOfSyncCount++;
          }
          else
          {
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , "All TOTP status checks passed successfully."
              , "itgenavl010"
              , null
              , null
              , null
              , null
              , LoggingLevel.Debug);

            // Within ±5000 ms the status is Online, with the same interval rule as the out-of-sync
            // branch.
            status = StatusIndicator.Online;

            if (outOfSyncCount + onlineCount >= 3)
            {
              waitMs = SyncCheckIntervalMs;
            }
            else
            {
              waitMs = TotpRefreshIntervalMs;
            }

            onlineCount++;
          }
        }
        else
        {
          DraritixTrace.WriteLine(
              owner
            , executionOptions
            , "No response from Draritix Customer Service API."
            , "itgenavl011"
            , null
            , null
            , null
            , null
            , LoggingLevel.Warning);

          status = StatusIndicator.Offline;
          waitMs = OfflineCheckIntervalMs;
        }
      }
      catch (Exception exception)
      {
        // Any failure while querying, including one from GetDraretro or GetIuid, is only logged as
        // a warning. The loop keeps running and shows Offline for this pass.
        DraritixTrace.WriteLine(
            owner
          , executionOptions
          , $"Exception when updating status: {exception}"
          , "itgenavl012"
          , null
          , null
          , null
          , null
          , LoggingLevel.Warning);

        status = StatusIndicator.Offline;
        waitMs = OfflineCheckIntervalMs;
      }

      // Status is assigned once per pass, after all branches. Observers see only the final outcome
      // of each check, never an intermediate value.
      Status = status;
      updateSequenceNumber++;

      DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Next status check will be in {waitMs:F0} ms."
        , "itgenavl013"
        , null
        , null
        , waitMs
        , null
        , LoggingLevel.Debug);

      // The wait uses the interval chosen above. As in UpdateStatus, a zero result resets
      // retryCount and any other value increments it, but here the loop carries on in both cases.
      Double finalized = await ThreadUtility.Delay(
          owner
        , executionOptions
        , null
        , waitMs
        , "itgenavl017"
        , "authenticator status check"
        , null
        , null
        , retryCount);

      if (finalized == 0)
      {
        retryCount = 0;
      }
      else
      {
        retryCount++;
      }
    }
  }

  /// <summary>
  /// Saves the accounts.
  /// </summary>
  public void Save(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    // Saving goes through SaveSettings of the application integration. Every add path and the
    // settings command call this after changing their data.
    _portInterface.SaveSettings(
        owner
      , executionOptions);
  }

  /// <summary>
  /// Add a new account from a QR-code.
  /// </summary>
  /// <param name="owner">
  /// Contains the global state.
  /// </param>
  /// <param name="executionOptions">
  /// Contains the execution options.
  /// </param>
  /// <param name="fileName">
  /// Name of the file with the QR-code.
  /// </param>
  public void NewAccountFromQrImage(
      GlobalState owner
    , ExecutionOptions executionOptions
    , String fileName)
  {
    // Loads the image from the file and disposes the bitmap once decoding has finished. Exceptions
    // from loading or from the bitmap overload, such as a validation failure, reach the caller.
    using (Bitmap bitmap = (Bitmap) Image.FromFile(fileName))
    {
      NewAccountFromQrImage(
          owner
        , executionOptions
        , bitmap);
    }
  }

  /// <summary>
  /// Add a new account from a QR-code.
  /// </summary>
  /// <param name="owner">
  /// Contains the global state.
  /// </param>
  /// <param name="executionOptions">
  /// Contains the execution options.
  /// </param>
  /// <param name="bitmap">
  /// Bitmap of the image with the QR code or null if not applicable.
  /// </param>
  public void NewAccountFromQrImage(
      GlobalState owner
    , ExecutionOptions executionOptions
    , Bitmap bitmap)
  {
    // In export-only mode, as EndOfLife.IsExportOnly decides for the current UTC time, the image
    // is ignored without any message.
    if (EndOfLife.IsExportOnly(
            DateTime.UtcNow))
    {
      return;
    }

    // ZXing decodes the bitmap. When no code is found the result is null, and the method returns
    // without adding anything or telling the user.
    Result? decoded = new BarcodeReader().Decode(bitmap);

    if (decoded != null)
    {
      Uri uri = new Uri(decoded.Text);

      string host = uri.Host;

      if (host != "totp")
      {
        throw new ValidationException(
            owner
          , executionOptions
          , "itgenapp002"
          , global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_sgr012_user_message")
          , Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_sgr012_hint_par1"), host));
      }

      // TrimStartMax with 1 and '/' is applied to the local path, and the result is split on
      // colons. For example, a trimmed path Label: user gives label Label and account user, since
      // the account part is trimmed of spaces. Without a colon there is no account, and parts
      // after the second are ignored.
      string[]? pathParts = uri.LocalPath.TrimStartMax(
          1
        , '/')?.Split(':');

      string? label = pathParts?.Length >= 1 ? pathParts[0] : null;
      string? account = pathParts?.Length >= 2 ? pathParts[1].Trim() : null;

      NameValueCollection queryParams = HttpHelper.ParseQueryString(
          owner
        , executionOptions
        , uri.Query);

      // Missing query values stay null, and the secret is passed on as it is. Absent or
      // unparseable digits and period fall back to 6 and 30: digits=8 gives 8, and digits=x gives
      // 6.
      string? secret  = queryParams["secret"];
      string? issuer  = queryParams["issuer"];
      int     digits;

      if (!Int32.TryParse(queryParams["digits"], out digits))
      {
        digits = 6;
      }

      int period;

      if (!Int32.TryParse(queryParams["period"], out period))
      {
        period = 30;
      }

      DateTime? firstUsedUtc = null;
      // An empty or missing algorithm defaults to SHA1. An empty or missing issuer falls back to
      // the label from the path.
      string?   algorithm    = queryParams["algorithm"];

      if (String.IsNullOrEmpty(algorithm))
      {
        algorithm = "SHA1";
      }

      if (String.IsNullOrEmpty(issuer))
      {
        issuer = label;
      }

      // The parsed values, with their defaults, go into the new serializable account, together
      // with the current UTC time and the URI's AbsolutePath.
      SerializableTotpAccount newAccount = new SerializableTotpAccount(
          null
        , account
        , issuer
        , secret
        , period
        , digits
        , firstUsedUtc
        , algorithm
        , null
        , null
        , DateTime.UtcNow
        , uri.AbsolutePath);

      bool registerAccount;

      // Duplicate check against the credentials cache. On a match, existingEntries lists the
      // matching entries, and the earliest CreationTime among them is shown to the user. First()
      // needs that list to be non-empty whenever the check returns true.
      if (Utility.GetCredentialsCache(owner, executionOptions).IsTotpAccountRegistered(
              owner
            , executionOptions
            , newAccount
            , out List<Data.Kdbx.Entry>? existingEntries))
      {
        DateTime firstUsedLocal = existingEntries
          .Select(entry => entry.Times.CreationTime)
          .OrderBy(dateTimeLocal => dateTimeLocal)
          .First();

        // The question defaults to No, so only an explicit Yes registers the duplicate. The dialog
        // is owned by WindowHelper.Owner, which needs the window helper to be set.
        registerAccount = MessageBoxWindow.Show(
                owner
              , executionOptions
              , WindowHelper.Owner
              , "itgenavl021"
              , Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_an_identical_account_par1"), firstUsedLocal) + Environment.NewLine + Environment.NewLine + global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_an_identical_account2")
              , global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_duplicate_account")
              , MessageBoxButton.YesNo
              , MessageBoxImage.Warning
              , MessageBoxResult.No) == MessageBoxResult.Yes;
      }
      else
      {
        registerAccount = true;
      }

      if (registerAccount)
      {
        (SerializableTotpAccount? newSerializableAccount, AccountEditAction? editAction) = _portInterface.EditAccount(
            owner
          , executionOptions
          , newAccount);

        // The account editor returns the possibly changed account and the action taken. The
        // account is stored only when both are present and the action is Edit; any other action
        // returns without storing anything.
        if (newSerializableAccount != null && editAction.HasValue)
        {
          if (editAction.Value != AccountEditAction.Edit)
          {
            return;
          }

          AccountViewModel viewModel = AccountViewModel.FromSerializableAccount(
              owner
            , executionOptions
            , this
            , newSerializableAccount
            , _portInterface);

          // The edited account is added to the credentials cache, and then the view model that
          // gets inserted is built for it.
          Utility.GetCredentialsCache(owner, executionOptions).AddTotpAccount(
                        owner
                      , executionOptions
                      , newSerializableAccount);

          viewModel = AccountViewModel.FromSerializableAccount(
              owner
            , executionOptions
            , this
            , newSerializableAccount
            , _portInterface);

          // Inserting at 0 keeps the newest account at the top, matching the constructor's sort.
          // This changes the collection instead of replacing Accounts, so AccountsChanged does not
          // fire. While a search is active, the separate filtered copy therefore does not show the
          // new account until the search text changes.
          Accounts.Insert(0, viewModel);
          Save(owner, executionOptions);
        }
      }
    }
  }

  /// <summary>
  /// Contains the collection of accounts in this view.
  /// </summary>
  public ObservableCollection<AccountViewModel> Accounts
  {
    get => (ObservableCollection<AccountViewModel>) GetValue(AccountsProperty);
    set => SetValue(AccountsProperty, value);
  }

  /// <summary>
  /// The connectivity status.
  /// </summary>
  public StatusIndicator Status
  {
    get => (StatusIndicator) GetValue(StatusProperty);
    set => SetValue(StatusProperty, value);
  }

  /// <summary>
  /// Hint and tip informational texts.
  /// </summary>
  public String InfoText
  {
    get => (String?) GetValue(InfoTextProperty);
    set => SetValue(InfoTextProperty, value);
  }

  /// <summary>
  /// Hint and tip informational expert URL.
  /// </summary>
  public Uri? InfoUrl
  {
    get => (Uri?) GetValue(InfoUrlProperty);
    set => SetValue(InfoUrlProperty, value);
  }

  /// <summary>
  /// Zoekfilter to be applied on the account issuer and email address.
  /// </summary>
  public String SearchText
  {
    get => (String) GetValue(SearchTextProperty);
    // SearchTextChanged is registered on this property, so every change re-runs
    // ApplySearchCriteria.
    set => SetValue(SearchTextProperty, value);
  }

  /// <summary>
  /// App version.
  /// </summary>
  public string? VersionText
  {
    get => (string?) GetValue(VersionTextProperty);
    set => SetValue(VersionTextProperty, value);
  }

  /// <summary>
  /// Contains the collection of filtered accounts in this view.
  /// </summary>
  public ObservableCollection<AccountViewModel>? AccountsFiltered
  {
    // Holds either the same instance as Accounts, when there is no search text, or a separate
    // filtered copy built by ApplySearchCriteria.
    get => (ObservableCollection<AccountViewModel>) GetValue(AccountsFilteredProperty);
    set => SetValue(AccountsFilteredProperty, value);
  }

  /// <summary>
  /// The add account command.
  /// </summary>
  public ICommand AddCommand => _addCommand ??= new RelayCommand(parameter =>
                                                                 {
                                                                   // AddAccount with a null link leaves it to the
                                                                   // application integration to supply the account. A
                                                                   // null result ends the command without changes.
                                                                   SerializableTotpAccount? newSerializableAccount = _portInterface.AddAccount(
                                                                       _owner
                                                                     , _executionOptions
                                                                     , null);

                                                                   if (newSerializableAccount != null)
                                                                   {
                                                                     bool registerAccount;

                                                                     // Same duplicate check and Yes/No question as the QR
                                                                     // path, with its own message identifier.
                                                                     if (Utility.GetCredentialsCache(_owner, _executionOptions).IsTotpAccountRegistered(
                                                                             _owner
                                                                           , _executionOptions
                                                                           , newSerializableAccount
                                                                           , out List<Data.Kdbx.Entry>? existingEntries))
                                                                     {
                                                                       DateTime firstUsedLocal = existingEntries
                                                                         .Select(entry => entry.Times.CreationTime)
                                                                         .OrderBy(dateTimeLocal => dateTimeLocal)
                                                                         .First();

                                                                       registerAccount = MessageBoxWindow.Show(
                                                                               _owner
                                                                             , _executionOptions
                                                                             , WindowHelper.Owner
                                                                             , "itgenavl022"
                                                                             , Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_an_identical_account_par1"), firstUsedLocal) + Environment.NewLine + Environment.NewLine + global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_an_identical_account2")
                                                                             , global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_duplicate_account")
                                                                             , MessageBoxButton.YesNo
                                                                             , MessageBoxImage.Warning
                                                                             , MessageBoxResult.No) == MessageBoxResult.Yes;
                                                                     }
                                                                     else
                                                                     {
                                                                       registerAccount = true;
                                                                     }

                                                                     if (registerAccount)
                                                                     {
                                                                       // Unlike the QR path, there is no edit step here:
                                                                       // the account goes straight into the cache, is shown
                                                                       // at the top and is saved.
                                                                       Utility.GetCredentialsCache(_owner, _executionOptions).AddTotpAccount(
                                                                           _owner
                                                                         , _executionOptions
                                                                         , newSerializableAccount);

                                                                       AccountViewModel newAccoount = AccountViewModel.FromSerializableAccount(
                                                                           _owner
                                                                         , _executionOptions
                                                                         , this
                                                                         , newSerializableAccount
                                                                         , _portInterface);

                                                                       Accounts.Insert(0, newAccoount);
                                                                       Save(_owner, _executionOptions);
                                                                     }
                                                                   }
                                                                 }
                                                               , null)
                                                {
                                                  // DisabledWhenExportOnly is set on this command and
                                                  // on the settings, clipboard, password-age and
                                                  // status commands. It is not set on the close, help,
                                                  // about or link commands.
                                                  DisabledWhenExportOnly = true
                                                };

  /// <summary>
  /// Edit settings command.
  /// </summary>
  public ICommand SettingsCommand => _settingsCommand ??= new RelayCommand(_ =>
                                                                           {
                                                                             // The current settings are kept so that
                                                                             // EndOfLifeNoticeLastShownUtc can be copied over
                                                                             // after the dialog.
                                                                             SerializableSettings currentSerializableSettings = _portInterface.Settings;
                                                                             SettingsViewModel newSettingsViewModel = SettingsViewModel.FromSerializableSettings(
                                                                                 _owner
                                                                               , _executionOptions
                                                                               , this
                                                                               , currentSerializableSettings
                                                                               , _portInterface);

                                                                             Window windowedSettingsWindow = new SettingsWindow(
                                                                                 _owner
                                                                               , _executionOptions
                                                                               , newSettingsViewModel)
                                                                             {
                                                                               Owner = WindowHelper.Owner
                                                                             };

                                                                             // ShowDialog blocks until the window closes. Its
                                                                             // result is not checked, so the values from the view
                                                                             // model are applied and saved however the dialog was
                                                                             // closed.
                                                                             windowedSettingsWindow.ShowDialog();

                                                                             SerializableSettings newSerializableSettings = newSettingsViewModel.ToSerializableSettings(
                                                                                   _owner
                                                                                 , _executionOptions);

                                                                             // EndOfLifeNoticeLastShownUtc is carried over from
                                                                             // the previous settings, so replacing the settings
                                                                             // object does not lose it.
                                                                             newSerializableSettings.EndOfLifeNoticeLastShownUtc = currentSerializableSettings.EndOfLifeNoticeLastShownUtc;

                                                                             // Properties that read the settings on each access,
                                                                             // such as MinimizeToTray, see the new object at
                                                                             // once. The settings are saved before the
                                                                             // information text and version are refreshed.
                                                                             _portInterface.Settings = newSerializableSettings;
                                                                             Save(_owner, _executionOptions);

                                                                             // Refresh the information shown.

                                                                             RefreshInformation(
                                                                                 _owner
                                                                               , _executionOptions);
                                                                           }
                                                         , null)
                                        {
                                          DisabledWhenExportOnly = true
                                        };

  /// <summary>
  /// Refreshes the information shown.
  /// </summary>
  private void RefreshInformation(
      GlobalState owner
    , ExecutionOptions executionOptions)
  {
    UpdateInformation(
        owner
      , executionOptions);
  }

  /// <summary>
  /// The close command.
  /// </summary>
  public ICommand CloseCommand
  {
    get
    {
      // A new command is created on every read of this property, unlike the cached commands.
      return new RelayCommand(_ => CloseWindow()
                            , null);
    }
  }

  /// <summary>
  /// The help command.
  /// </summary>
  public ICommand HelpCommand
  {
    get
    {
      return new RelayCommand(_ => OpenHelp()
                            , null);
    }
  }

  /// <summary>
  /// About command.
  /// </summary>
  public ICommand AboutCommand
  {
    get
    {
      return new RelayCommand(_ => OpenAbout()
                            , null);
    }
  }

  /// <summary>
  /// Release notes command.
  /// </summary>
  public ICommand ReleaseNotesCommand
  {
    get
    {
      return new RelayCommand(_ => OpenReleaseNotes()
                            , null);
    }
  }

  /// <summary>
  /// Visit Forums command.
  /// </summary>
  public ICommand VisitForumsCommand
  {
    get
    {
      return new RelayCommand(_ => VisitForums()
                            , null);
    }
  }

  /// <summary>
  /// Online Assistance command.
  /// </summary>
  public ICommand OnlineAssistanceCommand
  {
    get
    {
      return new RelayCommand(_ => OnlineAssistance()
                            , null);
    }
  }

  /// <summary>
  /// Visit licensor website command.
  /// </summary>
  public ICommand DraritixWebsiteCommand
  {
    get
    {
      return new RelayCommand(_ => OpenDraritixWebsite()
                            , null);
    }
  }

  /// <summary>
  /// Visibility of the Online Assistance button.
  /// </summary>
  public Visibility OnlineAssistanceVisibility
  {
    get => GetValue<Visibility>(OnlineAssistanceVisibilityProperty);
    set => SetValue(OnlineAssistanceVisibilityProperty, value);
  }

  /// <summary>
  /// Close the complete application.
  /// </summary>
  private void CloseWindow()
  {
    try
    {
      // Shutdown ends the whole application, not only this window. Failures are reported through
      // the window helper.
      System.Windows.Application.Current.Shutdown();
    }
    catch (Exception exception)
    {
      WindowHelper.HandleException(
          WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("Close")
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Open the product help.
  /// </summary>
  private void OpenHelp()
  {
    try
    {
      // The help URL comes from the product entry for the given product name. A missing product or
      // an empty URL opens nothing.
      String? helpUrl = Draritix.Basics.ProductNames.GetProduct(
          _owner
        , _executionOptions
        , "Draritix Authenticator"
      )?.HtmlUrl;

      if (!String.IsNullOrEmpty(helpUrl))
      {
        OpenUrl(helpUrl);
      }
    }
    catch (Exception exception)
    {
      WindowHelper.HandleException(
          WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("OpenHelp")
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Open the release notes.
  /// </summary>
  private void OpenReleaseNotes()
  {
    try
    {
      String releaseNotesUrl = "https://releasenotes.example/LATEST/draritix-authenticator.html";
      // The release notes address is fixed in code and is opened without any further check.
      OpenUrl(releaseNotesUrl);
    }
    catch (Exception exception)
    {
      WindowHelper.HandleException(
          WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("OpenReleaseNotes")
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Visit the licensor website.
  /// </summary>
  private void OpenDraritixWebsite()
  {
    try
    {
      // The licensor website comes from the licence information. When there is no licence
      // information or the website is empty, nothing is opened.
      String? licensorWebsite = LicenseUtility.GetLicenseInfo(_owner, _executionOptions)?.Licensor.Website;

      if (!String.IsNullOrEmpty(licensorWebsite))
      {
        OpenUrl(licensorWebsite);
      }
    }
    catch (Exception exception)
    {
      WindowHelper.HandleException(
          WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("OpenDraritixWebsite")
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Visit the community forums.
  /// </summary>
  private void VisitForums()
  {
    try
    {
      // The forums URL is looked up for the product name; an empty result opens nothing.
      String? communityForumsUrl = Product.GetCommunityForumsUrl(
          _owner
        , _executionOptions
        , "Draritix Authenticator");

      if (!String.IsNullOrEmpty(communityForumsUrl))
      {
        OpenUrl(communityForumsUrl);
      }
    }
    catch (Exception exception)
    {
      WindowHelper.HandleException(
          WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("VisitForums")
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Request online assistance and open the supporter website.
  /// </summary>
  private void OnlineAssistance()
  {
    try
    {
      // The customer service message is started first, and the supporter website is opened while
      // it runs. Wait then blocks the calling thread until the task finishes, and a failed task
      // surfaces there as an AggregateException, which the catch below reports.
      Task messageTask = _portInterface.SendCustomerServiceMessage(
          _owner
        , _executionOptions
        , "itgenapp003"
        , "Online Assistance");

      String? supporterWebsite = LicenseUtility.GetLicenseInfo(_owner, _executionOptions)?.Supporter.Website;

      if (!String.IsNullOrEmpty(supporterWebsite))
      {
        OpenUrl(supporterWebsite);
      }

      messageTask.Wait();
    }
    catch (Exception exception)
    {
      WindowHelper?.HandleException(
          WindowHelper.CreateGlobalState()
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Shows the application version.
  /// </summary>
  private void OpenAbout()
  {
    try
    {
      // Uses the same version template as UpdateInformation and shows the text in an OK-only
      // information message.
      String productInfo = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_version_par1"), _portInterface.ApplicationVersion(_owner, _executionOptions));

      WindowHelper.ShowMessage(
          _owner
        , _executionOptions
        , "itgenavl023"
        , productInfo
        , MessageBoxButton.OK
        , MessageBoxImage.Information
        , MessageBoxResult.OK);
    }
    catch (Exception exception)
    {
      WindowHelper.HandleException(
          WindowHelper.CreateGlobalState() ?? GlobalState.ForMethod("OpenAbout")
        , _executionOptions
        , null
        , exception);
    }
  }

  /// <summary>
  /// Analyse passwords to determine the time since last change.
  /// </summary>
  private void FindTimeOfPassword()
  {
    // Passes an array of all accounts, not just the filtered ones, each converted back to its
    // serializable form.
    _portInterface.FindTimeOfPassword(
        _owner
      , _executionOptions
      , Accounts.Select(account => account.ToSerializableAccount()).ToArray());
  }

  /// <summary>
  /// Check the internet connectivity and the system clock.
  /// </summary>
  private void CheckStatus()
  {
    DraritixTrace.WriteLine(
        _owner
      , _executionOptions
      , "Checking status."
      , "itgenavl015"
      , null
      , null
      , null
      , null
      , LoggingLevel.Debug);

    // Both texts are assigned on every path before the message is shown. clockText stays null when
    // there is no response or an exception occurred; concatenating null with the separator then
    // yields just the separator and the connection text.
    String? connectionText;
    String? clockText;

    try
    {
      // Unlike the background loop, each manual check fetches the connection manager afresh. It
      // also computes the clock difference itself from the round trip, instead of using the
      // utility's correction value.
      DateTime startUtc = DateTime.UtcNow;
      string draretro = DraretroUtility.GetDraretro(
          _owner
        , _executionOptions);

      MyInfoResponse? myInfo = CustomerServiceClientUtility.GetMyInfo(
            _owner
          , _executionOptions
          , DataContext.GetCurrent(_owner, _executionOptions).GetConnectionManager(_owner, _executionOptions)
          , draretro
          , IuidUtility.GetIuid(
                _owner
              , _executionOptions
              , null
              , DataContext.GetCurrent(_owner, _executionOptions).GetConnectionManager(_owner, _executionOptions)
              , draretro)
          , DraretroBasicUtility.GetDefaultDataContainerId(_owner, _executionOptions));

      TimeSpan requestDuration = DateTime.UtcNow - startUtc;

      if (myInfo != null)
      {
        // With a response, the message shows the IPv6 address it contains.
        connectionText = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_internet_ip_is"), myInfo.IpV6Address);

        DateTime? internetUtc = myInfo.UtcTime;

        if (internetUtc.HasValue)
        {
          // The server time is assumed to be stamped halfway through the request, so half the
          // round trip is added to it. Example: a request taking 400 ms moves the server time 200
          // ms forward before it is compared. The measured duration also includes GetDraretro and
          // GetIuid, because startUtc is taken before them. A positive difference means the local
          // clock is ahead.
          TimeSpan halfRequestDuration = new TimeSpan(requestDuration.Ticks / 2);
          DateTime internetUtcCorrected = internetUtc.Value.Add(halfRequestDuration);
          TimeSpan difference = DateTime.UtcNow - internetUtcCorrected;

          double differenceMs  = Math.Abs(difference.TotalMilliseconds);
          double differenceSec = Math.Abs(difference.TotalSeconds);
          double differenceMin = Math.Abs(difference.TotalMinutes);

          string direction;

          // A difference of exactly zero is reported as behind. The translations fall back to
          // BEHIND and AHEAD when the lookup returns null.
          if (difference.Ticks <= 0)
          {
            direction = global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_behind") ?? "BEHIND";
          }
          else
          {
            direction = global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_ahead") ?? "AHEAD";
          }

          // The unit is chosen from the absolute difference: up to 1000 ms it is shown in
          // milliseconds, up to 900 s in seconds, and beyond that in minutes. For example, 750 ms
          // is shown as 750 ms, 12,000 ms as 12 s, and 1800 s as 30 minutes.
          if (differenceMs <= 1000)
          {
            clockText = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_the_system_clock_is_ms_par2"), differenceMs, direction);
          }
          else if (differenceSec <= 900)
          {
            clockText = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_the_system_clock_is_sec_par2"), differenceSec, direction);
          }
          else
          {
            clockText = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_the_system_clock_is_min_par2"), differenceMin, direction);
          }
        }
        else
        {
          clockText = global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_can_not_determine_internet_time");
        }
      }
      else
      {
        // Without a response, the message explains that the internet time could not be determined
        // and asks the user to check the connection. There is no clock line in that case.
        connectionText = global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_can_not_determine_internet_time_please_check_internet_connection") + Environment.NewLine + Environment.NewLine + global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_can_not_determine_internet_time_please_check_internet_connection2");
        clockText      = null;
      }
    }
    catch (Exception exception)
    {
      // The exception is traced with the exception-handling tags and turned into a message for the
      // user instead of being rethrown.
      DraritixTrace.WriteLine(
          _owner
        , _executionOptions
        , $"Determination of the internet address and the time failed with: {exception}. Report the failure in the address information."
        , "itgenavl020"
        , null
        , null
        , null
        , null
        , LoggingLevel.Warning
        , LoggingTags.ExceptionHandlingTags);

      connectionText = global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_an_exception_occured_when_determining_ip");
      clockText      = null;
    }

    WindowHelper.ShowMessage(
        _owner
      , _executionOptions
      , "itgenavl026"
      , clockText + "\n\n" + connectionText
      , MessageBoxButton.OK
      , MessageBoxImage.Information
      , MessageBoxResult.OK);
  }

  /// <summary>
  /// Open url in default browser.
  /// </summary>
  private void OpenUrl(String url)
  {
    // UseShellExecute lets the operating system open the URL with its default handler, such as the
    // browser. ErrorDialog is off, so no system error dialog appears, and a failure throws into
    // the caller's catch block.
    Process.Start(
        new ProcessStartInfo(url)
        {
          UseShellExecute = true
        , ErrorDialog     = false
        });
  }

  /// <summary>
  /// Applies filtering of the accounts.
  /// </summary>
  private void ApplySearchCriteria()
  {
    // SearchText is read once, so the whole filter uses one consistent value.
    String searchText = SearchText;

    // Null or empty search text makes AccountsFiltered the very same collection as Accounts, so
    // later inserts into Accounts show at once. Otherwise a new collection is built, and later
    // inserts do not reach it.
    if (!String.IsNullOrEmpty(searchText))
    {
      AccountsFiltered = new ObservableCollection<AccountViewModel>(Accounts
        .Where(
            account =>
            {
              // An account matches when its issuer or its username contains the search text
              // anywhere, ignoring case under invariant-culture rules. For example, ex matches
              // issuer Example and username alex. Null or empty fields never match.
              if (!String.IsNullOrEmpty(account.Issuer)
                  && account.Issuer.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0)
              {
                return true;
              }

              if (!String.IsNullOrEmpty(account.Username)
                  && account.Username.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase) >= 0)
              {
                return true;
              }

              return false;
            }).ToList());
    }
    else
    {
      AccountsFiltered = Accounts;
    }
  }

  /// <summary>
  /// Copy an QR-encoded authentication from the clipboard.
  /// </summary>
  public ICommand CopyQrFromClipboardCommand => _copyQrFromClipboardCommand ??= new RelayCommand(_ => PasteFromClipboard()
                                                                                                , null)
                                                {
                                                  DisabledWhenExportOnly = true
                                                };

  /// <summary>
  /// Analyse password to determine the time since last change.
  /// </summary>
  public ICommand FindTimeOfPasswordCommand => _toolFindTimeOfPasswordCommand ??= new RelayCommand(_ => FindTimeOfPassword()
                                                                                                   , null)
                                               {
                                                 DisabledWhenExportOnly = true
                                               };

  /// <summary>
  /// Manually check the connectivity status.
  /// </summary>
  public RelayCommand CheckStatusCommand => _checkStatusCommand ??= new RelayCommand(_ => CheckStatus()
                                                                                   , null)
                                            {
                                              DisabledWhenExportOnly = true
                                            };

  /// <summary>
  /// QR Code PasteEventHandler.
  /// </summary>
  private void PasteFromClipboard()
  {
    // Checks for an image first, then for a list of dropped files, and otherwise tells the user
    // that neither is on the clipboard.
    if (System.Windows.Forms.Clipboard.ContainsImage())
    {
      // The image is read in the bitmap format. A null result from the as-cast is reported to the
      // user as an invalid clipboard image.
      Bitmap? clipboardBitmap = System.Windows.Forms.Clipboard.GetData(DataFormats.Bitmap) as Bitmap;

      if (clipboardBitmap != null)
      {
        NewAccountFromQrImage(
            _owner
          , _executionOptions
          , clipboardBitmap);
      }
      else
      {
        WindowHelper.ShowMessage(
            _owner
          , _executionOptions
          , "itgenavl024"
          , global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_image_on_clipboard_invalid")
          , MessageBoxButton.OK
          , MessageBoxImage.Information
          , MessageBoxResult.OK);
      }
    }
    else if (System.Windows.Forms.Clipboard.ContainsFileDropList())
    {
      StringCollection files = System.Windows.Forms.Clipboard.GetFileDropList();

      DraritixTrace.WriteLine(
          _owner
        , _executionOptions
        , $"Add {files.Count:N0} pasted files as accounts."
        , "itgenavl014"
        , null
        , null
        , null
        , files.Count
        , LoggingLevel.Debug);

      // Each non-empty path goes through the file overload in order. An exception from one file,
      // such as a QR code whose host is not totp, leaves the loop, so the files after it are not
      // processed.
      foreach (string? file in files)
      {
        if (!String.IsNullOrEmpty(file))
        {
          NewAccountFromQrImage(
              _owner
            , _executionOptions
            , file);
        }
      }
    }
    else
    {
      WindowHelper.ShowMessage(
          _owner
        , _executionOptions
        , "itgenavl025"
        , global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_no_image_or_list_of_image_files_on_clipboard")
        , MessageBoxButton.OK
        , MessageBoxImage.Information
        , MessageBoxResult.OK);
    }
  }

  /// <summary>
  /// Registers the account from the OTP authentication link passed at start, if any.
  /// </summary>
  internal void ProcessPendingAuthLink()
  {
    // Runs only when a link is pending and export-only mode is off. In export-only mode the link
    // is left in place.
    if (!String.IsNullOrEmpty(_otpAuthLink) && !EndOfLife.IsExportOnly(DateTime.UtcNow))
    {
      // AddAccount receives the pending link. The rest follows the same duplicate check, cache
      // add, insert and save as AddCommand.
      SerializableTotpAccount? newSerializableAccount = _portInterface.AddAccount(
          _owner
        , _executionOptions
        , _otpAuthLink);

      if (newSerializableAccount != null)
      {
        bool registerAccount;

        if (Utility.GetCredentialsCache(_owner, _executionOptions).IsTotpAccountRegistered(
                _owner
              , _executionOptions
              , newSerializableAccount
              , out List<Data.Kdbx.Entry>? existingEntries))
        {
          DateTime firstUsedLocal = existingEntries
            .Select(entry => entry.Times.CreationTime)
            .OrderBy(dateTimeLocal => dateTimeLocal)
            .First();

          registerAccount = MessageBoxWindow.Show(
                  _owner
                , _executionOptions
                , WindowHelper.Owner
                , "itgenavl027"
                , Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_an_identical_account_par1"), firstUsedLocal) + Environment.NewLine + Environment.NewLine + global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_an_identical_account2")
                , global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_duplicate_account")
                , MessageBoxButton.YesNo
                , MessageBoxImage.Warning
                , MessageBoxResult.No) == MessageBoxResult.Yes;
        }
        else
        {
          registerAccount = true;
        }

        if (registerAccount)
        {
          Utility.GetCredentialsCache(_owner, _executionOptions).AddTotpAccount(
                        _owner
                      , _executionOptions
                      , newSerializableAccount);

          AccountViewModel newAccoount = AccountViewModel.FromSerializableAccount(
              _owner
            , _executionOptions
            , this
            , newSerializableAccount
            , _portInterface);

          Accounts.Insert(0, newAccoount);
          Save(_owner, _executionOptions);
        }
      }

      // Clearing the link means it is processed once, whether the account was added, declined as a
      // duplicate, or none came back. An exception before this line leaves it pending.
      _otpAuthLink = null;
    }
  }

  /// <summary>
  /// Registers if the number of displayed accounts has changed.
  /// </summary>
  private static void AccountsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs _)
  {
    // Called only when the Accounts property itself is replaced, not when items are added or
    // removed. It rebuilds the filtered view for the new collection.
    if (dependencyObject is AuthenticatorViewModel authentiacorViewModel)
    {
      authentiacorViewModel.ApplySearchCriteria();
    }
  }

  /// <summary>
  /// Registers if the search text has changed.
  /// </summary>
  private static void SearchTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs _)
  {
    // Re-applies the filter on every change of SearchText, including a change to empty, which
    // restores the full list.
    if (dependencyObject is AuthenticatorViewModel authentiacorViewModel)
    {
      authentiacorViewModel.ApplySearchCriteria();
    }
  }
}
