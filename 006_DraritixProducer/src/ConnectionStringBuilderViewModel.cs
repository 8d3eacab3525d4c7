/*
 * Edits a connection string of the form provider=<driver>;…{<native text>}… by breaking its native
 * part into one field per writable property of the driver's own DbConnectionStringBuilder. Read
 * splits the text, selects the driver and calls LoadFields. LoadFields builds the fields and a
 * ConnectionStringPatch that maps each key=value pair of the original native text to a field.
 * Every field edit then runs Compose, which applies the patch and rebuilds ConnectionString
 * through Join. The composing flag blocks reentrant composing and keeps a programmatic driver
 * selection from reloading the fields, while a user's choice of another driver rebuilds the fields
 * with no native text.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows.Input;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

public class ConnectionStringBuilderViewModel
    : AsyncNotifyViewModel
{
    /// <summary>
    /// Null when DataContext.Current is null; then no drivers and no fields are loaded.
    /// </summary>
    private readonly ConnectionManager manager;

    /// <summary>
    /// The initial patch has no text and maps no pair to a field; LoadFields replaces it.
    /// </summary>
    private ConnectionStringPatch nativePatch = new ConnectionStringPatch(null, _pair => null);

    /// <summary>
    /// True while Compose runs or Read sets SelectedDriver; it blocks nested Compose calls and the
    /// LoadFields(null) reload in OnValueChanged.
    /// </summary>
    private bool composing;
    /// <summary>
    /// The text and driver as first read; Compose compares against them to decide whether to hand
    /// back the exact original or to replace the provider value.
    /// </summary>
    private string originalText;
    private string originalDriver;

    public ConnectionStringBuilderViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string title,
            string connectionString
        )
        : base(owner, executionOptions)
    {
        Title = title;

        manager = DataContext.Current?.GetConnectionManager(owner, executionOptions);

        Drivers = new AsyncObservableCollection<string>();
        Fields = new AsyncObservableCollection<ConnectionFieldViewModel>();

        OkCommand = new RelayCommand(
            _o => Close(true));

        // Drivers must be filled before Read, so the parsed driver name can be matched to a
        // registered one.
        LoadDrivers(owner, executionOptions);

        Read(connectionString);
    }

    public string Title { get; }

    public AsyncObservableCollection<string> Drivers { get; }

    public AsyncObservableCollection<ConnectionFieldViewModel> Fields { get; }

    public string SelectedDriver
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public string ConnectionString
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public ICommand OkCommand { get; }

    /// <summary>
    /// Lists registered connection provider names in the manager's preference order, skipping
    /// service providers, non-connection providers, empty names and duplicates. A failure is
    /// reported and leaves the list partly filled.
    /// </summary>
    private void LoadDrivers(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (manager == null)
        {
            return;
        }

        try
        {
            foreach (var x in manager.GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions))
            {
                if (x is GenericProvider gp && gp.IsServiceProvider)
                {
                    continue;
                }

                if (x is IConnectionDataProvider
                        && !string.IsNullOrEmpty(x.Name)
                        && !Drivers.Contains(x.Name))
                {
                    Drivers.Add(x.Name);
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    private void Read(string connectionString)
    {
        originalText = connectionString;
        ConnectionString = connectionString;

        // Blank text leaves no driver selected and no fields, though ConnectionString still holds
        // the text.
        if (string.IsNullOrWhiteSpace(connectionString))
        {
            return;
        }

        var (driverName, native) = Split(connectionString);

        originalDriver = driverName;

        if (!string.IsNullOrEmpty(driverName))
        {
            var matched = Drivers.FirstOrDefault(
                x => string.Equals(x, driverName, StringComparison.OrdinalIgnoreCase));

            // The flag stops OnValueChanged from calling LoadFields(null), which would drop the
            // native text; the fields are loaded from that text right after. A driver name that is
            // not registered is kept as written.
            composing = true;

            try
            {
                SelectedDriver = matched ?? driverName;
            }
            finally
            {
                composing = false;
            }

            LoadFields(native);
        }
    }

    private void LoadFields(string native)
    {
        Fields.Clear();

        // Reset first, so an early return leaves a patch of the new native text that maps no pair
        // to a field.
        nativePatch = new ConnectionStringPatch(native, _pair => null);

        var driverName = SelectedDriver;

        if (manager == null || string.IsNullOrEmpty(driverName))
        {
            return;
        }

        try
        {
            // Concrete driver instance for the native connection string builder.

            var provider
                = manager.InstantiateProvider(Owner, ExecutionOptions, driverName);

            Func<DbConnectionStringBuilder> createBuilder
                = () => provider?.CreateNativeConnectionStringBuilder(Owner, ExecutionOptions);

            var builder = createBuilder();

            if (builder == null)
            {
                return;
            }

            // Native text the builder rejects is ignored, so the fields are still listed, just
            // without values taken from it.
            if (!string.IsNullOrWhiteSpace(native))
            {
                try
                {
                    builder.ConnectionString = native;
                }
                catch (Exception)
                {
                }
            }

            int order = 0;

            foreach (PropertyDescriptor descriptor in
                     TypeDescriptor.GetProperties(builder).Cast<PropertyDescriptor>())
            {
                // The ConnectionString property is skipped because it would duplicate the whole
                // text as one field.
                if (descriptor.IsReadOnly
                    || string.Equals(descriptor.Name, "ConnectionString", StringComparison.Ordinal)
                    || descriptor.Attributes[typeof(ObsoleteAttribute)] is ObsoleteAttribute)
                {
                    continue;
                }

                var key = descriptor.DisplayName ?? descriptor.Name;

                // Properties marked as password text become hidden fields.
                var hidden
                    = descriptor.Attributes[typeof(PasswordPropertyTextAttribute)]
                      is PasswordPropertyTextAttribute password
                      && password.Password;

                var field = new ConnectionFieldViewModel(
                    key,
                    descriptor.DisplayName,
                    descriptor.Description,
                    null,
                    descriptor.PropertyType,
                    ProviderAttributeValueKind.Text,
                    null,
                    descriptor.Attributes[typeof(DefaultValueAttribute)] is DefaultValueAttribute defaultValue
                        ? defaultValue.Value
                        : null,
                    hidden,
                    false,
                    order += 10,
                    ConnectionFieldSource.Native);

                // A baseline is set only for keywords the parsed text actually set, so untouched
                // fields start without one.
                if (builder.ShouldSerialize(key) && builder.TryGetValue(key, out var stored))
                {
                    field.SetBaseline(stored?.ToString());
                }

                field.ValueChanged += Field_ValueChanged;

                Fields.Add(field);
            }

            // Re-read the original native text; this time each keyword is matched
            // back to its builder property (synonyms, case) for the patch.

            var fields = Fields.ToList();

            // A pair is first matched by its trimmed name against the field keys, ignoring case.
            // Otherwise a fresh builder from createBuilder names the property keyword behind the
            // pair, and that keyword is matched instead; a pair with no match stays unmapped.
            nativePatch = new ConnectionStringPatch(native, _pair =>
            {
                var direct = fields.FirstOrDefault(
                    _x => string.Equals(_x.Key, _pair.Name.Trim(), StringComparison.OrdinalIgnoreCase));

                if (direct != null)
                {
                    return direct;
                }

                var nativeKeyword
                    = ConnectionStringPatch.GetNativeKeyword(createBuilder, _pair.Name, _pair.Value, out _);

                return nativeKeyword != null
                    ? fields.FirstOrDefault(
                        _x => string.Equals(_x.Key, nativeKeyword, StringComparison.OrdinalIgnoreCase))
                    : null;
            });

            // Runs once so that ConnectionString reflects the new fields; an unedited text comes
            // back unchanged.
            Compose();
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, ExecutionOptions, null, ex);
        }
    }

    private void Field_ValueChanged(object sender, EventArgs e)
    {
        Compose();
    }

    private void Compose()
    {
        if (composing)
        {
            return;
        }

        composing = true;

        try
        {
            var native = nativePatch.Apply(Fields);

            // Case is ignored, so reselecting the same driver in different case does not count as
            // a change.
            var driverChanged
                = !string.Equals(SelectedDriver, originalDriver, StringComparison.OrdinalIgnoreCase);

            // Unedited: give back the exact text.

            if (!driverChanged
                && originalText != null
                && string.Equals(native, nativePatch.BaselineText, StringComparison.Ordinal))
            {
                ConnectionString = originalText;
                return;
            }

            // The driver is passed only when it changed, so otherwise the provider pair in the
            // original text stays untouched.
            ConnectionString = Join(
                originalText,
                driverChanged ? SelectedDriver : null,
                native);
        }
        finally
        {
            composing = false;
        }
    }

    // Splits into the concrete driver ("provider") and its native body (between the braces).

    public static (string driverName, string native) Split(string connectionString)
    {
        string driver = null;
        string native = null;

        // Expects a non-null string. "provider=Foo;connectionString={Server=a;Db=b}" gives driver
        // Foo and native "Server=a;Db=b"; without a '}' after the first '{', native is null.
        var brace = connectionString.IndexOf('{');

        var before = brace >= 0 ? connectionString.Substring(0, brace) : connectionString;

        // Braces enclose the driver's native connection string,
        // embedded ';'s included.

        var close = connectionString.LastIndexOf('}');

        if (brace >= 0 && close > brace)
        {
            native = connectionString.Substring(brace + 1, close - brace - 1);
        }

        // Only the text before the first brace is searched for provider, so a provider keyword
        // inside the native text is ignored; when several appear, the last one wins.
        foreach (var part in before.Split(';'))
        {
            var keyValue = part.Split(new[] { '=' }, 2);

            if (keyValue.Length == 2
                && string.Equals(keyValue[0].Trim(), "provider", StringComparison.OrdinalIgnoreCase))
            {
                driver = keyValue[1].Trim();
            }
        }

        return (driver, native);
    }

    // Recompose while preserving the text around the braces:
    // the native body replaces the braces' interior.

    public static string Join(string original, string driver, string native)
    {
        var brace = original?.IndexOf('{') ?? -1;
        var close = original?.LastIndexOf('}') ?? -1;

        // Without a usable brace pair, a new provider/connectionString text is built, using the
        // given driver or else the one parsed from original.
        if (original == null || brace < 0 || close <= brace)
        {
            return "provider={0};connectionString={{{1}}}".FormatSafe(driver ?? (original == null ? null : Split(original).driverName), native);
        }

        // The text before the first '{' and after the last '}' is kept verbatim, so the other
        // options and formatting survive.
        var front = original.Substring(0, brace);
        var back = original.Substring(close + 1);

        if (driver != null)
        {
            // The span that SplitIntoPairs reports for the provider pair is replaced in place;
            // when there is no such pair, a new one is put in front.
            var pair = Draritix.Data.ConnectionString.SplitIntoPairs(front).FirstOrDefault(
                _x => string.Equals(_x.Name.Trim(), "provider", StringComparison.OrdinalIgnoreCase));

            front = pair == null
                ? "provider=" + driver + ";" + front
                : front.Substring(0, pair.Start) + "provider=" + driver
                  + front.Substring(pair.Start + pair.Length);
        }

        return front + "{" + native + "}" + back;
    }

    protected override void OnValueChanged(string propertyName, object oldValue, object newValue)
    {
        // A user's driver choice rebuilds the fields with no native text, so values entered for
        // the previous driver are not carried over; the composing check lets Read set
        // SelectedDriver without this reload.
        if (propertyName == "SelectedDriver" && !composing)
        {
            LoadFields(null);
        }
    }
}
