using System.Linq;

namespace Draritix.Data
{
  /// <summary>
  /// Statistical figures for a container.
  /// </summary>
  /// <param name="Count">Statements handled in this container.</param>
  /// <param name="PoolWaitMeanMs">Wait for acquiring the connection from a pool, if applicable.</param>
  /// <param name="PoolWaitStandardDeviationMs">Standard deviation of wait for acquiring the connection from a pool, if applicable.</param>
  /// <param name="ToFirstRowMeanMs">Mean of time between ready to fetch and first row.</param>
  /// <param name="ToFirstRowStandardDeviationMs">Standard deviation of time between ready to fetch and first row.</param>
  /// <param name="FetchWaitMeanMs">Time between a row fetch request and the availability of the next row.</param>
  /// <param name="DurationMeanMs">Mean of the time between creating the execution step and the closure of the step.</param>
  /// <param name="DurationStandardDeviationMs">Standard deviation of the time between creating the execution step and the closure of the step.</param>
  /// <param name="RowsMean">Mean of the amount of rows fetched in total given the step.</param>
  public readonly record struct ContainerFigures(long Count, double PoolWaitMeanMs, double PoolWaitStandardDeviationMs, double ToFirstRowMeanMs, double ToFirstRowStandardDeviationMs, double FetchWaitMeanMs, double DurationMeanMs, double DurationStandardDeviationMs, double RowsMean);
}
