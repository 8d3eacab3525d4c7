/*
 * Turns parsed SQL calls to the scalar functions for remainder, repeat, replace, reverse, right,
 * round and row number into LINQ expression nodes. Each handler runs a licence check, then checks
 * the argument count. When every argument it needs is a ConstantExpression, it computes the result
 * at once and returns a typed constant, with the evaluation flag set to false. Otherwise it
 * coerces the arguments and emits an Expression.Call to a stored MethodInfo, passing the shared
 * owner, execution-options and execution-step parameter expressions. Every handler returns the
 * same tuple of expression, aggregate flag, folded value and evaluation flag, and reads the
 * manager from the queryState field.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Transform SQL syntax tree to an evaluation expression.
/// </summary>
internal partial class TransformToExpression
    : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    #region Private functions

    /// <summary>
    /// Calculates the remainder of a division.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionRemainder(
        GlobalState owner,
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        // These defaults describe the runtime path: no value known yet, and the node must be
        // evaluated per row. Only the constant-folding branch changes them.
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        // The licence check for this function runs before any argument is inspected.
        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_remainder",
            sqlFunctionLowerCase);

        // Minimum and maximum are both 2, so exactly two operands are accepted. The code string is
        // passed along for the error raised on a wrong count.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn476",
            expressions,
            2,
            2,
            sqlFunctionLowerCase);

        // Both the folded constant and the runtime expression are typed decimal?, so either one
        // can be combined with other nullable numeric nodes.
        Type returnType = typeof(decimal?);

        // Folding happens only when both operands are constants. A constant left operand with a
        // non-constant right operand falls through to the runtime path.
        if (expressions[0] is ConstantExpression left)
        {
            if (expressions[1] is ConstantExpression right)
            {
                // Both literals are converted to decimal? first. A value that converts to null
                // makes the whole result SQL NULL.
                decimal? leftX = DataUtility.ConvertToDecimal(owner, executionOptions, left.Value);
                decimal? rightX = DataUtility.ConvertToDecimal(owner, executionOptions, right.Value);

                // If either side is null, the result is null and Remainder is not called.
                if (!leftX.HasValue || !rightX.HasValue)
                {
                    target = null;
                }
                else
                {
                    target = Remainder(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        leftX,
                        rightX);
                }

                // The explicit decimal? type keeps the node typed even when target is null. An
                // untyped null constant would be typed object.
                expression = Expression.Constant(target, returnType);

                // False tells the caller that this node already holds its final value and needs no
                // per-row evaluation.
                entireExpressionRequiresEvaluation = false;

                // Returns early so the runtime coercion below is skipped. The aggregate flag is
                // left null.
                return (expression, null, target, entireExpressionRequiresEvaluation);
            }
        }

        // Both operands are coerced to decimal?, so the runtime call always receives two values of
        // the same nullable type.
        Expression n1 = Coerce.Convert(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryState.Manager,
            expressions[0],
            typeof(decimal?));

        Expression n2 = Coerce.Convert(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryState.Manager,
            expressions[1],
            typeof(decimal?));

        // AnyOperandNullCondition receives a typed null constant as the alternative outcome. It
        // also receives a lambda that builds the call to mathRemainderMethodInfo from the two
        // operand expressions and converts the call's result back to decimal?.
        expression =
            AnyOperandNullCondition(
                owner,
                executionOptions,
                sqlExecutionStep,
                n1,
                n2,
                Expression.Constant(null, returnType),
                (l, r) => Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    Expression.Call(mathRemainderMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, l, r),
                    returnType));

        // On this path target stays null and the evaluation flag stays true.
        return (expression, null, target, entireExpressionRequiresEvaluation);
    }

    /// <summary>
    /// Repeat text.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionRepeat(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        // Licence check for this function, done before argument validation.
        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_repeat",
            sqlFunctionLowerCase);

        // Exactly two arguments: the text and the repeat count.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn181",
            expressions,
            2,
            2,
            sqlFunctionLowerCase);

        Type returnType = typeof(string);

        // Folds only when both arguments are constants. A single constant argument still goes
        // through the runtime path.
        if (expressions.All(e => e is ConstantExpression))
        {
            // All elements are constant.
            string sourceTextTrimmed =
                DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    ((ConstantExpression)expressions[0]).Value);

            // The count is converted to int?, so a literal that converts to null yields a null
            // result instead of an exception here.
            int? repeats =
                DataUtility.ConvertToInt32(
                    owner,
                    executionOptions,
                    ((ConstantExpression)expressions[1]).Value);

            // A null text or a null count gives SQL NULL without calling Repeat.
            if (sourceTextTrimmed == null || !repeats.HasValue)
            {
                target = null;
            }
            else
            {
                target = Repeat(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    sourceTextTrimmed,
                    repeats);
            }

            // Typed as string so that a null target still yields a string-typed node.
            expression = Expression.Constant(target, returnType);

            entireExpressionRequiresEvaluation = false;
        }
        else
        {
            // Runtime path: the text is coerced to string and the count to Int32 before they reach
            // the method behind repeatMethodInfo.
            Expression n1 = Coerce.ConvertToString(
                owner,
                executionOptions,
                sqlExecutionStep,
                expressions[0]);

            Expression n2 = Coerce.ConvertToInt32(
                owner,
                executionOptions,
                sqlExecutionStep,
                expressions[1]);

            // Unlike the constant branch, no null test is built around this call; the coerced
            // values are passed to the method as they are.
            expression =
                Expression.Call(repeatMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, n1, n2);
        }

        return (expression, null, target, entireExpressionRequiresEvaluation);
    }

    /// <summary>
    /// Replaces text.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionReplace(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_replace",
            sqlFunctionLowerCase);

        // The limits 3 and 201 mean a source text plus one to 100 old/new pairs: 1 + 2 × 100 =
        // 201.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn005",
            expressions,
            3,
            201,
            sqlFunctionLowerCase);

        int expressionCount = expressions.Length;

        // The count must be odd: one source text plus whole pairs. For example, 4 arguments gives
        // 4 % 2 = 0, so a ValidationException is thrown and the count is formatted into its hint.
        if (expressionCount % 2 != 1)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn259",
                Helpers.Translations.GetTranslationOfKey(
                    owner,
                    executionOptions,
                    "fenladex_sql_ttn259_user_message"),
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn259_hint_par1"),
                    expressionCount));
        }

        Type returnType = typeof(string);

        // Three arguments means one old/new pair, handled by ReplaceStringSingle. Longer lists go
        // to the multi-pair branch below.
        if (expressions.Length == 3)
        {
            // Folding requires all three arguments to be constants.
            if (expressions[0] is ConstantExpression left
                && expressions[1] is ConstantExpression middle
                && expressions[2] is ConstantExpression right)
            {
                string sourceTextTrimmed =
                    DataBasicUtility.ConvertToString(
                        owner,
                        executionOptions,
                        left.Value);

                string oldText =
                    DataBasicUtility.ConvertToString(
                        owner,
                        executionOptions,
                        middle.Value);

                string newText =
                    DataBasicUtility.ConvertToString(
                        owner,
                        executionOptions,
                        right.Value);

                // A null old text makes the result null whatever the source and new text are. In
                // this branch target stays null and the evaluation flag keeps its initial true.
                if (oldText == null)
                {
                    // In line with SQL distributions (and VBA) to return NULL when the old text parameter is NULL.
                    expression = Expression.Constant(
                        null,
                        returnType);
                }
                else
                {
                    // The source text is passed on even when it converted to null; only the old
                    // text is tested above.
                    target = ReplaceStringSingle(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        sourceTextTrimmed,
                        oldText,
                        newText);

                    expression = Expression.Constant(
                        target,
                        returnType);

                    entireExpressionRequiresEvaluation = false;
                }
            }
            else
            {
                // Runtime path for one pair. The source text uses ConvertToString, while the old
                // and new texts use Coerce.Convert to string with the manager.
                Expression n1 = Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expressions[0]);

                Expression n2 = Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    expressions[1],
                    typeof(string));

                Expression n3 = Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    expressions[2],
                    typeof(string));

                // Only optimize the source text NULL handling when expression is invariant.

                ParameterExpression n1v = Expression.Variable(n1.Type);
                // The variables n1v and n2v hold the source and old text, so each operand is
                // evaluated once and then reused by both the null test and the call.
                ParameterExpression n2v = Expression.Variable(n2.Type);

                // This call reads the variables, not n1 and n2, so it is only valid inside blocks
                // that have already assigned n1v and n2v.
                Expression updateValue =
                    Expression.Call(replaceStringSingleMethodInfo, OwnerParameterExpression, ExecutionOptionsParameterExpression, SqlExecutionStepParameterExpression, n1v, n2v, n3);

                // A literal null old text settles the result as null at build time, and the
                // replace call is left out of the tree.
                Expression nonNullN2Expression =
                    n2 is ConstantExpression { Value: null }
                        ? Expression.Constant(null, typeof(string))
                        : updateValue;

                // For a constant old text, the null decision was already made above. For any other
                // old text, a runtime test on n2v returns null before the call.
                Expression n2Updated =
                    n2 is ConstantExpression
                        ? nonNullN2Expression
                        : Expression.Condition(
                            Expression.Equal(
                                n2v,
                                Expression.Constant(null, n2v.Type)),
                            Expression.Constant(null, typeof(string)),
                            nonNullN2Expression);

                // With a constant source text, a non-null value leads to evaluating the old text
                // and the call, while a null constant makes the whole result null. n1v is still
                // assigned by the outer block, because updateValue reads it.
                Expression n1Updated =
                    n1 is ConstantExpression { Value: not null }
                        ? Expression.Block(
                            [n2v],
                            Expression.Assign(n2v, n2),
                            n2Updated)
                        : Expression.Constant(null, typeof(string));

                // For a non-constant source, n1v is tested at runtime, and the old text is
                // evaluated only when the source is non-null. The order is therefore: source
                // first, then old text, then the call.
                Expression n1Expression =
                    n1 is ConstantExpression
                        ? n1Updated
                        : Expression.Condition(
                            Expression
                                .Equal(
                                    n1v,
                                    Expression.Constant(null, n1v.Type)),
                            Expression.Constant(null, typeof(string)),
                            Expression.Block(
                                [n2v],
                                Expression.Assign(
                                    n2v,
                                    n2),
                                n2Updated));

                // The outer block declares n1v and assigns it from n1 before any inner expression
                // reads it.
                expression = Expression.Block(
                        [n1v],
                        Expression.Assign(
                            n1v,
                            n1),
                        n1Expression);
            }
        }
        else
        {
            // Alternating the texts for replacement.
            int textToReplacePairCount = (expressionCount - 1) / 2;

            // When every argument is constant, all replacements are done once at build time.
            if (expressions.All(e => e is ConstantExpression))
            {
                // All elements are constant.

                // All expressions are constant. => Can do everything at compilation time.
                string sourceTextTrimmed =
                    DataBasicUtility.ConvertToString(
                        owner,
                        executionOptions,
                        ((ConstantExpression)expressions[0]).Value);
                // oldTexts and newTexts are parallel arrays: the same index holds one old/new
                // pair.
                string[] oldTexts = new string[textToReplacePairCount];
                string[] newTexts = new string[textToReplacePairCount];

                for (int i = 0; i < textToReplacePairCount; i++)
                {
                    string oldText =
                        DataBasicUtility.ConvertToString(
                            owner,
                            executionOptions,
                            ((ConstantExpression)expressions[1 + 2 * i]).Value);

                    string newText =
                        DataBasicUtility.ConvertToString(
                            owner,
                            executionOptions,
                            ((ConstantExpression)expressions[1 + 2 * i + 1]).Value);

                    oldTexts[i] = oldText;
                    newTexts[i] = newText;
                }

                // The source text is passed as converted, even when null. Unlike the runtime
                // branch, there is no null test before this call.
                target = ReplaceStringMulti(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState.Manager,
                    sourceTextTrimmed,
                    oldTexts,
                    newTexts);

                expression = Expression.Constant(
                    target,
                    returnType);

                entireExpressionRequiresEvaluation = false;
            }
            else
            {
                // Runtime path for several pairs: the source text and every old and new text are
                // coerced to string.
                Expression n1 = Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expressions[0]);

                // These hold one expression per pair, in argument order, and become the old and
                // new string arrays.
                Expression[] stexpressions = new Expression[textToReplacePairCount];
                Expression[] stexpressionNewTexts = new Expression[textToReplacePairCount];

                for (int textToReplacePairNo = 0; textToReplacePairNo < textToReplacePairCount; textToReplacePairNo++)
                {
                    Expression n12Expression = Coerce.ConvertToString(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        expressions[1 + 2 * textToReplacePairNo]);

                    Expression n22Expression = Coerce.ConvertToString(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        expressions[1 + 2 * textToReplacePairNo + 1]);

                    stexpressions[textToReplacePairNo] = n12Expression;
                    stexpressionNewTexts[textToReplacePairNo] = n22Expression;
                }

                // NewArrayInit builds a fresh string[] from the pair expressions each time the
                // node is evaluated.
                NewArrayExpression from = Expression.NewArrayInit(
                    typeof(string),
                    stexpressions);

                NewArrayExpression to = Expression.NewArrayInit(
                    typeof(string),
                    stexpressionNewTexts);

                // A null source text gives null without calling the method. Otherwise
                // replaceStringMultiMethodInfo is called with the current manager, embedded as a
                // constant at build time.
                expression = Expression.Condition(
                    Expression
                        .Equal(
                            n1,
                            Expression.Constant(
                                null,
                                n1.Type)),
                    Expression.Constant(null, returnType),
                    Expression.Call(replaceStringMultiMethodInfo, 
                        OwnerParameterExpression, 
                        ExecutionOptionsParameterExpression, 
                        SqlExecutionStepParameterExpression, 
                        Expression.Constant(queryState.Manager), 
                        n1, from, to));
            }
        }

        return (expression, null, target, entireExpressionRequiresEvaluation);
    }

    /// <summary>
    /// Reverses text.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionReverse(
        GlobalState owner,
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_reverse",
            sqlFunctionLowerCase);

        // Exactly one argument is accepted.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn052",
            expressions,
            1,
            1,
            sqlFunctionLowerCase);

        Type returnType = typeof(string);

        Expression columnNameExpression;

        // Any exception from the string coercion is replaced by a ValidationException that names
        // the function. The caught exception is not attached to it.
        try
        {
            // The coercion runs before the constant check, so an argument that cannot become a
            // string fails even when it is a literal.
            columnNameExpression = Coerce.ConvertToString(
                owner,
                executionOptions, 
                sqlExecutionStep,
                expressions[0]);
        }
        catch
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn438",
                StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn051_user_message_par1"),
                    sqlFunctionLowerCase));
        }

        // A constant argument is reversed at build time. Reverse receives the converted text even
        // if it is null.
        if (expressions[0] is ConstantExpression firstExpressioConstant)
        {
            string sourceTextTrimmed =
                DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    firstExpressioConstant.Value);

            target = Reverse(
                owner,
                executionOptions,
                sqlExecutionStep,
                sourceTextTrimmed);

            expression = Expression.Constant(
                    target,
                    returnType);

            entireExpressionRequiresEvaluation = false;
        }
        else
        {
            // At runtime, a null text yields a null string, and the method behind
            // stringReverseMethodInfo is called only for non-null values.
            expression = Expression.Condition(
                Expression.Equal(columnNameExpression, Expression.Constant(null, columnNameExpression.Type)),
                Expression.Constant(null, returnType),
                Expression.Call(stringReverseMethodInfo, 
                    OwnerParameterExpression, 
                    ExecutionOptionsParameterExpression, 
                    SqlExecutionStepParameterExpression, 
                    columnNameExpression));
        }

        return (expression, null, target, entireExpressionRequiresEvaluation);
    }

    /// <summary>
    /// Takes the right part of a text.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionRight(
        GlobalState owner,
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_right",
            sqlFunctionLowerCase);

        // Exactly two arguments: the text and the number of characters to keep.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn058",
            expressions,
            2,
            2,
            sqlFunctionLowerCase);

        Type returnType = typeof(string);

        // Folds only when both the text and the count are constants.
        if (expressions[0] is ConstantExpression left)
        {
            if (expressions[1] is ConstantExpression right)
            {
                var text = DataBasicUtility.ConvertToString(owner, executionOptions, left.Value);
                int? rightX = DataUtility.ConvertToInt32(owner, executionOptions, right.Value);

                // Both an empty text and a null text give null here, as does a null count. For
                // example, RIGHT('', 3) folds to null, not to an empty string.
                if (string.IsNullOrEmpty(text) || !rightX.HasValue)
                {
                    target = null;
                    expression = Expression.Constant(null, returnType);
                }
                else
                {
                    (var txt, var srx) = (text, rightX);

                    // A count at least as long as the text returns the whole text. For example,
                    // 'abc' with 5 gives 'abc'.
                    if (srx >= txt.Length)
                    {
                        target = text;
                        expression = Expression.Constant(target, returnType);
                    }
                    else
                    {
                        int cut = Convert.ToInt32(rightX);
                        // A negative count is clamped to 0, so Substring(text.Length) returns an
                        // empty string. For example, 'abcdef' with 2 gives Substring(4) = 'ef',
                        // and 'abc' with −2 gives ''.
                        cut = cut < 0 ? 0 : cut;

                        target = text.Substring(text.Length - cut);

                        expression = Expression.Constant(target, returnType);
                    }
                }

                // Every folded outcome, including null, is a final constant.
                entireExpressionRequiresEvaluation = false;
                
                return (expression, null, target, entireExpressionRequiresEvaluation);
            }
        }

        // Runtime path: the text is coerced to string and the count to int?. Null handling is left
        // to the method behind stringRightMethodInfo.
        var n1 = Coerce.ConvertToString(
            owner,
            executionOptions, 
            sqlExecutionStep,
            expressions[0]);

        Expression n2 = Coerce.Convert(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryState.Manager,
            expressions[1],
            typeof(int?));

        expression =
            Expression.Call(stringRightMethodInfo, 
                OwnerParameterExpression, 
                ExecutionOptionsParameterExpression, 
                SqlExecutionStepParameterExpression, 
                n1, n2);

        return (expression, null, target, entireExpressionRequiresEvaluation);
    }

    /// <summary>
    /// Round numeric data to precise decimals.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionRound(
        GlobalState owner,
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_round",
            sqlFunctionLowerCase);

        // Accepts the value alone, or the value plus the number of decimals.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn009",
            expressions,
            1,
            2,
            sqlFunctionLowerCase);

        Type returnType;

        // Folding starts only when the value is a constant. The check below also requires the
        // decimals to be absent or constant.
        if (expressions.Length >= 1 && expressions.Length < 3 &&
            expressions[0] is ConstantExpression aexpr)
        {
            // All options are constant.
            if (expressions.Length == 1 || expressions[1] is ConstantExpression)
            {
                object xpcx = DataUtility.ConvertToObject(
                    owner,
                    executionOptions,
                    aexpr.Value);

                // Omitted decimals default to zero, so ROUND(x) rounds to a whole number.
                decimal? rndx =
                    expressions.Length >= 2
                        ? DataUtility.ConvertToDecimal(owner, executionOptions, ((ConstantExpression)expressions[1]).Value)
                        : (decimal?)decimal.Zero;

                target =
                   Round(owner, executionOptions, sqlExecutionStep, queryState.Manager, xpcx, rndx);

                // The folded node takes its type from the computed value. A null result is typed
                // NullDataType.
                if (target != null)
                {
                    returnType = target.GetType();
                }
                else
                {
                    returnType = typeof(NullDataType);
                }

                expression = Expression.Constant(
                    target,
                    returnType);

                entireExpressionRequiresEvaluation = false;

                return (expression, null, target, entireExpressionRequiresEvaluation);
            }
        }

        // The value is coerced to object, so its runtime type is passed through to the method
        // behind RoundMethodInfo.
        Expression n1 = Coerce.Convert(
            owner,
            executionOptions, 
            sqlExecutionStep,
            queryState.Manager,
            expressions[0],
            typeof(object));

        // n1t is computed only to pick the return type, by rounding a sample value at build time.
        // For a string argument, decimal zero is used, which gives decimal? after the nullable
        // step below.
        object n1t;

        if (expressions[0].Type == typeof(string))
        {
            n1t = decimal.Zero;
        }
        else
        {
            // For any non-string argument, the value that GetDefault gives for the argument's
            // static type is rounded to zero decimals. The type of that result decides the node's
            // type.
            object defaultValue = DataUtility.GetDefault(
                owner,
                executionOptions,
                expressions[0].Type);

            n1t = Round(
                owner,
                executionOptions,
                sqlExecutionStep,
                queryState.Manager,
                defaultValue,
                (decimal?)decimal.Zero);
        }

        if (n1t != null)
        {
            // The sample result's type is made nullable so the null alternative in
            // OperandNullCondition can share it.
            returnType = Coerce.EnsureTypeIsNullable(
                owner,
                executionOptions,
                sqlExecutionStep,
                n1t.GetType());
        }
        else
        {
            returnType = typeof(NullDataType);
        }

        // The second argument is coerced to decimal. Without it, a decimal? constant zero is used,
        // matching the folded branch.
        Expression decimals = expressions.Length >= 2
            ? Coerce.ConvertToDecimal(
                owner,
                executionOptions, 
                sqlExecutionStep,
                queryState.Manager,
                expressions[1],
                true)
            : Expression.Constant(decimal.Zero, typeof(decimal?));

        // OperandNullCondition receives a null constant of returnType. It also receives a lambda
        // that calls RoundMethodInfo with the manager constant, the value and the decimals, then
        // converts the call's result to returnType.
        expression =
            OperandNullCondition(
                owner,
                executionOptions,
                sqlExecutionStep,
                n1,
                Expression.Constant(null, returnType),
                v => ConvertArithmeticOutcome(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    Expression.Call(
                        RoundMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        Expression.Constant(queryState.Manager),
                        v,
                        decimals),
                    returnType));

        return (expression, null, target, entireExpressionRequiresEvaluation);
    }

    /// <summary>
    /// Provides a sequence number in the result.
    /// </summary>
    /// <param name="owner">Current global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution status.</param>
    /// <param name="manager">Current execution manager.</param>
    /// <returns>leaf node for this function.</returns>
    private (Expression expression, bool? isAggregate, object target, bool entireExpressionRequiresEvaluation) HandleFunctionRow_number(
        GlobalState owner,
        ExecutionOptions executionOptions, 
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ExpressionAndFilter[] expressionAndFilters,
        Expression[] expressions,
        string sqlFunctionLowerCase)
    {
        Expression expression;
        // Unlike the other handlers here, which return null for the aggregate flag, this one
        // returns an explicit false.
        bool isAggregate = false;
        object target = null;
        var entireExpressionRequiresEvaluation = true;

        CheckIsLicensed(
            owner,
            executionOptions,
            sqlExecutionStep,
            "fenladex_sql_func_row_number",
            sqlFunctionLowerCase);

        // Zero or one argument is accepted.
        ExpressionUtility.CheckParametersMinMaxForFunction(
            owner,
            executionOptions,
            queryState.Manager,
            "itgenttn477",
            expressions,
            0,
            1,
            sqlFunctionLowerCase);

        try
        {
            Expression key;

            // With no argument, the key is a constant empty string; with one argument, the key is
            // that argument converted to string.
            if (expressions.Length == 0)
            {
                key = Expression.Constant(string.Empty);
            }
            else
            {
                key = Coerce.ConvertToString(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    expressions[0]);
            }

            // This is the only handler in this file that also passes QueryStateParameterExpression
            // to its method. The node is never folded, so the evaluation flag stays true even for
            // a constant key.
            expression =
                Expression.Call(rowNumberMethodInfo, 
                    OwnerParameterExpression, 
                    ExecutionOptionsParameterExpression, 
                    SqlExecutionStepParameterExpression, 
                    QueryStateParameterExpression, 
                    key);
        }
        catch
        {
            // A failure while building the key or the call is reported as a ValidationException
            // naming the function, and the caught exception is not kept.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgenttn224",
                 StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_ttn224_user_message_par1"),
                    sqlFunctionLowerCase));
        }

        // target is always null here, because the row number is only known at evaluation time.
        return (expression, isAggregate, target, entireExpressionRequiresEvaluation);
    }

    #endregion // Private functions
}
