using System;
using System.Windows;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interaction logic for DatabaseEditorWindow.xaml.
/// </summary>
public partial class DatabaseEditorWindow : ApplicationWindowBase<DatabaseEditorViewModel>
{
  private const string CommandGroupEdit = "fenladex_discovery_edit_database";

  /// <summary>
  /// Constructs the window.
  /// </summary>
  public
    DatabaseEditorWindow
    (
      GlobalState                 owner
    , ExecutionOptions            executionOptions
    , DatabaseEditorViewModel?    model
    )
    : base(owner, executionOptions, model)
  {
    // The model is nullable only in the signature; the window cannot work without it, so
    // construction fails early with a system exception.
    if (model == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendle004", "Model missing.");
    }

    // The access check runs before InitializeComponent, so a user without edit rights never gets a
    // built window.
    UtilityBase
      .Current
      .CheckFormFunctionAccess
       (owner, executionOptions, DatabaseEditorWindow.CommandGroupEdit);

    InitializeComponent();

    this.Name = "WPF_Database_Editor";

    // The view model calls back into the window to open the driver chooser, which keeps dialog
    // handling out of the model.
    model.ChooseDriver = ChooseDriver;
  }

  private string
    ChooseDriver
    (
      string?   currentDriverName
    )
  {
    // Each dialog gets its own GlobalState scoped to this window, so the chooser is owned by the
    // editor rather than by the application.
    var driverChooserWindowGlobalState       = GlobalState.ForWpf(this, "DriverChooserWindow");
    var driverChooserViewModel               = new DriverChooserViewModel(driverChooserWindowGlobalState, executionOptions, currentDriverName);
    var driverChooserWindow                  = new DriverChooserWindow(driverChooserWindowGlobalState, executionOptions, driverChooserViewModel);
    // The dialog result is ignored on purpose: the chosen name is read from the view model
    // whatever way the dialog closed, so a cancelled chooser returns whatever ChosenDriverName
    // holds at that point.
    var _                                    = driverChooserWindow.ShowDialog(driverChooserWindowGlobalState, executionOptions);
    
    return driverChooserViewModel.ChosenDriverName;
  }

  private void
  ConnectionRowViewModels_SelectionChanged(
      object sender
    , System.Windows.Controls.SelectionChangedEventArgs e)
  {
    // Command availability depends on the selected row, so it is recomputed on every selection
    // change.
    Model?.RefreshCommands();
  }

  private void
    ChooseAttributes_Click
    (
      object?          sender
    , RoutedEventArgs  e
    )
  {
    // Buttons live inside data templates, so the row is taken from the sender's DataContext; a row
    // without a connection form has nothing to choose attributes for and is skipped.
    if ((sender as FrameworkElement)?.DataContext is not DataContainerNodeViewModel dataContainerNodeViewModel
        || dataContainerNodeViewModel.ConnectionForm == null)
    {
      return;
    }

    var providerAttributeChooserWindowGlobalState       = GlobalState.ForWpf(this, "ProviderAttributeChooserWindow");
    // The chooser receives the form's ChosenAttributes collection itself, and Compose runs
    // afterwards so the connection string reflects the attributes picked in the dialog.
    var providerAttributeChooserViewModel               = new ProviderAttributeChooserViewModel(providerAttributeChooserWindowGlobalState
                                                  , executionOptions, dataContainerNodeViewModel.ConnectionForm.DriverCommercialName!, dataContainerNodeViewModel.ConnectionForm.ChosenAttributes);
    var providerAttributeChooserWindow                  = new ProviderAttributeChooserWindow(providerAttributeChooserWindowGlobalState, executionOptions, providerAttributeChooserViewModel);
    var _                                    = providerAttributeChooserWindow.ShowDialog(providerAttributeChooserWindowGlobalState, executionOptions);

    // Compose runs even when the attribute dialog was cancelled; it rebuilds the string from the
    // form's current state.
    dataContainerNodeViewModel.ConnectionForm.Compose();
  }

  private void
    BuildCacheConnection_Click
    (
      object?          sender
    , RoutedEventArgs  e
    )
  {
    if ((sender as FrameworkElement)?.DataContext is not DatabaseNodeViewModel dbNode)
    {
      return;
    }

    // Only a confirmed dialog replaces the cache connection string; on cancel the existing value
    // stays untouched.
    var newCs = BuildConnectionString(DatabaseEditorTexts.BuildCacheConnection
                                    , dbNode.Database.DataCacheConnectionString);
    if (newCs != null)
    {
      dbNode.Database.DataCacheConnectionString = newCs;
    }
  }

