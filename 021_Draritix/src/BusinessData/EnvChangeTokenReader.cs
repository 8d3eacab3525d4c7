/*
 * Parses a TDS environment change token into a typed token object chosen by its sub type.
 * ReadToken discards the token's two-byte length, reads a one-byte sub type, validates it and
 * looks it up in a static handler map. The chosen handler reads the rest of the token. Every
 * handler reads the new value before the old value, in wire order, but passes them to the token
 * constructor as old, then new. String sub types use B_VARCHAR values, binary ones use B_VARBYTE,
 * and routing uses its own length-prefixed layout that ReadRoutingInfo parses.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using ArgumentAccess;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;

namespace BusinessData;

/// <summary>
/// Reads environment change tokens from a TDS token stream.
/// </summary>
internal class EnvChangeTokenReader : ValueReaderBase
{
  /// <summary>
  /// Handlers per environment change sub type.
  /// </summary>
  private static readonly SubTypeHandlerMap subTypeHandlers = new SubTypeHandlerMap
  {
    { EnvChangeTokenSubType.Database, ReadDatabaseAsync }
  , { EnvChangeTokenSubType.PacketSize, ReadPacketSizeAsync }
  , { EnvChangeTokenSubType.Charset, ReadCharsetAsync }
  , { EnvChangeTokenSubType.DatabaseMirroringPartner, ReadMirroringPartnerAsync }
  , { EnvChangeTokenSubType.Language, ReadLanguageAsync }
  , { EnvChangeTokenSubType.SqlCollation, ReadSqlCollationAsync }
  , { EnvChangeTokenSubType.BeginTransaction, ReadBeginTransactionAsync }
  , { EnvChangeTokenSubType.CommitTransaction, ReadCommitTransactionAsync }
  , { EnvChangeTokenSubType.RollbackTransaction, ReadRollbackTransactionAsync }
  , { EnvChangeTokenSubType.ResetConnection, ReadResetConnectionAsync }
  , { EnvChangeTokenSubType.Routing, ReadRoutingAsync }
  };

  /// <summary>
  /// Reads an environment change token; the sub type determines the layout of the rest.
  /// </summary>
  public override async Task<Token> ReadToken(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenType tokenType, TokenStreamHandler tokenStreamHandler, TdsVersion tdsVersion)
  {
    //
    // The length is read but not needed.
    //
    await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn467").DisabledConfigureAwait(false);

    // Read as a raw byte rather than as the enum, so that a value with no enum member can be
    // reported as a number in the error below.
    byte rawSubType = await tokenStreamHandler.ReadUInt8(owner, executionOptions, pool, "itgenogn468").DisabledConfigureAwait(false);

    // Rejects any byte that matches no EnvChangeTokenSubType member, so the cast below only ever
    // produces a named sub type.
    if (!Enum.IsDefined(typeof(EnvChangeTokenSubType), rawSubType))
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenecr003", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ecr003_msg_par1"), rawSubType), null, null, null, null);
    }

    EnvChangeTokenSubType subType = (EnvChangeTokenSubType)rawSubType;

    // A sub type can be a member of the enum yet have no entry in subTypeHandlers. This second
    // check covers that case with its own error code, separate from the undefined-byte error
    // above.
    if (!subTypeHandlers.TryGetValue(subType, out Func<GlobalState, ExecutionOptions, ByteBufferPools, TokenStreamHandler, Task<Token>> handler))
    {
      throw new DraritixTdsException(owner, executionOptions, "itgenecr004", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_ecr004_msg_par1"), subType), null, null, null, null);
    }

    // The length read at the start is never used to skip ahead. The stream position after this
    // token therefore depends on the handler consuming exactly the bytes its sub type's layout
    // has.
    return await handler(owner, executionOptions, pool, tokenStreamHandler).DisabledConfigureAwait(false);
  }

  /// <summary>
  /// Both values are B_VARCHAR strings. The new value comes first on the wire, so the reads are in
  /// new, old order while the constructor takes old, new.
  /// </summary>
  private static async Task<Token> ReadDatabaseAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    string newValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn443").DisabledConfigureAwait(false);
    // Each read passes its own distinct code string, so swapping or reordering these two calls
    // changes which code belongs to which value.
    string oldValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn444").DisabledConfigureAwait(false);

    return new DatabaseEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Packet sizes arrive as text, not as binary integers, and are converted to int only after both
  /// strings are read.
  /// </summary>
  private static async Task<Token> ReadPacketSizeAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    string newValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn445").DisabledConfigureAwait(false);
    string oldValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn446").DisabledConfigureAwait(false);

    // int.Parse turns text such as "4096" into 4096. Text that is not an integer throws a
    // FormatException out of this handler.
    return new PacketSizeEnvChangeToken(int.Parse(oldValue), int.Parse(newValue));
  }

  /// <summary>
  /// Same string layout and read order as ReadDatabaseAsync; the strings are kept as read.
  /// </summary>
  private static async Task<Token> ReadCharsetAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    string newValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn447").DisabledConfigureAwait(false);
    string oldValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn448").DisabledConfigureAwait(false);

    return new CharsetEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Same new-then-old B_VARCHAR layout; the values go to the token unchanged.
  /// </summary>
  private static async Task<Token> ReadMirroringPartnerAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    string newValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn449").DisabledConfigureAwait(false);
    string oldValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn450").DisabledConfigureAwait(false);

    return new DatabaseMirroringPartnerEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Same layout again; only the token type and the code strings differ.
  /// </summary>
  private static async Task<Token> ReadLanguageAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    string newValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn451").DisabledConfigureAwait(false);
    string oldValue = await tokenStreamHandler.ReadBVarChar(owner, executionOptions, pool, "itgenogn452").DisabledConfigureAwait(false);

    return new LanguageEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Collations arrive as B_VARBYTE buffers, not as strings, and are decoded only when they have
  /// content.
  /// </summary>
  private static async Task<Token> ReadSqlCollationAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    ByteBuffer newValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn453").DisabledConfigureAwait(false);
    ByteBuffer oldValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn454").DisabledConfigureAwait(false);

    // A zero-length buffer yields a null collation instead of a Collation built from no bytes. The
    // old value below follows the same rule, so either side of the token can be null.
    Collation newCollation = newValue.Length > 0 ? new Collation(owner, executionOptions, newValue) : null;
    Collation oldCollation = oldValue.Length > 0 ? new Collation(owner, executionOptions, oldValue) : null;

    return new SqlCollationEnvChangeToken(oldCollation, newCollation);
  }

  /// <summary>
  /// Transaction sub types keep both B_VARBYTE buffers as raw bytes without interpreting them,
  /// still read new first, then old.
  /// </summary>
  private static async Task<Token> ReadBeginTransactionAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    ByteBuffer newValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn455").DisabledConfigureAwait(false);
    ByteBuffer oldValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn456").DisabledConfigureAwait(false);

    return new BeginTransactionEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Same raw-buffer layout as begin transaction; only the token type differs.
  /// </summary>
  private static async Task<Token> ReadCommitTransactionAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    ByteBuffer newValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn457").DisabledConfigureAwait(false);
    ByteBuffer oldValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn458").DisabledConfigureAwait(false);

    return new CommitTransactionEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Same raw-buffer layout as begin and commit transaction.
  /// </summary>
  private static async Task<Token> ReadRollbackTransactionAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    ByteBuffer newValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn459").DisabledConfigureAwait(false);
    ByteBuffer oldValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn460").DisabledConfigureAwait(false);

    return new RollbackTransactionEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Also keeps both values as raw buffers. The Length check used for collations is not applied
  /// here, so empty buffers pass through as they are.
  /// </summary>
  private static async Task<Token> ReadResetConnectionAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    ByteBuffer newValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn461").DisabledConfigureAwait(false);
    ByteBuffer oldValue = await tokenStreamHandler.ReadBVarByte(owner, executionOptions, pool, "itgenogn462").DisabledConfigureAwait(false);

    return new ResetConnectionEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Routing values carry a two-byte little-endian length followed by that many bytes. The bytes
  /// are read into a buffer and then parsed in memory, not field by field from the stream.
  /// </summary>
  private static async Task<Token> ReadRoutingAsync(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, TokenStreamHandler tokenStreamHandler)
  {
    ushort newValueLength = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn463").DisabledConfigureAwait(false);
    ByteBuffer newValueBuffer = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn464", newValueLength).DisabledConfigureAwait(false);

    // The new value is parsed unconditionally. Each call gets its own three code strings, one for
    // each field ReadRoutingInfo reads.
    RoutingInfo newValue = ReadRoutingInfo(owner, executionOptions, pool, newValueBuffer, "itgenogn009", "itgenogn010", "itgenogn011");

    ushort oldValueLength = await tokenStreamHandler.ReadUInt16LE(owner, executionOptions, pool, "itgenogn465").DisabledConfigureAwait(false);

    // Stays null when the old value's length is zero, which the token then receives as its old
    // value.
    RoutingInfo oldValue = null;

    // Skipping the buffer read for a zero length keeps the stream aligned, since no payload bytes
    // follow such a length.
    if (oldValueLength > 0)
    {
      ByteBuffer oldValueBuffer = await tokenStreamHandler.ReadBuffer(owner, executionOptions, pool, "itgenogn466", oldValueLength).DisabledConfigureAwait(false);

      oldValue = ReadRoutingInfo(owner, executionOptions, pool, oldValueBuffer, "itgenogn012", "itgenogn013", "itgenogn014");
    }

    return new RoutingEnvChangeToken(oldValue, newValue);
  }

  /// <summary>
  /// Reads protocol, port and server of a routing value.
  /// </summary>
  private static RoutingInfo ReadRoutingInfo(GlobalState owner, ExecutionOptions executionOptions, ByteBufferPools pool, ByteBuffer buffer, string protocolCode, string portCode, string serverCode)
  {
    // The offset counts bytes within the routing buffer only, starting at 0, independent of the
    // stream position.
    int offset = 0;

    byte protocol = buffer.ReadUInt8(owner, executionOptions, protocolCode, offset);
    // The protocol is one byte, so the port starts at offset 1.
    offset++;

    ushort port = buffer.ReadUInt16LE(owner, executionOptions, portCode, offset);
    // The port is two bytes little-endian, so the server name starts at offset 3.
    offset += 2;

    // The server name is a US_VARCHAR read at offset 3. Passing offset by ref lets the read
    // advance it past the name, though nothing after this uses the new offset.
    string server = buffer.ReadUsVarChar(owner, executionOptions, pool, serverCode, ref offset);

    // Any bytes in the buffer beyond the server name are ignored, because the length given on the
    // wire only bounds the buffer read.
    return new RoutingInfo(protocol, port, server);
  }

  /// <summary>
  /// Map from sub type to the handler reading it.
  /// </summary>
  private class SubTypeHandlerMap : Dictionary<EnvChangeTokenSubType, Func<GlobalState, ExecutionOptions, ByteBufferPools, TokenStreamHandler, Task<Token>>>
  {
  }
}
