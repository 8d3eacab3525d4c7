using System;
using System.Linq.Expressions;
using System.Reflection;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V1;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql;

/// <summary>
/// Trigger-variable in een persistente code module.
/// </summary>
public class PSqlTriggerVariable
{
  /// <summary>
  /// Looked up once by name through reflection; renaming GetVariableValue or making it non-public
  /// breaks this lookup when the type is first used.
  /// </summary>
  private static readonly MethodInfo getVariableValueMethodInfo =
    ExpressionUtility.RequireMember<MethodInfo>(
      typeof(PSqlTriggerVariable).GetMethod(nameof(GetVariableValue), BindingFlags.Static | BindingFlags.Public),
      "getVariableValueMethodInfo");

  /// <summary>
  /// Same rule for SetVariableValue: it must stay public and static under this name.
  /// </summary>
  private static readonly MethodInfo setVariableValueMethodInfo =
    ExpressionUtility.RequireMember<MethodInfo>(
      typeof(PSqlTriggerVariable).GetMethod(nameof(SetVariableValue), BindingFlags.Static | BindingFlags.Public),
      "setVariableValueMethodInfo");

  private readonly ParameterExpression parameter;
  private readonly TriggerVariableType triggerVariableType;

  /// <summary>
  /// Construeer een verzameling variabelen.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <param name="sqlExecutionStep">Huidige processtap.</param>
  /// <param name="manager">Driverbeheerder.</param>
  /// <param name="fieldDefinition">Veldbeschrijving.</param>
  /// <param name="triggerVariableType">Type trigger-variabele.</param>
  /// <param name="parameterExpression">Expressie voor persistente variabele-waarden.</param>
  public PSqlTriggerVariable(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IProviderManager manager,
    DatabaseColumn fieldDefinition,
    TriggerVariableType triggerVariableType,
    ParameterExpression parameterExpression)
  {
    FieldDefinition = fieldDefinition;
    parameter = parameterExpression;
    this.triggerVariableType = triggerVariableType;
    // The column position is also the slot in the row that the compiled get and set calls read and
    // write.
    Index = fieldDefinition.Position;
    Name = fieldDefinition.Name;
    var dotnetDataType = fieldDefinition.DotnetDataType;
    // Resolving the type here, when the variable is built, means an unknown type fails while the
    // trigger is set up rather than on the first row.
    Type = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, true);

    // Index, name, type text and variable kind are baked in as constants, so the compiled reader
    // needs only the row at run time. The untyped row value is then coerced to Type.
    GetExpression =
      Coerce.Convert(
        owner,
        executionOptions,
        sqlExecutionStep,
        manager,
        Expression.Call(
          getVariableValueMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          ParameterExpression,
          Expression.Constant(Index),
          Expression.Constant(Name),
          Expression.Constant(dotnetDataType),
          Expression.Constant(triggerVariableType)),
        Type);
  }

  /// <summary>
  /// Expressie voor persistente variabele-waarden.
  /// </summary>
  private ParameterExpression ParameterExpression => parameter;

  /// <summary>
  /// Soort Trigger-variabele.
  /// </summary>
  private TriggerVariableType TriggerVariableType => triggerVariableType;

  /// <summary>
  /// Index in de afgeleide collectie.
  /// </summary>
  public int Index { get; }

  /// <summary>
  /// Naam van de variabele.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// Dotnet datatype van de variabele.
  /// </summary>
  public Type Type { get; }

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
      // The row value is converted to object before the call, because SetVariableValue takes an
      // untyped value and converts it back to Type itself.
      return
        Expression.Call(
          setVariableValueMethodInfo,
          TransformToExpression.OwnerParameterExpression,
          TransformToExpression.ExecutionOptionsParameterExpression,
          ParameterExpression,
          Expression.Constant(TriggerVariableType),
          Expression.Constant(Type),
          Expression.Constant(Index),
          Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, value));
    }
    catch (Exception e)
    {
      // Column, type, name and index are attached before rethrowing so the failing trigger
      // variable can be found. A plain throw keeps the original stack.
      AddExceptionData(owner, executionOptions, e);
      throw;
    }
  }

  private void AddExceptionData(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    Exception exception)
  {
    // AddOrKeepUntyped keeps an entry that is already present, so details from a deeper frame are
    // not overwritten.
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-trigger-variable-column-name",
      FieldDefinition?.Name);
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-trigger-variable-type-name",
      Type?.GetReadableName());
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-trigger-variable-name",
      Name);
    exception.Data.AddOrKeepUntyped(
      owner,
      executionOptions,
      "draritix-psql-trigger-variable-index",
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
  /// <param name="triggerVariableType">Type Trigger-variabele.</param>
  public static object GetVariableValue(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    ISparseArray row,
    int index,
    string variableName,
    string variableDotnetDataType,
    TriggerVariableType triggerVariableType)
  {
    try
    {
      // A missing row gets a translated error naming the variable, its type, its kind and its
      // index.
      if (row is null)
        throw new Basics.DraritixSqlException(
          owner,
          executionOptions,
          "itgensql536",
          Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql536_msg_par4")
            .FormatSafe(variableDotnetDataType, variableName, triggerVariableType.GetName(owner, executionOptions), index),
          naturalKey: variableName);

      return row[index];
    }
    catch (Exception e)
    {
      // These details are added on every failure, including errors from the row indexer itself,
      // and the same exception is then rethrown.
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
  /// <param name="triggerVariableType">Type Trigger-variabele.</param>
  /// <param name="type">Bron-type.</param>
  /// <param name="index">Index in de rij.</param>
  /// <param name="value">Waarde.</param>
  public static void SetVariableValue(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions,
    ISparseArray row,
    TriggerVariableType triggerVariableType,
    Type type,
    int index,
    object value)
  {
    try
    {
      if (row is null)
        throw new Basics.DraritixSqlException(
          owner,
          executionOptions,
          "itgensql537",
          Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql537_msg_par1")
            .FormatSafe(triggerVariableType.GetName(owner, executionOptions)),
          naturalKey: triggerVariableType.GetName(owner, executionOptions));

      if (type is null)
        throw new Basics.DraritixSystemException(
          owner,
          executionOptions,
          "itgensql538",
          "Type is missing.");

      // Only New row values can be written. Any other kind of trigger variable, such as the old
      // row, is read-only and raises an error.
      if (triggerVariableType == TriggerVariableType.New)
      {
        // The value is converted to the column type before it is stored, so the row always holds
        // values of the declared type.
        value = DataUtility.ConvertTo(owner, executionOptions, type, value);

        row[index] = value;
      }
      else
      {
        throw new Basics.DraritixSqlException(
          owner,
          executionOptions,
          "itgensql542",
          Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql542_msg_par1")
            .FormatSafe(triggerVariableType.GetName(owner, executionOptions)),
          naturalKey: triggerVariableType.GetName(owner, executionOptions));
      }
    }
    catch (Exception e)
    {
      // The readable type name is recorded under the "name" key; it may be null when the type
      // itself was missing.
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-set-trigger-variable-value-index",
        index);
      e.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-psql-set-trigger-variable-value-name",
        type?.GetReadableName());
      throw;
    }
  }

  /// <summary>
  /// Tekstuele representatie van deze parameter.
  /// </summary>
  public override string ToString() => Name;
}
