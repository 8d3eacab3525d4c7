/*
 * Static helpers that SQL functions and statement parsing call while SQL is turned into
 * expressions. They cover JSON encoding and formatting, phonetic codes, anonymization, and reading
 * parser contexts for partitions, variables, roles, data types, aliases and rotators. They also
 * read files and check values such as dates, EU VAT numbers, e-mail addresses, IBANs, URIs and
 * phone numbers. Every public method takes GlobalState, ExecutionOptions and SqlExecutionStep
 * first, and many return null for null or empty input instead of throwing. JSON and file failures
 * become a ValidationException with a translated message, while date and VAT checks log the
 * failure and answer false.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Numerics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Xml;
using System.Xml.XPath;

using ICSharpCode.SharpZipLib.Zip;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Vies;

using NJsonSchema;

using Npgsql;

using OfficeOpenXml;
using OfficeOpenXml.Utils;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using PhoneNumbers;

using QRCoder;

using Padi.Vies;

#pragma warning disable AL0516 // Simplify code: Remove System.Diagnostics.CodeAnalysis reference.
#pragma warning disable SI0001
#pragma warning disable SI0053

namespace Draritix.Sql.V1
{
  /// <summary>
  /// Transforms SQL contexts to LINQ expressions.
  /// </summary>
  internal partial class TransformToExpression
  {
    /// <summary>
    /// Serializes any object with Newtonsoft's default settings, so a null input gives the JSON
    /// text "null" rather than a null string.
    /// </summary>
    public static string JsonEncode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Object input)
    {
      return Newtonsoft.Json.JsonConvert.SerializeObject(input);
    }

    public static string JsonFormat(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Object input)
    {
      // Any value is first turned into text, so the number 5 becomes "5" and parses as a JSON
      // integer; null and empty input both skip parsing and give null.
      string just = input?.ToString();
      if (!string.IsNullOrEmpty(just))
      {
        JToken token;

        try
        {
          token = JToken.Parse(just);
        }
        catch (JsonException jsonEx)
        {
          // A parse failure becomes a ValidationException whose message names jsonformat, whose
          // detail is the parser message and whose inner exception is kept for tracing.
          throw new ValidationException(owner, executionOptions, "itgenttn505", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_json_msg_par1"), "jsonformat"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_json_hint"), null, jsonEx.Message, jsonEx);
        }

        // Re-serializing with indentation is what formats the value: {"a":1} comes back on several
        // lines with "a": 1 indented.
        return token.ToString(Newtonsoft.Json.Formatting.Indented);
      }

      return null;
    }    

    public static string MetaphoneText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string text, int? maxLength)
    {
      // Without a maximum length the result is null, not the untruncated code.
      if (string.IsNullOrEmpty(text)
          || null == maxLength)
      {
        return null;
      }

      var code = DoubleMetaphone.DoubleMetaphoneText(owner, executionOptions, text, manager);
      // The phonetic code is cut to at most maxLength characters: a code of four characters with
      // maxLength 3 keeps its first three, and a code no longer than the limit is returned as it
      // is.
      return code.Length > maxLength.Value ? code.Substring(0, maxLength.Value) : code;
    }

    public static string DoubleMetaphoneText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        return null;
      }

      // Returns the primary double metaphone code; only the empty check sits in front of the
      // shared DoubleMetaphone implementation.
      return DoubleMetaphone.DoubleMetaphoneText(owner, executionOptions, text, manager);
    }

    public static string DoubleMetaphoneAlternativeText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string text)
    {
      if (string.IsNullOrEmpty(text))
      {
        return null;
      }

      // Same guard as the primary variant, but returns the alternative code.
      return DoubleMetaphone.DoubleMetaphoneAlternativeText(owner, executionOptions, text, manager);
    }    

    public static object Anonymize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Type returnType, object originalValue, int? maxLength, string mappingCode)
    {
      // All anonymization work, including use of returnType, maxLength and mappingCode, happens in
      // the engine-wide anonymization maps.
      return SqlEngine.AnonymizationMaps.Anonymize(owner, executionOptions, returnType, originalValue, maxLength, mappingCode);
    }

    /// <summary>
    /// Resolves a partition clause into a mode, a literal code and a parameter name, using this
    /// order: parameter expression first, then ALL, then DEFAULT, and otherwise a specific list.
    /// Only one of partitionCode and parameterName is ever set.
    /// </summary>
    internal static void VisitPartitionIdentifier(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PartitionIdentifierContext pi, out SetPartitionMode setPartitionMode, out string partitionCode, out string parameterName)
    {
      var pExpr = pi.parameterExpression();

      var piNameFromIdentifier = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, pi.identifier(), true);

      // A numeric constant wins over a string constant. The number is kept as its raw token text,
      // while the string goes through Coerce.ConvertToString.
      var partitionConstantFromStringOrNumber =
            pi.numericConstant() != null
               ? pi.numericConstant()?.GetText()
               : pi.stringConstant() != null
                  ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, pi.stringConstant())
                  : null;

      var isAll = !String.IsNullOrEmpty(pi.ALL()?.GetText());
      var isDefault = !String.IsNullOrEmpty(pi.DEFAULT()?.GetText());

      // A parameter reference also gives SpecificList, but the partition is named by the
      // parameter, so partitionCode stays null.
      if (null != pExpr)
        // ReSharper disable once InvertIf
      {
        setPartitionMode = SetPartitionMode.SpecificList;
        partitionCode = null;
        parameterName = GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, pExpr.identifier(), true);
      }
      else if (isAll)
      {
        setPartitionMode = SetPartitionMode.All;
        partitionCode = null;
        parameterName = null;
      }
      else if (isDefault)
      {
        setPartitionMode = SetPartitionMode.Default;
        partitionCode = null;
        parameterName = null;
      }
      else
      {
        // A literal partition: the resolved identifier name is preferred over a constant, and when
        // neither exists partitionCode ends up null while the mode is still SpecificList.
        setPartitionMode = SetPartitionMode.SpecificList;

        if (!string.IsNullOrEmpty(piNameFromIdentifier))
        {
          partitionCode = piNameFromIdentifier;
        }
        else
        {
          partitionCode = partitionConstantFromStringOrNumber;
        }

        parameterName = null;
      }
    }

    /// <summary>
    /// Reuses the base overload for the partition part, then takes the alias directive's whole text
    /// as written, without name resolution; it is null when no directive is present.
    /// </summary>
    internal static void VisitPartitionIdentifier(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PartitionIdentifierWithAliasContext piwa, out SetPartitionMode setPartitionMode, out string partitionCode, out string parameterName, out string dataContainerAlias)
    {
      var pi = piwa.partitionIdentifier();

      VisitPartitionIdentifier(owner, executionOptions, sqlExecutionStep, pi, out setPartitionMode, out partitionCode, out parameterName);

      var direc = piwa.distributedAliasDirective();

      dataContainerAlias = direc != null ? direc.GetText() : null;
    }    

    /// <summary>
    /// Picks the first non-empty of identifier, string constant and numeric constant. Unlike
    /// VisitPartitionIdentifier, the identifier is read as raw token text rather than through
    /// GetNameFromIdentifier.
    /// </summary>
    internal static string ParsePartitionSimpleIdentifier(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PartitionSimpleIdentifierContext pi)
    {
      if (pi != null)
      {
        var piNameFromIdentifier = pi.identifier()?.GetText();

        if (!string.IsNullOrEmpty(piNameFromIdentifier))
        {
          return piNameFromIdentifier;
        }

        // An empty string constant does not stop the search; the numeric constant is tried next.
        var partitionConstantFromString = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, pi.stringConstant());

        if (!string.IsNullOrEmpty(partitionConstantFromString))
        {
          return partitionConstantFromString;
        }

        return pi.numericConstant()?.GetText();
      }

      return null;
    }

    [return: NotNullIfNotNull("variableList")]
    internal static string[] ParseVariableList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlVariableListContext variableList)
    {
      if (variableList == null)
      {
        return null;
      }

      // The array is sized from the number of variable names and filled in source order, so
      // position i matches the i-th name in the list.
      var result = new string[variableList.pSqlVariableName().Length];

      int i = 0;

      foreach (var pSqlVariableNameContext in variableList.pSqlVariableName())
      {
        result[i] = ParseVariableName(owner, executionOptions, sqlExecutionStep, pSqlVariableNameContext);
        i++;
      }

      return result;
    }

    [return: NotNullIfNotNull("variable")]
    internal static string ParseVariableName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.PSqlVariableNameContext variable)
    {
      if (variable == null)
      {
        return null;
      }

      return GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, variable.identifier(), true);
    }

    internal static IEnumerable<string> ParseRoles(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.RoleIdentifierContext[] roles)
    {
      if (roles == null)
      {
        return null;
      }

      // The sequence is lazy: names are resolved only when it is enumerated, and again on each
      // enumeration.
      return roles.Select(role => GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, role.identifier(), true));
    }

    [return: NotNullIfNotNull("ctx")]
    public static ParameterSpan ParseDataTypeExtended(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, DraritixSQL.SqlDataTypeExtendedContext ctx)
    {
      if (ctx == null) {
        return null;
      }

      // Gathers the optional length, precision, scale, nullability and label of a data type
      // declaration into one ParameterSpan.
      var dataType = GetDatabaseDataTypeName(ctx.sqlDataType());

      var dataLength = ctx.dataLength != null ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, manager, ctx.dataLength) : (int?)null;
      var precision = ctx.precision != null ? Coerce.ConvertToInt16(owner, executionOptions, sqlExecutionStep, manager, ctx.precision) : (short?)null;
      var scale = ctx.scale != null ? Coerce.ConvertToInt16(owner, executionOptions, sqlExecutionStep, manager, ctx.scale) : (short?)null;
      // Nullability has three states: "NOT NULL" gives true, a bare "NULL" gives false, and no
      // NULL keyword gives null (unspecified).
      var notNull = ctx.NULL() != null ? ctx.NOT() != null : (bool?)null;
      var visibleName = ctx.labeled() != null ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, ctx.labeled()?.stringConstant()) : null;
      
      // The .NET type comes only from the database type name and length; precision and scale are
      // stored in the span but not used here.
      var netType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, dataType, dataLength, false);

      return new ParameterSpan(owner, executionOptions, netType, dataType, dataLength, precision, scale, notNull, visibleName);
    }
    
    [return: NotNullIfNotNull("context")]
    internal static string ParseDataContainerAlias(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.DataContainerAliasContext context)
    {
      if (context == null)
      {
        return null;
      }

      return GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, context.identifier(), false);
    }

    [return: NotNullIfNotNull("context")]
    internal static DataContainerRotator ParseRotator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DraritixSQL.DistributedAliasOrRotatorDirectiveContext context)
    {
      if (context == null)
      {
        return null;
      }

      // A single data container alias wins over a rotator directive. When neither is present, a
      // system exception is raised for an unknown clause.
      var dataContainerAliasContext = context.dataContainerAlias();

      if (dataContainerAliasContext != null)
      {
        var dataContainerAlias = ParseDataContainerAlias(owner, executionOptions, sqlExecutionStep, dataContainerAliasContext);

        // An alias that resolves to null or empty is rejected with a translated SQL error rather
        // than used as a fixed container.
        if (string.IsNullOrEmpty(dataContainerAlias))
        {
          throw new DraritixSqlException(owner, executionOptions, "itgensql664", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql664_msg"));
        }

        return new DataContainerRotatorFixed(owner, executionOptions, dataContainerAlias);
      }

      var rotatorDirectiveContext = context.rotatorDirective();

      if (rotatorDirectiveContext != null)
      {
        // Each alias in the directive is resolved in order and filtered through WhereNotNull
        // before it becomes the shared rotator's array.
        return new DataContainerRotatorShared(owner, executionOptions, rotatorDirectiveContext.dataContainerAlias().Select(dca => ParseDataContainerAlias(owner, executionOptions, sqlExecutionStep, dca)).WhereNotNull().ToArray());
      }

      throw new DraritixSystemException(owner, executionOptions, "itgensql605", "Unknown data container or rotator clause.");
    }

    /// <summary>
    /// The argument list is a right-recursive chain of nodes. The loop walks it without recursion
    /// and yields each node's argument in source order, skipping nodes that hold none. The walk is
    /// deferred until enumeration.
    /// </summary>
    internal static IEnumerable<DraritixSQL.CreateTableArgumentContext> VisitCreateTableArguments(DraritixSQL.CreateTableArgumentListContext arguments)
    {
      while (arguments != null)
      {
        var createTableArgument = arguments.createTableArgument();

        if (createTableArgument != null)
        {
          yield return createTableArgument;
        }

        arguments = arguments.createTableArgumentList();
      }
    }

    /// <summary>
    /// Walks the same chain as VisitCreateTableArguments but yields table constraints, so the two
    /// methods together cover every node that holds one or the other.
    /// </summary>
    internal static IEnumerable<DraritixSQL.TableConstraintContext> VisitCreateTableConstraints(DraritixSQL.CreateTableArgumentListContext arguments)
    {
      while (arguments != null)
      {
        var createTableArgument = arguments.tableConstraint();

        if (createTableArgument != null)
        {
          yield return createTableArgument;
        }

        arguments = arguments.createTableArgumentList();
      }
    }

    public static string Basename(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string filePath, string extension)
    {
      if (string.IsNullOrEmpty(filePath))
      {
        return null;
      }

      // Path.GetFileName strips the directory: "/data/report.csv" gives "report.csv"; despite the
      // variable name, the extension is still present at this point.
      string fileNameWithoutExtension = System.IO.Path.GetFileName(filePath);

      if (!string.IsNullOrEmpty(extension))
      {
        // The suffix must match exactly and case-sensitively, and the dot counts as part of it:
        // "report.csv" with ".csv" gives "report", with "csv" gives "report.", and with ".CSV"
        // stays unchanged.
        if (fileNameWithoutExtension.EndsWith(extension, StringComparison.Ordinal))
        {
          fileNameWithoutExtension = fileNameWithoutExtension.Substring(0, fileNameWithoutExtension.Length - extension.Length);
        }
      }

      return fileNameWithoutExtension;
    }

    public static byte[] ReadFileAsBinary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return null;
      }

      try
      {
        // Any failure of the shared file reader, whatever its cause, is rethrown as a
        // ValidationException that names the path and keeps the original exception as inner
        // exception.
        return FileBasicUtility.ReadAllBytesFromFile(owner, executionOptions, path, FileShare.Read, false, 3, 250, 100, false, true);
      }
      catch (Exception ex)
      {
        throw new ValidationException(owner, executionOptions, "itgenttn244", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn244_user_message_par1"), path), null, null, null, ex);
      }
    }

    public static string ReadFileAsText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return null;
      }

      try
      {
        // Reads the file as text with the same sharing mode and arguments as the binary reader.
        return FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, path, FileShare.Read, null, false, 3, 250, 100, false, true);
      }
      catch (Exception ex)
      {
        // Reuses the binary reader's translated message but reports the distinct code itgenttn450,
        // so the two failures can be told apart in logs.
        throw new ValidationException(owner, executionOptions, "itgenttn450", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn244_user_message_par1"), path), null, null, null, ex);
      }
    }

    public static FilePathReference ReturnPathAsFileReference(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return null;
      }

      // Only wraps the path; the file is not opened or checked for existence here.
      return new FilePathReference(path);
    }

    public static bool? IsDate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, object value, string format)
    {
      // Null counts as a valid date, in line with SQL treating a missing value as passing the
      // check.
      if (value == null)
      {
        return true;
      }

      if (value is DateTime)
      {
        return true;
      }

      try
      {
        // The converted value is discarded; only whether SqlToDate with the given format throws
        // decides the answer.
        SqlToDate(owner, executionOptions, sqlExecutionStep, manager, value, format);
      }
      catch (Exception ex)
      {
        // Any exception is logged at error level and turned into false, so an invalid value never
        // fails the query.
        DraritixTrace.WriteLine(owner, executionOptions, $"Interpretation of the value as a date failed with: {ex}. Report the value as not a date.", "itgenttn412", LoggingLevel.Error, null, null, null, null, LoggingTags.ExceptionHandlingTags);
        return false;
      }

      return true;
    }    

    public static bool IsEuVat(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      if (value == null)
      {
        return false;
      }

      // Two characters or fewer cannot hold a country prefix plus a number, so "DE" on its own is
      // rejected before any lookup.
      if (value.Length <= 2)
      {
        return false;
      }

      var countryCode = value.Substring(0, 2);

      // The first two characters must be an EU member country code; other prefixes are rejected
      // without calling ViesManager.
      if (!CountryInfo.IsCountryEuMember(owner, executionOptions, countryCode))
      {
        return false;
      }

      try
      {
        // The validation result comes straight from ViesManager.IsValid. An invalid answer is
        // logged as a warning with its error text, and any exception is logged and reported as
        // false.
        var viesCheckVatResponse = ViesManager.IsValid(value);

        if (!viesCheckVatResponse.IsValid)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Invalid VAT: " + viesCheckVatResponse.Error + ".", "itgenttn377", LoggingLevel.Warning, null, value);
        }

        return viesCheckVatResponse.IsValid;
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Invalid VAT exception: {ex}.", "itgenttn397", LoggingLevel.Warning, null, value);

        return false;
      }
    }

    [return: NotNullIfNotNull("value")]
    public static string IsEuVatReason(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      if (value == null)
      {
        return null;
      }

      if (value.Length <= 2)
      {
        return "Too short";
      }

      var countryCode = value.Substring(0, 2);

      if (!CountryInfo.IsCountryEuMember(owner, executionOptions, countryCode))
      {
        return "No EU member";
      }

      try
      {
        var viesCheckVatResponse = ViesManager.IsValid(value);

        return viesCheckVatResponse.Error;
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Invalid VAT exception: {ex}.", "itgenttn398", LoggingLevel.Warning, null, value);

        return "Exception: " + ex.Message;
      }
    }    
    
    public static bool IsViesEuVat(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      // The length guard here is < 2, so a bare two-letter country code passes on to the lookup,
      // unlike IsEuVat which needs at least three characters.
      if (value == null || value.Length < 2)
      {
        return false;
      }

      var countryCode = value.Substring(0, 2);

      if (!CountryInfo.IsCountryEuMember(owner, executionOptions, countryCode))
      {
        return false;
      }

      // The lookup goes through ViesUtility.GetViesInformation; a result without a value counts as
      // not valid.
      var viesResult = ViesUtility.GetViesInformation(owner, executionOptions, sqlExecutionStep, value, 5, null);

      if (!viesResult.HasValue)
      {
        return false;
      }

      return viesResult.Value.IsValid;
    }

    /// <summary>
    /// Uses the same guards and lookup as IsViesEuVat, returning the registered address, or null
    /// wherever IsViesEuVat would return false.
    /// </summary>
    public static string ViesEuVatAddress(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      if (value == null || value.Length < 2)
      {
        return null;
      }

      var countryCode = value.Substring(0, 2);

      if (!CountryInfo.IsCountryEuMember(owner, executionOptions, countryCode))
      {
        return null;
      }

      var viesResult = ViesUtility.GetViesInformation(owner, executionOptions, sqlExecutionStep, value, 5, null);

      if (!viesResult.HasValue)
      {
        return null;
      }

      return viesResult.Value.Address;
    }

    /// <summary>
    /// Same steps as ViesEuVatAddress, returning the country code from the lookup result.
    /// </summary>
    public static string ViesEuVatCountry(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      if (value == null || value.Length < 2)
      {
        return null;
      }

      var countryCode = value.Substring(0, 2);

      if (!CountryInfo.IsCountryEuMember(owner, executionOptions, countryCode))
      {
        return null;
      }

      var viesResult = ViesUtility.GetViesInformation(owner, executionOptions, sqlExecutionStep, value, 5, null);

      if (!viesResult.HasValue)
      {
        return null;
      }

      return viesResult.Value.CountryCode;
    }

    /// <summary>
    /// Same steps as ViesEuVatAddress, returning the registered name.
    /// </summary>
    public static string ViesEuVatName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      if (value == null || value.Length < 2)
      {
        return null;
      }

      var countryCode = value.Substring(0, 2);

      if (!CountryInfo.IsCountryEuMember(owner, executionOptions, countryCode))
      {
        return null;
      }

      var viesResult = ViesUtility.GetViesInformation(owner, executionOptions, sqlExecutionStep, value, 5, null);

      if (!viesResult.HasValue)
      {
        return null;
      }

      return viesResult.Value.Name;
    }
    
    public static bool? IsEmail(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value, bool allowPlusSign, bool checkTld)
    {
      // Null is reported as not an e-mail address, unlike IsDate where null passes.
      if (value == null)
      {
        return false;
      }

      // The plus-sign and top-level-domain options are passed through unchanged; the last argument
      // is always true for this SQL function.
      var result = EmailUtility.IsValidEmailAddressFormat(owner, executionOptions, value, allowPlusSign, checkTld, true);

      return result;
    }

    public static bool? IsIban(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value, bool removeSpaces)
    {
      // Null is not an IBAN; whether spaces are removed before checking is left to the caller's
      // flag.
      if (value == null)
      {
        return false;
      }

      var result = DataUtility.IsValidIban(owner, executionOptions, value, removeSpaces);

      return result;
    }

    public static bool? IsUri(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string value)
    {
      // Null and empty handling are left entirely to UriUtility.
      return UriUtility.IsUri(owner, executionOptions, value);
    }

    public static bool? IsPhoneNumber(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string phoneNumber, string countryCode)
    {
      // countryCode and any null handling are passed through unchanged to PhoneNumberUtility.
      return PhoneNumberUtility.IsPhoneNumber(owner, executionOptions, phoneNumber, countryCode);
    }    

    public static string PhoneNumberToE164(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string phoneNumber, string countryCode)
    {
      // Null and empty numbers give null without parsing or logging.
      if (string.IsNullOrEmpty(phoneNumber))
      {
        return null;
      }

      try
      {
        // Uses the class-level phoneNumberUtil; countryCode is the region used to read numbers
        // written without a leading plus and country code.
        var phoneNumberParsed = phoneNumberUtil.Parse(phoneNumber, countryCode);
        // E.164 is formatted by libphonenumber from the parsed number. For example, country
        // 31 and national 201234567 give "+31201234567". Any extension is dropped, and leading
        // zeros stored separately by libphonenumber are kept.
        var e164 = phoneNumberUtil.Format(phoneNumberParsed, PhoneNumberFormat.E164);

        return e164;
      }
      catch (NumberParseException)
      {
        // Only NumberParseException is caught and logged with both the region and the number; any
        // other exception propagates to the caller.
        DraritixTrace.WriteLine(owner, executionOptions, $"Can not parse phone number {countryCode}-{phoneNumber}.", "itgensql749", LoggingLevel.Error, null, phoneNumber, null, null, null, null, null, null, null, null, countryCode);

        return null;
      }
    }
  }
}
