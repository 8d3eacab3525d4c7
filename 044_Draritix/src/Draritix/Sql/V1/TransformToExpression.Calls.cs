using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Bind variables, calls of package functions inside an expression, the arguments of calls given by
/// position or by name, and the columns named in a statement.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Positions of the bind variables of the statement, in the order they appear, from 1.
    /// </summary>
    private Dictionary<DraritixSQL.BindVariableContext, int> bindVariablePositions;

    /// <summary>
    /// A bind variable, <c>:name</c> or <c>?</c>: the value bound to it, by its name or else by its
    /// position among the bind variables of the statement.
    /// </summary>
    public override ExpressionAndFilter VisitBindVariable([NotNull] DraritixSQL.BindVariableContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var text             = context.GetText();
        var parameters       = queryState.Parameters;

        var parameter = text.Length > 1 && text[0] == ':'
            ? parameters?.GetParameterOrDefault(owner, executionOptions, text.Substring(1))
            : null;

        parameter ??= parameters?.GetParameterOrDefault(owner, executionOptions, GetBindVariablePosition(context).ToString(CultureInfo.InvariantCulture));

        if (parameter == null)
        {
            throw new ValidationException(owner, executionOptions, "itgenttn914", $"No value is bound to the bind variable '{text}'.");
        }

        var value = parameter.Value is DBNull ? null : parameter.Value;

        return NewConstant(owner, executionOptions, value, value?.GetType() ?? typeof(object));
    }

    private int GetBindVariablePosition(DraritixSQL.BindVariableContext context)
    {
        if (bindVariablePositions == null || !bindVariablePositions.ContainsKey(context))
        {
            IParseTree root = context;

            while (root.Parent != null)
            {
                root = root.Parent;
            }

            bindVariablePositions = new Dictionary<DraritixSQL.BindVariableContext, int>();

            foreach (var bindVariable in Trees.FindAllRuleNodes(root, DraritixSQL.RULE_bindVariable).OfType<DraritixSQL.BindVariableContext>().OrderBy(b => b.Start.StartIndex))
            {
                bindVariablePositions[bindVariable] = bindVariablePositions.Count + 1;
            }
        }

        return bindVariablePositions[context];
    }

    /// <summary>
    /// A call of a function of a PSQL package as a value, such as <c>package.function(arguments)</c>.
    /// </summary>
    public override ExpressionAndFilter VisitPSqlPackageProcedureStatementNS([NotNull] DraritixSQL.PSqlPackageProcedureStatementNSContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;
        var scope            = queryState.ExecutionEnvironment?.PSqlScope;

        if (scope == null)
        {
            throw new ValidationException(owner, executionOptions, "itgenttn915", $"The package function '{context.GetText()}' can only be called from PSQL.");
        }

        var (expression, _) = PSqlParser.ParsePackageProcedureNS(owner, executionOptions, sqlExecutionStep, context, scope, queryState.QueryPlanState, false);

        if (expression.Type == typeof(void))
        {
            throw new ValidationException(owner, executionOptions, "itgenpse273", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse071_user_message"));
        }

        // The arguments may read the row, so the call is evaluated per row.
        return new ExpressionAndFilter(owner, executionOptions, expression, null, true);
    }

    /// <summary>
    /// The arguments of a call, given by position or by name, by the names of the parameters they
    /// are passed for; the positional ones first, in the order of the parameters.
    /// </summary>
    /// <param name="functionName">Name of the function called, for messages.</param>
    /// <param name="parameters">Parameters of the function; null to name arguments by position.</param>
    internal NumberedOrNamedExpressions GetNumberedOrNamedExpressions(
        GlobalState                                       owner,
        ExecutionOptions                                  executionOptions,
        SqlExecutionStep                                  sqlExecutionStep,
        DraritixSQL.NumberedOrNamedExpressionListContext  context,
        ExpressionParser                                  expressionParser,
        string                                            functionName,
        IEnumerable<TableFunctionParameter>               parameters)
    {
        var result        = new NumberedOrNamedExpressions();
        var parameterList = parameters?.ToList();

        if (context == null)
        {
            return result;
        }

        var positional = context.expressionList()?.expression() ?? [];

        for (var position = 0; position < positional.Length; position++)
        {
            string name;

            if (parameterList == null)
            {
                name = (position + 1).ToString(CultureInfo.InvariantCulture);
            }
            else if (position < parameterList.Count)
            {
                name = parameterList[position].Name;
            }
            else
            {
                throw new ValidationException(owner, executionOptions, "itgenttn916", $"'{functionName}' takes at most {parameterList.Count} arguments, not {positional.Length}.");
            }

            result.Add(name, VisitExpression(positional[position]));
        }

        foreach (var namedExpression in context.namedExpressionList()?.namedExpression() ?? [])
        {
            var givenName = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, namedExpression.identifier(), false);
            var name      = parameterList == null
                ? givenName
                : parameterList.FirstOrDefault(parameter => SqlUtility.ColumnNameComparer.Equals(parameter.Name, givenName))?.Name
                  ?? throw new ValidationException(owner, executionOptions, "itgenttn917", $"'{functionName}' has no parameter '{givenName}'.");

            if (result.ContainsKey(name))
            {
                throw new ValidationException(owner, executionOptions, "itgenttn918", $"The argument for '{name}' of '{functionName}' is given more than once.");
            }

            result.Add(name, VisitExpression(namedExpression.expression()));
        }

        return result;
    }

    /// <summary>
    /// A column named in a statement, with the alias that qualifies it.
    /// </summary>
    internal static AliasedColumn GetColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.ColumnContext column)
        => new(owner,
               executionOptions,
               GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, column.tableAlias, true),
               GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, column.columnName, true));

    /// <summary>
    /// A column named in a statement without an alias.
    /// </summary>
    internal static AliasedColumn GetColumn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.ColumnNoAliasContext column)
        => new(GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, column.identifier(), true));

    /// <summary>
    /// The compiled projection that reads a column of the rows.
    /// </summary>
    /// <param name="type">Type of the column.</param>
    internal ProjectionMeta GetProjectionForField(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        ParserRuleContext context,
        string            alias,
        string            name,
        out Type          type)
    {
        var expression = GetExpressionForField(owner, executionOptions, sqlExecutionStep, context, alias, name, out type, out var nullable, out _, out var field)
                         ?? throw new ValidationException(owner, executionOptions, "itgenttn919", $"There is no column '{name}'.");

        var fieldsUsed          = field == null ? null : new[] { field };
        var expressionAndFilter = new ExpressionAndFilter(owner, executionOptions, expression, field, true, true, nullable, null, null, fieldsUsed);

        var lambda = ExpressionToLambda(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressionAndFilter, context, out _, out var isConstant, out _, out _, out _, out var isNullable, out var usesFields);

        return new ProjectionMeta(lambda.Compile(), lambda, type, isConstant, field, isNullable, usesFields, fieldsUsed);
    }
}

/// <summary>
/// The arguments of a call by the names of the parameters they are passed for, in the order they
/// were given; also to be read as a list of name and argument pairs.
/// </summary>
internal sealed class NumberedOrNamedExpressions : Dictionary<string, ExpressionAndFilter>
{
    public NumberedOrNamedExpressions()
        : base(SqlUtility.ColumnNameComparer)
    {
    }

    public static implicit operator KeyValuePair<string, ExpressionAndFilter>[](NumberedOrNamedExpressions expressions)
        => expressions.ToArray();
}
