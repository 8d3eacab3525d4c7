/*
 * Describes one column of a table whose rows come from a JSON REST API. It extends the generic
 * column with three additions: a path for sending the value back in an update request, an optional
 * data format, and a delegate that computes the value. There are three constructors: a
 * parameterless one; a conversion constructor that copies an existing generic column and leaves
 * the JSON-only members empty; and a full constructor that passes most values on to the base. The
 * three driver-specific info strings are kept in private fields behind read-only overrides, so
 * each constructor that fills them must write those fields directly. Clone rebuilds a column under
 * a new name, position and source alias and carries over the other settings it lists.
 */
using System;
using System.Xml.Serialization;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// The definition of a table column retrieved from the JSON REST API.
/// </summary>
[Serializable]
[XmlInclude (typeof (DatabaseColumn))]
[JsonDocumentation("Specification of one column of a JSON-sourced table: the paths to its value in the response and, when updatable, in the request, an optional data format, and how its value is fetched.", Title = "JSON Database Column", AvailableSince = "17.32")]
public class JsonDatabaseColumnDefinition
  : DatabaseColumn
{
  /// <summary>
  /// Parameterless constructor with an empty body. Every member declared in this class keeps its
  /// default: no update path, no data format, no GetValue delegate and PostProcessGetValue false.
  /// The column is therefore not virtual.
  /// </summary>
  public JsonDatabaseColumnDefinition()
    : base(owner, executionOptionsClass, null, null, null, null)
  {
  }

  /// <summary>
  /// Turns a generic column into a JSON column by copying its settings one member at a time. The
  /// body does not check field for null, so a null field fails with a NullReferenceException at the
  /// first member read. PostProcessGetValue is not copied and keeps its default of false.
  /// </summary>
  public JsonDatabaseColumnDefinition(Basics.GlobalState           owner,
                                      Basics.ExecutionOptions      executionOptions,
                                      DatabaseColumn               field)
  {
    // The position is copied unchanged, so a converted column keeps its place among the columns it
    // came with.
    Position             = field.Position;
    // The name and source alias are set together through SetName, which also receives owner and
    // options, rather than by plain assignment. The database data type, the documentation and the
    // example follow the same pattern below.
    SetName(owner, executionOptions, field.Name, field.SourceAlias);
    DotnetDataType       = field.DotnetDataType;
    SetDatabaseDataType(owner, executionOptions, field.DatabaseDataType);
    SourcePath           = field.SourcePath;
    // A generic column has no request path, format or value delegate, so these start as null.
    // Because GetValue is null, IsVirtualField reports false, and a JSON column collection built
    // from converted columns puts none of them in its PostProcessFields.
    UpdatePath           = null;
    DataFormat           = null;
    GetValue             = null;
    MaximumLengthCharacters = field.MaximumLengthCharacters;
    SetDocumentation(owner, executionOptions, field.Documentation);
    SetExample(owner, executionOptions, field.Example);
    DisplayControl       = field.DisplayControl;
    Precision            = field.Precision;
    Scale                = field.Scale;
    LabelSingular        = field.LabelSingular;
    LabelPlural          = field.LabelPlural;
    LabelSingularPrefix  = field.LabelSingularPrefix;
    LabelSingularPostfix = field.LabelSingularPostfix;
    LabelPluralPrefix    = field.LabelPluralPrefix;
    LabelPluralPostfix   = field.LabelPluralPostfix;
    Nullable             = field.Nullable;
    Origin               = field.Origin;
    FilterName           = field.FilterName;
    FetchByDefault       = field.FetchByDefault;
    DerivedValue         = field.DerivedValue;
    InfluencesInsert     = field.InfluencesInsert;
    UserChangeable       = field.UserChangeable;
    LabelHeading         = field.LabelHeading;
    DisplayOrder         = field.DisplayOrder;
    DisplayLengthAverage = field.DisplayLengthAverage;
    DisplayLengthSD      = field.DisplayLengthSD;
    DisplayInFilter      = field.DisplayInFilter;
    DisplayInLOV         = field.DisplayInLOV;
    DisplayInRecord      = field.DisplayInRecord;
    DisplayInResults     = field.DisplayInResults;
    CheckSpelling        = field.CheckSpelling;
    CanFilterServerSide  = field.CanFilterServerSide;
    MinimumLengthCharacters   = field.MinimumLengthCharacters;
    MinimumLengthPadding = field.MinimumLengthPadding;
    // The three additional-info values go straight into this class's private fields. The
    // overriding properties have getters only and read these fields, so they cannot be assigned
    // through the properties.
    sourceAdditionalInfo1 = field.SourceAdditionalInfo1;
    sourceAdditionalInfo2 = field.SourceAdditionalInfo2;
    sourceAdditionalInfo3 = field.SourceAdditionalInfo3;
    // The server-side filter capabilities are copied one operator at a time. Each flag is
    // independent, so a source that supports equality but not ranges keeps exactly that
    // combination.
    CanFilterServerSideLessThan = field.CanFilterServerSideLessThan;
    CanFilterServerSideLessThanOrEqual = field.CanFilterServerSideLessThanOrEqual;
    CanFilterServerSideEquals = field.CanFilterServerSideEquals;
    CanFilterServerSideNotEquals = field.CanFilterServerSideNotEquals;
    CanFilterServerSideGreaterThan = field.CanFilterServerSideGreaterThan;
    CanFilterServerSideGreaterThanOrEqual = field.CanFilterServerSideGreaterThanOrEqual;
    CanFilterServerSideContains = field.CanFilterServerSideContains;
    CanFilterServerSideAdjacentTerms = field.CanFilterServerSideAdjacentTerms;
    CanFilterServerSideAllTerms = field.CanFilterServerSideAllTerms;
    CanFilterServerSideAnyTerm = field.CanFilterServerSideAnyTerm;
    CanScanServerSide    = field.CanScanServerSide;
    CanSortServerSide    = field.CanSortServerSide;
    Tag                  = field.Tag;
    HoldsLocalMoment     = field.HoldsLocalMoment;
    TextDateFormat       = field.TextDateFormat;
    IsPseudoColumn       = field.IsPseudoColumn;
    DiscretionType       = field.DiscretionType;
    IsDiscretionMasked   = field.IsDiscretionMasked;
  }

  /// <summary>
  /// Full constructor. Every value the base constructor accepts is passed to it, and only the
  /// JSON-only members and the additional-info fields are set in the body. Clone uses this
  /// constructor and then fills the remaining settings through an object initializer.
  /// </summary>
  public JsonDatabaseColumnDefinition(
    Basics.GlobalState                                               owner,
    Basics.ExecutionOptions                                          executionOptions,
    int                                                              position,
    string                                                           name,
    string                                                           dotnetDataType,
    string                                                           databaseDataType,
    string                                                           sourcePath,
    string                                                           updatePath,
    DataFormat?                                                      dataFormat,
    JsonGetValueDelegate                                             getValue,
    int?                                                             maximumLengthCharacters,
    string                                                           documentation,
    string                                                           example,
    string                                                           displayControl,
    int?                                                             precision,
    int?                                                             scale,
    string                                                           labelSingular,
    string                                                           labelPlural,
    string                                                           labelSingularPrefix,
    string                                                           labelSingularPostfix,
    string                                                           labelPluralPrefix,
    string                                                           labelPluralPostfix,
    bool?                                                            nullable,
    string                                                           origin,
    bool                                                             canFilterServerSide,
    string                                                           sourceAdditionalInfo1,
    string                                                           sourceAdditionalInfo2,
    string                                                           sourceAdditionalInfo3,
    string                                                           filterName,
    bool                                                             derivedValue,
    bool                                                             influencesInsert,
    string?                                                          sourceAlias,
    bool                                                             canFilterServerSideLessThan,
    bool                                                             canFilterServerSideLessThanOrEqual,
    bool                                                             canFilterServerSideEquals,
    bool                                                             canFilterServerSideNotEquals,
    bool                                                             canFilterServerSideGreaterThan,
    bool                                                             canFilterServerSideGreaterThanOrEqual,
    bool                                                             canFilterServerSideContains,
    bool                                                             canFilterServerSideAdjacentTerms,
    bool                                                             canFilterServerSideAllTerms,
    bool                                                             canFilterServerSideAnyTerm,
    bool                                                             canScanServerSide,
    bool                                                             canSortServerSide,
    object                                                           tag
  )
  : base(owner, executionOptions, position, name, dotnetDataType, databaseDataType,
         sourcePath, maximumLengthCharacters, documentation, example, displayControl, precision, scale,
         labelSingular, labelPlural, labelSingularPrefix, labelSingularPostfix, labelPluralPrefix,
         labelPluralPostfix, nullable, origin, canFilterServerSide, sourceAdditionalInfo1, sourceAdditionalInfo2, sourceAdditionalInfo3, filterName, derivedValue, influencesInsert, sourceAlias,
         canFilterServerSideLessThan, canFilterServerSideLessThanOrEqual, canFilterServerSideEquals, canFilterServerSideNotEquals, canFilterServerSideGreaterThan, canFilterServerSideGreaterThanOrEqual, canFilterServerSideContains, canFilterServerSideAdjacentTerms, canFilterServerSideAllTerms, canFilterServerSideAnyTerm, canScanServerSide, canSortServerSide, tag)

  {
    // updatePath, dataFormat and getValue have no counterpart in the base call, so this is the
    // only place they are stored. Passing a non-null getValue makes the new column virtual and
    // puts it in PostProcessFields once it is added to a JSON column collection.
    UpdatePath = updatePath;
    DataFormat = dataFormat;
    GetValue   = getValue;
    // The additional-info values were also handed to the base constructor. The overrides in this
    // class, however, read these private fields, so the fields must be set here as well; without
    // these lines the three properties would return null.
    this.sourceAdditionalInfo1 = sourceAdditionalInfo1;
    this.sourceAdditionalInfo2 = sourceAdditionalInfo2;
    this.sourceAdditionalInfo3 = sourceAdditionalInfo3;
  }

  /// <summary>
  /// Value which is tweaked; to be used per driver.
  /// </summary>
  [JsonProperty("SourceAdditionalInfo1")]
  [System.Text.Json.Serialization.JsonPropertyName("SourceAdditionalInfo1")]
  [XmlElement(ElementName = "SourceAdditionalInfo1")]
  [JsonDocumentation("Additional information describing the source of the column's data, meaning defined per driver.", AvailableSince = "17.32")]
  public override string                                           SourceAdditionalInfo1
  { get { return sourceAdditionalInfo1; } }

  /// <summary>
  /// Value which is tweaked; to be used per driver.
  /// </summary>
  [JsonProperty("SourceAdditionalInfo2")]
  [System.Text.Json.Serialization.JsonPropertyName("SourceAdditionalInfo2")]
  [XmlElement(ElementName = "SourceAdditionalInfo2")]
  [JsonDocumentation("Additional information describing the source of the column's data, meaning defined per driver.", AvailableSince = "22.0")]
  public override string                                           SourceAdditionalInfo2
  { get { return sourceAdditionalInfo2; } }

  /// <summary>
  /// Value which is tweaked; to be used per driver.
  /// </summary>
  [JsonProperty("SourceAdditionalInfo3")]
  [System.Text.Json.Serialization.JsonPropertyName("SourceAdditionalInfo3")]
  [XmlElement(ElementName = "SourceAdditionalInfo3")]
  [JsonDocumentation("Additional information describing the source of the column's data, meaning defined per driver.", AvailableSince = "22.0")]
  public override string                                           SourceAdditionalInfo3
  { get { return sourceAdditionalInfo3; } }

  /// <summary>
  /// Format applied to data.
  /// </summary>
  [JsonProperty("DataFormat")]
  [System.Text.Json.Serialization.JsonPropertyName("DataFormat")]
  [XmlElement(ElementName = "DataFormat")]
  [JsonDocumentation("Data format applied to the column's value. Absent means no format is applied.", AvailableSince = "17.32")]
  public DataFormat?                                               DataFormat
  { get; set; }

  /// <summary>
  /// Backing fields for the three read-only SourceAdditionalInfo overrides. Within this class only
  /// the constructors write them, because the properties have no setters.
  /// </summary>
  private string sourceAdditionalInfo1;
  private string sourceAdditionalInfo2;
  private string sourceAdditionalInfo3;

  /// <summary>
  /// Path within the request in which the value is expected when updating.
  /// </summary>
  [JsonProperty("UpdatePath")]
  [System.Text.Json.Serialization.JsonPropertyName("UpdatePath")]
  [XmlElement(ElementName = "UpdatePath")]
  [JsonDocumentation("Path to the column's value in the JSON request sent to update it. Absent when the column is not updatable.", AvailableSince = "17.32")]
  public string                                                    UpdatePath
  { get; set; }

  /// <summary>
  /// Delegate for the get value method.
  /// </summary>
  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [XmlIgnore]
  [JsonDocumentation("Delegate that fetches the column's value. Excluded from JSON: a .NET delegate cannot be serialized.", AvailableSince = "17.32")]
  public JsonGetValueDelegate                                      GetValue
  { get; set; }
  
  /// <summary>
  /// Whether to post-process the value since a client-side filter is influenced by the result.
  /// <para/>
  /// It will not be cached.
  /// </summary>
  [JsonProperty("PostProcessGetValue")]
  [System.Text.Json.Serialization.JsonPropertyName("PostProcessGetValue")]
  [XmlElement(ElementName = "PostProcessGetValue")]
  [JsonDocumentation("Whether the column's value is post-processed, which prevents it from being cached; set when a client-side filter influences the results.", Example = "false", AvailableSince = "17.32")]
  public bool                                                      PostProcessGetValue
  { get; set; }

  /// <summary>
  /// Name under which the source filters on the column: the filter name, or else the column's name.
  /// </summary>
  [JsonIgnore]
  [System.Text.Json.Serialization.JsonIgnore]
  [XmlIgnore]
  public string FilterNameNn => FilterName ?? Name;

  /// <summary>
  /// Whether this is a virtual field, to be calculated on the client side.
  /// </summary>
  [JsonProperty("IsVirtualField")]
  [System.Text.Json.Serialization.JsonPropertyName("IsVirtualField")]
  [XmlElement(ElementName = "IsVirtualField")]
  [JsonDocumentation("Whether the column is virtual (calculated): true when 'GetValue' names a delegate.", Example = "false", AvailableSince = "22.0")]
  public override bool                                             IsVirtualField
  {
    // Worked out afresh on each read from GetValue, so setting or clearing the delegate later
    // changes the answer at once. PostProcessGetValue plays no part here: a column with a delegate
    // counts as virtual even when that flag is false.
    get
    {
      return
        GetValue != null;
    }
  }

  /// <summary>
  /// Builds a new JSON column named newName at newPosition with newSourceAlias, copying the
  /// remaining settings from this column. The GetValue delegate is passed by reference, so the
  /// clone calls the same delegate and is virtual exactly when the source is.
  /// </summary>
  public override DatabaseColumn                                   Clone(
    Basics.GlobalState                                               owner,
    Basics.ExecutionOptions                                          executionOptions,
    int                                                              newPosition,
    string                                                           newSourceAlias,
    string                                                           newName)
  {
    // A null or empty new name is refused before anything is copied. The system exception carries
    // code itgenjdn001 and names the source column in its message.
    if (string.IsNullOrEmpty (newName))
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenjdn001",
        $"New name missing for clone of {Name}.");

    // The constructor arguments carry every setting the full constructor accepts, taken from this
    // column. The exceptions are the position, name and source alias, which come from the
    // parameters.
    return new JsonDatabaseColumnDefinition(owner,
                                            executionOptions,
                                            newPosition,
                                            newName,
                                            DotnetDataType,
                                            DatabaseDataType,
                                            SourcePath,
                                            UpdatePath,
                                            DataFormat,
                                            GetValue,
                                            MaximumLengthCharacters,
                                            Documentation,
                                            Example,
                                            DisplayControl,
                                            Precision,
                                            Scale,
                                            LabelSingular,
                                            LabelPlural,
                                            LabelSingularPrefix,
                                            LabelSingularPostfix,
                                            LabelPluralPrefix,
                                            LabelPluralPostfix,
                                            Nullable,
                                            Origin,
                                            CanFilterServerSide,
                                            SourceAdditionalInfo1,
                                            SourceAdditionalInfo2,
                                            SourceAdditionalInfo3,
                                            FilterName,
                                            DerivedValue,
                                            InfluencesInsert,
                                            newSourceAlias,
                                            CanFilterServerSideLessThan,
                                            CanFilterServerSideLessThanOrEqual,
                                            CanFilterServerSideEquals,
                                            CanFilterServerSideNotEquals,
                                            CanFilterServerSideGreaterThan,
                                            CanFilterServerSideGreaterThanOrEqual,
                                            CanFilterServerSideContains,
                                            CanFilterServerSideAdjacentTerms,
                                            CanFilterServerSideAllTerms,
                                            CanFilterServerSideAnyTerm,
                                            CanScanServerSide,
                                            CanSortServerSide,
                                            Tag)
             {
               // Settings outside the constructor's parameter list are copied in this object
               // initializer, which runs after the constructor body. Values set here therefore
               // replace anything the constructor or base set, as with CanFilterServerSide, which
               // is given both ways. PostProcessGetValue and OriginalDatabaseDataType reach the
               // clone only through this initializer.
               FetchByDefault       = FetchByDefault,
               PostProcessGetValue  = PostProcessGetValue,
               OriginalDatabaseDataType = OriginalDatabaseDataType,
               UserChangeable       = UserChangeable,
               LabelHeading         = LabelHeading,
               DisplayOrder         = DisplayOrder,
               DisplayLengthAverage = DisplayLengthAverage,
               DisplayLengthSD      = DisplayLengthSD,
               DisplayInFilter      = DisplayInFilter,
               DisplayInLOV         = DisplayInLOV,
               DisplayInRecord      = DisplayInRecord,
               DisplayInResults     = DisplayInResults,
               CheckSpelling        = CheckSpelling,
               CanFilterServerSide  = CanFilterServerSide,
               MinimumLengthCharacters   = MinimumLengthCharacters,
               MinimumLengthPadding = MinimumLengthPadding,
               HoldsLocalMoment     = HoldsLocalMoment,
               TextDateFormat       = TextDateFormat,
               IsPseudoColumn       = IsPseudoColumn,
               DiscretionType       = DiscretionType,
               IsDiscretionMasked   = IsDiscretionMasked
             };
  }
}
