using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Core;

namespace Draritix.Producer;

/// <summary>
/// Backs the structured connection form for one data container.
///
/// The form's string representation is never stored on its own: it is composed from the connection fields
/// whenever one changes, and the data container's connection string mirrors that composition. The raw text
/// editor is the exception, as text the driver did not recognize must survive an edit round trip.
///
/// The request editor does not have to know which provider this is: the manager instantiates the provider
/// and the provider's native builder and its own declared attributes describe its fields.
/// </summary>
public class ConnectionFormViewModel : AsyncNotifyObject
{
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly IProviderManager manager;
    private readonly Dictionary<string, string> fieldKeys = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
    private readonly SerializableDataContainer dataContainer;
    private IDataProvider provider;
    private ConnectionStringPatch patch = new ConnectionStringPatch(null, _pair => null);
    private bool composing;
    private string lastComposedText;
    private readonly HashSet<string> keywordsChangedBefore = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
    private string connectionStringBeforeTextEditing;

    public void CancelTextEditing()
    {
        // Restores the text captured when text editing started; nothing was applied to the fields
        // or container, as only ToggleEditAsText calls ApplyText.
        ConnectionString = connectionStringBeforeTextEditing;
        IsEditingAsText = false;
    }

    public void ToggleEditAsText()
    {
        if (IsEditingAsText)
        {
            // Leaving text mode applies the edited text before the flag flips; entering it applies
            // nothing.
            ApplyText(ConnectionString);
        }

        IsEditingAsText = !IsEditingAsText;
    }

    public ProviderAttributeChooserViewModel CreateAttributeChooser()
    {
        return new ProviderAttributeChooserViewModel(
            owner,
            executionOptions,
            DriverCommercialName,
            ChosenAttributes);
    }