  private void
    BuildDictionaryConnection_Click
    (
      object?          sender
    , RoutedEventArgs  e
    )
  {
    if ((sender as FrameworkElement)?.DataContext is not DatabaseNodeViewModel dbNode)
    {
      return;
    }

    // Same rule as the cache string: a cancelled dialog leaves the dictionary connection string
    // unchanged.
    var newCs = BuildConnectionString(DatabaseEditorTexts.BuildDictionaryConnection
                                    , dbNode.Database.DataDictionaryConnectionString);
    if (newCs != null)
    {
      dbNode.Database.DataDictionaryConnectionString = newCs;
    }
  }

  /// <summary>
  /// Shows the connection string builder dialog and returns the connection string
  /// that the user built, or <see langword="null"/> if the dialog was cancelled.
  /// </summary>
  /// <param name="title">Title of the dialog.</param>
  /// <param name="existing">Existing connection string.</param>
  private string?
    BuildConnectionString
    (
      string    title
    , string    existing
    )
  {
    var builderGlobalState   = GlobalState.ForWpf(this, "ConnectionStringBuilderWindow");
    var viewModel            = new ConnectionStringBuilderViewModel(builderGlobalState, executionOptions, title, existing);
    var window               = new ConnectionStringBuilderWindow(builderGlobalState, executionOptions, viewModel);

    // A null dialog result (closed without a decision) counts as cancel, the same as false.
    if (!window.ShowDialog(builderGlobalState, executionOptions).GetValueOrDefault())
    {
      return null;
    }

    return viewModel.ConnectionString;
  }

  private void
    EditAsText_Click
    (
      object?          sender
    , RoutedEventArgs  e
    )
  {
    if ((sender as FrameworkElement)?.DataContext is not DataContainerNodeViewModel dataContainerNodeViewModel
        || dataContainerNodeViewModel.ConnectionForm == null)
    {
      return;
    }

    // Apply pending text edit before switching back to the fields so the
    // edited connection string isn't lost.
    if (dataContainerNodeViewModel.ConnectionForm.IsEditingAsText)
    {
      // Order matters: ApplyText must run while IsEditingAsText is still true, before the flag
      // flips below.
      dataContainerNodeViewModel.ConnectionForm.ApplyText(dataContainerNodeViewModel.ConnectionForm.ConnectionString);
    }

    // The same button toggles both ways; leaving field mode needs no apply step because the text
    // view is built from the fields.
    dataContainerNodeViewModel.ConnectionForm.IsEditingAsText = !dataContainerNodeViewModel.ConnectionForm.IsEditingAsText;
  }
}

/// <summary>
/// Per-driver test result row used by the <see cref="DatabaseEditorWindow"/>.
/// </summary>
public class TestRowViewModel : AsyncDependencyObject
{
  /// <summary>
  /// Initializes a new instance of the <see cref="TestRowViewModel"/> class.
  /// </summary>
  /// <param name="alias">Driver alias.</param>
  /// <param name="driverName">Driver name.</param>
  /// <param name="icon">Driver icon.</param>
  public TestRowViewModel
  (
    string                          alias
  , string                          driverName
  , System.Windows.Media.ImageSource?  icon
  )
  {
    // Null arguments become empty strings so Alias and DriverName are never null and Label can
    // always return a string.
    Alias       = alias ?? string.Empty;
    DriverName  = driverName ?? string.Empty;
    Icon        = icon;
    // Children starts empty and is never replaced; callers add rows to this one collection.
    Children    = new AsyncObservableCollection<TestRowViewModel>();
  }

  /// <summary>
  /// Test state DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty StateProperty =
      System.Windows.DependencyProperty.Register(
      nameof(State),
      typeof(DatabaseTestState),
      typeof(TestRowViewModel));

  /// <summary>
  /// Duration in milliseconds DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty DurationMsProperty =
      System.Windows.DependencyProperty.Register(
      nameof(DurationMs),
      typeof(double),
      typeof(TestRowViewModel));

