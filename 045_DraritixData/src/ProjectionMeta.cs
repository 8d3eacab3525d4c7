/*
 * Holds fixed facts gathered about one projection item: its lambda, result type, whether it is
 * constant and with what value, its nullability and the database columns it reads. Only the
 * local-moment flag can change after construction.
 */
namespace Draritix.Data;

/// <summary>
/// Meta information about a projection item.
/// </summary>
public class ProjectionMeta
{
  private readonly Projection _projection;
  private readonly System.Linq.Expressions.LambdaExpression _expression;
  private readonly System.Type _expressionType;
  private readonly bool _isConstant;
  private readonly object _data;
  private readonly bool? _isNullable;
  private readonly bool _usesFields;
  private readonly DatabaseColumn[] _fieldsUsed;
  private bool _isLocalMoment;

  public ProjectionMeta(
    Projection projection,
    System.Linq.Expressions.LambdaExpression expression,
    System.Type expressionType,
    bool isConstant,
    object data,
    bool? isNullable,
    bool usesFields,
    IEnumerable<DatabaseColumn> fieldsUsed
  )
  {
    _projection = projection;
    _expression = expression;
    _expressionType = expressionType;
    _isConstant = isConstant;
    _data = data;
    // An explicit nullability wins. Otherwise a constant null or empty string counts as nullable,
    // any other constant, such as 5 or "a", as not nullable, and a non-constant as nullable.
    _isNullable
      = isNullable
      ??
        (
          isConstant
            ?
              (
                data is null
                  ? true
                  : (data as string)?.Length == 0
              )
            :
              true // Most common.
        );
    _usesFields = usesFields;
    // An array argument is stored as given, not copied; other sequences are copied to an array,
    // and null stays null.
    _fieldsUsed = fieldsUsed as DatabaseColumn[] ?? fieldsUsed?.ToArray();
  }

  public Projection Projection => _projection;

  public System.Linq.Expressions.LambdaExpression Expression => _expression;

  public System.Type ExpressionType => _expressionType;

  public bool IsConstant => _isConstant;

  public object Data => _data;

  public bool? IsNullable => _isNullable;

  public bool UsesFields => _usesFields;

  public DatabaseColumn[] FieldsUsed => _fieldsUsed;

  public bool IsLocalMoment { get => _isLocalMoment; set => _isLocalMoment = value; }
}
