/*
 * Collects log records in an observable list, so bound views are told of each addition and of each
 * clearing.
 */
using System;
using System.Collections.ObjectModel;

using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class LoggingCacheList :
    ObservableCollection<LoggingCache>
  {
    public LoggingCacheList()
    {
    }

    /// <summary>
    /// Builds a record from the arguments and appends it through the inherited Add, which raises
    /// CollectionChanged. It returns the record so the caller can set further fields such as
    /// StackTrace.
    /// </summary>
    public LoggingCache Add(
      DateTime time,
      String   errorMessage,
      String   applicationUser,
      String   machineUser,
      String   machineName,
      String   applicationName,
      String   sqlStatement,
      String   parameters,
      LoggingLevel level,
      String   validationName,
      bool     showErrorToUser)
    {
      LoggingCache me =
        new LoggingCache(
          time,
          errorMessage,
          applicationUser,
          machineUser,
          machineName,
          applicationName,
          sqlStatement,
          parameters,
          level,
          validationName,
          showErrorToUser);

      Add(me);

      return me;
    }

    public void Purge()
    {
      Clear();
    }
  }
}
