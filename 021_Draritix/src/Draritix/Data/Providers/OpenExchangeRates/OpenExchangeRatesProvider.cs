/*
 * Fetches JSON rows from an exchange rate HTTP service for one partition and yields them lazily.
 * It validates the partition, then builds the request URL: it substitutes the partition code, adds
 * the app_id query argument from apiKey and fills {name} placeholders from the parameters. It then
 * requests pages in a loop, each call returning that page's rows plus a URL to requery. Looping
 * stops when that URL is empty or the query's row limit has been reached.
 */
using System.Globalization;

using Draritix.Basics;

using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenExchangeRates;

/// <summary>
/// Provider to Open Exchange Rates.
/// </summary>
public partial class OpenExchangeRatesProvider
    : JsonProviderFromHttpBase {
  /// <summary>
  /// Iterator method, so no validation or request happens until the caller starts enumerating the
  /// result.
  /// </summary>
  protected override IEnumerable<NamedArray> FetchDataOnePartition(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string serviceUrl,
      string partitionCode,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      SqlExecutionStep sqlExecutionStep,
      string callSafeNameOverrule,
      HashSet<string> selectFields,
      NamedArrayPool namedArrayPool
  )
  {
    var partition = ValidatePartitionUse(
      owner,
      executionOptions,
      sqlExecutionStep,
      partitionCode,
      objectDefinition,
      queryObject,
      parameters,
      true
    );

    string fullServiceUrl;

    if (!string.IsNullOrEmpty(ServiceUrlPartitionPlaceHolder))
    {
      fullServiceUrl =
          serviceUrl.Replace(ServiceUrlPartitionPlaceHolder, partitionCode);
    }
    else
    {
      fullServiceUrl = serviceUrl;
    }

    // An existing query string gets app_id spliced in front of its arguments:
    // "rates.json?base=USD" becomes "rates.json?app_id=KEY&base=USD". Otherwise "?app_id=KEY" is
    // appended.
    fullServiceUrl = fullServiceUrl.Contains("?")
      ? fullServiceUrl.Replace("?", $"?app_id={apiKey}&")
      : $"{fullServiceUrl}?app_id={apiKey}";

    if (parameters != null)
    {
      foreach (var parameter in parameters)
      {
        // Parameters whose {Name} placeholder does not occur in the URL are skipped.
        if (!fullServiceUrl.Contains($"{{{parameter.Name}}}"))
        {
          continue;
        }

        if (parameter.DotnetDataType == "datetime")
        {
          // A date parameter without a value raises error itgenoer011 rather than leaving the
          // placeholder in the URL.
          var dateValue =
              parameter.Value
              ?? throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenoer011",
                "Missing value of date parameter '" + parameter.Name + "'."
              );

          // For the ohlc object the date becomes a UTC-style timestamp with seconds fixed at 00.
          // Other objects get only the day part.
          if (objectDefinition.CallSafeName == "ohlc")
          {
            fullServiceUrl =
                fullServiceUrl.Replace(
                  $"{{{parameter.Name}}}",
                  ((DateTime)dateValue).ToString("yyyy-MM-ddTHH:mm:00Z", CultureInfo.InvariantCulture)
                );
          }
          else
          {
            fullServiceUrl =
                fullServiceUrl.Replace(
                  $"{{{parameter.Name}}}",
                  ((DateTime)dateValue).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                );
          }
        }
        else
        {
          // A null value makes Replace remove the placeholder, leaving nothing in its place.
          fullServiceUrl =
              fullServiceUrl.Replace(
                $"{{{parameter.Name}}}",
                parameter.Value?.ToString()
              );
        }
      }
    }

    var partitionResult = new AdditionalResultInformation();

    // The row count and row index are passed by ref, so they keep counting across all pages of
    // this partition.
    long totalRowCount = 0;

    var rowIndex = 0;

    while (!string.IsNullOrEmpty(fullServiceUrl))
    {
      var infos = new List<NamedArray>();

      // Rows are added to infos. The second tuple element is the next page's URL, and a null or
      // empty value ends the loop.
      var (_, fullServiceUrlToRequery)
          = GetAndReadTextFromServiceResponse(
            owner,
            executionOptions,
            sqlExecutionStep,
            infos,
            basePath,
            allFieldTypes,
            fullServiceUrl,
            partition?.Code,
            objectDefinition,
            fields,
            queryObject,
            parameters,
            ref rowIndex,
            ref totalRowCount,
            partitionResult,
            callSafeNameOverrule,
            true,
            false,
            selectFields,
            out _,
            out _,
            namedArrayPool
          );

      fullServiceUrl =
          fullServiceUrlToRequery;

      foreach (var result in infos)
      {
        yield return result;
      }

      // The limit is checked only after a whole page has been yielded, so the total may exceed the
      // requested number of rows.
      if (queryObject?.EffectiveMaximumNumberOfRows
          is long
          requestedNumberOfRows &&
          totalRowCount >= requestedNumberOfRows)
      {
        DraritixTrace.WriteLine(owner,
          executionOptions,
          $@"Requested number of rows {queryObject.EffectiveMaximumNumberOfRows:N0} has been fetched: {totalRowCount:N0} rows.",
          "itgenoer003",
          LoggingLevel.Debug,
          quantity: totalRowCount,
          objectName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
        );

        fullServiceUrl = null;
      }
    }
  }
}
