using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;
#nullable enable annotations

namespace Draritix.Authenticator;

/// <summary>
/// ViewModel input element to search for the password.
/// </summary>
public class FindGeneratedPasswordViewModel : DependencyObject, IWindowHelperReceiver
{
  private readonly IApplicationIntegration _app;
  private readonly GlobalState _owner;
  private readonly ExecutionOptions _executionOptions;

  //-----------------------------------------------
  // Dependency Properties: Accounts
  //-----------------------------------------------
  public static readonly DependencyProperty AccountsProperty =
    DependencyProperty.Register("Accounts", typeof(ObservableCollection<SerializableTotpAccount>), typeof(FindGeneratedPasswordViewModel));

  //-----------------------------------------------
  // Dependency Properties: Password
  //-----------------------------------------------
  public static readonly DependencyProperty PasswordProperty =
    DependencyProperty.Register("Password", typeof(string), typeof(FindGeneratedPasswordViewModel));

  public ImageSource Icon
  {
    get
    {
      return _app.ApplicationIcon;
    }
  }

  public string WindowTitle
  {
    get
    {
      return $"{(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_find_generated_password"))} - {_app.ApplicationName}";
    }
  }

  private IWindowHelper? _windowHelper;

  /// <summary>
  /// Returns the WPF window helper.
  /// </summary>
  /// <value>Actual window helper.</value>
  public IWindowHelper WindowHelper
  {
    get
    {
      if (_windowHelper == null)
      {
        throw new DraritixSystemException(
          _owner,
          _executionOptions,
          "itgenfgm001",
          "Window helper not set.");
      }

      return _windowHelper;
    }
  }

  /// <summary>
  /// Sets the WPF window helper.
  /// </summary>
  public void SetWindowHelper(IWindowHelper windowHelper)
  {
    _windowHelper = windowHelper;
  }

  /// <summary>
  /// Dependency property for the password.
  /// </summary>
  public string Password
  {
    get
    {
      return (string)GetValue(PasswordProperty);
    }

    set
    {
      SetValue(PasswordProperty, value);
    }
  }

  /// <summary>
  /// Dependency property to for the accounts.
  /// </summary>
  public ObservableCollection<SerializableTotpAccount> Accounts
  {
    get
    {
      return (ObservableCollection<SerializableTotpAccount>)GetValue(AccountsProperty);
    }
    set
    {
      SetValue(AccountsProperty, value);
    }
  }

  public ICommand? findCommand;
  public ICommand FindCommand
  {
    get { return findCommand ?? (findCommand = new RelayCommand(Find, null)); }
  }

  /// <summary>
  /// ViewModel for search.
  /// </summary>
  /// <param name="owner">Owner, for instance an execution context.</param>
  /// <param name="app">Application interface.</param>
  /// <param name="windowHelper">WPF windows helper.</param>
  /// <param name="accounts">Accounts to search for </param>
  public FindGeneratedPasswordViewModel(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IApplicationIntegration app,
    IWindowHelper windowHelper,
    SerializableTotpAccount[] accounts
  )
  {
    _owner = owner;
    _executionOptions = executionOptions;
    _app = app;

    Accounts = new ObservableCollection<SerializableTotpAccount>(accounts);

    if (windowHelper != null)
    {
      SetWindowHelper(windowHelper);
    }
  }

  private DateTime? GetOneTimePasswordGenerationUtcTime(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SerializableTotpAccount account,
    string oneTimePasswordCode
  )
  {
    if (string.IsNullOrEmpty(account.TotpSecret))
    {
      return null;
    }

    return
      TimebasedOnetimePasswordGenerator.GetOneTimePasswordGenerationUtcTime(
        owner,
        executionOptions,
        oneTimePasswordCode,
        account.TotpSecret,
        account.PasswordLength,
        account.Algorithm,
        (ulong)account.GenerationInterval);
  }


  /// <summary>
  /// Try to find the password.
  /// </summary>
  /// <param name="parameter"></param>
  private void Find(object parameter)
  {
    var enteredPassword = Password;

    var text = new StringBuilder(512);

    if (Accounts.Any())
    {
      var isFirstFound = true;
      var wasFound = false;
      var parallelism = Environment.ProcessorCount;

      foreach (
        var match in
        Accounts
            .AsParallel()
            .WithDegreeOfParallelism(parallelism)
            .Select(account => new
                               {
                                 Account = account,
                                 UtcTime = GetOneTimePasswordGenerationUtcTime(
                                   _owner,
                                   _executionOptions,
                                   account,
                                   enteredPassword)
                               })
            .Where(x => x.UtcTime.HasValue)
            .OrderByDescending(x => x.UtcTime)
            .ToArray())
      {
        var now = DateTime.UtcNow;

        var utcTime = match.UtcTime;
        var account = match.Account;

        if (utcTime.HasValue)
        {
          string accountIdentification;

          if (!string.IsNullOrEmpty(account.Username) && !string.IsNullOrEmpty(account.Issuer))
          {
            accountIdentification = $"{account.Username} ({account.Issuer})";
          }
          else if (!string.IsNullOrEmpty(account.Username))
          {
            accountIdentification = account.Username;
          }
          else if (!string.IsNullOrEmpty(account.Issuer))
          {
            accountIdentification = account.Issuer;
          }
          else
          {
            accountIdentification = "(unknown)";
          }

          if (isFirstFound)
          {
            var age = now - utcTime.Value;

            text
            .Append(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_password"))
            .Append(" ")
            .Append(enteredPassword)
            .AppendLine(" ")
            .AppendLine(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_would_have_been_generated_for"))
            .AppendLine()
            .AppendLine(
              StringifyFormat.FormatSafe(
                global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_account_on_utc_local_time_par4"),
                accountIdentification,
                utcTime,
                utcTime.Value.ToLocalTime(),
                TimeSpan.FromTicks(age.Ticks - age.Ticks % TimeSpan.TicksPerSecond)));

            isFirstFound = false;
            wasFound = true;
          }
          else
          {
            if (wasFound)
            {
              text
                .AppendLine()
                .AppendLine(
                  global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_the_password_could_also_have_been"))
                .AppendLine();

              wasFound = false;
            }

            text
              .AppendLine(
                StringifyFormat.FormatSafe(
                  global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_account_on_utc_par2"),
                  accountIdentification,
                  utcTime));
          }
        }
      }
    }
    else
    {
      text.Append(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_no_accounts_to_search_dot"));
    }

    if (text.Length == 0)
    {
      text.Append("No account found that would have generated this password.");
    }

    WindowHelper.ShowMessage(
      _owner,
      _executionOptions,
      "itgenfgm002",
      text.ToString(),
      MessageBoxButton.OK,
      MessageBoxImage.Information,
      MessageBoxResult.OK);
  }
}
