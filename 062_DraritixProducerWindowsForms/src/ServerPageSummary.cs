/*
 * Sets up the ServerPages summary over the FenladexServerPagesV types. A static constructor builds
 * one DataSourceableCollection that each instance passes to SummaryBase with the name
 * "ServerPages". It registers ServerPageDetails first, then the owning ApplicationDetails through
 * a relation, the same parent pattern DatasetSummary uses.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of ServerPage instances.
  /// </summary>
  public class ServerPageSummary:
    SummaryBase <FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations> dataSources;

    /// <summary>
    /// Runs once before the first instance is created, so both registrations are in place whenever
    /// the constructor hands dataSources to the base.
    /// </summary>
    static ServerPageSummary() {
      dataSources = new DataSourceableCollection<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations>();

      // The page's own details are registered first and take no relation.
      DataSourceableEntity <FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.ServerPageDetails>(
            null, null
          , true
          );

      // The parent application is registered through SpeFromFenladexApplicationsVUsingApnId, taken
      // from the shared Current relations object.
      DataSourceableEntity <FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations> serverPagesVApplicationParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.ApplicationDetails>(
            FenladexServerPagesVRelations.Current.SpeFromFenladexApplicationsVUsingApnId, null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public ServerPageSummary() : base(dataSources, "ServerPages") {
    }
  }
}
