using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Reusable;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Provider for Exact Online cloud solution making use of REST and XML API's.
  /// </summary>
  public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
  {
    #region Interface IDataProvider

    /// <summary>
    /// Retrieves the metadata of the data container reported by the respective providers. Every object in this metadata (table, column, etc.)
    /// should refer to this provider in its callback property. For tables, the column name is using the Name or, if not available, the OriginalName
    /// property of the ColumnDefinition. The column name as specified in an SQL statement is independent from the name as referred to by lower lying layers.
    /// </summary>
    /// <param name="owner">Context for the execution.</param>
    /// <param name="executionOptions">Multithreading volume configuration.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="fullyQualifiedName">Fully qualified table name to retrieve metadata for.</param>
    /// <param name="raiseErrorIfNotFound">Set to <code>true</code> if an error should be raised when metadata could not be found. Otherwise, <code>false</code> when a status code has to be returned.</param>
    /// <returns>Status of the retrieval, the metadata found and details on an unknown table.</returns>
    public virtual ( ActionResultStatus Status, DataContainerColumnMetadata Metadata, string ProviderName, string RelativeUriPath, string FullyQualifiedTableName )
                     GetObjectMetadata(
                       Basics.GlobalState          owner
                     , Basics.ExecutionOptions     executionOptions
                     , Basics.SqlExecutionStep     sqlExecutionStep
                     , string                      fullyQualifiedName
                     , bool                        raiseErrorIfNotFound
                     )
    {
      try
      {
        if (IsOpened)
        {
          string searchedProviderName;

          // When neither provider reports any data container metadata, the method stops here
          // without calling a sub-provider.
          if (!GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Any())
          {
            if (raiseErrorIfNotFound)
            {
              throw new ValidationException(owner, executionOptions, "itgeneor193", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_table_with_tip_par2"), fullyQualifiedName));
            }

            // No metadata at all means every name is unknown. The provider details stay null
            // because there is nothing to point the user to.
            return (ActionResultStatus.UnknownObject, null, null, null, null);
          }

          // The capacity is only a sizing hint taken from the number of containers. The count that
          // matters is the number of definitions added below.
          DataContainerColumnMetadata
            dataContainerColumnMetadata = new DataContainerColumnMetadata(GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Count);

          bool providerNameKnown;

          // The lock covers only a second lookup. A thread that finds no cached owner still
          // inspects the providers itself, and the write under the lock further down makes sure
          // only the first result is stored.
          if (!ObjectProviderNames.TryGetValue(fullyQualifiedName, out searchedProviderName))
          {
            lock (ObjectProviderNames)
            {
              // Check whether the table definition is already added by another thread.

              providerNameKnown = ObjectProviderNames.TryGetValue(fullyQualifiedName, out searchedProviderName);
            }
          }
          else
          {
            providerNameKnown = true;
          }

          IEnumerable<IConnectionDataProvider> providersToInspect;

          if (providerNameKnown)
          {
            // With a cached owner, only that provider is asked. If it is no longer among the
            // enabled providers, the list is empty and the name ends as unknown.
            providersToInspect = EnumerateEnabledProviders(owner, executionOptions)
                                   .Where(u => u.Name == searchedProviderName)
                                   .ToArray();
          }
          else if (fullyQualifiedName.StartsWith("ExactOnlineXML.", StringComparison.OrdinalIgnoreCase))
          {
            // Names qualified with the XML data container only use the XML provider.

            if (UseXmlProvider)
            {
              providersToInspect = new[] { XmlProvider };
            }
            else
            {
              providersToInspect = Enumerable.Empty<IConnectionDataProvider>();
            }
          }
          else if (fullyQualifiedName.StartsWith("ExactOnlineREST.", StringComparison.OrdinalIgnoreCase))
          {
            // Names qualified with the REST data container only use the REST provider.

            if (UseRestProvider)
            {
              providersToInspect = new[] { RestProvider };
            }
            else
            {
              providersToInspect = Enumerable.Empty<IConnectionDataProvider>();
            }
          }          
          else
          {
            providersToInspect = EnumerateEnabledProviders(owner, executionOptions);
          }

          foreach (IConnectionDataProvider baseProvider in providersToInspect)
          {
            HashSet<string> providerNeverCalled;

            // Each provider keeps its own set of names it is known not to contain. The set is
            // created lazily with a check, then a lock, then a second check, so concurrent callers
            // share one set per provider.
            if (!MissingObjectsByProvider.TryGetValue(baseProvider, out providerNeverCalled))
            {
              lock (MissingObjectsByProvider)
              {
                if (!MissingObjectsByProvider.TryGetValue(baseProvider, out providerNeverCalled))
                {
                  providerNeverCalled = new HashSet<string>();

                  MissingObjectsByProvider.AddOrKeep(owner, executionOptions, baseProvider, providerNeverCalled);
                }
              }
            }

            // Names already recorded as missing for this provider are skipped, so a provider that
            // once rejected a name is never asked for it again while this cache lives.
            if (!providerNeverCalled.Contains(fullyQualifiedName))
            {
              try
              {
                // The caller's raiseErrorIfNotFound is passed down. When it is true, a
                // sub-provider reports absence by throwing ValidationException, which the catch
                // below records. When it is false, absence comes back as null metadata and nothing
                // is recorded.
                DataContainerColumnMetadata subMetadata
                  = baseProvider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullyQualifiedName, raiseErrorIfNotFound).Metadata;

                if (subMetadata is not null)
                {
                  // Only a name whose owner was not known beforehand is stored. The first provider
                  // to return metadata becomes the owner, and later lookups inspect only that
                  // provider.
                  if (!providerNameKnown && 
                      !ObjectProviderNames.ContainsKey(fullyQualifiedName))
                  {
                    lock (ObjectProviderNames)
                    {
                      if (!ObjectProviderNames.ContainsKey(fullyQualifiedName))
                      {
                        ObjectProviderNames.AddSafe(owner, executionOptions
                               , fullyQualifiedName
                               , baseProvider.Name);
                      }
                    }
                  }

                  // Entries are keyed by each definition's full qualified name. When both
                  // providers return the table under different qualified names, the count ends
                  // above one and the ambiguity error below is raised.
                  foreach (ObjectDefinition objectDefinition in subMetadata.Values)
                  {
                    dataContainerColumnMetadata.AddSafe(
                        owner
                      , executionOptions
                      , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                      , objectDefinition
                    );
                  }
                }
              }
              catch (ValidationException exception)
              {
                // Any ValidationException from the sub-provider lands here and marks the name as
                // missing for this provider, not only a not-found one. The loop then continues
                // with the next provider.
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , $"Ignoring exceptions since the base provider '{baseProvider.Name}' throws a 'not found' exception. Exception: {exception}"
                  , "itgeneor372"
                  , LoggingLevel.Debug
                  );

                // Provider won't contain a requested explicit table, so never retry it.

                if (!providerNeverCalled.Contains(fullyQualifiedName))
                {
                  // The set is a plain HashSet shared between threads, so additions are made under
                  // a lock on the set itself, with a recheck inside.
                  lock (providerNeverCalled)
                  {
                    if (!providerNeverCalled.Contains(fullyQualifiedName))
                    {
                      providerNeverCalled.AddOrKeep(owner, executionOptions, fullyQualifiedName);
                    }
                  }
                }
              }
            }
          }

          // An empty result means no inspected provider had the name. With raiseErrorIfNotFound
          // the helper is expected to throw, and the exception after it only guards against that
          // helper returning.
          if (dataContainerColumnMetadata.Count == 0)
          {
            if (raiseErrorIfNotFound)
            {
              ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

              throw new NeverOccurringException(owner, executionOptions, "itgeneor852", "An error that should never occur was raised.");
            }

            var
              status = GetErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, fullyQualifiedName);

            return (ActionResultStatus.UnknownObject, null, status.ProviderName, status.RelativeUriPath, status.FullyQualifiedTableName);
          }

          // More than one definition means the name matched in several places. The error lists
          // every candidate so the user can qualify the name.
          if (dataContainerColumnMetadata.Count > 1)
          {
            string potentialCombinationsSummary
              = dataContainerColumnMetadata.Select(u => u.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                            .JoinNull(", ");

            throw new ValidationException(
                owner
              , executionOptions
              , "itgeneor002"
              , StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1")
                  , fullyQualifiedName)
              , string.IsNullOrEmpty(potentialCombinationsSummary)
                  ? string.Empty
                  : StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1")
                      , potentialCombinationsSummary)
              , null
              , fullyQualifiedName
            );
          }

          return (ActionResultStatus.OK, dataContainerColumnMetadata, null, null, null);
        }

        // A closed provider does not throw. It reports Closed so the caller can tell it apart from
        // an unknown object.
        DraritixTrace.WriteLine(owner, executionOptions, "Get object metadata not possible since provider not open.", "itgeneor661");
        return (ActionResultStatus.Closed, null, null, null, null);
      }
      catch (Exception exception)
      {
        // The requested name is attached to whatever exception escapes. The bare throw keeps the
        // original stack trace.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-object-metadata-full-qualified-name", fullyQualifiedName);
        throw;
      }
    }

    /// <summary>
    /// Retrieves the metadata of the object reported by the respective providers. Every object in this metadata (table, column, etc.)
    /// should refer to this provider in its callback property. For tables, the column name is using the Name or, if not available, the OriginalName
    /// property of the ColumnDefinition. The column name as specified in an SQL statement is independent from the name as referred to by lower lying layers.
    /// </summary>
    /// <param name="owner">Context for the execution.</param>
    /// <param name="executionOptions">Multithreading volume configuration.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="objectSpecification">Specification of the object which metadata to retrieve.</param>
    /// <param name="raiseErrorIfNotFound">Set to <code>true</code> if an error should be raised when metadata could not be found. Otherwise, <code>false</code> when a status code has to be returned.</param>
    /// <returns>Status of the retrieval, the metadata found and details on an unknown table.</returns>
    public virtual (ActionResultStatus Status, DataContainerColumnMetadata Metadata, string ProviderName, string RelativeUriPath, string FullyQualifiedTableName)
                    GetObjectMetadata(
                      Basics.GlobalState          owner
                    , Basics.ExecutionOptions     executionOptions
                    , Basics.SqlExecutionStep     sqlExecutionStep
                    , ObjectSpecification         objectSpecification
                    , bool                        raiseErrorIfNotFound
                    )
    {
      if (IsOpened)
      {
        CombinedDataContainerMetadata
          combinedDataContainerMetadata
            = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        if (!combinedDataContainerMetadata.Any())
        {
          return (ActionResultStatus.UnknownObject, null, null, null, null);
        }

        var
          results = combinedDataContainerMetadata.GetObjectDefinitionsByName(owner, executionOptions, objectSpecification);

        // A null or empty match list falls through to the unknown-object handling at the end.
        if (results is not null && results.Length != 0)
        {
          if (results.Length == 1)
          {
            CombinedObjectDefinition
              combinedObjectDefinition = results[0];

            DataContainerColumnMetadata
              dataContainerColumnMetadata = new DataContainerColumnMetadata(1);

            // The sub-provider is always called with raiseErrorIfNotFound false, so it returns
            // null instead of throwing. This method then decides between an error and a status.
            DataContainerColumnMetadata
              subMetadata
                = SelectProviderFor(owner, executionOptions, combinedObjectDefinition).GetObjectMetadata(owner, executionOptions, sqlExecutionStep, objectSpecification, false).Metadata;

            if (subMetadata is not null)
            {
              foreach (ObjectDefinition objectDefinition in subMetadata.Values)
              {
                dataContainerColumnMetadata.AddSafe(
                    owner
                  , executionOptions
                  , objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
                  , objectDefinition
                );
              }
            }

            if (dataContainerColumnMetadata.Count == 0)
            {
              if (raiseErrorIfNotFound)
              {
                ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                return (ActionResultStatus.UnknownObject, dataContainerColumnMetadata, null, null, null);
              }
              var
                status = GetErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
              return (ActionResultStatus.UnknownObject, dataContainerColumnMetadata, status.ProviderName, status.RelativeUriPath, status.FullyQualifiedTableName);
            }

            if (dataContainerColumnMetadata.Count > 1)
            {
              string potentialCombinationsSummary
                = dataContainerColumnMetadata.Select(u => u.Value.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                             .JoinNull(", ");

              string objectSpecificationRepresentation =
                objectSpecification.Qualify(owner, executionOptions, sqlExecutionStep, this, true);

              throw new ValidationException(
                 owner
               , executionOptions
               , "itgeneor029"
               , StringifyFormat.FormatSafe(
                   Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1")
                 , objectSpecificationRepresentation)
               , string.IsNullOrEmpty(potentialCombinationsSummary)
                   ? string.Empty
                   : StringifyFormat.FormatSafe(
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1")
                      , potentialCombinationsSummary)
               , null
               , objectSpecificationRepresentation);
            }

            return (ActionResultStatus.OK, dataContainerColumnMetadata, null, null, null);
          }

          // Several combined definitions matched the specification. That is reported as ambiguous
          // instead of picking one.
          string combinationsSummary = results
                                       .Select(u => u.ObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                                       .JoinNull(", ");

          string objectSpecificationRepresentationTwo =
            objectSpecification.Qualify(owner, executionOptions, sqlExecutionStep, this, true);

          throw new ValidationException(
              owner
            , executionOptions
            , "itgeneor620"
            , StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1")
              , objectSpecificationRepresentationTwo)
            , string.IsNullOrEmpty(combinationsSummary)
                ? string.Empty
                : StringifyFormat.FormatSafe(
                     Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1")
                   , combinationsSummary)
            , null
            , objectSpecificationRepresentationTwo);
        }

        if (raiseErrorIfNotFound)
        {
          ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
          return (ActionResultStatus.UnknownObject, null, null, null, null);
        }
        var
          status2 = GetErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        return (ActionResultStatus.UnknownObject, null, status2.ProviderName, status2.RelativeUriPath, status2.FullyQualifiedTableName);
      }

      DraritixTrace.WriteLine(owner, executionOptions, "Get object metadata not possible since provider not open.", "itgeneor662");
      return (ActionResultStatus.Closed, null, null, null, null);

    }

    /// <summary>
    /// Retrieve the object metadata for the call function (REST API's).
    /// </summary>
    /// <param name="owner">Context for the execution.</param>
    /// <param name="executionOptions">Multithreading volume configuration.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="entityFields">Entity fields.</param>
    /// <param name="correctedEntityFields">Entity fields carrying the full qualified name of the object found.</param>
    /// <returns>The object definition.</returns>
    private CombinedObjectDefinition GetObjectMetadataForCall(
      Basics.GlobalState owner
    , Basics.ExecutionOptions executionOptions
    , Basics.SqlExecutionStep sqlExecutionStep
    , EntityFieldCollection entityFields
    , out EntityFieldCollection correctedEntityFields)
    {
      string fullQualifiedName
        = entityFields.GetFullQualifiedName(owner, executionOptions);

      IEnumerable<CombinedObjectDefinition>
        matches = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionsByName(owner, executionOptions, fullQualifiedName);

      // A null result is an internal failure. An empty sequence passes this check, and First below
      // then throws InvalidOperationException.
      if (matches is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor003", "Object metadata could not be retrieved for '" + fullQualifiedName + "'.");
      }

      // Count and First each enumerate the matches, so the sequence is walked more than once.
      if (matches.Count() > 1)
      {
        string potentialCombinationsSummary
          = matches
             .Select(u => u.ObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
             .JoinNull(", ");

        throw new ValidationException(
            owner
          , executionOptions
          , "itgeneor004"
          , StringifyFormat.FormatSafe(
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1")
              , fullQualifiedName)
          , string.IsNullOrEmpty(potentialCombinationsSummary)
              ? string.Empty
              : StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1")
                  , potentialCombinationsSummary)
          , null
          , fullQualifiedName
        );
      }

      CombinedObjectDefinition
        combinedObjectDefinition
          = matches.First();

      if (combinedObjectDefinition is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor005", "No object metadata for '" + fullQualifiedName + "'.");
      }

      // The incoming collection is cloned so the caller's instance keeps its own name. Only the
      // clone gets the resolved full qualified name. Non-dynamic collections cannot be renamed and
      // are rejected.
      if (entityFields is DynamicEntityFieldCollection)
      {
        DynamicEntityFieldCollection
          cloned = (DynamicEntityFieldCollection)entityFields.Clone(owner, executionOptions);

        cloned.SetFullQualifiedName(combinedObjectDefinition.ObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
        correctedEntityFields = cloned;
      }
      else
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor007", "Incoming entity fields are not dynamic and can't be altered.");
      }

      return combinedObjectDefinition;
    }

    /// <summary>
    /// Retrieves the deviating table for trickle loading from the first base provider offering one.
    /// </summary>
    /// <param name="owner">Active owner.</param>
    /// <param name="executionOptions">Options.</param>
    /// <param name="fullQualifiedName">Full qualified name.</param>
    /// <returns>Deviating table for trickle loading.</returns>
    public string GetDeviatingTableForTrickleLoading(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, string fullQualifiedName)
    {
      // Providers are tried in the order EnumerateEnabledProviders returns them. The first
      // non-empty answer wins, and null means no provider offers a deviating table.
      foreach (IConnectionDataProvider currentProvider in EnumerateEnabledProviders(owner, executionOptions))
      {
        string
          deviatingTrickleLoadingTable = currentProvider.GetDeviatingTableForTrickleLoading(owner, executionOptions, fullQualifiedName);

        if (!string.IsNullOrEmpty(deviatingTrickleLoadingTable))
        {
          return deviatingTrickleLoadingTable;
        }
      }

      return null;
    }

    public IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Rows are streamed lazily: REST rows first, then XML rows. Nothing is fetched until the
      // caller enumerates, and an exception in the XML part surfaces only after all REST rows were
      // yielded.
      foreach (var row in RestProvider.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep))
      {
        yield return row;
      }

      foreach (var row in XmlProvider.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep))
      {
        yield return row;
      }
    }

    public IEnumerable<ISparseArray> GetSystemTableFunctionParametersLiveRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Same order and lazy streaming as the system columns: REST parameters first, then XML.
      foreach (var row in RestProvider.GetSystemTableFunctionParametersLiveRows(owner, executionOptions, sqlExecutionStep))
      {
        yield return row;
      }

      foreach (var row in XmlProvider.GetSystemTableFunctionParametersLiveRows(owner, executionOptions, sqlExecutionStep))
      {
        yield return row;
      }
    }

    #endregion

    #region Interface DrabeDexSelectProvider

    /// <summary>
    /// Retrieves a list of sample SQL statements which may be shown to the user interface when the user clicks 'SQL Samples'.
    /// </summary>
    /// <param name="owner">Context for the execution.</param>
    /// <param name="executionOptions">Multithreading volume configuration</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="productBasedLimit">Optional limit based on the product.</param>
    public IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
    {
      // Each enabled provider receives the same productBasedLimit on its own. With two providers
      // the combined sequence can hold up to twice that limit.
      foreach (IDataProvider baseProvider in EnumerateEnabledProviders(owner, executionOptions))
      {
        foreach (string sampleSqlStatement in baseProvider.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
        {
          yield return sampleSqlStatement;
        }
      }
    }

    #endregion

    #region Internal caching

    internal void ResetMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Metadata is reinitialised before the event fires, so listeners reacting to the reset
      // already see the fresh state.
      InitializeLazyMetadata(owner, executionOptions, sqlExecutionStep);

      EventContext
        eventContext = new EventContext()
        {
          DataContainerAlias = DataContainerAlias,
          ProviderName       = Name
        };

      Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengpr322", EventType.ResetDataContainerMetadata, eventContext);
    }

    #endregion

    #region Internal members

    /// <summary>
    /// Return G/L account information linked with the response JSON.
    /// </summary>
    /// <param name="owner">Context for the execution.</param>
    /// <param name="executionOptions">Multithreading volume configuration.</param>
    /// <param name="jsonFieldName">Name of the JSON field which value references the G/L account.</param>
    /// <param name="token">Full value for the record.</param>
    /// <param name="additionalResultInformation">Retrieved during refresh from separate source.</param>
    /// <param name="objectDefinition">Definition of the table the record belongs to.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <returns>Object with information for further filling of stub G/L accounts.</returns>
    internal ExactOnlineDivisionGlAccount GetRequiredGlAccountInformation(
      Basics.GlobalState owner
    , Basics.ExecutionOptions executionOptions
    , string jsonFieldName
    , JsonValueRef token
    , AdditionalResultInformation additionalResultInformation
    , ObjectDefinition objectDefinition
    , Basics.SqlExecutionStep sqlExecutionStep)
    {
      if (token is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor107", "Missing token.");
      }

      if (string.IsNullOrEmpty(jsonFieldName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgeneor108", "Missing JSON field name.");
      }

      try
      {
        // A missing field and a JSON null both give null here, and both go to the missing-account
        // handling below.
        Guid?
          glAccountId = token[jsonFieldName]?.Value<Guid?>();

        if (glAccountId is null)
        {
          if (objectDefinition is null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgeneor911", "Missing object definition.");
          }

          // Frequently occurring flaw: no G/L account assigned.
          // For transaction lines, report which other crucial elements are missing too.

          ObjectDefinition
            objectDefinitionToCheck = objectDefinition;

          // Only these two tables get a detailed report. Every other table gets the generic
          // message after this block.
          if (objectDefinitionToCheck.TableName == "TransactionLines" || objectDefinitionToCheck.TableName == "TransactionLinesBulk")
          {
            string glAccountCode        = token["GLAccountCode"]?.Value<string>();
            string glAccountDescription = token["GLAccountDescription"]?.Value<string>();
            string transactionCreated   = token["Created"]           ?.Value<string>();

            // Each missing element sets its own bit: code 1, description 2, creation time 4. For
            // example, a missing code and creation time give 1 + 4 = 5 with a count of 2. Values 0
            // to 7 cover every combination, so the default arm cannot be reached.
            int numericRepresentation      = 0;
            int transactionLinesMissingGla = 0;

            if (string.IsNullOrEmpty(glAccountCode))
            {
              numericRepresentation      += 1;
              transactionLinesMissingGla += 1;
            }

            if (string.IsNullOrEmpty(glAccountDescription))
            {
              numericRepresentation      += 2;
              transactionLinesMissingGla += 1;
            }

            if (string.IsNullOrEmpty(transactionCreated))
            {
              numericRepresentation      += 4;
              transactionLinesMissingGla += 1;
            }

            string
              translationCode
                = numericRepresentation switch
                  {
                    0         => "itgeneor175"
                  , 1         => "itgeneor176"
                  , 2         => "itgeneor177"
                  , 3         => "itgeneor178"
                  , 4         => "itgeneor179"
                  , 5         => "itgeneor180"
                  , 6         => "itgeneor181"
                  , 7         => "itgeneor182"
                  , _         => "itgeneor183"
                  };

            // Even when all three elements are present (value 0), the line is still rejected
            // because the account id itself is missing.
            throw new DraritixSystemException(
                owner
              , executionOptions
              , translationCode
              , $"The General Ledger account and at least {transactionLinesMissingGla:N0} other crucial elements are missing in a record of table '{objectDefinitionToCheck.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'."
              , "Please contact Exact Online support and have them file a bug report to have it fixed. The details are available for Exact support in question 01825576."
            );
          }

          throw new DraritixSystemException(owner, executionOptions, "itgeneor174", "The GL account is missing in a record of table '" + objectDefinitionToCheck.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep) + "'.");
        }

        // Without a division code there is nothing to look the account up in, so the result is
        // null rather than an error.
        int? divisionCode = GetDivisionCode(owner, executionOptions, additionalResultInformation);

        if (divisionCode is not null)
        {
          return
            glAccounts.GetGlAccountInformationById(owner, executionOptions, this, divisionCode.Value, glAccountId.Value, sqlExecutionStep);
        }

        return null;
      }
      catch (Exception exception)
      {
        // The raw field value is read again only to enrich the diagnostics. Failures in that read
        // are swallowed so that the original exception is the one rethrown.
        string value = null;

        try
        {
          value = token[jsonFieldName]?.Value<string>();
        }
        catch
        {
        }

        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-glaccount-information-guid", value);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-glaccount-information-json-field-name", jsonFieldName);
        // The whole record is serialised into the exception data, so the logged details include
        // every field of the offending row.
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-glaccount-information-json-token", token.ToString());
        throw;
      }
    }

    #endregion
  }
}
