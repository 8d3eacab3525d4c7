using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Definition of an object that can be considered to be equivalent to a table in SQL.
/// </summary>
public class XmlObjectDefinition : ObjectDefinition
{
    /// <summary>
    /// This static owner is used for the XPath setter's exceptions, because a property setter
    /// cannot receive the caller's owner.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(XmlObjectDefinition), "_owner");

    private ServerSideFilters _serverSideFilterFields;
    private Dictionary<string, string> _defaultFilters;
    private string _serviceUrl;
    private string _topic;
    private string _defaultNamespacePREFIX;
    private string _namedComplexType;
    private const ExecutionOptions executionOptions = null;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owner of this definition.</param>
    /// <param name="executionOptions">Options for controlling execution, regardless of adhering to the global state.</param>
    /// <param name="serviceUrl">Service URL to obtain the XML from.</param>
    /// <param name="topic">Topic of this definition.</param>
    /// <param name="baseXPath">XPath to base the query.</param>
    /// <param name="complexNamedType">XML type name of the base type.</param>
    /// <param name="xpath">XPath to obtain the XML elements that correspond to rows.</param>
    /// <param name="serverSideFilterFields">Supported server side filters.</param>
    /// <param name="defaultFilters">Default filters to use when a query does not specify a field.</param>
    /// <param name="catalog">Catalog name, e.g. &lt;i&gt;myenvironment&lt;/i&gt;.</param>
    /// <param name="schema">Schema name, e.g. &lt;i&gt;export&lt;/i&gt;.</param>
    /// <param name="name">Name of the object, e.g. &lt;i&gt;users&lt;/i&gt;.</param>
    /// <param name="type">Type of the object, e.g. &lt;i&gt;cf_source&lt;/i&gt;.</param>
    /// <param name="fullQualifiedName">Full qualified name of the object, e.g. &lt;i&gt;myenvironment.export.users&lt;/i&gt;.</param>
    /// <param name="defaultNamespacePrefix">Namespace prefix of the tags with data element.</param>
    /// <param name="clientSideCacheable">Whether the returned rows may be shared with other queries.</param>
    public XmlObjectDefinition(
      GlobalState owner, ExecutionOptions executionOptions,
      string serviceUrl,
      string topic,
      string xpath,
      string baseXPath,
      string complexNamedType,
      ServerSideFilters serverSideFilterFields,
      Dictionary<string, string> defaultFilters,
      string catalog, string schema, string name, string type,
      string description,
      string callSafeName,
      string primaryKeyField,
      string documentation,
      string labelSingular,
      string labelPlural,
      DateTime? creationDate,
      DateTime? lastUpdateDate,
      long? estimatedNumberOfRows,
      long? estimatedSizeBytes,
      bool canSelect,
      bool canInsert,
      bool canUpdate,
      bool canDelete,
      string shortName,
      string example,
      bool? valid,
      bool isPartitionSpecific,
      string labelList,
      long? staticAverageAccessLatencyMs,
      int? staticAverageFullScanRowsPerMinute,
      int? staticAveragePointQueryRowsPerMinute,
      int? staticAverageWriteRowsPerMinute,
      TableFunctionParameterList parameters,
      string defaultNamespacePrefix,
      string fullQualifiedName = null,
      bool clientSideCacheable = true)
      : base(
          owner, executionOptions,
          catalog, schema, name, type,
          description,
          callSafeName,
          primaryKeyField,
          documentation,
          labelSingular,
          labelPlural,
          creationDate,
          lastUpdateDate,
          estimatedNumberOfRows,
          estimatedSizeBytes,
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
          fullQualifiedName: fullQualifiedName,
          clientSideCacheable: clientSideCacheable)
    {
      ServiceUrl = serviceUrl;
      Topic = topic;
      // This assignment goes through the validating setter, so the constructor throws for an XPath
      // containing '//' or not starting with '/'.
      XPath = xpath;
      NamedComplexType = complexNamedType;
      ServerSideFilterFields = serverSideFilterFields;
      // A null argument becomes an empty dictionary, so DefaultFilters is never null after
      // construction and lookups need no null check.
      DefaultFilters = defaultFilters ?? new Dictionary<string, string>(capacity: 0);
      DefaultNamespacePrefix = defaultNamespacePrefix;
      // BaseXPath is stored as given, without the checks applied to XPath.
      BaseXPath = baseXPath;
    }

    /// <summary>
    /// Server side filters.
    /// </summary>
    public ServerSideFilters ServerSideFilterFields
    {
      get => _serverSideFilterFields;
      private set => _serverSideFilterFields = value;
    }

    /// <summary>
    /// Default filters.
    /// </summary>
    public Dictionary<string, string> DefaultFilters
    {
      get => _defaultFilters;
      private set => _defaultFilters = value;
    }

