/*
 * Yields one row per OData table of the MANAGEMENT-DIVISIONS and SELFSERVICE schemas for a single
 * division, holding that table's row count from its $count endpoint. The tables come from the
 * provider's own container metadata, minus three excluded table names. Filters in the query object
 * on catalog, schema and table name narrow the list, which is then ordered by those three names.
 * Each count URL is built by putting the division into the table's select URL. The response is
 * read as a number; a body that looks like JSON, or a thrown exception, becomes error fields on
 * that table's row instead of stopping the enumeration.
 */
using System.Collections.Concurrent;
using System.Data;
using System.Reflection;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Draritix Data Provider for Exact Online.
/// </summary>
public partial class ExactOnlineRestProvider : ODataV2WithOAuthProviderBase, IDocumentManagement, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    ///     Row counts of the tables for a division.
    /// </summary>
    /// <returns>Row count per table for the division.</returns>
    private IEnumerable<NamedArray> GetTableRowCounts(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        ObjectDefinition objectDefinition,
        QueryObject queryObject,
        JsonDatabaseColumnDefinitionCollection allFields,
        string partitionCode,
        ParameterList parameters, NamedArrayPool namedArrayPool)
    {
        var httpWorkerConfig = this.HttpWorkerConfig;

        // Column definitions of the queried object; the three TryWhere calls look up their columns
        // here by name.
        DatabaseColumnDefinitionCollection allFields2 = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

        // The query is deferred and only runs in the foreach. Each TryWhere pairs a looked-up
        // column with the definition property it maps to, so conditions in queryObject on that
        // column can narrow the table list.
        var odataObjectDefinitions = ((GenericProvider) this).GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).ObjectDefinitions.OfType<ODataObjectDefinition>()
                     .Where(odov => odov.SchemaName == "MANAGEMENT-DIVISIONS" || odov.SchemaName == "SELFSERVICE")
                     .Where(odov => odov.TableName != "BotMessages" && odov.TableName != "UsersResetPasswordLog" && odov.TableName != "VATNumberCheck")
                     .TryWhere(owner, executionOptions, queryObject, allFields2.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                         owner,
                         executionOptions,
                         "CATALOG_NAME",
                         true),
                         _ => _.CatalogName)
                     .TryWhere(owner, executionOptions, queryObject, allFields2.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                         owner,
                         executionOptions,
                         "SCHEMA_NAME",
                         true),
                         _ => _.SchemaName)
                     .TryWhere(owner, executionOptions, queryObject, allFields2.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                         owner,
                         executionOptions,
                         "TABLE_NAME",
                         true),
                         _ => _.TableName
                     )
                     .OrderBy(odov => odov.CatalogName)
                     .ThenBy(odov => odov.SchemaName)
                     .ThenBy(odov => odov.TableName);

        // Because this is an iterator, a null SelectedPartitionCodes ends it with no rows, even
        // though a partitionCode was passed.
        if (SelectedPartitionCodes is null)
            yield break;

        // Cache settings and the Accept header are fetched once and reused for every table's
        // request.
        var cacheSettings = httpWorkerConfig.GetCacheSettingsFromExecutionOptions(
            owner,
            executionOptions,
            IsPublicDataSource
        );
        var acceptHeader = this.AcceptHeaderForCount;

        foreach (var odataOvjectDefinition in odataObjectDefinitions)
        {
            var fqn = odataOvjectDefinition.GetFullQualifiedName(
                owner,
                executionOptions,
                sqlExecutionStep
            );

            var serviceUrl = odataOvjectDefinition.ServiceUrlForSelect;

            // Tables without a select URL get no row at all.
            if (string.IsNullOrEmpty(serviceUrl))
                continue;

            // For example, "/api/{division}/crm/Accounts" with division "123" becomes
            // "/api/123/crm/Accounts/$count".
            var serviceUrlCount = serviceUrl.Replace("{division}", partitionCode) + "/$count";

            // Starts as null so the catch block can tell whether a response body arrived before
            // the failure.
            string? result = null;
            string? resultErrorCode;
            string? resultErrorMessageText;
            long? resultCount;

            DateTime
                started = DateTime.UtcNow;

            ExecutionStatistics? statistics;
            double durationMs;

            try
            {
                // The call is named after the table's fully qualified name plus "/$count", rather
                // than after the URL with the division in it.
                result = this.Get(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    serviceUrlCount,
                    acceptHeader,
                    null,
                    null,
                    partitionCode,
                    cacheSettings,
                    true,
                    false,
                    null,
                    out statistics,
                    callSafeNameOverrule: $"{fqn}/$count");

                // A successful $count returns a bare number, so a body that looks like JSON is
                // handled as an OData error message.
                if (DataUtility.IsTextPossiblyJson(result))
                {
                    resultCount = null;
                    var ex = this.ODataErrorMessageToException(owner, executionOptions, sqlExecutionStep,
                        result, null, null, null, null, null, null,
                        serviceUrlCount,
                        started);
                    resultErrorCode = ex.GetMessageCode(
                        owner,
                        executionOptions,
                        "itgeneor771"
                    );
                    resultErrorMessageText = ex.GetAllMessages(
                        owner,
                        executionOptions);
                }
                else
                {
                    // The conversion can yield null. The logical session IO row count grows by one
                    // per table only when a count was parsed.
                    resultCount = DataUtility.ConvertToLong(owner, executionOptions, result)!;
                    resultErrorCode = null;
                    resultErrorMessageText = null;
                    if (resultCount != null)
                        this.IncreaseLogicalSessionIORows(
                            owner, executionOptions, sqlExecutionStep,
                            statistics,
                            1L
                        );
                }
            }
            catch (Exception ex)
            {
                // Clearing statistics makes the duration fall back to wall-clock time measured
                // from started.
                resultCount = null;
                statistics = null;

                // When a body was received before the failure, that raw body becomes the message
                // under code itgeneor769. Otherwise the code and text come from the exception.
                if (!string.IsNullOrEmpty(result))
                {
                    resultErrorCode = "itgeneor769";
                    resultErrorMessageText = result;
                }
                else
                {
                    resultErrorCode = ex.GetMessageCode(
                        owner,
                        executionOptions,
                        "itgeneor770");

                    resultErrorMessageText = ex.GetAllMessages(
                        owner,
                        executionOptions
                    );
                }
            }

            // Prefers the logged IO duration. Without it, a request started 250 ms ago reports
            // 250.
            durationMs = statistics?.LoggedSessionIO?.DurationOnClockMs ??
                         (DateTime.UtcNow - started).TotalMilliseconds;

            // Eight slots, one for each column added below.
            var row = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, 8);
            row.AddSafe(owner, executionOptions, "DIVISION", partitionCode);
            row.AddSafe(owner, executionOptions, "CATALOG_NAME", odataOvjectDefinition.CatalogName);
            row.AddSafe(owner, executionOptions, "SCHEMA_NAME", odataOvjectDefinition.SchemaName);
            row.AddSafe(owner, executionOptions, "TABLE_NAME", odataOvjectDefinition.TableName);
            row.AddSafe(owner, executionOptions, "COUNT", resultCount);
            row.AddSafe(owner, executionOptions, "DURATION_MS", durationMs);
            row.AddSafe(owner, executionOptions, "ERROR_MESSAGE_CODE", resultErrorCode);
            row.AddSafe(owner, executionOptions, "ERROR_MESSAGE_TEXT", resultErrorMessageText);
            // Yielded for every table with a select URL, whether the count succeeded or failed.
            yield return row;
        }
    }
}
