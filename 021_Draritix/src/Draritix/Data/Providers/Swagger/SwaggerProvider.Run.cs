/*
 * Maps Swagger/OpenAPI schema types and formats to type names for the protocol and for the data
 * dictionary, fetches one partition of rows from an HTTP service, and writes rows by calling the
 * single-row insert once per input entry. FetchDataOnePartition may first shrink the set of
 * requested fields when a filter pins the primary key. It then reads the first result set from the
 * client, embeds it into a list, converts it to rows and removes rows with a repeated primary key.
 * InsertBulk needs the provider to be open and the insert license flag to be set, and it adds to
 * bulk-insert counters on the instance. Both type mappers attach the same context to any exception
 * they let through.
 */
using EdiFabric.Framework.Enums;

using Draritix.Basics;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NJsonSchema;
using NJsonSchema.Converters;
using NSwag;
using NSwag.Collections;
using Npgsql;
using System.Runtime.CompilerServices;

using System;

using Elastic.Apm.Model;
using Padi.Vies;
using Draritix.Data.Providers.OData;


namespace Draritix.Data.Providers.Swagger
{
  /// <summary>
  /// Swagger provider.
  /// </summary>
  /// <remarks>
  /// Some convention is used to clarify parameters:
  /// </remarks>
  /// <param name="owner">Owning global state (database connection) during the call.</param>
  /// <param name="executionOptions">Services like logging and tracing.</param>
  public abstract class SwaggerProvider : JsonProviderFromHttpWithOAuthBase
  {
    /// <summary>
    /// Maps a Swagger type and format to the protocol type name. Array and unlisted types throw.
    /// Known formats set draritixFormatUsed, which the check after the switch relies on.
    /// </summary>
    private string MapSwaggerDatatypeToProtocol(
      GlobalState owner,
      ExecutionOptions executionOptions,
      JsonObjectType type,
      string format,
      string context,
      string column,
      string table)
    {
      // Assigned in every branch of the switch that does not throw, so the variable is definitely
      // assigned at the return.
      string typeString;

      // Set only when the type recognises the given format. The check after the switch throws when
      // a non-empty format was not recognised. Example: Integer with format "uint8" logs a
      // warning, sets typeString to "int64" and leaves the flag false, so it then fails with
      // itgensgr074.
      var draritixFormatUsed = false;
      try
      {
        switch (type)
        {
          // Arrays are never mapped to a scalar type. This is the only throw here that also passes
          // tableName.
          case JsonObjectType.Array:
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensgr008",
              $"Unsupported Swagger data type '{type}' on {table}.{column} (format '{format}').",
              tableName: table);

          case JsonObjectType.Boolean:
            typeString = "boolean";
            break;

          // File sets the flag, so any format given with it passes the check below.
          case JsonObjectType.File:
            typeString = "byte[]";
            draritixFormatUsed = true;
            break;

          case JsonObjectType.Integer:
            switch (format)
            {
              case "int32":
                typeString = "int32";
                draritixFormatUsed = true;
                break;
              case "int64":
                typeString = "int64";
                draritixFormatUsed = true;
                break;
              // A missing format on an integer widens to int64, not int32.
              case null:
                typeString = "int64";
                draritixFormatUsed = true;
                break;
              // The fallback value only keeps the variable assigned. With a non-empty format the
              // flag stays false, so the check below throws after this warning.
              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of an integer on {table}.{column}.",
                  "itgensgr188",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                typeString = "int64";
                break;
            }

            break;

          // None covers a schema without an explicit type. Numeric formats are honoured; otherwise
          // the value is treated as a string.
          case JsonObjectType.None:
            switch (format)
            {
              case "int32":
                typeString = "int32";
                draritixFormatUsed = true;
                break;
              case "int64":
                typeString = "int64";
                draritixFormatUsed = true;
                break;
              case "float":
                typeString = "float";
                draritixFormatUsed = true;
                break;
              case "double":
                typeString = "double";
                draritixFormatUsed = true;
                break;
              case null:
                typeString = "string";
                draritixFormatUsed = true;
                break;
              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of a string on {table}.{column}.",
                  "itgensgr189",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                typeString = "string";
                break;
            }

            break;

          // Boolean, Null and Object never set the flag, so they pass the check only with a null
          // or empty format.
          case JsonObjectType.Null:
            typeString = "null";
            break;

          case JsonObjectType.Number:
            switch (format)
            {
              case "float":
                typeString = "float";
                draritixFormatUsed = true;
                break;
              case "double":
                typeString = "double";
                draritixFormatUsed = true;
                break;
              // A number without a format maps to decimal, the same as an explicit decimal format.
              case null:
                typeString = "decimal";
                draritixFormatUsed = true;
                break;
              case "decimal":
                typeString = "decimal";
                draritixFormatUsed = true;
                break;

              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of a number on {table}.{column}.",
                  "itgensgr190",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                typeString = "decimal";
                break;
            }

            break;

          case JsonObjectType.Object:
            typeString = "object";
            break;

          case JsonObjectType.String:
            switch (format)
            {
              case "byte":
              case "binary":
                typeString = "byte[]";
                draritixFormatUsed = true;
                break;

              // All three date spellings map to datetime.
              case "date":
              case "date-time":
              case "yyyy-MM-dd":
                typeString = "datetime";
                draritixFormatUsed = true;
                break;

              // These formats carry no storage meaning and stay plain strings. Null is grouped
              // with them.
              case "password":
              case null:
              case "repo.nwo":
              case "uri":
              case "metadata":
              case "email":
              case "url":
                typeString = "string";
                draritixFormatUsed = true;
                break;

              case "uuid":
                typeString = "guid";
                draritixFormatUsed = true;
                break;

              // A string tagged int64 maps to int64, even though the schema type is string.
              case "int64":
                typeString = "int64";
                draritixFormatUsed = true;
                break;

              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of a string on {table}.{column}.",
                  "itgensgr191",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                typeString = "string";
                break;
            }

            break;

          // Any value not matched above, such as a combination of JsonObjectType flags, throws
          // itgensgr073.
          default:
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensgr073",
              $"Unsupported Swagger data type '{type}' on {table}.{column} (format '{format}').");
        }

