/*
 * Holds one collation record's values and builds a path string selecting that collation under a
 * named server.
 */
using Draritix.Basics;

namespace AddressBlocking;

internal class CollationEntry(string server, int width, int major, int minor, string collation, int level)
{
    public string Server => server;
    public int Width => width;
    public int Major => major;
    public int Minor => minor;
    public string Collation => collation;
    public int Level => level;

    public static string BuildCollationPath(GlobalState globalState, ExecutionOptions executionOptions, string serverName, string collationName) =>
        $"Server[@Name='{serverName}']/Collation[@Name='{collationName}']";
}
