using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Collection of predefined packages to use for P SQL.
/// </summary>
public class PredefinedPackages : Dictionary<string, PredefinedPackage>
{
    /// <summary>
    /// Package names compare with SqlUtility.ColumnNameComparer, as function names do.
    /// </summary>
    public PredefinedPackages()
        : base(SqlUtility.ColumnNameComparer)
    {
    }

    /// <summary>
    /// Adds a PredefinedPackage to the collection of PredefinedPackages.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackage predefinedPackage)
    {
        this.AddSafe(owner, executionOptions, predefinedPackage.Name, predefinedPackage);
    }

    /// <summary>
    /// Adds a predefined package with the provided details to an existing package.
    /// </summary>
    public PredefinedPackage Add(GlobalState owner, ExecutionOptions executionOptions, string name, string description, string documentation)
    {
        // Creates an empty package under the given name and returns it so callers can add its
        // functions.
        var result = new PredefinedPackage(owner, executionOptions, name, description, documentation);

        Add(owner, executionOptions, result);

        return result;
    }

    /// <summary>
    /// Packages are shared with the source, not copied; a null source adds nothing.
    /// </summary>
    public void AddRange(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages? packages)
    {
        if (packages != null)
        {
            foreach (var kvp in packages)
            {
                this.AddSafe(owner, executionOptions, kvp.Key, kvp.Value);
            }
        }
    }

    /// <summary>
    /// The full qualified names of the packages.
    /// </summary>
    public IEnumerable<string> FullQualifiedNames => this.Keys;


    /// <summary>
    /// Packages in dictionary order, as stored.
    /// </summary>
    public IEnumerable<PredefinedPackage> Definitions => this.Values;
}
