using System.Collections.Generic;

namespace Draritix.Data
{
/// <summary>
/// A view.
/// </summary>
public class ViewSpecification
{
    private string _name;
    private string _definition;
    private string _documentation;
    /// <summary>
    /// Both lists start empty and are never replaced, so callers add entries in place and never see
    /// null.
    /// </summary>
    private readonly List<string> _dependsOn = new List<string>();
    /// <summary>
    /// A list of pairs rather than a dictionary, so a column name can occur more than once and the
    /// order of entries is kept.
    /// </summary>
    private readonly List<KeyValuePair<string, string>> _columnDocumentation = new List<KeyValuePair<string, string>>();

    /// <summary>
    /// Constructs a view named <paramref name="name"/> with the specified definition.
    /// </summary>
    public ViewSpecification(string name, string definition)
    {
        Name = name;
        // Documentation is not set here and stays null until it is assigned.
        Definition = definition;
    }

    /// <summary>
    /// Name of the view.
    /// </summary>
    public string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// Definition of the view.
    /// </summary>
    public string Definition
    {
        get => _definition;
        set => _definition = value;
    }

    /// <summary>
    /// Documentation belonging to this object.
    /// </summary>
    public string Documentation
    {
        get => _documentation;
        set => _documentation = value;
    }

    /// <summary>
    /// Names of objects whom this code depends on for optimum installation (e.g. sequential order). 
    /// </summary>
    public List<string> DependsOn => _dependsOn;

    /// <summary>
    /// Documentation for each column.
    /// </summary>
    public List<KeyValuePair<string, string>> ColumnDocumentation => _columnDocumentation;
}
}
