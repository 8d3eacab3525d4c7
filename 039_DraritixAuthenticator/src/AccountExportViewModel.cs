using Fluent;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Win32;
using QRCoder;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace Draritix.Authenticator
{
    public class AccountExportViewModel : DependencyObject
    {
        IApplicationIntegration _application;
        private GlobalState _owner;
        private ExecutionOptions _executionOptions;


        public AccountExportViewModel(GlobalState owner, ExecutionOptions executionOptions, IApplicationIntegration app, IWindowHelper windowHelper, string id, string username,
            string issuer, string totpSecret, int generationInterval, int passwordLength, DateTime? startOfEpoch, DateTime lastUsedDateUtc, DateTime lastModifiedDateUtc,
            BitmapSource qrCode, string url)
        {

            this._owner = owner;
            this._executionOptions = executionOptions;

            this._application = app;
            this.WindowHelper = windowHelper;

            this.Id = id;
            this.TotpSecret = totpSecret;
            this.Username = username;
            this.Issuer = issuer;
            this.GenerationInterval = generationInterval;
            this.PasswordLength = passwordLength;
            this.LastUsedDateUtc = lastUsedDateUtc;
            this.LastModifiedDateUtc = lastModifiedDateUtc;
            this.StartOfEpoch = startOfEpoch;
            this.QrCode = qrCode;
            this.Url = url;
        }

        public ImageSource Icon => this._application.ApplicationIcon;

        public string WindowTitle => $"{(global::WindowInterop.ApplicationIntegration.GetTranslation(_owner, _executionOptions, "fenladex_auth_export"))} {this.Username} @ {this.Issuer}" + " - " + this._application.ApplicationName;

        public IWindowHelper WindowHelper { get; set; }

        public static readonly DependencyProperty IdProperty =
            DependencyProperty.Register("Id", typeof(string), typeof(AccountExportViewModel));

        public static readonly DependencyProperty UsernameProperty =
            DependencyProperty.Register("Username", typeof(string), typeof(AccountExportViewModel));

        public static readonly DependencyProperty IssuerProperty =
            DependencyProperty.Register("Issuer", typeof(string), typeof(AccountExportViewModel));

        public static readonly DependencyProperty TotpSecretProperty =
            DependencyProperty.Register("TotpSecret", typeof(string), typeof(AccountExportViewModel));

        public static readonly DependencyProperty GenerationIntervalProperty =
            DependencyProperty.Register("GenerationInterval", typeof(int), typeof(AccountExportViewModel));

        public static readonly DependencyProperty PasswordLengthProperty =
            DependencyProperty.Register("PasswordLength", typeof(int), typeof(AccountExportViewModel));

        public static readonly DependencyProperty StartOfEpochProperty =
            DependencyProperty.Register("StartOfEpoch", typeof(DateTime?), typeof(AccountExportViewModel));

        public static readonly DependencyProperty LastUsedDateUtcProperty =
            DependencyProperty.Register("LastUsedDateUtc", typeof(DateTime), typeof(AccountExportViewModel));

        public static readonly DependencyProperty LastModifiedDateUtcProperty =
            DependencyProperty.Register("LastModifiedDateUtc", typeof(DateTime), typeof(AccountExportViewModel));

        public static readonly DependencyProperty QrCodeProperty =
            DependencyProperty.Register("QrCode", typeof(BitmapSource), typeof(AccountExportViewModel));

        public static readonly DependencyProperty UrlProperty =
            DependencyProperty.Register("Url", typeof(string), typeof(AccountExportViewModel));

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

        public BitmapSource QrCode
        {
            get => (BitmapSource)GetValue(QrCodeProperty);
            set => SetValue(QrCodeProperty, value);
        }

        public string Url
        {
            get => (string)GetValue(UrlProperty);
            set => SetValue(UrlProperty, value);
        }

        public ICommand SaveCommand
        {
            get
            {
                return this.saveCommand
                       ?? (this.saveCommand = new RelayCommand(
                            o => { this.Save(o); },
                            null));
            }
        } public ICommand saveCommand;

        public ICommand CopyUrlCommand
        {
            get
            {
                return this.copyUrlCommand
                       ?? (this.copyUrlCommand = new RelayCommand(
                            o => { this.CopyUrl(o); },
                            null));
            }
        } public ICommand copyUrlCommand;

        public ICommand CopyTotpSecretCommand
        {
            get
            {
                return this.copyTotpSecretCommand
                       ?? (this.copyTotpSecretCommand = new RelayCommand(
                            o => { this.CopyTotpSecret(o); },
                            null));
            }
        } public ICommand copyTotpSecretCommand;

        internal void OpenUrlInBrowser()
        {
            Process.Start(new ProcessStartInfo(Url) { UseShellExecute = true });
        }
        
        public static AccountExportViewModel FromSerializableAccount(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account, IApplicationIntegration app, IWindowHelperReceiver windowHelper = null)
        {
            var urlEncodedUsername = HttpHelper.UrlEncode(owner, executionOptions, account.Username, false);
            var urlEncodedSecret   = HttpHelper.UrlEncode(owner, executionOptions, account.TotpSecret, false);
            var urlEncodedIssuer   = HttpHelper.UrlEncode(owner, executionOptions, account.Issuer, false);

            var uri = $"otpauth://totp/Draritix%3a{urlEncodedUsername}?secret={urlEncodedSecret}&issuer={urlEncodedIssuer}";

            var qrCode = Utility.ConvertBitmapToBitmapImage(
                new QRCoder.QRCode(
                    new QRCoder.QRCodeGenerator().
                        CreateQrCode(uri, QRCodeGenerator.ECCLevel.Default)).GetGraphic(20));

            return new AccountExportViewModel(
                owner,
                executionOptions,
                app,
                new WindowHelperProxy(windowHelper), 
                account.Id,
                account.Username,
                account.Issuer, 
                account.TotpSecret, 
                account.GenerationInterval, 
                account.PasswordLength,
                account.StartOfEpoch,
                account.LastUsedDateUtc,
                account.LastModifiedDateUtc,
                qrCode, uri);
        }

        private void Save(object obj)
        {
            var fileName      = $"{this.Username}-{this.Issuer}.png";

            var sfd = new SaveFileDialog() { FileName = fileName, DefaultExt = "png", Filter = "Portable Network Graphic (*.png)|*.png" };
            {
                if (sfd.ShowDialog() == true)
                {
                    var path = sfd.FileName;

                    Exception? exception = null;

                    long? sizeOfTargetFile = null;

                    try
                    {
                        using (var fileStream = new FileStream(path, FileMode.Create))
                        {
                            var bitmapEncoder = new PngBitmapEncoder();
                            bitmapEncoder.Frames.Add(BitmapFrame.Create(this.QrCode));

                            bitmapEncoder.Save(fileStream);

                            sizeOfTargetFile = fileStream.Position;
                        }
                    }
                    catch (Exception ex)
                    {
                        exception = ex;
                        throw;
                    }
                    finally
                    {
                        ManagedFilesUtility.RegisterFileAction(
                            _owner,
                            _executionOptions,
                            ManagedFileStoreAction.Write,
                            ManagedFileTypes.Exports,
                            "itgenaev002",
                            path,
                            sizeOfTargetFile,
                            null,
                            false,
                            exception,
                            null);
                    }
                }
            }
        }

        private void CopyUrl(object obj)
        {
            Utility.SetClipboardText(this._owner, this._executionOptions, "itgenauc001", this.Url);
        }

        private void CopyTotpSecret(object obj)
        {
            Utility.SetClipboardText(this._owner, this._executionOptions, "itgenauc002", this.TotpSecret);
        }
    }
}
