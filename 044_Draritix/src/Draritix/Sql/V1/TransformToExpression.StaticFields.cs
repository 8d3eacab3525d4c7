/*
 * Static, read-only state for the visitor that turns a parsed query into LINQ expression trees:
 * reflected method, property and constructor handles, shared parameter expressions, and lookup
 * tables. Each reflection handle is found once, when the type is initialized, and passed through
 * RequireMember together with a name, so generated code can embed calls with Expression.Call
 * without looking members up again for each query. The six ParameterExpression instances are
 * shared by all generated expressions; a lambda or block that references one must declare that
 * same instance, or compiling it fails with a variable-not-defined scope error. The remaining
 * tables hold time zone abbreviations, number words per language, Soundex digits, text encodings,
 * literal formats and sets that sort SQL function names by determinism, null handling and
 * idempotence.
 */
using Antlr4.Runtime.Tree;

using DecimalMath;

using Draritix.Basics;
using Draritix.Data;

using NSwag;

using PhoneNumbers;

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.Encodings.Web;
using System.Xml;

using static Draritix.Sql.V1.ExpressionUtility;
using static Draritix.Data.ExtensionMethods;

namespace Draritix.Sql.V1;

/// <summary>
/// Uses a visitor to transform a tree of the query to an expression tree.
/// </summary>
internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
{
    /// <summary>
    /// Invariant culture for parsing and formatting, so results do not depend on the host's
    /// regional settings; for example "1.5" reads as one and a half even where the local decimal
    /// separator is a comma. Static field initializers in this part run from top to bottom, but C#
    /// leaves the order between parts of a partial class unspecified, so an initializer here should
    /// not read a static field declared in another file.
    /// </summary>
    private static readonly CultureInfo culture = CultureInfo.InvariantCulture;

    /// <summary>
    /// A single zero constant typed int. Expression trees are immutable, so this one node can
    /// appear in any number of generated trees. Because its Type is int, comparing it with a long
    /// or decimal operand needs an Expression.Convert first; the binary factory methods reject
    /// operands of different types.
    /// </summary>
    private static readonly Expression zeroIntegerExpression =
        Expression.Constant(
            0,
            typeof(int));


    /// <summary>
    /// One second. When this value is passed to a Regex constructor or a static Regex method, a
    /// match that runs longer throws RegexMatchTimeoutException instead of continuing.
    /// </summary>
    private static readonly TimeSpan regexMatchTimeout = TimeSpan.FromSeconds(1);

    #region MethodInfo

    #region Base

    /// <summary>
    /// Parameterless HashSet&lt;object&gt; constructor, so the set uses the default equality
    /// comparer on boxed values: a boxed int 1 and a boxed long 1 are different elements, because
    /// Int32.Equals(object) returns false for an Int64 argument. Type.EmptyTypes keeps the
    /// overloads that take a comparer, a capacity or a collection from being chosen.
    /// </summary>
    private static readonly ConstructorInfo hashSetOfObjectConstructorInfo =
        RequireMember<ConstructorInfo>(
            typeof(HashSet<object>).GetConstructor(Type.EmptyTypes),
            nameof(hashSetOfObjectConstructorInfo));

    /// <summary>
    /// HashSet&lt;object&gt;.Add returns false and leaves the set unchanged when an equal element
    /// is already present, so a generated call can use its result to detect a duplicate. No
    /// parameter types are given; that works while the type has one public Add, and a second public
    /// overload would make GetMethod throw AmbiguousMatchException during type initialization.
    /// </summary>
    private static readonly MethodInfo hashSetOfObjectAddMethodInfo =
        RequireMember<MethodInfo>(
            typeof(HashSet<object>).GetMethod(nameof(HashSet<object>.Add)),
            nameof(hashSetOfObjectAddMethodInfo));

    /// <summary>
    /// Value of the closed type Lazy&lt;object&gt;. The instance expression must have exactly that
    /// type: Lazy&lt;T&gt; is a class and not covariant, so a Lazy&lt;string&gt; cannot be used in
    /// its place. The first read runs the factory, and later reads return the stored result.
    /// </summary>
    private static readonly PropertyInfo lazyValuePropertyInfo =
        RequireMember<PropertyInfo>(
            typeof(Lazy<object>).GetProperty(nameof(Lazy<object>.Value)),
            nameof(lazyValuePropertyInfo));

    /// <summary>
    /// C# compiles an indexer to a property named Item unless it is renamed with IndexerName; the
    /// string matches that default name. Reading it through an expression needs the index arguments
    /// of the indexer's signature. If the interface declared a second indexer, GetProperty by name
    /// alone would throw AmbiguousMatchException.
    /// </summary>
    private static readonly PropertyInfo sparseArrayIndexPropertyInfo =
        RequireMember<PropertyInfo>(
            typeof(ISparseArray).GetProperty("Item"),
            nameof(sparseArrayIndexPropertyInfo));

    #endregion

    /// <summary>
    /// Internal rather than private, so other classes in the assembly can emit calls to
    /// SetLastError with this handle. With BindingFlags.Public | BindingFlags.Static the target
    /// must stay public and static; a private or instance method of that name is not returned by
    /// this lookup.
    /// </summary>
    internal static readonly MethodInfo setLastErrorMethodInfo =
        RequireMember<MethodInfo>(
         typeof(TransformToExpression).GetMethod(nameof(SetLastError), BindingFlags.Public | BindingFlags.Static),
            nameof(setLastErrorMethodInfo));

    /// <summary>
    /// nameof ties this lookup to the Basename declaration, so a rename is caught by the compiler.
    /// Handles found by a string literal further down get no such check.
    /// </summary>
    private static readonly MethodInfo BasenameMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Basename), BindingFlags.Public | BindingFlags.Static),
            nameof(BasenameMethodInfo));

    /// <summary>
    /// The lookup passes no parameter types. A second public static overload of DecodeBase64 would
    /// make GetMethod throw AmbiguousMatchException inside a static initializer, and every later
    /// use of the class would then fail with TypeInitializationException.
    /// </summary>
    private static readonly MethodInfo DecodeBase64MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(DecodeBase64), BindingFlags.Public | BindingFlags.Static),
            nameof(DecodeBase64MethodInfo));

    /// <summary>
    /// Looked up separately from DecodeBase64MethodInfo, so each of the two names must exist as a
    /// public static method on this class.
    /// </summary>
    private static readonly MethodInfo EncodeBase64MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(EncodeBase64), BindingFlags.Public | BindingFlags.Static),
            nameof(EncodeBase64MethodInfo));

    /// <summary>
    /// Resolved on this class and not on Math, so generated code calls this class's Round.
    /// Math.Round and its midpoint rules play no part unless that method uses them.
    /// </summary>
    private static readonly MethodInfo RoundMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Round), BindingFlags.Public | BindingFlags.Static),
            nameof(RoundMethodInfo));

    /// <summary>
    /// All of these handles are static field initializers. A failure in any one of them stops the
    /// whole type from initializing, not only the SQL function that uses it.
    /// </summary>
    private static readonly MethodInfo addExceptionInfoMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(AddExceptionInfo), BindingFlags.Public | BindingFlags.Static),
            nameof(addExceptionInfoMethodInfo));

    /// <summary>
    /// Resolved on DataUtility rather than on this class. The Public | Static flags apply to that
    /// type, so AddMonths must stay public and static there.
    /// </summary>
    private static readonly MethodInfo addMonthsGetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.AddMonths), BindingFlags.Public | BindingFlags.Static),
            nameof(addMonthsGetMethodInfo));

    /// <summary>
    /// A nameof lookup like the others on this class. The method must be public and static, and it
    /// must have exactly one overload with that name.
    /// </summary>
    private static readonly MethodInfo anonymizeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Anonymize), BindingFlags.Public | BindingFlags.Static),
            nameof(anonymizeMethodInfo));

    /// <summary>
    /// Same rules: public, static and unique by name on this class.
    /// </summary>
    private static readonly MethodInfo asciiToBlobMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(AsciiToBlob), BindingFlags.Public | BindingFlags.Static),
            nameof(asciiToBlobMethodInfo));

    /// <summary>
    /// Found by the literal "BetweenExtended" rather than by nameof. Renaming that method still
    /// compiles, and the missing member shows up only when this initializer runs.
    /// notBetweenMethodInfo below searches non-public members for its counterpart, so the two
    /// lookups use different visibility flags.
    /// </summary>
    private static readonly MethodInfo betweenMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("BetweenExtended", BindingFlags.Public | BindingFlags.Static),
            nameof(betweenMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo bitLengthMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(BitLength), BindingFlags.Public | BindingFlags.Static),
            nameof(bitLengthMethodInfo));

    /// <summary>
    /// Ceil is resolved on this class, not on Math or decimal, so its argument and result types are
    /// those of that method's signature.
    /// </summary>
    private static readonly MethodInfo ceilMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Ceil), BindingFlags.Public | BindingFlags.Static),
            nameof(ceilMethodInfo));

    /// <summary>
    /// Same lookup rules: public, static and one overload by name.
    /// </summary>
    private static readonly MethodInfo charindexMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(CharIndex), BindingFlags.Public | BindingFlags.Static),
            nameof(charindexMethodInfo));

    /// <summary>
    /// Non-generic IComparable.CompareTo(object). In Expression.Call the instance must be an
    /// expression of type IComparable, so a value type has to be converted first, which boxes it.
    /// The argument is an object, and the result is any negative number, zero or any positive
    /// number, not just -1, 0 or 1.
    /// </summary>
    private static readonly MethodInfo compareToMethodInfo =
        RequireMember<MethodInfo>(
            typeof(System.IComparable).GetMethod("CompareTo"),
            nameof(compareToMethodInfo));

    /// <summary>
    /// A DataUtility member; the flags apply to DataUtility, so ConvertToUnixEpoch must be public
    /// and static there.
    /// </summary>
    private static readonly MethodInfo convertToUnixEpochMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.ConvertToUnixEpoch), BindingFlags.Public | BindingFlags.Static),
            nameof(convertToUnixEpochMethodInfo));

    /// <summary>
    /// The reverse conversion, also on DataUtility, with the same public-static requirement.
    /// </summary>
    private static readonly MethodInfo convertUnixEpochToDateTimeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.ConvertUnixEpochToDateTime), BindingFlags.Public | BindingFlags.Static),
            nameof(convertUnixEpochToDateTimeMethodInfo));

    /// <summary>
    /// Resolved on this class, unlike the two epoch conversions above that come from DataUtility.
    /// </summary>
    private static readonly MethodInfo convertNumericToTimeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ConvertNumericToTime), BindingFlags.Public | BindingFlags.Static),
            nameof(convertNumericToTimeMethodInfo));

    /// <summary>
    /// Found by the literal "SqlDateAdd"; the compiler does not check this name, so a rename
    /// surfaces only when the type initializes.
    /// </summary>
    private static readonly MethodInfo dateAddMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlDateAdd", BindingFlags.Public | BindingFlags.Static),
            nameof(dateAddMethodInfo));

    /// <summary>
    /// nameof keeps the underscore name Date_Ceil in step with its declaration.
    /// </summary>
    private static readonly MethodInfo dateCeilMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Date_Ceil), BindingFlags.Public | BindingFlags.Static),
            nameof(dateCeilMethodInfo));

    /// <summary>
    /// Same pattern as dateCeilMethodInfo.
    /// </summary>
    private static readonly MethodInfo dateFloorMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Date_Floor), BindingFlags.Public | BindingFlags.Static),
            nameof(dateFloorMethodInfo));

    /// <summary>
    /// Same pattern as dateCeilMethodInfo.
    /// </summary>
    private static readonly MethodInfo dateRoundMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Date_Round), BindingFlags.Public | BindingFlags.Static),
            nameof(dateRoundMethodInfo));

    /// <summary>
    /// Resolved on this class; DateTime has no microsecond member to call here directly.
    /// </summary>
    private static readonly MethodInfo dateTimeMicroSecondMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(MicroSecond), BindingFlags.Public | BindingFlags.Static),
            nameof(dateTimeMicroSecondMethodInfo));

    /// <summary>
    /// Same pattern: a public static method on this class, found by name alone.
    /// </summary>
    private static readonly MethodInfo dateTimeQuarterMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Quarter), BindingFlags.Public | BindingFlags.Static),
            nameof(dateTimeQuarterMethodInfo));

    /// <summary>
    /// Same pattern as the other Date_ handles.
    /// </summary>
    private static readonly MethodInfo dateTruncMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Date_Trunc), BindingFlags.Public | BindingFlags.Static),
            nameof(dateTruncMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo datepartMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Datepart), BindingFlags.Public | BindingFlags.Static),
            nameof(datepartMethodInfo));

    /// <summary>
    /// Uses the literal "DenseRank", while rankMethodInfo and rowNumberMethodInfo use nameof. Only
    /// this one is left unchecked by the compiler.
    /// </summary>
    private static readonly MethodInfo denseRankMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("DenseRank", BindingFlags.Public | BindingFlags.Static),
            nameof(denseRankMethodInfo));

    /// <summary>
    /// A nameof lookup; QrCode must stay public, static and without overloads.
    /// </summary>
    private static readonly MethodInfo qrCodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(QrCode), BindingFlags.Public | BindingFlags.Static),
            nameof(qrCodeMethodInfo));

    /// <summary>
    /// Looked up separately from QrCode, so both names must exist on this class.
    /// </summary>
    private static readonly MethodInfo qrCodeEpcMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(QrCodeEpc), BindingFlags.Public | BindingFlags.Static),
            nameof(qrCodeEpcMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo decodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Decode), BindingFlags.Public | BindingFlags.Static),
            nameof(decodeMethodInfo));

    /// <summary>
    /// Resolved by nameof like its neighbours. Its second argument is a method name rather than a
    /// field name.
    /// </summary>
    private static readonly MethodInfo decodeDictionarySeederMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(DecodeDictionarySeeder), BindingFlags.Public | BindingFlags.Static),
            nameof(DecodeDictionarySeeder));

    /// <summary>
    /// Division goes through this class's Divide and not Expression.Divide, so the handling of a
    /// zero divisor and of mixed operand types is whatever that method does, not the CLR
    /// operator's.
    /// </summary>
    private static readonly MethodInfo divideMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Divide), BindingFlags.Public | BindingFlags.Static),
            nameof(divideMethodInfo));

    /// <summary>
    /// The explicit parameter list selects the double overload. Double.IsInfinity is true for both
    /// positive and negative infinity and false for NaN.
    /// </summary>
    private static readonly MethodInfo doubleIsInifityMethodInfo =
        RequireMember<MethodInfo>(
            typeof(double).GetMethod("IsInfinity", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(double) }, null),
            nameof(doubleIsInifityMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo doubleMetaphoneAlternativeTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(DoubleMetaphoneAlternativeText), BindingFlags.Public | BindingFlags.Static),
            nameof(doubleMetaphoneAlternativeTextMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo doubleMetaphoneTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(DoubleMetaphoneText), BindingFlags.Public | BindingFlags.Static),
            nameof(doubleMetaphoneTextMethodInfo));

    /// <summary>
    /// Found by the literal "SqlEquals"; the field name and the method name differ, so searching
    /// for one does not find the other.
    /// </summary>
    private static readonly MethodInfo equalsExtendedMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlEquals", BindingFlags.Public | BindingFlags.Static),
            nameof(equalsExtendedMethodInfo));

    /// <summary>
    /// Found by a string literal, with the same unchecked-rename exposure as
    /// equalsExtendedMethodInfo.
    /// </summary>
    private static readonly MethodInfo equalsWithInExtendedMethod =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlEqualsWithInExtended", BindingFlags.Public | BindingFlags.Static),
            nameof(equalsWithInExtendedMethod));

    /// <summary>
    /// Found by a string literal; like the two handles above, it has to match a public static
    /// method name exactly, since GetMethod is case-sensitive unless IgnoreCase is passed.
    /// </summary>
    private static readonly MethodInfo equalsWithInOneMemberMethod =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlEqualsWithInOneMember", BindingFlags.Public | BindingFlags.Static),
            nameof(equalsWithInOneMemberMethod));

    /// <summary>
    /// nameof-based; the method must stay public and static.
    /// </summary>
    private static readonly MethodInfo evaluateInnerSelectStatementScalarMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(EvaluateInnerSelectStatementScalar), BindingFlags.Public | BindingFlags.Static),
            nameof(evaluateInnerSelectStatementScalarMethodInfo));

    /// <summary>
    /// Found by the literal "EvaluateSelectStatementResultSet", unlike the nameof lookup for
    /// EvaluateSelectStatementYieldingRows that follows.
    /// </summary>
    private static readonly MethodInfo evaluateSelectStatementResultSetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("EvaluateSelectStatementResultSet", BindingFlags.Public | BindingFlags.Static),
            nameof(evaluateSelectStatementYieldingRowsMethodInfo));

    /// <summary>
    /// nameof-based; declared after the field whose RequireMember call names it, which nameof
    /// allows because it needs only the declaration, not the value.
    /// </summary>
    private static readonly MethodInfo evaluateSelectStatementYieldingRowsMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(EvaluateSelectStatementYieldingRows), BindingFlags.Public | BindingFlags.Static),
            nameof(evaluateSelectStatementYieldingRowsMethodInfo));

    /// <summary>
    /// A DataUtility member; the flags apply to DataUtility.
    /// </summary>
    private static readonly MethodInfo excelDayGetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.GetExcelDay), BindingFlags.Public | BindingFlags.Static),
            nameof(excelDayGetMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo existsMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Exists), BindingFlags.Public | BindingFlags.Static),
            nameof(existsMethodInfo));

    /// <summary>
    /// Resolved as SqlFloor on this class rather than Math.Floor, so generated calls take that
    /// method's argument types.
    /// </summary>
    private static readonly MethodInfo floorMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(SqlFloor), BindingFlags.Public | BindingFlags.Static),
            nameof(floorMethodInfo));

    /// <summary>
    /// Public static method taking the place of direct indexer access through
    /// sparseArrayIndexPropertyInfo; both handles are available to generated code.
    /// </summary>
    private static readonly MethodInfo getFieldValueInSparseArrayFromIndexMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetFieldValueInSparseArrayFromIndex), BindingFlags.Public | BindingFlags.Static),
            nameof(getFieldValueInSparseArrayFromIndexMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getFieldValueInEnclosingRowMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetFieldValueInEnclosingRow), BindingFlags.Public | BindingFlags.Static),
            nameof(getFieldValueInEnclosingRowMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getLastErrorCodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetLastErrorCode), BindingFlags.Public | BindingFlags.Static),
            nameof(getLastErrorCodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo clockOffsetLastMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetClockOffsetLast), BindingFlags.Public | BindingFlags.Static),
            nameof(clockOffsetLastMethodInfo));

    /// <summary>
    /// Looked up separately from GetClockOffsetLast; both must exist as public static methods.
    /// </summary>
    private static readonly MethodInfo clockOffsetAvgMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetClockOffsetAvg), BindingFlags.Public | BindingFlags.Static),
            nameof(clockOffsetAvgMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getLastErrorMessageMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetLastErrorMessage), BindingFlags.Public | BindingFlags.Static),
            nameof(getLastErrorMessageMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getLastRowCountMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetLastRowCount), BindingFlags.Public | BindingFlags.Static),
            nameof(getLastRowCountMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getOrAddNonCorrelatedSubqueryMemoMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetOrAddNonCorrelatedSubqueryMemo), BindingFlags.Public | BindingFlags.Static),
            nameof(getOrAddNonCorrelatedSubqueryMemoMethodInfo));

    /// <summary>
    /// Internal, so code outside this class can emit calls to InvalidateNonCorrelatedSubqueryMemo;
    /// its partner getOrAddNonCorrelatedSubqueryMemoMethodInfo is private.
    /// </summary>
    internal static readonly MethodInfo invalidateNonCorrelatedSubqueryMemoMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(InvalidateNonCorrelatedSubqueryMemo), BindingFlags.Public | BindingFlags.Static),
            nameof(invalidateNonCorrelatedSubqueryMemoMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo gzipMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Gzip), BindingFlags.Public | BindingFlags.Static),
            nameof(gzipMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo zlibDecompressMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ZlibDecompress), BindingFlags.Public | BindingFlags.Static),
            nameof(zlibDecompressMethodInfo));

    /// <summary>
    /// Looked up independently of ZlibDecompress; both names must be present.
    /// </summary>
    private static readonly MethodInfo zlibCompressMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ZlibCompress), BindingFlags.Public | BindingFlags.Static),
            nameof(zlibCompressMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo zstdDecompressMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ZstdDecompress), BindingFlags.Public | BindingFlags.Static),
            nameof(zstdDecompressMethodInfo));

    /// <summary>
    /// Looked up independently of ZstdDecompress; both names must be present.
    /// </summary>
    private static readonly MethodInfo zstdCompressMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ZstdCompress), BindingFlags.Public | BindingFlags.Static),
            nameof(zstdCompressMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo httpGetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(HttpGet), BindingFlags.Public | BindingFlags.Static),
            nameof(httpGetMethodInfo));

    /// <summary>
    /// Field name uses an underscore, the method name does not; nameof refers to the method.
    /// </summary>
    private static readonly MethodInfo httpGet_TextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(HttpGetText), BindingFlags.Public | BindingFlags.Static),
            nameof(httpGet_TextMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo httpPostMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(HttpPost), BindingFlags.Public | BindingFlags.Static),
            nameof(httpPostMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isViesEuVatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsViesEuVat), BindingFlags.Public | BindingFlags.Static),
            nameof(isViesEuVatMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo viesEuVatAddressMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ViesEuVatAddress), BindingFlags.Public | BindingFlags.Static),
            nameof(viesEuVatAddressMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo viesEuVatCountryMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ViesEuVatCountry), BindingFlags.Public | BindingFlags.Static),
            nameof(viesEuVatCountryMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo viesEuVatNameMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ViesEuVatName), BindingFlags.Public | BindingFlags.Static),
            nameof(viesEuVatNameMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isBooleanMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsBoolean), BindingFlags.Public | BindingFlags.Static),
            nameof(isBooleanMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isDateMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsDate), BindingFlags.Public | BindingFlags.Static),
            nameof(isDateMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isEmailMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsEmail), BindingFlags.Public | BindingFlags.Static),
            nameof(isEmailMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isEuVatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsEuVat), BindingFlags.Public | BindingFlags.Static),
            nameof(isEuVatMethodInfo));

    /// <summary>
    /// Looked up separately from IsEuVat; both must be public static methods on this class.
    /// </summary>
    private static readonly MethodInfo isEuVatReasonMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsEuVatReason), BindingFlags.Public | BindingFlags.Static),
            nameof(isEuVatReasonMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isGuidMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsGuid), BindingFlags.Public | BindingFlags.Static),
            nameof(isGuidMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isIbanMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsIban), BindingFlags.Public | BindingFlags.Static),
            nameof(isIbanMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isPhoneNumberMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsPhoneNumber), BindingFlags.Public | BindingFlags.Static),
            nameof(isPhoneNumberMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo phoneNumberToE164MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(PhoneNumberToE164), BindingFlags.Public | BindingFlags.Static),
            nameof(phoneNumberToE164MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo phoneNumberToNationalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(PhoneNumberToNational), BindingFlags.Public | BindingFlags.Static),
            nameof(phoneNumberToNationalMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo phoneNumberToInternationalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(PhoneNumberToInternational), BindingFlags.Public | BindingFlags.Static),
            nameof(phoneNumberToInternationalMethodInfo));

    /// <summary>
    /// nameof(PhoneNumberType) resolves against this class's member; the library enum is referred
    /// to elsewhere in the file with the full name PhoneNumbers.PhoneNumberType.
    /// </summary>
    private static readonly MethodInfo phoneNumberTypeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(PhoneNumberType), BindingFlags.Public | BindingFlags.Static),
            nameof(phoneNumberTypeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isNumberMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsNumber), BindingFlags.Public | BindingFlags.Static),
            nameof(isNumberMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isUriMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsUri), BindingFlags.Public | BindingFlags.Static),
            nameof(isUriMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo LTrimTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(LTrimText), BindingFlags.Public | BindingFlags.Static),
            nameof(LTrimTextMethodInfo));

    /// <summary>
    /// Found by the literal "LTrimTextSeedHashset", so a rename is not caught at compile time,
    /// unlike LTrimTextMethodInfo above.
    /// </summary>
    private static readonly MethodInfo LTrimTextHashsetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("LTrimTextSeedHashset", BindingFlags.Public | BindingFlags.Static),
            nameof(LTrimTextHashsetMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo RTrimTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RTrimText), BindingFlags.Public | BindingFlags.Static),
            nameof(RTrimTextMethodInfo));

    /// <summary>
    /// Found by a string literal, like its left-trim counterpart.
    /// </summary>
    private static readonly MethodInfo RTrimTextHashsetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("RTrimTextSeedHashset", BindingFlags.Public | BindingFlags.Static),
            nameof(RTrimTextHashsetMethodInfo));

    /// <summary>
    /// The field name leaves out the "OrUnknown" part of the method name; nameof ensures that the
    /// longer name is the one searched for.
    /// </summary>
    private static readonly MethodInfo matchesValueLikeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(MatchesValueLikeOrUnknown), BindingFlags.Public | BindingFlags.Static),
            nameof(matchesValueLikeMethodInfo));

    /// <summary>
    /// The parameter list picks the decimal overload out of Math.Abs's many. Because decimal's
    /// range is symmetric, Math.Abs(decimal) cannot overflow, unlike Math.Abs(int.MinValue).
    /// </summary>
    private static readonly MethodInfo mathAbsDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(Math).GetMethod(nameof(Math.Abs), BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(decimal) }, null),
            nameof(mathAbsDecimalMethodInfo));

    /// <summary>
    /// Resolved as ArcCosine on this class, while atan, atan2, cos, sin and tan come straight from
    /// DecimalEx.
    /// </summary>
    private static readonly MethodInfo mathAcosDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ArcCosine), BindingFlags.Public | BindingFlags.Static),
            nameof(mathAcosDecimalMethodInfo));

    /// <summary>
    /// Resolved on this class like ArcCosine.
    /// </summary>
    private static readonly MethodInfo mathAsinDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ArcSine), BindingFlags.Public | BindingFlags.Static),
            nameof(mathAsinDecimalMethodInfo));

    /// <summary>
    /// Taken directly from the DecimalEx type of the DecimalMath library. Its operands are
    /// decimals, so other numeric expressions need an Expression.Convert before the call.
    /// </summary>
    private static readonly MethodInfo mathAtan2DecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DecimalEx).GetMethod(nameof(DecimalEx.ATan2), BindingFlags.Public | BindingFlags.Static),
            nameof(mathAtan2DecimalMethodInfo));

    /// <summary>
    /// From DecimalEx with explicit Public | Static flags, which excludes any instance member of
    /// the same name.
    /// </summary>
    private static readonly MethodInfo mathAtanDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DecimalEx).GetMethod(nameof(DecimalEx.ATan), BindingFlags.Public | BindingFlags.Static),
            nameof(mathAtanDecimalMethodInfo));

    /// <summary>
    /// No binding flags. GetMethod(string) then searches public static and instance members, which
    /// finds DecimalEx.Cos while only one public method has that name.
    /// </summary>
    private static readonly MethodInfo mathCosDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DecimalEx).GetMethod(nameof(DecimalEx.Cos)),
            nameof(mathCosDecimalMethodInfo));

    /// <summary>
    /// Resolved as Exponent on this class rather than from DecimalEx.
    /// </summary>
    private static readonly MethodInfo mathExpDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Exponent), BindingFlags.Public | BindingFlags.Static),
            nameof(mathExpDecimalMethodInfo));

    /// <summary>
    /// The five parameter types select one Log signature: three objects of the same types as the
    /// shared Owner, ExecutionOptions and SqlExecutionStep parameter expressions below, then two
    /// decimals. Another overload named Log therefore cannot make this lookup ambiguous.
    /// </summary>
    private static readonly MethodInfo mathLogDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(
                        nameof(Log),
                        BindingFlags.Public | BindingFlags.Static,
                        null,
                        [
                            typeof(GlobalState),
                            typeof(ExecutionOptions),
                            typeof(SqlExecutionStep),
                            typeof(Decimal),
                            typeof(Decimal)
                        ],
                        null),
            nameof(mathLogDecimalMethodInfo));

    /// <summary>
    /// DecimalEx.Pow found without flags or parameter types, so it relies on the library having
    /// exactly one public Pow.
    /// </summary>
    private static readonly MethodInfo mathPowDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DecimalEx).GetMethod(nameof(DecimalEx.Pow)),
            nameof(mathPowDecimalMethodInfo));

    /// <summary>
    /// Only non-public static members are searched, so making Power public would stop this lookup
    /// from finding it. It is a separate handle from the library Pow above.
    /// </summary>
    private static readonly MethodInfo mathPowerDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(
                nameof(Power),
                BindingFlags.Static | BindingFlags.NonPublic),
            nameof(mathPowerDecimalMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo mathRemainderMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Remainder), BindingFlags.Public | BindingFlags.Static),
            nameof(mathRemainderMethodInfo));

    /// <summary>
    /// The decimal overload of Math.Sign returns int (-1, 0 or 1), so the call node has type int
    /// and not decimal; combining it with a decimal needs a conversion.
    /// </summary>
    private static readonly MethodInfo mathSignDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(Math).GetMethod(
                nameof(Math.Sign),
                BindingFlags.Public | BindingFlags.Static,
                null,
                [typeof(decimal)],
                null),
            nameof(mathSignDecimalMethodInfo));

    /// <summary>
    /// From DecimalEx with Public | Static flags.
    /// </summary>
    private static readonly MethodInfo mathSinDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DecimalEx).GetMethod(nameof(DecimalEx.Sin), BindingFlags.Public | BindingFlags.Static),
            nameof(mathSinDecimalMethodInfo));

    /// <summary>
    /// Square root goes through GetDecimalSqrt on this class rather than a DecimalEx member.
    /// </summary>
    private static readonly MethodInfo mathSqrtDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(
            nameof(GetDecimalSqrt), BindingFlags.Static | BindingFlags.Public),
            nameof(mathSqrtDecimalMethodInfo));

    /// <summary>
    /// From DecimalEx with Public | Static flags.
    /// </summary>
    private static readonly MethodInfo mathTanDecimalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DecimalEx).GetMethod(nameof(DecimalEx.Tan), BindingFlags.Public | BindingFlags.Static),
            nameof(mathTanDecimalMethodInfo));

    /// <summary>
    /// Resolves the same method as doubleMetaphoneAlternativeTextMethodInfo, so calls built from
    /// either handle run identical code.
    /// </summary>
    private static readonly MethodInfo metaphone3AltTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(DoubleMetaphoneAlternativeText), BindingFlags.Public | BindingFlags.Static),
            nameof(metaphone3AltTextMethodInfo));

    /// <summary>
    /// Resolves the same method as doubleMetaphoneTextMethodInfo.
    /// </summary>
    private static readonly MethodInfo metaphone3TextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(DoubleMetaphoneText), BindingFlags.Public | BindingFlags.Static),
            nameof(metaphone3TextMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo metaphoneTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(MetaphoneText), BindingFlags.Public | BindingFlags.Static),
            nameof(metaphoneTextMethodInfo));

    /// <summary>
    /// Minus is searched among public members, while Plus below is searched among non-public ones;
    /// each flag set must match the method's actual visibility.
    /// </summary>
    private static readonly MethodInfo minusMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Minus), BindingFlags.Public | BindingFlags.Static),
            nameof(minusMethodInfo));

    /// <summary>
    /// Field name says mod, method name Modulus; nameof refers to the method.
    /// </summary>
    private static readonly MethodInfo modMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Modulus), BindingFlags.Public | BindingFlags.Static),
            nameof(modMethodInfo));

    /// <summary>
    /// A DataUtility member, with the flags applied to DataUtility.
    /// </summary>
    private static readonly MethodInfo monthsBetweenGetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.MonthsBetween), BindingFlags.Public | BindingFlags.Static),
            nameof(monthsBetweenGetMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo multiplyMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Multiply), BindingFlags.Public | BindingFlags.Static),
            nameof(multiplyMethodInfo));

    /// <summary>
    /// The default binder and an empty type list pin the parameterless static Guid.NewGuid. Each
    /// call yields a new random GUID, so a call built from this handle must not be replaced by a
    /// constant.
    /// </summary>
    private static readonly MethodInfo newGuidMethodInfo =
        RequireMember<MethodInfo>(
            typeof(Guid).GetMethod(nameof(Guid.NewGuid), BindingFlags.Public | BindingFlags.Static, Type.DefaultBinder, Type.EmptyTypes, null),
            nameof(newGuidMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo newTimeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(NewTime), BindingFlags.Public | BindingFlags.Static),
            nameof(newTimeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo normalizeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Normalize), BindingFlags.Public | BindingFlags.Static),
            nameof(normalizeMethodInfo));

    /// <summary>
    /// Both a string literal and non-public flags: the method must stay non-public and keep exactly
    /// this name, whereas betweenMethodInfo looks for a public method.
    /// </summary>
    private static readonly MethodInfo notBetweenMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("NotBetweenExtended", BindingFlags.Static | BindingFlags.NonPublic),
            nameof(notBetweenMethodInfo));

    /// <summary>
    /// Nullable&lt;T&gt; has both GetValueOrDefault() and GetValueOrDefault(T), so a name-only
    /// lookup would throw AmbiguousMatchException. The parameterless form returns false for a null
    /// bool?.
    /// </summary>
    private static readonly MethodInfo nullableBooleanGetValueOrDefaultMethodInfo =
        // GetValueOrDefault() method has no arguments, but we need to specify an empty argument array
        RequireMember<MethodInfo>(
            typeof(bool?).GetMethod(nameof(Nullable<bool>.GetValueOrDefault), Type.EmptyTypes),
            nameof(nullableBooleanGetValueOrDefaultMethodInfo));

    /// <summary>
    /// The parameterless form returns default(DateTime), that is DateTime.MinValue, for a null
    /// value.
    /// </summary>
    private static readonly MethodInfo nullableDateTimeGetValueOrDefaultMethodInfo =
        // GetValueOrDefault() method has no arguments, but we need to specify an empty argument array
        RequireMember<MethodInfo>(
            typeof(DateTime?).GetMethod(nameof(Nullable<DateTime>.GetValueOrDefault), Type.EmptyTypes),
            nameof(nullableDateTimeGetValueOrDefaultMethodInfo));

    /// <summary>
    /// The parameterless form returns 0m for a null decimal?.
    /// </summary>
    private static readonly MethodInfo nullableDecimalGetValueOrDefaultMethodInfo =
        // GetValueOrDefault() method has no arguments, but we need to specify an empty argument array
        RequireMember<MethodInfo>(
            typeof(decimal?).GetMethod(nameof(Nullable<decimal>.GetValueOrDefault), Type.EmptyTypes),
            nameof(nullableDecimalGetValueOrDefaultMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo numberToSpeechMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(NumberToSpeech), BindingFlags.Public | BindingFlags.Static),
            nameof(numberToSpeechMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo octetLengthMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(OctetLength), BindingFlags.Public | BindingFlags.Static),
            nameof(octetLengthMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo objectExistsMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ObjectExists), BindingFlags.Public | BindingFlags.Static),
            nameof(objectExistsMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo padRightMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(PadRight), BindingFlags.Public | BindingFlags.Static),
            nameof(padRightMethodInfo));

    /// <summary>
    /// Non-public flags: Plus must not be made public without changing this lookup too.
    /// </summary>
    private static readonly MethodInfo plusMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(
                nameof(Plus),
                BindingFlags.Static | BindingFlags.NonPublic),
            nameof(plusMethodInfo));

    /// <summary>
    /// Non-public flags, like plusMethodInfo.
    /// </summary>
    private static readonly MethodInfo convertToDateTimeKeepingLocalMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(
                nameof(ConvertToDateTimeKeepingLocal),
                BindingFlags.Static | BindingFlags.NonPublic),
            nameof(convertToDateTimeKeepingLocalMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo quoteIdentMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(QuoteIdent), BindingFlags.Public | BindingFlags.Static),
            nameof(quoteIdentMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo quoteLiteralMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(QuoteLiteral), BindingFlags.Public | BindingFlags.Static),
            nameof(quoteLiteralMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo quoteNullableMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(QuoteNullable), BindingFlags.Public | BindingFlags.Static),
            nameof(quoteNullableMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo raiseErrorMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RaiseError), BindingFlags.Public | BindingFlags.Static),
            nameof(raiseErrorMethodInfo));

    /// <summary>
    /// Comes from DataUtility, unlike randomMethodInfo, which is on this class.
    /// </summary>
    private static readonly MethodInfo randomBlobMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.RandomBlob), BindingFlags.Public | BindingFlags.Static),
            nameof(randomBlobMethodInfo));

    /// <summary>
    /// Also from DataUtility.
    /// </summary>
    private static readonly MethodInfo randomTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.RandomText), BindingFlags.Public | BindingFlags.Static),
            nameof(randomTextMethodInfo));

    /// <summary>
    /// nameof(Random) refers to this class's member, not to the System.Random type, because the
    /// class member is found first in the lookup.
    /// </summary>
    private static readonly MethodInfo randomMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Random), BindingFlags.Public | BindingFlags.Static),
            nameof(randomMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo rankMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Rank), BindingFlags.Public | BindingFlags.Static),
            nameof(rankMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo readFileAsBinaryMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ReadFileAsBinary), BindingFlags.Public | BindingFlags.Static),
            nameof(readFileAsBinaryMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo readFileAsTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ReadFileAsText), BindingFlags.Public | BindingFlags.Static),
            nameof(readFileAsTextMethodInfo));

    /// <summary>
    /// Resolved by nameof of ReturnPathAsFileReference; its RequireMember name argument is another
    /// field's name.
    /// </summary>
    private static readonly MethodInfo returnPathAsFileReferenceMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ReturnPathAsFileReference), BindingFlags.Public | BindingFlags.Static),
            nameof(readFileAsBinaryMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo regexpCountMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RegexpCount), BindingFlags.Public | BindingFlags.Static),
            nameof(regexpCountMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo regexpInstrMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RegexpInstr), BindingFlags.Public | BindingFlags.Static),
            nameof(regexpInstrMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo regexpLikeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RegexpLike), BindingFlags.Public | BindingFlags.Static),
            nameof(regexpLikeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo regexpReplaceMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RegexpReplace), BindingFlags.Public | BindingFlags.Static),
            nameof(regexpReplaceMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo regexpSubstrMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RegexpSubstr), BindingFlags.Public | BindingFlags.Static),
            nameof(regexpSubstrMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo repeatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Repeat), BindingFlags.Public | BindingFlags.Static),
            nameof(repeatMethodInfo));

    /// <summary>
    /// Looked up separately from ReplaceStringSingle; both must exist.
    /// </summary>
    private static readonly MethodInfo replaceStringMultiMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ReplaceStringMulti), BindingFlags.Public | BindingFlags.Static),
            nameof(replaceStringMultiMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo replaceStringSingleMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ReplaceStringSingle), BindingFlags.Public | BindingFlags.Static),
            nameof(replaceStringSingleMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo rowNumberMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(RowNumber), BindingFlags.Public | BindingFlags.Static),
            nameof(rowNumberMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo soundexMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Soundex), BindingFlags.Public | BindingFlags.Static),
            nameof(soundexMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo splitPartMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(SplitPart), BindingFlags.Public | BindingFlags.Static),
            nameof(splitPartMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo sqlVariantMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(SqlVariant), BindingFlags.Public | BindingFlags.Static),
            nameof(sqlVariantMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringAsciiMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Ascii), BindingFlags.Public | BindingFlags.Static),
            nameof(stringAsciiMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringChrMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Chr), BindingFlags.Public | BindingFlags.Static),
            nameof(stringChrMethodInfo));

    /// <summary>
    /// String.CompareTo(string) compares using the current culture, not ordinally, and any string
    /// compares greater than a null argument. A null instance throws NullReferenceException when
    /// the generated call runs.
    /// </summary>
    private static readonly MethodInfo stringCompareToMethodInfo =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod("CompareTo", [typeof(string)]),
            nameof(stringCompareToMethodInfo));

    /// <summary>
    /// String.Concat(object[]) treats null elements as empty strings, so the result is never null,
    /// but a null array argument throws ArgumentNullException.
    /// </summary>
    private static readonly MethodInfo stringConcatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod(nameof(string.Concat), [typeof(object[])]),
            nameof(stringConcatMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringCovfefifyMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Covfefify), BindingFlags.Public | BindingFlags.Static),
            nameof(stringCovfefifyMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringCsvDecodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(CsvDecode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringCsvDecodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringCsvEncodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(CsvEncode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringCsvEncodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringHtmlDecodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(HtmlDecode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringHtmlDecodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringHtmlEncodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(HtmlEncode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringHtmlEncodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringInitcapMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Initcap), BindingFlags.Public | BindingFlags.Static),
            nameof(stringInitcapMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringInstrMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Instr), BindingFlags.Public | BindingFlags.Static),
            nameof(stringInstrMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringJsonDecodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(JsonDecode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringJsonDecodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringJsonElementMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(JsonElement), BindingFlags.Public | BindingFlags.Static),
            nameof(stringJsonElementMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringJsonEncodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(JsonEncode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringJsonEncodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringJsonFormatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(JsonFormat), BindingFlags.Public | BindingFlags.Static),
            nameof(stringJsonFormatMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringLeftMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Left), BindingFlags.Public | BindingFlags.Static),
            nameof(stringLeftMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringLevenshteinMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Levenshtein), BindingFlags.Public | BindingFlags.Static),
            nameof(stringLevenshteinMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringLevenshteinRatioMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(LevenshteinRatio), BindingFlags.Public | BindingFlags.Static),
            nameof(stringLevenshteinRatioMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringTrigramDiceMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(TrigramDice), BindingFlags.Public | BindingFlags.Static),
            nameof(stringTrigramDiceMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringNgramDiceMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(NgramDice), BindingFlags.Public | BindingFlags.Static),
            nameof(stringNgramDiceMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringMd5MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Md5), BindingFlags.Public | BindingFlags.Static),
            nameof(stringMd5MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringSha1MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Sha1), BindingFlags.Public | BindingFlags.Static),
            nameof(stringSha1MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringSha256MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Sha256), BindingFlags.Public | BindingFlags.Static),
            nameof(stringSha256MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringSha384MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Sha384), BindingFlags.Public | BindingFlags.Static),
            nameof(stringSha384MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringSha512MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Sha512), BindingFlags.Public | BindingFlags.Static),
            nameof(stringSha512MethodInfo));

    /// <summary>
    /// Field carries a string prefix that padRightMethodInfo lacks; both resolve methods on this
    /// class.
    /// </summary>
    private static readonly MethodInfo stringPadLeftMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(PadLeft), BindingFlags.Public | BindingFlags.Static),
            nameof(stringPadLeftMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringReverseMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Reverse), BindingFlags.Public | BindingFlags.Static),
            nameof(stringReverseMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringRightMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Right), BindingFlags.Public | BindingFlags.Static),
            nameof(stringRightMethodInfo));

    /// <summary>
    /// GetCamelCaseName is resolved with its full parameter list: the string, the two state objects
    /// and a char array. As an extension method it is a static method, so Expression.Call must pass
    /// the string as the first argument rather than as an instance.
    /// </summary>
    private static readonly MethodInfo stringToCamelMethodInfo =
        RequireMember<MethodInfo>(
            typeof(Draritix.Basics.ExtensionMethods).GetMethod(
                nameof(Draritix.Basics.ExtensionMethods.GetCamelCaseName),
                BindingFlags.Public | BindingFlags.Static,
                null,
                [
                    typeof(string),
                    typeof(GlobalState),
                    typeof(ExecutionOptions),
                    typeof(char[])
                ],
                null),
            nameof(stringToCamelMethodInfo));

    /// <summary>
    /// Parameterless ToCharArray, an instance method: the call needs a string instance expression,
    /// returns a new array each time, and throws NullReferenceException on a null string.
    /// </summary>
    private static readonly MethodInfo stringToCharArray =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod(
                nameof(string.ToCharArray),
                BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, Type.EmptyTypes, null),
            nameof(stringToCharArray));

    /// <summary>
    /// Parameterless ToLower uses the current culture's casing rules, not the invariant culture
    /// held in culture, so results can vary by host settings.
    /// </summary>
    private static readonly MethodInfo stringToLowerMethodInfo =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod(
                nameof(string.ToLower),
                BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, Type.EmptyTypes, null),
            nameof(stringToLowerMethodInfo));

    private static readonly MethodInfo stringToUpperMethodInfo =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod(
                nameof(string.ToUpper),
                BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, Type.EmptyTypes, null),
            nameof(stringToUpperMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringTranslateMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Translate), BindingFlags.Public | BindingFlags.Static),
            nameof(stringTranslateMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringTranslateResourcesMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(TranslateResources), BindingFlags.Public | BindingFlags.Static),
            nameof(stringTranslateResourcesMethodInfo));

    /// <summary>
    /// The char[] overload of TrimEnd; passing null or an empty array trims white space instead of
    /// specific characters.
    /// </summary>
    private static readonly MethodInfo stringTrimEndMethodInfo =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod(
                nameof(string.TrimEnd),
                BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, [typeof(char[])], null),
            nameof(stringTrimEndMethodInfo));

    /// <summary>
    /// The char[] overload of TrimStart, with the same null-or-empty rule as TrimEnd.
    /// </summary>
    private static readonly MethodInfo stringTrimStartMethodInfo =
        RequireMember<MethodInfo>(
            typeof(string).GetMethod(
                nameof(string.TrimStart),
                BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, [typeof(char[])], null),
            nameof(stringTrimStartMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringUrlDecodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UrlDecode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringUrlDecodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringUrlEncodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UrlEncode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringUrlEncodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringXmlCommentMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(XmlComment), BindingFlags.Public | BindingFlags.Static),
            nameof(stringXmlCommentMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringXmlDecodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(XmlDecode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringXmlDecodeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringXmlElementMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(XmlElement), BindingFlags.Public | BindingFlags.Static),
            nameof(stringXmlElementMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo stringXmlEncodeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(XmlEncode), BindingFlags.Public | BindingFlags.Static),
            nameof(stringXmlEncodeMethodInfo));

    /// <summary>
    /// nameof(Substring) binds to this class's static method, not to String.Substring.
    /// </summary>
    private static readonly MethodInfo substringMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Substring), BindingFlags.Public | BindingFlags.Static),
            nameof(substringMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo cutOutMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(CutOut), BindingFlags.Public | BindingFlags.Static),
            nameof(cutOutMethodInfo));

    /// <summary>
    /// Searched among non-public static members only.
    /// </summary>
    private static readonly MethodInfo sysContextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(
                nameof(SysContext),
                BindingFlags.Static | BindingFlags.NonPublic),
            nameof(sysContextMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo toArrayMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ToArray), BindingFlags.Public | BindingFlags.Static),
            nameof(toArrayMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo toBinaryMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ToBinary), BindingFlags.Public | BindingFlags.Static),
            nameof(toBinaryMethodInfo));

    /// <summary>
    /// Found by the literal "SqlToBoolean"; this and the conversion handles after it are not
    /// checked by the compiler against the method names.
    /// </summary>
    private static readonly MethodInfo toBooleanMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlToBoolean", BindingFlags.Public | BindingFlags.Static),
            nameof(toBooleanMethodInfo));

    /// <summary>
    /// Unlike the neighbouring conversion handles, ToChar is found by nameof.
    /// </summary>
    private static readonly MethodInfo toCharMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(ToChar), BindingFlags.Public | BindingFlags.Static),
            nameof(toCharMethodInfo));

    /// <summary>
    /// Found by a string literal, like toBooleanMethodInfo.
    /// </summary>
    private static readonly MethodInfo toDateDefaultFormatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlToDateDefaultFormat", BindingFlags.Public | BindingFlags.Static),
            nameof(toDateDefaultFormatMethodInfo));

    /// <summary>
    /// Found by a string literal; it must not be confused with the default-format variant above,
    /// whose name only starts the same way, because GetMethod matches whole names.
    /// </summary>
    private static readonly MethodInfo toDateMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlToDate", BindingFlags.Public | BindingFlags.Static),
            nameof(toDateMethodInfo));

    /// <summary>
    /// Found by a string literal.
    /// </summary>
    private static readonly MethodInfo toGuidMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlToGuid", BindingFlags.Public | BindingFlags.Static),
            nameof(toGuidMethodInfo));

    /// <summary>
    /// Found by a string literal.
    /// </summary>
    private static readonly MethodInfo toHexMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlToHex", BindingFlags.Public | BindingFlags.Static),
            nameof(toHexMethodInfo));

    /// <summary>
    /// Found by a string literal.
    /// </summary>
    private static readonly MethodInfo toNumberMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod("SqlToNumber", BindingFlags.Public | BindingFlags.Static),
            nameof(toNumberMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo trimMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Trim), BindingFlags.Public | BindingFlags.Static),
            nameof(trimMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo trimWithCharactersMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(TrimWithCharacters), BindingFlags.Public | BindingFlags.Static),
            nameof(trimWithCharactersMethodInfo));

    /// <summary>
    /// Resolved as SqlTrunc on this class, matching the naming of floorMethodInfo's SqlFloor.
    /// </summary>
    private static readonly MethodInfo truncMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(SqlTrunc), BindingFlags.Public | BindingFlags.Static),
            nameof(truncMethodInfo));

    /// <summary>
    /// Looked up independently of Gzip; both must exist.
    /// </summary>
    private static readonly MethodInfo ungzipMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(Ungzip), BindingFlags.Public | BindingFlags.Static),
            nameof(ungzipMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo unicodeToBlobMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UnicodeToBlob), BindingFlags.Public | BindingFlags.Static),
            nameof(unicodeToBlobMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo hexToBlobMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(HexToBlob), BindingFlags.Public | BindingFlags.Static),
            nameof(hexToBlobMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo blobToTextMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(BlobToText), BindingFlags.Public | BindingFlags.Static),
            nameof(blobToTextMethodInfo));

    /// <summary>
    /// A DataUtility member, with the flags applied to DataUtility.
    /// </summary>
    private static readonly MethodInfo unistrMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.Unistr), BindingFlags.Public | BindingFlags.Static),
            nameof(unistrMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo utcOffsetMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UtcOffset), BindingFlags.Public | BindingFlags.Static),
            nameof(utcOffsetMethodInfo));

    /// <summary>
    /// Non-generic IComparer.Compare(object, object); the instance expression must be typed
    /// IComparer, and value-type operands must be boxed to object first.
    /// </summary>
    private static readonly MethodInfo valueComparerCompareMethodInfo =
        RequireMember<MethodInfo>(
            typeof(IComparer).GetMethod("Compare", [typeof(object), typeof(object)]),
            nameof(valueComparerCompareMethodInfo));

    /// <summary>
    /// XmlUtility.XmlFormat found without flags, so a single public method of that name, static or
    /// instance, is expected.
    /// </summary>
    private static readonly MethodInfo xmlFormatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(XmlUtility).GetMethod(nameof(XmlUtility.XmlFormat)),
            nameof(xmlFormatMethodInfo));

    /// <summary>
    /// A DataUtility member, with the flags applied to DataUtility.
    /// </summary>
    private static readonly MethodInfo xmlTranformMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.XmlTransform), BindingFlags.Public | BindingFlags.Static),
            nameof(xmlTranformMethodInfo));

    /// <summary>
    /// A DataUtility member, with the flags applied to DataUtility.
    /// </summary>
    private static readonly MethodInfo zeroBlobMethodInfo =
        RequireMember<MethodInfo>(
            typeof(DataUtility).GetMethod(nameof(DataUtility.ZeroBlob), BindingFlags.Public | BindingFlags.Static),
            nameof(zeroBlobMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo castBinaryToStringMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(CastBinaryToString), BindingFlags.Public | BindingFlags.Static),
            nameof(castBinaryToStringMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getUtcDateSinglePerExecutionMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetUtcDateSinglePerExecution), BindingFlags.Public | BindingFlags.Static),
            nameof(getUtcDateSinglePerExecutionMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getLocalDateSinglePerExecutionMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetLocalDateSinglePerExecution), BindingFlags.Public | BindingFlags.Static),
            nameof(getLocalDateSinglePerExecutionMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo getUnixEpochSinglePerExecutionMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GetUnixEpochSinglePerExecution), BindingFlags.Public | BindingFlags.Static),
            nameof(getUnixEpochSinglePerExecutionMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo binaryConcatMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(BinaryConcat), BindingFlags.Public | BindingFlags.Static),
            nameof(binaryConcatMethodInfo));

    /// <summary>
    /// The Length property of byte[]; Expression.Property with a null array throws
    /// NullReferenceException when the code runs, so a null check must come first.
    /// </summary>
    private static readonly PropertyInfo byteArrayLengthPropertyInfo =
        RequireMember<PropertyInfo>(
            typeof(byte[]).GetProperty("Length"),
            nameof(byteArrayLengthPropertyInfo));

    /// <summary>
    /// String.Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
    /// adds 2; a null string throws when read.
    /// </summary>
    private static readonly PropertyInfo stringLengthPropertyInfo =
        RequireMember<PropertyInfo>(
            typeof(string).GetProperty("Length"),
            nameof(stringLengthPropertyInfo));
    #endregion

    #region Parameters

    /// <summary>
    /// A ParameterExpression made with Expression.Variable. Binding goes by object identity, not by
    /// the "$dataRow" name, so a new variable with the same name would not be the same row. The
    /// name appears only in debug views and error messages.
    /// </summary>
    internal static readonly ParameterExpression RowParameterExpression =
        Expression.Variable(typeof(ISparseArray), "$dataRow");

    /// <summary>
    /// Shared owner state parameter, of the same type as the first parameter of the Log overload
    /// resolved above.
    /// </summary>
    internal static readonly ParameterExpression OwnerParameterExpression =
        Expression.Variable(typeof(GlobalState), "$owner");

    /// <summary>
    /// Shared options parameter; every generated lambda that uses it must list this exact instance.
    /// </summary>
    internal static readonly ParameterExpression ExecutionOptionsParameterExpression =
        Expression.Variable(typeof(ExecutionOptions), "$executionOptions");

    /// <summary>
    /// Shared execution step parameter, of the type that the Log signature above also takes.
    /// </summary>
    internal static readonly ParameterExpression SqlExecutionStepParameterExpression =
        Expression.Variable(typeof(SqlExecutionStep), "$sqlExecutionStep");

    /// <summary>
    /// Typed as the interface IQueryStatePerExecution, so generated code can only reach members
    /// declared on that interface without a cast.
    /// </summary>
    internal static readonly ParameterExpression QueryStateParameterExpression =
        Expression.Variable(typeof(IQueryStatePerExecution), "$queryState");

    /// <summary>
    /// Shared pool parameter, declared like the others as a static, single instance.
    /// </summary>
    internal static readonly ParameterExpression SparseArrayPoolParameterExpression =
        Expression.Variable(typeof(SparseArrayPool), "$sparseArrayPool");

    #endregion

    #region Enumerations

    /// <summary>
    /// Private to the class; its three members name the unary negation and the two binary boolean
    /// connectives.
    /// </summary>
    private enum LogicalOperator
    {
        Not,
        And,
        Or
    }

    #endregion

    #region Constants

    /// <summary>
    /// Parsed once during type initialization; a malformed literal would make Guid.Parse throw
    /// FormatException there and stop the type from loading.
    /// </summary>
    private static readonly Guid GUID_LANGUAGE_VENDOR_DRARITIX =
        Guid.Parse("09976D67-D528-4B53-8169-09B03CBF9E97");

    /// <summary>
    /// Parsed once, like the vendor identifier above.
    /// </summary>
    private static readonly Guid GUID_LANGUAGE_CODE_DRARITIX_SQL =
        Guid.Parse("0C6AA46F-60B9-4F8E-890E-09725E3F5F75");

    /// <summary>
    /// Parsed once, like the vendor identifier above.
    /// </summary>
    private static readonly Guid GUID_LANGUAGE_TYPE_DRARITIX_SQL =
        Guid.Parse("F0116984-8E22-452F-BD08-3965B55961F7");

    /// <summary>
    /// Numeric types ordered by width: each signed type before the unsigned one of the same size,
    /// then float, double and decimal last. Only non-nullable types are listed, and char and bool
    /// are absent, so an index lookup for those types returns -1.
    /// </summary>
    private static readonly Type[] numericBranchWideningOrder =
    [
        typeof(sbyte),
        typeof(byte),
        typeof(short),
        typeof(ushort),
        typeof(int),
        typeof(uint),
        typeof(long),
        typeof(ulong),
        typeof(float),
        typeof(double),
        typeof(decimal)
    ];

    /// <summary>
    /// Single-space separator kept as a static array, so split calls need not allocate one each
    /// time; only the space character separates, not tabs.
    /// </summary>
    private static readonly char[] intervalSpaceSeparator = [' '];

    /// <summary>
    /// Maps abbreviations to a full name and a fixed UTC offset, with no daylight-saving rules
    /// attached. Keys are compared ordinally, so "est" does not match "EST". Some keys mean
    /// different zones in the larger table that follows: BST is -11 hours here and +6 there, and
    /// BDT is -10 here and +8 there, so the table consulted first decides the result. Fractional
    /// hours are exact, for example -3.5 gives minus three hours thirty minutes.
    /// </summary>
    private static readonly Dictionary<string, (string, TimeSpan)> oracleSupportedTimeZones =
        new(StringComparer.Ordinal)
        {
            {"AST", ("Atlantic Standard Time", TimeSpan.FromHours(-4))},
            {"ADT", ("Atlantic Daylight Time", TimeSpan.FromHours(-3))},
            {"BST", ("Bering Standard Time", TimeSpan.FromHours(-11))},
            {"BDT", ("Bering Daylight Time", TimeSpan.FromHours(-10))},
            {"CST", ("Central Standard Time", TimeSpan.FromHours(-6))},
            {"CDT", ("Central Daylight Time", TimeSpan.FromHours(-5))},
            {"EST", ("Eastern Standard Time", TimeSpan.FromHours(-5))},
            {"EDT", ("Eastern Daylight Time", TimeSpan.FromHours(-4))},
            {"GMT", ("Greenwich Mean Time", TimeSpan.FromHours(0))},
            {"HST", ("Alaska-Hawaii Standard Time", TimeSpan.FromHours(-10))},
            {"HDT", ("Alaska-Hawaii Daylight Time", TimeSpan.FromHours(-9))},
            {"MST", ("Mountain Standard Time", TimeSpan.FromHours(-7))},
            {"MDT", ("Mountain Daylight Time", TimeSpan.FromHours(-6))},
            {"NST", ("Newfoundland Standard Time", TimeSpan.FromHours(-3.5))},
            {"NDT", ("Newfoundland Daylight Time", TimeSpan.FromHours(-2.5))},
            {"PST", ("Pacific Standard Time", TimeSpan.FromHours(-8))},
            {"PDT", ("Pacific Daylight Time", TimeSpan.FromHours(-7))},
            {"YST", ("Yukon Standard Time", TimeSpan.FromHours(-9))},
            {"YDT", ("Yukon Daylight Time", TimeSpan.FromHours(-8))},
        };

    // https://en.wikipedia.org/wiki/List_of_UTC_offsets
    private static readonly Dictionary<string, (string, TimeSpan)> wikipediaListSupportedTimeZones =
        new(StringComparer.Ordinal)
        {
            {"ACDT", ("Australian Central Daylight Saving Time", TimeSpan.FromHours(10.5))},
            {"ACST", ("Australian Central Standard Time", TimeSpan.FromHours(9.5))},
            {"ACT", ("Acre Time", TimeSpan.FromHours(-5))},
            {"ACWST", ("Australian Central Western Standard Time (unofficial)", TimeSpan.FromHours(8.75))},
            {"ADT", ("Atlantic Daylight Time", TimeSpan.FromHours(-3))},
            {"AEDT", ("Australian Eastern Daylight Saving Time", TimeSpan.FromHours(11))},
            {"AEST", ("Australian Eastern Standard Time", TimeSpan.FromHours(10))},
            {"AFT", ("Afghanistan Time", TimeSpan.FromHours(4.5))},
            {"AKDT", ("Alaska Daylight Time", TimeSpan.FromHours(-8))},
            {"AKST", ("Alaska Standard Time", TimeSpan.FromHours(-9))},
            {"ALMT", ("Alma-Ata Time", TimeSpan.FromHours(6))},
            {"AMST", ("Amazon Summer Time (Brazil)", TimeSpan.FromHours(-3))},
            {"AMT", ("Amazon Time (Brazil)", TimeSpan.FromHours(-4))},
            {"ANAT", ("Anadyr Time", TimeSpan.FromHours(12))},
            {"AQTT", ("Aqtobe Time", TimeSpan.FromHours(5))},
            {"ART", ("Argentina Time", TimeSpan.FromHours(-3))},
            {"AST", ("Atlantic Standard Time", TimeSpan.FromHours(-4))},
            {"AWST", ("Australian Western Standard Time", TimeSpan.FromHours(8))},
            {"AZOST", ("Azores Summer Time", TimeSpan.FromHours(0))},
            {"AZOT", ("Azores Standard Time", TimeSpan.FromHours(-1))},
            {"AZT", ("Azerbaijan Time", TimeSpan.FromHours(4))},
            {"BDT", ("Brunei Time", TimeSpan.FromHours(8))},
            {"BIOT", ("British Indian Ocean Time", TimeSpan.FromHours(6))},
            {"BIT", ("Baker Island Time", TimeSpan.FromHours(-12))},
            {"BOT", ("Bolivia Time", TimeSpan.FromHours(-4))},
            {"BRST", ("Brasília Summer Time", TimeSpan.FromHours(-2))},
            {"BRT", ("Brasília Time", TimeSpan.FromHours(-3))},
            {"BST", ("Bangladesh Standard Time", TimeSpan.FromHours(6))},
            {"BTT", ("Bhutan Time", TimeSpan.FromHours(6))},
            {"CAT", ("Central Africa Time", TimeSpan.FromHours(2))},
            {"CCT", ("Cocos Islands Time", TimeSpan.FromHours(6.5))},
            {"CDT", ("Central Daylight Time (North America)", TimeSpan.FromHours(-5))},
            {"CEST", ("Central European Summer Time (Cf. HAEC)", TimeSpan.FromHours(2))},
            {"CET", ("Central European Time", TimeSpan.FromHours(1))},
            {"CHADT", ("Chatham Daylight Time", TimeSpan.FromHours(13.75))},
            {"CHAST", ("Chatham Standard Time", TimeSpan.FromHours(12.75))},
            {"CHOT", ("Choibalsan Standard Time", TimeSpan.FromHours(8))},
            {"CHOST", ("Choibalsan Summer Time", TimeSpan.FromHours(9))},
            {"CHST", ("Chamorro Standard Time", TimeSpan.FromHours(10))},
            {"CHUT", ("Chuuk Time", TimeSpan.FromHours(10))},
            {"CIST", ("Clipperton Island Standard Time", TimeSpan.FromHours(-8))},
            {"CIT", ("Central Indonesia Time", TimeSpan.FromHours(8))},
            {"CKT", ("Cook Island Time", TimeSpan.FromHours(-10))},
            {"CLST", ("Chile Summer Time", TimeSpan.FromHours(-3))},
            {"CLT", ("Chile Standard Time", TimeSpan.FromHours(-4))},
            {"COST", ("Colombia Summer Time", TimeSpan.FromHours(-4))},
            {"COT", ("Colombia Time", TimeSpan.FromHours(-5))},
            {"CST", ("Central Standard Time (North America)", TimeSpan.FromHours(-6))},
            {"CT", ("China Time", TimeSpan.FromHours(8))},
            {"CVT", ("Cape Verde Time", TimeSpan.FromHours(-1))},
            {"CWST", ("Central Western Standard Time (Australia)" + " unofficial", TimeSpan.FromHours(8.75))},
            {"CXT", ("Christmas Island Time", TimeSpan.FromHours(7))},
            {"DAVT", ("Davis Time", TimeSpan.FromHours(7))},
            {"DDUT", ("Dumont d'Urville Time", TimeSpan.FromHours(10))},
            {"DFT", ("AIX-specific equivalent of Central European Time", TimeSpan.FromHours(1))},
            {"EASST", ("Easter Island Summer Time", TimeSpan.FromHours(-5))},
            {"EAST", ("Easter Island Standard Time", TimeSpan.FromHours(-6))},
            {"EAT", ("East Africa Time", TimeSpan.FromHours(3))},
            {
                "ECT",
                ("Eastern Caribbean Time (does not recognise DST)", TimeSpan.FromHours(-4))
            },
            {"EDT", ("Eastern Daylight Time (North America)", TimeSpan.FromHours(-4))},
            {"EEST", ("Eastern European Summer Time", TimeSpan.FromHours(3))},
            {"EET", ("Eastern European Time", TimeSpan.FromHours(2))},
            {"EGST", ("Eastern Greenland Summer Time", TimeSpan.FromHours(0))},
            {"EGT", ("Eastern Greenland Time", TimeSpan.FromHours(-1))},
            {"EIT", ("Eastern Indonesian Time", TimeSpan.FromHours(9))},
            {"EST", ("Eastern Standard Time (North America)", TimeSpan.FromHours(-5))},
            {"FET", ("Further-eastern European Time", TimeSpan.FromHours(3))},
            {"FJT", ("Fiji Time", TimeSpan.FromHours(12))},
            {"FKST", ("Falkland Islands Summer Time", TimeSpan.FromHours(-3))},
            {"FKT", ("Falkland Islands Time", TimeSpan.FromHours(-4))},
            {"FNT", ("Fernando de Noronha Time", TimeSpan.FromHours(-2))},
            {"GALT", ("Galápagos Time", TimeSpan.FromHours(-6))},
            {"GAMT", ("Gambier Islands Time", TimeSpan.FromHours(-9))},
            {"GET", ("Georgia Standard Time", TimeSpan.FromHours(4))},
            {"GFT", ("French Guiana Time", TimeSpan.FromHours(-3))},
            {"GILT",("Gilbert Island Time", TimeSpan.FromHours(12))},
            {"GIT", ("Gambier Island Time", TimeSpan.FromHours(-9))},
            {"GMT", ("Greenwich Mean Time", TimeSpan.FromHours(0))},
            {
                "GST",
                ("South Georgia and the South Sandwich Islands Time", TimeSpan.FromHours(-2))
            },
            {"GYT", ("Guyana Time", TimeSpan.FromHours(-4))},
            {"HDT", ("Hawaii–Aleutian Daylight Time", TimeSpan.FromHours(-9))},
            {"HAEC", ("Heure Avancée d'Europe Centrale French-language name for CEST", TimeSpan.FromHours(2))},
            {"HST", ("Hawaii–Aleutian Standard Time", TimeSpan.FromHours(-10))},
            {"HKT", ("Hong Kong Time", TimeSpan.FromHours(8))},
            {"HMT", ("Heard and McDonald Islands Time", TimeSpan.FromHours(5))},
            {"HOVST",("Hovd Summer Time (not used from 2017-present)", TimeSpan.FromHours(8))},
            {"HOVT", ("Hovd Time", TimeSpan.FromHours(7))},
            {"ICT", ("Indochina Time", TimeSpan.FromHours(7))},
            {"IDLW", ("International Day Line West time zone", TimeSpan.FromHours(-12))},
            {"IDT", ("Israel Daylight Time", TimeSpan.FromHours(3))},
            {"IOT", ("Indian Ocean Time", TimeSpan.FromHours(3))},
            {"IRDT", ("Iran Daylight Time", TimeSpan.FromHours(4.5))},
            {"IRKT", ("Irkutsk Time", TimeSpan.FromHours(8))},
            {"IRST", ("Iran Standard Time", TimeSpan.FromHours(3.5))},
            {"IST", ("Indian Standard Time", TimeSpan.FromHours(5.5))},
            {"JST", ("Japan Standard Time", TimeSpan.FromHours(9))},
            {"KALT", ("Kaliningrad Time", TimeSpan.FromHours(2))},
            {"KGT", ("Kyrgyzstan Time", TimeSpan.FromHours(6))},
            {"KOST", ("Kosrae Time", TimeSpan.FromHours(11))},
            {"KRAT", ("Krasnoyarsk Time", TimeSpan.FromHours(7))},
            {"KST", ("Korea Standard Time", TimeSpan.FromHours(9))},
            {"LHST", ("Lord Howe Standard Time", TimeSpan.FromHours(10.5))},
            {"LINT", ("Line Islands Time", TimeSpan.FromHours(14))},
            {"MAGT", ("Magadan Time", TimeSpan.FromHours(12))},
            {"MART", ("Marquesas Islands Time", TimeSpan.FromHours(-9.5))},
            {"MAWT", ("Mawson Station Time", TimeSpan.FromHours(5))},
            {"MDT", ("Mountain Daylight Time (North America)", TimeSpan.FromHours(-6))},
            {"MET", ("Middle European Time Same zone as CET", TimeSpan.FromHours(1))},
            {"MEST", ("Middle European Summer Time Same zone as CEST", TimeSpan.FromHours(2))},
            {"MHT", ("Marshall Islands Time", TimeSpan.FromHours(12))},
            {"MIST", ("Macquarie Island Station Time", TimeSpan.FromHours(11))},
            {"MIT", ("Marquesas Islands Time", TimeSpan.FromHours(-9.5))},
            {"MMT", ("Myanmar Standard Time", TimeSpan.FromHours(6.5))},
            {"MSK", ("Moscow Time", TimeSpan.FromHours(3))},
            {"MST", ("Mountain Standard Time (North America)", TimeSpan.FromHours(-7))},
            {"MUT", ("Mauritius Time", TimeSpan.FromHours(4))},
            {"MVT", ("Maldives Time", TimeSpan.FromHours(5))},
            {"MYT", ("Malaysia Time", TimeSpan.FromHours(8))},
            {"NCT", ("New Caledonia Time", TimeSpan.FromHours(11))},
            {"NDT", ("Newfoundland Daylight Time", TimeSpan.FromHours(-2.5))},
            {"NFT", ("Norfolk Island Time", TimeSpan.FromHours(11))},
            {"NOVT", ("Novosibirsk Time ", TimeSpan.FromHours(7))},
            {"NPT", ("Nepal Time", TimeSpan.FromHours(5.75))},
            {"NST", ("Newfoundland Standard Time", TimeSpan.FromHours(-3.5))},
            {"NT", ("Newfoundland Time", TimeSpan.FromHours(-3.5))},
            {"NUT", ("Niue Time", TimeSpan.FromHours(-11))},
            {"NZDT", ("New Zealand Daylight Time", TimeSpan.FromHours(13))},
            {"NZST", ("New Zealand Standard Time", TimeSpan.FromHours(12))},
            {"OMST", ("Omsk Time", TimeSpan.FromHours(6))},
            {"ORAT", ("Oral Time", TimeSpan.FromHours(5))},
            {"PDT", ("Pacific Daylight Time (North America)", TimeSpan.FromHours(-7))},
            {"PET", ("Peru Time", TimeSpan.FromHours(-5))},
            {"PETT", ("Kamchatka Time", TimeSpan.FromHours(12))},
            {"PGT", ("Papua New Guinea Time", TimeSpan.FromHours(10))},
            {"PHOT", ("Phoenix Island Time", TimeSpan.FromHours(13))},
            {"PHT", ("Philippine Time", TimeSpan.FromHours(8))},
            {"PKT", ("Pakistan Standard Time", TimeSpan.FromHours(5))},
            {
                "PMDT",
                ("Saint Pierre and Miquelon Daylight Time", TimeSpan.FromHours(-2))
            },
            {
                "PMST",
                ("Saint Pierre and Miquelon Standard Time", TimeSpan.FromHours(-3))
            },
            {"PONT", ("Pohnpei Standard Time", TimeSpan.FromHours(11))},
            {"PST", ("Pacific Standard Time (North America)", TimeSpan.FromHours(-8))},
            {"PYST", ("Paraguay Summer Time", TimeSpan.FromHours(-3))},
            {"PYT", ("Paraguay Time", TimeSpan.FromHours(-4))},
            {"RET", ("Réunion Time", TimeSpan.FromHours(4))},
            {"ROTT", ("Rothera Research Station Time", TimeSpan.FromHours(-3))},
            {"SAKT", ("Sakhalin Island Time", TimeSpan.FromHours(11))},
            {"SAMT", ("Samara Time", TimeSpan.FromHours(4))},
            {"SAST", ("South African Standard Time", TimeSpan.FromHours(2))},
            {"SBT", ("Solomon Islands Time", TimeSpan.FromHours(11))},
            {"SCT", ("Seychelles Time", TimeSpan.FromHours(4))},
            {"SDT", ("Samoa Daylight Time", TimeSpan.FromHours(-10))},
            {"SGT", ("Singapore Time", TimeSpan.FromHours(8))},
            {"SLST", ("Sri Lanka Standard Time", TimeSpan.FromHours(5.5))},
            {"SRET", ("Srednekolymsk Time", TimeSpan.FromHours(11))},
            {"SRT", ("Suriname Time", TimeSpan.FromHours(-3))},
            {"SST", ("Samoa Standard Time", TimeSpan.FromHours(-11))},
            {"SYOT", ("Showa Station Time", TimeSpan.FromHours(3))},
            {"TAHT", ("Tahiti Time", TimeSpan.FromHours(-10))},
            {"THA", ("Thailand Standard Time", TimeSpan.FromHours(7))},
            {
                "TFT",
                ("French Southern and Antarctic Time", TimeSpan.FromHours(5))
            },
            {"TJT", ("Tajikistan Time", TimeSpan.FromHours(5))},
            {"TKT", ("Tokelau Time", TimeSpan.FromHours(13))},
            {"TLT", ("Timor Leste Time", TimeSpan.FromHours(9))},
            {"TMT", ("Turkmenistan Time", TimeSpan.FromHours(5))},
            {"TRT", ("Turkey Time", TimeSpan.FromHours(3))},
            {"TOT", ("Tonga Time", TimeSpan.FromHours(13))},
            {"TVT", ("Tuvalu Time", TimeSpan.FromHours(12))},
            {"ULAST", ("Ulaanbaatar Summer Time", TimeSpan.FromHours(9))},
            {
                "ULAT",
                ("Ulaanbaatar Standard Time", TimeSpan.FromHours(8))
            },
            {"UYST", ("Uruguay Summer Time", TimeSpan.FromHours(-2))},
            {"UYT", ("Uruguay Standard Time", TimeSpan.FromHours(-3))},
            {"UZT", ("Uzbekistan Time", TimeSpan.FromHours(5))},
            {"VET", ("Venezuelan Standard Time", TimeSpan.FromHours(-4))},
            {"VLAT", ("Vladivostok Time", TimeSpan.FromHours(10))},
            {"VOLT", ("Volgograd Time", TimeSpan.FromHours(4))},
            {"VOST", ("Vostok Station Time", TimeSpan.FromHours(6))},
            {"VUT", ("Vanuatu Time", TimeSpan.FromHours(11))},
            {"WAKT", ("Wake Island Time", TimeSpan.FromHours(12))},
            {
                "WAST",
                ("West Africa Summer Time", TimeSpan.FromHours(2))
            },
            {
                "WAT",
                ("West Africa Time", TimeSpan.FromHours(1))
            },
            {
                "WEST",
                ("Western European Summer Time", TimeSpan.FromHours(1))
            },
            {
                "WET",
                ("Western European Time", TimeSpan.FromHours(0))
            },
            {"WIT", ("Western Indonesian Time", TimeSpan.FromHours(7))},
            {"WGST", ("West Greenland Summer Time", TimeSpan.FromHours(-2))},
            {"WGT", ("West Greenland Time", TimeSpan.FromHours(-3))},
            {"WST", ("Western Standard Time", TimeSpan.FromHours(8))},
            {"YAKT", ("Yakutsk Time", TimeSpan.FromHours(9))},
            {"YEKT", ("Yekaterinburg Time", TimeSpan.FromHours(5))}
        };

    /// <summary>
    /// Numeric types with their nullable forms, used for membership tests. byte and sbyte are not
    /// listed here although numericBranchWideningOrder includes them, so a check against this array
    /// returns false for those two.
    /// </summary>
    private static readonly Type[] numericTypes =
    [
        typeof(short), typeof(short?),
        typeof(int), typeof(int?),
        typeof(long), typeof(long?),
        typeof(ushort), typeof(ushort?),
        typeof(uint), typeof(uint?),
        typeof(ulong), typeof(ulong?),
        typeof(float), typeof(float?),
        typeof(double), typeof(double?),
        typeof(decimal), typeof(decimal?)
    ];

    /// <summary>
    /// Treats object as textual as well as string, so an expression of static type object falls
    /// into this group.
    /// </summary>
    private static readonly Type[] textualTypes =
    [
        typeof(string),
        typeof(object)
    ];

    /// <summary>
    /// Equal to one but carrying a scale of 28 decimal places. Decimal arithmetic keeps track of
    /// scale, so using this value changes how many trailing zeros a result carries while leaving
    /// its numeric value unchanged.
    /// </summary>
    private static readonly decimal DECIMAL_ONE_FOR_REMOVING_TRAILING_ZEROES = 1.0000000000000000000000000000m;
    
    #endregion

    #region Methods

    #region Extended methods

    #region Soundex

    /// <summary>
    /// Soundex digit per consonant, keyed by lowercase letters only; char keys compare
    /// case-sensitively, so input must be lowercased before lookup. Vowels and h, w, y have no
    /// entry, so lookups must allow a missing key. For example the letters b, r, t map to 1, 6, 3,
    /// which fills the digits of a code such as R163 after the kept first letter. The field is not
    /// readonly.
    /// </summary>
    private static Dictionary<char, int> consonantsToDigits =
        new()
        {
            {'b', 1},
            {'f', 1},
            {'p', 1},
            {'v', 1},

            {'c', 2},
            {'g', 2},
            {'j', 2},
            {'k', 2},
            {'q', 2},
            {'s', 2},
            {'x', 2},
            {'z', 2},

            {'d', 3},
            {'t', 3},

            {'l', 4},

            {'m', 5},
            {'n', 5},

            {'r', 6}
        };

    /// <summary>
    /// Index is the digit value; index 0 is empty so a zero digit adds no word. For 45, the tens
    /// table gives "forty" at index 4 and this table gives "five" at index 5.
    /// </summary>
    static readonly string[] ukEnglishSpeechUnits =
        ["", "one", "two", "three", "four",
        "five", "six", "seven", "eight", "nine"];

    /// <summary>
    /// Indexed by number minus ten, covering 10 to 19; for example 17 maps to index 7, "seventeen".
    /// </summary>
    static readonly string[] ukEnglishSpeechTeens =
        ["ten", "eleven", "twelve", "thirteen",
        "fourteen", "fifteen", "sixteen",
        "seventeen", "eighteen", "nineteen"];

    /// <summary>
    /// Indexed by the tens digit; indexes 0 and 1 are empty because 0 to 19 come from the units and
    /// teens tables.
    /// </summary>
    static readonly string[] ukEnglishSpeechTens =
        ["", "", "twenty", "thirty", "forty",
        "fifty", "sixty", "seventy",
        "eighty", "ninety"];

    /// <summary>
    /// One word per group of three digits: index 1 is thousand, 2 million, 3 billion. A value of
    /// 1,234,567 splits into groups 1 (million), 234 (thousand) and 567; a fifth group would index
    /// past the end.
    /// </summary>
    static readonly string[] ukEnglishSpeechScales =
        ["", "thousand", "million", "billion"];

    #endregion

    #region Numerical speech

    /// <summary>
    /// German units; index 1 is "ein", the form used in compounds, and index 0 is empty.
    /// </summary>
    static readonly string[] germanSpeechUnits =
        ["", "ein", "zwei", "drei", "vier",
        "fünf", "sechs", "sieben",
        "acht", "neun"];

    /// <summary>
    /// Indexed by number minus ten, for 10 to 19.
    /// </summary>
    static readonly string[] germanSpeechTeens =
        ["zehn", "elf", "zwölf", "dreizehn",
        "vierzehn", "fünfzehn",
        "sechzehn", "siebzehn", "achtzehn",
        "neunzehn"];

    /// <summary>
    /// Indexed by tens digit, with 0 and 1 left empty.
    /// </summary>
    static readonly string[] germanSpeechTens =
        ["", "", "zwanzig", "dreißig",
        "vierzig", "fünfzig",
        "sechzig", "siebzig", "achtzig",
        "neunzig"];

    /// <summary>
    /// French units; index 0 is empty.
    /// </summary>
    static readonly string[] frenchSpeechUnits =
        ["", "un", "deux", "trois", "quatre",
             "cinq", "six", "sept", "huit", "neuf"];

    /// <summary>
    /// Ten to nineteen, with 17 to 19 already written as hyphenated compounds.
    /// </summary>
    static readonly string[] frenchSpeechTeens =
        ["dix", "onze", "douze", "treize",
        "quatorze", "quinze", "seize",
        "dix-sept", "dix-huit", "dix-neuf"];

    /// <summary>
    /// Only seven entries, up to index 6: indexing with a tens digit of 7, 8 or 9 throws
    /// IndexOutOfRangeException, so 70 to 99 must be built without this table.
    /// </summary>
    static readonly string[] frenchSpeechTens =
        ["", "", "vingt", "trente",
        "quarante", "cinquante", "soixante"];

    /// <summary>
    /// Italian units; index 0 is empty.
    /// </summary>
    static readonly string[] italianSpeechUnits =
        ["", "uno", "due", "tre", "quattro",
        "cinque", "sei", "sette", "otto", "nove"];

    /// <summary>
    /// Italian ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] italianSpeechTeens =
        ["dieci", "undici", "dodici", "tredici",
        "quattordici", "quindici", "sedici", "diciassette",
        "diciotto", "diciannove"];

    /// <summary>
    /// Italian tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] italianSpeechTens =
        ["", "", "venti", "trenta",
        "quaranta", "cinquanta", "sessanta",
        "settanta", "ottanta", "novanta"];

    /// <summary>
    /// Spanish units; index 0 is empty.
    /// </summary>
    static readonly string[] spanishSpeechUnits =
        ["", "uno", "dos", "tres", "cuatro",
        "cinco", "seis", "siete", "ocho", "nueve"];

    /// <summary>
    /// Spanish ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] spanishSpeechTeens =
        ["diez", "once", "doce", "trece", "catorce",
        "quince", "dieciséis", "diecisiete",
        "dieciocho", "diecinueve"];

    /// <summary>
    /// Twenty to twenty-nine as single words, indexed by number minus twenty: 23 maps to index 3.
    /// </summary>
    static readonly string[] spanishSpeechTwenties =
        ["veinte", "veintiuno", "veintidós", "veintitrés",
        "veinticuatro", "veinticinco", "veintiséis",
        "veintisiete", "veintiocho", "veintinueve"];

    /// <summary>
    /// Indexes 0 to 2 are empty because 0 to 29 come from the units, teens and twenties tables.
    /// </summary>
    static readonly string[] spanishSpeechTens =
        ["", "", "", "treinta", "cuarenta", "cincuenta",
        "sesenta", "setenta", "ochenta", "noventa"];

    /// <summary>
    /// Indexed by hundreds digit; index 1 is the combining form "ciento".
    /// </summary>
    static readonly string[] spanishSpeechHundreds =
        ["", "ciento", "doscientos", "trescientos",
        "cuatrocientos", "quinientos", "seiscientos",
        "setecientos", "ochocientos", "novecientos"];

    /// <summary>
    /// Arabic units; index 0 is empty.
    /// </summary>
    static readonly string[] arabicSpeechUnits =
        ["", "واحد", "اثنان", "ثلاثة", "أربعة",
        "خمسة", "ستة", "سبعة", "ثمانية", "تسعة"];

    /// <summary>
    /// Arabic ten to nineteen, indexed by number minus ten; some entries are two words.
    /// </summary>
    static readonly string[] arabicSpeechTeens =
        ["عشرة", "أحد عشر", "اثنا عشر", "ثلاثة عشر", "أربعة عشر", "خمسة عشر",
        "ستة عشر", "سبعة عشر", "ثمانية عشر", "تسعة عشر"];

    /// <summary>
    /// Arabic tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] arabicSpeechTens =
        ["", "", "عشرون", "ثلاثون", "أربعون", "خمسون", "ستون",
        "سبعون", "ثمانون", "تسعون"];

    /// <summary>
    /// Each entry is the complete word for its hundreds digit, so no separate hundred word is
    /// joined on.
    /// </summary>
    static readonly string[] arabicSpeechHundreds =
        ["", "مائة", "مائتان", "ثلاثمائة", "أربعمائة", "خمسمائة", "ستمائة",
        "سبعمائة", "ثمانمائة", "تسعمائة"];

    /// <summary>
    /// Czech units; index 0 is empty.
    /// </summary>
    static readonly string[] czechSpeechUnits =
        ["", "jedna", "dva", "tři", "čtyři",
        "pět", "šest", "sedm", "osm", "devět"];

    /// <summary>
    /// Czech ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] czechSpeechTeens =
        ["deset", "jedenáct", "dvanáct", "třináct", "čtrnáct",
        "patnáct", "šestnáct", "sedmnáct",
        "osmnáct", "devatenáct"];

    /// <summary>
    /// Czech tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] czechSpeechTens =
        ["", "", "dvacet", "třicet", "čtyřicet", "padesát",
        "šedesát", "sedmdesát", "osmdesát", "devadesát"];

    /// <summary>
    /// Each entry already contains the hundred word in its grammatical form, for example index 2
    /// "dvě stě" and index 5 "pět set".
    /// </summary>
    static readonly string[] czechSpeechHundreds =
        ["", "sto", "dvě stě", "tři sta", "čtyři sta",
        "pět set", "šest set", "sedm set",
        "osm set", "devět set"];

    /// <summary>
    /// Danish units; index 0 is empty.
    /// </summary>
    static readonly string[] danishSpeechUnits =
        ["", "en", "to", "tre", "fire",
        "fem", "seks", "syv", "otte", "ni"];

    /// <summary>
    /// Danish ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] danishSpeechTeens =
        ["ti", "elleve", "tolv", "tretten",
        "fjorten", "femten", "seksten",
        "sytten", "atten", "nitten"];

    /// <summary>
    /// Danish tens indexed plainly by tens digit; the entries from fifty upward are the language's
    /// score-based forms, but lookup is still by digit.
    /// </summary>
    static readonly string[] danishSpeechTens =
        ["", "", "tyve", "tredive",
        "fyrre", "halvtreds", "tres",
        "halvfjerds", "firs", "halvfems"];

    /// <summary>
    /// Finnish has only a units table here, with index 0 empty.
    /// </summary>
    static readonly string[] finnishSpeechUnits =
        ["", "yksi", "kaksi", "kolme", "neljä",
        "viisi", "kuusi", "seitsemän",
        "kahdeksan", "yhdeksän"];

    /// <summary>
    /// Japanese digit characters indexed by digit value; index 0 is empty.
    /// </summary>
    static readonly string[] japaneseSpeechDigits =
        ["", "一", "二", "三", "四",
        "五", "六", "七", "八", "九"];

    /// <summary>
    /// Korean digit words indexed by digit value; index 0 is empty.
    /// </summary>
    static readonly string[] koreanSpeechDigits =
        ["", "일", "이", "삼", "사",
        "오", "육", "칠", "팔", "구"];

    /// <summary>
    /// Norwegian Bokmål units; index 0 is empty.
    /// </summary>
    static readonly string[] bokmalSpeechUnits =
        ["", "en", "to", "tre", "fire",
        "fem", "seks", "sju", "åtte", "ni"];

    /// <summary>
    /// Bokmål ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] bokmalSpeechTeens =
        ["ti", "elleve", "tolv", "tretten",
        "fjorten", "femten", "seksten",
        "sytten", "atten", "nitten"];

    /// <summary>
    /// Bokmål tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] bokmalSpeechTens =
        ["", "", "tjue", "tretti",
        "førti", "femti", "seksti",
        "sytti", "åtti", "nitti"];

    /// <summary>
    /// Polish units; index 0 is empty.
    /// </summary>
    static readonly string[] polishSpeechUnits =
        ["", "jeden", "dwa", "trzy", "cztery",
        "pięć", "sześć", "siedem", "osiem", "dziewięć"];

    /// <summary>
    /// Polish ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] polishSpeechTeens =
        ["dziesięć", "jedenaście", "dwanaście", "trzynaście",
        "czternaście", "piętnaście", "szesnaście",
        "siedemnaście", "osiemnaście", "dziewiętnaście"];

    /// <summary>
    /// Polish tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] polishSpeechTens =
        ["", "", "dwadzieścia", "trzydzieści", "czterdzieści",
        "pięćdziesiąt", "sześćdziesiąt", "siedemdziesiąt",
        "osiemdziesiąt", "dziewięćdziesiąt"];

    /// <summary>
    /// Complete Polish hundreds words, indexed by hundreds digit.
    /// </summary>
    static readonly string[] polishSpeechHundreds =
        ["", "sto", "dwieście", "trzysta", "czterysta",
        "pięćset", "sześćset", "siedemset",
        "osiemset", "dziewięćset"];

    /// <summary>
    /// Portuguese units; index 0 is empty.
    /// </summary>
    static readonly string[] portugueseSpeechUnits =
        ["", "um", "dois", "três", "quatro",
        "cinco", "seis", "sete", "oito", "nove"];

    /// <summary>
    /// Portuguese ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] portugueseSpeechTeens =
        ["dez", "onze", "doze", "treze",
        "catorze", "quinze", "dezasseis",
        "dezassete", "dezoito", "dezanove"];

    /// <summary>
    /// Portuguese tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] portugueseSpeechTens =
        ["", "", "vinte", "trinta", "quarenta",
        "cinquenta", "sessenta", "setenta",
        "oitenta", "noventa"];

    /// <summary>
    /// Portuguese hundreds indexed by hundreds digit; index 1 is the combining form "cento".
    /// </summary>
    static readonly string[] portugueseSpeechHundreds =
        ["", "cento", "duzentos", "trezentos", "quatrocentos",
        "quinhentos", "seiscentos", "setecentos",
        "oitocentos", "novecentos"];

    /// <summary>
    /// Swedish units; index 1 is "ett" and index 0 is empty.
    /// </summary>
    static readonly string[] swedishSpeechUnits =
        ["", "ett", "två", "tre", "fyra",
        "fem", "sex", "sju", "åtta", "nio"];

    /// <summary>
    /// Swedish ten to nineteen, indexed by number minus ten.
    /// </summary>
    static readonly string[] swedishSpeechTeens =
        ["tio", "elva", "tolv", "tretton",
        "fjorton", "femton", "sexton",
        "sjutton", "arton", "nitton"];

    /// <summary>
    /// Swedish tens, indexed by tens digit with 0 and 1 empty.
    /// </summary>
    static readonly string[] swedishSpeechTens =
        ["", "", "tjugo", "trettio",
        "fyrtio", "femtio", "sextio",
        "sjuttio", "åttio", "nittio"];

    #endregion

    #region Random

    /// <summary>
    /// A private object with no other use in this file, suitable as a lock target; no outside code
    /// can hold a reference to it and lock on it.
    /// </summary>
    private static readonly object randomLocker = new();

    #endregion

    #region Regular expression

    /// <summary>
    /// Characters with special meaning in .NET regular expressions outside character classes. '-'
    /// is not included because it matters only inside a class, and '#' and white space matter only
    /// with IgnorePatternWhitespace.
    /// </summary>
    static readonly char[] regexMetaCharacters =
        [
            '\\', '*', '+', '?', '|',
            '{', '}', '[', ']',
            '(', ')', '^', '$', '.'
        ];

    #endregion

    #region HTTP requests

    /// <summary>
    /// Shared zero-length array; a zero-length array cannot be written to, so the same instance can
    /// be returned to any number of callers without allocating.
    /// </summary>
    static readonly byte[] emptyByteArray =
        [];

    #endregion


    #region Encoding

    /// <summary>
    /// Encoding by name, with keys compared ordinally, so "utf8" does not match. "UTF8" maps to
    /// EncodingUtility.Utf8NoBom rather than Encoding.UTF8, whose preamble is a byte order mark.
    /// The field is not readonly.
    /// </summary>
    static Dictionary<string, Encoding> encodingMap =
        new(StringComparer.Ordinal)
        {
            {  "UTF7", Encoding.UTF7 },
            {  "ASCII", Encoding.ASCII },
            {  "BigEndianUnicode", Encoding.BigEndianUnicode },
            {  "Unicode", Encoding.Unicode },
            {  "UTF32", Encoding.UTF32 },
            {  "UTF8", EncodingUtility.Utf8NoBom }
        };

    #endregion

    #region Phone numbers

    /// <summary>
    /// libphonenumber's shared PhoneNumberUtil instance, fetched once and kept for every phone
    /// number function.
    /// </summary>
    private static readonly PhoneNumberUtil phoneNumberUtil = PhoneNumberUtil.GetInstance();

    /// <summary>
    /// The enum name "UNKNOWN" as text, computed once instead of calling ToString on each use.
    /// </summary>
    static readonly string PHONE_NUMBER_TYPE_UNKNOWN =
        PhoneNumbers.PhoneNumberType.UNKNOWN.ToString();

    #endregion

    #region Formats

    /// <summary>
    /// Exactly one pattern, four-digit year, month, day with hyphens; exact parsing accepts nothing
    /// else.
    /// </summary>
    static readonly string[] dateLiteralFormats =
    {
        "yyyy-MM-dd"
    };

    /// <summary>
    /// Twenty-four-hour time with zero to seven fractional digits; seven digits match DateTime's
    /// 100-nanosecond tick. For example "13:05:07.25" matches the two-digit fraction pattern.
    /// </summary>
    static readonly string[] timeLiteralFormats =
    {
        "HH:mm:ss",
        "HH:mm:ss.f",
        "HH:mm:ss.ff",
        "HH:mm:ss.fff",
        "HH:mm:ss.ffff",
        "HH:mm:ss.fffff",
        "HH:mm:ss.ffffff",
        "HH:mm:ss.fffffff"
    };
    /// <summary>
    /// Date and time with zero to seven fractional digits, plus a date-only fallback as the last
    /// entry; exact parsing with an array accepts input that matches any one of the patterns.
    /// </summary>
    static readonly string[] timestampLiteralFormats =
    {
        "yyyy-MM-dd HH:mm:ss",
        "yyyy-MM-dd HH:mm:ss.f",
        "yyyy-MM-dd HH:mm:ss.ff",
        "yyyy-MM-dd HH:mm:ss.fff",
        "yyyy-MM-dd HH:mm:ss.ffff",
        "yyyy-MM-dd HH:mm:ss.fffff",
        "yyyy-MM-dd HH:mm:ss.ffffff",
        "yyyy-MM-dd HH:mm:ss.fffffff",
        "yyyy-MM-dd"
    };

    #endregion

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo truncateToDateMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(TruncateToDate), BindingFlags.Public | BindingFlags.Static),
            nameof(truncateToDateMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo timeOfDayInSecondsMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(TimeOfDayInSeconds), BindingFlags.Public | BindingFlags.Static),
            nameof(timeOfDayInSecondsMethodInfo));

    /// <summary>
    /// One handle serves both greatest and least, so the method must tell the two apart from its
    /// arguments.
    /// </summary>
    private static readonly MethodInfo greatestOrLeastMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(GreatestOrLeast), BindingFlags.Public | BindingFlags.Static),
            nameof(greatestOrLeastMethodInfo));

    #region Resources

    /// <summary>
    /// A unique object whose only useful property is its identity; a reference comparison against
    /// it cannot match any other value.
    /// </summary>
    static readonly object numberTheTypeCannotHold = new();

    #endregion

    /// <summary>
    /// LikePattern.Matches is an instance method, so the generated call needs an expression of type
    /// LikePattern as its target.
    /// </summary>
    private static readonly MethodInfo likePatternMatchesMethodInfo =
        RequireMember<MethodInfo>(
            typeof(LikePattern).GetMethod(nameof(LikePattern.Matches), BindingFlags.Public | BindingFlags.Instance),
            nameof(likePatternMatchesMethodInfo));

    /// <summary>
    /// Static on LikePattern, unlike Matches above, so it is called without an instance.
    /// </summary>
    private static readonly MethodInfo matchesValueLikeEscapeMethodInfo =
        RequireMember<MethodInfo>(
            typeof(LikePattern).GetMethod(
                nameof(LikePattern.MatchesValueLikeEscape),
                BindingFlags.Public | BindingFlags.Static),
            nameof(matchesValueLikeEscapeMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo isTrueValueMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(IsTrueValue), BindingFlags.Public | BindingFlags.Static),
            nameof(isTrueValueMethodInfo));

    #region Function properties

    // Functions that are not deterministic.
    private static readonly HashSet<string> functionsNotDeterministic =
        new(StringComparer.OrdinalIgnoreCase)
        {
            // Randomization
            "rand", "random", "random_text", "random_blob",
            "newid", "uuidv4", "uuidv7", "gen_random_uuid", "uuid_generate_v1", "uuid_generate_v1mc", "uuid_generate_v6",

            // External state and remote fetch
            "httpget", "httpget_text", "httppost",

            // Raise / sqlcode / sqlerrm
            "raise_error", "sqlcode", "sqlerrm", "sqlrowcount",

            // object_exists depends on external catalog state
            "object_exists",

            // Clock offset measurements vary with time
            "clock_offset_avg", "clock_offset_last",

            // Window functions whose value depends on partition + order, not on row content alone
            "row_number", "rank", "dense_rank",

            // Resource lookup
            "translate_resources",

            // VAT lookups at the VIES registry
            "vies_eu_vat_address", "vies_eu_vat_country", "vies_eu_vat_name", "is_vies_eu_vat",
        };

    // Functions considered null preserving.
    private static readonly HashSet<string> functionsNullPreserving =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "abs", "sign", "round", "trunc", "floor", "ceil",
            "upper", "lower", "initcap", "reverse",
            "add_months", "months_between",
            "year", "month", "day", "hour", "minute", "second", "quarter", "dayofweek", "dayofyear", "millisecond", "microsecond",
        };

    // Subset of functionsNullPreserving that return NULL exactly when the argument is NULL.
    private static readonly HashSet<string> functionsNullExactlyWhenArgumentNull =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "abs", "sign", "floor", "ceil",
            "upper", "lower", "initcap", "reverse",
            "year", "month", "day", "hour", "minute", "second", "quarter", "dayofweek", "dayofyear",
        };

    /// <summary>
    /// Holds greatest and least, compared case-insensitively, so GREATEST matches too. Neither name
    /// appears in the null-preserving sets above.
    /// </summary>
    private static readonly HashSet<string> functionsNotNullForValuesThatAreNoText =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "greatest", "least"
        };

    // Idempotent functions: f(f(x)) == f(x) for all x.
    private static readonly HashSet<string> functionsIdempotent =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "upper", "lower", "trim", "ltrim", "rtrim", "abs", "floor", "ceil", "sign", "initcap",
        };

    #endregion
    #region Custom datetime conversion tables for PostgreSQL

    // Extend PostgreSQL mask.
    private static readonly Dictionary<string, string> textDateMasks =
        new(StringComparer.Ordinal)
        {
            {"yyyy-MM-dd", "YYYY-MM-DD"},
            { "yyyy-MM-dd HH:mm:ss", "YYYY-MM-DD HH24:MI:SS" },
        };

    #endregion

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo newUuidV7WithShiftMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(NewUuidV7WithShift), BindingFlags.Public | BindingFlags.Static),
            nameof(newUuidV7WithShiftMethodInfo));

    /// <summary>
    /// Uuid7Utility.CreateNew, a separate handle from NewUuidV7WithShift above; both must be public
    /// and static.
    /// </summary>
    private static readonly MethodInfo newUuidV7MethodInfo =
        RequireMember<MethodInfo>(
            typeof(Uuid7Utility).GetMethod(nameof(Uuid7Utility.CreateNew), BindingFlags.Public | BindingFlags.Static),
            nameof(newUuidV7MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo uuidExtractTimestampMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UuidExtractTimestamp), BindingFlags.Public | BindingFlags.Static),
            nameof(uuidExtractTimestampMethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo uuidExtractVersionMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UuidExtractVersion), BindingFlags.Public | BindingFlags.Static),
            nameof(uuidExtractVersionMethodInfo));

    /// <summary>
    /// A UuidUtility member, with the flags applied to that type.
    /// </summary>
    private static readonly MethodInfo createVersion1MethodInfo =
        RequireMember<MethodInfo>(
            typeof(UuidUtility).GetMethod(nameof(UuidUtility.CreateVersion1), BindingFlags.Public | BindingFlags.Static),
            nameof(createVersion1MethodInfo));

    /// <summary>
    /// Also on UuidUtility, with the same public-static requirement.
    /// </summary>
    private static readonly MethodInfo createVersion6MethodInfo =
        RequireMember<MethodInfo>(
            typeof(UuidUtility).GetMethod(nameof(UuidUtility.CreateVersion6), BindingFlags.Public | BindingFlags.Static),
            nameof(createVersion6MethodInfo));

    /// <summary>
    /// Same lookup rules as the other nameof handles on this class.
    /// </summary>
    private static readonly MethodInfo uuidGenerateNameBasedMethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UuidGenerateNameBased), BindingFlags.Public | BindingFlags.Static),
            nameof(uuidGenerateNameBasedMethodInfo));

    /// <summary>
    /// The last handle in the file; like all the others it is resolved while the type initializes,
    /// so a missing method here also stops the class from loading.
    /// </summary>
    private static readonly MethodInfo uuidGenerateVersion8MethodInfo =
        RequireMember<MethodInfo>(
            typeof(TransformToExpression).GetMethod(nameof(UuidGenerateVersion8), BindingFlags.Public | BindingFlags.Static),
            nameof(uuidGenerateVersion8MethodInfo));

    #endregion

    #endregion
}
