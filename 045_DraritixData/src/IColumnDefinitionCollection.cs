namespace Draritix.Data;

using Draritix.Basics;

/// <summary>
/// Interface for a collection of database column descriptions.
/// </summary>
public interface IColumnDefinitionCollection : IList<DatabaseColumn>
{
    /// <summary>
    /// Returns the database column definition of the first non-null column with a specified column name.
    ///
    /// Note: Result can be null. Watch out!
    /// </summary>
    DatabaseColumn? GetDatabaseColumnDefinitionByColumnNameUnsafe(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string columnName, 
        bool aliasMustMatch = true
    );

    /// <summary>
    /// Returns the database column definition of the first non-null column with a specified column name.
    /// 
    /// If not found, an exception is thrown.
    /// </summary>
    DatabaseColumn GetDatabaseColumnDefinitionByColumnNameSafe(GlobalState owner, ExecutionOptions executionOptions, string columnName, bool aliasMustMatch = true);
    
    /// <summary>
    /// Returns the position of a column with a specified column name.
    ///
    /// If not found, an exception is thrown.
    /// </summary>
    /// <returns>The position of the column if found.</returns>
    int GetPositionByColumnNameSafe(GlobalState owner, ExecutionOptions executionOptions, string columnName);
}
