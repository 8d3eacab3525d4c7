namespace Draritix.Sql.V1;

using System.Linq.Expressions;

using Draritix.Data;

/// <summary>
/// The parameters of compiled PSQL code after the ones it shares with every compiled expression
/// (owner up to the row), in the order of <see cref="Projection"/>: the row of variables and the
/// fields and rows of the trigger records. The code refers to these very objects, so every lambda
/// of PSQL code declares them; they are those of <see cref="ExpressionParameters"/>, which the
/// expressions of the SQL statements in the code use.
/// </summary>
internal static class PSqlRuntimeParameters
{
    /// <summary>
    /// Row holding the variables of the code.
    /// </summary>
    internal static readonly ParameterExpression SparseArrayParameter = ExpressionParameters.PSqlVariableRow;

    /// <summary>
    /// Fields of the :old and :new records of a trigger.
    /// </summary>
    internal static readonly ParameterExpression JsonSchemasParameter = ExpressionParameters.OldNewTriggerFields;

    /// <summary>
    /// Row of the :old record of a trigger.
    /// </summary>
    internal static readonly ParameterExpression ObjectArraysParameter = ExpressionParameters.OldTriggerRow;

    /// <summary>
    /// Row of the :new record of a trigger.
    /// </summary>
    internal static readonly ParameterExpression AwsS3ClientParameter = ExpressionParameters.NewTriggerRow;

    /// <summary>
    /// Fields of the :source record of a trigger.
    /// </summary>
    internal static readonly ParameterExpression BufferPoolParameter = ExpressionParameters.SourceTriggerFields;

    /// <summary>
    /// Row of the :source record of a trigger.
    /// </summary>
    internal static readonly ParameterExpression CsvShimQueryStateParameter = ExpressionParameters.SourceTriggerRow;
}
