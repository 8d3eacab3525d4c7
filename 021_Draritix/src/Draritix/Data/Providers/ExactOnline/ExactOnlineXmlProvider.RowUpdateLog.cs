using Draritix.Data;
using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Xml;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provides access to ExactOnline.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
  private void LogRowUpdated(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ObjectDefinition objectDefinition, string action, DateTime startedAt, string uniqueKey, Exception ex, XmlDatabaseColumnDefinitionCollection columns, QueryObject queryObject, ISparseArray oldRow, ParameterList parameters)
  {
    bool succeeded = ex == null;

    DateTime finishedAt = DateTime.UtcNow;
    // Duration is cut to whole milliseconds, for example 12.9 ms is logged as 12.
    long durationMs = (long)(finishedAt - startedAt).TotalMilliseconds;

    Parameter firstParameter = null;
    object firstOldValue = null;

    string statement;

    if (succeeded)
    {
      StringBuilder sb = new StringBuilder(256);
      sb.Append("update ");
      // CallSafeName is preferred for the statement; the table name is used only when it is null.
      sb.Append(objectDefinition.CallSafeName ?? objectDefinition.TableName);
      sb.Append(" set ");

      foreach (Parameter parameter in parameters)
      {
        XmlDatabaseColumnDefinition column;
        if (columns.FieldsByName.TryGetValue(parameter.Name, out column))
        {
          // Without an old row, every column is written as null and the recorded old value is
          // null.
          object oldValue = oldRow != null ? oldRow[column.Position] : null;

          // The first parameter that matches a column is kept apart, because the session log
          // records the name, old value and new value of one column only.
          if (firstParameter == null)
          {
            firstParameter = parameter;
            firstOldValue = oldValue;
          }
          else
          {
            sb.Append(", ");
          }

          sb.Append(column.Name);
          sb.Append(" = ");

          if (parameter.Value == null)
          {
            sb.Append("null");
          }
          else if (parameter.Value is string)
          {
            sb.Append('\'');
            sb.Append(parameter.Value);
            sb.Append('\'');
          }
          else
          {
            sb.Append(DataUtility.ConvertToString(owner, executionOptions, parameter.Value));
          }
        }
        else
        {
          // A parameter without a matching column aborts the logging, so no row change is recorded
          // for this update.
          throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgenexl023", "Could not find field in the source table for parameter '" + parameter.Name + "'.");
        }
      }

      sb.Append(" where ");

      FilterGroups queryObjectFilterGroups = queryObject?.FilterGroups;
      // Looks for the first filter, in any filter group, whose field name matches global::A.M.t()
      // ignoring case; only that filter is written into the where clause, and if there is none
      // nothing follows " where ".
      SimpleFilter sfPosition = queryObjectFilterGroups?.SelectMany(a => a.GetAllFilters()).Where(a => global::A.M.t().Equals(a.Field.Name, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
      if (sfPosition != null)
      {
        sb.Append(sfPosition.Field.Name);
        sb.Append(" = ");
        if (sfPosition.Value == null)
        {
          sb.Append("null");
        }
        else if (sfPosition.Value is string)
        {
          sb.Append('\'');
          sb.Append(sfPosition.Value);
          sb.Append('\'');
        }
        else
        {
          sb.Append(DataUtility.ConvertToString(owner, executionOptions, sfPosition.Value));
        }
      }

      statement = sb.ToString();
    }
    else
    {
      // A failed update logs no statement; the exception message is passed on instead.
      statement = null;
    }

    AddSessionRowChanged(objectDefinition.TableName, action, finishedAt, durationMs, uniqueKey, null, null, null, null, null, firstParameter == null ? null : firstParameter.Name, DataUtility.ConvertToString(owner, executionOptions, firstOldValue), firstParameter == null ? null : DataUtility.ConvertToString(owner, executionOptions, firstParameter.Value), statement, succeeded, ex == null ? null : ex.Message);
  }

  #region Implementation of Provider

  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
  {
    // Partitions come from the cached list of GetExactOnlineProvider().RestProvider, even though this method is the
    // uncached variant.
    return GetExactOnlineProvider().RestProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, true);
  }

  /// <summary>
  /// Loads the remote statistics for the table, if possible.
  /// </summary>
  /// <param name="owner">Owning global state.</param>
  /// <param name="executionOptions">Invocation options.</param>
  /// <param name="sqlExecutionStep">Execution step being performed against the Exact Online rest provider.</param>
  /// <param name="partition">Partition for which to load the statistics.</param>
  /// <param name="dataContainerId">Name for the data container in which the partition is found.</param>
  /// <param name="providerShortName">Short Name for the provider for which to load the statistics.</param>
  /// <param name="manager">Manager for the data provider.</param>
  public override void LoadPartitionStatistics(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Partition partition, string dataContainerId, string providerShortName, IProviderManager manager)
  {
    // The base statistics are loaded first, then those from GetExactOnlineProvider() for the same partition.
    base.LoadPartitionStatistics(owner, executionOptions, sqlExecutionStep, partition, dataContainerId, providerShortName, manager);

    GetExactOnlineProvider().LoadPartitionStatistics(owner, executionOptions, sqlExecutionStep, partition, dataContainerId, providerShortName, manager);
  }

  #endregion
}
