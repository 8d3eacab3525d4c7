/*
 * Converts a fixed set of data-access types (database tables, columns, sparse arrays, filters,
 * queries, sort expressions, parameters, exceptions, file bytes and decimals) to and from compact
 * JSON objects whose property names are one to three letters long. The constructor registers one
 * read/write delegate pair per exact .NET type in a dictionary, and CanConvert accepts those types
 * plus any subclass of EntityFieldCollection or Exception. Each reader loads the current token
 * into a JObject, looks up the short keys it knows and keeps a default for every absent key.
 * Nested objects are read back by re-parsing the token's text with JsonConvert and the web-service
 * utility's converter list, while writers emit nested values through that utility's
 * JsonSerializer. Type names travel as short codes through two separate code tables, one for .NET
 * types and one for database types, and a "p" prefix carries any name without a code as lowercase
 * text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Windows.Providers.WebService
{
  /// <summary>
  /// Converters between dotnet object classes and short classes used in Json.
  /// </summary>
  public partial class JsonShortenerConverter: JsonConverter
  {
    /// <summary>
    /// Keyed by exact runtime type, so a subclass is not found here by a plain lookup even when
    /// CanConvert accepts it. Each ConverterMapping pairs the read delegate with the write delegate
    /// for that type.
    /// </summary>
    private Dictionary<Type, ConverterMapping> _dotnetTypeToConverter;
    /// <summary>
    /// Provider manager handed in at construction and kept for the converter's lifetime.
    /// </summary>
    private IProviderManager _manager;
    /// <summary>
    /// Supplies the JsonSerializer that writers use for nested values and the JsonConverters list
    /// that readers pass to JsonConvert for nested objects.
    /// </summary>
    private WebServiceUtility _webServiceUtility;

    /// <summary>
    /// Short keys are only unique inside one object's shape: "d", for example, is the value of more
    /// than a dozen constants. The same strings also serve as the type codes in the encode and
    /// decode tables further down, so changing a constant's value changes both the wire keys and
    /// the type codes that use it.
    /// </summary>
    private const string PropNameItemNumber = "n";
    private const string PropNameItemType = "t";
    private const string ItemTypeDatabaseColumn = "d";

    private const string PropNameColumn = "x";
    private const string PropNameResult = "rs";
    private const string PropNameResultData = "rsd";
    private const string PropNameResultType = "rt";
    private const string PropNameCount = "c";
    private const string PropNameCountUnpaged = "cu";
    private const string PropNameScope = "s";
    private const string ScopeDatabaseConnection = "d";
    private const string PropNameError = "e";
    private const string PropNameDatabaseConnection = "d";
    private const string PropNameField = "f";
    private const string PropNameFieldPosition = "d";
    private const string PropNameMapping = "m";
    private const string PropNameFieldItem = "i";
    private const string PropNameFieldType = "n";
    private const string PropNameFieldData = "t";
    private const string PropNameSourcePath = "d";
    private const string PropNamePath = "t";
    private const string PropNameSchema = "p";
    private const string PropNameTable = "f";
    private const string PropNameSortOperations = "s";
    private const string PropNameSortKey = "k";
    private const string PropNameSortRank = "r";
    private const string SortDescending = "k";
    private const string PropNameParameter = "v";
    private const string PropNameDatatype = "d";
    private const string PropNameReadOnly = "k";
    private const string PropNameParameterField = "f";
    private const string PropNameDefinitionDefinition = "d";
    private const string PropNameCreationDate = "c";
    private const string PropNameExpirationDate = "e";
    private const string PropNameParameters = "f";
    private const string PropNameOptions = "o";
    private const string PropNameLocalization = "l";
    private const string PropNameShortenJson = "s";
    private const string PropNameVersion = "v";
    private const string PropNameWarning = "w";
    private const string PropNamePrimaryKeyColumn = "d";
    private const string PropNameTableName = "tn";
    private const string PropNameTableTimeTravelName = "ttn";
    private const string PropNameFamily = "f";
    private const string PropNameCategory = "c";
    private const string PropNameColor = "l";
    private const string PropNameUrl = "u";
    private const string PropNameApplicationId = "a";
    private const string PropNameGuid = "d";
    private const string PropNameDatabaseServerTime = "g";
    private const string PropNameReportHelp = "r";
    private const string PropNameSqlParsed = "p";
    private const string PropNameFilters = "f";
    private const string PropNameSorts = "s";
    private const string PropNameKey = "i";
    private const string PropNameBytes = "b";
    private const string PropNameDate = "d";
    private const string PropNameTicks = "t";
    private const string PropNameFormat = "f";
    private const string PropNameDocument = "h";
    private const string PropNameId = "i";
    private const string PropNameLongTimeZone = "l";
    private const string PropNameName = "n";
    private const string PropNameSeverity = "o";
    private const string PropNameShort = "s";
    private const string PropNameValue = "u";
    private const string PropNameComplete = "y";
    private const string PropNameDebug = "g";
    private const string PropNameError2 = "v";
    private const string PropNameWarning2 = "w";
    private const string PropNameType = "n";
    private const string PropNameData = "d";
    private const string PropNameData2 = "d2";
    private const string PropNameAnonymous = "a";
    private const string PropNameSecret = "t";
    private const string PropNameHashed = "h";
    private const string PropNameAlphaNumeric = "f";
    private const string PropNameNumeric = "c";
    private const string PropNameLowerCase = "b";
    private const string PropNameUpperCase = "r";
    private const string PropNameAdvanced = "x";
    private const string PropNameExtended = "e";
    private const string PropNameKiloBytes = "k";
    private const string PropNameOptimal = "i";
    private const string PropNameBin64 = "j";
    private const string PropNameGuidStyle = "g";
    private const string PropNameHex = "z";
    private const string PropNameHeader = "o";
    private const string PropNameBase64 = "a";
    private const string PropNameBlob = "d";
    private const string PropNameChar = "e";
    private const string PropNameGuid2 = "g";
    private const string PropNameLogical = "l";
    private const string PropNameNumber = "n";
    private const string PropNameString = "s";
    private const string PropNameUniqueIdentifier = "q";
    private const string PropNameValue2 = "v";

    /// <summary>
    /// .ctor
    /// </summary>
    public JsonShortenerConverter(GlobalState owner, ExecutionOptions executionOptions, WebServiceUtility webServiceUtility, IProviderManager manager)
    {
      _webServiceUtility = webServiceUtility;
      _manager           = manager;

      // Seventeen types are registered below; the capacity argument only sizes the initial storage
      // and does not limit the count.
      _dotnetTypeToConverter = new Dictionary<Type, ConverterMapping>(12);

      // Each registration is given owner and executionOptions along with the type and its
      // read/write pair.
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (DatabaseTable),               new ConverterMapping(ReadDatabaseTable,                            WriteDatabaseTable));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (Dictionary<string, object>),  new ConverterMapping(ReadDictionaryStringObject,                   WriteDictionaryStringObject));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (SparseArray),                 new ConverterMapping(ReadSparseArray,                              WriteSparseArray));
      // BasicDataSet shares the sparse-array reader and writer, so it is read back through the
      // same "c" and "x" keys as a SparseArray.
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (BasicDataSet),                new ConverterMapping(ReadSparseArray,                              WriteSparseArray));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (DatabaseColumn),              new ConverterMapping(ReadDatabaseColumn,                           WriteDatabaseColumn));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (EntityFieldCollection),       new ConverterMapping(ReadEntityFieldCollection,                    WriteEntityFieldCollection));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (XmlDatabaseColumnDefinition), new ConverterMapping(ReadXmlDatabaseColumnDefinition,              WriteXmlDatabaseColumnDefinition));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (Parameter),                   new ConverterMapping(ReadParameter,                                WriteParameter));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (SimpleFilter),                new ConverterMapping(ReadSimpleFilter,                             WriteSimpleFilter));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (FilterGroup),                 new ConverterMapping(ReadFilterGroup,                              WriteFilterGroup));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (QueryObject),                 new ConverterMapping(ReadQueryObject,                              WriteQueryObject));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (SubQueryObject),              new ConverterMapping(ReadSubQueryObject,                           WriteSubQueryObject));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (SortExpression),              new ConverterMapping(ReadSortExpression,                           WriteSortExpression));
      // Only the exact Exception type is a key here; derived exception types are accepted by the
      // subclass check in CanConvert instead.
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (Exception),                   new ConverterMapping(ReadException,                                WriteException));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (FileToByteFacade),            new ConverterMapping(ReadFileToBytesFacade,                        WriteFileToBytesFacade));
      // Both decimal and decimal? map to the same pair, so a nullable decimal is written and read
      // as a plain decimal string.
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (decimal),                     new ConverterMapping(ReadDecimal,                                  WriteDecimal));
      _dotnetTypeToConverter.AddSafe(owner, executionOptions, typeof (decimal?),                    new ConverterMapping(ReadDecimal,                                  WriteDecimal));
    }


    /// <summary>
    /// Whether this converter can convert the specific <paramref name="objectType"/>.
    /// </summary>
    /// <param name="objectType"></param>
    /// <returns></returns>
    public override bool CanConvert(Type objectType)
    {
      // An exact match against the registered types is tried first, before the two subclass checks
      // below.
      if (_dotnetTypeToConverter.ContainsKey(objectType))
      { return true;
      }

      // IsSubclassOf is false for the type itself, but EntityFieldCollection and Exception are
      // already dictionary keys, so both base types and their subclasses are accepted.
      if (objectType.IsSubclassOf(typeof (EntityFieldCollection)))
      { return true;
      }

      if (objectType.IsSubclassOf(typeof (Exception)))
      { return true;
      }

      return false;
    }


    #region XmlDatabaseColumnDefinition

    private object ReadXmlDatabaseColumnDefinition(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      // JObject.Load consumes the whole object from the reader, so every key can be looked up in
      // any order.
      JObject jsonObject_IN = JObject.Load(value);
      var     result_OUT    = new XmlDatabaseColumnDefinition();

      // Key "n" holds the column name; when the key is absent, SetName is never called.
      if (jsonObject_IN.TryGetValue(PropNameItemNumber, out JToken property))
      { result_OUT.SetName(owner, executionOptions, property.Value<string>());
      }

      // Key "t" is a code from the .NET type table, for example "i" decodes to
      // DataTypeNames.Int32.
      if (jsonObject_IN.TryGetValue(PropNameItemType, out property))
      { result_OUT.DotnetDataType = DecodeDataType(owner, executionOptions, property.Value<string>());
      }

      // Key "x" is a code from the database type table, which differs from the .NET table: there
      // "n" means StringVarchar and "rt" means Number.
      if (jsonObject_IN.TryGetValue(PropNameColumn, out property))
      { result_OUT.SetDatabaseDataType(owner, executionOptions, DecodeDataTypeFromDatabaseType(owner, executionOptions, property.Value<string>()));
      }

      // SourcePath goes through the same database-type decoding as on write, so a round trip
      // returns the value the writer put in. A source path with no code comes back lowercased, and
      // a null one, written as "p", comes back as an empty string.
      if (jsonObject_IN.TryGetValue(PropNameSourcePath, out property))
      { result_OUT.SourcePath = DecodeDataTypeFromDatabaseType(owner, executionOptions, property.Value<string>());
      }

      return result_OUT;
    }

    /// <summary>
    /// Writes all four keys unconditionally, so the reader receives every key back from this
    /// writer.
    /// </summary>
    private void WriteXmlDatabaseColumnDefinition(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      var xmlDatabaseColumnDefinition_IN = (XmlDatabaseColumnDefinition)value_IN;

      tw.WriteStartObject();

      tw.WritePropertyAndValue(PropNameItemNumber, xmlDatabaseColumnDefinition_IN.Name,                                                                       _webServiceUtility.JsonSerializer);
      // A .NET type name with no short code is written as "p" followed by the lowercased name, and
      // DecodeDataType strips that prefix again on read.
      tw.WritePropertyAndValue(PropNameItemType,   EncodeDataType(owner, executionOptions, xmlDatabaseColumnDefinition_IN.DotnetDataType),                     _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameColumn,     EncodeDataTypeFromDatabaseType(owner, executionOptions, xmlDatabaseColumnDefinition_IN.DatabaseDataType),   _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameSourcePath, EncodeDataTypeFromDatabaseType(owner, executionOptions, xmlDatabaseColumnDefinition_IN.SourcePath),         _webServiceUtility.JsonSerializer);
      tw.WriteEndObject();
    }

    #endregion XmlDatabaseColumnDefinition

    #region SparseArray

    private object ReadSparseArray(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      // Reads the shape {"c": count, "x": {index: value, ...}}; the count key is optional.
      JObject jsonObject_IN = JObject.Load(value);

      int? resultsCount = null;

      if (jsonObject_IN.TryGetValue(PropNameCount, out JToken property))
      { resultsCount = property.Value<int>();
      }

      ISparseArray result_OUT;

      if (jsonObject_IN.TryGetValue(PropNameColumn, out property))
      {
        // Re-serializes the "x" token to text and parses it as an int-keyed dictionary, using the
        // utility's converter list for the values.
        var items = JsonConvert.DeserializeObject<Dictionary<int, object>>(property.ToString(), _webServiceUtility.JsonConverters);

        // With no count given, one more than the highest key is used: keys {0, 3, 7} give a count
        // of 8. A null or empty item set gives 0.
        if (resultsCount == null)
        {
          if (items != null &&
              items.Count > 0)
          { resultsCount = items.Keys.Max() + 1;
          }
          else
          { resultsCount = 0;
          }
        }

        // The SparseArray is built from the decoded items and the resolved count; any count given
        // under "c" is used as it stands, without comparison to the highest key.
        result_OUT = new SparseArray(owner, executionOptions, new SparseArrayStorage(owner, executionOptions, items), resultsCount, false, false);
      }
      else
      { result_OUT = SparseArray.Empty;
      }

      return result_OUT;
    }

    #endregion SparseArray

    #region DatabaseColumn

    private object ReadDatabaseColumn(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      // Missing keys fall back to position 0, an empty name, DataTypeNames.Object and
      // DataTypeNames.StringVariant.
      JObject jsonObject_IN = JObject.Load(value);

      int position = 0;

      // Key "i" holds the zero-based position, "n" the name, "t" the .NET type code and "x" the
      // database type code.
      if (jsonObject_IN.TryGetValue(PropNameFieldItem, out JToken property))
      { position = property.Value<int>();
      }

      string name = string.Empty;

      if (jsonObject_IN.TryGetValue(PropNameItemNumber, out property))
      { name = property.Value<string>();
      }

      string dotnetDataType = DataTypeNames.Object;

      if (jsonObject_IN.TryGetValue(PropNameItemType, out property))
      { dotnetDataType = DecodeDataType(owner, executionOptions, property.Value<string>());
      }

      string databaseDataType = DataTypeNames.StringVariant;

      if (jsonObject_IN.TryGetValue(PropNameColumn, out property))
      { databaseDataType = DecodeDataTypeFromDatabaseType(owner, executionOptions, property.Value<string>());
      }

      return new DatabaseColumn(
                                  owner
                                , executionOptions
                                , position
                                , name
                                , dotnetDataType
                                , databaseDataType
                                );
    }

    /// <summary>
    /// Produces the same four keys that ReadDatabaseColumn reads, with the type names encoded
    /// through their two separate tables.
    /// </summary>
    private void WriteDatabaseColumn(
        GlobalState      owner
      , ExecutionOptions executionOptions
      , JsonWriter       tw
      , object           value_IN
      )
    {
      var databaseColumn_IN = (DatabaseColumn)value_IN;

      tw.WriteStartObject();
      tw.WritePropertyAndValue(PropNameFieldItem, databaseColumn_IN.Position, _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameItemNumber, databaseColumn_IN.Name, _webServiceUtility.JsonSerializer);
      // EncodeDataType lowercases the name before matching, for example DataTypeNames.Int32
      // becomes "i".
      tw.WritePropertyAndValue(PropNameItemType, EncodeDataType(owner, executionOptions, databaseColumn_IN.DotnetDataType), _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameColumn, EncodeDataTypeFromDatabaseType(owner, executionOptions, databaseColumn_IN.DatabaseDataType), _webServiceUtility.JsonSerializer);
      tw.WriteEndObject();
    }

    #endregion DatabaseColumn

    #region EntityFieldCollection

    /// <summary>
    /// Writes the entity description only; no reader is paired with this writer in the code shown
    /// here.
    /// </summary>
    private void WriteEntityFieldCollection(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      EntityFieldCollection entityFieldCollection_IN = (EntityFieldCollection)value_IN;

      // The alias refers to the same object as the cast value.
      EntityFieldCollection entityFieldCollection_Current = entityFieldCollection_IN;

      tw.WriteStartObject();
      // Key "k" holds the primary-key column name, or null when the collection has no PK.
      tw.WritePropertyAndValue(PropNameSortKey,             entityFieldCollection_Current.PK?.Name,                     _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameItemType,            entityFieldCollection_Current.FullQualifiedName,            _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameTableName,           entityFieldCollection_Current.TableShortKey,                _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameTableTimeTravelName, entityFieldCollection_Current.FullQualifiedTimeTravelName,  _webServiceUtility.JsonSerializer);

      // Key "s" carries only the names of the default select fields, and it is left out entirely
      // when the list is null or empty.
      if (entityFieldCollection_Current.DefaultSelectFields != null &&
          entityFieldCollection_Current.DefaultSelectFields.Count > 0)
      {
        tw.WritePropertyName(PropNameSorts);
        _webServiceUtility.JsonSerializer.Serialize(tw, entityFieldCollection_Current.DefaultSelectFields.Select(column => column.Name));
      }

      // Key "f" holds the field values of the collection, each serialized through the shared
      // serializer; it is omitted when the collection is empty.
      if (entityFieldCollection_Current.Count > 0)
      {
        tw.WritePropertyName(PropNameField);
        _webServiceUtility.JsonSerializer.Serialize(tw, entityFieldCollection_Current.Select(pair => pair.Value));
      }

      tw.WriteEndObject();
    }

    #endregion EntityFieldCollection

    #region Parameter

    private object ReadParameter(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      // Reads {"tn": name, "x": datatype, "v": value}; the datatype is a raw type name and is not
      // passed through the short-code tables.
      JObject jObject_IN = JObject.Load(value);

      string name;

      if (jObject_IN.TryGetValue(PropNameTableName, out JToken property))
      { name = property.Value<string>();
      }
      else
      { name = string.Empty;
      }

      string datatype;

      if (jObject_IN.TryGetValue(PropNameColumn, out property))
      { datatype = property.Value<string>();
      }
      else
      { datatype = string.Empty;
      }

      // The datatype read above tells DecodeValue how to rebuild the value, so "x" has to be
      // resolved before "v" is decoded.
      object parameterValue;

      if (jObject_IN.TryGetValue(PropNameParameter, out property))
      { parameterValue = DecodeValue(owner, executionOptions, property, datatype);
      }
      else
      { parameterValue = DBNull.Value;
      }

      return new Parameter(owner, executionOptions, name, datatype, parameterValue, false, null, false);
    }

    private void WriteParameter(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      var parameter_IN = (Parameter)value_IN;

      tw.WriteStartObject();
      tw.WritePropertyAndValue(PropNameTableName, parameter_IN.Name,                _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameParameter, EncodeValue(parameter_IN.Value),  _webServiceUtility.JsonSerializer);
      // DotnetDataType is written raw, which matches ReadParameter taking "x" as a plain type
      // name.
      tw.WritePropertyAndValue(PropNameColumn,    parameter_IN.DotnetDataType,      _webServiceUtility.JsonSerializer);
      tw.WriteEndObject();
    }

    #endregion Parameter

    #region Application

    private object ReadApplication(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      JObject jObject_IN = JObject.Load(value);

      // Holds only the KnownApplication value; when "tn" is absent it keeps whatever the default
      // constructor sets.
      var application = new Draritix.Basics.Application();

      if (jObject_IN.TryGetValue(PropNameTableName, out JToken property))
      { application.KnownApplication = property.Value<KnownApplication>();
      }

      return application;
    }

    private void WriteApplication(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      var application_IN = (Draritix.Basics.Application)value_IN;

      tw.WriteStartObject();
      // The enum is written by name through ToString, under the "tn" key.
      tw.WritePropertyAndValue(PropNameTableName, application_IN.KnownApplication.ToString(), _webServiceUtility.JsonSerializer);

      tw.WriteEndObject();
    }    

    #endregion Application

    #region SortExpression

    private object ReadSortExpression(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      JObject jObject_IN = JObject.Load(value);

      var sortExpression = new SortExpression();

      if (jObject_IN.TryGetValue(PropNameField, out JToken property))
      {
        // The nested "f" object is re-parsed as a DatabaseColumn, which uses the position, name
        // and type-code keys of ReadDatabaseColumn.
        sortExpression.Field = JsonConvert.DeserializeObject<DatabaseColumn>(property.ToString(), _webServiceUtility.JsonConverters);
      }

      // Key "x" is read as an integer and cast to SortDirection; when it is absent the direction
      // keeps its default.
      if (jObject_IN.TryGetValue(PropNameColumn, out property))
      { sortExpression.SortDirection = (SortDirection)property.Value<int>();
      }

      return sortExpression;
    }

    private void WriteSortExpression(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      var sortExpression_IN = (SortExpression)value_IN;

      tw.WriteStartObject();
      tw.WritePropertyName(PropNameField);
      // Serializes the field through the shared serializer so that it takes the DatabaseColumn
      // shape expected on read.
      _webServiceUtility.JsonSerializer.Serialize(tw, sortExpression_IN.Field);
      tw.WritePropertyAndValue(PropNameColumn, sortExpression_IN.SortDirection, _webServiceUtility.JsonSerializer);
      tw.WriteEndObject();
    }

    #endregion SortExpression

    #region SimpleFilter

    private object ReadSimpleFilter(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      JObject jObject_IN = JObject.Load(value);

      // Only a reader exists for SimpleFilter here; the keys are "x" datatype, "rsd" compare
      // operator, "rt" equation operation, "f" field, "e" and "v" value, "u" second value, "l"
      // logical operator and "s" sub-query.
      var   simpleFilter = new SimpleFilter();
      JToken property;
      var      datatype = string.Empty;

      // The datatype has to be known before any value key is decoded, which is why it is read
      // first.
      if (jObject_IN.TryGetValue(PropNameColumn, out property))
      { datatype = property.Value<string>();
      }

      // The compare operator is read before "v" and "u" because CompareOperator.Include changes
      // how those two keys are decoded.
      if (jObject_IN.TryGetValue(PropNameResultData, out property))
      { simpleFilter.CompareOperator = (CompareOperator)property.Value<int>();
      }

      if (jObject_IN.TryGetValue(PropNameResultType, out property))
      { simpleFilter.EquationOperation = (EquationOperation)property.Value<int>();
      }

      if (jObject_IN.TryGetValue(PropNameField, out property))
      {
        simpleFilter.Field = JsonConvert.DeserializeObject<DatabaseColumn>(property.ToString(), _webServiceUtility.JsonConverters);

        // An explicit "x" datatype takes precedence; the field's DotnetDataType is used only when
        // "x" is missing or empty.
        if (simpleFilter.Field != null &&
            string.IsNullOrEmpty(datatype))
        { datatype = simpleFilter.Field.DotnetDataType;
        }
      }

      // Key "e" sets Value using the resolved datatype.
      if (jObject_IN.TryGetValue(PropNameError, out property))
      { simpleFilter.Value = DecodeValue(owner, executionOptions, property, datatype);
      }

      if (jObject_IN.TryGetValue(PropNameLogical, out property))
      { simpleFilter.LogicalOperator = (LogicalOperator)property.Value<int>();
      }

      if (jObject_IN.TryGetValue(PropNameSorts, out property))
      { simpleFilter.SubQueryObject = JsonConvert.DeserializeObject<SubQueryObject>(property.ToString(), _webServiceUtility.JsonConverters);
      }

      // Key "v" also sets Value and is read after "e", so when both are present "v" is the one
      // that stays.
      if (jObject_IN.TryGetValue(PropNameParameter, out property))
      {
        // With Include the value is decoded as DataTypeNames.ListString whatever the field type,
        // since the value holds the list of candidates.
        if (simpleFilter.CompareOperator == CompareOperator.Include)
        { simpleFilter.Value = DecodeValue(owner, executionOptions, property, DataTypeNames.ListString);
        }
        else
        { simpleFilter.Value = DecodeValue(owner, executionOptions, property, datatype);
        }
      }

      // Key "u" fills Value2 under the same Include rule as "v".
      if (jObject_IN.TryGetValue(PropNameValue, out property))
      {
        if (simpleFilter.CompareOperator == CompareOperator.Include)
        { simpleFilter.Value2 = DecodeValue(owner, executionOptions, property, DataTypeNames.ListString);
        }
        else
        { simpleFilter.Value2 = DecodeValue(owner, executionOptions, property, datatype);
        }
      }

      return simpleFilter;
    }

    #endregion SimpleFilter

    #region FilterGroup

    private object ReadFilterGroup(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      // Reads {"f": [nested groups], "rsd": [simple filters], "l": logical operator}, and every
      // key is optional.
      JObject jObject_IN = JObject.Load(value);

      var filterGroup = new FilterGroup(owner, executionOptions);

      JToken property;

      if (jObject_IN.TryGetValue(PropNameField, out property))
      {
        // Nested groups are parsed into a separate FilterGroups collection and then copied one by
        // one into the new group's own collection, which is created by its constructor.
        var filterGroups = JsonConvert.DeserializeObject<FilterGroups>(property.ToString(), _webServiceUtility.JsonConverters);

        foreach (FilterGroup item in filterGroups)
        {
          filterGroup.FilterGroups.Add(item);
        }
      }

      if (jObject_IN.TryGetValue(PropNameResultData, out property))
      {
        // Simple filters are copied in the same way, each one read through ReadSimpleFilter's key
        // layout.
        var simpleFilters = JsonConvert.DeserializeObject<SimpleFilters>(property.ToString(), _webServiceUtility.JsonConverters);

        foreach (SimpleFilter item in simpleFilters)
        {
          filterGroup.SimpleFilters.Add(item);
        }
      }

      if (jObject_IN.TryGetValue(PropNameLogical, out property))
      { filterGroup.LogicalOperator = (LogicalOperator)property.Value<int>();
      }

      return filterGroup;
    }

    private void WriteFilterGroup(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      var filterGroup_IN = (FilterGroup)value_IN;

      // Writes "f" and "rsd" even when they are empty, so the reader normally sees both keys.
      tw.WriteStartObject();
      tw.WritePropertyName(PropNameField);
      _webServiceUtility.JsonSerializer.Serialize(tw, filterGroup_IN.FilterGroups);
      tw.WritePropertyName(PropNameResultData);
      _webServiceUtility.JsonSerializer.Serialize(tw, filterGroup_IN.SimpleFilters);
      // The logical operator goes through the shared serializer, while the reader expects an
      // integer under "l".
      tw.WritePropertyAndValue(PropNameLogical, filterGroup_IN.LogicalOperator, _webServiceUtility.JsonSerializer);
      tw.WriteEndObject();
    }

    #endregion FilterGroup

    #region QueryObject

    /// <summary>
    /// Writes the query request: "cu" unpaged count, "y" fetch all, "x" fetch default, "m" filter
    /// groups, "ttn" row count, "k" point in time, "f" select fields, "s" sort expressions and "i"
    /// start index.
    /// </summary>
    private void WriteQueryObject(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      var queryObject_IN = (QueryObject)value_IN;

      var queryObject_Current = queryObject_IN;

      tw.WriteStartObject();
      tw.WritePropertyAndValue(PropNameCountUnpaged, queryObject_Current.CountUnPaged,  _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameComplete,     queryObject_Current.FetchAll,      _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameColumn,       queryObject_Current.FetchDefault,  _webServiceUtility.JsonSerializer);

      // Filter groups are written only when HasAnyFilter is true; otherwise "m" is left out.
      if (queryObject_Current.HasAnyFilter)
      {
        tw.WritePropertyName(PropNameMapping);
        _webServiceUtility.JsonSerializer.Serialize(tw, queryObject_Current.FilterGroups);
      }

      // Row count and point in time are written on every call, whatever their values.
      tw.WritePropertyAndValue(PropNameTableTimeTravelName, queryObject_Current.NumberOfRows, _webServiceUtility.JsonSerializer);
      tw.WritePropertyAndValue(PropNameSortKey,             queryObject_Current.PointInTime,  _webServiceUtility.JsonSerializer);

      // Select fields and sort expressions are each left out when null or empty, and each item is
      // serialized in its own registered shape.
      if (queryObject_Current.SelectFields != null &&
          queryObject_Current.SelectFields.Count > 0)
      {
        tw.WritePropertyName(PropNameField);
        _webServiceUtility.JsonSerializer.Serialize(tw, queryObject_Current.SelectFields);
      }

      if (queryObject_Current.SortExpressions != null &&
          queryObject_Current.SortExpressions.Count > 0)
      {
        tw.WritePropertyName(PropNameSorts);
        _webServiceUtility.JsonSerializer.Serialize(tw, queryObject_Current.SortExpressions);
      }

      tw.WritePropertyAndValue(PropNameFieldItem, queryObject_Current.StartIndex, _webServiceUtility.JsonSerializer);
      tw.WriteEndObject();
    }

    #endregion QueryObject

    #region Helper methods

    /// <summary>
    /// Maps a short .NET type code back to a DataTypeNames value, the inverse of EncodeDataType.
    /// For example "cu" gives Int64 and "a" gives ListString; an input with no code throws.
    /// </summary>
    private static string DecodeDataType(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
      string dataType;

      // Lowercasing lets codes match whatever case they arrive in.
      if (!string.IsNullOrEmpty(value))
      { value = value.ToLower();
      }

      // A leading "p" marks a name that EncodeDataType could not shorten; none of the short codes
      // in the table starts with "p", so the check does not clash with them. For example "pfoo"
      // returns "foo" and traces a warning.
      if (value.StartsWith(PropNameSqlParsed))
      {
        value = value.Substring(1);

        DraritixTrace.WriteLine(owner, executionOptions, $@"Warning: datatype from value {value} was used without encoding.", null, null, null, null, null);

        return value;
      }

      switch (value)
      {
        case PropNameString:
          dataType = DataTypeNames.Object;
          break;

        case PropNameNumber:
          dataType = DataTypeNames.Number;
          break;

        case PropNameColumn:
          dataType = DataTypeNames.StringByte;
          break;

        case PropNameTicks:
          dataType = DataTypeNames.DateTime;
          break;

        case PropNameBase64:
          dataType = DataTypeNames.ListString;
          break;

        case PropNameBytes:
          dataType = DataTypeNames.Decimal;
          break;

        case PropNameChar:
          dataType = DataTypeNames.String;
          break;

        case PropNameLogical:
          dataType = DataTypeNames.Boolean;
          break;

        case PropNameId:
          dataType = DataTypeNames.Int32;
          break;

        case PropNameGuid2:
          dataType = DataTypeNames.Guid;
          break;

        case PropNameCountUnpaged:
          dataType = DataTypeNames.Int64;
          break;

        case PropNameField:
          dataType = DataTypeNames.DataTable;
          break;

        case PropNameMapping:
          dataType = DataTypeNames.Int16;
          break;

        default:
          // An unrecognised code raises a DraritixSystemException naming the value.
          throw new DraritixSystemException(owner, executionOptions, ExceptionMessages.CouldNotProcessUnknownEncoding, StringifyFormat.FormatSafe(ExceptionMessages.UnknownDataTypeX, value));
      }

      return dataType;
    }

    /// <summary>
    /// Maps a DataTypeNames value to its short code after lowercasing it, for example
    /// DataTypeNames.Decimal gives "b".
    /// </summary>
    private static string EncodeDataType(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
      string dataType;

      if (!string.IsNullOrEmpty(value))
      { value = value.ToLower();
      }

      switch (value)
      {
        case DataTypeNames.Object:
          dataType = PropNameString;
          break;

        case DataTypeNames.Number:
          dataType = PropNameNumber;
          break;

        case DataTypeNames.StringByte:
          dataType = PropNameColumn;
          break;

        case DataTypeNames.DateTime:
          dataType = PropNameTicks;
          break;

        case DataTypeNames.ListString:
          dataType = PropNameBase64;
          break;

        case DataTypeNames.Decimal:
          dataType = PropNameBytes;
          break;

        case DataTypeNames.String:
          dataType = PropNameChar;
          break;

        case DataTypeNames.Boolean:
          dataType = PropNameLogical;
          break;

        case DataTypeNames.Int32:
          dataType = PropNameId;
          break;

        case DataTypeNames.Guid:
          dataType = PropNameGuid2;
          break;

        case DataTypeNames.Int64:
          dataType = PropNameCountUnpaged;
          break;

        case DataTypeNames.DataTable:
          dataType = PropNameField;
          break;

        case DataTypeNames.Int16:
          dataType = PropNameMapping;
          break;

        default:
          DraritixTrace.WriteLine(owner, executionOptions, "Warning: datatype " + value + " has no short encoding and is passed without encoding.", null, null, null, null, null);

          // A name without a code is sent as "p" plus the lowercased name. A null name skips the
          // lowercasing, matches no case and is written as "p", which decodes back to an empty
          // string.
          return PropNameSqlParsed + value;
      }

      return dataType;
    }

    /// <summary>
    /// Maps a short database-type code back to a DataTypeNames value, the inverse of
    /// EncodeDataTypeFromDatabaseType. This table is separate from DecodeDataType's, for example
    /// "i" is Int32 in both tables but "x" and "n" have different meanings.
    /// </summary>
    private static string DecodeDataTypeFromDatabaseType(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
      string dataType;

      if (!string.IsNullOrEmpty(value))
      { value = value.ToLower();
      }

      // Strips the "p" pass-through prefix in the same way as DecodeDataType; no code in this
      // table starts with "p" either.
      if (value.StartsWith(PropNameSqlParsed))
      {
        value = value.Substring(1);

        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Warning: database datatype {0} was used without encoding.", value), null, null, null, null, null);

        return value;
      }

      switch (value)
      {
        case PropNameValue:
          dataType = DataTypeNames.StringUnicode;
          break;

        case PropNameValue2:
          dataType = DataTypeNames.StringVariant;
          break;

        case PropNameNumber:
          dataType = DataTypeNames.StringVarchar;
          break;

        case PropNameResultType:
          dataType = DataTypeNames.Number;
          break;

        case PropNameColumn:
          dataType = DataTypeNames.StringByte;
          break;

        case PropNameHashed:
          dataType = DataTypeNames.StringBit;
          break;

        case PropNameComplete:
          dataType = DataTypeNames.StringChar;
          break;

        case PropNameTicks:
          dataType = DataTypeNames.StringDateTime;
          break;

        case PropNameGuid2:
          dataType = DataTypeNames.StringGuid;
          break;

        case PropNameField:
          dataType = DataTypeNames.StringFloat;
          break;

        case PropNameResultData:
          dataType = DataTypeNames.StringClob;
          break;

        case PropNameBase64:
          dataType = DataTypeNames.BinaryBase64;
          break;

        case PropNameTableTimeTravelName:
          dataType = DataTypeNames.StringTimestamp;
          break;

        case PropNameBlob:
          dataType = DataTypeNames.StringBlob;
          break;

        case PropNameTableName:
          dataType = DataTypeNames.Guid;
          break;

        case PropNameId:
          dataType = DataTypeNames.Int32;
          break;

        case PropNameBin64:
          dataType = DataTypeNames.Boolean;
          break;

        case PropNameHex:
          dataType = DataTypeNames.Int16;
          break;

        case PropNameMapping:
          dataType = DataTypeNames.Int64;
          break;

        // Unlike the encoder, the decoder does not pass unknown codes through: any code outside
        // the table throws.
        default:
          throw new DraritixSystemException(owner, executionOptions, ExceptionMessages.CouldNotTransferWebServiceRequestToDatabase, StringifyFormat.FormatSafe(ExceptionMessages.UnsupportedJsonEncodingsX, value));
      }

      return dataType;
    }

    /// <summary>
    /// Encodes database type names after lowercasing, for example DataTypeNames.Boolean becomes "j"
    /// and DataTypeNames.Int16 becomes "z".
    /// </summary>
    private static string EncodeDataTypeFromDatabaseType(GlobalState owner, ExecutionOptions executionOptions, string value)
    {
      string dataType;

      if (!string.IsNullOrEmpty(value))
      { value = value.ToLower();
      }

      switch (value)
      {
        case DataTypeNames.StringVariant:
          dataType = PropNameValue2;
          break;

        case DataTypeNames.StringUnicode:
          dataType = PropNameValue;
          break;

        case DataTypeNames.StringVarchar:
          dataType = PropNameNumber;
          break;

        case DataTypeNames.Number:
          dataType = PropNameResultType;
          break;

        case DataTypeNames.StringByte:
          dataType = PropNameColumn;
          break;

        case DataTypeNames.StringBit:
          dataType = PropNameHashed;
          break;

        case DataTypeNames.StringChar:
          dataType = PropNameComplete;
          break;

        case DataTypeNames.StringDateTime:
          dataType = PropNameTicks;
          break;

        case DataTypeNames.StringGuid:
          dataType = PropNameGuid2;
          break;

        case DataTypeNames.StringFloat:
          dataType = PropNameField;
          break;

        case DataTypeNames.StringClob:
          dataType = PropNameResultData;
          break;

        case DataTypeNames.BinaryBase64:
          dataType = PropNameBase64;
          break;

        case DataTypeNames.StringTimestamp:
          dataType = PropNameTableTimeTravelName;
          break;

        case DataTypeNames.StringBlob:
          dataType = PropNameBlob;
          break;

        case DataTypeNames.Guid:
          dataType = PropNameTableName;
          break;

        case DataTypeNames.Int32:
          dataType = PropNameId;
          break;

        case DataTypeNames.Boolean:
          dataType = PropNameBin64;
          break;

        case DataTypeNames.Int16:
          dataType = PropNameHex;
          break;

        case DataTypeNames.Int64:
          dataType = PropNameMapping;
          break;

        default:
          // Unknown names are only traced as a warning and then prefixed with "p", so they survive
          // a round trip in lowercase.
          DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(ExceptionMessages.UnsupportedDotnetTypeIntoJsonX, value), null, null, null, null, null);

          return PropNameSqlParsed + value;
      }

      return dataType;
    }

    #endregion Helper methods

    #region Generic encoding

    /// <summary>
    /// Reads {"e": category code, "rt": payload}. Without "rt" the result is null, and with "rt"
    /// but a missing or unknown "e" it throws.
    /// </summary>
    private object ReadException(GlobalState owner, ExecutionOptions executionOptions, JsonReader value)
    {
      JObject jsonObject     = JObject.Load(value);

      Exception result_OUT;

      JToken    propValue;

      string type;

      // A missing category becomes an empty string, which matches none of the cases below and
      // lands in the throwing default.
      if (jsonObject.TryGetValue(PropNameError, out propValue))
      { type = propValue.Value<string>();
      }
      else
      { type = string.Empty;
      }

      if (jsonObject.TryGetValue(PropNameResultType, out propValue))
      {
        switch (type)
        {
          // Category "m" holds a full serialized Exception, parsed with JsonConvert and no custom
          // converters.
          case PropNameMapping:
            result_OUT = JsonConvert.DeserializeObject<Exception>(propValue.ToString());
            break;

          case PropNameComplete:
          case PropNameLogical:
          case PropNameColumn:
          case PropNameItemNumber:
          case PropNameSorts:
          case PropNameSeverity:
          case PropNameParameter:
            // The listed categories carry only two strings in the payload: "w" for the message
            // text and "r" for the detail. Either one missing becomes an empty string.
            JToken     textToken      = propValue[PropNameWarning2];
            string     text           = textToken == null ? string.Empty : textToken.Value<string>();

            JToken     detailToken    = propValue[PropNameReportHelp];
            string     detail         = detailToken == null ? string.Empty : detailToken.Value<string>();

            switch (type)
            {
              case PropNameComplete:
                // The OAuth exception takes the connection manager of DataContextBase.Current and
                // casts it to IProviderManager, so a current data context has to exist when this
                // category is read.
                result_OUT = new OAuthException(owner, executionOptions, (IProviderManager)DataContextBase.Current.ConnectionManager, text, detail);
                break;
              case PropNameLogical:
                result_OUT = new DraritixLicenseException(owner, executionOptions, text, detail, null, null, null, null);
                break;
              case PropNameColumn:
                result_OUT = new DatabaseException(owner, executionOptions, text, detail);
                break;
              case PropNameItemNumber:
                // The network-loop exception is the only one built without owner and
                // executionOptions.
                result_OUT = new NetworkLoopException(text, detail);
                break;
              case PropNameSorts:
                result_OUT = new DraritixSystemException(owner, executionOptions, text, detail);
                break;
              case PropNameSeverity:
                result_OUT = new DraritixSqlException(owner, executionOptions, text, detail);
                break;
              case PropNameParameter:
                result_OUT = new ValidationException(owner, executionOptions, text, detail);
                break;
              default:
                throw new DraritixSystemException(owner, executionOptions, ExceptionMessages.CouldNotProcessWebServiceResult, "Unknown error category '" + type + "'.");
            }

            break;

          default:
            throw new DraritixSystemException(owner, executionOptions, ExceptionMessages.CouldNotProcessWebServiceResult, "Unknown error category '" + type + "'.");
        }
      }
      else
      { result_OUT = null;
      }

      return result_OUT;
    }

    private void WriteFileToBytesFacade(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      // The facade is written as one bare value rather than an object; Json.NET writes a byte
      // array as a base64 string.
      var fileToBytesFacade = (FileToByteFacade)value_IN;

      tw.WriteValue(fileToBytesFacade.Bytes);
    }

    private void WriteDecimal(GlobalState owner, ExecutionOptions executionOptions, JsonWriter tw, object value_IN)
    {
      // The cast accepts both boxed decimal and null, because decimal and decimal? share this
      // writer.
      decimal? number = (decimal?)value_IN;

      // The number is written as a JSON string in decimal's current-culture format, and a null
      // nullable decimal writes an empty string.
      tw.WriteValue(number.ToString());
    }

    private object ReadDecimal(GlobalState owner, ExecutionOptions executionOptions, JsonReader serializer)
    {
      // Reads the reader's current token value rather than loading a JObject. Convert.ToDecimal
      // parses strings with the current culture and turns a null token into 0, so a written null
      // comes back as 0.
      return Convert.ToDecimal(serializer.Value);
    }

    #endregion Generic encoding
  }
}
