namespace Draritix.Data;

/// <summary>
/// Configuration for a particular mapping from an unmapped row to one database column in the result.
/// </summary>
/// <typeparam name="TRaw">Fields in the raw object.</typeparam>
public class RawMappingRule<TRaw>
{
    private DatabaseColumn _to;

    /// <summary>
    /// Defines the target column.
    /// </summary>
    public DatabaseColumn To
    {
        get
        {
            return _to;
        }

        set
        {
            _to = value;
        }
    }

    /// <summary>
    /// Expression on how to map a value from the raw row.
    /// </summary>
    public System.Func<RawMappingRule<TRaw>, TRaw, object> FromExpression
    {
        get
        {
            return _fromExpression;
        }

        set
        {
            _fromExpression = value;
        }
    }

    /// <summary>
    /// Receives the rule itself plus the raw row, so one delegate can be shared across rules and
    /// read To to pick a field.
    /// </summary>
    private System.Func<RawMappingRule<TRaw>, TRaw, object> _fromExpression;

    /// <summary>
    /// Initiates an instance of the 'RawMappingRule' class.
    /// </summary>
    public RawMappingRule(DatabaseColumn to, System.Func<RawMappingRule<TRaw>, TRaw, object> from)
    {
        // Arguments are stored without checks; a null expression is accepted here and only fails
        // later in Evaluate.
        To             = to;
        FromExpression = from;
    }

    /// <summary>
    /// Executes the expression to map a raw row value.
    /// </summary>
    public object Evaluate(
        Draritix.Basics.GlobalState      owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        TRaw                              row
    )
    {
        // Implementation left on to a client of this library.
        if (FromExpression != null)
        {
            // The delegate's return value, including null, is passed through unchanged and any
            // exception it throws propagates.
            return FromExpression(this, row);
        }

        // Reaching here means no expression was set; the message embeds the target column's string
        // form.
        throw new Draritix.Basics.DraritixSystemException(
            owner,
            executionOptions,
            "itgenrme001",
            $"No expression defined on rule for field '{To}'."
        );
    }
}
