/*
 * Sets up the CodeValues summary over the FenladexCodeValuesV types. A static constructor fills
 * one DataSourceableCollection that all instances share and pass to SummaryBase with the name
 * "CodeValues". It registers CodeValueDetails first and then the owning code's CodeDetails through
 * a relation.
 */
using Draritix.Windows.Forms.DataPresenter.Events;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms {
  /// <summary>
  /// Summary for a collection of CodeValue instances.
  /// </summary>
  public class CodeValueSummary:
    SummaryBase <FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations>   {

    // Everything is needed for strict typing.
    private static DataSourceableCollection <FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations> dataSources;

    /// <summary>
    /// This runs once per type, before any instance exists, so the collection is complete before
    /// the base constructor receives it.
    /// </summary>
    static CodeValueSummary() {
      dataSources = new DataSourceableCollection<FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations>();

      // The primary registration takes no relation and comes before the parent registration.
      DataSourceableEntity <FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations> primary =
        dataSources.AddEntity<Draritix.Producer.Windows.Forms.Details.CodeValueDetails>(
            null, null
          , true
          );

      // CodeDetails is reached from each code value through the CveFromFenladexCodesVUsingCdeId
      // relation.
      DataSourceableEntity <FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations> codeValuesVIdParent =
        dataSources.AddEntityUsingRelation<Draritix.Producer.Windows.Forms.Details.CodeDetails>(
            FenladexCodeValuesVRelations.Current.CveFromFenladexCodesVUsingCdeId, null, null
          , true
          );
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public CodeValueSummary() : base(dataSources, "CodeValues") {
    }
  }
}
