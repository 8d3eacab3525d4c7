using System;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
 /// <summary>The view model behind a <see cref="ConnectionStringBuilderWindow"/>: human readable
 /// fields per attribute of one data provider, that read and write one native connection string.</summary>
 public class ConnectionStringBuilderViewModel : ViewModelBase
 {
 private readonly ConnectionManager connectionManager;
 private readonly string title; // the window title.
 private readonly AsyncObservableCollection<string> drivers;
 private readonly AsyncObservableCollection<ConnectionFieldViewModel> fields;
 private readonly ICommand okCommand;
 private bool updatingFromText;
 private string originalConnectionString;   // the whole connection string as it was when we read it, formatting included.
 private string originalDriver;  // the provider part of that connection string.
 private OriginalFields originalFields = new OriginalFields(null, _ => null);

 /// <summary>The property <see cref="SelectedDriver" />.</summary>
 public static readonly DependencyProperty SelectedDriverProperty =
 DependencyProperty.Register(
 nameof(SelectedDriver),
 typeof(string),
 typeof(ConnectionStringBuilderViewModel),
 new PropertyMetadata(
 null,
 OnDriverChanged));

 /// <summary>The property <see cref="ConnectionString" />: kept up to date with the fields.</summary>
 public static readonly DependencyProperty ConnectionStringProperty =
 DependencyProperty.Register(
 nameof(ConnectionString),
 typeof(string),
 typeof(ConnectionStringBuilderViewModel));

 #region Construction and destruction
 public ConnectionStringBuilderViewModel(GlobalState owner, ExecutionOptions executionOptions, string title, string connectionString) : base(owner, executionOptions)
 {
 this.title = title;

 this.connectionManager = DataContext.Current?.GetConnectionManager(owner, executionOptions);
 this.drivers = new AsyncObservableCollection<string>();
 this.fields = new AsyncObservableCollection<ConnectionFieldViewModel>();

 this.okCommand = new RelayCommand(Ok);

 FillDrivers(owner, executionOptions);

 loadLastConnectionString(connectionString);
 }
 #endregion

 #region Display properties
 /// <summary>The window title.</summary>
 public string Title => title;

 /// <summary>Data providers that can be connected to.</summary>
 public AsyncObservableCollection<string> Drivers => drivers;

 /// <summary>One field per attribute of the chosen data provider.</summary>
 public AsyncObservableCollection<ConnectionFieldViewModel> Fields => fields;

 /// <summary>The chosen data provider.</summary>
 public string SelectedDriver
 {
 get => (string)GetValue(SelectedDriverProperty);
 set => SetValue(SelectedDriverProperty, value);
 }

 /// <summary>The connection string built from the fields.</summary>
 public string ConnectionString
 {
 get => (string)GetValue(ConnectionStringProperty);
 set => SetValue(ConnectionStringProperty, value);
 }

 /// <summary>"OK": closes the window.</summary>
 public ICommand OkCommand => okCommand;
 #endregion

 private void FillDrivers(GlobalState state, ExecutionOptions executionOptions)
 {
 if (connectionManager is null)
 return;

 try
 {
 // every connection data provider, by preference.
 foreach (var dataProvider in connectionManager.GetAllRegisteredDataProvidersSortedByPreference(state, executionOptions))
 {
 if (dataProvider is GenericProvider gp && gp.IsServiceProvider)
 continue; // service providers are left out.

 if (dataProvider is IConnectionDataProvider && !string.IsNullOrEmpty(dataProvider.Name) && !Drivers.Contains(dataProvider.Name))
 Drivers.Add(dataProvider.Name);
 }
 }
 catch (Exception ex)
 {
 ApplicationErrorHelper.HandleUnexpectedException(
 Owner,
 executionOptions,
 null,
 ex);
 }
 }

 private void loadLastConnectionString(string connectionString)
 {
 originalConnectionString = connectionString;
 ConnectionString = connectionString;

 if (string.IsNullOrWhiteSpace(connectionString))
 return; // a fresh builder: nothing to show or read back.

 var (driverName, native) = Split(connectionString);

 originalDriver = driverName;

 if (string.IsNullOrEmpty(driverName))
 return; // not a connection string this window can resolve a provider from.

 // canonical driver name, so the combobox selection and the round-trip both match 'Oracle'
 // with a lower case or otherwise capitalized 'oracle' in the text.
 var driver = Drivers.FirstOrDefault(d => string.Equals(d, driverName, StringComparison.OrdinalIgnoreCase));

 // The flag stops OnDriverChanged from calling fillFields with no native text; the call below
 // fills them with the native part once.
 updatingFromText = true;
 try
 {
 // A name not in Drivers is still kept, so the text can show a provider that is not listed.
 SelectedDriver = driver ?? driverName;
 }
 finally
 {
 updatingFromText = false;
 }

 // Runs after SelectedDriver is set, since fillFields instantiates the provider from
 // SelectedDriver.
 fillFields(native);
 }
 #region Connection strings

 /// <summary>A connection string read into a data provider and the native connection string within
 /// its <c>connectionString</c> part: that part is wrapped in braces, since a native
 /// connection string carries <c>;</c> and <c>=</c> itself.</summary>
 public static (string DriverName, string Native) Split(string connectionString)
 {
 string driver = null;
 string native = null;

 // The native part runs from the first '{' to the last '}', so braces inside it stay in it; only
 // text before the '{' is searched for the provider pair.
 int open = connectionString.IndexOf('{');
 int close = connectionString.LastIndexOf('}');
 if (open >= 0 && close > open)
 native = connectionString.Substring(open + 1, close - open - 1);

 foreach (string pair in (open >= 0 ? connectionString.Substring(0, open) : connectionString).Split(';'))
 {
 // Splits at the first '=' only, so a value that holds '=' keeps it.
 string[] nameValue = pair.Split(new[] { '=' }, 2);
 if (nameValue.Length == 2 && string.Equals(nameValue[0].Trim(), "provider", StringComparison.OrdinalIgnoreCase))
 driver = nameValue[1].Trim();
 }

 return (driver, native);
 }
 #endregion

 private void fillFields(string native)
 {
 Fields.Clear();
 // Reset first, so an early return or an exception leaves no stale mapping from the previous
 // provider.
 originalFields = new OriginalFields(native, _ => null);

 if (connectionManager is null || string.IsNullOrEmpty(SelectedDriver))
 return;

 try
 {
 IConnectionDataProvider provider = connectionManager.InstantiateProvider(Owner, ExecutionOptions, SelectedDriver);

 // one `DbConnectionStringBuilder` does both jobs: its names and types drive the fields, and its
 // keywords - its `ShouldSerialize` - separate what was in the native connection string from the
 // attributes still given their `DefaultValueAttribute`.
 Func<DbConnectionStringBuilder> createBuilder = () => provider?.CreateNativeConnectionStringBuilder(Owner, ExecutionOptions);
 DbConnectionStringBuilder builder = createBuilder();
 if (builder is null)
 return;

 if (!string.IsNullOrWhiteSpace(native))
 {
 try
 {
 // Read before the loop so ShouldSerialize below tells keys present in the text from keys left at
 // their default.
 builder.ConnectionString = native;
 }
 catch (Exception)
 {
 // not readable by the builder: the fields keep their defaults.
 }
 }

 // Steps of 10, e.g. 10, 20, 30, leave room to place other fields between these.
 int order = 0;
 foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(builder))
 {
 // The builder's own ConnectionString property would echo the whole string as a field.
 if (property.IsReadOnly
 || string.Equals(property.Name, "ConnectionString", StringComparison.Ordinal)
 || property.Attributes[typeof(ObsoleteAttribute)] is ObsoleteAttribute)
 {
 continue;
 }

 string keyword = property.DisplayName ?? property.Name;
 bool isSecret = property.Attributes[typeof(PasswordPropertyTextAttribute)] is PasswordPropertyTextAttribute sa &&
 sa.Password;

 var field = new ConnectionFieldViewModel(
 keyword,
 property.DisplayName,
 property.Description,
 null,
 property.PropertyType,
 ProviderAttributeValueKind.Text,
 null,
 (property.Attributes[typeof(DefaultValueAttribute)] is DefaultValueAttribute da) ? da.Value : null,
 isSecret,
 false,
 order += 10,
 ConnectionFieldSource.Native);

 // Only keys present in the native text get a baseline; the rest show their default.
 if (builder.ShouldSerialize(keyword) && builder.TryGetValue(keyword, out object value))
 field.SetBaseline(value?.ToString());

 field.ValueChanged += fieldValueChanged;

 Fields.Add(field);
 }

 // A snapshot, so the lookup below is not affected by later changes to Fields.
 var fieldsOfBuilder = Fields.ToList();

 // a connection string pair belongs to the field of its keyword, or else to the field of the
 // native keyword it stands for.
 originalFields = new OriginalFields(native, pair =>
 {
 ConnectionFieldViewModel field = fieldsOfBuilder.FirstOrDefault(
 f => string.Equals(f.Key, pair.Name.Trim(), StringComparison.OrdinalIgnoreCase));

 if (field is not null)
 return field;

 // A pair whose name is a synonym of a keyword, not the keyword itself, is matched through a fresh
 // builder.
 string keyword = OriginalFields.NativeKeyword(createBuilder, pair.Name, pair.Value, out _);

 return keyword is null
 ? null
 : fieldsOfBuilder.FirstOrDefault(f => string.Equals(f.Key, keyword, StringComparison.OrdinalIgnoreCase));
 });

 updateConnectionString();
 }
 catch (Exception ex)
 {
 ApplicationErrorHelper.HandleUnexpectedException(
 Owner,
 ExecutionOptions,
 null,
 ex);
 }
 }

 private void fieldValueChanged(object sender, EventArgs _)
 {
 updateConnectionString();
 }

 private void updateConnectionString()
 {
 // Reentrancy guard: setting ConnectionString or fields during an update must not start another
 // update.
 if (updatingFromText)
 return;

 updatingFromText = true;
 try
 {
 string native = originalFields.Build(Fields);
 bool sameDriver = string.Equals(SelectedDriver, originalDriver, StringComparison.OrdinalIgnoreCase);

 // When neither provider nor native text changed, the original text comes back unchanged,
 // formatting included.
 if (sameDriver && originalConnectionString is not null && string.Equals(native, originalFields.Native, StringComparison.Ordinal))
 {
 // untouched: give back the connection string as it was read.
 ConnectionString = originalConnectionString;
 }
 else
 {
 // Passing null keeps the provider pair already in the original text.
 ConnectionString = Join(originalConnectionString, sameDriver ? null : SelectedDriver, native);
 }
 }
 finally
 {
 updatingFromText = false;
 }
 }

 #region Connection strings
 /// <summary>The inverse of <see cref="Split"/>: a connection string with the
 /// given <paramref name="native"/>. Keeps the rest of <paramref name="original"/> when it has
 /// that shape; a non-null <paramref name="driver"/> replaces or adds its provider.</summary>
 public static string Join(string original, string driver, string native)
 {
 // Same brace rule as Split: first '{' and last '}'.
 int open = original?.IndexOf('{') ?? -1;
 int close = original?.LastIndexOf('}') ?? -1;
 if (original is null || open < 0 || close <= open)
 {
 // No braced part to keep: a fresh string, e.g. driver "Oracle" and native "a=1" give
 // "provider=Oracle;connectionString={a=1}".
 return StringifyFormat.FormatSafe(
 "provider={0};connectionString={{{1}}}",
 driver ?? (original is null ? null : Split(original).DriverName),
 native);
 }

 string prefix = original.Substring(0, open);
 string suffix = original.Substring(close + 1);

 if (driver is not null)
 {
 var driverPair = Draritix.Data.ConnectionString
 .SplitIntoPairs(prefix)
 .FirstOrDefault(c => string.Equals(
 c.Name.Trim(),
 "provider",
 StringComparison.OrdinalIgnoreCase));

 // Replaces only the provider pair's span, keeping the other pairs and their spacing as they were.
 prefix = driverPair is null
 ? "provider=" + driver + ";" + prefix
 : prefix.Substring(0, driverPair.Start) + "provider=" + driver + prefix.Substring(driverPair.Start + driverPair.Length);
 }

 return prefix + "{" + native + "}" + suffix;
 }
 #endregion Connection strings

 /// <summary>A newly chosen data provider gets its own fields.</summary>
 private static void OnDriverChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
 {
 // Skipped while loadLastConnectionString sets the driver, which fills the fields itself.
 if (d is ConnectionStringBuilderViewModel viewModel && !viewModel.updatingFromText)
 viewModel.fillFields(null);
 }

 private void Ok(object _)
 {
 Close(true);
 }
 }
}
