/*
 * Implements the execution side of a provider that fronts up to three sub providers, held in
 * XmlProvider, RestProvider and PremiumProvider. Lifecycle calls (close, cancel, wait) go to each
 * sub provider that is not null. ExecuteAction runs on every enabled sub provider and folds the
 * outcomes into one status. Scalar and table requests answer a fixed set of action names. Fetch
 * calls resolve object metadata, choose a single sub provider by the object's origin, delegate to
 * it, and then apply row-level security to the returned rows. ResetProviderState rebuilds the
 * cached lists and the lazily built combined metadata, and Close uses it as its last step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline {
  public partial class ExactOnlineProvider : IConnectionDataProvider, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementWebAddressProvider {
    /// <summary>
    /// Folds the per-sub-provider results gathered by ExecuteAction into one status. Each tuple
    /// holds the sub provider name, its status, a text that ExecuteAction always leaves null, and a
    /// captured exception. Exceptions are checked before statuses, so any captured exception leads
    /// to a throw even when other sub providers succeeded.
    /// </summary>
    private ActionResultStatus AggregateSubProviderStatus(
      GlobalState owner,
      ExecutionOptions executionOptions,
      List<(string, ActionResultStatus, string, Exception)> resultsContinue)
    {
      // Gathers the captured exceptions and drops the entries that have none. One exception is
      // rethrown as it is. Several are passed together to ThrowOneOrMoreExceptions.
      var exceptionsContinue = resultsContinue.Select(l => l.Item4).WhereNotNull().ToArray();

      if (exceptionsContinue.Length > 0)
      {
        if (exceptionsContinue.Length == 1)
        {
          throw exceptionsContinue[0];
        }
        else
        {
          ErrorConstants.ThrowOneOrMoreExceptions(owner, executionOptions, exceptionsContinue);
        }
      }

      // Distinct statuses, so three sub providers that all report Successful give a single value.
      // An empty list means no sub provider was called at all, which raises itgeneor111.
      var actionResultStatuses = resultsContinue.Select(r => r.Item2).Distinct().ToList();

      if (actionResultStatuses.Count == 0)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor111",
          "Can not determine ultimate status of action executed on sub providers.");
      }
      else if (actionResultStatuses.Count == 1)
      {
        return actionResultStatuses[0];
      }
      else
      {
        // With two or more distinct statuses, Incapable is treated as "did not take part" and is
        // dropped. For example, {Incapable, Successful} gives Successful. Because at least two
        // distinct values go into this filter, at least one always remains.
        var nonNoChangeActionResultStatuses = actionResultStatuses.Where(s => s != ActionResultStatus.Incapable).ToList();

        if (nonNoChangeActionResultStatuses.Count == 0)
        {
          // Must be while filtered above.
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgeneor112",
            "Can not determine ultimate status of action executed on sub providers.");
        }
        else if (nonNoChangeActionResultStatuses.Count == 1)
        {
          return nonNoChangeActionResultStatuses[0];
        }
        else
        {
          // Two or more real outcomes remain, for example Successful and Error. The message lists
          // each distinct "name: status" pair, joined by commas.
          var distinctMessages = StringifyFormat.JoinNull(", ", resultsContinue.Select(r => $"{r.Item1}: {r.Item2}").Distinct());
          
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgeneor113",
            $"The sub providers report different end statuses: {distinctMessages}.");
        }
      }
    }

    /// <summary>
    /// Closes each sub provider that exists and clears the authenticator. It then marks this
    /// provider as closed and unregisters it from Manager as an active connection provider. Last,
    /// it resets the cached state, so a later open starts without the previous user or metadata.
    /// </summary>
    public void Close(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep)
    {
      XmlProvider    ?.Close(owner, executionOptions, sqlExecutionStep);
      RestProvider   ?.Close(owner, executionOptions, sqlExecutionStep);
      PremiumProvider?.Close(owner, executionOptions, sqlExecutionStep);
      Authenticator.Clear();

      IsOpened      = false;
      IsAfterOpened = false;

      Manager.UnregisterAsActiveConnectionProvider(owner, executionOptions, this);
      ResetProviderState(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Forwards the cancel request to each sub provider that exists. It does not wait; call
    /// WaitForBackgroundWork for that.
    /// </summary>
    public void CancelBackgroundWork(GlobalState owner, ExecutionOptions executionOptions) {
      XmlProvider    ?.CancelBackgroundWork(owner, executionOptions);
      RestProvider   ?.CancelBackgroundWork(owner, executionOptions);
      PremiumProvider?.CancelBackgroundWork(owner, executionOptions);
    }

    /// <summary>
    /// Waits on each sub provider in turn within one shared time budget. The result is true only if
    /// every wait reported true. With no sub providers it returns true.
    /// </summary>
    public bool WaitForBackgroundWork(GlobalState owner, ExecutionOptions executionOptions, int timeoutMs) {
      bool result = true;
      int  ms     = timeoutMs;

      GenericProvider[] dataProviders = new GenericProvider[] {
        XmlProvider,
        RestProvider,
        PremiumProvider
      };

      foreach (var dataProvider in dataProviders) {
        if (dataProvider != null) {
          var beforeTime = DateTime.UtcNow;
          
          // The non-short-circuit &= means later sub providers are still waited on after one has
          // returned false.
          result &= dataProvider.WaitForBackgroundWork(owner, executionOptions, ms);

          // Timeout.Infinite stays infinite for every provider. Once the budget is used up, the
          // later providers are still called, with 0 ms.
          if (ms != Timeout.Infinite) {
            // Takes the elapsed time, truncated to whole milliseconds, out of the shared budget.
            // Example: timeoutMs 1000 and the XML wait takes 300 ms, so the REST wait gets 700. If
            // that one takes 800, ms becomes -100, is clamped to 0, and the premium wait gets 0.
            ms -=(int) (DateTime.UtcNow - beforeTime).TotalMilliseconds;

            if (ms < 0) {
              ms = 0;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Public entry that drops cached users, accounts, mailboxes and metadata without closing the
    /// connection.
    /// </summary>
    public void ResetCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) {
      ResetProviderState(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// Clears the current user and replaces the GL account, mailbox and user collections with new
    /// instances. It then re-arms the lazy metadata and recomputes isConnected. isConnected is true
    /// only when both named license modules are licensed.
    /// </summary>
    private void ResetProviderState(GlobalState owner,
                            ExecutionOptions executionOptions,
                            SqlExecutionStep sqlExecutionStep) {
      Authenticator.CurrentMe = null;
      glAccounts    = new ExactOnlineGlAccounts();
      mailboxes     = new ExactOnlineMailboxes();
      users         = new ExactOnlineUsers();

      InitializeLazyMetadata(owner, executionOptions, sqlExecutionStep);

      isConnected = LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionPremium") &&
                    LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlinePremiumAzureDatabase");
    }

    /// <summary>
    /// Drops the materialized metadata and installs a new Lazy, so the metadata is built again on
    /// first access. The factory captures the owner, options and step passed to this reset, not
    /// those of the caller that first reads the value.
    /// </summary>
    private void InitializeLazyMetadata(GlobalState owner,
                                                    ExecutionOptions executionOptions,
                                                    SqlExecutionStep sqlExecutionStep) {
      combinedMetadata = null;

      // ExecutionAndPublication lets only one thread run RegisterDataContainerMetadata while
      // concurrent readers wait for its result. If the factory throws, Lazy caches that exception
      // and rethrows it on every access until the next reset replaces the Lazy.
      lazyCombinedMetadata = new Lazy<CombinedDataContainerMetadata>(
        () => RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep),
        LazyThreadSafetyMode.ExecutionAndPublication);
    }


    /// <summary>
    /// Fixed capability flag: this provider reports that it does not filter columns itself.
    /// </summary>
    public bool SupportsColumnFiltering {
      get {
        return false;
      }
    }

    /// <summary>
    /// Fixed capability flag: child-exists filters are not supported here.
    /// </summary>
    public bool SupportsChildExistsFilters {
      get {
        return false;
      }
    }

    protected bool HideEmptyColumns {
      get;
      set;
    }

    /// <summary>
    /// Runs the named action on every enabled sub provider, even after one has failed. It sums the
    /// reported row counts and returns the status that AggregateSubProviderStatus derives from all
    /// outcomes.
    /// </summary>
    public (ActionResultStatus, long) ExecuteAction(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep                sqlExecutionStep,
      String action,
      ParameterList parameters,
      String callSafeNameOverrule = null)
    {
      ActionResultStatus result;
      
      // Starts at -1 but is set to 0 before the loop. The returned count is therefore 0 when no
      // sub provider reports a row count.
      long rowsProcessed = -1;

      result = ActionResultStatus.Incapable;


      // One entry per sub provider, added in the finally block, so the aggregation sees every
      // provider, including those that threw.
      var resultsContinue = new List<(string, ActionResultStatus, string, Exception)>();

      rowsProcessed = 0;

      foreach (var dataProvider in this.EnumerateEnabledProviders(owner, executionOptions)) {
        (ActionResultStatus actionResult, long rowsProcessedIncremental) resultContinue;
        
        Exception resultContinueException = null;

        try
        {
          resultContinue = ((GenericProvider)dataProvider).ExecuteAction(
            owner,
            executionOptions,
            sqlExecutionStep,
            action,
            parameters,
            callSafeNameOverrule);
          
          // Assigned only when the call returns normally. If a call throws, result keeps the
          // status of the previous sub provider (Incapable for the first), and that stale value is
          // recorded next to the exception. The exception then makes the aggregation throw anyway.
          result = resultContinue.actionResult;

          // -1 means the sub provider did not report a count and is not added. Example: counts 5,
          // -1 and 3 give 8.
          if (resultContinue.rowsProcessedIncremental != -1)
          {
            rowsProcessed += resultContinue.rowsProcessedIncremental;
          }
        }
        catch (Exception ex)
        {
          // The exception is simplified and stored rather than rethrown, so the remaining sub
          // providers still run. It surfaces later from AggregateSubProviderStatus.
          resultContinueException = ErrorConstants.SimplifyException(owner, executionOptions, ex);
        }
        finally
        {
          resultsContinue.Add((dataProvider.Name, result, null, resultContinueException));
        }
      }

      result = AggregateSubProviderStatus(owner, executionOptions, resultsContinue);

      return (result, rowsProcessed);
    }

    /// <summary>
    /// Answers a fixed set of scalar requests about the signed-in user and the data container. A
    /// known name whose value is null or empty yields Incapable with a null scalar, as does any
    /// unknown name. When the provider is not open, the result is Error and a trace line is
    /// written.
    /// </summary>
    public (ActionResultStatus, object resultScalar) ExecuteScalar(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      String actionSql,
      ParameterList parameters,
      String callSafeNameOverrule = null)
    {
      ActionResultStatus result;
      
      object resultScalar;

      if (IsOpened) {
        switch (actionSql) {
          case "GetCurrentUserLogonCode":
            // The getter is called twice, once to test and once to read, so both calls must return
            // the same value for the result to match the check.
            if (!String.IsNullOrEmpty(Authenticator.GetUserLogOnCode(owner, executionOptions))) {
              resultScalar = Authenticator.GetUserLogOnCode(owner, executionOptions);
              result = ActionResultStatus.Successful;
            } else {
              resultScalar = null;
              result = ActionResultStatus.Incapable;
            }
            break;
            
          case "GetCurrentUserFullName":
            // GetUserInformation may return null. The null-conditional turns that into a null
            // FullName, which takes the Incapable branch.
            if (!String.IsNullOrEmpty(GetUserInformation(owner, executionOptions)?.FullName)) {
              resultScalar = GetUserInformation(owner, executionOptions)?.FullName;
              result = ActionResultStatus.Successful;
            } else {
              resultScalar = null;
              result = ActionResultStatus.Incapable;
            }
            break;
            
          case "GetCurrentUserEmailAddress":
            if (!String.IsNullOrEmpty(GetUserInformation(owner, executionOptions)?.EmailAddress)) {
              resultScalar = GetUserInformation(owner, executionOptions)?.EmailAddress;
              result = ActionResultStatus.Successful;
            } else {
              resultScalar = null;
              result = ActionResultStatus.Incapable;
            }
            break;
            
          case "GetCurrentUserLanguage":
            if (!String.IsNullOrEmpty(Authenticator.GetUserLanguageCode(owner, executionOptions))) {
              var language = Authenticator.GetUserLanguageCode(owner, executionOptions);

              if (!String.IsNullOrEmpty(language)) {
                // The language code is returned lower-cased, so for example "NL" is returned as
                // "nl".
                language = language.ToLower();
              }

              resultScalar = language;
              result = ActionResultStatus.Successful;
            } else {
              resultScalar = null;
              result = ActionResultStatus.Incapable;
            }
            break;
            
          case "GetDataContainerId":
            // The container id comes from the REST sub provider only.
            if (!String.IsNullOrEmpty(RestProvider.DataContainerId)) {
              resultScalar = RestProvider.DataContainerId;
              result = ActionResultStatus.Successful;
            } else {
              resultScalar = null;
              result = ActionResultStatus.Incapable;
            }
            break;
            
          default:
            resultScalar = null;
            result = ActionResultStatus.Incapable;
            break;
        }
      }
      else {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Execute scalar not possible since provider not open.",
          "itgeneor648");

        resultScalar = null;
        // Unlike FetchInternal, which returns Incapable when not open, the scalar path reports
        // Error for a closed provider.
        result = ActionResultStatus.Error;
      }

      return (result,resultScalar);
    }

    /// <summary>
    /// Only GetCurrentUserThumbnail is handled, by passing it on to the REST sub provider and
    /// returning that provider's status and result set unchanged. Any other action is Incapable,
    /// and a closed provider gives Error.
    /// </summary>
    public (ActionResultStatus, ResultSet tableResult) ExecuteTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      String action,
      ParameterList parameters,
      String callSafeNameOverrule = null)
    {
      ActionResultStatus actionResultStatus;
      ResultSet resultSet;

      if (IsOpened) {
        switch (action) {
          case "GetCurrentUserThumbnail": // No caching, since the thumbnail reference might have changed.
            (ActionResultStatus actionResultStatus, ResultSet tableResult) result =
              RestProvider.ExecuteTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                action,
                parameters,
                callSafeNameOverrule);

            (actionResultStatus, resultSet) = result;
            break;
            
          default:
            actionResultStatus = ActionResultStatus.Incapable;
            resultSet = null;
            break;
        }
      }
      else {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Execute table not possible since provider not open.",
          "itgeneor649");

        actionResultStatus = ActionResultStatus.Error;
        resultSet = null;
      }

      return (actionResultStatus, resultSet);
    }

    /// <summary>
    /// Validates the field list, fetches through FetchInternal, and then filters the rows through
    /// row-level security for the fully qualified entity name. Filtering runs only when the result
    /// set has both fields and data. Otherwise the result is returned as the sub provider gave it.
    /// </summary>
    public (ActionResultStatus, ResultSet, long) Fetch(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount)
    {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql372",
          "Missing fields.");
      }
      
      var result =
        FetchInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields,
          queryObject,
          parameters,
          fetchSingle,
          fetchCountFirst,
          pagingSteps,
          fetchCount);

      if (result.Item2?.Fields != null) {
        if (result.Item2?.Data != null) {
          // ToList materializes the filtered rows, so Data holds a list rather than a deferred
          // sequence when it is returned.
          result.Item2.Data = RowLevelSecurityUtility.EnforceRowLevelSecurity(
            owner,
            executionOptions,
            Manager,
            entityFields.GetFullQualifiedName(owner, executionOptions),
            result.Item2.Fields,
            result.Item2.Data).ToList();
        }
      }

      return result;
    }

    /// <summary>
    /// Async twin of Fetch with the same validation and row-level security step.
    /// ConfigureAwait(false) lets the filtering continue without returning to the caller's
    /// synchronization context.
    /// </summary>
    public async Task<(ActionResultStatus, ResultSet, long)> FetchAsync(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount)
    {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql867",
          "Missing fields.");
      }
      
      var result =
        await FetchInternalAsync(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields,
          queryObject,
          parameters,
          fetchSingle,
          fetchCountFirst,
          pagingSteps,
          fetchCount).ConfigureAwait(false);

      if (result.Item2?.Fields != null) {
        if (result.Item2?.Data != null) {
          result.Item2.Data = RowLevelSecurityUtility.EnforceRowLevelSecurity(
            owner,
            executionOptions,
            Manager,
            entityFields.GetFullQualifiedName(owner, executionOptions),
            result.Item2.Fields,
            result.Item2.Data).ToList();
        }
      }

      return result;
    }
    
    /// <summary>
    /// Overridable core of Fetch. GetObjectMetadataForCall resolves the object definition and may
    /// replace the requested fields. The replacement set (overruleEntityFields), not entityFields,
    /// is what the chosen sub provider receives. A closed provider returns Incapable, a null result
    /// set and -1.
    /// </summary>
    protected virtual (ActionResultStatus, ResultSet, long) FetchInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount) {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor034",
          "The list of fields to retrieve is missing.");
      }
      
      ActionResultStatus actionResultStatus;
      ResultSet          resultSet;
      long               result;

      if (IsOpened) {
        // The object definition's Origin decides, in SelectProviderFor, which sub provider serves
        // this fetch.
        var objectDefinition = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out var overruleEntityFields);

        (ActionResultStatus actionResultStatus, ResultSet resultSet, long result) fetchResult = ((IDmlProvider)SelectProviderFor(
            owner,
            executionOptions,
            objectDefinition))
          .Fetch(
            owner,
            executionOptions,
            sqlExecutionStep,
            overruleEntityFields,
            queryObject,
            parameters,
            fetchSingle,
            fetchCountFirst,
            pagingSteps,
            fetchCount);

        (actionResultStatus, resultSet, result) = fetchResult;
      } else {
        resultSet = null;
        result = -1;
        actionResultStatus = ActionResultStatus.Incapable;
      }

      return (actionResultStatus, resultSet, result);
    }
    
    /// <summary>
    /// Default async version: runs FetchInternal synchronously on the calling thread and wraps the
    /// finished result in a completed task. Derived classes may override it to fetch truly
    /// asynchronously.
    /// </summary>
    protected virtual Task<(ActionResultStatus, ResultSet, long)> FetchInternalAsync(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount) {
      return Task.FromResult(
        FetchInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields,
          queryObject,
          parameters,
          fetchSingle,
          fetchCountFirst,
          pagingSteps,
          fetchCount));
    }    

    /// <summary>
    /// Streaming variant of Fetch. Row-level security is applied to each partition separately. Each
    /// partition's Data is replaced by the sequence that EnforceRowLevelSecurityAsync returns, and
    /// unlike Fetch no ToList is applied.
    /// </summary>
    public (ActionResultStatus, YieldedResultSet) FetchYieldUnfiltered(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount)
    {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql374",
          "Missing fields.");
      }

      var result =
        FetchYieldUnfilteredInternal(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields,
          queryObject,
          parameters,
          fetchSingle,
          fetchCountFirst,
          pagingSteps,
          fetchCount);

      if (result.Item2?.Fields != null) {
        if (result.Item2?.Data != null) {
          foreach (var partitionData in result.Item2.Data) {
            partitionData.Data = RowLevelSecurityUtility.EnforceRowLevelSecurityAsync(
              owner,
              executionOptions,
              Manager,
              entityFields.GetFullQualifiedName(owner, executionOptions),
              result.Item2.Fields,
              partitionData.Data);
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Async twin of FetchYieldUnfiltered, with the same per-partition row-level security after
    /// awaiting the internal fetch.
    /// </summary>
    public async Task<(ActionResultStatus, YieldedResultSet)> FetchYieldUnfilteredAsync(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount)
    {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgensql868",
          "Missing fields.");
      }
      
      var result =
        await FetchYieldUnfilteredInternalAsync(
          owner,
          executionOptions,
          sqlExecutionStep,
          entityFields,
          queryObject,
          parameters,
          fetchSingle,
          fetchCountFirst,
          pagingSteps,
          fetchCount).ConfigureAwait(false);

      if (result.Item2?.Fields != null) {
        if (result.Item2?.Data != null) {
          foreach (var partitionData in result.Item2.Data) {
            partitionData.Data = RowLevelSecurityUtility.EnforceRowLevelSecurityAsync(
              owner,
              executionOptions,
              Manager,
              entityFields.GetFullQualifiedName(owner, executionOptions),
              result.Item2.Fields,
              partitionData.Data);
          }
        }
      }

      return result;
    }
    
    /// <summary>
    /// Overridable core of FetchYieldUnfiltered. It resolves metadata and the sub provider the same
    /// way as FetchInternal. When the provider is not open, it returns Incapable and a null result
    /// set, with no row count in this shape.
    /// </summary>
    protected virtual (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount) {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor035",
          "The list of fields to retrieve is missing.");
      }
      
      ActionResultStatus  actionResultStatus;
      YieldedResultSet    resultSet;

      if (IsOpened) {
        var objectDefinition = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out var overruleEntityFields);

        (ActionResultStatus actionResultStatus, YieldedResultSet resultSet) fetchResult = ((IDmlProvider) SelectProviderFor(
            owner,
            executionOptions,
            objectDefinition))
          .FetchYieldUnfiltered(
            owner,
            executionOptions,
            sqlExecutionStep,
            overruleEntityFields,
            queryObject,
            parameters,
            fetchSingle,
            fetchCountFirst,
            pagingSteps,
            fetchCount);

        (actionResultStatus, resultSet) = fetchResult;
      } else {
        resultSet = null;
        actionResultStatus = ActionResultStatus.Incapable;
      }

      return (actionResultStatus, resultSet);
    }
    
    /// <summary>
    /// Unlike FetchInternalAsync, this default awaits the chosen sub provider's own
    /// FetchYieldUnfilteredAsync instead of wrapping the synchronous call.
    /// </summary>
    protected virtual async Task<(ActionResultStatus, YieldedResultSet)> FetchYieldUnfilteredInternalAsync(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      Boolean fetchSingle,
      Boolean fetchCountFirst,
      Int32 pagingSteps,
      Boolean fetchCount) {
      if (entityFields == null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgeneor883",
          "The list of fields to retrieve is missing.");
      }
      
      ActionResultStatus  actionResultStatus;
      YieldedResultSet    resultSet;

      if (IsOpened) {
        var objectDefinition = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out var overruleEntityFields);

        (ActionResultStatus actionResultStatus, YieldedResultSet resultSet) fetchResult = 
          await ((IDmlProvider) SelectProviderFor(
            owner,
            executionOptions,
            objectDefinition)).FetchYieldUnfilteredAsync(
            owner,
            executionOptions,
            sqlExecutionStep,
            overruleEntityFields,
            queryObject,
            parameters,
            fetchSingle,
            fetchCountFirst,
            pagingSteps,
            fetchCount).ConfigureAwait(false);

        (actionResultStatus, resultSet) = fetchResult;
      } else {
        resultSet = null;
        actionResultStatus = ActionResultStatus.Incapable;
      }

      return (actionResultStatus, resultSet);
    }

    /// <summary>
    /// Maps the object's origin to the matching sub provider property and returns that property as
    /// it is. Any origin other than Xml, Rest or Premium raises itgeneor688.
    /// </summary>
    private IConnectionDataProvider SelectProviderFor(
      GlobalState owner,
      ExecutionOptions executionOptions,
      CombinedObjectDefinition objectDefinition) {
      IConnectionDataProvider result;

      switch (objectDefinition.Origin) {
        case CombinedObjectDefinitionSource.Xml:
          result = XmlProvider;
          break;

        case CombinedObjectDefinitionSource.Rest:
          result = RestProvider;
          break;

        case CombinedObjectDefinitionSource.Premium:
          result = PremiumProvider;
          break;

        default:
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgeneor688",
            "Unknown origin.");
      }

      return result;
    }
  }
}
