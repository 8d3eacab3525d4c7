using System.Text.Json.Nodes;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.NmbrsRest;

/// <summary>
/// What the fetch and the write requests call and no file declares, written from their callers: the registration of the
/// tables, the reading of the rows of a table (FetchDataOnePartition), the test on zip content of the documents, and the state that the write requests
/// (BuildAndSendWrite, ConvertToJsonValue) hand to their value helpers.
/// </summary>
public partial class NmbrsRestProvider
{
    /// <summary>
    /// Registers the tables of the request specifications (RegisterObjectDefinitions) after those of the base.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        RegisterObjectDefinitions(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <summary>
    /// The rows of the table of the specification: for each scope of the request (the debtors, the company of the partition, each
    /// of its employees or payroll runs) and each year and period that the filters ask for, the pages of the answer, each element
    /// (or each entry of its history) a row with the values of the request.
    /// </summary>
    private IEnumerable<NamedArray> ReadRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityRequestSpec table, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string partitionCode, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
    {
        foreach (Dictionary<string, string> scope in GetRequestScopes(owner, executionOptions, sqlExecutionStep, table, objectDefinition, queryObject, parameters, partitionCode))
        {
            string path = table.Target;

            foreach (KeyValuePair<string, string> value in scope)
            {
                path = path.Replace("{" + value.Key + "}", Uri.EscapeDataString(value.Value ?? string.Empty));
            }

            foreach ((string query, Dictionary<string, string> urlArguments) in BuildQueryStrings(owner, executionOptions, table, queryObject))
            {
                Dictionary<string, string> requestValues = new Dictionary<string, string>(scope, StringComparer.Ordinal);

                foreach (KeyValuePair<string, string> argument in urlArguments)
                {
                    requestValues[argument.Key] = argument.Value;
                }

                List<JsonObject> records = FetchPages(owner, executionOptions, sqlExecutionStep, table, objectDefinition, queryObject, partitionCode, path, query)
                    .SelectMany(element => EnumerateRecords(table, element, requestValues))
                    .ToList();

                foreach (NamedArray row in ReadNamedArrays(owner, executionOptions, sqlExecutionStep, objectDefinition, fields, queryObject, parameters, records, allFieldTypes, null, null, selectFields, namedArrayPool))
                {
                    yield return row;
                }
            }
        }
    }

    /// <summary>
    /// The values of the placeholders of the path, one set a request: the table function parameters, the company of the partition,
    /// and per the scope of the table each debtor, each employee of the company (or the one the filter names) or each payroll
    /// run of the company (for the year the filter names, else the current one).
    /// </summary>
    private IEnumerable<Dictionary<string, string>> GetRequestScopes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityRequestSpec table, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string partitionCode)
    {
        Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.Ordinal);

        if (!string.IsNullOrEmpty(partitionCode))
        {
            values["companyId"] = partitionCode;
        }

        foreach ((string column, string urlParameter, string _) in table.Parameters)
        {
            values[urlParameter] = DataBasicUtility.ConvertToString(owner, executionOptions, parameters?.GetValueOrDefault(owner, executionOptions, column));
        }

        switch (table.Kind)
        {
            case ApiScope.PerDebtor:
                foreach (JsonObject debtor in Debtors)
                {
                    yield return new Dictionary<string, string>(values, StringComparer.Ordinal) { ["debtorId"] = JsonDateHelpers.GetPropertyText(debtor, "debtorId") };
                }

                break;

            case ApiScope.PerEmployee:
                string employeeId = GetEqualityFilterValue(owner, executionOptions, queryObject, EmployeeIdParameterName);
                IEnumerable<string> employeeIds = employeeId != null
                    ? [employeeId]
                    : EnumeratePages(owner, executionOptions, sqlExecutionStep, $"/api/companies/{partitionCode}/employees", objectDefinition, null, partitionCode, null)
                        .Select(employee => JsonDateHelpers.GetPropertyText(employee, "employeeId"));

                foreach (string id in employeeIds)
                {
                    yield return new Dictionary<string, string>(values, StringComparer.Ordinal) { ["employeeId"] = id };
                }

                break;

            case ApiScope.PerPayrollRun:
                string year = GetEqualityFilterValue(owner, executionOptions, queryObject, "year");

                foreach (JsonObject run in EnumeratePages(owner, executionOptions, sqlExecutionStep, $"/api/companies/{partitionCode}/runs", objectDefinition, null, partitionCode, null, year == null ? null : "year=" + Uri.EscapeDataString(year)))
                {
                    yield return new Dictionary<string, string>(values, StringComparer.Ordinal)
                    {
                        ["payrollRunId"] = JsonDateHelpers.GetPropertyText(run, "payrollRunId"),
                        ["year"] = JsonDateHelpers.GetPropertyText(run, "year") ?? year
                    };
                }

                break;

            default:
                yield return values;
                break;
        }
    }

    /// <summary>
    /// The document that a table function of the documents reads. No file holds the requests of Nmbrs that prepare and download a
    /// document, nor registers a table function of the documents, so a document is refused as the reader of the documents refuses
    /// a table function it misses.
    /// </summary>
    private (string, string, string, byte[])? DownloadDocument(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityRequestSpec table, ObjectDefinition objectDefinition, ParameterList parameters, string partitionCode)
    {
        throw new DraritixSystemException(owner, executionOptions, "itgennrs044", $"Missing table function '{table.Action}' to read the document of partition '{partitionCode}' with.");
    }

    /// <summary>
    /// Whether the content is a zip archive: it starts with the signature of a local file header ("PK", 3, 4).
    /// </summary>
    internal static bool IsZipContent(byte[] content)
        => content.Length >= 4 && content[0] == (byte)'P' && content[1] == (byte)'K' && content[2] == 3 && content[3] == 4;

    /// <summary>
    /// The values of a write request by parameter name, with the state to convert them in.
    /// </summary>
    private struct CachedRequest
    {
        internal GlobalState owner;

        internal ExecutionOptions executionOptions;

        internal Dictionary<string, object> values;
    }

    /// <summary>
    /// The parameter being written and its value as text, with the state to convert it in.
    /// </summary>
    private struct ParameterConversionContext
    {
        internal GlobalState owner;

        internal ExecutionOptions executionOptions;

        internal ParameterDefinition parameter;

        internal string text;
    }
}
