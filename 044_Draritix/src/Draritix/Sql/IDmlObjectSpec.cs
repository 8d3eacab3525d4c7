namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Definition of an object of the data dictionary which statements can use: a view, a PSQL
/// function or a PSQL procedure.
/// </summary>
public interface IDmlObjectSpec
{
    /// <summary>
    /// Name of the object.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Kind of the object, such as "view" or "procedure".
    /// </summary>
    string ObjectType { get; }

    /// <summary>
    /// Text which defined the object, as shown to users.
    /// </summary>
    string PublicSourceDefinition { get; }

    /// <summary>
    /// Columns of the rows the object gives; null when it gives none.
    /// </summary>
    SqlColumnDefinitionCollection Fields { get; }

    /// <summary>
    /// Parameters of the object; null when it takes none.
    /// </summary>
    TableFunctionParameterList GetInputParameters(GlobalState owner, ExecutionOptions executionOptions);
}
