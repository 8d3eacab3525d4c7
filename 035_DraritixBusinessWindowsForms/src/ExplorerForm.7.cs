/*
 * Item managers for five read-only entity kinds: general-ledger periods, transaction lines,
 * transactions, years and organizations. Each Open method awaits the loader's data, wraps it in a
 * new list control, installs item managers on that control and returns it. Each Show method awaits
 * the control the loader already holds and passes it to Show. Four of the kinds also map a
 * selected entity to its own node loader; periods have no such method here.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Producer.Base;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Draritix.Business.Data;

namespace Draritix.Business.Windows.Forms
{
  /// <summary>
  /// Explorerform - formulier voor data in verkennen.
  /// </summary>
  public partial class ExplorerForm : AdvancedForm, IDocumentManager
  {
    #region Helpers
    #region Item managers
    #region Item manager: BusGlPeriodsR
    /// <summary>
    /// The data comes from loader.GetData with the form's owner and executionOptions fields. If it
    /// is not a BusGlPeriodsRCollection, the as cast yields null and the list is given a null
    /// source.
    /// </summary>
    private async System.Threading.Tasks.Task<Control> OpenBusGlPeriodsR(NodeLoader loader) {
      IEnumerable data = await loader.GetData(owner, executionOptions);

      GlPeriodList entities = new GlPeriodList();

      // The list gets its item managers before it gets data. The call after this one casts the
      // list to its generic ListBase type, so SetDataSource resolves to the member declared on
      // that base rather than to any member of the same name on GlPeriodList.
      InstallItemManagers(loader, entities);

      ((ListBase<BusGlPeriodsRCollection, BusGlPeriodsREntity, BusGlPeriodsRFactory, BusGlPeriodsRFields, BusGlPeriodsRRelations, BusGlPeriodsREntityInformation>)entities).SetDataSource(
                                           data as  BusGlPeriodsRCollection
                                         , null
);

      // The new list is returned unshown; showing it is left to the ShowBusGlPeriodsR path.
      return entities;
    }

    /// <summary>
    /// This method is async void, so the caller continues at the first await and never waits for
    /// the details control to arrive.
    /// </summary>
    private async void ShowBusGlPeriodsR(NodeLoader loader) {
      Control details = await loader.GetDetailsControl();

      // If the details control does not implement IListBase, the as cast passes null to Show.
      Show(
        details as IListBase
      );
    }
    #endregion  // item manager BusGlPeriodsR
    #region Item manager: BusGlTransactionLinesR
    /// <summary>
    /// The cast throws InvalidCastException for any other entity type. The typed argument binds the
    /// call to the GetNodeLoaderForEntity overload that takes transaction lines.
    /// </summary>
    private async System.Threading.Tasks.Task<NodeLoader> GetNodeLoaderForBusGlTransactionLinesR(NodeLoader parentLoader, object entity) {
      return await GetNodeLoaderForEntity(parentLoader, (BusGlTransactionLinesREntity)entity);
    }

    private async System.Threading.Tasks.Task<Control> OpenBusGlTransactionLinesR(NodeLoader loader) {
      IEnumerable data = await loader.GetData(owner, executionOptions);

      GlTransactionLineList entities = new GlTransactionLineList();

      InstallItemManagers(loader, entities);

      // Unlike periods, this list is bound through its own SetDataSource. The second argument is
      // null, as in every Open method here.
      entities.SetDataSource(
                                           data as  BusGlTransactionLinesRCollection
                                         , null
);

      return entities;
    }

    private async void ShowBusGlTransactionLinesR(NodeLoader loader) {
      Control details = await loader.GetDetailsControl();

      Show(
        details as IListBase
      );
    }
    #endregion  // item manager BusGlTransactionLinesR
    #region Item manager: BusGlTransactionsR
    /// <summary>
    /// Maps a transaction entity to a node loader through the overload for
    /// BusGlTransactionsREntity.
    /// </summary>
    private async System.Threading.Tasks.Task<NodeLoader> GetNodeLoaderForBusGlTransactionsR(NodeLoader parentLoader, object entity) {
      return await GetNodeLoaderForEntity(parentLoader, (BusGlTransactionsREntity)entity);
    }

    private async System.Threading.Tasks.Task<Control> OpenBusGlTransactionsR(NodeLoader loader) {
      IEnumerable data = await loader.GetData(owner, executionOptions);

      GlTransactionList entities = new GlTransactionList();

      InstallItemManagers(loader, entities);

      entities.SetDataSource(
                                           data as  BusGlTransactionsRCollection
                                         , null
);

      return entities;
    }

    private async void ShowBusGlTransactionsR(NodeLoader loader) {
      Control details = await loader.GetDetailsControl();

      Show(
        details as IListBase
      );
    }
    #endregion  // item manager BusGlTransactionsR
    #region Item manager: BusGlYearsR
    /// <summary>
    /// For years, an entity that is not a BusGlYearsREntity fails at the cast before any loader is
    /// requested.
    /// </summary>
    private async System.Threading.Tasks.Task<NodeLoader> GetNodeLoaderForBusGlYearsR(NodeLoader parentLoader, object entity) {
      return await GetNodeLoaderForEntity(parentLoader, (BusGlYearsREntity)entity);
    }

    private async System.Threading.Tasks.Task<Control> OpenBusGlYearsR(NodeLoader loader) {
      IEnumerable data = await loader.GetData(owner, executionOptions);

      GlYearList entities = new GlYearList();

      InstallItemManagers(loader, entities);

      entities.SetDataSource(
                                           data as  BusGlYearsRCollection
                                         , null
);

      return entities;
    }

    private async void ShowBusGlYearsR(NodeLoader loader) {
      Control details = await loader.GetDetailsControl();

      Show(
        details as IListBase
      );
    }
    #endregion  // item manager BusGlYearsR
    #region Item manager: BusOrganizationsR
    private async System.Threading.Tasks.Task<NodeLoader> GetNodeLoaderForBusOrganizationsR(NodeLoader parentLoader, object entity) {
      return await GetNodeLoaderForEntity(parentLoader, (BusOrganizationsREntity)entity);
    }

    /// <summary>
    /// Organizations follow the same steps: fetch, new OrganizationList, item managers, bind,
    /// return.
    /// </summary>
    private async System.Threading.Tasks.Task<Control> OpenBusOrganizationsR(NodeLoader loader) {
      IEnumerable data = await loader.GetData(owner, executionOptions);

      OrganizationList entities = new OrganizationList();

      InstallItemManagers(loader, entities);

      entities.SetDataSource(
                                           data as  BusOrganizationsRCollection
                                         , null
);

      return entities;
    }

    /// <summary>
    /// Like the other Show methods, this one only displays a details control the loader supplies
    /// and builds nothing itself.
    /// </summary>
    private async void ShowBusOrganizationsR(NodeLoader loader) {
      Control details = await loader.GetDetailsControl();

      Show(
        details as IListBase
      );
    }
    #endregion  // item manager BusOrganizationsR
    #endregion  // item managers
    #endregion // helpers 
  }
}
