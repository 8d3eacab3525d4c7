using Draritix.Basics;

namespace Draritix.Data.Providers.Foxpro;

/// <summary>
/// Database column.
/// </summary>
public class FoxproDatabaseColumn : DatabaseColumn
{
  /// <summary>
  /// Character length for an unbounded text.
  /// </summary>
  private const int MaximumLengthCharactersDefault = -1;

  /// <summary>
  /// SQLCreate-supplied table metadata column label.
  /// </summary>
  private readonly byte _foxProDatabaseDataType;

  /// <summary>
  /// Constructor for an empty Foxpro database column.
  /// </summary>
  public FoxproDatabaseColumn()
  {
  }

  /// <summary>
  /// Constructor for a Foxpro database column.
  /// </summary>
  /// <param name="owner">Global state owning the column.</param>
  /// <param name="executionOptions">Execution options of the environment.</param>
  /// <param name="fieldName">Name of the column.</param>
  /// <param name="dotnetDataType">.NET data type.</param>
  /// <param name="databaseDataType">Database data type; .NET if not set.</param>
  /// <param name="foxProDatabaseDataType">SQLCreate-supplied table metadata column label.</param>
  public FoxproDatabaseColumn(
    GlobalState owner,
    ExecutionOptions executionOptions,

    string fieldName,
    string dotnetDataType = null,
    string databaseDataType = null,
    byte foxProDatabaseDataType = 0)

    : this(
        owner: owner,
        executionOptions: executionOptions,
        position: -1,
        fieldName: fieldName,
        dotnetDataType: dotnetDataType,
        databaseDataType: databaseDataType,
        foxProDatabaseDataType: foxProDatabaseDataType)
  {
  }

  /// <summary>
  /// Constructor for a Foxpro database column.
  /// </summary>
  /// <param name="owner">Global state owning the column.</param>
  /// <param name="executionOptions">Execution options of the environment.</param>
  /// <param name="position">Ordinal of the column.</param>
  /// <param name="fieldName">Name of the column.</param>
  /// <param name="dotnetDataType">.NET data type.</param>
  /// <param name="databaseDataType">Database data type; .NET if not set.</param>
  /// <param name="foxProDatabaseDataType">SQLCreate-supplied table metadata column label.</param>
  public FoxproDatabaseColumn(
    GlobalState owner,
    ExecutionOptions executionOptions,

    int position, 
    string fieldName, 
    string dotnetDataType = null, 
    string databaseDataType = null, 
    byte foxProDatabaseDataType = 0)

      : this(
          owner: owner,
          executionOptions: executionOptions,
          position: position,
          columnName: fieldName,
          dotnetDataType: dotnetDataType,
          databaseDataType: databaseDataType,
          foxProDatabaseDataType: foxProDatabaseDataType,
          maximumLengthCharacters: default,
          fetchByDefault: true,
          nullable: true)
  {
  }

