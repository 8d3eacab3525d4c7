using System;
using System.Collections.Generic;
using System.Net;

using Draritix.Basics;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

/// <summary>Supports a connection to the data provider with OData protocol and OAuth authentication.</summary>
/// <seealso cref="ODataWithOAuthProvider"/>
public abstract class OData4WithOAuthProvider
    : ODataWithOAuthProvider
{
    /// <summary>Creates a new Connection instance.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions">The execution options of the current dialog.</param>
    /// <param name="sqlExecutionStep">The SQL execution step which currently evaluated this expression or <value>null</value> if none. This can be used to for example cancel the evaluation in the middle of an expression.</param>
    public OData4WithOAuthProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>Gets the error (if any) from the HTTP response content.</summary>
    /// <param name="owner">The owner of the dialog.</param>
    /// <param name="executionOptions">The execution options of the current dialog.</param>
    /// <param name="sqlExecutionStep">The SQL execution step which currently evaluated this expression or <value>null</value> if none. This can be used to for example cancel the evaluation in the middle of an expression.</param>
    /// <param name="htmlText">The result of the HTTP request.</param>
    /// <param name="objectDefinition">The optional object definition for this request.</param>
    /// <param name="queryObject">Input SQL query part.</param>
    /// <param name="partitionCode">The partition code for reading.</param>
    /// <param name="httpWebResponse">The HTTP web response.</param>
    /// <param name="parameters">Query parameters.</param>
    /// <param name="url">The URL from which this response was retrieved.</param>
    /// <param name="occurredUtc">The UTC moment the triggering operation took place.</param>
    /// <returns>Optional ODataError if reading failed due to an error.</returns>
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string htmlText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponse httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
    {
        // Only text that looks like JSON is parsed as an OData 4 error. Any other body, and the
        // HTTP status, give null here.
        if (DataUtility.IsTextPossiblyJson(htmlText))
        {
            // A body that passes the JSON check but does not deserialize makes JsonConvert throw
            // from this method.
            return new ODataErrorProcessingInstructions(
                JsonConvert.DeserializeObject<OData4Error>(htmlText),
                false,
                false,
                false);
        }

        return null;
    }

    /// <summary>Reads data from a JSON token.</summary>
    /// <param name="token">The token.</param>
    /// <param name="owner">The owner of the dialog.</param>
    /// <param name="executionOptions">The execution options of the current dialog.</param>
    /// <param name="sqlExecutionStep">The SQL execution step which currently evaluated this expression or <value>null</value> if none. This can be used to for example cancel the evaluation in the middle of an expression.</param>
    /// <param name="executionStatistics">Optional execution statistics.</param>
    /// <param name="basePath">Optional JSONPath expression pointing to the records within the JSON token.</param>
    /// <param name="allFieldTypes">All field types.</param>
    /// <param name="rows">The rows to add to.</param>
    /// <param name="objectDefinition">The optional OData4-compliant object definition.</param>
    /// <param name="fields">The requested fields.</param>
    /// <param name="queryObject">Input SQL query part.</param>
    /// <param name="parameters">Query parameters.</param>
    /// <param name="rowsRetrieved">Row count.</param>
    /// <param name="additionalResultInformation">Additional information when reading rows.</param>
    /// <param name="url">The URL from which this response was retrieved.</param>
    /// <param name="partitionCode">The code of the partition from which the data is to be read.</param>
    /// <param name="selectFields">Optional list of selected fields.</param>
    /// <param name="fullQualifiedNameOverrule">Optional override of full qualified name.</param>
    /// <returns>Tuple with (1) whether more data is available and (2) the next link if so.</returns>
    protected override (bool, string) ReadDataFromJsonToken(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        JToken token,
        ExecutionStatistics executionStatistics,
        string basePath,
        List<JsonWalkInfo> allFieldTypes,
        List<NamedArray> rows,
        ObjectDefinition objectDefinition,
        JsonDatabaseColumnDefinitionCollection fields,
        QueryObject queryObject,
        ParameterList parameters,
        ref long rowsRetrieved,
        AdditionalResultInformation additionalResultInformation,
        string url,
        string partitionCode,
        HashSet<string> selectFields,
        String fullQualifiedNameOverrule)
    {
        // Any failure while reading gets the row count, URL and partition attached to the
        // exception before it is rethrown.
        try
        {
            bool dataTypeReturned;
            string lastNextUrlFromContent;

            if (token != null)
            {
                // OData 4 collection responses put their rows under "value". Without it, the root
                // token is read as a single record.
                JToken arrayToken = token["value"];

                if (arrayToken != null)
                {
                    // The rows are added to the list by the callee, and only the count comes back,
                    // so statistics are raised once per page.
                    long newRows = ExtractRowsFromJsonData(
                        owner, executionOptions, sqlExecutionStep,
                        objectDefinition,
                        queryObject,
                        parameters,
                        rows,
                        basePath,
                        allFieldTypes,
                        arrayToken,
                        fields,
                        additionalResultInformation,
                        partitionCode,
                        selectFields,
                        url,
                        fullQualifiedNameOverrule);

                    executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, newRows);

                    // rowsRetrieved is passed by ref and adds up across pages, for example 500
                    // from earlier pages plus a page of 200 gives 700.
                    rowsRetrieved += newRows;
                }
                else
                {
                    /* The root element is a record. */
                    foreach (var singleRowFound in ExtractRowFromJsonData(
                                 owner, executionOptions, sqlExecutionStep,
                                 objectDefinition,
                                 queryObject,
                                 parameters,
                                 basePath,
                                 allFieldTypes,
                                 token,
                                 partitionCode,
                                 url,
                                 fullQualifiedNameOverrule))
                    {
                        // Pseudo columns are filled in before the row joins the result list, so
                        // the row is complete when it is added.
                        FillInPseudoColumnsDuringProcess(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            singleRowFound.Item2,
                            singleRowFound.Item1,
                            fields,
                            additionalResultInformation,
                            selectFields,
                            fullQualifiedNameOverrule);

                        rows.Add(singleRowFound.Item1);

                        // Rows from a single-record root are counted one at a time.
                        executionStatistics?.IncreaseLogicalSessionIORows(owner, executionOptions, 1);

                        rowsRetrieved++;
                    }
                }

                // The next link is read from the root in both branches. It is null when the
                // property is absent.
                lastNextUrlFromContent = token.Value<string>("@odata.nextLink");

                // A missing or empty next link means this was the last page.
                dataTypeReturned = !string.IsNullOrEmpty(lastNextUrlFromContent);
            }
            else
            {
                // A null token yields no rows and no further page.
                dataTypeReturned = false;
                lastNextUrlFromContent = null;
            }

            // Traces the running total, including rows from earlier pages, at debug level.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                StringifyFormat.FormatSafe(
                    "Total number of retrieved rows is {0:N0}.",
                    rowsRetrieved),
                "itgenodr030",
                tracingLevel: LoggingLevel.Debug,
                tags: LoggingTags.OAuthTags);

            return (dataTypeReturned, lastNextUrlFromContent);
        }
        catch (Exception e)
        {
            // rowsRetrieved here includes any rows counted before the failure.
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-read-json-rows-retrieved", rowsRetrieved,
                false);
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-read-json-url", url,
                false);
            e.Data.AddOrKeepUntyped(
                owner, executionOptions,
                "draritix-odata-read-json-partition-code", partitionCode,
                false);
            // A bare throw keeps the original stack trace.
            throw;
        }
    }
}
