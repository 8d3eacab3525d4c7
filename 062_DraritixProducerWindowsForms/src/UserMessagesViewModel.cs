/*
 * Holds the state of the user messages window as dependency properties: icon, title, exit text,
 * the messages, a derived fatal flag, an open command and tips per message code. The constructor
 * fills these and traces up to five messages. Assigning UserMessages recomputes
 * AnyFatalUserMessage through the change callback. LoadOnlineHelpTips then fetches tips for each
 * distinct message code on a background task. Each non-empty result is handed to Execute, which
 * replaces TipsByMessageCode with a new dictionary that UserMessageTipsConverter reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms;

public class UserMessagesViewModel
  : ViewModelBase
{ 
  /// <summary>
  ///   Called every time the messages are set.
  /// </summary>
  /// <param name="d">Dependency object (our dialog model).</param>
  /// <param name="e">Event args providing the typed old and new values.</param>
  private static void UserMessagesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    // A null list, or a value that is not a List<UserMessage>, makes the nullable Any result null,
    // and comparing it to true turns that into false.
    if(d is UserMessagesViewModel model)
    {
      List<UserMessage> newValue = e.NewValue as List<UserMessage>;
      
      model.AnyFatalUserMessage = newValue?.Any(c => c.Fatal) == true;
    }
  }

  public static readonly DependencyProperty ApplicationIconProperty =
    DependencyProperty.Register(
      "ApplicationIcon",
      typeof(ImageSource),
      typeof(UserMessagesViewModel));

  public ImageSource ApplicationIcon
  {
    get { return GetValue<ImageSource>(ApplicationIconProperty); }
    set { SetValue(ApplicationIconProperty, value); }
  }

  public static readonly DependencyProperty TitleProperty =
    DependencyProperty.Register(
      "Title",
      typeof(string),
      typeof(UserMessagesViewModel));

  public string Title
  {
    get { return GetValue<string>(TitleProperty); }
    set { SetValue(TitleProperty, value); }
  }

  public static readonly DependencyProperty ExitMessageProperty =
    DependencyProperty.Register(
      "ExitMessage",
      typeof(string),
      typeof(UserMessagesViewModel));

  public string ExitMessage
  {
    get { return GetValue<string>(ExitMessageProperty); }
    set { SetValue(ExitMessageProperty, value); }
  }

  /// <summary>
  /// Defaults to null. The callback keeps AnyFatalUserMessage in step with every assignment,
  /// including the one in the constructor.
  /// </summary>
  public static readonly DependencyProperty UserMessagesProperty =
    DependencyProperty.Register(
      "UserMessages",
      typeof(List<UserMessage>),
      typeof(UserMessagesViewModel), new PropertyMetadata(null, UserMessagesPropertyChanged));

  public List<UserMessage> UserMessages
  {
    get { return GetValue<List<UserMessage>>(UserMessagesProperty); }
    set { SetValue(UserMessagesProperty, value); }
  }

  public static readonly DependencyProperty AnyFatalUserMessageProperty =
    DependencyProperty.Register(
      "AnyFatalUserMessage",
      typeof(bool),
      typeof(UserMessagesViewModel));

  /// <summary>
  ///   Any message of severity Fatal?
  /// </summary>
  public bool AnyFatalUserMessage
  {
    get { return GetValue<bool>(AnyFatalUserMessageProperty); }
    // Private, so only the UserMessages change callback writes this flag.
    private set { SetValue(AnyFatalUserMessageProperty, value); }
  }

  public static readonly DependencyProperty OpenCommandProperty =
    DependencyProperty.Register(
      "OpenCommand",
      typeof(ICommand),
      typeof(UserMessagesViewModel));

  public ICommand OpenCommand
  {
    get { return GetValue<ICommand>(OpenCommandProperty); }
    set { SetValue(OpenCommandProperty, value); }
  }

  /// <summary>
  /// Keys are message codes, compared ignoring case in the dictionaries LoadOnlineHelpTips builds.
  /// Updates assign a whole new dictionary rather than changing the current one.
  /// </summary>
  public static readonly DependencyProperty TipsByMessageCodeProperty =
    DependencyProperty.Register(
      "TipsByMessageCode",
      typeof(IReadOnlyDictionary<string, IReadOnlyList<ErrorTipsViewModel>>),
      typeof(UserMessagesViewModel));

  public IReadOnlyDictionary<string, IReadOnlyList<ErrorTipsViewModel>> TipsByMessageCode
  {
    get { return GetValue<IReadOnlyDictionary<string, IReadOnlyList<ErrorTipsViewModel>>>(TipsByMessageCodeProperty); }
    set { SetValue(TipsByMessageCodeProperty, value); }
  }

  public UserMessagesViewModel(GlobalState owner, ExecutionOptions executionOptions, List<UserMessage> userMessages)
    : base(owner, executionOptions)
  {
    ApplicationIcon = WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);

    Title = Producer.Data.DataContext.Current.Translations.fenladex_user_messages;

    // The application name and version fill the parameter of the translated exit template.
    ExitMessage =
      StringifyFormat.FormatSafe(
        Producer.Data.DataContext.Current.Translations.fenladex_user_messages_exit_product_par1,
        ApplicationHelper.GetApplicationNameVersion(
          owner,
          executionOptions));

    // This assignment fires UserMessagesPropertyChanged, which sets AnyFatalUserMessage before the
    // constructor continues.
    UserMessages = userMessages;

    if(userMessages != null
       && userMessages.Any())
    {
      // At most the first five messages are traced at Warning level; a list of 12 gives 5 trace
      // lines.
      foreach(UserMessage userMessage in userMessages.Take(5))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Show user message '{userMessage.Text} {userMessage.KindRequest}'.",
          "itgenube323",
          naturalKey: userMessage.NaturalKey,
          level: LoggingLevel.Warning,
          messageCode: userMessage.MessageCode);
      }
    }

    // The command parameter must be a UserMessage; any other parameter does nothing. Otherwise it
    // opens that message's Action1Url.
    OpenCommand = new RelayCommand(
      c =>
      {
        if(c is UserMessage userMessage)
        {
          UtilityBase.Current.OpenUrl(owner, executionOptions, userMessage.Action1Url);
        }
      });
  }

  public void LoadOnlineHelpTips(
    GlobalState owner,
    ExecutionOptions executionOptions
    )
  {
    // Null and empty codes are dropped and duplicates are removed ignoring case, so "E1", "e1" and
    // "" give ["E1"]. A null UserMessages short-circuits the whole chain, which leaves an empty
    // list.
    List<string> messageCodes =
      UserMessages
        ?.Select(c => c.MessageCode)
        .Where(c => !string.IsNullOrEmpty(c))
        .Select(c => c)
        .Distinct(StringComparer.OrdinalIgnoreCase)
        .ToList()
      ?? new List<string>();

    // With no codes, no background task is started.
    if(!messageCodes.Any())
    {
      return;
    }

    // Read on the calling thread before the task starts. It falls back to the default language
    // when the utility base is not initialized.
    string languageCode =
      UtilityBaseCore.CurrentInitialized
        ? Draritix.Producer.UserSettings.LastLanguage
        : KnownLanguages.DefaultLanguageCode;

    // Not awaited, so the method returns before any tips arrive. Codes are fetched one after
    // another, not in parallel.
    Task.Run(
      () =>
      {
        foreach(string messageCode in messageCodes)
        {
          try
          {
            // The connection manager and both identifiers are fetched again for each code inside
            // the try, so a failure here only skips that code.
            ConnectionManager connectionManager = Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);

            string draretro = DraretroUtility.GetDraretro(owner, executionOptions);

            string iuid = IuidUtility.GetIuid(owner, executionOptions, null, connectionManager, draretro);

            OnlineHelpTipsResponse listOfMessageCodeTips = CustomerServiceClientUtility.GetOnlineHelpTips(
              owner,
              executionOptions,
              null,
              connectionManager,
              draretro,
              iuid,
              null,
              messageCode,
              languageCode,
              languageCode,
              "en",
              false,
              3,
              true,
              true,
              true,
              null,
              null,
              null,
              "itgenube448"
            );

            // Only tips that have both a title and a read-more URL are kept. A null response or
            // tip list gives an empty list, and the code is skipped.
            List<OnlineHelpTip> setOfMessageCodeTips =
              listOfMessageCodeTips
                ?.OnlineHelpTips
                ?.Where(
                  c => !string.IsNullOrEmpty(c.Title)
                       && !string.IsNullOrEmpty(c.ReadMoreUrl))
             .ToList() ?? new List<OnlineHelpTip>();

            if(!setOfMessageCodeTips.Any())
            {
              continue;
            }

            // Existing entries are copied into a fresh case-insensitive dictionary, this code's
            // entry is set or overwritten, and the result is assigned. With three codes that
            // return tips, three dictionaries are assigned in turn, each holding the earlier
            // entries.
            Execute(
              () =>
              {
                // We maintain a new dictionary to display the additional tips, so we don't have to synchronize or lock.
                Dictionary<string, IReadOnlyList<ErrorTipsViewModel>> tipsByMessageCode =
                  new Dictionary<string, IReadOnlyList<ErrorTipsViewModel>>(StringComparer.OrdinalIgnoreCase);
                
                if(TipsByMessageCode != null)
                {
                  foreach(KeyValuePair<string, IReadOnlyList<ErrorTipsViewModel>> pair in TipsByMessageCode)
                  {
                    tipsByMessageCode[pair.Key] = pair.Value;
                  }
                }

                tipsByMessageCode[messageCode] =
                  setOfMessageCodeTips
                    .Select(
                      c => new ErrorTipsViewModel(
                        owner,
                        executionOptions,
                        messageCode,
                        c.Title,
                        c.ReadMoreUrl,
                        c.IsQuestion,
                        c.HasAnswer
                      )
                    ).ToList();

                TipsByMessageCode = tipsByMessageCode;
              });

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Placed {setOfMessageCodeTips.Count:N0} tips on message code '{messageCode}' in the user messages window.",
              "itgenube449",
              naturalKey: messageCode,
              numberOfRows: setOfMessageCodeTips.Count,
              level: LoggingLevel.Info);
          }
          catch(Exception ex)
          {
            // A failure for one code is logged, and the loop moves on to the next code.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Retrieving the tips on message code '{messageCode}' for the user messages window failed: {ex}",
              "itgenube450",
              naturalKey: messageCode,
              level: LoggingLevel.Error);
          }
        }
      });
  }
    
  /// <summary>
  /// Only calls the base implementation, adding no behavior of its own.
  /// </summary>
  protected override void OnRequestClose(bool? dialogResult = null)
  {
    base.OnRequestClose(dialogResult);
  }
}
