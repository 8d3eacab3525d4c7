/*
 * Carries a table-name lookup result: the chosen name and a flag saying whether to use it. The
 * constructor keeps only these two values, and both stay settable afterwards.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

public class ODataGetTableNameOutput
{
    private string name;
    private bool   use;

    public ODataGetTableNameOutput( GlobalState     owner
                                  , ExecutionOptions executionOptions
                                  , string        name
                                  , bool          use
                                  )
    {
        Name = name;
        Use  = use;
    }

    public string Name
    {
        get => name;
        set => name = value;
    }

    public bool Use
    {
        get => use;
        set => use = value;
    }
}
