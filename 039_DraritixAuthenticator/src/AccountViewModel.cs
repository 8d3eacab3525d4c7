/*
 * Wraps one stored TOTP account as bindable WPF properties and runs its per-account actions:
 * copying or viewing the current code, and editing or deleting it, or exporting it when the app is
 * export-only. Values come in through FromSerializableAccount and go back out through
 * ToSerializableAccount. After an edit or a code generation, ReloadAccount pulls the stored record
 * from the credentials cache so the properties match it. Icons come from embedded resources named
 * by the issuer's icon prefix or, when there is no prefix, from an identicon of the username.
 * Edit, delete and view end by asking the parent view model to save.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Data;
using Draritix.Basics;

using Application = System.Windows.Application;
using System.Net.Sockets;
using System.Reflection;
using System.IO;
using NIdenticon;
using System.Drawing;
using Image = System.Drawing.Image;

namespace Draritix.Authenticator
{
    public class AccountViewModel : DependencyObject, IWindowHelperReceiver
    {
        /// <summary>
        /// Supplies the edit and export dialogs that Edit opens.
        /// </summary>
        IApplicationIntegration _application;
        /// <summary>
        /// Owner of the Accounts collection and of Save; Edit and View call back into it.
        /// </summary>
        private AuthenticatorViewModel _parent;

        private readonly GlobalState _owner;
        private readonly ExecutionOptions _executionOptions;
        /// <summary>
        /// Stays null until SetWindowHelper gives it a value; Copy and View reach it only through
        /// the throwing WindowHelper getter.
        /// </summary>
        private IWindowHelper _windowHelperProxy;

        /// <summary>
        /// Properties are set before Icon because the icon lookup reads Issuer through
        /// IssuerIconNamePrefix and falls back to Username for the identicon.
        /// </summary>
        public AccountViewModel(GlobalState owner, ExecutionOptions executionOptions, AuthenticatorViewModel parent, IApplicationIntegration app, IWindowHelper windowHelper, 
                                string id, string username, string issuer, string totpSecret,
                                int generationInterval, int passwordLength, DateTime? startOfEpoch,
                                string algorithm,
                                DateTime lastUsedDateUtc, DateTime lastModifiedDateUtc, DateTime registrationDateUtc, string originalUrl)
        {
            _owner = owner;
            _executionOptions = executionOptions;

            this._application = app;
            this._parent = parent;

            this.SetWindowHelper(windowHelper);
            this.Id = id;
            this.TotpSecret = totpSecret;
            this.Username = username;
            this.Issuer = issuer;
            this.GenerationInterval = generationInterval;
            this.PasswordLength = passwordLength;
            this.StartOfEpoch = startOfEpoch;
            this.Algorithm = algorithm;
            this.LastUsedDateUtc = lastUsedDateUtc;
            this.LastModifiedDateUtc = lastModifiedDateUtc;
            this.RegistrationDateUtc = registrationDateUtc;
            this.OriginalUrl = originalUrl;

            // Built last, so it sees the Issuer and Username assigned above.
            this.Icon = CreateIssuerIconImage(owner, executionOptions);
        }

        /// <summary>
        /// Source file name prefix for the icon of the issuer.
        /// </summary>
        public string IssuerIconNamePrefix => Utility.GetIconNameByIssuer(_owner, _executionOptions, this.Issuer);

        /// <summary>
        /// Throws instead of returning null, so a missing helper fails when Copy or View first uses
        /// it.
        /// </summary>
        public IWindowHelper WindowHelper
        {
            get
            {
                if (this._windowHelperProxy == null)
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenavl019", "Window helper not set.");
                }

                return this._windowHelperProxy;
            }
        }

        /// <summary>
        /// Passing null is accepted, but the WindowHelper getter then throws until a real helper is
        /// set.
        /// </summary>
        public void SetWindowHelper(IWindowHelper windowHelper)
        {
            this._windowHelperProxy = windowHelper;
        }

        /// <summary>
        /// Every account field is a dependency property, so the bulk assignments in ReloadAccount
        /// reach any bound view without extra change events.
        /// </summary>
        public static readonly DependencyProperty IdProperty =
            DependencyProperty.Register("Id", typeof(string), typeof(AccountViewModel));

        public static readonly DependencyProperty UsernameProperty =
            DependencyProperty.Register("Username", typeof(string), typeof(AccountViewModel));

        public static readonly DependencyProperty IssuerProperty =
            DependencyProperty.Register("Issuer", typeof(string), typeof(AccountViewModel));

        public static readonly DependencyProperty TotpSecretProperty =
            DependencyProperty.Register("TotpSecret", typeof(string), typeof(AccountViewModel));

        public static readonly DependencyProperty GenerationIntervalProperty =
            DependencyProperty.Register("GenerationInterval", typeof(int), typeof(AccountViewModel));

        public static readonly DependencyProperty PasswordLengthProperty =
            DependencyProperty.Register("PasswordLength", typeof(int), typeof(AccountViewModel));

        public static readonly DependencyProperty AlgorithmProperty =
            DependencyProperty.Register("Algorithm", typeof(string), typeof(AccountViewModel));

        public static readonly DependencyProperty StartOfEpochProperty =
            DependencyProperty.Register("StartOfEpoch", typeof(DateTime?), typeof(AccountViewModel));

        public static readonly DependencyProperty LastUsedDateUtcProperty =
            DependencyProperty.Register("LastUsedDateUtc", typeof(DateTime), typeof(AccountViewModel));

        public static readonly DependencyProperty LastModifiedDateUtcProperty =
            DependencyProperty.Register("LastModifiedDateUtc", typeof(DateTime), typeof(AccountViewModel));

        public static readonly DependencyProperty RegistrationDateUtcProperty =
            DependencyProperty.Register("RegistrationDateUtc", typeof(DateTime), typeof(AccountViewModel));

        public static readonly DependencyProperty OriginalUrlProperty =
            DependencyProperty.Register("OriginalUrl", typeof(string), typeof(AccountViewModel));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(AccountViewModel));

        public string Id
        {
            get => (string)GetValue(IdProperty);
            set => SetValue(IdProperty, value);
        }
        
        public string Username
        {
            get => (string)GetValue(UsernameProperty);
            set => SetValue(UsernameProperty, value);
        }

        public string Issuer
        {
            get => (string)GetValue(IssuerProperty);
            set => SetValue(IssuerProperty, value);
        }

        public string TotpSecret
        {
            get => (string)GetValue(TotpSecretProperty);
            set => SetValue(TotpSecretProperty, value);
        }

        public int GenerationInterval
        {
            get => (int)GetValue(GenerationIntervalProperty);
            set => SetValue(GenerationIntervalProperty, value);
        }

        public int PasswordLength
        {
            get => (int)GetValue(PasswordLengthProperty);
            set => SetValue(PasswordLengthProperty, value);
        }

        public string Algorithm
        {
            get => (string)GetValue(AlgorithmProperty);
            set => SetValue(AlgorithmProperty, value);
        }

        public DateTime? StartOfEpoch
        {
            get => (DateTime?)GetValue(StartOfEpochProperty);
            set => SetValue(StartOfEpochProperty, value);
        }

        public DateTime LastUsedDateUtc
        {
            get => (DateTime)GetValue(LastUsedDateUtcProperty);
            set => SetValue(LastUsedDateUtcProperty, value);
        }

        public DateTime LastModifiedDateUtc
        {
            get => (DateTime)GetValue(LastModifiedDateUtcProperty);
            set => SetValue(LastModifiedDateUtcProperty, value);
        }

        public DateTime RegistrationDateUtc
        {
            get => (DateTime)GetValue(RegistrationDateUtcProperty);
            set => SetValue(RegistrationDateUtcProperty, value);
        }

        public string OriginalUrl
        {
            get => (string)GetValue(OriginalUrlProperty);
            set => SetValue(OriginalUrlProperty, value);
        }


        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Unlike Copy and View, this command is not switched off in export-only mode, because Edit
        /// turns itself into an export in that mode.
        /// </summary>
        public ICommand EditCommand
        {
            get
            {
                return this.editCommand
                    ?? (this.editCommand = new RelayCommand(
                        o =>
                        {
                            this.Edit(o);
                        },
                        null));
            }
        } private ICommand editCommand;

        /// <summary>
        /// Looks the account up by the current Id and then overwrites every field, Id included,
        /// with the stored record, so edits made through the cache show up here.
        /// </summary>
        private void ReloadAccount(GlobalState owner, ExecutionOptions executionOptions, bool updateUsage)
        {
            // The updateUsage flag decides whether this lookup also counts a use. Edit passes
            // false, and code generation passes true.
            var serializableTotpAccount = Utility.GetCredentialsCache(owner, executionOptions).IncrementAccountUsage(owner, executionOptions, 
				this.Id,
				updateUsage);

            this.Id = serializableTotpAccount.Id;
            this.Username = serializableTotpAccount.Username;
            this.Issuer = serializableTotpAccount.Issuer;
            this.TotpSecret = serializableTotpAccount.TotpSecret;
            this.GenerationInterval = serializableTotpAccount.GenerationInterval;
            this.PasswordLength = serializableTotpAccount.PasswordLength;
            this.StartOfEpoch = serializableTotpAccount.StartOfEpoch;
            this.LastUsedDateUtc = serializableTotpAccount.LastUsedDateUtc;
            this.LastModifiedDateUtc = serializableTotpAccount.LastModifiedDateUtc;
            this.RegistrationDateUtc = serializableTotpAccount.RegistrationDateUtc;
            this.OriginalUrl = serializableTotpAccount.OriginalUrl;
            this.Algorithm = serializableTotpAccount.Algorithm;

            // Rebuilt because the reload may have changed Issuer or Username, and both decide
            // which icon is used.
            this.Icon = CreateIssuerIconImage(owner, executionOptions);
        }

        /// <summary>
        /// Switched off in export-only mode; GetCurrentOneTimePassword also returns null in that
        /// mode as a second guard.
        /// </summary>
        public ICommand CopyCommand
        {
            get
            {
                return this.copyCommand
                    ?? (this.copyCommand = new RelayCommand(
                        o =>
                        {
                            this.Copy(o);
                        },
                        null) { DisabledWhenExportOnly = true });
            }
        } private ICommand copyCommand;

        /// <summary>
        /// Returns null in export-only mode or when no secret is stored, and only then skips the
        /// reload; in every other case it generates a code and records a use.
        /// </summary>
        internal string GetCurrentOneTimePassword(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (EndOfLife.IsExportOnly(DateTime.UtcNow))
            {
                return null;
            }

            var key = this.TotpSecret;

            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            // The code comes from the field values before the reload, so a change stored in the
            // cache only affects the next code.
            var password = TimebasedOnetimePasswordGenerator.GetOneTimePassword(owner, executionOptions, key, this.GenerationInterval, this.PasswordLength, this.StartOfEpoch, this.Algorithm);
            // This reloads and counts a use, so viewing or copying a code refreshes the
            // fields and records the use.
            this.ReloadAccount(owner, executionOptions, true);

            return password;
        }

        /// <summary>
        /// Switched off in export-only mode, like CopyCommand.
        /// </summary>
        public ICommand ViewCommand
        {
            get
            {
                return this.viewCommand
                    ?? (this.viewCommand = new RelayCommand(
                        o =>
                        {
                            this.View(o);
                        },
                        null) { DisabledWhenExportOnly = true });
            }
        } private ICommand viewCommand;

        /// <summary>
        /// Creates a 16x16 icon for this account.
        /// If no name is set for  icon file, an identicon based on the account name will be created.
        /// </summary>
        public Bitmap? GetAccountIcon16AsBitmap(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A known prefix selects the embedded 16x16 resource, otherwise the username identicon
            // is used; a prefix with no matching resource gives null rather than an identicon.
            string? iconNamePrefix = this.IssuerIconNamePrefix;

            Bitmap? result;

            if (!string.IsNullOrEmpty(iconNamePrefix))
            {
                result = this.GetResourceIconAsBitmap(owner, executionOptions, iconNamePrefix);
            }
            else
            {
                result = GetIdenticonAsBitmap(owner, executionOptions);
            }

            return result;
        }

        /// <summary>
        /// Creates a 16x16 icon for the issuer of this account.
        /// If no name is set for  icon file, an identicon based on the account name will be created.
        /// </summary>
        public Bitmap? GetIssuerIcon16AsBitmap(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Follows the same steps and gives the same result as GetAccountIcon16AsBitmap.
            string? iconNamePrefix = this.IssuerIconNamePrefix;

            Bitmap? result;

            if (!string.IsNullOrEmpty(iconNamePrefix))
            {
                result = this.GetResourceIconAsBitmap(owner, executionOptions, iconNamePrefix);
            }
            else
            {
                result = GetIdenticonAsBitmap(owner, executionOptions);
            }

            return result;
        }

        /// <summary>
        /// Create an identicon. 
        /// For more information see https://en.wikipedia.org/wiki/Identicon.
        /// </summary>
        /// <param name="scale">Scaling factor</param>
        private Bitmap? GetIdenticonAsBitmap(GlobalState owner, ExecutionOptions executionOptions, int scale = 1)
        {
            // The image is derived from Username alone, so accounts that share a username get the
            // same identicon whatever their issuer.
            var source = this.Username;

            Bitmap? result;

            if (!string.IsNullOrEmpty(source))
            {
                // The size and the block grid both scale: scale 1 gives a 16x16 image of 1x1
                // blocks, and scale 4, used by CreateIssuerIconImage, gives 64x64 with 4x4 blocks.
                result = new IdenticonGenerator()
                    .WithSize(16 * scale, 16 * scale)
                    .WithBlocks(scale, scale)
                    .WithBackgroundColor(System.Drawing.Color.Black)
                    .WithBlockGenerators(IdenticonGenerator.DefaultBlockGeneratorsConfig)
                    .Create(source);
            }
            else
            {
                // An empty or null username gives no identicon at all.
                result = null;
            }

            return result;
        }

        private Bitmap? GetResourceIconAsBitmap(GlobalState owner, ExecutionOptions executionOptions, string iconNamePrefix)
        {
            Bitmap? result;
            
            if (!string.IsNullOrEmpty(iconNamePrefix))
            {
                // For a prefix "abc" the resource is
                // "Draritix.Authenticator.Resources.abc-16x16.png", looked up in the entry
                // assembly, not this one.
                var resourceName = $"Draritix.Authenticator.Resources.{iconNamePrefix}-16x16.png";
                
                // Resources are read from the entry assembly; if that is null, the
                // null-conditional leaves stream null and the warning branch below runs.
                var stream = Assembly.GetEntryAssembly()?.GetManifestResourceStream(resourceName);

                if (stream != null)
                {
                    result = new Bitmap(stream);
                }
                else
                {
                    // A missing resource is logged as a warning and treated as "no icon", not as
                    // an error.
                    DraritixTrace.WriteLine(owner, executionOptions, $"There is no icon for '{resourceName}'.",
                        "itgenavl005", loggingLevel: LoggingLevel.Warning);

                    result = null;
                }
            }
            else
            {
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Create a 64x64 icon from either the resource or an identicon.
        /// </summary>
        private ImageSource CreateIssuerIconImage(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The large icon uses a pack-relative resource path, "/Resources/{prefix}-64x64.png",
            // unlike the manifest resource name used by the 16x16 lookup.
            var iconNamePrefix = this.IssuerIconNamePrefix;
            
            ImageSource? result;

            if (!string.IsNullOrEmpty(iconNamePrefix))
            {
                result = Utility.CreateWpfImageSourceFromResourceUri(owner, executionOptions, $"/Resources/{iconNamePrefix}-64x64.png");
            }
            else
            {
                // Scale 4 gives a 64x64 identicon, which matches the resource icon size.
                result = Utility.ConvertBitmapToBitmapImage(
                    GetIdenticonAsBitmap(owner, executionOptions, 4));
            }

            return result;
        }
        
        /// <summary>
        /// The window helper is a proxy built over the parent, so this account's messages and
        /// minimize calls go through the parent.
        /// </summary>
        public static AccountViewModel FromSerializableAccount(GlobalState owner, ExecutionOptions executionOptions, AuthenticatorViewModel parent, SerializableTotpAccount account, IApplicationIntegration app)
        {
            return new AccountViewModel(
                owner,
                executionOptions,
                parent,
                app,
                new WindowHelperProxy(parent),
                account.Id,
                account.Username,
                account.Issuer,
                account.TotpSecret,
                account.GenerationInterval,
                account.PasswordLength,
                account.StartOfEpoch,
                account.Algorithm,
                account.LastUsedDateUtc,
                account.LastModifiedDateUtc,
                account.RegistrationDateUtc,
                originalUrl: account.OriginalUrl
                );
        }

        /// <summary>
        /// Copies every stored field back out; only Icon is left behind, since it is derived from
        /// Issuer and Username.
        /// </summary>
        public SerializableTotpAccount ToSerializableAccount()
        {
            return new SerializableTotpAccount(
                this.Id,
                this.Username,
                this.Issuer,
                this.TotpSecret,
                this.GenerationInterval,
                this.PasswordLength,
                this.StartOfEpoch,
                this.Algorithm,
                this.LastUsedDateUtc,
                this.LastModifiedDateUtc,
                this.RegistrationDateUtc,
                this.OriginalUrl
                );
        }

        /// <summary>
        /// In export-only mode the account is exported and the method returns at once, so nothing
        /// is edited and nothing is saved.
        /// </summary>
        private void Edit(object obj)
        {
            if (EndOfLife.IsExportOnly(DateTime.UtcNow))
            {
                this._application.ExportAccount(this._owner, this._executionOptions, this.ToSerializableAccount());
                return;
            }
            
            var serializableTotpAccount = this.ToSerializableAccount();

            // The dialog returns the edited account and the chosen action; a null action means the
            // dialog was closed without a choice, and nothing changes.
            var (editedSerializableTotpAccount, action) =
                this._application.EditAccount(this._owner, this._executionOptions, serializableTotpAccount);

            if (action.HasValue)
            {
                switch (action)
                {
                    case AccountEditAction.Edit:
                        // An Edit action without an edited account does nothing, and the parent is
                        // not saved.
                        if (editedSerializableTotpAccount != null)
                        {
                            Utility.GetCredentialsCache(this._owner, this._executionOptions).EditTotpAccount(
                                this._owner, this._executionOptions,
                                editedSerializableTotpAccount);

                            // The cache is written first, then the reload pulls
                            // back the stored values, and only then is the parent saved.
                            this.ReloadAccount(this._owner, this._executionOptions, false);

                            this._parent.Save(this._owner, this._executionOptions);
                        }

                        break;
                    // Removed from the parent's list first, so the view drops it even when there
                    // is no cache record to delete.
                    case AccountEditAction.Delete:
                        this._parent.Accounts.Remove(this);

                        // Only an account with an Id is deleted from the cache; the record passed
                        // is the copy taken before the dialog, so the delete targets the stored
                        // values and not the edited ones.
                        if (!string.IsNullOrEmpty(serializableTotpAccount.Id))
                        {
                            Utility.GetCredentialsCache(this._owner, this._executionOptions)
                                .DeleteTotpAccount(
                                    this._owner, this._executionOptions,
                                    serializableTotpAccount);
                        }

                        // Saved after both the list removal and the cache delete, so the saved
                        // state reflects both.
                        this._parent.Save(this._owner, this._executionOptions);
                        break;
                }
            }
        }

        /// <summary>
        /// Takes whatever GetCurrentOneTimePassword returns, which records a use, puts it on the
        /// clipboard, then shows a short note and minimizes the window through the helper.
        /// </summary>
        private void Copy(object obj)
        {
            var correctTotp = this.GetCurrentOneTimePassword(this._owner, this._executionOptions);
            Utility.SetClipboardText(this._owner, this._executionOptions, "itgenauc003", correctTotp);
            this.WindowHelper.ShowNonObtrusiveMessage("Copied!");
            this.WindowHelper.Minimize();
        }

        /// <summary>
        /// Shows the current code in groups and then saves the parent, which also stores the usage
        /// recorded during generation.
        /// </summary>
        private void View(object obj)
        {
            var correctTotp = this.GetCurrentOneTimePassword(this._owner, this._executionOptions);

            if (!string.IsNullOrEmpty(correctTotp))
            {
                // A 6-digit code such as "123456" is shown as "123 456".
                if (correctTotp.Length == 6)
                {
                    correctTotp = $"{correctTotp.Substring(0, 3)} {correctTotp.Substring(3, 3)}";
                }
                else if (correctTotp.Length == 8)
                {
                    // An 8-digit code such as "12345678" is shown as "123 45  678", with two
                    // spaces before the last group; codes of any other length are shown unchanged.
                    correctTotp = $"{correctTotp.Substring(0, 3)} {correctTotp.Substring(3, 2)}  {correctTotp.Substring(5)}";
                }
            }

            // A null code, from export-only mode or a missing secret, shows no message, and
            // WindowHelper is never read on that path.
            if (!string.IsNullOrEmpty(correctTotp))
            {
                this.WindowHelper.ShowNonObtrusiveMessage(correctTotp);
            }

            // Runs even when no code was shown.
            this._parent.Save(this._owner, this._executionOptions);
        }
    }
}
