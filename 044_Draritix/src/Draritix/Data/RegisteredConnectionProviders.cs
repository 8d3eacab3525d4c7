using System.Collections.Concurrent;

namespace Draritix.Data;

/// <summary>
/// Providers to handle set of known strings.
/// </summary>
public class RegisteredConnectionProviders : ConcurrentDictionary<string, RegisteredConnectionProvider>
{
}
