/*
 * Holds one editable connection setting: fixed metadata taken from the constructor plus a mutable
 * Value dependency property. Every change to Value, whether made directly or through FractionText,
 * BooleanValue, SetBaseline or Clear, runs _OnValueChanged. That callback recomputes IsSet, drops
 * cached fraction text unless the change came from the FractionText setter, and raises
 * ValueChanged. SetBaseline records the loaded text, and IsChanged compares the current text
 * against it, treating numerically equal decimals as unchanged. SortKey lets a list put set fields
 * first, then order by category, display order and label.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public class ConnectionFieldViewModel : AsyncDependencyObject
{
    /// <summary>
    /// Registered with a null default and _OnValueChanged as its change callback, which is where
    /// IsSet and the fraction-text state are kept in step with Value.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
      DependencyProperty.Register("Value", typeof(object), typeof(ConnectionFieldViewModel), new PropertyMetadata(null, _OnValueChanged));
    /// <summary>
    /// Has no callback of its own; it is normally derived from Value in _OnValueChanged, but it is
    /// also publicly writable.
    /// </summary>
    public static readonly DependencyProperty IsSetProperty =
      DependencyProperty.Register("IsSet", typeof(bool), typeof(ConnectionFieldViewModel));

    public ConnectionFieldViewModel(string key,
                                    string label,
                                    string description,
                                    ProviderAttributeCategory category,
                                    Type type,
                                    ProviderAttributeValueKind valueKind,
                                    string[] allowedValues,
                                    object defaultValue,
                                    bool isSecret,
                                    bool isRequired,
                                    int displayOrder,
                                    ConnectionFieldSource source)
    {
        Key = key;
        // A null or empty label falls back to the key, so the UI always has text to show.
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

    public string Description { get; }

    public ProviderAttributeCategory Category { get; }

    public Type Type { get; }

    public ProviderAttributeValueKind ValueKind { get; }

    public string[] AllowedValues { get; }

    public object DefaultValue { get; }

    public bool IsSecret { get; }

    public bool IsRequired { get; }

    public int DisplayOrder { get; }

    public ConnectionFieldSource Source { get; }

    /// <summary>
    /// Nullable bool also counts, so optional flags get boolean handling too.
    /// </summary>
    public bool IsBoolean => Type == typeof(bool) || Type == typeof(bool?);

    public bool IsNumeric
    {
        get
        {
            // Only these exact types count as numeric; byte, uint, ulong and similar types return
            // false.
            return
                Type == typeof(int) ||
                Type == typeof(int?) ||
                Type == typeof(long) ||
                Type == typeof(long?) ||
                Type == typeof(short) ||
                Type == typeof(short?) ||
                Type == typeof(decimal) ||
                Type == typeof(decimal?) ||
                Type == typeof(double) ||
                Type == typeof(double?) ||
                Type == typeof(float) ||
                Type == typeof(float?);
        }
    }

    /// <summary>
    /// True when the field type may be entered as a fraction.
    /// </summary>
    public bool IsFractional => FractionTextUtility.IsFractional(Type);
    /// <summary>
    /// The current value as text in invariant culture.
    /// </summary>
    public string ValueAsText => Convert.ToString(Value, CultureInfo.InvariantCulture);

    /// <summary>
    /// Last text entered through FractionText, kept even when it cannot be parsed so the user's
    /// input stays visible; null means the getter formats Value instead.
    /// </summary>
    private string FractionTextVelden;
    /// <summary>
    /// True only while the FractionText setter assigns Value, so _OnValueChanged does not wipe the
    /// text that was just stored.
    /// </summary>
    private bool FractionTextIsIntern;
    private bool HasInvalidFractionTextVelden;

    /// <summary>
    /// The value as fraction text. May be set to a fraction
    /// which is parsed into the Value property.
    /// </summary>
    public string FractionText
    {
        get => FractionTextVelden
               ?? FractionTextUtility.Format(Value);

        set
        {
            // The text is stored and the flag raised before Value is assigned, so _OnValueChanged,
            // running during that assignment, leaves them alone.
            FractionTextVelden = value;
            FractionTextIsIntern = true;

            try
            {
                var tekst = value?.Trim();

                // Whitespace-only input such as "  " trims to empty and clears Value, which also
                // makes IsSet false.
                if (string.IsNullOrEmpty(tekst))
                {
                    Value = null;
                    HasInvalidFractionText = false;
                }
                else if (FractionTextUtility.TryParse(tekst, out var decimaal))
                {
                    Value = decimaal;
                    HasInvalidFractionText = false;
                }
                else
                {
                    // Value keeps its previous content here; only the error flag changes, and the
                    // typed text is still returned by the getter.
                    HasInvalidFractionText = true;
                }
            }
            finally
            {
                // Reset in finally so a throwing parse or Value setter cannot leave later Value
                // changes unable to clear the cached text.
                FractionTextIsIntern = false;
            }

            // Raised unconditionally because an invalid entry or an unchanged Value does not reach
            // _OnValueChanged.
            OnPropertyChanged(nameof(FractionText));
        }
    }

    /// <summary>
    /// True when the entered fraction text could not be parsed.
    /// </summary>
    public bool HasInvalidFractionText
    {
        get => HasInvalidFractionTextVelden;
        private set
        {
            // Notifies only on a real change, avoiding redundant binding updates.
            if (HasInvalidFractionTextVelden != value)
            {
                HasInvalidFractionTextVelden = value;
                OnPropertyChanged(nameof(HasInvalidFractionText));
            }
        }
    }

    public bool IsChoice
    {
        get
        {
            // A null or empty array means free entry rather than a choice list.
            return AllowedValues != null && AllowedValues.Length > 0;
        }
    }

    public object Value
    {
        get
        {
            return GetValue<object>(ValueProperty);
        }
        set
        {
            SetValue<object>(ValueProperty, value);
        }
    }

    /// <summary>
    /// The default value parsed as a boolean.
    /// </summary>
    public bool? DefaultAsBoolean
    {
        get
        {
            // For example "Yes" fails bool.TryParse but matches "yes" ignoring case, giving true;
            // "0" or "off" give false, not null.
            return ParseBoolean(DefaultValue?.ToString());
        }
    }

    /// <summary>
    /// Returns null only for null or whitespace text; any other unrecognized text yields false.
    /// </summary>
    private static bool? ParseBoolean(string tekst)
    {
        if (string.IsNullOrWhiteSpace(tekst))
        {
            return null;
        }

        if (bool.TryParse(tekst, out var boolean))
        {
            return boolean;
        }

        // Accept also 1, yes, y and on as true.
        return string.Equals(tekst, "1", StringComparison.OrdinalIgnoreCase) ||
               string.Equals(tekst, "yes", StringComparison.OrdinalIgnoreCase) ||
               string.Equals(tekst, "y", StringComparison.OrdinalIgnoreCase) ||
               string.Equals(tekst, "on", StringComparison.OrdinalIgnoreCase);
    }

    public bool? BooleanValue
    {
        get
        {
            // Falls back to the default when Value is null or whitespace, then applies the same
            // rules as ParseBoolean; for example Value null with default "on" gives true.
            var vanaf = Value?.ToString();

            if (string.IsNullOrWhiteSpace(vanaf))
            {
                vanaf = DefaultValue?.ToString();
            }

            if (string.IsNullOrWhiteSpace(vanaf))
            {
                return null;
            }

            if (bool.TryParse(vanaf, out bool waarde))
            {
                return waarde;
            }

            // Accept also 1, yes, y and on as true.
            return string.Equals(vanaf, "1", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(vanaf, "yes", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(vanaf, "y", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(vanaf, "on", StringComparison.OrdinalIgnoreCase);
        }
        set
        {
            // Stores the strings "true" and "false" rather than a bool, so Value becomes a string;
            // null clears the value and IsSet with it.
            Value = value == null ? null : (value == true ? "true" : "false");
        }
    }

    public bool IsSet
    {
        get
        {
            return GetValue<bool>(IsSetProperty);
        }
        set
        {
            SetValue<bool>(IsSetProperty, value);
        }
    }

    /// <summary>
    /// Sort key: set fields first, then category order, display order and label.
    /// </summary>
    public string SortKey
    {
        get
        {
            // Example: a set field with category order 5, display order 42 and label "Host" gives
            // "0|005|0000000042|Host". A null category becomes int.MaxValue, which is clamped to
            // 999 so the padded width holds. Zero padding makes text order match numeric order for
            // non-negative numbers.
            var isSetSortKey = (IsSet ? 0 : 1);
            var categoryOrder = Math.Min(Category?.Order ?? int.MaxValue, 999);

            return FormattableString.Invariant($"{isSetSortKey}|{categoryOrder:D3}|{DisplayOrder:D10}|{Label}");
        }
    }

    private string BaselineValueVelden;

    /// <summary>
    /// The value the setting had when it was loaded.
    /// </summary>
    public string BaselineValue
    {
        get
        {
            return BaselineValueVelden;
        }
        private set
        {
            BaselineValueVelden = value;
        }
    }

    public void SetBaseline(string value)
    {
        // Empty text is stored as a null baseline to match IsChanged, which also turns an empty
        // current value into null; Value still receives the raw text, so "" leaves IsSet false.
        BaselineValue = string.IsNullOrEmpty(value) ? null : value;
        Value = value;
    }

    /// <summary>
    /// True when the value differs from the loaded baseline.
    /// </summary>
    public bool IsChanged
    {
        get
        {
            // An unset field counts as null whatever text Value holds.
            var currentValue = IsSet ? ValueAsText : null;

            if (string.IsNullOrEmpty(currentValue))
            {
                currentValue = null;
            }

            // The texts are compared ordinally first. Otherwise the field counts as changed unless
            // both sides parse as invariant decimals with equal values, so null on one side or
            // differing non-numeric text is always a change.
            if (string.Equals(currentValue, BaselineValue, StringComparison.Ordinal))
            {
                return false;
            }

            // Compare as numbers so "0.20" and "0.2" are considered the same value.
            return !(currentValue != null && BaselineValue != null &&
                decimal.TryParse(currentValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var current) &&
                decimal.TryParse(BaselineValue, NumberStyles.Number, CultureInfo.InvariantCulture, out var baseline) &&
                current == baseline);
        }
    }

    private static void _OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
    {
        if(o is ConnectionFieldViewModel vm)
        {
            // Null and the empty string count as unset, while whitespace such as " " counts as
            // set.
            vm.IsSet = args.NewValue != null && !(args.NewValue is string && string.IsNullOrEmpty((string)args.NewValue));

            // Skipped when the change came from the FractionText setter, which keeps the text it
            // has just stored.
            if (!vm.FractionTextIsIntern)
            {
                vm.FractionTextVelden = null;
                vm.HasInvalidFractionText = false;
                vm.OnPropertyChanged(nameof(FractionText));
            }

            // Raised last, so handlers see IsSet and the fraction state already updated.
            vm.ValueChanged?.Invoke(vm, EventArgs.Empty);
        }
    }

    public event EventHandler ValueChanged;

    /// <summary>
    /// Clears the value.
    /// </summary>
    public void Clear()
    {
        // Assigning null already clears IsSet through the callback when Value was non-null; the
        // explicit assignment covers a Value that was already null while IsSet had been set true
        // directly.
        Value = null;
        IsSet = false;
    }

    public override string ToString()
    {
        // Secret values are masked as "***" so this text can be logged without exposing them.
        return $"{Key} = {(IsSecret ? "***" : Value)}; set = {IsSet}; {Source}";
    }
}
