using System;
using System.ComponentModel;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Declaration of a provider attribute.
/// </summary>
/// <typeparam name="T">Provider attribute type.</typeparam>
public partial class ProviderAttribute<T> : IProviderAttribute
{
    /// <summary>
    /// Code of attribute.
    /// </summary>
    private readonly string _code;
    /// <summary>
    /// Label of attribute.
    /// </summary>
    private readonly string _label;
    /// <summary>
    /// Tooltip of attribute.
    /// </summary>
    private readonly string _toolTip;
    /// <summary>
    /// Description of attribute.
    /// </summary>
    private readonly string _description;
    /// <summary>
    /// Explanation of attribute.
    /// </summary>
    private readonly string _explanation;
    /// <summary>
    /// Provider attribute default value getter.
    ///
    /// When <c>null</c>, the attribute is not supplying a default value.
    /// </summary>
    private readonly Func<GlobalState, ExecutionOptions, SqlExecutionStep, T> _providerAttributeDefaultGetter;
    /// <summary>
    /// Provider attribute getter.
    ///
    /// When <c>null</c>, the value is write-only.
    /// </summary>
    private readonly Func<GlobalState, ExecutionOptions, SqlExecutionStep, T> _providerAttributeGetter;
    /// <summary>
    /// Provider attribute setter.
    /// </summary>
    private readonly Action<GlobalState, ExecutionOptions, SqlExecutionStep, T> _providerAttributeSetter;
    /// <summary>
    /// Flag indicating whether setting the provider attribute to its default value or <c>null</c> will be ignored.
    ///
    /// Normally, this happens to connection attributes with performance impact (like database connection and port as these require reconnect).
    /// </summary>
    private readonly bool _ignoreResetToDefault;
    /// <summary>
    /// Flag indicating whether this attribute can be set using a SET statement.
    /// </summary>
    private readonly bool _allowSetFromSetStatement;
    /// <summary>
    /// Flag indicating whether this attribute can be set from a provider file.
    /// </summary>
    private readonly bool _allowSetFromProviderFile;
    /// <summary>
    /// Flag indicating whether this attribute can be set from a Draritix.com connection string.
    /// </summary>
    private readonly bool _allowSetFromConnectionString;
    /// <summary>
    /// Flag indicating whether this attribute can be set at LogOn.
    /// </summary>
    private bool _allowSetFromLogOn;
    /// <summary>
    /// Determines security level of display of this attribute.
    /// </summary>
    private readonly ProviderAttributeValueDisplaySecurityLevel _valueDisplaySecurityLevel;
    /// <summary>
    /// Alternative codes for this provider attribute.
    /// </summary>
    private readonly string[] _alternativeCodes;
    /// <summary>
    /// Display order of provider attribute value.
    /// </summary>
    private readonly int _displayOrder;
    /// <summary>
    /// Category of the provider attribute.
    /// </summary>
    private ProviderAttributeCategory _category;
    /// <summary>
    /// Flag indicating whether the provider attribute is included in the connection string provided to the database.
    ///
    /// Used for the process to upgrade.
    /// </summary>
    private bool _includeInDatabaseConnectionString;
    /// <summary>
    /// Flag indicating whether the provider attribute is included in the connection string provided to the provider.
    /// </summary>
    private bool _includeInDraritixConnectionString;
    /// <summary>
    /// Type defining the attribute with its getter and setter.
    /// </summary>
    private Type _definingType;
    /// <summary>
    /// Flag indicating whether the value of the attribute reveals underlying operating system.
    /// </summary>
    private bool _valueRevealsOsProperties;
    /// <summary>
    /// Flag indicating whether this provider attribute is obsoleted and designated to be removed in the next release.
    /// </summary>
    private bool _obsoleted;

