/*
 * Refreshes the data held by one partition. It first checks the partition's container id and
 * originating provider, then maintains every version of that partition through the shared
 * maintenance routine, and copies any returned data back onto the partition object.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Xml.XPath;
using Draritix.Basics;
using Draritix.Data;


using static Draritix.Basics.DraretroBasicUtility;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Draritix Producer Data Provider for Data Cache.
/// </summary>
public partial class DataCacheProvider : GenericServiceDataProvider
{

  /// <summary>
  /// The result is written into partitionData in place rather than returned.
  /// </summary>
  private void MaintainPartitionData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, DatabaseColumnDefinitionCollection resultFields, PartitionData partitionData, QueryObject queryObject, long? maxAgeDataMs, string refreshOrigin)
  {
    string dataContainerId = partitionData.DataContainerId;

    // A container id still equal to DataContainerIdBeforeSet cannot be maintained, so processing
    // stops with an exception.
    if (dataContainerId == DataContainerIdBeforeSet)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci244", $"The data container has an invalid value '{dataContainerId}'.");
    }

    if (partitionData.OriginatingProvider is null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgendci422", "Missing originating provider.");
    }

    PartitionData? maintainedData = MaintainTablePartitionVersionFactsOnePartitionAllVersions(owner, executionOptions, sqlExecutionStep, objectDefinition, resultFields, true, dataContainerId, partitionData.PartitionCode, partitionData.OriginatingProvider, queryObject, maxAgeDataMs, refreshOrigin);

    // When maintenance returns null, the partition keeps its previous Data unchanged.
    if (maintainedData is not null)
    {
      partitionData.Data = maintainedData.Data;
    }
  }
}