  /// <summary>
  /// Constructor for a Foxpro database column.
  /// </summary>
  /// <param name="owner">Global state owning the column.</param>
  /// <param name="executionOptions">Execution options of the environment.</param>
  /// 
  /// <param name="position">Ordinal of the column.</param>
  /// <param name="columnName">Name of the column.</param>
  /// <param name="dotnetDataType">.NET data type.</param>
  /// <param name="databaseDataType">Database data type; .NET if not set.</param>
  /// <param name="foxProDatabaseDataType">SQLCreate-supplied table metadata column label.</param>
  /// 
  /// 
  /// <param name="maximumLengthCharacters">Maximum number of characters the content can have.</param>
  /// <param name="fetchByDefault">Whether the column should be fetched or only on request.</param>
  /// 
  /// <param name="documentation">Information about the column to be used by reports.</param>
  /// <param name="example">Example of the column contents.</param>
  /// <param name="displayControl">Best fit display control.</param>
  /// <param name="precision">Number of digits to right of the decimal.</param>
  /// <param name="scale">Number of digits to left of the decimal.</param>
  /// <param name="labelSingular">Explicit singular label.</param>
  /// <param name="labelPlural">Explicit plural label.</param>
  /// <param name="labelSingularPrefix">(User) prefix singular label.</param>
  /// <param name="labelSingularPostfix">(User) postfix singular label.</param>
  /// <param name="labelPluralPrefix">(User) prefix plural label.</param> 
  /// <param name="labelPluralPostfix">(User) postfix plural label.</param>
  /// <param name="nullable">Whether the value can be NULL.</param>
  /// <param name="derivedValue">Whether the value cannot be changed by the user.</param>
  /// <param name="influencesInsert">Whether changes to the colum can influence the insert statement (defaults, auto-increments).</param>
  /// <param name="userChangeable">Whether the value can be changed by the user.</param>
  /// <param name="labelHeading">Explicit column heading label.</param>
  /// <param name="displayOrder">Order in which fields should be displayed, if not set, position is used.</param>
  /// <param name="displayLengthAverage">Average display length.</param>
  /// <param name="displayLengthSD">Standard deviation display length.</param>
  /// <param name="displayInFilter">Whether the value is relevant in a filter for filtering.</param>
  /// <param name="displayInLOV">Whether the value is relevant for a List Of Values (picklist).</param>
  /// <param name="displayInRecord">Whether the value is relevant for editing a record.</param>
  /// <param name="displayInResults">Whether the value is relevant in query results.</param>
  /// <param name="checkSpelling">Whether the value should be checked for spell errors.</param>
  /// <param name="canFilterServerSide">Whether it is possible filter the value server side.</param>
  /// <param name="minimumLengthCharacters">Minimal display length in characters.</param>
  /// <param name="minimumLengthPadding">How to pad the result if it is shorter than <see cref="minimumLengthCharacters"/>.</param>
  /// <param name="sourcePath">What code or interface (PAth) is the source of the information, e.g. a schema file.</param>
  /// <param name="origin">Origin where the column comes from, e.g. a schema name.</param>
  public FoxproDatabaseColumn(
    GlobalState owner,
    ExecutionOptions executionOptions,
    int position,
    string columnName,
    string dotnetDataType,
    string databaseDataType,
    byte foxProDatabaseDataType,

    int? maximumLengthCharacters = default,
    bool fetchByDefault = false,

    // Metadata
    string documentation = null,
    string example = null,
    string displayControl = null,
    short? precision = default,
    short? scale = default,

    string labelSingular = null,
    string labelPlural = null,
    string labelSingularPrefix = null,
    string labelSingularPostfix = null,
    string labelPluralPrefix = null,
    string labelPluralPostfix = null,
    bool? nullable = default,
    bool derivedValue = false,
    bool influencesInsert = false,
    bool userChangeable = false,

    string labelHeading = null,
    int? displayOrder = default,
    int? displayLengthAverage = default,
    int? displayLengthSD = default,
    bool displayInFilter = false,
    bool displayInLOV = false,
    bool displayInRecord = false,
    bool displayInResults = false,
    bool checkSpelling = false,
    bool canFilterServerSide = false,
    int minimumLengthCharacters = 0,
    TextPadding minimumLengthPadding = TextPadding.None,

    string sourcePath = null,
    string origin = null)

    : base(
        owner: owner,
        executionOptions: executionOptions,
        position: position,
        name: columnName,
        dotnetDataType: dotnetDataType,
        databaseDataType: databaseDataType,
        maximumLengthCharacters: maximumLengthCharacters,
        fetchByDefault: fetchByDefault,

        // Metadata
        documentation: documentation,
        example: example,
        displayControl: displayControl,
        precision: precision,
        scale: scale,

        labelSingular: labelSingular,
        labelPlural: labelPlural,
        labelSingularPrefix: labelSingularPrefix,
        labelSingularPostfix: labelSingularPostfix,
        labelPluralPrefix: labelPluralPrefix,
        labelPluralPostfix: labelPluralPostfix,
        nullable: nullable,
        derivedValue: derivedValue,
        influencesInsert: influencesInsert,
        userChangeable: userChangeable,

        labelHeading: labelHeading,
        displayOrder: displayOrder,
        displayLengthAverage: displayLengthAverage,
        displayLengthSD: displayLengthSD,
        displayInFilter: displayInFilter,
        displayInLOV: displayInLOV,
        displayInRecord: displayInRecord,
        displayInResults: displayInResults,
        checkSpelling: checkSpelling,
        canFilterServerSide: canFilterServerSide,
        minimumLengthCharacters: minimumLengthCharacters,
        minimumLengthPadding: minimumLengthPadding,

        sourcePath: sourcePath,
        origin: origin)

  {
    // Only this constructor sets the label; both shorter constructors chain into it. A column
    // built through them without a label keeps 0, and one built without a position gets -1. The
    // parameterless constructor also leaves the label at 0. The label is never handed to
    // DatabaseColumn, so it can be read back only through FoxProDatabaseDataType. The shorter
    // overloads pass fetchByDefault true and nullable true. Calling this constructor directly
    // defaults to not fetched and to nullability left unset.
    _foxProDatabaseDataType = foxProDatabaseDataType;
  }

  /// <summary>
  /// SQLCreate-supplied table metadata column label.
  /// </summary>
  public byte FoxProDatabaseDataType => _foxProDatabaseDataType;
}
