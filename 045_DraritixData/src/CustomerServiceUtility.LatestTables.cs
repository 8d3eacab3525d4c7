/*
 * Builds, once per process, a catalogue of the customer service tables of the latest version and a
 * list of their specifications, both kept in static fields of the partial class.
 * SetCustomerServiceDataContainerMetadataLatest asks one accessor per table for its specification,
 * in a fixed order. It turns each specification into an object definition and registers it in a
 * DataContainerMetadata under its fully qualified name. Each accessor caches its specification in
 * its own static field, filled on the first call from the matching V9 builder under double-checked
 * locking. A caller that reaches an accessor directly and the catalogue build get the same cached
 * instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;

namespace Draritix.Data;

public static partial class CustomerServiceUtility
{
    #region metadata
    /// <summary>
    /// Catalogue of the customer service tables of the latest version; null until built.
    /// </summary>
    private static DataContainerMetadata? customerServiceDataContainerMetadataLatest;

    /// <summary>
    /// Guards the build of the catalogue.
    /// </summary>
    private static readonly object customerServiceDataContainerMetadataLatestLock = new object();

    /// <summary>
    /// Specifications of the customer service tables, in the order of the catalogue; null until built.
    /// </summary>
    private static List<TableSpecification>? customerServiceTableSpecifications;

    /// <summary>
    /// MemberNotNull lets callers use customerServiceDataContainerMetadataLatest without a null
    /// check after this returns. The promise holds because every path finds the field already set,
    /// sets it at the end, or throws. The method returns nothing, so callers read the catalogue or
    /// the specification list from the static fields afterwards. Once the catalogue is built, later
    /// calls return at once, whatever arguments they pass.
    /// </summary>
    [MemberNotNull(nameof(customerServiceDataContainerMetadataLatest))]
    private static void SetCustomerServiceDataContainerMetadataLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager)
    {
        // This is the unlocked fast path. After the first successful build, every call ends here
        // without taking the lock.
        if (customerServiceDataContainerMetadataLatest != null)
        {
            return;
        }

        // Only one thread builds the catalogue. Other threads wait here and then leave at the
        // second check.
        lock (customerServiceDataContainerMetadataLatestLock)
        {
            // A thread that waited on the lock while another thread built the catalogue returns
            // here. Without this check it would run all sixty-five accessors and the registration
            // loop again, and then replace the published catalogue and list with new objects.
            if (customerServiceDataContainerMetadataLatest != null)
            {
                return;
            }

            // The manager is checked only when a build is actually needed. A call with a null
            // manager after the catalogue exists therefore returns without error. If this throws,
            // both static fields stay null and the next call starts the build again.
            if (manager == null)
            {
                // The exception is built from owner and executionOptions together with the code
                // and message. Nothing has been requested from the accessors yet, so no per-table
                // cache is touched by this failure.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgencsy207",
                    "Missing connection manager.");
            }

            // The list's order is the order in which tables are registered in the catalogue and
            // kept in customerServiceTableSpecifications. The number passed in is only the initial
            // capacity. Sixty-five specifications are added, so the list simply grows past it.
            List<TableSpecification> tableSpecifications = new List<TableSpecification>(50);

            // Each accessor returns the cached specification of its table, or builds it first.
            // These calls run while this method holds the catalogue lock, and each accessor then
            // takes its own table lock. If one of them throws, the exception leaves this method
            // before the publishing assignments. The catalogue then stays null, while
            // specifications already built here remain cached in their own fields and are reused
            // on the retry.
            tableSpecifications.Add(GetCsAggregatedSessionGalvodorRptTableSpecificationLatest(owner, executionOptions, manager));
            // The aggregated session table comes right after its reporting variant. The first two
            // catalogue entries are therefore these two Galvodor tables.
            tableSpecifications.Add(GetCsAggregatedSessionGalvodorTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationModulesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationCategoriesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationInstallationBindingsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationInstallationBindingSetsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationInstallationsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationFilesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationReleaseModulesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationReleaseRequirementsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationReleasesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationRequirementsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsApplicationTextTranslationsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsStoreCategoriesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsConceptInvoiceLinesTableSpecificationLatest(owner, executionOptions, manager));
            // The data container partitions specification is added just before the data containers
            // one, which makes them the seventeenth and eighteenth entries.
            tableSpecifications.Add(GetCsDataContainerPartitionsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsDataContainersTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsDelegationsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsDeliverableReleasesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsDeliverablesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsDiscountsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsEmailAddressPatternsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsMailTemplatesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsEtlRelationshipsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsFunctionsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsIiidsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsImeStatisticsLoadTableSpecificationLatest(owner, executionOptions, manager));
            // The incoming messages specification is the twenty-ninth entry. Its accessor is
            // public and can also be called directly. Either way it returns the same cached
            // object.
            tableSpecifications.Add(GetCsIncomingMessagesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsIncomingMessageStatisticsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsInvoicesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsIpAddressesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsIuidApplicationUsersTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsIuidsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsLoggingTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsModuleLanguagesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsOutboundMessagesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartiesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyContractIuidsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyContractKeysTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyContractKeyActivationsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyContractsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyDatabaseDataContainersTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyDatabaseDataContainerPartitionsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyDatabasesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyRoleAssignmentsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyRoleFunctionsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyRolesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyTransactionsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyUserIdentitiesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPartyUsersTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPctInvoiceLinesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPctOutboundMessagesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPoolIdentitiesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsPoolIdentityAuditEventsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsProductPricingsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsProductsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsReleasesTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsReleaseTestsTableSpecificationLatest(owner, executionOptions, manager));
            // The session Galvodor specification is the sixtieth entry. It is requested here
            // independently of the two aggregated Galvodor entries at the head of the list.
            tableSpecifications.Add(GetCsSessionGalvodorTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsSettingsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsTranslationsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsUnmappedIuidsTableSpecificationLatest(owner, executionOptions, manager));
            tableSpecifications.Add(GetCsUserMessagesTableSpecificationLatest(owner, executionOptions, manager));
            // The versions specification is added last, so it is the sixty-fifth and final entry
            // in both the list and the catalogue.
            tableSpecifications.Add(GetCsVersionsTableSpecificationLatest(owner, executionOptions, manager));

            // The catalogue is filled in a local variable and published only after every entry is
            // registered. The third constructor argument is passed as null.
            var dataContainerMetadataLatest = new DataContainerMetadata(owner, executionOptions, null);

            // The loop walks the list in the order it was filled. Registration order therefore
            // matches list order: the reporting aggregated session specification comes first and
            // the versions specification comes last.
            foreach (TableSpecification tableSpecification in tableSpecifications)
            {
                // Each specification supplies its object definition, requested with the flag set
                // to true. The same definition object is used both to compute the key and as the
                // registered value.
                ObjectDefinition od = tableSpecification.GetObjectDefinition(owner, executionOptions, true);

                // The key is the definition's fully qualified name, computed with the same
                // sqlExecutionStep that Add receives. In this method sqlExecutionStep is used only
                // in this registration step. The table accessors never receive it.
                dataContainerMetadataLatest.Add(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    od.GetFullQualifiedName(
                        owner,
                        executionOptions,
                        sqlExecutionStep
                    ),
                    od);
            }

            // These assignments come last, after the loop. A thread that passes the unlocked check
            // above therefore finds a catalogue that is already complete.
            // The specification list is published before the catalogue, with the same contents and
            // order in which they were registered, so a caller that sees the catalogue set also
            // sees the list.
            customerServiceTableSpecifications = tableSpecifications;
            customerServiceDataContainerMetadataLatest = dataContainerMetadataLatest;
        }
    }

    /// <summary>
    /// Returns the incoming messages specification. GetCsIncomingMessagesTableSpecificationV9
    /// builds it on the first call, and the result is cached in
    /// csIncomingMessagesTableSpecificationLatest, so every later call returns that same object.
    /// Unlike the catalogue build, this accessor does not test manager. It passes manager straight
    /// to the V9 builder.
    /// </summary>
    public static TableSpecification GetCsIncomingMessagesTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        // The first check runs without the lock. Once the field is set, readers never contend on
        // the lock.
        if (csIncomingMessagesTableSpecificationLatest == null)
        {
            // Each table has its own lock. Building this specification therefore does not block
            // threads that are building other tables.
            lock (csIncomingMessagesTableSpecificationLatestLock)
            {
                // The field is checked again inside the lock. A thread that waited while another
                // thread built the specification finds it set and skips the V9 call, so the
                // builder runs once per successful build.
                if (csIncomingMessagesTableSpecificationLatest == null)
                {
                    // If the V9 builder throws, the field stays null and the exception reaches the
                    // caller. The next call then tries the build again.
                    csIncomingMessagesTableSpecificationLatest =
                        GetCsIncomingMessagesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        // By this point the field was set either by an earlier call or by this one, so the cached
        // object is returned.
        return csIncomingMessagesTableSpecificationLatest;
    }
    #endregion


    /// <summary>
    /// Private accessor for the functions specification, the twenty-sixth catalogue entry.
    /// GetCsFunctionsTableSpecificationV9 builds it once and the result is cached in
    /// csFunctionsTableSpecificationLatest. It follows the same check, lock and re-check steps as
    /// the incoming messages accessor.
    /// </summary>
    private static TableSpecification GetCsFunctionsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        if (csFunctionsTableSpecificationLatest == null)
        {
            lock (csFunctionsTableSpecificationLatestLock)
            {
                // Only the thread that still finds the field null after acquiring the lock calls
                // the V9 builder. Any thread that finds it set returns the cached value.
                if (csFunctionsTableSpecificationLatest == null)
                {
                    csFunctionsTableSpecificationLatest =
                        GetCsFunctionsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csFunctionsTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the party roles specification, the forty-eighth catalogue entry. The
    /// first call builds it from the V9 method, and every later call, from any thread, gets the
    /// same instance.
    /// </summary>
    private static TableSpecification GetCsPartyRolesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyRolesTableSpecificationLatest == null)
        {
            lock (csPartyRolesTableSpecificationLatestLock)
            {
                if (csPartyRolesTableSpecificationLatest == null)
                {
                    csPartyRolesTableSpecificationLatest =
                        GetCsPartyRolesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyRolesTableSpecificationLatest;
    }

    /// <summary>
    /// Party role assignments specification, the forty-sixth entry. The V9 builder runs inside
    /// csPartyRoleAssignmentsTableSpecificationLatestLock. When two first calls overlap, only one
    /// build happens and the other caller returns its result.
    /// </summary>
    private static TableSpecification GetCsPartyRoleAssignmentsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        if (csPartyRoleAssignmentsTableSpecificationLatest == null)
        {
            lock (csPartyRoleAssignmentsTableSpecificationLatestLock)
            {
                if (csPartyRoleAssignmentsTableSpecificationLatest == null)
                {
                    csPartyRoleAssignmentsTableSpecificationLatest =
                        GetCsPartyRoleAssignmentsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyRoleAssignmentsTableSpecificationLatest;
    }

    /// <summary>
    /// Party role functions specification, the forty-seventh entry, built on first use from
    /// GetCsPartyRoleFunctionsTableSpecificationV9. When the catalogue build asks for it, a result
    /// cached by an earlier direct call is reused rather than rebuilt.
    /// </summary>
    private static TableSpecification GetCsPartyRoleFunctionsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        if (csPartyRoleFunctionsTableSpecificationLatest == null)
        {
            lock (csPartyRoleFunctionsTableSpecificationLatestLock)
            {
                if (csPartyRoleFunctionsTableSpecificationLatest == null)
                {
                    csPartyRoleFunctionsTableSpecificationLatest =
                        GetCsPartyRoleFunctionsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyRoleFunctionsTableSpecificationLatest;
    }

    /// <summary>
    /// Deliverables specification, the twenty-first entry, cached in
    /// csDeliverablesTableSpecificationLatest. The lock is taken only when the field is still null
    /// at the first, unlocked check.
    /// </summary>
    private static TableSpecification GetCsDeliverablesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csDeliverablesTableSpecificationLatest == null)
        {
            lock (csDeliverablesTableSpecificationLatestLock)
            {
                if (csDeliverablesTableSpecificationLatest == null)
                {
                    csDeliverablesTableSpecificationLatest =
                        GetCsDeliverablesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csDeliverablesTableSpecificationLatest;
    }

    /// <summary>
    /// Releases specification, the fifty-eighth entry, built by GetCsReleasesTableSpecificationV9
    /// and cached in csReleasesTableSpecificationLatest. Both null checks test that field, so the
    /// V9 call is skipped once the field holds a value.
    /// </summary>
    public static TableSpecification GetCsReleasesTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        if (csReleasesTableSpecificationLatest == null)
        {
            lock (csDeliverablesTableSpecificationLatestLock)
            {
                if (csReleasesTableSpecificationLatest == null)
                {
                    csReleasesTableSpecificationLatest =
                        GetCsReleasesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csReleasesTableSpecificationLatest;
    }

    /// <summary>
    /// Discounts specification, the twenty-second entry. The accessor is public, so callers outside
    /// the class get the same cached object that the catalogue build turns into an object
    /// definition.
    /// </summary>
    public static TableSpecification GetCsDiscountsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csDiscountsTableSpecificationLatest == null)
        {
            lock (csDiscountsTableSpecificationLatestLock)
            {
                if (csDiscountsTableSpecificationLatest == null)
                {
                    csDiscountsTableSpecificationLatest =
                        GetCsDiscountsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csDiscountsTableSpecificationLatest;
    }


    /// <summary>
    /// Private accessor for deliverable releases, the twentieth entry. The specification is built
    /// once from its V9 method, and the re-check inside the lock prevents a second build when two
    /// first calls overlap.
    /// </summary>
    private static TableSpecification GetCsDeliverableReleasesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csDeliverableReleasesTableSpecificationLatest == null)
        {
            lock (csDeliverableReleasesTableSpecificationLatestLock)
            {
                if (csDeliverableReleasesTableSpecificationLatest == null)
                {
                    csDeliverableReleasesTableSpecificationLatest =
                        GetCsDeliverableReleasesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csDeliverableReleasesTableSpecificationLatest;
    }

    /// <summary>
    /// Release tests specification, the fifty-ninth entry, cached in
    /// csReleaseTestsTableSpecificationLatest. An exception from the builder leaves the field null,
    /// so the next call retries the build.
    /// </summary>
    public static TableSpecification GetCsReleaseTestsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csReleaseTestsTableSpecificationLatest == null)
        {
            lock (csReleaseTestsTableSpecificationLatestLock)
            {
                if (csReleaseTestsTableSpecificationLatest == null)
                {
                    csReleaseTestsTableSpecificationLatest =
                        GetCsReleaseTestsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csReleaseTestsTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the invoice history specification.
    /// GetCsInvoiceHistoryTableSpecificationV9 builds it on the first call that finds the field
    /// null, and the result is cached in csInvoiceHistoryTableSpecificationLatest.
    /// </summary>
    private static TableSpecification GetCsInvoiceHistoryTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csInvoiceHistoryTableSpecificationLatest == null)
        {
            lock (csInvoiceHistoryTableSpecificationLatestLock)
            {
                if (csInvoiceHistoryTableSpecificationLatest == null)
                {
                    csInvoiceHistoryTableSpecificationLatest =
                        GetCsInvoiceHistoryTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csInvoiceHistoryTableSpecificationLatest;
    }

    /// <summary>
    /// PCT outbound messages specification, the fifty-third entry. After the first V9 build, the
    /// result is cached in csPctOutboundMessagesTableSpecificationLatest.
    /// </summary>
    public static TableSpecification GetCsPctOutboundMessagesTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        if (csPctOutboundMessagesTableSpecificationLatest == null)
        {
            lock (csPctOutboundMessagesTableSpecificationLatestLock)
            {
                if (csPctOutboundMessagesTableSpecificationLatest == null)
                {
                    csPctOutboundMessagesTableSpecificationLatest =
                        GetCsPctOutboundMessagesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPctOutboundMessagesTableSpecificationLatest;
    }

    /// <summary>
    /// Incoming message statistics specification, the thirtieth entry. The cache field and the lock
    /// carry the csImeStatistics names, while the builder is
    /// GetCsIncomingMessageStatisticsTableSpecificationV9. Both checks and the assignment must keep
    /// naming the same field, or the build would repeat on every call.
    /// </summary>
    public static TableSpecification GetCsIncomingMessageStatisticsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csImeStatisticsTableSpecificationLatest == null)
        {
            lock (csImeStatisticsTableSpecificationLatestLock)
            {
                if (csImeStatisticsTableSpecificationLatest == null)
                {
                    csImeStatisticsTableSpecificationLatest =
                        GetCsIncomingMessageStatisticsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csImeStatisticsTableSpecificationLatest;
    }

    /// <summary>
    /// Statistics load specification, the twenty-eighth entry. It is cached in
    /// csImeStatisticsLoadTableSpecificationLatest, a field separate from the statistics one above,
    /// so the two tables build and cache independently.
    /// </summary>
    private static TableSpecification GetCsImeStatisticsLoadTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csImeStatisticsLoadTableSpecificationLatest == null)
        {
            lock (csImeStatisticsLoadTableSpecificationLatestLock)
            {
                if (csImeStatisticsLoadTableSpecificationLatest == null)
                {
                    csImeStatisticsLoadTableSpecificationLatest =
                        GetCsImeStatisticsLoadTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csImeStatisticsLoadTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the PCT invoice lines specification, the fifty-second entry. The same
    /// once-only build from V9 applies, guarded by its own lock.
    /// </summary>
    private static TableSpecification GetCsPctInvoiceLinesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPctInvoiceLinesTableSpecificationLatest == null)
        {
            lock (csPctInvoiceLinesTableSpecificationLatestLock)
            {
                if (csPctInvoiceLinesTableSpecificationLatest == null)
                {
                    csPctInvoiceLinesTableSpecificationLatest =
                        GetCsPctInvoiceLinesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPctInvoiceLinesTableSpecificationLatest;
    }

    /// <summary>
    /// This method returns the cached session specification for the table named with Galvodor, created
    /// once from V9.
    /// </summary>
    public static TableSpecification GetCsSessionGalvodorTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        // Both checks read csSessionGalvodorTableSpecificationLatest, so the V9 builder runs only
        // while that field is null. The catalogue build requests this specification as its
        // sixtieth entry.
        if (csSessionGalvodorTableSpecificationLatest == null)
        {
            lock (csSessionGalvodorTableSpecificationLatestLock)
            {
                if (csSessionGalvodorTableSpecificationLatest == null)
                {
                    csSessionGalvodorTableSpecificationLatest =
                        GetCsSessionGalvodorTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csSessionGalvodorTableSpecificationLatest;
    }

    /// <summary>
    /// This method returns the cached aggregated-session specification for the table named with
    /// Galvodor, created once from V9.
    /// </summary>
    public static TableSpecification GetCsAggregatedSessionGalvodorTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        // The aggregated session specification has a field and lock separate from its reporting
        // variant, so each one is built once on its own. The catalogue build requests it second.
        if (csAggregatedSessionGalvodorTableSpecificationLatest == null)
        {
            lock (csAggregatedSessionGalvodorTableSpecificationLatestLock)
            {
                if (csAggregatedSessionGalvodorTableSpecificationLatest == null)
                {
                    csAggregatedSessionGalvodorTableSpecificationLatest =
                        GetCsAggregatedSessionGalvodorTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csAggregatedSessionGalvodorTableSpecificationLatest;
    }

    /// <summary>
    /// This method returns the cached specification for the reporting variant of the aggregated
    /// session table named with Galvodor, created once from V9.
    /// </summary>
    public static TableSpecification GetCsAggregatedSessionGalvodorRptTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager)
    {
        // The reporting variant is the first specification the catalogue build requests. On a
        // fresh process where no caller has asked for it yet, this builder therefore runs before
        // any other during that build.
        if (csAggregatedSessionGalvodorRptTableSpecificationLatest == null)
        {
            lock (csAggregatedSessionGalvodorRptTableSpecificationLatestLock)
            {
                if (csAggregatedSessionGalvodorRptTableSpecificationLatest == null)
                {
                    csAggregatedSessionGalvodorRptTableSpecificationLatest =
                        GetCsAggregatedSessionGalvodorRptTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csAggregatedSessionGalvodorRptTableSpecificationLatest;
    }


    /// <summary>
    /// The cache field carries the csImeRoutes name, while the builder is
    /// GetCsIncomingMessageRoutesTableSpecificationV9. The catalogue build does not request this
    /// specification, so its cache is filled only when this accessor is called.
    /// </summary>
    public static TableSpecification GetCsImeRoutesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csImeRoutesTableSpecificationLatest == null)
        {
            lock (csImeRoutesTableSpecificationLatestLock)
            {
                if (csImeRoutesTableSpecificationLatest == null)
                {
                    csImeRoutesTableSpecificationLatest =
                        GetCsIncomingMessageRoutesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csImeRoutesTableSpecificationLatest;
    }

    /// <summary>
    /// The event logs specification is built by GetCsImeEventLogsTableSpecificationV9 and cached in
    /// csImeEventLogsTableSpecificationLatest. It is not among the sixty-five specifications the
    /// catalogue build requests.
    /// </summary>
    public static TableSpecification GetCsImeEventLogsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csImeEventLogsTableSpecificationLatest == null)
        {
            lock (csImeEventLogsTableSpecificationLatestLock)
            {
                if (csImeEventLogsTableSpecificationLatest == null)
                {
                    csImeEventLogsTableSpecificationLatest =
                        GetCsImeEventLogsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csImeEventLogsTableSpecificationLatest;
    }

    /// <summary>
    /// User messages specification, the sixty-fourth entry, just before versions. The lock is taken
    /// only on a first call that finds the field empty.
    /// </summary>
    public static TableSpecification GetCsUserMessagesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csUserMessagesTableSpecificationLatest == null)
        {
            lock (csUserMessagesTableSpecificationLatestLock)
            {
                if (csUserMessagesTableSpecificationLatest == null)
                {
                    csUserMessagesTableSpecificationLatest =
                        GetCsUserMessagesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csUserMessagesTableSpecificationLatest;
    }

    /// <summary>
    /// Parties specification, the thirty-eighth entry. After the first successful build, every
    /// later call returns the cached object without locking.
    /// </summary>
    public static TableSpecification GetCsPartiesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartiesTableSpecificationLatest == null)
        {
            lock (csPartiesTableSpecificationLatestLock)
            {
                if (csPartiesTableSpecificationLatest == null)
                {
                    csPartiesTableSpecificationLatest =
                        GetCsPartiesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartiesTableSpecificationLatest;
    }

    /// <summary>
    /// ETL relationships specification, the twenty-fifth entry. It is built once from its V9 method
    /// under csEtlRelationshipsTableSpecificationLatestLock.
    /// </summary>
    public static TableSpecification GetCsEtlRelationshipsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csEtlRelationshipsTableSpecificationLatest == null)
        {
            lock (csEtlRelationshipsTableSpecificationLatestLock)
            {
                if (csEtlRelationshipsTableSpecificationLatest == null)
                {
                    csEtlRelationshipsTableSpecificationLatest =
                        GetCsEtlRelationshipsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csEtlRelationshipsTableSpecificationLatest;
    }

    /// <summary>
    /// Invoices specification, the thirty-first entry, cached in
    /// csInvoicesTableSpecificationLatest. A failed build leaves the field null so a later call
    /// retries.
    /// </summary>
    public static TableSpecification GetCsInvoicesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csInvoicesTableSpecificationLatest == null)
        {
            lock (csInvoicesTableSpecificationLatestLock)
            {
                if (csInvoicesTableSpecificationLatest == null)
                {
                    csInvoicesTableSpecificationLatest =
                        GetCsInvoicesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csInvoicesTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the versions specification, the sixty-fifth and last entry of the
    /// catalogue. It is built once from GetCsVersionsTableSpecificationV9.
    /// </summary>
    private static TableSpecification GetCsVersionsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csVersionsTableSpecificationLatest == null)
        {
            lock (csVersionsTableSpecificationLatestLock)
            {
                if (csVersionsTableSpecificationLatest == null)
                {
                    csVersionsTableSpecificationLatest =
                        GetCsVersionsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csVersionsTableSpecificationLatest;
    }

    /// <summary>
    /// Settings specification, the sixty-first entry. It uses the same double-checked build as the
    /// other accessors, with its own lock object.
    /// </summary>
    public static TableSpecification GetCsSettingsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csSettingsTableSpecificationLatest == null)
        {
            lock (csSettingsTableSpecificationLatestLock)
            {
                if (csSettingsTableSpecificationLatest == null)
                {
                    csSettingsTableSpecificationLatest =
                        GetCsSettingsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csSettingsTableSpecificationLatest;
    }

    /// <summary>
    /// IUID application users specification, the thirty-third entry, cached in
    /// csIuidApplicationUsersTableSpecificationLatest after the first V9 build.
    /// </summary>
    public static TableSpecification GetCsIuidApplicationUsersTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csIuidApplicationUsersTableSpecificationLatest == null)
        {
            lock (csIuidApplicationUsersTableSpecificationLatestLock)
            {
                if (csIuidApplicationUsersTableSpecificationLatest == null)
                {
                    csIuidApplicationUsersTableSpecificationLatest =
                        GetCsIuidApplicationUsersTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csIuidApplicationUsersTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the party users specification, the fifty-first entry. Two overlapping
    /// first calls still produce only one V9 build.
    /// </summary>
    private static TableSpecification GetCsPartyUsersTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyUsersTableSpecificationLatest == null)
        {
            lock (csPartyUsersTableSpecificationLatestLock)
            {
                if (csPartyUsersTableSpecificationLatest == null)
                {
                    csPartyUsersTableSpecificationLatest =
                        GetCsPartyUsersTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyUsersTableSpecificationLatest;
    }

    /// <summary>
    /// Party contract keys specification, the fortieth entry. It is immediately followed in the
    /// catalogue by the key activations table.
    /// </summary>
    public static TableSpecification GetCsPartyContractKeysTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyContractKeysTableSpecificationLatest == null)
        {
            lock (csPartyContractKeysTableSpecificationLatestLock)
            {
                if (csPartyContractKeysTableSpecificationLatest == null)
                {
                    csPartyContractKeysTableSpecificationLatest =
                        GetCsPartyContractKeysTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyContractKeysTableSpecificationLatest;
    }

    /// <summary>
    /// Party contract key activations specification, the forty-first entry. It is cached in its own
    /// field, separate from the key activation attempts specification below.
    /// </summary>
    public static TableSpecification GetCsPartyContractKeyActivationsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyContractKeyActivationsTableSpecificationLatest == null)
        {
            lock (csPartyContractKeyActivationsTableSpecificationLatestLock)
            {
                if (csPartyContractKeyActivationsTableSpecificationLatest == null)
                {
                    csPartyContractKeyActivationsTableSpecificationLatest =
                        GetCsPartyContractKeyActivationsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyContractKeyActivationsTableSpecificationLatest;
    }

    /// <summary>
    /// The key activation attempts specification is built by its V9 method and cached in
    /// csPartyContractKeyActivationAttemptsTableSpecificationLatest. The catalogue build does not
    /// request it, so only calls to this accessor fill that field.
    /// </summary>
    public static TableSpecification
        GetCsPartyContractKeyActivationAttemptsTableSpecificationLatest(
            GlobalState owner,
            ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyContractKeyActivationAttemptsTableSpecificationLatest == null)
        {
            lock (csPartyContractKeyActivationAttemptsTableSpecificationLatestLock)
            {
                if (csPartyContractKeyActivationAttemptsTableSpecificationLatest == null)
                {
                    csPartyContractKeyActivationAttemptsTableSpecificationLatest =
                        GetCsPartyContractKeyActivationAttemptsTableSpecificationV9(owner, executionOptions,
                            manager);
                }
            }
        }

        return csPartyContractKeyActivationAttemptsTableSpecificationLatest;
    }


    /// <summary>
    /// Party contracts specification, the forty-second entry, following the contract IUIDs, keys
    /// and key activations entries.
    /// </summary>
    public static TableSpecification GetCsPartyContractsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyContractsTableSpecificationLatest == null)
        {
            lock (csPartyContractsTableSpecificationLatestLock)
            {
                if (csPartyContractsTableSpecificationLatest == null)
                {
                    csPartyContractsTableSpecificationLatest =
                        GetCsPartyContractsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyContractsTableSpecificationLatest;
    }

    /// <summary>
    /// Party transactions specification, the forty-ninth entry. The unlocked first check makes
    /// later calls cost only a field read.
    /// </summary>
    public static TableSpecification GetCsPartyTransactionsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyTransactionsTableSpecificationLatest == null)
        {
            lock (csPartyTransactionsTableSpecificationLatestLock)
            {
                if (csPartyTransactionsTableSpecificationLatest == null)
                {
                    csPartyTransactionsTableSpecificationLatest =
                        GetCsPartyTransactionsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyTransactionsTableSpecificationLatest;
    }

    /// <summary>
    /// Products specification, the fifty-seventh entry, built once from
    /// GetCsProductsTableSpecificationV9.
    /// </summary>
    public static TableSpecification GetCsProductsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csProductsTableSpecificationLatest == null)
        {
            lock (csProductsTableSpecificationLatestLock)
            {
                if (csProductsTableSpecificationLatest == null)
                {
                    csProductsTableSpecificationLatest =
                        GetCsProductsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csProductsTableSpecificationLatest;
    }

    /// <summary>
    /// The PDT components specification is cached in csPdtComponentsTableSpecificationLatest. The
    /// catalogue build does not request it, so it is built only when this accessor is called.
    /// </summary>
    public static TableSpecification GetCsPdtComponentsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPdtComponentsTableSpecificationLatest == null)
        {
            lock (csPdtComponentsTableSpecificationLatestLock)
            {
                if (csPdtComponentsTableSpecificationLatest == null)
                {
                    csPdtComponentsTableSpecificationLatest =
                        GetCsPdtComponentsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPdtComponentsTableSpecificationLatest;
    }

    /// <summary>
    /// The sessions specification is built from GetCsSessionsTableSpecificationV9 on first use. It
    /// is not among the catalogue entries, which include the session Galvodor tables instead.
    /// </summary>
    public static TableSpecification GetCsSessionsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csSessionsTableSpecificationLatest == null)
        {
            lock (csSessionsTableSpecificationLatestLock)
            {
                if (csSessionsTableSpecificationLatest == null)
                {
                    csSessionsTableSpecificationLatest =
                        GetCsSessionsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csSessionsTableSpecificationLatest;
    }

    /// <summary>
    /// The components specification is built once from its V9 method. The catalogue build does not
    /// request it, so its cache stays empty until this accessor runs.
    /// </summary>
    public static TableSpecification GetCsComponentsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csComponentsTableSpecificationLatest == null)
        {
            lock (csComponentsTableSpecificationLatestLock)
            {
                if (csComponentsTableSpecificationLatest == null)
                {
                    csComponentsTableSpecificationLatest =
                        GetCsComponentsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csComponentsTableSpecificationLatest;
    }

    /// <summary>
    /// Concept invoice lines specification, the sixteenth entry. A builder exception propagates to
    /// the caller and leaves the field null for a retry.
    /// </summary>
    public static TableSpecification GetCsConceptInvoiceLinesTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csConceptInvoiceLinesTableSpecificationLatest == null)
        {
            lock (csConceptInvoiceLinesTableSpecificationLatestLock)
            {
                if (csConceptInvoiceLinesTableSpecificationLatest == null)
                {
                    csConceptInvoiceLinesTableSpecificationLatest =
                        GetCsConceptInvoiceLinesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csConceptInvoiceLinesTableSpecificationLatest;
    }

    /// <summary>
    /// Applications specification, the fourth entry, following application modules in the catalogue
    /// order.
    /// </summary>
    public static TableSpecification GetCsApplicationsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationsTableSpecificationLatest == null)
        {
            lock (csApplicationsTableSpecificationLatestLock)
            {
                if (csApplicationsTableSpecificationLatest == null)
                {
                    csApplicationsTableSpecificationLatest =
                        GetCsApplicationsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationsTableSpecificationLatest;
    }

    /// <summary>
    /// Application installations specification, the eighth entry. The two binding tables come
    /// before it in the catalogue order.
    /// </summary>
    public static TableSpecification GetCsApplicationInstallationsTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationInstallationsTableSpecificationLatest == null)
        {
            lock (csApplicationInstallationsTableSpecificationLatestLock)
            {
                if (csApplicationInstallationsTableSpecificationLatest == null)
                {
                    csApplicationInstallationsTableSpecificationLatest =
                        GetCsApplicationInstallationsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationInstallationsTableSpecificationLatest;
    }

    /// <summary>
    /// Application requirements specification, the thirteenth entry, cached after the first V9
    /// build.
    /// </summary>
    public static TableSpecification GetCsApplicationRequirementsTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationRequirementsTableSpecificationLatest == null)
        {
            lock (csApplicationRequirementsTableSpecificationLatestLock)
            {
                if (csApplicationRequirementsTableSpecificationLatest == null)
                {
                    csApplicationRequirementsTableSpecificationLatest =
                        GetCsApplicationRequirementsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationRequirementsTableSpecificationLatest;
    }

    /// <summary>
    /// Application installation binding sets specification, the seventh entry. It is built under
    /// its own lock, so it never waits on the bindings build.
    /// </summary>
    public static TableSpecification
        GetCsApplicationInstallationBindingSetsTableSpecificationLatest(GlobalState owner,
            ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationInstallationBindingSetsTableSpecificationLatest == null)
        {
            lock (csApplicationInstallationBindingSetsTableSpecificationLatestLock)
            {
                if (csApplicationInstallationBindingSetsTableSpecificationLatest == null)
                {
                    csApplicationInstallationBindingSetsTableSpecificationLatest =
                        GetCsApplicationInstallationBindingSetsTableSpecificationV9(owner, executionOptions,
                            manager);
                }
            }
        }

        return csApplicationInstallationBindingSetsTableSpecificationLatest;
    }

    /// <summary>
    /// Application installation bindings specification, the sixth entry. It is cached in
    /// csApplicationInstallationBindingsTableSpecificationLatest.
    /// </summary>
    public static TableSpecification GetCsApplicationInstallationBindingsTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationInstallationBindingsTableSpecificationLatest == null)
        {
            lock (csApplicationInstallationBindingsTableSpecificationLatestLock)
            {
                if (csApplicationInstallationBindingsTableSpecificationLatest == null)
                {
                    csApplicationInstallationBindingsTableSpecificationLatest =
                        GetCsApplicationInstallationBindingsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationInstallationBindingsTableSpecificationLatest;
    }

    /// <summary>
    /// Application files specification, the ninth entry. Later calls skip the lock once the field
    /// is set.
    /// </summary>
    public static TableSpecification GetCsApplicationFilesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationFilesTableSpecificationLatest == null)
        {
            lock (csApplicationFilesTableSpecificationLatestLock)
            {
                if (csApplicationFilesTableSpecificationLatest == null)
                {
                    csApplicationFilesTableSpecificationLatest =
                        GetCsApplicationFilesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationFilesTableSpecificationLatest;
    }

    /// <summary>
    /// Application text translations specification, the fourteenth entry. It is built once from its
    /// V9 method.
    /// </summary>
    public static TableSpecification GetCsApplicationTextTranslationsTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationTextTranslationsTableSpecificationLatest == null)
        {
            lock (csApplicationTextTranslationsTableSpecificationLatestLock)
            {
                if (csApplicationTextTranslationsTableSpecificationLatest == null)
                {
                    csApplicationTextTranslationsTableSpecificationLatest =
                        GetCsApplicationTextTranslationsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationTextTranslationsTableSpecificationLatest;
    }

    /// <summary>
    /// Store categories specification, the fifteenth entry, sitting between text translations and
    /// concept invoice lines in the catalogue order.
    /// </summary>
    public static TableSpecification GetCsStoreCategoriesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csStoreCategoriesTableSpecificationLatest == null)
        {
            lock (csStoreCategoriesTableSpecificationLatestLock)
            {
                if (csStoreCategoriesTableSpecificationLatest == null)
                {
                    csStoreCategoriesTableSpecificationLatest =
                        GetCsStoreCategoriesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csStoreCategoriesTableSpecificationLatest;
    }

    /// <summary>
    /// Application categories specification, the fifth entry, cached in
    /// csApplicationCategoriesTableSpecificationLatest.
    /// </summary>
    public static TableSpecification GetCsApplicationCategoriesTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationCategoriesTableSpecificationLatest == null)
        {
            lock (csApplicationCategoriesTableSpecificationLatestLock)
            {
                if (csApplicationCategoriesTableSpecificationLatest == null)
                {
                    csApplicationCategoriesTableSpecificationLatest =
                        GetCsApplicationCategoriesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationCategoriesTableSpecificationLatest;
    }

    /// <summary>
    /// Application releases specification, the twelfth entry. Its release modules and release
    /// requirements come just before it in the catalogue order.
    /// </summary>
    public static TableSpecification GetCsApplicationReleasesTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationReleasesTableSpecificationLatest == null)
        {
            lock (csApplicationReleasesTableSpecificationLatestLock)
            {
                if (csApplicationReleasesTableSpecificationLatest == null)
                {
                    csApplicationReleasesTableSpecificationLatest =
                        GetCsApplicationReleasesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationReleasesTableSpecificationLatest;
    }

    /// <summary>
    /// Application release requirements specification, the eleventh entry, built once under
    /// csApplicationReleaseRequirementsTableSpecificationLatestLock.
    /// </summary>
    public static TableSpecification GetCsApplicationReleaseRequirementsTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationReleaseRequirementsTableSpecificationLatest == null)
        {
            lock (csApplicationReleaseRequirementsTableSpecificationLatestLock)
            {
                if (csApplicationReleaseRequirementsTableSpecificationLatest == null)
                {
                    csApplicationReleaseRequirementsTableSpecificationLatest =
                        GetCsApplicationReleaseRequirementsTableSpecificationV9(owner, executionOptions,
                            manager);
                }
            }
        }

        return csApplicationReleaseRequirementsTableSpecificationLatest;
    }

    /// <summary>
    /// Application release modules specification, the tenth entry. Overlapping first calls share a
    /// single V9 build.
    /// </summary>
    public static TableSpecification GetCsApplicationReleaseModulesTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationReleaseModulesTableSpecificationLatest == null)
        {
            lock (csApplicationReleaseModulesTableSpecificationLatestLock)
            {
                if (csApplicationReleaseModulesTableSpecificationLatest == null)
                {
                    csApplicationReleaseModulesTableSpecificationLatest =
                        GetCsApplicationReleaseModulesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationReleaseModulesTableSpecificationLatest;
    }

    /// <summary>
    /// Application modules specification, the third entry, right after the two aggregated Galvodor
    /// tables.
    /// </summary>
    public static TableSpecification GetCsApplicationModulesTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csApplicationModulesTableSpecificationLatest == null)
        {
            lock (csApplicationModulesTableSpecificationLatestLock)
            {
                if (csApplicationModulesTableSpecificationLatest == null)
                {
                    csApplicationModulesTableSpecificationLatest =
                        GetCsApplicationModulesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csApplicationModulesTableSpecificationLatest;
    }

    /// <summary>
    /// Module languages specification, the thirty-sixth entry, cached after the first build.
    /// </summary>
    public static TableSpecification GetCsModuleLanguagesTableSpecificationLatest(
        GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csModuleLanguagesTableSpecificationLatest == null)
        {
            lock (csModuleLanguagesTableSpecificationLatestLock)
            {
                if (csModuleLanguagesTableSpecificationLatest == null)
                {
                    csModuleLanguagesTableSpecificationLatest =
                        GetCsModuleLanguagesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csModuleLanguagesTableSpecificationLatest;
    }

    /// <summary>
    /// Product pricings specification, the fifty-sixth entry, which comes before products in the
    /// catalogue order.
    /// </summary>
    public static TableSpecification GetCsProductPricingsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csProductPricingsTableSpecificationLatest == null)
        {
            lock (csProductPricingsTableSpecificationLatestLock)
            {
                if (csProductPricingsTableSpecificationLatest == null)
                {
                    csProductPricingsTableSpecificationLatest =
                        GetCsProductPricingsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csProductPricingsTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the LGG statistics specification. It is built from
    /// GetCsLggStatisticsTableSpecificationV9 on the first call that finds the field null, and
    /// cached in csLggStatisticsTableSpecificationLatest.
    /// </summary>
    private static TableSpecification GetCsLggStatisticsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csLggStatisticsTableSpecificationLatest == null)
        {
            lock (csLggStatisticsTableSpecificationLatestLock)
            {
                if (csLggStatisticsTableSpecificationLatest == null)
                {
                    csLggStatisticsTableSpecificationLatest =
                        GetCsLggStatisticsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csLggStatisticsTableSpecificationLatest;
    }

    /// <summary>
    /// Private accessor for the party user identities specification, the fiftieth entry. It uses
    /// the same once-only V9 build under its own lock.
    /// </summary>
    private static TableSpecification GetCsPartyUserIdentitiesTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyUserIdentitiesTableSpecificationLatest == null)
        {
            lock (csPartyUserIdentitiesTableSpecificationLatestLock)
            {
                if (csPartyUserIdentitiesTableSpecificationLatest == null)
                {
                    csPartyUserIdentitiesTableSpecificationLatest =
                        GetCsPartyUserIdentitiesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyUserIdentitiesTableSpecificationLatest;
    }


    /// <summary>
    /// Data containers specification, the eighteenth entry. A result cached by a direct call is
    /// reused by the catalogue build.
    /// </summary>
    public static TableSpecification GetCsDataContainersTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csDataContainersTableSpecificationLatest == null)
        {
            lock (csDataContainersTableSpecificationLatestLock)
            {
                if (csDataContainersTableSpecificationLatest == null)
                {
                    csDataContainersTableSpecificationLatest =
                        GetCsDataContainersTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csDataContainersTableSpecificationLatest;
    }

    /// <summary>
    /// The party database data container queries specification is cached in its own field. The
    /// catalogue build does not request it, so only calls to this accessor build it.
    /// </summary>
    public static TableSpecification
        GetCsPartyDatabaseDataContainerQueriesTableSpecificationLatest(GlobalState owner,
            ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyDatabaseDataContainerQueriesTableSpecificationLatest == null)
        {
            lock (csPartyDatabaseDataContainerQueriesTableSpecificationLatestLock)
            {
                if (csPartyDatabaseDataContainerQueriesTableSpecificationLatest == null)
                {
                    csPartyDatabaseDataContainerQueriesTableSpecificationLatest =
                        GetCsPartyDatabaseDataContainerQueriesTableSpecificationV9(owner, executionOptions,
                            manager);
                }
            }
        }

        return csPartyDatabaseDataContainerQueriesTableSpecificationLatest;
    }

    /// <summary>
    /// IIIDs specification, the twenty-seventh entry, built once from
    /// GetCsIiidsTableSpecificationV9.
    /// </summary>
    public static TableSpecification GetCsIiidsTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csIiidsTableSpecificationLatest == null)
        {
            lock (csIiidsTableSpecificationLatestLock)
            {
                if (csIiidsTableSpecificationLatest == null)
                {
                    csIiidsTableSpecificationLatest =
                        GetCsIiidsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csIiidsTableSpecificationLatest;
    }

    /// <summary>
    /// Party contract IUIDs specification, the thirty-ninth entry, which opens the party contract
    /// group in the catalogue order.
    /// </summary>
    public static TableSpecification GetCsPartyContractIuidsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csPartyContractIuidsTableSpecificationLatest == null)
        {
            lock (csPartyContractIuidsTableSpecificationLatestLock)
            {
                if (csPartyContractIuidsTableSpecificationLatest == null)
                {
                    csPartyContractIuidsTableSpecificationLatest =
                        GetCsPartyContractIuidsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csPartyContractIuidsTableSpecificationLatest;
    }

    /// <summary>
    /// IP addresses specification, the thirty-second entry, cached in
    /// csIpAddressesTableSpecificationLatest after its first build.
    /// </summary>
    public static TableSpecification GetCsIpAddressesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csIpAddressesTableSpecificationLatest == null)
        {
            lock (csIpAddressesTableSpecificationLatestLock)
            {
                if (csIpAddressesTableSpecificationLatest == null)
                {
                    csIpAddressesTableSpecificationLatest =
                        GetCsIpAddressesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csIpAddressesTableSpecificationLatest;
    }

    /// <summary>
    /// Mail templates specification, the twenty-fourth entry. The lock is taken only while the
    /// field is still null.
    /// </summary>
    public static TableSpecification GetCsMailTemplatesTableSpecificationLatest(GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csMailTemplatesTableSpecificationLatest == null)
        {
            lock (csMailTemplatesTableSpecificationLatestLock)
            {
                if (csMailTemplatesTableSpecificationLatest == null)
                {
                    csMailTemplatesTableSpecificationLatest =
                        GetCsMailTemplatesTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csMailTemplatesTableSpecificationLatest;
    }

    /// <summary>
    /// Email address patterns specification, the twenty-third entry. It is built once from its V9
    /// method, and later calls return the cached object without locking.
    /// </summary>
    public static TableSpecification GetCsEmailAddressPatternsTableSpecificationLatest(
        GlobalState owner,
        ExecutionOptions executionOptions, IProviderManager manager)
    {
        if (csEmailAddressPatternsTableSpecificationLatest == null)
        {
            lock (csEmailAddressPatternsTableSpecificationLatestLock)
            {
                if (csEmailAddressPatternsTableSpecificationLatest == null)
                {
                    csEmailAddressPatternsTableSpecificationLatest =
                        GetCsEmailAddressPatternsTableSpecificationV9(owner, executionOptions, manager);
                }
            }
        }

        return csEmailAddressPatternsTableSpecificationLatest;
    }
}
