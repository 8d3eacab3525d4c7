/*
 * Turns the JSON schema of a Swagger endpoint into column definitions of an object definition by
 * walking its properties recursively. AddFields first follows objectBaseJsonPathParts one part per
 * level, then, where allowed, turns each property either into a deeper walk or into one column.
 * Each column gets a JSON path built by ConstructAncestorPathPart relative to the object base, and
 * a unique name from GetSafeFieldName. IsJsonPathToBeDescended cuts off branches using a per-table
 * rule lookup built once on first use. The caller's pathsAlreadyAdded set is shared by the whole
 * walk and stops one JSON location from becoming two columns.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using NJsonSchema;
using NJsonSchema.References;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Reflection.PortableExecutable;
using System.Text;
using System.Web;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// ADO.NET Data Provider for Swagger endpoints.
/// </summary>
public abstract partial class SwaggerProvider
: JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// JSON paths not to be descended as Dictionary per table name (lower case in key).
  /// </summary>
  protected Dictionary<string, List<IgnoreRuleForType>> JsonPathsNotToBeDescendedLookup
  {
    get
    {
      // Double-checked locking: the unlocked null test keeps the usual read lock-free, and the
      // second test inside the lock stops two threads from both building the lookup.
      if (duv == null)
      {
        lock (duu)
        {
          if (duv == null)
          {
            var lOwner =
              GlobalState.ForProperty(
                "JsonPathsNotToBeDescendedLookup");

            ExecutionOptions lExecutionOptions = null;

            var newLookup = new Dictionary<string, List<IgnoreRuleForType>>();

            // With no rules configured, an empty dictionary is cached, so every later path check
            // finds nothing and descends.
            if (JsonPathsNotToBeDescended != null)
            {
              // Rules sharing a table name are grouped into one list. Because the key is
              // lower-cased, rules for "Sales.Orders" and "sales.orders" both land under
              // "sales.orders".
              foreach (var lIgnoreRuleForType in JsonPathsNotToBeDescended)
              {
                // Rules without a table name are skipped. The name is used as key in lower
                // case, so it must equal the fullQualifiedName passed in later, "~" included.
                if (!String.IsNullOrEmpty(lIgnoreRuleForType.RequestedTableName))
                {
                  var lTableNameKey =
                    lIgnoreRuleForType
                      .RequestedTableName
                      .ToLowerInvariant();

                  // The list is created at the first rule for a key and registered before it is
                  // filled; later rules for that key reach the same list through TryGetValue.
                  if (!newLookup.TryGetValue(
                          lTableNameKey,
                          out var lIgnoreRuleForTypeForTable))
                  {
                    lIgnoreRuleForTypeForTable =
                      [];

                    newLookup
                      .AddSafe(
                        lOwner,
                        lExecutionOptions,
                        lTableNameKey,
                        lIgnoreRuleForTypeForTable);
                  }

                  lIgnoreRuleForTypeForTable.Add(lIgnoreRuleForType);
                }
              }
            }

            // The dictionary is assigned only after it is fully filled, so a reader passing the
            // unlocked null test never sees a half-built lookup.
            duv = newLookup;
          }
        }
      }

      return duv;
    }
  }

  /// <summary>
  /// Whether JSON path should be descended based upon <see cref="JsonPathsNotToBeDescended"/>.
  /// </summary>
  /// <param name="owner">   Container for execution.</param>
  /// <param name="executionOptions">      Execution options at start of execution.</param>
  /// <param name="fullQualifiedName">Table name lower case with dots as separator as full schema and fully qualified name.</param>
  /// <param name="fieldPath">Complete path within the JSON structure.</param>
  /// <returns>Whether the path should be descended.</returns>
  protected virtual bool IsJsonPathToBeDescended(
    GlobalState owner,
    ExecutionOptions executionOptions,
    String fullQualifiedName,
    String fieldPath)
  {
    try
    {
      // An empty path, the table root, is descended without consulting any rule.
      if (String.IsNullOrEmpty(fieldPath))
      {
        return true;
      }

      // The lookup is exact and its keys are lower case, so fullQualifiedName must already be
      // lower case to hit. When a table has its own entry, the "~" rules are not checked at all.
      if (JsonPathsNotToBeDescendedLookup.TryGetValue(
            fullQualifiedName,
            out var lTableRules))
      {
        // A single matching rule is enough to stop descent; PathHelper.Matches decides how
        // fieldPath compares with the rule's JsonPath.
        if (lTableRules
              .Any(
                lTableRule
                      => PathHelper.Matches(
                                     executionOptions,
                                     fieldPath,
                                     lTableRule.JsonPath)
                                                              ))
        {
          return false;
        }
      }
      else
      {
        // Tables without their own entry fall back to the rules stored under the table name "~".
        if (JsonPathsNotToBeDescendedLookup.TryGetValue(
              "~",
              out lTableRules))
        {
          if (lTableRules
                .Any(
                  lTableRule
                        => PathHelper.Matches(
                                       executionOptions,
                                       fieldPath,
                                       lTableRule.JsonPath)
                                                                ))
          {
            return false;
          }
        }
      }

      return true;
    }
    catch (Exception e)
    {
      // Table name and path are put into the exception data so they travel with the error; the
      // bare throw keeps the original exception and stack trace.
      e.Data
        .AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-swagger-json-descend-table-name",
          fullQualifiedName);

      e.Data
        .AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-swagger-json-descend-field-path",
          fieldPath);

      throw;
    }
  }

  private void AddFields(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    String fullQualifiedName,
    IEnumerable<JsonSchemaProperty> properties,
    String jsonPath,
    String jsonPrefix,
    String[] objectBaseJsonPathParts,
    String[] basePathParts,
    Int32 levelIndex,
    Int32 maxLevels,
    Boolean forceNullable,
    Boolean addNonSimpleChildren,
    String parentBaseJsonPath,
    String actualBaseJsonPath,
    String[] parentJsonPathParts,
    HashSet<String> pathsAlreadyAdded)
  {
    // Each recursive call passes levelIndex + 1, so maxLevels bounds the depth even for a schema
    // that refers back to itself.
    if (levelIndex >= maxLevels)
    {
      return;
    }

    // On the base-path walk jsonPath is passed on unchanged; on the walk into child objects it is
    // the relative path of that child.
    if (!IsJsonPathToBeDescended(owner, executionOptions, fullQualifiedName, jsonPath))
    {
      return;
    }

    JsonSchemaProperty lParentProperty;

    // First check whether this is the objectBaseJsonPathParts path or one of its ancestors.
    if (objectBaseJsonPathParts != null
        && objectBaseJsonPathParts.Length > 0
        && levelIndex < objectBaseJsonPathParts.Length)
    {
      var namePart =
        objectBaseJsonPathParts[levelIndex];

      // An index suffix is cut off for the name lookup only: "items[0]" looks up "items", while
      // the path keeps "items[0]".
      var nameIndexOf = namePart.IndexOf('[');
      var currentName = nameIndexOf < 0
        ? namePart
        : namePart.Substring(0, nameIndexOf);

      // Names are compared case-insensitively; with several matches the first one wins.
      lParentProperty =
        properties
          .FirstOrDefault(lProperty
            => String.Compare(
                 lProperty.Name,
                 currentName,
                 StringComparison.InvariantCultureIgnoreCase)
               == 0);

      if (lParentProperty != null)
      {
        var jsonPathBuilderCurrent =
          new StringBuilder(256);

        // Paths are dotted: actualBaseJsonPath "data" and namePart "items[0]" give
        // "data.items[0]"; an empty base gives just "items[0]".
        if (!String.IsNullOrEmpty(actualBaseJsonPath))
        {
          jsonPathBuilderCurrent.Append(actualBaseJsonPath);
          jsonPathBuilderCurrent.Append(".");
        }

        jsonPathBuilderCurrent.Append(namePart);

        var newActualJsonPath = jsonPathBuilderCurrent.ToString();

        String[] newParentJsonPathParts;

        if (parentJsonPathParts != null)
        {
          newParentJsonPathParts = parentJsonPathParts.Concat(namePart).ToArray();
        }
        else
        {
          newParentJsonPathParts =
            [
              namePart
            ];
        }

        // A Reference is walked in preference to an Item. Either walk runs in addition to the walk
        // over the property's own properties below, and pathsAlreadyAdded stops both from adding
        // the same column twice.
        if (lParentProperty.Reference != null)
        {
          // forceNullable stays true once set, and becomes true when the schema's IsNullableRaw is
          // true or unset; only an explicit false keeps it off.
          AddFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            fullQualifiedName,
            lParentProperty.Reference,
            jsonPath,
            jsonPrefix,
            objectBaseJsonPathParts,
            basePathParts,
            levelIndex + 1,
            maxLevels,
            forceNullable || lParentProperty.Reference.IsNullableRaw != false,
            addNonSimpleChildren,
            parentBaseJsonPath,
            newActualJsonPath,
            newParentJsonPathParts,
            pathsAlreadyAdded);
        }
        else
        {
          if (lParentProperty.Item != null)
          {
            AddFields(
              owner,
              executionOptions,
              sqlExecutionStep,
              objectDefinition,
              fullQualifiedName,
              lParentProperty.Item,
              jsonPath,
              jsonPrefix,
              objectBaseJsonPathParts,
              basePathParts,
              levelIndex + 1,
              maxLevels,
              forceNullable || lParentProperty.Item.IsNullableRaw != false,
              addNonSimpleChildren,
              parentBaseJsonPath,
              newActualJsonPath,
              newParentJsonPathParts,
              pathsAlreadyAdded);
          }
        }

        // When the property on the base path has no properties to walk, the path cannot be
        // followed: IgnoreUnknownPathType decides between a logged warning and an exception.
        var jsonSchemaProperties =
          lParentProperty
            .GetActualPropertiesSafe();

        if (jsonSchemaProperties != null)
        {
          AddFields(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            fullQualifiedName,
            jsonSchemaProperties.Values,
            jsonPath,
            jsonPrefix,
            objectBaseJsonPathParts,
            basePathParts,
            levelIndex + 1,
            maxLevels,
            forceNullable || lParentProperty.IsNullableRaw != false,
            addNonSimpleChildren,
            parentBaseJsonPath,
            newActualJsonPath,
            newParentJsonPathParts,
            pathsAlreadyAdded);
        }
        else
        {
          var warning =
            $"Unknown path '{jsonPath}' to retrieve fields from properties on '{fullQualifiedName}'.";

          if (IgnoreUnknownPathType)
          {
            DraritixTrace
              .WriteLine(
                owner,
                executionOptions,
                warning,
                "itgensgr097",
                null,
                level: LoggingLevel.Warning,
                table: fullQualifiedName);
          }
          else
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgensgr049",
              warning);
          }
        }
      }
      else
      {
        // No property on the base path matched at this level, so the sibling loop below excludes
        // nothing.
        lParentProperty = null;
      }

      // Unless were going to descend, stop.
      if (!addNonSimpleChildren)
      {
        return;
      }
    }
    else
    {
      // Beyond the base path there is no property to skip and no descent to do, so all properties
      // go to the loop below.
      lParentProperty = null;
    }

    Boolean addAllFields;

    // Columns are added here when no parent base is set, when the current path starts with it, or
    // when it is the array wildcard. Example: parentBaseJsonPath "data" with actualBaseJsonPath
    // "data.items" adds; with "meta" nothing is added at this level.
    if (String.IsNullOrEmpty(parentBaseJsonPath))
    {
      addAllFields = true;
    }
    else if (!String.IsNullOrEmpty(actualBaseJsonPath)
        && actualBaseJsonPath.StartsWith(parentBaseJsonPath))
    {
      addAllFields = true;
    }
    else if (parentBaseJsonPath == JSON_PATH_ARRAY || parentBaseJsonPath == "[*][*]")
    {
      addAllFields = true;
    }
    else
    {
      addAllFields = false;
    }

    if (addAllFields)
    {
      foreach (var lProperty in properties)
      {
        // The property on the base path was already walked above, so it is neither turned into a
        // column nor walked again here.
        if (lParentProperty != lProperty)
        {
          var lPropertyOrThis =
            lProperty;

          var lOriginalFieldName =
            lPropertyOrThis.Name;

          String lFieldName;

          // With prefix "address" and property "city" the name is "address_city"; child objects
          // pass this name on as their prefix, giving chains such as "customer_address_city".
          if (!String.IsNullOrEmpty(jsonPrefix))
          {
            lFieldName = String.Concat(jsonPrefix, "_", lOriginalFieldName);
          }
          else
          {
            lFieldName = lOriginalFieldName;
          }

          // The name is made unique against the object's existing columns before anything is added
          // under it.
          lFieldName = GetSafeFieldName(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            lFieldName);

          var jsonPathBuilderCurrent =
            new StringBuilder(256);

          if (!String.IsNullOrEmpty(actualBaseJsonPath))
          {
            jsonPathBuilderCurrent.Append(actualBaseJsonPath);
            jsonPathBuilderCurrent.Append(".");
          }

          jsonPathBuilderCurrent.Append(lPropertyOrThis.Name);

          var actualJsonPath = jsonPathBuilderCurrent.ToString();

          String[] newParentFullPathParts;

          // The full path from the root as an array is needed by ConstructAncestorPathPart to
          // express the location relative to the object base.
          if (parentJsonPathParts != null)
          {
            newParentFullPathParts = parentJsonPathParts.Concat(lOriginalFieldName).ToArray();
          }
          else
          {
            newParentFullPathParts =
            [
              lPropertyOrThis.Name
            ];
          }

          var (ancestorJsonPart, numberOfAncestors) =
            ConstructAncestorPathPart(
              owner,
              executionOptions,
              objectBaseJsonPathParts,
              newParentFullPathParts);

          var (jsonSchemaType, itemsType) = GetSwaggerTypeForProperty(
            owner,
            executionOptions,
            lPropertyOrThis);

          if (jsonSchemaType == JsonObjectType.Object)
          {
            IEnumerable<JsonSchemaProperty> lChildProperties;

            // The object's inline properties come first, then those of its resolved schema. An
            // object with neither becomes one string column whose value is produced by
            // GetObjectValueAsJson.
            if (lPropertyOrThis.Properties.Count > 0)
            {
              lChildProperties =
                lPropertyOrThis.Properties.Values;
            }
            else
            {
              if (lPropertyOrThis.ActualSchema.Properties.Count > 0)
              {
                lChildProperties =
                  lPropertyOrThis.ActualSchema.Properties.Values;
              }
              else
              {
                lChildProperties = null;
              }
            }

            if (lChildProperties != null)
            {
              AddFields(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                fullQualifiedName,
                lChildProperties,
                ancestorJsonPart,
                lFieldName,
                objectBaseJsonPathParts,
                basePathParts,
                levelIndex + 1,
                maxLevels,
                forceNullable || lPropertyOrThis.IsNullableRaw != false,
                addNonSimpleChildren,
                parentBaseJsonPath,
                actualJsonPath,
                newParentFullPathParts,
                pathsAlreadyAdded);
            }
            else
            {
              // pathsAlreadyAdded is keyed by the relative JSON path, so one JSON location reached
              // by two routes yields a single column.
              if (!pathsAlreadyAdded.Contains(ancestorJsonPart))
              {
                var add = forceNullable || !lPropertyOrThis.IsRequired;

                AddField(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  lFieldName,
                  "string",
                  add,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  GetObjectValueAsJson,
                  false,
                  null,
                  lPropertyOrThis.Description,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  false);

                pathsAlreadyAdded.Add(ancestorJsonPart);
              }
            }
          }
          else
          {
            if (jsonSchemaType == JsonObjectType.Array)
            {
              // An array yields a column only when its item schema exists, is not an object, and
              // maps to integer; arrays of objects, of strings or without items add nothing here.
              if (lPropertyOrThis.Item is
                  {
                    IsObject: false
                  })
              {
                var (simpleItemJsonType, itemsSwaggerType) = GetSwaggerTypeForProperty(
                  owner,
                  executionOptions,
                  lPropertyOrThis.Item);

                var add = forceNullable || !lPropertyOrThis.IsRequired;

                if (simpleItemJsonType == JsonObjectType.Integer && !pathsAlreadyAdded.Contains(ancestorJsonPart))
                {
                  // The integer array becomes one string column read through its relative JSON
                  // path with DataFormat.JsonPath.
                  AddField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    lFieldName,
                    "string",
                    add,
                    null,
                    null,
                    null,
                    ancestorJsonPart,
                    DataFormat.JsonPath,
                    null,
                    null,
                    null,
                    false,
                    null,
                    lPropertyOrThis.Description,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false);

                  pathsAlreadyAdded.Add(ancestorJsonPart);
                }
              }
            }
            else
            {
              // A property with no own type and no items type, but with a type schema, is walked
              // as that schema, keeping the current field name as prefix.
              if (jsonSchemaType == JsonObjectType.None
                  && String.IsNullOrEmpty(itemsType)
                  && lPropertyOrThis.ActualTypeSchema != null)
              {
                AddFields(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  fullQualifiedName,
                  lPropertyOrThis.ActualTypeSchema,
                  ancestorJsonPart,
                  lFieldName,
                  objectBaseJsonPathParts,
                  basePathParts,
                  levelIndex + 1,
                  maxLevels,
                  forceNullable || lPropertyOrThis.ActualTypeSchema.IsNullableRaw != false,
                  addNonSimpleChildren,
                  parentBaseJsonPath,
                  actualJsonPath,
                  newParentFullPathParts,
                  pathsAlreadyAdded);
              }
              else
              {
                // All remaining scalar types are mapped to a SQL type name; "itgensgr197" and the
                // table and field names are passed along for reporting.
                var sqlDataTypeName =
                  MapSwaggerTypeToSqlDataType(
                    owner,
                    executionOptions,
                    jsonSchemaType,
                    itemsType,
                    "itgensgr197",
                    fullQualifiedName,
                    lFieldName);

                if (!pathsAlreadyAdded.Contains(ancestorJsonPart))
                {
                  // Example: 3 base parts, 1 basePath part and 2 ancestor steps give 3 - 1 - 2 =
                  // 0, so forceQualified is true; with 1 ancestor step it is 1 and false.
                  var forceQualified =
                    (objectBaseJsonPathParts != null ? objectBaseJsonPathParts.Length : 0)
                    - (basePathParts != null ? basePathParts.Length : 0)
                    - numberOfAncestors
                    == 0;

                  // A column is nullable when an ancestor forced it or the property is not marked
                  // required.
                  var add = forceNullable || !lPropertyOrThis.IsRequired;

                  // MaxLength is passed only for text types, as decided by SupportsMaxLength;
                  // other types get null.
                  AddField(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition,
                    lFieldName,
                    sqlDataTypeName,
                    add,
                    null,
                    null,
                    null,
                    ancestorJsonPart,
                    null,
                    null,
                    null,
                    null,
                    forceQualified,
                    SupportsMaxLength(sqlDataTypeName)
                    ? lPropertyOrThis.MaxLength
                    : null,
                    lPropertyOrThis.Description,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    false);

                  pathsAlreadyAdded.Add(ancestorJsonPart);
                }
              }
            }
          }
        }
      }
    }
  }

  private String GetSafeFieldName(
    GlobalState owner,
    ExecutionOptions
      executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    String requestedFieldName
  )
  {
    // The requested name is normalized first, and this normalized form is the first candidate
    // checked.
    var jsonPrefixParts =
      DataUtility.NormalizeObjectName(
        owner,
        executionOptions,
        requestedFieldName,
        null,
        "c");

    var fields =
      objectDefinition.GetFields(
        owner,
        executionOptions,
        sqlExecutionStep);

    // A null from the column lookup means no existing column has this name, so the candidate is
    // free.
    var isUniqueField =
      fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
        owner,
        executionOptions,
        jsonPrefixParts,
        true)
      == null;

    if (!isUniqueField)
    {
      var actualCounter = 1;

      while (!isUniqueField)
      {
        actualCounter++;

        // Later candidates are built from the raw requestedFieldName and the counter starts at 2:
        // if "id" is taken, "id_2" is tried, then "id_3", until one is free.
        jsonPrefixParts = $"{requestedFieldName}_{actualCounter}";

        isUniqueField =
          fields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
            owner,
            executionOptions,
            jsonPrefixParts,
            true)
            == null;
      }
    }

    return jsonPrefixParts;
  }

  private Boolean SupportsMaxLength(string sqlDataTypeName)
  {
    // Only text data types carry a maximum length.
    if (DotnetDataType.IsTextDataType(sqlDataTypeName))
    {
      return true;
    }

    return false;
  }

  private (String ancestorPathPart, Int32 numberOfAncestors) ConstructAncestorPathPart(
    GlobalState owner,
    ExecutionOptions
      executionOptions,
    String[] objectBaseJsonPathParts,
    String[] actualFullPathParts)
  {
    var ancestorJsonBuilder =
      new StringBuilder(256);

    // numberOfAncestors counts the "::ancestor" steps written, which AddFields uses to decide
    // forceQualified.
    var numberOfAncestors = 0;

    var lastToExcludeIndex =
      -1;

    var first =
      true;

    if (objectBaseJsonPathParts != null)
    {
      if (actualFullPathParts != null)
      {
        // Find the point where actualFullPathParts following obhectBaseJsonPathParts diverge.
        for (var levelIndex = 0;
             levelIndex < objectBaseJsonPathParts.Length;
             levelIndex++)
        {
          if (levelIndex < actualFullPathParts.Length)
          {
            if (!String.Equals(
                 objectBaseJsonPathParts[levelIndex],
                 actualFullPathParts[levelIndex],
                 StringComparison.Ordinal))
            {
              break;
            }

            lastToExcludeIndex =
              levelIndex;
          }
        }
      }

      // One "::ancestor" step is written for each base level below the last shared one. Example:
      // base [a,b,c] and actual [a,x] share index 0, so the loop runs for 0 and 1 and writes two
      // steps.
      for (var levelIndex = lastToExcludeIndex;
           levelIndex < objectBaseJsonPathParts.Length - 1;
           levelIndex++)
      {
        if (first)
        {
          first =
            false;
        }
        else
        {
          ancestorJsonBuilder.Append(".");
        }

        ancestorJsonBuilder.Append("::ancestor");
        numberOfAncestors++;
      }
    }

    if (actualFullPathParts != null)
    {
      // The parts after the shared prefix are appended, so the example above ends as
      // "::ancestor.::ancestor.x". Base [a,b] with actual [a,b,y] gives "y" with zero ancestors,
      // and a null base gives the whole actual path.
      for (var index = lastToExcludeIndex + 1;
           index < actualFullPathParts.Length;
           index++)
      {
        if (first)
        {
          first =
            false;
        }
        else
        {
          ancestorJsonBuilder.Append(".");
        }

        var part = actualFullPathParts[index];

        // Parts containing a space are written in bracket form, so "first name" becomes ['first
        // name'] and does not break the dotted path.
        if (part.Contains(" "))
        {
          ancestorJsonBuilder.Append("['");
          ancestorJsonBuilder.Append(part);
          ancestorJsonBuilder.Append("']");
        }
        else
        {
          ancestorJsonBuilder.Append(part);
        }
      }
    }

    // The first part written gets no leading dot; every later one does.
    return
      new(ancestorJsonBuilder.ToString(), numberOfAncestors);
  }
}
