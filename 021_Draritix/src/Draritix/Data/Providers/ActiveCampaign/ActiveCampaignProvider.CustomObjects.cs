/*
 * Discovers ActiveCampaign custom object schemas over HTTP and registers one table per schema,
 * with its columns, in the metadata passed in. LoadCustomObjects fetches the schema list once. For
 * each schema that has an id and a plural label, it adds an entity reading
 * "/customObjects/records/{id}", four fixed columns, one or two columns per schema field and one
 * column per relationship. Column names come from ToSafeIdentifier and are deduplicated by
 * MakeUniqueName against two sets built per schema: names already handed out, and every name the
 * schema's fields and relationships could produce. Each table also gets a ColumnDefinitionSet,
 * stored in CustomObjectMaps under the table name, that records which column maps to which field
 * or relationship identifier.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ActiveCampaign;

public partial class ActiveCampaignProvider : JsonProviderFromHttpBase
{
	/// <summary>
	/// Registers a table with its columns for each custom object schema available.
	/// </summary>
	private void LoadCustomObjects(
	    GlobalState             globalState
	,   ExecutionOptions       executionOptions
	,   SqlExecutionStep      sqlExecutionStep
	,   DataContainerMetadata metadata
	,   string                defaultCatalog
	)
	{
	    // Declared outside the try so the parsing below can use the response once the request has
	    // succeeded.
	    string? result;

	    // Any exception raised while reading cache settings or fetching the schemas is turned into
	    // a ValidationException. No tables are registered in that case, and the caller gets the
	    // message and hint shown below.
	    try
	    {
	        // Cache settings are derived from the execution options and whether this is a public
	        // data source. They are passed on to the request so that the schema list can be served
	        // from cache.
	        CacheSettings
	            cacheSettings =
	                HttpWorkerConfig
	                   .GetCacheSettingsFromExecutionOptions(
	                          globalState
	                        , executionOptions
	                        , IsPublicDataSource
	                        );

	        // This is a single request with limit=100. This method makes no further request for
	        // later pages, so only the schemas in this one response become tables.
	        // CustomObjectSchemasTableName is passed along with the request.
	        result =
	            HttpWorker
	                .GetInternal(
	                    globalState
	                  , executionOptions
	                  , sqlExecutionStep
	                  , this
	                  , "/customObjects/schemas?limit=100"
	                  , null
	                  , null
	                  , null
	                  , null
	                  , null
	                  , cacheSettings
	                  , CustomObjectSchemasTableName
	                  , true
	                  , false
	                  , null
	                  , null
	                  , null
	                  , true
	                  , out ExecutionStatistics executionStatistics
	                  , out ODataErrorProcessingInstructions errorProcessingInstructions
	                  , null
	                  , true
	                  );
	    }
	    catch (Exception ex)
	    {
	        // The caught exception is passed as the last argument, so its details travel with the
	        // validation error. The message and hint are looked up by translation key and fall
	        // back to the English defaults given here.
	        throw
	            new ValidationException(
	                globalState
	              , executionOptions
	              , "itgenacn078"
	              , TranslationsUtility.GetTranslationOfKeyWithDefault(
	                    globalState
	                  , executionOptions
	                  , "fenladex_acn078_msg"
	                  , "The custom objects of ActiveCampaign could not be retrieved, so the tables carrying them cannot be determined."
	                    )
	              , TranslationsUtility.GetTranslationOfKeyWithDefault(
	                    globalState
	                  , executionOptions
	                  , "fenladex_acn078_hint"
	                  , "When the subscription lacks the custom objects entitlement, take the tables out of use by removing the custom objects from the environment, or ask ActiveCampaign to add the entitlement to the subscription."
	                    )
	              , null
	              , null
	              , ex
	                );
	    }

	    // A null or empty response is treated as "no custom objects" rather than as an error, and
	    // the method leaves metadata unchanged.
	    if (string.IsNullOrEmpty(result))
	    {
	        return;
	    }

	    // A response without a "schemas" property becomes an empty array, so the loop simply runs
	    // zero times.
	    var schemas =
	        Newtonsoft.Json.Linq.JToken.Parse(result)["schemas"]
	     ?? new Newtonsoft.Json.Linq.JArray();

	    foreach (var schema in schemas)
	    {
	        // Both the id and the plural label are read with null-conditional access. A schema
	        // missing either yields null here instead of throwing.
	        var schemaId = schema["id"]?.ToString();
	        var label    = schema["labels"]?["plural"]?.ToString();

	        // Schemas without an id cannot be queried, and schemas without a label cannot be
	        // named, so both are skipped silently.
	        if (string.IsNullOrEmpty(schemaId) || string.IsNullOrEmpty(label))
	        {
	            continue;
	        }

	        // With false, every character that is not a letter or digit is dropped, not replaced.
	        // For example, "Sales Orders" gives "SalesOrders".
	        var baseName = ToSafeIdentifier(label, false);

	        // A label made only of punctuation or spaces, such as "---", reduces to an empty name
	        // and the schema is skipped.
	        if (string.IsNullOrEmpty(baseName))
	        {
	            continue;
	        }

	        // The same path is passed to AddODataEntity twice, and each record is located under
	        // "records[*]" in the response of that path.
	        string relativePath =
	            "/customObjects/records/" + schemaId;

	        // This set is filled as columns are added below. It records per column which field or
	        // relationship identifier it came from, and which columns are excluded keys.
	        var customObjectSchemaInfo =
	            new ColumnDefinitionSet();

	        // Keyed by table name. Two schemas whose labels reduce to the same name overwrite each
	        // other's entry here.
	        CustomObjectMaps[baseName] =
	            customObjectSchemaInfo;

	        // The table is registered under the "CustomObjects" schema with "id" as its key
	        // column. The schema's own description, when present, is passed as the table
	        // description.
	        AddODataEntity(
	            globalState
	          , executionOptions
	          , sqlExecutionStep
	          , metadata
	          , defaultCatalog
	          , "CustomObjects"
	          , baseName
	          , "table"
	          , label
	          , relativePath
	          , null
	          , null
	          , false
	          , "id"
	          , ODataFieldSelectionMethod.NotRequired
	          , null
	          , GenericProvider.STATIC_AVG_LATENCY_MS
	          , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
	          , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
	          , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
	          , "records[*]"
	          , null
	          , relativePath
	          , null
	          , null
	          , true
	          , true
	          , false
	          , false
	          , schema["description"]?.ToString()
	          , null
	          , null
	          , null
	          , null
	          , true
	          , true
	          , true
	          , null
	          , null
	            );

	        // Four columns present on every record are added first. The id column differs from the
	        // other three only in the flag right after its type, which is false here and true for
	        // them.
	        AddField(
	            globalState
	          , executionOptions
	          , sqlExecutionStep
	          , metadata
	          , defaultCatalog
	          , "CustomObjects"
	          , baseName
	          , "id"
	          , "string"
	          , false
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , true
	          , null
	          , "Unique ID of the record, in the form of a GUID."
	          , null, null, null
	          , null, null, null, null, null
	          , null, null
	          , null, null, null, null
	          , true
	          , null, null, null, null, null, null, null, null, null, null, null, null
	          , null
	            );

	        // The schemaId column is added to every table; its value is the id of the custom
	        // object schema the record belongs to.
	        AddField(
	            globalState
	          , executionOptions
	          , sqlExecutionStep
	          , metadata
	          , defaultCatalog
	          , "CustomObjects"
	          , baseName
	          , "schemaId"
	          , "string"
	          , true
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , true
	          , null
	          , "Unique ID of the custom object the record belongs to."
	          , null, null, null
	          , null, null, null, null, null
	          , null, null
	          , null, null, null, null
	          , true
	          , null, null, null, null, null, null, null, null, null, null, null, null
	          , null
	            );

	        // The createdTimestamp column is typed datetime and is added to every table.
	        AddField(
	            globalState
	          , executionOptions
	          , sqlExecutionStep
	          , metadata
	          , defaultCatalog
	          , "CustomObjects"
	          , baseName
	          , "createdTimestamp"
	          , "datetime"
	          , true
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , true
	          , null
	          , "Moment of creation."
	          , null, null, null
	          , null, null, null, null, null
	          , null, null
	          , null, null, null, null
	          , true
	          , null, null, null, null, null, null, null, null, null, null, null, null
	          , null
	            );

	        // The updatedTimestamp column is typed datetime and is added to every table.
	        AddField(
	            globalState
	          , executionOptions
	          , sqlExecutionStep
	          , metadata
	          , defaultCatalog
	          , "CustomObjects"
	          , baseName
	          , "updatedTimestamp"
	          , "datetime"
	          , true
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , null
	          , true
	          , null
	          , "Moment of last change."
	          , null, null, null
	          , null, null, null, null, null
	          , null, null
	          , null, null, null, null
	          , true
	          , null, null, null, null, null, null, null, null, null, null, null, null
	          , null
	            );

	        /*
	         * Column names derived from all fields and relationships, so that a name made
	         * unique does not clash with the name of another field or relationship.
	         */

	        var tableColumnNames =
	            new HashSet<string>(
	                SqlUtility.ColumnNameComparer
	                ) { "id", "schemaId", "createdTimestamp", "updatedTimestamp" };

	        // First pass: collect the safe name of every field up front. A suffixed name chosen
	        // later then cannot take a name that a later field would get naturally.
	        foreach (var schemaFieldDefinition in schema["fields"] ?? new Newtonsoft.Json.Linq.JArray())
	        {
	            var fieldIdentifier =
	                schemaFieldDefinition["id"]?.ToString();

	            if (!string.IsNullOrEmpty(fieldIdentifier))
	            {
	                tableColumnNames.Add(
	                    ToSafeIdentifier(
	                        fieldIdentifier,
	                        true
	                    )
	                );
	            }
	        }

	        // Relationship names join the same set, because relationship columns share the table
	        // with field columns.
	        foreach (var schemaRelationshipDefinition in schema["relationships"] ?? new Newtonsoft.Json.Linq.JArray())
	        {
	            var relationshipIdentifier =
	                schemaRelationshipDefinition["id"]?.ToString();

	            if (!string.IsNullOrEmpty(relationshipIdentifier))
	            {
	                tableColumnNames.Add(
	                    ToSafeIdentifier(
	                        relationshipIdentifier,
	                        true
	                    )
	                );
	            }
	        }

	        // Unlike tableColumnNames, this set starts with only the four fixed columns and grows
	        // as names are actually assigned. MakeUniqueName uses it to detect that a name is
	        // already taken.
	        var schemaColumnNames =
	            new HashSet<string>(
	                SqlUtility.ColumnNameComparer
	                ) { "id", "schemaId", "createdTimestamp", "updatedTimestamp" };

	        // Second pass: the fields are walked in the same order and each one gets a column.
	        foreach (var schemaFieldDefinition in schema["fields"] ?? new Newtonsoft.Json.Linq.JArray())
	        {
	            var fieldIdentifier =
	                schemaFieldDefinition["id"]?.ToString();

	            // Fields without an id are skipped, matching the first pass, which also ignored
	            // them.
	            if (string.IsNullOrEmpty(fieldIdentifier))
	            {
	                continue;
	            }

	            // Example: fields "id" and "id_field". The first pass already put "id_field" in
	            // tableColumnNames. For "id", "id" is taken by the fixed column and the candidate
	            // "id_field" is also taken, so the field becomes "id_field_field". The field
	            // "id_field" then keeps its own name.
	            var columnName =
	                MakeUniqueName(
	                    ToSafeIdentifier(
	                        fieldIdentifier,
	                        true
	                    ),
	                    "_field",
	                    schemaColumnNames,
	                    tableColumnNames
	                );

	            // A field without a type is handled as "text", which falls through to the default
	            // string column.
	            var fieldType     = schemaFieldDefinition["type"]?.ToString() ?? "text";
	            // The singular label becomes the column description; it may be null.
	            var fieldLabel    = schemaFieldDefinition["labels"]?["singular"]?.ToString();
	            // JSONPath filter that picks the value of the entry in the record's "fields" array
	            // whose id equals this field's id.
	            var relativeField = $"fields[?(@.id=='{fieldIdentifier}')].value";

	            /* Finer resolution of number fields into integers and decimals. */

	            string columnDataType;

	            // Only number, currency, date, datetime and multiselect get special handling;
	            // every other type becomes a string column.
	            switch (fieldType)
	            {
	                case "number":
	                {
	                    // A missing scale, a null scale or a scale of 0 all mean no decimals. For
	                    // example, scale 2 gives decimal, while a field with no scale property
	                    // gives int64.
	                    var hasNoDecimals =
	                            schemaFieldDefinition["scale"] is { } scaleToken
	                            ? (scaleToken.ToObject<int?>() ?? 0) == 0
	                            : true;

	                    columnDataType =
	                        hasNoDecimals
	                            ? "int64"
	                            : "decimal";

	                    // Schema-defined columns pass false in the flag where the four fixed
	                    // columns pass true.
	                    AddField(
	                        globalState
	                      , executionOptions
	                      , sqlExecutionStep
	                      , metadata
	                      , defaultCatalog
	                      , "CustomObjects"
	                      , baseName
	                      , columnName
	                      , columnDataType
	                      , true
	                      , null
	                      , null
	                      , null
	                      , relativeField
	                      , null
	                      , null
	                      , null
	                      , null
	                      , true
	                      , null
	                      , fieldLabel
	                      , null, null, null
	                      , null, null, null, null, null
	                      , null, null
	                      , null, null, null, null
	                      , false
	                      , null, null, null, null, null, null, null, null, null, null, null, null
	                      , null
	                        );

	                    // TableMappings ties the generated column name back to the ActiveCampaign
	                    // field id, which can differ after sanitising and suffixing.
	                    customObjectSchemaInfo.TableMappings[columnName] = fieldIdentifier!;

	                    break;
	                }
	                case "currency":
	                {
	                    // The amount goes into one decimal column; the currency code of the same
	                    // field goes into a second column.
	                    AddField(
	                        globalState
	                      , executionOptions
	                      , sqlExecutionStep
	                      , metadata
	                      , defaultCatalog
	                      , "CustomObjects"
	                      , baseName
	                      , columnName
	                      , "decimal"
	                      , true
	                      , null
	                      , null
	                      , null
	                      , relativeField
	                      , null
	                      , null
	                      , null
	                      , null
	                      , true
	                      , null
	                      , fieldLabel
	                      , null, null, null
	                      , null, null, null, null, null
	                      , null, null
	                      , null, null, null, null
	                      , false
	                      , null, null, null, null, null, null, null, null, null, null, null, null
	                      , null
	                        );

	                    // Example: for column "price", when another field already produced
	                    // "price_currency", the loop yields "price_currency_code".
	                    var currencyColumnName = columnName + "_currency";

	                    // Only tableColumnNames is checked here. It already holds every field and
	                    // relationship name as well as the names assigned so far, so the amount
	                    // column cannot be hit.
	                    while (tableColumnNames.Contains(currencyColumnName))
	                    {
	                        currencyColumnName += "_code";
	                    }

	                    // The currency name is reserved at once, so later fields and relationships
	                    // are pushed away from it by MakeUniqueName.
	                    tableColumnNames.Add(currencyColumnName);

	                    // The currency column reads ".currency" instead of ".value" from the same
	                    // fields entry.
	                    AddField(
	                        globalState
	                      , executionOptions
	                      , sqlExecutionStep
	                      , metadata
	                      , defaultCatalog
	                      , "CustomObjects"
	                      , baseName
	                      , currencyColumnName
	                      , "string"
	                      , true
	                      , null
	                      , null
	                      , null
	                      , $"fields[?(@.id=='{fieldIdentifier}')].currency"
	                      , null
	                      , null
	                      , null
	                      , null
	                      , true
	                      , null
	                      , $"Currency of the amount in column {columnName}."
	                      , null, null, null
	                      , null, null, null, null, null
	                      , null, null
	                      , null, null, null, null
	                      , false
	                      , null, null, null, null, null, null, null, null, null, null, null, null
	                      , null
	                        );

	                    // The amount column maps to the field id, as for other field types.
	                    customObjectSchemaInfo.TableMappings[columnName] = fieldIdentifier!;
	                    // ValueMappings links the amount column to its companion currency column.
	                    customObjectSchemaInfo.ValueMappings[columnName] = currencyColumnName;

	                    break;
	                }
	                // Both date and datetime fields are exposed as datetime columns.
	                case "date":
	                case "datetime":
	                {
	                    AddField(
	                        globalState
	                      , executionOptions
	                      , sqlExecutionStep
	                      , metadata
	                      , defaultCatalog
	                      , "CustomObjects"
	                      , baseName
	                      , columnName
	                      , "datetime"
	                      , true
	                      , null
	                      , null
	                      , null
	                      , relativeField
	                      , null
	                      , null
	                      , null
	                      , null
	                      , true
	                      , null
	                      , fieldLabel
	                      , null, null, null
	                      , null, null, null, null, null
	                      , null, null
	                      , null, null, null, null
	                      , false
	                      , null, null, null, null, null, null, null, null, null, null, null, null
	                      , null
	                        );

	                    customObjectSchemaInfo.TableMappings[columnName] = fieldIdentifier!;

	                    break;
	                }
	                case "multiselect":
	                {
	                    // An array value is shown as one comma-separated string.
	                    AddField(
	                        globalState
	                      , executionOptions
	                      , sqlExecutionStep
	                      , metadata
	                      , defaultCatalog
	                      , "CustomObjects"
	                      , baseName
	                      , columnName
	                      , "string"
	                      , true
	                      , null
	                      , null
	                      , null
	                      , relativeField
	                      , DataFormat.ArrayAsCommaSeparatedString
	                      , null
	                      , null
	                      , null
	                      , true
	                      , null
	                      , fieldLabel
	                      , null, null, null
	                      , null, null, null, null, null
	                      , null, null
	                      , null, null, null, null
	                      , false
	                      , null, null, null, null, null, null, null, null, null, null, null, null
	                      , null
	                        );

	                    customObjectSchemaInfo.TableMappings[columnName] = fieldIdentifier!;
	                    // Multiselect columns are listed in ExcludedKeys, as relationship columns
	                    // are below.
	                    customObjectSchemaInfo.ExcludedKeys.Add(columnName);

	                    break;
	                }
	                default:
	                {
	                    // The fallback string column covers text and every type not listed above,
	                    // with the value read as is.
	                    AddField(
	                        globalState
	                      , executionOptions
	                      , sqlExecutionStep
	                      , metadata
	                      , defaultCatalog
	                      , "CustomObjects"
	                      , baseName
	                      , columnName
	                      , "string"
	                      , true
	                      , null
	                      , null
	                      , null
	                      , relativeField
	                      , null
	                      , null
	                      , null
	                      , null
	                      , true
	                      , null
	                      , fieldLabel
	                      , null, null, null
	                      , null, null, null, null, null
	                      , null, null
	                      , null, null, null, null
	                      , false
	                      , null, null, null, null, null, null, null, null, null, null, null, null
	                      , null
	                          );

	                    customObjectSchemaInfo.TableMappings[columnName] = fieldIdentifier!;

	                    break;
	                }
	            }
	        }

	        /*
	         * Relationships are exposed as comma separated strings of the related record
	         * identifiers.
	         */

	        foreach (var schemaRelationshipDefinition in schema["relationships"] ?? new Newtonsoft.Json.Linq.JArray())
	        {
	            // Relationships without an id are skipped, matching the first pass that collected
	            // names.
	            var relationshipIdentifier =
	                schemaRelationshipDefinition["id"]?.ToString();

	            // This check is needed because the id is used both for the column name and for the
	            // path below.
	            if (string.IsNullOrEmpty(relationshipIdentifier))
	            {
	                continue;
	            }

	            // The same collision rule as for fields applies, but with "_relationship" as the
	            // suffix. For example, a relationship whose safe id equals an existing field
	            // column becomes "<name>_relationship".
	            var columnName =
	                MakeUniqueName(
	                    ToSafeIdentifier(relationshipIdentifier, true),
	                    "_relationship",
	                    schemaColumnNames,
	                    tableColumnNames
	                );

	            // The path "relationships.{id}" reads the related identifiers, and
	            // ArrayAsCommaSeparatedString joins them into one string. The relationship's
	            // description, when present, becomes the column description.
	            AddField(
	                globalState
	              , executionOptions
	              , sqlExecutionStep
	              , metadata
	              , defaultCatalog
	              , "CustomObjects"
	              , baseName
	              , columnName
	              , "string"
	              , true
	              , null
	              , null
	              , null
	              , $"relationships.{relationshipIdentifier}"
	              , DataFormat.ArrayAsCommaSeparatedString
	              , null
	              , null
	              , null
	              , true
	              , null
	              , (schemaRelationshipDefinition["description"])?.ToString()
	              , null, null, null
	              , null, null, null, null, null
	              , null, null
	              , null, null, null, null
	              , false
	              , null, null, null, null, null, null, null, null, null, null, null, null
	              , null
	                );

	            // Relationships are recorded in ColumnMappings, not TableMappings, which keeps
	            // them apart from field columns.
	            customObjectSchemaInfo.ColumnMappings[columnName] = relationshipIdentifier!;
	            // Relationship columns are also listed in ExcludedKeys.
	            customObjectSchemaInfo.ExcludedKeys.Add(columnName);
	        }
	    }
	}

	/// <summary>
	/// Creates a SQL object name which is guaranteed to be unique among the already
	/// registered ones.
	/// </summary>
	private static string MakeUniqueName(
	    string                                   name
	  , string                                   postfix
	  , HashSet<string>                      existingNames
	  , HashSet<string> existingObjectNames
	    )
	{
	    // When the plain name is still free in existingNames it is returned unchanged. It is not
	    // added to existingObjectNames here, since callers have already placed every plain name
	    // there.
	    if (existingNames.Add(name))
	    {
	        return
	            name;
	    }

	    // The suffix is added once, then again for each collision. For example, "x" with "_field"
	    // tries "x_field", then "x_field_field", and so on.
	    var candidateName =
	        name + postfix;

	    // HashSet.Add both tests and reserves the candidate, so the name returned is also reserved
	    // in existingObjectNames. The loop ends because each pass makes the string longer.
	    while (!existingObjectNames.Add(candidateName))
	    {
	        candidateName +=
	            postfix;
	    }

	    // The suffixed name is recorded as handed out, so a later request for it takes the suffix
	    // path.
	    existingNames.Add(candidateName);

	    return
	        candidateName;
	}

	/// <summary>
	/// Makes a SQL connector/table/column name from a string which possibly
	/// contains invalid characters, keeping only letters and digits.
	/// </summary>
	/// <param name="value">String to make a SQL connector/table/column name from.</param>
	/// <param name="keepUpperCaseDigits">Should other characters after the first letter or digit be replaced by an underscore?</param>
	/// <returns>Name containing only letters, digits and possibly underscores, without trailing underscores.</returns>
	private static string ToSafeIdentifier(
	    string value
	  , bool   keepUpperCaseDigits
	)
	{
	    // The builder is given capacity for the input length, since the result is never longer
	    // than the input.
	    var formatted =
	        new System.Text.StringBuilder(value.Length);

	    foreach (var character in value)
	    {
	        // char.IsLetterOrDigit follows Unicode categories, so accented and non-Latin letters
	        // are kept too.
	        if (char.IsLetterOrDigit(character))
	        {
	            formatted.Append(character);
	        }
	        else if (keepUpperCaseDigits && formatted.Length > 0)
	        {
	            // Leading separators are dropped because no character has been kept yet. Each
	            // later non-alphanumeric character adds its own underscore, so "a--b" gives
	            // "a__b".
	            formatted.Append('_');
	        }
	    }

	    // Trailing separators are trimmed; for example, " my-field! " gives "my_field". Input with
	    // no letters or digits returns an empty string.
	    return
	        formatted.ToString().TrimEnd('_');
	}
}
