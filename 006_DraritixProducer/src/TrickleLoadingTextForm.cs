// The console form of the data cache's trickle loading, which DataCacheTextForm opens (HandlerRefreshTrickle) and no file
// holds; written from that caller and the data cache's refresh: its one entry refreshes the replicated data of the data
// containers by trickle loading (DcUpdateStrategy.TrickleLoading).
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.DataCache;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Text-menu screen of the trickle loading of the active data cache provider.
/// </summary>
public class TrickleLoadingTextForm : ConsoleMenuForm
{
  private readonly DataCacheProvider _dataCacheProvider;

  public TrickleLoadingTextForm(GlobalState owner, ExecutionOptions executionOptions)
    : base(owner, executionOptions, DataContext.Current.Translations.fenladex_trickle_loading, null, null, null)
  {
    _dataCacheProvider = DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveDataProviderByType<DataCacheProvider>(owner, executionOptions);

    MenuItems = new List<ConsoleMenuItem>
                {
                  new ConsoleMenuItem(owner, executionOptions, "1", DataContext.Current.Translations.fenladex_refresh_replicated_data, HandlerRefreshTrickle)
                };
  }

  /// <summary>
  /// Refreshes the replicated data of every data container by trickle loading.
  /// </summary>
  private void HandlerRefreshTrickle(GlobalState owner, ExecutionOptions executionOptions)
  {
    _dataCacheProvider.Refresh(owner, executionOptions, null, DataContext.Current.GetConnectionManager(owner, executionOptions), false, string.Empty, null, DcUpdateStrategy.TrickleLoading, null);
  }
}
