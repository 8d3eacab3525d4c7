using System;
using System.IO;

namespace Draritix.Drive.Configuration;

/// <summary>
/// Record to store historical information of files.
/// </summary>
/// <param name="OccurredUtc">Timestamp of event.</param>
/// <param name="Path">Path of file.</param>
/// <param name="What">Event displayed.</param>
/// <param name="State">State of the file.</param>
/// <param name="Size">Size of the file.</param>
public sealed record HistoryRecord(
  DateTime OccurredUtc,
  string Path,
  string What,
  SyncState State,
  long? Size
  );
