/*
 * Holds one data type description as a set of values that may each be left null. This applies to
 * every value-type member as well, since all of them are nullable. The constructor takes every
 * value as a parameter and stores it through the matching property.
 */
namespace Draritix.Data
{
    public partial class AdoNetDataType
    {
        private string schemaName;
        private string typeName;
        private string createFormat;
        private int? providerDbType;
        private long? columnSize;
        private string createParameters;
        private string dataType;
        /// <summary>
        /// These flags have three states: true, false, or null when no value was given.
        /// </summary>
        private bool? isAutoincrementable;
        private bool? isBestMatch;
        private bool? isCaseSensitive;
        private bool? isFixedLength;
        private bool? isFixedPrecisionScale;
        private bool? isLong;
        private bool? isNullable;
        private bool? isSearchable;
        private bool? isSearchableWithLike;
        private bool? isUnsigned;
        private bool? isConcurrencyType;
        private bool? isLiteralSupported;
        private short? maximumScale;
        private short? minimumScale;
        private string literalPrefix;
        private string literalSuffix;
        private string nativeDataType;

        /// <summary>
        /// Accepts null for any argument, and that value is then stored as null.
        /// </summary>
        public AdoNetDataType(
            string schemaName,
            string typeName,
            string createFormat,
            int? providerDbType,
            long? columnSize,
            string createParameters,
            string dataType,
            bool? isAutoincrementable,
            bool? isBestMatch,
            bool? isCaseSensitive,
            bool? isFixedLength,
            bool? isFixedPrecisionScale,
            bool? isLong,
            bool? isNullable,
            bool? isSearchable,
            bool? isSearchableWithLike,
            bool? isUnsigned,
            bool? isConcurrencyType,
            bool? isLiteralSupported,
            short? maximumScale,
            short? minimumScale,
            string literalPrefix,
            string literalSuffix,
            string nativeDataType) {
            // Values are assigned through the properties rather than the fields. Whatever those
            // setters do therefore also runs during construction, in this order.
            this.SchemaName = schemaName;
            this.TypeName = typeName;
            this.CreateFormat = createFormat;
            this.ProviderDbType = providerDbType;
            this.ColumnSize = columnSize;
            this.CreateParameters = createParameters;
            this.DataType = dataType;
            this.IsAutoincrementable = isAutoincrementable;
            this.IsBestMatch = isBestMatch;
            this.IsCaseSensitive = isCaseSensitive;
            this.IsFixedLength = isFixedLength;
            this.IsFixedPrecisionScale = isFixedPrecisionScale;
            this.IsLong = isLong;
            this.IsNullable = isNullable;
            this.IsSearchable = isSearchable;
            this.IsSearchableWithLike = isSearchableWithLike;
            this.IsUnsigned = isUnsigned;
            this.IsConcurrencyType = isConcurrencyType;
            this.IsLiteralSupported = isLiteralSupported;
            this.MaximumScale = maximumScale;
            this.MinimumScale = minimumScale;
            this.LiteralPrefix = literalPrefix;
            this.LiteralSuffix = literalSuffix;
            this.NativeDataType = nativeDataType;
        }
    }
}
