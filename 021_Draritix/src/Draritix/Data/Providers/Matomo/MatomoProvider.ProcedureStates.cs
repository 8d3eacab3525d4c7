using Draritix.Basics;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Matomo;

/// <summary>
/// The results of the Matomo procedures RecordHit and InvalidateArchivedReports, as their handlers fill them and hand
/// them on as the rows of the columns that RegisterTableFunctions declares for each.
/// </summary>
public partial class MatomoProvider
{
  /// <summary>
  /// Result of Matomo.RecordHit: one row of STATUS_CODE, SUCCESS and RESPONSE_TEXT.
  /// </summary>
  private sealed class RecordHitState
  {
    internal GlobalState owner;
    internal ExecutionOptions executionOptions;
    internal SparseArrayPool sparseArrayPool;
    internal string responseText;
    internal int statusCode;
    internal bool success;

    internal IEnumerable<ISparseArray> CreateRows()
    {
      yield return SparseArray.CreateWithPooling(owner, executionOptions, 3, sparseArrayPool, [statusCode, success, responseText]);
    }
  }

  /// <summary>
  /// Result of Matomo.InvalidateArchivedReports: one MESSAGE row a line of Matomo's answer.
  /// </summary>
  private sealed class InvalidateArchivesState
  {
    internal GlobalState owner;
    internal ExecutionOptions executionOptions;
    internal SparseArrayPool sparseArrayPool;
    internal JArray logLines;

    internal IEnumerable<ISparseArray> CreateRows()
    {
      foreach (JToken line in logLines)
      {
        yield return SparseArray.CreateWithPooling(owner, executionOptions, 1, sparseArrayPool, [line.Type == JTokenType.String ? (string)line : line.ToString(Newtonsoft.Json.Formatting.None)]);
      }
    }
  }

  /// <summary>
  /// No file holds measured throughput figures of the Matomo tables: none, as the base provider gives.
  /// </summary>
  private static class StaticThroughputHolder
  {
    internal static readonly StaticThroughputTable Table = null;
  }
}
