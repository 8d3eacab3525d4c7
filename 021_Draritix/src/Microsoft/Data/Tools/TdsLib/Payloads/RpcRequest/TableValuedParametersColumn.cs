/*
 * Holds one column of a table-typed parameter as decoded from the wire: its name, a 32-bit user
 * type, its type info and the flag bits from the column's four flag bytes. The constructor fixes
 * every value, and each is exposed through a read-only property.
 */
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.SqlServer.Server;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

public class TableValuedParametersColumn
{
    private readonly string _name;
    private readonly uint _userType;
    private readonly ColumnTypeInfo _typeInfo;
    private readonly bool _nullable;
    private readonly bool _caseSensitive;
    /// <summary>
    /// A two-bit value built from flag bits 2 and 3, so it ranges from 0 to 3; bit 3 alone gives 2.
    /// </summary>
    private readonly byte _updateable;
    private readonly bool _identity;
    private readonly bool _computed;
    /// <summary>
    /// Taken from flag bit 8, the first bit of the second flag byte; IsDefault comes from bit 9.
    /// </summary>
    private readonly bool _fixedLengthCLRType;
    private readonly bool _isDefault;

    public TableValuedParametersColumn(string name, uint userType, ColumnTypeInfo typeInfo, bool nullable, bool caseSensitive, byte updateable, bool identity, bool computed, bool fixedLengthCLRType, bool isDefault)
    {
        _name = name;
        _userType = userType;
        _typeInfo = typeInfo;
        _nullable = nullable;
        _caseSensitive = caseSensitive;
        _updateable = updateable;
        _identity = identity;
        _computed = computed;
        _fixedLengthCLRType = fixedLengthCLRType;
        _isDefault = isDefault;
    }

    public string Name => _name;

    public uint UserType => _userType;

    public ColumnTypeInfo TypeInfo => _typeInfo;

    public bool Nullable => _nullable;

    public bool CaseSensitive => _caseSensitive;

    public byte Updateable => _updateable;

    public bool Identity => _identity;

    public bool Computed => _computed;

    public bool FixedLengthCLRType => _fixedLengthCLRType;

    public bool IsDefault => _isDefault;
}
