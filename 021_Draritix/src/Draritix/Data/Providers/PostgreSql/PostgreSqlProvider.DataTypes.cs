// The PostgreSQL type of a column specification, which the provider's own DDL (EnsureTableExists, EnsureColumnExists) and
// the base's check of a created table (ValidateTableSpecificationPresent) call and no fragment declares; written from
// those callers, as the MySQL and SQL Server providers hold their own.
using Draritix.Basics;

namespace Draritix.Data.Providers.PostgreSql;

public partial class PostgreSqlProvider
{
    /// <summary>
    /// The PostgreSQL type of the column, by the names the catalog reports (udt_name), so that a created column's
    /// reported type is the start of the expected one. With includeLength the length, or the precision and scale, follow.
    /// </summary>
    public override string ConvertToDatabaseDatatype(GlobalState owner, ExecutionOptions executionOptions, string tableName, ColumnSpecification column, bool includeLength)
    {
        if (column == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpsr224", $"Column specification missing for table '{tableName}'.");
        }

        string length = null;
        string databaseDataType;

        switch (column.DotnetDataType)
        {
            case "boolean": databaseDataType = "bool"; break;
            case "byte": case "sbyte": case "int16": databaseDataType = "int2"; break;
            case "uint16": case "int32": databaseDataType = "int4"; break;
            case "uint32": case "int64": databaseDataType = "int8"; break;
            case "uint64": databaseDataType = "numeric"; length = "20,0"; break;
            case "byte[]": databaseDataType = "bytea"; break;
            case "char": databaseDataType = "bpchar"; length = $"{column.MaximumLengthCharacters ?? 1}"; break;
            case "datetime": databaseDataType = "timestamp"; break;
            case "datetimeoffset": databaseDataType = "timestamptz"; break;
            case "decimal":
                databaseDataType = "numeric";
                length = column.Precision != null ? $"{column.Precision},{column.Scale ?? 0}" : null;
                break;
            case "double": databaseDataType = "float8"; break;
            case "float": databaseDataType = "float4"; break;
            case "guid": databaseDataType = "uuid"; break;
            case "timespan": databaseDataType = "interval"; break;
            case "null":
            case "string":
                // Without a length, or one above varchar's limit in PostgreSQL (10485760), the column is text: varchar(n)
                // holds at most n characters.
                databaseDataType = column.MaximumLengthCharacters is null or 0 or > 10485760 ? "text" : "varchar";
                length = column.MaximumLengthCharacters is null or 0 or > 10485760 ? null : $"{column.MaximumLengthCharacters}";
                break;
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgenpsr225", $"Unmapped .NET data type for PostgreSQL: '{column.DotnetDataType}' of column '{tableName}.{column.Name}'.");
        }

        return includeLength && length != null ? $"{databaseDataType}({length})" : databaseDataType;
    }
}
