/*
 * Hosts the authenticator's main window and a system-tray icon whose context menu lists the
 * accounts, so a one-time password can be copied without opening the window. The constructor
 * builds the window and hooks placement handling. It prepares a three-second timer for the
 * in-window message banner, then creates the tray icon and its menu from the view model's
 * accounts. Minimizing or closing hides the window to the tray when the model's MinimizeToTray is
 * true or the model is missing. Only the tray's Exit item sets _forceClose, so that closing saves
 * the model and disposes the tray icon. Files dropped on the account list are handed one by one to
 * the model to create accounts from QR images.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Windows.Threading;
using WindowInterop;
using Forms = System.Windows.Forms;

namespace Draritix.Authenticator
{
    public partial class AuthenticatorWindow : RibbonWindowBase<AuthenticatorViewModel>
    {
        /// <summary>
        /// Hides the message banner three seconds after ShowNonObtrusiveMessage starts it; the Tick
        /// handler disables it again, so it fires once per message.
        /// </summary>
        private DispatcherTimer _copiedNotifyTimer;
        /// <summary>
        /// Created by InitNotifyIcon from the constructor and disposed when the window really
        /// closes; later users still check it for null.
        /// </summary>
        private Forms.NotifyIcon? NotifyIcon;
        private const string AppTitle = "Draritix Authenticator";
        /// <summary>
        /// Set only by the tray Exit item; OnClosing reads it to tell a real exit from a close that
        /// should just hide the window to the tray.
        /// </summary>
        private bool _forceClose;

        public AuthenticatorWindow(GlobalState owner, ExecutionOptions executionOptions, AuthenticatorViewModel model)
            : base(owner, executionOptions, model)
        {
            InitializeComponent();

            WindowPlacementHelper.Hook(owner, executionOptions, this, model.Application);

            _copiedNotifyTimer = new DispatcherTimer();
            _copiedNotifyTimer.Tick += NonObtrusiveNotifyTimer_Tick;
            _copiedNotifyTimer.Interval = new TimeSpan(0, 0, 3);

            // The menu is filled from Model.Accounts as they are at this moment, and nothing in
            // this class rebuilds it later.
            InitNotifyIcon(owner, executionOptions);
        }

        private void InitNotifyIcon(GlobalState context, ExecutionOptions executionOptions)
        {
            // The tray icon reuses the icon associated with the running assembly's file and is
            // visible at once, so the tray entry exists even while the window is open.
            NotifyIcon = new Forms.NotifyIcon()
            {
                Icon = System.Drawing.Icon.ExtractAssociatedIcon(Assembly.GetExecutingAssembly().Location),
                Visible = true
            };

            // Double-click toggles between the window and the tray; see NotifyIcon_DoubleClick.
            NotifyIcon.DoubleClick += NotifyIcon_DoubleClick;

            CreateContextMenu(context, executionOptions);
        }

        private void CreateContextMenu(GlobalState context, ExecutionOptions executionOptions)
        {
            if (NotifyIcon == null)
            {
                return;
            }

            NotifyIcon.ContextMenuStrip = new Forms.ContextMenuStrip();

            // With no accounts the menu gets only the Exit item.
            if (Model?.Accounts.Any() ?? false)
            {
                AccountViewModel[]? availableAccounts = Model?.Accounts.ToArray();

                // Accounts are grouped by Issuer, with a null or empty issuer grouped as
                // "Unspecified". Each group's LastUsed is the newest LastUsedDateUtc among its
                // accounts, and within a group the accounts are ordered newest first.
                if (availableAccounts != null)
                {
                    // Two-level menu stating with latest used authentications on top.
                    Dictionary<AccountGroup, AccountViewModel[]> groupedAccounts
                        = availableAccounts
                          .GroupBy(a => !string.IsNullOrEmpty(a.Issuer) ? a.Issuer : "Unspecified")
                          .ToDictionarySafe(context, executionOptions,
                              a => new AccountGroup
                              {
                                  Name = a.Key,
                                  LastUsed = a.Select(e => e.LastUsedDateUtc).OrderByDescending(f => f).FirstOrDefault()
                              },
                              a => a.OrderByDescending(e => e.LastUsedDateUtc).ToArray());

                    // Issuer sub-menus are used whenever the group count is not exactly one.
                    // Example: accounts from issuers A and B give two issuer items, each with a
                    // drop-down, while accounts all from A give a flat list.
                    bool isLevelTwo = groupedAccounts.Count != 1;
                    var sortedList = groupedAccounts.ToList();
                    // Compares b to a, so groups sort by newest use descending. Example: A last
                    // used at 10:00 and B at 09:00 puts A on top.
                    sortedList.Sort((a, b) => Comparer<DateTime>.Default.Compare(b.Key.LastUsed, a.Key.LastUsed));

                    foreach (KeyValuePair<AccountGroup, AccountViewModel[]> group in sortedList)
                    {
                        string? issuer = group.Key.Name;

                        List<Forms.ToolStripItem> childToolStripItems =
                            new List<Forms.ToolStripItem>(group.Value.Length);

                        foreach (AccountViewModel account in group.Value)
                        {
                            Forms.ToolStripMenuItem accountTsmi =
                                new Forms.ToolStripMenuItem(account.Username, null, CopyCodeToClipboard);

                            // The account is kept in Tag so CopyCodeToClipboard can tell which
                            // account was clicked.
                            accountTsmi.Tag = account;
                            accountTsmi.Image = account.GetAccountIcon16AsBitmap(context, executionOptions);

                            childToolStripItems.Add(accountTsmi);
                        }

                        Forms.ToolStripItem[] tsmi = childToolStripItems.ToArray();

                        if (isLevelTwo)
                        {
                            _ = new Forms.ToolStripItemCollection(NotifyIcon.ContextMenuStrip, tsmi);
                            Forms.ToolStripMenuItem issuerTsmi = new Forms.ToolStripMenuItem(issuer);
                            issuerTsmi.DropDownItems.AddRange(tsmi);
                            // The issuer image comes from the group's first account, which is the
                            // most recently used one because group.Value is ordered newest first.
                            issuerTsmi.Image = group.Value.First().GetIssuerIcon16AsBitmap(context, executionOptions);

                            NotifyIcon.ContextMenuStrip.Items.Add(issuerTsmi);
                        }
                        else
                        {
                            // Single level menu (items are directly added to context menu, no child menus added).
                            NotifyIcon.ContextMenuStrip.Items.AddRange(tsmi);
                        }
                    }
                }
            }

            // Add separator and exit option
            if (Model?.Accounts.Any() ?? false)
            {
                // The separator appears only when account items precede the Exit item.
                NotifyIcon.ContextMenuStrip.Items.Add("-");
            }

            NotifyIcon.ContextMenuStrip.Items.Add("Exit",
                Authenticator.Properties.Resources.ExitIcon, ExitMenuItem_Click);
        }

        /// <summary>
        /// Handles clicks on account items; a sender without an AccountViewModel in Tag is ignored.
        /// In export-only mode for the current UTC time, the account's edit command runs instead of
        /// producing a code. Otherwise the current one-time password goes to the clipboard and a
        /// balloon tip names the user and issuer.
        /// </summary>
        private void CopyCodeToClipboard(object? sender, EventArgs e)
        {
            if (sender is Forms.ToolStripMenuItem tmsi
                && tmsi.Tag is AccountViewModel account)
            {
                if (EndOfLife.IsExportOnly(DateTime.UtcNow))
                {
                    account.EditCommand.Execute(null);
                }
                else
                {
                    var code = account.GetCurrentOneTimePassword(owner, executionOptions);

                    Utility.SetClipboardText(owner, executionOptions, "itgenauc004", code);

                    var tipIcon = Forms.ToolTipIcon.None;

                    // An empty username suppresses only the balloon; the code has already been
                    // copied.
                    if (!string.IsNullOrEmpty(account.Username))
                    {
                        NotifyIcon?.ShowBalloonTip(0, account.Username,
                            string.Format("Code of issuer '{0}' is on clipboard.", account.Issuer), tipIcon);
                    }
                }
            }
        }

        private void ExitMenuItem_Click(object? sender, EventArgs e)
        {
            // Must be set before Close so OnClosing saves and disposes instead of hiding the
            // window to the tray.
            _forceClose = true;
            Close(true);
        }

        /// <summary>
        /// Brings the current process's main window to the foreground and restores it with
        /// ShowRestore; a zero handle means nothing is done.
        /// </summary>
        private void FocusToExistingInstance()
        {
            var otherInstanceHandle = Process.GetCurrentProcess().MainWindowHandle;
            if (otherInstanceHandle != IntPtr.Zero)
            {
                WindowNativeMethods.SetForegroundWindow(otherInstanceHandle);
                WindowNativeMethods.ShowWindow(otherInstanceHandle, WindowNativeMethods.ShowRestore);
            }
        }

        private void RestoreFromMinimizedToTray()
        {
            // The state is set to Normal before Show so the window does not reappear minimized.
            WindowState = WindowState.Normal;
            this.Show();
            FocusToExistingInstance();
        }

        /// <summary>
        /// Hide removes the window from view, and the Minimized state it leaves is what
        /// NotifyIcon_DoubleClick checks to decide whether to restore.
        /// </summary>
        private void OnMinimize()
        {
            Hide();
            WindowState = WindowState.Minimized;
        }

        protected override void OnLoaded(RoutedEventArgs e)
        {
            base.OnLoaded(e);

            if (Model != null)
            {
                // The model processes its pending auth link only once the window has loaded.
                Model.ProcessPendingAuthLink();
            }
        }

        protected override void OnStateChanged(EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                // A missing model counts as MinimizeToTray true, as in OnClosing and
                // NotifyIcon_DoubleClick.
                if (Model?.MinimizeToTray ?? true)
                {
                    OnMinimize();
                }
            }

            base.OnStateChanged(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Any close not started by Exit is cancelled and turned into hiding when
            // MinimizeToTray holds; otherwise the model is saved and the tray icon removed. Exit
            // always saves and disposes.
            if (!_forceClose)
            {
                if (Model?.MinimizeToTray ?? true)
                {
                    e.Cancel = true;
                    OnMinimize();
                }
                else
                {
                    Model.Save(owner, executionOptions);
                    NotifyIcon?.Dispose();
                }
            }
            else
            {
                Model?.Save(owner, executionOptions);
                NotifyIcon?.Dispose();
            }

            base.OnClosing(e);
        }

        private void NonObtrusiveNotifyTimer_Tick(object? sender, EventArgs e)
        {
            // Disabling the timer makes the banner hide once per ShowNonObtrusiveMessage call.
            MessageBorder.Visibility = Visibility.Hidden;
            _copiedNotifyTimer.IsEnabled = false;
        }

        public override void ShowNonObtrusiveMessage(string message)
        {
            MessageBorder.Visibility = Visibility.Visible;
            MessageLabel.Content = message;
            _copiedNotifyTimer.Start();
        }

        /// <summary>
        /// Accepts only file drops; any other data gets DragDropEffects.None.
        /// </summary>
        private void AccountsListView_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void AccountsListView_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // FileDrop data is an array of file paths, and each path is passed to the model to
                // build an account from the QR image in that file.
                var files = (string[])e.Data.GetData(DataFormats.FileDrop)!;

                DraritixTrace.WriteLine(owner, executionOptions, $"Add {files.Length:N0} dropped files as accounts."
                    , "itgenaww001"
                    , null
                    , null
                    , null
                    , files.Length
                    , LoggingLevel.Debug
                    );

                foreach (var fileName in files)
                {
                    Model?.NewAccountFromQrImage(owner, executionOptions, fileName);
                }
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            if (e.Uri != null)
            {
                // UseShellExecute lets the shell open the URI with its default handler, such as
                // the browser; on .NET Core it defaults to false.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            }
        }

        /// <summary>
        /// Double-click hides a normal window to the tray when MinimizeToTray allows it and
        /// restores a minimized one; a maximized window is left as it is.
        /// </summary>
        private void NotifyIcon_DoubleClick(object? sender, EventArgs e)
        {
            if (WindowState == WindowState.Normal)
            {
                if (Model?.MinimizeToTray ?? true)
                {
                    OnMinimize();
                }
            }
            else if (WindowState == WindowState.Minimized)
            {
                RestoreFromMinimizedToTray();
            }
        }
        /// <summary>
        /// Dictionary key for tray menu groups. It has no equality overrides, so every instance is
        /// a distinct key even when names match.
        /// </summary>
        private sealed class AccountGroup
        {
            public string? Name;
            public DateTime LastUsed;
        }

    }
}

namespace WindowInterop
{
    /// <summary>
    /// P/Invoke declarations for user32 window functions. The structs keep the field order of
    /// Win32's WINDOWPLACEMENT, POINT and RECT, since C# structs default to sequential layout.
    /// </summary>
    internal static class WindowNativeMethods
    {
        [DllImport("User32.dll", SetLastError = false)]
        internal static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        internal static extern bool GetWindowPlacement(IntPtr hWnd, ref WindowPlacement placement);

        [DllImport("user32.dll")]
        internal static extern bool SetWindowPlacement(IntPtr hWnd, ref WindowPlacement placement);

        /// <summary>
        /// Win32 ShowWindow command values; only ShowRestore is used in this file.
        /// </summary>
        internal const int ShowMaximized = 3;
        internal const int ShowRestore = 9;
        internal const int ShowNormal = 1;
        internal static readonly IntPtr NullHandle = IntPtr.Zero;

        internal struct NativePoint
        {
            internal int X;
            internal int Y;
        }

        internal struct WindowPlacement
        {
            /// <summary>
            /// Win32 expects this to hold the struct's size before GetWindowPlacement or
            /// SetWindowPlacement is called.
            /// </summary>
            internal int Length;
            internal int Flags;
            internal int ShowCmd;
            internal NativePoint MinPosition;
            internal NativePoint MaxPosition;
            internal NativeRect NormalPosition;
        }

        internal struct NativeRect
        {
            internal int Left;
            internal int Top;
            internal int Right;
            internal int Bottom;
        }
    }
}
