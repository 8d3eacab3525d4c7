using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// All scalar values and objects processed or available.
/// </summary>
public sealed class ScriptVariable
  {
  /// <summary>
  /// Name of variable.
  /// </summary>
  /// <example>
  /// ACT.MAJOR_VERSION
  /// </example>
  public string Name { get; }

  /// <summary>
  /// Value of attribute (including default or selected value) or an encrypted value if IsEncrypted.
  /// </summary>
  public string Value { get; }

  /// <summary>
  /// Whether value is encrypted.
  /// </summary>
  public bool IsEncrypted { get; }

  /// <summary>
  /// Source data type.
  /// </summary>
  /// <remarks>
  /// See INFORMATION_SCHEMA.COLUMNS.PROVIDER_DATA_TYPE.
  /// </remarks>
  public string DataType { get; set; }

  /// <summary>
  /// Origin of value.
  /// </summary>
  public string Origin { get; }

  /// <summary>
  /// Id of runtime if script is executed.
  /// </summary>
  public long? RunId { get; }

  /// <summary>
  /// Id of statement in which this variables was defined.
  /// </summary>
  public long? DefinedByStatementId { get; }

  /// <summary>
  /// Timestamp value was provided.
  /// </summary>
  public DateTime DefinedUtc { get; }

  /// <summary>
  /// Only DataType can change after construction; all other members are fixed here.
  /// </summary>
  public ScriptVariable(string name, string value,
    bool isEncrypted,
    string origin,
    long? runId,
    long? definedByStatementId,
    DateTime definedUtc)
    {
    Name = name;
    Value = value;
    IsEncrypted = isEncrypted;
    Origin = origin;

    RunId = runId;
    DefinedByStatementId = definedByStatementId;
    DefinedUtc = definedUtc;
    }

  /// <inheritdoc />
  public override string ToString()
    {
    // Encrypted values are masked so that ToString output never shows the stored cipher text.
    return Name + "=" + (IsEncrypted ? "***" : Value);
    }
  }
