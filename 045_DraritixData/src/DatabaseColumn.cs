using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Description of one column of a table, view or result: its position, name, data types and the hints for
/// showing, filtering and documenting it. Providers describe their tables with these, and the SQL engine matches
/// the values of a row (<see cref="ISparseArray"/>) to them by <see cref="Position"/>.
/// </summary>
[Serializable]
public class DatabaseColumn
{
    /// <summary>Database data type of text.</summary>
    public const string DataTypeString = Draritix.Data.DatabaseDataType.varchar2;

    /// <summary>Database data type of numbers.</summary>
    public const string DataTypeNumber = Draritix.Data.DatabaseDataType.number;

    /// <summary>Database data type of moments.</summary>
    public const string DataTypeDateTime = Draritix.Data.DatabaseDataType.datetime;

    /// <summary>
    /// Global state for columns created without a caller's state, such as by a serializer.
    /// </summary>
    protected static readonly GlobalState owner = GlobalState.ForConstructor(nameof(DatabaseColumn));

    /// <summary>
    /// Execution options for columns created without a caller's options.
    /// </summary>
    protected static readonly ExecutionOptions executionOptionsClass = ExecutionOptions.GetEmptyExecutionOptionsForBootstrapping(owner, nameof(DatabaseColumn));

    private string sourceAdditionalInfo1;
    private string sourceAdditionalInfo2;
    private string sourceAdditionalInfo3;

    /// <summary>
    /// Constructor for serializers; all values are set afterwards.
    /// </summary>
    public DatabaseColumn()
    {
    }

