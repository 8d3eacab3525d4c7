/*
 * Holds one provider attribute together with its current value, its default and descriptive
 * metadata. The constructor copies every argument into a get-only property. IsChanged is taken as
 * given rather than computed by comparing Value with DefaultValue, and AllowedValues and DataType
 * are plain strings with no checks.
 */
namespace Draritix.Producer;

/// <summary>
/// One row of the provider attributes, with its value and default.
/// </summary>
public sealed class ProviderAttributeRow
{
    public ProviderAttributeRow(
        string code
    ,   string label
    ,   string value
    ,   string defaultValue
    ,   bool isChanged
    ,   string origin
    ,   string category
    ,   bool isRequired
    ,   string valueKind
    ,   string allowedValues
    ,   string dataType
    ,   bool isObsoleted
    ,   string description
    ,   string explanation
    )
    {
        Code = code;
        Label = label;
        Value = value;
        DefaultValue = defaultValue;
        IsChanged = isChanged;
        Origin = origin;
        Category = category;
        IsRequired = isRequired;
        ValueKind = valueKind;
        AllowedValues = allowedValues;
        DataType = dataType;
        IsObsoleted = isObsoleted;
        Description = description;
        Explanation = explanation;
    }

    public string Code { get; }
    public string Label { get; }
    public string Value { get; }
    public string DefaultValue { get; }
    public bool IsChanged { get; }
    public string Origin { get; }
    public string Category { get; }
    public bool IsRequired { get; }
    public string ValueKind { get; }
    public string AllowedValues { get; }
    public string DataType { get; }
    public bool IsObsoleted { get; }
    public string Description { get; }
    public string Explanation { get; }
}
