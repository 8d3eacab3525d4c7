/*
 * Turns one parsed filter condition into the service's JSON filter model, reads the next-page link
 * from query responses, maps error bodies to message codes, and hands file operations to a file
 * tree. BuildServerFilter returns null whenever a condition is not sent to the server; the two
 * CreateFieldFilter overloads build the single-field and range models it uses. HasMoreResults and
 * GetErrorFromResponseContent override hooks of the HTTP provider base class, used while it pages
 * through results and reads failed responses. Every file operation goes through the FileTree
 * property, which reads the shared fileManagementTree field.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Data.Providers.AutoTask.Models.Error;
using Draritix.Data.Providers.AutoTask.Models.Filtering;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.AutoTask;
public partial class AutoTaskProvider : SwaggerHttpProvider, IFileManagementProvider {
   /// <summary>
   /// Builds the server-side filter for one simple condition, or returns null when the condition is
   /// not sent to the server. Most operators map one to one onto an operator name of the service.
   /// IN and LIKE get extra handling, and unknown operators give null.
   /// </summary>
   private AutoTaskFilterModel? BuildServerFilter(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ODataObjectDefinition objectDefinition,
      SimpleFilter simpleFilter) {
      // A condition without a field, such as one comparing two expressions, has no field name to
      // send.
      if (simpleFilter.Field == null) { return null; }

      string fieldName = simpleFilter.Field.Name;

      if (!simpleFilter.Field.CanFilterServerSide) { return null; }
      // On the companies query endpoint only filters on "id" are sent; a condition on any other
      // field of that object gives null.
      if (objectDefinition?.ServiceUrlForSelect == "/V1.0/Companies/query" &&
           fieldName != "id")
      { return null; }

      object? objectValue = simpleFilter.Value;

      // Encode the filter expression.
      //
      AutoTaskFilterModel? filterExpression;

      switch (simpleFilter.CompareOperator) {
         case CompareOperator.Equals: {
               filterExpression = CreateFieldFilter(fieldName, "eq", objectValue);

               break;
            }
         case CompareOperator.NotEqual: {
               filterExpression = CreateFieldFilter(fieldName, "noteq", objectValue);

               break;
            }
         case CompareOperator.LessThan: {
               filterExpression = CreateFieldFilter(fieldName, "lt", objectValue);

               break;
            }
         case CompareOperator.LessThanOrEqual: {
               filterExpression = CreateFieldFilter(fieldName, "lte", objectValue);

               break;
            }
         case CompareOperator.MoreThan: {
               filterExpression = CreateFieldFilter(fieldName, "gt", objectValue);

               break;
            }
         case CompareOperator.MoreThanOrEqual: {
               filterExpression = CreateFieldFilter(fieldName, "gte", objectValue);

               break;
            }
         case CompareOperator.In: {
               // A value that can't be enumerated gives null, so no IN filter is sent.
               if (objectValue is System.Collections.IEnumerable ienObjectValues) {
                  int entryCount = ienObjectValues.Cast<object>().Count();

                  // Lists of more than 500 entries are not sent as IN, matching the service's
                  // limit of 500 'OR' conditions (message code itgenatr035 below). They become an
                  // inclusive range from the smallest to the largest entry. The range can also
                  // return rows whose value lies between the bounds but is not in the list.
                  if (entryCount > 500) {
                     // The range is built only for the data types listed below; any other type
                     // falls to the default case and sends no filter.
                     string dataTypeTarget = simpleFilter.Field.DotnetDataTypeChecked;

                     switch (dataTypeTarget) {
                        case "int16": {
                              var arrayOfTypedValues = ienObjectValues.Cast<Int16?>().ToArray();

                              // Min and Max on nullable values skip nulls and return null only
                              // when every entry is null. The type's own minimum and maximum then
                              // take their place, so the range covers every value. For example,
                              // entries 7, null and 3 give the range 3 to 7.
                              var minValue = arrayOfTypedValues.Min() ?? Int16.MinValue;
                              var maxValue = arrayOfTypedValues.Max() ?? Int16.MaxValue;

                              filterExpression = CreateFieldFilter(fieldName, minValue, maxValue);

                              break;
                           }
                        case "int32": {
                              var arrayOfTypedValues = ienObjectValues.Cast<int?>().ToArray();

                              var minValue = arrayOfTypedValues.Min() ?? Int32.MinValue;
                              var maxValue = arrayOfTypedValues.Max() ?? Int32.MaxValue;

                              filterExpression = CreateFieldFilter(fieldName, minValue, maxValue);

                              break;
                           }
                        case "int64": {
                              var arrayOfTypedValues = ienObjectValues.Cast<long?>().ToArray();

                              var minValue = arrayOfTypedValues.Min() ?? Int64.MinValue;
                              var maxValue = arrayOfTypedValues.Max() ?? Int64.MaxValue;

                              filterExpression = CreateFieldFilter(fieldName, minValue, maxValue);

                              break;
                           }
                        case "decimal": {
                              var arrayOfTypedValues = ienObjectValues.Cast<decimal?>().ToArray();

                              var minValue = arrayOfTypedValues.Min() ?? Decimal.MinValue;
                              var maxValue = arrayOfTypedValues.Max() ?? Decimal.MaxValue;

                              filterExpression = CreateFieldFilter(fieldName, minValue, maxValue);

                              break;
                           }

                        case "string": {
                              var arrayOfTypedValues = ienObjectValues.Cast<string>().ToArray();

                              // Strings are ordered by the default string comparer. Null entries
                              // are skipped, and if all entries are null both bounds stay null.
                              var minValue = arrayOfTypedValues.Min();
                              var maxValue = arrayOfTypedValues.Max();

                              filterExpression = CreateFieldFilter(fieldName, (object?)minValue, (object?)maxValue);

                              break;
                           }

                        case "datetime": {
                              var arrayOfTypedValues = ienObjectValues.Cast<DateTime?>().ToArray();

                              var minValue = arrayOfTypedValues.Min() ?? DateTime.MinValue;
                              var maxValue = arrayOfTypedValues.Max() ?? DateTime.MaxValue;

                              filterExpression = CreateFieldFilter(fieldName, minValue, maxValue);

                              break;
                           }

                        default: {
                              filterExpression = null;

                              break;
                           }
                     }

                     // Only a range built above is a group filter; a null from the default case
                     // takes the else branch.
                     if (filterExpression is AutoTaskGroupFilterModel filterExpressionGroup) {
                        // Item 0 is the "gte" bound and item 1 the "lte" bound, in the order
                        // CreateFieldFilter adds them. They are turned into text only for the
                        // trace message.
                        string boundMinValue = ((filterExpressionGroup.Items.Skip(0).First() as AutoTaskFieldFilterModel)?.Value)!.ConvertToString(owner, executionOptions)!;
                        string boundMaxValue = ((filterExpressionGroup.Items.Skip(1).First() as AutoTaskFieldFilterModel)?.Value)!.ConvertToString(owner, executionOptions)!;

                        DraritixTrace.WriteLine(
                           owner,
                           executionOptions,
                           $"Rewrote IN with {entryCount:N0} {simpleFilter.Field.DotnetDataTypeChecked}-elements into between '{boundMinValue}' and '{boundMaxValue}' for server-side filtering.",
                           "itgenatr037",
                           LoggingLevel.Warning,
                           number: entryCount);
                     }
                     else {
                        DraritixTrace.WriteLine(
                           owner,
                           executionOptions,
                           $"IN with {entryCount:N0} {simpleFilter.Field.DotnetDataTypeChecked}-elements is too large for server-side filtering on Autotask.",
                           "itgenatr038",
                           LoggingLevel.Warning,
                           number: entryCount);
                     }
                  }
                  else {
                     // Up to 500 entries go to the server as a plain "in" with the original value.
                     filterExpression = CreateFieldFilter(fieldName, "in", objectValue);
                  }
               }
               else {
                  filterExpression = null;
               }

               break;
            }
         case CompareOperator.NotIn: {
               filterExpression = CreateFieldFilter(fieldName, "notIn", objectValue);

               break;
            }
         case CompareOperator.Contains: {
               filterExpression = CreateFieldFilter(fieldName, "contains", objectValue);

               break;
            }
         case CompareOperator.Like: {
               // contains in AutoTask doesn't support * at all, not even for wildcard.

               if (objectValue is string pattern) {
                  // Something starting with % or ending with %.
                  pattern = pattern.Trim(SqlUtility.LIKE_SPECIAL_CHARACTERS);

                  // After the outer wildcards are trimmed, the pattern can still hold wildcards
                  // inside it. Because "contains" takes a single substring, only the longest
                  // wildcard-free piece is sent. For example, "%abc%de%" trims to "abc%de", splits
                  // into "abc" and "de", and sends "abc". The match is wider than the LIKE, so the
                  // server can return rows the LIKE would reject.
                  if (pattern.Any(c => SqlUtility.LIKE_SPECIAL_CHARACTERS.Contains(c))) {
                     string[] patternParts = pattern.Split(SqlUtility.LIKE_SPECIAL_CHARACTERS);

                     int longestSplittedPartLength = patternParts.Max(p => p.Length);

                     // When several pieces share the longest length, FirstOrDefault picks the
                     // leftmost.
                     objectValue = patternParts.FirstOrDefault(p => p.Length == longestSplittedPartLength);
                  }
                  else {
                     // With no inner wildcards the trimmed pattern is sent as is; a pattern made
                     // only of wildcards trims to an empty string.
                     objectValue = pattern;
                  }
               }

               // A value that is not a string is passed to "contains" unchanged.
               filterExpression = CreateFieldFilter(fieldName, "contains", objectValue);

               break;
            }

         // Returns at once instead of breaking, so the operators not listed above give no server
         // filter.
         default: {
               return null;
            }
      }

      return filterExpression;
   }

   /// <summary>
   /// The condition of the service on a field with an operator, such as { "op": "eq", "field": "id", "value": 12 }.
   /// </summary>
   private static AutoTaskFilterModel CreateFieldFilter(string fieldName, string operatorName, object? value)
      => new AutoTaskFieldFilterModel { Operator = operatorName, Field = fieldName, Value = value };

   /// <summary>
   /// The condition of the service that a field lies between two values, both included: an "and" of "gte" and "lte".
   /// </summary>
   private static AutoTaskFilterModel CreateFieldFilter(string fieldName, object? minValue, object? maxValue)
      => new AutoTaskGroupFilterModel { Operator = AutoTaskOperators.And, Items = { CreateFieldFilter(fieldName, AutoTaskOperators.GreaterThanOrEquals, minValue), CreateFieldFilter(fieldName, AutoTaskOperators.LessThanOrEquals, maxValue) } };

   /// <summary>
   /// Decides from one page of the response whether another page exists and which URL fetches it. A
   /// JSON array is treated as a complete result. An object continues only if it has pageDetails
   /// with a non-empty nextPageUrl, which is returned as the URL of the next request.
   /// </summary>
   protected override
      (bool, string?)
      HasMoreResults(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      SwaggerObjectDefinition objectDefinition,
      SwaggerRequest swaggerRequest,
      NSwag.OpenApiOperationDescription operation,
      string requestUrl,
      string? partitionCode,
      int pageNumber,
      long rowsRetrieved,

      JsonValueRef resultToken,
      Dictionary<string, string>? headers,
      AdditionalResultInformation additionalResultInformation
   ) {
      if (resultToken is not null && resultToken.IsArray) {
         return (false, null);
      }

      if (resultToken is not null) {
         var pageDetails = resultToken["pageDetails"];

         if (pageDetails is not null) {
            // For example, a page with "pageDetails": { "nextPageUrl": null } gives (false, null),
            // which ends the paging.
            string? nextPageUrl = pageDetails["nextPageUrl"]?.ToObject<string>();

            return (string.IsNullOrEmpty(nextPageUrl) == false, nextPageUrl);
         }

         return (false, null);
      }

      return (false, null);
   }

   /// <summary>
   /// Maps the body of a failed response to a provider error with a message code, or returns null
   /// when the body can't be read as the service's error JSON. Only the first entry of the Errors
   /// list chooses the code; the message shows all entries unless a translated message is set. Each
   /// outcome except an empty body writes a trace line.
   /// </summary>
   public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      string? htmlText,
      ObjectDefinition? objectDefinition,
      QueryObject? queryObject,
      string? partitionCode,
      HttpWebResponsePayload httpWebResponse,
      ParameterList parameters,
      string url,
      DateTime occurredUtc) {
      ODataErrorProcessingInstructions? result;

      // An empty body returns before any trace is written.
      if (String.IsNullOrEmpty(htmlText)) {
         return null;
      }

      // A body that does not look like JSON, such as an HTML error page, skips parsing, gives null
      // and is traced as unmapped.
      if (DataUtility.IsTextPossiblyJson(htmlText)) {
         try {
            string? schemaFullQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            Models.Error.Root? errorJson;

            try {
               errorJson = JsonConvert.DeserializeObject<Models.Error.Root>(htmlText, BasicJsonUtility.DefaultJsonSerializerSettings);
            }
            catch (Exception ex) {
               // The body, cut to 4096 characters, is attached to the exception's Data before
               // rethrowing. The catch blocks below then trace it and return null instead of
               // letting it escape.
               ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-autotask-error-json", htmlText?.CutOutWithEllipsis(4096), false);

               throw;
            }

            // A body that parses but has no Errors entries gives null, just like a body that can't
            // be parsed.
            if (errorJson is not null && errorJson.Errors?.Any() == true) {
               string code;
               string? message = null;
               string? hint = null;

               string errorText = errorJson.Errors.First();

               // Known texts are matched exactly, or by prefix for those that carry variable
               // details. Any other text falls back to code itgenatr005.
               switch (errorText) {
                  case "The query contains the field:id which is not queryable.": {
                        code = "itgenatr017";

                        break;
                     }
                  case "This entity is only available if Multi-Currency functionality is enabled in this system.": {
                        code = "itgenatr016";

                        break;
                     }
                  case "Object reference not set to an instance of an object.": {
                        code = "itgenatr015";

                        break;
                     }
                  case "The logged in Resource does not have the adequate permissions to query this entity type.":
                  case "The logged in resource does not have the adequate permissions to query this entity type.": {
                        code = "itgenatr014";

                        break;
                     }

                  case null: {
                        code = "itgenatr022";

                        break;
                     }

                  case string s when s.StartsWith("Snapshot isolation transaction failed in database"): {
                        code = "itgenatr018";

                        break;
                     }
                  default:
                     // Handles the thread threshold error and pulls the thread count out of the
                     // text for the trace line. In the example text, " threads has been exceeded."
                     // starts right after "3". The last space before that index sits just in front
                     // of "3", and adding 1 gives the start of "3", so the substring is "3".
                     if (errorText.StartsWith("A REST API call resulted in a request that exceeded the threshold.  The Autotask API thread threshold of")) {
                        code = "itgenatr032";

                        // Example text:
                        // "A REST API call resulted in a request that exceeded the threshold.  The Autotask API thread threshold of 3 threads has been exceeded.  For local sharing please use a separate API Tracking Identifier."
                        int countTextBeginIndex =
                           errorText.LastIndexOf(" threads has been exceeded.");

                        string countText;
                        if (countTextBeginIndex != -1) {
                           int countTextEndIndex =
                              errorText.LastIndexOf(" ", countTextBeginIndex - 1) + 1;

                           if (countTextEndIndex != -1) {
                              countText = errorText.Substring(countTextEndIndex, countTextBeginIndex - countTextEndIndex);
                           }
                           else {
                              countText = "?";
                           }
                        }
                        else {
                           countText = "?";
                        }

                        DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Exceeded number of threads, thread count text is {countText} taken from '{errorText}'.",
                        "itgenatr033"
                        );

                        break;
                     }

                     // Matched by prefix and with a lowercase "currency" below, whereas the
                     // exact-match case above uses "Multi-Currency"; the two spellings give
                     // different codes.
                     if (errorText.StartsWith("Invalid query syntax. Queries are limited to 500 or fewer 'OR' conditions.")) {
                        code = "itgenatr035";

                        break;
                     }
                     if (errorText.StartsWith("Unable to find name in the Company Entity.")) {
                        code = "itgenatr036";

                        break;
                     }
                     if (errorText.StartsWith("This entity is only available if Multi-currency functionality is enabled in this system.")) {
                        code = "itgenatr043";

                        break;
                     }

                     if (errorText.StartsWith("Zone information could not be determined")) {
                        code = "itgenatr044";

                        // Only this error replaces the service text with a translated message that
                        // includes the user's log-on code, and it adds a translated hint shown as
                        // documentation.
                        message = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "fenladex_sql_atr044_msg_par1").FormatSafe(
                           GetUserLogOnCode(owner, executionOptions)
                           );

                        hint = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, "fenladex_sql_atr044_hint");

                        break;
                     }

                     code = "itgenatr005";

                     DraritixTrace.WriteLine(
                     owner,
                     executionOptions,
                     $"Fallback to default message code '{code}' for Autotask error.",
                     "itgenatr019",
                     parameter1: errorText
                     );

                     break;
               }

               // When message is null, the error text joins all entries of Errors with line
               // breaks.
               result = new ODataErrorProcessingInstructions(
                  new OData3Error(
                     owner,
                     executionOptions,
                     code,
                     message ?? StringifyFormat.JoinNull(Environment.NewLine, errorJson.Errors),
                     null,
                     null,
                     documentation: hint,
                     occurredUtc: occurredUtc,
                     providerName: Name,
                     objectName: schemaFullQualifiedName,
                     partitionCode: partitionCode
                  )
               );
            }
            else {
               result = null;
            }
         }
         catch (JsonSerializationException ex) {
            // The three catch blocks differ only in their trace text and code; each leaves result
            // null.
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               $"Error parsing error response as Autotask error to JSON. Exception: {ex}",
               "itgenatr040");

            result = null;
         }
         catch (JsonReaderException ex) {
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               $"Error reading JSON as Autotask error. Exception: {ex}",
               "itgenatr041");

            result = null;
         }
         catch (Exception ex) {
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               $"Other error parsing error response as Autotask error to JSON. Exception: {ex}",
               "itgenatr042");

            result = null;
         }
      }
      else {
         result = null;
      }

      // Both outcomes are traced with the body cut to 512 characters.
      if (result is not null) {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Mapped AutoTask error to {result.Label}, from {htmlText?.CutOutWithEllipsis(512)}",
            "itgenatr029");
      }
      else {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Could not map text to AutoTask error: " + htmlText?.CutOutWithEllipsis(512),
            "itgenatr030");
      }

      return result;
   }

   /// <summary>
   /// Backing field of FileTree; every file operation below reads it through that property.
   /// </summary>
   private FileManagementTree fileManagementTree;

   private FileManagementTree FileTree {
      // While the field is null, each file operation throws NotSupportedException.
      get => fileManagementTree ?? throw new NotSupportedException("The file view of Autotask (its FileManagementHost) is in no file of the build.");
   }

   public IReadOnlyList<FileManagementEntry> ListFolder(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string folderPath) {

      // This and each method below forward their arguments unchanged to the file tree and return
      // its result.
      return FileTree.ListFolder(owner, executionOptions, folderPath);
   }

   public byte[] ReadFile(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string filePath,
      string? version,
      long offset,
      int length) {

      return FileTree.ReadFile(owner, executionOptions, filePath, version, offset, length);
   }

   public FileManagementEntry WriteFile(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string filePath,
      long offset,
      long size,
      byte[] data,
      bool newVersion) {

      return FileTree.WriteFile(owner, executionOptions, filePath, offset, size, data, newVersion);
   }

   public FileManagementEntry CreateFolder(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string folderPath) {
      return FileTree.CreateFolder(owner, executionOptions, folderPath);
   }

   public void Delete(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string path) {
      FileTree.Delete(owner, executionOptions, path);
   }

   public FileManagementEntry Move(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string sourcePath,
      string targetPath) {

      return FileTree.Move(owner, executionOptions, sourcePath, targetPath);
   }

   public FileManagementChanges GetChanges(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string? cursor) {

      return FileTree.GetChanges(owner, executionOptions, cursor);
   }

   public bool IsReadOnly(
      GlobalState owner,
      ExecutionOptions executionOptions) {

      // The owner and options arguments are not used here; the answer comes from the tree's
      // property alone.
      return FileTree.IsReadOnly;
   }

   #region Throughput

   public static StaticThroughputTable StaticThroughputOfAutoTaskProvider => null; // its measured figures (StaticThroughputHolder2) are in no file
   /// <summary>
   /// The override returns the static property, so callers that use the type and callers that use
   /// an instance get the same table.
   /// </summary>
   public override StaticThroughputTable StaticThroughput => StaticThroughputOfAutoTaskProvider;
   #endregion
}
