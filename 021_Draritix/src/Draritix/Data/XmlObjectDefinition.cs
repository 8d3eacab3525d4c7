/*
 * Describes a data source object whose rows are read from XML through an XPath, extending
 * ObjectDefinition with a service URL, topic, namespace prefix and the filters that can be passed
 * down to the source. XPath values are checked whenever they are assigned, so an invalid path
 * fails as soon as the object is built. Filter questions are passed on to the ServerSideFilters
 * set, and a missing set is treated as having no filters. The tooltip adds a list of supported
 * filter columns to the base text when filters are defined.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

/// <summary>
/// Definition of an Draritix data source object in the integration layer.
/// </summary>
public class XmlObjectDefinition : ObjectDefinition
{
    /// <summary>
    /// Filters which can be passed down to the data source.
    /// </summary>
    public ServerSideFilters? ServerSideFilterFields { get; private set; }

    /// <summary>
    /// Default filters which the provider will add to the url.
    /// </summary>
    public Dictionary<string, string> DefaultFilters { get; private set; }

    /// <summary>
    /// The url of the service to use, definition differs per type of data source.
    /// </summary>
    public string ServiceUrl { get; private set; }

    /// <summary>
    /// Topic representing the specifc object type.
    /// </summary>
    public string Topic
    {
        get
        {
            // An empty or null topic falls back to the table name from the base definition, so
            // Topic is never empty unless TableName is.
            if (string.IsNullOrEmpty(_topic))
                return TableName;
            return _topic;
        }
        private set
        {
            _topic = value;
        }
    }

    /// <summary>
    /// XPath expression to get the instances from main document.
    /// </summary>
    public string XPath
    {
        get => _xPath;
        set
        {
            // Null or empty values skip validation and are stored as they are.
            if (!string.IsNullOrEmpty(value))
            {
                // This check runs before the leading-slash check, so "//item" fails with
                // itgenxon002 rather than itgenxon001.
                if (value.Contains("//"))
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenxon002", "XPath for object definition may not contain wild card matches in the form of '//'.",
                        "Provide an XPath different from '" + value + "'.");

                // "/root/item" passes both checks; "root/item" throws here.
                if (!value.StartsWith("/"))
                    throw new DraritixSystemException(_owner, _executionOptions, "itgenxon001", "XPath for object definition must start with path separator '/'.",
                        "Provide an XPath different from '" + value + "'.");
            }

            _xPath = value;
        }
    }

    public string DefaultNamespacePrefix {
        get
        {
            return _defaultNamespacePrefix;
        }
        set 
        {
            _defaultNamespacePrefix = value;
        }
    }

    /// <summary>
    /// XPath expression to get the named complex type of the node.
    /// </summary>
    public string NamedComplexType { get; private set; }

    /// <summary>
    /// Base XPath expression.
    /// </summary>
    public string BaseXPath { get; private set; }

    /// <summary>
    /// May hold null or empty; the Topic getter then returns TableName instead.
    /// </summary>
    private string _topic;
    private string _xPath;
    private string _defaultNamespacePrefix;

    public XmlObjectDefinition(GlobalState owner, ExecutionOptions executionOptions, string serviceUrl, string topic, string xpath, string baseXPath, string complexNamedType, ServerSideFilters? serverSideFilterFields, Dictionary<string, string> defaultFilters,
        string catalog, string schema, string name, string type, string description, string callSafeName, string primaryKeyField, string documentation, string labelSingular, string labelPlural, DateTime? creationDate, DateTime? lastUpdateDate, long? estimatedNumberOfRows, long? estimatedSizeBytes,
        bool canSelect, bool canInsert, bool canUpdate, bool canDelete, string shortName, string example, bool? valid, bool isPartitionSpecific, string labelList, double? staticAverageAccessLatencyMs, int? staticAverageFullScanRowsPerMinute, int? staticAveragePointQueryRowsPerMinute, int? staticAverageWriteRowsPerMinute, TableFunctionParameterList parameters, string defaultNamespacePrefix, string fullQualifiedName = null, string technicalDocumentation = null, bool clientSideCacheable = true)

        : base(owner, executionOptions, catalog, schema, name, type, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDate, lastUpdateDate,
        estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName,
        example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, fullQualifiedName, technicalDocumentation, clientSideCacheable, null, null)
    {
        ServiceUrl = serviceUrl;
        Topic = topic;
        // Assigned through the validating setter, so an XPath containing "//" or lacking a leading
        // "/" makes the constructor throw.
        XPath = xpath;
        NamedComplexType = complexNamedType;
        ServerSideFilterFields = serverSideFilterFields;
        // A null argument becomes an empty dictionary, so callers can read DefaultFilters without
        // a null check.
        DefaultFilters = defaultFilters ?? new Dictionary<string, string>(0);
        DefaultNamespacePrefix = defaultNamespacePrefix;
        BaseXPath = baseXPath;
    }

    public bool IsServerSideFilterField(string fieldName)
    {
      // An object defined without filters supports no filter fields, so every name gives false.
      if (ServerSideFilterFields == null)
        return false;

      return ServerSideFilterFields.IsServerSideFilterField(fieldName);
    }

    public bool TryGetServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string filterFieldName, [NotNullWhen(true)] out ServerSideFilter? serverSideFilter)
    {
        // The name is checked before the filter set, so an empty name throws even when the object
        // has no filters at all.
        if (string.IsNullOrEmpty(filterFieldName))
            throw new DraritixSystemException(owner, executionOptions, "itgenxon003", "Missing filter field name.");

        // With no filter set, the out value is set to null and false is returned, matching the
        // NotNullWhen(true) contract.
        if (ServerSideFilterFields == null)
        {
          serverSideFilter = null;
          return false;
        }

        return ServerSideFilterFields.TryGetServerSideFilter(owner, executionOptions, filterFieldName, out serverSideFilter);
    }

    public override string ToolTipText()
    {
        // Without filters the base tooltip is returned unchanged.
        if (ServerSideFilterFields != null)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(base.ToolTipText());
            sb.AppendSeparated((System.Text.StringBuilder?)null, Environment.NewLine);
            sb.AppendSeparated((System.Text.StringBuilder?)null, Environment.NewLine);

            // Two placeholders in the {res:...} form make up the heading of the filter list,
            // followed by a colon separator text.
            sb.Append("{res:fenladex_additional_where_clause_columns_supported}");
            sb.Append("{res:fenladex_colon_as_separator}");
            sb.Append("\r\n- ");
            // The same "\r\n- " separator is passed in, so the filter names continue the bulleted
            // list started just above.
            sb.Append(ServerSideFilterFields.GetDocumentation("\r\n- "));

            return sb.ToString();
        }
        return base.ToolTipText();
    }

}
