/*
 * Turns the raw bytes of one column value into a .NET object, chosen by the column's declared data
 * type. Fixed-size types (bit, the integer widths, the two float widths and DATETIME) are read
 * through a token reader wrapped around the value buffer. The string, NVARCHAR, DECIMALN and
 * NUMERICN readers receive the ByteBuffer directly instead. Every other type ends in a
 * DraritixTdsException carrying an error code and a translated message.
 */
using System.Threading.Tasks;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

using Draritix.Basics;
using Microsoft.Data.Tools.TdsLib.Buffer;

namespace TdsReaders
{
  internal partial class ColumnValueReader : A.ValueReaderBase
  {
    /// <summary>
    /// Returns the value read by the helper for the column type, boxed as object. The pool is
    /// handed to the fixed-size, decimal and numeric readers but not to the string readers.
    /// tdsVersion reaches only GetStringValueAsync and GetNVarCharValueAsync. owner and
    /// executionOptions go to every helper and to every exception as well.
    /// </summary>
    public static async Task<object> GetColumnValueAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer dataValueBytes, ColumnTypeInfo typeInfo, TdsVersion tdsVersion)
    {
      // Built once before the switch, even when the selected arm never uses it: the string,
      // DECIMALN and NUMERICN arms read dataValueBytes instead, and the throwing arms read
      // nothing. Its second argument is the literal 0 on every call.
      var tokenStreamHandler = new BufferTokenDataReader(dataValueBytes, 0);

      // Each arm either awaits a reader or throws, so a type with no reader never returns a value.
      // The await calls use ConfigureAwait(false), so the rest of the method does not resume on a
      // captured synchronization context. Only specific members get readers: BIT is read but BITN
      // throws, and DECIMALN and NUMERICN are read while DECIMAL and NUMERIC throw. Each throwing
      // arm pairs its own error code with a matching translation key. Most arms pass
      // typeInfo.ColumnDataType into the message through FormatSafe, but SSVARIANT uses a message
      // with no parameter. The discard arm catches any enum value not listed. For example, an INT4
      // column goes to GetInt4Value with the token reader, while an NVARCHAR column goes to
      // GetNVarCharValueAsync with the raw buffer and the TDS version.
      return typeInfo.ColumnDataType switch
      {
        ColumnDataType.NULL => throw new DraritixTdsException(owner, executionOptions, "itgenrtr089", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr089_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.BIT => await GetBitValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.BIGVARCHAR => await GetStringValueAsync(owner, executionOptions, dataValueBytes, typeInfo, tdsVersion).ConfigureAwait(false),
        ColumnDataType.BITN => throw new DraritixTdsException(owner, executionOptions, "itgenrtr077", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr077_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.VARBINARY => throw new DraritixTdsException(owner, executionOptions, "itgenrtr092", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr092_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.VARCHAR => throw new DraritixTdsException(owner, executionOptions, "itgenrtr093", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr093_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.BINARY => throw new DraritixTdsException(owner, executionOptions, "itgenrtr094", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr094_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.CHAR => throw new DraritixTdsException(owner, executionOptions, "itgenrtr083", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr083_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.INT1 => await GetInt1Value(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.INT2 => await GetInt2Value(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.DECIMAL => throw new DraritixTdsException(owner, executionOptions, "itgenrtr085", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr085_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.INT4 => await GetInt4Value(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.DATETIM4 => throw new DraritixTdsException(owner, executionOptions, "itgenrtr084", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr084_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.FLT4 => await GetFlt4Value(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.MONEY => throw new DraritixTdsException(owner, executionOptions, "itgenrtr087", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr087_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.DATETIME => await GetDateTimeValue(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.FLT8 => await GetFlt8Value(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.NUMERIC => throw new DraritixTdsException(owner, executionOptions, "itgenrtr090", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr090_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.DECIMALN => await GetDecimalValueAsync(owner, executionOptions, pool, dataValueBytes, typeInfo).ConfigureAwait(false),
        ColumnDataType.NUMERICN => await GetNumericValueAsync(owner, executionOptions, pool, dataValueBytes, typeInfo).ConfigureAwait(false),
        ColumnDataType.MONEY4 => throw new DraritixTdsException(owner, executionOptions, "itgenrtr088", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr088_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.INT8 => await GetInt8Value(owner, executionOptions, pool, tokenStreamHandler, typeInfo).ConfigureAwait(false),
        ColumnDataType.NVARCHAR => await GetNVarCharValueAsync(owner, executionOptions, dataValueBytes, typeInfo, tdsVersion).ConfigureAwait(false),
        ColumnDataType.JSON => throw new DraritixTdsException(owner, executionOptions, "itgenrtr086", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr086_msg_par1"), typeInfo.ColumnDataType)),
        ColumnDataType.SSVARIANT => throw new DraritixTdsException(owner, executionOptions, "itgenrtr082", ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr082_msg")),
        _ => throw new DraritixTdsException(owner, executionOptions, "itgenrtr091", Draritix.Basics.StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_rtr091_msg_par1"), typeInfo.ColumnDataType)),
      };
    }
  }
}
