using System;
using System.Linq.Expressions;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql;

/// <summary>
/// Variabele in een persistente code module.
/// </summary>
public class PSqlVariable
{
  /// <summary>
  /// Found by name through reflection; GetVariableValue must stay public and static under this
  /// name.
  /// </summary>
  private static readonly MethodInfo getVariableValueMethodInfo =
    ExpressionUtility.RequireMember<MethodInfo>(
      typeof(PSqlVariable).GetMethod(nameof(GetVariableValue), BindingFlags.Static | BindingFlags.Public),
      "getVariableValueMethodInfo");

  /// <summary>
  /// Same rule for SetVariableValue.
  /// </summary>
  private static readonly MethodInfo setVariableValueMethodInfo =
    ExpressionUtility.RequireMember<MethodInfo>(
      typeof(PSqlVariable).GetMethod(nameof(SetVariableValue), BindingFlags.Static | BindingFlags.Public),
      "setVariableValueMethodInfo");

  private int objectId;
  private int index;
  private string alias;
  private readonly Type type;

  /// <summary>
  /// Construeer een nieuwe variabele met de gegeven naam, .net datatype en databasetype.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="sqlExecutionStep">Stap waarvoor de variabele wordt aangemaakt.</param>
  /// <param name="manager">Databasebeheerder.</param>
  /// <param name="index">Index van de variabele.</param>
  /// <param name="alias">Alias van de variabele.</param>
  /// <param name="name">Naam van de variabele.</param>
  /// <param name="dotnetDataType">.net datatype van de variabele.</param>
  /// <param name="databaseDataType">Database datatype van de variabele.</param>
  /// <param name="type">Type van de variabele.</param>
  public PSqlVariable(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    int index,
    string alias,
    string name,
    string dotnetDataType,
    string databaseDataType,
    Type type)
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      $"Create new PSQL variable '{name}' with index {index:N0}.",
      "itgenpve005",
      LoggingLevel.Debug);

    // All four descriptors are checked before anything is built, so a variable never exists with a
    // missing name or type.
    if (string.IsNullOrEmpty(name))
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenpve001",
        "Variable name missing.");

    if (string.IsNullOrEmpty(dotnetDataType))
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenpve002",
        "Variable .net data type missing.");

    if (string.IsNullOrEmpty(databaseDataType))
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenpve003",
        "Variable database data type missing.");

    if (type is null)
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgenpve004",
        "Variable type missing.");

    // Ids come from a counter shared across the process and stay unique across threads; the first
    // variable gets 1.
    ObjectId = System.Threading.Interlocked.Increment(ref lastId);

    this.index = index;
    this.alias = alias;
    Name = name;
    this.type = type;

    // The parts are escaped one by one and then joined with a dot. With alias "a" and name "x"
    // this gives the escaped "a" + "." + the escaped "x". Without an alias, only the escaped name
    // is used.
    QualifiedName =
      string.IsNullOrEmpty(alias)
        ? name.EscapeSymbolName(owner, executionOptions)
        : alias.EscapeSymbolName(owner, executionOptions) + "." + name.EscapeSymbolName(owner, executionOptions);

    IsPSqlOnly = DotnetDataType.IsPSqlOnlyDataType(dotnetDataType);

    // The column uses the variable's own index as its position, so the parameter list and the row
    // slot line up.
    FieldDefinition = new DatabaseColumn(owner, executionOptions, index, name, dotnetDataType, databaseDataType);

    var expressionParameter = PSqlRuntimeParameters.SparseArrayParameter;

    // The qualified name, not the bare name, goes into the reader, so errors read at run time show
    // the alias as well.
    var getExpression =
      Coerce.Convert(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        Expression.Call(
          getVariableValueMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          expressionParameter,
          Expression.Constant(Index),
          Expression.Constant(QualifiedName),
          Expression.Constant(dotnetDataType)),
        Type);

    // A failed coercion gives a clear error here instead of a null GetExpression later.
    if (getExpression is null)
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgensql716",
        "Could not parse get variable expression.");

    GetExpression = getExpression;
  }

  /// <summary>
  /// Unieke id.
  /// </summary>
  public int ObjectId
  {
    get => objectId;
    private set => objectId = value;
  }

  /// <summary>
  /// Index van de variabele.
  /// </summary>
  public int Index => index;

  /// <summary>
  /// Alias van de variabele.
  /// </summary>
  public string Alias => alias;

  /// <summary>
  /// Naam van de variabele.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// Gekwalificeerde naam van de variabele.
  /// </summary>
  public string QualifiedName { get; }

  /// <summary>
  /// Type van de variabele.
  /// </summary>
  public Type Type => type;

  /// <summary>
  /// <c>true</c> := variabele wordt alleen door Draritix SQL ondersteund.
  /// </summary>
  public bool IsPSqlOnly { get; }

  /// <summary>
  /// Database datatype van de variabele.
  /// </summary>
  public DatabaseColumn FieldDefinition { get; }

  /// <summary>
  /// Expressie die de waarde verzorgt.
  /// </summary>
  public Expression GetExpression { get; }

  /// <summary>
  /// Resultaatvelden van de tabelfunctie.
  /// </summary>
  public SqlColumnDefinitionCollection RecordSetFields { get; set; }

  /// <summary>
  /// Expressie die de waarde zet.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="sqlExecutionStep">Stap waarvoor de code genereren moet worden.</param>
  /// <param name="value">Expressie van de waarde.</param>
  public Expression SetExpression(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Expression value)
  {
    try
    {
      // The set call writes into the same row parameter and index that GetExpression reads from.
      return
        Expression.Call(
          setVariableValueMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          PSqlRuntimeParameters.SparseArrayParameter,
          Expression.Constant(Type),
          Expression.Constant(Index),
          getForeignValueExpression(owner, executionOptions, sqlExecutionStep, value));
    }
    catch (Exception e)
    {
      AddExceptionData(owner, executionOptions, e);
      throw;
    }
  }

  /// <summary>
  /// Expression to retrieve an expression from the foreign value.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="sqlExecutionStep">Stap waarvoor de code genereren moet worden.</param>
  /// <param name="expression">Expressie van de waarde.</param>
  /// <returns>Expressie die de waarde zet.</returns>
  private Expression getForeignValueExpression(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Expression expression)
  {
    // A void expression, such as a procedure call, yields no value to assign and is rejected with
    // an error that names the variable.
    if (expression.Type == typeof(void))
      throw new Basics.DraritixSqlException(
        owner,
        executionOptions,
        "itgenpse259",
        Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pse259_msg_par1")
          .FormatSafe(QualifiedName));

    // Boxing to object matches the object parameter of SetVariableValue.
    return Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expression);
  }

  /// <summary>
  /// Voeg extra details toe aan de exceptioninhoudsverzameling.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="exception">The exception.</param>
  private void AddExceptionData(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    Exception exception)
  {
    // AddOrKeepUntyped leaves earlier entries in place, so the innermost details win.
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-variable-column-name",
      FieldDefinition?.Name);
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-variable-is-psql-only",
      IsPSqlOnly);
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-variable-type-name",
      Type?.GetReadableName());
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-variable-name",
      QualifiedName);
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-variable-index",
      Index);
  }

  /// <summary>
  /// Retourneert de waarde van de variabele.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="row">Rijobject met waarden.</param>
  /// <param name="index">Index in de rij.</param>
  /// <param name="variableName">Variabelenaam.</param>
  /// <param name="variableDotnetDataType">Datatype als tekst.</param>
  public static object GetVariableValue(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    ISparseArray row,
    int index,
    string variableName,
    string variableDotnetDataType)
  {
    try
    {
      // A missing row is an internal error and is not translated, unlike the trigger variant.
      if (row is null)
        throw new Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgensql169",
          $"Row is required to retrieve {variableDotnetDataType} value of variable '{variableName}' at index {index:N0}.",
          naturalKey: variableName);

      // The row indexer decides what an out-of-range or unset slot gives; its errors still get the
      // details below.
      return row[index];
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-get-variable-value-index",
        index);
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-get-variable-value-name",
        variableName);
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-get-variable-value-data-type",
        variableDotnetDataType);
      throw;
    }
  }

  /// <summary>
  /// Zet de waarde van de variabele.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="row">Rijobject met waarden.</param>
  /// <param name="type">Bron-type.</param>
  /// <param name="index">Index in de rij.</param>
  /// <param name="value">Waarde.</param>
  public static void SetVariableValue(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    ISparseArray row,
    Type type,
    int index,
    object value)
  {
    try
    {
      if (row is null)
        throw new Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgensql170",
          "Row is missing.");

      if (type is null)
        throw new Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgensql171",
          "Type is missing.");

      // The value is converted to the declared type before storing, so later reads can rely on
      // that type.
      value = DataUtility.ConvertTo(owner, executionOptions, type, value);

      row[index] = value;
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-set-variable-value-index",
        index);
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-set-variable-value-name",
        type?.GetReadableName());
      throw;
    }
  }

  /// <summary>
  /// Tekstuele representatie van deze parameter.
  /// </summary>
  public override string ToString() => QualifiedName;

  /// <summary>
  /// Shared across all variables and only raised through Interlocked.Increment.
  /// </summary>
  private static int lastId = 0;
}
