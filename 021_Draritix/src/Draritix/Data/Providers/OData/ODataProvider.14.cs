/*
 * Turns a flat list of named parameters into the nested JSON body an OData insert or update sends,
 * and supports error reporting for these requests. ParametersToPostJson builds a name-to-.NET-type
 * map from the field definitions. It then has ParametersToTree match each parameter to a column,
 * convert or reshape its value, and place it in a tree along the column's dotted path, where
 * segments such as "b[0]" become arrays; the tree is then serialized with Json.NET.
 * SparseArrayToTree builds the same kind of tree from one sparse row, without array segments.
 * GetHintsForColumn supplies name suggestions for unknown-column errors,
 * AddProviderPropertiesToException adds connection details to exceptions, and GetFieldsForObject
 * returns column definitions through a cache keyed by the object's name.
 */
using System.Reflection;
using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Newtonsoft.Json;

#pragma warning disable CS8603
#pragma warning disable CS8621
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8625

namespace Draritix.Data.Providers.OData;

/// <summary>
///     Provider using ODATA as the basis.
///
///     https://www.odata.org/documentation/odata-version-3-0/json-verbose-format/
/// </summary>
public abstract partial class ODataProvider
  : HttpBasedProvider
{
  #region methods

  /// <summary>
  ///     Convert parameters to an ODATA JSON type structure.
  /// </summary>
  /// <param name="owner">           .NET global variables. </param>
  /// <param name="executionOptions"> The extra execution options. </param>
  /// <returns>
  ///     String with ODATA JSON.
  /// </returns>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  protected virtual
  string ParametersToPostJson(
    GlobalState                   owner,
    ExecutionOptions              executionOptions,
    SqlExecutionStep              sqlExecutionStep,
    ObjectDefinition              objectDefinition,
    string                        fullQualifiedName,
    EntityFieldCollection         entityFields,
    ParameterList                 parameterList,
    JsonDatabaseColumnDefinitionCollection allFields)
  {
    // The dictionary uses the same column-name comparer as the column lookup in ParametersToTree,
    // so any name that finds a column also finds its type. Capacity is preset to the field count.
    // Every time zone entered here is null, so leaf conversions built through this method get no
    // time zone.
    var allFieldTypes = new Dictionary<string, (Type type, string timeZoneId)>(
      allFields.Count,
      SqlUtility.ColumnNameComparer);

    foreach (var field in allFields.Fields)
    {
      // A field without a .NET type name falls back to "string", so each field gets a type entry
      // before the tree is built.
      var dataType =
         field.DotnetDataType ??
         "string";

      allFieldTypes.AddSafe(
        owner,
        executionOptions,
        field.Name,
        (TypeUtility.GetType(
           owner,
           executionOptions,
           dataType),
        null));
    }

    var parameterListTree = ParametersToTree(
        owner,
        executionOptions,
        sqlExecutionStep,
        fullQualifiedName,
        parameterList,
        allFields,
        allFieldTypes);

    // The finished tree is serialized by Json.NET through the custom TreeToJsonConverter, which
    // controls how tree nodes and their values are written.
    return JsonConvert.SerializeObject(parameterListTree, new TreeToJsonConverter());
  }

  /// <summary>
  ///     Convert parameters to a tree structure.
  /// </summary>
  /// <param name="owner">           .NET global variables. </param>
  /// <param name="executionOptions"> The extra execution options. </param>
  /// <returns>
  ///     The tree structure.
  /// </returns>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  protected
  Tree<string, object> ParametersToTree(
    GlobalState                          owner,
    ExecutionOptions                     executionOptions,
    SqlExecutionStep                     sqlExecutionStep,
    string                               fullQualifiedName,
    ParameterList                        parameterList,
    JsonDatabaseColumnDefinitionCollection            allFields,
    Dictionary<string, (Type type, string timeZoneId)> allFieldTypes)
  {
    // Root of the request body. Each parameter adds one value somewhere beneath it, creating
    // intermediate nodes along its path as needed.
    var parameterListTree = new Tree<string, object>();

    foreach (var parameter in parameterList)
    {
      try
      {
        // SingleOrDefault gives null when no field matches and throws InvalidOperationException
        // when the comparer matches more than one field. The catch below tags either failure with
        // the parameter name. A null result is only an error for non-list parameters.
        var databaseColumn = allFields.Fields.Where(dc => SqlUtility.ColumnNameComparer.Equals(dc.Name, parameter.Name)).SingleOrDefault();

        string targetPropertyName;
        object propertyValue;

        // A list parameter first needs valid metadata for its list type. Each nested parameter
        // list in its value then becomes its own subtree.
        if (parameter is ListParameter listParameter)
        {
          var listObjectName = listParameter.ListType;

          var dataContainerMetadataForList = GetObjectMetadata(owner, executionOptions, sqlExecutionStep, listObjectName, true);

          var dataContainerColumnsMetaData = dataContainerMetadataForList.Item2;

          // A null column map and a non-success status are both treated as failure, so later code
          // can read the map without a null check.
          if (dataContainerColumnsMetaData == null ||
              !dataContainerMetadataForList.Item1.IsSuccessState())
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenodr009", $"Requesting the metadata for object '{listObjectName}' resulted in an invalid status.");
          }

          // Only the first entry of the metadata map is used. An empty map yields a default pair
          // whose Value is null, which leads to the error below.
          var objectDefinitionForList = dataContainerColumnsMetaData.FirstOrDefault().Value;

          if (objectDefinitionForList == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenodr010", $"Can't find object '{listObjectName}'.");
          }

          // The list is written under the parameter's own name. Update and source paths are not
          // applied because no column definition is consulted here.
          targetPropertyName = parameter.Name;

          var lpValue = parameter.Value;

          // The `as` cast gives null for a null value or any other value type, and such lists are
          // written as a null property.
          var parameterListInList = lpValue as ParameterList[];

          if (parameterListInList != null)
          {
            // Each nested parameter list is converted recursively with the same field definitions
            // and type map, giving a sequence of subtrees. Select is deferred, so this nested
            // conversion runs when the sequence is enumerated, not at this point.
            propertyValue = parameterListInList.Select(plItem => ParametersToTree(
              owner,
              executionOptions,
              sqlExecutionStep,
              fullQualifiedName,
              plItem,
              allFields,
              allFieldTypes));
          }
          else
          {
            propertyValue = null;
          }
        }
        else
        {
          // An unknown column fails with a validation error. Name suggestions are appended when
          // GetHintsForColumn finds any; with no suggestions the tip sentence is omitted entirely.
          if (databaseColumn is null)
          {
            var hintsForValueColumn = GetHintsForColumn(owner, executionOptions, allFields, parameter.Name);

            throw new ValidationException(
              owner,
              executionOptions,
              "itgenoda293",
              StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
                parameter.Name,
                fullQualifiedName,
                string.IsNullOrEmpty(hintsForValueColumn)
                  ? String.Empty
                  : " " + StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), hintsForValueColumn)));
          }

          targetPropertyName = databaseColumn.Name;

          // A data format takes priority over type-based conversion: the value is reshaped
          // according to the format, and the type map is not consulted.
          if (databaseColumn.DataFormat != null)
          {
            switch (databaseColumn.DataFormat)
            {
              case DataFormat.StringArray:
              {
                // The value is turned into a string first so that comma-separated input splits
                // into elements; "a,b" becomes ["a","b"]. Null or empty input gives null, not an
                // empty array.
                var csString = parameter.Value == null ? null : DataUtility.ConvertToString(owner, executionOptions, parameter.Value);

                if (!String.IsNullOrEmpty(csString))
                {
                  propertyValue = csString.Split(',');
                }
                else
                {
                  propertyValue = null;
                }
                
                break;
              }

              case DataFormat.NumberModificationArray:
              case DataFormat.NumberNullableModificationArray:
              {
                var csString = parameter.Value == null ? null : DataUtility.ConvertToString(owner, executionOptions, parameter.Value);

                if (!String.IsNullOrEmpty(csString))
                {
                  // Each element is parsed with AsLong. For example, "3,1,2" becomes [3,1,2] for
                  // the plain format, and the ordering below turns it into [1,2,3] for the
                  // nullable format.
                  var values = csString.Split(',').Select(strNumber => strNumber.AsLong(owner, executionOptions));

                  if (databaseColumn.DataFormat is DataFormat.NumberNullableModificationArray)
                  {
                    // Drop array sort order.
                    // https://docs.microsoft.com/en-us/previous-versions/cc305376(v=vs.140)?redirectedfrom=MSDN#BKMK_0016.
                    values = values.OrderBy(v => v);
                  }

                  // ToArray forces the deferred parsing and ordering to run here, inside the try,
                  // so the property holds a long[] rather than a query.
                  propertyValue = values.ToArray();
                }
                else
                {
                  propertyValue = null;
                }
                break;
              }

              case DataFormat.TwoDigitAmountOfCents:
              {
                // The amount is scaled by 100 into whole cents. Only decimal and int inputs are
                // accepted; null passes through as null.
                var value = parameter.Value;

                if (value == null)
                {
                  propertyValue = null;

                  break;
                }

                int valueInCents;

                if (value is decimal valueInDecimal)
                {
                  // The cast truncates toward zero: 12.345m becomes 1234.5 and then 1234, and
                  // -0.015m becomes -1. A scaled decimal that doesn't fit in an int makes the cast
                  // throw OverflowException.
                  valueInCents = (int)(valueInDecimal * 100);
                }
                else if (value is int valueInInt)
                {
                  // Int input counts whole units, so 7 becomes 700. Any other type, such as long
                  // or double, is rejected below with itgenoda464.
                  valueInCents = valueInInt * 100;
                }
                else
                {
                  throw new DraritixSystemException(owner, executionOptions, "itgenoda464", $"Unsupported data format '{databaseColumn.DataFormat}' on field '{databaseColumn.Name}' while inserting/updating '{fullQualifiedName}'.");
                }

                propertyValue = valueInCents;

                break;
              }

              // A format without a case here fails instead of sending an unconverted value.
              default:
                throw new DraritixSystemException(owner, executionOptions, "itgenoda430", $"Unsupported data format '{databaseColumn.DataFormat}' on field '{databaseColumn.Name}' while inserting/updating '{fullQualifiedName}'.");
            }
          }
          else
          {
            #region Convert to asked (.NET) data type.

            // Without a data format the value is converted to the column's .NET type from the map.
            // A column absent from the map passes its value through unchanged.
            if (
              allFieldTypes.TryGetValue(
                 databaseColumn.Name, out var fieldType))
            {
              propertyValue = DataUtility.ConvertTo(owner, executionOptions, fieldType.type, parameter.Value, fieldType.timeZoneId);
            }
            else
            {
              propertyValue = parameter.Value;
            }

            #endregion Convert to asked (.NET) data type.
          }

          // Path precedence is UpdatePath, then SourcePath, then Name. For example, a column
          // "City" with SourcePath "address.city" and no UpdatePath is written as
          // {"address":{"city":value}}.
          if (!string.IsNullOrEmpty(databaseColumn.UpdatePath))
          {
            targetPropertyName = databaseColumn.UpdatePath;
          }
          else if (!string.IsNullOrEmpty(databaseColumn.SourcePath))
          {
            targetPropertyName = databaseColumn.SourcePath;
          }
          else
          {
            targetPropertyName = databaseColumn.Name;
          }
        }

        // Every segment except the last names a node that is created if missing; the last segment
        // receives the value. A path without dots has one segment and writes directly into the
        // root.
        var parts                = targetPropertyName.Split('.');
        var currentParameterList = parameterListTree;

        // An array segment in the middle of a path addresses the element at its index, padding
        // with null and appending when needed. So "b[0].x" and then "b[0].y" share the element at
        // position 0.
        foreach (var part in parts.Take(parts.Length - 1))
        {
          // In a segment such as "name[n]", the text before '[' is the property name and the text
          // between the brackets is the index.
          var idx = part.IndexOf('[');

          if (idx >= 0)
          {
            var idxEnd = part.IndexOf(']');

            // A missing ']', or one before '[', is rejected. Text after ']' is not read, so
            // "b[1]x" is handled as b[1].
            if (idxEnd < 0 || idxEnd < idx)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda747", $"Invalid property array format '{part}'.");
            }

            var propertyName       = part.Substring(0, idx);
            var propertyArrayIndex = part.Substring(idx + 1, idxEnd - idx - 1);

            // The index text must parse as an int through ConvertToInt32; "b[x]" fails here.
            var propertyArrayIndexNullable = DataUtility.ConvertToInt32(owner, executionOptions, propertyArrayIndex);

            if (!propertyArrayIndexNullable.HasValue)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda748", $"Invalid array position '{propertyArrayIndex}'.");
            }

            List<Tree<string, object>> propertyParameterListForCurrentPropertyList;

            // The first use of a property creates its node with an empty list of nodes as its
            // Value. Later uses must find that same list type, so a name already used as a plain
            // object or as a leaf array can't become an intermediate array.
            if (!currentParameterList.TryGetValue(
                  owner,
                     executionOptions,
               propertyName,
               out var propertyParameterListForCurrentProperty))
            {
              propertyParameterListForCurrentProperty = new Tree<string, object>();
              currentParameterList.Add(owner, executionOptions, propertyName, propertyParameterListForCurrentProperty);

              propertyParameterListForCurrentPropertyList = new List<Tree<string, object>>();
              propertyParameterListForCurrentProperty.Value = propertyParameterListForCurrentPropertyList;
            }
            else
            {
              if (propertyParameterListForCurrentProperty.Value is not List<Tree<string, object>> existingList)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda749", $"Invalid array position '{propertyArrayIndex}' on property '{propertyName}'.");
              }

              propertyParameterListForCurrentPropertyList = existingList;
            }

            // Padding with nulls: if the list holds 1 element and the path is "b[3].x", nulls are
            // added at positions 1 and 2, leaving a count of 3.
            var missingMembers = propertyParameterListForCurrentPropertyList.Count;

            // ReSharper disable once LoopCanBeConvertedToQuery
            for (; missingMembers < propertyArrayIndexNullable; missingMembers++)
            {
              #pragma warning disable CS8601
              // ReSharper disable once AssignNullToNotNullAttribute
              // ReSharper disable once PossibleInvalidOperationException
              propertyParameterListForCurrentPropertyList.Add(null);
              #pragma warning restore CS8601
            }

            // After padding, the index either equals the count, meaning a new slot, or points at
            // an existing slot, which may be a padded null.
            var existingArrayPosition =
              propertyArrayIndexNullable >= 0 && propertyArrayIndexNullable < propertyParameterListForCurrentPropertyList.Count;

            Tree<string, object> propertyParameterListForCurrentPropertyOnArray =
              existingArrayPosition ? propertyParameterListForCurrentPropertyList[propertyArrayIndexNullable.Value] : null;

            // A null slot gets a fresh node, and an index equal to the count appends it. So
            // "b[3].x" followed by "b[3].y" writes both into the node at position 3.
            if (propertyParameterListForCurrentPropertyOnArray == null)
            {
              propertyParameterListForCurrentPropertyOnArray = new Tree<string, object>();

              if (existingArrayPosition)
              {
                propertyParameterListForCurrentPropertyList[propertyArrayIndexNullable.Value] = propertyParameterListForCurrentPropertyOnArray;
              }
              else
              {
                propertyParameterListForCurrentPropertyList.Add(propertyParameterListForCurrentPropertyOnArray);
              }
            }

            currentParameterList = propertyParameterListForCurrentPropertyOnArray;
          }
          else
          {
            // A plain segment reuses an existing node, so "a.x" and "a.y" end up under the same
            // "a" object.
            if (!currentParameterList.TryGetValue(owner, executionOptions, part, out var propertyParameterListForCurrentProperty))
            {
              propertyParameterListForCurrentProperty = new Tree<string, object>();
              currentParameterList.Add(owner, executionOptions, part, propertyParameterListForCurrentProperty);
            }

            currentParameterList = propertyParameterListForCurrentProperty;
          }
        }

        {
          // The last segment holds the value itself rather than a nested node, so its array
          // handling stores raw values.
          var lastPart = parts.Last();
          var idx      = lastPart.IndexOf('[');

          if (idx >= 0)
          {
            var idxEnd = lastPart.IndexOf(']');

            if (idxEnd < 0 || idxEnd < idx)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda750", $"Invalid property array format '{lastPart}'.");
            }

            var propertyName       = lastPart.Substring(0, idx);
            var propertyArrayIndex = lastPart.Substring(idx + 1, idxEnd - idx - 1);

            var propertyArrayIndexNullable = DataUtility.ConvertToInt32(owner, executionOptions, propertyArrayIndex);

            if (!propertyArrayIndexNullable.HasValue)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgenoda751", $"Invalid array position '{propertyArrayIndex}'.");
            }

            List<object> propertyParameterListForCurrentPropertyList;

            // A leaf array's node carries a List<object> of raw values. Using one property name
            // both as a leaf array and as an intermediate array fails the type check below.
            if (!currentParameterList.TryGetValue(owner, executionOptions, propertyName, out var propertyParameterListForCurrentProperty))
            {
              propertyParameterListForCurrentProperty = new Tree<string, object>();
              currentParameterList.Add(owner, executionOptions, propertyName, propertyParameterListForCurrentProperty);

              propertyParameterListForCurrentPropertyList = new List<object>();
              propertyParameterListForCurrentProperty.Value = propertyParameterListForCurrentPropertyList;
            }
            else
            {
              if (propertyParameterListForCurrentProperty.Value is not List<object> existingList)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenoda752", $"Invalid array position '{propertyArrayIndex}' on property '{propertyName}'.");
              }

              propertyParameterListForCurrentPropertyList = existingList;
            }

            // An existing slot is overwritten, so writing "tags[0]" twice keeps the later value.
            if (propertyArrayIndexNullable < propertyParameterListForCurrentPropertyList.Count)
            {
              propertyParameterListForCurrentPropertyList[propertyArrayIndexNullable.Value] = propertyValue;
            }
            else
            {
              // Past the end, the list is padded with nulls before appending. For example, an
              // empty list and "tags[2]" gives [null, null, value].
              var missingMembers = propertyParameterListForCurrentPropertyList.Count;

              // ReSharper disable once LoopCanBeConvertedToQuery
              for (; missingMembers < propertyArrayIndexNullable; missingMembers++)
              {
                propertyParameterListForCurrentPropertyList.Add(null);
              }

              propertyParameterListForCurrentPropertyList.Add(propertyValue);
            }
          }
          else
          {
            // A plain last segment adds the value under that key at the current level; what a
            // repeated key does is decided by Tree.Add.
            currentParameterList.Add(owner, executionOptions, lastPart, propertyValue);
          }
        }
      }
      catch (Exception ex)
      {
        // The failing parameter's name is stored in the exception data. `throw;` then rethrows the
        // same exception with its stack trace intact, so callers can tell which parameter caused
        // the failure.
        ex.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-odata-parameters-to-tree-field-name",
          parameter.Name);

        throw;
      }
    }

    return parameterListTree;
  }

  [Obfuscation(Feature = "renaming", Exclude = true)]
  private
    Tree<string, object> SparseArrayToTree(
      GlobalState                          owner,
      ExecutionOptions                     executionOptions,
      SqlExecutionStep                     sqlExecutionStep,
      // ReSharper disable once SuggestBaseTypeForParameter
      ObjectDefinition                     objectDefinition,
      DatabaseColumnDefinitionCollection         resultSetFields,
      ISparseArray                         row,
      JsonDatabaseColumnDefinitionCollection            allFields,
      Dictionary<string, Type>             allFieldTypes)
  {
    // Builds a body from one row, visiting only the positions actually set in the sparse row and
    // mapping each result-set column to its OData column definition.
    var result = new Tree<string, object>();

    foreach (var usedPos in row.GetUsedPositions())
    {
      // Used positions index the result-set column definitions, so the row and resultSetFields
      // must share column order.
      var resultSetDbColumnDef = resultSetFields[usedPos];

      #region Retrieve odata property name to use.

      var odataCol = 
        allFields.GetDatabaseColumnDefinitionByColumnNameSafe(
          owner,
          executionOptions,
          resultSetDbColumnDef.Name);

      var odataPropertyName =
        odataCol.Name;

      // Columns that are not user changeable are skipped, so they never appear in the body even
      // when the row holds a value for them.
      if (!odataCol.UserChangeable)
      {
        continue;
      }

      #endregion Retrieve odata property name to use.

      if (string.IsNullOrEmpty(odataPropertyName))
      {
        var hintsForValueColumn =
          GetHintsForColumn(
            owner,
            executionOptions,
            allFields,
            resultSetDbColumnDef.Name);

        throw new ValidationException(
          owner,
          executionOptions,
          "itgenoda294",
          StringifyFormat.FormatSafe(
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3"),
            resultSetDbColumnDef.Name,
            objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
            string.IsNullOrEmpty(hintsForValueColumn)
              ? String.Empty
              : " " + StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), hintsForValueColumn)));
      }

      var propertyValueObject =
        row[usedPos];

      #region Determine object value.

      object propertyValue;

      // Unlike ParametersToTree, no time zone is passed. A missing or null type entry leaves the
      // row value as it is.
      if (allFieldTypes.TryGetValue(odataPropertyName, out var publishedType) && publishedType != null)
      {
        propertyValue = DataUtility.ConvertTo(owner, executionOptions, publishedType, propertyValueObject);
      }
      else
      {
        propertyValue = propertyValueObject;
      }

      #endregion Determine object value.

      #region Determine tree path.

      string targetPropertyName;

      if (!string.IsNullOrEmpty(odataCol.UpdatePath))
      {
        targetPropertyName = odataCol.UpdatePath;
      }
      else if (!string.IsNullOrEmpty(odataCol.SourcePath))
      {
        targetPropertyName = odataCol.SourcePath;
      }
      else
      {
        targetPropertyName = odataCol.Name;
      }

      // Dots create nested objects here too, but brackets are not interpreted: "b[0].x" creates a
      // key literally named "b[0]".
      var parts = targetPropertyName.Split('.');

      var currentParameterList = result;

      foreach (var part in parts.Take(parts.Length - 1))
      {
        if (!currentParameterList.TryGetValue(owner, executionOptions, part, out var propertyParameterListForCurrentProperty))
        {
          propertyParameterListForCurrentProperty = new Tree<string, object>();
          currentParameterList.Add(owner, executionOptions, part, propertyParameterListForCurrentProperty);
        }

        currentParameterList = propertyParameterListForCurrentProperty;
      }

      // The value is added under the last segment at the level reached by walking the path.
      currentParameterList.Add(owner, executionOptions, parts.Last(), propertyValue);

      #endregion Determine tree path.
    }

    return result;
  }

  /// <summary>
  ///   Adds provider-specific properties to the exception.
  /// </summary>
  /// <param name="owner">           .NET global variables. </param>
  /// <param name="executionOptions"> The extra execution options. </param>
  /// <param name="sqlExecutionStep"> The SQL execution step for correct naming. </param>
  /// <param name="ex">              The exception. </param>
  protected override
  void AddProviderPropertiesToException(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    SqlExecutionStep           sqlExecutionStep,
    Exception                  ex)
  {
    // Base properties are added first, then the OData connection details.
    base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, ex);

    // The whole enrichment runs in a try, so a failure while collecting details, such as address
    // resolution, can't replace the exception being enriched. The failure is traced and recorded
    // in the data instead.
    try
    {
      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-odata-connection-apibaseurl",
        ApiBaseUrl);

      // The address resolved for the API base URL. A null result stores null because of the
      // null-conditional call.
      var ipAddress =
        HttpHelper.GetResolvedConnectionIPV6Address(
          owner,
          executionOptions,
          ApiBaseUrl);

      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-odata-connection-apibaseurl-ip",
        ipAddress?.GetDatabaseString(false));

      // Each timeout is recorded only when it differs from its default, so default settings add
      // nothing to the exception data.
      if (HttpGetTimeoutMs != DefaultHttpGetTimeoutMs)
      {
        ex.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-odata-http-get-timeout-ms",
          HttpGetTimeoutMs,
          false);
      }

      if (HttpGetTimeoutMaxOnRetryMs != DefaultHttpGetTimeoutMaxOnRetryMs)
      {
        ex.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-odata-http-get-timeout-max-ms",
          HttpGetTimeoutMaxOnRetryMs,
          false);
      }

      if (HttpPostTimeoutMs != DefaultHttpPostTimeoutMs)
      {
        ex.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-odata-http-post-timeout-ms",
          HttpPostTimeoutMs,
          false);
      }

      if (HttpPostTimeoutMaxOnRetryMs != DefaultHttpPostTimeoutMaxOnRetryMs)
      {
        ex.Data.AddOrKeepUntyped(
          owner, executionOptions,
          "draritix-odata-http-post-timeout-max-ms",
          HttpPostTimeoutMaxOnRetryMs,
          false);
      }
    }
    catch (Exception exceptionInComposingUserFriendlyException)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exceptionInComposingUserFriendlyException}", "itgenoda665");

      ex.Data.AddOrKeepUntyped(
        owner, executionOptions,
        "draritix-odata-add-properties-error",
        exceptionInComposingUserFriendlyException.ToString(),
        false);
    }
  }

  /// <summary>    Provides hints for names.   </summary>
  /// <param name="owner">           .NET global variables. </param>
  /// <param name="executionOptions"> The extra execution options. </param>
  /// <param name="fields">          The complete list of fields retrieved from the database. </param>
  /// <param name="fieldName">       The fieldName that wasn't found. </param>
  /// <param name="maxLengthHints">  (Optional) The maximum length of the hints in the result. </param>
  /// <returns>
  ///     String with maximum 10 suggested alternatives.
  /// </returns>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  protected
  string GetHintsForColumn(
    GlobalState          owner,
    ExecutionOptions     executionOptions,
    JsonDatabaseColumnDefinitionCollection fields,
    string               fieldName,
    int                  maxLengthHints = 128)
  {
    // With null fields the candidate array is null and is passed on as null.
    var allFieldNames = fields?.Fields.Select(f => f.Name).ToArray();

    #region Suggest the most applicable columns based on text similarity.

    // Ranking is delegated to GetSimilarAlternatives, with the result capped at maxLengthHints
    // characters. Callers treat an empty result as having no suggestions and omit the tip text.
    return fieldName.GetSimilarAlternatives(
      owner,
      executionOptions,
      allFieldNames,
      maxLengthHints,
      2 * 4,
      true,
      0,
      2 * 4,
      75, true, matchStartsWithFirst: true);

    #endregion Suggest the most applicable columns based on text similarity.
  }

  /// <summary>
  ///   Gets the fields for the provided object, using a cache.
  /// </summary>
  /// <param name="owner">             .NET global variables. </param>
  /// <param name="executionOptions">   The extra execution options. </param>
  /// <param name="sqlExecutionStep">   The SQL execution step to use to create this definition. </param>
  /// <param name="fullyQualifiedName"> The fully qualified name of the object to retrieve (case sensitive). </param>
  /// <returns>
  ///   Definition of the fields.
  /// </returns>
  [Obfuscation(Feature = "renaming", Exclude = true)]
  protected
  virtual JsonDatabaseColumnDefinitionCollection GetFieldsForObject(
    GlobalState           owner,
    ExecutionOptions      executionOptions,
    SqlExecutionStep      sqlExecutionStep,
    string                fullyQualifiedName)
  {
    // A null or empty name is rejected before any metadata lookup.
    if (string.IsNullOrEmpty(fullyQualifiedName))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda087", "Parameter fullyQualifiedName misses a value.");
    }

    // The metadata fetch and name lookup run on every call, even when gwi already has an entry for
    // the name. As a result, an unknown object is reported before gwi is consulted.
    var metadata       = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    var objectDefinition =
      metadata
      .GetObjectDefinitionByName(
        owner,
        executionOptions,
        sqlExecutionStep,
        fullyQualifiedName);

    if (objectDefinition is null)
    {
      ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);
    }

    // gwi is keyed by the fully qualified name, and the factory builds fields from the definition
    // found above. The `as` cast makes the factory return null when GetDataContainerFields returns
    // a different collection type.
    return gwi
      .GetOrAdd(
        fullyQualifiedName,
        (qfn) =>
        {
          var dataContainerFields = GetDataContainerFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            fullyQualifiedName,
            objectDefinition);

          return dataContainerFields as JsonDatabaseColumnDefinitionCollection;
        });
  }

  #endregion methods
}
