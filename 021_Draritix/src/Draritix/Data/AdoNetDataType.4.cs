/*
 * Holds the description of one data type as values fixed at construction: every property has a
 * private setter that only the constructor uses, so callers can read the values but not change
 * them. The flags, sizes and scales are nullable, so a null argument stays null instead of
 * becoming false or zero.
 */
namespace Draritix.Data
{
    /// <summary>
    /// Description of a data type.
    /// </summary>
    public class AdoNetDataType
    {
        /// <summary>
        /// Constructor for AdoNetDataType.
        /// </summary>
        public AdoNetDataType(string schemaName, string typeName, string createFormat, int? providerDbType, long? columnSize, string createParameters, string dataType, bool? isAutoincrementable, bool? isBestMatch, bool? isCaseSensitive, bool? isFixedLength, bool? isFixedPrecisionScale, bool? isLong, bool? isNullable, bool? isSearchable, bool? isSearchableWithLike, bool? isUnsigned, bool? isConcurrencyType, bool? isLiteralSupported, short? maximumScale, short? minimumScale, string literalPrefix, string literalSuffix, string nativeDataType)
        {
            // Each argument is stored exactly as passed, with no validation or defaulting.
            SchemaName = schemaName;
            // TypeName is the only non-nullable string property; this assignment replaces its
            // null! initializer, and nothing here rejects a null argument.
            TypeName = typeName;
            CreateFormat = createFormat;
            ProviderDbType = providerDbType;
            // ColumnSize is a long, so sizes beyond the int range still fit.
            ColumnSize = columnSize;
            CreateParameters = createParameters;
            DataType = dataType;
            IsAutoincrementable = isAutoincrementable;
            IsBestMatch = isBestMatch;
            IsCaseSensitive = isCaseSensitive;
            IsFixedLength = isFixedLength;
            IsFixedPrecisionScale = isFixedPrecisionScale;
            IsLong = isLong;
            IsNullable = isNullable;
            IsSearchable = isSearchable;
            IsSearchableWithLike = isSearchableWithLike;
            IsUnsigned = isUnsigned;
            IsConcurrencyType = isConcurrencyType;
            IsLiteralSupported = isLiteralSupported;
            MaximumScale = maximumScale;
            MinimumScale = minimumScale;
            LiteralPrefix = literalPrefix;
            LiteralSuffix = literalSuffix;
            NativeDataType = nativeDataType;
        }

        public string? SchemaName { get; private set; }

        /// <summary>
        /// Name for the data type.
        /// </summary>
        public string TypeName { get; private set; } = null!;

        public string? CreateFormat { get; private set; }

        /// <summary>
        /// Kept as a plain nullable int, so no enum limits which provider codes it can hold.
        /// </summary>
        public int? ProviderDbType { get; private set; }

        public long? ColumnSize { get; private set; }

        public string? CreateParameters { get; private set; }

        public string? DataType { get; private set; }

        /// <summary>
        /// Each Is flag has three states: true, false, or null when the constructor received null.
        /// </summary>
        public bool? IsAutoincrementable { get; private set; }

        public bool? IsBestMatch { get; private set; }

        public bool? IsCaseSensitive { get; private set; }

        public bool? IsFixedLength { get; private set; }

        public bool? IsFixedPrecisionScale { get; private set; }

        public bool? IsLong { get; private set; }

        public bool? IsNullable { get; private set; }

        public bool? IsSearchable { get; private set; }

        public bool? IsSearchableWithLike { get; private set; }

        public bool? IsUnsigned { get; private set; }

        public bool? IsConcurrencyType { get; private set; }

        public bool? IsLiteralSupported { get; private set; }

        /// <summary>
        /// MaximumScale and MinimumScale are stored independently; nothing checks that the minimum
        /// is not above the maximum.
        /// </summary>
        public short? MaximumScale { get; private set; }

        public short? MinimumScale { get; private set; }

        /// <summary>
        /// LiteralPrefix and LiteralSuffix are only stored; nothing in this class applies them to a
        /// value.
        /// </summary>
        public string? LiteralPrefix { get; private set; }

        public string? LiteralSuffix { get; private set; }

        public string? NativeDataType { get; private set; }
    }
}
