namespace Draritix.Data
{
    /// <summary>
    /// Describes a database datatype per ADO.NET.
    /// </summary>
    public class AdoNetDataType
    {
        #region Constructor

        /// <summary>
        /// Constructor creating a database type description.
        /// </summary>
        /// <param name="schemaName">The name of the schema of database. Can be null.</param>
        /// <param name="typeName">The name of the type. Can be null.</param>
        /// <param name="createFormat">The format to apply when creating a new column. Can be null.</param>
        /// <param name="providerDbType">Database type number. Can be null.</param>
        /// <param name="columnSize">Length of the column in columnSize dependent units. Can be null.</param>
        /// <param name="createParameters">Create parameters WITH( ) " name+","+max_length+","+precision+","+scale. Can be null.</param>
        /// <param name="dataType">.NET data type. Can be null.</param>
        /// <param name="isAutoincrementable">When true, this column is auto incrementing. Can be null.</param>
        /// <param name="isBestMatch">When true, this column is interpretated a the best match. Can be null.</param>
        /// <param name="isCaseSensitive">When true, this column is case sensitive. Can be null.</param>
        /// <param name="isFixedLength">When true, this column is fixed length. Can be null.</param>
        /// <param name="isFixedPrecisionScale">When true, this column has a fixed precision and scale. Can be null.</param>
        /// <param name="isLong">When true, this column is a long one. Can be null.</param>
        /// <param name="isNullable">When true, this column is nullable. Can be null.</param>
        /// <param name="isSearchable">When true, this column is searchable. Can be null.</param>
        /// <param name="isSearchableWithLike">When true, this column is searchable with the LIKE operator. Can be null.</param>
        /// <param name="isUnsigned">When true, this column is unsigned. Can be null.</param>
        /// <param name="isConcurrencyType">When true, this column is a concurrency type. Can be null.</param>
        /// <param name="isLiteralSupported">When true, literals are supported. Can be null.</param>
        /// <param name="maximumScale">The maximum number of digits after the decimal point a column of this datatype can have. Can be null.</param>
        /// <param name="minimumScale">The minimum number of digits after the decimal point a column of this data type can have. Can be null.</param>
        /// <param name="literalPrefix">Type of prefix that is appended to the front of a literal value. Can be null.</param>
        /// <param name="literalSuffix">Type of suffix that is appended to the back of a literal value. Can be null.</param>
        /// <param name="nativeDataType">Native database type name. Can be null.</param>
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
            string nativeDataType
        )
        {
            // Every value is stored exactly as given, with no checks or defaults. Null means the
            // provider supplied nothing, which differs from false or zero. All setters are
            // private, and the shown code sets them only here, so an instance does not change
            // after construction.
            this.SchemaName = schemaName;
            this.TypeName = typeName;
            // In the ADO.NET DataTypes collection, placeholders in a format such as decimal({0},
            // {1}) are filled in the order CreateParameters lists. For example, precision,scale
            // with 18 and 2 gives decimal(18, 2). Nothing here fills or checks them.
            this.CreateFormat = createFormat;
            // A provider-specific enum number, so the same value can mean different types under
            // different providers. Compare it only within one provider.
            this.ProviderDbType = providerDbType;
            // Held as long so sizes beyond the int range, such as 2147483648, still fit. Its unit
            // depends on the type, for example characters or bytes.
            this.ColumnSize = columnSize;
            this.CreateParameters = createParameters;
            // The .NET type name kept as text, e.g. "System.Int32". It is not resolved to a Type
            // here, so a misspelt name surfaces only where it is used.
            this.DataType = dataType;
            // The bool? flags keep three states. Null means unknown, so test for true or false
            // explicitly instead of coalescing null into false.
            this.IsAutoincrementable = isAutoincrementable;
            // When several native types map to the same .NET type, this flag marks the preferred
            // one.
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
            // Not compared with MinimumScale, so a maximum below the minimum is stored unchanged.
            // Both are null for types without a scale.
            this.MaximumScale = maximumScale;
            this.MinimumScale = minimumScale;
            // Prefix and suffix wrap a literal value, e.g. a prefix and a suffix of "'" turn abc
            // into 'abc'. They are only meaningful when IsLiteralSupported is true.
            this.LiteralPrefix = literalPrefix;
            this.LiteralSuffix = literalSuffix;
            // The provider's own type name, which can differ from TypeName.
            this.NativeDataType = nativeDataType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// SchemaName.
        /// </summary>
        public string SchemaName { get; private set; }

        /// <summary>
        /// TypeName.
        /// </summary>
        public string TypeName { get; private set; }

        /// <summary>
        /// Format to use when creating a new column.
        /// </summary>
        public string CreateFormat { get; private set; }

        /// <summary>
        /// Provider DB type.
        /// </summary>
        public int? ProviderDbType { get; private set; }

        /// <summary>
        /// ColumnSize.
        /// </summary>
        public long? ColumnSize { get; private set; }

        /// <summary>
        /// Create parameters.
        /// </summary>
        public string CreateParameters { get; private set; }

        /// <summary>
        /// DataType.
        /// </summary>
        public string DataType { get; private set; }

        /// <summary>
        /// Is Autoincrementable.
        /// </summary>
        public bool? IsAutoincrementable { get; private set; }

        /// <summary>
        /// Is Best Match.
        /// </summary>
        public bool? IsBestMatch { get; private set; }

        /// <summary>
        /// Is Case Sensitive.
        /// </summary>
        public bool? IsCaseSensitive { get; private set; }

        /// <summary>
        /// Is Fixed Length.
        /// </summary>
        public bool? IsFixedLength { get; private set; }

        /// <summary>
        /// Is Fixed Precision and Scale.
        /// </summary>
        public bool? IsFixedPrecisionScale { get; private set; }

        /// <summary>
        /// Is Long.
        /// </summary>
        public bool? IsLong { get; private set; }

        /// <summary>
        /// Is Nullable.
        /// </summary>
        public bool? IsNullable { get; private set; }

        /// <summary>
        /// Is Searchable.
        /// </summary>
        public bool? IsSearchable { get; private set; }

        /// <summary>
        /// Is Searchable With Like.
        /// </summary>
        public bool? IsSearchableWithLike { get; private set; }

        /// <summary>
        /// Is Unsigned.
        /// </summary>
        public bool? IsUnsigned { get; private set; }

        /// <summary>
        /// Is Concurrency Type.
        /// </summary>
        public bool? IsConcurrencyType { get; private set; }

        /// <summary>
        /// Is literal supported.
        /// </summary>
        public bool? IsLiteralSupported { get; private set; }

        /// <summary>
        /// Maximum scale.
        /// </summary>
        public short? MaximumScale { get; private set; }

        /// <summary>
        /// Minimum scale.
        /// </summary>
        public short? MinimumScale { get; private set; }

        /// <summary>
        /// Literal prefix.
        /// </summary>
        public string LiteralPrefix { get; private set; }

        /// <summary>
        /// Literal suffix.
        /// </summary>
        public string LiteralSuffix { get; private set; }

        /// <summary>
        /// Native data type.
        /// </summary>
        public string NativeDataType { get; private set; }

        #endregion
    }
}
