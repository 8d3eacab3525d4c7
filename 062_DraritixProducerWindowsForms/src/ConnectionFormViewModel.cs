using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// ViewModel voor DataSource.ConnectionString
  /// </summary>
  public class ConnectionFormViewModel : AsyncDependencyObject
  {
    public static readonly DependencyProperty ConnectionStringProperty =
      DependencyProperty.Register(
        nameof(ConnectionString),
        typeof(string),
        typeof(ConnectionFormViewModel)
      );

    public static readonly DependencyProperty IsEditingAsTextProperty =
      DependencyProperty.Register(
        nameof(IsEditingAsText),
        typeof(bool),
        typeof(ConnectionFormViewModel)
      );

    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    private readonly IProviderManager _manager;
    private readonly SerializableDataContainer _dataContainer;

    // Maps a connection-string keyword to the key of the field that owns it. Built from the
    // properties of the native connection string builder and the provider's attributes.
    private readonly Dictionary<string, string> _pmConnectionKeywordToFieldKey =
      new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    // Keywords typed by hand in the text box which must be kept as written.
    private readonly HashSet<string> _pmRawKeywordsToRetain =
      new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    private IDataProvider _provider;

    // True while this ViewModel propagates a change itself, so field changes raised meanwhile
    // do not compose the connection string again.
    private bool _vmAreUpdatesSerialized;

    private string _vmConnectionString;

    private ConnectionStringTemplate _vmTemplate = new ConnectionStringTemplate(null, c => null);

    public AsyncObservableCollection<ConnectionFieldViewModel> Fields { get; }

    public AsyncObservableCollection<ConnectionFieldViewModel> ChosenAttributes { get; }

    public string ConnectionString
    {
      get => GetValue<string>(ConnectionStringProperty);
      set => SetValue<string>(ConnectionStringProperty, value);
    }

    public bool IsEditingAsText
    {
      get => GetValue<bool>(IsEditingAsTextProperty);
      set => SetValue<bool>(IsEditingAsTextProperty, value);
    }

    public string ProviderName => _dataContainer.ProviderName;

    public string DriverCommercialName
    {
      get
      {
        var genericProvider = _provider as GenericProvider;

        // Without a GenericProvider, the provider name itself is shown.
        return genericProvider == null
                 ? _dataContainer.ProviderName
                 : DatabaseEditorTexts.Readable(_owner, _executionOptions, genericProvider.CommercialName, _dataContainer.ProviderName);
      }
    }

    public int MoreAttributeCount => ChosenAttributes.Count;

    // Set to true once the connection string was changed by hand in the text box.
    public bool WasEditedAsText { get; private set; }

    /// <summary>
    /// Keywords that were changed, including those changed by hand in the connection-string text box.
    /// </summary>
    /// <returns></returns>
    public HashSet<string> GetChangedKeywords()
    {
      var result = _vmTemplate.GetChangedKeywords(Fields.Concat(ChosenAttributes));

      // If it was a type of keyword where we should not overwrite the native value, then
      // also pass it along.
      result.UnionWith(_pmRawKeywordsToRetain);

      return result;
    }

    public ConnectionFormViewModel(
      GlobalState     owner,
      ExecutionOptions executionOptions,
      IProviderManager manager,
      SerializableDataContainer dataContainer
    )
    {
      _owner            = owner;
      _executionOptions = executionOptions;
      _manager          = manager;
      // The data container is the only required argument. Owner, options and manager may be null,
      // and a null manager leads Initialize into the text-only fallback.
      _dataContainer    = dataContainer ?? throw new DraritixSystemException(owner, executionOptions, "itgendle001", "Missing data container.");

      Fields = new AsyncObservableCollection<ConnectionFieldViewModel>();
      ChosenAttributes        = new AsyncObservableCollection<ConnectionFieldViewModel>();

      // Prepare model data properties.
      Initialize();
    }

    private void Initialize()
    {
      Fields.Clear();
      ChosenAttributes.Clear();
      _pmConnectionKeywordToFieldKey.Clear();

      _vmTemplate = new ConnectionStringTemplate(_dataContainer.ConnectionString, c => null);

      // Without a provider name or manager, no fields are created and the template's resolver
      // returns null for every parameter. The text box is then the only way to edit.
      if (string.IsNullOrEmpty(_dataContainer.ProviderName) || _manager == null)
      {
        // No way to expand the form - fall back to the single connection-string text box.
        _vmConnectionString = _vmTemplate.NormalizedConnectionString;
        ConnectionString    = _vmConnectionString;

        return;
      }

      _provider = _manager.InstantiateProvider(_owner, _executionOptions, null, _dataContainer.ProviderName);

      // Collect all attributes from the connection.

      var storedByParameter = _dataContainer.GetConnectionAttributes(_owner, _executionOptions, true, out _);

      var storedByFieldKey = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      var parameterExtras  = new List<ConnectionStringAttribute>();

      // Step 1: native properties (e.g. Host, User ID, ...).

      var nativeProperties = _pmGetNativeProperties();

      // Steps 1 and 2 must fill the keyword map before step 3, because _pmResolveFieldKey looks
      // keywords up in it. When a keyword appears twice, the first entry wins, so a native
      // property takes precedence over a provider attribute with the same code.
      foreach (var nativeProperty in nativeProperties)
      {
        var keyword = nativeProperty.DisplayName ?? nativeProperty.Name;

        if (!_pmConnectionKeywordToFieldKey.ContainsKey(keyword))
        {
          _pmConnectionKeywordToFieldKey.Add(keyword, keyword);
        }
      }

      // Step 2: provider attributes that are not surfaced by a native property.

      foreach (var attribute in _pmGetSortedUserProviderAttributes())
      {
        if (!_pmConnectionKeywordToFieldKey.ContainsKey(attribute.Code))
        {
          _pmConnectionKeywordToFieldKey.Add(attribute.Code, attribute.Code);
        }
      }

      // Step 3: assign the stored values to the fields they belong to. Stored values that do not
      // belong to any field (custom attributes) are collected separately.

      if (storedByParameter != null)
      {
        foreach (var storedAttribute in storedByParameter)
        {
          // A null stored value remains null and is passed on as the baseline.
          var storedValue   = storedAttribute.GetValue()?.ToString();

          var fieldKey = _pmResolveFieldKey(storedAttribute.Name, storedValue);

          if (fieldKey == null)
          {
            parameterExtras.Add(storedAttribute);

            continue;
          }

          storedByFieldKey[fieldKey] = storedValue;
        }
      }

      // Step 4: native properties and provider attributes that are surfaced as fields.

      _pmAddNativeFields (nativeProperties,           storedByFieldKey);
      _pmAddAttributeFields(storedByFieldKey);

      // Step 5: stored custom attributes.

      foreach (var extra in parameterExtras)
      {
        _pmAddCustomField(extra.Name, extra.GetValue()?.ToString());
      }

      // The template is built after all fields exist, including custom ones, so that every
      // parameter in the stored string maps to a field.
      _pmAlignFieldKeywords(_dataContainer.ConnectionString);

      _pmReorderFieldsForConnectionEdit();

      Compose();
    }

    // The writable properties of the provider's native connection string builder.
    private List<PropertyDescriptor> _pmGetNativeProperties()
    {
      var properties = new List<PropertyDescriptor>();

      var builder = _pmCreateNativeConnectionStringBuilder();

      if (builder == null)
      {
        return properties;
      }

      foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(builder))
      {
        // The builder's own ConnectionString property holds the whole string rather than a single
        // keyword, so it is not offered as a field.
        if (propertyDescriptor.IsReadOnly || string.Equals(propertyDescriptor.Name, nameof(builder.ConnectionString), StringComparison.Ordinal))
        {
          continue;
        }

        properties.Add(propertyDescriptor);
      }

      return properties;
    }

    // The provider's own attributes that can be supplied from a connection string.
    private List<IProviderAttribute> _pmGetSortedUserProviderAttributes()
    {
      if (_provider == null)
      {
        return new List<IProviderAttribute>();
      }

      var attributes =
        _provider.ProviderAttributes
                 .Where(c => c.AllowSetFromConnectionString && !c.Obsoleted &&
                             c.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Hide)
                 .ToList();

      attributes.Sort(
        (c, d) =>
          {
            // A missing category sorts as group 0. Ties are broken by DisplayOrder and then by
            // Code, using the default string comparer, which is culture-sensitive.
            var groupComparison = Comparer<int>.Default.Compare(c.Category?.LogOnGroupOrder ?? 0, d.Category?.LogOnGroupOrder ?? 0);

            if (groupComparison != 0)
            {
              return groupComparison;
            }

            var orderComparison = Comparer<int>.Default.Compare(c.DisplayOrder, d.DisplayOrder);

            return orderComparison != 0
                     ? orderComparison
                     : Comparer<string>.Default.Compare(c.Code, d.Code);
          }
      );

      return attributes;
    }

    private void _pmAddNativeFields(
      List<PropertyDescriptor> properties,
      Dictionary<string, string>    storedByFieldKey
    )
    {
      var nextDisplayOrder = 0;

      foreach (var propertyDescriptor in properties)
      {
        var key                = propertyDescriptor.DisplayName ?? propertyDescriptor.Name;
        // An obsolete property is shown only when the stored string still uses it, so that its
        // value can be seen and removed.
        var isObsoleted        = (propertyDescriptor.Attributes[typeof(ObsoleteAttribute)] as ObsoleteAttribute) != null;
        bool hasStoredValue    = storedByFieldKey.TryGetValue(key, out var stored);

        if (isObsoleted && !hasStoredValue)
        {
          // An obsoleted property that is not present in the connection string is of no
          // interest anymore.
          continue;
        }

        var isSensitive =
          propertyDescriptor.Attributes[typeof(PasswordPropertyTextAttribute)] is PasswordPropertyTextAttribute passwordAttribute &&
          passwordAttribute.Password;

        var field =
          new ConnectionFieldViewModel(
            key,
            propertyDescriptor.DisplayName,
            propertyDescriptor.Description,
            category: null,
            propertyDescriptor.PropertyType,
            ProviderAttributeValueKind.Text,
            allowedValues: null,
            (propertyDescriptor.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute)?.Value,
            isSensitive,
            isRequired: false,
            displayOrder: nextDisplayOrder += 10,
            ConnectionFieldSource.Native
          );

        if (hasStoredValue)
        {
          field.SetBaseline(stored);
        }

        field.ValueChanged += _pmFieldValueChanged;

        Fields.Add(field);
      }
    }

    private void _pmAddAttributeFields(
      Dictionary<string, string> storedByFieldKey
    )
    {
      foreach (var attribute in _pmGetSortedUserProviderAttributes())
      {
        // A provider attribute already shown through a native property with the same key, ignoring
        // case, would otherwise appear twice.
        if (Fields.Any(c => c.Source == ConnectionFieldSource.Native && string.Equals(c.Key, attribute.Code, StringComparison.OrdinalIgnoreCase)))
        {
          continue;
        }

        var field =
          new ConnectionFieldViewModel(
            attribute.Code,
            DatabaseEditorTexts.Readable(_owner, _executionOptions, attribute.Label, attribute.Code),
            ((ITranslator)Helpers.Translations).GetTranslation(_owner, _executionOptions, attribute.Description),
            attribute.Category,
            attribute.Type,
            attribute.ValueKind,
            attribute.AllowedValues,
            attribute.DefaultValue,
            _pmIsSensitive(attribute),
            attribute.Required,
            attribute.DisplayOrder,
            ConnectionFieldSource.Attribute
          );

        bool storedValue = storedByFieldKey.TryGetValue(attribute.Code, out var stored);

        if (storedValue)
        {
          field.SetBaseline(stored);
        }

        field.ValueChanged += _pmFieldValueChanged;

        // Attributes that can be set at log on or that hold a stored value are shown directly; the
        // other ones are offered as additional attributes that require explicit setting.
        if (attribute.AllowSetFromLogOn || storedValue)
        {
          Fields.Add(field);
        }
        else
        {
          ChosenAttributes.Add(field);
        }
      }
    }

    // A stored connection-string value that is not matched by a native property or a provider
    // attribute (e.g. a custom attribute like "TestEnvironment"). It remains visible
    // and editable as a generic text property.
    private ConnectionFieldViewModel _pmAddCustomField(string parameterName, string value)
    {
      var trimmedParameterName = parameterName.Trim();

      var field =
        new ConnectionFieldViewModel(
          trimmedParameterName,
          trimmedParameterName,
          description: null,
          category: null,
          typeof(string),
          ProviderAttributeValueKind.Text,
          allowedValues: null,
          defaultValue : null,
          isSecret     : false,
          isRequired   : false,
          displayOrder : int.MaxValue,
          ConnectionFieldSource.Other
        );

      field.SetBaseline(value);
      field.ValueChanged += _pmFieldValueChanged;

      Fields.Add(field);

      return field;
    }

    // Determines whether a connection-string parameter (e.g. "User ID") is surfaced as a field
    // by a native property or a provider attribute, and returns its field key (the native
    // property name or the provider attribute code), or null when it is a custom, non-surfaced
    // parameter.
    private string _pmResolveFieldKey(
      string name,
      string value
    )
    {
      var trimmedName = name.Trim();

      if (_pmConnectionKeywordToFieldKey.TryGetValue(trimmedName, out var fieldKey))
      {
        return fieldKey;
      }

      // Not an exact parameter name. Resolve the keyword as recognized by the native builder
      // instead.
      var recognized = _pmGetRecognizedConnectionKeyword(trimmedName, value);

      // The native builder may accept a synonym for a keyword. Its recognized form is tried as a
      // second lookup before the parameter is treated as custom.
      if (recognized != null && _pmConnectionKeywordToFieldKey.TryGetValue(recognized, out fieldKey))
      {
        return fieldKey;
      }

      return null;
    }

    // The connection-string keyword the native builder recognized for name/value, or null when
    // it is not a recognized keyword. When the driver does not take the keyword, this is logged.
    private string _pmGetRecognizedConnectionKeyword(
      string name,
      string value
    )
    {
      var recognized = ConnectionStringTemplate.GetRecognizedKeyword(_pmCreateNativeConnectionStringBuilder, name, value, out var errorsSilentlyHandled);

      if (errorsSilentlyHandled != null)
      {
        DraritixTrace.WriteLine(
          _owner, _executionOptions,
          $"The driver of this platform does not take the keyword '{name}', which is kept in the connection string as written: {errorsSilentlyHandled.Message}",
          "itgendbd013",
          level: LoggingLevel.Warning,
          handlerId: errorsSilentlyHandled.GetNoExecutionOptionsHandlerId()
        );
      }

      return recognized;
    }

    // A fresh provider-native connection-string builder, from which the native property set of
    // the driver is taken. It is used to determine connection-string keyword equivalences by
    // driver and to recognize which keywords a provider understands.
    private DbConnectionStringBuilder _pmCreateNativeConnectionStringBuilder()
    {
      // ReSharper disable once SuspiciousTypeConversion.Global
      return (_provider as IConnectionDataProvider)?.CreateNativeConnectionStringBuilder(_owner, _executionOptions);
    }

    // Rebuilds the template of the connection string, mapping each parameter name to the field
    // it belongs to.
    private void _pmAlignFieldKeywords(string initialConnectionString)
    {
      var all = Fields
                .Concat(ChosenAttributes)
                .ToList();

      _vmTemplate =
        new ConnectionStringTemplate(
          initialConnectionString,
          e =>
            {
              // Parameters without a field key fall back to their trimmed name, which matches the
              // key of a custom field.
              var fieldKey = _pmResolveFieldKey(e.Name, e.Value) ?? e.Name.Trim();

              return all.FirstOrDefault(
                d => string.Equals(d.Key, fieldKey, StringComparison.OrdinalIgnoreCase)
              );
            }
        );
    }

    // Moves fields without a value to the bottom, sorted by label.
    // Nothing changes when all or none of the fields hold a value.
    private void _pmReorderFieldsForConnectionEdit()
    {
      // Set fields keep their current relative order. Only the unset fields are sorted, by label,
      // ignoring case in the current culture.
      var used   = Fields.Where(c => c.IsSet).ToList();
      var unused = Fields.Where(c => !c.IsSet).OrderBy(c => c.Label, StringComparer.CurrentCultureIgnoreCase).ToList();

      if (used.Count == 0 || unused.Count == 0)
      {
        return;
      }

      // Fields is cleared and refilled rather than sorted in place because it is an observable
      // collection. Bound views receive a reset followed by the additions.
      Fields.Clear();

      foreach (var field in used)
      {
        Fields.Add(field);
      }

      foreach (var field in unused)
      {
        Fields.Add(field);
      }
    }

    // Credentials are sensitive, as are text attributes whose code suggests a secret.
    private static bool _pmIsSensitive(IProviderAttribute attribute)
    {
      if (attribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.BlackPasswordUnmaskable)
      {
        return true;
      }

      if (attribute.Type != typeof(string))
      {
        return false;
      }

      var normalizedCode = attribute.Code ?? String.Empty;

      // Matching is a substring test ignoring case, so any code containing "key", such as
      // "ApiKey", is treated as sensitive. Non-string attributes are never flagged by name.
      return normalizedCode.IndexOf("password", StringComparison.OrdinalIgnoreCase) >= 0
             || normalizedCode.IndexOf("key", StringComparison.OrdinalIgnoreCase) >= 0
             || normalizedCode.IndexOf("token", StringComparison.OrdinalIgnoreCase) >= 0
             || normalizedCode.IndexOf("secret", StringComparison.OrdinalIgnoreCase) >= 0;
    }

    private void _pmFieldValueChanged(object sender, EventArgs e)
    {
      if (!_vmAreUpdatesSerialized)
      {
        Compose();
      }
    }

    public void Compose()
    {
      // While the flag is set, any ValueChanged raised by setting ConnectionString or the
      // container does not call Compose again. The finally block always clears it, even when
      // composing throws.
      _vmAreUpdatesSerialized = true;
      
      try
      {
        _vmConnectionString =
          _vmTemplate.Compose(
            Fields.Concat(ChosenAttributes)
          );

        ConnectionString         = _vmConnectionString;
        _dataContainer.ConnectionString = _vmConnectionString;
      }
      finally
      {
        _vmAreUpdatesSerialized = false;
      }
    }

    /// <summary>
    /// Applies a connection string edited as text: the fields are updated to the values the text
    /// holds, and the keywords changed by hand are kept as written.
    /// </summary>
    /// <param name="connectionString"></param>
    public void ApplyText(string connectionString)
    {
      // The flag stays set for the whole method. SetBaseline raises ValueChanged on every field,
      // and without the flag each call would compose a string from the fields and overwrite the
      // text that was just typed.
      _vmAreUpdatesSerialized = true;

      try
      {
        var forwarded = 
          _vmConnectionString;

        if (!string.Equals(forwarded, connectionString, StringComparison.Ordinal))
        {
          _pmRawKeywordsToRetain.UnionWith(_vmTemplate.GetChangedKeywords(Fields.Concat(ChosenAttributes)));
          // Keywords that differ between the last composed string and the typed text are kept as
          // written, in addition to those changed through the fields. For example, "A=1;B=2"
          // against "A=1;B=3;C=4" adds B and C.
          _pmRawKeywordsToRetain.UnionWith(_pmGetIdenticalKeywordParameterNames(forwarded, connectionString));
          
          WasEditedAsText = true;
        }

        _dataContainer.ConnectionString = connectionString;

        // Synchronize the fields with the text: custom parameters (fields of Other source) are
        // removed and all other fields are cleared; then the values present in the text are
        // applied, re-adding custom parameters.

        foreach (var field in Fields.Concat(ChosenAttributes).ToList())
        {
          // Custom fields are only ever added to Fields, never to ChosenAttributes, so removing
          // them from Fields is enough. The loop runs over a copied list because Fields changes
          // during it.
          if (field.Source == ConnectionFieldSource.Other)
          {
            Fields.Remove(field);
          }
          else
          {
            field.SetBaseline(null);
        }
        }

        var storedByParameter = _dataContainer.GetConnectionAttributes(_owner, _executionOptions, true, out _);

        if (storedByParameter != null)
        {
          foreach (var storedAttribute in storedByParameter)
          {
            var storedValue   = storedAttribute.GetValue()?.ToString();
            
            var fieldKey = _pmResolveFieldKey(storedAttribute.Name, storedValue);

            var existingField =  
              fieldKey == null
                ? null
                : Fields.Concat(ChosenAttributes).FirstOrDefault(c => string.Equals(c.Key, fieldKey, StringComparison.OrdinalIgnoreCase));

            // A parameter with no field key, or whose key matches no field, becomes a custom field
            // again. This recreates the custom fields removed above.
            if (existingField == null)
            {
              _pmAddCustomField(storedAttribute.Name, storedValue);
            }
            else
            {
              existingField.SetBaseline(storedValue);
            }
          }
        }

        // The template is rebuilt only after custom fields are re-added, so its resolver can find
        // them. It is built from the typed text rather than a composed string.
        _pmAlignFieldKeywords(connectionString);
         
         _vmConnectionString = connectionString;    
         ConnectionString = connectionString; 
        }
      finally
      {
        _vmAreUpdatesSerialized = false;
      }
    }

    // The connection-string keywords which were added, removed or changed between the two
    // strings.
    private static IEnumerable<string> _pmGetIdenticalKeywordParameterNames(
      string oldConnectionString,
      string newConnectionString
    )
    {
      var oldEntries = _pmSplitIntoIdenticalKeyWords(oldConnectionString);
      var newEntries = _pmSplitIntoIdenticalKeyWords(newConnectionString);

      var parameterKeys =
        oldEntries.Keys.Union(newEntries.Keys, StringComparer.OrdinalIgnoreCase);

      foreach (var parameterKey in parameterKeys)
      {
        var oldExists = oldEntries.TryGetValue(parameterKey, out var oldValue);
        var newExists = newEntries.TryGetValue(parameterKey, out var newValue);

        // The keys come from the union of both sets, so at least one of the two lookups always
        // succeeds. Equal presence with ordinal-equal values means the keyword is unchanged.
        if (oldExists == newExists &&
            string.Equals(oldValue, newValue, StringComparison.Ordinal))
        {
          continue;
        }

        yield return parameterKey;
      }
    }

    // A tolerant, schema free split of a connection string into parameter name/value pairs (keys
    // trimmed, values as written).
    private static Dictionary<string, string> _pmSplitIntoIdenticalKeyWords(string connectionString)
    {
      var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      foreach (var pair in Draritix.Data.ConnectionString.SplitIntoPairs(connectionString))
      {
        // If a key appears more than once, the later value overwrites the earlier one. Values are
        // not trimmed, so a change in spacing alone counts as a change.
        result[pair.Name.Trim()] = pair.Value;
      }

      return result;
    }

    /// <summary>
    /// Required fields without a value.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<ConnectionFieldViewModel> GetMissingRequiredFields() => 
      Fields
        .Concat(ChosenAttributes)
        .Where(c => c.IsRequired && !c.IsSet);
  }
}
