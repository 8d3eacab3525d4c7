namespace Draritix.Sql.V1;

/// <summary>
/// The direction of a bind variable in a parameterized statement.
/// </summary>
public enum PSqlBindVariableDirection
{
    /// <summary>
    /// The value is read from the variable.
    /// </summary>
    In,
    /// <summary>
    /// The value is stored in the variable.
    /// </summary>
    Out,
    /// <summary>
    /// The value is read from the variable and stored in it.
    /// </summary>
    InOut,
}
