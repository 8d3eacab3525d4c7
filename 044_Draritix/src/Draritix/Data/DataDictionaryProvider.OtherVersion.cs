using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

// Methods of another version of the data dictionary, moved here unchanged from DataDictionaryProvider.RuntimeSettings/.DataContainers/.GlossaryAndLanguages/.LocksAndLogging/.RecentErrorsAndFiles/.SqlLocks.cs
// (each under the name of its file). Nothing calls them, and they are written against members no file declares; the
// project leaves this file out of the build (Compile Remove).
public partial class DataDictionaryProvider
{
  // From DataDictionaryProvider.RuntimeSettings.cs.
  static IEnumerable<ISparseArray> EnumerateConnections(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, SparseArrayPool sparseArrayPool)
  {
    // Only a ConnectionManager exposes the open connections. With any other manager, the table is
    // empty.
    if ((manager as ConnectionManager)?.ae_ is not { } connections)
    {
      yield break;
    }
    foreach (var connection in connections.A())
    {
      // The field count of 12 must match the number of values passed here and the column layout of
      // the table.
      yield return SparseArray.CreateWithPooling(owner, executionOptions, 12, sparseArrayPool, (object)connection.A, connection.a, connection.B, connection.b, connection.C, (object)connection.c, connection.D, connection.d, connection.E, connection.e, (object)connection.F, (object)connection.f);
    }
  }

  // From DataDictionaryProvider.DataContainers.cs.
  /// <summary>
  /// Yields one row per table of each accessible data container. The three meta tables produce no
  /// rows.
  /// </summary>
  public IEnumerable<ISparseArray> GetDefinitionsOf(
    ObjectDefinition objectDefinition
  , GlobalState owner
  , ExecutionOptions executionOptions
  , SqlExecutionStep sqlExecutionStep
  , IProviderManager manager
  , QueryObject queryObject
  , SparseArrayPool sparseArrayPool
  )
  {
    // Numbers the accessible containers in enumeration order to make table aliases distinct.
    // Containers skipped for OS access are not counted.
    int dataContainerNumber = 0;

    bool allowAccessToOsProperties = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

    foreach (KeyValuePair<string, IDataProvider> dataContainer
      in manager.GetActiveDataContainersWithAliasSortedByPreference(
        owner
      , executionOptions
      , sqlExecutionStep
      ))
    {
      IDataProvider dataProvider = dataContainer.Value;

      if (!allowAccessToOsProperties &&
          KnownProviders.IsOsLevelProvider(
            owner
          , executionOptions
          , dataProvider.Name
          ))
      {
        // Not accessible.
        continue;
      }

      string catalogAlias = dataContainer.Key;

      // The upper-cased name is compared with the constants, so the match ignores the case used in
      // the query.
      switch (objectDefinition.Name.Name.ToUpperInvariant())
      {
        case TableNameConstants.Metatables:
        case TableNameConstants.Metacolumns:
        case TableNameConstants.Metaparameters:
          {
            // Not implemented in DID.
            break;
          }
        default:
          {
            // Its keys decide which tables are listed for this container.
            Dictionary<string, PredefinedDomainValues> definitionsWithPredefinedDomainValuesOfDataContainer =
              dataProvider.GetDefinitionsWithPredefinedDomainValues(
                owner
              , executionOptions
              , sqlExecutionStep
              , objectDefinition
              );

            // Maps table names to the data container they are based on. Tables missing here fall
            // back to the provider's base container.
            Dictionary<string, string> definitionsWithBasedOnDataContainer =
              dataProvider.GetObjectNamesWithBasedOnDataContainer(
                owner
              , executionOptions
              , sqlExecutionStep
              , objectDefinition
              );

            foreach (KeyValuePair<string, PredefinedDomainValues> tableAndDomainValuesForFullTableLocatorReference in definitionsWithPredefinedDomainValuesOfDataContainer)
            {
              // ReSharper disable once VariableHidesOuterVariable
              string tableName = tableAndDomainValuesForFullTableLocatorReference.Key;
              // ReSharper disable once VariableHidesOuterVariable
              PredefinedDomainValues predefinedDomainValues = tableAndDomainValuesForFullTableLocatorReference.Value;

              // Example: catalog index 2 and the first counted container give "Catalog2Dc0". Every
              // table of one container shares this alias.
              string tableAlias = $"Catalog{queryObject.CatalogIndexInFromAndJoin}Dc{dataContainerNumber}";

              // When there is no entry for the table and the provider has no base container,
              // basedOnDataContainer ends up null.
              if (
                !definitionsWithBasedOnDataContainer.TryGetValue(tableName, out string basedOnDataContainer)
                )
              {
                // ReSharper disable once RedundantSuppressNullableWarningExpression
                basedOnDataContainer = dataProvider.BaseDataContainer?.Name;
              }

              // Multi-update availability is only reported for table domain values that allow it.
              // Any other kind of domain values passes false.
              ISparseArray tableSparseArray = dataProvider.GetTableAsSparseArray(
                owner
              , executionOptions
              , sqlExecutionStep
              , catalogAlias
              , tableAlias
              , tableName
              , basedOnDataContainer
              , predefinedDomainValues is TablePredefinedDomainValues tpdv && tpdv.AvailableForMultiUpdate
              , sparseArrayPool
              );

              yield return tableSparseArray;
            }

            // Do not close the datacontainers here; safe to reuse.
            break;
          }
      }

      // Incremented after the switch, so meta-table requests still advance the number. The
      // continue above skips it for inaccessible containers.
      dataContainerNumber++;
    }
  }

