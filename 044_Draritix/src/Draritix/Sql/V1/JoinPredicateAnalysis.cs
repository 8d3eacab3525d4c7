using Antlr4.Runtime.Tree;
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// Predicate analysis for a join.
///
/// A predicate expression is transparent when it can be evaluated as an ordinary
/// value expression - no subquery and no correlated column. Transparent terms of a
/// conjunction are individually recognized so that each one can be recognized; when
/// the whole is transparent the predicate is evaluated as a single expression.
///
/// An equality term whose sides are each transparent is a composite join key, which
/// is the basis for joining by a hash index.
/// </summary>
internal sealed class JoinPredicateAnalysis
{
    #region State

    /// <summary>
    /// Private so that an analysis only comes from TryCreate, which returns null instead of a
    /// partial list of terms.
    /// </summary>
    private JoinPredicateAnalysis(IReadOnlyList<JoinPredicateTerm> terms)
    {
        Terms = terms;
    }

    /// <summary>
    /// Each top-level term of the predicate in the order in which it appears.
    /// </summary>
    public IReadOnlyList<JoinPredicateTerm> Terms { get; }

    /// <summary>
    /// True when every term is both transparent and boolean so that the predicate
    /// can be evaluated by an ordinary expression tree.
    /// </summary>
    public bool AllTermsTransparent => Terms.All(_t => _t.IsTransparent && _t.IsBoolean);

    #endregion

    #region Operations

    /// <summary>
    /// Analyses the given predicate.
    ///
    /// Any failure in the analysis returns null so that the join falls back to
    /// interpretation of the predicate as a whole: the analysis is an optimization,
    /// never the only way to evaluate a predicate.
    /// </summary>
    internal static JoinPredicateAnalysis TryCreate(
        GlobalState                      owner
    ,   ExecutionOptions                 executionOptions
    ,   SqlExecutionStep                 sqlExecutionStep
    ,   ExpressionParser                 expressionParser
    ,   DraritixSQL.ExpressionContext   predicate
    )
    {
        // Everything below runs inside the catch, so a parser failure on any single term discards
        // the whole analysis, not just that term.
        try
        {
            List<DraritixSQL.ExpressionContext> terms = new();

            // Terms are collected in source order; a predicate without a top-level AND yields
            // exactly one term, the predicate itself.
            CollectTerms(predicate, terms);

            // One result per collected term, in the same order, so Terms[i] matches the i-th
            // conjunct.
            List<JoinPredicateTerm> result = new(terms.Count);

            foreach (var term in terms)
            {
                result.Add(
                    CreateTerm(
                        owner
                        ,   executionOptions
                        ,   sqlExecutionStep
                        ,   expressionParser
                        ,   term
                        )
                    );
            }

            return new JoinPredicateAnalysis(result);
        }
        catch (Exception exception)
        {
            // The exception is logged as a warning and not rethrown: the caller sees only the null
            // and uses its whole-predicate path.
            DraritixTrace.WriteLine(
                owner
            ,   executionOptions
            ,   $"The predicate of the join could not be analysed into terms, so the join evaluates it as a whole: {exception.Message}"
            ,   "itgenjir289"
            ,   LoggingLevel.Warning
            ,   null
            ,   null
            ,   null
            ,   null
            ,   LoggingTags.ExceptionHandlingTags
            );

            // Null, not an empty analysis: an empty Terms would make AllTermsTransparent true and
            // wrongly accept every row.
            return null;
        }
    }

    /// <summary>
    /// Splits the predicate at the conjunctions so that each conjunct can be
    /// recognized and cleaned on its own. A parenthesized single conjunct is not
    /// separated since cleaning it would then skip its parentheses.
    /// </summary>
    private static void CollectTerms(DraritixSQL.ExpressionContext expression, List<DraritixSQL.ExpressionContext> terms)
    {
        // The operand list of this node; its length decides below whether this is a binary AND or
        // a single parenthesized operand.
        var children = expression.expression();

        // A conjunction not linked with BETWEEN is a conjunction in SQL text. The AND
        // within a BETWEEN keeps its children on its own side, so splitting it in two
        // would hand each half an operand of the boundaries.
        if (expression.and() != null && expression.between() == null && children.Length == 2)
        {
            // Left before right keeps the terms in text order, e.g. "a = b AND c > 1 AND d = e"
            // gives three terms in that order.
            CollectTerms(children[0], terms);
            CollectTerms(children[1], terms);

            return;
        }

        // Single conjunct between parentheses: the parenthesis tokens are not
        // expression operands and would hide the conjunct from recognition.
        if (expression.parenthesisOpen() != null && expression.exists() == null && expression.in_() == null
            && children.Length == 1)
        {
            // Recursion lets nested parentheses and an AND inside them be split too, e.g. "(a = b
            // AND c = d)" gives two terms.
            CollectTerms(children[0], terms);

            return;
        }

        // Anything else, including OR and NOT, stays one term since splitting it would change its
        // meaning.
        terms.Add(expression);
    }

