using System.Collections.Generic;
using System.Threading;

namespace Draritix.Data;

/// <summary>
/// The driver connection a relation analysis reads from: its partitions, tables, rows and allowances.
/// </summary>
public interface IRelationAnalysisHost
{
    /// <summary>
    /// Name of the driver.
    /// </summary>
    string DriverName { get; }

    /// <summary>
    /// Alias of the data container analysed.
    /// </summary>
    string DataContainerAlias { get; }

    /// <summary>
    /// The partitions the driver offers.
    /// </summary>
    IReadOnlyList<string> GetOfferedPartitions();

    /// <summary>
    /// The partitions to analyse.
    /// </summary>
    IReadOnlyList<string> GetPartitions();

    /// <summary>
    /// The tables of the data container.
    /// </summary>
    IReadOnlyList<RelationTableInfo> GetTables();

    /// <summary>
    /// Counts the rows of a table of a partition.
    /// </summary>
    RelationCount CountRows(string partition, RelationTableInfo table);

    /// <summary>
    /// Reads the rows of a table of a partition, page by page.
    /// </summary>
    IEnumerable<RelationPage> ReadPages(string partition, RelationTableInfo table, IReadOnlyList<string> columnNames, CancellationToken cancellationToken);

    /// <summary>
    /// The allowances of calls of the platform for a partition.
    /// </summary>
    IReadOnlyList<RelationAllowance> GetAllowances(string partition);

    /// <summary>
    /// The settings of the cache of the driver.
    /// </summary>
    RelationCacheSettings GetCacheSettings();

    /// <summary>
    /// Changes the settings of the cache of the driver.
    /// </summary>
    void SetCacheSettings(bool enabled, int maxAgeSeconds);

    /// <summary>
    /// Finds the row of a table with the key values; null when there is none.
    /// </summary>
    object[] FindRow(string partition, RelationTableInfo table, IReadOnlyList<string> keyColumnNames, IReadOnlyList<object> keyValues, IReadOnlyList<string> carriedColumnNames, out int callsMade);
}
