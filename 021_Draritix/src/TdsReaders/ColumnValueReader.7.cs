/*
 * Decodes two kinds of variable-length column values from a TDS token stream: nullable integers
 * and fixed-point numerics. Each reader first consumes one length byte from the token reader. A
 * zero length is returned as null; otherwise exactly that many further bytes are read in
 * little-endian order. Integers come back boxed at the width found on the wire. Numerics are
 * scaled by the column's scale, and the two widest sizes are handed to CreateDecimalValue to build
 * the result. Any length not handled raises a DraritixTdsException whose translated message
 * carries the column data type and the byte read.
 */
using System.Threading.Tasks;

using A;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.IO;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace TdsReaders
{
  internal partial class ColumnValueReader : ValueReaderBase
  {
    /// <summary>
    /// Reads one nullable integer whose width is given by the leading length byte, so the same
    /// column can yield different CLR types.
    /// </summary>
    static async Task<object> ReadIntNValue(GlobalState owner, ExecutionOptions executionOptions, ITokenDataReader tokenStreamHandler, ByteBufferPools pool, ColumnTypeInfo typeInfo)
    {
      byte length = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn550").DisabledConfigureAwait(false);
      switch (length)
      {
        case 0:
          return null;
        case 1:
          // The boxed result stays a byte here, like the short, int and long of the other cases,
          // so callers must not assume one integer type.
          return await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn551").DisabledConfigureAwait(false);
        case 2:
          return await tokenStreamHandler.ReadInt16LE(owner, executionOptions, pool, "itgenogn552").DisabledConfigureAwait(false);
        case 4:
          return await tokenStreamHandler.ReadInt32LE(owner, executionOptions, pool, "itgenogn553").DisabledConfigureAwait(false);
        case 8:
          return await tokenStreamHandler.ReadInt64LE(owner, executionOptions, pool, "itgenogn554").DisabledConfigureAwait(false);
        // Any other length, such as 3 or 16, is rejected, and no further bytes are read.
        default:
          throw new DraritixTdsException(owner, executionOptions, "itgenrtr017", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr017_msg_par2"), (object)typeInfo.ColumnDataType, (object)length));
      }
    }

    /// <summary>
    /// Reads a fixed-point value whose leading byte counts the sign byte plus the magnitude bytes,
    /// giving the sizes 5, 9, 13 and 17 handled below.
    /// </summary>
    static async Task<object> ReadNumericValue(GlobalState owner, ExecutionOptions executionOptions, ColumnTypeInfo typeInfo, ByteBuffer dataValueBytes, ITokenDataReader tokenStreamHandler, ByteBufferPools pool)
    {
      byte? precision = typeInfo.Precision;
      byte? scale = typeInfo.Scale;
      // Both checks run before anything is read from the stream, so missing metadata fails without
      // consuming the value's bytes.
      if (!precision.HasValue)
      {
        throw new DraritixTdsException(owner, executionOptions, "itgenrtr022", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr022_msg"));
      }
      if (!scale.HasValue)
      {
        throw new DraritixTdsException(owner, executionOptions, "itgenrtr023", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr023_msg"));
      }
      // Zero means NULL; any other value is the total byte count that follows, including the sign
      // byte.
      byte typeCode = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn555").DisabledConfigureAwait(false);
      switch (typeCode)
      {
        case 0:
          return null;
        case 5:
          {
            byte sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn556").DisabledConfigureAwait(false);
            uint part = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn557").DisabledConfigureAwait(false);
            // Example: with scale 2 and magnitude 12345, sign 1 gives 123.45 and sign 0 gives
            // -123.45.
            decimal value = part;
            if (sign == 1)
              return value / DecimalMath.DecimalEx.Pow(new decimal(10), (decimal)scale.Value);
            if (sign == 0)
              return value / DecimalMath.DecimalEx.Pow(new decimal(10), (decimal)scale.Value) * decimal.MinusOne;
            // Only sign bytes 0 and 1 are accepted for this size; any other value throws with the
            // sign in the message.
            throw new DraritixTdsException(owner, executionOptions, "itgenrtr122", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr122_msg_par1"), (object)sign));
          }
        case 9:
          {
            byte sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn558").DisabledConfigureAwait(false);
            ulong part = await tokenStreamHandler.ReadUInt64LE(owner, executionOptions, pool, "itgenogn559").DisabledConfigureAwait(false);
            // In this branch, any sign byte other than 1 yields a negative result.
            if (sign == 1)
              return (decimal)part / DecimalMath.DecimalEx.Pow(new decimal(10), (decimal)scale.Value);
            return (decimal)part / DecimalMath.DecimalEx.Pow(new decimal(10), (decimal)scale.Value) * decimal.MinusOne;
          }
        case 13:
          {
            byte sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn560").DisabledConfigureAwait(false);
            uint part0 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn561").DisabledConfigureAwait(false);
            uint part1 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn562").DisabledConfigureAwait(false);
            uint part2 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn566").DisabledConfigureAwait(false);
            // The twelve magnitude bytes arrive as three little-endian words from lowest to
            // highest, and the missing fourth word is passed as zero.
            return CreateDecimalValue(owner, executionOptions, typeInfo, typeCode, sign, part0, part1, part2, 0u, scale.Value);
          }
        case 17:
          {
            byte sign = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn563").DisabledConfigureAwait(false);
            uint part0 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn564").DisabledConfigureAwait(false);
            uint part1 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn565").DisabledConfigureAwait(false);
            uint part2 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn928").DisabledConfigureAwait(false);
            uint part3 = await tokenStreamHandler.ReadUInt32LE(owner, executionOptions, pool, "itgenogn929").DisabledConfigureAwait(false);
            // The sixteen magnitude bytes form four words, and the length byte and scale are
            // forwarded so CreateDecimalValue can build the value.
            return CreateDecimalValue(owner, executionOptions, typeInfo, typeCode, sign, part0, part1, part2, part3, scale.Value);
          }
        default:
          // The message reports the column data type and the unexpected length byte.
          throw new DraritixTdsException(owner, executionOptions, "itgenrtr021", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr021_msg_par2"), (object)typeInfo.ColumnDataType, (object)typeCode));
      }
    }
  }
}
