namespace Draritix.Sql.V1.Debugging;

/// <summary>
/// Group of step points that have the same type.
/// </summary>
public enum PSqlStepPointKind
{
    /// <summary>
    /// Only Statement is fixed at zero; the rest count up in declaration order.
    /// </summary>
    Statement = 0,
    Declaration,
    Pass,
    Handler,
    Call,
    EmbeddedSql,
    ExecuteImmediate,
    FunctionCall
}
