using System.Data.Common;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

using Draritix.Data;

#nullable enable

namespace Draritix.Producer;

/// <summary>
/// View model for a single designer field (one provider attribute).
/// </summary>
public class ConnectionFieldViewModel : AsyncNotifyObject
{
    public ConnectionFieldViewModel(
        string key,
        string label,
        string? description,
        ProviderAttributeCategory category,
        Type type,
        ProviderAttributeValueKind valueKind,
        string[]? allowedValues,
        object? defaultValue,
        bool isSecret,
        bool isRequired,
        int displayOrder,
        ConnectionFieldSource source)
    {
        Key = key;
        // An empty label falls back to the key, so every field has something to show.
        Label = string.IsNullOrEmpty(label) ? key : label;
        Description = description;
        Category = category;
        Type = type;
        ValueKind = valueKind;
        AllowedValues = allowedValues;
        DefaultValue = defaultValue;
        IsSecret = isSecret;
        IsRequired = isRequired;
        DisplayOrder = displayOrder;
        Source = source;
    }

    public string Key { get; }

    public string Label { get; }

    public string? Description { get; }

    public ProviderAttributeCategory Category { get; }

    public Type Type { get; }

    public ProviderAttributeValueKind ValueKind { get; }

    public string[]? AllowedValues { get; }

    public object? DefaultValue { get; }

    /// <summary>
    /// The default of the field, but only when it should be shown: the field is not secret,
    /// it has a default and that default is not the default of its own data type (a zero
    /// number or a false flag).
    /// </summary>
    public string? DefaultText
    {
        get
        {
            if (IsSecret)
            {
                return null;
            }

            string? text = System.Convert.ToString(DefaultValue, CultureInfo.InvariantCulture);

            // A default that is zero for a number field, or reads as false for a flag field, is
            // not shown. Examples are 0 on an int field and "false" or "no" on a bool field.
            return text is null or "" || IsDefaultOfDataType(text)
                       ? null
                       : text;
        }
    }

