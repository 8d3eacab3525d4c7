/*
 * Represents a function call over argument expressions. Optimize first optimizes every argument
 * with the same scope and mode. With ConstantFolding set and no non-constant argument, it compiles
 * the call through ExpressionBuilder under a freshly built CompilerState. If that compiled
 * expression is a LINQ constant, the call is replaced by a ConstantValueExpression holding its
 * value. In every other case it returns a new FunctionCall built on the optimized arguments.
 * CreateMeta hands the node to ExpressionBuilder to build its metadata.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.Rewriting;
using Draritix.Sql.V2;

using Expressions;

namespace App.Expressions
{
    internal sealed class FunctionCall : ExpressionBase
    {
        public FunctionCall(
            GlobalState owner
            , ExecutionOptions executionOptions
            , String strSource
            , String function
            , ArithmeticExpression[] expressions)
	       : base(owner, executionOptions, strSource)
        {
            this.FunctionName       = function;
            this.Arguments = expressions;
        }

        public String FunctionName { get; }

        /// <summary>
        /// May be null; Optimize tolerates this through the null-conditional Select.
        /// </summary>
        public ArithmeticExpression[] Arguments { get; }

        public override ArithmeticExpression Optimize(
            GlobalState        owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep stmt
            , ExpressionScope        parserState
            , OptimizerMode          mode)
        {
            // Arguments are optimized before folding is considered, so for f(:p, 2) under
            // CompleteObjects plus ConstantFolding the parameter first becomes a constant, and the
            // call can then fold. Null Arguments leave optimized null.
            ArithmeticExpression[] optimized =
                this.Arguments?.Select(
                    q => q.Optimize(
                        owner
                        , executionOptions
                        , stmt
                        , parserState
                        , mode)).ToArray();

            // Folding is tried when the argument array is null, or when every argument is a
            // constant; All on an empty array is true, so a zero-argument call is also attempted.
            if ((mode & OptimizerMode.ConstantFolding) == OptimizerMode.ConstantFolding)
            {
                // If all function arguments are constants, we can resolve and fold them.
                if (optimized == null || optimized.All(q =>  q is ConstantValueExpression))
                {
                    // We take advantage of the code generation which we already have implemented previously.
                    var lambda = ExpressionBuilder.GenerateCodeLambdaInterpretedExpression(
                        owner
                        , executionOptions
                        , stmt
                        , new CompilerState(
                            owner
                            , executionOptions
                            , parserState.Provider
                            , new ResultSetAuditInformation(owner, executionOptions)
                            , new ExecutionEnvironment(null, QueryMode.PSQL, executionOptions)
                            , new QueryState(parserState.Provider)
                            , null)
                        , new FunctionCall(owner, executionOptions, this.Source, this.FunctionName, optimized)).Expression as System.Linq.Expressions.ConstantExpression;

                    // The as cast yields null when code generation produced anything other than a
                    // LINQ ConstantExpression, and the call is then kept rather than folded.
                    if (lambda != null)
                    {
                        return new ConstantValueExpression(owner, executionOptions, Source, lambda.Value);
                    }
                    else
                    {
                        // Could not fold the constants to a constant in folding stage.
                        return new FunctionCall(
                            owner
                            , executionOptions
                            , this.Source
                            , this.FunctionName
                            , optimized);
                    }
                }
                else
                {
                    // Even without folding, a new node carries the optimized arguments, so their
                    // improvements are kept.
                    return new FunctionCall(
                        owner
                        , executionOptions
                        , this.Source
                        , this.FunctionName
                        , optimized);
                }
            }
            else
            {
                // Without ConstantFolding, only the argument-level optimizations are applied.
                return new FunctionCall(
                    owner
                    , executionOptions
                    , this.Source
                    , this.FunctionName
                    , optimized);
            }
        }

        public override ArithmeticExpression Optimize(
            GlobalState        owner
            , ExecutionOptions executionOptions)
        {
            // This overload optimizes nothing, not even the arguments.
            return this;
        }

        public override ExpressionMeta CreateMeta(
            GlobalState        owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep stmt
            , CompilerState        parserState)
        {
            // Metadata for the call is built entirely by ExpressionBuilder from this node.
            return (ExpressionBuilder.AsExpressionMetaFunction(owner, executionOptions, stmt, parserState, this));
        }
    }
}
