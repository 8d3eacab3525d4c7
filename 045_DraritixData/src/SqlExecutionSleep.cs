using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading;

using Newtonsoft.Json;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Captured information about a single sleep during execution.
/// </summary>
public sealed class SqlExecutionSleep
{
  /// <summary>
  /// Shared across all instances so every sleep built through the full constructor gets a distinct,
  /// increasing Id within the process; the first one gets 1.
  /// </summary>
  private static long _seqNo;

  private long _id;

  private string _messageCodeOrigin;
  
  private string _descriptionOrigin;

  private string _partitionCode;

  private string _tableName;

  private long _sleptMs;

  private long _expectedMs;

  /// <summary>
  /// UTC starting time for this sleep.
  /// </summary>
  [JsonProperty("StartUtc", Order = 112)]
  [JsonPropertyName("StartUtc")]
  [JsonPropertyOrder(112)]
  public DateTime StartUtc;
  
  /// <summary>
  /// UTC ending time for this sleep.
  /// </summary>
  [JsonProperty("EndUtc", Order = 114)]
  [JsonPropertyName("EndUtc")]
  [JsonPropertyOrder(114)]
  public DateTime EndUtc;

  /// <summary>
  /// Serialized as MetadataType so readers of the JSON can tell which type the object came from;
  /// being read-only and getter-only, it is written out but never read back in.
  /// </summary>
  private readonly string _metadataType = typeof(SqlExecutionSleep).FullName;

  /// <summary>
  /// JSON Constructor.
  /// </summary>
  public SqlExecutionSleep()
  {
  }
  
  /// <summary>
  /// Constructor for non-JSON.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="messageCodeOrigin">Statement which gave rise to the sleep during execution.</param>
  /// <param name="descriptionOrigin">Description of origin who gave rise to the sleep during execution.</param>
  /// <param name="partitionCode">Partition code.</param>
  /// <param name="tableName">Name of the table.</param>
  /// <param name="expectedDurationMs">Expected this sleep to take.</param>
  /// <param name="actualDurationMs">Actually slept this sleep.</param>
  /// <param name="startUtc">UTC starting time for this sleep.</param>
  /// <param name="endUtc">UTC ending time for this sleep.</param>
  public SqlExecutionSleep(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string messageCodeOrigin,
    string descriptionOrigin,
    string partitionCode,
    string tableName,
    long expectedDurationMs,
    long actualDurationMs,
    DateTime startUtc,
    DateTime endUtc)
  {
    try
    {
      // Interlocked keeps the counter correct when sleeps are recorded from several threads at
      // once. The parameterless constructor skips this, so a deserialized sleep keeps whatever Id
      // the JSON held.
      Id = Interlocked.Increment(ref _seqNo);
      MessageCodeOrigin = messageCodeOrigin;
      DescriptionOrigin = descriptionOrigin;
      Partition = partitionCode;
      TableName = tableName;
      ExpectedDurationMs = expectedDurationMs;
      ActualDurationMs = actualDurationMs;
      StartUtc = startUtc;
      EndUtc = endUtc;
    }
    catch
    {
      // Rethrows the original exception unchanged, so this block does not alter what callers see.
      throw;
    }
  }

  /// <summary>
  /// JSON serialization metadata type.
  /// </summary>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  public string MetadataType
  {
    get { return _metadataType; }
  }

  /// <summary>
  /// Unique ID of the sleep.
  /// </summary>
  [JsonProperty("Id", Order = 10)]
  [JsonPropertyName("Id")]
  [JsonPropertyOrder(10)]
  public long Id
  {
    get { return _id; }
    set { _id = value; }
  }
  
  /// <summary>
  /// Statement which gave rise to the sleep during execution.
  /// </summary>
  [JsonProperty("MessageCodeOrigin", Order = 20)]
  [JsonPropertyName("MessageCodeOrigin")]
  [JsonPropertyOrder(10)]
  public string MessageCodeOrigin
  {
    get { return _messageCodeOrigin; }
    set { _messageCodeOrigin = value; }
  }
  
  /// <summary>
  /// Description of the origin which gave rise to sleep during execution.
  /// </summary>
  [JsonProperty("DescriptionOrigin", Order = 21)]
  [JsonPropertyName("DescriptionOrigin")]
  [JsonPropertyOrder(10)]
  public string DescriptionOrigin
  {
    get { return _descriptionOrigin; }
    set { _descriptionOrigin = value; }
  }

  /// <summary>
  /// Partition is written after TableName by both serializers (40 versus 30), though it comes first
  /// in the constructor.
  /// </summary>
  [JsonProperty("Partition", Order = 40)]
  [JsonPropertyName("Partition")]
  [JsonPropertyOrder(40)]
  public string Partition
  {
    get { return _partitionCode; }
    set { _partitionCode = value; }
  }

  [JsonProperty("TableName", Order = 30)]
  [JsonPropertyName("TableName")]
  [JsonPropertyOrder(30)]
  public string TableName
  {
    get { return _tableName; }
    set { _tableName = value; }
  }

  /// <summary>
  /// Actually slept in milliseconds.
  /// </summary>
  [JsonProperty("ActualMs", Order = 100)]
  [JsonPropertyName("ActualMs")]
  [JsonPropertyOrder(100)]
  public long ActualDurationMs
  {
    get { return _sleptMs; }
    set { _sleptMs = value; }
  }

  /// <summary>
  /// Expected sleep of milliseconds.
  /// </summary>
  [JsonProperty("ExpectedDurationMs", Order = 110)]
  [JsonPropertyName("ExpectedDurationMs")]
  [JsonPropertyOrder(110)]
  public long ExpectedDurationMs
  {
    get { return _expectedMs; }
    set { _expectedMs = value; }
  }

  /// <summary>
  /// Human readable form.
  /// </summary>
  /// <returns>Representation of this object as a human readable string.</returns>
  public override string ToString()
  {
    StringBuilder result = new StringBuilder();

    // Durations use the "N0" format with the current culture's group separator, so 12345 prints as
    // "12,345ms" in an English culture.
    result.Append(_sleptMs.ToString("N0"));
    result.Append("ms");
    result.Append(", expected ");
    result.Append(ExpectedDurationMs.ToString("N0"));
    result.Append("ms");

    if (!String.IsNullOrEmpty(MessageCodeOrigin))
    {
      result.Append(", origin ");
      result.Append(MessageCodeOrigin);
    }
    
    // The bracketed location appears only when a table or partition is present; with both it reads
    // " (Orders / P1)", with one only " (Orders)", and with neither it is left out entirely.
    if (!String.IsNullOrEmpty(TableName) || !String.IsNullOrEmpty(Partition))
    {
      result.Append(" (");
      if (!String.IsNullOrEmpty(TableName) && !String.IsNullOrEmpty(Partition))
      {
        result.Append(TableName);
        result.Append(" / ");
        result.Append(Partition);
      }
      else if (!String.IsNullOrEmpty(TableName))
      {
        result.Append(TableName);
      }
      else if (!String.IsNullOrEmpty(Partition))
      {
        result.Append(Partition);
      }

      result.Append(")");
    }

    return result.ToString();
  }

  /// <summary>
  /// Clone.
  /// </summary>
  /// <param name="owner">Global state owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <returns>Clone of this sleep.</returns>
  public SqlExecutionSleep Clone(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // The clone gets a new Id from the shared counter rather than copying this one, so a clone and
    // its source are never equal by Id.
    return new SqlExecutionSleep(owner, executionOptions, MessageCodeOrigin, DescriptionOrigin, Partition, TableName, ExpectedDurationMs, ActualDurationMs, StartUtc, EndUtc);
  }
}
