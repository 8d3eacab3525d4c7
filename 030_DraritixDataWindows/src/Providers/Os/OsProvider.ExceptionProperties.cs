/*
 * Adds operating-system details to an exception's Data dictionary when this provider reports an
 * error. The base class's properties are added first, then the OS version is stored under its own
 * key. If getting or storing the version throws, that inner failure is traced at debug level and
 * its text is stored under a separate key instead.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Os;
using Draritix.Host;
using Draritix.Producer.ExecutionTree;
using Draritix.Producer.Interactive;
using Draritix.Producer.Logging;
using Draritix.Producer.Sql.Tables;
using Draritix.Sql;
using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO.Compression;
using System.Management;
using System.Security;
using System.Security.Authentication;
using System.Xml.Serialization;

namespace Draritix.Data.Windows.Providers.Os
{
  public partial class OsProvider: GenericServiceDataProvider
  {

    protected override void AddProviderPropertiesToException(
      GlobalState                owner
    , ExecutionOptions           executionOptions
    , SqlExecutionStep           sqlExecutionStep
    , ExecutionStatistics        executionStatistics
    , Exception                  ex
    )
    {
      // Base properties are added before the OS-specific ones, so provider-independent details are
      // attached even if the OS lookup below fails.
      base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, ex);

      try
      {
        ex.Data.AddOrKeepUntyped(
          owner
        , executionOptions
        , "draritix-os-version"
        , BaseSystemHelper.GetOSVersion(owner, executionOptions)
        );
      }
      catch (Exception exInner)
      {
        // The inner exception is swallowed here rather than rethrown, so the original exception is
        // not replaced by a failure during its own enrichment.
        DraritixTrace.WriteLine(owner, executionOptions, $"Silently ignored exception during determination of user-friendly exception: {exInner}", "itgenopr025", loggingLevel: LoggingLevel.Debug);

        // Storing the inner failure's text keeps it visible to whoever reads the outer exception,
        // since the trace above is written only at debug level.
        ex.Data.AddOrKeepUntyped(
          owner
        , executionOptions
        , "draritix-os-add-properties-error"
        , exInner.ToString()
        );
      }
    }
  }
}
