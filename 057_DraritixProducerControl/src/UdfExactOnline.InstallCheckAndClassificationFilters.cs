/*
 * Adds to UdfExactOnline an installation check for Exact Online connections and helpers that build
 * cached lookups and filters. IsInstalled walks the active Exact Online providers and stops at the
 * first failed condition; otherwise the base class decides. GetDependentClassificationCodes and
 * GetEolXmlFilterGroupForJournalTypeGlAccounts share a pattern. Each resolves the division through
 * GetActivePartition and fingerprints its inputs. Each returns a hit from UdfFunctionCache, or
 * else fetches rows through the connection manager, builds the result and stores it under that
 * fingerprint. CreateValueFilter turns a filter text into lazily produced string predicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Producer.Data;
using Draritix.Producer.UDF;

namespace Draritix.Producer.Control;

/// <summary>
///   Class with public functions (labeled as User Defined Function).
/// </summary>
public partial class UdfExactOnline : UdfBase
{
  /// <summary>
  /// Checks run per provider in a fixed order: REST use, XML use, opened, then table metadata. The
  /// first failing check of the first failing provider is the answer returned. With no Exact Online
  /// provider, or no data context, the base check alone decides.
  /// </summary>
  internal override UdfCheckAnswer
    IsInstalled(Basics.GlobalState owner, ExecutionOptions executionOptions)
  {
    // The null-conditional chain short-circuits the whole expression, including OfType, so a
    // missing data context or connection manager leaves providers null rather than throwing.
    IEnumerable<ExactOnlineProvider> providers =
      DataContext.Current
      ?.GetConnectionManager(owner, executionOptions)
      ?.GetActiveDataProvidersSortedByPreference(owner,
        executionOptions).OfType<ExactOnlineProvider>();

    if (providers != null)
    {
      foreach (ExactOnlineProvider provider in providers)
      {
        if (!provider.UseRestProvider)
        {
          return
            new UdfCheckAnswer(
              false,
              "itgenuck001",
              ""
            );
        }

        if (!provider.UseXmlProvider)
        {
          return
            new UdfCheckAnswer(
              false,
              "itgenuck002",
              ""
            );
        }

        if (!provider.IsOpened)
        {
          return
            new UdfCheckAnswer(
              false,
              "itgenuck261",
              "Exact Online connection is not open."
            );
        }

        // Passing null as the filter asks for all container metadata; an empty sequence means the
        // connection exposes no tables and fails with itgenuck262.
        if (!provider
               .GetDataContainerMetadata(owner, executionOptions, null)
               .Any())
        {
          return
            new UdfCheckAnswer(
              false,
              "itgenuck262",
              "Exact Online connection has no tables registered."
            );
        }
      }
    }

    // Reached only when every Exact Online provider passed all four checks, or when there were
    // none to check.
    return base.IsInstalled(owner, executionOptions);
  }

  #region Building blocks
  /// <summary>
  /// Returns the child codes linked to classificationCode in the member classification table for
  /// the division and reporting scheme. It uses two cache levels. The per-code set is stored under
  /// a fingerprint that includes the code. The whole fetched result set is stored under a key
  /// without it, so one fetch serves every classification code of the same division, scheme and
  /// level count.
  /// </summary>
  private static
    HashSet<string>
    GetDependentClassificationCodes(
      Basics.GlobalState owner,
      ExecutionOptions executionOptions,
      string divisionCode,
      string reportingSchemeCode,
      string classificationCode,
      long classificationLevels
    )
  {
    DateTime
      fullMethodStart =
        DateTime.UtcNow;

    try
    {
      // The resolved division replaces the argument, so the fingerprints, the query filter and the
      // exception data all use it; if this call throws, the catch records the value as passed in.
      divisionCode =
        UdfExactOnline
          .Current
         .GetActivePartition(
            owner,
            executionOptions,
            divisionCode
          );

      // The classification code is validated before the scheme code, so when both are missing the
      // caller sees itgenude012.
      if (string.IsNullOrEmpty(classificationCode))
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgenude012",
            $"Classification code missing."
          );
      }

      if (string.IsNullOrEmpty(reportingSchemeCode))
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            "itgenude013",
            $"Reporting scheme code missing for division '{divisionCode}' when determining list of accounts for classification '{classificationCode}'."
          );
      }

      string
        fingerprint =
          UdfUtilities.GetFingerprint(
            owner,
            executionOptions,
            nameof(GetDependentClassificationCodes),
            divisionCode,
            reportingSchemeCode,
            classificationLevels,
            classificationCode
          );

      // When cache reading is disabled the per-code lookup is skipped and the method recomputes,
      // although it still stores its result at the end; the shared result-set lookup further down
      // does not consult this flag.
      StorageEntry<UdfFunctionCacheEntryValue>?
        entry =
          UdfHub.IsCacheReadEnabled == false
            ? null
            : UdfFunctionCache
             .Current
             .LookupEntry(fingerprint);

      UdfFunctionCacheEntryValue?
        cachedEntryValue =
          entry?.Value;

      if (cachedEntryValue != null)
      {
        // A cached value of another type yields null here rather than a recomputation.
        return
          cachedEntryValue.ReturnValue as HashSet<string>;
      }

      // The case-sensitive comparer keeps codes that differ only in letter case as separate
      // members.
      HashSet<string>
        result =
          new(GenericDataComparer.CaseSensitiveVariant);

      string
        tableName =
          "GLClassificationMemberClassifications";

      // A level count of 1 returns a set holding only the requested code: no query runs, no timing
      // trace is written, and the set is still cached under the per-code fingerprint.
      if (classificationLevels == 1)
      {
        // This class can be written as data, but for performance reasons we implement it explicitly.
        // Micro benchmark on customer data showed performance gain from 803 ms to 0 ms.
        result
         .Add(classificationCode);
      }
      else
      {
        // This key omits classificationCode, so the fetched rows are shared by every code looked
        // up for the same division, scheme and level count.
        string
          cacheMemberClassificationsKey =
            UdfUtilities.GetFingerprint(
              owner,
              executionOptions,
              nameof(GetDependentClassificationCodes),
              divisionCode,
              reportingSchemeCode,
              classificationLevels
            );

        StorageEntry<UdfFunctionCacheEntryValue>?
          storageEntry =
            UdfFunctionCache
              .Current
             .LookupEntry(
                cacheMemberClassificationsKey
              );

        ResultSet?
          cachedResultSet =
            storageEntry?.Value
                        ?.ReturnValue as
              ResultSet;

        // On a miss the table is queried once and the whole result set is cached before filtering,
        // including an empty one.
        if (cachedResultSet == null)
        {
          string
            fqTableName =
              QueryTableSoap(
                tableName
              );

          EntityFieldCollection
            tableEntityFields =
              UdfUtilities.GetEntityFieldsOfTable(
                owner,
                executionOptions,
                null,
                Data.DataContext
                    .Current
                   .GetConnectionManager(
                      owner,
                      executionOptions
                    ),
                fqTableName
              );

          // The select order fixes the row layout used below: index 0 is the child code and index
          // 1 is the code it is matched against.
          QueryObject
            getClassificationMemberClassificationsQueryObject =
              new()
              {
                SelectFields =
                [
                  tableEntityFields
                    [
                      "CHILD_CODE_ATTR"
                    ],
                  tableEntityFields
                    [
                      "CODE_ATTR"
                    ]
                ]
              };

          // Zero disables the depth filter; for example, 3 keeps only rows whose DEPTH_DISTANCE is
          // 3 or more.
          if (classificationLevels != 0)
          {
            getClassificationMemberClassificationsQueryObject.AddFilter(
              owner,
              executionOptions,
              tableEntityFields
                [
                  "DEPTH_DISTANCE"
                ],
              CompareOperator
               .MoreThanOrEqual,
              classificationLevels
            );
          }

          if (!string.IsNullOrEmpty(reportingSchemeCode))
          {
            getClassificationMemberClassificationsQueryObject.AddFilter(
              owner,
              executionOptions,
              tableEntityFields
                [
                  "SCHEME_CODE_ATTR"
                ],
              CompareOperator
               .Equals,
              reportingSchemeCode
            );

            // The same scheme code is applied twice, once to the table's SCHEME_CODE_ATTR field
            // and once to ReportingSchemeCodeColumn.
            getClassificationMemberClassificationsQueryObject.AddFilter(
              owner,
              executionOptions,
              ReportingSchemeCodeColumn,
              CompareOperator
               .Equals,
              reportingSchemeCode
            );
          }

          getClassificationMemberClassificationsQueryObject.AddFilter(
            owner,
            executionOptions,
            tableEntityFields
              [
                DivisionFieldName
              ],
            CompareOperator.Equals,
            divisionCode
          );

          cachedResultSet =
            Data.DataContext
                .Current
               .GetConnectionManager(
                  owner,
                  executionOptions
                )
               .Fetch(
                  owner,
                  executionOptions,
                  null,
                  tableEntityFields,
                  getClassificationMemberClassificationsQueryObject
                );

          UdfFunctionCacheEntryValue
            valueToCache =
              new(
                cacheMemberClassificationsKey,
                cachedResultSet
              );

          StorageEntry<UdfFunctionCacheEntryValue>
            cacheEntry =
              new(
                valueToCache,
                null,
                valueToCache
                 .GetEstimatedSizeBytes()
              );

          UdfFunctionCache
           .Current
           .Store(
              owner,
              executionOptions,
              cacheMemberClassificationsKey,
              cacheEntry
            );
        }

        // The pattern also guards against a null result set, leaving the set empty in that case.
        if (cachedResultSet is { Data.Count: > 0 })
        {
          foreach (ISparseArray ccnChildParentPair in
                 cachedResultSet.Data)
          {
            // The match is ordinal and case-sensitive. Example: rows (A1, A), (A2, A), (B1, B)
            // with code A give the set {A1, A2}.
            if (string.Equals(
                  DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    ccnChildParentPair[1]
                  ),
                  classificationCode
                ))
            {
              result
               .Add(
                  DataBasicUtility.ConvertToString(
                    owner,
                    executionOptions,
                    ccnChildParentPair[0]
                  )
                );
            }
          }
        }

        // Timing starts at method entry, so it includes partition resolution, both cache lookups
        // and any fetch.
        double
          clientSideElapsedTime =
            (DateTime.UtcNow
               - fullMethodStart)
            .TotalMilliseconds;

        DraritixTrace
         .WriteLine(
            owner,
            executionOptions,
            string.Format(
              "Retrieval of dependent classifications for GL reporting scheme '{0}' classification '{1}' took {2:N0} ms.",
              reportingSchemeCode,
              classificationCode,
              clientSideElapsedTime
            ),
            "itgenude068",
            null,
            null,
            clientSideElapsedTime,
            null,
            LoggingLevel.Debug
          );
      }

      // Stored under the per-code fingerprint, so a later call with the same four inputs returns
      // this set directly.
      UdfFunctionCacheEntryValue
        valueToCacheResult =
          new(
            fingerprint,
            result
          );

      StorageEntry<UdfFunctionCacheEntryValue>
        cacheEntryToStore =
          new(
            valueToCacheResult,
            null,
            valueToCacheResult.GetEstimatedSizeBytes()
          );

      UdfFunctionCache
        .Current
       .Store(
          owner,
          executionOptions,
          fingerprint,
          cacheEntryToStore
        );

      return
        result;
    }
    catch (Exception ex)
    {
      // Each input is attached to the exception's Data under its own key before rethrowing, so the
      // failing division, scheme, code and level count travel with the error.
      ex.Data
       .AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-get-dep-ccncode-division-code",
          divisionCode
        );

      ex.Data
       .AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-get-dep-ccncode-reporting-scheme-code",
          reportingSchemeCode
        );

      ex.Data
       .AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-get-dep-ccncode-classification-code",
          classificationCode
        );

      ex.Data
       .AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-get-dep-ccncode-classification-levels",
          classificationLevels
        );

      // The bare throw keeps the original stack trace.
      throw;
    }
  }
  #endregion // Building blocks

  #region GL transactions
  /// <summary>
  ///   Creates a filter group to find the GL accounts (special kind G/L dimension code) with a specific journal type
  ///   (special kind G/L dimension code).
  /// </summary>
  private static
    FilterGroup
    GetEolXmlFilterGroupForJournalTypeGlAccounts(
      Basics.GlobalState owner,
      ExecutionOptions executionOptions,
      string divisionCode,
      int journalType,
      DatabaseColumn entityField
    )
  {
    DateTime
      start =
        DateTime.UtcNow;

    divisionCode =
      UdfExactOnline.Current
       .GetActivePartition(
          owner,
          executionOptions,
          divisionCode
        );

    // The column name is part of the fingerprint, so the same journal type applied to different
    // columns caches separate filter groups.
    string
      fingerprint =
        UdfUtilities.GetFingerprint(
          owner,
          executionOptions,
          nameof(GetEolXmlFilterGroupForJournalTypeGlAccounts),
          divisionCode,
          journalType,
          entityField.Name
        );

    // Unlike the classification lookup, this read does not check UdfHub.IsCacheReadEnabled.
    StorageEntry<UdfFunctionCacheEntryValue>?
      entry =
        UdfFunctionCache.Current.LookupEntry(fingerprint);

    UdfFunctionCacheEntryValue?
      cachedEntryValue =
        entry?.Value;

    if (cachedEntryValue != null)
    {
      return
        cachedEntryValue.ReturnValue as FilterGroup;
    }

    FilterGroup
      result =
        new(
          owner, executionOptions
        );

    const string
      tableName =
      "ExactOnlineREST.Financial.Journals";

    EntityFieldCollection
      tableEntityFields =
        UdfUtilities.GetEntityFieldsOfTable(
          owner,
          executionOptions,
          null,
          Data.DataContext
              .Current
             .GetConnectionManager(
                owner,
                executionOptions
              ),
          tableName
        );

    // glaccountcode is selected first, so each row's index 0 holds the account code used in the
    // filter.
    QueryObject
      glJournalByDivisionAndTypeQueryObject =
        new()
        {
          SelectFields =
          [
            tableEntityFields["glaccountcode"],
            DivisionColumn
          ]
        };

    glJournalByDivisionAndTypeQueryObject.AddFilter(
      owner,
      executionOptions,
      tableEntityFields["type"],
      CompareOperator.Equals,
      journalType
    );
    glJournalByDivisionAndTypeQueryObject.AddFilter(
      owner,
      executionOptions,
      tableEntityFields["division"],
      CompareOperator.Equals,
      divisionCode
    );

    ResultSet
      getJournalResultSet =
        Data.DataContext
            .Current
           .GetConnectionManager(
              owner,
              executionOptions
            )
           .Fetch(
              owner,
              executionOptions,
              null,
              tableEntityFields,
              glJournalByDivisionAndTypeQueryObject
            );

    if (getJournalResultSet is { Data.Count: > 0 })
    {
      // Each account code becomes an Equals condition on entityField joined with Or; codes 1000
      // and 1100 give entityField = 1000 OR entityField = 1100.
      foreach (ISparseArray vA in
               getJournalResultSet.Data)
      {
        result
         .Add(
            owner,
            executionOptions,
            entityField,
            CompareOperator.Equals,
            vA[0],
            LogicalOperator.Or
          );
      }
    }
    else
    // Exact has no GL transactions with this journal type, so it should not find anything.
    {
      // The case, when the table cannot be found, is catched when the filter group is actually used.
      // That's why we just let this method be, never giving a fatal error as reported in bug # 8606.

      result
       .Add(
          owner,
          executionOptions,
          entityField,
          CompareOperator.Equals,
          "#####"
        );
    }

    double
      clientSideElapsedTime =
        (DateTime.UtcNow
           - start)
        .TotalMilliseconds;

    // Only calls taking 2 ms or more are traced, which keeps fast and repeated calls out of the
    // debug log.
    if (clientSideElapsedTime
        >= 2)
    {
      DraritixTrace
       .WriteLine(
          owner,
          executionOptions,
          string.Format(
            "Retrieval of filter group for GL accounts with specific journal type {0} took {1:N0} ms.",
            journalType,
            clientSideElapsedTime
          ),
          "itgenude069",
          null,
          null,
          clientSideElapsedTime,
          null,
          LoggingLevel.Debug
        );
    }

    // The group is cached whichever branch built it, so the single-condition placeholder group is
    // also reused until the entry leaves the cache.
    UdfFunctionCacheEntryValue
      valueToCachePeriodDetails =
        new(
          fingerprint,
          result
        );

    StorageEntry<UdfFunctionCacheEntryValue>
      cacheEntry =
        new(
          valueToCachePeriodDetails,
          null,
          valueToCachePeriodDetails
           .GetEstimatedSizeBytes()
        );

    UdfFunctionCache
      .Current
      .Store(
        owner,
        executionOptions,
        fingerprint,
        cacheEntry
      );

    return
      result;
  }
  #endregion // GL transactions

  /// <summary>
  /// An iterator: nothing runs until the caller enumerates, and GetRunTypeCodePredicate is called
  /// once per token at that time. A null or empty text yields no predicates at all.
  /// </summary>
  private static IEnumerable<Func<string, bool>>
    CreateValueFilter(
      Basics.GlobalState owner,
      ExecutionOptions executionOptions,
      string fullFilterText
    )
  {
    if (string.IsNullOrEmpty(fullFilterText))
    {
      yield
        break;
    }

    // Only text with one of the characters in selectorCharacters goes through CreateFilterMethod; plain text is
    // compared exactly, even if it has commas.
    if (fullFilterText
     .Any(
        m => selectorCharacters.Contains(
          m
        )
      ))
    {
      if (fullFilterText.Contains(','))
      {
        // Splitting keeps empty entries and does no trimming, so consecutive commas or spaces
        // around a comma reach GetRunTypeCodePredicate unchanged.
        string[]
          tokens =
            fullFilterText
             .Split(
                [',']
              );

        foreach (string token in tokens)
        {
          yield
            return
              UdfExactOnline
               .GetRunTypeCodePredicate(
                  owner,
                  executionOptions,
                  token
                );
        }
      }
      else
      {
        // Selector text without a comma is passed whole as a single token.
        yield
          return
            UdfExactOnline
             .GetRunTypeCodePredicate(
                owner,
                executionOptions,
                fullFilterText
              );
      }
    }
    else
    {
      // String == is an ordinal, case-sensitive comparison, so only values equal to the full text
      // match.
      yield
        return
          m =>
            m == fullFilterText;
    }
  }
}
