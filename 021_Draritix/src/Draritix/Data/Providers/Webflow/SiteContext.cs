using System.Globalization;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// The read of one Webflow table for one site: the object read, its query and the site. Written from its callers: the
/// fetch of a partition (FetchDataOnePartition) creates it, the readers of the rows (ReadObjects and the Get*, Enumerate*
/// methods) send their requests with it.
/// </summary>
internal sealed class SiteContext(GlobalState globalState, ExecutionOptions options, SqlExecutionStep step, object target, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters, string siteId)
{
    internal GlobalState GlobalState => globalState;

    internal ExecutionOptions Options => options;

    internal SqlExecutionStep Step => step;

    /// <summary>
    /// The tag of the table: an <see cref="ArgumentAccess.EndpointKind"/>, or the <see cref="ArgumentAccess.RequestOptions"/> of a collection.
    /// </summary>
    internal object Target => target;

    internal ObjectDefinition ObjectDefinition => objectDefinition;

    internal QueryObject QueryObject => queryObject;

    internal ParameterList Parameters => parameters;

    /// <summary>
    /// The site the rows are read from.
    /// </summary>
    internal string SiteId => siteId;

    /// <summary>
    /// The value asked for a column of the request (its parameter, else an equality filter on it); null when none is given.
    /// </summary>
    internal string GetArgumentValue(string name)
        => parameters?.Contains(name) == true
            ? DataBasicUtility.ConvertToString(globalState, options, parameters.GetValueOrDefault(globalState, options, name), CultureInfo.InvariantCulture)
            : WebflowProvider.FindFilterValue(globalState, options, queryObject, name, CompareOperator.Equals);
}
