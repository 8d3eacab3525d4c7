/*
 * Forwards every IWindowHelper member to the helper that the receiver holds, looked up again on
 * each call, so a view model can be handed a window helper before its window exists. The proxy
 * keeps no state but the receiver, and every call made before the receiver has a helper fails.
 */
using System;
using System.Windows;
using Draritix.Basics;

namespace Draritix.Authenticator
{
    /// <summary>
    /// The window helper of a view model that is handed to another view model before the window is there: each call
    /// goes to the helper that the receiver holds at that moment.
    /// </summary>
    public sealed class WindowHelperProxy : IWindowHelper
    {
        private readonly IWindowHelperReceiver _receiver;

        public WindowHelperProxy(IWindowHelperReceiver receiver)
        {
            _receiver = receiver;
        }

        /// <summary>
        /// Read on every access, so a helper set on the receiver later is used at once. A null
        /// receiver or a null WindowHelper throws InvalidOperationException, even for a plain
        /// property read such as Owner.
        /// </summary>
        private IWindowHelper Helper =>
            _receiver?.WindowHelper ?? throw new InvalidOperationException("The window helper is not set yet.");

        public Window Owner => Helper.Owner;

        public bool IsDialog => Helper.IsDialog;

        public void Close(bool? success) => Helper.Close(success);

        public void Minimize() => Helper.Minimize();

        public MessageBoxResult ShowMessage(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string messageText, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information, MessageBoxResult defaultResult = MessageBoxResult.OK) =>
            Helper.ShowMessage(owner, executionOptions, messageCode, messageText, button, icon, defaultResult);

        public void ShowNonObtrusiveMessage(string message) => Helper.ShowNonObtrusiveMessage(message);

        public bool HandleException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception message, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true, string parameters = null, LoggingLevel level = LoggingLevel.Error) =>
            Helper.HandleException(owner, executionOptions, messageId, message, askContinue, customErrorMessage, showErrorToUser, parameters, level);

        public GlobalState CreateGlobalState() => Helper.CreateGlobalState();
    }
}
