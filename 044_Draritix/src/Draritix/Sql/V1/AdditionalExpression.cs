namespace Draritix.Sql.V1;

/// <summary>
///   An additional expression and its alias, implicitly upper cased.
/// </summary>
class AdditionalExpression
{
    /// <summary>
    ///  SQL expression context.
    /// </summary>
    public DraritixSQL.ExpressionContext Expression { get; set; }

    /// <summary>
    ///   Alias name for this expression, implicitly upper cased.
    /// </summary>
    public string Alias { get; set; }
}
