/*
 * Shows one drive database's source, usage and the connections in its status, and turns every
 * partition of those connections into a checkable row. The constructor fills the panels once.
 * ApplyFilter narrows the rows into _shown, and the select buttons, the checkbox handlers and
 * UpdateCount all work on the shared _rows and _shown lists. Save passes the names of unchecked
 * partitions to the model as the excluded set. Delete needs two clicks before it removes the
 * database, and both Save and Delete close the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Avalonia.Automation;
using Avalonia.Controls;
using Avalonia.Interactivity;

using Draritix.Drive.Configuration;

namespace Draritix.Drive.App;

/// <summary>
///   Connection status and management for a single drive database.
///   Saving commits the excluded partitions in one pass.
/// </summary>
public partial class DatabaseWindow : Window
{
  private readonly DriveConfigurationModel _model;
  private readonly DatabaseView _view;

  /// <summary>
  /// Set by the first Delete click so that only a second click removes the database; nothing resets
  /// it while the window is open.
  /// </summary>
  private bool _confirmingRemoval;

  /// <summary>
  /// One partition of one connection: Name is what Save stores, Label is what is shown and
  /// filtered, and IsIncluded is the only state that checkboxes and SetRows change.
  /// </summary>
  private sealed class PartitionRow
  {
    public string Name { get; }
    public string Label { get; }
    public bool IsDefault { get; }
    public bool IsIncluded { get; set; }

    public PartitionRow(string name, string label, bool isDefault)
    {
      Name = name;
      // A default partition gets the localized marker appended, so the filter also matches the
      // marker's text.
      Label = isDefault ? label + " · " + DriveTexts.Current.Get("fenladex_drv_partition_default_marker") : label;
      IsDefault = isDefault;
    }
  }

  /// <summary>
  /// Every partition row of every connection, in status order; counts and Save are taken from this
  /// list, not from the filtered one.
  /// </summary>
  private readonly List<PartitionRow> _rows = new();

  /// <summary>
  /// Holds the same row objects as _rows, so a change made through a shown row is also seen in
  /// _rows.
  /// </summary>
  private List<PartitionRow> _shown = new();

  public DatabaseWindow(DriveConfigurationModel model, DatabaseView view)
  {
    _model = model;
    _view = view;

    InitializeComponent();

    PartitionList.ItemTemplate =
      new Avalonia.Controls.Templates.FuncDataTemplate<PartitionRow>(
        (row, _) => PartitionRowView(row!));

    Title = view.Name;
    NameText.Text = view.Name;
    SourceText.Text = view.Database.SettingsFile is null
      ? "Database " + view.Segment + " on Draritix Credentials Server " + model.CredentialsServer
      : "Database of the settings file " + view.Database.SettingsFile;
    UsageText.Text = view.UsageText;

    FillConnections();
  }

  private void FillConnections()
  {
    // With no status yet, only a hint appears; the loop below adds no rows, so Save ends up
    // disabled.
    if (_view.Status.Count == 0)
    {
      ConnectionPanel.Children.Add(new TextBlock
      {
        Text = DriveTexts.Current.Get("fenladex_drv_connections_show_once_opened"),
        Classes = { "quiet" }
      });
    }

    // With two or more connections, labels carry the alias, as in "alias: name", so equal
    // partition names stay distinguishable; with one connection the bare name is used.
    var qualified = _view.Status.Count > 1;

    foreach (var connection in _view.Status)
    {
      var platform = DrivePlatform.ForProvider(connection.ProviderName);

      var logo = new Image { Classes = { "platformlogo" } };
      RemoteImage.SetUrl(logo, platform?.IconUrl);

      var line = new TextBlock
      {
        Text = (platform?.Name ?? connection.ProviderName)
               + " · " + connection.Alias
               + " · " + connection.Partitions.Count.ToString("N0") + " partition(s)",
        VerticalAlignment = global::Avalonia.Layout.VerticalAlignment.Center
      };

      var row = new StackPanel { Orientation = global::Avalonia.Layout.Orientation.Horizontal };
      row.Children.Add(logo);
      row.Children.Add(line);
      AutomationProperties.SetName(row, line.Text);
      ConnectionPanel.Children.Add(row);

      foreach (var partition in connection.Partitions)
      {
        _rows.Add(new PartitionRow(
          partition.Name,
          qualified ? connection.Alias + ": " + partition.Name : partition.Name,
          partition.IsDefault)
        {
          IsIncluded = partition.Included
        });
      }
    }

    SaveButton.IsEnabled = _rows.Count > 0;

    if (_rows.Count == 0)
    {
      AutomationProperties.SetHelpText(SaveButton, DriveTexts.Current.Get("fenladex_drv_connections_show_once_opened"));
    }

    // The filter and select tools appear only past eight rows: nine rows show them, eight do not.
    PartitionTools.IsVisible = _rows.Count > 8;
    DefaultPartitionsButton.IsVisible = _rows.Any(r => r.IsDefault);

    ApplyFilter();
  }

  private Control PartitionRowView(PartitionRow row)
  {
    if (row is null)
    {
      return new Panel();
    }

    var box = new CheckBox { Content = row.Label, IsChecked = row.IsIncluded };
    AutomationProperties.SetName(box, row.Label);
    AutomationProperties.SetAutomationId(box, "partition-" + row.Name);

    box.IsCheckedChanged += (_, _) =>
    {
      // A null IsChecked counts as excluded.
      row.IsIncluded = box.IsChecked ?? false;
      UpdateCount();
    };

    return box;
  }

  private void ApplyFilter()
  {
    // A row is shown only if its label contains every space-separated word, ignoring case. An
    // empty filter yields no words, and All over no words is true, so every row shows.
    var words = (PartitionFilterBox.Text ?? string.Empty)
      .Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

    _shown = _rows.Where(row => words.All(word =>
        row.Label.Contains(word, StringComparison.CurrentCultureIgnoreCase)))
      .ToList();

    PartitionList.ItemsSource = _shown;

    PartitionList.IsVisible = _shown.Count > 0;
    // The no-match text appears only when rows exist but the filter hides all of them.
    PartitionEmptyText.IsVisible = _shown.Count == 0 && _rows.Count > 0;
    PartitionEmptyText.Text = DriveTexts.Current.Format(
      "fenladex_drv_no_partition_matches",
      PartitionFilterBox.Text?.Trim());

    UpdateCount();
  }

  private void UpdateCount()
  {
    var included = _rows.Count(r => r.IsIncluded);
    var possible = _rows.Count;

    // A filter must never leave the count wondering which list it is about.
    var stating = DriveTexts.Current.Format("fenladex_drv_partitions_count", included, possible);
    // When the filter hides rows, the shown count is appended: with 3 of 10 included and 4 shown,
    // both figures appear.
    PartitionCountText.Text = _shown.Count < _rows.Count
      ? stating + " · " + DriveTexts.Current.Format("fenladex_drv_partitions_shown", _shown.Count)
      : stating;
    PartitionCountText.IsVisible = _rows.Count > 0;
  }

  private void SetRows(Func<PartitionRow, bool> selected)
  {
    // Applies to the shown ones only: when a filter is in place these are the
    // ones meant, and a partition one cannot see must not change underneath.
    foreach (var row in _shown)
    {
      row.IsIncluded = selected(row);
    }

    // ListBox virtualises; the items themselves already carry their state.
    PartitionList.ItemsSource = null;
    // Clearing ItemsSource first makes the list rebuild its checkboxes, which then read IsIncluded
    // again.
    PartitionList.ItemsSource = _shown;

    UpdateCount();
  }

  private void Filter_TextChanged(object? sender, TextChangedEventArgs e)
  {
    ApplyFilter();
  }

  private void SelectAll_Click(object? sender, RoutedEventArgs e)
  {
    SetRows(_ => true);
  }

  private void SelectNone_Click(object? sender, RoutedEventArgs e)
  {
    SetRows(_ => false);
  }

  private void SelectDefault_Click(object? sender, RoutedEventArgs e)
  {
    SetRows(row => row.IsDefault);
  }

  private void Save_Click(object? sender, RoutedEventArgs e)
  {
    // Hidden rows count too. Empty names are dropped, and a name that appears under two
    // connections is listed once.
    var excluded = _rows.Where(r => !r.IsIncluded)
      .Select(r => r.Name)
      .Where(name => name.Length > 0)
      .Distinct()
      .ToList();

    _model.SetExcludedPartitions(_view.Database, excluded);

    Close();
  }

  private void Delete_Click(object? sender, RoutedEventArgs e)
  {
    // The first click only arms the removal and shows a warning; the database stays until the next
    // click.
    if (!_confirmingRemoval)
    {
      _confirmingRemoval = true;
      DeleteButton.Content = DriveTexts.Current.Get("fenladex_drv_click_again_to_delete");
      MessageText.Text = DriveTexts.Current.Get("fenladex_drv_its_folder_leaves_the_drive");
      return;
    }

    _model.RemoveDatabase(_view.Database);
    Close();
  }

  private void Close_Click(object? sender, RoutedEventArgs e)
  {
    Close();
  }
}
