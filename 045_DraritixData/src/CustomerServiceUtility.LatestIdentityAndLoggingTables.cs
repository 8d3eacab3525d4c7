/*
 * Gives each named CustomerService table one lazily built TableSpecification, and builds the
 * complete v9 list of specifications together with a metadata catalogue keyed by qualified object
 * name. Each Latest getter fills its own static field once, under its own lock, by calling the
 * matching V9 builder, and then returns that field on every later call. GetTableSpecificationsV9
 * runs PopulateTableSpecifications, which builds 90 specifications under
 * lockDataContainerMetadata, registers their object definitions in a new DataContainerMetadata,
 * and then publishes the list and the catalogue to shared static fields. The two caches are
 * independent: a forced reload rebuilds the list and the catalogue but leaves the per-table fields
 * as they are.
 */
using Draritix.Basics;
using System.Collections.Generic;




namespace Draritix.Data;

/// <summary>
/// Containing the table specifications of a CustomerService.
/// </summary>
public static partial class CustomerServiceUtility
{
  #region Generated table specifications

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.delegations.
  /// </summary>
  public static TableSpecification GetCsDelegationsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Fast path without the lock. Once the field is set, every later call returns it directly and
    // ignores owner, executionOptions and manager, so the arguments of the first successful call
    // decide the cached specification.
    if (csDelegationsTableSpecification == null)
    {
      // Only callers that found the field null contend for this lock. It guards the delegations
      // field alone, so building another table's specification never waits on it.
      lock (lockCsDelegationsTableSpecification)
      {
        // Checked again inside the lock because another thread may have waited here while the
        // first one built the specification. Without this check both threads would call the
        // builder, and the later assignment would replace the instance the first caller had
        // already returned.
        if (csDelegationsTableSpecification == null)
        {
          // The field is assigned only when the V9 builder returns. If the builder throws, the
          // field stays null, the lock statement releases the lock, and the next call tries the
          // build again.
          csDelegationsTableSpecification = GetCsDelegationsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    // Every caller gets the same instance. PopulateTableSpecifications does not clear this field,
    // even when forceReload is set.
    return csDelegationsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.iuids.
  /// </summary>
  public static TableSpecification GetCsIuidsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same double-checked pattern as the delegations getter, with a separate field and lock for
    // the iuids table.
    if (csIuidsTableSpecification == null)
    {
      lock (lockCsIuidsTableSpecification)
      {
        if (csIuidsTableSpecification == null)
        {
          // Example: threads A and B both see null at the outer check. A takes the lock and
          // builds. B blocks, then finds the field set at the inner check and returns A's instance
          // without calling the builder.
          csIuidsTableSpecification = GetCsIuidsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    // A forced reload of the full list does not refresh this value.
    return csIuidsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.unmapped_iuids.
  /// </summary>
  public static TableSpecification GetCsUnmappedIuidsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Uses its own field and lock, so a first-time build here runs in parallel with first-time
    // builds of other tables.
    if (csUnmappedIuidsTableSpecification == null)
    {
      lock (lockCsUnmappedIuidsTableSpecification)
      {
        if (csUnmappedIuidsTableSpecification == null)
        {
          // The builder runs at most once per successful initialisation. A builder that throws
          // leaves the field null for a retry.
          csUnmappedIuidsTableSpecification = GetCsUnmappedIuidsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csUnmappedIuidsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.pool_identities.
  /// </summary>
  public static TableSpecification GetCsPoolIdentitiesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy pattern for pool identities. Later arguments have no effect once the field is set.
    if (csPoolIdentitiesTableSpecification == null)
    {
      lock (lockCsPoolIdentitiesTableSpecification)
      {
        if (csPoolIdentitiesTableSpecification == null)
        {
          // The result of GetCsPoolIdentitiesTableSpecificationV9 is cached here. The full list
          // built in PopulateTableSpecifications calls that builder separately.
          csPoolIdentitiesTableSpecification = GetCsPoolIdentitiesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPoolIdentitiesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.translations.
  /// </summary>
  public static TableSpecification GetCsTranslationsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // A null check outside the lock keeps the common case, with the field already set, free of
    // locking.
    if (csTranslationsTableSpecification == null)
    {
      lock (lockCsTranslationsTableSpecification)
      {
        if (csTranslationsTableSpecification == null)
        {
          // Cached once. Changes to executionOptions in later calls are not reflected.
          csTranslationsTableSpecification = GetCsTranslationsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csTranslationsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.pool_identity_audit_events.
  /// </summary>
  public static TableSpecification GetCsPoolIdentityAuditEventsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for the audit events of pool identities, with its own field and lock.
    if (csPoolIdentityAuditEventsTableSpecification == null)
    {
      lock (lockCsPoolIdentityAuditEventsTableSpecification)
      {
        if (csPoolIdentityAuditEventsTableSpecification == null)
        {
          // If this builder throws, the exception reaches the caller unchanged and nothing is
          // cached.
          csPoolIdentityAuditEventsTableSpecification = GetCsPoolIdentityAuditEventsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPoolIdentityAuditEventsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.outbound_messages.
  /// </summary>
  public static TableSpecification GetCsOutboundMessagesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy initialisation for outbound messages.
    if (csOutboundMessagesTableSpecification == null)
    {
      lock (lockCsOutboundMessagesTableSpecification)
      {
        if (csOutboundMessagesTableSpecification == null)
        {
          // Only this line writes the outbound messages field within this method, and it does so
          // while holding its lock.
          csOutboundMessagesTableSpecification = GetCsOutboundMessagesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csOutboundMessagesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.party_data_containers.
  /// </summary>
  private static TableSpecification GetCsPartyDataContainersTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // This getter is private, so only code inside CustomerServiceUtility can reach this cached
    // specification, yet it follows the same lock and recheck steps as the public getters.
    if (csPartyDataContainersTableSpecification == null)
    {
      lock (lockCsPartyDataContainersTableSpecification)
      {
        if (csPartyDataContainersTableSpecification == null)
        {
          // Fills csPartyDataContainersTableSpecification from the V9 builder on first use only.
          csPartyDataContainersTableSpecification = GetCsPartyDataContainersTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPartyDataContainersTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.data_container_partitions.
  /// </summary>
  public static TableSpecification GetCsDataContainerPartitionsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Data container partitions have their own field and lock. Party database partitions use a
    // different getter further down.
    if (csDataContainerPartitionsTableSpecification == null)
    {
      lock (lockCsDataContainerPartitionsTableSpecification)
      {
        if (csDataContainerPartitionsTableSpecification == null)
        {
          // The cached value comes from the same V9 builder that PopulateTableSpecifications calls
          // directly.
          csDataContainerPartitionsTableSpecification = GetCsDataContainerPartitionsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csDataContainerPartitionsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.lgg_parameter_values.
  /// </summary>
  private static TableSpecification GetCsLggParameterValuesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // A private getter with the same double-checked initialisation.
    if (csLggParameterValuesTableSpecification == null)
    {
      lock (lockCsLggParameterValuesTableSpecification)
      {
        if (csLggParameterValuesTableSpecification == null)
        {
          // Built once from the V9 builder and then reused unchanged.
          csLggParameterValuesTableSpecification = GetCsLggParameterValuesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csLggParameterValuesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.logging.
  /// </summary>
  public static TableSpecification GetCsLoggingTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for the logging table.
    if (csLoggingTableSpecification == null)
    {
      lock (lockCsLoggingTableSpecification)
      {
        if (csLoggingTableSpecification == null)
        {
          // A failure here leaves the logging field null, so every call retries the build until
          // one succeeds.
          csLoggingTableSpecification = GetCsLoggingTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csLoggingTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.monitor_events.
  /// </summary>
  private static TableSpecification GetCsMonitorEventsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // A private getter for monitor events that caches on first use.
    if (csMonitorEventsTableSpecification == null)
    {
      lock (lockCsMonitorEventsTableSpecification)
      {
        if (csMonitorEventsTableSpecification == null)
        {
          // The builder is called under lockCsMonitorEventsTableSpecification, so concurrent first
          // calls produce a single build.
          csMonitorEventsTableSpecification = GetCsMonitorEventsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csMonitorEventsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.party_databases.
  /// </summary>
  public static TableSpecification GetCsPartyDatabasesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy pattern for party databases.
    if (csPartyDatabasesTableSpecification == null)
    {
      lock (lockCsPartyDatabasesTableSpecification)
      {
        if (csPartyDatabasesTableSpecification == null)
        {
          // After this assignment, no further call reaches the builder through this getter.
          csPartyDatabasesTableSpecification = GetCsPartyDatabasesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPartyDatabasesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.party_database_data_containers.
  /// </summary>
  public static TableSpecification GetCsPartyDatabaseDataContainersTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Party database data containers are cached separately from party data containers, each with
    // its own lock.
    if (csPartyDatabaseDataContainersTableSpecification == null)
    {
      lock (lockCsPartyDatabaseDataContainersTableSpecification)
      {
        if (csPartyDatabaseDataContainersTableSpecification == null)
        {
          // Filled once from the V9 builder. Later arguments are ignored.
          csPartyDatabaseDataContainersTableSpecification = GetCsPartyDatabaseDataContainersTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPartyDatabaseDataContainersTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.party_db_data_container_partitions.
  /// </summary>
  public static TableSpecification GetCsPartyDatabaseDataContainerPartitionsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for the partitions of party database data containers.
    if (csPartyDatabaseDataContainerPartitionsTableSpecification == null)
    {
      lock (lockCsPartyDatabaseDataContainerPartitionsTableSpecification)
      {
        if (csPartyDatabaseDataContainerPartitionsTableSpecification == null)
        {
          // The field and lock names match the builder name, although the table name in the
          // summary is shorter.
          csPartyDatabaseDataContainerPartitionsTableSpecification = GetCsPartyDatabaseDataContainerPartitionsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPartyDatabaseDataContainerPartitionsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.ip_validations.
  /// </summary>
  public static TableSpecification GetCsIpValidationTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // The public name is singular (IpValidation), while the field, lock and builder use
    // IpValidations; callers must use the singular name.
    if (csIpValidationsTableSpecification == null)
    {
      lock (lockCsIpValidationsTableSpecification)
      {
        if (csIpValidationsTableSpecification == null)
        {
          // Built once under its own lock and then returned as is.
          csIpValidationsTableSpecification = GetCsIpValidationsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csIpValidationsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.phone_validations.
  /// </summary>
  public static TableSpecification GetCsPhoneValidationTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Like the IP getter, the name is singular and the field and builder are plural.
    if (csPhoneValidationsTableSpecification == null)
    {
      lock (lockCsPhoneValidationsTableSpecification)
      {
        if (csPhoneValidationsTableSpecification == null)
        {
          // A builder exception propagates and leaves the field null for the next call.
          csPhoneValidationsTableSpecification = GetCsPhoneValidationsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csPhoneValidationsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.incoming_message_routes.
  /// </summary>
  public static TableSpecification GetCsIncomingMessageRoutesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy initialisation for incoming message routes.
    if (csIncomingMessageRoutesTableSpecification == null)
    {
      lock (lockCsIncomingMessageRoutesTableSpecification)
      {
        if (csIncomingMessageRoutesTableSpecification == null)
        {
          // The cached specification comes from the V9 builder, the same one the full list uses
          // directly.
          csIncomingMessageRoutesTableSpecification = GetCsIncomingMessageRoutesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csIncomingMessageRoutesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.requests.
  /// </summary>
  public static TableSpecification GetCsRequestsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for requests. Request phases and request sessions below each have their own
    // field and lock.
    if (csRequestsTableSpecification == null)
    {
      lock (lockCsRequestsTableSpecification)
      {
        if (csRequestsTableSpecification == null)
        {
          // Built on first use only.
          csRequestsTableSpecification = GetCsRequestsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csRequestsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.request_phases.
  /// </summary>
  public static TableSpecification GetCsRequestPhasesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Double-checked initialisation for request phases.
    if (csRequestPhasesTableSpecification == null)
    {
      lock (lockCsRequestPhasesTableSpecification)
      {
        if (csRequestPhasesTableSpecification == null)
        {
          // Assigned under lockCsRequestPhasesTableSpecification so concurrent first calls build
          // one instance.
          csRequestPhasesTableSpecification = GetCsRequestPhasesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csRequestPhasesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.request_sessions.
  /// </summary>
  public static TableSpecification GetCsRequestSessionsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for request sessions.
    if (csRequestSessionsTableSpecification == null)
    {
      lock (lockCsRequestSessionsTableSpecification)
      {
        if (csRequestSessionsTableSpecification == null)
        {
          // Later calls return this value regardless of their arguments.
          csRequestSessionsTableSpecification = GetCsRequestSessionsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csRequestSessionsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.nodes.
  /// </summary>
  public static TableSpecification GetCsNodesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy initialisation for nodes.
    if (csNodesTableSpecification == null)
    {
      lock (lockCsNodesTableSpecification)
      {
        if (csNodesTableSpecification == null)
        {
          // A forced reload of the full list leaves this cached node specification unchanged.
          csNodesTableSpecification = GetCsNodesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csNodesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.web_pages.
  /// </summary>
  public static TableSpecification GetCsWebPagesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for web pages.
    if (csWebPagesTableSpecification == null)
    {
      lock (lockCsWebPagesTableSpecification)
      {
        if (csWebPagesTableSpecification == null)
        {
          // Built once from the V9 builder.
          csWebPagesTableSpecification = GetCsWebPagesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csWebPagesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.deliverable_container_images.
  /// </summary>
  public static TableSpecification GetCsDeliverableContainerImagesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy initialisation for deliverable container images.
    if (csDeliverableContainerImagesTableSpecification == null)
    {
      lock (lockCsDeliverableContainerImagesTableSpecification)
      {
        if (csDeliverableContainerImagesTableSpecification == null)
        {
          // The first successful build is kept. A failed build is retried on the next call.
          csDeliverableContainerImagesTableSpecification = GetCsDeliverableContainerImagesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csDeliverableContainerImagesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.deliverable_download_aliases.
  /// </summary>
  public static TableSpecification GetCsDeliverableDownloadAliasesTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same pattern for deliverable download aliases.
    if (csDeliverableDownloadAliasesTableSpecification == null)
    {
      lock (lockCsDeliverableDownloadAliasesTableSpecification)
      {
        if (csDeliverableDownloadAliasesTableSpecification == null)
        {
          // Assigned while holding this table's own lock only.
          csDeliverableDownloadAliasesTableSpecification = GetCsDeliverableDownloadAliasesTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csDeliverableDownloadAliasesTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.download_removals.
  /// </summary>
  public static TableSpecification GetCsDownloadRemovalsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Same lazy initialisation for download removals.
    if (csDownloadRemovalsTableSpecification == null)
    {
      lock (lockCsDownloadRemovalsTableSpecification)
      {
        if (csDownloadRemovalsTableSpecification == null)
        {
          // Later calls skip both the lock and the builder once this field is set.
          csDownloadRemovalsTableSpecification = GetCsDownloadRemovalsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    return csDownloadRemovalsTableSpecification;
  }

  /// <summary>
  /// v9 of Draritix Cloud System (Current)'s table.deliverable_downloads.
  /// </summary>
  public static TableSpecification GetCsDeliverableDownloadsTableSpecificationLatest(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
  {
    // Last of the Latest getters, with the same pattern for deliverable downloads.
    if (csDeliverableDownloadsTableSpecification == null)
    {
      lock (lockCsDeliverableDownloadsTableSpecification)
      {
        if (csDeliverableDownloadsTableSpecification == null)
        {
          // Cached on first successful build.
          csDeliverableDownloadsTableSpecification = GetCsDeliverableDownloadsTableSpecificationV9(owner, executionOptions, manager);
        }
      }
    }

    // Returns the shared cached instance.
    return csDeliverableDownloadsTableSpecification;
  }

  /// <summary>
  /// Returns an exhaustive list of table specifications for CustomerService v9.
  /// </summary>
  public static List<TableSpecification> GetTableSpecificationsV9(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, bool forceReload)
  {
    // Check whether we know the entities already.
    PopulateTableSpecifications(owner, executionOptions, sqlExecutionStep, manager, forceReload);

    // PopulateTableSpecifications assigns the list only after it is filled, so a null here
    // means no load has completed on this path. The check turns that case into a system
    // exception with its own code, instead of returning null to the caller.
    if (tableSpecifications == null)
    {
      // The code and message go into a DraritixSystemException that is built with the caller's
      // owner and executionOptions.
      throw new DraritixSystemException(owner, executionOptions, "itgencsy239", "Table specification missing.");
    }
        
    // Returns the shared list itself, not a copy. A caller that adds or removes entries changes
    // what every later caller sees, until a reload assigns a new list.
    return tableSpecifications;
  }

  /// <summary>
  /// Builds or rebuilds the shared list and catalogue and returns nothing. Callers read the results
  /// from the static fields, which is why GetTableSpecificationsV9 checks the list field
  /// afterwards.
  /// </summary>
  private static void PopulateTableSpecifications(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, bool forceReload)
  {
    // On bools, the | operator evaluates both sides and gives the same result as ||. A load
    // happens when nothing has been loaded yet or when forceReload is true; with forceReload true,
    // every call rebuilds all 90 specifications, even right after another load.
    if (dataContainerMetadata == null | forceReload)
    {
      // A single lock serialises loads, so concurrent forced reloads run one after another, and
      // each publishes a new list and catalogue.
      lock (lockDataContainerMetadata)
      {
        // Checked again under the lock so that a caller that waited while another thread finished
        // the first load does not build again, unless that caller asked for a forced reload.
        if (dataContainerMetadata == null | forceReload)
        {
          // A new catalogue is built for each load and filled locally. The cast gives the null
          // argument the IDataProvider type, which decides which constructor overload the call
          // binds to.
          DataContainerMetadata loadedMetadata = new DataContainerMetadata(owner, executionOptions, (IDataProvider)null);

          // This local shares its name with the static field and shadows it here, so the publish
          // step below must write CustomerServiceUtility.tableSpecifications explicitly. The value
          // 50 is only the starting capacity; the 90 adds below make the list grow.
          List<TableSpecification> tableSpecifications = new List<TableSpecification>(50);
        
          // Each line calls a V9 builder directly rather than a Latest getter, so this load
          // neither reads nor fills the per-table cached fields. The order of the adds is the
          // order of the returned list and of registration in the catalogue.
          tableSpecifications.Add(GetCsAggregatedSessionGalvodorRptTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsAggregatedSessionGalvodorTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationModulesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationCategoriesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationInstallationBindingsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationInstallationBindingSetsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationInstallationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationFilesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationReleaseModulesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationReleaseRequirementsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationReleasesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationRequirementsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsApplicationTextTranslationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsStoreCategoriesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsComponentsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsConceptInvoiceLinesTableSpecificationV9(owner, executionOptions, manager));
          // Data container partitions and party database partitions come from the same V9 builders
          // that the Latest getters cache, but here each load produces its own results.
          tableSpecifications.Add(GetCsDataContainerPartitionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDataContainersTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDelegationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDeliverableContainerImagesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDeliverableDownloadAliasesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDeliverableDownloadsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDeliverableReleasesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDeliverablesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDiscountsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsDownloadRemovalsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsEmailAddressPatternsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsMailTemplatesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsEtlRelationshipsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsFunctionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIiidsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsImeEventLogsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsImeStatisticsLoadTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIncomingMessageRoutesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIncomingMessagesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIncomingMessageStatisticsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsInvoiceHistoryTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsInvoicesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIpAddressBlocksTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIpAddressesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIpValidationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIuidApplicationUsersTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsIuidsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsLggParameterValuesTableSpecificationV9(owner, executionOptions, manager));
          // Logging and monitor events are included here even though their Latest getters differ
          // in visibility; the full list does not depend on those getters.
          tableSpecifications.Add(GetCsLoggingTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsModuleLanguagesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsMonitorEventsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsNodesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsNodeProcessesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsNodeMinutesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsNodeStatesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsEventsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsOutboundMessagesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartiesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyContractIuidsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyContractKeysTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyContractsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyDatabaseDataContainerQueriesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyDatabaseDataContainersTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyDatabaseDataContainerPartitionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyDataContainersTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyRoleAssignmentsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyRoleFunctionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyRolesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyTransactionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyUserIdentitiesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPartyUsersTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPctInvoiceLinesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPctOutboundMessagesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPdtComponentsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPhoneValidationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPoolIdentitiesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsPoolIdentityAuditEventsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsProductPricingsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsProductsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsReleasesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsReleaseTestsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsRequestPhasesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsRequestsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsRequestSessionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsSessionGalvodorTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsSessionsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsSettingsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsTopicsSentTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsMonthlyAggrSessionGalvodorRptTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsTranslationsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsUnmappedIuidsTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsUserMessagesTableSpecificationV9(owner, executionOptions, manager));
          tableSpecifications.Add(GetCsVersionsTableSpecificationV9(owner, executionOptions, manager));
          
          // Registration runs only after the whole list is built. If any builder above throws, no
          // entry from this load is registered. In that case the shared fields keep their earlier
          // values and are not replaced.
          foreach(TableSpecification tableSpecification in tableSpecifications)
          {
            // Each specification supplies its object definition, and the third argument is false
            // for every table in this load.
            ObjectDefinition objectDefinition = tableSpecification.GetObjectDefinition(owner, executionOptions, false);

            // The key is the definition's fully qualified name, computed with the caller's
            // sqlExecutionStep, so the catalogue keys depend on the step passed to
            // GetTableSpecificationsV9.
            loadedMetadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), objectDefinition);
          }

          // The complete list is stored before the catalogue, so a caller that sees the catalogue
          // set also sees the finished list.
          CustomerServiceUtility.tableSpecifications = tableSpecifications;
          // Set last because the checks at the top of the method test this field. Once it is
          // non-null, calls without forceReload pass straight by the lock, and by then the list
          // field is already assigned.
          dataContainerMetadata = loadedMetadata;
        }
      }
    }
  }

  #endregion Generated table specifications
}
