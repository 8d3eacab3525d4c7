/*
 * Backs an error dialog: the error text, the SQL statement involved and their flags are held as
 * WPF dependency properties so a view can bind to them, and four commands close the dialog or copy
 * text to the clipboard. The full constructor fills every property from its arguments, derives
 * CanCopySqlStatement from the statement and computes the header. The header is recomputed
 * whenever AskContinue changes, through that property's change callback. Closing goes through an
 * IDialogService that no constructor sets, so it has to be assigned afterwards, and every action
 * passes its exceptions to the shared unexpected-exception handler.
 */
using System;
using System.Windows;
using System.Windows.Input;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class ErrorViewModel : DependencyObject
    {
        #region Fields

        public static readonly DependencyProperty ApplicationServiceProperty =
            DependencyProperty.Register("ApplicationService", typeof(IApplicationService), typeof(ErrorViewModel));

        public static readonly DependencyProperty DialogServiceProperty =
            DependencyProperty.Register("DialogService", typeof(IDialogService), typeof(ErrorViewModel));

        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(ErrorViewModel));

        /// <summary>
        /// Defaults to true, and the callback rebuilds HeaderText on each effective change, so the
        /// header text always matches the flag after construction.
        /// </summary>
        public static readonly DependencyProperty AskContinueProperty =
            DependencyProperty.Register("AskContinue", typeof(bool), typeof(ErrorViewModel),
                                        new PropertyMetadata(true, AskContinue_PropertyChanged));

        public static readonly DependencyProperty ErrorMessageProperty =
            DependencyProperty.Register("ErrorMessage", typeof(string), typeof(ErrorViewModel));

        public static readonly DependencyProperty SqlStatementProperty =
            DependencyProperty.Register("SqlStatement", typeof(string), typeof(ErrorViewModel));

        /// <summary>
        /// Set only by the full constructor; assigning SqlStatement later leaves this flag as it
        /// was.
        /// </summary>
        public static readonly DependencyProperty CanCopySqlStatementProperty =
            DependencyProperty.Register("CanCopySqlStatement", typeof(bool), typeof(ErrorViewModel));

        public static readonly DependencyProperty IsSqlStatementCausingErrorProperty =
            DependencyProperty.Register("IsSqlStatementCausingError", typeof(bool), typeof(ErrorViewModel));

        public static readonly DependencyProperty ErrorFullMessageProperty =
            DependencyProperty.Register("ErrorFullMessage", typeof(string), typeof(ErrorViewModel));

        public static readonly DependencyProperty DetailsTextProperty =
            DependencyProperty.Register("DetailsText", typeof(string), typeof(ErrorViewModel));

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every property at its default: strings null, AskContinue true and HeaderText
        /// null, because the change callback does not run for the default value. Without an
        /// ApplicationService, copying the error message ends in the exception handler.
        /// </summary>
        public ErrorViewModel()
        {
        }

        public ErrorViewModel(IApplicationService applicationService, bool askContinue, string customErrorMessage, string sqlStatement, string errorFullMessage, string detailsText, bool isSqlStatementCausingError)
        {
            this.ApplicationService          = applicationService;
            this.AskContinue                 = askContinue;
            this.ErrorMessage                = customErrorMessage;
            this.SqlStatement                = sqlStatement;
            // A null or empty statement gives false and "SELECT 1" gives true, so a view can hide
            // or disable copying when there is nothing to copy.
            this.CanCopySqlStatement         = !String.IsNullOrEmpty(sqlStatement);
            this.IsSqlStatementCausingError  = isSqlStatementCausingError;
            this.ErrorFullMessage            = errorFullMessage;
            this.DetailsText                 = detailsText;
            // Needed even though AskContinue has a change callback: setting it to true matches the
            // default, so WPF raises no change and the header would otherwise stay null. With
            // false, the header is simply computed twice.
            this.SetHeaderText();
        }

        #endregion

        #region Properties

        public IApplicationService ApplicationService
        {
            get { return (IApplicationService)this.GetValue(ApplicationServiceProperty); }
            // Private, so only the full constructor can supply the service used for the
            // application name and version.
            private set { this.SetValue(ApplicationServiceProperty, value); }
        }

        public IDialogService DialogService
        {
            get { return (IDialogService)this.GetValue(DialogServiceProperty); }
            set { this.SetValue(DialogServiceProperty, value); }
        }

        public string HeaderText
        {
            get { return (string)this.GetValue(HeaderTextProperty); }
            private set { this.SetValue(HeaderTextProperty, value); }
        }

        public bool AskContinue
        {
            get { return (bool)this.GetValue(AskContinueProperty); }
            set { this.SetValue(AskContinueProperty, value); }
        }

        public string ErrorMessage
        {
            get { return (string)this.GetValue(ErrorMessageProperty); }
            set { this.SetValue(ErrorMessageProperty, value); }
        }

        public string SqlStatement
        {
            get { return (string)this.GetValue(SqlStatementProperty); }
            set { this.SetValue(SqlStatementProperty, value); }
        }

        public bool CanCopySqlStatement
        {
            get { return (bool)this.GetValue(CanCopySqlStatementProperty); }
            set { this.SetValue(CanCopySqlStatementProperty, value); }
        }

        public bool IsSqlStatementCausingError
        {
            get { return (bool)this.GetValue(IsSqlStatementCausingErrorProperty); }
            set { this.SetValue(IsSqlStatementCausingErrorProperty, value); }
        }

        public string ErrorFullMessage
        {
            get { return (string)this.GetValue(ErrorFullMessageProperty); }
            set { this.SetValue(ErrorFullMessageProperty, value); }
        }

        public string DetailsText
        {
            get { return (string)this.GetValue(DetailsTextProperty); }
            set { this.SetValue(DetailsTextProperty, value); }
        }

        #endregion

        #region Commands

        private ICommand okCommand;
        /// <summary>
        /// Created on first access and cached, so bindings always get the same instance. Its
        /// can-execute test always returns true, and the command parameter is ignored.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this.okCommand == null)
                {
                    this.okCommand = new RelayCommand(p => this.Ok(p),
                                                      p => true);
                }

                return this.okCommand;
            }
        }

        private ICommand cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new RelayCommand(p => this.Cancel(p),
                                                          p => true);
                }

                return this.cancelCommand;
            }
        }

        private ICommand copySqlStatementToClipboardCommand;
        public ICommand CopySqlStatementToClipboardCommand
        {
            get
            {
                if (this.copySqlStatementToClipboardCommand == null)
                {
                    this.copySqlStatementToClipboardCommand = new RelayCommand(p => this.CopySqlStatementToClipboard(p),
                                                                               p => true);
                }

                return this.copySqlStatementToClipboardCommand;
            }
        }

        private ICommand copyErrorMessageToClipboardCommand;
        public ICommand CopyErrorMessageToClipboardCommand
        {
            get
            {
                if (this.copyErrorMessageToClipboardCommand == null)
                {
                    this.copyErrorMessageToClipboardCommand = new RelayCommand(p => this.CopyErrorMessageToClipboard(p),
                                                                               p => true);
                }

                return this.copyErrorMessageToClipboardCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// WPF calls this static callback with the instance whose AskContinue changed. The type
        /// test guards against the property being used on any other object.
        /// </summary>
        private static void AskContinue_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ErrorViewModel m = d as ErrorViewModel;
            if (null != m)
            {
                m.SetHeaderText();
            }
        }

        private void SetHeaderText()
        {
            // Picks the "continue" header when AskContinue is true and the "no continue" header
            // otherwise, both taken from the current translations and passed through
            // ConvertWFTranslationToWPF before display.
            this.HeaderText = UtilityBase.Current.ConvertWFTranslationToWPF(this.AskContinue ? Draritix.Producer.Data.DataContext.Current.Translations.fenladex_error_window_header_continue : Draritix.Producer.Data.DataContext.Current.Translations.fenladex_error_window_header_no_continue);
        }

        /// <summary>
        /// Closes the dialog as successful. If no DialogService has been assigned, this does
        /// nothing and the dialog stays open.
        /// </summary>
        private void Ok(object p)
        {
            try
            {
                if (null != this.DialogService)
                {
                    this.DialogService.CloseSuccesful();
                }
            }
            catch (Exception ex)
            {
                // Errors go to the central handler instead of propagating out of the command into
                // the binding that invoked it.
                Boolean handled = UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, String.Empty);
            }
        }

        /// <summary>
        /// Mirror of Ok, but it reports the dialog as closed unsuccessfully, so the caller can tell
        /// the two choices apart.
        /// </summary>
        private void Cancel(object p)
        {
            try
            {
                if (null != this.DialogService)
                {
                    this.DialogService.CloseUnsuccesful();
                }
            }
            catch (Exception ex)
            {
                Boolean handled = UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, String.Empty);
            }
        }

        private void CopySqlStatementToClipboard(object p)
        {
            try
            {
                // The command can always execute, so this check stops an empty clipboard write
                // when there is no statement.
                if (!string.IsNullOrEmpty(this.SqlStatement))
                {
                    Clipboard.SetText(this.SqlStatement);
                }
            }
            catch (Exception ex)
            {
                Boolean handled = UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, String.Empty);
            }
        }

        private void CopyErrorMessageToClipboard(object p)
        {
            try
            {
                // The template is filled by index: {0} is the error message, {1} the application
                // name, {2} the version, {3} the full message and {4} the details. Changing the
                // array order changes what is copied. A template that refers to an index above 4
                // makes String.Format throw, and the handler below catches it.
                String textFormatTemplate = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_error_window_details_error_message_copy_clipboard_template;
                Object[] textFormatArguments = new Object[5];

                textFormatArguments[0] = this.ErrorMessage;
                textFormatArguments[1] = this.ApplicationService.ApplicationName;
                textFormatArguments[2] = this.ApplicationService.CurrentVersion;
                textFormatArguments[3] = this.ErrorFullMessage;
                textFormatArguments[4] = this.DetailsText;

                // Places the whole report, application identity included, on the clipboard in one
                // string, so it can be pasted as a single block.
                Clipboard.SetText(String.Format(textFormatTemplate, textFormatArguments));
            }
            catch (Exception ex)
            {
                Boolean handled = UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, String.Empty);
            }
        }

        #endregion
    }
}
