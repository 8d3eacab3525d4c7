/*
 * Handlers on the main window pass activity commands to the DriveConfigurationModel in DataContext
 * and keep the activity list and search text in step. Binding starts connection activity, shows
 * the model's Activity collection and listens for its changes. While search text is present, each
 * change restarts RefreshTimer, whose tick stops it and refreshes the list.
 */
using System;
using Avalonia.Controls;
using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

public partial class MainWindow : Window
{
    private void OnRefreshActivityAge(object? sender, EventArgs e)
    {
        if (DataContext is DriveConfigurationModel model) model.RefreshActivityAge();
    }

    private void OnStatusTimerTick(object? sender, EventArgs e)
    {
        // Stopping first makes each restart yield a single refresh.
        RefreshTimer.Stop();
        RefreshActivityList();
    }

    private void OnStopActivityRequested(object? sender, EventArgs e)
    {
        if (DataContext is DriveConfigurationModel model) model.StopConnectionActivity();
    }

    private void ScheduleUiRefresh()
    {
        // Queuing on the UI thread lets callers on other threads request a refresh.
        Avalonia.Threading.Dispatcher.UIThread.Post(RefreshLanguageAndStatus);
    }

    private void RefreshLanguageAndStatus()
    {
        if (DataContext is DriveConfigurationModel model)
        {
            // Background priority lets higher-priority queued work run before the selection is
            // set.
            Avalonia.Threading.Dispatcher.UIThread.Post(() => LanguageBox.SelectedItem = model.SelectedLanguage, Avalonia.Threading.DispatcherPriority.Background);
        }

        if (HasSearchText)
        {
            ActivityNoMatchText.Text = DriveTexts.Current.Format("fenladex_drv_no_change_matches", SearchText);
        }

    }

    private void BindActivityList(object? sender, EventArgs e)
    {
        if (DataContext is DriveConfigurationModel model)
        {
            model.StartConnectionActivity();
            ActivityList.ItemsSource = model.Activity;
            model.Activity.CollectionChanged += OnActivityCollectionChanged;
        }
    }

    private void OnActivityCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        if (HasSearchText)
        {
            // Stop then Start resets the interval, so the tick waits until changes pause.
            RefreshTimer.Stop();
            RefreshTimer.Start();
        }
    }

    private async System.Threading.Tasks.Task BeginSignIn()
    {
        await SignInWindow.SignInAsync(this, Model);
    }
}
