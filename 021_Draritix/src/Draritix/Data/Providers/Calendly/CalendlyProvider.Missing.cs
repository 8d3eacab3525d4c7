using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// What the Calendly provider uses and no file of its family declares, written from its callers, and the step that nothing
/// started. No file registers the
/// Calendly tables (their paths and columns): the provider lists only what its base registers, with the views and code
/// value tables of CalendlyProvider.ViewsAndAuthentication.cs over them; its foreign key lists are empty in CalendlyProvider.PagingAndRateLimits.cs itself.
/// </summary>
public partial class CalendlyProvider
{
    /// <summary>
    /// Sets the foreign keys between the registered tables once the base has registered them (ApplyForeignKeyDefinitions,
    /// which nothing called).
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        ApplyForeignKeyDefinitions(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }

    /// <summary>
    /// The rows of a page whose answer is no array, each with the JSON it was read from, as the base reads such a token.
    /// </summary>
    private IEnumerable<(NamedArray, JsonValueRef)> EnumerateRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string basePath, List<JsonWalkInfo> allFieldTypes, JsonValueRef token, NamedArrayPool namedArrayPool)
        => ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, null, null, null, basePath, allFieldTypes, token, null, null, null, namedArrayPool);
}
