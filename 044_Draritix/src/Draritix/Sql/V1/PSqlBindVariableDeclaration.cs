using Draritix.Data;

namespace Draritix.Sql.V1;



/// <summary>
/// Bind variable declaration.
/// </summary>
/// <param name="fieldDefinition">Database column definition.</param>
/// <param name="direction">Direction of variable compared to the query itself.</param>
public class PSqlBindVariableDeclaration(
    DatabaseColumn fieldDefinition,
    PSqlBindVariableDirection direction)
{
    /// <summary>
    /// Database column definition.
    /// </summary>
    public DatabaseColumn FieldDefinition { get; } = fieldDefinition;

    /// <summary>
    /// Direction of the bind variable compared to the query.
    /// </summary>
    public PSqlBindVariableDirection Direction { get; } = direction;
}
