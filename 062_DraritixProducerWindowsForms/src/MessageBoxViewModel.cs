using System.Text;
using System.Windows;
using System.Windows.Media;

using Draritix.Producer.Data;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// View on a message or alert with detail information
    /// such as original message, user information and version number.
    /// Inspired by common patterns in software.
    /// </summary>
    public class MessageBoxViewModel
        : ViewModelBase
    {
        #region Private constants

        /// <summary>
        /// Internal caption of this message box.
        /// </summary>
        private readonly string _caption = null;

        /// <summary>
        /// Internal message text of this message box.
        /// </summary>
        private readonly string _messageText = null;

        /// <summary>
        /// Internal message code of this message box.
        /// </summary>
        private readonly string _messageCode = null;

        /// <summary>
        /// Button to show in this message box.
        /// </summary>
        private readonly MessageBoxButton _button = MessageBoxButton.OK;

        /// <summary>
        /// Image to show in this message box.
        /// </summary>
        private readonly MessageBoxImage _image = MessageBoxImage.None;

        /// <summary>
        /// Default result for this message box.
        /// </summary>
        private readonly MessageBoxResult _defaultResult = MessageBoxResult.None;

        /// <summary>
        /// Name of the application.
        /// </summary>
        private readonly string _applicationName = null;

        #endregion Private constants

        #region Private properties

        /// <summary>
        /// These English captions remain whenever no non-empty translation is available.
        /// </summary>
        private string _okButtonText = "OK";

        private string _cancelButtonText = "Cancel";

        private string _yesButtonText = "Yes";

        private string _noButtonText = "No";

        #endregion Private properties

        #region Constructors

        /// <summary>
        /// Create a new view on a message or alert with detail information
        /// such as original message, user information and version number.
        /// Inspired by common patterns in software.
        /// </summary>
        public MessageBoxViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string caption,
            string messageText,
            MessageBoxButton button,
            MessageBoxImage image,
            MessageBoxResult defaultResult,
            string messageCode)
            : base(owner, executionOptions)
        {
            // The application name is read once, at construction.
            _applicationName = ApplicationHelper.GetApplicationName(owner, executionOptions);

            _caption = caption;
            _messageText = messageText;
            _button = button;
            _image = image;
            _defaultResult = defaultResult;
            _messageCode = messageCode;

            // Runs after the fields are set and replaces the default captions where translations
            // exist.
            MaybeInitializeTranslations(owner, executionOptions);
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Caption of this message box.
        /// </summary>
        public string Caption =>
            _caption;

        /// <summary>
        /// Message text of this message box.
        /// </summary>
        public string MessageText =>
            _messageText;

        /// <summary>
        /// Message code of this message box.
        /// </summary>
        public string MessageCode =>
            _messageCode;

        /// <summary>
        /// Button to show in this message box.
        /// </summary>
        public MessageBoxButton Button =>
            _button;

        /// <summary>
        /// Image to show in this message box.
        /// </summary>
        public MessageBoxImage Image =>
            _image;

        /// <summary>
        /// Default result for this message box.
        /// </summary>
        public MessageBoxResult DefaultResult =>
            _defaultResult;

        /// <summary>
        /// The application name for the main window.
        /// </summary>
        public string ApplicationName =>
            _applicationName;

        /// <summary>
        /// Current version label.
        /// </summary>
        public string CurrentVersionLabel
        {
            // Recomputed on every read, using options from ProducerExecutionOptions for the owner
            // rather than the instance options.
            get
            {
                ExecutionOptions executionOptions2 = ProducerExecutionOptions.GetExecutionOptions(owner, null);

                // 64 is only the initial capacity. The builder grows if needed.
                StringBuilder versionBuilder = new StringBuilder(64);
                versionBuilder.Append(ApplicationHelper.CurrentVersionLabel(owner, executionOptions2));

                // Missing licence info or an empty contract code leaves the plain label. Label L
                // with code C gives "L (C)".
                string contractCode = Draritix.Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions2)?.LicenseContractCode;

                if (!string.IsNullOrEmpty(contractCode))
                {
                    versionBuilder.Append(" (");
                    versionBuilder.Append(contractCode);
                    versionBuilder.Append(")");
                }

                return versionBuilder.ToString();
            }
        }

        /// <summary>
        /// ICON of the application.
        /// </summary>
        public ImageSource ApplicationIconSource =>
            WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);

        /// <summary>
        /// The caption setters are used only during construction and raise no change notification,
        /// so captions are fixed afterwards.
        /// </summary>
        public string OkButtonText
        {
            get => _okButtonText;
            private set => _okButtonText = value;
        }

        public string CancelButtonText
        {
            get => _cancelButtonText;
            private set => _cancelButtonText = value;
        }

        public string YesButtonText
        {
            get => _yesButtonText;
            private set => _yesButtonText = value;
        }

        public string NoButtonText
        {
            get => _noButtonText;
            private set => _noButtonText = value;
        }

        #endregion Public properties

        private void MaybeInitializeTranslations(GlobalState owner, ExecutionOptions executionOptions)
        {
            // With no current data context, all four captions keep their defaults.
            if (DataContext.Current != null)
            {
                string fenladex_ok = DataContext.Current.Translations.fenladex_ok;
                string fenladex_cancel = DataContext.Current.Translations.fenladex_cancel;
                string fenladex_yes = DataContext.Current.Translations.fenladex_yes;
                string fenladex_no = DataContext.Current.Translations.fenladex_no;

                // A null or empty translation keeps the default, so a button never gets a blank
                // caption.
                if (!string.IsNullOrEmpty(fenladex_ok))
                {
                    OkButtonText = fenladex_ok;
                }

                if (!string.IsNullOrEmpty(fenladex_cancel))
                {
                    CancelButtonText = fenladex_cancel;
                }

                if (!string.IsNullOrEmpty(fenladex_yes))
                {
                    YesButtonText = fenladex_yes;
                }

                if (!string.IsNullOrEmpty(fenladex_no))
                {
                    NoButtonText = fenladex_no;
                }
            }
        }
    }
}