    /// <summary>
    /// Type of attribute.
    /// </summary>
    private readonly Type _type;
    /// <summary>
    /// Kind of value of attribute.
    /// </summary>
    private readonly ProviderAttributeValueKind _valueKind;
    /// <summary>
    /// Allowed values of attribute.
    /// </summary>
    private readonly string[] _allowedValues;
    /// <summary>
    /// Flag indicating whether the attribute value is required for the provider to function.
    /// </summary>
    private readonly bool _required;
    /// <summary>
    /// Default value of the provider attribute.
    /// </summary>
    private readonly object _defaultValue;

    /// <summary>
    /// Code of attribute.
    /// </summary>
    public string Code => _code;

    /// <summary>
    /// Label of attribute.
    /// </summary>
    public string Label => _label;

    /// <summary>
    /// Tooltip of attribute.
    /// </summary>
    public string ToolTip => _toolTip;

    /// <summary>
    /// Description of attribute.
    /// </summary>
    public string Description => _description;

    /// <summary>
    /// Explanation of attribute.
    /// </summary>
    public string Explanation => _explanation;

    /// <summary>
    /// Provider attribute's default value getter.
    /// 
    /// When <c>null</c>, the attribute is not supplying a default value.
    /// </summary>
    public Func<GlobalState, ExecutionOptions, SqlExecutionStep, T> DefaultValueGetter => _providerAttributeDefaultGetter;

    /// <summary>
    /// Provider attribute's default value getter.
    ///
    /// When <c>null</c>, the attribute is not supplying a default value.
    /// </summary>
    Func<GlobalState, ExecutionOptions, SqlExecutionStep, Object> IProviderAttribute.DefaultValueGetter => GetDefaultValueAsObject;

    /// <summary>
    /// Provider attribute's getter.
    ///
    /// When <c>null</c>, the value is write-only.
    /// </summary>
    public Func<GlobalState, ExecutionOptions, SqlExecutionStep, T> Getter => _providerAttributeGetter;

    /// <summary>
    /// Provider attribute's getter.
    ///
    /// When <c>null</c>, the value is write-only.
    /// </summary>
    Func<GlobalState, ExecutionOptions, SqlExecutionStep, Object> IProviderAttribute.Getter => GetValueAsObject;

    /// <summary>
    /// Provider attribute's setter.
    /// </summary>
    public Action<GlobalState, ExecutionOptions, SqlExecutionStep, T> Setter => _providerAttributeSetter;

    /// <summary>
    /// Provider attribute's setter.
    /// </summary>
    Action<GlobalState, ExecutionOptions, SqlExecutionStep, Object> IProviderAttribute.Setter => SetValueFromObject;
    /// <summary>
    /// Flag indicating whether calls to set in the provider to default or <c>null</c> are ignored.
    /// </summary>
    public bool IgnoreReset => _ignoreResetToDefault;

    /// <summary>
    /// Flag indicating whether this attribute can be set using a SET statement.
    /// </summary>
    public bool AllowSetFromSetStatement => _allowSetFromSetStatement;

    /// <summary>
    /// Flag indicating whether this attribute can be set from a provider file.
    /// </summary>
    public bool AllowSetFromProviderFile => _allowSetFromProviderFile;

    /// <summary>
    /// Flag indicating whether this attribute can be set from a Draritix.com connection string.
    /// </summary>
    public bool AllowSetFromConnectionString => _allowSetFromConnectionString;

    /// <summary>
    /// Flag indicating whether this attribute can be set from command line.
    /// </summary>
    public bool AllowSetFromCommandLine => AllowSetFromConnectionString;

    /// <summary>
    /// Flag indicating whether this attribute can be set at LogOn.
    /// </summary>
    public bool AllowSetFromLogOn
    {
        get
        {
            return _allowSetFromLogOn;
        }
        set
        {
            _allowSetFromLogOn = value;
        }
    }

    /// <summary>
    /// Value of security defining whether the attribute value should be obfuscated for reporting purposes.
    /// </summary>
    public ProviderAttributeValueDisplaySecurityLevel ValueDisplaySecurityLevel => _valueDisplaySecurityLevel;

    /// <summary>
    /// Alternative codes for this provider attribute; if any.
    /// </summary>
    public string[] AlternativeCodes => _alternativeCodes;

