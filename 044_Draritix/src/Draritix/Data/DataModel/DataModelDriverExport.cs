/*
 * Turns the object definitions a data provider reports into one JSON document in the Draritix data
 * model format: a root with fixed format markers and one product that holds the tables. Export
 * filters and sorts the definitions and drops repeated table names. It then calls
 * GetDataModelObject for each table, which builds columns through GetDataModelColumn, keys through
 * AddKeys and driver settings through AddDriverSpecificElement. Only after every table is built
 * does AddForeignKeyColumns make a second pass over the whole tables array. That pass needs the
 * primary keys, unique keys and column types of all exported tables to check each foreign key. The
 * AddOptionalElement overloads, AddFalseElement and AddDifferingElement decide which values are
 * written at all, so absent values, empty strings and default settings leave no element behind.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Draritix.Basics;
using Draritix.Data.Providers.Edifact;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;


namespace Draritix.Data.DataModel;

/// <summary>
/// Exports a data container within the logical data model: an object serialized in the Draritix data model format.
/// </summary>
public static class DataModelDriverExport
{
	/// <summary>
	/// A column with the default settings; a column setting equal to its default is not written to the data model.
	/// </summary>
	private static readonly DatabaseColumn defaultColumn = new DatabaseColumn();

	/// <summary>
	/// Builds the logical data model of the objects with labels, documentation, examples,
	/// discretion, estimates, keys and column details.
	/// </summary>
	/// <remarks>
	/// A table whose name occurs in another catalog or schema of the export too is left out, and a foreign key to an
	/// object outside the export is left out too, as an exported model only has to be self-contained.
	/// </remarks>
	public static JsonObject Export(GlobalState
		owner
		, ExecutionOptions
		executionOptions
		, SqlExecutionStep
		sqlExecutionStep
		, IDataProvider
		provider
		, string?
		catalogOrSchema
		, string?
		namePattern
		, string?
		productName
		, List<(string
		tableName,
		string
		reason)>?
		skipped
		= null
	)
	{
		// The dictionary's values are the object definitions of the data container; its keys are
		// not used here, because tables are told apart by TableName further down.
		var
		dataDictionary
			=
			provider.GetDataContainerMetadata(
				owner
				,
				executionOptions
				, sqlExecutionStep
			);

		if (
		dataDictionary ==
		null
		)
		{
			// The driver gives no data dictionary for the data container, so no model can be exported.
			throw
				new
					ValidationException
					(
						owner
						, executionOptions
						,
						"itgendmj054",
						StringifyFormat.FormatSafe
						(
							TranslationsUtility
								.GetTranslationOfKeyWithDefault(
									owner
									, executionOptions
									,
									"fenladex_dmj054_msg_par1",
									"The data container '{0}' has no data dictionary to export."
								)
							,
							provider
								.Name
						)
					);
		}

		// An absent or empty pattern means no name filter. Any other pattern becomes an anchored,
		// case-insensitive regex, so 'ord%' matches 'ORDERS' but not 'BACKORDERS'.
		var
		pattern
			= string
				.IsNullOrEmpty
				(
					namePattern
				)
					? null
					: new
						Regex
						(
							LikeToRegex
							(
								namePattern
							)
							,
							RegexOptions
							.IgnoreCase
							| RegexOptions
								.CultureInvariant
							,
							TimeSpan
							.FromSeconds( // we use a bound Regex so the match cannot run away on a tricky pattern from the SQL layer.
								1
							)
						);

		// Collects the table objects in output order; AddForeignKeyColumns reads and edits this
		// same array after the loop.
		var
		tablesArray
			= new
				JsonArray();

		// Maps each table name already taken to the definition that took it. The comparison is
		// ordinal, so names that differ only in case count as different tables here.
		Dictionary
		<
		string,
		ObjectDefinition
		> objectsByTable
			= new
				Dictionary
				<
				string,
				ObjectDefinition
				>
				(
					StringComparer
						.Ordinal
				);

		// Keeps a table when its name matches the pattern and catalogOrSchema matches its catalog,
		// its schema or 'catalog.schema', all ignoring case; a null catalogOrSchema keeps every
		// schema. The ordinal sort on catalog, schema and table fixes the output order, and with
		// it which of two same-named tables is kept. OrderBy reads its whole input on the first
		// step, so every regex match runs before the first table is built, outside the try below.
		foreach (
		var
		objectDefinition
		in

		dataDictionary
			.Values
			.Where
			(
				c =>
					pattern
					== null
					||
					pattern
						.IsMatch
						(
							c
								.TableName
						)
			)
			.Where
			(
				c =>
					catalogOrSchema
					== null
					||
					string
						.Equals
						(
							catalogOrSchema
							,
							c
								.CatalogName
							,
							StringComparison
								.OrdinalIgnoreCase
						)
					||
					string
						.Equals
						(
							catalogOrSchema
							,
							c
								.SchemaName
							,
							StringComparison
								.OrdinalIgnoreCase
						)
					||
					string
						.Equals
						(
							catalogOrSchema
							,
							c
								.CatalogName
							+
							"."
							+
							c
								.SchemaName
							,
							StringComparison
								.OrdinalIgnoreCase
						)
			)
			.OrderBy
			(
				c =>
					c
						.CatalogName
				,
				StringComparer
					.Ordinal
			)
			.ThenBy
			(
				c =>
					c
						.SchemaName
				,
				StringComparer
					.Ordinal
			)
			.ThenBy
			(
				c =>
					c
						.TableName
				,
				StringComparer
					.Ordinal
			)
		)
		{
			// The check runs once per table. The catch below lets OperationCanceledException
			// through, so a cancellation ends the export whether or not a skipped list is given.
			executionOptions
				.CancellationToken
				.ThrowIfCancellationRequested();

			// An exported model is self-contained: a table is addressed by a plain name, so the name must be unique on the export.
			// We keep the first table, and say so to the operator, instead of writing two tables with the same name.

			if (
			objectsByTable
				.TryGetValue
				(
					objectDefinition
						.TableName,
					out
					var
					occupyingDefinition
				)
			)
			{
				// Example: with an ORDERS table in both ARCHIVE.DBO and SALES.DBO, the ordinal
				// sort brings ARCHIVE first, and the SALES one is left out with the reason "the
				// name occurs in ARCHIVE.DBO too; export per schema with schema => 'SALES.DBO'".
				var
				reason
					=
					"the name occurs in " +
					occupyingDefinition
						.CatalogName
					+
					"." +
					occupyingDefinition
						.SchemaName +
					" too; export per schema with schema => '" +
					objectDefinition
						.CatalogName
					+
					"." +
					objectDefinition
						.SchemaName
					+
					"'";

				DraritixTrace
					.WriteLine
					(
						owner
						,
						executionOptions
						,
						$"export_model: the table '{
							objectDefinition
								.TableName
						}' of {
							objectDefinition
								.CatalogName
						}.{
							objectDefinition
								.SchemaName
						}" +
						$" is left out: {
							reason
						}."
						,
						"itgendmj055"
						, // Message text not translated by design
						LoggingLevel
							.Warning
					);

				// Without a skipped list the duplicate is only traced; with one, the caller also
				// gets its name and reason.
				skipped
					?.Add
					(
						(
							objectDefinition
								.TableName
							,
							reason
						)
					);

				continue;
			}

			// The name is taken before the object is built. If building fails and the table is
			// left out, a later table with the same name is still reported as a duplicate rather
			// than exported.
			objectsByTable
				[
					objectDefinition
						.TableName
				] =
				objectDefinition;

			// Without a list of skipped tables, a failing object stops the export. With the list, the failing object is left out.

			if (
			skipped
			== null
			)
			{
				// Here an exception from building the object leaves Export, so no partial model is
				// returned.
				tablesArray
					.Add
					(
						GetDataModelObject
						(
							owner
							,
							executionOptions
							,
							sqlExecutionStep
							,
							provider
							,
							objectDefinition
						)
					);
			}
			else
			{
				try
				{
					tablesArray
						.Add
						(
							GetDataModelObject
							(
								owner
								,
								executionOptions
								,
								sqlExecutionStep
								,
								provider
								,
								objectDefinition
							)
						);
				}
				catch
					(
						Exception
							exception
					)
					when
					(
						exception
						is not
						OperationCanceledException
					)
				{
					// Only the first line of the message, trimmed, becomes the reason: a message
					// "Timeout expired\r\n at ..." splits into "Timeout expired\r", and Trim
					// removes the carriage return.
					skipped
						.Add
						(
							(
								objectDefinition
									.TableName
								,
								exception
									.Message
									.Split
									(
										'\n'
									)
									[0]
									.Trim
									(
									)
							)
						);
				}
			}
		}

		// Runs after the loop because each foreign key is checked against the keys and column
		// types of all exported tables. A foreign key dropped there is traced but is not added to
		// the skipped list.
		AddForeignKeyColumns
		(
			owner
			,
			executionOptions
			,
			tablesArray
		);

		// The product gets the name, the label and the tables; the root carries the format and the product.

		var
		productObject
			= new
				JsonObject
				{
					// The product name falls back from the given productName to the provider's
					// ShortName, then to its Name.
					["name"]
						=
						productName
						??
						provider
							.ShortName
						??
						provider
							.Name
				};

		AddOptionalElement
		(
			productObject
			,
			"label"
			,
			provider
				.Description
		);

		productObject
			["tables"]
			=
			tablesArray;

		// The root holds fixed format markers, and its products array holds exactly the one
		// product built above.
		var
		root
			= new
				JsonObject
				{
					["comment"]
						=
						"Draritix data model in JSON format.",
					["format"]
						=
						"draritix-data-model",
					["formatVersion"]
						=
						"1",
					["products"]
						=
						new
						JsonArray
						(
							productObject
						)
				};

		return
			root;
	}

	/// <summary>
	/// Builds the JSON object of one table from its identity and descriptive strings, the four
	/// operation flags, further settings, table function parameters, sorted columns, keys,
	/// estimates, webhook settings and driver settings. Elements whose values are absent or empty
	/// are left out, so two tables of the same driver can have different element sets.
	/// </summary>
	private static JsonObject GetDataModelObject(
		GlobalState
			owner
		, ExecutionOptions
			executionOptions
		, SqlExecutionStep
			sqlExecutionStep
		, IDataProvider
			provider
		, ObjectDefinition
			objectDefinition
	)
	{
		var
		tableObject
			= new
				JsonObject
				{
					["name"]
						=
						objectDefinition
							.TableName
				};

		AddOptionalElement
		(
			tableObject
			,
			"code"
			,
			objectDefinition
				.ShortName
		);

		AddOptionalElement
		(
			tableObject
			,
			"catalog"
			,
			objectDefinition
				.CatalogName
		);

		AddOptionalElement
		(
			tableObject
			,
			"schema"
			,
			objectDefinition
				.SchemaName
		);

		// TableTypeToKind returns a non-empty kind for every input, 'table' at the least, so the
		// kind element is written for every table.
		AddOptionalElement
		(
			tableObject
			,
			"kind"
			,
			TableTypeToKind
			(
				objectDefinition
					.TableType
			)
		);

		AddOptionalElement
		(
			tableObject
			,
			"description"
			,
			objectDefinition
				.Description
		);

		AddOptionalElement
		(
			tableObject
			,
			"documentation"
			,
			objectDefinition
				.Documentation
		);

		AddOptionalElement
		(
			tableObject
			,
			"technicalDocumentation"
			,
			objectDefinition
				.TechnicalDocumentation
		);

		AddOptionalElement
		(
			tableObject
			,
			"example"
			,
			objectDefinition
				.Example
		);

		AddOptionalElement
		(
			tableObject
			,
			"label"
			,
			objectDefinition
				.LabelSingular
		);

		AddOptionalElement
		(
			tableObject
			,
			"labelPlural"
			,
			objectDefinition
				.LabelPlural
		);

		AddOptionalElement
		(
			tableObject
			,
			"labelList"
			,
			objectDefinition
				.LabelList
		);

		// The operations are always shown, so these elements are not skipped when the value is false.

		tableObject
			["canSelect"]
			=
			objectDefinition
				.CanSelect;

		tableObject
			["canInsert"]
			=
			objectDefinition
				.CanInsert;

		tableObject
			["canUpdate"]
			=
			objectDefinition
				.CanUpdate;

		tableObject
			["canDelete"]
			=
			objectDefinition
				.CanDelete;

		AddOptionalElement
		(
			tableObject
			,
			"partitionSpecific"
			,
			objectDefinition
				.IsPartitionSpecific
		);

		AddOptionalElement
		(
			tableObject
			,
			"clientSideCacheable"
			,
			objectDefinition
				.ClientSideCacheable
		);

		AddOptionalElement
		(
			tableObject
			,
			"cacheResult"
			,
			objectDefinition
				.ResultCache
		);

		AddOptionalElement
		(
			tableObject
			,
			"equivalentForReading"
			,
			objectDefinition
				.EquivalentForReading
		);

		AddOptionalElement
		(
			tableObject
			,
			"holderObject"
			,
			objectDefinition
				.HolderObjectName
		);

		// A null column list from the lookup becomes an empty one, so the table still gets an
		// empty columns array.
		var
		allColumns
			=
			ObjectColumnsLookup
				.GetColumns
				(
					owner
					,
					executionOptions
					,
					sqlExecutionStep
					,
					provider
					,
					objectDefinition
				)
			??
			[
			];

		// The columns are ordered on position, and on name for equal positions.

		var
		columns
			= allColumns
				.OrderBy
				(
					n =>
						n
							.Position
				)
				.ThenBy
				(
					y =>
						y
							.Name
					,
					StringComparer
						.Ordinal
				)
				.ToList
				(
				);

		// The 'parameters' element is written only for a non-null, non-empty parameter list.
		var
		tableFunctionParameters
			=
			objectDefinition
				.TableFunctionParameters;

		if (
		tableFunctionParameters
		!=
		null
		&&
		tableFunctionParameters
			.Any
			(
			)
		)
		{
			var
			parametersArray
				= new
					JsonArray
					(
					);

			var
			parameterPosition
				= 0;

			foreach (
			var
			tableFunctionParameter
			in
			tableFunctionParameters
			)
			{
				// Positions step by 10 and are written as four-digit strings, so the first three
				// parameters get '0010', '0020' and '0030', in list order.
				parameterPosition
					+=
					10;

				var
				parameterObject
					= new
						JsonObject
						{
							["name"]
								=
								tableFunctionParameter
									.Name,
							["position"]
								=
								parameterPosition
									.ToString
									(
										"0000"
										,
										System
											.Globalization
											.CultureInfo
											.InvariantCulture
									),
							["dataType"]
								=
								GetDataType
								(
									tableFunctionParameter
										.DatabaseDataType,
									tableFunctionParameter
										.DotnetDataType
								)
						};

				// An absent value is nullable - the same reading as for a column.

				if (
				tableFunctionParameter
					.IsPresenceRequired
				)
				{
					// Only a parameter whose presence is required gets 'nullable': false; any
					// other parameter has no element and reads as nullable.
					parameterObject
						["nullable"]
						=
						false;
				}

				AddOptionalElement
				(
					parameterObject
					,
					"documentation"
					,
					tableFunctionParameter
						.Documentation
				);

				parametersArray
					.Add
					(
						parameterObject
					);
			}

			tableObject
				["parameters"]
				=
				parametersArray;
		}

		var
		columnsArray
			= new
				JsonArray
				(
				);

		var
		columnPosition
			= 0;

		foreach (
		var
		databaseColumn
		in
		columns
		)
		{
			// The written position comes from the sort order, not from Position. Columns with
			// Position 5, 5 and 9 become '0010', '0020' and '0030', and the two equal ones are
			// ordered by name.
			columnPosition
				+=
				10;

			columnsArray
				.Add
				(
					GetDataModelColumn
					(
						owner
						, executionOptions
						, provider
						, objectDefinition
						, databaseColumn
						, columnPosition
					)
				);
		}

		tableObject
			["columns"]
			=
			columnsArray;

		// AddKeys gets the same sorted list. It uses it to check that key columns exist and to
		// write their names as the driver spells them.
		AddKeys
		(
			owner
			, executionOptions
			, tableObject
			, objectDefinition
			, columns
		);

		// Estimates and webhook values go into nested objects, and each is added to the table only
		// when at least one value was written into it.
		var
		estimatesObject
			= new
				JsonObject
				{
				};

		AddOptionalElement
		(
			estimatesObject
			,
			"rows"
			,
			objectDefinition
				.EstimatedNumberOfRows
		);

		AddOptionalElement
		(
			estimatesObject
			,
			"sizeBytes"
			,
			objectDefinition
				.EstimatedSizeBytes
		);

		AddOptionalElement
		(
			estimatesObject
			,
			"accessLatencyMs"
			,
			objectDefinition
				.StaticAverageAccessLatencyMs
		);

		// The explicit long? cast selects the integer overload of AddOptionalElement, so the rate
		// is written as a whole number; a null rate writes nothing.
		AddOptionalElement
		(
			estimatesObject
			,
			"fullScanRowsPerMinute"
			,
			objectDefinition
				.StaticAverageFullScanRowsPerMinute == null
				? null
				: (long?)
				objectDefinition
					.StaticAverageFullScanRowsPerMinute
		);

		AddOptionalElement
		(
			estimatesObject
			,
			"pointQueryRowsPerMinute"
			,
			objectDefinition
				.StaticAveragePointQueryRowsPerMinute == null
				? null
				: (long?)
				objectDefinition
					.StaticAveragePointQueryRowsPerMinute
		);

		AddOptionalElement
		(
			estimatesObject
			,
			"writeRowsPerMinute"
			,
			objectDefinition
				.StaticAverageWriteRowsPerMinute == null
				? null
				: (long?)
				objectDefinition
					.StaticAverageWriteRowsPerMinute
		);

		// The cost and the rows per call come from DataDictionaryProvider for this provider and
		// object, not from properties of the definition itself.
		AddOptionalElement
		(
			estimatesObject
			,
			"rowCountCost"
			,
			DataDictionaryProvider
				.GetCallingProvider
				(
					owner
					,
					executionOptions
					,
					sqlExecutionStep
					,
					provider
					,
					objectDefinition
				)
		);

		AddOptionalElement
		(
			estimatesObject
			,
			"rowsPerCall"
			,
			(long?)
			DataDictionaryProvider
				.GetRowsPerCall
				(
					owner
					,
					executionOptions
					,
					sqlExecutionStep
					,
					provider
					,
					objectDefinition
				)
		);

		AddOptionalElement
		(
			tableObject
			,
			"estimates"
			,
			estimatesObject
		);

		var
		webhookObject
			= new
				JsonObject
				{
				};

		AddOptionalElement
		(
			webhookObject
			,
			"topic"
			,
			objectDefinition
				.WebhookTopic
		);

		AddOptionalElement
		(
			webhookObject
			,
			"keyColumn"
			,
			objectDefinition
				.WebhookKeyField
		);

		// The webhook element appears only when a topic or a key column is set.
		AddOptionalElement
		(
			tableObject
			,
			"webhook"
			,
			webhookObject
		);

		// The settings of OData, Swagger, SOAP, XML and EDI objects differ per driver, so they get per-driver element containers.

		AddDriverSpecificElement
		(
			tableObject
			,
			objectDefinition
		);

		return
			tableObject;
	}

	/// <summary>
	/// Adds the settings specific to the driver of the object in an element named after the driver.
	/// </summary>
	private static void AddDriverSpecificElement(
		JsonObject
			tableObject
		, ObjectDefinition
			objectDefinition
	)
	{
		// Each driver check below stands alone. A definition of a type that matches several of
		// them gets each matching element, and one that matches none gets no driver element.
		if (
		objectDefinition
		is
		ODataObjectDefinition
		odataObjectDefinition
		)
		{
			var
			odataObject
				= new
					JsonObject
					{
					};

			AddOptionalElement
			(
				odataObject
				,
				"selectUrl"
				,
				odataObjectDefinition
					.ServiceUrlForSelect
			);

			AddOptionalElement
			(
				odataObject
				,
				"insertUrl"
				,
				odataObjectDefinition
					.ServiceUrlForInsert
			);

			AddOptionalElement
			(
				odataObject
				,
				"updateUrl"
				,
				odataObjectDefinition
					.ServiceUrlForUpdate
			);

			AddOptionalElement
			(
				odataObject
				,
				"deleteUrl"
				,
				odataObjectDefinition
					.ServiceUrlForDelete
			);

			AddOptionalElement
			(
				odataObject
				,
				"metadataUrl"
				,
				odataObjectDefinition
					.MetadataUrl
			);

			// GetDocumentation is given the separator "\r\n- "; null filter fields give null
			// through ?. and therefore no element.
			AddOptionalElement
			(
				odataObject
				,
				"serverSideFilters"
				,
				odataObjectDefinition
					.ServerSideFilterFields
					?.GetDocumentation
					(
						"\r\n- "
					)
			);

			AddOptionalElement
			(
				odataObject
				,
				"fieldSelectionMethod"
				,
				odataObjectDefinition
					.FieldSelectionMethod
					.ToString
					(
					)
			);

			AddOptionalElement
			(
				odataObject
				,
				"basePath"
				,
				odataObjectDefinition
					.BasePath
			);

			AddOptionalElement
			(
				tableObject
				,
				"odata"
				,
				odataObject
			);
		}

		// The swagger element appears only when at least one of the operations or response
		// settings below is set.
		if (
		objectDefinition
		is
		SwaggerObjectDefinition
		swaggerObjectDefinition
		)
		{
			var
			swaggerObject
				= new
					JsonObject
					{
					};

			// Each operation is written as its method and path joined by one space, such as "GET
			// /orders", and only when that operation is set.
			AddOptionalElement
			(
				swaggerObject
				,
				"selectOperation"
				,
				swaggerObjectDefinition
					.SelectOperation == null
					? null
					: swaggerObjectDefinition
						.SelectOperation
						.Method
					+
					" " +
					swaggerObjectDefinition
						.SelectOperation
						.Path
			);

			AddOptionalElement
			(
				swaggerObject
				,
				"insertOperation"
				,
				swaggerObjectDefinition
					.InsertOperation == null
					? null
					: swaggerObjectDefinition
						.InsertOperation
						.Method
					+
					" " +
					swaggerObjectDefinition
						.InsertOperation
						.Path
			);

			AddOptionalElement
			(
				swaggerObject
				,
				"updateOperation"
				,
				swaggerObjectDefinition
					.UpdateOperation == null
					? null
					: swaggerObjectDefinition
						.UpdateOperation
						.Method
					+
					" " +
					swaggerObjectDefinition
						.UpdateOperation
						.Path
			);

			AddOptionalElement
			(
				swaggerObject
				,
				"deleteOperation"
				,
				swaggerObjectDefinition
					.DeleteOperation == null
					? null
					: swaggerObjectDefinition
						.DeleteOperation
						.Method
					+
					" " +
					swaggerObjectDefinition
						.DeleteOperation
						.Path
			);

			// The response schema is written as its ToString text.
			AddOptionalElement
			(
				swaggerObject
				,
				"responseSchema"
				,
				swaggerObjectDefinition
					.ResponseSchema
					?.ToString
					(
					)
			);

			AddOptionalElement
			(
				swaggerObject
				,
				"contentType"
				,
				swaggerObjectDefinition
					.ResponseContentType
			);

			AddOptionalElement
			(
				swaggerObject
				,
				"preMappingTableName"
				,
				swaggerObjectDefinition
					.PreMappingTableName
			);

			AddOptionalElement
			(
				tableObject
				,
				"swagger"
				,
				swaggerObject
			);
		}

		// The soap element carries only the SOAP action and is dropped when that is empty.
		if (
		objectDefinition
		is
		SoapObjectDefinition
		soapObjectDefinition
		)
		{
			var
			soapObject
				= new
					JsonObject
					{
					};

			AddOptionalElement
			(
				soapObject
				,
				"action"
				,
				soapObjectDefinition
					.SoapAction
			);

			AddOptionalElement
			(
				tableObject
				,
				"soap"
				,
				soapObject
			);
		}

		// XML settings go into an 'xml' element that is dropped when every one of them is null or
		// empty.
		if (
		objectDefinition
		is
		XmlObjectDefinition
		xmlObjectDefinition
		)
		{
			var
			xmlObject
				= new
					JsonObject
					{
					};

			AddOptionalElement
			(
				xmlObject
				,
				"serviceUrl"
				,
				xmlObjectDefinition
					.ServiceUrl
			);

			AddOptionalElement
			(
				xmlObject
				,
				"topic"
				,
				xmlObjectDefinition
					.Topic
			);

			AddOptionalElement
			(
				xmlObject
				,
				"xpath"
				,
				xmlObjectDefinition
					.XPath
			);

			AddOptionalElement
			(
				xmlObject
				,
				"namedComplexType"
				,
				xmlObjectDefinition
					.NamedComplexType
			);

			AddOptionalElement
			(
				xmlObject
				,
				"serverSideFilters"
				,
				xmlObjectDefinition
					.ServerSideFilterFields
					?.GetDocumentation
					(
						"\r\n- "
					)
			);

			AddOptionalElement
			(
				xmlObject
				,
				"defaultNamespacePrefix"
				,
				xmlObjectDefinition
					.DefaultNamespacePrefix
			);

			AddOptionalElement
			(
				xmlObject
				,
				"baseXpath"
				,
				xmlObjectDefinition
					.BaseXPath
			);

			AddOptionalElement
			(
				tableObject
				,
				"xml"
				,
				xmlObject
			);
		}

		// The edi element appears only when ClassName or PathFromMaster is non-empty.
		if (
		objectDefinition
		is
		EdiObjectDefinition
		ediObjectDefinition
		)
		{
			var
			ediObject
				= new
					JsonObject
					{
					};

			AddOptionalElement
			(
				ediObject
				,
				"className"
				,
				ediObjectDefinition
					.ClassName
			);

			AddOptionalElement
			(
				ediObject
				,
				"pathFromMaster"
				,
				ediObjectDefinition
					.PathFromMaster
			);

			AddOptionalElement
			(
				tableObject
				,
				"edi"
				,
				ediObject
			);
		}
	}

	/// <summary>
	/// The keys of a table object: primary key, unique keys and foreign keys, with the column names as the driver shows them.
	/// </summary>
	/// <remarks>
	/// A key whose columns are missing in the export is left out with a note.
	/// </remarks>
	private static void AddKeys(
		GlobalState owner
		, ExecutionOptions executionOptions
		, JsonObject tableObject
		, ObjectDefinition objectDefinition
		, List<DatabaseColumn>
			columns
	)
	{
		// The primary key of the table, as declared; when the provider names none, the primary key columns are taken.

		var
		declaredPrimaryKey
			=
			objectDefinition
				.UniqueKeys
				?
					.FirstOrDefault
					(
						n =>
							n
								.IsPrimaryKey
							&&
							n.Kind
							==
							UniqueKeyKind
								.Key
					);

		// The declared key's column names are used first; with no declared primary key, the lookup
		// supplies the primary key columns, which may be null or empty.
		var
		primaryKeyColumns
			=
			declaredPrimaryKey
				?.ColumnNames
			??
			ObjectColumnsLookup
				.GetPrimaryKeyColumns
				(
					objectDefinition
				);

		// Without primary key columns, the primary key is neither checked nor traced, and no
		// 'primaryKey' element is written.
		var
		primaryKeyAppliesToTable
			=
			primaryKeyColumns
				is not null
			&&
			primaryKeyColumns.Count
			>
			0;

		if (
		primaryKeyAppliesToTable
		&&
		VerifyColumnsPresent
		(
			primaryKeyColumns!
			,
			columns
			,
			objectDefinition
			,
			owner
			,
			executionOptions
			,
			"primary key"
		)
		)
		{
			// Only a declared primary key has a name.

			var
			primaryKeyObject
				= new
					JsonObject
					{
					};

			AddOptionalElement
			(
				primaryKeyObject
				,
				"name"
				,
				declaredPrimaryKey !=
				null
					? declaredPrimaryKey.Name
					: null
			);

			// Names are written as the driver spells them: a key on 'CUSTOMER_ID' over a column
			// named 'Customer_Id' writes 'Customer_Id', at positions '0010', '0020' and onward.
			primaryKeyObject
				["columns"]
				=
				GetColumnReferenceArray
				(
					primaryKeyColumns!
					,
					columns
				);

			tableObject
				["primaryKey"]
				=
				primaryKeyObject;
		}

		var
		uniqueKeysArray
			= new
				JsonArray
				(
				);

		// The declared primary key is left out here so it is not written twice. The unique keys
		// are ordered by name with the ordinal comparer, which keeps the output repeatable.
		foreach (
		var
		uniqueKeyDefinition
		in
		(
			objectDefinition
				.UniqueKeys
			??
			Array.Empty
			<
				UniqueKeyDefinition
			>
			(
			)
		)
			.Where
			(
				n =>
					n
					!=
					declaredPrimaryKey
			)
			.OrderBy
			(
				n =>
					n
						.Name
				,
				StringComparer
					.Ordinal
			)
		)
		{
			// A unique key on missing columns is left out with a note.

			if (
			!VerifyColumnsPresent
			(
				uniqueKeyDefinition
					.ColumnNames
				,
				columns
				,
				objectDefinition
				,
				owner
				,
				executionOptions
				,
				"unique key '" +
				uniqueKeyDefinition
					.Name
				+
				"'"
			)
			)
			{
				continue;
			}

			var
			uniqueKeyObject
				= new
					JsonObject
					{
						// A unique key without a name gets the table name plus '_uk', for example
						// 'ORDERS_uk'.
						["name"]
							=
							uniqueKeyDefinition
								.Name
							??
							objectDefinition
								.TableName +
							"_uk",
						["columns"]
							=
							GetColumnReferenceArray
							(
								uniqueKeyDefinition
									.ColumnNames
								,
								columns
							)
					};

			uniqueKeysArray
				.Add
				(
					uniqueKeyObject
				);
		}

		// The element is written only when at least one unique key passed the column check.
		if (
		uniqueKeysArray
			.Count
		>
		0
		)
		{
			tableObject
				["uniqueKeys"]
				=
				uniqueKeysArray;
		}

		var
		foreignKeysArray
			= new
				JsonArray
				(
				);

		// Foreign keys are ordered by name and checked here against this table's own columns only.
		// The referenced side is checked later in AddForeignKeyColumns, once all tables exist.
		foreach (
		var
		foreignKeyDefinition
		in
		(
			objectDefinition
				.ForeignKeys
			??
			Array.Empty
			<
				ForeignKeyDefinition
			>
			(
			)
		)
			.OrderBy
			(
				n =>
					n
						.Name
				,
				StringComparer
					.Ordinal
			)
		)
		{
			if (
			!VerifyColumnsPresent
			(
				foreignKeyDefinition
					.ColumnNames
				,
				columns
				,
				objectDefinition
				,
				owner
				,
				executionOptions
				,
				"foreign key '" +
				foreignKeyDefinition
					.Name
				+
				"'"
			)
			)
			{
				continue;
			}

			var
			foreignKeyColumnsArray
				= new
					JsonArray
					(
					);

			var
			foreignKeyColumnPosition
				= 0;

			// Writes one entry per own column, at positions '0010', '0020' and onward. The
			// referenced column at the same index is added when the definition names one.
			for (
				var
				i
					= 0;
				i
				<
				foreignKeyDefinition
					.ColumnNames
					.Count;
				i
					++
			)
			{
				foreignKeyColumnPosition
					+=
					10;

				var
				foreignKeyColumnObject
					= new
						JsonObject
						{
							["name"]
								=
								FindColumnByName
								(
									columns
									,
									foreignKeyDefinition
										.ColumnNames[
											i
										]
								)
									?
										.Name
								??
								foreignKeyDefinition
									.ColumnNames[
										i
									],
							["position"]
								=
								foreignKeyColumnPosition
									.ToString
									(
										"0000"
										,
										System
											.Globalization
											.CultureInfo
											.InvariantCulture
									)
						};

				// When ReferencedColumnNames is shorter than ColumnNames, the trailing columns get
				// no referencedColumn, and AddForeignKeyColumns then treats the whole key as
				// referencing the primary key.
				AddOptionalElement
				(
					foreignKeyColumnObject
					,
					"referencedColumn"
					,
					i
					<
					foreignKeyDefinition
						.ReferencedColumnNames
						.Count
						? foreignKeyDefinition
							.ReferencedColumnNames[
								i
							]
						: null
				);

				foreignKeyColumnsArray
					.Add
					(
						foreignKeyColumnObject
					);
			}

			// The referenced table is written as given here; it is resolved against the exported
			// tables only in AddForeignKeyColumns.
			var
			foreignKeyObject
				= new
					JsonObject
					{
						["name"]
							=
							foreignKeyDefinition
								.Name,
						["columns"]
							=
							foreignKeyColumnsArray,
						["referencedTable"]
							=
							foreignKeyDefinition
								.ReferencedTableName
					};

			AddOptionalElement
			(
				foreignKeyObject
					,
				"guarantee"
					,
				foreignKeyDefinition
					.Guarantee
						.ToString
						(
						)
			);

			AddOptionalElement
			(
				foreignKeyObject
			,
			"documentation"
			,
			foreignKeyDefinition
				.Description
			);

			foreignKeysArray
				.Add
				(
					foreignKeyObject
				);
		}

		if (
		foreignKeysArray
			.Count
		>
		0
		)
		{
			tableObject
				["foreignKeys"]
				=
				foreignKeysArray;
		}
	}

	/// <summary>
	/// Finds the column with the given name, ignoring case.
	/// </summary>
	private static DatabaseColumn? FindColumnByName(
		List<DatabaseColumn>
			columns
		, string
			name
	)
	{
		// Returns the first match, or null; callers then write the name they passed in.
		return
			columns
				.FirstOrDefault
				(
					c =>
						string
							.Equals
							(
								c
									.Name
								,
								name
								,
								StringComparison
									.OrdinalIgnoreCase
							)
				);
	}

	/// <summary>
	/// The column references of a key, each with the name as the driver shows it and a position.
	/// </summary>
	private static JsonArray GetColumnReferenceArray(
		IEnumerable<string>
			names
		, List<DatabaseColumn>
			columns
	)
	{
		var
		columnReferencesArray
			= new
				JsonArray
				(
				);

		var
		position
			= 0;

		foreach (
		var
		name
		in
		names
		)
		{
			position
				+=
				10;

			columnReferencesArray
				.Add
				(
					new
						JsonObject
						{
							// A name not found among the columns is written exactly as given.
							["name"]
								=
								FindColumnByName
								(
									columns
									,
									name
								)
									?
										.Name
								??
								name,
							["position"]
								=
								FormatPosition
								(
									position
								)
						}
				);
		}

		return
			columnReferencesArray;
	}

	/// <summary>
	/// Checks that a key names only columns given by the driver.
	/// </summary>
	/// <remarks>
	/// When a key names a column the driver does not give, the export flags the key to the operator, leaves it out
	/// of the model, and throws no exception.
	/// </remarks>
	private static bool VerifyColumnsPresent(
		IEnumerable<string>
			names
		, List<DatabaseColumn>
			columns
		, ObjectDefinition
			objectDefinition
		, GlobalState
			owner
		, ExecutionOptions
			executionOptions
		, string
			description
	)
	{
		// Matching ignores case, so a key naming 'order_id' counts as present when the driver
		// gives 'ORDER_ID'.
		var
		missing
			= names
				.Where
				(
					n =>
						!columns
							.Any
							(
								c =>
									string
										.Equals
										(
											c
												.Name
											,
											n
											,
											StringComparison
												.OrdinalIgnoreCase
										)
							)
				)
				.ToList
				(
				);

		// An empty name list has nothing missing and passes.
		if (
		missing
			.Count
		==
		0
		)
		{
			return
				true;
		}

		// All missing columns go into one trace line, each one quoted, for example "the driver
		// gives no column 'A', 'B'."
		DraritixTrace
			.WriteLine
			(
				owner
				,
				executionOptions
				,
				$"export_model: the {
					description
				} of '{
					objectDefinition
						.TableName
				}' is left out: the driver gives no column "
				+
				string
					.Join
					(
						", "
						,
						missing
							.Select
							(
								i =>
									"'" +
									i +
									"'"
							)
					)
				+
				"."
				,
				"itgendmj055"
					, // Message text not translated by design
				LoggingLevel
					.Warning
			);

		return
			false;
	}

	/// <summary>
	/// Checks the foreign keys against the tables in the export and completes their referenced columns.
	/// </summary>
	/// <remarks>
	/// A foreign key is left out with a note when it references a table outside the export, references columns that
	/// are no primary or unique key of that table, or joins columns of different data types. A foreign key that does
	/// not name a referenced column for each of its columns references the primary key, whose columns are filled in.
	/// </remarks>
	private static void AddForeignKeyColumns(
		GlobalState
			owner
		, ExecutionOptions
			executionOptions
		, JsonArray
			tables
	)
	{
		// Primary key and all keys per listed table.

		Dictionary
		<
			string,
			(List
				<
					string
				>
				primaryKey,
				List
				<
					HashSet
						<
							string
						>
				>
				keys
			)
		> keysByTable
		= new
			Dictionary
			<
				string,
				(List
					<
						string
					>
					primaryKey,
					List
					<
						HashSet
							<
								string
							>
					>
					keys
				)
			>
			(
				StringComparer
					.OrdinalIgnoreCase
			);

		// Holds, per table, the exported dataType of each column name. AddMissingForeignKeyColumns
		// compares these to find foreign keys that join columns of different types.
		Dictionary
			<
				string,
				Dictionary
				<
					string,
					string
				>
			>
			typesByTable
				= new
					Dictionary
					<
						string,
						Dictionary
						<
							string,
							string
						>
					>
					(
						StringComparer
							.OrdinalIgnoreCase
					);

		// First pass: collects for each exported table its primary key column names and every key,
		// primary and unique, as a case-insensitive set. A foreign key can then match a key in any
		// column order.
		foreach (
		var
		tableObject
		in
		tables
			.OfType
			<
				JsonObject
			>
			(
			)
		)
		{
			// The primary key is read from the element AddKeys wrote, so a primary key that
			// AddKeys dropped counts as none here.
			var
			primaryKey
				= GetColumnNames
				(
					tableObject[
						"primaryKey"
					]
						?[
							"columns"
						]
				);

			var
			keys
				= new
					List
					<
						HashSet
							<
								string
							>
					>
					(
					);

			if (
			primaryKey
				.Count
			>
			0
			)
			{
				keys
					.Add
					(
						new
							HashSet
							<
								string
							>
							(
								primaryKey
								,
								StringComparer
									.OrdinalIgnoreCase
							)
					);
			}

			// Each unique key written by AddKeys becomes one set of column names.
			foreach (
			var
			uniqueKeyObject
			in
			(
				tableObject[
					"uniqueKeys"
				]
				as
				JsonArray
				??
				[
				]
			)
			.OfType
			<
				JsonObject
			>
			(
			)
			)
			{
				keys
					.Add
					(
						new
							HashSet
							<
								string
							>
							(
								GetColumnNames
								(
									uniqueKeyObject[
										"columns"
									]
								)
								,
								StringComparer
									.OrdinalIgnoreCase
							)
					);
			}

			var
			tableName
				= tableObject[
					"name"
				]
					!
					.GetValue
					<
						string
					>
					(
					);

			// Table names are keyed ignoring case, and the first table with a name wins; a later
			// table whose name equals it ignoring case adds no keys or types.
			if (
			!keysByTable
				.ContainsKey
				(
					tableName
				)
			)
			{
				keysByTable
					[
						tableName
					]
					=
					(
						primaryKey
					,
					keys
					)
					;

				// The data type per column name; of columns with the same name, the first one counts.

				typesByTable[
					tableName
				] =
					(
						tableObject[
							"columns"
						]
						as
						JsonArray
						??
						[
						]
					)
					.OfType
					<
						JsonObject
					>
					(
					)
					.GroupBy
					(
						n =>
							n[
								"name"
							]
							?
								.GetValue
								<
									string
								>
								(
								)
							??
							string
								.Empty
						,
						StringComparer
							.Ordinal
					)
					.ToDictionary
					(
						w =>
							w.Key,
						ad =>
							ad
								.First
								(
								)[
									"dataType"
								]
							?
								.GetValue
								<
									string
								>
								(
								)
					);
			}
		}

		// Second pass: each foreign key is either dropped with a reason, or kept with every
		// column's referencedColumn filled in.
		foreach (
		var
		tableObject
		in
		tables
			.OfType
			<
				JsonObject
			>
			(
			)
		)
		{
			var
			foreignKeysArray
				=
				tableObject[
					"foreignKeys"
				] as
					JsonArray
				;

			if (
			foreignKeysArray
			==
			null
			)
			{
				continue;
			}

			// The loop runs over a ToList copy because keys that fail are removed from the array
			// inside the loop, which would otherwise change the collection being enumerated.
			foreach (
			var
			foreignKeyObject
			in
			foreignKeysArray
				.OfType
				<
					JsonObject
				>
				(
				)
				.ToList
				(
				)
			)
			{
				var
				referencedTableName
					=
					foreignKeyObject
						[
							"referencedTable"
						]
						?
							.GetValue
							<
								string
							>
							(
							)
					??
					string
						.Empty;

				string?
				reason
					=
					null
					;

				// The lookup ignores case, so a referencedTable 'orders' finds the exported
				// 'ORDERS'.
				if (
				!keysByTable
					.TryGetValue
					(
						referencedTableName
						,
						out
						var
						referencedKeys
					)
				)
				{
					reason
						=
						"references a table outside the export";
				}
				else
				{
					// Example: a key on CUST_ID and CUST_SITE that names a referenced column for
					// both references those two names. If either name is missing, the key
					// references the primary key of the referenced table instead.
					var
					referencedColumns
						= (
							foreignKeyObject[
								"columns"
							]
							as
							JsonArray
							??
							[
							]
						)
						.OfType
						<
							JsonObject
						>
						(
						)
						.ToList
						(
						);

					var
					referenced
						=
						// A key not naming a referenced column for each column references the primary key.

						referencedColumns
							.All
							(
								ae =>
									ae[
										"referencedColumn"
									]
									!=
									null
							)
							? referencedColumns
								.Select
								(
									af =>
										af[
											"referencedColumn"
										]!
											.GetValue
											<
												string
											>
											(
											)
								)
								.ToList
								(
								)
							: referencedKeys
								.primaryKey
							;

					// The key is kept only when it references as many columns as it has and those
					// names, in any order and ignoring case, form one whole key of the referenced
					// table. Referencing (ID) where the primary key is (ID, SITE) fails, and so
					// does a two-column key that falls back to a one-column primary key.
					if (
					referenced
						.Count
					!=
					referencedColumns
						.Count
					||
					!referencedKeys
						.keys
						.Any
						(
							ag =>
								ag
									.SetEquals
									(
										referenced
									)
						)
					)
					{
						// The referenced columns must form a primary or unique key of the referenced table.

						reason
							=
							"references (" +
							string
								.Join
								(
									", "
									,
									referenced
								)
							+
							"), which is no primary or unique key of it";
					}
					else
					{
						// Once a matching key is found, the column types are compared; a non-null
						// result is the reason for dropping the foreign key.
						reason
							= AddMissingForeignKeyColumns
							(
								tableObject
							,
							referencedColumns
							,
							referencedTableName
							,
							referenced
							,
							typesByTable
							);

						// Each column gets the matching referenced column; when the key fell back, that is the column of the referenced primary key.

						if (
						reason
						==
						null
						)
						{
							// Example: a key on (CUST_ID) with no referenced column, pointing to a
							// table whose primary key is (ID), gets referencedColumn 'ID'.
							for (
								var
								i
									= 0;
								i
								<
								referencedColumns
									.Count;
								i++
							)
							{
								var
								referencedColumnObject
									=
									referencedColumns[
										i
									];

								if (
								referencedColumnObject[
									"referencedColumn"
								]
									?.GetValue
									<
										string
									>
									(
									)
								!=
								referenced[
									i
								]
								)
								{
									referencedColumnObject[
										"referencedColumn"
									] =
										referenced[
											i
										];
								}
							}
						}
					}
				}

				if (
				reason
				!=
				null
				)
				{
					// Removes the key from this table's array; the foreignKeys element itself is
					// removed further down when no keys are left.
					foreignKeysArray
						.Remove
						(
							foreignKeyObject
						)
						;

					// The trace names the foreign key, its table, the referenced table and the
					// reason, as in "... is left out: it references a table outside the export."
					DraritixTrace
						.WriteLine
						(
							owner
							,
							executionOptions
							,
							$"export_model: the foreign key '{
								foreignKeyObject
									[
										"name"
									]
									?
										.GetValue
										<
											string
										>
										(
										)
							}' of '{
								tableObject[
									"name"
								]!
									.GetValue
									<
										string
									>
									(
									)
							}' to '{
								referencedTableName
							}' is left out: it {
								reason
							}."
							,
							"itgendmj055"
								, // Internal labeling - no translations
							LoggingLevel
								.Warning
						);
				}
			}

			// A table whose foreign keys were all dropped loses the element, just like a table
			// that never had any.
			if (
			foreignKeysArray
				.Count
			==
			0
			)
			{
				tableObject
					.Remove
					(
						"foreignKeys"
					);
			}
		}
	}

	/// <summary>
	/// Checks that each column of a foreign key has the data type of its referenced column.
	/// </summary>
	/// <returns>
	/// Why the foreign key is left out when a column and its referenced column have different known data types;
	/// otherwise null.
	/// </returns>
	private static string? AddMissingForeignKeyColumns(
		JsonObject
			tableObject
		, List
			<
				JsonObject
			>
			referencedColumns
		, string
			referencedTableName
		, List<string>
			referenced
		, Dictionary
			<
				string
			,
			Dictionary
			<
				string,
				string
			>
			>
			typesByTable
	)
	{
		// A table that is missing from typesByTable yields an empty lookup, so none of its column
		// types are known.
		Dictionary
		<
			string,
			string
		> ownTypes
			=
			typesByTable
				.TryGetValue
				(
					tableObject[
						"name"
					]!
						.GetValue
						<
							string
						>
						(
						)
					,
					out
					var
					ownTypesLookup
				)
				? ownTypesLookup
				: new
					Dictionary
					<
						string,
						string
					>
					(
						StringComparer
							.Ordinal
					);

		Dictionary
		<
			string,
			string
		> referencedTypes
			=
			typesByTable
				.TryGetValue
				(
					referencedTableName
					,
					out
					var
					referencedTypesLookup
				)
				? referencedTypesLookup
				: new
					Dictionary
					<
						string,
						string
					>
					(
						StringComparer
							.Ordinal
					);

		// Compares position by position: own column i against referenced[i], the list
		// AddForeignKeyColumns already matched to a key of the same length.
		for (
			var
			i
				= 0;
			i
			<
			referencedColumns
				.Count;
			i
				++
		)
		{
			// This is the name written in the key entry, which is the driver's spelling when the
			// column was found.
			var
			ownName
				= referencedColumns[
						i
				]["name"]
					?.GetValue
					<
						string
					>
					(
					)
				??
				string
					.Empty;

			string?
			ownType
				=
				ownTypes
					.TryGetValue
					(
						ownName
						,
						out
						var
						ownTypeLookup
					)
					? ownTypeLookup
					: null
					;

			string?
			referencedType
				=
				referencedTypes
					.TryGetValue
					(
						referenced[
							i
						]
						,
						out
						var
						referencedTypeLookup
					)
					? referencedTypeLookup
					: null
					;

			// Types are compared only when both are known. A name missing from either lookup
			// passes unchecked, and that includes a name in another case, since the column maps
			// compare ordinally. Example: 'CUST_ID' (int32) against 'ID' (int64) returns "joins
			// 'CUST_ID' (int32) to 'ID' (int64), a column of another type".
			if (
			ownType
			!=
			null
			&&
			referencedType
			!=
			null
			&&
			ownType
			!=
			referencedType
			)
			{
				return
				"joins '" +
				ownName
				+
				"' (" +
				ownType
				+
				") to '" +
				referenced[
					i
				]
				+
				"' (" +
				referencedType
				+
				"), a column of another type";
			}
		}

		// Null means no pair of known types differs, and the caller keeps the key.
		return
			null;
	}

	/// <summary>
	/// The column element of the data model: data type, labels, display settings, discretion, source and server-side support.
	/// </summary>
	private static JsonObject GetDataModelColumn(
		GlobalState
			owner
		, ExecutionOptions
			executionOptions
		, IDataProvider
			provider
		, ObjectDefinition
			objectDefinition
		, DatabaseColumn
			databaseColumn
		, int
			position
	)
	{
		// The format data type is computed first because maxLength, precision, scale and
		// nativeDataType below depend on it.
		var
		dataType
			=
			GetDataType
			(
				databaseColumn
					.DatabaseDataType
				,
				databaseColumn
					.DotnetDataType
			);

		var
		columnObject
			= new
				JsonObject
				{
					["name"]
						=
						databaseColumn
							.Name,
					["position"]
						=
						FormatPosition
						(
							position
						),
					["dataType"]
						=
						dataType
				};

		// A length is written only for 'varchar2' and 'char' columns with a positive maximum; a
		// zero or absent length gives no element.
		if (
		dataType
		==
		"varchar2"
		||
		dataType
		==
		"char"
		)
		{
			var
			maximumLength
				=
				databaseColumn
					.MaximumLengthCharacters;

			if (
			maximumLength
				.HasValue
			&&
			maximumLength
				.Value
			>
			0
			)
			{
				columnObject
					["maxLength"]
					=
					maximumLength
						.Value;
			}
		}

		// Precision and scale are written only for 'number' columns, and each only when it has a
		// value.
		if (
		dataType
		==
		"number"
		)
		{
			AddOptionalElement
			(
				columnObject
				,
				"precision"
				,
				databaseColumn
					.Precision
			);

			AddOptionalElement
			(
				columnObject
				,
				"scale"
				,
				databaseColumn
					.Scale
			);
		}

		// An unknown Nullable counts as nullable, so only a column known not to be nullable gets
		// 'nullable': false.
		AddFalseElement
		(
			columnObject
			,
			"nullable"
			,
			databaseColumn
				.Nullable
				.GetValueOrDefault
				(
					true
				)
		);

		// The original database type is written when set. Otherwise the database type is written
		// only when it differs from the exported one: a database type outside the format list with
		// .NET type 'string' exports 'varchar2' and keeps its database type here.
		AddOptionalElement
		(
			columnObject
			,
			"nativeDataType"
			,
			databaseColumn
				.OriginalDatabaseDataType
			??
			(
				databaseColumn
					.DatabaseDataType
				==
				dataType
					? null
					: databaseColumn
						.DatabaseDataType
			)
		);

		AddOptionalElement
		(
			columnObject
			,
			"dotnetDataType"
			,
			databaseColumn
				.DotnetDataType
		);

		AddOptionalElement
		(
			columnObject
			,
			"documentation"
			,
			databaseColumn
				.Documentation
		);

		AddOptionalElement
		(
			columnObject
			,
			"label"
			,
			databaseColumn
				.LabelSingular
		);

		AddOptionalElement
		(
			columnObject
			,
			"example"
			,
			databaseColumn
				.Example
		);

		AddOptionalElement
		(
			columnObject
			,
			"labelPlural"
			,
			databaseColumn
				.LabelPlural
		);

		AddOptionalElement
		(
			columnObject
			,
			"labelHeading"
			,
			databaseColumn
				.LabelHeading
		);

		AddOptionalElement
		(
			columnObject
			,
			"labelPrefix"
			,
			databaseColumn
				.LabelSingularPrefix
		);

		AddOptionalElement
		(
			columnObject
			,
			"labelPostfix"
			,
			databaseColumn
				.LabelSingularPostfix
		);

		AddOptionalElement
		(
			columnObject
			,
			"labelPluralPrefix"
			,
			databaseColumn
				.LabelPluralPrefix
		);

		AddOptionalElement
		(
			columnObject
			,
			"labelPluralPostfix"
			,
			databaseColumn
				.LabelPluralPostfix
		);

		// A display control outside the data model format is left out with a note.

		if (
		databaseColumn
			.DisplayControl
		!=
		null
		&&
		!DataModelFormat
			.DisplayControls
			.Contains
			(
				databaseColumn
					.DisplayControl
			)
		)
		{
			DraritixTrace
				.WriteLine
				(
					owner
					,
					executionOptions
					,
					$"export_model: the display control '{
						databaseColumn
							.DisplayControl
					}' of '{
						objectDefinition
							.TableName
					}.{
						databaseColumn
							.Name
					}' is left out: it is not one of {
						string
							.Join
							(
								", "
								,
								DataModelFormat
									.DisplayControls
							)
					}."
					,
					"itgendmj055"
						, // Message text not translated by design
					LoggingLevel
						.Warning
				);
		}
		else
		{
			// A null display control gives no element.
			AddOptionalElement
			(
				columnObject
				,
				"displayControl"
				,
				databaseColumn
					.DisplayControl
			);
		}

		AddOptionalElement
		(
			columnObject
			,
			"displayOrder"
			,
			databaseColumn
				.DisplayOrder
		);

		// These flags are compared with a newly constructed DatabaseColumn, so only settings that
		// differ from its defaults reach the model.
		AddDifferingElement
		(
			columnObject
			,
			"displayInResults"
			,
			databaseColumn
				.DisplayInResults
			,
			defaultColumn
				.DisplayInResults
		);

		AddDifferingElement
		(
			columnObject
			,
			"displayInRecord"
			,
			databaseColumn
				.DisplayInRecord
			,
			defaultColumn
				.DisplayInRecord
		);

		AddDifferingElement
		(
			columnObject
			,
			"displayInFilter"
			,
			databaseColumn
				.DisplayInFilter
			,
			defaultColumn
				.DisplayInFilter
		);

		AddDifferingElement
		(
			columnObject
			,
			"displayInLov"
			,
			databaseColumn
				.DisplayInLOV
			,
			defaultColumn
				.DisplayInLOV
		);

		AddDifferingElement
		(
			columnObject
			,
			"userChangeable"
			,
			databaseColumn
				.UserChangeable
			,
			defaultColumn
				.UserChangeable
		);

		AddDifferingElement
		(
			columnObject
			,
			"derivedValue"
			,
			databaseColumn
				.DerivedValue
			,
			defaultColumn
				.DerivedValue
		);

		// Minimum length and padding are compared with the default column in the same way but
		// written directly; padding is written as its ToString text.
		if (
		databaseColumn
			.MinimumLengthCharacters
		!=
		defaultColumn
			.MinimumLengthCharacters
		)
		{
			columnObject
				["minimumLength"]
				=
				databaseColumn
					.MinimumLengthCharacters;
		}

		AddDifferingElement
		(
			columnObject
			,
			"checkSpelling"
			,
			databaseColumn
				.CheckSpelling
			,
			defaultColumn
				.CheckSpelling
		);

		// Discretion is looked up by provider, table name and column. An Unclassified column gets
		// neither discretion element.
		var
		discretionType
			=
			DiscretionUtility
				.GetType
				(
					owner
					,
					executionOptions
					,
					provider
					,
					objectDefinition
						.TableName
					,
					databaseColumn
				);

		if (
		discretionType
		!=
		DiscretionType
			.Unclassified
		)
		{
			columnObject
				["discretionType"]
				=
				discretionType
					.ToString
					(
					);

			// The level depends on the provider and the discretion type, not on the column, and is
			// written as its level code.
			columnObject
				["discretionLevel"]
				=
				DiscretionUtility
					.GetLevelCode
					(
						DiscretionUtility
							.GetLevel
							(
								owner
								,
								executionOptions
								,
								provider
								,
								discretionType
							)
					);
		}

		AddOptionalElement
		(
			columnObject
			,
			"displayLengthAverage"
			,
			databaseColumn
				.DisplayLengthAverage
		);

		AddOptionalElement
		(
			columnObject
			,
			"displayLengthDeviation"
			,
			databaseColumn
				.DisplayLengthSD
		);

		if (
		databaseColumn
			.MinimumLengthPadding
		!=
		defaultColumn
			.MinimumLengthPadding
		)
		{
			columnObject
				["minimumLengthPadding"]
				=
				databaseColumn
					.MinimumLengthPadding
					.ToString
					(
					);
		}

		AddDifferingElement
		(
			columnObject
			,
			"fetchByDefault"
			,
			databaseColumn
				.FetchByDefault
			,
			defaultColumn
				.FetchByDefault
		);

		// Source path and additional info go into a nested object that is dropped when all of them
		// are empty.
		var
		sourceObject
			= new
				JsonObject
				{
				};

		AddOptionalElement
		(
			sourceObject
			,
			"path"
			,
			databaseColumn
				.SourcePath
		);

		AddOptionalElement
		(
			sourceObject
			,
			"additionalInfo1"
			,
			databaseColumn
				.SourceAdditionalInfo1
		);

		AddOptionalElement
		(
			sourceObject
			,
			"additionalInfo2"
			,
			databaseColumn
				.SourceAdditionalInfo2
		);

		AddOptionalElement
		(
			sourceObject
			,
			"additionalInfo3"
			,
			databaseColumn
				.SourceAdditionalInfo3
		);

		AddOptionalElement
		(
			columnObject
			,
			"source"
			,
			sourceObject
		);

		var
		serverSideObject
			= new
				JsonObject
				{
				};

		AddOptionalElement
		(
			serverSideObject
			,
			"filter"
			,
			databaseColumn
				.CanFilterServerSide
		);

		// Supported operators are collected in a fixed order, and a null flag counts as
		// unsupported. A column supporting only equals and contains gets ["equals", "contains"],
		// and one supporting none gets no operator array.
		var
		filterOperators
			= new
				List
				<
					string
				>
				(
				);

		AddFilterOperator
		(
			filterOperators
			,
			"equals"
			,
			databaseColumn
				.CanFilterServerSideEquals
		);

		AddFilterOperator
		(
			filterOperators
			,
			"not_equals"
			,
			databaseColumn
				.CanFilterServerSideNotEquals
		);

		AddFilterOperator
		(
			filterOperators
			,
			"less_than"
			,
			databaseColumn
				.CanFilterServerSideLessThan
		);

		AddFilterOperator
		(
			filterOperators
			,
			"less_than_or_equal"
			,
			databaseColumn
				.CanFilterServerSideLessThanOrEqual
		);

		AddFilterOperator
		(
			filterOperators
			,
			"greater_than"
			,
			databaseColumn
				.CanFilterServerSideGreaterThan
		);

		AddFilterOperator
		(
			filterOperators
			,
			"greater_than_or_equal"
			,
			databaseColumn
				.CanFilterServerSideGreaterThanOrEqual
		);

		AddFilterOperator
		(
			filterOperators
			,
			"contains"
			,
			databaseColumn
				.CanFilterServerSideContains
		);

		AddFilterOperator
		(
			filterOperators
			,
			"adjacent_terms"
			,
			databaseColumn
				.CanFilterServerSideAdjacentTerms
		);

		AddFilterOperator
		(
			filterOperators
			,
			"all_terms"
			,
			databaseColumn
				.CanFilterServerSideAllTerms
		);

		AddFilterOperator
		(
			filterOperators
			,
			"any_term"
			,
			databaseColumn
				.CanFilterServerSideAnyTerm
		);

		if (
		filterOperators
			.Count
		>
		0
		)
		{
			serverSideObject
				["filterOperators"]
				=
				new
					JsonArray
					(
						filterOperators
							.Select
							<
								string,
								JsonNode?
							>
							(
								p =>
									JsonValue
										.Create
										(
											p
										)
							)
							.ToArray
							(
							)
					);
		}

		AddOptionalElement
		(
			serverSideObject
			,
			"scan"
			,
			databaseColumn
				.CanScanServerSide
		);

		AddOptionalElement
		(
			serverSideObject
			,
			"sort"
			,
			databaseColumn
				.CanSortServerSide
		);

		// serverSide is dropped when it received no filter flag, operators, scan or sort.
		AddOptionalElement
		(
			columnObject
			,
			"serverSide"
			,
			serverSideObject
		);

		AddOptionalElement
		(
			columnObject
			,
			"influencesInsert"
			,
			databaseColumn
				.InfluencesInsert
		);

		AddOptionalElement
		(
			columnObject
			,
			"presenceRequiredOnUpdate"
			,
			databaseColumn
				.PresenceRequiredOnUpdate
		);

		AddOptionalElement
		(
			columnObject
			,
			"pseudoColumn"
			,
			databaseColumn
				.IsPseudoColumn
		);

		return
			columnObject;
	}

	/// <summary>
	/// The data type of the data model format: the database data type when the format has it, otherwise derived from the .NET data type.
	/// </summary>
	public static string GetDataType(
		string
			databaseDataType
		, string
			dotnetDataType
	)
	{
		// A database type the format already lists passes through unchanged. Other types fall back
		// to the .NET type name, which the switch matches case-sensitively, so 'Int32' reaches the
		// default 'varchar2'.
		if (
		databaseDataType
		!=
		null
		&&
		DataModelFormat
			.DataTypes
			.Contains
			(
				databaseDataType
			)
		)
		{
			return
				databaseDataType;
		}

		switch (
		dotnetDataType
		)
		{
			case "boolean":
				return
					"boolean";

			// byte (0 to 255) and sbyte (-128 to 127) both fit in int16.
			case "byte":
			case "sbyte":
			case "int16":
				return
					"int16";

			// Each unsigned type maps to the next wider signed type that holds its full range:
			// uint16 up to 65535 fits int32, and uint32 up to 4294967295 fits int64.
			case "int32":
			case "uint16":
				return
					"int32";

			case "int64":
			case "uint32":
				return
					"int64";

			// uint64 can exceed the int64 maximum, so like decimal it maps to number.
			case "decimal":
			case "uint64":
				return
					"number";

			case "float":
			case "double":
				return
					"double";

			case "guid":
				return
					"guid";

			// On this path, a database type of exactly 'date' gives 'date'; any other gives
			// 'datetime'.
			case "datetime":
				return
					databaseDataType
					==
					"date"
						? "date"
						: "datetime";

			case "datetimeoffset":
				return
					"datetimeoffset";

			case "byte[]":
				return
					"blob";

			case "char":
				return
					"char";

			// Any other .NET type name, null and 'string' included, becomes varchar2.
			default:
				return
					"varchar2";
		}
	}

	/// <summary>
	/// Converts a LIKE-style pattern into an anchored regular expression; % and _ are wild cards and \ escapes the next character.
	/// </summary>
	public static string LikeToRegex(
		string
			like
	)
	{
		// The '^' here and the final '$' make the pattern match the whole name, as SQL LIKE does.
		var
		regexBuilder
			= new
				StringBuilder
				(
					"^"
				);

		for (
			var
			i
				= 0;
			i
			<
			like
				.Length;
			i
				++
		)
		{
			var
			character
				=
				like[
					i
				];

			// A backslash makes the next character literal. A trailing backslash has no next
			// character, so it falls to the last branch and matches a literal backslash.
			if (
			character
			==
			'\\'
			&&
			i
			+ 1
			<
			like
				.Length
			)
			{
				i
					++;

				regexBuilder
					.Append
					(
						Regex
							.Escape
							(
								like[
									i
								]
									.ToString
									(
									)
							)
					);
			}
			else if (
			character
			==
			'%'
			)
			{
				// % matches any run of characters, including none.
				regexBuilder
					.Append
					(
						".*"
					);
			}
			else if (
			character
			==
			'_'
			)
			{
				// _ matches exactly one character.
				regexBuilder
					.Append
					(
						'.'
					);
			}
			else
			{
				// Every other character is regex-escaped, so '.' or '(' in a table name matches
				// only itself. Example: 'CUST\_%' gives '^CUST_.*$', where the escaped underscore
				// is literal.
				regexBuilder
					.Append
					(
						Regex
							.Escape
							(
								character
									.ToString
									(
									)
							)
					);
			}
		}

		return
			regexBuilder
				.Append
				(
					'$'
				)
				.ToString
				(
				);
	}

	/// <summary>
	/// The kind of object in the data model format for a table type.
	/// </summary>
	private static string TableTypeToKind(
		string?
			tableType
	)
	{
		// Matching uses the lower-cased type, so 'VIEW' and 'View' both give 'view'; null and
		// unlisted types give 'table'.
		switch (
		tableType
			?.ToLowerInvariant
			(
			)
		)
		{
			case "view":
			case "system view":
			case "base view":
				return
					"view";

			case "tablefunction":
			case "piplinedtablefunction":
				return
					"table_function";

			default:
				return
					"table";
		}
	}

	/// <summary>
	/// Writes at least four digits: 10 gives '0010', and the 1000th position, 10000, gives '10000'.
	/// </summary>
	private static string FormatPosition(
		int
			position
	)
	{
		return
			position
				.ToString
				(
					"0000"
					,
					System
						.Globalization
						.CultureInfo
						.InvariantCulture
				);
	}

	/// <summary>
	/// Adds the operator only when supported is true; null and false add nothing.
	/// </summary>
	private static void AddFilterOperator(
		List<string>
			filterOperators
		, string
			filterOperator
		, bool?
			supported
	)
	{
		if (
		supported
			.GetValueOrDefault
			(
			)
		)
		{
			filterOperators
				.Add
				(
					filterOperator
				);
		}
	}

	/// <summary>
	/// Skips null and empty strings, so a blank label or description leaves no element.
	/// </summary>
	private static void AddOptionalElement(
		JsonObject
			jsonObject
		, string
			elementName
		, string?
			value
	)
	{
		if (
		!string
			.IsNullOrEmpty
			(
				value
			)
		)
		{
			jsonObject
				[elementName]
				=
				value;
		}
	}

	/// <summary>
	/// The nullable overloads write any value that is present, zero included.
	/// </summary>
	private static void AddOptionalElement(
		JsonObject
			jsonObject
		, string
			elementName
		, long?
			value
	)
	{
		if (
		value
			.HasValue
		)
		{
			jsonObject
				[elementName]
				=
				value
					.Value;
		}
	}

	private static void AddOptionalElement(
		JsonObject
			jsonObject
		, string
			elementName
		, double?
			value
	)
	{
		if (
		value
			.HasValue
		)
		{
			jsonObject
				[elementName]
				=
				value
					.Value;
		}
	}

	/// <summary>
	/// A bool? holding false is written here, unlike the plain bool overload below, which writes
	/// only true.
	/// </summary>
	private static void AddOptionalElement(
		JsonObject
			jsonObject
		, string
			elementName
		, bool?
			value
	)
	{
		if (
		value
			.HasValue
		)
		{
			jsonObject
				[elementName]
				=
				value
					.Value;
		}
	}

	/// <summary>
	/// Adds the element only when true.
	/// </summary>
	private static void AddOptionalElement(
		JsonObject
			jsonObject
		, string
			elementName
		, bool
			value
	)
	{
		if (
		value
		)
		{
			jsonObject
				[elementName]
				=
				true;
		}
	}

	/// <summary>
	/// Adds the element only when false.
	/// </summary>
	private static void AddFalseElement(
		JsonObject
			jsonObject
		, string
			elementName
		, bool
			value
	)
	{
		if (
		!value
		)
		{
			jsonObject
				[elementName]
				=
				false;
		}
	}

	/// <summary>
	/// Adds the element only when the value differs from the default.
	/// </summary>
	private static void AddDifferingElement(
		JsonObject
			jsonObject
		, string
			elementName
		, bool
			value
		, bool
			defaultValue
	)
	{
		if (
		value
		!=
		defaultValue
		)
		{
			jsonObject
				[elementName]
				=
				value;
		}
	}

	/// <summary>
	/// Adds the nested object only when it has elements.
	/// </summary>
	private static void AddOptionalElement(
		JsonObject
			jsonObject
		, string
			elementName
		, JsonObject
			value
	)
	{
		if (
		value
			.Count
		>
		0
		)
		{
			jsonObject
				[elementName]
				=
				value;
		}
	}

	/// <summary>
	/// The column names of a column reference array; an absent array gives no names.
	/// </summary>
	internal static List<string> GetColumnNames(
		JsonNode?
			columns
	)
	{
		// A node that is not an array, null included, gives an empty list. Entries that are not
		// objects are skipped, and an entry without a name gives an empty string.
		var
		columnsArray
			=
			columns
			as
			JsonArray
			??
			new
				JsonArray
				(
				);

		return
			columnsArray
				.OfType
				<
					JsonObject
				>
				(
				)
				.Select
				(
					c =>
						c[
							"name"
						]
							?.GetValue
							<
								string
							>
							(
							)
						??
						string
							.Empty
				)
				.ToList
				(
				);
	}
}
