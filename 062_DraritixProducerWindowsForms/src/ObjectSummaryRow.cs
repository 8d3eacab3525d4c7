/*
 * Mutable summary of one database object, filled through property setters after parameterless
 * construction: names and texts, permission flags, dates, size estimates and access statistics.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  public sealed class ObjectSummaryRow
  {
    /// <summary>
    /// All text members are nullable and start as null; the boolean flags start as false.
    /// </summary>
    public string? Name { get; set; }

    public string? ShortName { get; set; }

    public string? ObjectType { get; set; }

    public string? CallSafeName { get; set; }

    public string? FullQualifiedName { get; set; }

    public string? PrimaryKeyField { get; set; }

    public string? LabelSingular { get; set; }

    public string? LabelPlural { get; set; }

    public string? Description { get; set; }

    public string? Example { get; set; }

    public string? Documentation { get; set; }

    public bool IsPartitionSpecific { get; set; }

    public bool CanSelect { get; set; }

    public bool CanInsert { get; set; }

    public bool CanUpdate { get; set; }

    public bool CanDelete { get; set; }

    public bool ClientSideCacheable { get; set; }

    public bool Valid { get; set; }

    public DateTime? CreationDateUtc { get; set; }

    public DateTime? LastUpdateDateUtc { get; set; }

    public long? EstimatedNumberOfRows { get; set; }
    
    public long? EstimatedSizeBytes { get; set; }

    /// <summary>
    /// The write, point-query and full-scan counters and their clock-time totals start at zero and
    /// are plain stored values. No average here is derived from them, so
    /// MeasuredAverageAccessLatencyMs must be set separately to stay consistent with them.
    /// </summary>
    public long WritesExecuted { get; set; }
    
    public long RowsWritten { get; set; }
    
    public double RowsWriteTotalClockTimeMs { get; set; }
    
    public double MeasuredAverageAccessLatencyMs { get; set; }
    
    public long PointQueriesExecuted { get; set; }
    
    public double PointQueriesExecutionTotalClockTimeMs { get; set; }
    
    public long FullTableScansExecuted { get; set; }
    
    public double FullTableScanRowRetrievalTotalClockTimeMs { get; set; }
    
    /// <summary>
    /// The static averages are nullable, so a value that was never set stays null and is distinct
    /// from zero.
    /// </summary>
    public double? StaticAverageAccessLatencyMs { get; set; }
    
    public double? StaticAverageFullScanRowsPerMinute { get; set; }
    
    public double? StaticAveragePointQueryRowsPerMinute { get; set; }
    
    public double? StaticAverageWriteRowsPerMinute { get; set; }
  }
}
