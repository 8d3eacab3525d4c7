using System.Buffers.Binary;
using System.Globalization;
using System.Reflection;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.AccountView;
using Draritix.Data.Providers.Foxpro;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Providers;

/// <summary>
/// The AccountView provider on an administration of Visual FoxPro tables that the tests write: the data dictionary
/// (DCT_FILE, DCT_FLD) and the list of administrations (ADM_LIST) in the system tables location, the tables of each
/// administration in its own folder, all read through the Foxpro provider. A select is refused without a licence
/// (itgenlic650), so the tests begin behind that check: they hand the provider its connection string values and the
/// steps after opening, and read the rows of one administration as its select does.
/// </summary>
[TestClass]
public class AccountViewProviderTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(AccountViewProviderTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(AccountViewProviderTests));

    /// <summary>
    /// The provider, opened as its open does after the licence check.
    /// </summary>
    private sealed class OpenedAccountViewProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : AccountViewProvider(owner, executionOptions, sqlExecutionStep)
    {
        protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
        {
            IsOpened = true;
            base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);
        }
    }

    private record Field(string Name, char Type, int Length, int Decimals = 0);

    /// <summary>
    /// Writes a Visual FoxPro table: header, field descriptors, the 263-byte container link, then the records, each
    /// with its deletion flag; memo values go to the .fpt file beside it.
    /// </summary>
    private static void WriteTable(string path, Field[] fields, IEnumerable<object[]> rows, ISet<int> deleted = null)
    {
        object[][] records = rows.ToArray();
        int recordLength = 1 + fields.Sum(f => f.Length);
        int headerLength = 32 + 32 * fields.Length + 1 + 263;
        var memo = new MemoryStream();
        memo.Write(new byte[] { 0, 0, 0, 8, 0, 0, 0, 64 });
        memo.SetLength(512);
        memo.Position = 512;

        using var writer = new BinaryWriter(File.Create(path));
        writer.Write((byte)0x30);
        writer.Write(new byte[] { 126, 12, 15 });
        writer.Write(records.Length);
        writer.Write((short)headerLength);
        writer.Write((short)recordLength);
        writer.Write(new byte[20]);

        int offset = 1;
        foreach (Field field in fields)
        {
            writer.Write(Encoding.ASCII.GetBytes(field.Name.PadRight(11, '\0')));
            writer.Write((byte)field.Type);
            writer.Write(offset);
            writer.Write((byte)field.Length);
            writer.Write((byte)field.Decimals);
            writer.Write(new byte[14]);
            offset += field.Length;
        }

        writer.Write((byte)0x0D);
        writer.Write(new byte[263]);

        for (int r = 0; r < records.Length; r++)
        {
            writer.Write((byte)(deleted?.Contains(r) == true ? '*' : ' '));

            for (int i = 0; i < fields.Length; i++)
            {
                var bytes = new byte[fields[i].Length];
                object value = records[r][i];

                switch (fields[i].Type)
                {
                    case 'I': BinaryPrimitives.WriteInt32LittleEndian(bytes, (int)value); break;
                    case 'Y': BinaryPrimitives.WriteInt64LittleEndian(bytes, (long)((decimal)value * 10000)); break;
                    case 'B': BinaryPrimitives.WriteDoubleLittleEndian(bytes, (double)value); break;
                    case 'T':
                        var dateTime = (DateTime)value;
                        BinaryPrimitives.WriteInt32LittleEndian(bytes, (int)(dateTime.Date - new DateTime(1970, 1, 1)).TotalDays + 2440588);
                        BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(4), (int)dateTime.TimeOfDay.TotalMilliseconds);
                        break;
                    case 'M':
                        BinaryPrimitives.WriteInt32LittleEndian(bytes, (int)(memo.Position / 64));
                        byte[] text = Encoding.Latin1.GetBytes((string)value);
                        var block = new byte[(8 + text.Length + 63) / 64 * 64];
                        BinaryPrimitives.WriteInt32BigEndian(block, 1);
                        BinaryPrimitives.WriteInt32BigEndian(block.AsSpan(4), text.Length);
                        text.CopyTo(block, 8);
                        memo.Write(block);
                        break;
                    default:
                        string s = value switch
                        {
                            null => "",
                            bool b => b ? "T" : "F",
                            DateTime d => d.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                            decimal m => m.ToString("F" + fields[i].Decimals, CultureInfo.InvariantCulture).PadLeft(fields[i].Length),
                            _ => value.ToString(),
                        };
                        Encoding.Latin1.GetBytes(s.PadRight(fields[i].Length)).CopyTo(bytes, 0);
                        break;
                }

                writer.Write(bytes);
            }
        }

        writer.Write((byte)0x1A);

        if (fields.Any(f => f.Type == 'M'))
        {
            File.WriteAllBytes(Path.ChangeExtension(path, ".FPT"), memo.ToArray());
        }
    }

    /// <summary>
    /// A table whose columns are given by their names per type; each row gives the values of some columns.
    /// </summary>
    private static void WriteDictionaryTable(string path, string logicals, string dates, string numbers, string texts, params Dictionary<string, object>[] rows)
    {
        Field[] fields = logicals.Split(' ').Select(n => new Field(n, 'L', 1))
            .Concat(dates.Split(' ').Select(n => new Field(n, 'D', 8)))
            .Concat(numbers.Split(' ').Select(n => new Field(n, 'N', 10)))
            .Concat(texts.Split(' ').Select(n => new Field(n, 'C', 40)))
            .ToArray();

        WriteTable(path, fields, rows.Select(row => fields.Select(f => row.GetValueOrDefault(f.Name) ?? (f.Type == 'L' ? (object)false : null)).ToArray()));
    }

    /// <summary>
    /// Writes an administration: the data dictionary with TRANSACT of the given number of fields (its first four
    /// in the table, one of them inactive), the list with a present and a missing administration, and TRANSACT
    /// of administration ADM1 with three records, the second deleted.
    /// </summary>
    private static string WriteAdministration(int transactFieldCount)
    {
        string system = Directory.CreateTempSubdirectory("draritix-accountview").FullName;
        Directory.CreateDirectory(Path.Combine(system, "ADM1"));

        WriteDictionaryTable(Path.Combine(system, "DCT_FILE.DBF"),
            "ADD_BASE DBF_VIRT LOG_DEL LOG_INS LOG_UPD NO_COPY NO_DELETE NO_INSERT NO_UPDATE NO_XML_UPD OBJ_ACTIVE OBJ_IMP OBJ_LIST OBJ_TASK REC_BLK REC_CUST SETUP_DATA STD_VIEW TBL_ACTIVE",
            "CNG_DATE INP_DATE",
            "CNG_NR DBF_TYPE OBJ_TYPE",
            "CNG_USR DBF_BASE DBF_CATEG DBF_EXTRA DBF_NAME DBF_DESC DESC_EXPN FILE_EXTRA INP_USR OBJ_CODE OBJ_GRP OBJ_WHEN REC_DESC SORT_EXPN TBL_CHILD TBL_HDR TXT_ID WHEN_EXPN",
            new Dictionary<string, object> { ["DBF_NAME"] = "TRANSACT", ["DBF_DESC"] = "Transactions", ["TBL_ACTIVE"] = true });

        var transactFields = new List<Dictionary<string, object>>
        {
            new() { ["FIELD_NAME"] = "TRN_NR", ["FIELD_TYPE"] = "N", ["FIELD_LEN"] = 8m },
            new() { ["FIELD_NAME"] = "AMOUNT", ["FIELD_TYPE"] = "N", ["FIELD_LEN"] = 12m, ["FIELD_DEC"] = 2m },
            new() { ["FIELD_NAME"] = "DESCR", ["FIELD_TYPE"] = "C", ["FIELD_LEN"] = 30m },
            new() { ["FIELD_NAME"] = "TRN_DATE", ["FIELD_TYPE"] = "D", ["FIELD_LEN"] = 8m },
            new() { ["FIELD_NAME"] = "OLD_CODE", ["FIELD_TYPE"] = "C", ["FIELD_LEN"] = 4m, ["FLD_ACTIVE"] = false },
        };
        transactFields.AddRange(Enumerable.Range(1, transactFieldCount - 5).Select(i => new Dictionary<string, object> { ["FIELD_NAME"] = $"EXTRA{i:00}", ["FIELD_TYPE"] = "C", ["FIELD_LEN"] = 10m }));
        transactFields.ForEach(f => { f["DBF_NAME"] = "TRANSACT"; f.TryAdd("FLD_ACTIVE", true); });

        WriteDictionaryTable(Path.Combine(system, "DCT_FLD.DBF"), "FLD_OPT FLD_ACTIVE FLD_VIRT", "CNG_DATE", "FIELD_LEN FIELD_DEC FLD_ORDER", "DBF_NAME FIELD_NAME FIELD_TYPE FLD_DESC", transactFields.ToArray());

        WriteDictionaryTable(Path.Combine(system, "ADM_LIST.DBF"),
            "ADM_ARCH NET_USE ADM_MODEL SYNC_LOG MC_BLOCK ADM_REMOTE ADV_ORG ORG_ADM LIC_CNG SCHED_BLK ALL_TBL",
            "CNG_DATE INP_DATE BLCK_DATE CICO_DATE BOOK_DATE",
            "CNG_NR CNL_PCT CNL_PCT2",
            "ADM_CODE ADM_DESC ADM_HOLD ATS_DESC ADM_HOLD2 ADM_PREV ADM_DIR DBC_NAME ATS_YEAR ATS_LOC CNG_USR INP_USR ADM_COMM MSG_STGY MSG_DEST BLCK_USER CICO_USR ATS_CODE ATS_EXTRA INST_CODE",
            new Dictionary<string, object> { ["ADM_CODE"] = "ADM1", ["ADM_DESC"] = "Bakery 2026", ["ADM_DIR"] = "ADM1" },
            new Dictionary<string, object> { ["ADM_CODE"] = "ADM2", ["ADM_DESC"] = "Bakery 2025", ["ADM_DIR"] = "MISSING" });

        WriteTable(Path.Combine(system, "ADM1", "TRANSACT.DBF"),
            [new("TRN_NR", 'N', 8), new("AMOUNT", 'N', 12, 2), new("DESCR", 'C', 30), new("TRN_DATE", 'D', 8)],
            [[1m, 10.50m, "Bread", new DateTime(2026, 3, 1)], [2m, 99m, "Cancelled", new DateTime(2026, 3, 2)], [3m, -4.25m, "Refund", null]],
            new HashSet<int> { 1 });

        return system;
    }

    /// <summary>
    /// Registers the provider by the name of its connection type and instantiates it as the program does, and gives it
    /// the system tables location and the steps after opening.
    /// </summary>
    private static AccountViewProvider Open(string system)
    {
        var connectionManager = new ConnectionManager(owner, executionOptions);
        connectionManager.RegisterProviders(owner, executionOptions, null, connectionManager.GetProviderRegistrations(owner, executionOptions, new Dictionary<string, Type> { ["AccountView"] = typeof(OpenedAccountViewProvider) }));

        var provider = (AccountViewProvider)connectionManager.InstantiateProvider(owner, executionOptions, "AccountView");

        var attributes = new ConnectionStringAttributes(owner, executionOptions);
        attributes.AddOrReplace(owner, executionOptions, "system-tables-location", system, nameof(AccountViewProviderTests), nameof(AccountViewProviderTests), false);
        provider.ProviderAttributes.MergeSettings(owner, executionOptions, null, connectionManager, attributes, ProviderAttributeNewValueOrigin.ConnectionString, true);
        connectionManager.RegisterAsActiveConnectionProvider(owner, executionOptions, provider);
        provider.OnAfterOpen(owner, executionOptions, null, "log on");

        return provider;
    }

    /// <summary>
    /// Reads a table of an administration as a select without a select list does for each partition, each row as its
    /// values by column name.
    /// </summary>
    private static List<Dictionary<string, object>> ReadPartition(AccountViewProvider provider, string tableName, string partitionCode)
    {
        ObjectDefinition objectDefinition = provider.GetDataContainerMetadata(owner, executionOptions, null).GetObjectDefinitionByName(owner, executionOptions, null, tableName);
        DatabaseColumnDefinitionCollection columns = objectDefinition.GetFields(owner, executionOptions, null).GetDatabaseColumnDefinitionByColumnNames(owner, executionOptions, null, false);

        var partitionProvider = (FoxproProvider)typeof(AccountViewProvider).GetMethod("GetPartitionProvider", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(provider, [owner, executionOptions, partitionCode, null]);
        var rows = (IEnumerable<ISparseArray>)typeof(AccountViewProvider).GetMethod("GetDataSinglePartition", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(provider, [owner, executionOptions, objectDefinition, columns, partitionCode, partitionProvider, new QueryObject(), null, null]);

        return rows.Select(row => columns.Fields.ToDictionary(c => c.Name, c => row[c.Position])).ToList();
    }

    /// <summary>
    /// The administrations are those of ADM_LIST whose folder exists; the tables and columns are those of the active
    /// fields of the data dictionary, with the partition's code and name; a table's rows are the records of the
    /// administration's file that are not deleted.
    /// </summary>
    [TestMethod]
    public void AdministrationServesItsTransactions()
    {
        string system = WriteAdministration(52);

        try
        {
            AccountViewProvider provider = Open(system);

            PartitionInfo partitions = provider.GetPartitionsCached(owner, executionOptions, null).resultSet;
            CollectionAssert.AreEqual(new[] { "ADM1" }, partitions.Partitions.Select(p => p.Code).ToArray());

            List<string> columnNames = provider.GetObjectMetadata(owner, executionOptions, null, "TRANSACT", true).Item2.Values.Single()
                .GetFields(owner, executionOptions, null).Fields.Select(c => c.Name).ToList();
            Assert.AreEqual(51 + 2, columnNames.Count);
            CollectionAssert.DoesNotContain(columnNames, "OLD_CODE");

            List<Dictionary<string, object>> rows = ReadPartition(provider, "TRANSACT", "ADM1");

            Assert.AreEqual(2, rows.Count);
            Assert.AreEqual(1m, rows[0]["TRN_NR"]);
            Assert.AreEqual(10.50m, rows[0]["AMOUNT"]);
            Assert.AreEqual("Bread", rows[0]["DESCR"]);
            Assert.AreEqual(new DateTime(2026, 3, 1), rows[0]["TRN_DATE"]);
            Assert.IsNull(rows[0]["EXTRA01"]);
            Assert.AreEqual("ADM1", rows[0]["PARTITION_CODE"]);
            Assert.AreEqual("Bakery 2026", rows[0]["PARTITION_NAME"]);
            Assert.AreEqual("Refund", rows[1]["DESCR"]);
            Assert.AreEqual(-4.25m, rows[1]["AMOUNT"]);
            Assert.IsNull(rows[1]["TRN_DATE"]);
        }
        finally
        {
            Directory.Delete(system, true);
        }
    }

    /// <summary>
    /// A data dictionary whose TRANSACT has no more than 50 fields is no AccountView dictionary.
    /// </summary>
    [TestMethod]
    public void DictionaryWithoutFullTransactIsRefused()
    {
        string system = WriteAdministration(50);

        try
        {
            AccountViewProvider provider = Open(system);

            var refused = Assert.ThrowsExactly<DraritixSystemException>(() => provider.GetObjectMetadata(owner, executionOptions, null, "TRANSACT", true));
            Assert.AreEqual("itgenave053", refused.MessageCode);
        }
        finally
        {
            Directory.Delete(system, true);
        }
    }

    /// <summary>
    /// Each FoxPro field type reads as its .NET value, blank numbers and dates as null, memo values from the .fpt file;
    /// deleted records are skipped.
    /// </summary>
    [TestMethod]
    public void FoxproTableReadsEachFieldTypeAndSkipsDeletedRecords()
    {
        string folder = Directory.CreateTempSubdirectory("draritix-foxpro").FullName;

        try
        {
            WriteTable(Path.Combine(folder, "ITEMS.DBF"),
                [new("CODE", 'C', 6), new("QTY", 'N', 6, 1), new("RATE", 'F', 8, 3), new("BOOKED", 'D', 8), new("STAMP", 'T', 8), new("PAID", 'L', 1),
                    new("COUNT", 'I', 4), new("PRICE", 'Y', 8), new("WEIGHT", 'B', 8), new("NOTE", 'M', 4)],
                [["A1", 2.5m, 0.125m, new DateTime(2026, 1, 31), new DateTime(2026, 1, 31, 13, 45, 10), true, -7, 12.3456m, 1.5d, "first note"],
                    ["GONE", 1m, 1m, new DateTime(2026, 2, 1), new DateTime(2026, 2, 1), false, 0, 0m, 0d, "deleted"],
                    ["B2", null, null, null, new DateTime(2026, 2, 2), false, 8, 0m, 0d, "second"]],
                new HashSet<int> { 1 });

            var provider = new FoxproProvider(owner, executionOptions, null) { DatabaseDirectory = folder };
            ResultSet result = provider.Fetch(owner, executionOptions, null, new DynamicEntityFieldCollection(owner, executionOptions, "ITEMS"), null, null, false, false, 0, false).Result;

            Assert.AreEqual(2, result.Data.Count);
            CollectionAssert.AreEqual(new object[] { "A1", 2.5m, 0.125m, new DateTime(2026, 1, 31), new DateTime(2026, 1, 31, 13, 45, 10), true, -7, 12.3456m, 1.5d, "first note" },
                Enumerable.Range(0, 10).Select(i => result.Data[0][i]).ToArray());
            Assert.AreEqual("B2", result.Data[1][0]);
            Assert.IsNull(result.Data[1][1]);
            Assert.IsNull(result.Data[1][3]);
            Assert.AreEqual("second", result.Data[1][9]);
            CollectionAssert.AreEqual(new[] { "string", "decimal", "decimal", "datetime", "datetime", "boolean", "int32", "decimal", "double", "string" },
                result.Fields.Fields.Select(c => c.DotnetDataType).ToArray());
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
