/*
 * A WPF window lets the user drag a database row out of a list and drop it onto a settings-file
 * row, which moves that database into that file through the view model. MouseDownHandler records
 * where the press began, and MouseMoveHandler starts a Move drag once the pointer passes the
 * system drag threshold. The row travels in a DataObject keyed by its own type.
 * ListViewItemOnDragOver and ListViewItemOnDrop look it up by that type and pass it to
 * Model.MoveDatabaseToFile.
 */
using Draritix.Basics;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interaction logic for SettingsFilesWindow.xaml
/// </summary>
public partial class SettingsFilesWindow : ApplicationWindowBase<SettingsFilesViewModel?>
{
    /// <summary>
    /// Passed to CheckFormFunctionAccess so that access to this window is checked under this key.
    /// </summary>
    private const string FormIdentifier = "fenladex_discovery_manage_settings_files";

    public SettingsFilesWindow(GlobalState? owner, ExecutionOptions executionOptions, SettingsFilesViewModel? model) : base(owner, executionOptions, model)
    {
        // The model is checked before the access check and InitializeComponent, so no controls are
        // built for a missing model.
        if (model == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensfm002", "Model missing.", null);
        }

        UtilityBase
            .Current
            .CheckFormFunctionAccess(
                owner,
                executionOptions,
                FormIdentifier,
                false);

        InitializeComponent();

        Name = "WPF_Settings_Files";
    }

    /// <summary>
    /// MouseDownHandler sets this and MouseMoveHandler reads it. Both take GetPosition(null), so
    /// subtracting them gives how far the pointer moved since the press.
    /// </summary>
    private Point _pointDragStart = new();

    private void MouseDownHandler(
        object _,
        MouseButtonEventArgs eventArgs)
    {
        _pointDragStart = eventArgs.GetPosition(null);
    }

    private void MouseMoveHandler(
        object sender,
        MouseEventArgs eventArgs)
    {
        if (eventArgs.LeftButton != MouseButtonState.Pressed)
        {
            return;
        }

        var pointDragDiff = eventArgs.GetPosition(null) - _pointDragStart;

        // The drag only starts once either axis reaches its threshold. For example, with both
        // minimums at 4, a move of (3, 2) returns here, while (5, 0) goes on.
        if (Math.Abs(pointDragDiff.X) < SystemParameters.MinimumHorizontalDragDistance &&
            Math.Abs(pointDragDiff.Y) < SystemParameters.MinimumVerticalDragDistance)
        {
            return;
        }

        if (sender is not ListViewItem listViewItem ||
            listViewItem.DataContext is not SettingsFileDatabaseRowViewModel settingsFileDatabaseRowViewModel)
        {
            return;
        }

        // Selects the row being dragged, so the row that leaves the list is the one shown as
        // selected.
        listViewItem.IsSelected = true;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Dragging the database '{settingsFileDatabaseRowViewModel.FullName}' out of the file it lies in.",
            "itgenadl023",
            loggingLevel: LoggingLevel.Debug);

        // The payload is stored under the row view-model type, which is the key that DragOver and
        // Drop look for.
        DragDrop.DoDragDrop(
            listViewItem,
            new DataObject(
                typeof(SettingsFileDatabaseRowViewModel), settingsFileDatabaseRowViewModel),
            DragDropEffects.Move);
    }

    private void ListViewItemOnDragOver(
        object sender,
        DragEventArgs eventArgs)
    {
        var isValidOperation =
            eventArgs.Data.GetDataPresent(
                typeof(SettingsFileDatabaseRowViewModel));

        var settingsFileRowViewModel =
            (sender as ListViewItem)?.DataContext as SettingsFileRowViewModel;

        // Shows Move only when the payload holds a database row and the target is a writable
        // settings-file row. Any other target shows None.
        eventArgs.Effects =
            isValidOperation &&
            settingsFileRowViewModel != null &&
            settingsFileRowViewModel.IsWritable
                ? DragDropEffects.Move
                : DragDropEffects.None;

        eventArgs.Handled = true;
    }

    private void ListViewItemOnDrop(object sender, DragEventArgs eventArgs)
    {
        // A drop on anything but a file row, or when there is no model, is ignored.
        if ((sender as ListViewItem)?.DataContext is not SettingsFileRowViewModel settingsFileRowViewModel ||
            Model == null)
        {
            return;
        }

        if (eventArgs.Data.GetData(
            typeof(SettingsFileDatabaseRowViewModel)) is not SettingsFileDatabaseRowViewModel settingsFileDatabaseRowViewModel)
        {
            return;
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Dropped the database '{settingsFileDatabaseRowViewModel.FullName}' on the settings file '{settingsFileRowViewModel.FileNamePath}'.",
            "itgenadl024",
            loggingLevel: LoggingLevel.Debug);

        // The target file is given by its FileNamePath, not by the row object.
        Model.MoveDatabaseToFile(settingsFileDatabaseRowViewModel, settingsFileRowViewModel.FileNamePath);
            
        eventArgs.Handled = true;
    }

    /// <summary>
    /// Selects the row on any mouse press.
    /// </summary>
    private void ListViewItemOnMouseDown(
        object? sender,
        MouseButtonEventArgs e)
    {
        if (sender is ListViewItem listViewItem)
        {
            listViewItem.IsSelected = true;
        }
    }
}
