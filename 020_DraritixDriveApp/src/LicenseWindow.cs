/*
 * Shows a dialog that takes the user from having no usable license, through getting or entering a
 * key, to accepting the license agreement. Everything on screen comes from one DriveLicenseState
 * snapshot, and UpdateButtons redraws the whole pane from it. Key actions go through RunAsync,
 * which runs the model call on a worker thread, replaces the snapshot by calling Collect again,
 * and then redraws. The busy flag stops actions from overlapping, and the udpating flag mutes the
 * language handler while code refills the list. Escape, Close and Decline return true only for a
 * valid, accepted license; Agree closes with true once acceptance is recorded and any drive reload
 * does not report false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Automation;
using Avalonia.Input;
using Avalonia.Input.Platform;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;

using Draritix.Basics;
using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

/// <summary>
/// Shows the license state and lets the user obtain or enter a license key and accept the
/// license agreement.
/// </summary>
public partial class LicenseWindow : Window
{
    /// <summary>
    /// Null when the parameterless constructor is used; every model call below is guarded by a null
    /// check or ?. and is then skipped.
    /// </summary>
    private readonly DriveLicenseModel license;
    private readonly DriveConfigurationModel drive;
    /// <summary>
    /// The snapshot that UpdateButtons renders; RunAsync replaces it after each key action, so code
    /// must not hold on to an older instance.
    /// </summary>
    private DriveLicenseState state = new DriveLicenseState();
    /// <summary>
    /// Set while RunAsync works; it disables the tiles, the key box and the Use key button, and
    /// RunAsync returns at once while it is set.
    /// </summary>
    private bool busy;
    /// <summary>
    /// Set while BuildAgreement assigns the language list and selection, so Language_Changed
    /// ignores the selection events this raises; it also hides UnattendedText and disables input.
    /// </summary>
    private bool udpating;

    public LicenseWindow()
    {
        InitializeComponent();
    }

    public LicenseWindow(DriveLicenseModel license, DriveConfigurationModel drive, DriveLicenseState state = null, string reason = null)
        : this()
    {
        this.license = license;
        this.drive = drive;
        // A snapshot passed in is used as it is, so the caller can collect it off the UI thread;
        // otherwise the model collects it here, and with no model only the reason is shown.
        this.state = state ?? license?.Collect(reason) ?? new DriveLicenseState {StatusText = reason};

        // Re-evaluates the Use key button on every edit, so a blank key box keeps it disabled.
        KeyBox.GetObservable(TextBox.TextProperty).Subscribe(new Avalonia.Reactive.AnonymousObserver<string>(KeyBox_TextChanged));
        KeyDown += (sender, e) =>
        {
            // A key that a child control has already handled is left alone; otherwise Escape
            // closes with the same result as the Close button.
            if (e.Key == Key.Escape && !e.Handled)
            {
                e.Handled = true;
                CloseWithResult();
            }
        };
        UpdateButtons();
    }

    /// <summary>
    /// Shows the license window as a dialog. Returns true when a valid license has been accepted.
    /// </summary>
    public static async Task<bool> ShowAsync(Window owner, DriveConfigurationModel drive, string reason)
    {
        // Collect runs on a worker thread so the owner window stays responsive. The result is
        // handed to the constructor, which then does not collect again.
        var state = await Task.Run(() => new DriveLicenseModel(null, null).Collect(reason));

        var window = new LicenseWindow(new DriveLicenseModel(null, null), drive, state, reason)
        {
            Icon = owner.Icon,
        };

        var accepted = await window.ShowDialog<bool>(owner);

        return accepted;
    }

    internal DriveLicenseState State
    {
        get
        {
            return state;
        }
    }

    private void CloseWithResult()
    {
        // Both conditions are needed: a valid but unaccepted license, or an accepted state with no
        // valid license, yields false.
        Close(state.IsValidLicenseLoaded && state.IsAccepted);
    }

    private static string Tr(string key)
    {
        // Looks up the localized string for a key in the current text set.
        return DriveTexts.Current.Get(key);
    }

    private void UpdateButtons()
    {
        var s = state;

        // The prompt for a key appears only when the state box is Invalid and no valid license is
        // loaded.
        var getStep = s.Box == DriveLicenseBox.Invalid && !s.IsValidLicenseLoaded;

        StatusTitleText.Text = getStep ? Tr("fenladex_drv_license_needs_key") : null;
        StatusTitleText.IsVisible = !string.IsNullOrEmpty(StatusTitleText.Text);

        // A status from the state takes priority; the default prompt fills in only when the key
        // prompt title is showing.
        StatusText.Text = s.StatusText ?? (StatusTitleText.IsVisible ? Tr("fenladex_drv_license_choose") : null);
        StatusText.IsVisible = !string.IsNullOrEmpty(StatusText.Text);

        // Valid maps to GoodBrush with IconDone, Inactive to PausedBrush with IconWarning, and
        // anything else to AttentionBrush with IconWarning.
        var boxColour = s.Box == DriveLicenseBox.Valid ? "GoodBrush" : s.Box == DriveLicenseBox.Inactive ? "PausedBrush" : "AttentionBrush";
        var boxIcon = s.Box == DriveLicenseBox.Valid ? "IconDone" : "IconWarning";

        StatusBox.BorderBrush = (IBrush) this.FindResource(boxColour);
        StatusIcon.Text = (string) this.FindResource(boxIcon);
        StatusIcon.Foreground = (IBrush) this.FindResource(boxColour);

        LicensedToText.Text = s.LicensedTo;
        LicensedToText.IsVisible = !string.IsNullOrEmpty(s.LicensedTo);

        PublicDataButton.IsVisible = s.ShowPublicData;
        FreeButton.IsVisible = s.ShowFree;
        TrialButton.IsVisible = s.ShowTrial;

        Button[] tiles = [PublicDataButton, FreeButton, TrialButton, PasteButton];

        foreach (var tile in tiles)
        {
            // Once a license is loaded, the key source tiles stay visible but are greyed.
            tile.Classes.Set("grey", s.IsValidLicenseLoaded);
            tile.IsEnabled = !busy && !udpating;
        }

        KeyBox.IsEnabled = !udpating && !busy;

        RefreshKeyButtons();

        UnattendedText.IsVisible = !udpating;
        // The key entry card and the agreement tabs swap: exactly one of them is visible,
        // depending on whether a valid license is loaded.
        KeyCard.IsVisible = !s.IsValidLicenseLoaded;
        Tabs.IsVisible = s.IsValidLicenseLoaded;

        if (s.IsValidLicenseLoaded)
        {
            BuildAgreement(s);
            BuildComponents(s);
        }

        // Pending means a valid license is waiting for acceptance. Close is then hidden, so the
        // user must choose Agree or Decline, and both of those show only when CanAgree is true.
        var pending = s.IsValidLicenseLoaded && !s.IsAccepted;

        AgreeButton.IsVisible = pending && s.CanAgree;
        DeclineButton.IsVisible = pending && s.CanAgree;
        CopyButton.IsVisible = s.IsValidLicenseLoaded;
        CloseButton.IsVisible = !pending;
        CloseButton.Classes.Set("accent", s.IsValidLicenseLoaded && s.IsAccepted);
    }

    private void BuildAgreement(DriveLicenseState s)
    {
        AgreementTitleText.Text = s.AgreementTitle;
        AgreementBox.Text = s.AgreementText;

        // Screen readers announce the agreement text by its title.
        AutomationProperties.SetName(AgreementBox, s.AgreementTitle ?? string.Empty);

        udpating = true;
        LanguageBox.ItemsSource = s.Languages;
        LanguageBox.SelectedItem = s.Languages.FirstOrDefault(f => f.Language == s.SelectedLanguage);
        udpating = false;

        CannotAgreeText.Text = s.CannotAgreeText;
        CannotAgreeText.IsVisible = !s.CanAgree && !s.IsAccepted;

        AcceptedText.Text = s.AcceptedText;
        AcceptedText.IsVisible = s.IsAccepted && !string.IsNullOrEmpty(s.AcceptedText);
    }

    private void BuildComponents(DriveLicenseState s)
    {
        // Cleared first because UpdateButtons runs after every action; without this each refresh
        // would append a duplicate set of sections.
        ComponentsPanel.Children.Clear();

        ComponentsPanel.Children.Add(Section(Tr("fenladex_drv_license_legal_parties"), "LicensePartiesSection", false, PartiesTable(s)));
        ComponentsPanel.Children.Add(Section(Tr("fenladex_drv_license_restrictions"), "LicenseRestrictionsSection", false, RestrictionsTable(s)));
        ComponentsPanel.Children.Add(Section(Tr("fenladex_drv_license_included"), "LicenseIncludedSection", true, GroupBlocks(s.Included)));
        ComponentsPanel.Children.Add(Section(Tr("fenladex_drv_license_excluded"), "LicenseExcludedSection", false, GroupBlocks(s.Excluded)));

        var copyButton = new Button
        {
            Content = Tr("fenladex_drv_license_copy_details"),
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 6, 0, 0),
        };
        AutomationProperties.SetAutomationId(copyButton, "LicenseCopyDetailsButton");
        // The handler captures this snapshot, so it copies the details as they were when the panel
        // was built.
        copyButton.Click += async (sender, e) => await CopyAsync(s.DetailsText);

        ComponentsPanel.Children.Add(copyButton);
    }

    private Expander Section(string header, string automationId, bool expanded, Control content)
    {
        var expander = new Expander
        {
            Header = header,
            Content = content,
            IsExpanded = expanded,
            HorizontalAlignment = HorizontalAlignment.Stretch,
        };

        AutomationProperties.SetName(expander, header);
        AutomationProperties.SetAutomationId(expander, automationId);

        return expander;
    }

    /// <summary>
    /// Row 0 holds the column headers and each party gets the next row; for example, two parties
    /// give three rows and nine cells.
    /// </summary>
    private Control PartiesTable(DriveLicenseState s)
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,2*,2*"),
        };

        string[] headers = [string.Empty, Tr("fenladex_drv_license_licensee"), Tr("fenladex_drv_license_licensor")];

        grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

        for (var c = 0; c < 3; c++)
        {
            var cell = new TextBlock
            {
                Text = headers[c],
                FontWeight = FontWeight.SemiBold,
                Margin = new Thickness(4),
            };

            Grid.SetColumn(cell, c);
            grid.Children.Add(cell);
        }

        var row = 1;

        foreach (var party in s.Parties)
        {
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            string[] cells = [party.Description, party.Licensee, party.Licensor];

            for (var c = 0; c < 3; c++)
            {
                var cell = new TextBlock
                {
                    Text = cells[c],
                    FontWeight = c == 0 ? FontWeight.SemiBold : FontWeight.Normal,
                    TextWrapping = TextWrapping.Wrap,
                    Margin = new Thickness(4),
                };

                Grid.SetRow(cell, row);
                Grid.SetColumn(cell, c);
                grid.Children.Add(cell);
            }

            row++;
        }

        return grid;
    }

    private Control RestrictionsTable(DriveLicenseState s)
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("2*,3*"),
        };

        var row = 0;

        foreach (var restriction in s.Restrictions)
        {
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));

            var key = new TextBlock
            {
                Text = restriction.Description,
                Margin = new Thickness(2, 2, 24, 2),
                VerticalAlignment = VerticalAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
            };

            Grid.SetRow(key, row);
            grid.Children.Add(key);

            Control value;

            // A yes/no restriction becomes a check box that cannot be clicked or focused, so it
            // only shows the value. It gets the description as its accessible name because it has
            // no label of its own.
            if (restriction.Flag.HasValue)
            {
                value = new CheckBox
                {
                    IsChecked = restriction.Flag,
                    IsHitTestVisible = false,
                    Focusable = false,
                };

                AutomationProperties.SetName(value, restriction.Description);
            }
            else
            {
                value = new TextBlock
                {
                    Text = restriction.Text,
                    Margin = new Thickness(2),
                    VerticalAlignment = VerticalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap,
                };
            }

            Grid.SetRow(value, row);
            Grid.SetColumn(value, 1);
            grid.Children.Add(value);

            row++;
        }

        return grid;
    }

    private Control GroupBlocks(IReadOnlyList<DriveLicenseGroup> groups)
    {
        var stack = new StackPanel {Spacing = 8};

        foreach (var group in groups)
        {
            var panel = new WrapPanel();

            AutomationProperties.SetName(panel, group.Header);

            foreach (var item in group.Items)
            {
                var chip = new Border
                {
                    Classes = {"chip"},
                    Margin = new Thickness(0, 0, 6, 6),
                    Child = new TextBlock
                    {
                        Text = item,
                        FontSize = 12,
                    },
                };

                // Binding to the resource observable keeps the chip background in step with
                // RowBrush if that resource changes, such as on a theme switch.
                chip.Bind(Border.BackgroundProperty, chip.GetResourceObservable("RowBrush"));
                AutomationProperties.SetName(chip, item);

                panel.Children.Add(chip);
            }

            stack.Children.Add(new TextBlock
            {
                Text = group.Header,
                FontWeight = FontWeight.SemiBold,
            });
            stack.Children.Add(panel);
        }

        return stack;
    }

    private async Task CopyAsync(string text)
    {
        // Does nothing when no clipboard is available or the text is null or empty.
        if (Clipboard != null && !string.IsNullOrEmpty(text))
        {
            await Clipboard.SetTextAsync(text);
        }
    }

    private async void Free_Click(object sender, RoutedEventArgs e)
    {
        await RunAsync(Tr("fenladex_drv_license_fetching"), FetchFreeKey);
    }

    private async void TrialKey_Click(object sender, RoutedEventArgs e)
    {
        await RunAsync(Tr("fenladex_drv_license_fetching"), FetchTrialKey);
    }

    private async void PublicData_Click(object sender, RoutedEventArgs e)
    {
        await RunAsync(Tr("fenladex_drv_license_fetching"), FetchPublicDataKey);
    }

    private async void Paste_Click(object sender, RoutedEventArgs e)
    {
        // With no clipboard, null is passed on and the model decides how to treat it.
        var text = Clipboard == null ? null : await Clipboard.TryGetTextAsync();

        await RunAsync(Tr("fenladex_drv_license_checking"), () => license?.SetKeyFromText(text));
    }

    private void RefreshKeyButtons()
    {
        UseKeyButton.IsEnabled = !busy && !string.IsNullOrWhiteSpace(KeyBox.Text);
    }

    private void KeyBox_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter only submits when the Use key button is enabled, that is when nothing is busy and
        // the box holds non-blank text.
        if (e.Key == Key.Enter && UseKeyButton.IsEnabled)
        {
            e.Handled = true;
            Key_Click(sender, e);
        }
    }

    private void KeyBox_TextChanged(string newText)
    {
        RefreshKeyButtons();
    }

    private async void Key_Click(object sender, RoutedEventArgs e)
    {
        var text = KeyBox.Text;

        await RunAsync(Tr("fenladex_drv_license_checking"), () => license?.SetKeyFromText(text));
    }

    private async void Language_Changed(object sender, SelectionChangedEventArgs e)
    {
        // Ignores selection changes that BuildAgreement makes in code.
        if (udpating)
        {
            return;
        }

        if (LanguageBox.SelectedItem is DriveLicenseLanguage chosen && chosen.Language != state.SelectedLanguage && license != null)
        {
            // State and model are copied to locals so the worker thread uses the values from the
            // moment of the selection.
            var current = state;
            var model = license;

            await Task.Run(() => model.LoadAgreement(current, chosen.Language));

            UpdateButtons();
        }
    }

    private async void Copy_Click(object sender, RoutedEventArgs e)
    {
        await CopyAsync(AgreementBox.Text);
    }

    private async void Agree_Click(object sender, RoutedEventArgs e)
    {
        if (busy || license == null)
        {
            return;
        }

        await RunAsync(Tr("fenladex_drv_license_starting"), license.Accept);

        // RunAsync has replaced the state by now, so this checks the freshly collected acceptance;
        // if it was not recorded, the window stays open with whatever status RunAsync left.
        if (!state.IsAccepted)
        {
            return;
        }

        // Tell the drive to reload the license and wait for its answer before closing.
        if (drive != null)
        {
            // The wait is not cancelled, so the window stays open until the drive answers.
            var running = await drive.ReloadLicenseAsync(CancellationToken.None);

            // Only a false result keeps the window open and shows the drive's license reason; any
            // other result closes with true.
            if (running == false)
            {
                state.StatusText = DriveTexts.Current.Format("fenladex_drv_license_not_running", drive.LicenseReason ?? string.Empty);
                UpdateButtons();

                return;
            }
        }

        Close(true);
    }

    private void Decline_Click(object sender, RoutedEventArgs e)
    {
        CloseWithResult();
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        CloseWithResult();
    }

    private void FetchPublicDataKey()
    {
        license?.FetchKey(LicenseEdition.PublicData);
    }

    private void FetchFreeKey()
    {
        license?.FetchKey(LicenseEdition.Free);
    }

    private void FetchTrialKey()
    {
        license?.FetchKey(LicenseEdition.Trial);
    }

    /// <summary>
    /// Applies an input change: runs it and regathers the license data off the UI thread, then refreshes the pane.
    /// </summary>
    private async Task RunAsync(string progress, Action action)
    {
        if (busy)
        {
            return;
        }

        if (license == null)
        {
            // With no model nothing runs, so the progress text is left as the status message.
            state.StatusText = progress;
            UpdateButtons();

            return;
        }

        busy = true;
        StatusTitleText.IsVisible = false;
        StatusText.Text = progress;
        StatusText.IsVisible = true;
        // UpdateButtons disables the inputs while busy, but it rewrites StatusText from the old
        // state, so the progress text is set again right after it.
        UpdateButtons();
        StatusText.Text = progress;

        try
        {
            var model = license;

            await Task.Run(action);
            state = await Task.Run(() => model.Collect(null));
            // Clears the entered key only after the action and the new collect both succeed; on
            // failure the text stays for another try.
            KeyBox.Text = string.Empty;
        }
        catch (Exception ex)
        {
            // A failure keeps the previous snapshot, but marks it Invalid and shows the exception
            // message as its status.
            state.StatusText = ex.Message;
            state.Box = DriveLicenseBox.Invalid;
        }
        finally
        {
            // Cleared in finally so that a failure cannot leave every input disabled.
            busy = false;
        }

        UpdateButtons();
    }
}
