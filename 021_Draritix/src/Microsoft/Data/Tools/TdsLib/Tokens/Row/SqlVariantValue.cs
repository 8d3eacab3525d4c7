using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Tokens.Row
{
    /// <summary>
    /// Represents an SQL_VARIANT value that can hold any SQL Server data type.
    /// </summary>
    public sealed class SqlVariantValue
    {
        private readonly ColumnDataType _baseType;
        private readonly object? _value;
        private readonly byte[] _rawData;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlVariantValue"/> class.
        /// </summary>
        /// <param name="baseType">The base data type of the value.</param>
        /// <param name="value">The converted .NET value.</param>
        /// <param name="rawData">The raw binary data of the value.</param>
        public SqlVariantValue(ColumnDataType baseType, object? value, byte[] rawData)
        {
            _baseType = baseType;
            _value = value;
            // The array is stored as given, not copied, so later changes by the caller show
            // through RawData.
            _rawData = rawData;
        }

        /// <summary>
        /// Gets the base data type of this SQL_VARIANT value.
        /// </summary>
        public ColumnDataType BaseType => _baseType;

        /// <summary>
        /// Gets the converted .NET value.
        /// </summary>
        public object? Value => _value;

        /// <summary>
        /// Gets the raw binary data of the value.
        /// </summary>
        public byte[] RawData => _rawData;

        /// <summary>
        /// Returns a string representation of this SQL_VARIANT value.
        /// </summary>
        /// <returns>A string representation of the value.</returns>
        public override string ToString()
        {
            // A null Value gives an empty string, never null; RawData is not consulted.
            return Value?.ToString() ?? string.Empty;
        }
    }
}