    /// <summary>
    /// Display order of provider attribute.
    /// </summary>
    public int DisplayOrder => _displayOrder;

    /// <summary>
    /// Category of the provider attribute.
    /// </summary>
    public ProviderAttributeCategory Category { 
        get
        {
            return _category;
        }
        set
        {
            _category = value;
        }
    }

    /// <summary>
    /// Flag indicating whether the provider attribute is included in the connection string provided to the database.
    ///
    /// Used for the process to upgrade.
    /// </summary>
    public bool IncludeInDatabaseConnectionString
    {
        get
        {
            return _includeInDatabaseConnectionString;
        }
        private set
        {
            _includeInDatabaseConnectionString = value;
        }
    }

    /// <summary>
    /// Flag indicating whether the provider attribute is included in the connection string provided to the provider.
    /// </summary>
    public bool IncludeInDraritixConnectionString
    {
        get
        {
            return _includeInDraritixConnectionString;
        }
        private set
        {
            _includeInDraritixConnectionString = value;
        }
    }

    /// <summary>
    /// Type defining the attribute with its getter and setter.
    /// </summary>
    public Type DefiningType 
    {
        get
        {
            return _definingType;
        }
        set
        {
            _definingType = value;
        }
    }

    /// <summary>
    /// Flag indicating whether the value of the attribute reveals underlying operating system.
    /// </summary>
    public bool ValueRevealsOsProperties 
    {
        get
        {
            return _valueRevealsOsProperties;
        }
        set
        {
            _valueRevealsOsProperties = value;
        }
    }

    /// <summary>
    /// Flag indicating whether this provider attribute is obsoleted and designated to be removed in the next release.
    /// </summary>
    public bool Obsoleted
    {
        get
        {
            return _obsoleted;
        }
        set
        {
            _obsoleted = value;
        }
    }

    /// <summary>
    /// Type of attribute.
    /// </summary>
    public Type Type => _type;

    /// <summary>
    /// Kind of value of attribute.
    /// </summary>
    public ProviderAttributeValueKind ValueKind => _valueKind;

    /// <summary>
    /// Allowed values of attribute.
    /// </summary>
    public string[] AllowedValues => _allowedValues;

    /// <summary>
    /// Carried over by Clone; nothing in this class reads it when a value is set.
    /// </summary>
    public bool Required => _required;

    /// <summary>
    /// Gets all codes for this provider attribute.
    /// </summary>
    /// <returns>An array of all codes; both the primary and alternatives.</returns>
    public string[] GetAllCodes()
    {
        // A null and an empty alternatives array are handled alike, so the result always has at
        // least the primary code.
        if (AlternativeCodes == null || AlternativeCodes.Length == 0)
        {
            return new[] {Code};
        }

        // The primary code always comes first, followed by the alternatives in their declared
        // order; for two alternatives the array has length 3.
        string[] allCodes = new string[1 + AlternativeCodes.Length];
        int i = 0;
        allCodes[i++] = Code;
        foreach (string alternativeCode in AlternativeCodes)
        {
            allCodes[i++] = alternativeCode;
        }

        return allCodes;
    }

    /// <summary>
    /// Handler called with the new value and its origin before the value is set.
    /// </summary>
    internal Action<GlobalState, ExecutionOptions, Object, ProviderAttributeNewValueOrigin> SetterAccessibilityChangedHandler { get; set; }

    /// <summary>
    /// Setter for the value.
    /// </summary>
    public void SetValue(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep,
        IProviderManager      manager,
        Object                attributeValue,
        ProviderAttributeNewValueOrigin origin)
    {
        // Stays false only for a reset when IgnoreReset is set; every other origin either throws
        // or allows the set.
        bool allowedSet;

        // Each external origin is checked against its own permission flag and rejected with its
        // own error code, so callers can tell which source was refused.
        switch (origin)
        {
            // Command line permission follows AllowSetFromConnectionString, so disabling
            // connection strings also disables the command line.
            case ProviderAttributeNewValueOrigin.CommandLine:
                if (!AllowSetFromCommandLine)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpae043",
                        StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae043_user_message_par1"), Code));
                }

                allowedSet = true;

                break;

            case ProviderAttributeNewValueOrigin.ConnectionString:
                if (!AllowSetFromConnectionString)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpae007",
                        StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae007_user_message_par1"), Code));
                }

