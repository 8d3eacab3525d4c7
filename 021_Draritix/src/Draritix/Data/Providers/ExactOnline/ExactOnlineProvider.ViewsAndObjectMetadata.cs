/*
 * Combines metadata from several sub-providers into one answer for the combined provider.
 * Predefined domains, views and packages are each built on first request under their own lock,
 * stored in a field, and returned unchanged on later calls, whatever arguments those calls pass.
 * RegisterDataContainerMetadata tags each sub-provider's object definitions with the source they
 * came from and logs one registration status per sub-provider. The two GetObjectMetadata overloads
 * resolve a name or a specification to exactly one object definition: no match gives an
 * unknown-table error, and more than one gives an ambiguity ValidationException. The string
 * overload also remembers which sub-provider answered each name and which names each sub-provider
 * rejected, so repeated lookups skip work, while the HTTP statistics properties add the REST and
 * XML counters and count a missing sub-provider as zero.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Provider for accessing online data using the Exact Online APIs using
    ///
    /// - REST (both standard and premium);
    /// - XML.
    ///
    /// These providers take the best from both APIs.
    /// </summary>
    public partial class ExactOnlineProvider
        : IConnectionDataProvider,
            ISupportsOAuth,
            IDocumentManagement
    {
        /// <summary>
        /// Total number of bytes written to disk; in compressed format.
        /// </summary>
        public long HttpDiskCacheWriteCompressedBytes =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressedBytes(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteCompressedBytes(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of bytes written to disk; in encrypted and compressed format.
        /// </summary>
        public long HttpDiskCacheWriteEncryptedBytes =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptedBytes(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteEncryptedBytes(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of bytes written to disk; in native format.
        /// </summary>
        public long HttpDiskCacheWriteBytes =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteBytes(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheWriteBytes(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of times that data could not be served from memory cache but needed to be fetch from disk / calculated.
        /// </summary>
        public int HttpMemoryCacheMisses =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMisses(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheMisses(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of times that data could be served from disk cache.
        /// </summary>
        public int HttpDiskCacheHits =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheHits(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of times that data could not be served from disk cache but needed to be calculated.
        /// </summary>
        public int HttpDiskCacheMisses =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheMisses(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheMisses(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of files that could not be read from the file cache since the format did not correspond to the current format.
        /// </summary>
        public int HttpDiskCacheUnsupportedFormatHits =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedFormatHits(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheUnsupportedFormatHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of files that could not be read from the memory cache since the format did not correspond to the current format.
        /// </summary>
        public int HttpMemoryCacheUnsupportedFormatHits =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheUnsupportedFormatHits(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheUnsupportedFormatHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of files that could not be read from the file cache since they seem to be the special internal provider exception.
        /// </summary>
        public int HttpDiskCacheIncorrectContentHits =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheIncorrectContentHits(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpDiskCacheIncorrectContentHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of files that could not be read from the memory cache since they seem to be the special internal provider exception.
        /// </summary>
        public int HttpMemoryCacheIncorrectContentHits =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheIncorrectContentHits(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpMemoryCacheIncorrectContentHits(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Total number of web requests executed.
        /// </summary>
        public int HttpRequestsExecuted =>
            (RestProvider?.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(DefaultGlobalState, null) ?? 0)
            + (XmlProvider?.HttpFetchAndCacheStatistics.GetHttpRequestsExecuted(DefaultGlobalState, null) ?? 0);

        /// <summary>
        /// Code to table value function mapping available.
        /// </summary>
        public PredefinedDomains GetPredefinedCodeValueTables(
            GlobalState owner,
            ExecutionOptions executionOptions
        )
        {
            // This is double-checked locking. The merged domains are built once per instance and
            // stored in predefinedDomains. Later calls return the same object whatever owner or options they
            // pass.
            if (predefinedDomains == null)
            {
                // Only the first build is serialized here; once predefinedDomains is set, callers
                // return without taking domainsLock.
                lock (domainsLock)
                {
                    // Checked again inside the lock because another thread may have finished the
                    // build while this one waited; without it, every sub-provider would be queried
                    // and merged a second time.
                    if (predefinedDomains == null)
                    {
                        // Starts with the default catalog name, which the loop below replaces with
                        // a catalog name reported by a sub-provider.
                        PredefinedDomains result = new PredefinedDomains();

                        // The order of the sub-providers returned by GetConnections decides which
                        // sub-provider's catalog name ends up on the merged set.
                        var connections = GetConnections(owner, executionOptions);

                        foreach (IConnectionDataProvider provider in connections)
                        {
                            // A null result means the sub-provider has no domains to offer, and it
                            // is skipped.
                            PredefinedDomains addition =
                                provider.GetPredefinedCodeValueTables(
                                    owner,
                                    executionOptions
                                );

                            if (addition != null)
                            {
                                // Domains from all sub-providers accumulate in one set; AddRange
                                // decides what happens when two sub-providers report the same
                                // domain.
                                result.AddRange(owner, executionOptions, addition);

                                // The name is taken only while the merged set still has the
                                // default name, so the first non-default name wins. Example: the
                                // sub-providers report Default, X and Y in turn; the name stays
                                // Default after the first, becomes X after the second and stays X
                                // after the third.
                                if (
                                    result.CatalogName
                                    == PredefinedDomains.DefaultCatalogName
                                )
                                {
                                    // Copies the catalog name of the addition just merged, which
                                    // may itself be the default name.
                                    result.CatalogName =
                                        addition.CatalogName;
                                }
                            }
                        }

                        // Published only after every sub-provider has been merged. If a
                        // sub-provider throws, the exception leaves the lock with the field still
                        // null, and the next call retries the whole build.
                        predefinedDomains = result;
                    }
                }
            }

            // All callers get the same instance, so any change made to it is seen by every later
            // call.
            return predefinedDomains;
        }

        /// <summary>
        /// Simple filter to table value function mapping available.
        /// </summary>
        public virtual SimpleFilterToTableFunctionParameterMapping
            GetFilterToTableFunctionParameterMapping(
                GlobalState owner,
                ExecutionOptions executionOptions,
                SqlExecutionStep sqlExecutionStep
            )
        {
            // Unlike the other getters in this class, no sub-provider is consulted here: the
            // mapping is a new empty SimpleFilterToTableFunctionParameterMapping, and owner,
            // options and step are not used.
            if (simpleFilterMapping == null)
            {
                lock (simpleFilterMappingLock)
                {
                    // Checked again under the lock so that only one instance is created and every
                    // caller shares it.
                    if (simpleFilterMapping == null)
                    {
                        simpleFilterMapping =
                            new SimpleFilterToTableFunctionParameterMapping();
                    }
                }
            }

            // Returns the shared mapping instance.
            return simpleFilterMapping;
        }

        /// <summary>
        /// Predefined queries for this provider.
        /// </summary>
        public PredefinedQueryDefinitions GetViews(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep
        )
        {
            // Views are built once; later calls return the stored set whatever owner, options or
            // step they pass.
            if (predefinedQueries == null)
            {
                // queryDefinitionsLock serializes only the first build; it is separate from the
                // locks of the domains and packages, so those builds do not wait on this one.
                lock (queryDefinitionsLock)
                {
                    // Checked again under the lock so that the two sub-providers are not asked for
                    // their views twice when several threads arrive at once.
                    if (predefinedQueries == null)
                    {
                        // Filled in a local and assigned to predefinedQueries only after both
                        // merges, so no caller sees a set holding REST views but no XML views.
                        PredefinedQueryDefinitions result =
                            new PredefinedQueryDefinitions();

                        // REST views are merged first. RestProvider is dereferenced without a null
                        // check here, unlike in the statistics properties, so both sub-providers
                        // must be set before views are requested.
                        result.AddRange(
                            owner,
                            executionOptions,
                            RestProvider.GetViews(
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            )
                        );

                        // XML views are merged after the REST views; AddRange decides whether a
                        // view name that is already present is kept, replaced or rejected.
                        result.AddRange(
                            owner,
                            executionOptions,
                            XmlProvider.GetViews(
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            )
                        );

                        // If either GetViews call or either merge throws, this line is not reached
                        // and the next call rebuilds from scratch.
                        predefinedQueries = result;
                    }
                }
            }

            // Every caller shares this instance.
            return predefinedQueries;
        }

        /// <summary>
        /// Predefined packages for this provider.
        /// </summary>
        public PredefinedPackages GetPsqlPackages(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep
        )
        {
            // Packages are built once per instance and then shared, using the same lazy pattern as
            // the views and domains.
            if (predefinedPackages == null)
            {
                // packagesLock serializes only the first build.
                lock (packagesLock)
                {
                    // Checked again under the lock so that the generic packages are not added
                    // twice and the sub-providers are not queried twice.
                    if (predefinedPackages == null)
                    {
                        // Filled in a local and published only when complete, so a reader
                        // outside the lock never sees a partly merged set.
                        var packages = new PredefinedPackages();
                        // Generic packages go in first, so a package name they define takes
                        // priority over any sub-provider package with the same name.
                        ProviderPSqlPackages.AddGenericProviderPackages(owner, executionOptions, packages);

                        // Snapshot of the generic package names, taken before any sub-provider
                        // package is added. Names added later by a sub-provider are not in it, so
                        // they are merged rather than filtered out.
                        HashSet<string> ownPackageNameSet = new HashSet<string>(packages.Keys);

                        // Sub-providers are processed in the order GetConnections returns them,
                        // and the first one to supply a package name creates the entry for it.
                        var connections = GetConnections(owner, executionOptions);

                        foreach (
                            IConnectionDataProvider provider in connections
                        )
                        {
                            // Each sub-provider returns name and package pairs; the filter below
                            // uses the package's own Name, not the key.
                            IEnumerable<KeyValuePair<string, PredefinedPackage>>
                                enumerablePredefinedPackageNamePackages =
                                    provider.GetPsqlPackages(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep
                                    );

                            // Drops any sub-provider package whose name matches a generic package.
                            // Example: the generic packages contain X, and a sub-provider offers X
                            // and Y; X is dropped and only Y continues. The query is lazy and runs
                            // in the foreach below.
                            IEnumerable<PredefinedPackage>
                                enumerablePredefinedPackages =
                                    enumerablePredefinedPackageNamePackages.Where(
                                        p =>
                                            !ownPackageNameSet.Contains(
                                                p.Value.Name
                                            )
                                    )
                                    .Select(p => p.Value);

                            // Each remaining package is either merged into an entry that an
                            // earlier sub-provider created or added as a new entry.
                            foreach (
                                PredefinedPackage p in enumerablePredefinedPackages
                            )
                            {
                                // A hit here means an earlier sub-provider already supplied a
                                // package with this name.
                                if (
                                    packages.TryGetValue(
                                        p.Name,
                                        out PredefinedPackage
                                            predefinedExistingPackage
                                    )
                                )
                                {
                                    // Value add: extend when already in.
                                    foreach (
                                        PredefinedPackageFunction function in p.Functions.Values
                                    )
                                    {
                                        // The existing package object is extended in place with
                                        // this sub-provider's functions, keyed by function name,
                                        // instead of being replaced.
                                        predefinedExistingPackage.Functions.Add(
                                            function.Name,
                                            function
                                        );
                                    }
                                }
                                else
                                {
                                    // This is the first package seen with this name, so it is
                                    // added as a whole.
                                    packages.Add(
                                        owner,
                                        executionOptions,
                                        p
                                    );
                                }
                            }
                        }

                        // Published only after every sub-provider is processed; an exception
                        // leaves the field null, so the next call retries.
                        predefinedPackages = packages;
                    }
                }
            }

            // Callers share this instance, including any functions merged into it.
            return predefinedPackages;
        }

        /// <summary>
        /// Builds a new combined set on every call, with no caching in this method. A failing
        /// sub-provider does not stop the others; each sub-provider's outcome is logged once the
        /// loop ends.
        /// </summary>
        protected virtual CombinedDataContainerMetadata RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep
        )
        {
            // Receives the definitions of every sub-provider that returns metadata, each tagged
            // with the source it came from.
            var combinedDataContainerMetadata = new CombinedDataContainerMetadata();

            // Gets one entry per sub-provider, added in the finally block, so success, a quiet
            // skip and a failure each leave exactly one entry.
            var statusses =
                new List<DataProviderBaseMetadataRegistrationResult>();

            // Every sub-provider returned by GetConnections is asked for its database metadata.
            var connections = GetConnections(owner, executionOptions);

            foreach (IConnectionDataProvider provider in connections)
            {
                // Reset for each sub-provider so that an exception from an earlier sub-provider is
                // not reported against this one.
                Exception exception = null;
                // Starts as Error, so a throw before the result is read is logged as Error.
                ActionResultStatus resultStatus = ActionResultStatus.Error;

                try
                {
                    (
                        ActionResultStatus resultStatus,
                        DatabaseMetadata registeredDatabaseMetadata
                    ) result = provider.GetDatabaseMetadata(
                        owner,
                        executionOptions,
                        sqlExecutionStep
                    );

                    // Set before the null check, so a later throw in this try still logs the
                    // status the sub-provider reported.
                    resultStatus = result.resultStatus;
                    DatabaseMetadata registeredDatabaseMetadata =
                        result.registeredDatabaseMetadata;

                    // A null result is handled according to the status that came with it.
                    if (registeredDatabaseMetadata == null)
                    {
                        // A success status with no metadata is contradictory and is raised as an
                        // error; a non-success status with no metadata is skipped without one.
                        if (resultStatus.IsSuccessState())
                        {
                            // Caught by the catch below within this method, so it does not escape;
                            // the logged entry carries the success status from the sub-provider
                            // together with this exception.
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgeneor365",
                                $"Database metadata could not be determined for sub provider '{provider.Name}'."
                            );
                        }

                        // Skips this sub-provider; the finally block still runs, so its status is
                        // logged.
                        continue;
                    }

                    CombinedObjectDefinitionSource definitionSource;

                    // Sources are told apart by object identity with the two known sub-providers;
                    // any other sub-provider is tagged Premium.
                    if (ReferenceEquals(provider, XmlProvider))
                    {
                        definitionSource = CombinedObjectDefinitionSource.Xml;
                    }
                    else if (ReferenceEquals(provider, RestProvider))
                    {
                        definitionSource = CombinedObjectDefinitionSource.Rest;
                    }
                    else
                    {
                        definitionSource =
                            CombinedObjectDefinitionSource.Premium;
                    }

                    // Each entry of DatabaseMetadata is a group, and SelectMany flattens the
                    // groups; every item's Value is wrapped with the source tag chosen above.
                    combinedDataContainerMetadata.AddRange(
                        registeredDatabaseMetadata.Values.SelectMany(p => p)
                            .Select(
                                p =>
                                    new CombinedObjectDefinition(
                                        definitionSource,
                                        p.Value
                                    )
                            )
                    );
                }
                catch (Exception e)
                {
                    // The simplified exception is kept for the status entry, and the loop moves on
                    // to the next sub-provider.
                    exception = ErrorConstants.SimplifyException(owner, executionOptions, e);
                }
                finally
                {
                    // The log message is left null; the sub-provider's name, status and any
                    // exception make up the entry.
                    statusses.Add(
                        new DataProviderBaseMetadataRegistrationResult(
                            provider.Name,
                            resultStatus,
                            null,
                            exception
                        )
                    );
                }
            }

            // Logged once, after all sub-providers, with one entry per sub-provider.
            LogRegistrationStatus(owner, executionOptions, statusses);

            // May be empty when no sub-provider returned metadata; nothing is thrown in that case.
            return combinedDataContainerMetadata;
        }

        /// <summary>
        /// DoesNotReturn tells nullable flow analysis that the calling code does not continue past
        /// this call. The throw itself comes from the REST sub-provider, whichever sub-provider was
        /// searched.
        /// </summary>
        [DoesNotReturn]
        public void ThrowErrorForUnknownTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string fullyQualifiedName
        )
        {
            RestProvider.ThrowErrorForUnknownTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullyQualifiedName
            );
        }

        /// <summary>
        /// Builds the unknown-table message text through the REST sub-provider, so both
        /// GetObjectMetadata overloads report a missing table in the same wording.
        /// </summary>
        public string GetErrorForUnknownTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string fullyQualifiedName
        )
        {
            return RestProvider.GetErrorForUnknownTable(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullyQualifiedName
            );
        }

        /// <summary>
        /// Retrieves meta data about a table-like object.
        ///
        /// The fully qualified name might be a partial one.
        /// </summary>
        public virtual (
            ActionResultStatus,
            DataContainerColumnMetadata,
            string, string, string
        ) GetObjectMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string fullyQualifiedName,
            bool raiseErrorIfNotFound
        )
        {
            // The whole body runs inside this try, so any exception that leaves it carries the
            // requested name in its Data.
            try
            {
                ActionResultStatus resultStatus;
                string error;
                DataContainerColumnMetadata result;

                // When the provider is not opened, no lookup is done: a trace line is written and
                // Error is returned with null metadata.
                if (IsOpened)
                {
                    // An empty combined metadata set means no sub-provider registered anything, so
                    // no sub-provider is asked for this name.
                    if (
                        !GetDataContainerMetadata(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                        ).Any()
                    )
                    {
                        // With raiseErrorIfNotFound set, this path throws a ValidationException
                        // with the unknown-table tip; otherwise it returns Error with null
                        // metadata and no error text.
                        if (raiseErrorIfNotFound)
                        {
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgeneor193",
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_unknown_table_with_tip_par2"
                                )
                                    .FormatSafe(fullyQualifiedName)
                            );
                        }

                        result = null;
                        error = null;
                        return (ActionResultStatus.Error, result, error, null, null);
                    }

                    // GetDataContainerMetadata is called again, and its Count is passed to the
                    // constructor; results from all queried sub-providers are gathered here.
                    result = new DataContainerColumnMetadata(
                        GetDataContainerMetadata(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                        ).Count
                    );

                    // Set by the lookups below; it decides whether only the remembered
                    // sub-provider is asked or the name prefix is used to choose sub-providers.
                    bool containsKey;

                    // A first lookup without the lock serves the common case where the owner of a
                    // name is already known. The second lookup under the lock on fullQualifiedNameToProviderName sees entries
                    // added concurrently at the AddSafe call below. containsKey only records
                    // whether a preferred sub-provider is known for this exact name.
                    if (
                        !fullQualifiedNameToProviderName.TryGetValue(
                            fullyQualifiedName,
                            out string
                                preferredProviderForFullyQualifiedName
                        )
                    )
                    {
                        // Reached only when the first lookup missed.
                        lock (fullQualifiedNameToProviderName)
                        {
                            if (
                                !fullQualifiedNameToProviderName.TryGetValue(
                                    fullyQualifiedName,
                                    out preferredProviderForFullyQualifiedName
                                )
                            )
                            {
                                // No sub-provider is remembered for this exact name, so the choice
                                // falls back to the name prefix.
                                containsKey = false;
                            }
                            else
                            {
                                containsKey = true;
                            }
                        }
                    }
                    else
                    {
                        containsKey = true;
                    }

                    IEnumerable<IConnectionDataProvider>
                        relevantSubproviders;

                    // Try all subproviders that have registered the fully qualified name.
                    if (containsKey)
                    {
                        // Only a sub-provider whose Name equals the remembered name, ignoring
                        // case, is asked. If none matches, the list is empty, nothing is found,
                        // and the name is reported as unknown.
                        relevantSubproviders = GetConnections(owner, executionOptions)
                            .Where(
                                p =>
                                    string.Equals(
                                        p.Name,
                                        preferredProviderForFullyQualifiedName,
                                        StringComparison.OrdinalIgnoreCase
                                    )
                            )
                            .ToArray();
                    }
                    else if (
                        fullyQualifiedName.StartsWith(
                            "ExactOnlineXML.",
                            StringComparison.OrdinalIgnoreCase
                        )
                    )
                    {
                        // A name that begins with the XML prefix, ignoring case, goes only to the
                        // XML sub-provider. When UseXmlProvider is false the list is empty, and
                        // the name ends up reported as unknown.
                        if (UseXmlProvider)
                        {
                            relevantSubproviders = new IConnectionDataProvider[] { XmlProvider };
                        }
                        else
                        {
                            relevantSubproviders = Enumerable.Empty<IConnectionDataProvider>();
                        }
                    }
                    else if (
                        fullyQualifiedName.StartsWith(
                            "ExactOnlineREST.",
                            StringComparison.OrdinalIgnoreCase
                        )
                    )
                    {
                        // A name that begins with the REST prefix goes only to the REST
                        // sub-provider. When UseRestProvider is false the list is empty, with the
                        // same unknown-table outcome.
                        if (UseRestProvider)
                        {
                            relevantSubproviders = new IConnectionDataProvider[] { RestProvider };
                        }
                        else
                        {
                            relevantSubproviders = Enumerable.Empty<IConnectionDataProvider>();
                        }
                    }
                    else
                    {
                        // With no remembered owner and no known prefix, every sub-provider is
                        // asked; if two of them return a definition, the lookup becomes ambiguous
                        // below.
                        relevantSubproviders = GetConnections(
                            owner,
                            executionOptions
                        );
                    }

                    // Results from each sub-provider asked are added to the same result, in order.
                    foreach (IConnectionDataProvider subProvider in relevantSubproviders)
                    {
                        // fullyQualifiedNamesRejected holds, per sub-provider, the names that sub-provider rejected with a
                        // ValidationException. The set is created lazily. The lookup is repeated
                        // under the lock on fullyQualifiedNamesRejected so that one set exists per sub-provider.
                        if (
                            !fullyQualifiedNamesRejected.TryGetValue(
                                subProvider,
                                out HashSet<string> notRegisteringTables
                            )
                        )
                        {
                            lock (fullyQualifiedNamesRejected)
                            {
                                if (
                                    !fullyQualifiedNamesRejected
                                        .TryGetValue(
                                            subProvider,
                                            out notRegisteringTables
                                        )
                                )
                                {
                                    // A new empty rejection set for a sub-provider seen for the
                                    // first time.
                                    notRegisteringTables = new HashSet<
                                        string
                                    >();

                                    fullyQualifiedNamesRejected
                                        .AddOrKeep(
                                            owner,
                                            executionOptions,
                                            subProvider,
                                            notRegisteringTables
                                        );
                                }
                            }
                        }

                        // A name that this sub-provider once rejected with a ValidationException
                        // is not asked again.
                        if (notRegisteringTables.Contains(fullyQualifiedName))
                        {
                            continue;
                        }

                        try
                        {
                            // The caller's raiseErrorIfNotFound is passed through. A
                            // ValidationException is caught below, while other exception types
                            // leave through the outer catch. Only the metadata is used; the
                            // sub-provider's own status and error text are dropped.
                            DataContainerColumnMetadata columnMetadata =
                                subProvider
                                    .GetObjectMetadata(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep,
                                        fullyQualifiedName,
                                        raiseErrorIfNotFound
                                    )
                                    .Item2;

                            // A null here means this sub-provider did not find the name; only a
                            // ValidationException records a rejection.
                            if (columnMetadata != null)
                            {
                                // The owner is recorded only when this call did not start from a
                                // remembered owner and no entry exists yet, so the first
                                // sub-provider to return metadata becomes the owner of the name,
                                // and later calls ask only that sub-provider.
                                if (
                                    !containsKey
                                    && !fullQualifiedNameToProviderName.ContainsKey(
                                        fullyQualifiedName
                                    )
                                )
                                {
                                    // The check is repeated under the lock so that two threads
                                    // resolving the same name do not both add an entry to fullQualifiedNameToProviderName.
                                    lock (fullQualifiedNameToProviderName)
                                    {
                                        if (
                                            !fullQualifiedNameToProviderName.ContainsKey(
                                                fullyQualifiedName
                                            )
                                        )
                                        {
                                            // The name is stored under the sub-provider's Name,
                                            // which is later matched case-insensitively against
                                            // GetConnections.
                                            fullQualifiedNameToProviderName.AddSafe(
                                                owner,
                                                executionOptions,
                                                fullyQualifiedName,
                                                subProvider.Name
                                            );
                                        }
                                    }
                                }

                                foreach (
                                    ObjectDefinition objectDefinition in columnMetadata.Values
                                )
                                {
                                    // Each returned definition is keyed by its own full qualified
                                    // name, so definitions from different sub-providers stay
                                    // separate and are counted below.
                                    result.AddSafe(
                                        owner,
                                        executionOptions,
                                        objectDefinition.GetFullQualifiedName(
                                            owner,
                                            executionOptions,
                                            sqlExecutionStep
                                        ),
                                        objectDefinition
                                    );
                                }
                            }
                        }
                        catch (ValidationException vex)
                        {
                            /* swallow; base provider needs a generic answer. */
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Ignoring exceptions since the base provider '{subProvider.Name}' throws a 'not found' exception. Exception: {vex}",
                                "itgeneor372");

                            // The rejection set is written only under its own lock, with the check
                            // repeated inside, so a name is added once even when threads race.
                            if (
                                !notRegisteringTables.Contains(
                                    fullyQualifiedName
                                )
                            )
                            {
                                lock (notRegisteringTables)
                                {
                                    if (
                                        !notRegisteringTables.Contains(
                                            fullyQualifiedName
                                        )
                                    )
                                    {
                                        // Once recorded, this name is skipped for this
                                        // sub-provider on later calls.
                                        notRegisteringTables.AddOrKeep(
                                            owner,
                                            executionOptions,
                                            fullyQualifiedName
                                        );
                                    }
                                }
                            }
                        }
                    }

                    // The count decides the outcome: zero is unknown, more than one is ambiguous,
                    // and exactly one is success.
                    if (result.Count == 0)
                    {
                        if (raiseErrorIfNotFound)
                        {
                            // Throws through the REST sub-provider's unknown-table error; the
                            // outer catch adds the name to the exception and rethrows it.
                            ThrowErrorForUnknownTable(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                fullyQualifiedName
                            );

                            throw new NotSupportedException(); // Unreachable
                        }

                        // Without raiseErrorIfNotFound the message is returned as the third item,
                        // and the metadata returned is the empty result object rather than null.
                        error = GetErrorForUnknownTable(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            fullyQualifiedName
                        );
                        resultStatus = ActionResultStatus.Error;
                    }
                    else if (1 < result.Count)
                    {
                        // Example: two sub-providers each return a definition for the same name,
                        // so the result holds two keys, and both are listed in the tip, each
                        // passed through owner.Safeguard and joined with a comma.
                        string possibleNamesAsString = StringifyFormat
                            .JoinNull(", ", result.Select(owner.Safeguard));

                        // The tip part is left empty when the joined names are empty; the
                        // requested name is passed as the last argument.
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgeneor002",
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_identifier_ambiguous_par1"
                            )
                                .FormatSafe(fullyQualifiedName),
                            string.IsNullOrEmpty(possibleNamesAsString)
                                ? string.Empty
                                : Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_identifier_ambiguous_tip_par1"
                                    )
                                    .FormatSafe(possibleNamesAsString),
                            null,
                            fullyQualifiedName
                        );
                    }
                    else
                    {
                        // Exactly one definition was found.
                        resultStatus = ActionResultStatus.Successful;
                        error = null;
                    }
                }
                else
                {
                    // Writes a trace line instead of throwing, so callers must check the returned
                    // status.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Get object metadata not possible since provider not open.",
                        "itgeneor661");

                    result = null;
                    error = null;
                    resultStatus = ActionResultStatus.Error;
                }

                // The last two tuple items are null on every path of this method.
                return (resultStatus, result, error, null, null);
            }
            catch (Exception ex)
            {
                // Adds the requested name under a fixed key before rethrowing; a plain throw keeps
                // the original stack trace.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exactonline-get-object-metadata-full-qualified-name",
                    fullyQualifiedName
                );

                throw;
            }
        }

        /// <summary>
        /// Retrieves meta data about a table-like object.
        /// </summary>
        public virtual (
            ActionResultStatus,
            DataContainerColumnMetadata,
            string, string, string
        ) GetObjectMetadata(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectSpecification objectSpecification,
            bool raiseErrorIfNotFound
        )
        {
            // Each path below assigns all three values before the single return at the end, unless
            // it throws or returns early.
            ActionResultStatus resultStatus;
            string systemError;
            DataContainerColumnMetadata dataContainerColumnMetadata;

            // When the provider is not opened, a trace line is written and Error is returned with
            // null metadata.
            if (IsOpened)
            {
                // Unlike the string overload, this overload resolves names through the combined
                // metadata rather than asking sub-providers directly.
                var combinedDataContainerMetadata =
                    GetDataContainerMetadata(
                        owner,
                        executionOptions,
                        sqlExecutionStep
                    );

                // With no combined metadata this returns Error with null metadata and no error
                // text; unlike the string overload, it does not throw even when
                // raiseErrorIfNotFound is true.
                if (!combinedDataContainerMetadata.Any())
                {
                    dataContainerColumnMetadata = null;
                    systemError = null;

                    return (
                        ActionResultStatus.Error,
                        dataContainerColumnMetadata,
                        systemError, null, null
                    );
                }

                // Lookup here goes through the combined metadata, not through the remembered
                // owners in fullQualifiedNameToProviderName. Zero matches means unknown, one match is resolved further, and
                // more than one is ambiguous.
                CombinedObjectDefinition[] objectDefinitions =
                    combinedDataContainerMetadata.GetObjectDefinitionsByName(
                        owner,
                        executionOptions,
                        objectSpecification
                    );

                // A null array and an empty array are both treated as not found.
                if (objectDefinitions != null && objectDefinitions.Length > 0)
                {
                    if (objectDefinitions.Length == 1)
                    {
                        // Unambiguous; single one.

                        CombinedObjectDefinition objectDefinition =
                            objectDefinitions[0];

                        // Collects what the chosen sub-provider returns for this one definition.
                        dataContainerColumnMetadata =
                            new DataContainerColumnMetadata(1);

                        systemError = null;

                        // SelectProviderFor picks a sub-provider for the matched combined
                        // definition, and that sub-provider is asked with the original
                        // specification and with raising turned off, so a not-found answer is
                        // handled here rather than inside the sub-provider.
                        DataContainerColumnMetadata
                            innerDataContainerColumnMetadata = this.SelectProviderFor(
                                owner,
                                executionOptions,
                                objectDefinition
                            )
                                .GetObjectMetadata(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectSpecification,
                                    false
                                )
                                .Item2;

                        // A null answer from the chosen sub-provider leaves the collection empty,
                        // which is reported below as an unknown table.
                        if (innerDataContainerColumnMetadata != null)
                        {
                            foreach (
                                ObjectDefinition objectDefinitionArrayElement in innerDataContainerColumnMetadata
                                    .Values
                            )
                            {
                                // Keyed by each definition's full qualified name, as in the string
                                // overload.
                                dataContainerColumnMetadata.AddSafe(
                                    owner,
                                    executionOptions,
                                    objectDefinitionArrayElement.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep
                                    ),
                                    objectDefinitionArrayElement
                                );
                            }
                        }

                        // The combined metadata listed the object, but the chosen sub-provider
                        // returned nothing for it, so it is reported as unknown.
                        if (dataContainerColumnMetadata.Count == 0)
                        {
                            if (raiseErrorIfNotFound)
                            {
                                // The full qualified name of the specification is used for the
                                // message, and the error is thrown through the REST sub-provider.
                                ThrowErrorForUnknownTable(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectSpecification.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep
                                    )
                                );

                                systemError = null;
                            }
                            else
                            {
                                // Without raiseErrorIfNotFound the message is returned instead of
                                // thrown.
                                systemError = GetErrorForUnknownTable(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    objectSpecification.GetFullQualifiedName(
                                        owner,
                                        executionOptions,
                                        sqlExecutionStep
                                    )
                                );
                            }

                            // On this path the empty collection is returned, not null, unlike the
                            // not-found path further down.
                            resultStatus = ActionResultStatus.Error;
                        }
                        else if (1 < dataContainerColumnMetadata.Count)
                        {
                            // The chosen sub-provider returned several definitions for one
                            // combined match; their names are listed in the ambiguity tip.
                            string possibleNamesAsString = StringifyFormat.JoinNull(
                                ", ",
                                dataContainerColumnMetadata.Select(
                                    owner.Safeguard
                                )
                            );

                            // The specification is qualified against this combined provider,
                            // giving the name shown in the message.
                            string specificationAsString =
                                objectSpecification.Qualify(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    this,
                                    true
                                );

                            // Thrown without a try/catch in this overload, so it reaches the
                            // caller without the name added to Data.
                            throw new ValidationException(
                                owner,
                                executionOptions,
                                "itgeneor029",
                                Helpers.Translations.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_identifier_ambiguous_par1"
                                )
                                    .FormatSafe(specificationAsString),
                                string.IsNullOrEmpty(possibleNamesAsString)
                                    ? string.Empty
                                    : Helpers.Translations.GetTranslationOfKey(
                                            owner,
                                            executionOptions,
                                            "fenladex_identifier_ambiguous_tip_par1"
                                        )
                                        .FormatSafe(possibleNamesAsString),
                                null,
                                specificationAsString
                            );
                        }
                        else
                        {
                            // Exactly one definition came back from the chosen sub-provider.
                            systemError = null;
                            resultStatus = ActionResultStatus.Successful;
                        }
                    }
                    else
                    {
                        // Ambiguous

                        string possibleNamesAsString = StringifyFormat.JoinNull(
                            ", ",
                            objectDefinitions.Select(owner.Safeguard)
                        );

                        // Several combined definitions matched the specification; for example, two
                        // matches means both names appear in the tip.
                        string specificationAsString =
                            objectSpecification.Qualify(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                this,
                                true
                            );

                        // Thrown before any sub-provider is asked, so an ambiguous name causes no
                        // sub-provider lookup.
                        throw new ValidationException(
                            owner,
                            executionOptions,
                            "itgeneor620",
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_identifier_ambiguous_par1"
                            )
                                .FormatSafe(specificationAsString),
                            string.IsNullOrEmpty(possibleNamesAsString)
                                ? string.Empty
                                : Helpers.Translations.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_identifier_ambiguous_tip_par1"
                                    )
                                    .FormatSafe(possibleNamesAsString),
                            null,
                            specificationAsString
                        );
                    }
                }
                else
                {
                    // No combined definition matched, so no sub-provider is asked.
                    if (raiseErrorIfNotFound)
                    {
                        ThrowErrorForUnknownTable(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectSpecification.GetFullQualifiedName(
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            )
                        );

                        systemError = null;
                    }
                    else
                    {
                        // Returned as the third item when raising is off.
                        systemError = GetErrorForUnknownTable(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            objectSpecification.GetFullQualifiedName(
                                owner,
                                executionOptions,
                                sqlExecutionStep
                            )
                        );
                    }

                    // Null here, whereas an empty match found through the chosen sub-provider
                    // returns an empty collection.
                    dataContainerColumnMetadata = null;

                    resultStatus = ActionResultStatus.Error;
                }
            }
            else
            {
                // Writes a trace line instead of throwing when the provider is not opened.
                DraritixTrace.WriteLine(owner, executionOptions,
                    "Get object metadata not possible since provider not open.",
                    "itgeneor662");

                dataContainerColumnMetadata = null;
                systemError = null;
                resultStatus = ActionResultStatus.Error;
            }

            // The last two tuple items are always null, matching the string overload.
            return (resultStatus, dataContainerColumnMetadata, systemError, null, null);
        }
    }
}
