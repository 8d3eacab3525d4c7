namespace Draritix.Basics;

/// <summary>
/// The English words a step of a run starts with when the engine could not give
/// something better.
///
/// IDE users read these to find where a query spends its time.
/// Anyone doing analytics filters on the kind: it is a <see cref="SqlExecutionStepKind"/>.
/// </summary>
public static class SqlExecutionStepDescriptions
{
    /// <summary>
    /// `Statement #` (the statement's sequence number is
    /// added to complete it, such as `Statement #123`).
    /// </summary>
    public const string STATEMENT_NUMBERED = "Statement #";

    /// <summary>
    /// `Query Tool action` (an action without a statement of its own).
    /// </summary>
    public const string QUERY_TOOL_ACTION = "Query Tool action";

    /// <summary>
    /// `BOL OData4` (a worker reading a platform over OData).
    /// </summary>
    public const string ODATA = "BOL OData4";

    /// <summary>
    /// `MCP ` (a worker for a model context protocol server; the tool is added).
    /// </summary>
    public const string MCP = "MCP ";

    /// <summary>
    /// `Data container write` (executing an INSERT, UPDATE or DELETE on a platform).
    /// </summary>
    public const string DATA_CONTAINER_WRITE = "Data container write";

    /// <summary>
    /// `Data container`.
    /// </summary>
    public const string DATA_CONTAINER = "Data container";

    /// <summary>
    /// `Select partitions` (the system enumerating or keeping apart the companies to query).
    /// </summary>
    public const string SELECT_PARTITIONS = "Select partitions";

    /// <summary>
    /// `Synchronize` (waiting for several subqueries to be combined).
    /// </summary>
    public const string SYNCHRONIZE = "Synchronize";

    /// <summary>
    /// `Parallel worker` (one of the threads of a parallel query).
    /// </summary>
    public const string PARALLEL_WORKER = "Parallel worker";

    /// <summary>
    /// ` join by` (added after the kind of the join: `Left join by` and so on).
    /// </summary>
    public const string JOIN_SUFFIX = " join by";

    /// <summary>
    /// `Filter`.
    /// </summary>
    public const string FILTER = "Filter";

    /// <summary>
    /// `Order by` (no criterion).
    /// </summary>
    public const string ORDER_BY = "Order by";

    /// <summary>
    /// `Group by` (no key).
    /// </summary>
    public const string GROUP_BY = "Group by";

    /// <summary>
    /// `group by pushdown` (a group by handed downstream).
    /// </summary>
    public const string GROUP_BY_PUSHDOWN = "group by pushdown";

    /// <summary>
    /// `aggregate pushdown` (an aggregate handed downstream).
    /// </summary>
    public const string AGGREGATE_PUSHDOWN = "aggregate pushdown";

    /// <summary>
    /// `Distinct` (no configuration).
    /// </summary>
    public const string DISTINCT = "Distinct";

    /// <summary>
    /// `Top` (no limit).
    /// </summary>
    public const string TOP = "Top";

    /// <summary>
    /// `Set operator` (unrecognized operator).
    /// </summary>
    public const string SET_OPERATOR = "Set operator";

    /// <summary>
    /// `Pivot` (no criteria).
    /// </summary>
    public const string PIVOT = "Pivot";

    /// <summary>
    /// `Scalar subquery` (nothing executed yet).
    /// </summary>
    public const string SCALAR_SUBQUERY = "Scalar subquery";

    /// <summary>
    /// `Select columns` (a projection without columns).
    /// </summary>
    public const string SELECT_COLUMNS = "Select columns";

    /// <summary>
    /// `Column chaining` (a function chained onto the columns already selected).
    /// </summary>
    public const string COLUMN_CHAINING = "Column chaining";

    /// <summary>
    /// `For XML` (an XML render).
    /// </summary>
    public const string FOR_XML = "For XML";

    /// <summary>
    /// `For JSON` (JSON render).
    /// </summary>
    public const string FOR_JSON = "For JSON";

    /// <summary>
    /// `For CSV` (CSV render).
    /// </summary>
    public const string FOR_CSV = "For CSV";

    /// <summary>
    /// `For Excel` (an Excel render).
    /// </summary>
    public const string FOR_EXCEL = "For Excel";
}
