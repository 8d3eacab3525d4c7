using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Draritix.Basics;
#pragma warning disable CS1591

namespace Draritix.Data.Providers.ExactOnline
{
   /// <summary>
   ///   Combines the Exact Online XML, REST and premium providers into a single provider.
   /// </summary>
   public partial class ExactOnlineProvider : IConnectionDataProvider, IDocumentManagement
   {
      /// <summary>
      /// Swaps in a new lazy metadata loader. The XML object definitions are read on first access
      /// to combinedDataContainerMetadata, not here. The owner, options and execution step of this call are captured and used
      /// for that first access, even if it comes from a later call.
      /// </summary>
      private void CreateLazyMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      {
         // Cleared in the same step that replaces combinedDataContainerMetadata, so both are reset together.
         activeDataContainerMetadata = null;

         // ExecutionAndPublication lets one thread run the loader while the others wait and share
         // its result. If the loader throws, Lazy keeps that exception and rethrows it on every
         // later access.
         combinedDataContainerMetadata = new Lazy<CombinedDataContainerMetadata>(() =>
         {
            List<CombinedObjectDefinition> objectDefinitions = XmlProvider.GetAllObjectMetadata(owner, executionOptions, sqlExecutionStep, out int _);
            // Metadata comes from the XML provider's definitions plus
            // awesomeCombinedObjectMetadata. The object count returned by the XML call is not
            // used.
            return new CombinedDataContainerMetadata(objectDefinitions, awesomeCombinedObjectMetadata, null);
         }, LazyThreadSafetyMode.ExecutionAndPublication);
      }

      /// <summary>
      ///   Called optionally after reinitializing the connection.
      ///   Could be used to rebind a connection that is needed in the provider implementation.
      /// </summary>
      public void AfterReinitializeConnection(GlobalState owner, ExecutionOptions executionOptions)
      {
      }

      /// <summary>
      ///   Starts a transaction.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      public ActionResultStatus BeginTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      {
         // All three providers are called before any result is inspected, so each interface begins
         // its transaction even when another reports failure. If one of them throws, the providers
         // after it in this order are not called.
         ActionResultStatus resultStatus1 = XmlProvider.BeginTransaction(owner, executionOptions, sqlExecutionStep);
         ActionResultStatus resultStatus2 = RestProvider.BeginTransaction(owner, executionOptions, sqlExecutionStep);
         ActionResultStatus resultStatus3 = PremiumProvider.BeginTransaction(owner, executionOptions, sqlExecutionStep);

         // REST has priority, then XML, then premium. When neither REST nor XML succeeds, the
         // premium status is returned whether or not it succeeded. For example, XML OK, REST FAIL
         // and premium FAIL gives XML's OK.
         return resultStatus2.IsSuccessState()
            ? resultStatus2
            : resultStatus1.IsSuccessState()
               ? resultStatus1
               : resultStatus3;
      }

