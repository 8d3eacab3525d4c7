using System.Net.Sockets;

using Draritix.Basics;

using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;
using NSwag;

namespace Draritix.Data.Providers.Crisp;

/// <summary>
/// Data provider for the CRISP International API from <a href="https://demo.international.crisp.nl">international.crisp.nl</a>.
/// 
/// See <a href="https://docs.crisp.nl">docs.crisp.nl</a> for API documentation.
/// </summary>
public partial class CrispProvider : JsonProviderFromHttpBase
{
  /// <summary>
  /// Built once from the first caller's owner and executionOptions; arguments passed on later calls
  /// are ignored.
  /// </summary>
  public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState    owner,
                                                                 ExecutionOptions executionOptions)
  {
    // This unlocked check lets every call after the first skip the lock.
    if (codeValueTables == null)
    {
      lock (codeValueTablesLock)
      {
        // Checked again under the lock so that a thread which waited here does not build a second
        // instance after another thread has already assigned codeValueTables.
        if (codeValueTables == null)
        {
          codeValueTables = new PredefinedDomains(owner, executionOptions, MainCatalog);
        }
      }
    }

    return codeValueTables;
  }
}
