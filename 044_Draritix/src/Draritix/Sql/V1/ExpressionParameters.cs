using System.Linq.Expressions;

using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Parameters 7 to 12 of a compiled <see cref="Projection"/>: the PSQL variables row and the
/// trigger rows. Like the first six (on <see cref="TransformToExpression"/>), every lambda and
/// every reference in its body must use these same instances.
/// </summary>
internal static class ExpressionParameters
{
    internal static readonly ParameterExpression PSqlVariableRow = Expression.Variable(typeof(ISparseArray), "$pSqlVariableRow");

    internal static readonly ParameterExpression OldNewTriggerFields = Expression.Variable(typeof(SqlColumnDefinitionCollection), "$oldNewTriggerFields");

    internal static readonly ParameterExpression OldTriggerRow = Expression.Variable(typeof(ISparseArray), "$oldTriggerRow");

    internal static readonly ParameterExpression NewTriggerRow = Expression.Variable(typeof(ISparseArray), "$newTriggerRow");

    internal static readonly ParameterExpression SourceTriggerFields = Expression.Variable(typeof(SqlColumnDefinitionCollection), "$sourceTriggerFields");

    internal static readonly ParameterExpression SourceTriggerRow = Expression.Variable(typeof(ISparseArray), "$sourceTriggerRow");
}
