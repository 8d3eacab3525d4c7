using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using System.Xml;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
///     Provider based upon HTTP calls.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
	/// <summary>
	///     Creates a collection with all columns which appear in the result, but are not defined in the XML schema.
	/// </summary>
	/// <param name="owner">Executor related to these pseudo columns.</param>
	/// <param name="executionOptions">Resulting sequence delegate.</param>
	/// <param name="objectDefinition">Definition of XSD object.</param>
	/// <param name="idCounter">Unique ID counter based on order for pseudo columns.</param>
	/// <returns>New collection of pseudo columns.</returns>
	protected override XmlDatabaseColumnDefinitionCollection GetPseudoColumnDefinitions(
		GlobalState owner,
		ExecutionOptions executionOptions,
		XmlObjectDefinition objectDefinition,
		ref int idCounter
	)
	{
		// Each column takes the current idCounter value and advances it, so the caller's counter
		// continues after the last pseudo column. Entering with 10 for a partition-specific
		// BalanceLines table gives IDs 10 to 16 and leaves the counter at 17.
		XmlDatabaseColumnDefinitionCollection result
			= new XmlDatabaseColumnDefinitionCollection(owner, executionOptions);

		XmlGetValueDelegate getValueDelegate
			= GetPseudoRowNumberColumn;

		// The row number column is added for every object, also when objectDefinition is null, and
		// always takes the first ID handed out here.
		AddToResult(
			owner,
			executionOptions,
			result, new XmlDatabaseColumnDefinition(
				owner,
				executionOptions,
				idCounter++,
				PSEUDO_COLUMN_ROWNUM,
				"int64",
				"int64",
				null,
				System.Xml.Schema.XmlTypeCode.Long,
				null,
				null,
				null,
				"{res:fenladex_row_number}",
				"{res:fenladex_xml_row_number_def}",
				false,
				false,
				getValueDelegate)
		);

		// ReSharper disable once InvertIf
		if (objectDefinition is { IsPartitionSpecific: true })
		{
			// Division columns are added only when the definition is partition specific. A null
			// definition skips these and the table-specific columns below.
			AddToResult(
				owner,
				executionOptions,
				result, new XmlDatabaseColumnDefinition(
					owner,
					executionOptions,
					idCounter++,
					"DIVISION_HID",
					"int64",
					"int64",
					null,
					System.Xml.Schema.XmlTypeCode.Long,
					null,
					null,
					null,
					"{res:fenladex_eol_division_hid}",
					"{res:fenladex_eol_division_hid_def}",
					false,
					false,
					GetPseudoDivisionHumanIdColumn)
			);

			AddToResult(
				owner,
				executionOptions,
				result, new XmlDatabaseColumnDefinition(
					owner,
					executionOptions,
					idCounter++,
					"DIVISION_NAME",
					"string",
					"varchar2",
					null,
					System.Xml.Schema.XmlTypeCode.String,
					240,
					null,
					null,
					"{res:fenladex_eol_division_name}",
					"{res:fenladex_eol_division_name_def}",
					false,
					false,
					GetPseudoDivisionNameColumn)
			);

			AddToResult(
				owner,
				executionOptions,
				result, new XmlDatabaseColumnDefinition(
					owner,
					executionOptions,
					idCounter++,
					"DIVISION_CODE",
					"string",
					"varchar2",
					null,
					System.Xml.Schema.XmlTypeCode.String,
					null,
					null,
					null,
					"{res:fenladex_eol_division_code}",
					"{res:fenladex_eol_division_code_def}",
					false,
					false,
					GetPseudoDivisionCodeColumn)
			);

			// The interface URL depends on the execution options, so it is bound through a lambda
			// instead of a method group like the other columns.
			AddToResult(
				owner,
				executionOptions,
				result, new XmlDatabaseColumnDefinition(
					owner,
					executionOptions,
					idCounter++,
					"INTERFACE_URL",
					"string",
					"varchar2",
					null,
					System.Xml.Schema.XmlTypeCode.AnyUri,
					4000,
					null,
					null,
					"{res:fenladex_eol_interface_url}",
					"{res:fenladex_eol_interface_url_def}",
					false,
					false,
					x => x.GetPseudoInterfaceUrlColumn(executionOptions))
			);
		} // partition specific object

		// ReSharper disable once InvertIf
		if (objectDefinition != null)
		{
			// A string switch compares ordinally and case-sensitively, so a table name differing
			// only in casing gets no table-specific columns. Tables not listed get only the
			// columns above.
			switch (objectDefinition.TableName)
			{
				// All general ledger classification tables share the one scheme code column.
				case "GLAccountCategories":
				case "GLAccountClassifications":
				case "GLAccountClassificationSchemes":
				case "GLClassificationMemberAccounts":
				case "GLAccountClassificationsLevel1":
				case "GLAccountClassificationsLevel2":
				case "GLAccountClassificationsLevel3":
				case "GLAccountClassificationsLevel4":
				case "GLAccountClassificationsLevel5":
				case "GLAccountClassificationsLevel6":
				case "GLAccountClassificationsLevel7":
				case "GLAccountClassificationsLevel8":
				case "GLAccountClassificationSchemeTranslations":
				case "GLAccountClassificationRelations":
				case "GLClassificationMemberClassifications":
				{
					AddToResult(
						owner: owner,
						executionOptions: executionOptions,
						result: result,
						column: new XmlDatabaseColumnDefinition(
							owner: owner,
							executionOptions: executionOptions,
							colid: idCounter++,
							name: "glschemecode",
							dotnetDataType: "string",
							oracleDataType: "varchar2",
							providerSpecificOracleDataType: null,
							xmlSchemaDataType: System.Xml.Schema.XmlTypeCode.String,
							width: null,
							radix: null,
							scale: null,
							humanReadableDescription: "{res:fenladex_general_ledger_scheme_code}",
							description: null,
							isNullable: true,
							isJoinEquivalent: false,
							DelegateGetValueDelegate: GetPseudoGeneralLedgerSchemeCodeColumn)
					);
					break;
				}

				// All balance line variants get the same balance and previous-years columns.
				case "BalanceLinesCostAnalysis":
				case "BalanceLinesPerPeriodProcessed":
				case "BalanceLinesPerPeriod":
				case "BalanceLinesProcessed":
				case "BalanceLines":
				case "BalanceLinesCostAnalysisProcessed":
				case "BalanceLinesPerPeriodCostAnalysis":
				case "BalanceLinesPerPeriodCostAnalysisProcessed":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"BALANCE",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							null,
							null,
							"{res:fenladex_eol_balance}",
							null,
							false,
							false,
							GetPseudoBalolumColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"prevyears",
							"int32",
							"int32",
							null,
							System.Xml.Schema.XmlTypeCode.Integer,
							null,
							null,
							null,
							"{res:fenladex_previous_years_included}",
							null,
							true,
							false,
							GetPseudoPreviousYearsIncludedColumn)
					);

					break;
				}

				// AR and AP outstanding items get the same three columns and value delegates,
				// differing only in which columns are nullable.
				case "AROutstandingItems":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"DAYS_OVERDUE",
							"int64",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Long,
							null,
							(short?)Draritix.Data.DotnetDataType.Int64Scale,
							(short?)Draritix.Data.DotnetDataType.Int64Precision,
							"{res:fenladex_eol_days_overdue}",
							null,
							false,
							false,
							GetPseudoDaysOverdueColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"INVOICEAMTDC_WEIGHTED",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							null,
							null,
							"{res:fenladex_eol_weighted_invoice_amount}",
							null,
							false,
							false,
							GetPseudoInvoiceamtdcWeightedColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"OUTSTANDINGAMTDC_WEIGHTED",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							null,
							null,
							"{res:fenladex_eol_weighted_outstanding_amount}",
							null,
							true,
							false,
							GetPseudoOutstandingamtdcWeightedColumn)
					);
					break;
				}

				case "APOutstandingItems":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"DAYS_OVERDUE",
							"int64",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Long,
							null,
							(short?)Draritix.Data.DotnetDataType.Int64Scale,
							(short?)Draritix.Data.DotnetDataType.Int64Precision,
							"{res:fenladex_eol_days_overdue}",
							null,
							true,
							false,
							GetPseudoDaysOverdueColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"INVOICEAMTDC_WEIGHTED",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							null,
							null,
							"{res:fenladex_eol_weighted_invoice_amount}",
							null,
							true,
							false,
							GetPseudoInvoiceamtdcWeightedColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"OUTSTANDINGAMTDC_WEIGHTED",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							null,
							null,
							"{res:fenladex_eol_weighted_outstanding_amount}",
							null,
							true,
							false,
							GetPseudoOutstandingamtdcWeightedColumn)
					);
					break;
				}

				case "StockPositions":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"PROJECTEDQUANTITY",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							0,
							15,
							"{res:fenladex_eol_projected_quantity}",
							null,
							false,
							false,
							GetPseudoProjectedQuantityColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"PLANNING_CHANGE",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							0,
							15,
							"{res:fenladex_eol_planning_change}",
							null,
							false,
							false,
							GetPseudoPlanningChange)
					);
					break;
				}

				case "TimeTransactions":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"PRICE_TOTAL_VALUE",
							"decimal",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Decimal,
							null,
							0,
							15,
							"{res:fenladex_eol_total_value}",
							null,
							false,
							false,
							GetPseudoTotalValue)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"PROJECT_TYPE_DESCRIPTION",
							"string",
							"varchar2",
							null,
							System.Xml.Schema.XmlTypeCode.Text,
							null,
							null,
							null,
							"{res:fenladex_eol_project_type_description}",
							null,
							true,
							false,
							GetPseudoProjectTypeDescription)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"LABEL",
							"string",
							"varchar2",
							null,
							System.Xml.Schema.XmlTypeCode.Text,
							null,
							null,
							null,
							"{res:fenladex_eol_label}",
							null,
							false,
							false,
							GetPseudoLabel)
					);
					break;
				}

				case "Items":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"image_binarydata_size",
							"int64",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Long,
							null,
							0,
							15,
							"{res:fenladex_image_size_bytes}",
							null,
							true,
							false,
							GetPseudoImageSizeBytes)
					);
					break;
				}

				case "BillOfMaterialItemDetails":
				{
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"billofmaterialitemdetails_billofmaterial_item_id_attr_guid",
							"guid",
							"guid",
							null,
							System.Xml.Schema.XmlTypeCode.String,
							null,
							null,
							null,
							null,
							null,
							true,
							false,
							GetPseudoBillOfMaterialItemIdColumn)
					);
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"item_id_attr_guid",
							"guid",
							"guid",
							null,
							System.Xml.Schema.XmlTypeCode.String,
							null,
							null,
							null,
							null,
							null,
							true,
							false,
							GetPseudoItemIdColumn)
					);
					break;
				}

				case "MatchSetLines":
				{
					// Lines with the same pseudo_id value belong to one match set, as the column
					// description states.
					AddToResult(
						owner,
						executionOptions,
						result, new XmlDatabaseColumnDefinition(
							owner,
							executionOptions,
							idCounter++,
							"pseudo_id",
							"int64",
							"number",
							null,
							System.Xml.Schema.XmlTypeCode.Long,
							null,
							0,
							15,
							"{res:fenladex_artificial_id}",
							"Artificial ID to correlate match set lines that together form one match set. An identical pseudo ID value means that the lines belong to one match set.",
							false,
							false,
							GetPseudoMatchSetLineArtificialIdColumn)
					);
					break;
				}
			}
		}

		return result;
	}

	/// <summary>
	///     Computes server-side filters so only the needed records will be received regarding performance.
	/// </summary>
	/// <param name="owner">Executor related to this step.</param>
	/// <param name="executionOptions">Sequence delegate for resulting objects.</param>
	/// <param name="sqlExecutionStep">Detailed properties regarding this step.</param>
	/// <param name="topic">Topic to derive the web service endpoint.</param>
	/// <param name="requestedTable">Requested table name as known to caller.</param>
	/// <param name="xmlObjectDefinition">Definition of the requested table.</param>
	/// <param name="queryObject">Object containing query logic.</param>
	/// <param name="fields">Fields to be read.</param>
	/// <param name="serverSideFilters">Object to place the query filters in.</param>
	/// <returns>URL parameters to include in a request to the web service.</returns>
	protected override string GetServerSideFilters(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string topic,
		string requestedTable,
		XmlObjectDefinition xmlObjectDefinition,
		QueryObject queryObject,
		XmlDatabaseColumnDefinitionCollection fields,
		out ServerSideFilters? serverSideFilters
	)
	{
		// Any failure, including the parameter checks below, gets the topic, requested table and
		// object name attached to the exception Data. It is then rethrown with a bare throw, so
		// the stack trace is kept.
		try
		{
			#region Validate parameters.

			if (string.IsNullOrEmpty(topic))
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgenexl076",
					"Missing topic."
				);
			}

			if (string.IsNullOrEmpty(requestedTable))
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgenexl077",
					"Missing requested table."
				);
			}

			if (xmlObjectDefinition == null)
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgenexl074",
					"Missing XML object definition."
				);
			}

			if (fields == null)
			{
				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgenexl075",
					"Missing fields."
				);
			}

			#endregion // Validate parameters.

			StringBuilder index = new StringBuilder(128);

			// Without defined server-side filter fields the set starts empty.
			if (xmlObjectDefinition.ServerSideFilterFields == null)
			{
				serverSideFilters = new ServerSideFilters();
			}
			else
			{
				// Start with fields which can only be filtered server-side.

				serverSideFilters = new ServerSideFilters(
					from server in xmlObjectDefinition.ServerSideFilterFields
					where server.IsConditional == false
					select server);
			}

			// Without a query object only the unconditional server-side filters are sent.
			if (queryObject != null)
			{
				// Tracks names whose existing entry was dropped because the query supplied a
				// different value. Names are matched with the column name comparer, so a later
				// equality filter on such a name adds no new entry.
				HashSet<string> serverSideFiltersAdded
					= new HashSet<string>(SqlUtility.ColumnNameComparer);

				// Find possible server-side filters.

				SimpleFilters filters = queryObject.GetAllFilters();

				foreach (
					SimpleFilter filter in filters)
				{
					// Filters without a field are not considered for server-side filtering.
					if (filter.Field != null)
					{
						string columnName = filter.Field.Name;

						if (string.IsNullOrEmpty(columnName))
						{
							throw new DraritixSystemException(
								owner,
								executionOptions,
								"itgenexl078",
								$"The field name is missing on the filter '{filter}'."
							);
						}

						// Division filtering must be translated in a URL parameter option rather than
						// a select parameter!

						if (string.Equals(columnName, "division", StringComparison.OrdinalIgnoreCase))
						{
							// Filter on all object, 'partition' or division is already handled.

							continue;
						}

						// Find path to place server-side filter.

						if (xmlObjectDefinition.TryGetServerSideFilter(owner, executionOptions, columnName,
							    out ServerSideFilter serverSideFilter))
						{
							// Relying on server-side filter instead of standard filters?

							if (filter.CompareOperator ==
							    CompareOperator.Equal && serverSideFilter != null)
							{
								// Remove server-side filter to prevent duplicates.

								serverSideFilters.Remove(serverSideFilter);

								// Find any existing server-side filter with possibly a deviating parameter value.

								ServerSideFilter? existingServerSideFilter =
									(from existingCandidate in serverSideFilters
										where string.Equals(columnName, existingCandidate.Name,
											StringComparison.OrdinalIgnoreCase)
										select existingCandidate).FirstOrDefault();

								// Overwrite existing server-side filter.

								if (existingServerSideFilter != null)
								{
									// An existing entry whose default value equals the filter
									// value under a case-sensitive compare is kept as it is.
									if (!GenericDataComparer.CaseSensitiveVariant.Equals(existingServerSideFilter
										    .DefaultValue, filter.Value))
									{
										serverSideFiltersAdded.Add(existingServerSideFilter.Name);
										serverSideFilters.Remove(existingServerSideFilter);
									}
								} // Default is specified as parameter and not specified in a server-side filter.
								else if (!serverSideFiltersAdded.Contains(serverSideFilter.Name))
								{
									// The new entry keeps the definition's path and deviating
									// names but carries the query's value as its default value,
									// which is the value written into the URL below.
									serverSideFilters.Add(
										new ServerSideFilter(
											owner,
											executionOptions,
											serverSideFilter.Name,
											filter.Value,
											serverSideFilter.Path,
											serverSideFilter.DeviatingNames));
								}
							}
						}
						else
						{
							// Check for wrong name to ensure a proper error rather than an expression error.

							fields.FieldsByName.TryGetValue(columnName, out XmlDatabaseColumnDefinition? definition);

							if (definition == null)
							{
								string hints = GetHintsForColumn(owner, executionOptions, fields.Fields, columnName, 256);

								throw new ValidationException(
									owner,
									executionOptions,
									"itgenexl015",
									StringifyFormat.FormatSafe(
										((ITranslator)Helpers.Translations).GetTranslationOfKey(
											owner,
											executionOptions,
											"fenladex_unknown_column_with_tip_par3"),
										columnName,
										requestedTable,
										string.IsNullOrEmpty(hints) ? string.Empty : " " + StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1"), hints)));
							}
						}
					}
				}
			}

			// Validate that there is no duplicates.

			List<string> duplicateServerSideFilterNames
				= (from combined in serverSideFilters
					select combined.Name).GroupBy(x => x).Where(x => x.Count() > 1)
				.Select(x => x.Key).ToList();

			// Names are grouped with the default string comparer, which is ordinal and
			// case-sensitive, so names differing only in casing are not reported as duplicates.
			if (duplicateServerSideFilterNames.Any())
			{
				string list
					= StringifyFormat.JoinNull(", ", duplicateServerSideFilterNames);

				throw new DraritixSystemException(
					owner,
					executionOptions,
					"itgenexl108",
					"The server-side filters contain multiple entries for a number of names.",
					description:
					$"Please provide at most one server-side filter for: {list}."
				);
			}

			// Each parameter is prefixed with an ampersand, so the result is empty when there are
			// no filters and can otherwise be appended as is after other parameters, e.g.
			// "&Params_Year=2024".
			foreach (ServerSideFilter filter in serverSideFilters)
			{
				index.Append("&");

				index.Append(
					GetIndexForFilter(owner, executionOptions, filter.Name, filter.DefaultValue)
				);
			}

			return index.ToString();
		}
		catch (Exception e)
		{
			e.Data.AddOrKeepUntyped(
				owner, executionOptions,
				"draritix-exactonline-server-side-filter-topic",
				topic
			);

			e.Data.AddOrKeepUntyped(
				owner, executionOptions,
				"draritix-exactonline-server-side-filter-requested-table",
				requestedTable
			);

			// The definition can be null here when its own check threw, hence the null-conditional
			// call.
			e.Data.AddOrKeepUntyped(
				owner, executionOptions,
				"draritix-exactonline-server-side-filter-object-name",
				xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
			);

			throw;
		}
	}

	/// <summary>
	///     Produces a filtered URL.
	/// </summary>
	/// <param name="owner">Executor related to this logging.</param>
	/// <param name="executionOptions">Resulting sequence delegate.</param>
	/// <param name="parameterName">Name of the parameter as defined in Exact Online to the key function.</param>
	/// <param name="parameterValue">Value for the parameter.</param>
	/// <returns>URL query fragment.</returns>
	private string GetIndexForFilter(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string parameterName,
		object? parameterValue
	)
	{
		// The division flag is discarded, as callers of this overload only need the query
		// fragment.
		return GetIndexForFilter(owner, executionOptions, parameterName, parameterValue, out _);
	}

	/// <summary>
	///     Produces a filtered URL.
	/// </summary>
	/// <param name="owner">Executor related to this logging.</param>
	/// <param name="executionOptions">Resulting sequence delegate.</param>
	/// <param name="parameterName">Name of the parameter as defined in Exact Online to the key function.</param>
	/// <param name="parameterValue">Value for the parameter.</param>
	/// <param name="isDivisionFilter">Deduced from the provided filter values.</param>
	/// <returns>URL query fragment.</returns>
	private string GetIndexForFilter(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string parameterName,
		object? parameterValue,
		out bool isDivisionFilter
	)
	{
		StringBuilder result = new StringBuilder(32);

		string urlParameterName;

		const string division = "_Division_";

		// Both division and division_code map to the single _Division_ parameter, and names
		// compare case-insensitively. Any other name gets the Params_ prefix, so "Year" becomes
		// "Params_Year".
		if (string.Equals(parameterName, "division", StringComparison.OrdinalIgnoreCase))
		{
			urlParameterName = division;
			isDivisionFilter = true;
		}
		else if (string.Equals(parameterName, "division_code", StringComparison.OrdinalIgnoreCase))
		{
			urlParameterName = division;
			isDivisionFilter = true;
		}
		else
		{
			urlParameterName = "Params_" + parameterName;
			isDivisionFilter = false;
		}

		// Name and value are encoded separately, so only the joining equals sign stays literal.
		result.Append(HttpHelper.UrlEncode(owner, executionOptions, urlParameterName));
		result.Append("=");
		result.Append(HttpHelper.UrlEncode(owner, executionOptions, DataUtility.ConvertToString(owner, executionOptions, parameterValue)));

		return result.ToString();
	}
}
