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

				IEnumerable<SimpleFilter> filters = queryObject.GetAllFilters();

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
							    CompareOperator.Equals && serverSideFilter != null)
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
					parameter1:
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
