/*
 * For one partition, posts a request and yields the rows it collected when the object's table name
 * equals am. Every other table is read through the inherited ODataProvider browse, and its rows
 * are yielded again one by one. A second iterator yields an empty sequence.
 */
using System;
using System.Collections.Generic;

using Draritix.Data.Converter;
using Draritix.Data.Exceptions;
using Draritix.Data.Providers.DataDefinitions;
using Draritix.Data.Providers.OData;

using Draritix.Data.Util;
using Draritix.Persistence;
using Draritix.Types;

namespace Draritix.Data.Providers.Chargebee;

public partial class ChargebeeProvider : Draritix.Data.Providers.OData.ODataProvider
{
	internal IEnumerable<NamedArray> BrowsePostedDataOnePartition(Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, string serviceUrl, string partitionCode, string dataPath, List<JsonWalkInfo> jsonWalkInfos, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection columns, QueryObject queryObject, ParameterList parameters, SqlExecutionStep step, string resultPath, HashSet<string> columnNames)
	{
		// Only this exact table name takes the POST path, and the string comparison is
		// case-sensitive.
		if (objectDefinition.TableName == am)
		{
			var additionalResultInformation = new AdditionalResultInformation();

			string url;

			// With a non-empty placeholder, every occurrence in serviceUrl is replaced by
			// partitionCode; otherwise the URL is used as given.
			if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
			{
				url = serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
			}
			else
			{
				url = serviceUrl;
			}

			string requestUrl = url;

			// Headers and body text start null and the counters start at zero; body, rowCount and
			// contentLength are passed by ref so the call can update them.
			Dictionary<string, string> headers = null;
			byte[] body = null;
			string bodyText = null;
			long contentLength = 0;
			int rowCount = 0;

			List<NamedArray> rows = new List<NamedArray>();

			// Rows are appended to rows during this call, so the caller receives nothing until the
			// whole response has been read.
			var response = PostAndReadDataFromServiceResponse(globalState, executionOptions, step, rows, dataPath, jsonWalkInfos, requestUrl, headers, ref body, bodyText, partitionCode, objectDefinition, columns, queryObject, parameters, ref rowCount, ref contentLength, additionalResultInformation, resultPath, true, columnNames, "application/json", false, null);

			foreach (var row in rows)
			{
				yield return row;
			}
		}
		else
		{
			IEnumerable<NamedArray> partitionRows = base.BrowseDataOnePartition(globalState, executionOptions, serviceUrl, partitionCode, dataPath, jsonWalkInfos, objectDefinition, columns, queryObject, parameters, step, resultPath, columnNames);

			foreach (NamedArray row in partitionRows)
			{
				yield return row;
			}
		}
	}

	/// <summary>
	/// As an iterator it ignores every argument and yields an empty sequence.
	/// </summary>
	internal IEnumerable<ISparseArray> EnumerateNoRows(Draritix.Basics.GlobalState globalState, Draritix.Basics.ExecutionOptions executionOptions, string serviceUrl, ObjectDefinition objectDefinition, JsonDatabaseColumnDefinitionCollection columns, QueryObject queryObject, ParameterList parameters, SimpleFilter filter, QueryObject filterQueryObject, string partitionCode, ObjectDefinition targetObjectDefinition, EntityFieldCollection fields, ParameterList filterParameters, SqlExecutionStep step, string context)
	{
		yield break;
	}
}
