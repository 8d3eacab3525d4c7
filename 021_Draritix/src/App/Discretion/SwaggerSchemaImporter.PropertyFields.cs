/*
 * Builds column definitions for a table from a Swagger/JSON schema by walking its properties
 * recursively and registering each usable leaf through the provider's AddField. The walk has two
 * phases. While the requested object base path still has parts left at the current depth, it
 * follows only the property named by that part and adds nothing. After that, every property is
 * added: scalars become typed columns, nested objects are flattened with a name prefix, and scalar
 * arrays or unexpandable objects become string columns. A shared set of JSON paths keeps any path
 * from being added twice. AddFieldsFromSchema splits the path strings and hands off to
 * CollectSwaggerFields at depth 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Swagger;
using NJsonSchema;


namespace App.Discretion;

internal static partial class SwaggerSchemaImporter
{
	/// <summary>
	/// Determine the "interesting" fields below the given <paramref name="properties"/>.
  /// 
  /// Transform the swagger result set into a new table definition. The new columns are (re-)created using the
  /// query API. 
  /// 
  /// Syntactical field/property names are transformed into more intutuive names.
  ///
  /// Field references are not included in the output list.
	/// </summary>
	/// <param name="parentFullPath">The parent full path.</param>
	/// <param name="objectBaseJsonPathParts">The object base json path parts.</param>
	/// <param name="basePathParts">The base path parts.</param>
	/// <param name="properties">The JSON schema properties.</param>
	/// <param name="fieldPath">The field path.</param>
	/// <param name="basePath">The base path.</param>
	/// <param name="namePrefix">The name prefix.</param>
	private static void AddFieldsFromSchemaProperties(GlobalState _owner, ExecutionOptions _executionOptions, SqlExecutionStep sqlExecutionStep, ISwaggerProvider _provider, DatabaseColumnDefinitionCollection columns, string _fullTableName, IEnumerable<JsonSchemaProperty> properties, 
	string fieldPath, 
	string namePrefix, 
  string[] objectBaseJsonPathParts, 
  string[] basePathParts, 
  int jsonPathDepth,
  int maximumJsonPathDepth,
  bool expandNameWithAllPossibleValues, // Expand {stateId} [alias=state] with all subvalues {stateId_Active_Boolean} [alias=state_Active_Boolean], {stateId_Abbreviation_String} [alias=state_Abbreviation_String]
  bool allowScalarsInBodyInBackbone, 
  string basePath, 
  string parentFullPath,
  string[] parentFullPathParts,
  // Avoid cycles.
  HashSet<string> encounteredJsonPaths,
  int objectGraphDepth
	)
	{
    // STEP: To prevent unintened deep recursion into e.g. all possible navigations in HubSpot.
    if (jsonPathDepth >= maximumJsonPathDepth)
    {
      // Once the JSON path depth reaches the limit, nothing below this point is added. For
      // example, with a limit of 3, a call at depth 3 logs at Info level and returns.
      DraritixTrace.WriteLine(_owner, _executionOptions, $"Breaking recursion on '{parentFullPath}' for '{_fullTableName}' since meets JSON path level {maximumJsonPathDepth:N0}.", "itgensgr222", LoggingLevel.Info, default(DateTime?),
        parentFullPath,default(double?),maximumJsonPathDepth,null,_provider.Name,
        _fullTableName, null, _provider.DataContainerAlias);

      return;
    }

    // The provider can block descent per field path. When it does, this subtree contributes no
    // columns at all.
    if (!_provider.IsJsonPathToBeDescended(_owner, _executionOptions, _fullTableName, fieldPath))
    {
      return;
    }

    #region Skip recursive parts
    
    // This stays null when no backbone part applies at this depth. The scalar loop below compares
    // by reference against it to skip the property that was already followed.
    JsonSchemaProperty jsonSchemaPropertyHandlingHere = null;
    
    // This is the backbone phase. It runs only while the current depth indexes a part of the
    // object base path.
    if (   objectBaseJsonPathParts            != null
        && objectBaseJsonPathParts.Length > 0
        && jsonPathDepth                      < objectBaseJsonPathParts.Length
        )
    {
      var jsonPathPart = objectBaseJsonPathParts[jsonPathDepth];

      // Deal with arrays; "[*]" is part of json path. Mention properties just like that.
      var propertyNameEndOffset = jsonPathPart.IndexOf('[');

      // The array marker is stripped to get the property name. For example, "results[*]" looks up
      // the property "results", while "results" is used as is.
      string requestedPropertyName;
      if (propertyNameEndOffset < 0)
      {
        requestedPropertyName = jsonPathPart;
      }
      else
      {
        requestedPropertyName = jsonPathPart.Substring(0, propertyNameEndOffset);
      }

      // STEP: Find object below which we should reside. Try to reach it as quickly as possible without adding any columns.
      jsonSchemaPropertyHandlingHere =
        properties
          .FirstOrDefault(jsonTreeNode =>
                            jsonTreeNode.Name == requestedPropertyName);

      // When no property has the requested name, nothing is followed here. Control falls through
      // to the allowScalarsInBodyInBackbone check.
      if (jsonSchemaPropertyHandlingHere is not null)
      {
        // The full path keeps the path part with its brackets, for example "data.results[*]",
        // unlike the scalar loop, which appends only the plain name.
        StringBuilder parentFullPath2 = new(256);

        if (!string.IsNullOrEmpty(parentFullPath))
        {
          parentFullPath2.Append(parentFullPath);
          parentFullPath2.Append(".");
        }

        parentFullPath2.Append(jsonPathPart);

        var parentFullPath3 = parentFullPath2.ToString();

        string[] parentFullPathParts3;

        // A new parts array is built each time, so sibling branches never share or change the
        // caller's array.
        if (   parentFullPathParts is not null
            )
        {
          parentFullPathParts3 =
            [
              .. parentFullPathParts.Append(jsonPathPart)
            ];
        }
        else
        {
          parentFullPathParts3 = [ jsonPathPart ];
        }
        
        // A reference takes precedence over an array item schema, and at most one of the two is
        // followed. The property-level recursion further down runs in addition whenever properties
        // exist.
        if (jsonSchemaPropertyHandlingHere.Reference is not null)
        {
          // IsNullableRaw defaults to true when unset, so unknown nullability turns the expand
          // flag on. Because it is OR-ed, once the flag is true it stays true for the whole
          // subtree.
          AddFieldsFromSwaggerSchema(_owner, _executionOptions, sqlExecutionStep, _provider, columns, _fullTableName, jsonSchemaPropertyHandlingHere.Reference,
          fieldPath,
          namePrefix,
          objectBaseJsonPathParts,
          basePathParts,
          jsonPathDepth + 1,
          maximumJsonPathDepth,
          expandNameWithAllPossibleValues || jsonSchemaPropertyHandlingHere.Reference.IsNullableRaw.GetValueOrDefault(true),
          allowScalarsInBodyInBackbone,
          basePath,
          parentFullPath3,
          parentFullPathParts3,
          encounteredJsonPaths,
          objectGraphDepth + 1
          );
        }
        else
        if (jsonSchemaPropertyHandlingHere.Item is not null)
        {
          AddFieldsFromSwaggerSchema(_owner, _executionOptions, sqlExecutionStep, _provider, columns, _fullTableName, jsonSchemaPropertyHandlingHere.Item,
            fieldPath,
            namePrefix,
            objectBaseJsonPathParts,
            basePathParts,
            jsonPathDepth + 1,
            maximumJsonPathDepth,
            expandNameWithAllPossibleValues || jsonSchemaPropertyHandlingHere.Item.IsNullableRaw.GetValueOrDefault(true),
            allowScalarsInBodyInBackbone,
            basePath,
            parentFullPath3,
            parentFullPathParts3,
            encounteredJsonPaths,
            objectGraphDepth + 1
          );       
        }

        // Without resolvable properties, the path is treated as unknown. It is then either logged
        // as a warning or it fails the import.
        IReadOnlyDictionary<string,JsonSchemaProperty> propertiesJsonSchemaPropertyHandlingHere =
          jsonSchemaPropertyHandlingHere.GetActualPropertiesSafe();
        
        if (propertiesJsonSchemaPropertyHandlingHere is not null)
        {
          AddFieldsFromSchemaProperties(_owner, _executionOptions, sqlExecutionStep, _provider, columns, _fullTableName, propertiesJsonSchemaPropertyHandlingHere.Values,
          fieldPath,
          namePrefix,
          objectBaseJsonPathParts,
          basePathParts,
          jsonPathDepth + 1,
          maximumJsonPathDepth,
          expandNameWithAllPossibleValues || jsonSchemaPropertyHandlingHere.IsNullableRaw.GetValueOrDefault(true),
          allowScalarsInBodyInBackbone,
          basePath,
          parentFullPath3,
          parentFullPathParts3,
          encounteredJsonPaths,
          objectGraphDepth + 1
        );       
        }
        else
        {
          string message = $"Unknown path '{fieldPath}' to retrieve fields from properties on '{_fullTableName}'.";
          
          // IgnoreUnknownPathType decides whether an unresolvable backbone step only logs a
          // warning or throws.
          if (_provider.IgnoreUnknownPathType)
          {
            DraritixTrace.WriteLine(_owner, _executionOptions, message, "itgensgr097", LoggingLevel.Warning, default(DateTime?),
              null, default(double?), null, null, null,
              _fullTableName);
          }
          else
          {
            throw new DraritixSystemException(_owner, _executionOptions, "itgensgr049", message);
          }
        }
      }
      else
      {
        // SITUATION: No expansion demands after visiting the nodes.
      }

      // Unless scalars are also allowed along the backbone, this level returns after following the
      // path and adds no sibling columns.
      if (!allowScalarsInBodyInBackbone)
      {
        return;
      }
    }
    else
    {
      // SITUATION: No more expansion on the path demands.
    }

    #endregion
    
    // Columns are added when no base path is set, when the current full path starts with the base
    // path, or when the base path is one or two array suffixes. For example, basePath "data" with
    // parentFullPath "data.items" qualifies.
    bool allowScalarInBody = 
    (
           string.IsNullOrEmpty(basePath)
        || (!string.IsNullOrEmpty(parentFullPath) && parentFullPath.StartsWith(basePath))
        || basePath == ArrayPathSuffix
        || basePath == (ArrayPathSuffix + ArrayPathSuffix)
    );

    if (allowScalarInBody)
    {
      // STEP: Add attributes (scalars and arrays).
      foreach (JsonSchemaProperty jsonSchemaProperty in properties)
      {
        // The property followed in the backbone phase was already handled by recursion, so it must
        // not also become a column here.
        if (object.ReferenceEquals(jsonSchemaPropertyHandlingHere, jsonSchemaProperty))
        {
          // Handled recursively.
          
          continue;
        }

        string propertyName = jsonSchemaProperty.Name;

        string propertyNameTransformed;
        // Nested names are joined with an underscore. For example, prefix "owner" and property
        // "id" give "owner_id".
        if (!string.IsNullOrEmpty(namePrefix))
        {
          propertyNameTransformed = $"{namePrefix}_{propertyName}";
        }
        else
        {
          propertyNameTransformed = propertyName;
        }

        // The name is made unique against the columns collected so far, so two flattened
        // properties that end up with the same name do not collide.
        propertyNameTransformed = MakeUniqueColumnName(
          _owner, _executionOptions, sqlExecutionStep, columns, propertyNameTransformed);

        StringBuilder parentFullPath2 = new(256);

        if (!string.IsNullOrEmpty(parentFullPath))
        {
          parentFullPath2.Append(parentFullPath);
          parentFullPath2.Append(".");
        }

        parentFullPath2.Append(jsonSchemaProperty.Name);

        string[] parentFullPathParts3;

        if (   parentFullPathParts is not null
            )
        {
          parentFullPathParts3 = 
            [
              ..parentFullPathParts.Append(propertyName)
            ];
        }
        else
        {
          parentFullPathParts3 = [ jsonSchemaProperty.Name ];
        }
        
        var parentFullPath3 = parentFullPath2.ToString();
        
        // The JSON path is computed relative to the object base path parts. The count of
        // parameters it used feeds the backbone test further down.
        var (jsonPath, parametersUsedInJsonPath) =
          BuildRelativeJsonPath(_owner, _executionOptions, objectBaseJsonPathParts, parentFullPathParts3);
        
        var (dataContainerFieldObjectType, referenceType) = GetPropertyTypeAndFormat(_owner, _executionOptions, jsonSchemaProperty);
        
        // Nested objects are flattened when their child properties can be found. Otherwise they
        // are exposed as a single string column.
        if (dataContainerFieldObjectType == JsonObjectType.Object)
        {
          IEnumerable<JsonSchemaProperty> childProperties;

          // Inline properties are checked first. If there are none, the resolved ActualSchema is
          // checked, which covers referenced object types.
          if (jsonSchemaProperty.Properties.Count > 0)
          {
            childProperties = jsonSchemaProperty.Properties.Values;
          }
          else
          if (   jsonSchemaProperty.ActualSchema is not null
              && jsonSchemaProperty.ActualSchema.Properties.Count > 0
              )
          {
            childProperties = jsonSchemaProperty.ActualSchema.Properties.Values;
          }
          else
          {
            childProperties = null;
          }

          if (childProperties is not null)
          {
            // The relative JSON path becomes the child's field path and the transformed name
            // becomes its prefix, so names compound, for example "owner_address_city".
            AddFieldsFromSchemaProperties(_owner, _executionOptions, sqlExecutionStep, _provider, columns, _fullTableName, childProperties,
              jsonPath, propertyNameTransformed, objectBaseJsonPathParts, basePathParts,
              jsonPathDepth + 1,
              maximumJsonPathDepth,
              expandNameWithAllPossibleValues || jsonSchemaProperty.IsNullableRaw.GetValueOrDefault(true),
              allowScalarsInBodyInBackbone,
              basePath, parentFullPath3, parentFullPathParts3, encounteredJsonPaths,
              objectGraphDepth + 1
            );
          }
          else
          {
            // STEP: Don't expand endlessly; only add string field.

            if (!encounteredJsonPaths.Contains(jsonPath))
            {
              // This is true when the expand flag is set or the schema does not list the property
              // as required.
              bool isRequired = expandNameWithAllPossibleValues || !jsonSchemaProperty.IsRequired;
              
              // No JSON path is passed for this column. Its value comes from the callback below
              // instead.
              _provider.AddField(
                _owner, _executionOptions, sqlExecutionStep, columns, _fullTableName,
                propertyNameTransformed,
                "string",
                isRequired,
                null,
                null,
                null,
                null,
                null,
                jsonSchemaProperty.Title,
                null,
                (owner, executionOptions, step, objectDefinition, item, _fieldName, additionalResultInformation, namedArray, jsonColumns, field) =>
                {
                  // A scalar item is returned as text, a non-scalar item has its field name looked
                  // up and returned as text, and a missing item or field yields null.
                  if (   item is not null 
                      && item.IsScalar
                     )
                  {
                    return item.ToString();
                  }
                  else
                  if (item is not null)
                  {
                    var withFieldname = item[_fieldName];
                    if (withFieldname is not null)
                    {
                      return withFieldname.ToString();
                    }

                    return null;
                  }
                  else
                  {
                    return null;
                  }
                },
                false,
                null,
                string.IsNullOrEmpty(jsonSchemaProperty.Description)
                  ? "The JSON text of the nested object."
                  : jsonSchemaProperty.Description + " The JSON text of the nested object.",
                ToInvariantString(jsonSchemaProperty.Example));

              // The path is recorded only after the column is added, so a later visit of the same
              // path is skipped.
              encounteredJsonPaths.Add(jsonPath);
            }
          }
        }
        else
        if (dataContainerFieldObjectType == JsonObjectType.Array)
        {
          // Only arrays whose item schema is not an object are handled here. Arrays of objects add
          // no column at this level.
          if (   jsonSchemaProperty.Item is not null
              && !jsonSchemaProperty.Item.IsObject
            )
          {
            bool isRequired = expandNameWithAllPossibleValues || !jsonSchemaProperty.IsRequired;
            
            var arrayResult = GetSchemaTypeAndFormat(_owner, _executionOptions, jsonSchemaProperty.Item);

            // Integer arrays always become a string column. Other scalar item types do so only
            // when ExposeScalarArraysAsJsonText is set.
            if (arrayResult.Item1 == JsonObjectType.Integer
               )
            {
              if (!encounteredJsonPaths.Contains(jsonPath))
              {
                _provider.AddField(
                  _owner, _executionOptions, sqlExecutionStep, columns, _fullTableName,
                  propertyNameTransformed,
                  "string",
                  isRequired,
                  null,
                  null,
                  null,
                  jsonPath,
                  null,
                  jsonSchemaProperty.Title,
                  null,
                  null,
                  false,
                  null,
                  jsonSchemaProperty.Description,
                  ToInvariantString(jsonSchemaProperty.Example));

                encounteredJsonPaths.Add(jsonPath);
              }
            }
            else
            if (   _provider.ExposeScalarArraysAsJsonText
                && arrayResult.Item1 != JsonObjectType.None
                && (arrayResult.Item1 & (JsonObjectType.Array | JsonObjectType.Object)) == 0
                && !encounteredJsonPaths.Contains(jsonPath)
                )
            {
              // JsonObjectType is a flags enum, so the mask test above excludes item types that
              // include Array or Object alongside a scalar type.
              _provider.AddField(
                _owner, _executionOptions, sqlExecutionStep, columns, _fullTableName,
                propertyNameTransformed,
                "string",
                isRequired,
                null,
                null,
                null,
                jsonPath,
                null,
                jsonSchemaProperty.Title,
                null,
                null,
                false,
                null,
                string.IsNullOrEmpty(jsonSchemaProperty.Description) ? "The JSON text of the array."  : jsonSchemaProperty.Description + " The JSON text of the array.",
                ToInvariantString(jsonSchemaProperty.Example));

              encounteredJsonPaths.Add(jsonPath);
            }
          }
        }
        else
        {
          // A property with neither a type nor a reference type may still describe a schema. If an
          // effective schema exists, it is walked instead of adding a column.
          if (   dataContainerFieldObjectType == JsonObjectType.None
              && string.IsNullOrEmpty(referenceType)
              )
          {
            var itemIfTypeMissing = GetEffectiveSchema(jsonSchemaProperty);
            if (itemIfTypeMissing is not null)
            {
              AddFieldsFromSwaggerSchema(
                _owner, _executionOptions, sqlExecutionStep, _provider, columns, _fullTableName, itemIfTypeMissing,
                jsonPath, propertyNameTransformed, 
                objectBaseJsonPathParts, basePathParts, 
                jsonPathDepth + 1,
                maximumJsonPathDepth,
                expandNameWithAllPossibleValues || itemIfTypeMissing.IsNullableRaw.GetValueOrDefault(true),
                allowScalarsInBodyInBackbone,
                basePath, 
                parentFullPath3, 
                parentFullPathParts3, 
                encounteredJsonPaths,
                objectGraphDepth + 1
              );

              // The continue prevents this property from also being mapped as a scalar column
              // below.
              continue;
            }
          }
      
          // The code string identifies where the mapping was requested, for tracing when a type
          // cannot be mapped.
          string dataFieldTypeGroup =
            MapSwaggerType(
              _owner, _executionOptions, dataContainerFieldObjectType, referenceType,
              "itgensgr197", _fullTableName, propertyNameTransformed, _provider.Name  
            );

          if (!encounteredJsonPaths.Contains(jsonPath))
          {
            // The value is true when the object base parts, minus the base path parts and the
            // parameters consumed, leave nothing over. For example, 2 base parts, 1 base path part
            // and 1 parameter give 0, which is true.
            bool isScalarOnBackbone =
              (objectBaseJsonPathParts?.Length ?? 0) -
              (basePathParts?.Length ?? 0) -
              parametersUsedInJsonPath
              ==
              0;
            
            bool isRequired = expandNameWithAllPossibleValues || !jsonSchemaProperty.IsRequired;
            
            // MaxLength is passed only for text types, and null otherwise.
            _provider.AddField(
              _owner, _executionOptions, sqlExecutionStep, columns, _fullTableName,
              propertyNameTransformed,
              dataFieldTypeGroup,
              isRequired,
              null,
              null,
              null,
              jsonPath,
              null,
              jsonSchemaProperty.Title,
              null,
              null,
              isScalarOnBackbone,
              !IsTextType(dataFieldTypeGroup)
                ? null
                : jsonSchemaProperty.MaxLength,
              jsonSchemaProperty.Description,
              ToInvariantString(jsonSchemaProperty.Example));

            encounteredJsonPaths.Add(jsonPath);
          }
        }
      }
    }
  }

	/// <summary>
	/// Determine the quick field matches on the <paramref name="jsonSchema"/> that may be usable.
	/// 
	/// Field references are not included in the output list.
	/// </summary>
	/// <param name="objectBaseJsonPath">The json path to descend (level to 0...n-1)</param>
	/// <param name="jsonSchema">The JSON schema.</param>
	/// <param name="basePath">The base path.</param>
	private static void AddFieldsFromSchema(
		GlobalState _owner,
		ExecutionOptions _executionOptions,
	  SqlExecutionStep sqlExecutionStep,
		ISwaggerProvider _provider,
		TableFunctionParameterList columns,
		string _fullTableName,
		JsonSchema jsonSchema,
		string objectBaseJsonPath,
		string basePath,
		int maximumJsonPathDepth,
		// Process part of json schema below inline or in item.
		bool inJsonObject,
		bool allowScalarsInBodyInBackbone,
		// Avoid cycles.
		HashSet<string> encounteredJsonPaths
	)
	{
		// The object base path is split into parts on dots, with one part per depth level of the
		// backbone phase.
		string [] objectBaseJsonPathParts;
		
		if (!string.IsNullOrEmpty(objectBaseJsonPath))
		{
			if (objectBaseJsonPath.Contains("]["))
			{
				// Consecutive brackets get a dot between them so each bracket becomes its own
				// part. For example, "a[*][*].b" becomes "a[*]", "[*]" and "b".
				objectBaseJsonPath = objectBaseJsonPath.Replace("][", "].[");
			}

			objectBaseJsonPathParts = objectBaseJsonPath.Split('.', System.StringSplitOptions.None);
		}
		else
		{
			objectBaseJsonPathParts = null;
		}

		string [] basePathParts;
		
		if (!string.IsNullOrEmpty(basePath))
		{
			if (basePath.Contains("]["))
			{
				// Here both "][" and "." act as separators. This keeps the count of parts aligned
				// with the object base split for the same bracket pattern, for example two parts
				// for "a[*][*]".
				basePathParts = basePath.Split(["][", "."], StringSplitOptions.None);
			}
			else
			{
				basePathParts = basePath.Split('.', System.StringSplitOptions.None);
			}
		}
		else
		{
			basePathParts = null;
		}
		
		// The walk starts at JSON path depth 0 and object graph depth 0, with no field path,
		// prefix or parent path. The expand flag starts true if inJsonObject is set or the root's
		// nullability is unknown or true.
		CollectSwaggerFields(
			_owner, _executionOptions, sqlExecutionStep, _provider, columns, _fullTableName, jsonSchema,
			null,
			null,
			objectBaseJsonPathParts,
			basePathParts,
			0,
			maximumJsonPathDepth,
			inJsonObject || jsonSchema.IsNullableRaw.GetValueOrDefault(true),
			allowScalarsInBodyInBackbone,
			basePath,
			null,
			null, // parent parts...
			encounteredJsonPaths,
			0
			);
	}

}
