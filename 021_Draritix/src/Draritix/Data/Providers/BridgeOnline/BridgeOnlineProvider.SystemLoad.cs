/*
 * Fetches the monitoring JSON from the relative path /monitoring-api and checks that its system
 * section and load list are present. It then turns each load sample into a sparse array, taken
 * through the pool, holding time, CPU load percentage and memory in use.
 */
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.BridgeOnline.Models;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.BridgeOnline
{
  public partial class BridgeOnlineProvider
    : ODataV4ProviderBase
  {
    /// <summary>
    /// As an iterator, the method runs nothing until the result is first enumerated, so the HTTP
    /// call and the exceptions below surface at that point, not when the method is called.
    /// </summary>
    private IEnumerable<ISparseArray> GetSystemLoadSparseArrays(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, SparseArrayPool sparseArrayPool, ObjectDefinition od, QueryObject queryObject, ParameterList parameters, bool useMaximumCompatibilityWithSqlServer, bool detectNullabilitySecondPhase, int maximumResults, bool useCache)
    {
      var httpWorker = HttpWorkerConfig;
      CacheSettings cacheSettings = httpWorker.GetCacheSettingsFromExecutionOptions(owner, executionOptions, IsPublicDataSource);

      MonitoringData monitoringData
        = GetAndDeserializeJson<MonitoringData>(
            owner,
            executionOptions,
            sqlExecutionStep,
            "/monitoring-api",
            null,
            queryObject,
            null,
            cacheSettings,
            true,
            false,
            parameters,
            out ExecutionStatistics httpExecutionStatistics,
            "Requests");

      // The three checks run from the outer level inward with distinct codes, so the error names
      // the first missing level.
      if (monitoringData is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenbpr028", $"Missing monitoring data.");
      }

      if (monitoringData.System is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenbpr029", $"Missing system data.");
      }

      if (monitoringData.System.SystemLoads is null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenbpr034", $"Missing system loads list.");
      }

      // An empty load list yields no arrays and no error.
      foreach (SystemLoad systemLoad in monitoringData.System.SystemLoads)
      {
        yield return
          SparseArray.CreateWithPooling(
            owner,
            executionOptions,
            sparseArrayPool,
            systemLoad.Time,
            systemLoad.CpuLoadPercentage,
            systemLoad.MemoryInUseBytes);
      }
    }
  }
}