    /// <summary>
    /// True when the text is the zero of a number, or the <c>false</c> of a flag.
    /// </summary>
    private bool IsDefaultOfDataType(string text)
        => IsBoolean
               ? AsBoolean(text) == false
               : IsNumeric && decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) && number == 0;

    /// <summary>
    /// True when this field matches a settings-list filter text: the label, the key, the
    /// description or the value (the latter only when not secret), ignoring the case.
    /// </summary>
    public bool Matches(string? text)
    {
        // A blank filter matches every field.
        if (text is null || string.IsNullOrWhiteSpace(text))
        {
            return true;
        }

        string needle = text.Trim();

        return Contains(Label, needle)
               || Contains(Key, needle)
               || Contains(Description, needle)
               || (!IsSecret && Contains(ValueAsText, needle));
    }

    private static bool Contains(string? haystack, string needle)
        => haystack is not null && haystack.IndexOf(needle, StringComparison.OrdinalIgnoreCase) >= 0;

    public bool HasDefault => DefaultText is not null;

    public bool IsSecret { get; }

    /// <summary>
    /// Whether the provider/connection requires a value for this field before it can connect.
    /// </summary>
    public bool IsRequired { get; }

    public int DisplayOrder { get; }

    public ConnectionFieldSource Source { get; }

    /// <summary>
    /// True when this field holds the SQL run when a session is opened (<c>on-open-sql</c>).
    /// </summary>
    public bool IsScript => string.Equals(Key, "on-open-sql", StringComparison.OrdinalIgnoreCase);

    public bool IsBoolean => Type == typeof(bool) || Type == typeof(bool?);

    public bool IsNumeric
        => Type == typeof(int) || Type == typeof(int?)
           || Type == typeof(long) || Type == typeof(long?)
           || Type == typeof(short) || Type == typeof(short?)
           || Type == typeof(decimal) || Type == typeof(decimal?)
           || Type == typeof(double) || Type == typeof(double?)
           || Type == typeof(float) || Type == typeof(float?);

    /// <summary>
    /// <c>True</c> when the field can be entered as a fraction in text form.
    /// </summary>
    public bool IsFractional => FractionTextUtility.IsFractional(Type);

    /// <summary>
    /// The value, in plain text using the invariant culture. Empty when there is none.
    /// </summary>
    public string? ValueAsText => System.Convert.ToString(Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// The value of a fraction field as text: the text as typed when one was typed, otherwise
    /// the value formatted as a fraction. Setting it parses the text into the value; a text
    /// that is not a valid fraction leaves the value as it was and sets
    /// <see cref="HasInvalidFractionText"/>.
    /// </summary>
    public string? FractionText
    {
        get => fractionText ?? FractionTextUtility.Format(Value);
        set
        {
            // The text is stored before parsing, so an invalid entry such as "1/" still shows as
            // typed while the value keeps what it had.
            fractionText = value;

            // The flag tells OnValueChanged that the value comes from typed fraction text, so the
            // text is kept as typed rather than reformatted from the number. The finally block
            // clears the flag even when setting Value throws.
            settingFractionText = true;

            try
            {
                string? text = value?.Trim();

                if (text is null or "")
                {
                    Value = null;
                    HasInvalidFractionText = false;
                }
                else if (FractionTextUtility.TryParse(text, out decimal number))
                {
                    Value = number;
                    HasInvalidFractionText = false;
                }
                else
                {
                    /* Not a fraction; the value keeps what it was. */

                    HasInvalidFractionText = true;
                }
            }
            finally
            {
                settingFractionText = false;
            }

            // The change is reported after the flag is cleared, and it is reported even when the
            // text was invalid and the value stayed the same.
            OnPropertyChanged(nameof(FractionText));
        }
    }

    private string? fractionText;

    private bool settingFractionText;

    private bool hasInvalidFractionText;

    public bool HasInvalidFractionText
    {
        get => hasInvalidFractionText;
        private set
        {
            if (hasInvalidFractionText != value)
            {
                hasInvalidFractionText = value;
                OnPropertyChanged(nameof(HasInvalidFractionText));
            }
        }
    }

    /// <summary>
    /// True when the value should be picked rather than typed: the provider states the
    /// allowed values.
    /// </summary>
    public bool IsChoice => AllowedValues is { Length: > 0 };

    /// <summary>
    /// The current value.
    /// </summary>
    public object? Value
    {
        get => GetValue<object?>();
        set => SetValue(value);
    }

    /// <summary>
    /// The default value of the field as a nullable flag.
    /// </summary>
    public bool? DefaultAsBoolean => AsBoolean(DefaultValue?.ToString());

    private static bool? AsBoolean(string? text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return null;
        }

        // Text that is neither a bool literal nor 1, yes, y or on reads as false, never null. Only
        // blank text gives null.
        return bool.TryParse(text, out var value)
                   ? value
                   : string.Equals(text, "1", StringComparison.OrdinalIgnoreCase)
                     || string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase)
                     || string.Equals(text, "y", StringComparison.OrdinalIgnoreCase)
                     || string.Equals(text, "on", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The edited value of a boolean field, as a nullable flag, with the default falling in
    /// when nothing has been chosen.
    /// </summary>
    public bool? BooleanValue
    {
        get
        {
            string? text = Value?.ToString();

            // A value that is empty or whitespace falls back to the default, so an unchosen flag
            // shows its default.
            if (string.IsNullOrWhiteSpace(text))
            {
                text = DefaultValue?.ToString();
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }

            return bool.TryParse(text, out var value)
                       ? value
                       : string.Equals(text, "1", StringComparison.OrdinalIgnoreCase)
                         || string.Equals(text, "yes", StringComparison.OrdinalIgnoreCase)
                         || string.Equals(text, "y", StringComparison.OrdinalIgnoreCase)
                         || string.Equals(text, "on", StringComparison.OrdinalIgnoreCase);
        }

        // The flag is stored as the text "true" or "false", not as a bool, so ValueAsText and the
        // baseline comparison see the same text form.
        set => Value = value is null
                           ? null
                           : value.Value
                               ? "true"
                               : "false";
    }

    /// <summary>
    /// Whether the field is set. Setting <see cref="Value"/> updates this too.
    /// </summary>
    public bool IsSet
    {
        get => GetValue<bool>();
        set => SetValue(value);
    }

    /// <summary>
    /// The sort key of the field: set fields first, then by category order, display order
    /// and label.
    /// </summary>
    public string SortKey
    {
        get
        {
            int tier = IsSet
                           ? 0
                           : 1;

            // A field without a category, or with an order above 999, sorts after the others. The
            // cap keeps the D3 part at three digits, so 5 gives "005" and 1500 gives "999".
            int major = Math.Min(Category?.Order ?? int.MaxValue, 999);

            // The fixed-width parts make an ordinal string sort match the numeric order, for
            // example "0|005|0000000003|Host". The stack buffer is only the starting space, so a
            // longer label still formats.
#if NETFRAMEWORK
            // The polyfilled handler cannot start in a stack buffer on .NET Framework.
            return string.Create(
                CultureInfo.InvariantCulture,
                $"{tier}|{major:D3}|{DisplayOrder:D10}|{Label}");
#else
            return string.Create(
                CultureInfo.InvariantCulture,
                stackalloc char[64],
                $"{tier}|{major:D3}|{DisplayOrder:D10}|{Label}");
#endif
        }
    }

    public event EventHandler? ValueChanged;

    protected override void OnValueChanged(string propertyName, object? oldValue, object? newValue)
    {
        if (propertyName != nameof(Value))
        {
            return;
        }

        // The set state follows the value: null or an empty string count as unset, and anything
        // else, including 0 or false, counts as set.
        IsSet = newValue is not null and not string { Length: 0 };

        /* The text of a fraction comes from the number again unless it was just typed. */

        if (!settingFractionText)
        {
            // The typed text is dropped, so the getter formats the fraction from the new value
            // again.
            fractionText = null;
            HasInvalidFractionText = false;
            OnPropertyChanged(nameof(FractionText));
        }

        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Clears the value and the set state.
    /// </summary>
    public void Clear()
    {
        Value = null;
        // IsSet is cleared here as well, so Clear leaves the field unset even when Value was
        // already null and no value change was reported.
        IsSet = false;
    }

    /// <summary>
    /// The value of the field the designer was opened with, as text; <c>null</c> when empty.
    /// The baseline for <see cref="IsChanged"/>.
    /// </summary>
    public string? BaselineValue { get; private set; }

    /// <summary>
    /// Takes over <paramref name="value"/> as the value and as the baseline to compare against.
    /// </summary>
    public void SetBaseline(string? value)
    {
        // An empty baseline is stored as null, to match how IsChanged treats an empty current
        // value.
        BaselineValue = string.IsNullOrEmpty(value)
                            ? null
                            : value;

        // Setting Value also sets IsSet through OnValueChanged, so an empty baseline leaves the
        // field unset.
        Value = value;
    }

    /// <summary>
    /// <c>True</c> when the value is different from the baseline.
    /// </summary>
    public bool IsChanged
    {
        get
        {
            // An unset field counts as having no value, whatever Value holds.
            string? current = IsSet
                                  ? ValueAsText
                                  : null;

            if (string.IsNullOrEmpty(current))
            {
                current = null;
            }

            if (string.Equals(current, BaselineValue, StringComparison.Ordinal))
            {
                return false;
            }

            /* Numerically the same, written differently – zero and zero, or a whole number and
               the same whole number written out: that is no change to ask anyone about. */

            return current is null
                       || BaselineValue is null
                       || !decimal.TryParse(current, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal now)
                       || !decimal.TryParse(BaselineValue, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal was)
                       || now != was;
        }
    }

    /// <summary>
    /// A secret value is written as *** so that it does not appear in logs or debugger views.
    /// </summary>
    public override string ToString() => $"{Key} = {(IsSecret ? "***" : (object?) Value)}; set = {IsSet}; {Source}";
}
