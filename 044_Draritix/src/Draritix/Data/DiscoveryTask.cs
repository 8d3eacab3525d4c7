/*
 * Pairs a connection data provider with the task that yields its database groups and a context
 * label, and names the pair for display.
 */
using System.Threading.Tasks;

using Draritix.Basics;


namespace Draritix.Data;


public class DiscoveryTask
{
    public DiscoveryTask(IConnectionDataProvider provider, Task<SerializableDatabaseGroup[]> task, string context)
    {
        Provider = provider;
        Task = task;
        Context = context;
    }

    public override string ToString()
    {

        // Both missing gives "Unknown", no provider gives "No connector (ctx)", no context gives
        // the provider's name, and both give "Name (ctx)".
        if (string.IsNullOrEmpty(Context) && Provider == null)
        {
            return "Unknown";
        }

        if (Provider == null)
        {
            return "No connector (" + Context + ")";
        }

        if (string.IsNullOrEmpty(Context) && Provider != null)
        {
            return Provider.Name;
        }

        return Provider?.Name + " (" + Context + ")";
    }

    public string Context { get; private set; }

    public IConnectionDataProvider Provider { get; private set; }

    public Task<SerializableDatabaseGroup[]> Task { get; private set; }
}
