/*
 * A binding that carries a comparison operator and a comparand next to its path, with a
 * ComparisonConverter attached when it is built.
 */
using System.Windows.Data;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public class ComparisonBinding : Binding
{
    private static readonly GlobalState owner =
        GlobalState.ForAuto();

    private static readonly ExecutionOptions executionOptions =
        ProducerExecutionOptions.GetExecutionOptions(owner, null);

    private ComparisonOperators _operator;

    private object _comparand;

    public ComparisonBinding()
        : this(null, ComparisonOperators.EQ, null)
    {
    }

    public ComparisonBinding(string path, ComparisonOperators op, object comparand)
        : base(path)
    {
        Comparand = comparand;
        Operator = op;

        // The converter is handed the binding itself rather than the two values, so it can reach
        // Operator and Comparand as they stand later.
        Converter =
            new ComparisonConverter(
                owner, executionOptions,
                this);
    }

    public ComparisonOperators Operator
    {
        get => _operator;
        set => _operator = value;
    }

    public object Comparand
    {
        get => _comparand;
        set => _comparand = value;
    }
}
