/*
 * A mutable record of one logged event. Every property has a public getter and setter, and apart
 * from the two initialized below, each starts as null, so a reader must expect any of them to be
 * absent. The ten free fields carry no fixed meaning in this type.
 */
using System;
using System.Net;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// One entry of the event log of an incremental download, kept in its serialized metadata
/// (declared by no file; written from the readers of ExactOnlineIncrementalMetadata.EventLogEntries,
/// the types as in ExactOnlineIncrementalStatistic).
/// </summary>
public class EventLogEntry
{
  /// <summary>
  /// Each new instance gets a fresh identifier from Uuid7Utility.CreateNew at construction; a
  /// deserializer or caller that sets Uid replaces it.
  /// </summary>
  public Guid Uid { get; set; } = Uuid7Utility.CreateNew();
  /// <summary>
  /// Stamped from the UTC clock when the object is built, not when it is written; assigning the
  /// property overwrites the stamp.
  /// </summary>
  public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;
  public string CategoryCode { get; set; }
  public string DataContainerId { get; set; }
  public int? IncrementVersion { get; set; }
  public string PartitionCode { get; set; }
  public string Source { get; set; }
  /// <summary>
  /// These are nullable, so an entry with no measured duration or quantity leaves them null rather
  /// than 0.
  /// </summary>
  public long? DurationMs { get; set; }
  public long? Quantity { get; set; }
  public long? LastTimestamp { get; set; }
  public string TableFullQualifiedName { get; set; }
  public string Text { get; set; }
  public string FreeField1 { get; set; }
  public string FreeField2 { get; set; }
  public string FreeField3 { get; set; }
  public string FreeField4 { get; set; }
  public string FreeField5 { get; set; }
  public string FreeField6 { get; set; }
  public string FreeField7 { get; set; }
  public string FreeField8 { get; set; }
  public string FreeField9 { get; set; }
  public string FreeField10 { get; set; }
  public string ExecutionOptionsId { get; set; }
  public IPAddress GuiExternalIpV6Address { get; set; }
  public int? ManagedThreadId { get; set; }
  public int? TaskId { get; set; }
  public string GuiAction { get; set; }
  public string GuiLanguage { get; set; }
  public string GuiModuleName { get; set; }
  public string GuiModuleVersion { get; set; }
  public string GuiOsUser { get; set; }
  public string PoolIdentityId { get; set; }
  public string RequestId { get; set; }
  public string SessionId { get; set; }
  public string GuiUser { get; set; }
  public string MachineNameFull { get; set; }
  public string UserName { get; set; }
  public int? ProcessId { get; set; }
  public string ExecutableName { get; set; }
  public string MetadataHttpCacheId { get; set; }
}
