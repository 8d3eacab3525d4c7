using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.ExactOnline
{
  /// <summary>
  /// Provider for Exact Online cloud solution making use of REST and XML API's.
  /// </summary>
  public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
  {
    public IEnumerable<ISparseArray> GetSystemColumnsLive(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Rows are streamed lazily: REST rows first, then XML rows. Nothing is fetched until the
      // caller enumerates, and an exception in the XML part surfaces only after all REST rows were
      // yielded.
      foreach (var row in RestProvider.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep))
      {
        yield return row;
      }

      foreach (var row in XmlProvider.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep))
      {
        yield return row;
      }
    }


    #region Interface DrabeDexSelectProvider

    /// <summary>
    /// Retrieves a list of sample SQL statements which may be shown to the user interface when the user clicks 'SQL Samples'.
    /// </summary>
    /// <param name="owner">Context for the execution.</param>
    /// <param name="executionOptions">Multithreading volume configuration</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="productBasedLimit">Optional limit based on the product.</param>
    public IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
    {
      // Each enabled provider receives the same productBasedLimit on its own. With two providers
      // the combined sequence can hold up to twice that limit.
      foreach (IDataProvider baseProvider in EnumerateEnabledProviders(owner, executionOptions))
      {
        foreach (string sampleSqlStatement in baseProvider.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
        {
          yield return sampleSqlStatement;
        }
      }
    }

    #endregion

    #region Internal caching

    internal void ResetMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Metadata is reinitialised before the event fires, so listeners reacting to the reset
      // already see the fresh state.
      InitializeLazyMetadata(owner, executionOptions, sqlExecutionStep);

      EventContext
        eventContext = new EventContext()
        {
          DataContainerAlias = DataContainerAlias,
          ProviderName       = Name
        };

      Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengpr322", EventType.ResetDataContainerMetadata, eventContext, data: null);
    }

    #endregion
  }
}
