using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Row containing the provider attribute.
    /// </summary>
    public sealed class ProviderAttributeRow
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="code">Code of the attribute.</param>
        /// <param name="label">Label of the attribute.</param>
        /// <param name="value">Value that will be used for the connection.</param>
        /// <param name="defaultValue">Default value for when no value is provided.</param>
        /// <param name="isChanged">Is the value changed, i.e. different than the default value?</param>
        /// <param name="origin">Where's the attribute value coming from?</param>
        /// <param name="category">Category of the attribute.</param>
        /// <param name="isRequired">Is the attribute required?</param>
        /// <param name="valueKind">Kind of values the attribute contains.</param>
        /// <param name="allowedValues">Allowed values of the attribute.</param>
        /// <param name="dataType">Data type of the attribute.</param>
        /// <param name="isObsoleted">Is the attribute no longer needed for the provider?</param>
        /// <param name="description">Description of the attribute.</param>
        /// <param name="explanation">Detailed explanation of the attribute.</param>
        public ProviderAttributeRow(string code, string label, string value, string defaultValue, bool isChanged, string origin, string category,
            bool isRequired, string valueKind, string allowedValues, string dataType, bool isObsoleted, string description, string explanation)
        {
            // Every value is stored exactly as passed, with no validation or normalization, so the
            // row is a read-only snapshot taken at construction.
            Code = code;
            Label = label;
            Value = value;
            DefaultValue = defaultValue;
            // IsChanged is taken from the caller rather than computed from Value and DefaultValue,
            // so the two can disagree if the caller computes it differently.
            IsChanged = isChanged;
            Origin = origin;
            Category = category;
            // IsRequired is stored as a flag only; an empty or null Value is not checked against
            // it here.
            IsRequired = isRequired;
            ValueKind = valueKind;
            // AllowedValues is a single string, not a list; Value is not checked against it, so
            // any separation or format comes from whoever builds the row.
            AllowedValues = allowedValues;
            DataType = dataType;
            // IsObsoleted only marks the attribute; the row still carries its value and default
            // like any other.
            IsObsoleted = isObsoleted;
            Description = description;
            Explanation = explanation;
        }

        /// <summary>
        /// Code of the attribute.
        /// </summary>
        public string Code { get; }

        /// <summary>
        /// Label of the attribute.
        /// </summary>
        public string Label { get; }

        /// <summary>
        /// Value that will be used for the connection.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Default value for when no value is provided.
        /// </summary>
        public string DefaultValue { get; }

        /// <summary>
        /// Is the value changed, i.e. different than the default value?
        /// </summary>
        public bool IsChanged { get; }

        /// <summary>
        /// Where's the attribute value coming from?
        /// </summary>
        public string Origin { get; }

        /// <summary>
        /// Category of the attribute.
        /// </summary>
        public string Category { get; }

        /// <summary>
        /// Is the attribute required?
        /// </summary>
        public bool IsRequired { get; }

        /// <summary>
        /// Kind of values the attribute contains.
        /// </summary>
        public string ValueKind { get; }

        /// <summary>
        /// Allowed values of the attribute.
        /// </summary>
        public string AllowedValues { get; }

        /// <summary>
        /// Data type of the attribute.
        /// </summary>
        public string DataType { get; }

        /// <summary>
        /// Is the attribute no longer needed for the provider?
        /// </summary>
        public bool IsObsoleted { get; }

        /// <summary>
        /// Description of the attribute.
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Detailed explanation of the attribute.
        /// </summary>
        public string Explanation { get; }
    }
}