  /// <summary>
  /// State text DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty StateTextProperty =
      System.Windows.DependencyProperty.Register(
      nameof(StateText),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// Version DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty VersionProperty =
      System.Windows.DependencyProperty.Register(
      nameof(Version),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// Error DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty ErrorProperty =
      System.Windows.DependencyProperty.Register(
      nameof(Error),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// KindRequest DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty KindRequestProperty =
      System.Windows.DependencyProperty.Register(
      nameof(KindRequest),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// NaturalKey DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty NaturalKeyProperty =
      System.Windows.DependencyProperty.Register(
      nameof(NaturalKey),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// Summary DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty SummaryProperty =
      System.Windows.DependencyProperty.Register(
      nameof(Summary),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// MessageCode DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty MessageCodeProperty =
      System.Windows.DependencyProperty.Register(
      nameof(MessageCode),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// Hint DependencyProperty.
  /// </summary>
  public static readonly System.Windows.DependencyProperty HintProperty =
      System.Windows.DependencyProperty.Register(
      nameof(Hint),
      typeof(string),
      typeof(TestRowViewModel));

  /// <summary>
  /// Driver alias of the row. Used as <see cref="Label"/> when non-empty.
  /// </summary>
  public string Alias { get; }

  /// <summary>
  /// Driver name.
  /// </summary>
  public string DriverName { get; }

  /// <summary>
  /// Label of the row; the driver alias when present, otherwise the driver
  /// name.
  /// </summary>
  public string Label
  {
    get
    {
      // An empty alias counts as missing, so a row with alias "" shows the driver name instead.
      if (!string.IsNullOrEmpty(Alias))
      {
        return Alias;
      }

      return DriverName;
    }
  }

  /// <summary>
  /// Icon of the driver.
  /// </summary>
  public System.Windows.Media.ImageSource? Icon { get; }

  /// <summary>
  /// Child rows.
  /// </summary>
  public AsyncObservableCollection<TestRowViewModel> Children { get; }

  /// <summary>
  /// Current test state.
  /// </summary>
  public DatabaseTestState State
  {
    get => GetValue<DatabaseTestState>(StateProperty);
    set => SetValue<DatabaseTestState>(StateProperty, value);
  }

  /// <summary>
  /// Duration in milliseconds.
  /// </summary>
  public double DurationMs
  {
    get => GetValue<double>(DurationMsProperty);
    set => SetValue<double>(DurationMsProperty, value);
  }

  /// <summary>
  /// Bindable current state text.
  /// </summary>
  public string? StateText
  {
    get => GetValue<string?>(StateTextProperty);
    set => SetValue<string?>(StateTextProperty, value);
  }

  /// <summary>
  /// Version returned by the driver.
  /// </summary>
  public string? Version
  {
    get => GetValue<string?>(VersionProperty);
    set => SetValue<string?>(VersionProperty, value);
  }

  /// <summary>
  /// Error message of the test.
  /// </summary>
  public string? Error
  {
    get => GetValue<string?>(ErrorProperty);
    set => SetValue<string?>(ErrorProperty, value);
  }

  /// <summary>
  /// Kind of request.
  /// </summary>
  public string? KindRequest
  {
    get => GetValue<string?>(KindRequestProperty);
    set => SetValue<string?>(KindRequestProperty, value);
  }

  /// <summary>
  /// Natural key of the request.
  /// </summary>
  public string? NaturalKey
  {
    get => GetValue<string?>(NaturalKeyProperty);
    set => SetValue<string?>(NaturalKeyProperty, value);
  }

  /// <summary>
  /// Summary of the test.
  /// </summary>
  public string? Summary
  {
    get => GetValue<string?>(SummaryProperty);
    set => SetValue<string?>(SummaryProperty, value);
  }

  /// <summary>
  /// Message code of the test.
  /// </summary>
  public string? MessageCode
  {
    get => GetValue<string?>(MessageCodeProperty);
    set => SetValue<string?>(MessageCodeProperty, value);
  }

  /// <summary>
  /// Hint on how to resolve the test result.
  /// </summary>
  public string? Hint
  {
    get => GetValue<string?>(HintProperty);
    set => SetValue<string?>(HintProperty, value);
  }

  /// <inheritdoc cref="object.ToString"/>
  public override string ToString()
  {
    // DurationMs is formatted with no decimals, for example 1234.6 becomes "1,235 ms" under an
    // English culture.
    return $"{Label}: {State} in {DurationMs:N0} ms";
  }
}
