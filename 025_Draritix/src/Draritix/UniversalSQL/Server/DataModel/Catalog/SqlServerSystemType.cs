using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
namespace Draritix.UniversalSQL.Server.DataModel.Catalog;
/// <summary>
/// A system type of the shipped Microsoft SQL Server 2022 data model.
/// </summary>
/// <remarks>
/// The rows of <c>sys.systypes</c> and <c>sys.types</c> are copied from the shipped
/// Microsoft SQL Server 2022 database.
/// </remarks>
public sealed class SqlServerSystemType
{
    /// <summary>
    /// The system types of the shipped Microsoft SQL Server 2022.
    /// </summary>
    public static readonly IReadOnlyList<SqlServerSystemType> All = new ReadOnlyArray<SqlServerSystemType>(
        new[]
        {
            new SqlServerSystemType("image", 34, 34, 16, 0, 0, false, true, false),
            new SqlServerSystemType("text", 35, 35, 16, 0, 0, true, true, false),
            new SqlServerSystemType("uniqueidentifier", 36, 36, 16, 0, 0, false, true, false),
            new SqlServerSystemType("date", 40, 40, 3, 10, 0, false, true, false),
            new SqlServerSystemType("time", 41, 41, 5, 16, 7, false, true, false),
            new SqlServerSystemType("datetime2", 42, 42, 8, 27, 7, false, true, false),
            new SqlServerSystemType("datetimeoffset", 43, 43, 10, 34, 7, false, true, false),
            new SqlServerSystemType("tinyint", 48, 48, 1, 3, 0, false, true, false),
            new SqlServerSystemType("smallint", 52, 52, 2, 5, 0, false, true, false),
            new SqlServerSystemType("int", 56, 56, 4, 10, 0, false, true, false),
            new SqlServerSystemType("smalldatetime", 58, 58, 4, 16, 0, false, true, false),
            new SqlServerSystemType("real", 59, 59, 4, 24, 0, false, true, false),
            new SqlServerSystemType("money", 60, 60, 8, 19, 4, false, true, false),
            new SqlServerSystemType("datetime", 61, 61, 8, 23, 3, false, true, false),
            new SqlServerSystemType("float", 62, 62, 8, 53, 0, false, true, false),
            new SqlServerSystemType("sql_variant", 98, 98, 8016, 0, 0, false, true, false),
            new SqlServerSystemType("ntext", 99, 99, 16, 0, 0, true, true, false),
            new SqlServerSystemType("bit", 104, 104, 1, 1, 0, false, true, false),
            new SqlServerSystemType("decimal", 106, 106, 17, 38, 38, false, true, false),
            new SqlServerSystemType("numeric", 108, 108, 17, 38, 38, false, true, false),
            new SqlServerSystemType("smallmoney", 122, 122, 4, 10, 4, false, true, false),
            new SqlServerSystemType("bigint", 127, 127, 8, 19, 0, false, true, false),
            new SqlServerSystemType("hierarchyid", 240, 128, 892, 0, 0, false, true, true),
            new SqlServerSystemType("geometry", 240, 129, -1, 0, 0, false, true, true),
            new SqlServerSystemType("geography", 240, 130, -1, 0, 0, false, true, true),
            new SqlServerSystemType("varbinary", 165, 165, 8000, 0, 0, false, true, false),
            new SqlServerSystemType("varchar", 167, 167, 8000, 0, 0, true, true, false),
            new SqlServerSystemType("binary", 173, 173, 8000, 0, 0, false, true, false),
            new SqlServerSystemType("char", 175, 175, 8000, 0, 0, true, true, false),
            new SqlServerSystemType("timestamp", 189, 189, 8, 0, 0, false, false, false),
            new SqlServerSystemType("nvarchar", 231, 231, 8000, 0, 0, true, true, false),
            new SqlServerSystemType("nchar", 239, 239, 8000, 0, 0, true, true, false),
            new SqlServerSystemType("xml", 241, 241, -1, 0, 0, false, true, false),
            new SqlServerSystemType("sysname", 231, 256, 256, 0, 0, true, false, false)
        });

    /// <summary>
    /// Lookup ignores case, so "INT" and "int" find the same entry; names in All must stay unique
    /// ignoring case, or building this dictionary throws when the type is first used.
    /// </summary>
    private static readonly Dictionary<string, SqlServerSystemType> ByName =
        All.ToDictionary(
            b => b.Name,
            StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="name">The name of the type.</param>
    /// <param name="systemTypeId">The sys.types identifier.</param>
    /// <param name="userTypeId">The sys.systypes identifier.</param>
    /// <param name="maxLength">The maximum length in bytes.</param>
    /// <param name="precision">The precision.</param>
    /// <param name="scale">The scale.</param>
    /// <param name="isCharacter">Whether the type is a character type.</param>
    /// <param name="isNullable">Whether the type can be nullable.</param>
    /// <param name="isAssemblyType">Whether the type is common language runtime.</param>
    public SqlServerSystemType(
        string name,
        byte systemTypeId,
        int userTypeId,
        short maxLength,
        byte precision,
        byte scale,
        bool isCharacter,
        bool isNullable,
        bool isAssemblyType)
    {
        Name = name;
        SystemTypeId = systemTypeId;
        UserTypeId = userTypeId;
        MaxLength = maxLength;
        Precision = precision;
        Scale = scale;
        IsCharacter = isCharacter;
        IsNullable = isNullable;
        IsAssemblyType = isAssemblyType;
    }

    /// <summary>
    /// Gets the name of the type.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the identifier in sys.types.
    /// </summary>
    public byte SystemTypeId { get; }

    /// <summary>
    /// Gets the identifier in sys.systypes.
    /// </summary>
    public int UserTypeId { get; }

    /// <summary>
    /// Gets the maximum length in bytes; minus one for the lob types.
    /// </summary>
    public short MaxLength { get; }

    /// <summary>
    /// Gets the precision.
    /// </summary>
    public byte Precision { get; }

    /// <summary>
    /// Gets the scale.
    /// </summary>
    public byte Scale { get; }

    /// <summary>
    /// Gets whether the type is a character type.
    /// </summary>
    public bool IsCharacter { get; }

    /// <summary>
    /// Gets whether the type can be nullable.
    /// </summary>
    public bool IsNullable { get; }

    /// <summary>
    /// Gets whether the type is common language runtime.
    /// </summary>
    public bool IsAssemblyType { get; }

    /// <summary>
    /// Gets the system type by its name.
    /// </summary>
    /// <param name="owner">The invocation context.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="name">The name of the type.</param>
    public static SqlServerSystemType Get(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string name)
    {
        // An unknown name throws instead of returning null, so callers never receive a missing
        // type.
        return !ByName.TryGetValue(
                    name,
                    out var systemType)
                   ? throw new DraritixSystemException(
                       owner,
                       executionOptions,
                       "itgenssr642",
                       $"Microsoft SQL Server 2022 has no system type {name}.")
                   : systemType;
    }

    /// <summary>
    /// Gets the system type of a column by its wire type information; a type the shipped data
    /// model does not have throws the system type not found exception, naming the type.
    /// </summary>
    /// <param name="owner">The invocation context.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="typeInfo">The wire type information of the column.</param>
    public static SqlServerSystemType ForColumn(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ColumnTypeInfo typeInfo)
    {
        // The wire type is first mapped to a system type name and then looked up by that name, so
        // a wire type whose mapped name is not in All throws here as well.
        return Get(
            owner,
            executionOptions,
            TdsDataModel.MapDataTypeToSystemName(
                owner,
                executionOptions,
                typeInfo));
    }
}
