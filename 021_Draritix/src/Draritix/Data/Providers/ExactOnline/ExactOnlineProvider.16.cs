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
    #region Interface DrabeDexSelectProvider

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

      Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengpr322", EventType.ResetDataContainerMetadata, eventContext);
    }

    #endregion
  }
}
