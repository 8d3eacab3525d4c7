namespace Draritix.Data;

/// <summary>
/// Class with metadata migrarion rules and relevant metadata.
/// </summary>
public class CheckConstraintSpecification
{
    /// <summary>
    /// Constructor for the metadata as used while migrating metadata between different ADO.NET Providers.
    /// </summary>
    public CheckConstraintSpecification(
        Draritix.Basics.GlobalState      owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string                            name,
        string                            expression)
    {
        // Neither argument is validated, so a constraint may carry a null or empty name or
        // expression.
        Name       = name;
        Expression = expression;
    }

    /// <summary>
    /// Name of the check constraint.
    /// </summary>
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    /// <summary>
    /// Expression for the check contraint in which column references might be used.
    /// </summary>
    /// <example>(Score between 0.0 and 999.9)</example>
    public string Expression
    {
        get
        {
            return _expression;
        }
        set
        {
            _expression = value;
        }
    }

    /// <summary>
    /// Expression of the check constraint.
    /// </summary>
    private string _expression;

    /// <summary>
    /// Returns a string representation of the check constraint.
    /// </summary>
    public override string ToString()
    {
        // With name "ChkScore" and expression "Score between 0 and 9" this yields "ChkScore check
        // (Score between 0 and 9)".
        return
            Name +
            " check " +
            "(" +
            Expression +
            ")";
    }

    private string _name;

    /// <summary>
    /// String to uniquely identify the properties contained. Used to detect changes.
    /// </summary>
    public string FingerPrint
    {
        get
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(
                128
            );

            // Wrapping each value in named tags keeps name "ab" plus expression "c" distinct from
            // "a" plus "bc"; values containing these tags could still collide.
            sb.Append("<check>");

            sb.Append("<name>");
            sb.Append(Name);
            sb.Append("</name>");

            sb.Append("<expression>");
            sb.Append(Expression);
            sb.Append("</expression>");

            sb.Append("</check>");

            // Null properties append nothing, so a null name and an empty name give the same
            // fingerprint.
            string fingerprint = sb.ToString();

            return fingerprint;
        }
    }
}
