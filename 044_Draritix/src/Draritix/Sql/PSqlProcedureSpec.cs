using System.Collections.Generic;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql;

/// <summary>
/// PSQL proceduredefinitie.
/// </summary>
internal class PSqlProcedureSpec : IDmlObjectSpec
{
  /// <summary>
  /// Construeer een object met de gegeven definitie.
  /// </summary>
  /// <param name="name">Procedurenaam bedoeld voor uitvragen.</param>
  /// <param name="action">Het uit te voeren PSQL-statement.</param>
  /// <param name="inputParameters">Expliciet opgegeven parameters in aanroep.</param>
  /// <param name="projectionMeta">Meta van de projectie..</param>
  /// <param name="publicSourceDefinition">Bron om zichtbaar te maken.</param>
  public PSqlProcedureSpec(
    string name,
    V1.CreateOrReplaceAction action,
    List<PSqlVariable> inputParameters,
    ProjectionMeta projectionMeta,
    string publicSourceDefinition)
  {
    // A procedure never returns a table: Fields is always null and IsReturningTable always false.
    Name = name;
    Action = action;
    InputParameters = inputParameters;
    ProjectionMeta = projectionMeta;
    PublicSourceDefinition = publicSourceDefinition;
  }

  /// <summary>
  /// 'Public' definitie bedoeld voor tonen in debugonderdelen.
  /// </summary>
  public string PublicSourceDefinition { get; set; }

  /// <summary>
  /// Procedurenaam bedoeld voor uitvragen.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// Objecttype bedoeld voor uitvragen.
  /// </summary>
  public string ObjectType => "procedure";

  /// <summary>
  /// Expliciet opgegeven parameters in aanroep.
  /// </summary>
  public List<PSqlVariable> InputParameters { get; set; }

  /// <summary>
  /// Meta van de projectie.
  /// </summary>
  public ProjectionMeta ProjectionMeta { get; set; }

  /// <summary>
  /// Het uit te voeren PSQL-statement.
  /// </summary>
  public V1.CreateOrReplaceAction Action { get; }

  /// <summary>
  /// Bron-index in de aanroepende PSQL.
  /// </summary>
  public int VariableIndex { get; set; }

  /// <summary>
  /// Variant voor debuggen.
  /// </summary>
  internal PSqlDebugVariant DebugVariant { get; set; }

  /// <summary>
  /// Resultaat is een tabel.
  /// </summary>
  public bool IsReturningTable => false;

  /// <summary>
  /// Resultaatvelden van de tabelfunctie.
  /// </summary>
  public SqlColumnDefinitionCollection Fields => null;

  /// <summary>
  /// Verzamelingsinhoud van de invoerparameters.
  /// </summary>
  /// <param name="owner">Eigenaar van het lopende proces.</param>
  /// <param name="executionOptions">Execution options in use.</param>
  /// <returns>Inhoud door dit object verzameld of <c>null</c>.</returns>
  TableFunctionParameterList IDmlObjectSpec.GetInputParameters(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions)
  {
    // Null means no parameter list at all and is returned as null; an empty list gives an empty
    // parameter list.
    if (InputParameters is null)
      return null;

    var result = new TableFunctionParameterList();

    // Parameters are added in declaration order, so the positions match the call.
    foreach (var inputParameter in InputParameters)
    {
      // The checked type accessors raise an error for a parameter without a .NET or database type.
      result.Add(
        owner,
        executionOptions,
        inputParameter.QualifiedName,
        inputParameter.FieldDefinition.DotnetDataTypeChecked,
        inputParameter.FieldDefinition.DatabaseDataTypeChecked,
        true);
    }

    return result;
  }
}