    private static JoinPredicateTerm CreateTerm(
        GlobalState                      owner
    ,   ExecutionOptions                 executionOptions
    ,   SqlExecutionStep                 sqlExecutionStep
    ,   ExpressionParser                 expressionParser
    ,   DraritixSQL.ExpressionContext   context
    )
    {
        // The original text keeps case and spacing; GetText joins the tokens without whitespace,
        // so it is only the fallback.
        string text = context.GetOriginalText() ?? context.GetText();

        // A term which is not transparent keeps its text only; with Whole null it still counts
        // against AllTermsTransparent.
        if (!IsTransparent(context))
        {
            return new JoinPredicateTerm(text, null, null, null, null, null);
        }

        // The whole term is parsed before its sides, so an equality whose whole parse fails gives
        // no key either.
        var whole = CreateOperand(owner, executionOptions, sqlExecutionStep, expressionParser, context);

        if (whole == null)
        {
            return new JoinPredicateTerm(text, null, null, null, null, null);
        }

        JoinPredicateOperand left  = null;
        JoinPredicateOperand right = null;

        var children = context.expression();

        // An equality with exactly two operands is the basis for joining by a hash
        // index. BETWEEN's own pseudo-equality carries the boundaries instead.
        if (context.eq() != null && children.Length == 2 && context.between() == null)
        {
            // Each side is parsed on its own so the joiner can evaluate one side per input row and
            // match the values by hash.
            left  = CreateOperand(owner, executionOptions, sqlExecutionStep, expressionParser, children[0]);
            right = CreateOperand(owner, executionOptions, sqlExecutionStep, expressionParser, children[1]);

            // A side which is not transparent gives no join key.
            if (left == null || right == null)
            {
                // Both sides are cleared together: a key is either a full pair or absent, never
                // one side only.
                left  = null;
                right = null;
            }
        }

        // Both bool and bool? count as boolean, since a comparison with a nullable operand yields
        // bool?.
        return new JoinPredicateTerm(text, whole, whole.ExpressionType == typeof(bool) || whole.ExpressionType == typeof(bool?), left, right, context);
    }

    private static JoinPredicateOperand CreateOperand(
        GlobalState                owner
    ,   ExecutionOptions           executionOptions
    ,   SqlExecutionStep           sqlExecutionStep
    ,   ExpressionParser           expressionParser
    ,   DraritixSQL.ExpressionContext context
    )
    {
        // Checked again here because the equality sides are tested separately from the whole term.
        if (!IsTransparent(context))
        {
            return null;
        }

        var lambda =
            expressionParser.Transform.ParseExpression(
                owner
            ,   executionOptions
            ,   sqlExecutionStep
            ,   context
            ,   out var expressionType
            ,   out var isConstant
            ,   out var preParsedConstantValue
            ,   out var _
            ,   out var isTriggerParameter
            ,   out var fieldsUsed
            ,   out _
            );

        // The identifier count is taken from the parse tree, not from fieldsUsed, so unresolved
        // identifiers are counted too.
        return new JoinPredicateOperand((System.Linq.Expressions.Expression<Projection>)lambda, expressionType, isConstant, fieldsUsed, CountFieldIdentifiers(context));
    }

    /// <summary>
    /// Counts the field identifier occurrences in the parse tree.
    /// </summary>
    private static int CountFieldIdentifiers(IParseTree node)
    {
        // Counts every occurrence, so "a = a" counts two.
        int result = node is FieldIdentifierContext ? 1 : 0;

        for (int n = 0; n < node.ChildCount; n++)
        {
            result += CountFieldIdentifiers(node.GetChild(n));
        }

        return result;
    }

    /// <summary>
    /// True when the expression can be evaluated as a pure value expression against a
    /// row sequence: no subquery, no EXISTS, no trigger record, array or package
    /// procedure, and the only function used is a deterministic value function.
    /// </summary>
    internal static bool IsTransparent(IParseTree node)
    {
        // A subquery, package procedure, trigger record or array anywhere in the tree makes the
        // whole node non-transparent.
        if (node is SelectStatementContext
            || node is PSqlPackageProcedureStatementNSContext
            || node is TriggerRecordVariableExpressionContext
            || node is ArrayExpressionContext)
        {
            return false;
        }

        if (node is FunctionExpressionContext function)
        {
            // A function node without children has no name to check, so it is rejected.
            if (function.ChildCount == 0)
            {
                return false;
            }

            // the first child is the function name
            string name = function.GetChild(0).GetText();

            // The lookup ignores case, so "UPPER" and "upper" both match.
            if (!deterministicFunctions.Contains(name))
            {
                return false;
            }
        }
        else if (node is ExpressionContext expression)
        {
            // EXISTS hides a subquery behind an expression node, so it is rejected even before its
            // children are visited.
            if (expression.exists() != null)
            {
                return false;
            }
        }

        // Every descendant must pass, so one non-transparent leaf deep inside rejects the entire
        // term.
        for (int n = 0; n < node.ChildCount; n++)
        {
            if (!IsTransparent(node.GetChild(n)))
            {
                return false;
            }
        }

        return true;
    }

    // Value functions, deterministic and handled by the common expression parser.
    // Aggregates have been excluded because they need a group. 'prior' and 'nextval'
    // are not deterministic and 'user' is an unqualified, potentially correlated
    // field.
    private static readonly HashSet<string> deterministicFunctions = new(StringComparer.OrdinalIgnoreCase)
    {
        "abs", "ascii_to_blob", "ceil", "charindex", "coalesce", "concat", "floor", "greatest", "initcap", "instr",
        "least", "left", "length", "lower", "lpad", "ltrim", "md5", "mod", "nvl", "replace", "reverse", "right",
        "round", "rpad", "rtrim", "sha1", "sha256", "sign", "substr", "to_char", "to_number", "trim", "trunc", "upper"
    };

    #endregion
}
