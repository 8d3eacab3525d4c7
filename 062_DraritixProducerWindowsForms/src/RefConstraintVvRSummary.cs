/*
 * Sets up the summary for the FenladexRefConstraintsV types. A static constructor builds one
 * DataSourceableCollection holding just RefConstraintVvRDetails. Every instance passes that
 * collection to SummaryBase under the name "RefConstraints", which differs from the
 * RefConstraintVvR class name.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of RefConstraintVvR instances.
  /// </summary>
  public class RefConstraintVvRSummary:
    SummaryBase <FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations> dataSources;

    /// <summary>
    /// C# runs this once, ahead of the first instance or static access, so the base constructor
    /// never sees an unfilled collection.
    /// </summary>
    static RefConstraintVvRSummary() {
      dataSources = new DataSourceableCollection<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>();

      // The single registration has no relation, so no parent or child entities are set up.
      DataSourceableEntity <FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.RefConstraintVvRDetails>(
            null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public RefConstraintVvRSummary() : base(dataSources, "RefConstraints") {
    }
  }
}
