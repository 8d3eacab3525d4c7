/*
 * Registers the Matomo Insights overview report as a table function of this provider.
 * DefineInsightsOverview first creates the entity through AddODataEntity, pointing it at the
 * Insights.getInsightsOverview API call and passing the caller's infix, postfix and parameter
 * list. It then attaches the informational parameters and twelve columns to that same definition
 * and returns it. The entity must exist before any AddField call, since each call takes the
 * returned definition as its target.
 */
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Matomo;

/// <summary>
/// Enables Matomo as a virtual SQL provider.
/// </summary>
public partial class MatomoProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Only the object name, inner entity name, infix, postfix, label description and parameter
    /// list vary per call; the URL and the column set are fixed here, so every table built this way
    /// has the same shape.
    /// </summary>
    private ODataObjectDefinition DefineInsightsOverview(
        string     insightsObjectName,
        string     innerEntityName,
        string     insightsInfix,
        string     labelDescription,
        string     insightsPostfix,
        ref        ProviderCallContext insightsContext,
        ref        InsightsTableArguments insightsArguments)
    {
        // The literal "tablefunction" and the resource reference built as "{res:" +
        // innerEntityName + "}" are passed positionally; for innerEntityName "Rows" the reference
        // is "{res:Rows}". Reordering AddODataEntity's parameters would silently shift every
        // argument in this long list. The URL keeps id_site, period and date as brace placeholders
        // and requests format=json from the Matomo API, which this JSON-based provider reads.
        ODataObjectDefinition entityArchiverInvalidation
            = AddODataEntity(insightsContext.owner,
                insightsContext.executionOptions,
                insightsContext.sqlExecutionStep,
                insightsContext.dataContainerMetadata,
                insightsContext.defaultCatalog,
                InsightsModule,
                insightsObjectName,
                "tablefunction",
                "{res:" + innerEntityName + "}",
                "/index.php?module=API&method=Insights.getInsightsOverview&idSite={id_site}&period={period}&date={date}&format=json",
                null,
                null,
                false,
                null,
                ODataFieldSelectionMethod.NotRequired,
                null,
                GenericProvider.STATIC_AVG_LATENCY_MS,
                GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                insightsInfix,
                insightsArguments.insightsParameters,
                null,
                null,
                null,
                true,
                false,
                false,
                false,
                insightsPostfix,
                null,
                null,
                null,
                null,
                true,
                true,
                true,
                null,
                null);

        AddInformationalODataEntityParams(insightsContext.owner, insightsContext.executionOptions, entityArchiverInvalidation);

        // Each column passes the same true flag and rest: true, and only the label column's
        // description comes from the caller.
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "label", "string", true, rest: true, description: labelDescription);
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "nb_visits", "int32", true, rest: true, description: "Number of visits in the current period.");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "growth_percent", "string", true, rest: true, description: "Change versus the equivalent previous period, formatted by Matomo itself as a signed percentage.");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "value_old", "int32", true, rest: true, description: "Number of visits in the equivalent previous period.");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "value_new", "int32", true, rest: true, description: "Number of visits in the current period - the same value as nb_visits.");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "difference", "int32", true, rest: true, description: "value_new minus value_old.");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "importance", "int32", true, rest: true, description: "Matomo's own ranking score for how notable this change is, largest first.");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "grown", "boolean", true, rest: true, description: "Whether the number of visits grew versus the previous period.");
        // Matomo returns these flags under camelCase keys such as isDisappeared, so
        // jsonElementName ties each one to its snake_case column name; the columns above pass no
        // such name.
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "is_disappeared", "boolean", true, rest: true, description: "Whether this row had visits in the previous period but none in the current one.", jsonElementName: "isDisappeared");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "is_new", "boolean", true, rest: true, description: "Whether this row had no visits in the previous period.", jsonElementName: "isNew");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "is_mover", "boolean", true, rest: true, description: "Whether Matomo classifies this change as a 'mover'.", jsonElementName: "isMover");
        AddField(insightsContext.owner, insightsContext.executionOptions, insightsContext.sqlExecutionStep, entityArchiverInvalidation, "is_mover_and_shaker", "boolean", true, rest: true, description: "Whether Matomo classifies this change as a 'mover and shaker'.", jsonElementName: "isMoverAndShaker");

        // The returned definition already carries all twelve columns, so the caller can use it
        // straight away.
        return entityArchiverInvalidation;
    }
}