      /// <summary>
      ///   Ends a transaction.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="transactionCompletion">How the transaction is to be completed.</param>
      public ActionResultStatus EndTransaction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TransactionCompletion transactionCompletion)
      {
         // Same order and selection as BeginTransaction: every provider gets the completion before
         // the REST, XML, premium priority is applied. A throw stops the providers that follow.
         ActionResultStatus resultStatus1 = XmlProvider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);
         ActionResultStatus resultStatus2 = RestProvider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);
         ActionResultStatus resultStatus3 = PremiumProvider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);

         // Returns REST's status when it succeeded, else XML's when it succeeded, else premium's
         // whatever its state.
         return resultStatus2.IsSuccessState()
            ? resultStatus2
            : resultStatus1.IsSuccessState()
               ? resultStatus1
               : resultStatus3;
      }

      /// <summary>
      ///   Executes an action on all target providers and combines the results.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="action">Command call.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="callSafeNameOverrule">Overrule for call safety check.</param>
      public (ActionResultStatus status, long totalAffectedNumberOfRecords ) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
      {
         ActionResultStatus bestActionResultStatusSoFar     = ActionResultStatus.Incapable;
         long               maximumAffectedNumberOfRecords  = -1;
         List<TargetResult> tryAllProvidersWithIndividualLog= new List<TargetResult>();

         // The total starts at zero, so the -1 set above is never returned. Providers that report
         // -1 (unknown count) are skipped, so counts of 3, -1 and 2 give 5.
         maximumAffectedNumberOfRecords = 0;

         // This uses GetTargetProviders rather than GetTargetProvidersForAction, so every provider
         // gets the action string exactly as passed in.
         foreach (IConnectionDataProvider dataProvider in GetConnections(owner, executionOptions))
         {
            Exception invocationException = null;

            try
            {
               (ActionResultStatus actionResultStatus, long totalAffectedNumberOfRecords) =
                  dataProvider.ExecuteAction(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);

               // This holds the status of the provider that returned most recently. The overall
               // status is chosen after the loop from the collected per-provider entries.
               bestActionResultStatusSoFar = actionResultStatus;

               if (totalAffectedNumberOfRecords != -1)
               {
                  maximumAffectedNumberOfRecords += totalAffectedNumberOfRecords;
               }
            }
            catch (Exception exception)
            {
               // Catching per provider lets the remaining providers still run when one of them
               // throws.
               invocationException = ErrorConstants.SimplifyException(owner, executionOptions, exception);
            }
            finally
            {
               // Runs after both success and exception, so the log always gets one entry per
               // target provider, in call order. An exception is recorded here rather than
               // rethrown, and is judged only after the loop.
               tryAllProvidersWithIndividualLog.Add(new TargetResult(dataProvider.Name, bestActionResultStatusSoFar, null, invocationException));
            }
         }

         // The chosen status replaces the loop value. The summed record count is returned as
         // collected, whatever status is chosen.
         bestActionResultStatusSoFar = ChoseAndRaiseWithErrorOverviewWhenAppropriate(owner, executionOptions, tryAllProvidersWithIndividualLog);

         return (bestActionResultStatusSoFar, maximumAffectedNumberOfRecords);
      }

      /// <summary>
      ///   Retrieves a scalar value such as information on the current user or the data container.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="actionSql">Details of the query to get the scalar value.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="callSafeNameOverrule">Overrule for call safety check.</param>
      public (ActionResultStatus status, object scalarResult) ExecuteScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string callSafeNameOverrule = null)
      {
         ActionResultStatus resultStatus;
         object             scalarResult;

         // A closed provider gives FAIL with a trace entry. An unknown action, or one whose value
         // is empty, gives NOT_IMPLEMENTED, so callers can tell these apart.
         if (IsOpened)
         {
            // Matched as exact, case-sensitive names. Logon code and language come from the XML
            // provider, while full name, email address and data container id come from REST.
            switch (actionSql)
            {
               case "GetCurrentUserLogonCode":
                  // XmlProvider.UserInformation is dereferenced without a null check, so it must
                  // be set whenever the provider is open.
                  if (!String.IsNullOrEmpty(XmlProvider.UserInformation.UserLogOnCode))
                  {
                     scalarResult = XmlProvider.UserInformation.UserLogOnCode;
                     resultStatus = ActionResultStatus.Successful;
                  }
                  else
                  {
                     scalarResult = null;
                     resultStatus = ActionResultStatus.Incapable;
                  }
                  break;

               case "GetCurrentUserFullName":
                  // With no REST user information the null-conditional gives null, which leads to
                  // NOT_IMPLEMENTED rather than an exception.
                  if (!String.IsNullOrEmpty(RestProvider.UserInformation?.FullName))
                  {
                     scalarResult = RestProvider.UserInformation?.FullName;
                     resultStatus = ActionResultStatus.Successful;
                  }
                  else
                  {
                     scalarResult = null;
                     resultStatus = ActionResultStatus.Incapable;
                  }
                  break;

               case "GetCurrentUserEmailAddress":
                  if (!String.IsNullOrEmpty(RestProvider.UserInformation?.EmailAddress))
                  {
                     scalarResult = RestProvider.UserInformation?.EmailAddress;
                     resultStatus = ActionResultStatus.Successful;
                  }
                  else
                  {
                     scalarResult = null;
                     resultStatus = ActionResultStatus.Incapable;
                  }
                  break;

               case "GetCurrentUserLanguage":
                  if (!String.IsNullOrEmpty(XmlProvider.UserInformation.UserLanguageCode))
                  {
                     string userLanguageCode = XmlProvider.UserInformation.UserLanguageCode;
                     if (!String.IsNullOrEmpty(userLanguageCode))
                     {
                        // Lowered with current-culture casing, so "NL" is returned as "nl".
                        userLanguageCode = userLanguageCode.ToLower();
                     }

                     scalarResult = userLanguageCode;
                     resultStatus = ActionResultStatus.Successful;
                  }
                  else
                  {
                     scalarResult = null;
                     resultStatus = ActionResultStatus.Incapable;
                  }
                  break;

               case "GetDataContainerId":
                  if (!String.IsNullOrEmpty(RestProvider.DataContainerId))
                  {
                     scalarResult = RestProvider.DataContainerId;
                     resultStatus = ActionResultStatus.Successful;
                  }
                  else
                  {
                     scalarResult = null;
                     resultStatus = ActionResultStatus.Incapable;
                  }
                  break;

               default:
                  scalarResult = null;
                  resultStatus = ActionResultStatus.Incapable;
                  break;
            }
         }
         else
         {
            DraritixTrace.WriteLine(
                                     owner
                                   , executionOptions
                                   , "Execute scalar not possible since provider not open."
                                   , "itgeneor648"
                                    );

            scalarResult = null;
            resultStatus = ActionResultStatus.Error;
         }

         return (resultStatus, scalarResult);
      }

      /// <summary>
      ///   Retrieves a table of values through a <see cref="ResultSet" />. Only the thumbnail of the current user is supported.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="action">Details of the table to get information from.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="callSafeNameOverrule">Overrule for call safety check.</param>
      public (ActionResultStatus status, ResultSet queryResult) ExecuteTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
      {
         ActionResultStatus resultStatus;
         ResultSet          resultSet;

         if (IsOpened)
         {
            // Only the thumbnail action is forwarded, to REST, with the action name unchanged.
            // Every other name gives NOT_IMPLEMENTED without any provider being called.
            switch (action)
            {
               case "GetCurrentUserThumbnail":
                  (resultStatus, resultSet) = RestProvider.ExecuteTable(owner, executionOptions, sqlExecutionStep, action, parameters, callSafeNameOverrule);
                  break;

               default:
                  resultStatus = ActionResultStatus.Incapable;
                  resultSet    = null;
                  break;
            }
         }
         else
         {
            // Logged because a FAIL result alone does not say that the provider was closed.
            DraritixTrace.WriteLine(
                                     owner
                                   , executionOptions
                                   , "Execute table not possible since provider not open."
                                   , "itgeneor649"
                                    );

            resultStatus = ActionResultStatus.Error;
            resultSet    = null;
         }

         return (resultStatus, resultSet);
      }

      /// <summary>
      ///   Starts retrieving a result set from the connection.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="entityFields">Sequence of entity fields to retrieve.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="queryObject">Intermediate object with details on which rows to retrieve.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="fetchSingle">Flag indicating if exactly one record must be returned.</param>
      /// <param name="fetchCountFirst">   
      /// Flag indicating if in paging mode the actual count of records (even if a multiple of page size) must be fetched before starting to hide necessary parts of the result set.
      /// </param>
      /// <param name="pagingSteps">Number of pages that must be fetched at once (for performance reasons the default is one).</param>
      /// <param name="fetchCount">Flag indicating if count must be performed; other actions might be taken in pagingSteps.</param>
      public (
         ActionResultStatus status,
         ResultSet resultSet,
         long totalNumberOfRecords)
         Fetch(
               GlobalState owner,
               ExecutionOptions executionOptions
             , SqlExecutionStep sqlExecutionStep
             , EntityFieldCollection entityFields
             , QueryObject queryObject
             , ParameterList parameters
             , bool fetchSingle
             , bool fetchCountFirst
             , int  pagingSteps
             , bool fetchCount
         )
      {
         if (entityFields == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgensql372",
                                               "Missing fields.")
                     ;
         }

         (ActionResultStatus status, ResultSet resultSet, long totalNumberOfRecords) fetchResult = FetchInternal(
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

         // The tuple and this local refer to the same ResultSet object. Replacing Data here
         // therefore changes what is returned through fetchResult.
         ResultSet resultSet = fetchResult.resultSet;

         // Filtering is skipped when there is no result set, fields or data, as with the
         // NOT_IMPLEMENTED result from a closed provider.
         if (resultSet?.Fields != null &&
             resultSet?.Data   != null)
         {
            // Row-level security runs after FetchInternal, so overrides of FetchInternal still get
            // filtered. It uses the caller's FullQualifiedName, not the mapped field collection.
            // totalNumberOfRecords is left as the underlying fetch reported it, so it can exceed
            // the rows kept.
            resultSet.Data = RowLevelSecurityUtility.EnforceRowLevelSecurity(owner, executionOptions, this.Manager, entityFields.FullQualifiedName, resultSet.Fields, resultSet.Data).ToList();
         }

         return fetchResult;
      }

      /// <summary>
      ///   Perform a fetch on the provided target.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="queryObject">Intermediate object with details on which rows to retrieve.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="entityFields">Sequence of entity fields to retrieve.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="fetchSingle">Flag indicating if exactly one record must be returned.</param>
      /// <param name="fetchCountFirst">   
      /// Flag indicating if in paging mode the actual count of records (even if a multiple of page size) must be fetched before starting to hide necessary parts of the result set.
      /// </param>
      /// <param name="pagingSteps">Number of pages that must be fetched at once (for performance reasons the default is one).</param>
      /// <param name="fetchCount">Flag indicating if count must be performed; other actions might be taken in pagingSteps.</param>
      protected virtual (
         ActionResultStatus status,
         ResultSet resultSet,
         long totalNumberOfRecords)
         FetchInternal(
               GlobalState owner,
               ExecutionOptions executionOptions
             , SqlExecutionStep sqlExecutionStep
             , EntityFieldCollection entityFields
             , QueryObject queryObject
             , ParameterList parameters
             , bool fetchSingle
             , bool fetchCountFirst
             , int  pagingSteps
             , bool fetchCount
         )
      {
         // Checked here as well because derived classes or other callers can reach FetchInternal
         // without going through Fetch.
         if (entityFields == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor034",
                                               "The list of fields to retrieve is missing.");
         }

         ActionResultStatus status;
         ResultSet          resultSet;
         long               totalNumberOfRecords;

         if (IsOpened)
         {
            // The mapped field collection from the metadata lookup, not the caller's, goes to the
            // chosen provider. The combined definition's Origin decides which provider that is.
            CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out EntityFieldCollection entityFieldsMapper);

            (status, resultSet, totalNumberOfRecords) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                                           .Fetch(
                                                                  owner, executionOptions, sqlExecutionStep,
                                                                  entityFieldsMapper, queryObject,
                                                                  parameters, fetchSingle, fetchCountFirst,
                                                                  pagingSteps, fetchCount);
         }
         else
         {
            // A closed provider gives NOT_IMPLEMENTED with count -1 and no trace entry. The write
            // and aggregate paths give FAIL with a trace instead.
            resultSet            = null;
            totalNumberOfRecords = -1;
            status               = ActionResultStatus.Incapable;
         }

         return (status, resultSet, totalNumberOfRecords);
      }

      /// <summary>
      ///   Starts retrieving a result set from the connection.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="entityFields">Sequence of entity fields to retrieve.</param>
      /// <param name="queryObject">Intermediate object with details on which rows to retrieve.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="fetchSingle">Flag indicating if exactly one record must be returned.</param>
      /// <param name="fetchCountFirst">   
      /// Flag indicating if in paging mode the actual count of records (even if a multiple of page size) must be fetched before starting to hide necessary parts of the result set.
      /// </param>
      /// <param name="pagingSteps">Number of pages that must be fetched at once (for performance reasons the default is one).</param>
      /// <param name="fetchCount">   Flag indicating if fetching must be performed as non-data altering scalar call. </param>
      public (ActionResultStatus status, YieldedResultSet resultSet) FetchYieldUnfiltered(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
      {
         if (entityFields == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgensql374",
                                               "Missing fields.");
         }

         (ActionResultStatus status, YieldedResultSet resultSet) fetchResult = FetchYieldUnfilteredInternal(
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

         YieldedResultSet resultSet = fetchResult.resultSet;

         // Skipped when there is no result set, fields or data, for example when
         // FetchYieldUnfilteredInternal ran on a closed provider.
         if (resultSet?.Fields != null &&
             resultSet?.Data   != null)
         {
            foreach (PartitionData partitionData in resultSet.Data)
            {
               // Each partition is filtered separately against the one shared field list. The
               // partition objects keep their identity, and only their Data is replaced.
               partitionData.Data = RowLevelSecurityUtility.EnforceRowLevelSecurity(owner, executionOptions, Manager, entityFields.FullQualifiedName, resultSet.Fields, partitionData.Data);
            }
         }

         return fetchResult;
      }

      /// <summary>
      ///   Perform a fetch on the provided target.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="entityFields">Sequence of entity fields to retrieve.</param>
      /// <param name="queryObject">Intermediate object with details on which rows to retrieve.</param>
      /// <param name="parameters">Parameters that can be used in the action formulation through <see cref="Parameter" />.</param>
      /// <param name="fetchSingle">Flag indicating if exactly one record must be returned.</param>
      /// <param name="fetchCountFirst">   
      /// Flag indicating if in paging mode the actual count of records (even if a multiple of page size) must be fetched before starting to hide necessary parts of the result set.
      /// </param>
      /// <param name="pagingSteps">Number of pages that must be fetched at once (for performance reasons the default is one).</param>
      /// <param name="fetchCount">   Flag indicating if fetching must be performed as non-data altering scalar call. </param>
      protected virtual (ActionResultStatus status, YieldedResultSet resultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
      {
         if (entityFields == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor035",
                                               "The list of fields to retrieve is missing.");
         }

         ActionResultStatus status;
         YieldedResultSet   resultSet;

         if (IsOpened)
         {
            CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out EntityFieldCollection entityFieldsMapper);

            (status, resultSet) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                     .FetchYieldUnfiltered(
                                                           owner, executionOptions, sqlExecutionStep, entityFieldsMapper, queryObject, parameters, fetchSingle,
                                                           fetchCountFirst, pagingSteps, fetchCount);
         }
         else
         {
            resultSet = null;
            status    = ActionResultStatus.Incapable;
         }

         return (status, resultSet);
      }

      /// <summary>
      /// Single routing point for table operations: the combined definition's Origin selects the
      /// XML, REST or premium provider.
      /// </summary>
      private IConnectionDataProvider GetProviderDml(GlobalState owner, ExecutionOptions executionOptions, CombinedObjectDefinition objectDefinitionCombined)
      {
         switch (objectDefinitionCombined.Origin)
         {
            case CombinedObjectDefinitionSource.Xml:
               return XmlProvider;

            case CombinedObjectDefinitionSource.Rest:
               return RestProvider;

            case CombinedObjectDefinitionSource.Premium:
               return PremiumProvider;

            // Any Origin outside the three known sources throws instead of falling back to a
            // provider.
            default:
               throw new DraritixSystemException(
                                                  owner,
                                                  executionOptions,
                                                  "itgeneor688",
                                                  "Unknown origin.");
         }
      }

      /// <summary>
      ///   Inserts the provided field and parameter values. For explanation of the parameters check
      ///   <see cref="SqlProviderExtensions.TryInsert" />.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="entityFields">Collection of relevant entity fields.</param>
      /// <param name="parameterList">Sequence of parameters with values for the insert.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="partitionCode">Partition code.</param>
      /// <param name="identifiedBy">Identification of the record.</param>
      /// <param name="attachTo">Object to attach to.</param>
      public (ActionResultStatus status, InsertResponse insertResponse) Insert(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
      {
         if (entityFields == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor679",
                                               "Missing fields.");
         }

         if (parameterList == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor680",
                                               "Missing parameter values.");
         }

         // The argument checks run before the open test, so null or empty input throws even on a
         // closed provider.
         if (!parameterList.Any())
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor681",
                                               "The list with parameter values is empty.");
         }

         ActionResultStatus  status;
         InsertResponse      insertResponse;

         if (IsOpened)
         {
            // The license check comes after the open test, so a closed provider returns FAIL
            // without it. It comes before the metadata lookup, so an unlicensed insert never
            // reaches any provider.
            if (!SoftLicenseValidation.AllowDraritixSqlInsert)
            {
               throw new DraritixLicenseException(
                     owner,
                     executionOptions,
                     "itgenlic297",
                     ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic297_user_message"),
                     ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic297_hint")
                    );
            }

            CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out EntityFieldCollection entityFieldsMapper);

            (status, insertResponse) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                          .Insert(
                                                  owner, executionOptions,
                                                  sqlExecutionStep, entityFieldsMapper,
                                                  parameterList, partitionCode, identifiedBy, attachTo);
         }
         else
         {
            DraritixTrace.WriteLine(
                                     owner
                                   , executionOptions
                                   , "Insert not possible since provider not open."
                                   , "itgeneor650"
                                    );

            status         = ActionResultStatus.Error;
            insertResponse = InsertResponse.ACTION_FAILED;
         }

         return (status, insertResponse);
      }

      /// <summary>
      ///   Inserts the provided field and parameter values and returns the number of affected records. For explanation of
      ///   the parameters check
      ///   <see cref="SqlProviderExtensions.TryInsert" />.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="entityFields">Collection of relevant entity fields.</param>
      /// <param name="parameterList">Sequence of parameters with values for the insert.</param>
      /// <param name="partitionCode">Partition code.</param>
      /// <param name="identifiedBy">Identification of the record.</param>
      /// <param name="attachTo">Object to attach to.</param>
      public (ActionResultStatus status, InsertResponse insertResponse) InsertReturnAffectedCount(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode, object identifiedBy, object attachTo)
      {
         if (entityFields == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor682",
                                               "The list with entity fields is null.");
         }

         if (parameterList == null)
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor683",
                                               "The list with parameter values is null.");
         }

         // An insert with no parameter values is rejected as an error, not treated as a no-op.
         if (!parameterList.Any())
         {
            throw new DraritixSystemException(
                                               owner,
                                               executionOptions,
                                               "itgeneor684",
                                               "The list with parameter values is empty.");
         }

         ActionResultStatus status;
         InsertResponse     insertResponse;

         if (IsOpened)
         {
            CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out EntityFieldCollection entityFieldsMapper);

            (status, insertResponse) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                          .InsertReturnAffectedCount(
                                                                     owner, executionOptions, sqlExecutionStep,
                                                                     entityFieldsMapper, parameterList, partitionCode,
                                                                     identifiedBy, attachTo);
         }
         else
         {
            DraritixTrace.WriteLine(
                                     owner
                                   , executionOptions
                                   , "Insert return count not possible since provider not open."
                                   , "itgeneor651"
                                    );

            insertResponse = InsertResponse.ACTION_FAILED;
            status         = ActionResultStatus.Error;
         }

         return (status, insertResponse);
      }

      /// <summary>
      ///   Inserts multiple records at once.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="inputResultSet">Identifies the input records (may be null for non-datasource inserts).</param>
      /// <param name="fields">Complete collection of relevant entity fields.</param>
      /// <param name="maxBatchSizeRows">   Maximum number of rows in a batch (null or -1 for unlimited).  </param>
      /// <param name="partitionCode">Partition code.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      public (ActionResultStatus status, InsertResponse insertResponse) InsertBulk(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection fields, ResultSet inputResultSet, long? maxBatchSizeRows, string partitionCode)
      {
         ActionResultStatus status;
         InsertResponse     insertResponse;

         // In the bulk path the argument checks sit inside the open test. A closed provider
         // returns FAIL even for null arguments.
         if (IsOpened)
         {
            if (fields == null)
            {
               throw new DraritixSystemException(owner, executionOptions, "itgenerr130", "Fields missing.");
            }

            if (inputResultSet == null)
            {
               throw new DraritixSystemException(owner, executionOptions, "itgenerr131", "Result set missing.");
            }

            if (inputResultSet.Data == null)
            {
               throw new DraritixSystemException(owner, executionOptions, "itgenerr132", "Input result set data missing.");
            }

            if (inputResultSet.Fields == null)
            {
               throw new DraritixSystemException(owner, executionOptions, "itgenerr133", "Input result set fields missing.");
            }

            // An empty input set returns OK with a default response. No metadata is resolved and
            // no provider is called.
            if (inputResultSet.Data.Count == 0)
            {
               status         = ActionResultStatus.Successful;
               insertResponse = new InsertResponse();
            }
            else
            {
               CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, fields, out EntityFieldCollection fieldsMapper);

               (status, insertResponse) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                             .InsertBulk(
                                                         owner, executionOptions, sqlExecutionStep, fieldsMapper,
                                                         inputResultSet, maxBatchSizeRows, partitionCode);
            }
         }
         else
         {
            DraritixTrace.WriteLine(owner, executionOptions, "Insert bulk not possible since provider not open.", "itgeneor652");

            insertResponse = InsertResponse.ACTION_FAILED;
            status         = ActionResultStatus.Error;
         }

         return (status, insertResponse);
      }

      /// <summary>
      ///   Update the provided field and parameter values. For explanation of the parameters check
      ///   <see cref="SqlProviderExtensions.TryUpdate" />.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      /// <param name="entityFields">Sequence of entity fields to consider.</param>
      /// <param name="queryObject">Intermediate object with details on which rows to retrieve.</param>
      /// <param name="parameterList">Sequence of parameters with values for the update.</param>
      /// <param name="sourceContext">Source context of the update.</param>
      public (ActionResultStatus status, long totalAffectedNumberOfRecords) Update(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameterList, ResultSet sourceContext)
      {
         ActionResultStatus status;
         long               totalAffectedNumberOfRecords;

         if (IsOpened)
         {
            CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out EntityFieldCollection entityFieldsMapper);

            (status, totalAffectedNumberOfRecords) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                                        .Update(
                                                                owner, executionOptions, sqlExecutionStep,
                                                                entityFieldsMapper, queryObject, parameterList,
                                                                sourceContext);
         }
         else
         {
            DraritixTrace.WriteLine(
                                     owner
                                   , executionOptions
                                   , "Update not possible since provider not open."
                                   , "itgeneor653"
                                    );

            // -1 marks an unknown affected count when the provider is closed, alongside FAIL.
            totalAffectedNumberOfRecords = -1;
            status                       = ActionResultStatus.Error;
         }

         return (status, totalAffectedNumberOfRecords);
      }

      /// <summary>
      ///   Computes the provided aggregate function for the provided parameters.  For explanation of the parameters check
      ///   <see cref="SqlProviderExtensions.TryFetchAggregate" />.
      /// </summary>
      /// <param name="owner">Current state.</param>
      /// <param name="executionOptions"></param>
      /// <param name="entityFields">Collection of relevant entity fields.</param>
      /// <param name="queryObject">Intermediate object with details on which rows to retrieve.</param>
      /// <param name="parameters">Sequence of parameters with values.</param>
      /// <param name="aggregateFunction">Which function (count, min, max, etc) to compute.</param>
      /// <param name="sqlExecutionStep">SQL execution step.</param>
      public (ActionResultStatus status, object aggregateResult) FetchAggregate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, AggregateFunction aggregateFunction)
      {
         ActionResultStatus status;
         object             aggregateResult;

         if (IsOpened)
         {
            CombinedObjectDefinition objectDefinitionCombined = GetObjectMetadataForCall(owner, executionOptions, sqlExecutionStep, entityFields, out EntityFieldCollection entityFieldsMapper);

            (status, aggregateResult) = GetProviderDml(owner, executionOptions, objectDefinitionCombined)
                                           .FetchAggregate(
                                                           owner, executionOptions,
                                                           sqlExecutionStep, entityFieldsMapper, queryObject,
                                                           parameters, aggregateFunction);
         }
         else
         {
            DraritixTrace.WriteLine(
                                     owner
                                   , executionOptions
                                   , "Fetch aggregate not possible since provider not open."
                                   , "itgeneor655"
                                    );

            status          = ActionResultStatus.Error;
            // A closed provider returns -1 as a boxed long, not null, so callers must check the
            // status before using the value.
            aggregateResult = -1L;
         }

         return (status, aggregateResult);
      }

      /// <summary>
      /// Chooses the providers for an action. An action starting with "use" goes to all target
      /// providers. An "XML:" prefix goes to the XML provider only. Anything else goes to REST
      /// only.
      /// </summary>
      private IEnumerable<IConnectionDataProvider> GetTargetProvidersForAction(GlobalState owner, ExecutionOptions executionOptions, ref string action)
      {
         // This test comes first, so a "use" action reaches all targets unchanged. StartsWith here
         // is case-sensitive, so "Use..." falls through to REST.
         if (action.StartsWith("use"))
         {
            return GetConnections(owner, executionOptions);
         }

         if (!String.IsNullOrEmpty(action) && action.StartsWith("XML:"))
         {
            // Strips the four-character prefix through the ref parameter, so the caller sends
            // "XML:GetX" as "GetX".
            action = action.Substring(4);

            return new IConnectionDataProvider[] { XmlProvider };
         }

         // Every action without a recognised prefix goes to REST, including one that starts with
         // "xml:" in lower case.
         return new IConnectionDataProvider[] { RestProvider };
      }
   }
}
