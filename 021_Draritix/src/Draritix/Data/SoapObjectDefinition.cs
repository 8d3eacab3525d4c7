/*
 * Describes a data object served over SOAP by reusing the XML object definition and adding a SOAP
 * action string. The constructor forwards nearly all its arguments to the base constructor in a
 * fixed order. It passes null for three base arguments and true for the last one, and it leaves
 * soapAction out of that call. The action is stored afterwards through the SoapAction property,
 * which holds it unchanged.
 */
using System;
using System.Xml.XPath;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Represents a SOAP-based service definition.
/// </summary>
public class SoapObjectDefinition : XmlObjectDefinition
{
    /// <summary>
    /// Arguments are positional in the base call, so adding or reordering a parameter here needs
    /// the matching change there; serviceUrl and topic, for instance, go right after
    /// executionOptions.
    /// </summary>
    public SoapObjectDefinition(
        GlobalState    owner,
        ExecutionOptions
                       executionOptions,
        string         serviceUrl,
        string         topic,
        string         soapAction,
        ServerSideFilters
            serverSideFilterFields,
        string         xpath,
        string         baseXPath,
        string         catalog,
        string         schema,
        string         name,
        string         type,
        string         description,
        string         callSafeName,
        string         primaryKeyField,
        string         documentation,
        string         labelSingular,
        string         labelPlural,
        DateTime?      creationDateUtc,
        DateTime?      lastUpdateDateUtc,
        long?          estimatedNumberOfRows,
        long?          estimatedSizeKb,
        bool           canSelect,
        bool           canInsert,
        bool           canUpdate,
        bool           canDelete,
        string         shortName,
        string         example,
        bool?          valid,
        bool           isPartitionSpecific,
        string         labelList,
        double?        staticAverageAccessLatencyMs,
        int?           staticAverageFullScanRowsPerMinute,
        int?           staticAveragePointQueryRowsPerMinute,
        int?           staticAverageWriteRowsPerMinute,
        TableFunctionParameterList
            parameters,
        string         defaultNamespacePrefix,
        string         technicalDocumentation)
        : base(
            owner,
            executionOptions,
            serviceUrl,
            topic,
            xpath,
            baseXPath,
            null,
            serverSideFilterFields,
            null,
            catalog,
            schema,
            name,
            type,
            description,
            callSafeName,
            primaryKeyField,
            documentation,
            labelSingular,
            labelPlural,
            creationDateUtc,
            lastUpdateDateUtc,
            estimatedNumberOfRows,
            estimatedSizeKb,
            canSelect,
            canInsert,
            canUpdate,
            canDelete,
            shortName,
            example,
            valid,
            isPartitionSpecific,
            labelList,
            staticAverageAccessLatencyMs,
            staticAverageFullScanRowsPerMinute,
            staticAveragePointQueryRowsPerMinute,
            staticAverageWriteRowsPerMinute,
            parameters,
            defaultNamespacePrefix,
            null,
            technicalDocumentation,
            true)
    {
        // This runs only after the base constructor has finished, so SoapAction is still null
        // during base construction.
        SoapAction = soapAction;
    }

    private string _soapAction;
    /// <summary>
    /// Plain read/write property with no checks: null or empty values are stored as given and can
    /// be replaced after construction.
    /// </summary>
    public string SoapAction
    {
        get
        {
            return _soapAction;
        }
        set
        {
            _soapAction = value;
        }
    }
}
