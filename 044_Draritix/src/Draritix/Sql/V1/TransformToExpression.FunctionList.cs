/*
 * Converts parts of the parse tree into column names, sort terms and a table of SQL function
 * handlers, and tracks whether date time results are local moments. The static column and sort
 * helpers read parse contexts and resolve each name through GetNameFromIdentifier. GetFunctionList
 * builds the function table on first use through InitializeFunctionList, which also fills the
 * static implementedFunctionNames array once. GetImplementedFunctionNames can fill that array
 * without a working visitor by calling InitializeFunctionList on an instance whose constructor
 * never ran. MarkLocalMoment, ConvertArithmeticOutcome and ConvertToDateTimeKeepingLocal keep a
 * local DateTime local through arithmetic, both while the expression is built and when it runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Resources;
using System.Runtime.CompilerServices;


using Draritix.Data;

using Antlr4.Runtime.Misc;

using Draritix.Basics;

using Antlr4.Runtime;
using System.Linq;

namespace Draritix.Sql.V1;

internal partial class TransformToExpression
  : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
  /// <summary>
  /// Gives one resolved name for each column in a column list that has no aliases, in source order;
  /// a null context gives null through the null-conditional operator.
  /// </summary>
  [return: NotNullIfNotNull("context")]
  public static IEnumerable<string> GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.ColumnNoAliasListContext context)
  {
    // Select is lazy, so GetNameFromIdentifier runs and any error it throws comes out only when
    // the caller enumerates the result, not when this method returns.
    return context?.columnNoAlias().Select(c => GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, c.identifier(), true));
  }

  /// <summary>
  /// The columns of a column list, each with its optional table alias; a null list gives null.
  /// </summary>
  [return: NotNullIfNotNull("context")]
  public static IEnumerable<AliasedColumn> GetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.ColumnListContext context)
  {
    // Like the overload above, the result is lazy: GetColumn runs for each column only when the
    // sequence is enumerated.
    return context?.column().Select(c => GetColumn(owner, executionOptions, sqlExecutionStep, c));
  }

  /// <summary>
  /// With no direction clause the default is Ascending; with one, an asc node gives Ascending and
  /// anything else gives Descending. For example "order by x" gives Ascending and "order by x desc"
  /// gives Descending.
  /// </summary>
  internal static SortDirection GetSortDirection(DraritixSQL.SortedColumnContext sortedColumn)
  {
    var sortDirectionContext = sortedColumn.sortDirection();

    if (sortDirectionContext is null)
    {
      return SortDirection.Ascending;
    }

    return sortDirectionContext.asc() is not null
      ? SortDirection.Ascending
      : SortDirection.Descending;
  }

  /// <summary>
  /// A sort term counts as a plain column only when its expression node has exactly one child, such
  /// as "a.b". A term like "a.b + 1" has more than one child and gives null.
  /// </summary>
  internal static DraritixSQL.FieldIdentifierContext GetFieldIdentifierOfSortTerm(DraritixSQL.ExpressionContext? expression)
  {
    if (expression == null || expression.ChildCount != 1)
    {
      // The declared return type is not nullable, yet null is returned here, and callers such as
      // GetSortedColumns test for it.
      return null;
    }

    // If the single child is some other node, such as a literal, the generated ANTLR accessor
    // finds no field identifier and this also gives null.
    return expression.fieldIdentifier();
  }

  /// <summary>
  /// Yields one tuple for each sorted column, in source order, and a null list gives an empty
  /// sequence. Because this is an iterator, nothing runs and no exception is thrown until the
  /// caller enumerates it.
  /// </summary>
  public static IEnumerable<(string queryName, string columnName, SortDirection sortDirection)> GetSortedColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.SortedColumnListContext context)
  {
    if (context != null)
    {
      foreach (var sortedColumnContext in context.sortedColumn())
      {
        var sortDirectionContext = sortedColumnContext.sortDirection();
        var fieldIdentifierContext = GetFieldIdentifierOfSortTerm(sortedColumnContext.sortExpression);

        // For example "order by upper(name)" is not a single field identifier, so enumeration
        // stops here with error itgensql825. The message shows the term's text, or an empty string
        // when there is no expression.
        if (fieldIdentifierContext == null)
        {
          throw new DraritixSqlException(
            owner,
            executionOptions, "itgensql825", StringifyFormat.FormatSafe("The sort term '{0}' is not a column and is not a form that can be sorted on.", sortedColumnContext.sortExpression?.GetText() ?? string.Empty),
            "Sort on a column of the statement, or add the value as a column of the select list and sort on that.");
        }

        // The qualifier and the field part of the identifier are resolved separately, so each can
        // be quoted or cased on its own by GetNameFromIdentifier.
        var queryName
          = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, GetQualifierOfFieldIdentifier(fieldIdentifierContext), true);
        var columnName
          = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, fieldIdentifierContext.field, true);
        // Follows the same defaulting rule as GetSortDirection: no clause or asc gives Ascending,
        // and any other direction gives Descending.
        var sortDirection
          = sortDirectionContext != null
            ? sortDirectionContext.asc() != null
              ? SortDirection.Ascending
              : SortDirection.Descending
            : SortDirection.Ascending;

        yield return (queryName, columnName, sortDirection);
      }
    }
  }

  /// <summary>
  /// The table is built on the first call and reused after that; the null-forgiving operator relies
  /// on the MemberNotNull contract of InitializeFunctionList.
  /// </summary>
  private Dictionary<string, FunctionDelegate> GetFunctionList()
  {
    if (functionList is null)
    {
      InitializeFunctionList();
    }

    return functionList!;
  }

  [MemberNotNull(nameof(functionList))]
  private void InitializeFunctionList()
  {
    // Keys are lower-case SQL names. The default Dictionary comparer is case-sensitive, so a
    // lookup must use the same lower-case form, including the "()" suffix on keys such as "now()".
    // Several names share one handler, for example char and chr, or greatest and least. A
    // duplicate key would throw ArgumentException when the table is built.
    functionList = new Dictionary<string, FunctionDelegate>
    {
      { "abs", HandleFunctionAbs },
      { "acos", HandleFunctionAcos },
      { "add_months", HandleFunctionAdd_months },
      { "anonymize", HandleFunctionAnonymize },
      { "ascii", HandleFunctionAscii },
      { "ascii_to_blob", HandleFunctionAscii_to_blob },
      { "asin", HandleFunctionAsin },
      { "atan", HandleFunctionAtan },
      { "atan2", HandleFunctionAtan2 },
      { "barcode_qr", HandleFunctionBarcode_qr },
      { "barcode_qr_epc", HandleFunctionBarcode_qr_epc },
      { "base64_decode", HandleFunctionBase64_decode },
      { "base64_encode", HandleFunctionBase64_encode },
      { "basename", HandleFunctionBasename },
      { "bit_length", HandleFunctionBit_length },
      { "blob_to_text", HandleFunctionBlob_to_text },
      { "camel", HandleFunctionCamel },
      { "ceil", HandleFunctionCeil },
      { "char", HandleFunctionChr },
      { "charindex", HandleFunctionCharindex },
      { "chr", HandleFunctionChr },
      { "clock_offset_avg", HandleFunctionClock_offset_avg },
      { "clock_offset_last", HandleFunctionClock_offset_last },
      { "coalesce", HandleFunctionCoalesce },
      { "compress", HandleFunctionCompress },
      { "concat", HandleFunctionConcat },
      { "convertnumerictotime", HandleFunctionConvertnumerictotime },
      { "cos", HandleFunctionCos },
      { "covfefify", HandleFunctionCovfefify },
      { "csvdecode", HandleFunctionCsvdecode },
      { "csvencode", HandleFunctionCsvencode },
      { "current_date", HandleFunctionCurrent_date },
      { "date_ceil", HandleFunctionDate_ceil },
      { "date_floor", HandleFunctionDate_floor },
      { "date_round", HandleFunctionDate_round },
      { "date_trunc", HandleFunctionDate_trunc },
      { "dateadd", HandleFunctionDateadd },
      { "datepart", HandleFunctionDatepart },
      { "day", HandleFunctionDay },
      { "dayofweek", HandleFunctionDayofweek },
      { "dayofyear", HandleFunctionDayofyear },
      { "decode", HandleFunctionDecode },
      { "dense_rank", HandleFunctionDense_rank },
      { "dmetaphone", HandleFunctionDmetaphone },
      { "dmetaphone_alt", HandleFunctionDmetaphone_alt },
      { "excel_day", HandleFunctionExcel_day },
      { "exp", HandleFunctionExp },
      { "floor", HandleFunctionFloor },
      { "from_unixtime", HandleFunctionFrom_unixtime },
      { "getdate()", HandleFunctionSysdate },
      { "getutcdate()", HandleFunctionSysdateutc },
      { "gen_random_uuid", HandleFunctionNewid },
      { "greatest", HandleFunctionGreatestLeast },
      { "gzip", HandleFunctionGzip },
      { "hex_to_blob", HandleFunctionHex_to_blob },
      { "hour", HandleFunctionHour },
      { "htmldecode", HandleFunctionHtmldecode },
      { "htmlencode", HandleFunctionHtmlencode },
      { "httpget", HandleFunctionHttpget },
      { "httpget_text", HandleFunctionHttpget_text },
      { "httppost", HandleFunctionHttppost },
      { "initcap", HandleFunctionInitcap },
      { "instr", HandleFunctionInstr },
      { "is_boolean", HandleFunctionIs_boolean },
      { "is_date", HandleFunctionIs_date },
      { "is_email", HandleFunctionIs_email },
      { "is_eu_vat", HandleFunctionIs_eu_vat },
      { "is_eu_vat_reason", HandleFunctionIs_eu_vat_reason },
      { "is_guid", HandleFunctionIs_guid },
      { "is_iban", HandleFunctionIs_iban },
      { "is_number", HandleFunctionIs_number },
      { "is_phone_number", HandleFunctionIs_phone_number },
      { "is_uri", HandleFunctionIs_uri },
      { "is_vies_eu_vat", HandleFunctionIs_vies_eu_vat },
      { "jsondecode", HandleFunctionJsonDecode },
      { "jsonelement", HandleFunctionJsonElement },
      { "jsonencode", HandleFunctionJsonEncode },
      { "jsonformat", HandleFunctionJsonFormat },
      { "least", HandleFunctionGreatestLeast },
      { "left", HandleFunctionLeft },
      { "length", HandleFunctionLength },
      { "levenshtein", HandleFunctionLevenshtein },
      { "levenshtein_ratio", HandleFunctionSimilarity },
      { "trigram_dice", HandleFunctionSimilarity },
      { "ngram_dice", HandleFunctionSimilarity },
      { "ln", HandleFunctionLog },
      { "localtime", HandleFunctionLocaltime },
      { "localtimestamp", HandleFunctionSysdate },
      { "log", HandleFunctionLog },
      { "lower", HandleFunctionLower },
      { "lpad", HandleFunctionLpad },
      { "ltrim", HandleFunctionLtrim },
      { "ltrimtext", HandleFunctionLtrimtext },
      { "md5", HandleFunctionMd5 },
      { "metaphone", HandleFunctionMetaphone },
      { "metaphone3", HandleFunctionMetaphone3 },
      { "metaphone3_alt", HandleFunctionMetaphone3_alt },
      { "microsecond", HandleFunctionMicrosecond },
      { "millisecond", HandleFunctionMillisecond },
      { "minute", HandleFunctionMinute },
      { "mod", HandleFunctionMod },
      { "month", HandleFunctionMonth },
      { "months_between", HandleFunctionMonths_between },
      { "new_time", HandleFunctionNew_time },
      { "newid", HandleFunctionNewid },
      { "normalize", HandleFunctionNormalize },
      { "now()", HandleFunctionSysdate },
      { "nowutc()", HandleFunctionSysdateutc },
      { "number_to_speech", HandleFunctionNumber_to_speech },
      { "nullif", HandleFunctionNullif },
      { "nvl", HandleFunctionNvl },
      { "object_exists", HandleFunctionObject_exists },
      { "octet_length", HandleFunctionOctet_length },
      { "phone_number_to_e164", HandleFunctionPhone_number_to_e164 },
      { "phone_number_to_international", HandleFunctionPhone_number_to_international },
      { "phone_number_to_national", HandleFunctionPhone_number_to_national },
      { "phone_number_type", HandleFunctionPhone_number_type },
      { "power", HandleFunctionPower },
      { "quarter", HandleFunctionQuarter },
      { "quote_ident", HandleFunctionQuote_ident },
      { "quote_literal", HandleFunctionQuote_literal },
      { "quote_nullable", HandleFunctionQuote_nullable },
      { "raise_error", HandleFunctionRaise_error },
      { "rand", HandleFunctionRandom },
      { "random", HandleFunctionRandom },
      { "random_text", HandleFunctionRandomText },
      { "random_blob", HandleFunctionRandom_blob },
      { "rank", HandleFunctionRank },
      { "regexp_count", HandleFunctionRegexp_count },
      { "regexp_instr", HandleFunctionRegexp_instr },
      { "regexp_like", HandleFunctionRegexp_like },
      { "regexp_replace", HandleFunctionRegexp_replace },
      { "regexp_substr", HandleFunctionRegexp_substr },
      { "remainder", HandleFunctionRemainder },
      { "repeat", HandleFunctionRepeat },
      { "replace", HandleFunctionReplace },
      { "reverse", HandleFunctionReverse },
      { "right", HandleFunctionRight },
      { "round", HandleFunctionRound },
      { "row_number", HandleFunctionRow_number },
      { "rpad", HandleFunctionRpad },
      { "rtrim", HandleFunctionRtrim },
      { "rtrimtext", HandleFunctionRtrimtext },
      { "second", HandleFunctionSecond },
      { "sha1", HandleFunctionSha1 },
      { "sha256", HandleFunctionSha256 },
      { "sha384", HandleFunctionSha384 },
      { "sha512", HandleFunctionSha512 },
      { "shorten", HandleFunctionShorten },
      { "sign", HandleFunctionSign },
      { "sin", HandleFunctionSin },
      { "soundex", HandleFunctionSoundex },
      { "split_part", HandleFunctionSplit_part },
      { "sql_variant", HandleFunctionSql_variant },
      { "sqlcode", HandleFunctionSqlcode },
      { "sqlerrm", HandleFunctionSqlerrm },
      { "sqlrowcount", HandleFunctionSqlrowcount },
      { "sqrt", HandleFunctionSqrt },
      { "substr", HandleFunctionSubstr },
      { "sys_context", HandleFunctionSys_context },
      { "sysdate", HandleFunctionSysdate },
      { "sysdatetime()", HandleFunctionSysdate },
      { "sysdateutc", HandleFunctionSysdateutc },
      { "tan", HandleFunctionTan },
      { "to_array", HandleFunctionTo_array },
      { "to_binary", HandleFunctionTo_binary },
      { "to_boolean", HandleFunctionTo_boolean },
      { "to_char", HandleFunctionTo_char },
      { "to_date", HandleFunctionTo_date },
      { "to_guid", HandleFunctionTo_guid },
      { "to_hex", HandleFunctionTo_hex },
      { "to_number", HandleFunctionTo_number },
      { "translate", HandleFunctionTranslate },
      { "translate_resources", HandleFunctionTranslate_resources },
      { "trim", HandleFunctionTrim },
      { "trunc", HandleFunctionTrunc },
      { "uncompress", HandleFunctionUncompress },
      { "ungzip", HandleFunctionUngzip },
      { "unicode_to_blob", HandleFunctionUnicode_to_blob },
      { "unistr", HandleFunctionUnistr },
      { "unix_timestamp", HandleFunctionUnix_timestamp },
      { "upper", HandleFunctionUpper },
      { "urldecode", HandleFunctionUrldecode },
      { "urlencode", HandleFunctionUrlencode },
      { "user", HandleFunctionUser },
      { "utc_date", HandleFunctionSysdateutc },
      { "utc_date()", HandleFunctionSysdateutc },
      { "utcoffset", HandleFunctionUtcoffset },
      { "uuid_extract_timestamp", HandleFunctionUuid_extract_timestamp },
      { "uuid_extract_version", HandleFunctionUuid_extract_version },
      { "uuid_generate_v1", HandleFunctionUuid_generate_time },
      { "uuid_generate_v1mc", HandleFunctionUuid_generate_time },
      { "uuid_generate_v3", HandleFunctionUuid_generate_name },
      { "uuid_generate_v5", HandleFunctionUuid_generate_name },
      { "uuid_generate_v6", HandleFunctionUuid_generate_time },
      { "uuid_generate_v8", HandleFunctionUuid_generate_v8 },
      { "uuid_ns_dns", HandleFunctionUuid_ns },
      { "uuid_ns_oid", HandleFunctionUuid_ns },
      { "uuid_ns_url", HandleFunctionUuid_ns },
      { "uuid_ns_x500", HandleFunctionUuid_ns },
      { "uuidv4", HandleFunctionNewid },
      { "uuidv7", HandleFunctionUuidv7 },
      { "vies_eu_vat_address", HandleFunctionVies_eu_vat_address },
      { "vies_eu_vat_country", HandleFunctionVies_eu_vat_country },
      { "vies_eu_vat_name", HandleFunctionVies_eu_vat_name },
      { "xmlcomment", HandleFunctionXmlcomment },
      { "xmldecode", HandleFunctionXmldecode },
      { "xmlelement", HandleFunctionXmlelement },
      { "xmlencode", HandleFunctionXmlencode },
      { "xmlformat", HandleFunctionXmlformat },
      { "xmltransform", HandleFunctionXmltransform },
      { "year", HandleFunctionYear },
      { "zero_blob", HandleFunctionZero_blob },
      { "zlib_compress", HandleFunctionZlib_compress },
      { "zlib_decompress", HandleFunctionZlib_decompress },
      { "zstd_compress", HandleFunctionZstd_compress },
      { "zstd_decompress", HandleFunctionZstd_decompress }
    };

    // The static name array is filled only by the first table built; later builds never replace
    // it. Copying the keys into a fresh array gives a snapshot that does not hold the dictionary's
    // key collection.
    if (implementedFunctionNames is null)
    {
      var functions = new string[functionList.Count];
      functionList.Keys.CopyTo(functions, 0);

      implementedFunctionNames = functions;
    }
  }

  /// <summary>
  /// Returns the static snapshot as it is, which stays unset until some call to
  /// InitializeFunctionList has run.
  /// </summary>
  internal static IReadOnlyCollection<string> ImplementedFunctionNames {
    get {
      return implementedFunctionNames;
    }
  }

  /// <summary>
  /// Returns the cached names at once when they exist. Otherwise it builds the function table once
  /// on an uninitialized instance just to fill the static array. On failure it returns null instead
  /// of throwing.
  /// </summary>
  internal static IReadOnlyCollection<string>? GetImplementedFunctionNames(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (implementedFunctionNames is not null)
    {
      return implementedFunctionNames;
    }

    // To initialize implementedFunctionNames as side effect
    try
    {
      ((TransformToExpression)RuntimeHelpers.GetUninitializedObject(typeof(TransformToExpression))).InitializeFunctionList();
    }
    catch (Exception e)
    {
      // The exception is logged at Error level with the exception handling tags, and callers get
      // null and must carry on without the names.
      DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the implemented function names by reflection failed with: {e}. Continue without the function names.", "itgenttn410", Basics.LoggingLevel.Error, loggingTags: LoggingTags.ExceptionHandlingTags);

      return null;
    }

    return implementedFunctionNames;
  }

  /// <summary>
  /// Matches only these six exact strings, so for example "now" without parentheses, or
  /// "sysdateutc", gives false.
  /// </summary>
  private static bool IsLocalTimeFunction(string sqlFunctionLowerCase)
  {
    if (sqlFunctionLowerCase == "sysdate"
        || sqlFunctionLowerCase == "now()"
        || sqlFunctionLowerCase == "getdate()"
        || sqlFunctionLowerCase == "sysdatetime()"
        || sqlFunctionLowerCase == "localtimestamp"
        || sqlFunctionLowerCase == "current_date")
    {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Nullable and non-nullable DateTime both count, so operands and results of either form are
  /// treated the same.
  /// </summary>
  private static bool IsDateTimeType(Type type)
  {
    return type == typeof(DateTime) || type == typeof(DateTime?);
  }

  /// <summary>
  /// Marks the outcome as a local moment if all date time operands are local moments and there is at least one.
  /// The outcome is only marked when it has a DateTime type to avoid tainting non date time results.
  /// </summary>
  private static void MarkLocalMoment(ExpressionAndFilter outcome, params ExpressionAndFilter[] operands)
  {
    // An outcome already marked, or one whose type is not DateTime, is left unchanged.
    if (outcome.IsLocalMoment || !IsDateTimeType(outcome.Expression.Type))
    {
      return;
    }

    // Operands that are not DateTime are skipped. A single non-local DateTime operand makes the
    // method return without marking.
    bool anyLocalMoment = false;
    foreach (var operand in operands)
    {
      if (IsDateTimeType(operand.Expression.Type))
      {
        if (!operand.IsLocalMoment)
        {
          return;
        }
        anyLocalMoment = true;
      }
    }

    // For example, with a DateTime outcome and operands (local DateTime, int), the outcome is
    // marked true. With (local DateTime, non-local DateTime) it returns early at the check above.
    // With (int, int), anyLocalMoment stays false and false is stored.
    outcome.IsLocalMoment = anyLocalMoment;
  }

  /// <summary>
  /// Converts the outcome of an arithmetic operation to the requested return type. Nullable DateTime
  /// results are converted using <see cref="ConvertToDateTimeKeepingLocal"/> instead of the generic
  /// coercion, so a local moment stays local.
  /// </summary>
  private Expression ConvertArithmeticOutcome(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Expression outcome,
    Type returnType)
  {
    // Only DateTime? takes this path; a plain DateTime result goes through Coerce.Convert below.
    if (returnType == typeof(DateTime?))
    {
      // Builds a runtime call instead of converting now. The outcome is boxed to object and passed
      // with the owner and options parameter expressions, so ConvertToDateTimeKeepingLocal runs
      // when the compiled expression is evaluated.
      return System.Linq.Expressions.Expression.Call(
          convertToDateTimeKeepingLocalMethodInfo,
          OwnerParameterExpression,
          ExecutionOptionsParameterExpression,
          System.Linq.Expressions.Expression.Convert(outcome, typeof(object)));
    }

    // Other return types use the general coercion, with the query state's manager passed along.
    return Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, outcome, returnType);
  }

  /// <summary>
  /// A DateTime whose Kind is Local is returned unchanged. Any other value, including a UTC or
  /// Unspecified DateTime, a string or null, goes to DataUtility.ConvertToDateTime.
  /// </summary>
  internal static DateTime? ConvertToDateTimeKeepingLocal(GlobalState owner, ExecutionOptions executionOptions, object? value)
  {
    if (value is DateTime dateTime && dateTime.Kind == DateTimeKind.Local)
    {
      return dateTime;
    }

    return DataUtility.ConvertToDateTime(owner, executionOptions, value);
  }
}
