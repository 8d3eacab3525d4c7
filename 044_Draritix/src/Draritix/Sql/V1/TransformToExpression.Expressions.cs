/*
 * Turns the parse tree of an SQL expression into a LINQ expression tree that reads a row and,
 * where it can, a filter object that a data source can apply. ParseWhere and ParseExpression are
 * the entry points: they visit the tree and pass the resulting ExpressionAndFilter to
 * ExpressionToLambda, which gives the lambda and reports constancy, nullability and field use.
 * VisitExpression dispatches on the grammar alternative and visits the operands before it builds
 * the operator, so results are built bottom up. Constant operands are folded during the visit, so
 * a subtree without columns becomes one ConstantExpression that its parent can fold in turn. Every
 * visit reads owner, options and step from the shared queryState, and ParseWhere marks filter
 * positions before its visit because ParseAnd reads them through IsAtFilterPosition.
 */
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
/// The entry points of the transform and the visit of the <c>expression</c> rule: each form of an
/// SQL expression is compiled to its LINQ expression and, where a data source can use it, its
/// filter.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    #region Entry points

    /// <summary>
    /// Compiles a condition, such as that of a where clause, to a projection and the filter that
    /// a data source can apply for it.
    /// </summary>
    internal LambdaExpression ParseWhere(
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        IParseTree                    expression,
        out Type                      exprType,
        out QueryObject               queryObject,
        out bool                      isConstant,
        out bool?                     result,
        out bool                      simpleFiltersOnly,
        out FieldEqualityComparisons  fieldEqualityComparisons,
        out bool?                     isNullable,
        out bool                      usesFields,
        out DatabaseColumn[]          fieldsUsed)
    {
        // The top of a condition and its chain of AND, OR, NOT and parentheses are in filter
        // position: there unknown counts as false.
        MarkFilterPositions(expression);

        // Conditions on a column tested by an IN subquery are handed to that subquery.
        CollectInSubqueryConditions(expression);

        // The visit gives null for a form it can not compile; that is turned into an error here,
        // so the out values below are never read from a missing result.
        var expressionAndFilter = Visit(expression)
                                  ?? throw new DraritixSystemException(owner, executionOptions, "itgensql906", "The condition gives no expression.");

        // The type and the used fields are read from the visit result itself, before
        // ExpressionToLambda wraps it; a folded AND, for example, has the type bool?.
        exprType   = expressionAndFilter.Expression.Type;
        fieldsUsed = expressionAndFilter.FieldsUsed;

        // ExpressionToLambda turns the body into a lambda and reports whether it is constant and
        // its value, the query object, whether only simple filters were used, the equalities
        // between columns, nullability and field use.
        var lambda = ExpressionToLambda(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressionAndFilter, expression, out queryObject, out isConstant, out var constantValue, out simpleFiltersOnly, out fieldEqualityComparisons, out isNullable, out usesFields);

        // A constant condition gives whether it holds; null when it is unknown or not constant.
        result = isConstant ? DataUtility.ConvertToBoolean(owner, executionOptions, constantValue) : null;

        return lambda;
    }

    /// <summary>
    /// Compiles a value expression, such as a column of a select list, to a projection.
    /// </summary>
    internal LambdaExpression ParseExpression(
        GlobalState          owner,
        ExecutionOptions     executionOptions,
        SqlExecutionStep     sqlExecutionStep,
        IParseTree           expression,
        out Type             exprType,
        out bool             isConstant,
        out object           data,
        out bool?            isNullable,
        out bool             usesFields,
        out DatabaseColumn[] fieldsUsed,
        out bool             isLocalMoment)
    {
        // Unlike ParseWhere, no filter positions are marked and no IN subquery conditions are
        // collected before this visit.
        var expressionAndFilter = Visit(expression)
                                  ?? throw new DraritixSystemException(owner, executionOptions, "itgensql907", "The expression gives no expression.");

        exprType      = expressionAndFilter.Expression.Type;
        fieldsUsed    = expressionAndFilter.FieldsUsed;
        // IsLocalMoment is set on arithmetic results from their operands by MarkLocalMoment and is
        // passed out as the visit left it.
        isLocalMoment = expressionAndFilter.IsLocalMoment;

        // The query object, the simple filter flag and the column equalities are discarded, since
        // a value expression is not applied as a filter.
        var lambda = ExpressionToLambda(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressionAndFilter, expression, out _, out isConstant, out var constantValue, out _, out _, out isNullable, out usesFields);

        // A plain column gives the column, so that its metadata travels with the result; a
        // constant gives its value.
        data = expressionAndFilter.Data is DatabaseColumn ? expressionAndFilter.Data : isConstant ? constantValue : expressionAndFilter.Data;

        return lambda;
    }

    #endregion

    #region expression

    /// <summary>
    /// Tries the alternatives of the expression rule in a fixed order, and the first whose marker
    /// node is present decides. Operands are visited before their operator is built, so constants
    /// fold from the leaves up; comparisons are tested only after LIKE, BETWEEN, IN, IS NULL, AND
    /// and OR.
    /// </summary>
    public override ExpressionAndFilter VisitExpression([NotNull] DraritixSQL.ExpressionContext context)
    {
        // Owner, options and step come from the shared queryState on each visit; the step is null
        // when there is no execution environment.
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        // The check runs at every expression node, since VisitExpression recurses into each
        // operand, so a large or deeply nested condition can be cancelled while it compiles.
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        // A term that the correlated subquery rewrite replaced reads its column of the join.
        if (decorrelatedTerms != null && decorrelatedTerms.TryGetValue(context, out var decorrelatedPosition))
        {
            // The map is keyed on the parse node itself, so only the exact node that the rewrite
            // replaced is read from its join column, and its operands are not visited at all.
            return ReadDecorrelatedTerm(owner, executionOptions, sqlExecutionStep, decorrelatedPosition);
        }

        // The direct subexpressions in order; the branches below index them by position, 0 for the
        // left operand and 1 for the right.
        var expressions = context.expression();
        // isNot is read by the LIKE, BETWEEN, IN and IS NULL branches; a NOT before a whole
        // expression is the notExpression alternative instead.
        bool isNot      = context.not() != null;
        ExpressionAndFilter result;

        if (context.innerSelectStatement != null)
        {
            result = ParseSelectStatement(owner, executionOptions, sqlExecutionStep, context.innerSelectStatement, true);
        }
        else if (context.existsSelectStatement != null)
        {
            // The negation flag passed is false here, whatever isNot holds.
            result = ParseExistsExpression(owner, executionOptions, sqlExecutionStep, context, context.existsSelectStatement, false);
        }
        else if (context.notExpression != null)
        {
            result = VisitNegatedExpression(owner, executionOptions, sqlExecutionStep, context.notExpression);
        }
        else if (context.like() != null)
        {
            // The value is a full expression, while the pattern and escape are visited as between
            // bounds, the narrower rule.
            var left    = VisitExpression(expressions[0]);
            var pattern = VisitBetweenBound(context.likePattern);
            var escape  = context.likeEscapeClause()?.likeEscape;

            // With an escape clause its character is visited and passed on; without one ParseLike
            // gets only the value and pattern.
            result = escape != null
                ? ParseLikeEscape(owner, executionOptions, sqlExecutionStep, left, pattern, VisitBetweenBound(escape), isNot)
                : ParseLike(owner, executionOptions, sqlExecutionStep, left, pattern, isNot);
        }
        else if (context.between() != null)
        {
            // VisitBetweenBound has no AND alternative, so the AND of BETWEEN separates the low
            // bound from the high bound, which is the second full subexpression.
            var testValue = VisitExpression(expressions[0]);
            var lowBound  = VisitBetweenBound(context.betweenBound());
            var highBound = VisitExpression(expressions[1]);

            // A test value that is a function or operator gets the filter of the equivalent range.
            result = WithSargableFilterOfBetween(owner, executionOptions, sqlExecutionStep,
                                                 ParseBetween(owner, executionOptions, sqlExecutionStep, testValue, lowBound, highBound, isNot, context),
                                                 testValue, lowBound, highBound, isNot, context);
        }
        else if (context.in_() != null)
        {
            // The first subexpression is the tested value and the rest, if any, are the listed
            // values.
            var testValue     = VisitExpression(expressions[0]);
            var inExpressions = expressions.Skip(1).ToArray();

            result = ParseIn(owner, executionOptions, sqlExecutionStep, testValue, inExpressions, context.inSelectStatement, isNot);

            // A filter of the equivalent range is only added for a literal list; with a subquery
            // the result of ParseIn stands as it is.
            if (context.inSelectStatement == null)
            {
                result = WithSargableFilterOfIn(owner, executionOptions, sqlExecutionStep, result, testValue, inExpressions, isNot, context);
            }
        }
        else if (context.isNullExpression != null || context.are() != null)
        {
            // IS NULL and the are() form share this branch; isNot picks the negated handler, which
            // never gives unknown.
            var operand = VisitExpression(expressions[0]);

            result = isNot
                ? HandleIsNotNull(owner, executionOptions, sqlExecutionStep, operand)
                : HandleIsNull(owner, executionOptions, sqlExecutionStep, operand);
        }
        else if (context.and() != null)
        {
            // Both operands are visited before the text check, so whatever their visits record,
            // such as comparisons, is recorded even when the check later gives only one side.
            var left  = VisitExpression(expressions[0]);
            var right = VisitExpression(expressions[1]);

            // The true argument asks for AND; when TrySimplifyAndOrByText succeeds from the
            // operands' parse trees, its result sameText replaces the conjunction, and otherwise
            // ParseAnd builds it.
            result = TrySimplifyAndOrByText(owner, executionOptions, sqlExecutionStep, true, expressions[0], expressions[1], left, right, out var sameText)
                ? sameText
                : ParseAnd(owner, executionOptions, sqlExecutionStep, left, right, context);
        }
        else if (context.or() != null)
        {
            // TryFactorOr is tried on the parse tree before this branch visits any operand; when
            // it succeeds, the operands are not visited here.
            if (TryFactorOr(owner, executionOptions, sqlExecutionStep, context, context.or(), out var factored))
            {
                result = factored;
            }
            else
            {
                var left  = VisitExpression(expressions[0]);
                var right = VisitExpression(expressions[1]);

                result = TrySimplifyAndOrByText(owner, executionOptions, sqlExecutionStep, false, expressions[0], expressions[1], left, right, out var sameText)
                    ? sameText
                    : ParseOr(owner, executionOptions, sqlExecutionStep, left, right, context);
            }
        }
        else if (GetComparison(context) is { } compareOperator)
        {
            var left  = VisitExpression(expressions[0]);
            var right = VisitExpression(expressions[1]);

            // The operator comes from GetComparison; CompareSimplified builds the comparison,
            // folding where it can.
            result = CompareSimplified(owner, executionOptions, sqlExecutionStep, compareOperator, left, right, context);

            // The comparison is recorded after it is built, so the record holds both source
            // subtrees, their visit results and the built result.
            RecordComparisonOfExpression(owner, executionOptions, compareOperator, expressions[0], expressions[1], left, right, result);
        }
        else if (context.times() != null || context.divide() != null || context.plus() != null || context.minus() != null || context.concat() != null)
        {
            // Both operands are visited first; ParseArithmetic then reads which operator it is
            // from the child nodes of context.
            result = ParseArithmetic(owner, executionOptions, sqlExecutionStep, context, VisitExpression(expressions[0]), VisitExpression(expressions[1]));
        }
        else if (context.negate != null)
        {
            // Unary minus goes through ParseNegate; unary plus below gives its operand unchanged.
            result = ParseNegate(owner, executionOptions, sqlExecutionStep, VisitExpression(expressions[0]));
        }
        else if (context.PLUS() != null)
        {
            result = VisitExpression(expressions[0]);
        }
        else if (context.parenthesisOpen() != null)
        {
            // One expression in parentheses is that expression itself; two or more form a row, an
            // object array of their values, as in (a, b).
            result = expressions.Length == 1
                ? VisitExpression(expressions[0])
                : ParseRow(owner, executionOptions, expressions.Select(VisitExpression).ToArray());
        }
        else if (context.constantExpression() != null)
        {
            result = ParseConstantExpression(owner, executionOptions, sqlExecutionStep, context.constantExpression());
        }
        else if (context.aggregateFunction() != null)
        {
            // An aggregate met inside an expression, as in a HAVING condition, is resolved by
            // VisitGroupFunctionOfHaving.
            result = VisitGroupFunctionOfHaving(owner, executionOptions, sqlExecutionStep, context.aggregateFunction());
        }
        else
        {
            // Case, cast, array, function, trigger record, parameter, bind variable, field and
            // package call each have a visit of their own.
            result = Visit(context.GetChild(0));
        }

        // Any branch, including the generic child visit, may give null for a form that is not
        // compiled; that is reported with the expression's text.
        if (result == null)
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensql908", $"The expression '{context.GetText()}' is not supported.", null);
        }

        // Every result that gets here is annotated with its parse node; only the decorrelated term
        // returned earlier without it.
        AnnotateVisitedExpression(context, result);

        return result;
    }

    /// <summary>
    /// Mirrors the value forms of VisitExpression but has no AND, OR, comparison, LIKE, BETWEEN or
    /// IN, so the low bound of a BETWEEN ends at its AND. Sub-bounds are visited with this method
    /// too, so the restriction holds all the way down.
    /// </summary>
    public override ExpressionAndFilter VisitBetweenBound([NotNull] DraritixSQL.BetweenBoundContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        var bounds = context.betweenBound();

        // A full expression child is visited with VisitExpression and may take any of its forms.
        if (context.expression() != null)
        {
            return VisitExpression(context.expression());
        }

        if (context.times() != null || context.divide() != null || context.plus() != null || context.minus() != null || context.concat() != null)
        {
            // Arithmetic on bounds uses the same ParseArithmetic as full expressions, so constants
            // fold the same way: BETWEEN 1 + 1 AND 5 gets the constant 2 as its low bound.
            return ParseArithmetic(owner, executionOptions, sqlExecutionStep, context, VisitBetweenBound(bounds[0]), VisitBetweenBound(bounds[1]));
        }

        if (context.negate != null)
        {
            return ParseNegate(owner, executionOptions, sqlExecutionStep, VisitBetweenBound(bounds[0]));
        }

        if (context.PLUS() != null)
        {
            return VisitBetweenBound(bounds[0]);
        }

        if (context.constantExpression() != null)
        {
            return ParseConstantExpression(owner, executionOptions, sqlExecutionStep, context.constantExpression());
        }

        // Other forms, such as functions, casts and names, go to the visit that matches the kind
        // of the child.
        return Visit(context.GetChild(0));
    }

    /// <summary>
    /// Maps the comparison token of the node to its operator, or gives null when the node is no
    /// comparison, which lets VisitExpression move on to the next alternatives.
    /// </summary>
    private static CompareOperator? GetComparison(DraritixSQL.ExpressionContext context)
        => context.eq() != null ? CompareOperator.Equals
            : context.neq() != null ? CompareOperator.NotEqual
            : context.gt() != null ? CompareOperator.MoreThan
            : context.ge() != null ? CompareOperator.MoreThanOrEqual
            : context.lt() != null ? CompareOperator.LessThan
            : context.le() != null ? CompareOperator.LessThanOrEqual
            : null;

    /// <summary>
    /// A term replaced by the correlated subquery rewrite: its value stands in the row at the
    /// position of the column the join added for it.
    /// </summary>
    private ExpressionAndFilter ReadDecorrelatedTerm(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int position)
    {
        // The slot at the join column's position is read through the row's indexer; unlike
        // GetExpressionForField, no conversion follows, so the value keeps the indexer's type.
        var value = Expression.Property(RowParameterExpression, sparseArrayIndexPropertyInfo, Expression.Constant(position));

        // No filter is given, and the term counts as using fields since it is read from the row.
        return new ExpressionAndFilter(owner, executionOptions, value, null, true);
    }

    /// <summary>
    /// A parenthesized list of more than one expression, such as the row of a multiple column
    /// comparison: an array of its values.
    /// </summary>
    private static ExpressionAndFilter ParseRow(GlobalState owner, ExecutionOptions executionOptions, ExpressionAndFilter[] values)
        => new(owner,
               executionOptions,
               Expression.NewArrayInit(typeof(object), values.Select(v => Expression.Convert(v.Expression, typeof(object)))),
               null,
               values.Any(v => v.UsesField),
               fieldsUsed: values.SelectMany(v => v.FieldsUsed ?? []).Distinct().ToArray());

    #endregion

    #region Constants

    public override ExpressionAndFilter VisitNumericConstant([NotNull] DraritixSQL.NumericConstantContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var text             = context.GetText();

        object value;

        // i, e and pi are labelled alternatives of the numeric constant rule, and the remaining
        // form has a decimal point. NumberStyles.None admits digits only, so a sign arrives as a
        // separate negate node. Example: 2147483647 is an int, 2147483648 a long and
        // 9223372036854775808 a decimal.
        if (context.i != null)
        {
            // A whole number gets the smallest of int, long and decimal that holds it.
            value = int.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var i) ? i
                : long.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out var l) ? l
                : decimal.Parse(text, NumberStyles.None, CultureInfo.InvariantCulture);
        }
        else if (context.e != null)
        {
            // The e form is parsed with NumberStyles.Float, which admits a decimal point and an
            // exponent, and becomes a double.
            value = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        else if (context.pi != null)
        {
            // Pi is taken as a decimal constant, not a double.
            value = DecimalMath.DecimalEx.Pi;
        }
        else
        {
            // Digits with a decimal point become a decimal, so 0.1 is held exactly rather than as
            // a binary fraction.
            value = decimal.Parse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        // The constant is typed by the runtime type of the parsed value, so later folding sees
        // int, long, decimal or double as parsed.
        return NewConstant(owner, executionOptions, value, value.GetType());
    }

    /// <summary>
    /// True when the true token is present, and false otherwise.
    /// </summary>
    public override ExpressionAndFilter VisitBooleanConstant([NotNull] DraritixSQL.BooleanConstantContext context)
        => NewBooleanConstant(queryState.Owner, queryState.ExecutionOptions, context.@true() != null);

    /// <summary>
    /// NULL is a null constant of type object; the CASE visit leaves such constants out when it
    /// picks its result type.
    /// </summary>
    public override ExpressionAndFilter VisitNull([NotNull] DraritixSQL.NullContext context)
        => NewConstant(queryState.Owner, queryState.ExecutionOptions, null, typeof(object));

    #endregion

    #region Names: fields, variables and parameters

    /// <summary>
    /// The name is first resolved as a variable and only then as a column of the row; the
    /// qualifier, when present, is resolved as an alias.
    /// </summary>
    public override ExpressionAndFilter VisitFieldIdentifier([NotNull] DraritixSQL.FieldIdentifierContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        var alias = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, GetQualifierOfFieldIdentifier(context));
        var name  = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, context.field);

        // A PSQL variable hides a column of the same name.
        if (queryState.IsPSqlVariable(owner, executionOptions, sqlExecutionStep, alias, name))
        {
            // The variable's expression is used as the lookup gives it, with no filter and not
            // counted as a field use.
            var variable = queryState.LookupVariable(owner, executionOptions, sqlExecutionStep, alias, name);

            return new ExpressionAndFilter(owner, executionOptions, variable.GetExpression, null, false);
        }

        // The type and the unaliased flag are dropped; the column itself becomes the result's
        // Data, which is what lets a condition on it form a filter, as in HandleLike.
        var expression = GetExpressionForField(owner, executionOptions, sqlExecutionStep, context, alias, name, out _, out var nullable, out _, out var field);

        // Whether the column can hold null is its data type's nullability, not a value that is always null.
        return new ExpressionAndFilter(owner, executionOptions, expression, field, true, true, null, nullable, null, field == null ? null : [field]);
    }

    /// <summary>
    /// The qualifier of a column: the alias of its data source, before the last dot.
    /// </summary>
    internal static DraritixSQL.IdentifierContext GetQualifierOfFieldIdentifier(DraritixSQL.FieldIdentifierContext fieldIdentifier)
        => fieldIdentifier?.firstQualifier;

    /// <summary>
    /// The expression that reads a column from the row, converted to the type of the column; null
    /// when the name is no column.
    /// </summary>
    /// <param name="type">Type of the column.</param>
    /// <param name="nullable">Whether the column can hold null; null when not known.</param>
    /// <param name="unaliased">Whether the name was found only without the alias asked for.</param>
    /// <param name="field">The column.</param>
    private Expression GetExpressionForField(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        SqlExecutionStep    sqlExecutionStep,
        ParserRuleContext   context,
        string              alias,
        string              name,
        out Type            type,
        out bool?           nullable,
        out bool            unaliased,
        out DatabaseColumn  field)
    {
        // unaliased is set to false on every path of this method.
        unaliased = false;

        // A name that is no symbol gives null for the expression and for every out value except
        // unaliased.
        if (!queryState.IsSymbol(owner, executionOptions, sqlExecutionStep, alias, name))
        {
            type     = null;
            nullable = null;
            field    = null;

            return null;
        }

        // The symbol gives the type, the position in the row and, when there is one, the column.
        var symbol = queryState.LookupSymbol(owner, executionOptions, sqlExecutionStep, alias, name);

        field    = symbol.field;
        // nullable is null when the symbol has no column.
        nullable = field?.Nullable;

        // A value type is read as its nullable form, since any column can be null in a row of an
        // outer join.
        type = symbol.type != null && symbol.type.IsValueType && Nullable.GetUnderlyingType(symbol.type) == null
            ? typeof(Nullable<>).MakeGenericType(symbol.type)
            : symbol.type ?? typeof(object);

        // The slot at the symbol's position is read and then converted to the widened type; an int
        // column at position 3, for example, is read from slot 3 and converted to int?.
        var value = Expression.Property(RowParameterExpression, sparseArrayIndexPropertyInfo, Expression.Constant(symbol.position));

        return Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, value, type);
    }

    /// <summary>
    /// A parameter's value is read while compiling and embedded as a constant, so folding treats it
    /// like a literal.
    /// </summary>
    public override ExpressionAndFilter VisitParameterExpression([NotNull] DraritixSQL.ParameterExpressionContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        var name      = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, context.identifier(), false);
        var parameter = queryState.GetParameterByName(owner, executionOptions, sqlExecutionStep, null, name, true);
        // A DBNull value and a missing parameter both give null, which becomes a null constant of
        // type object.
        var value     = parameter?.Value is DBNull ? null : parameter?.Value;

        return NewConstant(owner, executionOptions, value, value?.GetType() ?? typeof(object));
    }

    public override ExpressionAndFilter VisitTriggerRecordVariableExpression([NotNull] DraritixSQL.TriggerRecordVariableExpressionContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        var record = context.triggerRecordNameExpression();
        // NEW and OLD pick those records; any other record name means the source record.
        var triggerVariableType = record.NEW() != null ? TriggerVariableType.New : record.OLD() != null ? TriggerVariableType.Old : TriggerVariableType.Source;
        var name = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, context.identifier());

        var variable = queryState.LookupTriggerVariable(owner, executionOptions, sqlExecutionStep, name, triggerVariableType);

        // As for a variable, the lookup's expression is used directly, with no filter and no field
        // use.
        return new ExpressionAndFilter(owner, executionOptions, variable.GetExpression, null, false);
    }

    #endregion

    #region Case and cast

    /// <summary>
    /// Builds a chain of conditional expressions. A simple CASE turns each when into an equality
    /// with the operand, a searched CASE uses each when as its condition, and the result type is
    /// shared by all branches.
    /// </summary>
    public override ExpressionAndFilter VisitCaseExpression([NotNull] DraritixSQL.CaseExpressionContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        // A simple case compares its operand with each when; a searched case tests each when.
        var operand = context.expression() is { } operandContext ? VisitExpression(operandContext) : null;

        // The whens are visited in order, each with its result; for a simple CASE the one operand
        // result is reused in each equality built by VisitEquals.
        var allBranches = context.caseWhenThenExpression()
            .Select(w =>
            {
                var when = VisitExpression(w.condition);

                return (Condition: operand == null ? when : VisitEquals(owner, executionOptions, sqlExecutionStep, operand, when),
                        Result: VisitExpression(w.action));
            })
            .ToList();

        // A repeated condition can never win over the same earlier one.
        var branches = WithoutRepeatedConditions(allBranches, b => b.Condition).ToArray();

        // Without ELSE the else branch is a null constant of type object.
        var elseBranch = context.caseElseExpression() is { } elseContext
            ? VisitExpression(elseContext.expression())
            : NewConstant(owner, executionOptions, null, typeof(object));

        // TrySimplifyCase gets the else branch only when it is written, so it can tell an explicit
        // ELSE from the implied null.
        if (TrySimplifyCase(branches, context.caseElseExpression() != null ? elseBranch : null, out var simplifiedCase))
        {
            return simplifiedCase;
        }

        // The results of all whens and the else, in order, are the candidates for the shared type.
        var results = branches.Select(b => b.Result).Append(elseBranch).ToArray();

        // All branches give one type; branches of differing types give object.
        var resultTypes = results.Where(r => !(r.Expression is ConstantExpression { Value: null })).Select(r => r.Expression.Type).Distinct().ToArray();
        // Null constants are left out of the type vote: CASE WHEN c THEN 1 ELSE NULL END has the
        // type int, widened to int? below, while THEN 1 ELSE 'a' has both int and string and so
        // gives object.
        var resultType  = resultTypes.Length == 1 ? resultTypes[0] : typeof(object);

        // A value type is widened to its nullable form so that the implied or written null else
        // fits it.
        if (resultType.IsValueType && Nullable.GetUnderlyingType(resultType) == null)
        {
            resultType = typeof(Nullable<>).MakeGenericType(resultType);
        }

        // The else is converted first and becomes the innermost node of the chain.
        Expression expression = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, elseBranch.Expression, resultType);

        // Built from the last when to the first, so that the first when that holds decides; an
        // unknown condition counts as not holding.
        for (int i = branches.Length - 1; i >= 0; i--)
        {
            // With two whens the chain is c1 ? r1 : (c2 ? r2 : else), each result converted to the
            // shared type.
            expression = Expression.Condition(
                IsTrueExpression(branches[i].Condition.Expression),
                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, branches[i].Result.Expression, resultType),
                expression);
        }

        // Every condition, every result and the else count toward field use and the used fields.
        var all = branches.SelectMany(b => new[] { b.Condition, b.Result }).Append(elseBranch).ToArray();

        // The branches and the else are kept on the result beside the compiled chain.
        return new ExpressionAndFilter(owner, executionOptions, expression, null, all.Any(e => e.UsesField), fieldsUsed: all.SelectMany(e => e.FieldsUsed ?? []).Distinct().ToArray())
               {
                   CaseBranches = branches,
                   CaseElse     = elseBranch
               };
    }

    public override ExpressionAndFilter VisitCastExpression([NotNull] DraritixSQL.CastExpressionContext context)
    {
        var owner            = queryState.Owner;
        var executionOptions = queryState.ExecutionOptions;
        var sqlExecutionStep = queryState.ExecutionEnvironment?.SqlExecutionStep;

        var value    = VisitExpression(context.expression());
        // The written SQL type is parsed and mapped to its .NET type.
        var dataType = ParseDataTypeExtended(owner, executionOptions, sqlExecutionStep, queryState.Manager, context.sqlDataTypeExtended());
        var type     = TypeUtility.GetType(owner, executionOptions, dataType.DotnetDataType, true);

        // A value type is widened to its nullable form, so a cast of a null stays null.
        if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
        {
            type = typeof(Nullable<>).MakeGenericType(type);
        }

        // Coerce gives the conversion; when the value already has the target type it may give the
        // expression unchanged, and the constant test below then leaves it as it is.
        var converted = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, value.Expression, type);

        // A constant is converted now.
        if (converted is not ConstantExpression && value.Expression is ConstantExpression)
        {
            // The conversion of a constant is compiled and run once, so a cast of a literal folds
            // into a constant of the target type, and a conversion that fails throws while
            // compiling rather than for each row.
            var constant = Expression.Lambda<Func<object>>(Expression.Convert(converted, typeof(object))).Compile()();

            return NewConstant(owner, executionOptions, constant, type);
        }

        // The used fields carry over, but Data is null, so the result no longer counts as a plain
        // column.
        return new ExpressionAndFilter(owner, executionOptions, converted, null, value.UsesField, fieldsUsed: value.FieldsUsed);
    }

    #endregion

    #region Operators

    /// <summary>
    /// The operands multiplied, divided, added, subtracted or concatenated; constant operands are
    /// computed now.
    /// </summary>
    private ExpressionAndFilter ParseArithmetic(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserRuleContext context, ExpressionAndFilter left, ExpressionAndFilter right)
    {
        // The operator is found by looking for a child of each kind, concat first; when none of
        // concat, times, divide or plus is present, minus is assumed.
        var sqlOperator = context.GetChild<DraritixSQL.ConcatContext>(0) != null ? SqlOperatorKind.Concat
            : context.GetChild<DraritixSQL.TimesContext>(0) != null ? SqlOperatorKind.Times
            : context.GetChild<DraritixSQL.DivideContext>(0) != null ? SqlOperatorKind.Divide
            : context.GetChild<DraritixSQL.PlusContext>(0) != null ? SqlOperatorKind.Plus
            : SqlOperatorKind.Minus;

        // The operands arrive already visited, whether from VisitExpression or from
        // VisitBetweenBound.
        return ParseArithmeticOperator(owner, executionOptions, sqlExecutionStep, sqlOperator, left, right);
    }

    /// <summary>
    /// The product of the operands.
    /// </summary>
    private ExpressionAndFilter VisitTimes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left, ExpressionAndFilter right)
        => ParseArithmeticOperator(owner, executionOptions, sqlExecutionStep, SqlOperatorKind.Times, left, right);

    /// <summary>
    /// The sum of the operands.
    /// </summary>
    private ExpressionAndFilter VisitPlus(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left, ExpressionAndFilter right)
        => ParseArithmeticOperator(owner, executionOptions, sqlExecutionStep, SqlOperatorKind.Plus, left, right);

    /// <summary>
    /// The operands combined by the operator, simplified where the arithmetic rules allow; the
    /// result records the operator and its operands for later simplifications.
    /// </summary>
    private ExpressionAndFilter ParseArithmeticOperator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SqlOperatorKind sqlOperator, ExpressionAndFilter left, ExpressionAndFilter right)
    {
        // Simplification is tried first; when it applies, its result returns without the operator
        // annotation that a computed result gets.
        if (TrySimplifyArithmetic(owner, executionOptions, sqlExecutionStep, sqlOperator, left, right, out var simplified))
        {
            return simplified;
        }

        var result = ComputeArithmetic(owner, executionOptions, sqlExecutionStep, sqlOperator, left, right);

        // The operator and operands are recorded on the computed result, even when it folded to a
        // constant.
        AnnotateOperator(result, sqlOperator, left, right);

        return result;
    }

    private ExpressionAndFilter ComputeArithmetic(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SqlOperatorKind sqlOperator, ExpressionAndFilter left, ExpressionAndFilter right)
    {
        var manager = queryState.Manager;
        var usesField = left.UsesField || right.UsesField;
        // The used fields of both operands are joined, so the result lists what either side reads.
        var fieldsUsed = ConcatUsedFields(owner, executionOptions, [left.FieldsUsed, right.FieldsUsed]);

        bool isConcat = sqlOperator == SqlOperatorKind.Concat;
        bool isTimes  = sqlOperator == SqlOperatorKind.Times;
        bool isDivide = sqlOperator == SqlOperatorKind.Divide;
        bool isPlus   = sqlOperator == SqlOperatorKind.Plus;

        if (isConcat)
        {
            // Two binary values concatenate as binary, anything else as text.
            if (left.Expression.Type == typeof(byte[]) && right.Expression.Type == typeof(byte[]))
            {
                // Both sides have the type byte[] at compile time; the helper gets the lambda's
                // owner, options and step parameters and the two values boxed in an object array.
                var binary = Expression.Call(binaryConcatMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression,
                                             Expression.NewArrayInit(typeof(object), Expression.Convert(left.Expression, typeof(object)), Expression.Convert(right.Expression, typeof(object))));

                return new ExpressionAndFilter(owner, executionOptions, binary, null, usesField, fieldsUsed: fieldsUsed);
            }

            // Two constants are concatenated now as text; 'ab' || 'cd' gives the constant 'abcd'.
            if (left.Expression is ConstantExpression leftText && right.Expression is ConstantExpression rightText)
            {
                var text = string.Concat(DataBasicUtility.ConvertToString(owner, executionOptions, leftText.Value), DataBasicUtility.ConvertToString(owner, executionOptions, rightText.Value));

                return NewConstant(owner, executionOptions, text, typeof(string));
            }

            // Otherwise, including binary with non binary, both sides are boxed to object and
            // passed as one array to the concatenation helper at run time.
            var concat = Expression.Call(stringConcatMethodInfo,
                                         Expression.NewArrayInit(typeof(object),
                                                                 Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, left.Expression, typeof(object)),
                                                                 Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, right.Expression, typeof(object))));

            return new ExpressionAndFilter(owner, executionOptions, concat, null, usesField, fieldsUsed: fieldsUsed);
        }

        // The same helpers serve folding now and the call at run time, so a folded constant is
        // what the row would compute; plus and minus also take the provider manager.
        Func<object, object, object> compute = isTimes ? (l, r) => Multiply(owner, executionOptions, sqlExecutionStep, l, r)
            : isDivide ? (l, r) => Divide(owner, executionOptions, sqlExecutionStep, l, r)
            : isPlus ? (l, r) => Plus(owner, executionOptions, sqlExecutionStep, manager, l, r)
            : (l, r) => Minus(owner, executionOptions, sqlExecutionStep, manager, l, r);

        // Two constants are computed now with the chosen helper.
        if (left.Expression is ConstantExpression leftConstant && right.Expression is ConstantExpression rightConstant)
        {
            var value = compute(leftConstant.Value, rightConstant.Value);

            // A null result, as from Divide with a null operand, becomes a null constant of type
            // object.
            return NewConstant(owner, executionOptions, value, value?.GetType() ?? typeof(object));
        }

        // Both operands are boxed to object, since the helpers take object and find the number
        // types at run time.
        var l = Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, left.Expression, typeof(object));
        var r = Coerce.Convert(owner, executionOptions, sqlExecutionStep, manager, right.Expression, typeof(object));

        // The call passes the lambda's owner, options and step parameters, so the compiled lambda
        // uses the values it is run with, and the manager is embedded as a constant.
        Expression call = isTimes || isDivide
            ? Expression.Call(isTimes ? multiplyMethodInfo : divideMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, l, r)
            : Expression.Call(isPlus ? plusMethodInfo : minusMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(manager, typeof(IProviderManager)), l, r);

        var result = new ExpressionAndFilter(owner, executionOptions, call, null, usesField, fieldsUsed: fieldsUsed);

        // MarkLocalMoment derives IsLocalMoment from the operands; folded constants and
        // concatenations return earlier and are not marked.
        MarkLocalMoment(result, left, right);

        return result;
    }

    /// <summary>
    /// The operand with its sign changed.
    /// </summary>
    private ExpressionAndFilter ParseNegate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter operand)
    {
        // Negation is simplified first with no right operand; a simplified result is returned
        // without an operator annotation.
        if (TrySimplifyArithmetic(owner, executionOptions, sqlExecutionStep, SqlOperatorKind.Negate, operand, null, out var simplified))
        {
            return simplified;
        }

        var result = ComputeNegate(owner, executionOptions, sqlExecutionStep, operand);

        // The annotation records the negate operator with its single operand.
        AnnotateOperator(result, SqlOperatorKind.Negate, operand);

        return result;
    }

    private ExpressionAndFilter ComputeNegate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter operand)
    {

        if (operand.Expression is ConstantExpression constant)
        {
            // A constant is negated now. Negating int.MinValue would overflow an int, so
            // -(-2147483648) becomes the long 2147483648, and long.MinValue likewise becomes a
            // decimal; a short negates to an int by C#'s promotion, and any other type goes
            // through Minus(0, value).
            var value = constant.Value switch
            {
                null       => null,
                int i      => i == int.MinValue ? -(long)i : -i,
                long l     => l == long.MinValue ? -(decimal)l : -l,
                decimal d  => -d,
                double d   => -d,
                float f    => -f,
                short s    => -s,
                _          => Minus(owner, executionOptions, sqlExecutionStep, queryState.Manager, 0, constant.Value)
            };

            // A null operand stays a null constant of type object.
            return NewConstant(owner, executionOptions, value, value?.GetType() ?? typeof(object));
        }

        // At run time negation is 0 minus the operand through the minus helper, with 0 boxed as an
        // int.
        var call = Expression.Call(minusMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, Expression.Constant(queryState.Manager, typeof(IProviderManager)),
                                   Expression.Constant(0, typeof(object)), Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, operand.Expression, typeof(object)));

        return new ExpressionAndFilter(owner, executionOptions, call, null, operand.UsesField, fieldsUsed: operand.FieldsUsed);
    }

    /// <summary>
    /// Division; null when an operand is null. Two doubles divide as double, other numbers as
    /// decimal; division by zero is an error.
    /// </summary>
    public static object Divide(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object left, object right)
    {
        // Null or DBNull on either side gives null before any type is looked at.
        if (left == null || right == null || left is DBNull || right is DBNull)
        {
            return null;
        }

        // Double division is used only when both sides are double; a double and an int divide as
        // decimal.
        if (left is double leftDouble && right is double rightDouble)
        {
            if (rightDouble == 0.0)
            {
                throw new ValidationException(owner, executionOptions, "itgenttn083", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn083_user_message_par1"), leftDouble));
            }

            return leftDouble / rightDouble;
        }

        // Every other pair is converted to decimal, so 7 / 2 gives 3.5 rather than 3, and 10 / 4
        // gives 2.5.
        decimal? leftDecimal  = DataUtility.ConvertToDecimal(owner, executionOptions, left);
        decimal? rightDecimal = DataUtility.ConvertToDecimal(owner, executionOptions, right);

        // A conversion that gives null makes the quotient null rather than an error.
        if (leftDecimal == null || rightDecimal == null)
        {
            return null;
        }

        // A zero divisor is an error, not null; the message is formatted with the dividend.
        if (rightDecimal.Value == 0m)
        {
            throw new ValidationException(owner, executionOptions, "itgenttn082", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn082_user_message_par1"), leftDecimal));
        }

        // The division by a one with 28 zeros removes the trailing zeros of the quotient.
        return leftDecimal.Value / rightDecimal.Value / 1.0000000000000000000000000000m;
    }

    /// <summary>
    /// Conjunction with SQL's three valued logic; constant operands are folded and the filters of
    /// both sides are combined, so that a data source can apply them.
    /// </summary>
    private ExpressionAndFilter ParseAnd(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left, ExpressionAndFilter right, ParserRuleContext context)
    {
        // The filter position is read from the marks that MarkFilterPositions set on the parse
        // tree.
        var atFilterPosition = IsAtFilterPosition(context);
        var fieldsUsed       = ConcatUsedFields(owner, executionOptions, [left.FieldsUsed, right.FieldsUsed]);

        // Both sides constant: the conjunction is computed now with SQL's three valued logic.
        if (left.Expression is ConstantExpression leftConstant && right.Expression is ConstantExpression rightConstant)
        {
            var l = DataUtility.ConvertToBoolean(owner, executionOptions, leftConstant.Value);
            var r = DataUtility.ConvertToBoolean(owner, executionOptions, rightConstant.Value);

            // Kleene AND: false wins over unknown, and unknown wins over true.
            bool? value = l == false || r == false ? false : l is null || r is null ? null : true;

            // The folded value is both the expression and the Data; value == null marks a result
            // that is always unknown, as for NULL AND TRUE.
            return new ExpressionAndFilter(owner, executionOptions, Expression.Constant(value, typeof(bool?)), value, left.UsesField || right.UsesField, true, value == null, null, null, fieldsUsed);
        }

        // Each side is tried as the constant one in turn, so FALSE AND c and c AND FALSE fold
        // alike.
        foreach (var (constantSide, otherSide) in new[] { (left, right), (right, left) })
        {
            if (constantSide.Expression is ConstantExpression constant)
            {
                var value = DataUtility.ConvertToBoolean(owner, executionOptions, constant.Value);

                // false AND x is false.
                if (value == false)
                {
                    return NewBooleanConstant(owner, executionOptions, false);
                }

                // true AND x is x; so is unknown AND x at a filter position, where unknown rows
                // are dropped anyway.
                if (value == true || atFilterPosition)
                {
                    return otherSide;
                }

                // Outside a filter position NULL AND x must stay false when x is false and unknown
                // otherwise, so it is handed to UnknownAnd rather than dropped.
                return UnknownAnd(owner, executionOptions, sqlExecutionStep, otherSide, context);
            }
        }

        // Implication or the recorded comparisons may drop one side or fold the pair; either
        // success ends the method.
        if (TrySimplifyByImplication(owner, executionOptions, left, right, true, atFilterPosition, out var implied)
            || TrySimplifyComparisonsOfExpression(owner, executionOptions, left, right, true, atFilterPosition, out implied))
        {
            return implied;
        }

        // Two conditions on columns may reduce to one; outside a filter position only when the
        // reduced condition keeps an unknown outcome.
        if (left.Data is SimpleFilter leftFilter
            && right.Data is SimpleFilter rightFilter
            && (TryOptimizeAndExpressionPairs(owner, executionOptions, sqlExecutionStep, left, leftFilter, right, rightFilter, out var reduced)
                || TryReduceAndPair(owner, executionOptions, sqlExecutionStep, left, leftFilter, right, rightFilter, out reduced))
            && (atFilterPosition || KeepsUnknown(left, right, reduced)))
        {
            return reduced;
        }

        // The row level conjunction is built first; the filter worked out below is only added
        // beside it.
        var expression = KleeneAnd(owner, executionOptions, sqlExecutionStep, left.Expression, right.Expression, context);

        // The filter is only an aid for data sources: both sides as one group of AND terms.
        object filterValue = null;

        // A group is formed only when both sides carry filters; a = 1 AND b > 2 gives one group
        // holding both simple filters, each joined with AND.
        if ((left.Data is SimpleFilter || left.Data is FilterGroup) && (right.Data is SimpleFilter || right.Data is FilterGroup))
        {
            var filterGroup = new FilterGroup(owner, executionOptions);

            foreach (var side in new[] { left.Data, right.Data })
            {
                if (side is SimpleFilter simpleFilter)
                {
                    // Each simple term is marked to join with AND inside the group.
                    simpleFilter.LogicalOperator = Draritix.Data.LogicalOperator.And;
                    filterGroup.Add(owner, executionOptions, simpleFilter);
                }
                else
                {
                    // A nested group is added as a whole and keeps its own inner operators.
                    filterGroup.AddFilterGroup((FilterGroup)side);
                }
            }

            // At a filter position conditions that exclude each other select no row.
            if (atFilterPosition && IsExactFilter(left) && IsExactFilter(right) && HasContradictionInAndGroup(owner, executionOptions, filterGroup))
            {
                return NewBooleanConstant(owner, executionOptions, false);
            }

            // The group becomes the Data of the result.
            filterValue = filterGroup;
        }
        else if (atFilterPosition && (left.Data is SimpleFilter || left.Data is FilterGroup) && IsExactFilter(left))
        {
            // At a filter position one side alone still narrows the rows: rows it drops can not
            // satisfy the conjunction.
            filterValue = left.Data;
        }
        else if (atFilterPosition && (right.Data is SimpleFilter || right.Data is FilterGroup) && IsExactFilter(right))
        {
            // Same as for the left side; when both sides have filters the group above is used
            // instead.
            filterValue = right.Data;
        }

        // The result is an exact filter only when both sides are exact; with one side's filter
        // alone it is not, since a = 1 AND f(b) at a filter position can only pass a = 1 on, and
        // the row expression must still test f(b).
        var bothExact = filterValue != null && IsExactFilter(left) && IsExactFilter(right);

        // The column equalities of both sides are combined for the conjunction.
        return new ExpressionAndFilter(owner, executionOptions, expression, filterValue, left.UsesField || right.UsesField, bothExact, null, null,
                                       CombineFieldEqualityComparisons(left.FieldEqualityComparisons, right.FieldEqualityComparisons), fieldsUsed);
    }

    /// <summary>
    /// The equality comparisons between columns of both sides of an AND: together they still all
    /// hold.
    /// </summary>
    private static FieldEqualityComparisons CombineFieldEqualityComparisons(FieldEqualityComparisons left, FieldEqualityComparisons right)
    {
        // A null side adds nothing, so the other side, or null, is given as it is.
        if (left == null || right == null)
        {
            return left ?? right;
        }

        // The combined list is complete only when both lists were complete.
        return new FieldEqualityComparisons(left.Concat(right), left.FiltersComplete && right.FiltersComplete);
    }

    /// <summary>
    /// Whether the operand is not null; never unknown.
    /// </summary>
    private ExpressionAndFilter HandleIsNotNull(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter operand)
    {
        // Built from IS NULL and then inverted; IS NULL gives only true or false, so a plain Not
        // is enough.
        var isNull = HandleIsNull(owner, executionOptions, sqlExecutionStep, operand);

        // A folded IS NULL inverts to the opposite constant.
        if (isNull.Expression is ConstantExpression constant)
        {
            return NewBooleanConstant(owner, executionOptions, !(bool)constant.Value);
        }

        // No filter is given for IS NOT NULL, even when the operand is a column.
        return new ExpressionAndFilter(owner, executionOptions, Expression.Not(isNull.Expression), null, operand.UsesField, fieldsUsed: operand.FieldsUsed);
    }

    /// <summary>
    /// LIKE without an escape character: unknown when the value or the pattern is null. A constant
    /// pattern on a column is also a filter for the data source.
    /// </summary>
    private ExpressionAndFilter HandleLike(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionAndFilter left, ExpressionAndFilter pattern)
    {
        // Case sensitivity is taken from the query state while compiling and embedded as a
        // constant.
        bool caseSensitive = queryState.LikeIsCaseSensitive;
        bool usesFields    = left.UsesField || pattern.UsesField;
        var fieldsUsed     = ConcatUsedFields(owner, executionOptions, left.FieldsUsed, pattern.FieldsUsed);

        // Two constants are matched now; a null on either side gives unknown.
        if (left.Expression is ConstantExpression leftConstant && pattern.Expression is ConstantExpression patternConstant)
        {
            bool? constantResult = MatchesValueLikeOrUnknown(owner, executionOptions, leftConstant.Value, patternConstant.Value, caseSensitive);

            // An unknown result is also marked as always null, and the folded value stands as the
            // Data.
            return new ExpressionAndFilter(owner, executionOptions, Expression.Constant(constantResult, typeof(bool?)), constantResult, usesFields, true, !constantResult.HasValue);
        }

        Expression expression = Expression.Call(matchesValueLikeMethodInfo,
                                                OwnerParameterExpression,
                                                ExecutionOptionsParameterExpression,
                                                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, left.Expression, typeof(object)),
                                                Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, pattern.Expression, typeof(object)),
                                                Expression.Constant(caseSensitive, typeof(bool)));

        // Only a column on the left with a string constant pattern gives a filter; name LIKE 'A%'
        // gives a Like filter on name with the text 'A%'.
        SimpleFilter filter = left.Data is DatabaseColumn column && pattern.Expression is ConstantExpression { Value: string patternText }
            ? new SimpleFilter(owner, executionOptions, column, CompareOperator.Like, patternText)
            : null;

        // The filter, when present, counts as exact.
        return new ExpressionAndFilter(owner, executionOptions, expression, filter, usesFields, filter != null, fieldsUsed: fieldsUsed);
    }

    #endregion
}
