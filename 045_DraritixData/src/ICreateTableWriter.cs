namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Writer interface for CREATE TABLE.
/// </summary>
public interface ICreateTableWriter
{
    /// <summary>
    /// Number of rows that can be send in one batch to the CREATE TABLE writer.
    /// </summary>
    long BatchSizeRows { get; }
    
    /// <summary>
    /// Writes a batch of rows matching the table definition provided before to the CREATE TABLE writer.
    /// </summary>
    ActionResultStatus WriteBatch(GlobalState owner, ExecutionOptions executionOptions, ResultSet batch);
    
    /// <summary>
    /// Call when writing a table has finished to allow the writer to commit if needed and to cleanup.
    /// </summary>
    /// <returns>Number of rows written.</returns>
    long Complete( GlobalState owner, ExecutionOptions executionOptions);
    
    /// <summary>
    /// Call when writing a table failed to allow the writer to roll back.
    /// </summary>
    void Abort(GlobalState owner, ExecutionOptions executionOptions);
}
