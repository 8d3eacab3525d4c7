using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;



namespace Draritix.UniversalSQL.Server.DataModel;

/// <summary>
/// Representation of a parameter of a stored procedure in TDS terms.
/// </summary>
public class TdsServerStoredProcedureParameter
{
  /// <summary>
  /// Parent object.
  /// </summary>
  private TdsServerObject? _parentObject;

  /// <summary>
  /// Initialization.
  /// </summary>
  public TdsServerStoredProcedureParameter(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string urn,
    int id,
    ColumnDataInfo metadata,
    bool isOutput)
  {
    // Urn is taken as given here and never recomputed from Name.
    Urn = urn;
    Id = id;
    Metadata = metadata;
    IsOutput = isOutput;
  }

  /// <summary>
  /// Fetches the parent.
  /// </summary>
  public TdsServerObject GetParent(
    GlobalState owner,
    ExecutionOptions executionOptions
    )
  {
    // A parameter is only linked once its procedure has loaded it through GetParameters.
    if (_parentObject is null)
    {
      throw
        new DraritixTdsException(
          owner, executionOptions,
          "itgentsr055",
          StringifyFormat.FormatSafe(
            ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_tsr055_msg_par2"),
            Id,
            Name)
          );
    }

    return
      _parentObject;
  }

  /// <summary>
  /// Sets the parent.
  /// </summary>
  public void SetParent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    TdsServerObject parent
    )
  {
    // Takes any TdsServerObject, so a parameter may belong to other object kinds too.
    _parentObject = parent;
  }

  /// <summary>
  /// Id of the parameter.
  /// </summary>
  public int Id { get; }

  /// <summary>
  /// Start from 0, while parameter numbers start from 1.
  /// </summary>
  public int ParameterId => Id + 1;

  /// <summary>
  /// Name of the parameter.
  /// </summary>
  public string Name => AddressBlocking.ServerDefaults.EnsureAtPrefix(Metadata.ColumnName);

  /// <summary>
  /// Meta data.
  /// </summary>
  public ColumnDataInfo Metadata { get; }

  /// <summary>
  /// If this is an output parameter.
  /// </summary>
  public bool IsOutput { get; }

  /// <summary>
  /// If this is an output parameter.
  /// </summary>
  public bool IsOutputParameter => IsOutput;

  /// <summary>
  /// If this is a cursor parameter.
  /// </summary>
  public bool IsCursorParameter => false;

  /// <summary>
  /// Schema of the XML schema namespace, if any.
  /// </summary>
  public string? XmlSchemaNamespaceSchema => null;

  /// <summary>
  /// XML schema namespace, if any.
  /// </summary>
  public string? XmlSchemaNamespace => null;

  /// <summary>
  /// XML document constraint, if any.
  /// </summary>
  public int? XmlDocumentConstraint => null;

  /// <summary>
  /// If the expression is constant.
  /// </summary>
  public bool IsReadOnly => false;

  /// <summary>
  /// Default value, if any.
  /// </summary>
  public object? DefaultValue => null;

  /// <summary>
  /// If the parameter has a default value.
  /// </summary>
  public bool HasDefaultValue => DefaultValue is not null;

  /// <summary>
  /// If this is a table type parameter.
  /// </summary>
  public bool IsTableType => false;

  /// <summary>
  /// Urn of the object.
  /// </summary>
  public string Urn { get; private set; }

  #region URN

  /// <summary>
  /// URN of the stored procedure param.
  /// </summary>
  public static string GetUrn(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string serverName,
    string databaseName,
    string schemaName,
    string procedureName,
    string parameterName
    )
    => $"Server[@Name='{serverName}']/Database[@Name='{databaseName}']/StoredProcedure[@Name='{procedureName}' and @Schema='{schemaName}']/Param[@Name='{AddressBlocking.ServerDefaults.EnsureAtPrefix(parameterName)}']";

  #endregion URN
}