    public ConnectionFormViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        SerializableDataContainer dataContainer)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        this.manager = manager;
        this.dataContainer = dataContainer ??
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgendle001",
                "Missing data container.");

        Fields = new AsyncObservableCollection<ConnectionFieldViewModel>();
        ChosenAttributes = new AsyncObservableCollection<ConnectionFieldViewModel>();
        Load();
        RefreshFilter();
    }

    /// <summary>
    /// The provider's fields, and the ones from the connection string that the provider does not know.
    /// </summary>
    public AsyncObservableCollection<ConnectionFieldViewModel> Fields { get; }

    public ObservableCollection<ConnectionFieldViewModel> FilteredItems { get; private set; } = [];

    public string SearchText
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    public string FilterStatusText
    {
        get => GetValue<string>();
        private set => SetValue(value);
    }

    protected override void OnValueChanged(string propertyName, object? oldValue, object? newValue)
    {
        switch (propertyName)
        {
            // Only the switch into text mode captures the string, so CancelTextEditing can return
            // to it.
            case nameof(IsEditingAsText) when newValue is true:
                connectionStringBeforeTextEditing = ConnectionString;
                break;
            case nameof(SearchText):
                RefreshFilter();
                break;
        }
    }

    /// <summary>
    /// Narrows the fields to those matching what was typed, keeping the order of the fields.
    /// </summary>
    public void RefreshFilter()
    {
        var search = SearchText;
        var filtered = Fields.Where(_x => _x.Matches(search)).ToList();

        FilteredItems = new ObservableCollection<ConnectionFieldViewModel>(filtered);
        FilterStatusText = string.IsNullOrWhiteSpace(search)
            ? null
            : DatabaseEditorTexts.DisplayingPar2.FormatSafe(filtered.Count, Fields.Count);

        OnPropertyChanged(nameof(FilteredItems));
    }

    /// <summary>
    /// The provider's attributes that are not shown on the form from the start; the attribute chooser offers them.
    /// </summary>
    public AsyncObservableCollection<ConnectionFieldViewModel> ChosenAttributes { get; }

    /// <summary>
    /// The single source of truth while the form is open: It is composed from the fields above.
    /// </summary>
    public string ConnectionString
    {
        get => GetValue<string>();
        set => SetValue(value);
    }

    /// <summary>
    /// Whether the composed form text is being edited instead of the fields.
    /// </summary>
    public bool IsEditingAsText
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    public string ProviderName => dataContainer.ProviderName;

    /// <summary>
    /// How the driver calls itself. Just the provider name when it says nothing about itself.
    /// </summary>
    public string DriverCommercialName => provider is GenericProvider generic
        ? DatabaseEditorTexts.Readable(owner, executionOptions, generic.CommercialName, dataContainer.ProviderName)
        : dataContainer.ProviderName;

    public int MoreAttributeCount => ChosenAttributes.Count;

    public string MoreAttributesText => DatabaseEditorTexts.MoreAttributesPar1.FormatSafe(MoreAttributeCount);

    /// <summary>
    /// Whether the connection string was edited directly as text.
    /// </summary>
    public bool WasEditedAsText { get; private set; }

    /// <summary>
    /// The keywords that differ from the connection string the form opened on.
    ///
    /// Keywords changed before a text edit are included even when a later edit put the value back.
    /// </summary>
    public HashSet<string> GetChangedKeywords()
    {
        // Differences against the current baseline only; a text edit resets that baseline, so
        // earlier changes come from keywordsChangedBefore.
        var result = patch.GetChangedKeywords(Fields.Concat(ChosenAttributes));

        result.UnionWith(keywordsChangedBefore);

        return result;
    }

    private void Load()
    {
        Fields.Clear();
        ChosenAttributes.Clear();
        fieldKeys.Clear();
        // A bare patch first, so the early return without a provider still has a baseline and
        // GetChangedKeywords works.
        patch = new ConnectionStringPatch(dataContainer.ConnectionString, _pair => null);

        var providerName = dataContainer.ProviderName;
        if (string.IsNullOrEmpty(providerName) || manager == null)
        {
            // Without a provider: No form to offer, only the raw string.
            lastComposedText = patch.BaselineText;
            ConnectionString = lastComposedText;
            return;
        }

        provider = manager.InstantiateProvider(owner, executionOptions, null, providerName);

        var stored = dataContainer.GetConnectionAttributes(owner, executionOptions, true, out _);
        var storedByFieldKey = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
        var unresolved = new List<ConnectionStringAttribute>();

        var nativeProperties = GetNativeProperties();

        // Keys are registered before the stored pairs are resolved, so a stored name can match a
        // native keyword or attribute code whichever comes first. Duplicates keep the first entry,
        // native keywords taking precedence over attribute codes.
        foreach (var property in nativeProperties)
        {
            var key = property.DisplayName ?? property.Name;

            if (!fieldKeys.ContainsKey(key))
            {
                fieldKeys.Add(key, key);
            }
        }

        foreach (var attribute in GetFormAttributes())
        {
            if (!fieldKeys.ContainsKey(attribute.Code))
            {
                fieldKeys.Add(attribute.Code, attribute.Code);
            }
        }

        if (stored != null)
        {
            foreach (var pair in stored)
            {
                var value = pair.GetValue()
                    ?.ToString();

                var fieldKey = ResolveFieldKey(pair.Name, value);

                if (fieldKey == null)
                {
                    // Pairs that match no field are kept aside and added after the provider's
                    // fields, so they end up as Other fields with the largest order.
                    unresolved.Add(pair);
                    continue;
                }

                storedByFieldKey[fieldKey] = value;
            }
        }

        AddNativeFields(nativeProperties, storedByFieldKey);
        AddAttributeFields(storedByFieldKey);

        foreach (var pair in unresolved)
        {
            AddOtherField(pair.Name, pair.GetValue()
                ?.ToString());
        }

        // Binding needs the complete field list, so it runs after all fields, chosen attributes
        // included, exist.
        BindPairs(dataContainer.ConnectionString);
        OrderSetFieldsFirst();
        Compose();
    }

    private List<PropertyDescriptor> GetNativeProperties()
    {
        var result = new List<PropertyDescriptor>();
        var builder = CreateNativeBuilder();
        if (builder == null)
        {
            return result;
        }

        foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(builder))
        {
            // The builder's own ConnectionString property is the composed whole, not a keyword,
            // and read-only properties cannot be written back.
            if (property.IsReadOnly || string.Equals(property.Name, "ConnectionString"))
            {
                continue;
            }

            result.Add(property);
        }

        return result;
    }

    /// <summary>
    /// Every attribute the provider declares that may be set from the connection string, is not obsolete and
    /// may be shown, ordered by log-on group, display order and code.
    /// </summary>
    private List<IProviderAttribute> GetFormAttributes()
    {
        if (provider == null)
        {
            return [];
        }

        var result = provider.ProviderAttributes
            .Where(_x =>
                _x.AllowSetFromConnectionString &&
                !_x.Obsoleted &&
                _x.ValueDisplaySecurityLevel !=
                ProviderAttributeValueDisplaySecurityLevel.Hide)
            .ToList();

        result.Sort(
            (_a, _b) =>
            {
                // A missing category sorts as group 0. Code breaks ties, giving a stable order for
                // equal group and display order.
                var groupComparison = Comparer<int>.Default.Compare(
                    _a.Category
                        ?.LogOnGroupOrder ?? 0,
                    _b.Category
                        ?.LogOnGroupOrder ?? 0);

                if (groupComparison != 0)
                {
                    return groupComparison;
                }

                var orderComparison = Comparer<int>.Default.Compare(_a.DisplayOrder, _b.DisplayOrder);
                if (orderComparison != 0)
                {
                    return orderComparison;
                }

                return Comparer<string>.Default.Compare(_a.Code, _b.Code);
            });

        return result;
    }

    private void AddNativeFields(
        List<PropertyDescriptor> nativeProperties,
        Dictionary<string, string> storedByFieldKey)
    {
        var order = 0;

        foreach (var property in nativeProperties)
        {
            var key = property.DisplayName ?? property.Name;
            var obsolete = property.Attributes[typeof(System.ObsoleteAttribute)] is System.ObsoleteAttribute;
            bool isSet = storedByFieldKey.TryGetValue(key, out var storedValue);

            // Older keywords that still work but that the driver itself discourages stay off the form.
            if (obsolete && !isSet)
            {
                continue;
            }

            var isPassword = property.Attributes[typeof(PasswordPropertyTextAttribute)] is PasswordPropertyTextAttribute password &&
                             password.Password;

            var field = new ConnectionFieldViewModel(
                key,
                property.DisplayName,
                string.IsNullOrEmpty(property.Description)
                    ? NativeKeywordHints.Find(dataContainer.ProviderName, key)
                    : property.Description,
                null,
                property.PropertyType,
                ProviderAttributeValueKind.Text,
                null,
                property.Attributes[typeof(System.ComponentModel.DefaultValueAttribute)] is
                    System.ComponentModel.DefaultValueAttribute defaultValue
                    ? defaultValue.Value
                    : null,
                isPassword,
                false,
                order += 10,
                ConnectionFieldSource.Native);

            if (isSet)
            {
                field.SetBaseline(storedValue);
            }

            field.ValueChanged += Field_ValueChanged;
            Fields.Add(field);
        }
    }

    /// <summary>
    /// Fields for the provider's own attributes the connection does not already carry as a native keyword.
    /// </summary>
    private void AddAttributeFields(Dictionary<string, string> storedByFieldKey)
    {
        foreach (var attribute in GetFormAttributes())
        {
            // A native keyword with the same name as the attribute code already holds the value,
            // so a second field would patch the same entry twice.
            if (Fields.Any(_x => _x.Source == ConnectionFieldSource.Native &&
                                 string.Equals(_x.Key, attribute.Code, System.StringComparison.OrdinalIgnoreCase)))
            {
                continue;
            }

            var field = new ConnectionFieldViewModel(
                attribute.Code,
                DatabaseEditorTexts.Readable(owner, executionOptions, attribute.Label, attribute.Code),
                DatabaseEditorTexts.ReadableDescription(owner, executionOptions, attribute.Description),
                attribute.Category,
                attribute.Type,
                attribute.ValueKind,
                attribute.AllowedValues,
                attribute.DefaultValue,
                IsSecret(attribute),
                attribute.Required,
                attribute.DisplayOrder,
                ConnectionFieldSource.Attribute);

            var isSet = storedByFieldKey.TryGetValue(attribute.Code, out var storedValue);
            if (isSet)
            {
                field.SetBaseline(storedValue);
            }

            field.ValueChanged += Field_ValueChanged;

            // A field that may be set at log-on, or that the connection already carries, is on the form from the
            // start; the rest wait in the chooser until the user asks for them.
            if (attribute.AllowSetFromLogOn || isSet)
            {
                Fields.Add(field);
            }
            else
            {
                ChosenAttributes.Add(field);
            }
        }
    }

    private ConnectionFieldViewModel AddOtherField(string name, string value)
    {
        var field = new ConnectionFieldViewModel(
            name.Trim(),
            name.Trim(),
            null,
            null,
            typeof(string),
            ProviderAttributeValueKind.Text,
            null,
            null,
            false,
            false,
            int.MaxValue,
            ConnectionFieldSource.Other);

        field.SetBaseline(value);
        field.ValueChanged += Field_ValueChanged;
        Fields.Add(field);
        return field;
    }

    /// <summary>
    /// Finds the field a stored connection string name belongs to: By attribute code or native keyword name,
    /// or by the keyword the native builder stores the name under.
    /// </summary>
    private string ResolveFieldKey(string name, string value)
    {
        var normalized = name.Trim();

        if (fieldKeys.TryGetValue(normalized, out var key))
        {
            return key;
        }

        var custom = GetNativeKeyword(normalized, value);
        // Null when the name is neither a known key nor a synonym the builder maps to one; callers
        // then treat it as an unknown keyword.
        return custom != null && fieldKeys.TryGetValue(custom, out key)
            ? key
            : null;
    }

    /// <summary>
    /// The keyword the native builder stores the name under, or null when the provider does not take it.
    /// </summary>
    private string GetNativeKeyword(string keyword, string value)
    {
        var nativeKeyword = ConnectionStringPatch.GetNativeKeyword(
            CreateNativeBuilder,
            keyword,
            value,
            out var exception);

        if (exception != null)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The driver of this platform does not take the keyword '" + keyword + "', which is kept in the connection string as written: " + exception.Message,
                "itgendbd013",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                exception.GetNoExecutionOptionsHandlerId());
        }

        return nativeKeyword;
    }

    private DbConnectionStringBuilder CreateNativeBuilder() =>
        (provider as IConnectionDataProvider)?.CreateNativeConnectionStringBuilder(owner, executionOptions);

    /// <summary>
    /// Recomputes which entry of a connection string a form field patches: Native keywords first with their
    /// synonyms, the provider's own attributes otherwise.
    /// </summary>
    private void BindPairs(string connectionString)
    {
        var all = Fields.Concat(ChosenAttributes)
            .ToList();

        patch = new ConnectionStringPatch(
            connectionString,
            _pair =>
            {
                // An unresolved name falls back to its trimmed form, matching the key
                // AddOtherField gave that field.
                var key = ResolveFieldKey(_pair.Name, _pair.Value) ?? _pair.Name.Trim();

                return all.FirstOrDefault(_x => string.Equals(_x.Key, key, System.StringComparison.OrdinalIgnoreCase));
            });
    }

    /// <summary>
    /// Puts the fields that are set at the top, followed by the others ordered by label.
    /// </summary>
    private void OrderSetFieldsFirst()
    {
        var set = Fields.Where(_x => _x.IsSet)
            .ToList();
        var unset = Fields.Where(_x => !_x.IsSet)
            .OrderBy(_x => _x.Label, System.StringComparer.CurrentCultureIgnoreCase)
            .ToList();

        // With all fields set or none set, the existing order is kept; otherwise unset fields are
        // re-sorted by label while set fields keep their order.
        if (set.Count == 0 || unset.Count == 0)
        {
            return;
        }

        Fields.Clear();
        foreach (var field in set)
        {
            Fields.Add(field);
        }

        foreach (var field in unset)
        {
            Fields.Add(field);
        }
    }

    /// <summary>
    /// Whether the attribute's value is a credential for display purposes. The declared level decides when it
    /// marks a password; otherwise the name and type are the fallback.
    /// </summary>
    private static bool IsSecret(IProviderAttribute attribute)
    {
        // SQL to run on opening the connection is never treated as a secret.
        if (string.Equals(attribute.Code, "on-open-sql", System.StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (attribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Obfuscate)
        {
            return true;
        }

        // The name check only applies to strings; a numeric or boolean attribute whose code
        // contains "key" is never masked.
        if (attribute.Type != typeof(string))
        {
            return false;
        }

        var code = attribute.Code ?? string.Empty;
        // A substring match, so any string attribute whose code contains "key", "token", "secret"
        // or "password" is masked.
        return code.IndexOf("password", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
               code.IndexOf("key", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
               code.IndexOf("token", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
               code.IndexOf("secret", System.StringComparison.OrdinalIgnoreCase) >= 0;
    }

    private void Field_ValueChanged(
        object sender,
        System.EventArgs e)
    {
        // Each field change recomposes the whole string and writes it to the container at once.
        if (!composing)
        {
            Compose();
        }
    }

    /// <summary>
    /// Patches the connection string from the fields and stores it on the container.
    /// </summary>
    public void Compose()
    {
        // The flag stops Field_ValueChanged from composing again while the fields are being
        // written here; without it each field update would recompose mid-pass.
        composing = true;
        try
        {
            // Every field patches the string, chosen attributes included, so a value set through
            // the chooser reaches the text even though the field is not on the form.
            lastComposedText = patch.Apply(Fields.Concat(ChosenAttributes));
            ConnectionString = lastComposedText;
            dataContainer.ConnectionString = lastComposedText;
        }
        finally
        {
            composing = false;
        }
    }

    /// <summary>
    /// Applies the text the user edited directly: Editing is not compatible with keeping the fields patched,
    /// so the typed string wins and the fields follow it.
    /// </summary>
    public void ApplyText(string connectionString)
    {
        // Fields are reset and refilled below, and each SetBaseline may raise ValueChanged; the
        // flag keeps those from composing over the text the user typed.
        composing = true;
        try
        {
            var previous = lastComposedText;

            // Ordinal comparison, so a change of case in a value counts as an edit. Keywords that
            // already differed through the fields are kept before the patch is rebuilt, as
            // BindPairs below replaces the baseline they were measured against.
            if (!string.Equals(previous, connectionString, System.StringComparison.Ordinal))
            {
                // Keywords changed only as text are flagged too.
                keywordsChangedBefore.UnionWith(
                    patch.GetChangedKeywords(Fields.Concat(ChosenAttributes)));
                keywordsChangedBefore.UnionWith(GetDifferingKeywords(previous, connectionString));
                WasEditedAsText = true;
            }

            // The typed text is stored as written, so entries the driver does not recognize
            // survive instead of being dropped by a recomposition.
            dataContainer.ConnectionString = connectionString;

            // Fields the provider does not know are rebuilt from the text; the others are reset and filled from it.
            foreach (var field in Fields.Concat(ChosenAttributes)
                         .ToList())
            {
                // Other fields only exist for keywords of the old text; they are removed rather
                // than cleared so a keyword deleted from the text does not stay behind as an empty
                // field.
                if (field.Source == ConnectionFieldSource.Other)
                {
                    Fields.Remove(field);
                }
                else
                {
                    field.SetBaseline(null);
                }
            }

            var attributes = dataContainer.GetConnectionAttributes(owner, executionOptions, true, out _);
            if (attributes != null)
            {
                foreach (var pair in attributes)
                {
                    var value = pair.GetValue()
                        ?.ToString();

                    var fieldKey = ResolveFieldKey(pair.Name, value);
                    var field = fieldKey == null
                        ? null
                        : Fields.Concat(ChosenAttributes)
                            .FirstOrDefault(_x => string.Equals(_x.Key, fieldKey,
                                System.StringComparison.OrdinalIgnoreCase));

                    if (field == null)
                    {
                        AddOtherField(pair.Name, value);
                    }
                    else
                    {
                        field.SetBaseline(value);
                    }
                }
            }

            // The patch is rebuilt on the new text, so later field edits patch this string and
            // changed keywords are measured against it; keywordsChangedBefore keeps the earlier
            // ones.
            BindPairs(connectionString);
            // Set before ConnectionString so the next comparison in ApplyText starts from the text
            // just applied.
            lastComposedText = connectionString;
            ConnectionString = connectionString;
            RefreshFilter();
        }
        finally
        {
            composing = false;
        }
    }

    /// <summary>
    /// The keywords whose values differ between two connection strings, or that only one of them carries.
    /// </summary>
    private static IEnumerable<string> GetDifferingKeywords(string x, string y)
    {
        var pairsX = ToPairs(x);
        var pairsY = ToPairs(y);

        foreach (var keyword in pairsX.Keys.Union(pairsY.Keys, System.StringComparer.OrdinalIgnoreCase))
        {
            var inX = pairsX.TryGetValue(keyword, out var valueX);
            var inY = pairsY.TryGetValue(keyword, out var valueY);

            // A keyword present in both with equal values, compared ordinally, does not count; one
            // with a different case of name is the same keyword.
            if (inX != inY || !string.Equals(valueX, valueY))
            {
                yield return keyword;
            }
        }
    }

    private static Dictionary<string, string> ToPairs(string connectionString)
    {
        var result = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);

        foreach (var pair in Draritix.Data.ConnectionString.SplitIntoPairs(connectionString))
        {
            // A repeated keyword keeps its last value; names are trimmed but values are not, so
            // surrounding spaces in a value count as a difference.
            result[pair.Name.Trim()] = pair.Value;
        }

        return result;
    }

    /// <summary>
    /// Required fields without a value: A provider fills the rest from its preset, but cannot guess these.
    /// </summary>
    public IEnumerable<ConnectionFieldViewModel> GetMissingRequiredFields() =>
        Fields.Concat(ChosenAttributes)
            .Where(_x => _x.IsRequired && !_x.IsSet);
}
