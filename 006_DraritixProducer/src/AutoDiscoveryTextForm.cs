/*
 * Runs connection auto-discovery for every provider the connection manager returns and turns the
 * results into the saved discovery settings. Each provider's discovery task gets a continuation
 * that calls WriteResult. WriteResult reports a count message, fills in default icons, translates
 * group names and merges the groups into a dictionary shared by all continuations. Show waits a
 * bounded time for those continuations. It then sorts the gathered groups by SortingOrder, keeps
 * only non-empty ones, saves them to the discovery settings file and memorizes the discovery
 * version.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer{
  class AutoDiscoveryTextForm: ConsoleForm
  {
    // ReSharper disable once InconsistentNaming
    private static readonly object reportedWarningLocker = new object() ;

    public override bool Show( GlobalState owner, ExecutionOptions executionOptions )
    {
      // The form-function access check happens before any discovery is started.
      UtilityBaseCore.Current.CheckFormFunctionAccess( owner, executionOptions, "fenladex_discover_connections", false, null );

      // Each returned item pairs a Provider (possibly null) with its running Task; the sequence is
      // enumerated once in the loop below.
      var discoveryTasks =
        DataContext.Current.GetConnectionManager( owner, executionOptions )
        .DiscoverAsync( owner, executionOptions );

      // Unique in path (with first wins), also in between providers.
      //
      var groupsById = new ConcurrentDictionary<Guid, SerializableDatabaseGroup>() ;

      GenericUIHelper.ReportMessage
      ( owner
      , executionOptions
      , default
      , DataContext.Current.Translations.fenladex_discovering_ellipsis
      , null
      , null
      , MessageType.Information
      , "itgenadm001"
      );

      // These two lists are kept in step, so providerLabels[i] names the provider behind
      // waitTasks[i] when reporting unfinished ones.
      var waitTasks      = new List<Task>() ;
      var providerLabels = new List<string>() ;

      foreach( var autoDiscoveryTask in discoveryTasks )
      {
        string providerName = autoDiscoveryTask.Provider?.Name;

        // ContinueWith with default options runs whether the discovery completed, faulted or was
        // canceled, so WriteResult has to inspect the task status itself.
        var continuationTask =
          autoDiscoveryTask.Task
          .ContinueWith
          ( (t) =>
            {
              WriteResult
              ( owner
              , executionOptions
              , autoDiscoveryTask
              , groupsById
              ) ;
            }
          ) ;

        waitTasks.Add( continuationTask ) ;
        // A null provider gets the label "?" so the index pairing with waitTasks still holds.
        providerLabels.Add( providerName ?? "?" ) ;
      }

      // Wait for discovery to complete, but not indefinitely - a long or hanging
      // discovery would block the UI. If the timeout expires, the discoveries
      // completed so far are used and the remaining ones are left out.
      //
      const int autoDiscoveryTimeoutInMilliseconds = 4000 ;

      // WaitAll returns false when the timeout elapses; canceling the token instead ends the wait
      // with an OperationCanceledException.
      if( !Task.WaitAll( waitTasks.ToArray()
                       , autoDiscoveryTimeoutInMilliseconds
                       , executionOptions.CancellationToken
                       )
        )
      {
        var unfinishedProviderLabels = new List<string>() ;

        for( int i = 0
           ; i < waitTasks.Count
           ; i++
           )
        {
          // IsCompleted is also true for faulted or canceled continuations, so only ones still
          // running are listed as unfinished.
          if( !waitTasks[i].IsCompleted )
          {
            unfinishedProviderLabels.Add( providerLabels[i] ) ;
          }
        }

        DraritixTrace.WriteLine
        ( owner
        , executionOptions
        , $"Discovery did not finish within {autoDiscoveryTimeoutInMilliseconds:N0} ms for provider(s): {string.Join( ", ", unfinishedProviderLabels )}. Continuing with the results gathered so far."
        , "itgenadm011"
        , LoggingLevel.Warning
        ) ;
      }

      var definedDatabases = new SerializableDefinedDatabases() ;

      // A snapshot of the merged groups is taken here; the dictionary values are copied into a
      // list before sorting.
      var groupsSortedByPriority =
        groupsById.Values
          .ToList() ;

      // List.Sort is not stable, so groups with equal SortingOrder may end up in either order.
      groupsSortedByPriority.Sort( (a, b) =>
        Comparer<int>.Default.Compare( a.SortingOrder
                                     , b.SortingOrder
                                     )
      ) ;

      foreach( var databasesGroup in groupsSortedByPriority )
      {
        // Groups that ended with no databases are left out of the saved settings.
        if( databasesGroup.Databases.Any() )
        {
          definedDatabases.DatabaseGroups.Add( databasesGroup ) ;
        }
      }

      // The same DiscoveryVersion is passed here and to MemorizeAutoDiscovery below.
      definedDatabases.MarkDiscovered( owner, executionOptions, UtilityBaseCore.Current.DiscoveryVersion ) ;

      definedDatabases.Save( owner
                           , executionOptions
                           , SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath
                             ( owner
                             , executionOptions
                             )
                           , null
                           ) ;

      ApplicationHelper.MemorizeAutoDiscovery
        ( owner
        , executionOptions
        , UtilityBaseCore.Current.DiscoveryVersion
        ) ;

      GenericUIHelper.ReportMessage
      ( owner
      , executionOptions
      , default
      , DataContext.Current.Translations.fenladex_discovery_completed
      , null
      , null
      , MessageType.Information
      , "itgenadm008"
      ) ;

      return true ;
    }

    /// <summary>
    /// Makes the get-or-add and the appending of databases into an existing group a single step for
    /// continuations running at the same time.
    /// </summary>
    private readonly object mergeLocker = new object() ;

    private void WriteResult( GlobalState                             owner
                              , ExecutionOptions                      executionOptions
                              , DiscoveryTask                         discoveryTask
                              , ConcurrentDictionary<Guid, SerializableDatabaseGroup> groupsById)
    {
      // Results without a provider are dropped without any message.
      if( discoveryTask.Provider == null )
      {
        return ;
      }

      // Faulted or canceled discoveries are only logged; reading Result on them would throw.
      if( discoveryTask.Task.Status != TaskStatus.RanToCompletion )
      {
        DraritixTrace.WriteLine
        ( owner
        , executionOptions
        , $"Discovery of provider '{discoveryTask.Provider.Name}' ended as {discoveryTask.Task.Status} and is skipped: {discoveryTask.Task.Exception?.GetUnwrappedAggregateException( owner, executionOptions )}"
        , "itgenadm012"
        , LoggingLevel.Warning
        ) ;

        return ;
      }

      var autoDiscoveryFolders = discoveryTask.Task.Result ;

      if( autoDiscoveryFolders != null )
      {
        // Counts databases over all groups of this provider, e.g. groups with 3 and 0 databases
        // give 3, which selects the plural message below with 3 as its first argument.
        int cntTotal =
          autoDiscoveryFolders.Sum
          (
            group => group.Databases.Count
          ) ;

        string displayName =
          Helpers.Translations.GetTranslation
          ( owner
          , executionOptions
          , discoveryTask.Provider.DisplayName
          ) ;

        if( cntTotal == 0 )
        {
          GenericUIHelper.ReportMessage
          ( owner
          , executionOptions
          , default
          , DataContext.Current.Translations.fenladex_discovered_0_par1
          .FormatSafe
          ( displayName
          )
          , null
          , null
          , MessageType.Information
          , "itgenadm009"
          ) ;
        }
        else if( cntTotal == 1 )
        {
          GenericUIHelper.ReportMessage
          ( owner
          , executionOptions
          , default
          , DataContext.Current.Translations.fenladex_discovered_1_par1
          .FormatSafe
          ( displayName
          )
          , null
          , null
          , MessageType.Information
          , "itgenadm010"
          ) ;
        }
        else
        {
          GenericUIHelper.ReportMessage
          ( owner
          , executionOptions
          , default
          , DataContext.Current.Translations.fenladex_discovered_n_par2.FormatSafe
          ( cntTotal
          , displayName
          )
          , null
          , null
          , MessageType.Information
          , "itgenadm003"
          ) ;
        }

        var connectionDataProvider = discoveryTask.Provider ;

        foreach( var databasesGroup in autoDiscoveryFolders )
        {
          // Icon fallback order is the group's own icon, then the provider's, then the built-in
          // default; the provider is known non-null here.
          string icon32Group =
            ! string.IsNullOrEmpty( databasesGroup.IconResourceName32 )
              ? databasesGroup.IconResourceName32
              : ! string.IsNullOrEmpty( connectionDataProvider?.IconResourceName32 )
                ? connectionDataProvider.IconResourceName32
                : "database_group_32.png" ;

          // The group's name is replaced in place by its translation before merging.
          databasesGroup.Name =
            Helpers.Translations
            .GetTranslation( owner
                           , executionOptions
                           , databasesGroup.Name
                           ) ;

          databasesGroup.IconResourceName32 = icon32Group ;

          foreach( var database in databasesGroup.Databases )
          {
            // Databases follow the same fallback order as groups, using the 16-pixel icon names.
            string icon16 =
              ! string.IsNullOrEmpty( database.IconResourceName16 )
                ? database.IconResourceName16
                : ! string.IsNullOrEmpty( connectionDataProvider?.IconResourceName16 )
                  ? connectionDataProvider.IconResourceName16
                  : "database_16.png" ;

            database.IconResourceName16 = icon16 ;
          }

          lock( mergeLocker )
          {
            // First wins: when another provider already stored a group with this Id, that group
            // keeps its name and icon. Only this group's databases are appended to it. For
            // example, 2 databases from the first provider plus 1 from a later one give 3 in the
            // stored group.
            var existing = groupsById.GetOrAdd( databasesGroup.Id
                                              , databasesGroup
                                              ) ;

            if( !ReferenceEquals( existing
                                , databasesGroup
                                )
              )
            {
              foreach( var database in databasesGroup.Databases )
              {
                // Databases are appended as they come, without checking for ones already present
                // in the existing group.
                existing.Databases.Add( database ) ;
              }
            }
          }
        }
      }
    }
  }
}
