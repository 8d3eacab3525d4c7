/*
 * Backs the add/edit dialog for one time-based one-time-password account through dependency
 * properties the window binds to. A change of TotpSecret recomputes its bit count and length
 * validity, and then refreshes the save, export and untraceable commands. Save and Delete record
 * the outcome in Action and close the window through the window helper. That helper must be set
 * before any command that shows a message or closes. Instances come from a blank constructor, an
 * otpauth link or a stored account, and ToSerializableAccount turns the edited values back into a
 * stored account.
 */
namespace Draritix.Authenticator {
    public class AccountEditViewModel : System.Windows.DependencyObject, IWindowHelperReceiver {
        private IApplicationIntegration application;
        private Draritix.Basics.GlobalState globalState;
        private Draritix.Basics.ExecutionOptions options;
        /// <summary>
        /// Stays null until SetWindowHelper is called, and the WindowHelper getter throws while it
        /// is null.
        /// </summary>
        private IWindowHelper currentWindowHelper;
        /// <summary>
        /// Outcome read by the caller after the dialog closes: Edit after a successful save, Delete
        /// after a confirmed delete.
        /// </summary>
        private AccountEditAction editAction;
        public System.Windows.Input.ICommand saveCommand;
        public System.Windows.Input.ICommand deleteCommand;
        private System.Windows.Input.ICommand exportCommand;
        /// <summary>
        /// Kept as RelayCommand rather than ICommand so its can-execute state can be refreshed
        /// without a cast.
        /// </summary>
        private RelayCommand makeUntraceableCommand;
        /// <summary>
        /// Runs on every change of TotpSecret, including the assignment in the full constructor.
        /// The bit count is recomputed from the Base32 text, and so is the length check.
        /// </summary>
        private static void OnTotpSecretChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e) {
            AccountEditViewModel model = d as AccountEditViewModel;
            if (model != null) {
                int bitCount;
                System.Nullable<bool> lengthValid;
                string secret = e.NewValue as string;
                if (secret != null && !string.IsNullOrEmpty(secret)) {
                    bitCount = Draritix.Data.DataUtility.GetBitCountFromBase32String(model.globalState, model.options, secret);
                    lengthValid = new System.Nullable<bool>(Draritix.Data.TimebasedOnetimePasswordGenerator.IsValidTotpSecretLength(secret));
                } else {
                    // An empty or null secret gives 0 bits and a null validity. Null counts as
                    // false in CanSave, CanExport and CanMakeUntraceable through
                    // GetValueOrDefault, so all three commands are disabled.
                    bitCount = 0;
                    lengthValid = default(System.Nullable<bool>);
                }
                model.TotpSecretBitCount = bitCount;
                model.TotpSecretLengthValid = lengthValid;
                // Commands that have not been created yet are null here, so the null-conditional
                // calls in UpdateCommandStates simply skip them.
                model.UpdateCommandStates();
            }
        }
        private void UpdateCommandStates() {
            (saveCommand as RelayCommand)?.UpdateCanExecuteState();
            (exportCommand as RelayCommand)?.UpdateCanExecuteState();
            makeUntraceableCommand?.UpdateCanExecuteState();
        }
        /// <summary>
        /// Blank account for the add case. TotpSecret is left at its null default, so the change
        /// callback never runs and Save stays disabled until a secret is typed.
        /// </summary>
        public AccountEditViewModel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IApplicationIntegration app) {
            globalState = owner;
            options = executionOptions;
            application = app;
            // Same fallbacks as FromOtpAuthLink uses when the link omits period, digits or
            // algorithm.
            GenerationInterval = 30;
            PasswordLength = 6;
            Algorithm = "SHA1";
            LastUsedDateUtc = System.DateTime.UtcNow;
        }
        /// <summary>
        /// The assignment order matters: globalState and options are set before TotpSecret because
        /// the TotpSecret change callback passes them to GetBitCountFromBase32String.
        /// </summary>
        public AccountEditViewModel(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IApplicationIntegration app, IWindowHelper windowHelper, string id, string username, string issuer, string totpSecret, int generationInterval, int passwordLength, System.Nullable<System.DateTime> startOfEpoch, string algorithm, System.DateTime lastUsedDateUtc, System.DateTime lastModifiedDateUtc, System.DateTime registrationDateUtc, string originalUrl) {
            globalState = owner;
            options = executionOptions;
            application = app;
            SetWindowHelper(windowHelper);
            Id = id;
            TotpSecret = totpSecret;
            Username = username;
            Issuer = issuer;
            GenerationInterval = generationInterval;
            PasswordLength = passwordLength;
            StartOfEpoch = startOfEpoch;
            Algorithm = algorithm;
            LastUsedDateUtc = lastUsedDateUtc;
            LastModifiedDateUtc = lastModifiedDateUtc;
            RegistrationDateUtc = registrationDateUtc;
            OriginalUrl = originalUrl;
        }
        public System.Windows.Media.ImageSource Icon {
            get {
                return application.ApplicationIcon;
            }
        }
        /// <summary>
        /// An empty Id means a new account and gives the add title. Otherwise the edit text is
        /// formatted with Username and Issuer. Either way, " - " and the application name are
        /// appended, giving "&lt;title&gt; - &lt;application name&gt;".
        /// </summary>
        public string WindowTitle {
            get {
                string title;
                if (string.IsNullOrEmpty(Id)) {
                    title = global::WindowInterop.ApplicationIntegration.GetTranslation(globalState, options, "fenladex_auth_add_account");
                } else {
                    title = Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(globalState, options, "fenladex_auth_edit_account_par2"), Username, Issuer);
                }
                return title + " - " + application.ApplicationName;
            }
        }
        public IWindowHelper WindowHelper {
            get {
                if (currentWindowHelper == null) {
                    throw new Draritix.Basics.DraritixSystemException(globalState, options, "itgenaew001", "Window helper not set.", null, null, null, null, false, default(System.Nullable<System.Guid>), false, null, null, null, null, null, null, null, null, null);
                }
                return currentWindowHelper;
            }
        }
        public void SetWindowHelper(IWindowHelper windowHelper) {
            currentWindowHelper = windowHelper;
        }
        public string Id {
            get {
                return (string)base.GetValue(IdProperty);
            }
            set {
                base.SetValue(IdProperty, value);
            }
        }
        public string Username {
            get {
                return (string)base.GetValue(UsernameProperty);
            }
            set {
                base.SetValue(UsernameProperty, value);
            }
        }
        public string Issuer {
            get {
                return (string)base.GetValue(IssuerProperty);
            }
            set {
                base.SetValue(IssuerProperty, value);
            }
        }
        public string TotpSecret {
            get {
                return (string)base.GetValue(TotpSecretProperty);
            }
            set {
                base.SetValue(TotpSecretProperty, value);
            }
        }
        public int TotpSecretBitCount {
            get {
                return (int)base.GetValue(TotpSecretBitCountProperty);
            }
            set {
                base.SetValue(TotpSecretBitCountProperty, value);
            }
        }
        public System.Nullable<bool> TotpSecretLengthValid {
            get {
                return (System.Nullable<bool>)base.GetValue(TotpSecretLengthValidProperty);
            }
            set {
                base.SetValue(TotpSecretLengthValidProperty, value);
            }
        }
        public int GenerationInterval {
            get {
                return (int)base.GetValue(GenerationIntervalProperty);
            }
            set {
                base.SetValue(GenerationIntervalProperty, value);
            }
        }
        public int PasswordLength {
            get {
                return (int)base.GetValue(PasswordLengthProperty);
            }
            set {
                base.SetValue(PasswordLengthProperty, value);
            }
        }
        public string Algorithm {
            get {
                return (string)base.GetValue(AlgorithmProperty);
            }
            set {
                base.SetValue(AlgorithmProperty, value);
            }
        }
        public System.Nullable<System.DateTime> StartOfEpoch {
            get {
                return (System.Nullable<System.DateTime>)base.GetValue(StartOfEpochProperty);
            }
            set {
                base.SetValue(StartOfEpochProperty, value);
            }
        }
        public System.DateTime LastUsedDateUtc {
            get {
                return (System.DateTime)base.GetValue(LastUsedDateUtcProperty);
            }
            set {
                base.SetValue(LastUsedDateUtcProperty, value);
            }
        }
        public System.DateTime LastModifiedDateUtc {
            get {
                return (System.DateTime)base.GetValue(LastModifiedDateUtcProperty);
            }
            set {
                base.SetValue(LastModifiedDateUtcProperty, value);
            }
        }
        public System.DateTime RegistrationDateUtc {
            get {
                return (System.DateTime)base.GetValue(RegistrationDateUtcProperty);
            }
            set {
                base.SetValue(RegistrationDateUtcProperty, value);
            }
        }
        public string OriginalUrl {
            get {
                return (string)base.GetValue(OriginalUrlProperty);
            }
            set {
                base.SetValue(OriginalUrlProperty, value);
            }
        }
        public AccountEditAction Action {
            get {
                return editAction;
            }
            set {
                editAction = value;
            }
        }
        /// <summary>
        /// Each command is created on first access and then reused, so UpdateCommandStates only
        /// refreshes commands a binding has already requested.
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand {
            get {
                return saveCommand ?? (saveCommand = new RelayCommand(new System.Action<object>(Save), new System.Predicate<object>(CanSave)));
            }
        }
        public System.Windows.Input.ICommand DeleteCommand {
            get {
                return deleteCommand ?? (deleteCommand = new RelayCommand(new System.Action<object>(Delete), new System.Predicate<object>(CanDelete)));
            }
        }
        public System.Windows.Input.ICommand ExportCommand {
            get {
                return exportCommand ?? (exportCommand = new RelayCommand(new System.Action<object>(Export), new System.Predicate<object>(CanExport)));
            }
        }
        /// <summary>
        /// True only when Username and Issuer are both exactly four characters long and OriginalUrl
        /// is null or empty. A null Username or Issuer gives false, because its null-conditional
        /// length is null, not 4.
        /// </summary>
        private bool IsAlreadyUntraceable() {
            if (Username?.Length == 4) {
                if (Issuer?.Length == 4) {
                    return string.IsNullOrEmpty(OriginalUrl);
                }
            }
            return false;
        }
        public System.Windows.Input.ICommand MakeUntraceableCommand {
            get {
                return makeUntraceableCommand ?? (makeUntraceableCommand = new RelayCommand(new System.Action<object>(MakeUntraceable), new System.Predicate<object>(CanMakeUntraceable)));
            }
        }
        /// <summary>
        /// The checks run in order and the first failure wins: username, then issuer, then presence
        /// of the secret, then the secret's format. Any failure is shown as an error box and
        /// returns false.
        /// </summary>
        private bool Validate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
            string message, messageCode;
            if (string.IsNullOrEmpty(Username)) {
                message = global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_username_is_required");
                messageCode = "itgenaew004";
            } else if (string.IsNullOrEmpty(Issuer)) {
                message = global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_issuer_is_required");
                messageCode = "itgenaew005";
            } else if (string.IsNullOrEmpty(TotpSecret)) {
                message = global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_totp_secret_is_required");
                messageCode = "itgenaew006";
            } else {
                try {
                    // The format check reports problems by throwing ValidationException. Its
                    // messages become the box text, with its code or "itgenaew007" as the code.
                    // Other exception types are not caught here.
                    Draritix.Data.TimebasedOnetimePasswordGenerator.CheckTotpSecret(owner, executionOptions, TotpSecret);
                    return true;
                } catch (Draritix.Basics.ValidationException ex) {
                    message = Draritix.Basics.ExtensionMethods.GetAllMessages(ex, owner, executionOptions, false, null, true, true, true, true);
                    messageCode = Draritix.Basics.ExtensionMethods.GetMessageCode(ex, owner, executionOptions, "itgenaew007");
                }
            }
            WindowHelper.ShowMessage(owner, executionOptions, messageCode, message, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error, System.Windows.MessageBoxResult.OK);
            return false;
        }
        /// <summary>
        /// Builds an unsaved account from an otpauth link. The label before the first colon in the
        /// path is the fallback issuer and the part after it is the username. Query values override
        /// or supply the rest. The Id is null, so the result is treated as a new account: add
        /// title, Delete disabled.
        /// </summary>
        public static AccountEditViewModel FromOtpAuthLink(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string otpAuthLink, IApplicationIntegration app, IWindowHelperReceiver windowHelper = null) {
            System.Uri uri = new System.Uri(otpAuthLink);
            string type = uri.Host;
            // Uri lower-cases the host, so "TOTP" also passes. Any other type, such as "hotp", is
            // rejected with a ValidationException that names the type.
            if (type != "totp") {
                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgenapp066", global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_sgr012_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(global::WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_sgr012_hint_par1"), type), null, null, null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), null, null, default(System.Nullable<System.Guid>), null, null, null, null, null, null, null, null);
            }
            string[] labelParts = Draritix.Basics.ExtensionMethods.TrimStartMax(uri.LocalPath, 1, new char[]{'/'})?.Split(':', System.StringSplitOptions.None);
            string labelIssuer;
            if (labelParts != null && labelParts.Length >= 1) {
                labelIssuer = labelParts[0];
            } else {
                labelIssuer = null;
            }
            string username;
            if (labelParts != null && labelParts.Length >= 2) {
                // Surrounding spaces are trimmed from the username only, so "Example: alice"
                // yields "alice" while the issuer part keeps its text as written.
                username = labelParts[1].Trim();
            } else {
                username = null;
            }
            System.Collections.Generic.Dictionary<string, string> parameters = Draritix.Basics.HttpHelper.ParseQueryStringToDictionary(owner, executionOptions, uri.Query);
            string secret = Draritix.Basics.ExtensionMethods.TryGetValueOrDefault<string, string>(parameters, "secret");
            string algorithm = Draritix.Basics.ExtensionMethods.TryGetValueOrDefault<string, string>(parameters, "algorithm");
            string issuer = Draritix.Basics.ExtensionMethods.TryGetValueOrDefault<string, string>(parameters, "issuer");
            // A non-empty issuer query parameter takes priority over the label prefix, and the
            // label is used only when the parameter is missing or empty.
            if (string.IsNullOrEmpty(issuer)) {
                issuer = labelIssuer;
            }
            System.Nullable<int> period;
            string periodText;
            // A present period or digits value goes through ConvertToInt32. A missing one stays
            // null and becomes 30 or 6 through GetValueOrDefault below.
            if (parameters.TryGetValue("period", out periodText)) {
                period = Draritix.Basics.DataBasicUtility.ConvertToInt32(owner, executionOptions, periodText);
            } else {
                period = default(System.Nullable<int>);
            }
            System.Nullable<int> digits;
            string digitsText;
            if (parameters.TryGetValue("digits", out digitsText)) {
                digits = Draritix.Basics.DataBasicUtility.ConvertToInt32(owner, executionOptions, digitsText);
            } else {
                digits = default(System.Nullable<int>);
            }
            // Every date is set to the current UTC time, and the full link is kept as OriginalUrl.
            return new AccountEditViewModel(owner, executionOptions, app, new WindowHelperProxy(windowHelper), null, username, issuer, secret, period.GetValueOrDefault(30), digits.GetValueOrDefault(6), default(System.Nullable<System.DateTime>), algorithm ?? "SHA1", System.DateTime.UtcNow, System.DateTime.UtcNow, System.DateTime.UtcNow, otpAuthLink);
        }
        public static AccountEditViewModel FromSerializableAccount(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Data.SerializableTotpAccount account, IApplicationIntegration app, IWindowHelperReceiver windowHelper = null) {
            return new AccountEditViewModel(owner, executionOptions, app, new WindowHelperProxy(windowHelper), account.Id, account.Username, account.Issuer, account.TotpSecret, account.GenerationInterval, account.PasswordLength, account.StartOfEpoch, account.Algorithm, account.LastUsedDateUtc, account.LastModifiedDateUtc, account.RegistrationDateUtc, account.OriginalUrl);
        }
        /// <summary>
        /// Mirrors FromSerializableAccount field for field, so a stored account survives a round
        /// trip. The bit count and length flag are not stored, because they are recomputed from
        /// TotpSecret.
        /// </summary>
        public Draritix.Data.SerializableTotpAccount ToSerializableAccount() {
            return new Draritix.Data.SerializableTotpAccount(Id, Username, Issuer, TotpSecret, GenerationInterval, PasswordLength, StartOfEpoch, Algorithm, new System.Nullable<System.DateTime>(LastUsedDateUtc), new System.Nullable<System.DateTime>(LastModifiedDateUtc), RegistrationDateUtc, OriginalUrl);
        }
        public static readonly System.Windows.DependencyProperty IdProperty = System.Windows.DependencyProperty.Register("Id", typeof(string), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty UsernameProperty = System.Windows.DependencyProperty.Register("Username", typeof(string), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty IssuerProperty = System.Windows.DependencyProperty.Register("Issuer", typeof(string), typeof(AccountEditViewModel));
        /// <summary>
        /// Only TotpSecret has a change callback. Edits to Username, Issuer or OriginalUrl do not
        /// refresh any command state on their own.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TotpSecretProperty = System.Windows.DependencyProperty.Register("TotpSecret", typeof(string), typeof(AccountEditViewModel), new System.Windows.PropertyMetadata(null, new System.Windows.PropertyChangedCallback(OnTotpSecretChanged)));
        public static readonly System.Windows.DependencyProperty TotpSecretBitCountProperty = System.Windows.DependencyProperty.Register("TotpSecretBitCount", typeof(int), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty TotpSecretLengthValidProperty = System.Windows.DependencyProperty.Register("TotpSecretLengthValid", typeof(System.Nullable<bool>), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty GenerationIntervalProperty = System.Windows.DependencyProperty.Register("GenerationInterval", typeof(int), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty PasswordLengthProperty = System.Windows.DependencyProperty.Register("PasswordLength", typeof(int), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty AlgorithmProperty = System.Windows.DependencyProperty.Register("Algorithm", typeof(string), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty StartOfEpochProperty = System.Windows.DependencyProperty.Register("StartOfEpoch", typeof(System.Nullable<System.DateTime>), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty LastUsedDateUtcProperty = System.Windows.DependencyProperty.Register("LastUsedDateUtc", typeof(System.DateTime), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty LastModifiedDateUtcProperty = System.Windows.DependencyProperty.Register("LastModifiedDateUtc", typeof(System.DateTime), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty RegistrationDateUtcProperty = System.Windows.DependencyProperty.Register("RegistrationDateUtc", typeof(System.DateTime), typeof(AccountEditViewModel));
        public static readonly System.Windows.DependencyProperty OriginalUrlProperty = System.Windows.DependencyProperty.Register("OriginalUrl", typeof(string), typeof(AccountEditViewModel));
        /// <summary>
        /// Validates before recording Edit, which is used for both new and existing accounts. On
        /// failure, the message has already been shown and the dialog stays open.
        /// </summary>
        private void Save(object parameter) {
            if (Validate(globalState, options)) {
                Action = AccountEditAction.Edit;
                WindowHelper?.Close(new System.Nullable<bool>(true));
            }
        }
        private bool CanSave(object parameter) {
            return TotpSecretLengthValid.GetValueOrDefault();
        }
        private void Delete(object parameter) {
            // The confirmation defaults to No, and only an explicit Yes records Delete and closes
            // the dialog.
            if (WindowHelper.ShowMessage(globalState, options, "itgenaew002", global::WindowInterop.ApplicationIntegration.GetTranslation(globalState, options, "fenladex_auth_are_you_sure_you_want_to_delete"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No) == System.Windows.MessageBoxResult.Yes) {
                Action = AccountEditAction.Delete;
                WindowHelper.Close(new System.Nullable<bool>(true));
            }
        }
        /// <summary>
        /// Accounts without an Id have not been stored yet, so there is nothing to delete.
        /// </summary>
        private bool CanDelete(object parameter) {
            return !string.IsNullOrEmpty(Id);
        }
        /// <summary>
        /// Exports a snapshot of the current field values, which may include unsaved edits.
        /// Validate is not run; only the secret-length gate in CanExport applies.
        /// </summary>
        private void Export(object parameter) {
            application.ExportAccount(globalState, options, ToSerializableAccount());
        }
        private bool CanExport(object parameter) {
            return TotpSecretLengthValid.GetValueOrDefault();
        }
        private void MakeUntraceable(object parameter) {
            if (IsAlreadyUntraceable()) {
                WindowHelper.ShowMessage(globalState, options, "itgenaew003", global::WindowInterop.ApplicationIntegration.GetTranslation(globalState, options, "fenladex_auth_the_account_has_already"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information, System.Windows.MessageBoxResult.OK);
                return;
            }
            // Only non-empty values are hashed, and the secret, interval, digits and dates are
            // left unchanged.
            if (!string.IsNullOrEmpty(Username)) {
                Username = Draritix.Basics.SecurityUtility.HashPersonalInformation(globalState, options, Username, false);
            }
            if (!string.IsNullOrEmpty(Issuer)) {
                Issuer = Draritix.Basics.SecurityUtility.HashPersonalInformation(globalState, options, Issuer, false);
            }
            OriginalUrl = null;
            // Username, Issuer and OriginalUrl have no change callbacks, so the command is
            // refreshed by hand to re-check CanMakeUntraceable against the new values.
            makeUntraceableCommand?.UpdateCanExecuteState();
        }
        private bool CanMakeUntraceable(object parameter) {
            return TotpSecretLengthValid.GetValueOrDefault() && !IsAlreadyUntraceable();
        }
    }
}
