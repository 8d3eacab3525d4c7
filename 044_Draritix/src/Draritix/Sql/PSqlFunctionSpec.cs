using System;
using System.Collections.Generic;
using Draritix.Data;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Sql;

/// <summary>
/// PSQL functiondefinitie.
/// </summary>
internal class PSqlFunctionSpec : IDmlObjectSpec
{
  /// <summary>
  /// Construeer een object met de gegeven definitie.
  /// </summary>
  /// <param name="name">Functienaam bedoeld voor uitvragen.</param>
  /// <param name="action">Het uit te voeren PSQL-statement.</param>
  /// <param name="inputParameters">Expliciet opgegeven parameters in aanroep.</param>
  /// <param name="returnDotnetDataType">Dotnet datatype resultaat.</param>
  /// <param name="projectionMeta">Meta van de projectie..</param>
  /// <param name="publicSourceDefinition">Bron om zichtbaar te maken.</param>
  public PSqlFunctionSpec(
    string name,
    V1.CreateOrReplaceAction action,
    List<PSqlVariable> inputParameters,
    string returnDotnetDataType,
    ProjectionMeta projectionMeta,
    string publicSourceDefinition)
  {
    // Fields is never assigned here, so IsReturningTable stays false and ObjectType stays
    // "function" unless Fields is filled elsewhere.
    Name = name;
    Action = action;
    InputParameters = inputParameters;
    ReturnDotnetDataType = returnDotnetDataType;
    ProjectionMeta = projectionMeta;
    PublicSourceDefinition = publicSourceDefinition;
  }

  /// <summary>
  /// 'Public' definitie bedoeld voor tonen in debugonderdelen.
  /// </summary>
  public string PublicSourceDefinition { get; set; }

  /// <summary>
  /// Functienaam bedoeld voor uitvragen.
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// Objecttype bedoeld voor uitvragen.
  /// </summary>
  public string ObjectType => !IsReturningTable ? "function" : "piplinedtablefunction";

  /// <summary>
  /// Dotnet datatype resultaat.
  /// </summary>
  public string ReturnDotnetDataType { get; set; }

  /// <summary>
  /// Expliciet opgegeven parameters in aanroep.
  /// </summary>
  public List<PSqlVariable> InputParameters { get; set; }

  /// <summary>
  /// Meta van de projectie.
  /// </summary>
  public ProjectionMeta ProjectionMeta { get; set; }

  /// <summary>
  /// Meta van de projectie met check op null.
  /// </summary>
  public ProjectionMeta GetProjectionMetaChecked(
    Basics.GlobalState owner,
    Basics.ExecutionOptions executionOptions)
  {
    // Callers that need the projection go through this check, so a spec built without projection
    // meta fails here with a clear error instead of a null reference further on.
    if (ProjectionMeta is null)
      throw new Basics.DraritixSystemException(
        owner,
        executionOptions,
        "itgensql672",
        "Missing projection.");

    return ProjectionMeta;
  }

  /// <summary>
  /// Het uit te voeren PSQL-statement.
  /// </summary>
  public V1.CreateOrReplaceAction Action { get; }

  /// <summary>
  /// Shared by every function spec in the process; it only ever grows, so each new version number
  /// is unique.
  /// </summary>
  private static long lastVersion;

  /// <summary>
  /// Bron-index in de aanroepende PSQL.
  /// </summary>
  public int VariableIndex { get; set; }

  /// <summary>
  /// Variant voor debuggen als deze uit te voeren.
  /// </summary>
  internal PSqlDebugVariant DebugVariant { get; set; }

  /// <summary>
  /// Each spec gets a fresh number when built, and NewVersion can stamp it again, so a changed
  /// definition can be told apart from an older copy.
  /// </summary>
  internal long Version { get; set; } = NewVersion();

  /// <summary>
  /// Interlocked keeps the counter unique when specs are built on several threads at once; a plain
  /// increment could hand out the same number twice.
  /// </summary>
  internal static long NewVersion() => System.Threading.Interlocked.Increment(ref lastVersion);

  internal bool IsPureBody { get; set; }

  /// <summary>
  /// Resultaat is een tabel.
  /// </summary>
  public bool IsReturningTable => Fields is { Count: > 0 };

  /// <summary>
  /// Resultaatvelden van de tabelfunctie.
  /// </summary>
  public SqlColumnDefinitionCollection Fields { get; }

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
    // Null means no parameter list at all and is passed on as null; an empty list instead gives an
    // empty parameter list.
    if (InputParameters is null)
      return null;

    var result = new TableFunctionParameterList();

    // Parameters are added in declaration order, so the resulting list keeps the positions the
    // caller binds against.
    foreach (var inputParameter in InputParameters)
    {
      // The checked type accessors raise an error when a parameter lacks a .NET or database type,
      // rather than adding a half-described entry.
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