                allowedSet = true;

                break;

            case ProviderAttributeNewValueOrigin.LogOn:
                if (!AllowSetFromLogOn)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpae025",
                        StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae025_user_message_par1"), Code));
                }

                allowedSet = true;

                break;
                
            case ProviderAttributeNewValueOrigin.ProviderFile:
                if (!AllowSetFromProviderFile)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpae008",
                        StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae008_user_message_par1"), Code));
                }

                allowedSet = true;

                break;

            case ProviderAttributeNewValueOrigin.SetStatement:
                if (!AllowSetFromSetStatement)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenpae009",
                        StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae009_user_message_par1"), Code));
                }

                allowedSet = true;

                break;

            // Internal code may always set the value, whatever the permission flags say.
            case ProviderAttributeNewValueOrigin.InternalCode:
                allowedSet = true;

                break;

            // A reset is skipped silently rather than rejected, so attributes whose reset would
            // force a reconnect keep their current value.
            case ProviderAttributeNewValueOrigin.ResetToDefault:
                allowedSet = !IgnoreReset;

                break;

            // InitialValue only marks the origin of a value that was never changed; passing it in
            // as a new origin is an error.
            case ProviderAttributeNewValueOrigin.InitialValue:
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpae010",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae010_user_message_par1"), this.Code));
            // Reached only for enum values added later without a case here.
            default:
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenpae011",
                    $"Unsupported origin category '{origin}' for new provider attribute value of attribute '{Code}'.");
        }

        if (allowedSet)
        {
            // Runs before URL validation and before the value is stored, so the handler also sees
            // values that are then rejected.
            SetterAccessibilityChangedHandler?.Invoke(owner, executionOptions, attributeValue, origin);
            
            // Only non-empty strings are validated; null or an empty string clears a URL attribute
            // without a check.
            if (ValueKind == ProviderAttributeValueKind.Url && attributeValue is string attributeValueAsString && attributeValueAsString.Length > 0)
            {
                // Throws when the value is not an absolute URL; for any restricted display level
                // the last argument is true.
                ProviderAttributeUrlUtility.GetRequiredAbsoluteUrl(
                    owner,
                    executionOptions,
                    "itgenpat001", // Validation anti-SSA.
                    null,
                    DefiningType.Name,
                    Code,
                    attributeValueAsString,
                    false,
                    null,
                    ValueDisplaySecurityLevel!=ProviderAttributeValueDisplaySecurityLevel.Show);
            }

            // Goes through the overload that converts the value, compares it with the current one
            // and writes the trace.
            SetValue(
                owner,
                executionOptions,
                sqlExecutionStep,
                attributeValue);

            // Origin is recorded only after the set has succeeded; a rejected or ignored set
            // leaves the previous origin in place.
            Origin = origin;
        }
    }

    /// <summary>
    /// Origin of the current provider attribute value.
    /// </summary>
    public ProviderAttributeNewValueOrigin Origin { get; private set; }

    /// <summary>
    /// Default value of the provider attribute.
    /// </summary>
    public object DefaultValue => _defaultValue;

    /// <summary>
    /// Getter for the value.
    /// </summary>
    public object GetValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Write-only attributes cannot be read here; the IProviderAttribute getter returns
        // DefaultValue for them instead.
        if (Getter == null)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenpae001",
                StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae001_user_message_par1"), Code),
                TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae001_hint"));
        }

        return Getter(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Setter for the value.
    /// </summary>
    public void SetValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Object value)
    {
        // Any failure, including conversion errors, gets the attribute code attached to the
        // exception data before it is rethrown.
        try
        {
            if (Setter == null)
            {
                throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenpae002",
                    StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae002_user_message_par1"), Code),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae002_hint"));
            }

            // Without a getter there is no current value to compare with, so the setter is always
            // called.
            if (Getter == null)
            {
                Setter(owner, executionOptions, sqlExecutionStep, DataUtility.ConvertTo<T>(owner, executionOptions, value));

                // For a write-only attribute this always prints "unknown, write-only" in place of
                // a value.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Changed generic typed provider attribute '{Code}' to '{GetObfuscatedStringValue(owner, executionOptions, sqlExecutionStep)}'.",
                    "itgenpae050");
            }
            else
            {
                // Converting first means an invalid value throws before the getter or the setter
                // runs.
                T newValue     = DataUtility.ConvertTo<T>(owner, executionOptions, value);
                T currentValue = Getter(owner, executionOptions, sqlExecutionStep);

                string currentValueAsString = $"{currentValue}";
                
                bool   setNewValue;
                
                // For strings the raw input text is compared with the current text, so a value
                // that only changes after conversion still counts as a change.
                if (typeof(T) == typeof(String))
                {
                    string newValueAsString  = $"{value}";

                    setNewValue = currentValueAsString != newValueAsString;
                }
                else
                {
                    // Object.Equals also handles null on either side, so a null to null set is
                    // skipped.
                    setNewValue = !Object.Equals(currentValue, newValue);
                }

                // Unchanged values are neither set nor traced, which avoids setter side effects
                // for repeated sets.
                if (setNewValue)
                {
                    Setter(owner, executionOptions, sqlExecutionStep, newValue);
                
                    // The old value is hidden using the same security level as the new one, so
                    // secrets are never written to the trace.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Changed generic typed provider attribute '{Code}' originating from '{DefiningType.Name}' from '{ProviderAttributeConstants.GetObfuscatedStringValue(owner, executionOptions, Code, ValueDisplaySecurityLevel, currentValue)}' to '{GetObfuscatedStringValue(owner, executionOptions, sqlExecutionStep)}'.",
                        "itgenpae049");
                }
            }
        }
        catch (Exception e)
        {
            // Keeps an existing entry under this key, so the innermost attribute code survives
            // nested sets.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-provider-attribute-set-value-code", Code);
            throw;
        }
    }

    /// <summary>
    /// Gets an obfuscated string representing the current value.
    /// </summary>
    /// <param name="owner">Global state of current execution.</param>
    /// <param name="executionOptions">Options of execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step currently active or <c>null</c> when no execution is active.</param>
    /// <returns>An obfuscated string with the current value.</returns>
    public string GetObfuscatedStringValue(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep)
    {
        // Values are always passed through the display security level; the raw value never leaves
        // this method.
        if (HasGetter)
        {
            return ProviderAttributeConstants.GetObfuscatedStringValue(
                owner,
                executionOptions,
                Code,
                ValueDisplaySecurityLevel,
                GetValue(owner, executionOptions, sqlExecutionStep));
        }
        else
        {
            return "unknown, write-only";
        }
    }

    /// <summary>
    /// Flag indicating whether this provider attribute has a getter.
    /// </summary>
    public bool HasGetter => Getter != null;
    /// <summary>
    /// Flag indicating whether this provider attribute has a setter.
    /// </summary>
    public bool HasSetter => Setter != null;

    /// <summary>
    /// Gets label of the current value with execution context from global variables.
    /// </summary>
    /// <returns>Current value.</returns>
    public override String ToString()
    {
        // ToString takes no arguments, so the execution context comes from the shared
        // ToStringContext.
        GlobalState      owner            = ToStringContext.GlobalState;
        ExecutionOptions executionOptions = ToStringContext.ExecutionOptions;

        return GetLabel(owner, executionOptions);
    }

    /// <summary>
    /// Gets label of the current value.
    /// </summary>
    /// <param name="owner">Global state of current execution.</param>
    /// <param name="executionOptions">Options of execution.</param>
    /// <returns>Current value.</returns>
    public string GetLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        StringBuilder result = new StringBuilder(64);

        object currentValue;

        if (HasGetter)
        {
            // Reads with no active execution step.
            currentValue =
                GetValue(owner, executionOptions, null);
        }
        else
        {
            currentValue = "No getter.";
        }

        // A null value becomes an empty place in the text, not the word null.
        string currentValueAsString =
            currentValue == null ? null : $"{currentValue}";

        result.Append($"{Code} - {Description}, current value: {currentValueAsString} (origin: {Origin})");

        return result.ToString();
    }

    /// <summary>
    /// Clone this provider attribute to a new instance with context from provider owner.
    /// </summary>
    /// <param name="owner">Global state of current execution.</param>
    /// <param name="executionOptions">Options of execution.</param>
    /// <param name="sqlExecutionStep">SQL execution step currently active or <c>null</c> when no execution is active.</param>
    /// <returns>Copy of provider attribute.</returns>
    public IProviderAttribute Clone(
        GlobalState           owner,
        ExecutionOptions      executionOptions,
        SqlExecutionStep      sqlExecutionStep)
    {
        // The current value is read before the constructor applies the default through the shared
        // setter; write-only attributes are cloned without any value.
        var     currentValue = HasGetter ? GetValue(owner, executionOptions, sqlExecutionStep) : null;

        // Array arguments are copied with ToArray so the clone cannot change the source's codes or
        // allowed values; the delegates themselves are shared.
        var     target =
            new ProviderAttribute<T>(
                owner                                 ,
                executionOptions                      ,
                sqlExecutionStep                      ,
                DefiningType                          ,
                Code                                  ,
                Label                                 ,
                Description                           ,
                Explanation                           ,
                DefaultValueGetter                    ,
                Getter                                ,
                Setter                                ,
                AllowSetFromSetStatement              ,
                AllowSetFromConnectionString          ,
                AllowSetFromProviderFile              ,
                AllowSetFromLogOn                     ,
                ValueDisplaySecurityLevel             ,
                AlternativeCodes?.ToArray()           ,
                DisplayOrder                          ,
                Category                              ,
                IncludeInDraritixConnectionString    ,
                IncludeInDatabaseConnectionString     ,
                ValueRevealsOsProperties              ,
                Obsoleted                             ,
                IgnoreReset                           ,
                ValueKind                             ,
                AllowedValues?.ToArray()              ,
                Required                              );

        // Origin is copied before the value is set; SetValue with four arguments does not change
        // Origin.
        target.Origin = Origin;

        // The current value is pushed back through the shared setter.
        if (HasGetter)
        {
            target.SetValue(
                owner,
                executionOptions,
                sqlExecutionStep,
                currentValue);
        }

        return target;
    }

    #region IProviderAttribute

    /// <summary>
    /// Falls back to the fixed default value when no default getter is supplied.
    /// </summary>
    private Object GetDefaultValueAsObject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
        if (DefaultValueGetter == null)
        {
            return DefaultValue;
        }

        return DefaultValueGetter(owner, executionOptions, _sqlExecutionStep);
    }

    /// <summary>
    /// Unlike GetValue, a write-only attribute returns its default here instead of throwing.
    /// </summary>
    private object GetValueAsObject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
        if (Getter == null)
        {
            return DefaultValue;
        }

        return Getter(owner, executionOptions, _sqlExecutionStep);
    }

    /// <summary>
    /// Does no permission check, no change comparison and no trace; a missing setter is silently
    /// ignored.
    /// </summary>
    private void SetValueFromObject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Object value)
    {
        try
        {
            if (Setter != null)
            {
                Setter(owner, executionOptions, _sqlExecutionStep, DataUtility.ConvertTo<T>(owner, executionOptions, value));
            }
        }
        catch (Exception e)
        {
            // Uses a different data key than SetValue, so the path that failed can be told apart.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-provider-attribute-setter-code", Code);
            
            throw;
        }
    }

    #endregion //IProviderAttribute
}
