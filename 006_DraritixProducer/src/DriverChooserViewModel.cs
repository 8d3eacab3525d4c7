using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer;

/// <summary>
/// The view model of the driver chooser: all drivers with their icon and label, a choice selected beforehand.
/// </summary>
public class DriverChooserViewModel : AsyncNotifyViewModel
{
    /// <summary>
    /// All drivers; the GUI is bound to <see cref="Drivers"/>, which is filtered by <see cref="SearchText"/>.
    /// </summary>
    private readonly List<DriverChoiceViewModel> _allDrivers;

    /// <summary>
    /// An instance of <see cref="RelayCommand"/> to be assigned to the bound command <see cref="ChooseCommand"/>.
    /// This instance is only used internally.
    /// </summary>
    private readonly RelayCommand? _chooseCommand;

    /// <summary>
    /// Initializes a new class with the discovered drivers and a preferred choice.
    /// </summary>
    /// <param name="owner">The global state to execute in.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="preferred">
    /// The name of the driver to preselect, for instance that of the provider of the connection being edited.
    /// </param>
    /// <param name="host">Creates the driver icons; none creates none.</param>
    public DriverChooserViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? preferred,
        IDatabaseEditorHost? host = null)
        : this(
            owner,
            executionOptions,
            preferred,
            DriverChoiceViewModel.Load(owner, executionOptions, host == null ? null : host.CreateIcon))
    {
    }

    /// <summary>
    /// Initializes a new class with given drivers and a preferred choice.
    /// </summary>
    /// <param name="owner">The global state to execute in.</param>
    /// <param name="executionOptions">The execution options to use.</param>
    /// <param name="preferred">
    /// The name of the driver to preselect, when it can be chosen.
    /// </param>
    /// <param name="drivers">The drivers, one choice each.</param>
    public DriverChooserViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? preferred,
        IReadOnlyList<DriverChoiceViewModel> drivers)
        : base(owner, executionOptions)
    {
        // A copy, so later changes to the given list do not change the chooser.
        _allDrivers = drivers.ToList();

        Drivers = new ObservableCollection<DriverChoiceViewModel>(_allDrivers);

        // The command can run only for a selectable driver, so a greyed one can be highlighted but
        // not chosen.
        _chooseCommand = new(o => Choose(), _ => SelectedDriver?.IsSelectable ?? false);
        ChooseCommand = _chooseCommand;

        // Only a selectable driver is preselected; a preferred one that is greyed, or not listed,
        // leaves no selection.
        SelectedDriver = _allDrivers.FirstOrDefault(x => string.Equals(x.Name, preferred, StringComparison.OrdinalIgnoreCase) && x.IsSelectable);
    }

    /// <summary>
    /// The name of the driver chosen; <c>null</c> when none was.
    /// </summary>
    public string? ChosenDriverName { get; private set; }

    /// <summary>
    /// The drivers shown, filtered by <see cref="SearchText"/>; bound to the GUI.
    /// </summary>
    public ObservableCollection<DriverChoiceViewModel> Drivers { get; }

    /// <summary>
    /// The bound command to choose the selected driver.
    /// </summary>
    public ICommand ChooseCommand { get; }

    /// <summary>
    /// The driver to be chosen.
    /// </summary>
    public DriverChoiceViewModel? SelectedDriver
    {
        get => GetValue<DriverChoiceViewModel?>();

        set => SetValue(value);
    }

    /// <summary>
    /// The text to search for in the name of the driver; the list shows the drivers whose name contains it.
    /// </summary>
    public string? SearchText
    {
        get => GetValue<string?>();

        set => SetValue(value);
    }

    /// <inheritdoc/>
    protected override void OnValueChanged(string? propertyName, object? oldValue, object? newValue)
    {
        switch (propertyName)
        {
            case "SelectedDriver":
                // Re-evaluated on every selection change, so the choose button follows whether the
                // selection is selectable.
                _chooseCommand?.UpdateCanExecuteState();
                break;

            case "SearchText":
                // Filtering happens on each change of the text, against the full list, not the
                // already filtered one.
                ApplySearch();
                break;
        }
    }

    /// <summary>
    /// Filters the list by the search text, keeping the selection when still shown.
    /// </summary>
    private void ApplySearch()
    {
        var filter = SearchText;

        // Kept before clearing, since clearing the bound list can clear the selection in the GUI.
        var selected = SelectedDriver;

        Drivers.Clear();

        foreach (var driver in _allDrivers)
        {
            // An empty or blank search shows every driver; otherwise the label or the name must
            // contain the text, ignoring case.
            if (filter == null
                || string.IsNullOrWhiteSpace(filter)
                || driver.Label.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0
                || driver.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Drivers.Add(driver);
            }
        }

        // Put back only when still shown; a driver filtered out is no longer selected in the GUI.
        if (selected != null && Drivers.Contains(selected))
            SelectedDriver = selected;
    }

    /// <summary>
    /// Chooses the selected driver and closes.
    /// </summary>
    private void Choose()
    {
        try
        {
            // Set before closing, so whoever handles the close reads the chosen name.
            ChosenDriverName = SelectedDriver?.Name;

            Close(true);
        }
        catch (Exception exc)
        {
            // An unexpected failure is reported, not thrown; the chooser may then stay open with
            // the name already set.
            ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exc);
        }
    }
}