    /// <summary>
    /// Service URL.
    /// </summary>
    public string ServiceUrl
    {
      get => _serviceUrl;
      private set => _serviceUrl = value;
    }

    /// <summary>
    /// Topic.
    /// </summary>
    public string Topic
    {
      // Null or empty topics fall back to TableName, so Topic only returns null or empty when
      // TableName does.
      get => !String.IsNullOrEmpty(_topic) ? _topic : TableName;
      private set => _topic = value;
    }

    private string _xPath;

    /// <summary>
    /// XPath to locate rows.
    /// </summary>
    public string XPath
    {
      get => _xPath;
      set
      {
        // Null and empty values skip validation and are stored as they are, so XPath may be null
        // or empty.
        if (!String.IsNullOrEmpty(value))
        {
          // The single slash alone is OK.
          if (value.Contains("//"))
            throw new DraritixSystemException(_owner, executionOptions, "itgenxon002", "XPath for object definition may not contain wild card matches in the form of '//'.", $"Provide an XPath different from '{value}'.");

          // The '//' check runs first. For example, "//a" fails with itgenxon002 rather than
          // itgenxon001. "/a/b" passes, "a/b" fails with itgenxon001, and "/a//b" fails with
          // itgenxon002.
          if (!value.StartsWith("/"))
            throw new DraritixSystemException(_owner, executionOptions, "itgenxon001", "XPath for object definition must start with path separator '/'.", $"Provide an XPath different from '{value}'.");
        }

        _xPath = value;
      }
    }

    /// <summary>
    /// Namespace prefix for matching the tags beyond the default.
    /// </summary>
    public string DefaultNamespacePrefix
    {
      get => _defaultNamespacePREFIX;
      // Unlike the other properties, this setter is public, so the prefix can change after
      // construction.
      set => _defaultNamespacePREFIX = value;
    }

    /// <summary>
    /// Named complex type.
    /// </summary>
    public string NamedComplexType
    {
      get => _namedComplexType;
      private set => _namedComplexType = value;
    }

    /// <summary>
    /// Returns whether the specified field name exists in the server side filters.
    /// </summary>
    /// <param name="fieldName">Name of the filter field to check.</param>
    /// <returns>Whether the field is a server side filter field.</returns>
    public bool IsServerSideFilterField(string fieldName)
    {
      // Without server side filters no field qualifies, so this never throws for a null filter
      // set.
      if (ServerSideFilterFields == null)
        return false;

      return ServerSideFilterFields.IsServerSideFilterField(fieldName);
    }

    /// <summary>
    /// Returns whether a specific filter text exists, outputting if so.
    /// </summary>
    /// <param name="owner">Owner en route.</param>
    /// <param name="executionOptions">Options for controlling execution, regardless of adhering to the global state.</param>
    /// <param name="filterFieldName">Name of the server side filter field.</param>
    /// <param name="serverSideFilter">Server side filter.</param>
    /// <returns>Whether the filter is defined for this definition.</returns>
    public bool TryGetServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string filterFieldName, out ServerSideFilter serverSideFilter)
    {
      // A missing field name throws even when no server side filters are defined, because this
      // check comes before the null check below.
      if (String.IsNullOrEmpty(filterFieldName))
        throw new DraritixSystemException(owner, executionOptions, "itgenxon003", "Missing filter field name.");

      if (ServerSideFilterFields == null)
      {
        // The out parameter must be assigned on every return path, so it is cleared before
        // returning false.
        serverSideFilter = null;

        return false;
      }

      return ServerSideFilterFields.TryGetServerSideFilter(owner, executionOptions, filterFieldName, out serverSideFilter);
    }

    private string _baseXPath;

    /// <summary>
    /// Base XPath to start from.
    /// </summary>
    public string BaseXPath
    {
      get => _baseXPath;
      private set => _baseXPath = value;
    }

    /// <summary>
    /// Getting the documentation as a tool tip.
    /// </summary>
    /// <returns>HTML string suitable for the the tooltip view.</returns>
    public override string ToolTipText()
    {
      // The supported filter columns are only appended when server side filters exist. Otherwise
      // the base tooltip is returned unchanged.
      if (ServerSideFilterFields != null)
      {
        var result = new StringBuilder();

        result.Append(base.ToolTipText());
        result.AppendSeparated(null, Environment.NewLine);

        result.AppendSeparated(null, Environment.NewLine);
        result.Append("{res:fenladex_additional_where_clause_columns_supported}");
        result.Append("{res:fenladex_colon_as_separator}");
        // The same "\r\n- " text is written once before the first entry and also passed to
        // GetDocumentation, so the first entry gets the same line prefix as the ones after it.
        result.Append("\r\n- ");
        result.Append(ServerSideFilterFields.GetDocumentation("\r\n- "));

        return result.ToString();
      }

      return base.ToolTipText();
    }
}
