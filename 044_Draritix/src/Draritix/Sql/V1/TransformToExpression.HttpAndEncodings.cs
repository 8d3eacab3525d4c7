/*
 * Static helpers behind SQL functions for HTTP requests, QR codes, date parts and text encodings
 * in XML, JSON, CSV, URL and HTML form. HttpGet, HttpPost and HttpGetText check the URL and then
 * call FetchForHttpFunction. That method performs the request and records it in the download
 * history of an active data dictionary provider. It then returns the result, answers null when web
 * errors are ignored, or throws a ValidationException that carries the URL, method, timeout and
 * any status code. Most other functions map null or empty input to null and delegate to platform
 * or helper routines, and XmlElement and JsonElement build on XmlEncode and JsonEncode.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

using Draritix.Basics;
using Draritix.Data;

using DecimalMath;

using Draritix.Sql.V1;

using Newtonsoft.Json;

using Antlr4.Runtime.Misc;

using System.Text.Json;
using System.Text.Unicode;

namespace Draritix.Sql.V1;

/// <summary>
/// Utility class to transform an Antlr parse tree into an SQL expression.
/// </summary>
internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
{
   #region Methodsf

   #region Http

   /// <summary>
   /// Shared request path for the HTTP SQL functions. It builds the request, fetches it, tags and
   /// records the result, then decides between returning it, returning null or throwing. The
   /// message code and the two translation keys come from the caller, so each SQL function reports
   /// failures with its own texts.
   /// </summary>
   private static InternetFetchResult FetchForHttpFunction(GlobalState             owner
                                                         , ExecutionOptions        executionOptions
                                                         , SqlExecutionStep        sqlExecutionStep
                                                         , IProviderManager        manager
                                                         , string                  url
                                                         , Uri                     uri
                                                         , string                  method
                                                         , string                  contentType
                                                         , Byte[]                  payload
                                                         , Int64?                  timeoutMs
                                                         , Boolean                 ignoreWebError
                                                         , string                  sqlFunctionUpperCase
                                                         , String                  messageCode
                                                         , String                  userMessageTranslationKey
                                                         , String                  hintTranslationKey
                                                          )
   {
      // A null timeout falls back to HTTP_FUNCTION_DEFAULT_TIMEOUT_MS, and the value chosen here
      // is the one reported in the exception data below.
      Int64 timeoutMsToUse = timeoutMs ?? HTTP_FUNCTION_DEFAULT_TIMEOUT_MS;

      // The request descriptor takes the method, the timeout, the payload and the content type.
      // HttpGet and HttpGetText pass null for both payload and content type.
      InternetUrlToFetch internetUrlToFetch
         = new InternetUrlToFetch(owner
                                , executionOptions
                                , url
                                , 0
                                , null
                                , uri
                                , method
                                , timeoutMsToUse
                                , null
                                , payload
                                , contentType
                                , null
                                , null);

      // The boolean, numeric and null arguments are passed exactly as given here. Failures come
      // back through IsSuccessful, ExceptionMessageCode and ExceptionMessageText on the result
      // rather than as an exception from this call.
      InternetFetchResult result
         = InternetFetchResult.GetInternetFetchResult(owner
                                                    , executionOptions
                                                    , manager
                                                    , internetUrlToFetch
                                                    , true
                                                    , false
                                                    , false
                                                    , false
                                                    , false
                                                    , 0
                                                    , null
                                                    , null
                                                    , null
                                                    , true);

      // The result is labelled with the upper-case SQL function name, such as "HTTPGET_TEXT",
      // before it is stored, so the history shows which function made the request.
      result.Source
         = sqlFunctionUpperCase;

      // Registration happens before the success check, so failed requests are recorded in the
      // history as well as successful ones.
      RegisterHttpFunctionFetchInHistory(owner
                                       , executionOptions
                                       , sqlExecutionStep
                                       , manager
                                       , result);

      // A successful result is returned whole; the public callers take only its ResponseBlob.
      if (result.IsSuccessful)
      {
         return result;
      }

      // With ignoreWebError set, a failure is only traced as a warning with its code and text.
      // Null is returned, and the callers' null-conditional access turns it into a null SQL value.
      if (ignoreWebError)
      {
         DraritixTrace.WriteLine(owner
                                , executionOptions
                                , $"{sqlFunctionUpperCase} on '{url}' failed with {result.ExceptionMessageCode} and answers null, since web errors are ignored: {result.ExceptionMessageText}"
                                , "itgenttn426"
                                , LoggingLevel             .Warning
                                , null
                                , url
                                , null
                                , null
                                , LoggingTags              .ExceptionHandlingTags);
         return null;
      }

      /*
       * Unknown error or a timeout.
       */
      ValidationException exception
         = new ValidationException(owner
                                   , executionOptions
                                   , messageCode
                                   , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner,
                                                                                                          executionOptions,
                                                                                                          userMessageTranslationKey),
                                                                url),
                                   Helpers.Translations.GetTranslationOfKey(owner,
                                                                            executionOptions,
                                                                            hintTranslationKey),
                                   null,
                                   null,
                                   new ValidationException(owner
                                                         , executionOptions
                                                         , result.ExceptionMessageCode
                                                         , result.ExceptionMessageText));

      // The exception data repeats the request details so a handler can read them without parsing
      // the message: the URL as natural key, the method, the timeout actually used and the status
      // code.
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", url);

      // The status code is added only when the fetch produced one; a failure without a response,
      // such as a timeout, leaves this key out.
      exception.Data.AddOrKeepUntypedWhenNotNull(owner
                                               , executionOptions
                                               , "draritix-http-function-status-code"
                                               , (int?) result.HttpStatusCode);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-http-function-method"     , method);
      exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-http-function-timeout-ms" , timeoutMsToUse);

      throw exception;
   }

   /// <summary>
   /// Stores a fetch result in the HTTP download history kept by the data dictionary provider
   /// active for this execution step.
   /// </summary>
   private static void RegisterHttpFunctionFetchInHistory(GlobalState                      owner
                                                        , ExecutionOptions                 executionOptions
                                                        , SqlExecutionStep                 sqlExecutionStep
                                                        , IProviderManager                 manager
                                                        , InternetFetchResult              internetFetchResult
                                                         )
   {
      DataDictionaryProvider? dataDictionaryProvider
         = manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner
                                                                     , executionOptions
                                                                     , sqlExecutionStep);

      // Without an active data dictionary provider nothing is stored; a debug trace notes the
      // skipped URL and the fetch itself is not affected.
      if (dataDictionaryProvider == null)
      {
         DraritixTrace.WriteLine(owner
                                , executionOptions
                                , "No data dictionary provider is active, so the retrieval of '" + internetFetchResult.Url + "' is not registered in the HTTP download history."
                                , "itgenttn427"
                                , LoggingLevel             .Debug
                                , null
                                , internetFetchResult      .Url
                                 );

         return;
      }

      // The clone returned by Clone is stored, not the instance that FetchForHttpFunction goes on
      // to return or inspect.
      dataDictionaryProvider
         .AddInternetFetchResult(owner
                               , executionOptions
                               , internetFetchResult
                                  .Clone(owner
                                       , executionOptions
                                       , false));
   }

   /// <summary>
   /// Downloads from the web.
   /// </summary>
   /// <param name="owner">Container owning the state.</param>
   /// <param name="executionOptions">Options to use for this function.</param>
   /// <param name="sqlExecutionStep">Execution.</param>
   /// <param name="manager">Manager providing registration of connections.</param>
   /// <param name="url">URL to download from</param>
   /// <param name="timeoutMs">time_out_ms milliseconds is used for new time outs.</param>
   /// <returns>Downloaded contents or null.</returns>
   public static Byte[] HttpGet(GlobalState             owner
                              , ExecutionOptions        executionOptions
                              , SqlExecutionStep        sqlExecutionStep
                              , IProviderManager        manager
                              , string                  url
                              , Int64?                  timeoutMs
                              , Boolean?                ignoreWebError)
   {
      // A null or empty URL yields a null result without any request or history entry.
      if (string.IsNullOrEmpty(url))
      {
         return null;
      }

      // Only absolute URLs are accepted; a relative or malformed one, such as "page.html", raises
      // a ValidationException with the URL in the message instead of reaching the fetch.
      if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
      {
         throw new ValidationException(owner
                                     , executionOptions
                                     , "itgenttn329"
                                     , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn329_user_message_par1"), url)
                                     , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn329_hint"));
      }

      // GET with no content type and no payload. A null ignoreWebError counts as false, so
      // failures throw unless the flag is explicitly true.
      return FetchForHttpFunction(owner
                                , executionOptions
                                , sqlExecutionStep
                                , manager
                                , url
                                , uri
                                , "GET"
                                , null
                                , null
                                , timeoutMs
                                , ignoreWebError ?? false
                                , "HTTPGET"
                                , "itgenttn151"
                                , "fenladex_sql_ttn151_user_message_par1"
                                , "fenladex_sql_ttn151_hint")
             ?.ResponseBlob;
   }

   /// <summary>
   /// Renders text as a QR code image through QrCodeUtility. Empty or null text gives null, and the
   /// optional arguments are range-checked before generation.
   /// </summary>
   public static Byte[] QrCode(GlobalState             owner
                             , ExecutionOptions        executionOptions
                             , SqlExecutionStep        sqlExecutionStep
                             , Int32?                  widthAndHeightPerElement
                             , string                  text
                             , Int32?                  preferredVersion
                             , Int32?                  errorCorrectionLevel)
   {
      if (String.IsNullOrEmpty(text))
      {
         return null;
      }

      // The numeric level is matched by its upper bound. Null or any value up to 7, negatives
      // included, gives L, 8 to 15 gives M, and 16 to 25 gives Q. Anything above 25 gives H. For
      // example, 20 fails the first two bounds and takes Q.
      QRCoder.QRCodeGenerator.ECCLevel eCCLevel
         = errorCorrectionLevel switch
         {
            null or <= 7 => QRCoder.QRCodeGenerator.ECCLevel.L
          , <= 15 => QRCoder.QRCodeGenerator.ECCLevel.M
          , <= 25 => QRCoder.QRCodeGenerator.ECCLevel.Q
          , <= 30 => QRCoder.QRCodeGenerator.ECCLevel.H
          , _     => QRCoder.QRCodeGenerator.ECCLevel.H
         };

      // The element size must be at least 1 when given; null is passed on unchecked.
      if (widthAndHeightPerElement != null)
      {
         CheckArgumentRange(owner, executionOptions, "itgenttn509", "barcode_qr", 1, widthAndHeightPerElement.Value, 1, Int32.MaxValue);
      }

      if (preferredVersion != null)
      {
         // A preferred version, when given, must lie between 1 and 40.
         CheckArgumentRange(owner, executionOptions, "itgenttn510", "barcode_qr", 3, preferredVersion.Value, 1, 40);
      }

      // The same size value is passed for both size arguments.
      return QrCodeUtility.GenerateQrForText(owner
                                           , executionOptions
                                           , widthAndHeightPerElement
                                           , widthAndHeightPerElement
                                           , text
                                           , preferredVersion
                                           , eCCLevel);
   }

   /// <summary>
   /// Builds an EPC payment QR code through QrCodeUtility. Only the element size is validated here;
   /// the payment fields are passed through unchanged.
   /// </summary>
   public static Byte[] QrCodeEpc(GlobalState             owner
                                , ExecutionOptions        executionOptions
                                , SqlExecutionStep        sqlExecutionStep
                                , Int32?                  widthAndHeightPerElement
                                , string                  currencyCode
                                , Decimal?                amount
                                , string                  recipientName
                                , string                  recipientBic
                                , string                  recipientIban
                                , string                  purposeCode
                                , string                  reference
                                , string                  information)
   {
      // Same rule as in QrCode: a given size must be at least 1.
      if (widthAndHeightPerElement != null)
      {
         CheckArgumentRange(owner, executionOptions, "itgenttn511", "barcode_qr_epc", 1, widthAndHeightPerElement.Value, 1, Int32.MaxValue);
      }

      return QrCodeUtility.QrCodeEpc(owner
                                   , executionOptions
                                   , widthAndHeightPerElement
                                   , widthAndHeightPerElement
                                   , currencyCode
                                   , amount
                                   , recipientName
                                   , recipientBic
                                   , recipientIban
                                   , purposeCode
                                   , reference
                                   , information);
   }

   /// <summary>
   /// Downloads from the web.
   /// </summary>
   /// <param name="owner">Container owning the state.</param>
   /// <param name="executionOptions">Options to use for this function.</param>
   /// <param name="sqlExecutionStep">Execution.</param>
   /// <param name="manager">Manager providing registration of connections.</param>
   /// <param name="url">URL to download from</param>
   /// <param name="contentType">MIME type.</param>
   /// <param name="payload">Request contents.</param>
   /// <param name="timeoutMs">time_out_ms milliseconds is used for new time outs.</param>
   /// <returns>Downloaded contents or null.</returns>
   public static Byte[] HttpPost(GlobalState             owner
                               , ExecutionOptions        executionOptions
                               , SqlExecutionStep        sqlExecutionStep
                               , IProviderManager        manager
                               , string                  url
                               , string                  contentType
                               , Byte[]                  payload
                               , Int64?                  timeoutMs
                               , Boolean?                ignoreWebError)
   {
      // As with HttpGet, an empty URL returns null before any request is made.
      if (string.IsNullOrEmpty(url))
      {
         return null;
      }

      // Relative or malformed URLs are rejected with their own message code before any request.
      if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
      {
         throw new ValidationException(owner
                                     , executionOptions
                                     , "itgenttn331"
                                     , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn331_user_message_par1"), url)
                                     , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn331_hint"));
      }

      // A null payload is replaced by emptyByteArray, so a POST always carries a body argument.
      // The content type is passed as given, null included.
      return FetchForHttpFunction(owner
                                , executionOptions
                                , sqlExecutionStep
                                , manager
                                , url
                                , uri
                                , "POST"
                                , contentType
                                , payload == null ? emptyByteArray : payload
                                , timeoutMs
                                , ignoreWebError ?? false
                                , "HTTPPOST"
                                , "itgenttn164"
                                , "fenladex_sql_ttn164_user_message_par1"
                                , "fenladex_sql_ttn164_hint")
             ?.ResponseBlob;
   }

   /// <summary>
   /// Downloads from the web.
   /// </summary>
   /// <param name="owner">Container owning the state.</param>
   /// <param name="executionOptions">Options to use for this function.</param>
   /// <param name="sqlExecutionStep">Execution.</param>
   /// <param name="manager">Manager providing registration of connections.</param>
   /// <param name="url">URL to download from</param>
   /// <param name="encodingName">Encoding used.</param>
   /// <param name="timeoutMs">time_out_ms milliseconds is used for new time outs.</param>
   /// <returns>Downloaded contents or null.</returns>
   public static String HttpGetText(GlobalState             owner
                                  , ExecutionOptions        executionOptions
                                  , SqlExecutionStep        sqlExecutionStep
                                  , IProviderManager        manager
                                  , string                  url
                                  , String                  encodingName
                                  , Int64?                  timeoutMs
                                  , Boolean?                ignoreWebError)
   {
      // Empty URLs return null before the encoding is even examined.
      if (string.IsNullOrEmpty(url))
      {
         return null;
      }

      // An omitted or empty encoding name falls back to DEFAULT_HTTP_GET_TEXT_ENCODING.
      if (string.IsNullOrEmpty(encodingName))
      {
         encodingName = DEFAULT_HTTP_GET_TEXT_ENCODING;
      }

      // The URL is checked before the encoding is resolved, so an invalid URL reports the URL
      // error first.
      if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
      {
         throw new ValidationException(owner
                                     , executionOptions
                                     , "itgenttn330"
                                     , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_ttn330_msg_par1"), url)
                                     , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_ttn330_hint"));
      }

      System.Text.Encoding encoding;

      // The encoding is resolved before the request is sent.
      try
      {
         encoding
            = StringifyFormat.GetEncoding(owner, executionOptions, encodingName);
      }
      catch (Exception exception)
      {
         // The failure is traced as a warning together with the exception text, and resolution
         // then continues with the local encodingMap.
         DraritixTrace.WriteLine(owner
                                , executionOptions
                                , $"Determination of the requested encoding failed with: {exception}. Fall back to the encoding map."
                                , "itgenttn411"
                                , LoggingLevel.Warning
                                , null
                                , null
                                , null
                                , null
                                , LoggingTags .ExceptionHandlingTags);

         // encodingMap is consulted by the exact name given, so the lookup depends on the key
         // spelling it holds.
         if (encodingMap.ContainsKey(encodingName))
         {
            encoding
               = encodingMap[encodingName];
         }
         else
         {
            encoding
               = StringifyFormat.GetEncoding(owner, executionOptions, encodingName);
         }
      }

      // HTTPGET_TEXT uses its own message code and translation keys; the request itself is the
      // same plain GET as HttpGet.
      Byte[]? responseBlob
         = FetchForHttpFunction(owner
                              , executionOptions
                              , sqlExecutionStep
                              , manager
                              , url
                              , uri
                              , "GET"
                              , null
                              , null
                              , timeoutMs
                              , ignoreWebError ?? false
                              , "HTTPGET_TEXT"
                              , "itgenttn152"
                              , "fenladex_sql_ttn152_user_message_par1"
                              , "fenladex_sql_ttn152_hint")
             ?.ResponseBlob;

      // Null means the fetch failed and web errors were ignored; it is passed on instead of being
      // decoded.
      if (responseBlob == null)
      {
         return null;
      }

      // The whole response body is decoded with the chosen encoding.
      return encoding
          .GetString(responseBlob);
   }
      #endregion
#region DateParts.
   /// <summary>
   /// https://www.techonthenet.com/sql_server/functions/datepart.php.
   /// </summary>
   /// <param name="owner">Container owning the state.</param>
   /// <param name="executionOptions">Options to use for this function.</param>
   /// <param name="sqlExecutionStep">Execution.</param>
   [return: NotNullIfNotNull(nameof(dateTime))]
   public static Int32? NanoSecond(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , DateTime?               dateTime)
   {
      if (dateTime == null)
      {
         return null;
      }

      DateTime dateTimeWithoutNull
         = (DateTime) dateTime;

      // A tick is 100 ns, so Ticks % 10 is the count of 100 ns steps left over within the current
      // microsecond. Taking % 10000 first leaves that last digit unchanged. Multiplying by 100
      // gives nanoseconds in the range 0 to 900; for Ticks ending in 7 the result is 700.
      return Convert.ToInt32(dateTimeWithoutNull.Ticks % 10000 % 10 * 100);
   }

   public static Int32? MicroSecond(GlobalState             owner
                                  , ExecutionOptions        executionOptions
                                  , SqlExecutionStep        sqlExecutionStep
                                  , DateTime?               dateTime)
   {
      if (dateTime == null)
      {
         return null;
      }

      DateTime dateTimeWithoutNull
         = (DateTime) dateTime;

      // Ticks % 10000000 keeps the ticks within the current second, from 0 to 9,999,999. Dividing
      // by TicksPerMicrosecond and flooring with DecimalEx drops any fraction before the value is
      // converted to Int32.
      return DataUtility
            .ConvertToInt32(owner
                          , executionOptions
                          , DecimalEx.Floor((dateTimeWithoutNull.Ticks % 10000000) / TicksPerMicrosecond));
   }

   [return: NotNullIfNotNull(nameof(dateTime))]
   public static Int32? Week(DateTime? dateTime)
   {
      if (dateTime == null)
      {
         return null;
      }

      DateTime dateTimeWithoutNull
         = (DateTime) dateTime;

      // Integer division of day of year minus weekday, with Sunday as 0, plus 12, by 7. Day 1 on a
      // Sunday gives 13 / 7 = 1. Day 10 on a Saturday gives 16 / 7 = 2. The result runs from 1, at
      // day 1 on a Saturday, up to 54, at day 366 on a Sunday.
      return (dateTimeWithoutNull.DayOfYear - (int) dateTimeWithoutNull.DayOfWeek + 12) / 7;
   }

   [return: NotNullIfNotNull(nameof(dateTime))]
   public static Int32? Quarter(GlobalState             owner
                              , ExecutionOptions        executionOptions
                              , SqlExecutionStep        sqlExecutionStep
                              , DateTime?               dateTime)
   {
      if (dateTime == null)
      {
         return null;
      }

      DateTime dateTimeWithoutNull
         = (DateTime) dateTime;

      // Months are grouped three at a time into quarters 1 to 4, so month 8 gives 3.
      // DateTime.Month is always 1 to 12, so the throwing branch is reached by no valid DateTime.
      return dateTimeWithoutNull.Month switch
      {
            1 or 2 or 3    => 1,
            4 or 5 or 6    => 2,
            7 or 8 or 9    => 3,
            10 or 11 or 12 => 4,
            _              => throw new DraritixSystemException(owner
                                                               , executionOptions
                                                               , "itgenttn230"
                                                               , $"Unsupported month {dateTimeWithoutNull.Month:N0}.")
      };
   }

   /// <summary>
   /// Dispatches a named date part to a DateTime property or to one of the helpers above.
   /// </summary>
   public static Int32? Datepart(GlobalState             owner
                               , ExecutionOptions        executionOptions
                               , SqlExecutionStep        sqlExecutionStep
                               , String                  datepart
                               , DateTime?               dateTime)
   {
      // A null or empty part name, or a null date, gives null, the default of Int32?.
      if (String.IsNullOrEmpty(datepart) || dateTime == null)
      {
         return default;
      }

      // Names are matched exactly and case-sensitively, so "YEAR" falls to the last arm and gives
      // null. "dw" uses the DayOfWeek enum, where Sunday is 0 and Saturday is 6. Quarter, week,
      // microsecond and nanosecond go to the helpers above.
      return datepart switch
      {
           "year" or "yyyy" or "yy" => dateTime.Value.Year                                     // https://docs.microsoft.com/en-us/sql/t-sql/functions/datepart-transact-sql?view=sql-server-ver15
         , "qq" or "quarter" or "q" => Quarter(owner, executionOptions, sqlExecutionStep, dateTime)
         , "mm" or "month" or "m"   => dateTime.Value.Month
         , "dy" or "dayofyear" or "y"=> dateTime.Value.DayOfYear
         , "week" or "wk" or "ww"   => Week(dateTime)
         , "dd" or "day" or "d"     => dateTime.Value.Day
         , "dw" or "weekday" or "w" => (Int32) (dateTime.Value.DayOfWeek)
         , "hour" or "hh"           => dateTime.Value.Hour
         , "mi" or "minute" or "n"  => dateTime.Value.Minute
         , "ss" or "second" or "s"  => dateTime.Value.Second
         , "ms" or "millisecond"    => dateTime.Value.Millisecond
         , "mcs" or "microsecond"   => MicroSecond(owner, executionOptions, sqlExecutionStep, dateTime)
         , "ns" or "nanosecond"     => NanoSecond(owner, executionOptions, sqlExecutionStep, dateTime)
         , _                        => null
      };
   }
   #endregion
#region XML
   /// <summary>
   /// Uses HTML entity decoding, which also resolves the XML entities such as &amp;lt; and
   /// &amp;amp;. A null input goes straight to WebUtility.HtmlDecode.
   /// </summary>
   public static String XmlDecode(GlobalState             owner
                                , ExecutionOptions        executionOptions
                                , SqlExecutionStep        sqlExecutionStep
                                , String                  input)
   {
      return System.Net.WebUtility.HtmlDecode(input);
   }

   public static String XmlComment(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , String                  input)
   {
      return XmlUtility.XmlComment(owner, executionOptions, input);
   }

   /// <summary>
   /// Turns a value into XML text by its runtime type. Strings are entity-encoded, common scalar
   /// types use XmlConvert's culture-independent formats and byte arrays become Base64. Any other
   /// type is converted to a string and entity-encoded.
   /// </summary>
   public static String XmlEncode(GlobalState             owner
                                , ExecutionOptions        executionOptions
                                , SqlExecutionStep        sqlExecutionStep
                                , Object?                 input)
   {
      if (input == null)
      {
         return null;
      }

      if (input is string)
      {
         // Strings are escaped with HtmlEncode, so characters such as < and & become entities.
         return WebUtility.HtmlEncode((string) input);
      }

      if (input is Decimal)
      {
         // XmlConvert writes numbers independently of the current culture, so a value of 1.5 is
         // always written with a dot.
         return XmlConvert.ToString((Decimal) input);
      }

      if (input is Boolean)
      {
         return XmlConvert.ToString((Boolean) input);
      }

      if (input is Int16)
      {
         return XmlConvert.ToString((Int16) input);
      }

      if (input is Int32)
      {
         return XmlConvert.ToString((Int32) input);
      }

      if (input is Int64)
      {
         return XmlConvert.ToString((Int64) input);
      }

      if (input is Single)
      {
         return XmlConvert.ToString((Single) input);
      }

      if (input is Double)
      {
         return XmlConvert.ToString((Double) input);
      }

      if (input is DateTime)
      {
         // DateTime values are written in Utc serialization mode, which converts them to UTC
         // before formatting.
         return XmlConvert.ToString((DateTime) input, XmlDateTimeSerializationMode.Utc);
      }

      if (input is DateTimeOffset)
      {
         return XmlConvert.ToString((DateTimeOffset) input);
      }

      if (input is TimeSpan)
      {
         return XmlConvert.ToString((TimeSpan) input);
      }

      if (input is UInt16)
      {
         return XmlConvert.ToString((UInt16) input);
      }

      if (input is UInt32)
      {
         return XmlConvert.ToString((UInt32) input);
      }

      if (input is UInt64)
      {
         return XmlConvert.ToString((UInt64) input);
      }

      if (input is Char)
      {
         return XmlConvert.ToString((Char) input);
      }

      if (input is Guid)
      {
         return XmlConvert.ToString((Guid) input);
      }

      if (input is Byte)
      {
         return XmlConvert.ToString((Byte) input);
      }

      if (input is Byte[])
      {
         // Binary values are written as Base64 text by Encryption.ToBase64String and are not
         // entity-encoded.
         return Encryption.ToBase64String((Byte[]) input);
      }

      // Fallback for any type not matched above: convert to a string with DataBasicUtility, then
      // entity-encode it like a plain string.
      return System.Net.WebUtility.HtmlEncode(DataBasicUtility
                                                 .ConvertToString(owner
                                                                , executionOptions
                                                                , input));
   }

   /// <summary>
   /// Wraps a value in an XML element of the given name. For example, name "a" with value 5 gives
   /// "&lt;a&gt;5&lt;/a&gt;". A null or empty encoded value gives a nil element or null, depending
   /// on emptyOnNull.
   /// </summary>
   public static String XmlElement(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , IProviderManager        manager
                                 , String                  elementName
                                 , Object?                 value
                                 , Boolean?                emptyOnNull)
   {
      // Without an element name there is no element, so the result is null whatever the value is.
      if (String.IsNullOrEmpty(elementName))
      {
         return null;
      }

      // emptyOnNull defaults to true, which selects the nil-element output for missing values.
      Boolean emptyOnNullToUse
         = emptyOnNull ?? true;

      String valueAsXml
         = XmlEncode(owner, executionOptions, sqlExecutionStep, value);

      String elementNameEncoded;

      // VerifyName returns the name unchanged when it is a valid XML name. A name such as "1a"
      // makes it throw XmlException, which is rethrown as a ValidationException carrying the name
      // and the original exception.
      try
      {
         elementNameEncoded
            = XmlConvert.VerifyName(elementName);
      }
      catch (XmlException exception)
      {
         throw new ValidationException(owner
                                     , executionOptions
                                     , "itgensql133"
                                     , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql133_user_message_par1"), elementName)
                                     , null
                                     , null
                                     , elementName
                                     , exception);
      }

      StringBuilder result;

      // An empty string value is handled like null, so it also produces the nil element or null
      // instead of "<a></a>".
      if (valueAsXml == null || valueAsXml == String.Empty)
      {
         if (emptyOnNullToUse)
         {
            result
               = new StringBuilder(elementNameEncoded.Length + " />".Length);

            result
               .Append("<");
            result
               .Append(elementNameEncoded);
            result
               .Append(" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:nil=\"true\" />");
         }
         else
         {
            return null;
         }
      }
      else
      {
         // The capacity is only a starting size for the builder; StringBuilder grows as needed.
         result
            = new StringBuilder(elementNameEncoded.Length * 2 + "<>".Length + "</>".Length + elementNameEncoded.Length);

         result
            .Append("<");
         result
            .Append(elementNameEncoded);
         result
            .Append(">");

         result
            .Append(valueAsXml);

         result
            .Append("</");
         result
            .Append(elementNameEncoded);
         result
            .Append(">");
      }

      return result.ToString();
   }

   /// <summary>
   /// Joins a JSON-encoded name and a JSON-encoded value with ": ". When emptyOnNull is true, which
   /// is the default, a null value gives null.
   /// </summary>
   public static String JsonElement(GlobalState             owner
                                  , ExecutionOptions        executionOptions
                                  , SqlExecutionStep        sqlExecutionStep
                                  , IProviderManager        manager
                                  , String                  elementName
                                  , Object?                 value
                                  , Boolean?                emptyOnNull)
   {
      Boolean emptyOnNullToUse
         = emptyOnNull ?? true;

      // The value is encoded before the null check below, so JsonEncode also runs for a null
      // value.
      var valueAsJson
         = JsonEncode(owner, executionOptions, sqlExecutionStep, value);

      // The check looks at the raw value, not at the encoded text. With emptyOnNull false, a null
      // value still gets its name and whatever JsonEncode returned for null.
      if (emptyOnNullToUse && value == null)
      {
         return null;
      }

      // The name goes through the same JsonEncode as the value.
      String elementNameEncoded
         = JsonEncode(owner, executionOptions, sqlExecutionStep, elementName);

      var result
         = new StringBuilder((valueAsJson?.Length ?? 0) + (elementNameEncoded?.Length ?? 0) + ": ".Length);

      result
         .Append(elementNameEncoded);
      result
         .Append(": ");
      result
         .Append(valueAsJson);

      return result.ToString();
   }

   #endregion
   #region CSV

   /// <summary>
   /// Decodes CSV text with the predefined headerless CSV settings; null stays null.
   /// </summary>
   public static String? CsvDecode(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , String                  input)
   {
      return input == null
                ? null
                : input.FromCsv(owner
                              , executionOptions
                              , PredefinedExportSettings.CsvWithoutHeaders);
   }

   /// <summary>
   /// Encodes any value as CSV with the same headerless settings CsvDecode uses, so the two are
   /// paired; null stays null.
   /// </summary>
   public static String? CsvEncode(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , Object?                 input)
   {
      return input == null
                ? null
                : input.ToCsv(owner
                              , executionOptions
                              , PredefinedExportSettings.CsvWithoutHeaders);
   }
   #endregion
   #region URL

   public static String UrlDecode(GlobalState             owner
                                , ExecutionOptions        executionOptions
                                , SqlExecutionStep        sqlExecutionStep
                                , String                  input)
   {
      // Percent-escapes and plus signs in the input are decoded by WebUtility.UrlDecode.
      return System.Net.WebUtility.UrlDecode(input);
   }

   public static String UrlEncode(GlobalState             owner
                                , ExecutionOptions        executionOptions
                                , SqlExecutionStep        sqlExecutionStep
                                , Object?                 input)
   {
      // The value is converted to a string before URL encoding, so numbers and dates are encoded
      // in their string form. The false flag is passed as given to HttpHelper.
      return HttpHelper.UrlEncode(owner, executionOptions, DataBasicUtility.ConvertToString(owner, executionOptions, input), false);
   }

   #endregion
   #region HTML

   public static String HtmlDecode(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , String                  input)
   {
      // Same decoding as XmlDecode.
      return System.Net.WebUtility.HtmlDecode(input);
   }

   public static String HtmlEncode(GlobalState             owner
                                 , ExecutionOptions        executionOptions
                                 , SqlExecutionStep        sqlExecutionStep
                                 , Object?                 input)
   {
      // Non-string values are first converted to text by DataBasicUtility and then entity-encoded,
      // like the fallback in XmlEncode.
      return System.Net.WebUtility.HtmlEncode(DataBasicUtility.ConvertToString(owner, executionOptions, input));
   }

   #endregion
   #region JSON

   /// <summary>
   /// Reads a JSON string literal back into plain text with Newtonsoft.Json and the shared default
   /// serializer settings. Malformed JSON becomes a ValidationException.
   /// </summary>
   public static String? JsonDecode(GlobalState             owner
                                  , ExecutionOptions        executionOptions
                                  , SqlExecutionStep        sqlExecutionStep
                                  , String                  input)
   {
      try
      {
         // The target type is String, so the input is expected to be a single JSON value that
         // converts to a string, such as "\"abc\"", which gives abc.
         return JsonConvert.DeserializeObject<String>(input, BasicJsonUtility.DefaultJsonSerializerSettings);
      }
      catch (Newtonsoft.Json.JsonException exception)
      {
         // Up to 4096 characters of the input are attached to the parse exception, so the failing
         // JSON can be inspected without logging an unbounded text.
         exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-json", input?.CutOutWithEllipsis(4096));

         // The parse error becomes a ValidationException naming the "jsondecode" function, with
         // the parser message and the original exception kept as details.
         throw new ValidationException(owner
                                     , executionOptions
                                     , "itgenttn504"
                                     , StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_json_msg_par1"), "jsondecode")
                                     , Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_json_hint")
                                     , null
                                     , exception.Message
                                     , exception);
      }
      catch (Exception exception)
      {
         // Any other exception gets the same input excerpt attached. It is then rethrown with
         // throw, which keeps the original stack trace.
         exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-json", input?.CutOutWithEllipsis(4096));

         throw;
      }
   }
   #endregion

   #endregion
}
