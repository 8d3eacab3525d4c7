/*
 * Lists the .dbf files of a configured folder as tables and reads their records into result sets.
 * The folder comes from the provider attribute registered in GetProviderAttributes, whose getter
 * and setter read and write DatabaseDirectory. RegisterDataContainerMetadata reads only each
 * table's header, turns its fields into columns and keeps the file path in the definition's Tag.
 * FetchInternal finds that Tag by table name, opens the table with its .fpt memo file when one
 * exists, and collects the records as rows. A fetch therefore depends on the metadata having been
 * registered first, since the Tag is the only source of the file path.
 */
using System.Text;

using Draritix.Basics;

using DotNetDBFExtended;

namespace Draritix.Data.Providers.Foxpro;

/// <summary>
/// Reads the Visual FoxPro tables (.dbf, with their memo files .fpt) of one folder: each table is an object of
/// the provider with the fields of its header as columns, and a fetch reads the records that are not deleted.
/// </summary>
public class FoxproProvider : GenericConnectionDataProvider
{
  /// <summary>
  /// Name of the setting with the folder of the tables.
  /// </summary>
  public const string ConstantAttributeNameTableDatabaseLocationPath = "directory";

  /// <summary>
  /// Constructor.
  /// </summary>
  public FoxproProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Folder holding the tables.
  /// </summary>
  public string DatabaseDirectory { get; set; }

  /// <summary>
  /// Encoding of the text values; Windows-1252, the code page of the tables.
  /// </summary>
  public Encoding TextEncoding { get; set; } = CodePagesEncodingProvider.Instance.GetEncoding(1252);

  public override Guid DiscoveryGroupId => Guid.Empty;

  public override string DiscoveryGroupName => "Foxpro";

  public override int DiscoveryGroupSortingOrder => 0;

  public override string DiscoveryGroupIconResourceName16 => null;

  public override string DiscoveryGroupIconResourceName32 => null;

  public override int DiscoveryDatabaseSortingOrder => 0;

  public override bool Discoverable => false;

  protected override string MainCatalog => "Foxpro";

  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The getter and setter close over this instance, so setting the attribute changes
    // DatabaseDirectory, which later metadata registration reads.
    result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(FoxproProvider), ConstantAttributeNameTableDatabaseLocationPath, "{res:fenladex_input_directories}", "{res:fenladex_provider_attribute_directories_description}", null, (c, d, _sqlExecutionStep) => null, (c, d, _sqlExecutionStep) => DatabaseDirectory, (c, d, _sqlExecutionStep, value) => { DatabaseDirectory = value; }, true, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, true, false, false, ProviderAttributeValueKind.DirectoryList, null, false));

    return result;
  }

  /// <summary>
  /// Registers each table of the folder with the fields of its header.
  /// </summary>
  protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
  {
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // Checked before listing any file, so a null, empty or missing folder fails with an error
    // naming the folder instead of an enumeration exception.
    if (string.IsNullOrEmpty(DatabaseDirectory) || !Directory.Exists(DatabaseDirectory))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenfox001", $"The folder '{DatabaseDirectory}' of the Foxpro tables does not exist.");
    }

    // Case-insensitive matching also finds names such as "ORDERS.DBF" on case-sensitive file
    // systems; sorting the paths fixes the order in which tables are registered.
    foreach (string path in Directory.EnumerateFiles(DatabaseDirectory, "*.dbf", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive }).Order())
    {
      DBFField[] fields;

      // The sharing flags let other processes keep writing to or deleting the file while it is
      // read; the stream is closed once the header is read.
      using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
      {
        // No memo stream is passed because only the field list of the header is needed here.
        fields = new DBFReader(owner, executionOptions, stream, null, TextEncoding).Header.Fields;
      }

      // The table name is the file name without extension, so "orders.dbf" becomes "orders";
      // FetchInternal looks the table up by this name.
      ObjectDefinition objectDefinition = AddGenericEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, name: Path.GetFileNameWithoutExtension(path));
      objectDefinition.Tag = new FoxproObjectDefinitionAddition { DatabaseFilePath = path };

      for (int position = 0; position < fields.Length; position++)
      {
        // The position is the field's index in the header, which is also the index of its value in
        // each record array read later. The type code is kept both as text and as its byte value.
        objectDefinition.AddField(owner, executionOptions, new FoxproDatabaseColumn(owner, executionOptions, position, fields[position].Name, GetDotnetDataType(fields[position].DataType), fields[position].DataType.ToString(), (byte)fields[position].DataType));
      }
    }
  }

  /// <summary>
  /// The .NET data type of the values of a FoxPro field type.
  /// </summary>
  public static string GetDotnetDataType(char foxproDataType) => foxproDataType switch
  {
    'N' or 'F' or 'Y' => DotnetDataType.Decimal,
    'D' or 'T' => DotnetDataType.DateTime,
    'L' => DotnetDataType.Boolean,
    'I' => DotnetDataType.Int32,
    'B' => DotnetDataType.Double,
    _ => DotnetDataType.String,
  };

  /// <summary>
  /// Reads the records of the table that are not deleted.
  /// </summary>
  protected override (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
  {
    string tableName = entityFields.GetFullQualifiedName(owner, executionOptions);
    DataContainerMetadata metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
    ObjectDefinition objectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

    // A definition without this Tag was not registered from a .dbf file by this provider, so there
    // is no file to read.
    if (objectDefinition?.Tag is not FoxproObjectDefinitionAddition addition)
    {
      metadata.ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, Manager, tableName);
      return (ActionResultStatus.Incapable, null, 0);
    }

    // Looks for the memo file next to the table, matching case-insensitively, so "orders.dbf"
    // pairs with "ORDERS.FPT"; without a match the path is null and the reader gets no memo
    // stream.
    string memoPath = Directory.EnumerateFiles(Path.GetDirectoryName(addition.DatabaseFilePath), Path.GetFileNameWithoutExtension(addition.DatabaseFilePath) + ".fpt", new EnumerationOptions { MatchCasing = MatchCasing.CaseInsensitive }).FirstOrDefault();
    var rows = new List<ISparseArray>();

    using (var table = new FileStream(addition.DatabaseFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
    using (var memo = memoPath == null ? null : new FileStream(memoPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
    {
      foreach (object[] values in new DBFReader(owner, executionOptions, table, memo, TextEncoding).ReadRecords())
      {
        // Each record's value array becomes one row, its values in header order, matching the
        // column positions.
        rows.Add(SparseArray.CreateWithPooling(owner, executionOptions, (SparseArrayPool)null, values));

        // A single fetch stops after the first record, so the count is at most one.
        if (fetchSingle)
        {
          break;
        }
      }
    }

    // The columns come from the registered definition, in the order the fields were added.
    var result = new ResultSet(owner, executionOptions, Manager, "itgenfox002", QueryTreeType.ObjectModel0, objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep), rows);

    // The count is the number of rows actually read, which is zero for an empty table.
    return (ActionResultStatus.Successful, result, rows.Count);
  }
}
