/*
 * Builds the explorer's navigation sidebar and its detail lists, and fills the toolbar's partition
 * selector. InitializeManagersAsync awaits each data-specific loader one after another and
 * collects the resulting NodeLoaders. The list-details methods fetch a loader's data through the
 * shared owner and executionOptions, then bind it to a new list control. LoadPartitions rebuilds
 * toolStripComboBoxPartition from the first cached PartitionInfo entry and shows the combo box and
 * its label only when at least one partition exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Business.Application;
using Draritix.Business.Data;
using Draritix.Business.Windows.Forms.Properties;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Data;
using Draritix.Scripting;
using Draritix.Windows.Forms;
using PartitionInfo = Draritix.Data.PartitionInfo;

namespace Draritix.Business.Windows.Forms
{
  public partial class ExplorerForm
    : AdvancedForm, IDocumentManager
  {
    /// <summary>
    /// Asynchroon ophalen van unbound lijstentjes voor navigeren door data.
    /// </summary>
    /// <returns>Collectie van NodeLoaders welke genereren op navigatiezijbalk.</returns>
    private async Task<List<NodeLoader>> InitializeManagersAsync()
    {
      // Task.Yield returns control to the caller before any loader is fetched, so the rest of the
      // method runs as a continuation.
      await Task.Yield();

      // Loaders are awaited in sequence, so their order here is the order in the returned list,
      // and an exception from one ends the method without fetching the loaders after it.
      var lists = new List<NodeLoader>();

      var bjListBalance = await GetBusJournalsAsync();
      lists.Add(bjListBalance);

      var mlList = await GetGrootboekmutatiesAsync();
      lists.Add(mlList);

      var articleList = await GetBusArticlesAsync();
      lists.Add(articleList);

      var costCentreList = await GetBusCostCentresAsync();
      lists.Add(costCentreList);

      var clList = await GetBusCustomersAsync();
      lists.Add(clList);

      var ilList = await GetBusInventoryLocationAsync();
      lists.Add(ilList);

      var biProjectsList = await GetProjectsAsync();
      lists.Add(biProjectsList);

      var biProjectActivitiesList = await GetProjectActivityAsync();
      lists.Add(biProjectActivitiesList);

      var buList = await GetBusUnitsAsync();
      lists.Add(buList);

      var laList = await GetBusLedgerAccountsAsync();
      lists.Add(laList);

      var doList = await GetBusDocumentsAsync();
      lists.Add(doList);

      return lists;
    }

    private async Task<Control> GetBusCostCentreListDetailsAsync(NodeLoader nodeLoaderCostCentreList)
    {
      // The `as` cast gives null when the data is not a BusCostCentresRCollection, and that null
      // is then passed on to SetDataSource.
      var baCollection = await nodeLoaderCostCentreList.GetData(owner, executionOptions) as BusCostCentresRCollection;
      var list = new CostCentreList();
      // The list is set up with its loader before any data is bound to it.
      SetupList(nodeLoaderCostCentreList, list);

      list.SetDataSource(baCollection,
        null);

      return list;
    }

    private async Task<Control> GetBusArticleListDetailsAsync(NodeLoader nodeLoaderArticleList)
    {
      // Same pattern as the cost-centre list; a collection of another type becomes null here.
      var baCollection = await nodeLoaderArticleList.GetData(owner, executionOptions) as BusArticlesRCollection;
      var list = new ArticleList();
      SetupList(nodeLoaderArticleList, list);

      list.SetDataSource(baCollection,
        null);

      return list;
    }

    /// <summary>
    /// Being async void, this cannot be awaited, so the caller carries on before the details
    /// control is available.
    /// </summary>
    private async void UpdateDetails(NodeLoader nodeLoader)
    {
      var details = await nodeLoader.GetDetailsControl();
      // A details control that does not implement IListBase reaches the UpdateDetails overload as
      // null.
      UpdateDetails(details as IListBase);
    }

    private async void RefreshDetails(NodeLoader nodeLoader)
    {
      // Follows exactly the same steps as UpdateDetails(NodeLoader).
      var details = await nodeLoader.GetDetailsControl();
      UpdateDetails(details as IListBase);
    }

    private async Task<NodeLoader> GetBusArticleNodeLoaderAsync(NodeLoader parentNodeLoader, object entity)
    {
      // The cast selects the typed CreateNodeLoaderAsync overload and throws InvalidCastException
      // when the entity is not a BusArticlesREntity.
      return await CreateNodeLoaderAsync(parentNodeLoader, (BusArticlesREntity)entity);
    }

    private async Task<NodeLoader> GetBusCostCentreNodeLoaderAsync(NodeLoader parentNodeLoader, object entity)
    {
      return await CreateNodeLoaderAsync(parentNodeLoader, (BusCostCentresREntity)entity);
    }

    private ImageSet GetImageBusGte32Folder(NodeLoader nodeLoader)
    {
      // The icon is built only when the ImageSet invokes this delegate, not when the ImageSet is
      // created.
      return new ImageSet("bus_gte_32_folder", delegate
      {
        return WindowsUIHelper.CreateFolderIconMedium(owner, executionOptions, (Image)Draritix.Business.Windows.Forms.Properties.Resources.bus_gte_32, "bus_gte_32");
      });
    }

    private void LoadPartitions()
    {
      try
      {
        // Only the first PartitionInfo entry is used; when the cache holds none, partitions is
        // null and the selector ends up empty and hidden.
        var partitions = CacheManager.Current.PartitionInfo?.FirstOrDefault();

        // The items are cleared first so that repeated calls rebuild the list instead of adding
        // duplicates.
        toolStripComboBoxPartition.Items.Clear();

        var hasLabels = false;

        ComboBoxItem partitionSelected = null;

        if (partitions != null)
        {
          var anySelected = partitions.AllPartitionsSelected;

          // The "ALL" item is only offered when the provider supports selecting several partitions
          // at once.
          ComboBoxItem itemAll = 
            partitions.Provider.SupportsMultipleSelectedPartitions
              ? new ComboBoxItem(((Draritix.Producer.Data.Translations)DataContext.Current.Translations).fenladex_all, "ALL")
              : null;

          if (itemAll != null)
          {
            toolStripComboBoxPartition.Items.Add(itemAll);
          }

          ComboBoxItem itemDefault = new ComboBoxItem(((Draritix.Producer.Data.Translations)DataContext.Current.Translations).fenladex_default, "DEFAULT");
          toolStripComboBoxPartition.Items.Add(itemDefault);

          toolStripLabel.Text = partitions.Provider.GetPreferredUiLabelSelector(owner, executionOptions);

          // hasLabels becomes true only when at least one partition exists, so the ALL and DEFAULT
          // items alone never make the selector visible.
          foreach (var partition in partitions.Partitions.OrderBy(p => p.Label))
          {
            if (!hasLabels)
            {
              hasLabels = true;
            }
            
            var itemPartition = new ComboBoxItem(partition.Label, partition);
            toolStripComboBoxPartition.Items.Add(itemPartition);

            // When several partitions are flagged as selected, the one with the highest label in
            // sort order wins.
            if (partition.IsSelected)
            {
              partitionSelected = itemPartition;
            }
          }

          // When every partition is selected and the ALL item exists, ALL replaces any single
          // partition as the selection.
          if (anySelected && itemAll != null)
          {
            partitionSelected = itemAll;
          }
        }

        // For example, a provider with no partitions still leaves ALL and DEFAULT in the list, but
        // both controls are hidden.
        if (hasLabels)
        {
          if (partitionSelected != null)
          {
            toolStripComboBoxPartition.SelectedItem = partitionSelected;
          }

          toolStripComboBoxPartition.Visible = true;
          toolStripLabel.Visible             = true;
        }
        else
        {
          toolStripComboBoxPartition.Visible = false;
          toolStripLabel.Visible             = false;
        }
      }
      catch (Exception exception)
      {
        // Any exception goes to the shared handler, and the combo box may then keep only part of
        // its items.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }
  }
}
