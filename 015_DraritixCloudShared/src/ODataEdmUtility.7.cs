/*
 * Builds localized exceptions for OData filter elements that cannot be translated, maps OData
 * binary operators to SQL operator text, and keeps lookup tables between lowercase type names and
 * EDM primitive kinds. The exception helpers return their exception rather than throwing it, so
 * the caller decides where to throw. A nested write-only stream counts the bytes written and folds
 * them into a running XOR checksum while passing them on to an optional inner stream.
 */
using Draritix.Basics;
using Draritix.Data;
using Microsoft.OData.Edm;
using Microsoft.OData.Edm.Vocabularies;
using Microsoft.OData.Edm.Vocabularies.V1;
using Microsoft.OData.UriParser;
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draritix.Cloud.Shared
{
  /// <summary>
  /// Utility class supporting EDM.
  /// </summary>
  public static partial class ODataEdmUtility
  {
    /// <summary>
    /// Picks the message by node type: negation and 'not' get a hint on how to rewrite them, any
    /// other unary kind or a search term is reported as an internal error, and every other node
    /// gets a generic message naming it. NeverOccurringException can be returned here only because
    /// it derives from ValidationException.
    /// </summary>
    private static ValidationException CreateUnsupportedNodeException(GlobalState owner, ExecutionOptions executionOptions, QueryNode node)
    {
      if (node is UnaryOperatorNode unaryOperatorNode)
      {
        switch (unaryOperatorNode.OperatorKind)
        {
          case UnaryOperatorKind.Negate:
            // The hint shows how to move the sign onto the value, because a negated field cannot
            // be translated.
            return new ValidationException(owner, executionOptions, "itgenedm212", TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_negate_msg", "The request uses a minus sign before a field, which is not supported."), TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_negate_hint", "Please move the minus sign to the value, such as 'Amount lt 5' instead of '-Amount gt -5'."));

          case UnaryOperatorKind.Not:
            // Reuses the operator message template that binary operators also use, filled with the
            // literal "not".
            return new ValidationException(owner, executionOptions, "itgenedm211", StringifyFormat.FormatSafe(TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_operator_par1", "The request uses the OData operator '{0}', which is not supported."), "not"), TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_not_hint", "Please write the condition without 'not', such as 'A ne 1 or B ne 2' instead of 'not(A eq 1 and B eq 2)', or filter the rows after loading them."));
        }

        return new NeverOccurringException(owner, executionOptions, "itgenedm213", $"Unknown unary operator '{unaryOperatorNode.OperatorKind}'.");
      }

      // A search term should only appear when parsing '$search', so finding one in a filter is an
      // internal error and not a user mistake.
      if (node is SearchTermNode)
        return new NeverOccurringException(owner, executionOptions, "itgenedm213", "Unexpected search term outside '$search'.");

      // Fallback for every other node kind. For example, an AnyNode produces "The request uses the
      // OData element 'any', which is not supported."
      return new ValidationException(owner, executionOptions, "itgenedm114", StringifyFormat.FormatSafe(TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_element_par1", "The request uses the OData element '{0}', which is not supported."), GetQueryNodeLabel(node)), TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_rewrite_hint", "Please write the condition with comparisons such as 'eq' and 'gt', combined with 'and' or 'or', or filter the rows after loading them."));
    }

    private static ValidationException CreateUnsupportedFunctionException(GlobalState owner, ExecutionOptions executionOptions, string functionName)
    {
      // The hint fills {0} with SupportedFilterFunctionNames so the user sees which functions are
      // allowed. The rejected function name is also passed as a trailing argument after null.
      return new ValidationException(owner, executionOptions, "itgenedm216", StringifyFormat.FormatSafe(TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_function_par1", "The request uses the OData function '{0}', which is not supported."), functionName), StringifyFormat.FormatSafe(TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_function_hint_par1", "Please write the condition with the functions {0}, such as 'startswith(tolower(Name),'j')', or filter the rows after loading them."), SupportedFilterFunctionNames), null, functionName);
    }

    // Human-readable name of a query node, used in error messages.
    private static string GetQueryNodeLabel(QueryNode node)
    {
      // Cast nodes of both kinds collapse to "cast". Aliases, open properties and navigations
      // return their own names. Anything else falls back to the name of the node's Kind enum
      // value.
      switch (node)
      {
        case AnyNode:
          return "any";
        case AllNode:
          return "all";
        case CountNode:
          return "$count";
        case SingleValueCastNode or SingleResourceCastNode:
          return "cast";
        case ParameterAliasNode parameterAliasNode:
          return parameterAliasNode.Alias;
        case SingleValueOpenPropertyAccessNode openPropertyAccessNode:
          return openPropertyAccessNode.Name;
        case SingleNavigationNode navigationNode:
          return navigationNode.NavigationProperty.Name;
        default:
          return node.Kind.ToString();
      }
    }

    /// <summary>
    /// Returns the SQL operator text for logical, comparison and arithmetic operators. Modulo and
    /// Has throw a ValidationException, because the user can rewrite the request. Any other kind
    /// throws a system exception instead.
    /// </summary>
    private static string TranslateBinaryOperator(GlobalState owner, ExecutionOptions executionOptions, BinaryOperatorKind operatorKind)
    {
      string sqlOperator;
      switch (operatorKind)
      {
        case BinaryOperatorKind.And:
          sqlOperator = "and";
          break;
        case BinaryOperatorKind.Or:
          sqlOperator = "or";
          break;
        case BinaryOperatorKind.Equal:
          sqlOperator = "=";
          break;
        case BinaryOperatorKind.NotEqual:
          sqlOperator = "!=";
          break;
        case BinaryOperatorKind.LessThan:
          sqlOperator = "<";
          break;
        case BinaryOperatorKind.LessThanOrEqual:
          sqlOperator = "<=";
          break;
        case BinaryOperatorKind.GreaterThan:
          sqlOperator = ">";
          break;
        case BinaryOperatorKind.GreaterThanOrEqual:
          sqlOperator = ">=";
          break;
        case BinaryOperatorKind.Add:
          sqlOperator = "+";
          break;
        case BinaryOperatorKind.Subtract:
          sqlOperator = "-";
          break;
        case BinaryOperatorKind.Multiply:
          sqlOperator = "*";
          break;
        case BinaryOperatorKind.Divide:
          sqlOperator = "/";
          break;
        case BinaryOperatorKind.Modulo:
        case BinaryOperatorKind.Has:
          // Both cases share one message. The ternary picks the OData keyword, so a filter such as
          // 'Price mod 2 eq 0' reports the operator 'mod'.
          throw new ValidationException(owner, executionOptions, "itgenedm116", StringifyFormat.FormatSafe(TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_operator_par1", "The request uses the OData operator '{0}', which is not supported."), (operatorKind == BinaryOperatorKind.Has ? "has" : "mod")), TranslationsBase.GetTranslationOfKeyOrSourceText(owner, executionOptions, "fenladex_cloud_odata_rewrite_hint", "Please write the condition with comparisons such as 'eq' and 'gt', combined with 'and' or 'or', or filter the rows after loading them."));
        default:
          // Reached only for operator kinds not listed above, which is an internal error rather
          // than a user error.
          throw new DraritixSystemException(owner, executionOptions, "itgenedm117", $"Unsupported binary operator '{operatorKind}'.");
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"OData operator kind of type '{operatorKind.GetType().Name}' translates to Draritix SQL operator '{sqlOperator}'.", "itgenedm118", LoggingLevel.Debug);

      return sqlOperator;
    }

    private static readonly IEdmTerm SkipSupportedTerm = CapabilitiesVocabularyModel.Instance.FindDeclaredTerm("Org.OData.Capabilities.V1.SkipSupported");

    private static NamedAsyncReadLock namedReadLock = null;

    private static object namedReadLockSync = new object();

    /// <summary>
    /// The string and decimal primitive types are fetched once from the core model and held for
    /// reuse.
    /// </summary>
    private static readonly IEdmPrimitiveType StringPrimitiveType = EdmCoreModel.Instance.GetPrimitiveType(EdmPrimitiveTypeKind.String);

    private static readonly IEdmPrimitiveType DecimalPrimitiveType = EdmCoreModel.Instance.GetPrimitiveType(EdmPrimitiveTypeKind.Decimal);

    /// <summary>
    /// Keys are lowercase and the default comparer is case-sensitive, so callers must look up with
    /// lowercase names. EDM has no unsigned kinds, so each unsigned type widens to a larger signed
    /// kind: uint16 maps to Int32, uint32 to Int64 and uint64 to Decimal. The names char and
    /// datetime also map onto existing kinds.
    /// </summary>
    private static readonly FrozenDictionary<string, EdmPrimitiveTypeKind> PrimitiveTypeKindByTypeName = new Dictionary<string, EdmPrimitiveTypeKind>()
    {
      { "boolean", EdmPrimitiveTypeKind.Boolean },
      { "byte", EdmPrimitiveTypeKind.Byte },
      { "byte[]", EdmPrimitiveTypeKind.Binary },
      { "char", EdmPrimitiveTypeKind.String },
      { "datetime", EdmPrimitiveTypeKind.DateTimeOffset },
      { "datetimeoffset", EdmPrimitiveTypeKind.DateTimeOffset },
      { "decimal", EdmPrimitiveTypeKind.Decimal },
      { "double", EdmPrimitiveTypeKind.Double },
      { "float", EdmPrimitiveTypeKind.Single },
      { "guid", EdmPrimitiveTypeKind.Guid },
      { "int16", EdmPrimitiveTypeKind.Int16 },
      { "int32", EdmPrimitiveTypeKind.Int32 },
      { "int64", EdmPrimitiveTypeKind.Int64 },
      { "sbyte", EdmPrimitiveTypeKind.SByte },
      { "string", EdmPrimitiveTypeKind.String },
      { "uint16", EdmPrimitiveTypeKind.Int32 },
      { "uint32", EdmPrimitiveTypeKind.Int64 },
      { "uint64", EdmPrimitiveTypeKind.Decimal },
    }.ToFrozenDictionary();

    /// <summary>
    /// This is not an exact inverse of the table above, because each kind has only one name. A
    /// round trip of "uint16" gives "int32", and "char" gives "string". Kinds missing from the
    /// table have no entry.
    /// </summary>
    private static readonly FrozenDictionary<EdmPrimitiveTypeKind, string> TypeNameByPrimitiveTypeKind = new Dictionary<EdmPrimitiveTypeKind, string>()
    {
      { EdmPrimitiveTypeKind.Boolean, "boolean" },
      { EdmPrimitiveTypeKind.Byte, "byte" },
      { EdmPrimitiveTypeKind.Binary, "byte[]" },
      { EdmPrimitiveTypeKind.DateTimeOffset, "datetimeoffset" },
      { EdmPrimitiveTypeKind.Decimal, "decimal" },
      { EdmPrimitiveTypeKind.Double, "double" },
      { EdmPrimitiveTypeKind.Single, "float" },
      { EdmPrimitiveTypeKind.Guid, "guid" },
      { EdmPrimitiveTypeKind.Int16, "int16" },
      { EdmPrimitiveTypeKind.Int32, "int32" },
      { EdmPrimitiveTypeKind.Int64, "int64" },
      { EdmPrimitiveTypeKind.SByte, "sbyte" },
      { EdmPrimitiveTypeKind.String, "string" },
    }.ToFrozenDictionary();

    /// <summary>
    /// These are the two characters that act as wildcards in a SQL LIKE pattern.
    /// </summary>
    private static readonly char[] LikeWildcardCharacters = new char[] { '%', '_' };

    /// <summary>
    /// Returns true when there is no parameter list or when every parameter is optional or has a
    /// default. An empty list also returns true, because All is true for no elements. A parameter
    /// that is required and has a null default makes the result false.
    /// </summary>
    internal static bool HasOnlyOptionalTableFunctionParameters(ObjectDefinition objectDefinition)
    {
      if (objectDefinition.TableFunctionParameters == null)
        return true;

      return objectDefinition.TableFunctionParameters.All(parameter => !parameter.IsPresenceRequired || parameter.DefaultValue != null);
    }

    // Internal stream wrapper, detecting changes.
    private sealed class DodgyStream : Stream
    {
      /// <summary>
      /// May be null. Every use goes through '?.', so a null inner stream means the wrapper only
      /// counts bytes and updates the checksum.
      /// </summary>
      private readonly Stream _wrapped;

      private long _length = 0;

      /// <summary>
      /// The checksum is seeded with 0x5a rather than zero. Each write folds its bytes into it
      /// through ByteChecksumUtility.XorChecksum.
      /// </summary>
      private byte _finalXorChecksum = 0x5a;

      public DodgyStream(Stream wrapped)
      {
        _wrapped = wrapped;
      }

      /// <summary>
      /// Grows by the length of each write. The setter is private, so only Write changes it.
      /// </summary>
      public long WrittenLength
      {
        get { return _length; }
        private set
        {
          _length = value;
        }
      }

      public byte FinalXorChecksum
      {
        get { return _finalXorChecksum; }
        private set
        {
          _finalXorChecksum = value;
        }
      }

      public override bool CanRead => false;

      public override bool CanSeek => false;

      public override bool CanWrite => true;

      /// <summary>
      /// Length and Position both report the bytes written so far, because the stream only appends.
      /// Setting Position throws.
      /// </summary>
      public override long Length => WrittenLength;

      public override long Position
      {
        get
        {
          return Length;
        }
        set => throw new NotSupportedException();
      }

      /// <summary>
      /// Forwards the flush. Nothing happens when there is no inner stream.
      /// </summary>
      public override void Flush()
      {
        _wrapped?.Flush();
      }

      public override int Read(byte[] buffer, int offset, int count)
      {
        throw new NotSupportedException();
      }

      public override long Seek(long offset, SeekOrigin origin)
      {
        throw new NotSupportedException();
      }

      public override void SetLength(long value)
      {
        throw new NotSupportedException();
      }

      /// <summary>
      /// Slices the array and delegates to the span overload, so counting and checksumming happen
      /// in one place. AsSpan throws ArgumentOutOfRangeException when offset and count fall outside
      /// the array.
      /// </summary>
      public override void Write(byte[] buffer, int offset, int count)
      {
        Write(buffer.AsSpan(offset, count));
      }

      /// <summary>
      /// The checksum and length are updated before forwarding. If the inner write throws, the
      /// counters already include these bytes.
      /// </summary>
      public override void Write(ReadOnlySpan<byte> buffer)
      {
        FinalXorChecksum = ByteChecksumUtility.XorChecksum(FinalXorChecksum, buffer);

        WrittenLength += buffer.Length;

        _wrapped?.Write(buffer);
      }

      public override void WriteByte(byte value)
      {
        // Wraps the single byte as a one-element span by reference, without allocating, so it goes
        // through the same path as other writes.
        Write(new ReadOnlySpan<byte>(in value));
      }
    }
  }
}