  // From DataDictionaryProvider.GlossaryAndLanguages.cs.
  /// <summary>
  /// Rows share an eleven-column layout; rows for languages fill only the leading columns.
  /// </summary>
  private IEnumerable<ISparseArray> GetRowsLicenseDetails(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    SparseArrayPool sparseArrayPool,
    DataDictionaryProvider thisDataDictionaryProvider
  )
  {
    int numberOfColumns = 11;
    LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

    // Without licence information the table is empty rather than failing.
    if (licenseInfo == null)
    {
      yield break;
    }

    string langDim = owner.GetExecutionStaticCaseOriginal("A1234", "lang");

    IEnumerator<KeyValuePair<string, IDataProvider>> dps = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).GetEnumerator();
    LicenseLanguage licenseLanguage = owner.GetEffectiveLicense();
    HashSet<string> loggedAssertions = [];

    try
    {
      foreach (LicenseDetailsEntry licenseInfomationLine in licenseInfo.LicenseInformation)
      {
        // Keys other than "gl", "lang" and "mod" produce no row.
        switch (licenseInfomationLine.Key)
        {
          case "gl":
          {
            // A "gl" line puts its label in LICENSE_VALUE and its value in DESCRIPTION, and LEVEL
            // is always null.
            yield return
              SparseArray.CreateWithPooling(
                owner, executionOptions,
                numberOfColumns,
                sparseArrayPool,
                [
                  licenseInfomationLine.Key,                                                              // LICENSE_DETAIL
                  licenseInfomationLine.Label,                                                            // LICENSE_VALUE
                  licenseInfomationLine.Value,                                                            // DESCRIPTION
                  licenseInfomationLine.Quotum,                                                           // QUOTUM
                  licenseInfomationLine.Matched,                                                          // MODULES_PER_USER
                  null,                                                                                   // LEVEL
                  licenseInfomationLine.Usage,                                                            // USAGE
                  licenseInfomationLine.Unlimited,                                                        // UNLIMITED
                  licenseInfomationLine.NotApplicable,                                                    // NOT_APPLICABLE
                  licenseInfomationLine.Status.ToString(),                                                // STATUS
                  licenseInfomationLine.Module                                                            // MODULE
                ]
              );

            break;
          }

          case "lang":
          {
            // One row per licensed language; only the first three of the eleven columns are
            // filled, the rest left to the sparse array. An empty language list yields no rows for
            // this key.
            foreach (KnownLanguage language in licenseLanguage.Languages)
            {
              yield return
                SparseArray.CreateWithPooling(
                  owner, executionOptions,
                  numberOfColumns,
                  sparseArrayPool,
                  [
                    licenseInfomationLine.Key,                                                            // LICENSE_DETAIL
                    language.Code,                                                                        // LICENSE_VALUE
                    language.Name                                                                         // DESCRIPTION
                  ]
                );
            }

            break;
          }

          case "mod":
          {
            // A module line without a value keeps its key as is, leaves LICENSE_VALUE null and
            // copies quota, usage and status from the line itself.
            if (string.IsNullOrEmpty(licenseInfomationLine.Value))
            {
              yield return
                SparseArray.CreateWithPooling(
                  owner, executionOptions,
                  numberOfColumns,
                  sparseArrayPool,
                  [
                    licenseInfomationLine.Key,                                                          // LICENSE_DETAIL
                    null,                                                                               // LICENSE_VALUE
                    licenseInfomationLine.Label,                                                        // DESCRIPTION
                    licenseInfomationLine.Quotum,                                                       // QUOTUM
                    licenseInfomationLine.Matched,                                                      // MODULES_PER_USER
                    null,                                                                               // LEVEL
                    licenseInfomationLine.Usage,                                                        // USAGE
                    licenseInfomationLine.Unlimited,                                                    // UNLIMITED
                    licenseInfomationLine.NotApplicable,                                                // NOT_APPLICABLE
                    licenseInfomationLine.Status.ToString(),                                            // STATUS
                    licenseInfomationLine.Module                                                        // MODULE
                  ]
                );
            }
            else
            {
              // A module line with a value is reported as fully matched with fixed usage "1,0" and
              // flags "0"; quota and modules-per-user stay null, and the value doubles as the
              // module code.
              yield return
                SparseArray.CreateWithPooling(
                  owner, executionOptions,
                  numberOfColumns,
                  sparseArrayPool,
                  [
                    licenseInfomationLine.Key.Replace("ten", licenseLanguage.CurrentTenant),            // LICENSE_DETAIL
                    licenseInfomationLine.Value,                                                        // LICENSE_VALUE
                    licenseInfomationLine.Label,                                                        // DESCRIPTION
                    null,                                                                               // QUOTUM
                    null,                                                                               // MODULES_PER_USER
                    string.IsNullOrEmpty(licenseInfomationLine.Level)                                   // LEVEL
                      ? null
                      : owner.GetLicenseLevelCaption(licenseInfomationLine.Level),
                    "1,0",                                                                              // USAGE
                    "0",                                                                                // UNLIMITED
                    "0",                                                                                // NOT_APPLICABLE
                    Draritix.Basics.Licensing.LicenseEntryStatus.Matched.ToString(),                  // STATUS
                    licenseInfomationLine.Value                                                         // MODULE
                  ]
                );
            }

            break;
          }
        }
      }
    }
    finally
    {
      // Disposal runs in finally so the enumerator is released even when the caller stops
      // enumerating early or a row fails; iterator finally blocks run on Dispose of the outer
      // enumeration.
      dps.Dispose();
    }
  }

  // From DataDictionaryProvider.LocksAndLogging.cs.
    /// <summary>
    /// Returns exactly one row describing the given object definition. The method is written as an
    /// iterator so it fits the same enumerable row contract as the other catalogue tables.
    /// </summary>
    private IEnumerable<ISparseArray> GetDictionaryObjectDefinition(IProviderManager manager, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, SparseArrayPool sparseArrayPool)
    {
        // The width of 12 matches the twelve listed values, and their order fixes the column
        // order. The category type is passed as its enum name through ToString, not as a number.
        yield return SparseArray.CreateWithPooling(owner, executionOptions, 12, sparseArrayPool, [
            objectDefinition.FullName,
            objectDefinition.ObjectType,
            objectDefinition.ContentType,
            objectDefinition.Type,
            objectDefinition.Schema,
            objectDefinition.Name,
            objectDefinition.AccessAction,
            objectDefinition.DataContainerId,
            objectDefinition.SchemaObjectFullName,
            objectDefinition.SchemaObjectName,
            objectDefinition.ObjectCategoryType.ToString(),
            objectDefinition.SupportedFeaturesAsString
        ]);
    }

  // From DataDictionaryProvider.RecentErrorsAndFiles.cs.
    /// <summary>
    /// Lists finalized OAuth sign-in flows for each subordinate provider, keyed by the name the
    /// manager registers it under.
    /// </summary>
    private IEnumerable<ISparseArray> GetOAuthFlows(IProviderManager manager, GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool)
    {
        foreach (KeyValuePair<string, IDataProvider> subordinateProvider in manager.GetSubordinateProviders())
        {
            // The registration key, not a property of the provider, names the provider in every
            // row it produces.
            string providerFlowName = subordinateProvider.Key;

            // Only subordinate providers derived from GenericServiceDataProvider expose finalized
            // OAuth flow events; any other provider type adds no rows.
            if (!(subordinateProvider.Value is GenericServiceDataProvider genericServiceDataProvider))
            {
                continue;
            }
            
            List<OAuthFlowEvent> finalizedFlows = genericServiceDataProvider.OAuthFlowFinalizedEventsGet();

            // A provider that returns null instead of a list contributes no rows, and the loop
            // moves on to the next provider.
            if (finalizedFlows != null)
            {
                foreach (OAuthFlowEvent oauthFlowEvent in finalizedFlows)
                {
                    // The 100 is a fixed value written into every row, and the step Uid ties each
                    // row to the SQL execution step that asked for the table.
                    yield return SparseArray.CreateWithPooling(owner, executionOptions,
                        7,
                        sparseArrayPool,
                        providerFlowName,
                        oauthFlowEvent.IndexInProvider,
                        oauthFlowEvent.ProductVersion,
                        100,
                        sqlExecutionStep.Uid,
                        oauthFlowEvent.ClientId,
                        oauthFlowEvent.SubscriptionId
                    );
                }
            }
        }
    }

  // From DataDictionaryProvider.SqlLocks.cs.
  /// <summary>
  /// Returns the arguments for the possible parameters of a pseudo-table-valued function.
  /// </summary>
  /// <param name="owner">The owner.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="objectDefinition">The object Definition.</param>
  /// <param name="sqlExecutionStep">The SQL execution step.</param>
  /// <param name="manager">The manager.</param>
  /// <param name="queryObject">The entity query object.</param>
  /// <param name="sparseArrayPool">SparseArrayPool used; or null</param>
  /// <returns>One row per parameter of a predefined package function.</returns>
  public IEnumerable<ISparseArray> GetReadOnlyDataWithPredefinedPackageFunctionParameters(
    GlobalState                                                                     owner
  , ExecutionOptions                                                                executionOptions
  , ObjectDefinition                                                                objectDefinition
  , SqlExecutionStep?                                                               sqlExecutionStep
  , IProviderManager                                                                manager
  , QueryObject?                                                                    queryObject
  , SparseArrayPool?                                                                sparseArrayPool)
  {
    // Stays null when no query object is given, so the filter below is skipped and parameters of
    // every package in every active data container are returned.
    string? packageName = null;

    // Only the object name part of the table function is kept; the schema and any third part are
    // discarded, so the match below compares against the provider-prefixed package name alone.
    if (queryObject != null)
    {
      (_, packageName, _) = ObjectDefinition.ExtractSchemaAndObjectNameVerified(owner, executionOptions, queryObject.TableFunction);
    }

    // Fetched once, outside the container loop, and reused for every data container.
    Dictionary<string, PredefinedPackage> allPredefinedPackages = PredefinedPackageProvider.GetAll();

    // Containers are visited in order of preference, so rows for the preferred container come
    // first.
    foreach (KeyValuePair<string, IDataProvider> kvp in manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep))
    {
      IDataProvider dataProvider = kvp.Value;
      // The separator joins the container name and package name into a qualified object name, the
      // same form the package filter is compared against.
      string        prefix       = $"{dataProvider.Name}{Statement.ObjectSeparator}";

      foreach (PredefinedPackage predefinedPackage in allPredefinedPackages.Values)
      {
        // The package name is qualified with the data container name, so the same predefined
        // package yields separate rows for each active data container.
        string objectPackageName = $"{prefix}{predefinedPackage.Name}";

        // A package is skipped only when a filter is present and the composed name differs.
        // PSql.AreIdentical decides equality, rather than plain string comparison, so the filter
        // follows SQL identifier matching.
        if (packageName != null && !PSql.AreIdentical(objectPackageName, packageName))
        {
          continue;
        }

        foreach (PredefinedPackageFunction predefinedPackageFunction in predefinedPackage.PredefinedPackageFunctions)
        {
          int columnCount = 14;

          // Position of the parameter within its function. It restarts at zero for each function
          // and is reported one-based, so the first parameter shows as 1.
          int i = 0;

          foreach (TableFunctionParameter parameter in predefinedPackageFunction.Parameters)
          {
            yield return
              SparseArray.CreateWithPooling(
                owner
                , executionOptions
                , columnCount
                , sparseArrayPool
                , dataProvider.Name
                , prefix + predefinedPackage.Name
                , Statement.UnQuoteIfNecessary(predefinedPackageFunction.Name)
                , i + 1
                , parameter.Name
                , parameter.GetParameterTypeAsUserText(owner, executionOptions)
                , parameter.Value?.GetType()
                , parameter.IsMandatory
                , null
                , parameter.MinNumericValue
                , parameter.MaxNumericValue
                , parameter.MinVersion
                , parameter.MinStringLength
                , parameter.MaxStringLength
                , predefinedPackageFunction.IsDeterministic
                , parameter.Value == null ? null : Assistant.Stringify(owner, parameter.Value)
                , parameter.Description);

            // Incremented only after the row is yielded, so the reported position follows the
            // order of the Parameters enumeration.
            i++;
          }
        }
      }
    }
  }
}
