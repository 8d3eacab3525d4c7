// Members of DataCacheProvider written from their callers: the facts tables' own columns, the column-name hashing and the facts loader's settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
    // The four columns BuildFactFields (.FactsOnDisk.cs; its twin CreateBasicChangeFields in .SaveFactsOnDisk.cs) adds to every facts table after
    // the source columns, in this order: the row id (decimal 15, the facts table's key), the sourcing fingerprint (varchar2
    // 30, as DetermineFingerPrint makes it), the table partition version id and the partition id (decimal 15 each). The loader
    // (.FactsOnePartition.cs) checks and fills them in the same order, the views join tpn.id and ptn.id on the last two, and the facts
    // maintenance deletes by the version id.
    private string WantedFactDcIdColumnName() => "dc_id";
    private string WantedFactDcFingerprintColumnName() => "dc_fingerprint";
    private string WantedFactDcTpnColumnName() => "dc_tpn_id";
    private string WantedFactDcPtnColumnName() => "dc_ptn_id";

    // The last two of the fourteen audit columns AddStandardAuditColumns adds to the facts table (the view's dc$sourcing_date
    // and dc$sourcing_distance): the date the record was first copied and the number of versions it was copied across.
    private string WantedFactSourcingDateColumnName() => "sourcing_date";
    private string WantedFactSourcingDistanceColumnName() => "sourcing_distance";

    // The columns EnsureFactsTableExists (.FactsTableCreation.cs) puts first in every history table, as its descriptions name them.
    private const string CC_HISTORY_PRIMARY_KEY_FIELD_NAME = "dc_history_id";
    private const string CC_EVENT_FIELD_NAME = "dc_event_type";
    private const string CC_START_FIELD_NAME = "dc_valid_time_start";
    private const string CC_END_FIELD_NAME = "dc_valid_time_end";
    private const string CC_SITUATION_FIELD_NAME = "dc_matches_current";

    // GetMd5Hash (.ObsoleteVersionPurge.cs) hashes a name after XOR with this key; the key is not shown, and with none the hash is the plain MD5
    // of the name. The shared hasher is used under its own lock.
    private static readonly byte[] hashXorKey = Array.Empty<byte>();
    private static readonly MD5 md5Hasher = MD5.Create();

    // The text replacements that shorten a column or table name that is too long (ReplaceFieldNameExceptions, .FactsColumnNameMapping.cs, and
    // ApplyNameReplacements, .ObsoleteVersionPurge.cs); no attribute carries any, so names are only shortened by the hash.
    private readonly Dictionary<string, string> nameReplacements = new Dictionary<string, string>();

    // Pairs of .NET data types ("expected" + "found") the loader (.FactsOnePartition.cs) accepts as a match between the facts definition and
    // the facts table; none is accepted unless added here.
    private readonly HashSet<string> _mixedDotNetDataTypes = new HashSet<string>();

    // The sub folder of the facts disk cache under the cache folder (.FactsOnePartition.cs); no attribute carries it, so the files go
    // under "default".
    private string? PartitionName() => null;

    /// <summary>
    /// Writes the table's overall logical view name and fingerprint to its row in the tables table, as
    /// UpdateTablePartitionView (.PartitionViewUpdate.cs) does for a table partition; the update must affect exactly one row.
    /// </summary>
    private void UpdateTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string code, DcTable table)
    {
        if (table == null)
        {
            throw new DraritixSystemException(owner, executionOptions, code, "Table missing.");
        }

        var provider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
        var fields = CreateEntityFieldCollection(owner, executionOptions, sqlExecutionStep, GetTablesTableName());
        var idColumn = fields.Add(owner, executionOptions, CreateIdColumn(owner, executionOptions));
        var viewNameColumn = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_name", "string"));
        var viewMd5Column = fields.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, "lv_overall_view_md5", "string"));

        var queryObject = new QueryObject();
        queryObject.AddFilter(owner, executionOptions, idColumn, CompareOperator.Equals, table.Id);

        var parameters = new ParameterList();
        parameters.Add(owner, executionOptions, viewNameColumn.Name, "string", table.LogicalViewOverallViewName);
        parameters.Add(owner, executionOptions, viewMd5Column.Name, "string", table.LogicalOverallViewMd5);

        EnsureColumnsAndAddStringParameter(owner, executionOptions, sqlExecutionStep, provider, fields, parameters, code);
        EnsureColumnsAndAddBoolParameter(owner, executionOptions, sqlExecutionStep, provider, fields, parameters, true);

        var (status, count) = provider.Update(owner, executionOptions, sqlExecutionStep, fields, queryObject, parameters, null);

        if (!status.IsSuccessState() || count != 1)
        {
            throw new DraritixSystemException(owner, executionOptions, code, $"Exactly one row of '{table.FullQualifiedName}' should have been updated instead of {count:N0} with status '{status}'.");
        }
    }

    /// <summary>
    /// Adds to an existing facts table each column of the facts definition that it lacks (the step the other version of the
    /// facts loader calls AddMissingColumns), so that the views and inserts that follow find every column; the new columns
    /// allow null, as rows already present hold none. Nothing is done while the facts table does not exist.
    /// </summary>
    private void CheckFactsTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection factsFields)
    {
        HashSet<string> columnNamesInTable = GetFieldsInTable(owner, executionOptions, sqlExecutionStep, factsFields.TableName, true);

        if (columnNamesInTable == null)
        {
            return;
        }

        var provider = RequireBackingProvider(owner, executionOptions, sqlExecutionStep);
        bool added = false;

        foreach (DatabaseColumn column in factsFields.GetDatabaseColumnList().Where(column => !columnNamesInTable.Contains(column.Name)))
        {
            ActionResultStatus status = provider.EnsureColumnExists(owner, executionOptions, null, null, factsFields.TableName, new ColumnSpecification(owner, executionOptions, column.Name, column.DotnetDataType, column.DatabaseDataType, column.MaximumLengthCharacters, (short?)column.Precision, (short?)column.Scale, true, null, null, null, column.Origin, column.Documentation, column.Example), sqlExecutionStep);

            if (!status.IsSuccessState())
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch327", $"Could not add column '{column.Name}' to facts table '{factsFields.TableName}'; status '{status}'.");
            }

            added = true;
        }

        if (added)
        {
            RemoveTableFromCache(owner, executionOptions, sqlExecutionStep, factsFields.TableName);
        }
    }

    /// <summary>
    /// A column name made from a source column name: the prefix and the MD5 hash of the name, together at most
    /// <paramref name="maxLength"/> characters, in the backing database's casing (the facts columns of
    /// CreateObfuscatedColumnNames).
    /// </summary>
    private string ObfuscateColumnTableName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string name, int maxLength, string prefix)
    {
        return RequireBackingProvider(owner, executionOptions, sqlExecutionStep).GetIdentifierWithStandardizedCasing(owner, executionOptions, prefix + GetMd5Hash(owner, executionOptions, sqlExecutionStep, name, maxLength - prefix.Length));
    }
}

/// <summary>
/// Byte helpers of the data cache.
/// </summary>
internal static class DataCacheByteArrayExtensions
{
    /// <summary>
    /// The bytes XOR-ed with the key, repeated over their length; a copy of the bytes when the key is empty.
    /// </summary>
    public static byte[] ExclusiveOR(this byte[] bytes, byte[] key)
    {
        var result = (byte[])bytes.Clone();

        for (int i = 0; key.Length > 0 && i < result.Length; i++)
        {
            result[i] ^= key[i % key.Length];
        }

        return result;
    }
}