    /// <summary>
    /// Create a column from its name and types, for example for a table read from a file.
    /// </summary>
    /// <param name="owner">State of the owner invoking this method.</param>
    /// <param name="executionOptions">Options of the execution.</param>
    /// <param name="name">Column name.</param>
    /// <param name="dotnetDataType">.NET data type name such as "string" or "int32".</param>
    /// <param name="databaseDataType">Database data type name such as "varchar2" or "number".</param>
    /// <param name="nullable">Whether the column may hold no value; null when unknown.</param>
    /// <param name="entityName">Technical name used when the column is converted to an entity name.</param>
    /// <param name="assumeDefaults">Fill what is not given from the name: the label and a nullable column.</param>
    /// <param name="singular">Label of one value.</param>
    /// <param name="capacity">Maximum length in characters.</param>
    /// <param name="precision">Number of digits.</param>
    /// <param name="scale">Number of digits after the decimal separator.</param>
    /// <param name="origin">Where the values come from, such as the source column.</param>
    /// <param name="position">Zero-based position in the row.</param>
    public DatabaseColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        string dotnetDataType = null,
        string databaseDataType = null,
        bool? nullable = null,
        string entityName = null,
        bool assumeDefaults = false,
        string singular = null,
        int? capacity = null,
        int? precision = null,
        int? scale = null,
        string origin = null,
        int position = 0)
    {
        Position = position;
        SetName(owner, executionOptions, name, null);
        DotnetDataType = dotnetDataType;
        SetDatabaseDataType(owner, executionOptions, databaseDataType);
        Nullable = nullable;
        EntityName = entityName;
        LabelSingular = singular;
        MaximumLengthCharacters = capacity;
        Precision = precision;
        Scale = scale;
        Origin = origin;

        if (assumeDefaults)
        {
            LabelSingular ??= name;
            Nullable ??= true;
        }
    }

    /// <summary>
    /// Create a column from all its describing values (see also
    /// <see cref="DatabaseColumnDefinitionCollection.Add(GlobalState, ExecutionOptions, int, string, string, string, int?, bool, string, string, string, short?, short?, string, string, string, string, string, string, bool?, bool, bool, bool, string, int?, int?, int?, bool, bool, bool, bool, bool, bool, int, TextPadding, string, string, string)"/>).
    /// </summary>
    public DatabaseColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        string name,
        string dotnetDataType,
        string databaseDataType,
        int? maximumLengthCharacters = null,
        bool fetchByDefault = false,
        string documentation = null,
        string example = null,
        string displayControl = null,
        int? precision = null,
        int? scale = null,
        string labelSingular = null,
        string labelPlural = null,
        string labelSingularPrefix = null,
        string labelSingularPostfix = null,
        string labelPluralPrefix = null,
        string labelPluralPostfix = null,
        bool? nullable = null,
        bool derivedValue = false,
        bool influencesInsert = false,
        bool userChangeable = false,
        string labelHeading = null,
        int? displayOrder = null,
        int? displayLengthAverage = null,
        int? displayLengthSD = null,
        bool displayInFilter = false,
        bool displayInLOV = false,
        bool displayInRecord = false,
        bool displayInResults = false,
        bool checkSpelling = false,
        bool canFilterServerSide = false,
        int minimumLengthCharacters = 0,
        TextPadding minimumLengthPadding = TextPadding.Left,
        string sourcePath = null,
        string origin = null,
        string filterName = null,
        string sourceAlias = null,
        bool? canFilterServerSideLessThan = null,
        bool? canFilterServerSideLessThanOrEqual = null,
        bool? canFilterServerSideEquals = null,
        bool? canFilterServerSideNotEquals = null,
        bool? canFilterServerSideGreaterThan = null,
        bool? canFilterServerSideGreaterThanOrEqual = null,
        bool? canFilterServerSideContains = null,
        bool? canFilterServerSideAdjacentTerms = null,
        bool? canFilterServerSideAllTerms = null,
        bool? canFilterServerSideAnyTerm = null,
        bool? canScanServerSide = null,
        bool? canSortServerSide = null,
        object tag = null,
        bool isInput = false,
        int? length = null)
    {
        Position = position;
        SetName(owner, executionOptions, name, null);
        DotnetDataType = dotnetDataType;
        SetDatabaseDataType(owner, executionOptions, databaseDataType);
        MaximumLengthCharacters = maximumLengthCharacters ?? length; // length: the maximum length as the EDIFACT provider's columns name it
        FetchByDefault = fetchByDefault;
        SetDocumentation(owner, executionOptions, documentation);
        SetExample(owner, executionOptions, example);
        DisplayControl = displayControl;
        Precision = precision;
        Scale = scale;
        LabelSingular = labelSingular;
        LabelPlural = labelPlural;
        LabelSingularPrefix = labelSingularPrefix;
        LabelSingularPostfix = labelSingularPostfix;
        LabelPluralPrefix = labelPluralPrefix;
        LabelPluralPostfix = labelPluralPostfix;
        Nullable = nullable;
        DerivedValue = derivedValue;
        InfluencesInsert = influencesInsert;
        UserChangeable = userChangeable;
        LabelHeading = labelHeading;
        DisplayOrder = displayOrder;
        DisplayLengthAverage = displayLengthAverage;
        DisplayLengthSD = displayLengthSD;
        DisplayInFilter = displayInFilter;
        DisplayInLOV = displayInLOV;
        DisplayInRecord = displayInRecord;
        DisplayInResults = displayInResults;
        CheckSpelling = checkSpelling;
        CanFilterServerSide = canFilterServerSide;
        MinimumLengthCharacters = minimumLengthCharacters;
        MinimumLengthPadding = minimumLengthPadding;
        SourcePath = sourcePath;
        Origin = origin;
        FilterName = filterName;

        if (sourceAlias != null)
        {
            SetName(owner, executionOptions, name, sourceAlias);
        }

        CanFilterServerSideLessThan = canFilterServerSideLessThan ?? false;
        CanFilterServerSideLessThanOrEqual = canFilterServerSideLessThanOrEqual ?? false;
        CanFilterServerSideEquals = canFilterServerSideEquals ?? false;
        CanFilterServerSideNotEquals = canFilterServerSideNotEquals ?? false;
        CanFilterServerSideGreaterThan = canFilterServerSideGreaterThan ?? false;
        CanFilterServerSideGreaterThanOrEqual = canFilterServerSideGreaterThanOrEqual ?? false;
        CanFilterServerSideContains = canFilterServerSideContains ?? false;
        CanFilterServerSideAdjacentTerms = canFilterServerSideAdjacentTerms ?? false;
        CanFilterServerSideAllTerms = canFilterServerSideAllTerms ?? false;
        CanFilterServerSideAnyTerm = canFilterServerSideAnyTerm ?? false;
        CanScanServerSide = canScanServerSide ?? false;
        CanSortServerSide = canSortServerSide ?? false;
        Tag = tag;
        IsInput = isInput;
    }

    /// <summary>
    /// Whether the column is an input: a value that may be given as a filter, rather than one the source returns.
    /// </summary>
    public bool IsInput { get; set; }

    /// <summary>
    /// Create a column from all its describing values including the server-side filter abilities (see
    /// <see cref="JsonDatabaseColumnDefinition"/>).
    /// </summary>
    public DatabaseColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int position,
        string name,
        string dotnetDataType,
        string databaseDataType,
        string sourcePath,
        int? maximumLengthCharacters,
        string documentation,
        string example,
        string displayControl,
        int? precision,
        int? scale,
        string labelSingular,
        string labelPlural,
        string labelSingularPrefix,
        string labelSingularPostfix,
        string labelPluralPrefix,
        string labelPluralPostfix,
        bool? nullable,
        string origin,
        bool canFilterServerSide,
        string sourceAdditionalInfo1,
        string sourceAdditionalInfo2,
        string sourceAdditionalInfo3,
        string filterName,
        bool derivedValue,
        bool influencesInsert,
        string sourceAlias,
        bool canFilterServerSideLessThan,
        bool canFilterServerSideLessThanOrEqual,
        bool canFilterServerSideEquals,
        bool canFilterServerSideNotEquals,
        bool canFilterServerSideGreaterThan,
        bool canFilterServerSideGreaterThanOrEqual,
        bool canFilterServerSideContains,
        bool canFilterServerSideAdjacentTerms,
        bool canFilterServerSideAllTerms,
        bool canFilterServerSideAnyTerm,
        bool canScanServerSide,
        bool canSortServerSide,
        object tag)
        : this(owner, executionOptions, position, name, dotnetDataType, databaseDataType, maximumLengthCharacters, false, documentation, example, displayControl, precision, scale,
               labelSingular, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix, labelPluralPostfix, nullable, derivedValue, influencesInsert,
               sourcePath: sourcePath, origin: origin, filterName: filterName, canFilterServerSide: canFilterServerSide)
    {
        SetName(owner, executionOptions, name, sourceAlias);
        this.sourceAdditionalInfo1 = sourceAdditionalInfo1;
        this.sourceAdditionalInfo2 = sourceAdditionalInfo2;
        this.sourceAdditionalInfo3 = sourceAdditionalInfo3;
        CanFilterServerSideLessThan = canFilterServerSideLessThan;
        CanFilterServerSideLessThanOrEqual = canFilterServerSideLessThanOrEqual;
        CanFilterServerSideEquals = canFilterServerSideEquals;
        CanFilterServerSideNotEquals = canFilterServerSideNotEquals;
        CanFilterServerSideGreaterThan = canFilterServerSideGreaterThan;
        CanFilterServerSideGreaterThanOrEqual = canFilterServerSideGreaterThanOrEqual;
        CanFilterServerSideContains = canFilterServerSideContains;
        CanFilterServerSideAdjacentTerms = canFilterServerSideAdjacentTerms;
        CanFilterServerSideAllTerms = canFilterServerSideAllTerms;
        CanFilterServerSideAnyTerm = canFilterServerSideAnyTerm;
        CanScanServerSide = canScanServerSide;
        CanSortServerSide = canSortServerSide;
        Tag = tag;
    }

    /// <summary>Zero-based position in the row.</summary>
    public int Position { get; set; }

    /// <summary>Column name.</summary>
    public string Name { get; private set; }

    /// <summary>Alias of the source (table or sub query) the column comes from; null when none.</summary>
    public string SourceAlias { get; private set; }

    /// <summary>Name preceded by the source alias and a dot when there is an alias; the key in a column collection.</summary>
    [XmlIgnore]
    public string NameWithSourceAlias => string.IsNullOrEmpty(SourceAlias) ? Name : SourceAlias + "." + Name;

    /// <summary>Technical name used when the column is converted to an entity name.</summary>
    public string EntityName { get; set; }

    /// <summary>.NET data type name, such as "string", "int32" or "datetime".</summary>
    public string DotnetDataType { get; set; }

    /// <summary>Database data type name, such as "varchar2" or "number".</summary>
    public string DatabaseDataType { get; set; }

    /// <summary>Database data type as first set, before later changes.</summary>
    public string OriginalDatabaseDataType { get; set; }

    /// <summary>Path to the value in the source, such as a JSON or XML path.</summary>
    public virtual string SourcePath { get; set; }

    /// <summary>Maximum length in characters.</summary>
    public int? MaximumLengthCharacters { get; set; }

    /// <summary>Minimum length in characters; shorter values are padded.</summary>
    public int MinimumLengthCharacters { get; set; }

    /// <summary>Side on which values shorter than <see cref="MinimumLengthCharacters"/> are padded.</summary>
    public TextPadding MinimumLengthPadding { get; set; } = TextPadding.Left;

    /// <summary>Documentation of the column.</summary>
    public string Documentation { get; private set; }

    /// <summary>Example value.</summary>
    public string Example { get; private set; }

    /// <summary>Control to show and edit the value with (see <see cref="DisplayControls"/>).</summary>
    public string DisplayControl { get; set; }

    /// <summary>Number of digits.</summary>
    public int? Precision { get; set; }

    /// <summary>Number of digits after the decimal separator.</summary>
    public int? Scale { get; set; }

    /// <summary>Label of one value.</summary>
    public string LabelSingular { get; set; }

    /// <summary>Label of several values.</summary>
    public string LabelPlural { get; set; }

    /// <summary>Text before the label of one value.</summary>
    public string LabelSingularPrefix { get; set; }

    /// <summary>Text after the label of one value.</summary>
    public string LabelSingularPostfix { get; set; }

    /// <summary>Text before the label of several values.</summary>
    public string LabelPluralPrefix { get; set; }

    /// <summary>Text after the label of several values.</summary>
    public string LabelPluralPostfix { get; set; }

    /// <summary>Heading above the column.</summary>
    public string LabelHeading { get; set; }

    /// <summary>Whether the column may hold no value; null when unknown.</summary>
    public bool? Nullable { get; set; }

    /// <summary>Whether the column may hold no value, taking an unknown as nullable.</summary>
    [XmlIgnore]
    public bool NullableDefaulted => Nullable ?? true;

    /// <summary>Where the values come from, such as the source column.</summary>
    public string Origin { get; set; }

    /// <summary>Whether the column is fetched when no columns are asked for.</summary>
    public bool FetchByDefault { get; set; }

    /// <summary>Whether the value is derived from other values.</summary>
    public bool DerivedValue { get; set; }

    /// <summary>Whether the value takes part in an insert.</summary>
    public bool InfluencesInsert { get; set; }

    /// <summary>Whether a user may change the value.</summary>
    public bool UserChangeable { get; set; }

    /// <summary>Order in which the column is shown.</summary>
    public int? DisplayOrder { get; set; }

    /// <summary>Average length of the shown values.</summary>
    public int? DisplayLengthAverage { get; set; }

    /// <summary>Standard deviation of the length of the shown values.</summary>
    public int? DisplayLengthSD { get; set; }

    /// <summary>Whether the column is shown in a filter.</summary>
    public bool DisplayInFilter { get; set; }

    /// <summary>Whether the column is shown in a list of values.</summary>
    public bool DisplayInLOV { get; set; }

    /// <summary>Whether the column is shown in a record.</summary>
    public bool DisplayInRecord { get; set; }

    /// <summary>Whether the column is shown in results.</summary>
    public bool DisplayInResults { get; set; }

    /// <summary>Whether the spelling of the value is checked.</summary>
    public bool CheckSpelling { get; set; }

    /// <summary>Name under which the source filters on the column.</summary>
    public string FilterName { get; set; }

    /// <summary>Whether the source can filter on the column.</summary>
    public bool CanFilterServerSide { get; set; }

    /// <summary>Whether the source can filter on the column with less than.</summary>
    public bool CanFilterServerSideLessThan { get; set; }

    /// <summary>Whether the source can filter on the column with less than or equal.</summary>
    public bool CanFilterServerSideLessThanOrEqual { get; set; }

    /// <summary>Whether the source can filter on the column with equals.</summary>
    public bool CanFilterServerSideEquals { get; set; }

    /// <summary>Whether the source can filter on the column with not equals.</summary>
    public bool CanFilterServerSideNotEquals { get; set; }

    /// <summary>Whether the source can filter on the column with greater than.</summary>
    public bool CanFilterServerSideGreaterThan { get; set; }

    /// <summary>Whether the source can filter on the column with greater than or equal.</summary>
    public bool CanFilterServerSideGreaterThanOrEqual { get; set; }

    /// <summary>Whether the source can filter on the column with contains.</summary>
    public bool CanFilterServerSideContains { get; set; }

    /// <summary>Whether the source can filter on adjacent terms.</summary>
    public bool CanFilterServerSideAdjacentTerms { get; set; }

    /// <summary>Whether the source can filter on all terms.</summary>
    public bool CanFilterServerSideAllTerms { get; set; }

    /// <summary>Whether the source can filter on any term.</summary>
    public bool CanFilterServerSideAnyTerm { get; set; }

    /// <summary>Whether the source can scan on the column.</summary>
    public bool CanScanServerSide { get; set; }

    /// <summary>Whether the source can sort on the column.</summary>
    public bool CanSortServerSide { get; set; }

    /// <summary>Value for the provider's own use.</summary>
    [XmlIgnore]
    public object Tag { get; set; }

    /// <summary>Whether a moment holds local time rather than UTC.</summary>
    public bool HoldsLocalMoment { get; set; }

    /// <summary>Format of a date held as text.</summary>
    public string TextDateFormat { get; set; }

    /// <summary>Whether the column is a pseudo column, such as a row number.</summary>
    public bool IsPseudoColumn { get; set; }

    /// <summary>Kind of personal or sensitive data the column holds.</summary>
    public DiscretionType? DiscretionType { get; set; }

    /// <summary>Whether the values are masked for discretion.</summary>
    public bool IsDiscretionMasked { get; set; }

    /// <summary>Value which is tweaked; to be used per driver.</summary>
    public virtual string SourceAdditionalInfo1
    {
        get => sourceAdditionalInfo1;
        set => sourceAdditionalInfo1 = value;
    }

    /// <summary>Value which is tweaked; to be used per driver.</summary>
    public virtual string SourceAdditionalInfo2
    {
        get => sourceAdditionalInfo2;
        set => sourceAdditionalInfo2 = value;
    }

    /// <summary>Value which is tweaked; to be used per driver.</summary>
    public virtual string SourceAdditionalInfo3
    {
        get => sourceAdditionalInfo3;
        set => sourceAdditionalInfo3 = value;
    }

    /// <summary>Whether the value is calculated on the client side rather than read from the source.</summary>
    [XmlIgnore]
    public virtual bool IsVirtualField => false;

    /// <summary>
    /// Sets the name and the alias of the source.
    /// </summary>
    public void SetName(GlobalState owner, ExecutionOptions executionOptions, string name, string sourceAlias)
    {
        Name = name;
        SourceAlias = sourceAlias;
    }

    /// <summary>
    /// Sets the database data type; the first one set is also kept as <see cref="OriginalDatabaseDataType"/>.
    /// </summary>
    public void SetDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, string databaseDataType)
    {
        DatabaseDataType = databaseDataType;
        OriginalDatabaseDataType ??= databaseDataType;
    }

    /// <summary>
    /// Sets the documentation.
    /// </summary>
    public void SetDocumentation(GlobalState owner, ExecutionOptions executionOptions, string documentation)
    {
        Documentation = documentation;
    }

    /// <summary>
    /// Sets the example value.
    /// </summary>
    public void SetExample(GlobalState owner, ExecutionOptions executionOptions, string example)
    {
        Example = example;
    }

    /// <summary>
    /// The .NET data type; a column without one fails.
    /// </summary>
    [XmlIgnore]
    public string DotnetDataTypeChecked => !string.IsNullOrEmpty(DotnetDataType)
        ? DotnetDataType
        : throw new DraritixSystemException(null, null, "itgendbc002", $"The .NET data type of column '{NameWithSourceAlias}' is missing.");

    /// <summary>
    /// The database data type; a column without one fails.
    /// </summary>
    [XmlIgnore]
    public string DatabaseDataTypeChecked => !string.IsNullOrEmpty(DatabaseDataType)
        ? DatabaseDataType
        : throw new DraritixSystemException(null, null, "itgendbc003", $"The database data type of column '{NameWithSourceAlias}' is missing.");

    /// <summary>
    /// The last part of the name, after the last dot, such as "name" for "customers.name".
    /// </summary>
    [XmlIgnore]
    public string MostUnqualifiedName => Name == null || Name.LastIndexOf('.') < 0 ? Name : Name.Substring(Name.LastIndexOf('.') + 1);

    /// <summary>
    /// Name with source alias, followed by the origin between parentheses when there is one.
    /// </summary>
    [XmlIgnore]
    public string NameWithOrigin => string.IsNullOrEmpty(Origin) ? NameWithSourceAlias : $"{NameWithSourceAlias} ({Origin})";

    /// <summary>
    /// Singular label with its prefix and postfix.
    /// </summary>
    [XmlIgnore]
    public string LabelSingularComposed => ComposeLabel(LabelSingularPrefix, LabelSingular, LabelSingularPostfix);

    /// <summary>
    /// Plural label with its prefix and postfix.
    /// </summary>
    [XmlIgnore]
    public string LabelPluralComposed => ComposeLabel(LabelPluralPrefix, LabelPlural, LabelPluralPostfix);

    private static string ComposeLabel(string prefix, string label, string postfix)
    {
        if (string.IsNullOrEmpty(label))
        {
            return label;
        }

        return string.Join(" ", new[] { prefix, label, postfix }.Where(part => !string.IsNullOrEmpty(part)));
    }

    /// <summary>
    /// Whether an update must give a value for the column.
    /// </summary>
    public bool PresenceRequiredOnUpdate { get; set; }

    /// <summary>
    /// A copy of the column that shares its values.
    /// </summary>
    public DatabaseColumn ShallowCopy()
    {
        return (DatabaseColumn)MemberwiseClone();
    }

    /// <summary>
    /// A function that converts a value to the .NET data type of the column; null when values are not converted,
    /// such as for a column of type object.
    /// </summary>
    public Func<object, object> GetConvertFunction(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (string.IsNullOrEmpty(DotnetDataType) || DotnetDataType == Draritix.Data.DotnetDataType.Object || !Draritix.Data.DotnetDataType.Exists(DotnetDataType))
        {
            return null;
        }

        Type type = Draritix.Data.DotnetDataType.GetType(owner, executionOptions, DotnetDataType, false);

        return value => value == null || value.GetType() == type ? value : DataUtility.ConvertTo(owner, executionOptions, type, value);
    }

    /// <summary>
    /// The column as a column of a table specification.
    /// </summary>
    public ColumnSpecification GetColumnSpecification(GlobalState owner, ExecutionOptions executionOptions)
    {
        string dotnetDataType = DotnetDataTypeChecked;
        bool numeric = Draritix.Data.DotnetDataType.IsNumericDataType(dotnetDataType);

        return new ColumnSpecification(
            owner,
            executionOptions,
            Name,
            dotnetDataType,
            DatabaseDataType,
            Draritix.Data.DotnetDataType.AllowsMaximumLength(dotnetDataType) ? MaximumLengthCharacters : null,
            numeric ? (short?)Precision : null,
            numeric ? (short?)Scale : null,
            NullableDefaulted,
            null,
            null,
            null,
            Origin,
            Documentation,
            Example)
        {
            DiscretionType = DiscretionType
        };
    }

    /// <summary>
    /// A copy of the column at the same position and with the same name and source alias.
    /// </summary>
    public DatabaseColumn Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Clone(owner, executionOptions, Position, SourceAlias, Name);
    }

    /// <summary>
    /// A copy of the column that does not allow null (the data cache's facts table columns).
    /// </summary>
    public DatabaseColumn NotNullable(GlobalState owner, ExecutionOptions executionOptions)
    {
        DatabaseColumn result = Clone(owner, executionOptions);
        result.Nullable = false;
        return result;
    }

    /// <summary>
    /// A copy of the column at another position, with the same name and source alias.
    /// </summary>
    public DatabaseColumn Clone(GlobalState owner, ExecutionOptions executionOptions, int newPosition)
    {
        return Clone(owner, executionOptions, newPosition, SourceAlias, Name);
    }

    /// <summary>
    /// A copy of the column with another name, at the same position and with the same source alias.
    /// </summary>
    public DatabaseColumn Clone(GlobalState owner, ExecutionOptions executionOptions, string newName)
    {
        return Clone(owner, executionOptions, Position, SourceAlias, newName);
    }

    /// <summary>
    /// A copy of the column at another position and with another name and source alias.
    /// </summary>
    public virtual DatabaseColumn Clone(GlobalState owner, ExecutionOptions executionOptions, int newPosition, string newSourceAlias, string newName)
    {
        if (string.IsNullOrEmpty(newName))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgendbc001", $"New name missing for clone of {Name}.");
        }

        var result = (DatabaseColumn)MemberwiseClone();
        result.Position = newPosition;
        result.SetName(owner, executionOptions, newName, newSourceAlias);

        return result;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"{NameWithSourceAlias} ({DotnetDataType}, {DatabaseDataType}) #{Position}";
    }
}
