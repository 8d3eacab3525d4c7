/*
 * Describes one filter that can be pushed down to a data source, under a required name and
 * optional alternative names; the name also serves as the path when no path is given.
 */
using Draritix.Basics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

public class ServerSideFilter
{
    public string Name { get; set; }
    public object? DefaultValue { get; set; }
    public string[] DeviatingNames { get; set; }
    public string Path { get; set; }

    public ServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string name, object? defaultValue, string? path = null, string[]? deviatingNames = null)
    {
        // Null or empty names are rejected, so every instance has a usable Name for lookups and
        // display.
        if (string.IsNullOrEmpty(name))
            throw new DraritixSystemException(owner, executionOptions, "itgenssr002", "Name of server side filter is required.");

        Name = name;
        DefaultValue = defaultValue;
        // May stay null; lookups in ServerSideFilters test for null before searching these
        // alternative names.
        DeviatingNames = deviatingNames;
        // An empty path also falls back to the name, so a filter named "status" with path "" gets
        // Path "status".
        Path = !string.IsNullOrEmpty(path) ? path : name;
    }

    public ServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string name): this(owner, executionOptions, name, null, null, null)
    {
    }

    public override string ToString()
    {
        return Name + " (" + Path + ")";
    }
}
