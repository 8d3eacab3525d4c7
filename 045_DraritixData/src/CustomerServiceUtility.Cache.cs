/*
 * Keeps the process-wide cache of customer service table specifications: a nullable static slot
 * per table, most followed by a private lock object, plus the v9 catalogue and its ordered list.
 * Every field is static, so all threads and all callers in the application domain share the same
 * slots. The static field initializers create every lock object before any member of the class
 * first runs, so a getter can never find its lock missing. A null slot is the not-yet-built state,
 * because static fields start at their default, which for these nullable slots is null.
 */
using System.Collections.Generic;


namespace Draritix.Data;

/// <summary>
/// The cached table specifications of the customer service tables and their locks, read and set by the
/// once-only getters and catalogue builders in the other fragments of this class.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// The v9 catalogue built by PopulateTableSpecifications; null until built.
    /// </summary>
    private static DataContainerMetadata? dataContainerMetadata;

    /// <summary>
    /// Guards the build of the v9 catalogue and of tableSpecifications.
    /// </summary>
    private static readonly object lockDataContainerMetadata = new object();

    /// <summary>
    /// The v9 table specifications in the order of the catalogue; null until built.
    /// </summary>
    private static List<TableSpecification>? tableSpecifications;

    // Specifications cached by the Get...TableSpecificationLatest getters of the v9 catalogue fragment.
    private static TableSpecification? csDataContainerPartitionsTableSpecification;
    /// <summary>
    /// The lock is a separate object rather than the specification slot itself, because a slot is
    /// null until built and a C# lock statement on a null reference throws ArgumentNullException.
    /// Being private, it can only be taken by code of this class, so no outside caller can hold its
    /// monitor and stall a build.
    /// </summary>
    private static readonly object lockCsDataContainerPartitionsTableSpecification = new object();
    private static TableSpecification? csDelegationsTableSpecification;
    /// <summary>
    /// Readonly keeps the lock's identity fixed for the life of the process. If a lock field could
    /// be reassigned, two threads could enter lock statements on different instances and both run
    /// the code the lock is supposed to serialise.
    /// </summary>
    private static readonly object lockCsDelegationsTableSpecification = new object();
    private static TableSpecification? csDeliverableContainerImagesTableSpecification;
    /// <summary>
    /// Each table has its own lock, so building one specification does not block a thread that is
    /// building another. A single shared lock would make every first call to an unrelated getter
    /// wait behind whichever build happens to be running.
    /// </summary>
    private static readonly object lockCsDeliverableContainerImagesTableSpecification = new object();
    private static TableSpecification? csDeliverableDownloadAliasesTableSpecification;
    private static readonly object lockCsDeliverableDownloadAliasesTableSpecification = new object();
    private static TableSpecification? csDeliverableDownloadsTableSpecification;
    /// <summary>
    /// A plain new object() is used only for its identity as a monitor. The lock statement calls
    /// Monitor.Enter and Monitor.Exit on it, and nothing else reads or compares it.
    /// </summary>
    private static readonly object lockCsDeliverableDownloadsTableSpecification = new object();
    private static TableSpecification? csDownloadRemovalsTableSpecification;
    /// <summary>
    /// The question mark only changes compile-time nullability checking. It initialises nothing, so
    /// code reading any of these slots must handle the null case itself.
    /// </summary>
    private static readonly object lockCsDownloadRemovalsTableSpecification = new object();
    private static TableSpecification? csIncomingMessageRoutesTableSpecification;
    private static readonly object lockCsIncomingMessageRoutesTableSpecification = new object();
    private static TableSpecification? csIpValidationsTableSpecification;
    /// <summary>
    /// Fields in this group name their lock with a lock prefix and the slot name without a Latest
    /// suffix. A new v9 table should follow the same pattern and sit directly after its slot, so
    /// each pairing stays visible.
    /// </summary>
    private static readonly object lockCsIpValidationsTableSpecification = new object();
    private static TableSpecification? csIuidsTableSpecification;
    private static readonly object lockCsIuidsTableSpecification = new object();
    private static TableSpecification? csLggParameterValuesTableSpecification;
    private static readonly object lockCsLggParameterValuesTableSpecification = new object();
    private static TableSpecification? csLoggingTableSpecification;
    /// <summary>
    /// Monitor locks are reentrant for the owning thread, so code holding this lock can take it
    /// again without deadlocking. If code holding one table's lock takes another table's lock,
    /// threads that take the same two locks in the opposite order can deadlock, so nested builds
    /// should take locks in one fixed order.
    /// </summary>
    private static readonly object lockCsLoggingTableSpecification = new object();
    private static TableSpecification? csMonitorEventsTableSpecification;
    private static readonly object lockCsMonitorEventsTableSpecification = new object();
    private static TableSpecification? csNodesTableSpecification;
    private static readonly object lockCsNodesTableSpecification = new object();
    private static TableSpecification? csOutboundMessagesTableSpecification;
    private static readonly object lockCsOutboundMessagesTableSpecification = new object();
    private static TableSpecification? csPartyDataContainersTableSpecification;
    private static readonly object lockCsPartyDataContainersTableSpecification = new object();
    private static TableSpecification? csPartyDatabaseDataContainerPartitionsTableSpecification;
    /// <summary>
    /// These initializers do not read any other field, so their order does not matter. C# runs
    /// static initializers in textual order within one file, but the order across partial fragments
    /// is unspecified. A new initializer that reads a field declared in another fragment could
    /// therefore see it still null.
    /// </summary>
    private static readonly object lockCsPartyDatabaseDataContainerPartitionsTableSpecification = new object();
    private static TableSpecification? csPartyDatabaseDataContainersTableSpecification;
    private static readonly object lockCsPartyDatabaseDataContainersTableSpecification = new object();
    private static TableSpecification? csPartyDatabasesTableSpecification;
    private static readonly object lockCsPartyDatabasesTableSpecification = new object();
    private static TableSpecification? csPhoneValidationsTableSpecification;
    private static readonly object lockCsPhoneValidationsTableSpecification = new object();
    private static TableSpecification? csPoolIdentitiesTableSpecification;
    private static readonly object lockCsPoolIdentitiesTableSpecification = new object();
    private static TableSpecification? csPoolIdentityAuditEventsTableSpecification;
    /// <summary>
    /// Declaring the slot and its lock next to each other keeps each pair easy to check. A getter
    /// that reads one slot but locks a neighbouring table's object would still compile, so the
    /// pairing has to be checked by hand.
    /// </summary>
    private static readonly object lockCsPoolIdentityAuditEventsTableSpecification = new object();
    private static TableSpecification? csRequestPhasesTableSpecification;
    private static readonly object lockCsRequestPhasesTableSpecification = new object();
    private static TableSpecification? csRequestSessionsTableSpecification;
    private static readonly object lockCsRequestSessionsTableSpecification = new object();
    private static TableSpecification? csRequestsTableSpecification;
    private static readonly object lockCsRequestsTableSpecification = new object();
    private static TableSpecification? csTranslationsTableSpecification;
    private static readonly object lockCsTranslationsTableSpecification = new object();
    private static TableSpecification? csUnmappedIuidsTableSpecification;
    private static readonly object lockCsUnmappedIuidsTableSpecification = new object();
    private static TableSpecification? csWebPagesTableSpecification;
    /// <summary>
    /// This is the last v9 pair. The fields below belong to the other catalogue fragment, and they
    /// are separate fields even where a table name is similar, so filling a slot in one group
    /// leaves the other group's slot untouched.
    /// </summary>
    private static readonly object lockCsWebPagesTableSpecification = new object();

    // Specifications cached by the Get...TableSpecificationLatest getters of the latest catalogue fragment.
    private static TableSpecification? csAggregatedSessionGalvodorRptTableSpecificationLatest;
    /// <summary>
    /// In this group the lock takes the full slot name plus a Lock suffix, the reverse of the v9
    /// naming. New latest-catalogue tables should use this suffix form, so a search on the slot
    /// name also finds its lock.
    /// </summary>
    private static readonly object csAggregatedSessionGalvodorRptTableSpecificationLatestLock = new object();
    private static TableSpecification? csAggregatedSessionGalvodorTableSpecificationLatest;
    private static readonly object csAggregatedSessionGalvodorTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationCategoriesTableSpecificationLatest;
    private static readonly object csApplicationCategoriesTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationFilesTableSpecificationLatest;
    private static readonly object csApplicationFilesTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationInstallationBindingSetsTableSpecificationLatest;
    private static readonly object csApplicationInstallationBindingSetsTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationInstallationBindingsTableSpecificationLatest;
    private static readonly object csApplicationInstallationBindingsTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationInstallationsTableSpecificationLatest;
    private static readonly object csApplicationInstallationsTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationModulesTableSpecificationLatest;
    /// <summary>
    /// Like every lock in the file, this one exists from type initialisation and is never replaced.
    /// A thread that finds the slot null and then waits on the lock may find the slot already set
    /// once it gets in.
    /// </summary>
    private static readonly object csApplicationModulesTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationReleaseModulesTableSpecificationLatest;
    private static readonly object csApplicationReleaseModulesTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationReleaseRequirementsTableSpecificationLatest;
    private static readonly object csApplicationReleaseRequirementsTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationReleasesTableSpecificationLatest;
    private static readonly object csApplicationReleasesTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationRequirementsTableSpecificationLatest;
    private static readonly object csApplicationRequirementsTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationTextTranslationsTableSpecificationLatest;
    private static readonly object csApplicationTextTranslationsTableSpecificationLatestLock = new object();
    private static TableSpecification? csApplicationsTableSpecificationLatest;
    private static readonly object csApplicationsTableSpecificationLatestLock = new object();
    private static TableSpecification? csComponentsTableSpecificationLatest;
    private static readonly object csComponentsTableSpecificationLatestLock = new object();
    private static TableSpecification? csConceptInvoiceLinesTableSpecificationLatest;
    private static readonly object csConceptInvoiceLinesTableSpecificationLatestLock = new object();
    private static TableSpecification? csDataContainersTableSpecificationLatest;
    private static readonly object csDataContainersTableSpecificationLatestLock = new object();
    private static TableSpecification? csDeliverableReleasesTableSpecificationLatest;
    /// <summary>
    /// A slot and its lock hold no reference to each other. Only the code that uses them ties the
    /// two together, so renaming one of them means updating every lock statement and read that uses
    /// the pair.
    /// </summary>
    private static readonly object csDeliverableReleasesTableSpecificationLatestLock = new object();
    private static TableSpecification? csDeliverablesTableSpecificationLatest;
    private static readonly object csDeliverablesTableSpecificationLatestLock = new object();
    private static TableSpecification? csDiscountsTableSpecificationLatest;
    private static readonly object csDiscountsTableSpecificationLatestLock = new object();
    private static TableSpecification? csEmailAddressPatternsTableSpecificationLatest;
    private static readonly object csEmailAddressPatternsTableSpecificationLatestLock = new object();
    private static TableSpecification? csEtlRelationshipsTableSpecificationLatest;
    private static readonly object csEtlRelationshipsTableSpecificationLatestLock = new object();
    private static TableSpecification? csFunctionsTableSpecificationLatest;
    private static readonly object csFunctionsTableSpecificationLatestLock = new object();
    private static TableSpecification? csIiidsTableSpecificationLatest;
    private static readonly object csIiidsTableSpecificationLatestLock = new object();
    private static TableSpecification? csImeEventLogsTableSpecificationLatest;
    private static readonly object csImeEventLogsTableSpecificationLatestLock = new object();
    private static TableSpecification? csImeRoutesTableSpecificationLatest;
    private static readonly object csImeRoutesTableSpecificationLatestLock = new object();
    private static TableSpecification? csImeStatisticsLoadTableSpecificationLatest;
    private static readonly object csImeStatisticsLoadTableSpecificationLatestLock = new object();
    private static TableSpecification? csImeStatisticsTableSpecificationLatest;
    /// <summary>
    /// Statics of a non-generic class have a single copy per application domain. Tests or hosts
    /// that share the domain share these specifications, and nothing in this file resets a slot to
    /// null.
    /// </summary>
    private static readonly object csImeStatisticsTableSpecificationLatestLock = new object();
    private static TableSpecification? csIncomingMessagesTableSpecificationLatest;
    private static readonly object csIncomingMessagesTableSpecificationLatestLock = new object();
    private static TableSpecification? csInvoiceHistoryTableSpecificationLatest;
    private static readonly object csInvoiceHistoryTableSpecificationLatestLock = new object();
    private static TableSpecification? csInvoicesTableSpecificationLatest;
    private static readonly object csInvoicesTableSpecificationLatestLock = new object();
    private static TableSpecification? csIpAddressesTableSpecificationLatest;
    private static readonly object csIpAddressesTableSpecificationLatestLock = new object();
    private static TableSpecification? csIuidApplicationUsersTableSpecificationLatest;
    private static readonly object csIuidApplicationUsersTableSpecificationLatestLock = new object();
    private static TableSpecification? csLggStatisticsTableSpecificationLatest;
    private static readonly object csLggStatisticsTableSpecificationLatestLock = new object();
    private static TableSpecification? csMailTemplatesTableSpecificationLatest;
    private static readonly object csMailTemplatesTableSpecificationLatestLock = new object();
    private static TableSpecification? csModuleLanguagesTableSpecificationLatest;
    private static readonly object csModuleLanguagesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartiesTableSpecificationLatest;
    private static readonly object csPartiesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyContractIuidsTableSpecificationLatest;
    /// <summary>
    /// Holding a monitor across a long build makes every other caller of the same getter wait for
    /// the whole build. Work inside the lock should stay limited to producing and storing this one
    /// specification.
    /// </summary>
    private static readonly object csPartyContractIuidsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyContractKeyActivationAttemptsTableSpecificationLatest;
    private static readonly object csPartyContractKeyActivationAttemptsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyContractKeyActivationsTableSpecificationLatest;
    private static readonly object csPartyContractKeyActivationsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyContractKeysTableSpecificationLatest;
    private static readonly object csPartyContractKeysTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyContractsTableSpecificationLatest;
    private static readonly object csPartyContractsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyDatabaseDataContainerQueriesTableSpecificationLatest;
    private static readonly object csPartyDatabaseDataContainerQueriesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyRoleAssignmentsTableSpecificationLatest;
    private static readonly object csPartyRoleAssignmentsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyRoleFunctionsTableSpecificationLatest;
    private static readonly object csPartyRoleFunctionsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyRolesTableSpecificationLatest;
    private static readonly object csPartyRolesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyTransactionsTableSpecificationLatest;
    private static readonly object csPartyTransactionsTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyUserIdentitiesTableSpecificationLatest;
    /// <summary>
    /// A static field initializer that throws would make the type initializer fail, and every later
    /// use of the class would throw TypeInitializationException. These plain object initializers
    /// cannot fail that way.
    /// </summary>
    private static readonly object csPartyUserIdentitiesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPartyUsersTableSpecificationLatest;
    private static readonly object csPartyUsersTableSpecificationLatestLock = new object();
    private static TableSpecification? csPctInvoiceLinesTableSpecificationLatest;
    private static readonly object csPctInvoiceLinesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPctOutboundMessagesTableSpecificationLatest;
    private static readonly object csPctOutboundMessagesTableSpecificationLatestLock = new object();
    private static TableSpecification? csPdtComponentsTableSpecificationLatest;
    private static readonly object csPdtComponentsTableSpecificationLatestLock = new object();
    private static TableSpecification? csProductPricingsTableSpecificationLatest;
    private static readonly object csProductPricingsTableSpecificationLatestLock = new object();
    private static TableSpecification? csProductsTableSpecificationLatest;
    private static readonly object csProductsTableSpecificationLatestLock = new object();
    private static TableSpecification? csReleaseTestsTableSpecificationLatest;
    private static readonly object csReleaseTestsTableSpecificationLatestLock = new object();
    private static TableSpecification? csReleasesTableSpecificationLatest;
    /// <summary>
    /// The SessionGalvodor slot and its lock follow the same slot-then-lock layout as the rest of
    /// the group.
    /// </summary>
    private static TableSpecification? csSessionGalvodorTableSpecificationLatest;
    private static readonly object csSessionGalvodorTableSpecificationLatestLock = new object();
    private static TableSpecification? csSessionsTableSpecificationLatest;
    private static readonly object csSessionsTableSpecificationLatestLock = new object();
    private static TableSpecification? csSettingsTableSpecificationLatest;
    private static readonly object csSettingsTableSpecificationLatestLock = new object();
    private static TableSpecification? csStoreCategoriesTableSpecificationLatest;
    private static readonly object csStoreCategoriesTableSpecificationLatestLock = new object();
    private static TableSpecification? csUserMessagesTableSpecificationLatest;
    private static readonly object csUserMessagesTableSpecificationLatestLock = new object();
    private static TableSpecification? csVersionsTableSpecificationLatest;
    /// <summary>
    /// This is the last pair of the latest-catalogue group. New entries go in as a nullable slot
    /// followed by its readonly lock, declared in this file alongside the others.
    /// </summary>
    private static readonly object csVersionsTableSpecificationLatestLock = new object();
}
