/*
 * Registers, on the given provider, a table function that returns the custom field values for one
 * row of a business component. AddODataEntity first builds the data container from the
 * CustomFields REST endpoint and its own $metadata document. The parameters and the result columns
 * are then attached to that same returned container, so the entity must be added before any of
 * them. Together the two parameters pick out one row.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Common;
using Draritix.Data.Providers.Exceptions;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns;

internal static class ExactOnlineRestMetadataColumns
{
    /// <summary>
    /// Takes the shared state and execution step from the caller and passes them unchanged to every
    /// provider call. Nothing is returned: the table function exists only as registered metadata on
    /// the provider.
    /// </summary>
    public static void RegisterDataContainerMetadataColumnsGeneratedCustomFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineRestProvider provider, DataContainerMetadata dataContainerMetadata, string catalogName, bool mandatoryFilteringEnabled)
    {
        // The EDM entity name is CustomFieldValues, while the SQL-facing name passed below is
        // CustomFields.
        var edmEntityName = "CustomFieldValues";
        // As a TableFunction the container takes its arguments from the parameters added next. The
        // {division} placeholder stays in both paths as written. Cost estimates reuse the generic
        // provider's static averages, and point queries may be sent in batch requests.
        var dc = provider.AddODataEntity(owner
            , executionOptions
            , sqlExecutionStep
            , dataContainerMetadata
            , catalogName
            , "CustomFields"
            , edmEntityName
            , SqlTableType.TableFunction
            , "{res:fenladex_eol_custom_field_values}"
            , "/api/v1/{division}/customfield/CustomFields"
            , "/api/v1/{division}/customfield/$metadata"
            , null
            , true
            , null
            , ODataFieldSelectionMethod.Select
            , null
            , GenericProvider.STATIC_AVG_LATENCY_MS
            , GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE
            , GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE
            , GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE
            , supportsBatchRequestsForPointQueries: true);
        // Both parameters are mandatory, so a call that omits either one is expected to be
        // refused.
        provider.AddTableFunctionParameter(owner, executionOptions, sqlExecutionStep, dc, "LinkId", "string", isMandatory: true, null, "ID of the row to get a custom field value for.", "linkId");
        provider.AddTableFunctionParameter(owner, executionOptions, sqlExecutionStep, dc, "BusinessComponentName", "string", isMandatory: true, null, "Name of the business component as found in the view BussinessComponents.", "bcName");
        // LinkId is returned as a guid even though the parameter that supplies it is declared as a
        // string.
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "LinkId", "guid", isPrimaryKey: false, null, null, null, null, null, null, null
                          , null, false, null, "ID of the row of the custom field value.");
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "BusinessComponentName", "string", isPrimaryKey: false, null, null, null, null, null, null, null
                          , null, false, null, "Name of the business component as found in the view BussinessComponents.");
        // Caption, RefersTo and Type pass isReadOnly: false explicitly; the other fields leave
        // that argument at its default.
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "Caption", "string", isPrimaryKey: false, null, null, null, null, null, null, null
                          , null, false, null, "Custom field description.", null, null, null, null, null, null, null, null, isReadOnly: false);
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "PropertyName", "string", isPrimaryKey: true, null, null, null, null, null, null, null
                          , null, false, null, "The name of the custom field.");
        // PropertyName and RefersTo together form the primary key.
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "RefersTo", "string", isPrimaryKey: true, null, null, null, null, null, null, null
                          , null, false, null, "The name of the referencing entity. The supported values are Item, Account, Project, Opportunity, SalesOrder, Contact, User, Employee and Document.", null, null, null, null, null, null, null, null, isReadOnly: false);
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "Type", "string", isPrimaryKey: false, null, null, null, null, null, null, null
                          , null, false, null, "Represents the data type of the custom field. The supported datatypes are boolean, integer, string, double, date and GUID.", null, null, null, null, null, null, null, null, isReadOnly: false);
        // Value is always a string column, whatever datatype the Type column reports.
        provider.AddField(owner, executionOptions, sqlExecutionStep, dc, "Value", "string", isPrimaryKey: false, null, null, null, null, null, null, null
                          , null, false, null, "Custom field value.");
    }
}
