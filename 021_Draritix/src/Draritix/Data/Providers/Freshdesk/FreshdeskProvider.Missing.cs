using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Freshdesk;

/// <summary>
/// What the Freshdesk provider uses and no file of its family declares, written from its callers, and what no file holds,
/// declared absent: no file registers the Freshdesk tables (the registration that would call AddTicketFields,
/// AddCompanyFields, AddStatsFields and the custom fields; FreshdeskProvider.ViewsAndDomains.cs names them).
/// </summary>
public partial class FreshdeskProvider
{
    /// <summary>
    /// Adds a column in the form the ticket columns name its arguments (FreshdeskProvider.FieldsAndDiscovery.cs): the JSON path it is read
    /// from, its label and its documentation. A column of a related object (the requester, the company: descriptor names its
    /// property) reads as null when the object is absent, as the base reads every missing path, which is what
    /// nullWhenRelatedPropertyIsNull asks; descriptions is given by no caller.
    /// </summary>
    private void AddField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName,
        string fieldName, string edmDataType, bool nullable, string displayControl = null, int? minLength = null, TextPadding? minLengthPadding = null, string path = null, DataFormat? format = null,
        string labelSingular = null, string updatePath = null, JsonGetValueDelegate getValue = null, bool nullWhenRelatedPropertyIsNull = false, int? maxLength = null, string description = null,
        string example = null, string descriptor = null, string descriptions = null)
        => AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, displayControl, minLength, minLengthPadding,
            path, format, labelSingular, updatePath, getValue, maxLength: maxLength, documentation: description, example: example);

    /// <summary>
    /// The rows of a page whose answer is no array (an object holding the tickets), as the base reads such a token.
    /// </summary>
    private IEnumerable<NamedArray> ReadTicketPages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string basePath, List<JsonWalkInfo> allFieldTypes, JsonValueRef token, NamedArrayPool namedArrayPool)
        => ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, null, null, null, basePath, allFieldTypes, token, null, null, null, namedArrayPool).Select(row => row.Item1);

    private sealed partial class FreshdeskFileTree
    {
        /// <summary>
        /// Whether a ticket's row (the columns of TicketColumns) is neither deleted nor spam.
        /// </summary>
        private static bool IsNotDeletedOrSpam(object[] values)
            => !true.Equals(values[4]) && !true.Equals(values[5]);
    }
}

/// <summary>
/// The assessed discretions of the Freshdesk columns are in no file: none.
/// </summary>
internal static class EmptyAssessedDiscretionType
{
    internal static readonly IReadOnlyDictionary<string, DiscretionType> CompanyFinancial = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase);
}
