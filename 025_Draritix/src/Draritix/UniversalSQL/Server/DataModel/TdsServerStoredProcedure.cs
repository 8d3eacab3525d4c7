using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static System.StringComparer;

using Draritix.Basics;
using Draritix.Data;

using AddressBlocking;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Draritix.UniversalSQL.Server.Integration;

namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// Representation of a stored procedure in TDS terms.
/// </summary>
public class TdsServerStoredProcedure
  : TdsServerObject
{
  /// <summary>
  /// Parent database gotten from the URN.
  /// </summary>
  private TdsServerDatabase? _parent;

  /// <summary>
  /// URN of the stored procedure.
  /// </summary>
  private readonly string _urn;

  /// <summary>
  /// Return parameter.
  /// </summary>
  private readonly TdsServerStoredProcedureParameter? _returnParameter;

  /// <summary>
  /// Type of the stored procedure.
  /// </summary>
  private readonly string _type;

  // The parameters are lazily loaded.
  private Dictionary<string, TdsServerStoredProcedureParameter>? _parameters;

  /// <summary>
  /// Creator.
  /// </summary>
  public TdsServerStoredProcedure(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name,
    string schemaName,
    string urn,
    int id,
    string type,
    DateTime creationDateUtc,
    DateTime lastUpdateDateUtc,
    string? description
    ) : this(owner, executionOptions, name, schemaName, urn, id, type, false, false, creationDateUtc, lastUpdateDateUtc, description)
  {
  }

  /// <summary>
  /// Full creator.
  /// </summary>
  public TdsServerStoredProcedure(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name,
    string schemaName,
    string urn,
    int id,
    string type,
    bool isSystemObject,
    bool isEncrypted,
    DateTime creationDateUtc,
    DateTime lastUpdateDateUtc,
    string? description
    )
    : base(owner, executionOptions, name, id, schemaName, isSystemObject, isEncrypted, creationDateUtc, lastUpdateDateUtc, description)
  {
    // The URN is stored as given and not rebuilt from the name, schema or parent.
    _urn = urn;
    _type = type;
  }

  /// <summary>
  /// Fetches the parent.
  /// </summary>
  public TdsServerDatabase GetParent(
    GlobalState owner,
    ExecutionOptions executionOptions
    )
  {
    // The parent is needed to find the database name when loading parameters, so GetParameters
    // fails here until SetParent has run.
    if (_parent is null)
    {
      throw
        new DraritixTdsException(
          owner, executionOptions,
          "itgentss001",
          StringifyFormat.FormatSafe(
            ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tss001_msg_par2"),
            SchemaName,
            Name)
          );
    }

    return
      _parent;
  }

  /// <summary>
  /// Sets the parent.
  /// </summary>
  public void SetParent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    TdsServerDatabase parent
    )
  {
    _parent = parent;
  }

  /// <summary>
  /// Urn of the object.
  /// </summary>
  public string Urn
    => _urn;

  /// <summary>
  /// Parameter representing the stored procedure return.
  /// </summary>
  public TdsServerStoredProcedureParameter? ReturnParameter
    => _returnParameter;

  /// <summary>
  /// Type of the object.
  /// </summary>
  public string Type
    => _type;

  /// <summary>
  /// Type of implementation.
  /// </summary>
  public short ImplementationType =>
    Type switch
    {
      "FS" => 2
      , "FT" => 2
      , "PC" => 2
      , "FN" => 1
      , "TF" => 1
      , "IF" => 1
      , "P" => 1
      , _ => 0
    };

  /// <summary>
  /// ID of an owning principal, if any.
  /// </summary>
  public int? PrincipalId => null;

  /// <summary>
  /// If the schema is owned.
  /// </summary>
  public bool IsSchemaOwned => PrincipalId is null;

  /// <summary>
  /// See Engine.GetModuleDefinition, not sure if this is the right value.
  /// </summary>
  public bool AnsiNullsStatus => true;

  /// <summary>
  /// See Engine.GetModuleDefinition, not sure if this is the right value.
  /// </summary>
  public bool QuotedIdentifierStatus => true;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool IsSchemaBound => false;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public string? AssemblyName => null;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public string? ClassName => null;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public string? MethodName => null;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool? ReturnsNullOnNullInput => null;

  /// <summary>
  /// See Engine.GetModuleDefinition, not sure this is right.
  /// </summary>
  public int ExecutionContext => 1;

  /// <summary>
  /// See Engine.GetModuleDefinition, not sure this is right.
  /// </summary>
  public string? ExecutionContextPrincipal => null;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool IsDeterministic => false;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool IsNativelyCompiled => false;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool InlineType => false;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool IsInlineable => false;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool IsRecompiled => false;

  /// <summary>
  /// See Engine.GetModuleDefinition.
  /// </summary>
  public bool IsAutoExecuted => false;

  /// <summary>
  /// Source definition.
  /// </summary>
  public string? SourceDefinition { get; init; }

  /// <summary>
  /// Gets the definition of the object.
  /// </summary>
  public async Task<string> GetDefinition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ITdsServerHelper serverHelper)
  {
    // A stored source or an encrypted procedure skips the parameter lookup; for an encrypted one
    // without source this returns null despite the non-null return type.
    if (SourceDefinition is not null
      || IsEncrypted)
    {
      return SourceDefinition;
    }

    // Ordering by ParameterId keeps the declared order, since the dictionary gives no order of its
    // own.
    var parameters =
      (await GetParameters(owner, executionOptions, sqlExecutionStep, serverHelper).ConfigureAwait(false))
      .Values
      .OrderBy(b => b.ParameterId)
      .Select(b => (b.Name, b.Metadata.TypeInfo));

    return
      BuildDefinition(owner, executionOptions, parameters);
  }

  /// <summary>
  /// Gets the definition of the object given its parameter types.
  /// </summary>
  internal string BuildDefinition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IEnumerable<(string, ColumnTypeInfo)> parameters)
  {
    // Same rule as GetDefinition, so callers that already hold the parameter types get the same
    // result without a lookup.
    return
      SourceDefinition is not null
        || IsEncrypted
        ? SourceDefinition
        : SqlScriptWriter.BuildCreateProcedure(owner, executionOptions, SchemaName, Name, parameters);
  }

  /// <summary>
  /// Gets the create procedure header for a name.
  /// </summary>
  internal static string? CreateProcedureHeader(string? name)
  {
    // Blank or whitespace names give null rather than a header with no name.
    if(!string.IsNullOrWhiteSpace(name))
    {
      return $"CREATE PROCEDURE {name}";
    }
    else
    {
      return null;
    }
  }

  /// <summary>
  /// Schema owner.
  /// </summary>
  public string Owner => "rdsa";

  /// <summary>
  /// Fetches the stored parameter parameters of the database.
  /// </summary>
  public async Task<Dictionary<string, TdsServerStoredProcedureParameter>> GetParameters(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    ITdsServerHelper serverHelper
    )
  {
    // Set before the try so the catch can always attach it; it stays empty if the failure comes
    // before the parent is resolved.
    string databaseName =
      string.Empty;

    try
    {
      var newParameters =
        _parameters;

      // Parameters are loaded once and cached; a failed load leaves the cache null, so the next
      // call tries again.
      if (newParameters is null)
      {
        newParameters =
          new Dictionary<string, TdsServerStoredProcedureParameter>()
          ;

        databaseName =
          GetParent(owner, executionOptions).Name;

        // All parameters are gathered into a local dictionary first, so a failure part way never
        // leaves a partial set cached.
        await
          foreach (var newParameter
            in serverHelper.GetStoredProcedureParameters(owner, executionOptions, sqlExecutionStep, databaseName, SchemaName, Name).ConfigureAwait(false))
        {
          try
          {
            // Added before the parent is set; if adding fails, for example on a duplicate name,
            // the parameter is not linked to this procedure.
            newParameters
              .AddSafe(owner, executionOptions, newParameter.Name, newParameter);

            newParameter
              .SetParent(owner, executionOptions, this);
          }
          catch (Exception ex)
          {
            // The parameter name is attached to the exception, and the outer catch adds the
            // procedure context on top.
            ex
              .Data
              .AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getstrdprocparams-parameter-name", newParameter.Name);

            throw;
          }
        }

        // Two concurrent first calls may both load and the later one wins; each caller still gets
        // a complete dictionary.
        _parameters =
          newParameters;
      }

      return
        newParameters;
    }
    catch (Exception ex)
    {
      // Context is added but the original exception is rethrown, keeping its stack trace.
      ex
        .Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getstrdprocparams-database-name", databaseName);

      ex
        .Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getstrdprocparams-schema-name", SchemaName);

      ex
        .Data
        .AddOrKeepUntyped(owner, executionOptions, "draritix-tds-getstrdprocparams-procedure-name", Name);

      throw;
    }
  }

  #region URN

  /// <summary>
  /// URN of the stored procedure.
  /// </summary>
  public static string GetUrn(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string serverName,
    string databaseName,
    string schemaName,
    string procedureName
    )
    => $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/StoredProcedure[@Name='{procedureName}' and @Schema='{schemaName}']";

  #endregion URN
}
