using System.Collections.Generic;

namespace Draritix.Data
{
/// <summary>
/// A code fragment such as procedures, functions and packages.
/// </summary>
public class CodeSpecification
{
    /// <summary>
    /// Created once and never replaced, so DependsOn is never null and callers add names to this
    /// same list.
    /// </summary>
    private readonly List<string> _dependsOn = new List<string>();
    private string _name;
    private string _kind;
    private string _tableName;
    private string _definition;
    private string _documentation;
    /// <summary>
    /// Both flags start false, so new code counts as hand-written and enabled unless set otherwise.
    /// </summary>
    private bool _generated;
    private bool _disabled;

    /// <summary>
    /// Constructor for a piece of code.
    /// </summary>
    /// <param name="name">Name of the piece of code.</param>
    /// <param name="kind">Kind of the code (e.g. package, proceder or function).</param>
    /// <param name="definition">Code.</param>
    public CodeSpecification(string name, string kind, string definition)
    {
        Name = name;
        Kind = kind;
        // TableName and Documentation are not set here and stay null until they are assigned.
        Definition = definition;
    }

    /// <summary>
    /// Name of the code.
    /// </summary>
    public string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// Kind of code fragment.
    /// </summary>
    public string Kind
    {
        get => _kind;
        set => _kind = value;
    }

    /// <summary>
    /// Belonging to which table.
    /// </summary>
    public string TableName
    {
        // Null when the code does not belong to a table.
        get => _tableName;
        set => _tableName = value;
    }

    /// <summary>
    /// Definition of the code.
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
    /// Generated code?
    /// </summary>
    public bool Generated
    {
        get => _generated;
        set => _generated = value;
    }

    /// <summary>
    /// Disabled code?
    /// </summary>
    public bool Disabled
    {
        get => _disabled;
        set => _disabled = value;
    }
}
}
