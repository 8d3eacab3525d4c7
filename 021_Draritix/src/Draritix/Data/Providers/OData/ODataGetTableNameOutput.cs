using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Output of the hooks generating a table name.
/// </summary>
public class ODataGetTableNameOutput
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ODataGetTableNameOutput"/> object.
    /// </summary>
    /// <param name="owner">CPU and memory resources in a multi-tenant usage scenario.</param>
    /// <param name="executionOptions">Optional instructions for execution.</param>
    /// <param name="name">Table name, new or from before.</param>
    /// <param name="use">Use new name. Otherwise, keep from parameter.</param>
    public ODataGetTableNameOutput(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name,
        bool use)
    {
        // owner and executionOptions are not stored. Name is stored even when use is false, and
        // both properties stay settable after construction.
        Name = name;
        Use = use;
    }
    
    /// <summary>
    /// Table name, new or from before.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// Use new name. Otherwise, keep from parameter.
    /// </summary>
    public bool Use { get; set; }
}
