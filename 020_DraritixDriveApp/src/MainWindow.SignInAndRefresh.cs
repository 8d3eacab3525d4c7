/*
 * Starts sign-in and reloads the database list. The refresh button and the Enter key share one
 * refresh path, and each action runs inside RunBusyAsync. Refresh passes CancellationToken.None,
 * so nothing in this file can cancel it.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Primitives;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Transformation;
using Avalonia.Platform;
using Avalonia.Themes.Fluent;
using Draritix.Drive.Configuration;
using Draritix.Drive.Repository;

namespace Draritix.Drive.App;

public partial class MainWindow : Window
{
    private async void StartSignIn()
    {
        await RunBusyAsync(BeginSignIn);
    }

    private async void refreshButton_Click(object sender, RoutedEventArgs e)
    {
        await RefreshAsync();
    }

    /// <summary>
    /// Reloads the cockpit: the databases the user may choose from.
    /// </summary>
    private Task RefreshAsync() => RunBusyAsync(() => Model.RefreshDatabasesAsync(System.Threading.CancellationToken.None));

    protected override async void OnKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            // Handled must be set before the await, because event routing resumes as soon as the
            // handler yields, and setting it later would not stop other handlers.
            e.Handled = true;
            await RefreshAsync();
        }
    }
}
