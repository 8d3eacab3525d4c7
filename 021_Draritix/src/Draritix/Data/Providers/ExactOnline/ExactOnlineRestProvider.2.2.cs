/*
 * Checks the rate-limit figures reported for an Exact Online call and either lets the call
 * proceed, slows it down or stops it with a user-facing validation error.
 * RaiseWhenOutOfHardApiUseLimits resolves a readable partition label, throws when the daily
 * remaining count is under the hard minimum, and shrinks the partition's slot-based rate limiter
 * and sleeps when the minutely quota is used up. Three nested catch blocks enrich any exception
 * with diagnostic Data before rethrowing it. The remaining members serve a thumbnail table
 * function for the current user, keep the "division" parameter out of URLs and build per-division
 * result information.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Draritix.Basics;
using Draritix.Data.Providers.Generics;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.SqlMetadata;
using Draritix.Data.Providers.Udf;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Principal class for Exact Online providers.
/// </summary>
public partial class ExactOnlineRestProvider : ODataWithOAuthProvider
{
  /// <summary>
  /// Raise exception in case of out of hard limit.
  /// </summary>
  protected override void RaiseWhenOutOfHardApiUseLimits(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode, RateLimitInfo rateLimitInfo, string payload, ObjectDefinition objectDefinition, Dictionary<string, string> headers)
  {
    // Outer guard: any exception from below, including the validation exceptions thrown on
    // purpose, gets rate-limit figures, non-sensitive request headers, partition code, payload and
    // table name attached before it is rethrown.
    try
    {
      // Without rate-limit information nothing is checked and the method returns without throwing.
      if (rateLimitInfo is not null)
      {
        (ActionResultStatus, PartitionInfo) boundingBoxResult;
        // The partition list is only fetched when partitions are not already being retrieved;
        // otherwise the lookup result is forced to Error with no info, so the label falls back to
        // the code below.
        if (!IsRetrievingPartitions)
        {
          boundingBoxResult = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Raise out of hard API limit not possible since provider not open.", "itgeneor665");
          boundingBoxResult = (ActionResultStatus.Error, null);
        }

        // This is the key into the per-partition rate limiter: a null code maps to "DEFAULT",
        // while an empty code stays empty here even though its label becomes "DEFAULT".
        var partition = partitionCode??"DEFAULT";

        try
        {
          string partitionLabel;
          // Label choice, first match wins: an empty code gives "DEFAULT", retrieving partitions
          // gives the code itself, a failed lookup before the provider or kpc is after opened
          // gives the code itself, and otherwise the label is looked up in the partition list.
          if (string.IsNullOrEmpty(partitionCode))
          {
            partitionLabel = "DEFAULT";
          }
          else if (IsRetrievingPartitions)
          {
            partitionLabel = partitionCode;
          }
          //
          // Also skip when not after opening provider since exception would be raised again.
          //
          else if (boundingBoxResult.Item1 == ActionResultStatus.Error && (!IsAfterOpened || !kpc.IsAfterOpened))
          {
            partitionLabel = partitionCode;
          }
          else
          {
            // Each way the lookup can fail has its own error code, so a trace shows which check
            // failed: unsuccessful status, no info, no partition list, code not in the list, or a
            // null entry.
            if (!boundingBoxResult.Item1.IsSuccessState())
            {
              throw new DraritixSystemException(owner, executionOptions, "itgeneor359", "Unable to retrieve partition information on '" + partitionCode + "'.");
            }

            if (boundingBoxResult.Item2 is null)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgeneor395", "Unable to retrieve partition information on '" + partitionCode + "'.");
            }

            if (boundingBoxResult.Item2.Partitions is null)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgeneor313", "Unable to retrieve partition information on '" + partitionCode + "'.");
            }

            if (!boundingBoxResult.Item2.Partitions.TryGet(owner, executionOptions, partitionCode, out var partitionTmp))
            {
              throw new DraritixSystemException(owner, executionOptions, "itgeneor384", "Unable to retrieve partition information on '" + partitionCode + "' from partition list.");
            }

            if (partitionTmp is null)
            {
              throw new DraritixSystemException(owner, executionOptions, "itgeneor385", "Unable to retrieve partition information on '" + partitionCode + "' from null partition in partition list.");
            }

            // The looked-up label replaces the raw code in user messages and in the rate limiter.
            partitionLabel = partitionTmp.Label;
          }

          // Inner guard: attaches the resolved label to any exception from the limit checks, which
          // is more readable than the code.
          try
          {
            // The daily check only fires below MinimumNumberPartitionApiCallsRemainingHardLimit,
            // and every path inside it throws; when it passes, control moves on to the minutely
            // check.
            if (rateLimitInfo.DailyLastRemaining < MinimumNumberPartitionApiCallsRemainingHardLimit)
            {
              // With nothing left today, the daily limit picks the message: 0 gives eor393, 1 to
              // 500 gives eor394 naming the limit, and anything higher gives eor229. For example,
              // remaining 0 with limit 300 ends in eor394.
              if (rateLimitInfo.DailyLastRemaining == 0)
              {
                //
                // Combination with free quota?
                //
                if (rateLimitInfo.DailyLimit == 0)
                {
                  throw new ValidationException(owner, executionOptions, "itgeneor393"
                                         , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor393_user_message_par1").FormatSafe(partitionLabel)
                                         , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor393_hint")
                                         , null
                                         , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                     );
                }

                if (rateLimitInfo.DailyLimit <= 500)
                {
                  throw new ValidationException(owner, executionOptions, "itgeneor394"
                                         , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor394_user_message_par2").FormatSafe(partitionLabel, rateLimitInfo.DailyLimit)
                                         , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor394_hint")
                                         , null
                                         , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                     );
                }

                throw new ValidationException(owner, executionOptions, "itgeneor229"
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor229_user_message_par1").FormatSafe(partitionLabel)
                                       , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor229_hint_par1").FormatSafe(rateLimitInfo.DailyLimit)
                                       , null
                                       , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                     );
              }

              // Some calls remain but fewer than the minimum, so eor192 reports the remaining
              // count together with the daily limit.
              throw new ValidationException(owner, executionOptions, "itgeneor192"
                                     , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor192_user_message_par2").FormatSafe(partitionLabel, rateLimitInfo.DailyLastRemaining)
                                     , ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor192_hint_par1").FormatSafe(rateLimitInfo.DailyLimit)
                                     , null
                                     , objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                                   );
            }

            // The minutely step runs only when the last remaining count is exactly zero; a
            // positive count skips both the limiter adjustment and the sleep.
            if (rateLimitInfo.MinutelyLastRemaining == 0)
            {
              if (this.PartitionSlotbasedRateLimit is not null)
              {
                // The limiter is fetched or created by the partition key, with the readable label.
                var rateLimiter = this.PartitionSlotbasedRateLimit.GetOrAddPartition(owner, executionOptions, partition, partitionLabel);
                if (rateLimiter is not null)
                {
                  if (rateLimitInfo.MinutelyLimit is not null)
                  {
                    // The cast truncates toward zero, so the slot count ends a few percent under
                    // the server limit; for example, a minutely limit of 60 gives 60 / 1.034 ≈
                    // 58.03, so 58 slots.
                    var maximum = (long) (rateLimitInfo.MinutelyLimit.Value / 1.034m);

                    // Note original value.
                    var originalCount = rateLimitInfo.MinutelyLimit.Value;
                    // The limiter is replaced only when it has more slots than the maximum, so it
                    // can shrink but is never enlarged here. The new limiter keeps the old
                    // durations and label and also gets the server's original minutely limit.
                    if (rateLimiter.NumberOfSlotsInPeriod > maximum)
                    {
                      DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Reduce partition-based rate limiter length from {PartitionSlotbasedRateLimitSlots:N0} to {maximum:N0} slots by replacing the rate limiter.",
                        "itgeneor572",
                        null,
                        null,
                        null,
                        maximum,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        PartitionSlotbasedRateLimitSlots);

                      // Reduce the number of slots in the list.
                      this.PartitionSlotbasedRateLimit[partition] =
                        new SlotbasedRateLimit(
                          owner, executionOptions, rateLimiter.DurationPeriodMs, rateLimiter.DurationPeriodSpecificationMs,
                          maximum, originalCount,
                          rateLimiter.Label
                        );
                    }
                  }
                }
              }

              // Rate limited now since slots could be scarce.
              if (PartitionSlotbasedRateLimitLengthMs > 0)
              {
                // Runs whether or not a limiter exists or was replaced, and blocks the calling
                // thread for the configured length; a length of zero or less skips the wait.
                ThreadUtility.Sleep(owner, executionOptions, sqlExecutionStep, PartitionSlotbasedRateLimitLengthMs, "itgeneor709", partitionCode);
              }
            }
          }
          catch (Exception ex)
          {
            // Betere label dan de code.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-partition-label",
              partitionLabel, false);
            // A bare throw keeps the original stack trace after the label is attached.
            throw;
          }
        }
        catch (Exception e)
        {
          // Allow analyzis of exception and surround exception calling code.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-status",
            boundingBoxResult.Item1, false);

          // When partition info was obtained, the number of partition codes and the first code are
          // attached; the codes are materialized once into an array for both.
          if (boundingBoxResult.Item2 is not null)
          {
            var codes = boundingBoxResult.Item2.Partitions?.PartitionCodes?.ToArray();
            if (codes is not null)
            {
              e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-partition-count",
                codes.Count(), false);
              if (codes.Length > 0)
              {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-partition-first",
                  codes[0], false);
              }
            }
          }

          throw;
        }
      }
    }
    catch (Exception e)
    {
      // Reset and first-established times are stored as yyyyMMddHHmmssfff strings, or null when
      // not set.
      if (rateLimitInfo is not null)
      {
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-partition",
                rateLimitInfo.PartitionCode, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-daily-limit",
              rateLimitInfo.DailyLimit, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-daily-remaining",
              rateLimitInfo.DailyLastRemaining, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-daily-reset-utc",
              rateLimitInfo.DailyResetDateUtc?.ToString("yyyyMMddHHmmssfff"), false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-daily-limit-first",
              rateLimitInfo.FirstDailyLimitRemaining, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-minutely-limit",
              rateLimitInfo.MinutelyLimit, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-minutely-remaining",
              rateLimitInfo.MinutelyLastRemaining, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-minutely-limit-first",
              rateLimitInfo.FirstMinutelyLimitRemaining, false);
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-rate-limit-established-first",
              rateLimitInfo.FirstEstablishedUtc?.ToString("yyyyMMddHHmmssfff"), false);
      }

      if (headers is not null)
      {
        foreach (var header in headers)
        {
          // Headers that HttpHelper reports as security-sensitive are skipped; every other header
          // becomes its own Data entry whose key is the header name with a fixed prefix.
          if (!HttpHelper.IsHttpHeaderNameSecuritySensitive(owner, executionOptions, header.Key))
          {
            e.Data.AddOrKeepUntyped(owner, executionOptions,
              "draritix-exact-http-request-header-" + header.Key, header.Value, false);
          }
        }
      }

      // Unlike the rate-limit entries, partition code, payload and table name are attached to
      // every failure.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-partition-code",
            partitionCode, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-payload",
            payload, false);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-raise-out-hard-table-name",
            objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
           , false);

      throw;
    }
  }

  /// <summary>
  /// The Exact Online Cache market level cache is a best effort cache.
  /// </summary>
  private CacheSettings GetMarketLevelCacheSettings(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Starts from the predefined all-user, 366-day settings and merges in the
    // market-level-preferred cache type and whether the data source is public.
    return PredefinedCacheSettings.AllUserEnabledMax366DaysSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.MarketLevelPreferred, IsPublicDataSource);
  }

  /// <summary>
  /// Retrieves the message used to report an exception because of an incorrect username/password combination.
  /// </summary>
  protected override string GetInvalidPasswordMessage()
  {
    // Returns a translation key rather than message text, in the same fenladex_ key style used
    // with GetTranslationOfKey above.
    return "fenladex_eol_incorrect_user_pwd";
  }

  /// <summary>
  /// Table functions to retrieve information regarding this provider instance.
  /// </summary>
  /// <param name="owner">For tracing and validation scope.</param>
  /// <param name="executionOptions">Tracing configuration.</param>
  /// <param name="sqlExecutionStep">For tracing</param>
  /// <param name="action">The table function to execute.</param>
  /// <param name="parameters">The parameters for the table function.</param>
  /// <param name="callSafeNameOverrule">How the table function was accessed in SQL</param>
  /// <returns>Status and result set of the table function.</returns>
  public override (ActionResultStatus, ResultSet) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
  {
    // GetCurrentUserThumbnail is only served here while the provider is opened; every other
    // action, and any action while not opened, goes to the base class.
    ActionResultStatus result;
    ResultSet table;
    if (IsOpened)
    {
      if (action == "GetCurrentUserThumbnail")
      {
        // The three columns (mime type, raw bytes, picture URL) get ordinals 0, 1 and 2 from the
        // post-increment.
        var columns = new DatabaseColumnDefinitionCollection(3);
        {
          var ordinal = 0;
          columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, ordinal++, "mimeType", "string", "varchar2"));
          columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, ordinal++, "bytes", "byte[]", "blob"));
          columns.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, ordinal++, "pictureUrl", "string", "varchar2"));
        }

        var values = new List<ISparseArray>(1);
        // The result always has exactly one row: filled from kpmeForUser when it is set, and all
        // nulls otherwise.
        if (this.kpmeForUser is { } entity)
        {
          ISparseArray row = new SparseArray(owner, executionOptions, 3);
          // The mime type is built from the stored format, so "png" gives "image/png".
          row.Add("image/" + entity.ThumbnailPictureFormat);
          // An empty stored thumbnail yields null rather than an empty byte array; otherwise the
          // base64 text is decoded to bytes.
          row.Add(string.IsNullOrEmpty(entity.ThumbnailPicture) ? null : Encryption.FromBase64String(owner, executionOptions, entity.ThumbnailPicture));
          row.Add(entity.PictureUrl);
          values.Add(row);
        }
        else
        {
          ISparseArray row = new SparseArray(owner, executionOptions, 3);
          row.Add(null);
          row.Add(null);
          row.Add(null);
          values.Add(row);
        }

        table = new ResultSet(
          owner, executionOptions, this.Manager, columns, values);

        result = ActionResultStatus.Successful;
      }
      else
      {
        (result, table) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
      }
    }
    else
    {
      (result, table) = base.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
    }
    return (result, table);
  }

  /// <summary>
  /// URL relevant?
  /// </summary>
  /// <param name="par">Parameter to check.</param>
  /// <returns>true if the parameter is relevant for the URL</returns>
  protected override bool TableFunctionParameterIsUrlRelevant(TableFunctionParameter par)
  {
    // Every parameter except "division" counts toward the URL; the comparison is case-sensitive,
    // so "Division" would still count.
    return par.Name != "division";
  }

  /// <summary>
  /// Build the additional result information for a division.
  /// </summary>
  /// <param name="owner">Statement-level context.</param>
  /// <param name="executionOptions">The tracing settings to use.</param>
  /// <param name="interfaceUrl">The URL of the interface.</param>
  /// <param name="partition">The division; may be null.</param>
  private AdditionalResultInformation GetDivisionAdditionalResultInformation(GlobalState owner, ExecutionOptions executionOptions, string interfaceUrl, Partition partition)
  {
    AdditionalResultInformation result;

    // With a division, its code must convert to an integer; a failure is rethrown as eor628 with
    // the original exception as inner exception and the raw code in its Data.
    if (partition is not null)
    {
      int? divisionNumber;
      try
      {
        divisionNumber = DataUtility.ConvertToInt32(owner, executionOptions, partition.Code);
      }
      catch (Exception ex)
      {
        var exception = new DraritixSystemException(owner, executionOptions, "itgeneor628", "Could not parse the division code '" + partition.Code + "'.", null, null, null, ex);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-division-number", partition.Code, false);
        throw exception;
      }

      // The capacity of 14 matches the 14 keys added below.
      result = new AdditionalResultInformation(14);
      result.AddSafe(owner, executionOptions, "INTERFACE_URL", interfaceUrl);

      result.AddSafe(owner, executionOptions, "DIVISION", divisionNumber);
      result.AddSafe(owner, executionOptions, "DIVISIONLABEL", partition.Label);
      // Bedrijfsspecifieke eigenschappen
      result.AddSafe(owner, executionOptions, "DIVISIONSHORTNAME", DataUtility.ConvertToLong(owner, executionOptions, partition.ShortName));
      result.AddSafe(owner, executionOptions, "DIVISIONNAME", partition.Name);
      result.AddSafe(owner, executionOptions, "DIVISIONOWNERCOMPANYGUID", partition.OwnerCompanyGuid);
      result.AddSafe(owner, executionOptions, "DIVISIONOWNERCOMPANYNAME", partition.OwnerCompanyName);
      result.AddSafe(owner, executionOptions, "DIVISIONOWNERCOMPANYCODE", partition.OwnerCompanyCode);
      result.AddSafe(owner, executionOptions, "DIVISIONCOMPANYNAME", partition.CompanyName);
      result.AddSafe(owner, executionOptions, "DIVISIONCOMPANYRSINNUMBER", partition.CompanyRsinNumber);
      result.AddSafe(owner, executionOptions, "DIVISIONCOMPANYVATNUMBER", partition.CompanyVatNumber);
      result.AddSafe(owner, executionOptions, "DIVISIONCOMPANYWAGETAXNUMBER", partition.CompanyWageTaxNumber);
      result.AddSafe(owner, executionOptions, "DIVISIONCOMPANYCOCNUMBER", partition.CompanyCoCNumber);
      result.AddSafe(owner, executionOptions, "DIVISIONCOMPANYIBANNUMBER", partition.CompanyIbanNumber);
    }
    else
    {
      // Without a division only two keys are added, and DIVISION is added with an explicit null so
      // the key is still present.
      result = new AdditionalResultInformation(2);
      result.AddSafe(owner, executionOptions, "INTERFACE_URL", interfaceUrl);
      result.AddSafe(owner, executionOptions, "DIVISION", null);
    }

    return result;
  }
}
