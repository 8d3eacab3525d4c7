/*
 * Describes a table-typed parameter as read from the wire: its database name, owning schema and
 * type name, plus its columns in wire order. The constructor sets every value once, and each is
 * exposed read-only. TvpColumns is still a plain list whose contents callers can change.
 */
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.SqlServer.Server;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

public class TableValuedParametersTypeInfo
{
    private readonly string _dbName;
    private readonly string _owningSchema;
    private readonly string _typeName;
    private readonly TvpColumns _tvpColumns;

    public TableValuedParametersTypeInfo(string dbName, string owningSchema, string typeName, TvpColumns tvpColumns)
    {
        _dbName = dbName;
        _owningSchema = owningSchema;
        _typeName = typeName;
        _tvpColumns = tvpColumns;
    }

    public string DbName => _dbName;

    public string OwningSchema => _owningSchema;

    public string TypeName => _typeName;

    public TvpColumns TvpColumns => _tvpColumns;
}

public class TvpColumns : List<TableValuedParametersColumn>
{
    public TvpColumns()
    {
    }
}
