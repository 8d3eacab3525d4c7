/*
 * Provides a summary control over logging parameter value entities by handing its base class one
 * data-source collection that is shared per type and has LoggingParameterValuesDetails registered.
 */
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// UserControl to represent a SummaryBase based on  (FenladexLggParameterValuesVEntity).
  /// </summary>
  public class LoggingParameterValuesSummary:
    SummaryBase<FenladexLggParameterValuesVCollection, FenladexLggParameterValuesVEntity, FenladexLggParameterValuesVFactory, FenladexLggParameterValuesVFields, FenladexLggParameterValuesVRelations, FenladexLggParameterValuesVEntityInformation>
  {
    private static DataSourceableCollection<FenladexLggParameterValuesVCollection, FenladexLggParameterValuesVEntity, FenladexLggParameterValuesVFactory, FenladexLggParameterValuesVFields, FenladexLggParameterValuesVRelations, FenladexLggParameterValuesVEntityInformation> _dsm;

    /// <summary>
    /// The static constructor runs once, before the first instance exists, so the Details
    /// registration happens a single time however many summaries are created.
    /// </summary>
    static LoggingParameterValuesSummary()
    {
      _dsm = new DataSourceableCollection<FenladexLggParameterValuesVCollection, FenladexLggParameterValuesVEntity, FenladexLggParameterValuesVFactory, FenladexLggParameterValuesVFields, FenladexLggParameterValuesVRelations, FenladexLggParameterValuesVEntityInformation>();
      _dsm.AddEntity<LoggingParameterValuesDetails>();
    }

    /// <summary>
    /// Every instance passes the same shared collection to the base.
    /// </summary>
    public LoggingParameterValuesSummary()
      : base(_dsm)
    {
    }
  }
}
