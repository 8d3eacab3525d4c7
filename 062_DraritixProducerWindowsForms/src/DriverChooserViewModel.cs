using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Data provider for the dialog which picks a source driver.
  /// </summary>
  public class DriverChooserViewModel
    : ViewModelBase
  {
    /// <summary>
    /// All drivers, in the order from the container manager.
    /// </summary>
    private readonly List<DriverChoiceViewModel> _drivers;

    private readonly RelayCommand _chooseCommand;

    /// <summary>
    /// CTOR.
    /// </summary>
    public DriverChooserViewModel(GlobalState owner, ExecutionOptions executionOptions, string preferred)
      : base(owner, executionOptions)
    {
      // The full list is kept apart from Drivers, which filtering empties and refills.
      _drivers = DatabaseWizardViewModel.LoadDrivers(owner, executionOptions);
      Drivers = new System.Collections.ObjectModel.ObservableCollection<DriverChoiceViewModel>(_drivers);

      // Only a licensed driver can be chosen; an unlicensed one may be selected but not confirmed.
      _chooseCommand = new RelayCommand(
        delegate { choose_Click(); },
        delegate { return SelectedDriver?.IsLicensed == true; });
      ChooseCommand = _chooseCommand;

      // A preferred name is preselected only when licensed; otherwise nothing is selected.
      SelectedDriver = _drivers.FirstOrDefault(
        c => string.Equals(c.Name, preferred, StringComparison.OrdinalIgnoreCase) && c.IsLicensed);
    }

    /// <summary>
    /// Gets/sets the drivers.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<DriverChoiceViewModel> Drivers { get; }

    /// <summary>
    /// Gets the choose command.
    /// </summary>
    public ICommand ChooseCommand { get; }

    /// <summary>
    /// Selection drives whether choosing is allowed, so the command state is refreshed on every
    /// change.
    /// </summary>
    private static void SelectedDriver_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as DriverChooserViewModel)?._chooseCommand?.UpdateCanExecuteState();
    }

    /// <summary>
    /// Code of the driver which was chosen, as used in a settings file and in a platform definition;
    /// null when cancelled.
    /// </summary>
    public string ChosenDriverName { get; private set; }

    /// <summary>
    /// Gets/sets the driver which is selected.
    /// </summary>
    public DriverChoiceViewModel SelectedDriver
    {
      get { return GetValue<DriverChoiceViewModel>(SelectedDriverProperty); }
      set { SetValue(SelectedDriverProperty, value); }
    }

    public static readonly DependencyProperty SelectedDriverProperty = DependencyProperty.Register("SelectedDriver", typeof(DriverChoiceViewModel), typeof(DriverChooserViewModel), new PropertyMetadata(null, SelectedDriver_PropertyChanged));
    /// <summary>
    /// What to search for, matched against the names and against the labels shown.
    /// </summary>
    public string SearchText
    {
      get { return GetValue<string>(SearchTextProperty); }
      set { SetValue(SearchTextProperty, value); }
    }

    public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(DriverChooserViewModel), new PropertyMetadata(null, SearchText_PropertyChanged));

    private static void SearchText_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as DriverChooserViewModel)?.filter();
    }

    /// <summary>
    /// Replaces the shown drivers by the ones which hold the search text, keeping the selection when still there.
    /// </summary>
    private void filter()
    {
      var search = SearchText;
      var selected = SelectedDriver;

      // Clearing the shown list may reset the selection through the binding, so it is saved first
      // and put back afterwards.
      Drivers.Clear();

      foreach (var candidate in _drivers)
      {
        // Blank or whitespace search shows every driver; otherwise a match in the label or the
        // name, ignoring case, is enough.
        if (string.IsNullOrWhiteSpace(search) ||
            candidate.Label.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0 ||
            candidate.Name.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
        {
          Drivers.Add(candidate);
        }
      }

      if (selected != null && Drivers.Contains(selected))
      {
        SelectedDriver = selected;
      }
    }

    private void choose_Click()
    {
      try
      {
        // Read from the selection at the moment of choosing; stays null when the dialog is
        // cancelled.
        ChosenDriverName = SelectedDriver?.Name;

        Close(true);
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, ExecutionOptions, null, exception);
      }
    }
  }
}
