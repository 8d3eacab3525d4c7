// Stand-in for the unserved Microsoft.Data.Tools.TdsLib: reads a TYPE_INFO (MS-TDS 2.2.5.6).
using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Microsoft.Data.Tools.TdsLib.Serialization;

/// <summary>
/// Reads one TYPE_INFO from the token stream: a type byte, which is rejected if it is undefined or
/// SYS_NAME, then the fields that type carries, in wire order. Fixed-length types get their byte
/// size without reading more, and DATEN gets 3. Byte-length types read one length byte. Decimals
/// read length, precision and scale, and the time types read only a scale. Big binary and character
/// types read a two-byte length, and the character types then add a collation. TEXT, NTEXT, IMAGE
/// and variant read a four-byte length. XML and JSON get 0xFFFF as length, XML after an optional
/// schema, and UDT reads a maximum size plus four names.
/// </summary>
public static class ColumnTypeInfoReader
{
    /// <summary>
    /// Reads the type code and whatever length, precision, scale, collation or schema follows
    /// it. Fixed-length types get their size as length.
    /// </summary>
    public static async Task<ColumnTypeInfo> ReadColumnTypeInfo(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader reader, TdsVersion tdsVersion)
    {
        var code = await reader.ReadUInt8(owner, executionOptions, pool, "itgentds100").ConfigureAwait(false);
        if (!Enum.IsDefined(typeof(ColumnDataType), code) || code == (byte)ColumnDataType.SYS_NAME)
        {
            throw new DraritixTdsException(owner, executionOptions, "itgentds101", $"Unknown TDS data type 0x{code:X2}.");
        }

        var type = (ColumnDataType)code;
        long? length = null;
        byte? precision = null;
        byte? scale = null;
        Collation collation = null;
        ColumnTypeXmlInfo xmlInfo = null;
        ColumnTypeUdtInfo udtInfo = null;

        switch (type)
        {
            case ColumnDataType.NULL:
                length = 0;
                break;
            case ColumnDataType.INT1:
            case ColumnDataType.BIT:
                length = 1;
                break;
            case ColumnDataType.INT2:
                length = 2;
                break;
            case ColumnDataType.INT4:
            case ColumnDataType.DATETIM4:
            case ColumnDataType.FLT4:
            case ColumnDataType.MONEY4:
                length = 4;
                break;
            case ColumnDataType.MONEY:
            case ColumnDataType.DATETIME:
            case ColumnDataType.FLT8:
            case ColumnDataType.INT8:
                length = 8;
                break;

            case ColumnDataType.GUID:
            case ColumnDataType.INTN:
            case ColumnDataType.BITN:
            case ColumnDataType.FLTN:
            case ColumnDataType.MONEYN:
            case ColumnDataType.DATETIMN:
            case ColumnDataType.CHAR:
            case ColumnDataType.VARCHAR:
            case ColumnDataType.BINARY:
            case ColumnDataType.VARBINARY:
                length = await reader.ReadUInt8(owner, executionOptions, pool, "itgentds102").ConfigureAwait(false);
                break;

            case ColumnDataType.DECIMAL:
            case ColumnDataType.NUMERIC:
            case ColumnDataType.DECIMALN:
            case ColumnDataType.NUMERICN:
                length = await reader.ReadUInt8(owner, executionOptions, pool, "itgentds103").ConfigureAwait(false);
                precision = await reader.ReadUInt8(owner, executionOptions, pool, "itgentds104").ConfigureAwait(false);
                scale = await reader.ReadUInt8(owner, executionOptions, pool, "itgentds105").ConfigureAwait(false);
                break;

            case ColumnDataType.DATEN:
                length = 3;
                break;
            case ColumnDataType.TIMEN:
            case ColumnDataType.DATETIME2N:
            case ColumnDataType.DATETIMEOFFSETN:
                scale = await reader.ReadUInt8(owner, executionOptions, pool, "itgentds106").ConfigureAwait(false);
                break;

            case ColumnDataType.BIGVARBINARY:
            case ColumnDataType.BIGBINARY:
                length = await reader.ReadUInt16LE(owner, executionOptions, pool, "itgentds107").ConfigureAwait(false);
                break;

            case ColumnDataType.BIGVARCHAR:
            case ColumnDataType.BIGCHAR:
            case ColumnDataType.NVARCHAR:
            case ColumnDataType.NCHAR:
                length = await reader.ReadUInt16LE(owner, executionOptions, pool, "itgentds108").ConfigureAwait(false);
                collation = await ReadCollation(owner, executionOptions, pool, reader).ConfigureAwait(false);
                break;

            case ColumnDataType.TEXT:
            case ColumnDataType.NTEXT:
                length = await reader.ReadInt32LE(owner, executionOptions, pool, "itgentds109").ConfigureAwait(false);
                collation = await ReadCollation(owner, executionOptions, pool, reader).ConfigureAwait(false);
                break;

            case ColumnDataType.IMAGE:
            case ColumnDataType.SSVARIANT:
                length = await reader.ReadInt32LE(owner, executionOptions, pool, "itgentds110").ConfigureAwait(false);
                break;

            case ColumnDataType.XML:
                // A schema-present byte; with 1 the database, owning schema and collection follow.
                if (await reader.ReadUInt8(owner, executionOptions, pool, "itgentds111").ConfigureAwait(false) == 1)
                {
                    var database = await reader.ReadBVarChar(owner, executionOptions, pool, "itgentds112").ConfigureAwait(false);
                    var owningSchema = await reader.ReadBVarChar(owner, executionOptions, pool, "itgentds113").ConfigureAwait(false);
                    var collection = await reader.ReadUsVarChar(owner, executionOptions, pool, "itgentds114").ConfigureAwait(false);
                    xmlInfo = new ColumnTypeXmlInfo(database, owningSchema, collection);
                }

                length = 0xFFFF;
                break;

            case ColumnDataType.UDT:
                {
                    var maxByteSize = await reader.ReadUInt16LE(owner, executionOptions, pool, "itgentds115").ConfigureAwait(false);
                    var database = await reader.ReadBVarChar(owner, executionOptions, pool, "itgentds116").ConfigureAwait(false);
                    var schema = await reader.ReadBVarChar(owner, executionOptions, pool, "itgentds117").ConfigureAwait(false);
                    var typeName = await reader.ReadBVarChar(owner, executionOptions, pool, "itgentds118").ConfigureAwait(false);
                    var assemblyName = await reader.ReadUsVarChar(owner, executionOptions, pool, "itgentds119").ConfigureAwait(false);
                    udtInfo = new ColumnTypeUdtInfo(maxByteSize, database, schema, typeName, assemblyName);
                    length = maxByteSize;
                    break;
                }

            case ColumnDataType.JSON:
                length = 0xFFFF;
                break;

            default:
                throw new DraritixTdsException(owner, executionOptions, "itgentds120", $"TDS data type {type} cannot be read.");
        }

        return new ColumnTypeInfo(type, length, collation, precision, scale, xmlInfo, udtInfo);
    }

    private static async Task<Collation> ReadCollation(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ITokenDataReader reader)
    {
        var bytes = await reader.ReadBuffer(owner, executionOptions, pool, "itgentds121", Collation.Size).ConfigureAwait(false);
        return new Collation(owner, executionOptions, bytes);
    }
}
