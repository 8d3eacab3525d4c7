using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Which constants of a compiled projection are lifted out of the tree, so that statements which
/// differ only in such values share one compilation.
/// </summary>
internal static class ParameterExpressionExtensions
{
    /// <summary>
    /// Whether the constant is a value of the statement: a text, number, boolean, character,
    /// moment, time span or guid. Null, the manager, comparers, types and other objects stay in
    /// the tree.
    /// </summary>
    internal static bool IsLiftedValue(ConstantExpression node)
        => node.Value is string or bool or char or sbyte or byte or short or ushort or int or uint or long or ulong
                         or float or double or decimal or Guid or TimeSpan or DateTime or DateTimeOffset
           && !node.Type.IsEnum;
}

/// <summary>
/// Rewrites a projection so that its lifted constants are read from an array of values: the
/// result takes the values and gives the projection bound to them.
/// </summary>
internal static class ExpressionConstantParameterizer
{
    /// <summary>
    /// The projection with each lifted constant replaced by the next element of the values, in the
    /// order in which the cache key gathers them; constants used as an index stay in the tree.
    /// </summary>
    /// <param name="count">Number of values the result takes.</param>
    internal static Expression<Func<object[], Projection>> ParameterizeProjection(LambdaExpression lambdaExpression, out int count)
    {
        var values = Expression.Parameter(typeof(object[]), "$liftedValues");
        var rewriter = new Rewriter(values);
        var body = rewriter.Visit(lambdaExpression);

        count = rewriter.Count;

        return Expression.Lambda<Func<object[], Projection>>(body, values);
    }

    private sealed class Rewriter : ExpressionVisitor
    {
        private readonly ParameterExpression values;

        private int indexDepth;

        internal Rewriter(ParameterExpression values)
        {
            this.values = values;
        }

        internal int Count { get; private set; }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            // The right (index) side of an array index is not lifted, as in the cache key.
            if (node.NodeType != ExpressionType.ArrayIndex)
            {
                return base.VisitBinary(node);
            }

            var left = Visit(node.Left);

            indexDepth++;

            try
            {
                return node.Update(left, node.Conversion, Visit(node.Right));
            }
            finally
            {
                indexDepth--;
            }
        }

        protected override Expression VisitIndex(IndexExpression node)
        {
            var target = Visit(node.Object);

            indexDepth++;

            try
            {
                return node.Update(target, Visit(node.Arguments));
            }
            finally
            {
                indexDepth--;
            }
        }

        protected override Expression VisitConstant(ConstantExpression node)
        {
            if (indexDepth != 0 || !ParameterExpressionExtensions.IsLiftedValue(node))
            {
                return node;
            }

            var value = Expression.ArrayIndex(values, Expression.Constant(Count++));

            return Expression.Convert(value, node.Type);
        }
    }
}

/// <summary>
/// A projection tree compiled in tiers: it is first run by the interpreter and compiled to code
/// once it has been evaluated often enough, or has taken long enough, to pay for the compilation.
/// The tree is either a projection, or takes the lifted values and gives the projection.
/// </summary>
internal sealed class ExpressionTier
{
    private readonly LambdaExpression lambdaExpression;

    private readonly Lazy<Delegate> interpreted;

    private readonly long timeThresholdTicks;

    private volatile Delegate compiled;

    private long evaluations;

    private long evaluationTicks;

    private int tierUpStarted;

    internal ExpressionTier(LambdaExpression lambdaExpression)
    {
        this.lambdaExpression = lambdaExpression;
        interpreted = new Lazy<Delegate>(() => lambdaExpression.Compile(preferInterpretation: true));

        // The adaptive trigger: the time the interpreter may take is the estimated compile time of
        // a tree of this size, times the factor.
        var adaptiveFactor = TieredCompileSettings.AdaptiveFactor;
        var adaptiveTicks = adaptiveFactor > 0
            ? (long)(adaptiveFactor * (TieredCompileSettings.AdaptiveBaseMs + TieredCompileSettings.AdaptiveNodeMs * NodeCounter.Count(lambdaExpression)) * Stopwatch.Frequency / 1000.0)
            : long.MaxValue;

        timeThresholdTicks = Math.Min(TieredCompileSettings.TimeThresholdTicks, adaptiveTicks);
    }

    /// <summary>
    /// The delegate to run now: the compiled one once there, else the interpreted one.
    /// </summary>
    internal Delegate Current => compiled ?? interpreted.Value;

    internal bool IsCompiled => compiled != null;

    /// <summary>
    /// Counts one evaluation by the interpreter and compiles the tree when a threshold is reached.
    /// </summary>
    internal void RecordEvaluation(long elapsedTicks)
    {
        var count = Interlocked.Increment(ref evaluations);
        var ticks = Interlocked.Add(ref evaluationTicks, elapsedTicks);

        if ((count >= TieredCompileSettings.CountThreshold || ticks >= timeThresholdTicks)
            && Interlocked.CompareExchange(ref tierUpStarted, 1, 0) == 0)
        {
            Interlocked.Increment(ref TieredCompileSettings.TierUps);
            Interlocked.Add(ref TieredCompileSettings.CallsAtTierUp, count);

            if (TieredCompileSettings.Background)
            {
                Task.Run(Compile);
            }
            else
            {
                Compile();
            }
        }
    }

    private void Compile()
    {
        var start = Stopwatch.GetTimestamp();

        compiled = lambdaExpression.Compile();

        Interlocked.Add(ref TieredCompileSettings.TierUpCompileTicks, Stopwatch.GetTimestamp() - start);
    }

    private sealed class NodeCounter : ExpressionVisitor
    {
        private int count;

        internal static int Count(Expression expression)
        {
            var counter = new NodeCounter();
            counter.Visit(expression);
            return counter.count;
        }

        public override Expression Visit(Expression node)
        {
            if (node != null)
            {
                count++;
            }

            return base.Visit(node);
        }
    }
}

/// <summary>
/// A use of a tiered projection tree, bound to the lifted values of one statement, or to none when
/// the tree is a projection itself.
/// </summary>
internal sealed class TierWithInitialLambda
{
    private readonly ExpressionTier tier;

    private readonly object[] values;

    /// <summary>
    /// The delegate of the tier last bound and its projection, replaced as one.
    /// </summary>
    private volatile Tuple<Delegate, Projection> bound;

    internal TierWithInitialLambda(ExpressionTier tier, object[] values)
    {
        this.tier = tier;
        this.values = values;
    }

    /// <summary>
    /// The projection that evaluates the tree: by the interpreter until the tree is compiled, then
    /// by the compiled code.
    /// </summary>
    internal Projection CarryOutDataLogic()
    {
        Interlocked.Increment(ref TieredCompileSettings.Entries);

        return (owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, row, variableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow) =>
        {
            var projection = Bind(tier.Current);

            if (tier.IsCompiled)
            {
                return projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, row, variableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
            }

            var start = Stopwatch.GetTimestamp();

            try
            {
                return projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, row, variableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
            }
            finally
            {
                tier.RecordEvaluation(Stopwatch.GetTimestamp() - start);
            }
        };
    }

    /// <summary>
    /// The projection of the delegate of the tier, bound to the values once per delegate.
    /// </summary>
    private Projection Bind(Delegate current)
    {
        var last = bound;

        if (last == null || !ReferenceEquals(last.Item1, current))
        {
            last = Tuple.Create(current, values == null ? (Projection)current : ((Func<object[], Projection>)current)(values));
            bound = last;
        }

        return last.Item2;
    }
}
