using Draritix.Basics;
using System;
using System.ComponentModel;
using System.Text;

namespace Draritix.Data;

/// <summary>
/// <see cref="INotifyPropertyChanged"/> so the grid can show which rows hold a
/// value that cannot be interpreted (<see cref="HasInvalidFractionText"/>) and
/// refresh that indicator while the user is still editing.
/// </summary>
public class ProviderAttributeWrapper : INotifyPropertyChanged
{
    /// <summary>
    /// Set only while FractionText writes Value, so that write keeps the text the user typed.
    /// </summary>
    private bool _suppressFractionReformat;
    private bool _hasInvalidFractionText;

    public ProviderAttributeWrapper(
        GlobalState                    owner,
        ExecutionOptions               executionOptions,
        DataContainer                  dataContainer,
        string                         code,
        string                         label,
        string                         description,
        object                         defaultValue,
        int                            displayOrder,
        string                         databaseAlias,
        ProviderAttributeValueDisplaySecurityLevel valueDisplaySecurityLevel,
        ProviderAttributeCategory      category,     // Used to Group.
        ProviderAttributeNewValueOrigin origin,
        IDataProvider                  provider,
        string                         toolTip,
        Type                           definingType,
        Type                           type,
        string                         valueSource,
        ProviderAttributeValueKind     valueKind = ProviderAttributeValueKind.Text,
        string[]                       allowedValues = null,
        bool                           required = false)
    {
        // Code, label and description must not be empty; the helper builds wrappers relying on
        // this.
        if (string.IsNullOrEmpty(code))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpar001", "A code must be specified for a provider attribute.");
        }

        if (string.IsNullOrEmpty(label))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpar002", "A label must be specified for the provider attribute '" + code + "'.");
        }

        if (string.IsNullOrEmpty(description))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpar003", "A description must be specified for the provider attribute '" + code + "'.");
        }

        DataContainer                 = dataContainer;
        Code                          = code;
        Label                         = label;
        Description                   = description;
        ToolTip                       = toolTip;
        DefaultValue                  = defaultValue;
        // Value starts as the default; writing it before any handler is attached raises no event
        // of note.
        Value                         = defaultValue;
        ValueSource                   = valueSource;
        DisplayOrder                  = displayOrder;
        DatabaseAlias                 = databaseAlias;
        ValueDisplaySecurityLevel     = valueDisplaySecurityLevel;
        Category                      = category;
        Origin                        = origin;
        Provider                      = provider;
        DefiningType                  = definingType;
        Type                          = type;
        ValueKind                     = valueKind;
        AllowedValues                 = allowedValues;
        Required                      = required;
    }

    public DataContainer DataContainer { get; private set; }

    public string Code { get; set; }

    public string Label { get; set; }

    public string ToolTip { get; set; }

    public string Description { get; set; }

    public object DefaultValue { get; private set; }

    private object _value;

    /// <summary>
    /// The provider attribute's value as the grid edits it.
    /// </summary>
    public object Value
    {
        get => _value;
        set
        {
            // Equality is checked with object.Equals, so decimal 1.0 and 1.00 count as equal and
            // raise no change.
            if (!Equals(_value, value))
            {
                _value = value;

                if (!_suppressFractionReformat)
                {
                    // A value set other than through FractionText drops the text last
                    // typed, so the grid shows the new value formatted.

                    _lastFractionText                = null;
                    HasInvalidFractionText  = false;

                    // The notice for FractionText goes out before the one for Value, so a grid
                    // bound to both re-reads the text from the new value.
                    OnPropertyChanged(nameof(FractionText));
                }

                OnPropertyChanged(nameof(Value));
                // Required-missing depends on Value, so it is raised on every change of Value.
                OnPropertyChanged(nameof(IsRequiredValueMissing));
            }
        }
    }

    /// <summary>
    /// Whether this attribute must be filled in but has no value, or only white space.
    /// </summary>
    public bool IsRequiredValueMissing =>
        Required && Value switch
        {
            null => true,
            string stringValue => string.IsNullOrWhiteSpace(stringValue),
            _ => false
        };

    /// <summary>
    /// Whether <see cref="FractionText"/> can not be parsed, mirrored into an own property so
    /// the grid can mark the faulty rows while they are edited.
    /// </summary>
    public bool HasInvalidFractionText
    {
        get => _hasInvalidFractionText;
        private set
        {
            if (_hasInvalidFractionText != value)
            {
                _hasInvalidFractionText = value;

                OnPropertyChanged(nameof(HasInvalidFractionText));
            }
        }
    }

    /// <summary>
    /// <c>True</c> when the attribute's type is a decimal, double or float.
    /// </summary>
    public bool IsFractional => FractionTextUtility.IsFractional(Type);

    private string _lastFractionText;

    /// <summary>
    /// The value as text in the user's number format.
    ///
    /// The text typed is kept while the user edits, so the cell is not reformatted under
    /// their cursor. Text that cannot be parsed sets <see cref="HasInvalidFractionText"/>.
    /// </summary>
    public string FractionText
    {
        // Typed text wins over the formatted value until Value is set another way.
        get => _lastFractionText ?? FractionTextUtility.Format(Value);
        set
        {
            // Invalid text is kept as well, so the user can go on editing it; Value then keeps its
            // last valid number.
            _lastFractionText = value;   // also when HasInvalidFractionText, to keep it typing-proof
            _suppressFractionReformat = true;

            try
            {
                var text = value?.Trim();

                // Empty or white-space text clears the value to null and is not treated as
                // invalid.
                if (string.IsNullOrEmpty(text))
                {
                    Value = null;
                    HasInvalidFractionText = false;
                }
                else if (decimal.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out var number) ||
                         decimal.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
                {
                    Value = number;
                    HasInvalidFractionText = false;
                }
                else
                {
                    HasInvalidFractionText = true;
                }
            }
            finally
            {
                // Reset in finally so that an exception from a handler cannot leave reformatting
                // suppressed.
                _suppressFractionReformat = false;
            }

            // Raised in every case, invalid text included, so the grid shows the text that was
            // kept.
            OnPropertyChanged(nameof(FractionText));
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    public string ValueSource { get; set; }

    public int DisplayOrder { get; set; }

    public string DatabaseAlias { get; set; }

    public ProviderAttributeValueDisplaySecurityLevel ValueDisplaySecurityLevel { get; set; }

    public ProviderAttributeCategory Category { get; set; }

    /// <summary>
    /// Where the current <see cref="Value"/> comes from.
    /// </summary>
    public ProviderAttributeNewValueOrigin Origin { get; set; }

    public IDataProvider Provider { get; private set; }

    public Type DefiningType { get; private set; }

    public Type Type { get; private set; }

    /// <summary>
    /// The kind of value this attribute takes.
    /// </summary>
    public ProviderAttributeValueKind ValueKind { get; private set; }

    /// <summary>
    /// The values this attribute may take, when restricted; otherwise <c>null</c>.
    /// </summary>
    public string[] AllowedValues { get; private set; }

    /// <summary>
    /// Whether a value must be present, which <see cref="IsRequiredValueMissing"/> reports.
    /// </summary>
    public bool Required { get; private set; }

    public override string ToString()
    {
        string value = Value == null ? null :  Value.ToString();
        var sb = new StringBuilder(256);
        sb.Append(Code);
        sb.Append(" - ");
        sb.Append(Description);
        sb.Append(", current value: ");
        sb.Append(value);
        sb.Append(" (origin: ");
        sb.Append(Origin);
        sb.Append(")");
        
        return sb.ToString();
    }
}
