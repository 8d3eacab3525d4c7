using System.Data.Common;

namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Connection to a data container.
/// </summary>
public interface IConnection
{
    /// <summary>
    /// Returns the native database connection belonging to this connection.
    /// </summary>
    DbConnection GetNativeDatabaseConnection(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep);

    /// <summary>
    /// Number of given usages.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public int NumberOfUsages { get; }
    
    /// <summary>
    /// Total duration of usage in milliseconds.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public double UsageDurationMs { get; }
    
    /// <summary>
    /// Total duration of OnOpen SQL statements, if set.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    double? OnOpenSqlDurationMs { get; set; }
    
    /// <summary>
    /// Total duration of OnClose SQL statements, if set.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    double? OnCloseSqlDurationMs { get; set; }
    
    /// <summary>
    /// OnOpen SQL statement, if set, executed directly after the main connection context was opened against a data container.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    string? OnOpenSqlStatement { get; set; }

    /// <summary>
    /// OnOpen SQL statement index identifier to determine whether a new statement needs to be executed.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    /// <seealso cref="OnOpenSqlStatement"/>
    int OnOpenSqlGeneration { get; set; }
    
    /// <summary>
    /// OnClose SQL statement, if set, executed after the main connection context was closed, against the data container.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    string? OnCloseSqlStatement { get; set; }
    
    /// <summary>
    /// UTC start time OnOpen SQL statement execution, whether try or actual.
    /// </summary>
    public DateTime? OnOpenSqlStartUtc { get; set; }
    
    /// <summary>
    /// UTC start time OnClose SQL statement execution, whether try or actual.
    /// </summary>
    public DateTime? OnCloseSqlStartUtc { get; set; }

    /// <summary>
    /// UTC creation time of this connection.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public DateTime CreatedUtc { get; }

    /// <summary>
    /// Unique identification number of this connection.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public int Id { get; }
    
    /// <summary>
    /// UTC start time of last usage of this connection, if available.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public DateTime? LastUseStartUtc { get; }
    
    /// <summary>
    /// UTC end time of last usage of this connection, if available.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public DateTime? LastUseEndUtc { get; }
    
    /// <summary>
    /// Duration in milliseconds of last usage of this connection, if available and completed.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public double? LastUseDurationMs { get; }

    /// <summary>
    /// Context (statement) that created this connection for a caller, if available.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public ConnectionContext? CurrentContext { get; set; }
    
    /// <summary>
    /// True when the underlying data source connection has transparently renewed the acquired
    /// connection by logging off and on again.
    /// </summary>
    /// <remarks>
    /// INTERNAL USE ONLY.
    /// </remarks>
    public bool ApplicationLogOnRecovered { get; set; } 
}
