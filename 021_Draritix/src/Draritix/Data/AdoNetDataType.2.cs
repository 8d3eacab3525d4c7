namespace Draritix.Data;

/// <summary>
///     Data type information for a provider.
/// </summary>
public class AdoNetDataType
{
    /// <summary>
    ///     To initialize a new Data type information.
    /// </summary>
    /// <param name="schemaName">The schema name of the specific instance of the provider.</param>
    /// <param name="typeName">Name of the data type (e.g. varchar).</param>
    /// <param name="createFormat">Create format (e.g. varchar({0})</param>
    /// <param name="providerDbType">Provider specific data type (e.g. DbType.String).</param>
    /// <param name="columnSize">Column size (e.g. 2000 for varchar(2000))</param>
    /// <param name="createParameters">Create parameters (e.g. ({0}) for varchar({0}))</param>
    /// <param name="dataType">The data type (e.g. string)</param>
    /// <param name="isAutoincrementable">Is this type autoincrementable?</param>
    /// <param name="isBestMatch">Is this type the best match for the requested type?</param>
    /// <param name="isCaseSensitive">Is this type case sensitive?</param>
    /// <param name="isFixedLength">Does this type have a fixed length?</param>
    /// <param name="isFixedPrecisionScale">Does this type have a fixed precision and scale?</param>
    /// <param name="isLong">Is this type a very long type?</param>
    /// <param name="isNullable">Can values of this type be null?</param>
    /// <param name="isSearchable">Can this type be searched for?</param>
    /// <param name="isSearchableWithLike">Can this type be searched for using LIKE?</param>
    /// <param name="isUnsigned">>Is this a type of unsigned numeric values?</param>
    /// <param name="isConcurrencyType">Is this a type of concurrency text?</param>
    /// <param name="isLiteralSupported">Is literal supported?</param>
    /// <param name="maximumScale">Maximum scale for this type?</param>
    /// <param name="minimumScale">Minimum scale for this type?</param>
    /// <param name="literalPrefix">The character(s) used to set the literal prefix.</param>
    /// <param name="literalSuffix">The character(s) used to set the literal suffix.</param>
    /// <param name="nativeDataType">the value returned by GetSchemaTable in the ProviderType column.</param>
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
        string nativeDataType)
    {
        // Values are stored exactly as passed, with no checks, and every argument may be null. All
        // setters are private and the class assigns them only here, so an instance does not change
        // after construction.
        SchemaName = schemaName;
        TypeName = typeName;
        // Following the parameter documentation, this holds a placeholder such as varchar({0}).
        // With a column size of 2000 that gives varchar(2000).
        CreateFormat = createFormat;
        // Stored as a plain int, so a provider enum value such as DbType.String is kept by its
        // number. Callers cast it back to the enum themselves.
        ProviderDbType = providerDbType;
        // Null means no size was given, which is not the same as zero.
        ColumnSize = columnSize;
        CreateParameters = createParameters;
        // This is a type name as text, not a System.Type, so it has to be resolved before it can
        // be used as a type.
        DataType = dataType;
        // The flags from here on are tri-state. Null records that no answer was given, which
        // differs from false.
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
        // There is no check that MinimumScale is at most MaximumScale. Both are kept as given, and
        // null means unknown.
        MaximumScale = maximumScale;
        MinimumScale = minimumScale;
        // Prefix and suffix wrap a literal value. With ' as both, the text abc is written as
        // 'abc'.
        LiteralPrefix = literalPrefix;
        LiteralSuffix = literalSuffix;
        // Kept as text, although the parameter documentation says it comes from the ProviderType
        // column of GetSchemaTable.
        NativeDataType = nativeDataType;
    }

    /// <summary>
    ///     The schema name of the specific instance of the provider.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string SchemaName { get; private set; }

    /// <summary>
    ///     Name of the data type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string TypeName { get; private set; }

    /// <summary>
    ///     Format used to create the type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string CreateFormat { get; private set; }

    /// <summary>
    ///     Standard data type to be used with the standard data provider.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public int? ProviderDbType { get; private set; }

    /// <summary>
    ///     Size of the column matching this data type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public long? ColumnSize { get; private set; }

    /// <summary>
    ///     Parameters to be specified to create an instance of this type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string CreateParameters { get; private set; }

    /// <summary>
    ///     DotNet data type which will typically be used by an application.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string DataType { get; private set; }

    /// <summary>
    ///     Indicates if this type can be automatically incremented.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsAutoincrementable { get; private set; }

    /// <summary>
    ///     Indicates if this type is the best match for the requested type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsBestMatch { get; private set; }

    /// <summary>
    ///     Indiciates if this type is case sensitive or not.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsCaseSensitive { get; private set; }

    /// <summary>
    ///     Type has a fixed length.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsFixedLength { get; private set; }

    /// <summary>
    ///     Type has a fixed precision/scale combination.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsFixedPrecisionScale { get; private set; }

    /// <summary>
    ///     Values can be very, very large.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsLong { get; private set; }

    /// <summary>
    ///     Values can be null.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsNullable { get; private set; }

    /// <summary>
    ///     Values can be used in search conditions.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsSearchable { get; private set; }

    /// <summary>
    ///     Type can be used with a LIKE clause in a search condition.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsSearchableWithLike { get; private set; }

    /// <summary>
    ///     Type is an unsigned type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsUnsigned { get; private set; }

    /// <summary>
    ///     Type is a concurrency type.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsConcurrencyType { get; private set; }

    /// <summary>
    ///     IsLiteralSupported
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public bool? IsLiteralSupported { get; private set; }

    /// <summary>
    ///     Maximum scale for this type?
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public short? MaximumScale { get; private set; }

    /// <summary>
    ///     Minimum scale for this type?
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public short? MinimumScale { get; private set; }

    /// <summary>
    ///     Literal prefix.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string LiteralPrefix { get; private set; }

    /// <summary>
    ///     Literal suffix.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string LiteralSuffix { get; private set; }

    /// <summary>
    ///     The value returned by the provider.
    /// </summary>
    // ReSharper disable once ConvertToAutoPropertyWithPrivateSetter
    public string NativeDataType { get; private set; }
}