        // Example: Boolean with format "x" and String with format "hex" both reach this throw.
        // Integer with format "int32" does not.
        if (!String.IsNullOrEmpty(format) && !draritixFormatUsed)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgensgr074",
            $"Unsupported Swagger data type '{type}' on {table}.{column} with format '{format}'.");
        }

        return typeString;
      }
      catch (Exception e)
      {
        // Attaches type, format, context, table and column to the exception's Data under fixed
        // keys, then rethrows with throw; so the original stack trace is kept. This also covers
        // the exceptions raised inside the switch.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-type", type);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-format", format);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-context", context);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-table", table);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-column", column);

        throw;
      }
    }

    /// <summary>
    /// Maps a Swagger type and format to the data dictionary type name. It differs from the
    /// protocol mapping: float becomes single, and Null and Object become string. Unknown formats
    /// fall back, at most with a warning, and never throw. Array or an unmatched type still throws.
    /// </summary>
    private string MapSwaggerDatatypeToDataDictionary(
      GlobalState owner,
      ExecutionOptions executionOptions,
      JsonObjectType type,
      string format,
      string context,
      string column,
      string table)
    {
      try
      {
        switch (type)
        {
          case JsonObjectType.Array:
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensgr008",
              $"Unsupported Swagger data type '{type}' on {table}.{column} (format '{format}').");

          case JsonObjectType.Boolean:
            return "boolean";

          case JsonObjectType.File:
            return "byte[]";

          case JsonObjectType.Integer:
            switch (format)
            {
              case "int32":
                return "int32";
              case "int64":
                return "int64";
              case null:
                return "int64";

              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of an integer on {table}.{column}.",
                  "itgensgr192",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                return "int64";
            }

          case JsonObjectType.None:
            switch (format)
            {
              case "int32":
                return "int32";
              case "int64":
                return "int64";
              case "float":
                // Named single here, while the protocol mapping keeps float.
                return "single";
              case "double":
                return "double";
              case null:
                return "string";
              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of a none on {table}.{column}.",
                  "itgensgr193",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                return "string";
            }

          // Null maps to string here, not to a null type.
          case JsonObjectType.Null:
            return "string";

          case JsonObjectType.Number:
            switch (format)
            {
              case "float":
                return "single";
              case "double":
                return "double";
              case null:
                return "decimal";

              // A number with format "decimal" is not listed, so it lands here. It logs
              // itgensgr194 and still returns decimal.
              default:
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Unsupported format '{format}' of a number on {table}.{column}.",
                  "itgensgr194",
                  loggingLevel: LoggingLevel.Warning,
                  tableName: table);

                return "decimal";
            }

          case JsonObjectType.Object:
            return "string"; // Object indicates not referenced as a separate type

          // Every string format ends in one of four names. The listed formats only spell out
          // expected values, since the default also returns string.
          case JsonObjectType.String:
            switch (format)
            {
              case "byte":
              case "binary":
                return "byte[]";

              case "date":
              case "date-time":
              case "yyyy-MM-dd":
                return "datetime";

              case "uuid":
                return "guid";

              case "JSON":
              case "metadata":
                return "string";

              case "enum":
              case "password":
              case "email":
              case "url":
              case "string":
              case null:
                return "string";

              // Unlisted string formats, for example "hostname", return string with no warning,
              // unlike the other types, which log one.
              default:
                return "string";
            }

          // The code itgensgr196 here differs from itgensgr073 in the protocol mapping, so the
          // message shows which mapper failed.
          default:
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensgr196",
              $"Unsupported Swagger data type '{type}' on {table}.{column} (format '{format}').");
        }
      }
      catch (Exception e)
      {
        // Uses the same Data keys as the protocol mapping, so only the error code in the message
        // tells the two mappers apart.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-type", type);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-format", format);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-context", context);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-table", table);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-swagger-map-swagger-type-column", column);

        throw;
      }
    }

    /// <summary>
    /// Fetches the data for one partition.
    /// </summary>
    /// <param name="owner">Database connection.</param>
    /// <param name="executionOptions">For which statement.</param>
    /// <param name="serviceUrl">Service URL.</param>
    /// <param name="basePath">Base path of service URL.</param>
    /// <param name="partitionCode">For which partition.</param>
    /// <param name="allFieldTypes">Encountered field paths and their types.</param>
    /// <param name="fields">Selected fields.</param>
    /// <param name="sqlExecutionStep">SQL execution step, to indicate whether PASSTHRU has been used.</param>
    /// <param name="selectFields">Fields for the pushdown.</param>
    /// <returns>Data from the provider.</returns>
    protected override IEnumerable<NamedArray> FetchDataOnePartition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serviceUrl,
      string partitionCode,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      SqlExecutionStep sqlExecutionStep,
      string callSafeNameOverrule,
      HashSet<string> selectFields)
    {
      // Stays null unless the primary-key hint below applies. selectFieldsToWalk is what the
      // client actually receives, and it starts as the caller's set.
      HashSet<string> selectFieldsAdjusted = null;
      var selectFieldsToWalk = selectFields;

      // The field-reduction block runs only when GetGiveHintsToReduceFieldCount returns true.
      // Otherwise the caller's select fields go to the client unchanged.
      if (GetGiveHintsToReduceFieldCount(owner, executionOptions, objectDefinition))
      {
        // Determine fields used by WHERE clause.
        var selectWhereFields =
          ODataProviderExpressionHelper.GetFieldNamesRequestedFromQuery(queryObject);
        // Disposed when this block ends. WillFilterByPrimaryKey consumes it and reports, through
        // out parameters, the key-related filter path and the type to compare against.
        using var ienuWhereFields = selectWhereFields.GetEnumerator();

        // Extract fixed filters to reduce field count.
        var willFilterByPrimaryKey = WillFilterByPrimaryKey(
          owner,
          executionOptions,
          objectDefinition,
          ienuWhereFields,
          out var primaryKeyRelatedFilter,
          out var primaryKeyEquals);

        var parameter = (object)null;

        // Only when the WHERE clause is not reported as filtering by primary key, this tries to
        // guess a key value from the filter expression and the parameters.
        if (willFilterByPrimaryKey != TriState.Yes)
        {
          // Check if there are indications for a value of the primary key.
          var possibleParameterForPrimaryKey = ODataProviderExpressionHelper.GuessFilterOnIdentifier(
            owner,
            executionOptions,
            parameters,
            queryObject.FilterClause?.Expression,
            false,
            o => o == null || ((string)o).EqualsIgnoreCase(objectDefinition.PrimaryKeyColumn.Name)
                                      && (primaryKeyRelatedFilter == null
                                          || o.GetType().Equals(primaryKeyEquals)
                    ));

          // The value taken from the guessed expression must have a type equal to
          // primaryKeyEquals.
          if (possibleParameterForPrimaryKey != null)
          {
            parameter = SystemUtils.GetAnyParameterValueFromEqualExpression(
            owner,
            executionOptions,
            o => o.GetType().Equals(primaryKeyEquals),
            possibleParameterForPrimaryKey
            );
          }
        }

        // A guess counts only when the value is non-null and, if it is a string, non-empty.
        // Example: "" gives false, 42 gives true and "abc" gives true.
        var guessedPkFilter = parameter != null
                              && (parameter is string sVal
                                  && !string.IsNullOrEmpty(sVal)
                                  || !(parameter is string));

        var restrictedFieldPath = guessedPkFilter
                                  ? objectDefinition.PrimaryKeyColumn.CalculatedJsonPath
                                  : null;

        owner.LogLine(
          owner,
          executionOptions,
          $@"11 Aug 2022 Calculated {string.Join(", ", selectWhereFields)} with primary key set: {guessedPkFilter}, involves primary key: {willFilterByPrimaryKey}, restricted field path: {restrictedFieldPath}.",
          "itgensgr229");

        // True when there is no filter or the filter is the literal true. Only then may the key
        // field be dropped from the selection below.
        var staticFilterExists = 
          queryObject.FilterClause != null
          && queryObject.FilterClause.Expression is LogicalValueExpression lve1
          && lve1.Value == true
          || queryObject.FilterClause == null;

        if (guessedPkFilter
            || willFilterByPrimaryKey == TriState.Yes)
        {
          // Copies the caller's set, so the removals below leave the caller's HashSet unchanged.
          selectFieldsAdjusted = new(selectFields);

          // Yes uses the path reported by WillFilterByPrimaryKey, and No uses the key column's
          // calculated JSON path. Any other state clears the path, so nothing is removed.
          if (willFilterByPrimaryKey == TriState.Yes)
          {
            restrictedFieldPath = primaryKeyRelatedFilter;
          } else if (willFilterByPrimaryKey == TriState.No)
          {
            restrictedFieldPath = objectDefinition.PrimaryKeyColumn.CalculatedJsonPath;
          }
          else
          {
            restrictedFieldPath = null;
          }

          if (restrictedFieldPath != null)
          {
            // 11 Aug 2022: Expressly not use CalculatedJsonPath since is sometimes 'id' and rightfully
            //              removed from fields selection.
            var selectFieldsToWalkToAdd = restrictedFieldPath;

            owner.LogLine(
              owner,
              executionOptions,
              $@"11 Aug 2022 Removed key field '{selectFieldsToWalkToAdd}' from select fields based on '{parameter}'.",
              "itgensgr228");

            var removeAnsiQuote = restrictedFieldPath.RemoveAnsiQuote();
            // Removal needs the static filter and needs stripping ANSI quotes to change the path.
            // A path without quotes compares equal, so the field is kept and the skip is logged.
            if (staticFilterExists && !removeAnsiQuote.EqualsIgnoreCase(selectFieldsToWalkToAdd))
            {
              // Both the unquoted and the original spelling are removed, since the set may hold
              // either.
              selectFieldsAdjusted.Remove(removeAnsiQuote);

              owner.LogLine(
                owner,
                executionOptions,
                $@"11 Aug 2022 Removed key field based on '{restrictedFieldPath}'.",
                "itgensgr230");

              selectFieldsAdjusted.Remove(selectFieldsToWalkToAdd);
            }
            else
            {
              owner.LogLine(
                owner,
                executionOptions,
                @"11 Aug 2022 Skipping key field removal since requested by WHERE filter.",
                "itgensgr231");
            }
          }

          // From here the client receives the reduced copy, not the caller's set.
          selectFieldsToWalk = selectFieldsAdjusted;
        }
      }

      // No need to rewrite yet, call one of our services.
      using var ienu = Client.HandleRequestStringODPartition(
        owner,
        executionOptions,
        serviceUrl,
        basePath,
        fields,
        allFieldTypes,
        parameters,
        queryObject,
        sqlExecutionStep,
        callSafeNameOverrule,
        selectFieldsToWalk).GetEnumerator();

      // Receives the embedded objects from the first item of the client's sequence. An empty
      // sequence or a null collection leaves it empty.
      var l = new List<NamedArray>();

      var hasMoreData = ienu.MoveNext();
      if (hasMoreData)
      {
        var totalCollection = ienu.Current.Item1;
        if (totalCollection != null)
        {
          ODataProviderEmbeddedObjectHelper.EmbedObject(l, totalCollection);
        }
      }

      // Used for avoidance of recoding or to verify queryOptions rewriting.
      var fieldsWithRecodes = fields.Where(
            c => c.HasRecoded
                 || !c.HasRecoded
                 && c.Type.EqualsIgnoreCaseAnsiQuoted("duration[iso8601,emitzero]")
                 || c.Type.EqualsIgnoreCase("decimal")
                 || c.Type.ContainsIgnoreCase("enum"))
          .Select(c => (name: c.Name, c.HasRecoded, c.IsArrayProjection, c.IsFixedProjection))
          .ToArray();

      // fieldsWithRecodes keeps columns that are recoded, typed as the ISO 8601 duration with
      // emitzero, decimal, or any type containing enum. Each is reduced to its name and projection
      // flags for the row conversion. The converted rows are cut down to their value arrays and
      // passed to the distinct step keyed on the primary key column name.
      return ODataProviderKeyDistinctHelper.Distinct(
        owner,
        executionOptions,
        objectDefinition.PrimaryKeyColumn.Name,
        FetchHandleArray2TupleEnumerable(
          owner,
          executionOptions,
          l,
          fields,
                         allFieldTypes,
                         serviceUrl,
                         partitionCode,
                         fieldsWithRecodes,
                         objectDefinition,
                         sqlExecutionStep)
          .Select(na => na.Values)
        );
    }

    /// <summary>
    /// Decides whether FetchDataOnePartition tries to shrink the requested fields. By default it
    /// returns the license manager's check for a development workstation with a debugger attached.
    /// Subclasses can override it per object definition.
    /// </summary>
    protected virtual bool GetGiveHintsToReduceFieldCount(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ObjectDefinition objectDefinition)
    {
      return DraritixLicenseManager.RunsOnDraritixDevelopmentWorkstationWithDebugger(owner, executionOptions);
    }

    /// <summary>
    /// For each top-level matched path, counts the matched paths beneath it, itself included. Every
    /// dotted prefix of a column's SourcePath is registered too, and a key is marked matched if any
    /// column touching it matched. Example: matched paths a.b, a.c and d give keys a, a.b, a.c and
    /// d, so the result is {a: 3, d: 1}.
    /// </summary>
    private Dictionary<string, int> DetermineNormalizedFieldCount(
      GlobalState owner,
      ExecutionOptions executionOptions,
      List<(DatabaseColumn column, bool match)> fieldsWithMatch)
    {
      var result = new Dictionary<string, int>();

      var javaScriptPropertyNames = new Dictionary<string, bool>(fieldsWithMatch.Count);

      foreach (var tuple in fieldsWithMatch)
      {
        var column = tuple.column;
        var match = tuple.match;
        var path = column.SourcePath;

        // Columns without a source path take no part in the count.
        if (string.IsNullOrEmpty(path))
        {
          continue;
        }

        // A flag only goes from false to true. One matching column is enough, and later
        // non-matching columns with the same path do not reset it.
        if (!javaScriptPropertyNames.TryGetValue(path, out var matched))
        {
          javaScriptPropertyNames.Add(path, match);
        }
        else if (!matched & match)
        {
          javaScriptPropertyNames[path] = match;
        }

        // Registers each prefix ending before a dot. Example: a.b.c adds a and a.b. A path
        // starting with a dot gives index 0 and registers no prefixes.
        var commaIndex = path.IndexOf('.');
        while (commaIndex > 0)
        {
          var subPath = path.Substring(0, commaIndex);
          if (!javaScriptPropertyNames.TryGetValue(subPath, out var subPathMatched))
          {
            javaScriptPropertyNames.Add(subPath, match);
          }
          else if (!subPathMatched && match)
          {
            javaScriptPropertyNames[subPath] = match;
          }

          commaIndex = path.IndexOf('.', commaIndex + 1);
        }
      }

      // Unmatched keys are dropped before sorting. Sorting puts a parent directly before its
      // children, for example a, a.b, a.b.c.
      var sortedKeys = javaScriptPropertyNames
        .Where(kvp => kvp.Value)
        .Select(kvp => kvp.Key)
        .OrderBy(k => k)
        .ToArray();

      // Sentinel so the first key never looks like a child. Any later key starting with the
      // current group key plus a dot is counted under that group, at any depth.
      var lastKey = "###IMPOSSIBLE###";
      foreach (var sortedKey in sortedKeys)
      {
        // OData may return values for specified propertyNames plus ones which are required to link them to each another.
        // If the names are distinct, add them to the result set, otherwise count them once.
        if (!sortedKey.StartsWith(lastKey + "."))
        {
          result.Add(sortedKey, 1);
          lastKey = sortedKey;
        }
        else
        {
          if (lastKey != "###IMPOSSIBLE###")
          {
            result[lastKey]++;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Same counting as the DatabaseColumn overload, applied to JSON column definitions through
    /// their SourcePath.
    /// </summary>
    private Dictionary<string, int> DetermineNormalizedFieldCount(
      GlobalState owner,
      ExecutionOptions executionOptions,
      List<(JsonDatabaseColumnDefinition column, bool match)> fieldsWithMatch)
    {
      var result = new Dictionary<string, int>();

      var javaScriptPropertyNames = new Dictionary<string, bool>(fieldsWithMatch.Count);

      foreach (var tuple in fieldsWithMatch)
      {
        var column = tuple.column;
        var match = tuple.match;
        var path = column.SourcePath;

        if (string.IsNullOrEmpty(path))
        {
          continue;
        }

        if (!javaScriptPropertyNames.TryGetValue(path, out var matched))
        {
          javaScriptPropertyNames.Add(path, match);
        }
        else if (!matched & match)
        {
          javaScriptPropertyNames[path] = match;
        }

        var commaIndex = path.IndexOf('.');
        while (commaIndex > 0)
        {
          var subPath = path.Substring(0, commaIndex);
          if (!javaScriptPropertyNames.TryGetValue(subPath, out var subPathMatched))
          {
            javaScriptPropertyNames.Add(subPath, match);
          }
          else if (!subPathMatched && match)
          {
            javaScriptPropertyNames[subPath] = match;
          }

          commaIndex = path.IndexOf('.', commaIndex + 1);
        }
      }

      var sortedKeys = javaScriptPropertyNames
        .Where(kvp => kvp.Value)
        .Select(kvp => kvp.Key)
        .OrderBy(k => k)
        .ToArray();

      var lastKey = "###IMPOSSIBLE###";
      foreach (var sortedKey in sortedKeys)
      {
        // OData may return values for specified propertyNames plus ones which are required to link them to each another.
        // If the names are distinct, add them to the result set, otherwise count them once.
        if (!sortedKey.StartsWith(lastKey + "."))
        {
          result.Add(sortedKey, 1);
          lastKey = sortedKey;
        }
        else
        {
          if (lastKey != "###IMPOSSIBLE###")
          {
            result[lastKey]++;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Lazily walks a JSON token and yields a dotted path with its token type for each leaf. Arrays
    /// add [] and are sampled only by their first element, so later elements with other shapes are
    /// not seen. Example: {"a":{"b":1},"c":[{"d":"x"}]} yields (a.b, Integer) and (c[].d, String).
    /// An empty array yields nothing.
    /// </summary>
    private IEnumerable<(string path, JTokenType type)> DetermineFlatPaths(
      GlobalState owner,
      ExecutionOptions executionOptions,
      JToken jToken,
      string previousPath)
    {
      switch (jToken.Type)
      {
        case JTokenType.Object:
          {
            var jObject = (JObject)jToken;

            var propertyNames = jObject.Properties().ToArray();
            foreach (var jProperty in propertyNames)
            {
              // Possibly any type, even multiple in the same batch.
              var jPropertySub = jObject[jProperty.Name];
              // A null previousPath means the root, so top-level properties get their bare name
              // without a leading dot.
              var recursive = DetermineFlatPaths(
                owner,
                executionOptions,
                jPropertySub,
                previousPath == null
                  ? jProperty.Name
                  : $@"{previousPath}.{jProperty.Name}");
              foreach (var deeper in recursive)
              {
                yield return deeper;
              }
            }

            break;
          }

        case JTokenType.Array:
          {
            var jArray = (JArray)jToken;

            // A null previousPath gives just [] here, so paths under a root array start with [].
            var previousPathWithBrackets = $@"{previousPath}[]";

            if (jArray.First == null)
            {
              break;
            }

              var recursive = DetermineFlatPaths(
                owner,
                executionOptions,
                jArray.First,
                previousPathWithBrackets);
              foreach (var deeper in recursive)
              {
                yield return deeper;
              }

              break;
          }

        default:
          {
            // Any non-container token, JSON null included, yields the current path. For a scalar
            // root the path is null.
            yield return (previousPath, jToken.Type);
            break;
          }
      }
    }

    /// <summary>
    /// Picks one MIME type the operation produces, preferring any that starts with application/json
    /// (ignoring case). OrderBy is stable, so among equal ranks the listed order decides. Example:
    /// [text/xml, application/json; charset=utf-8] gives the second. Returns null when nothing is
    /// listed.
    /// </summary>
    protected virtual string GetPreferredMimeType(
      GlobalState owner,
      ExecutionOptions executionOptions,
      OpenApiOperationDescription operation)
    {
      var mimeTypes = GetProducedMimeTypes(operation);

      if (mimeTypes != null && mimeTypes.Any())
      {
        return mimeTypes
          .OrderBy(mimeType => mimeType.StartsWith("application/json", StringComparison.OrdinalIgnoreCase) ? 0 : 1)
          .First();
      }

      return null;
    }

    /// <summary>
    /// Uses the operation's Produces list when it is non-null. Otherwise it gathers the content
    /// keys of every response that has content, which can repeat a type across responses. A
    /// non-null but empty Produces list is returned as is, with no fallback to the responses.
    /// </summary>
    private List<string> GetProducedMimeTypes(
      OpenApiOperationDescription operation)
    {
      List<string> mimeTypes;

      if (operation.Operation.Produces != null)
      {
        mimeTypes = operation.Operation.Produces;
      }
      else
      {
        mimeTypes = operation.Operation.ActualResponses
          .Where(response => response.Value.Content != null)
          .SelectMany(response => response.Value.Content.Keys)
          .ToList();
      }

      return mimeTypes;
    }

    /// <summary>
    /// Writes the input by calling InsertReturnAffectedCount once per entry of inputResultSet.Data.
    /// For each used column position it builds a parameter carrying that column's length,
    /// nullability and provider-specific type codes.
    /// </summary>
    public override
      (ActionResultStatus status,
        InsertResponse response
      )
      InsertBulk(
           GlobalState owner,
           ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
           EntityFieldCollection fields,
           ResultSet inputResultSet,
           long? maxBatchSizeRows,
           string partitionCode
           )
    {
      if (IsOpened)
      {
        // License check.
        if (!SoftLicenseValidation.AllowDraritixSqlInsert)
        {
          // Checked before the rows are counted, so even empty input fails without the insert
          // license flag.
          throw new DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic542",
            owner.Translate(executionOptions, "fenladex_sql_lic542_user_message"),
            owner.Translate(executionOptions, "fenladex_sql_lic542_hint"),
            tableName: fields.FullQualifiedName,
            partitionCode: partitionCode);
        }

        // Zero entries return Success with an empty response and leave the counters untouched.
        var numberOfRows = inputResultSet.Data.Count;

        var result = new InsertResponse();
        var resultState = ActionResultStatus.Success;

        if (numberOfRows != 0)
        {
          var timeStart = DateTime.UtcNow;

          foreach (var chunk in inputResultSet.Data)
          {
            var chunkResult = InsertReturnAffectedCount(
              owner,
              executionOptions,
              sqlExecutionStep,
              fields,
              new(
                owner,
                executionOptions,
                chunk.GetUsedPositions()
                  .Select(
                    colidx => new Parameter(
                      fields[colidx].ColumnName,
                      new(fields[colidx].MaxLength,
                          fields[colidx].PhysicalType,
                          fields[colidx].IsNullable,
                          fields[colidx].ODbcType,
                          fields[colidx].DbType,
                          fields[colidx].OleDbType,
                          fields[colidx].NpgsqlDbType,
                          fields[colidx].OracleDbType,
                          fields[colidx].SqlDbType,
                          fields[colidx].ProviderDbType),
                      chunk.GetData(colidx)))),
              partitionCode,
              null,
              false
              );

            // RowsInserted is summed, while NativeAnswer and PrimaryKey are overwritten, so the
            // last entry with a response wins.
            if (chunkResult.Item2 is not null)
            {
              result.RowsInserted += chunkResult.Item2.RowsInserted;
              result.NativeAnswer = chunkResult.Item2.NativeAnswer;
              result.PrimaryKey = chunkResult.Item2.PrimaryKey;
            }

            // The status starts as Success and is replaced by any non-success status that differs
            // from the current one, so the last differing failure is reported. A later success
            // never restores Success.
            if (chunkResult.Item1 != resultState
                && !chunkResult.status.IsSuccessState())
            {
              resultState = chunkResult.Item1;
            }
          }

          // The elapsed UTC time covers all entries. The counters add rows and milliseconds, keep
          // the longest single call, and count this call once as an insert and once as a page.
          var duration = DateTime.UtcNow - timeStart;
          var durationMs = (long)duration.TotalMilliseconds;

          BulkInsertRowCount += result.RowsInserted;
          BulkInsertDurationTotalMs += durationMs;

          if (durationMs > BulkInsertDurationMaxMs)
            BulkInsertDurationMaxMs = durationMs;

          BulkInsertCount++;
          BulkInsertPageCount++;
        }

        return (resultState, result);
      }
      else
      {
        // A closed provider writes nothing. It logs at Failure level with the partition code and
        // returns Error with InsertResponse.ACTION_FAILED.
        owner.LogLine(
          owner,
          executionOptions,
          "Get partitions uncached not possible since provider not open.",
          "itgensgr146",
          null,
          null,
          null,
          null,
          LoggingLevel.Failure,
          null,
          null,
          null,
          partitionCode);

        return (ActionResultStatus.Error, InsertResponse.ACTION_FAILED);
      }
    }
  }
}
