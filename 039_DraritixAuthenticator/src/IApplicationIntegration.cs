using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Authenticator
{
    /// <summary>
    /// What the view models need of the application (implemented by WindowInterop.ApplicationIntegration): its name,
    /// icon and settings, the UI language, the account dialogs and the customer service messages.
    /// </summary>
    public interface IApplicationIntegration
    {
        ImageSource ApplicationIcon { get; }

        string ApplicationName { get; }

        string ApplicationVersion(GlobalState owner, ExecutionOptions executionOptions);

        string ApplicationNameVersion(GlobalState owner, ExecutionOptions executionOptions);

        SerializableSettings Settings { get; set; }

        void SaveSettings(GlobalState owner, ExecutionOptions executionOptions);

        string GetLanguageCode(GlobalState globalState, ExecutionOptions executionOptions);

        void ApplyLanguage(GlobalState owner, ExecutionOptions executionOptions, string cultureInfo = null);

        /// <summary>Opens the edit dialog, pre-filled from an otpauth link when one is given; null when not saved.</summary>
        SerializableTotpAccount AddAccount(GlobalState owner, ExecutionOptions executionOptions, string otpAuthLink);

        (SerializableTotpAccount EditedAccount, AccountEditAction? AccountEditAction) EditAccount(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account);

        void ExportAccount(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account);

        void FindTimeOfPassword(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount[] accounts);

        Task SendCustomerServiceMessage(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string messageText);
    }

    /// <summary>
    /// What a view model needs of its window (implemented by RibbonWindowBase): closing, minimizing, messages and
    /// exception handling, without a reference to the window's type.
    /// </summary>
    public interface IWindowHelper
    {
        Window Owner { get; }

        bool IsDialog { get; }

        void Close(bool? success);

        void Minimize();

        MessageBoxResult ShowMessage(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string messageText, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK);

        void ShowNonObtrusiveMessage(string message);

        bool HandleException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception message, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null, LoggingLevel level = LoggingLevel.Error);

        GlobalState CreateGlobalState();
    }

    /// <summary>A view model that is handed the helper of the window that shows it.</summary>
    public interface IWindowHelperReceiver
    {
        IWindowHelper WindowHelper { get; }

        void SetWindowHelper(IWindowHelper windowHelper);
    }

    /// <summary>How the account edit dialog was left.</summary>
    public enum AccountEditAction
    {
        None,
        Edit,
        Delete
    }

    /// <summary>The state of the clock check against the time service, shown in the main window.</summary>
    public enum StatusIndicator
    {
        Offline,
        Busy,
        Online,
        OutOfSync
    }
}
