/*
 * Builds URL-encoded filter parameters of the form key=value and turns the core row producer into
 * a cancellable async stream. A parameter named "division" or "division_code", in any letter case,
 * is sent under the key "_Division_" and reported through an out flag. Any other name gets a
 * "Params_" prefix.
 */
using Microsoft.OData.Edm;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides an interface to select data from an XML webservice.
/// </summary>
public partial class ExactOnlineXmlProvider
    : XmlProviderFromHttpBase
{
    /// <summary>
    /// Cancellation is tied to owner and executionOptions by wrapping the rows that the core method
    /// returns.
    /// </summary>
    protected override IAsyncEnumerable<ISparseArray> GetRowsDataFromWebService(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects)
        => GetRowsDataFromWebServiceCore(owner, executionOptions, sqlExecutionStep, sparseArrayPool, serviceRequest, topic, objectDefinition, allFields, queryObject, parameters, sharedObjects).ToAsyncEnumerableCancellableThrough(owner, executionOptions);

    /// <summary>
    /// Overload for callers that do not need to know whether the key targeted the division.
    /// </summary>
    string BuildFilterParameter(GlobalState owner, ExecutionOptions executionOptions, string key, object? parameterValue)
        => BuildFilterParameter(owner, executionOptions, key, parameterValue, out _);

    string BuildFilterParameter(GlobalState owner, ExecutionOptions executionOptions, string key, object? parameterValue, out bool isDivision)
    {
        var bb = new StringBuilder(32);

        string keyToUse;

        if (string.Equals(key, "division", StringComparison.OrdinalIgnoreCase))
        {
            keyToUse = "_Division_";
            isDivision = true;
        }
        else if (string.Equals(key, "division_code", StringComparison.OrdinalIgnoreCase))
        {
            keyToUse = "_Division_";
            isDivision = true;
        }
        else
        {
            // Example: key "status" with value 3 yields "Params_status=3", apart from URL
            // encoding.
            keyToUse = "Params_" + key;
            isDivision = false;
        }

        bb.Append(HttpHelper.UrlEncode(owner, executionOptions, keyToUse, false));
        bb.Append("=");
        // The value is converted to a string before encoding, so non-string parameters are
        // accepted.
        bb.Append(HttpHelper.UrlEncode(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, parameterValue)!, false));

        return bb.ToString();
    }
}
