using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A P SQL package with its description, documentation and the functions it offers.
/// </summary>
public class PredefinedPackage
{
    public PredefinedPackage(GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation)
    {
        Name = name;
        Description = description;
        Documentation = documentation;

        // Functions is never null; it starts empty and is filled through the returned collection.
        _functions = new PredefinedPackageFunctions();
    }

    public PredefinedPackage(GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation, PredefinedPackageFunctions? functions)
    {
        Name          = name;
        Description   = description;
        Documentation = documentation;

        // A supplied collection is used as is, so later changes to it show in this package.
        _functions = functions
            ?? new PredefinedPackageFunctions();
    }

    // The name of the predefined package, without databasename.
    public string Name { get; private set; }

    /// <summary>
    /// Description for the predefined package.
    /// </summary>
    public string Description { get; private set; }

    /// <summary>
    /// Documentation for the predefined package.
    /// </summary>
    /// <remarks>
    /// It can contain HTML tags for additional structure.
    /// </remarks>
    public string Documentation { get; private set; }



    // Description of table-valued pipelined functions in this predefined package itself. Function name => Description.
    private readonly PredefinedPackageFunctions _functions;

    // Definitions of table-valued pipelined functions.
    public PredefinedPackageFunctions Functions => _functions;
}
