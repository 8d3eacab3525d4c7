using System;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Error handling utility class.
/// </summary>
public partial class Error
{
    /// <summary>
    /// Store the broadcast action for setting logging to central service.
    /// </summary>
    private static Action<
            GlobalState
            , ExecutionOptions
            , SqlExecutionStep?
            , DataContextBase
            , IProviderManager
            , CustomerServiceLoggingMessage>?
        WriteMessageToCentralLogging { get; set; }
}
